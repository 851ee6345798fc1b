namespace Belvivex.App.Forms.Reports.Acc;

/// <summary>
/// Permission keys of FrmAccountTurnover; each entry returns its own name.
/// </summary>
internal static class PermissionCodes
{
    public static string FinancialReportExport => nameof(FinancialReportExport);
}
