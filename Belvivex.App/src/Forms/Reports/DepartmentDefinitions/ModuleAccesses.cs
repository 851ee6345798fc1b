namespace Belvivex.App.Forms.Reports.DepartmentDefinitions;

/// <summary>
/// Permission keys of FrmDepartmentTurnover; each entry returns its own name.
/// </summary>
internal static class ModuleAccesses
{
    public static string Reports_View => nameof(Reports_View);
}
