namespace Belvivex.App.Forms.Reports.DepartmentDefinitions;

/// <summary>
/// Captions of FrmDepartmentTurnover; each entry returns its own name.
/// </summary>
internal static class AppMenuCaptions
{
    public static string DepartmentTurnover => nameof(DepartmentTurnover);
}
