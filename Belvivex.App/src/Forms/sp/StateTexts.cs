namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmSaleInvoice.EventsAndCustomer.cs; each entry returns its own name.
/// </summary>
internal static class StateTexts
{
    public const string Debtor = nameof(Debtor);
    public const string Creditor = nameof(Creditor);
    public const string Settled = nameof(Settled);
}
