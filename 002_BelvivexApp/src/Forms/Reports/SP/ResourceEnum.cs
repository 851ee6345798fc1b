namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Text table of FrmSpPeriodicReportDetail.cs; each entry returns its own name.
/// </summary>
internal static class ResourceEnum
{
    public const string MonthModeMode = nameof(MonthModeMode);
    public const string ApplicationName = nameof(ApplicationName);
    public const string ReportType_Yearly = nameof(ReportType_Yearly);
    public const string ReportType_Monthly = nameof(ReportType_Monthly);
    public const string ReportType_Seasonal = nameof(ReportType_Seasonal);
    public const string ReportType_Period = nameof(ReportType_Period);
    public const string AllWarehouses = nameof(AllWarehouses);
    public const string SelectYear = nameof(SelectYear);
    public const string Ok = nameof(Ok);
    public const string DayMode = nameof(DayMode);
    public const string DayModeFa = nameof(DayModeFa);
    public const string WeekModeMode = nameof(WeekModeMode);
    public const string WeekModeModeFa = nameof(WeekModeModeFa);
    public const string MonthModeModeFa = nameof(MonthModeModeFa);
    public const string QuarterMode = nameof(QuarterMode);
    public const string QuarterModeFa = nameof(QuarterModeFa);
    public const string YearMode = nameof(YearMode);
    public const string YearModeFa = nameof(YearModeFa);
    public const string All = nameof(All);
    public const string Week = nameof(Week);
    public const string ProductId = nameof(ProductId);
    public const string MainQuantity = nameof(MainQuantity);
    public const string Amount = nameof(Amount);
    public const string DiscountAmount = nameof(DiscountAmount);
    public const string AfterDiscountAmount = nameof(AfterDiscountAmount);
    public const string TaxAmount = nameof(TaxAmount);
    public const string TotalAmount = nameof(TotalAmount);
    public const string Row = nameof(Row);
    public const string StringType = nameof(StringType);
    public const string Interval = nameof(Interval);
    public const string ProductName = nameof(ProductName);
    public const string MeasurementUnit = nameof(MeasurementUnit);
    public const string IntegerType = nameof(IntegerType);
    public const string DecimalType = nameof(DecimalType);
    public const string LoadReportDataAsyncMethod = nameof(LoadReportDataAsyncMethod);
    public const string NoRowIsSelected = nameof(NoRowIsSelected);
    public const string AttentionCaption = nameof(AttentionCaption);
    public const string ProductIsNotValid = nameof(ProductIsNotValid);
    public const string ReportOfLifeFinishedProduct = nameof(ReportOfLifeFinishedProduct);
    public const string InformationNotIssued = nameof(InformationNotIssued);
    public const string Slash = nameof(Slash);
    public const string Minus = nameof(Minus);
}
