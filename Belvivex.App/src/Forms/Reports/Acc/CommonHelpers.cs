namespace Belvivex.App.Forms.Reports.Acc;

/// <summary>
/// Formats of FrmAccountTurnover; each entry returns its own name.
/// </summary>
internal static class CommonHelpers
{
    public static string DecimalFormat => "N0";
}
