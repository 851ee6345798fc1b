namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// Text table of FrmCashDesk; each entry returns its own name, but the float-account root the desk picks its type under
/// (FloatAccountService looks the root up by code: the cash desks' root, AppEnums.FloatAccountRootType.CashDesks).
/// </summary>
internal static class CommonStrings
{
    public static string CustomDateTimeShow => nameof(CustomDateTimeShow);
    public static string SelectFloatAccountType => ((long)Belvivex.Core.Constants.AppEnums.FloatAccountRootType.CashDesks).ToString();
    public static string UFDelete => nameof(UFDelete);
}
