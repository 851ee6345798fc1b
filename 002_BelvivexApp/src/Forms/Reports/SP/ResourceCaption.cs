namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Text table of FrmSpPeriodicReportDetail.cs; each entry returns its own name.
/// </summary>
internal static class ResourceCaption
{
    public const string DisplayRow = nameof(DisplayRow);
    public const string DisplayTimeInterval = nameof(DisplayTimeInterval);
    public const string DisplayProductName = nameof(DisplayProductName);
    public const string DisplayMeasureUnit = nameof(DisplayMeasureUnit);
    public const string DisplayMainQuantity = nameof(DisplayMainQuantity);
    public const string DisplayAmount = nameof(DisplayAmount);
    public const string DisplayDiscountAmount = nameof(DisplayDiscountAmount);
    public const string DisplayAfterDiscountAmount = nameof(DisplayAfterDiscountAmount);
    public const string DisplayTaxAmount = nameof(DisplayTaxAmount);
    public const string DisplayTotalAmount = nameof(DisplayTotalAmount);
    public const string FrmProductProfileReportDetailCaption = nameof(FrmProductProfileReportDetailCaption);
    public const string HtmlExportFileExtension = nameof(HtmlExportFileExtension);
}
