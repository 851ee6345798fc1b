namespace Belvivex.App.Forms.Acc.AccDocTemplate;

/// <summary>
/// Text table of FrmAccDocTemplate; each entry returns its own name.
/// </summary>
internal static class Caption
{
    public static string Information() => nameof(Information);
}
