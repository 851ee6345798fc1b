using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// One line of an invoice maturity calculation: an Amount (column WeightedBalance) outstanding for
/// DaysDifference (column AmountInDays) days, optionally tied to the settlement that paid it.
/// WeightedDays is computed by the database.
/// </summary>
[Table("InvoiceMaturityDetails", Schema = "sp")]
public partial class InvoiceMaturityDetails
{
    [Key]
    public long Id { get; set; }

    public long? InvoiceMaturityCalculationId { get; set; }

    public long? InvoiceSettlementId { get; set; }

    [Column(TypeName = "decimal(18, 2)")]
    public decimal? WeightedDays { get; set; }

    public virtual InvoiceMaturityCalculations? InvoiceMaturityCalculation { get; set; }

    public virtual InvoiceSettlements? InvoiceSettlement { get; set; }
    public DateTime EffectiveDate { get; set; }
    public long SourceTypeId { get; set; }
    [Column("AmountInDays")]
    public int DaysDifference { get; set; }
    [Column("WeightedBalance", TypeName = "decimal(18, 2)")]
    public decimal Amount { get; set; }
}
