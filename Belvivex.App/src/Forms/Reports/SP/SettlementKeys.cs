namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Text table of FrmSettlementsMaturityReport.cs; each entry returns its own name.
/// </summary>
internal static class SettlementKeys
{
    public const string View = nameof(View);
    public const string ProfileView = nameof(ProfileView);
    public const string InvSettlement = nameof(InvSettlement);
    public const string ToExcel = nameof(ToExcel);
    public const string ToPDF = nameof(ToPDF);
    public const string ToChart = nameof(ToChart);
    public const string Settlements = nameof(Settlements);
    public const string SettlementCalculations = nameof(SettlementCalculations);
}
