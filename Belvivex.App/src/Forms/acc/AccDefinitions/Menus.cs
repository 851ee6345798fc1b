namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// Permission keys of FrmCashDeskList; each entry returns its own name.
/// </summary>
internal static class Menus
{
    public static string CashDesk_Add => nameof(CashDesk_Add);
    public static string CashDesk_Delete => nameof(CashDesk_Delete);
    public static string CashDesk_Edit => nameof(CashDesk_Edit);
    public static string Common_ExportExcel => nameof(Common_ExportExcel);
    public static string Common_View => nameof(Common_View);
}
