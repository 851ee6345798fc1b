namespace Belvivex.App.Localization;

/// <summary>
/// Text table of FrmSalePurchasePeriodicReport.cs; each entry returns its own name.
/// </summary>
internal static class LocalizationHelper
{
    public static string PleaseWait => nameof(PleaseWait);
    public static string LoadingData => nameof(LoadingData);
    public static string UnexpectedError => nameof(UnexpectedError);
    public static string Error => nameof(Error);
    public static string PeriodicReport => nameof(PeriodicReport);
    public static string ErrorExportingToPDF => nameof(ErrorExportingToPDF);
    public static string ReportDataIsEmpty => nameof(ReportDataIsEmpty);
    public static string Confirmation => nameof(Confirmation);
    public static string ErrorWhileExporting => nameof(ErrorWhileExporting);
    public static string ThereIsNoDataForDisplay => nameof(ThereIsNoDataForDisplay);
    public static string ShowAll => nameof(ShowAll);
    public static string AllProducts => nameof(AllProducts);
    public static string SelectYears => nameof(SelectYears);
    public static string PeriodTypeDay => nameof(PeriodTypeDay);
    public static string PeriodTypeWeek => nameof(PeriodTypeWeek);
    public static string PeriodTypeMonth => nameof(PeriodTypeMonth);
    public static string PeriodTypeSeason => nameof(PeriodTypeSeason);
    public static string PeriodTypeYear => nameof(PeriodTypeYear);
    public static string All => nameof(All);
    public static string Week => nameof(Week);
    public static string IsConnectingToDataSource => nameof(IsConnectingToDataSource);
    public static string InProgressAnalyze => nameof(InProgressAnalyze);
    public static string InProgressAnalyzeCompletion => nameof(InProgressAnalyzeCompletion);
    public static string CreateReport => nameof(CreateReport);
    public static string ErrorLoadingData => nameof(ErrorLoadingData);
    public static string ErrorInLoadingPeriodicReport => nameof(ErrorInLoadingPeriodicReport);
    public static string RowNumber => nameof(RowNumber);
    public static string ColumnRowNumber => nameof(ColumnRowNumber);
    public static string TypeString => nameof(TypeString);
    public static string DateRange => nameof(DateRange);
    public static string Quantity => nameof(Quantity);
    public static string TypeDecimal => nameof(TypeDecimal);
    public static string AmountBeforeDiscount => nameof(AmountBeforeDiscount);
    public static string TotalDiscount => nameof(TotalDiscount);
    public static string AmountAfterDiscount => nameof(AmountAfterDiscount);
    public static string TotalTax => nameof(TotalTax);
    public static string FinalAmount => nameof(FinalAmount);
    public static string TypeNumeric => nameof(TypeNumeric);
    public static string SalesReturn => nameof(SalesReturn);
    public static string Sale => nameof(Sale);
    public static string PurchaseReturn => nameof(PurchaseReturn);
    public static string Purchase => nameof(Purchase);
}
