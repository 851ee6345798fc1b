namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// Text table of FrmCashDeskList; each entry returns its own name.
/// </summary>
internal static class CashDeskList
{
    public static string code => nameof(code);
    public static string date => nameof(date);
    public static string floatAccountCode => nameof(floatAccountCode);
}
