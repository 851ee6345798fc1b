using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// One installment of an order's maturity calculation: Amount (column InstallmentValue) due after
/// DaysDifference (column InstallmentAge) days. WeightedDays (value x age) is computed by the database.
/// </summary>
[Table("OrderMaturityDetails", Schema = "sp")]
public partial class OrderMaturityDetails
{
    [Key]
    public long Id { get; set; }

    public long OrderMaturityCalculationId { get; set; }

    public DateTime? DueDate { get; set; }

    [Column(TypeName = "decimal(18, 2)")]
    public decimal? WeightedDays { get; set; }

    public int StatusId { get; set; }

    public virtual OrderMaturityCalculations OrderMaturityCalculation { get; set; } = null!;
    public long SourceTypeId { get; set; }
    public DateTime EffectiveDate { get; set; }
    public string? Description { get; set; }
    [Column("InstallmentAge")]
    public int DaysDifference { get; set; }
    [Column("InstallmentValue", TypeName = "decimal(18, 2)")]
    public decimal Amount { get; set; }
}
