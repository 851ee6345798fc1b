/*
 * Persian column headers and the form caption for the periodic detail report, plus the file
 * extension added to HTML exports; all are compile-time constants.
 */
namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Column headers and captions of FrmSpPeriodicReportDetail.
/// </summary>
internal static class ResourceCaption
{
    public const string DisplayRow = "ردیف";
    public const string DisplayTimeInterval = "بازه زمانی";
    public const string DisplayProductName = "نام کالا";
    public const string DisplayMeasureUnit = "واحد";
    public const string DisplayMainQuantity = "مقدار";
    public const string DisplayAmount = "مبلغ";
    public const string DisplayDiscountAmount = "تخفیف";
    public const string DisplayAfterDiscountAmount = "پس از تخفیف";
    public const string DisplayTaxAmount = "مالیات";
    public const string DisplayTotalAmount = "جمع کل";
    public const string FrmProductProfileReportDetailCaption = "گزارش دوره‌ای جزئیات فروش و خرید";
    /// <summary>
    /// Includes the leading dot, so it can be appended straight to a file name without adding a
    /// separator.
    /// </summary>
    public const string HtmlExportFileExtension = ".html";
}
