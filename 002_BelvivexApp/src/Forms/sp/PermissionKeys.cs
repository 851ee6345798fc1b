namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmSaleInvoice.cs; each entry returns its own name.
/// </summary>
internal static class PermissionKeys
{
    public static string InvoiceCreateAccess => nameof(InvoiceCreateAccess);
    public static string InvoiceDeleteAccess => nameof(InvoiceDeleteAccess);
    public static string InvoiceViewAccess => nameof(InvoiceViewAccess);
    public static string InvoiceUpdateAccess => nameof(InvoiceUpdateAccess);
    public static string InvoicePrintAccess => nameof(InvoicePrintAccess);
    public static string InvoiceExportAccess => nameof(InvoiceExportAccess);
    public static string PersonView => nameof(PersonView);
    public static string MenuAccountTaflies => nameof(MenuAccountTaflies);
    public static string InvoiceDetailPriceUpdateAccess => nameof(InvoiceDetailPriceUpdateAccess);
    public static string InvoiceDetailPriceAddAccess => nameof(InvoiceDetailPriceAddAccess);
}
