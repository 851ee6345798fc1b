/*
 * Holds compile-time string constants whose values are their own identifiers, with no state or
 * logic.
 */
namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmPurchaseReturnInvoice.cs; each entry returns its own name.
/// </summary>
internal static class LabelStrings
{
    /// <summary>
    /// Because nameof supplies the value, renaming an entry also changes the string it yields; Row
    /// yields "Row".
    /// </summary>
    public const string NewPurchaseReturnInvoice = nameof(NewPurchaseReturnInvoice);
    public const string EditPurchaseReturnInvoice = nameof(EditPurchaseReturnInvoice);
    public const string Row = nameof(Row);
    public const string ProductCode = nameof(ProductCode);
    public const string ProductName = nameof(ProductName);
    public const string PurchasePricePerUnit = nameof(PurchasePricePerUnit);
    public const string Quantity = nameof(Quantity);
    public const string Amount = nameof(Amount);
    public const string DiscountAmount = nameof(DiscountAmount);
    public const string AmountAfterDiscount = nameof(AmountAfterDiscount);
    public const string TaxType = nameof(TaxType);
    public const string TaxAmount = nameof(TaxAmount);
    public const string NetAmount = nameof(NetAmount);
    public const string DetailDescription = nameof(DetailDescription);
}
