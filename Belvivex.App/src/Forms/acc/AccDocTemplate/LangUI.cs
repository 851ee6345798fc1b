namespace Belvivex.App.Forms.Acc.AccDocTemplate;

/// <summary>
/// Text table of FrmAccDocTemplateSaveAs; each entry returns its own name.
/// </summary>
internal static class LangUI
{
    public static string Error => nameof(Error);
    public static string Message_EnterName => nameof(Message_EnterName);
    public static string Message_NameDuplicate => nameof(Message_NameDuplicate);
    public static string Message_NameTooLong => nameof(Message_NameTooLong);
    public static string Message_ValidationError => nameof(Message_ValidationError);
    public static string SaveError => nameof(SaveError);
    public static string Warning => nameof(Warning);
}
