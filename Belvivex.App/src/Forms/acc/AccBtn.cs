namespace Belvivex.App.Forms.acc;

/// <summary>
/// Permission keys of FrmAccDocList; each entry returns its own name.
/// </summary>
internal static class AccBtn
{
    public static string AddDoc => nameof(AddDoc);
    public static string Chart => nameof(Chart);
    public static string DelDoc => nameof(DelDoc);
    public static string EditDoc => nameof(EditDoc);
    public static string Excel => nameof(Excel);
    public static string ViewDoc => nameof(ViewDoc);
}
