/*
 * Entity for one product line of an order in sp.OrderDetails. It stores the quantity in the chosen
 * unit and in the main unit, the unit price, and the discount and tax figures that lead to
 * TotalAmount. Each line points at its Orders header and repeats the header's company, branch and
 * fiscal year keys.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// One product line of an order. Quantity is in UnitId; CalculatedQuantity is the same amount in
/// the product's main unit (MainUnitId). Amount = Quantity x UnitPrice, then discount, then tax
/// give TotalAmount.
/// </summary>
[Table("OrderDetails", Schema = "sp")]
public partial class OrderDetails
{
    [Key]
    public long Id { get; set; }

    public long OrderId { get; set; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    public long FiscalYearId { get; set; }

    /// <summary>
    /// Gives the order of the lines within one order.
    /// </summary>
    public int SortIndex { get; set; }

    public long ProductId { get; set; }

    public long UnitId { get; set; }

    public long MainUnitId { get; set; }

    /// <summary>
    /// Quantity keeps four decimal places, while CalculatedQuantity below keeps six.
    /// </summary>
    [Column(TypeName = "decimal(18, 4)")]
    public decimal Quantity { get; set; }

    [Column(TypeName = "decimal(18, 6)")]
    public decimal CalculatedQuantity { get; set; }

    [Column(TypeName = "decimal(18, 2)")]
    public decimal UnitPrice { get; set; }

    /// <summary>
    /// For example, a Quantity of 3 at a UnitPrice of 12.50 gives an Amount of 37.50. This class
    /// only stores the figure and does not compute it.
    /// </summary>
    [Column(TypeName = "decimal(18, 2)")]
    public decimal Amount { get; set; }

    /// <summary>
    /// The percent and amount of both discount and tax are nullable, so a line may leave them
    /// empty.
    /// </summary>
    [Column(TypeName = "decimal(18, 2)")]
    public decimal? DiscountPercent { get; set; }

    [Column(TypeName = "decimal(18, 2)")]
    public decimal? DiscountAmount { get; set; }

    [Column(TypeName = "decimal(18, 2)")]
    public decimal? AfterDiscountAmount { get; set; }

    [Column(TypeName = "decimal(18, 2)")]
    public decimal? TaxPercent { get; set; }

    [Column(TypeName = "decimal(18, 2)")]
    public decimal? TaxAmount { get; set; }

    /// <summary>
    /// Required, so it always has a value even when the optional columns are null.
    /// </summary>
    [Column(TypeName = "decimal(18, 2)")]
    public decimal TotalAmount { get; set; }

    [StringLength(500)]
    public string? Description { get; set; }

    public virtual Branches Branch { get; set; } = null!;

    public virtual Companies Company { get; set; } = null!;

    public virtual FiscalYears FiscalYear { get; set; } = null!;

    /// <summary>
    /// MainUnit and Unit both point at Units, so each names its own foreign key.
    /// </summary>
    [ForeignKey(nameof(MainUnitId))]
    public virtual Units MainUnit { get; set; } = null!;

    public virtual Orders Order { get; set; } = null!;

    public virtual Products Product { get; set; } = null!;

    [ForeignKey(nameof(UnitId))]
    public virtual Units Unit { get; set; } = null!;
    /// <summary>
    /// A plain bool column, and nothing in this class acts on it.
    /// </summary>
    public bool IsDelete { get; set; }
}
