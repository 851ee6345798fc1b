namespace Belvivex.App.Forms.Acc.AccDocTemplate;

/// <summary>
/// Text table of FrmAccDocTemplate; each entry returns its own name.
/// </summary>
internal static class Format
{
    public static string Number() => "N0";
}
