namespace Belvivex.App.Forms.Reports.Acc;

/// <summary>
/// Progress texts of FrmAccountExplorer; each entry returns its own name.
/// </summary>
internal static class IndicatorSection
{
    /// <summary>Progress text: the count followed by its caption.</summary>
    public static string FormatForProgress(int count, string caption) => $"{count:N0} {caption}";
}
