/*
 * Six keys naming float turnover form actions; renaming a property changes the string it returns,
 * so any stored or matched key text must change with it.
 */
namespace Belvivex.App.Forms.Reports.Acc;

/// <summary>
/// Log/message texts of FrmFloatAccountTurnover; each entry returns its own name.
/// </summary>
internal static class LogCategories
{
    public static string ApplyLiveSearchFilter => nameof(ApplyLiveSearchFilter);
    public static string FloatTurnoverPrintInTemplate => nameof(FloatTurnoverPrintInTemplate);
    public static string FloatTurnoverQuickPrint => nameof(FloatTurnoverQuickPrint);
    public static string LoadData => nameof(LoadData);
    public static string RefreshDataFormFloatTurnover => nameof(RefreshDataFormFloatTurnover);
    public static string SelectFloatAccountInFloatTurnover => nameof(SelectFloatAccountInFloatTurnover);
}
