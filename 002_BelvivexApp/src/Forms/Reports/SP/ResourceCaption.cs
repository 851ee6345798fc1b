namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Text table of FrmSpPeriodicReportDetail.cs; each entry returns its own name.
/// </summary>
internal static class ResourceCaption
{
    public static string DisplayRow => nameof(DisplayRow);
    public static string DisplayTimeInterval => nameof(DisplayTimeInterval);
    public static string DisplayProductName => nameof(DisplayProductName);
    public static string DisplayMeasureUnit => nameof(DisplayMeasureUnit);
    public static string DisplayMainQuantity => nameof(DisplayMainQuantity);
    public static string DisplayAmount => nameof(DisplayAmount);
    public static string DisplayDiscountAmount => nameof(DisplayDiscountAmount);
    public static string DisplayAfterDiscountAmount => nameof(DisplayAfterDiscountAmount);
    public static string DisplayTaxAmount => nameof(DisplayTaxAmount);
    public static string DisplayTotalAmount => nameof(DisplayTotalAmount);
    public static string FrmProductProfileReportDetailCaption => nameof(FrmProductProfileReportDetailCaption);
    public static string HtmlExportFileExtension => nameof(HtmlExportFileExtension);
}
