namespace Belvivex.App.Forms.Acc.AccDocTemplate;

/// <summary>
/// Text table of FrmAccDocTemplate; each entry returns its own name.
/// </summary>
internal static class Log
{
    public static string ClearSearch() => nameof(ClearSearch);
    public static string DeleteRow() => nameof(DeleteRow);
    public static string EditDetail() => nameof(EditDetail);
    public static string ExportToExcel() => nameof(ExportToExcel);
    public static string ExportToPdf() => nameof(ExportToPdf);
    public static string PasteFromClipboard() => nameof(PasteFromClipboard);
}
