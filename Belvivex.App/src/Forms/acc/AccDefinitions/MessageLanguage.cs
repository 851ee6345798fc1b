/*
 * Supplies fixed text keys in which every property returns its own identifier through nameof, so
 * each value is a compile-time constant string such as "Save", and renaming a property also
 * changes the string it yields.
 */
namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// Text table of FrmAccDocType; each entry returns its own name.
/// </summary>
internal static class MessageLanguage
{
    public static string CodeRequired => nameof(CodeRequired);
    public static string Edit => nameof(Edit);
    public static string EditFormName => nameof(EditFormName);
    public static string Msg_Successful => nameof(Msg_Successful);
    public static string NameRequired => nameof(NameRequired);
    public static string NewFormName => nameof(NewFormName);
    public static string NoEdit => nameof(NoEdit);
    public static string OnlyName => nameof(OnlyName);
    public static string Save => nameof(Save);
    /// <summary>
    /// Returns "UnKnwonErrorMessage" exactly as spelled here, since the text is taken from the
    /// identifier.
    /// </summary>
    public static string UnKnwonErrorMessage => nameof(UnKnwonErrorMessage);
    public static string VatSideRequired => nameof(VatSideRequired);
    public static string ViewFormName => nameof(ViewFormName);
}
