namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of sales.Invoice.cs; each entry returns its own name.
/// </summary>
internal static class StateTexts
{
    public static string Debtor => nameof(Debtor);
    public static string Creditor => nameof(Creditor);
    public static string Settled => nameof(Settled);
}
