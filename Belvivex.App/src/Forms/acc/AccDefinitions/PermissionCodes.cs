/*
 * Supplies permission key strings for the chart of accounts list. Since nameof yields the member
 * name, renaming a property also changes the key it returns, so any stored keys would need the
 * same rename.
 */
namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// Permission keys of FrmChartOfAccountList; each entry returns its own name.
/// </summary>
internal static class PermissionCodes
{
    public static string AccDef_ChartOfAccounts_Delete => nameof(AccDef_ChartOfAccounts_Delete);
    public static string AccDef_ChartOfAccounts_Edit => nameof(AccDef_ChartOfAccounts_Edit);
    public static string AccDef_ChartOfAccounts_Insert => nameof(AccDef_ChartOfAccounts_Insert);
    public static string AccDef_ChartOfAccounts_ToExcel => nameof(AccDef_ChartOfAccounts_ToExcel);
    public static string AccDef_ChartOfAccounts_View => nameof(AccDef_ChartOfAccounts_View);
}
