/*
 * Holds one report line as plain properties with no captions and no logic. Every value is set from
 * outside, and none is derived from another here.
 */
namespace Belvivex.App.ViewModels.Reports;

/// <summary>
/// One invoice line of the sales/purchases detail report.
/// </summary>
public class SpReportDetailViewModel
{
    public int RowNumber { get; set; }
    public string? Period { get; set; }
    public string? Fdate { get; set; }
    public long InvoiceId { get; set; }
    public long InvoiceTypeId { get; set; }
    public long PersonFloatAccountId { get; set; }
    public long ProductId { get; set; }
    public long WarehouseId { get; set; }
    /// <summary>
    /// DocDate is the DateTime value, and Fdate is a separate string that nothing here keeps in
    /// step with it.
    /// </summary>
    public DateTime DocDate { get; set; }
    public string? DocNo { get; set; }
    public string? PersonCode { get; set; }
    public string? PersonName { get; set; }
    public string? ProductCode { get; set; }
    public string? ProductName { get; set; }
    public string? MeasureUnitName { get; set; }
    /// <summary>
    /// Quantity goes with MeasureUnitName, and MainQuantity goes with MainMeasureUnitName.
    /// </summary>
    public decimal Quantity { get; set; }
    public string? MainMeasureUnitName { get; set; }
    public decimal MainQuantity { get; set; }
    /// <summary>
    /// The amount fields are independent of each other, and nothing here adds or checks them.
    /// </summary>
    public decimal Amount { get; set; }
    public decimal DiscountAmount { get; set; }
    public decimal AfterDiscountAmount { get; set; }
    public decimal TaxAmount { get; set; }
    public decimal TotalAmount { get; set; }
}
