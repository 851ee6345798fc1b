namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmPurchaseReturnInvoice.cs; each entry returns its own name.
/// </summary>
internal static class PermissionStringConstants
{
    public static string PurchaseReturnsNewInvoice => nameof(PurchaseReturnsNewInvoice);
    public static string PurchaseReturnsDeleteInvoice => nameof(PurchaseReturnsDeleteInvoice);
    public static string PurchaseReturnsViewInvoice => nameof(PurchaseReturnsViewInvoice);
    public static string PurchaseReturnsUpdateInvoice => nameof(PurchaseReturnsUpdateInvoice);
    public static string PurchaseReturnsInvoiceSettlement => nameof(PurchaseReturnsInvoiceSettlement);
    public static string PurchaseReturnsPaymentMaturityCalculate => nameof(PurchaseReturnsPaymentMaturityCalculate);
    public static string PurchaseReturnsExcelOutput => nameof(PurchaseReturnsExcelOutput);
    public static string PurchaseReturnsPdfOutput => nameof(PurchaseReturnsPdfOutput);
    public static string PurchaseReturnsCommercialDocument => nameof(PurchaseReturnsCommercialDocument);
    public static string PurchaseReturnsWorkSheet => nameof(PurchaseReturnsWorkSheet);
}
