namespace Belvivex.App.Forms.Reports.Acc;

/// <summary>
/// Permission keys of FrmTrialBalance; each entry returns its own name.
/// </summary>
internal static class Permissions
{
    public static string AccDocsMenu => nameof(AccDocsMenu);
}
