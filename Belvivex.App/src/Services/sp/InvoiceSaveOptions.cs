namespace Belvivex.App.Services.sp;

/// <summary>
/// How a form asks IInvoiceService to save an invoice (FrmSaleReturnInvoice.SaveInvoiceAsync).
/// The stock and accounting work follows the invoice's type in InvoiceService.SaveInvoiceAsync;
/// these options describe that work for the caller (a return reverses inventory).
/// </summary>
public class InvoiceSaveOptions
{
    public long? ReferenceInvoiceId { get; set; }
    public bool ProcessInventory { get; set; }
    public bool ReverseInventory { get; set; }
    public bool IsDebit { get; set; }
    public string? TransactionTag { get; set; }
    public string? VoucherTag { get; set; }
    public object? Context { get; set; }
}
