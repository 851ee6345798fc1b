/*
 * Provides permission string constants equal to their names; InvoiceViewAccess yields
 * "InvoiceViewAccess".
 */
namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmSaleInvoice.cs; each entry returns its own name.
/// </summary>
internal static class PermissionKeys
{
    public const string InvoiceCreateAccess = nameof(InvoiceCreateAccess);
    public const string InvoiceDeleteAccess = nameof(InvoiceDeleteAccess);
    public const string InvoiceViewAccess = nameof(InvoiceViewAccess);
    public const string InvoiceUpdateAccess = nameof(InvoiceUpdateAccess);
    public const string InvoicePrintAccess = nameof(InvoicePrintAccess);
    public const string InvoiceExportAccess = nameof(InvoiceExportAccess);
    public const string PersonView = nameof(PersonView);
    /// <summary>
    /// The value repeats this identifier's spelling exactly, so any comparison against it must use
    /// that same spelling.
    /// </summary>
    public const string MenuAccountTaflies = nameof(MenuAccountTaflies);
    public const string InvoiceDetailPriceUpdateAccess = nameof(InvoiceDetailPriceUpdateAccess);
    public const string InvoiceDetailPriceAddAccess = nameof(InvoiceDetailPriceAddAccess);
}
