namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Text table of FrmSettlementsMaturityReport.cs; each entry returns its own name.
/// </summary>
internal static class SettlementOperationType
{
    public static string Settlements => nameof(Settlements);
    public static string SettlementCalculations => nameof(SettlementCalculations);
}
