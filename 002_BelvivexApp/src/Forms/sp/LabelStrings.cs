namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmPurchaseReturnInvoice.cs; each entry returns its own name.
/// </summary>
internal static class LabelStrings
{
    public static string NewPurchaseReturnInvoice => nameof(NewPurchaseReturnInvoice);
    public static string EditPurchaseReturnInvoice => nameof(EditPurchaseReturnInvoice);
    public static string Row => nameof(Row);
    public static string ProductCode => nameof(ProductCode);
    public static string ProductName => nameof(ProductName);
    public static string PurchasePricePerUnit => nameof(PurchasePricePerUnit);
    public static string Quantity => nameof(Quantity);
    public static string Amount => nameof(Amount);
    public static string DiscountAmount => nameof(DiscountAmount);
    public static string AmountAfterDiscount => nameof(AmountAfterDiscount);
    public static string TaxType => nameof(TaxType);
    public static string TaxAmount => nameof(TaxAmount);
    public static string NetAmount => nameof(NetAmount);
    public static string DetailDescription => nameof(DetailDescription);
}
