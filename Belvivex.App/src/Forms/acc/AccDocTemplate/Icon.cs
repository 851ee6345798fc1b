namespace Belvivex.App.Forms.Acc.AccDocTemplate;

/// <summary>
/// Symbol table of FrmAccDocTemplate; each entry returns its own name.
/// </summary>
internal static class Icon
{
    public static string Equal() => " - ";
}
