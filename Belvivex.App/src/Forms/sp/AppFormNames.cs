namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmPurchaseInvoiceList.cs; each entry returns its own name.
/// </summary>
internal static class AppFormNames
{
    public const string FrmPurchaseInvoice = nameof(FrmPurchaseInvoice);
    public const string FrmPurchaseInvoiceList = nameof(FrmPurchaseInvoiceList);
    public const string FrmParties = nameof(FrmParties);
    public const string FloatAccountWorksheet = nameof(FloatAccountWorksheet);
}
