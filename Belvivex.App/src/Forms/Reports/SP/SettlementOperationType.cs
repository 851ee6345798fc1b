namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Text table of FrmSettlementsMaturityReport.cs; each entry returns its own name.
/// </summary>
internal static class SettlementOperationType
{
    public const string Settlements = nameof(Settlements);
    public const string SettlementCalculations = nameof(SettlementCalculations);
}
