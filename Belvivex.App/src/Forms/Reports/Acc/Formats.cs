namespace Belvivex.App.Forms.Reports.Acc;

/// <summary>
/// Number formats of FrmFloatAccountTurnover; each entry returns its own name.
/// </summary>
internal static class Formats
{
    public static string Money => "N0";
}
