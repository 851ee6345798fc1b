namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// Permission keys of the float account list (FrmFloatAccountList); each key is its own name.
/// </summary>
internal static class Constants
{
    public const string Form_BtnAdd = "FloatAccounts." + nameof(Form_BtnAdd);
    public const string Form_BtnDelete = "FloatAccounts." + nameof(Form_BtnDelete);
    public const string Form_BtnView = "FloatAccounts." + nameof(Form_BtnView);
    public const string Form_BtnEdit = "FloatAccounts." + nameof(Form_BtnEdit);
    public const string Form_BtnToExcel = "FloatAccounts." + nameof(Form_BtnToExcel);
}
