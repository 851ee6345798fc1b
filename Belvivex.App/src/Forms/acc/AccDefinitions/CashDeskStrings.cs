namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// Text table of FrmCashDesk; each entry returns its own name.
/// </summary>
internal static class CashDeskStrings
{
    public static string SelectFAT => nameof(SelectFAT);
}
