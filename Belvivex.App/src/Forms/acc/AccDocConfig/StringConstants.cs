namespace Belvivex.App.Forms.acc.AccDocConfig;

/// <summary>
/// Constants of FrmAccDocConfig; each entry returns its own name.
/// </summary>
internal static class StringConstants
{
    /// <summary>The source-parameter key the document builders (AccDocSourceParams) store the amount under.</summary>
    public static string AmountField => ela.jfo.aY();
}
