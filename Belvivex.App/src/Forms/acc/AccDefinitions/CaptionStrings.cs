namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// Text table of FrmCashDesk; each entry returns its own name.
/// </summary>
internal static class CaptionStrings
{
    public static string Caution => nameof(Caution);
    public static string Successful => nameof(Successful);
}
