namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmSaleInvoice.PrintAndSave.cs; each entry returns its own name.
/// </summary>
internal static class DeveloperMessages
{
    public const string ErrCannotOpenWorksheet = nameof(ErrCannotOpenWorksheet);
    public const string WarnDBSaveIncomplete = nameof(WarnDBSaveIncomplete);
    public const string ErrSaveInvoice = nameof(ErrSaveInvoice);
    public const string InfoAutoReportTemplateNotFound = nameof(InfoAutoReportTemplateNotFound);
}
