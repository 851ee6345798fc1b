namespace Belvivex.App.Localization;

/// <summary>
/// Text table of FrmSalePurchasePeriodicReport.cs; each entry returns its own name.
/// </summary>
internal static class LocalizationHelper
{
    public const string PleaseWait = nameof(PleaseWait);
    public const string LoadingData = nameof(LoadingData);
    public const string UnexpectedError = nameof(UnexpectedError);
    public const string Error = nameof(Error);
    public const string PeriodicReport = nameof(PeriodicReport);
    public const string ErrorExportingToPDF = nameof(ErrorExportingToPDF);
    public const string ReportDataIsEmpty = nameof(ReportDataIsEmpty);
    public const string Confirmation = nameof(Confirmation);
    public const string ErrorWhileExporting = nameof(ErrorWhileExporting);
    public const string ThereIsNoDataForDisplay = nameof(ThereIsNoDataForDisplay);
    public const string ShowAll = nameof(ShowAll);
    public const string AllProducts = nameof(AllProducts);
    public const string SelectYears = nameof(SelectYears);
    public const string PeriodTypeDay = nameof(PeriodTypeDay);
    public const string PeriodTypeWeek = nameof(PeriodTypeWeek);
    public const string PeriodTypeMonth = nameof(PeriodTypeMonth);
    public const string PeriodTypeSeason = nameof(PeriodTypeSeason);
    public const string PeriodTypeYear = nameof(PeriodTypeYear);
    public const string All = nameof(All);
    public const string Week = nameof(Week);
    public const string IsConnectingToDataSource = nameof(IsConnectingToDataSource);
    public const string InProgressAnalyze = nameof(InProgressAnalyze);
    public const string InProgressAnalyzeCompletion = nameof(InProgressAnalyzeCompletion);
    public const string CreateReport = nameof(CreateReport);
    public const string ErrorLoadingData = nameof(ErrorLoadingData);
    public const string ErrorInLoadingPeriodicReport = nameof(ErrorInLoadingPeriodicReport);
    public const string RowNumber = nameof(RowNumber);
    public const string ColumnRowNumber = nameof(ColumnRowNumber);
    public const string TypeString = nameof(TypeString);
    public const string DateRange = nameof(DateRange);
    public const string Quantity = nameof(Quantity);
    public const string TypeDecimal = nameof(TypeDecimal);
    public const string AmountBeforeDiscount = nameof(AmountBeforeDiscount);
    public const string TotalDiscount = nameof(TotalDiscount);
    public const string AmountAfterDiscount = nameof(AmountAfterDiscount);
    public const string TotalTax = nameof(TotalTax);
    public const string FinalAmount = nameof(FinalAmount);
    public const string TypeNumeric = nameof(TypeNumeric);
    public const string SalesReturn = nameof(SalesReturn);
    public const string Sale = nameof(Sale);
    public const string PurchaseReturn = nameof(PurchaseReturn);
    public const string Purchase = nameof(Purchase);
}
