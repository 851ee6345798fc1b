using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// The last calculated cost price of a product in a fiscal year, with the method it was calculated
/// by (see AppEnums.CostPriceCalculationMethod), who calculated it and when.
/// </summary>
[Table("ProductsLastCostPrices", Schema = "stk")]
public partial class ProductsLastCostPrices
{
    [Key]
    public long Id { get; set; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    public long FiscalYearId { get; set; }

    public long ProductId { get; set; }

    [Column(TypeName = "decimal(18, 4)")]
    public decimal LastCostPrice { get; set; }

    public long CalculationMethod { get; set; }

    public DateTime CalculationDateTime { get; set; }

    public long? CalculatedBy { get; set; }

    public DateTime InsertServerDateTime { get; set; }

    public virtual Branches Branch { get; set; } = null!;

    [ForeignKey(nameof(CalculatedBy))]
    [InverseProperty("ProductsLastCostPrices")]
    public virtual AccessUser? CalculatedByNavigation { get; set; }

    public virtual Companies Company { get; set; } = null!;

    public virtual FiscalYears FiscalYear { get; set; } = null!;

    public virtual Products Product { get; set; } = null!;
    public long? FifoLifoLookbackCount { get; set; }
    public DateTime? UpdateServerDateTime { get; set; }
    public int UpdateVersion { get; set; }
}
