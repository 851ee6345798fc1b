namespace Belvivex.App.Forms.Acc.AccDocTemplate;

/// <summary>
/// Text table of FrmAccDocTemplate; each entry returns its own name.
/// </summary>
internal static class Lable
{
    public static string Cancel() => nameof(Cancel);
    public static string Return() => nameof(Return);
}
