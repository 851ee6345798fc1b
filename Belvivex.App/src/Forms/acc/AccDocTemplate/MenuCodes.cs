namespace Belvivex.App.Forms.Acc.AccDocTemplate;

/// <summary>
/// Permission keys of FrmAccDocTemplateSelector; each entry returns its own name.
/// </summary>
internal static class MenuCodes
{
    public static string DocumentTemplate => nameof(DocumentTemplate);
}
