namespace Belvivex.App.Forms.Acc.AccDocTemplate;

/// <summary>
/// Permission keys of FrmAccDocTemplatesList; each entry returns its own name.
/// </summary>
internal static class PermissionCatalog
{
    public static string AccDocTypeManagement => nameof(AccDocTypeManagement);
    public static string AccVoucher_Add => nameof(AccVoucher_Add);
    public static string AccVoucher_Delete => nameof(AccVoucher_Delete);
    public static string AccVoucher_Edit => nameof(AccVoucher_Edit);
    public static string ExportToExcel => nameof(ExportToExcel);
    public static string ExportToPDF => nameof(ExportToPDF);
}
