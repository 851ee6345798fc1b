namespace Belvivex.App.Forms.chk.CheckRec
{
    /// <summary>
    /// Permission keys of the received-cheque operations (checked through PermissionService).
    /// </summary>
    internal static class TaskTypes
    {
        public const string ForwardingTheCheckToTheBank = "ChkRec_DepositInBank";
    }

    /// <summary>
    /// Root groups of the float account types (FloatAccountTypes.ParentId), as numbered in
    /// AppEnums.FloatAccountType: 1 persons, 2 goods, 3 services, 4 banks, 5 cash desks.
    /// </summary>
    internal enum FloatAccountTypeEnum : long
    {
        Persons = 1,
        Goods = 2,
        Services = 3,
        Bank = 4,
        CashDesks = 5
    }
}
