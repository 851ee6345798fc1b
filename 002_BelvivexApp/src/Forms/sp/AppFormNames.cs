namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmPurchaseInvoiceList.cs; each entry returns its own name.
/// </summary>
internal static class AppFormNames
{
    public static string FrmPurchaseInvoice => nameof(FrmPurchaseInvoice);
    public static string FrmPurchaseInvoiceList => nameof(FrmPurchaseInvoiceList);
    public static string FrmParties => nameof(FrmParties);
    public static string FloatAccountWorksheet => nameof(FloatAccountWorksheet);
}
