namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

/// <summary>
/// Text table of FrmInvoiceSettlementPanel.FormattingAndClosing.cs; each entry returns its own name.
/// </summary>
internal static class LangGeneral
{
    public static string get(string arg0) => arg0;
}
