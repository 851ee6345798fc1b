namespace TalnoTec.Dtos.AccessServices.Enums;

/// <summary>
/// Permission keys of the accounting definition lists (FrmProjectAccountList); each key is its own name.
/// </summary>
internal static class PermissionActionsForAcc
{
    public const string Add = "ProjectAccounts." + nameof(Add);
    public const string Delete = "ProjectAccounts." + nameof(Delete);
    public const string View = "ProjectAccounts." + nameof(View);
    public const string Edit = "ProjectAccounts." + nameof(Edit);
    public const string Export = "ProjectAccounts." + nameof(Export);
}
