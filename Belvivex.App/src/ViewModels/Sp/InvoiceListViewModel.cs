/*
 * Holds one invoice's list row as plain properties with no captions or logic. The amounts are
 * filled from outside, and nothing here adds or checks them.
 */
namespace Belvivex.App.ViewModels.Sp;

/// <summary>
/// One invoice row of the invoice lists.
/// </summary>
public class InvoiceListViewModel
{
    public long Id { get; set; }
    public long RowNumber { get; set; }
    public string? DocNo { get; set; }
    /// <summary>
    /// DocDate is the DateTime value. Fdate is set separately, and nothing here keeps the two in
    /// step.
    /// </summary>
    public DateTime DocDate { get; set; }
    /// <summary>DocDate as a Persian date.</summary>
    public string? Fdate { get; set; }
    public long PersonFloatAccountId { get; set; }
    public string? PersonFloatAccountCode { get; set; }
    public string? PersonFloatAccountName { get; set; }
    public string? Province { get; set; }
    public decimal Amount { get; set; }
    public decimal DiscountAmount { get; set; }
    public decimal TaxAmount { get; set; }
    public decimal PayableAmount { get; set; }
    public decimal UnsettledAmount { get; set; }
    /// <summary>
    /// Only SettlementAmount is nullable, so a missing settlement can be told apart from a
    /// settlement of zero.
    /// </summary>
    public decimal? SettlementAmount { get; set; }
    public string? SettlementDueDate { get; set; }
    public string? SettlementStatus { get; set; }
    public decimal InvoiceSettleRemained { get; set; }
    public string? Description { get; set; }
    public string? WarehouseName { get; set; }
    public string? InsertedBy { get; set; }
    public string? UpdatedBy { get; set; }
    public string? CustomField1 { get; set; }
    public string? CustomField2 { get; set; }
    public string? CustomField3 { get; set; }
}
