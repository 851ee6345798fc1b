namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Period type keys of FrmSettlementsMaturityReport.cs: lower-case names (PopulateSelectList lower-cases the
/// selected type before comparing it with these).
/// </summary>
internal static class SettlementType
{
    public const string Month = "month";
    public const string Day = "day";
    public const string Week = "week";
    public const string Season = "season";
    public const string Year = "year";
}
