namespace Belvivex.App.Forms.Acc.AccDocTemplate;

/// <summary>
/// Database names read by FrmAccDocTemplatesList; each entry returns its own name.
/// </summary>
internal static class DBConst
{
    public static string FK_DocTemplates_AccDetailType => nameof(FK_DocTemplates_AccDetailType);
}
