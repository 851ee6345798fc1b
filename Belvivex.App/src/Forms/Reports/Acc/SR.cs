/*
 * Holds the accounts balance form's keys in one flat class, told apart by prefix: Label_ for
 * captions, Level_ for the account levels, Msg_ and Err_ for messages, plus dialog titles, a menu
 * id, a print prefix and a toast key. Every property computes its value on each read and stores
 * nothing. Entries are kept in ordinal order, which is why Label_All_Accounts follows
 * Label_AllLevels and the lower-case Label_nCode comes last among the labels.
 */
namespace Belvivex.App.Forms.Reports.Acc;

/// <summary>
/// Text table of FrmAccountsBalance.cs; each entry returns its own name.
/// </summary>
internal static class SR
{
    public static string Cancelled_Title => nameof(Cancelled_Title);
    /// <summary>
    /// Returns the text "Char_Dash", like any other key here; it is a key, not the dash character
    /// itself, and Char_Slash works the same way.
    /// </summary>
    public static string Char_Dash => nameof(Char_Dash);
    public static string Char_Slash => nameof(Char_Slash);
    /// <summary>
    /// Err_Msg_Cant_Export and Err_Msg_No_Data_Cant_Export are distinct keys, so the no-data case
    /// and a failed export yield different strings.
    /// </summary>
    public static string Err_Msg_Cant_Export => nameof(Err_Msg_Cant_Export);
    public static string Err_Msg_Load_Data => nameof(Err_Msg_Load_Data);
    public static string Err_Msg_No_Data_Cant_Export => nameof(Err_Msg_No_Data_Cant_Export);
    public static string Error_MSG_Title => nameof(Error_MSG_Title);
    public static string FrmAccountsBalance_Title => nameof(FrmAccountsBalance_Title);
    public static string ID_Acc_ExportMenu => nameof(ID_Acc_ExportMenu);
    public static string Label_AccountName => nameof(Label_AccountName);
    public static string Label_Accounts => nameof(Label_Accounts);
    public static string Label_AllLevels => nameof(Label_AllLevels);
    public static string Label_All_Accounts => nameof(Label_All_Accounts);
    public static string Label_Balance => nameof(Label_Balance);
    public static string Label_BalanceLabel => nameof(Label_BalanceLabel);
    public static string Label_BalanceType => nameof(Label_BalanceType);
    public static string Label_BasedView => nameof(Label_BasedView);
    public static string Label_ClassifyingRecords => nameof(Label_ClassifyingRecords);
    public static string Label_Credit => nameof(Label_Credit);
    public static string Label_Creditor => nameof(Label_Creditor);
    /// <summary>
    /// Label_Daily, Label_Monthly and Label_Yearly are ordinary name keys; nothing in this class
    /// ties them to a period length.
    /// </summary>
    public static string Label_Daily => nameof(Label_Daily);
    public static string Label_Debit => nameof(Label_Debit);
    public static string Label_Debtor => nameof(Label_Debtor);
    public static string Label_LevelLabel => nameof(Label_LevelLabel);
    public static string Label_LoadingAccounts => nameof(Label_LoadingAccounts);
    public static string Label_LoadingAccountsBalance => nameof(Label_LoadingAccountsBalance);
    public static string Label_Monthly => nameof(Label_Monthly);
    public static string Label_Period => nameof(Label_Period);
    public static string Label_PeriodCount => nameof(Label_PeriodCount);
    public static string Label_RangeLabel => nameof(Label_RangeLabel);
    public static string Label_RangeUntil => nameof(Label_RangeUntil);
    public static string Label_Record_Row => nameof(Label_Record_Row);
    public static string Label_Records => nameof(Label_Records);
    public static string Label_Rows => nameof(Label_Rows);
    public static string Label_SortingBalances => nameof(Label_SortingBalances);
    public static string Label_Yearly => nameof(Label_Yearly);
    public static string Label_Zero_Balance => nameof(Label_Zero_Balance);
    public static string Label_nCode => nameof(Label_nCode);
    /// <summary>
    /// The six Level_ keys appear in ordinal order, not in any ledger hierarchy; the class gives
    /// them no rank, so any ordering must come from the code that uses them.
    /// </summary>
    public static string Level_CenterLevel => nameof(Level_CenterLevel);
    public static string Level_DetailedLedger => nameof(Level_DetailedLedger);
    public static string Level_GeneralLedger => nameof(Level_GeneralLedger);
    public static string Level_LedgerBalance => nameof(Level_LedgerBalance);
    public static string Level_MasterLedger => nameof(Level_MasterLedger);
    public static string Level_SubsidiaryLedger => nameof(Level_SubsidiaryLedger);
    public static string Msg_AllRecordsAccounts => nameof(Msg_AllRecordsAccounts);
    public static string Msg_BuildingReport => nameof(Msg_BuildingReport);
    public static string Msg_BuildingReports => nameof(Msg_BuildingReports);
    /// <summary>
    /// Msg_ErrorBalance and Msg_ErrorLoadBalance differ only in Load, and each returns its full
    /// name, so a lookup by one never finds the other.
    /// </summary>
    public static string Msg_ErrorBalance => nameof(Msg_ErrorBalance);
    public static string Msg_ErrorLoadBalance => nameof(Msg_ErrorLoadBalance);
    public static string Msg_LoadingDocsFloat => nameof(Msg_LoadingDocsFloat);
    public static string Permission_Denied_Title => nameof(Permission_Denied_Title);
    public static string PrintPrefix => nameof(PrintPrefix);
    public static string Toast_No_Record_Found => nameof(Toast_No_Record_Found);
}
