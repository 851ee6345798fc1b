/*
 * Carries one invoice line for display, linked to its header by TaxInvoiceId. Its numeric fields
 * are nullable, so an unset value stays null instead of showing as 0.
 */
namespace Belvivex.App.Modules.TaxModule.ViewModels;

/// <summary>One goods/service line of a tax invoice as the grids show it (tax field names).</summary>
public class TaxInvoiceDetailViewModel
{
    public long Id { get; set; }
    /// <summary>
    /// The id of the parent TaxInvoices row. GetTaxInvoiceDetailsAsync and GetInvoiceDetailsAsync
    /// are keyed by this value.
    /// </summary>
    public long TaxInvoiceId { get; set; }
    public string? Sstid { get; set; }
    public string? Sstt { get; set; }
    /// <summary>
    /// Amounts here are double, while the service reads Quantity and TaxValue on TaxInvoiceDetails
    /// as decimal. Values taken from those fields need converting, and double can show small
    /// rounding differences.
    /// </summary>
    public double? Am { get; set; }
    public string? Mu { get; set; }
    public string? UnitName { get; set; }
    public double? Nw { get; set; }
    public double? Fee { get; set; }
    public double? Cfee { get; set; }
    public string? Cut { get; set; }
    public double? Exr { get; set; }
    public double? Ssrv { get; set; }
    public double? Sscv { get; set; }
    public double? Prdis { get; set; }
    public double? Dis { get; set; }
    public double? Adis { get; set; }
    public double? Vra { get; set; }
    public double? Vam { get; set; }
    public double? Odam { get; set; }
    public double? Olam { get; set; }
    public double? Consfee { get; set; }
    public double? Spro { get; set; }
    public double? Bros { get; set; }
    public double? Tcpbs { get; set; }
    public double? Cop { get; set; }
    public double? Vop { get; set; }
    public string? Bsrn { get; set; }
    public double? Tsstam { get; set; }
    public double? Cui { get; set; }
    public double? Cpr { get; set; }
    public double? Sovat { get; set; }
    /// <summary>
    /// Free text with no length or content check in this class.
    /// </summary>
    public string? InvoiceDetailNote { get; set; }
}
