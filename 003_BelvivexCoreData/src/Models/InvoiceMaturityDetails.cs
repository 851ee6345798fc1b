using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// One line of an invoice maturity calculation: an amount (WeightedBalance) outstanding for
/// AmountInDays days, optionally tied to the settlement that paid it. WeightedDays is computed by
/// the database.
/// </summary>
[Table("InvoiceMaturityDetails", Schema = "sp")]
public partial class InvoiceMaturityDetails
{
    [Key]
    public long Id { get; set; }

    public long? InvoiceMaturityCalculationId { get; set; }

    public long? InvoiceSettlementId { get; set; }

    public int AmountInDays { get; set; }

    [Column(TypeName = "decimal(18, 2)")]
    public decimal WeightedBalance { get; set; }

    [Column(TypeName = "decimal(18, 2)")]
    public decimal? WeightedDays { get; set; }

    public virtual InvoiceMaturityCalculations? InvoiceMaturityCalculation { get; set; }

    public virtual InvoiceSettlements? InvoiceSettlement { get; set; }
    public DateTime EffectiveDate { get; set; }
    public long SourceTypeId { get; set; }
    public int DaysDifference { get; set; }
    public decimal Amount { get; set; }
}
