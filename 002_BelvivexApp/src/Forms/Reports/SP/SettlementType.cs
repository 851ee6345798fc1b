namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Text table of FrmSettlementsMaturityReport.cs; each entry returns its own name.
/// </summary>
internal static class SettlementType
{
    public const string Month = nameof(Month);
    public const string Day = nameof(Day);
    public const string Week = nameof(Week);
    public const string Season = nameof(Season);
    public const string Year = nameof(Year);
}
