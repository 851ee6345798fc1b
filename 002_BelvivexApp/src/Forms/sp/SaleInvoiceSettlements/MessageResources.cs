namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

/// <summary>
/// Text table of FrmInvoiceSettlementPanel.7.cs; each entry returns its own name.
/// </summary>
internal static class MessageResources
{
    public static string uuhk => nameof(uuhk);
    public static string uuh => nameof(uuh);
    public static string hhh => nameof(hhh);
    public static string ljk => nameof(ljk);
    public static string gfh => nameof(gfh);
    public static string deek => nameof(deek);
}
