/*
 * Holds the string keys, permission keys and the cheque row type the cheque-payment form uses.
 * Every text key is a constant whose value is its own identifier, so a lookup or log shows the
 * same name the code uses. The permission keys add a "ChkPaid." prefix to that name.
 */
namespace Belvivex.App.Forms.chk.CheckPay;

/// <summary>
/// Text table of FrmCheckPay.cs; each entry returns its own name.
/// </summary>
internal static class GeneratedText
{
    /// <summary>
    /// nameof makes each value the exact spelling of the constant, so ButtonText_BtnEdit holds
    /// "ButtonText_BtnEdit" and renaming the constant renames the value with it.
    /// </summary>
    public const string ButtonText_BtnEdit = nameof(ButtonText_BtnEdit);
    public const string ButtonText_BtnSave = nameof(ButtonText_BtnSave);
    public const string DataGridView_Column_col34 = nameof(DataGridView_Column_col34);
    public const string DataGridView_Column_col44 = nameof(DataGridView_Column_col44);
    public const string DataGridView_Column_col45 = nameof(DataGridView_Column_col45);
    public const string DefaultValues_System_String = nameof(DefaultValues_System_String);
    public const string DocumentType_CheckPay = nameof(DocumentType_CheckPay);
    public const string DocumentType_ChkPay = nameof(DocumentType_ChkPay);
    public const string DocumentType_Error = nameof(DocumentType_Error);
    public const string Form_FrmBankingAccountSelect = nameof(Form_FrmBankingAccountSelect);
    public const string Form_FrmCheckBookSelect = nameof(Form_FrmCheckBookSelect);
    public const string Form_FrmCheckPageSelect = nameof(Form_FrmCheckPageSelect);
    public const string FormatStrings_Par = nameof(FormatStrings_Par);
    public const string Labels_BookNumber = nameof(Labels_BookNumber);
    public const string Labels_CheckNumber = nameof(Labels_CheckNumber);
    public const string Labels_Description = nameof(Labels_Description);
    public const string Material_BtnDisplayReportYes = nameof(Material_BtnDisplayReportYes);
    public const string Material_CreateNewCheckPayment = nameof(Material_CreateNewCheckPayment);
    public const string RegexPatterns_SayyadNumber = nameof(RegexPatterns_SayyadNumber);
    public const string StringConcat_To_After = nameof(StringConcat_To_After);
    public const string ToolTip_BtnEditSayyadCheck = nameof(ToolTip_BtnEditSayyadCheck);
    public const string ToolTip_BtnSayyad = nameof(ToolTip_BtnSayyad);
    public const string ToolTip_ViewLinkedSafeDeposit = nameof(ToolTip_ViewLinkedSafeDeposit);
    public const string ValidationMessages_AfterEndPeriod = nameof(ValidationMessages_AfterEndPeriod);
    public const string ValidationMessages_DateError = nameof(ValidationMessages_DateError);
    public const string ValidationMessages_DateOutsideFiscalYear = nameof(ValidationMessages_DateOutsideFiscalYear);
    public const string ValidationMessages_DocAmountInvalid = nameof(ValidationMessages_DocAmountInvalid);
    public const string ValidationMessages_DocDateInvalid = nameof(ValidationMessages_DocDateInvalid);
    public const string ValidationMessages_DueDateInvalid = nameof(ValidationMessages_DueDateInvalid);
    public const string ValidationMessages_SelectCheck = nameof(ValidationMessages_SelectCheck);
    public const string ValidationMessages_SelectFloatingAccount = nameof(ValidationMessages_SelectFloatingAccount);
}

/// <summary>
/// Permission keys FrmCheckPay checks; each entry returns its own name.
/// </summary>
internal static class PermissionKeys
{
    /// <summary>
    /// Groups the keys for paid cheques; each value carries the group name in front of the member
    /// name.
    /// </summary>
    internal static class ChkPaid
    {
        /// <summary>
        /// "ChkPaid." + nameof(Insert) gives "ChkPaid.Insert", not only "Insert", so code that
        /// matches a permission key must use the prefixed text.
        /// </summary>
        public const string Insert = "ChkPaid." + nameof(Insert);
        public const string Update = "ChkPaid." + nameof(Update);
    }
}

/// <summary>
/// One row of FrmCheckPay's cheque grid: the book, page and description of the paid cheque.
/// </summary>
public class CheckPageCheckDTO
{
    /// <summary>
    /// All three text fields are nullable, so a row built without a book, page or description holds
    /// null rather than an empty string.
    /// </summary>
    public string? BookNumber { get; set; }
    public string? CheckNumber { get; set; }
    public string? Description { get; set; }
    /// <summary>
    /// A non-nullable decimal, so a row whose amount is never set reads as 0.
    /// </summary>
    public decimal PageAmount { get; set; }
}

/// <summary>Texts FrmCheckPay.EventsAndSaving.cs reads (the cheque page box's prefix); each entry returns its own name.</summary>
internal static class ControlText
{
    /// <summary>
    /// The value is the text "Currency".
    /// </summary>
    public const string Currency = nameof(Currency);
}

/// <summary>Texts FrmCheckPay.EventsAndSaving.cs reads (the edit question); each entry returns its own name.</summary>
internal static class StringHelper
{
    /// <summary>
    /// The value is the text "MessageEdit".
    /// </summary>
    public const string MessageEdit = nameof(MessageEdit);
}
