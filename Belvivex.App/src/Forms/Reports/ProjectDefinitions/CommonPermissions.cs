namespace Belvivex.App.Forms.Reports.ProjectDefinitions;

/// <summary>
/// Permission keys of FrmProjectBalance; each entry returns its own name.
/// </summary>
internal static class CommonPermissions
{
    public static string EXCEL_PrintProjectBalance => nameof(EXCEL_PrintProjectBalance);
    public static string PDF_PrintProjectBalance => nameof(PDF_PrintProjectBalance);
}
