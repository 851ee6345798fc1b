namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Text table of FrmSettlementsMaturityReport.cs; each entry returns its own name.
/// </summary>
internal static class SettlementKeys
{
    public static string View => nameof(View);
    public static string ProfileView => nameof(ProfileView);
    public static string InvSettlement => nameof(InvSettlement);
    public static string ToExcel => nameof(ToExcel);
    public static string ToPDF => nameof(ToPDF);
    public static string ToChart => nameof(ToChart);
    public static string Settlements => nameof(Settlements);
    public static string SettlementCalculations => nameof(SettlementCalculations);
}
