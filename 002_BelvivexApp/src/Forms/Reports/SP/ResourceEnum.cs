namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Text table of FrmSpPeriodicReportDetail.cs; each entry returns its own name.
/// </summary>
internal static class ResourceEnum
{
    public static string MonthModeMode => nameof(MonthModeMode);
    public static string ApplicationName => nameof(ApplicationName);
    public static string ReportType_Yearly => nameof(ReportType_Yearly);
    public static string ReportType_Monthly => nameof(ReportType_Monthly);
    public static string ReportType_Seasonal => nameof(ReportType_Seasonal);
    public static string ReportType_Period => nameof(ReportType_Period);
    public static string AllWarehouses => nameof(AllWarehouses);
    public static string SelectYear => nameof(SelectYear);
    public static string Ok => nameof(Ok);
    public static string DayMode => nameof(DayMode);
    public static string DayModeFa => nameof(DayModeFa);
    public static string WeekModeMode => nameof(WeekModeMode);
    public static string WeekModeModeFa => nameof(WeekModeModeFa);
    public static string MonthModeModeFa => nameof(MonthModeModeFa);
    public static string QuarterMode => nameof(QuarterMode);
    public static string QuarterModeFa => nameof(QuarterModeFa);
    public static string YearMode => nameof(YearMode);
    public static string YearModeFa => nameof(YearModeFa);
    public static string All => nameof(All);
    public static string Week => nameof(Week);
    public static string ProductId => nameof(ProductId);
    public static string MainQuantity => nameof(MainQuantity);
    public static string Amount => nameof(Amount);
    public static string DiscountAmount => nameof(DiscountAmount);
    public static string AfterDiscountAmount => nameof(AfterDiscountAmount);
    public static string TaxAmount => nameof(TaxAmount);
    public static string TotalAmount => nameof(TotalAmount);
    public static string Row => nameof(Row);
    public static string StringType => nameof(StringType);
    public static string Interval => nameof(Interval);
    public static string ProductName => nameof(ProductName);
    public static string MeasurementUnit => nameof(MeasurementUnit);
    public static string IntegerType => nameof(IntegerType);
    public static string DecimalType => nameof(DecimalType);
    public static string LoadReportDataAsyncMethod => nameof(LoadReportDataAsyncMethod);
    public static string NoRowIsSelected => nameof(NoRowIsSelected);
    public static string AttentionCaption => nameof(AttentionCaption);
    public static string ProductIsNotValid => nameof(ProductIsNotValid);
    public static string ReportOfLifeFinishedProduct => nameof(ReportOfLifeFinishedProduct);
    public static string InformationNotIssued => nameof(InformationNotIssued);
    public static string Slash => nameof(Slash);
    public static string Minus => nameof(Minus);
}
