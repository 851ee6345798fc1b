/*
 * Mixes two kinds of constants. Keys use nameof of their own member, so each equals its
 * identifier. The rest are Persian display texts. Keys and titles often come in pairs, such as
 * DormantOnly with DormantOnlyTitle and ActiveOnly with ActiveOnlyTitle, so a key can be stored or
 * compared while its title is shown.
 */
namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Text table of FrmLastSalePerCustomerReport.cs; member and column names keep their own names, texts are Persian.
/// </summary>
internal static class ReportTerms
{
    public const string AllStatuses = nameof(AllStatuses);
    public const string SelectYear = "انتخاب سال";
    public const string LastSales = "آخرین فروش به هر مشتری";
    public const string LastInvoiceId = nameof(LastInvoiceId);
    public const string PersonSalesTrend = "روند فروش شخص";
    public const string AllWarehouses = "همه انبارها";
    public const string AllProvinces = "همه استان‌ها";
    /// <summary>
    /// The dormancy thresholds are display texts only; the day counts written in them are not
    /// numbers a caller can read from these constants.
    /// </summary>
    public const string DormantThreshold15 = "۱۵ روز";
    public const string DormantThreshold30 = "۳۰ روز";
    public const string DormantThreshold45 = "۴۵ روز";
    public const string DormantThreshold60 = "۶۰ روز";
    public const string DormantThreshold90 = "۹۰ روز";
    public const string DormantThreshold120 = "۱۲۰ روز";
    public const string AllStatusesTitle = "همه وضعیت‌ها";
    public const string DormantOnly = nameof(DormantOnly);
    public const string DormantOnlyTitle = "فقط راکد";
    public const string ActiveOnly = nameof(ActiveOnly);
    public const string ActiveOnlyTitle = "فقط فعال";
    public const string PayablePrice = nameof(PayablePrice);
    public const string PersianYear = nameof(PersianYear);
    public const string NumberFormat = nameof(NumberFormat);
    public const string ColAlignRight = nameof(ColAlignRight);
    public const string Month = nameof(Month);
    public const string Dormant = "راکد";
    public const string Active = "فعال";
}
