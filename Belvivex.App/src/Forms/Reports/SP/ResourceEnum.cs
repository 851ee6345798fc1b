/*
 * Holds the periodic report's constants: period-mode keys paired with Persian titles (DayMode with
 * DayModeFa, QuarterMode with QuarterModeFa and so on), report-type keys, column names from
 * ProductId to TotalAmount, column-kind tokens and Persian message texts. Keys use nameof of their
 * own member, so each equals its identifier and changes with a rename.
 */
namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Texts of FrmSpPeriodicReportDetail; column names, period keys and column-kind tokens keep their own names.
/// </summary>
internal static class ResourceEnum
{
    /// <summary>
    /// The month key is MonthModeMode, and its title MonthModeModeFa comes further down; the week
    /// pair follows the same doubled naming.
    /// </summary>
    public const string MonthModeMode = nameof(MonthModeMode);
    public const string ApplicationName = "بلویکس";
    public const string ReportType_Yearly = nameof(ReportType_Yearly);
    public const string ReportType_Monthly = nameof(ReportType_Monthly);
    public const string ReportType_Seasonal = nameof(ReportType_Seasonal);
    public const string ReportType_Period = nameof(ReportType_Period);
    public const string AllWarehouses = "همه انبارها";
    public const string SelectYear = "انتخاب سال";
    public const string Ok = "تایید";
    public const string DayMode = nameof(DayMode);
    public const string DayModeFa = "روزانه";
    public const string WeekModeMode = nameof(WeekModeMode);
    public const string WeekModeModeFa = "هفتگی";
    public const string MonthModeModeFa = "ماهانه";
    public const string QuarterMode = nameof(QuarterMode);
    public const string QuarterModeFa = "فصلی";
    public const string YearMode = nameof(YearMode);
    public const string YearModeFa = "سالانه";
    public const string All = "همه";
    public const string Week = "هفته";
    public const string ProductId = nameof(ProductId);
    public const string MainQuantity = nameof(MainQuantity);
    public const string Amount = nameof(Amount);
    public const string DiscountAmount = nameof(DiscountAmount);
    public const string AfterDiscountAmount = nameof(AfterDiscountAmount);
    public const string TaxAmount = nameof(TaxAmount);
    public const string TotalAmount = nameof(TotalAmount);
    public const string Row = nameof(Row);
    /// <summary>
    /// StringType, IntegerType and DecimalType are column-kind tokens, each equal to its own member
    /// name.
    /// </summary>
    public const string StringType = nameof(StringType);
    public const string Interval = nameof(Interval);
    public const string ProductName = nameof(ProductName);
    public const string MeasurementUnit = nameof(MeasurementUnit);
    public const string IntegerType = nameof(IntegerType);
    public const string DecimalType = nameof(DecimalType);
    /// <summary>
    /// Despite its name, this holds a Persian error text for a failed report load, not a method
    /// name.
    /// </summary>
    public const string LoadReportDataAsyncMethod = "خطا در بارگذاری داده‌های گزارش";
    public const string NoRowIsSelected = "هیچ ردیفی انتخاب نشده است";
    public const string AttentionCaption = "توجه";
    public const string ProductIsNotValid = "کالا معتبر نیست";
    public const string ReportOfLifeFinishedProduct = "گزارش گردش کالا ";
    public const string InformationNotIssued = "اطلاعاتی برای نمایش وجود ندارد";
    /// <summary>
    /// A slash and a hyphen are kept as constants for use as separators.
    /// </summary>
    public const string Slash = "/";
    public const string Minus = "-";
}
