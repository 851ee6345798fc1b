namespace Belvivex.App.Forms.Reports.DepartmentDefinitions;

/// <summary>
/// Defaults (fonts, separators) of FrmDepartmentTurnover; each entry returns its own name.
/// </summary>
internal static class AppDefaults
{
    public static string BoldFont => "Tahoma";
    public static string DateSeparator => "/";
    public static string RegularFont => "Tahoma";
}
