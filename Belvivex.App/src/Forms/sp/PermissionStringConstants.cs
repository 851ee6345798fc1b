/*
 * Lists permission string constants, each a compile-time constant whose value is its identifier.
 */
namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmPurchaseReturnInvoice.cs; each entry returns its own name.
/// </summary>
internal static class PermissionStringConstants
{
    /// <summary>
    /// All values share the PurchaseReturns prefix because it is part of each identifier, and
    /// renaming an entry changes the string it supplies.
    /// </summary>
    public const string PurchaseReturnsNewInvoice = nameof(PurchaseReturnsNewInvoice);
    public const string PurchaseReturnsDeleteInvoice = nameof(PurchaseReturnsDeleteInvoice);
    public const string PurchaseReturnsViewInvoice = nameof(PurchaseReturnsViewInvoice);
    public const string PurchaseReturnsUpdateInvoice = nameof(PurchaseReturnsUpdateInvoice);
    public const string PurchaseReturnsInvoiceSettlement = nameof(PurchaseReturnsInvoiceSettlement);
    public const string PurchaseReturnsPaymentMaturityCalculate = nameof(PurchaseReturnsPaymentMaturityCalculate);
    public const string PurchaseReturnsExcelOutput = nameof(PurchaseReturnsExcelOutput);
    public const string PurchaseReturnsPdfOutput = nameof(PurchaseReturnsPdfOutput);
    public const string PurchaseReturnsCommercialDocument = nameof(PurchaseReturnsCommercialDocument);
    public const string PurchaseReturnsWorkSheet = nameof(PurchaseReturnsWorkSheet);
}
