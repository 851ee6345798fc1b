namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

/// <summary>
/// Text table of FrmInvoiceSettlementPanel.Undo.cs; each entry returns its own name.
/// </summary>
internal static class MessageResources
{
    public const string uuhk = nameof(uuhk);
    public const string uuh = nameof(uuh);
    public const string hhh = nameof(hhh);
    public const string ljk = nameof(ljk);
    public const string gfh = nameof(gfh);
    public const string deek = nameof(deek);
}
