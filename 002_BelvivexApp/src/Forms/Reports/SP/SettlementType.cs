namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Text table of FrmSettlementsMaturityReport.cs; each entry returns its own name.
/// </summary>
internal static class SettlementType
{
    public static string Month => nameof(Month);
    public static string Day => nameof(Day);
    public static string Week => nameof(Week);
    public static string Season => nameof(Season);
    public static string Year => nameof(Year);
}
