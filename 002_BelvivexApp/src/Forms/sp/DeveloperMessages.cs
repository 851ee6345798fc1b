namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmSaleInvoice.5.cs; each entry returns its own name.
/// </summary>
internal static class DeveloperMessages
{
    public static string ErrCannotOpenWorksheet => nameof(ErrCannotOpenWorksheet);
    public static string WarnDBSaveIncomplete => nameof(WarnDBSaveIncomplete);
    public static string ErrSaveInvoice => nameof(ErrSaveInvoice);
    public static string InfoAutoReportTemplateNotFound => nameof(InfoAutoReportTemplateNotFound);
}
