namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// Permission keys of FrmBankAccountList; each entry returns its own name.
/// </summary>
internal static class SControllerType
{
    public static string BankAccountList_Add => nameof(BankAccountList_Add);
    public static string BankAccountList_Delete => nameof(BankAccountList_Delete);
    public static string BankAccountList_Show => nameof(BankAccountList_Show);
    public static string BankAccountList_ToExcel => nameof(BankAccountList_ToExcel);
    public static string BankAccountList_Update => nameof(BankAccountList_Update);
}
