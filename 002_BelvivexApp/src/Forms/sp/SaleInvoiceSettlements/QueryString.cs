namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

/// <summary>
/// Text table of FrmSettlementAllocationAmount.InitializeComponent.cs, FrmSettlementAllocationAmount.cs; each entry returns its own name.
/// </summary>
internal static class QueryString
{
    public static string Get(string arg0) => arg0;
}
