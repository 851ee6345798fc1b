/*
 * Entity for one product line of a warehouse transfer in stk.InventoryShiftDetails. It stores the
 * quantity in the chosen unit and in the main unit, plus optional unit and total costs, and points
 * at its InventoryShifts header.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// One product line of a warehouse transfer. Quantity is in UnitId; CalculatedQuantity is the same
/// amount in the product's main unit.
/// </summary>
[Table("InventoryShiftDetails", Schema = "stk")]
public partial class InventoryShiftDetails
{
    [Key]
    public long Id { get; set; }

    public long InventoryShiftId { get; set; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    public long FiscalYearId { get; set; }

    /// <summary>
    /// Gives the order of the lines within one transfer.
    /// </summary>
    public int SortIndex { get; set; }

    public long ProductId { get; set; }

    public long UnitId { get; set; }

    public long MainUnitId { get; set; }

    [Column(TypeName = "decimal(18, 4)")]
    public decimal Quantity { get; set; }

    /// <summary>
    /// Four decimal places here, while OrderDetails and StockDocDetails store CalculatedQuantity
    /// with six.
    /// </summary>
    [Column(TypeName = "decimal(18, 4)")]
    public decimal CalculatedQuantity { get; set; }

    [StringLength(500)]
    public string? Description { get; set; }

    public virtual Branches Branch { get; set; } = null!;

    public virtual FiscalYears FiscalYear { get; set; } = null!;

    public virtual InventoryShifts InventoryShift { get; set; } = null!;

    /// <summary>
    /// MainUnit and Unit both point at Units, so each needs its own ForeignKey attribute.
    /// </summary>
    [ForeignKey(nameof(MainUnitId))]
    public virtual Units MainUnit { get; set; } = null!;

    public virtual Products Product { get; set; } = null!;

    [ForeignKey(nameof(UnitId))]
    public virtual Units Unit { get; set; } = null!;
    /// <summary>
    /// Both costs are nullable with two decimal places, so a line may carry no cost.
    /// </summary>
    [Column(TypeName = "decimal(18, 2)")] public decimal? MainUnitCostPrice { get; set; }
    [Column(TypeName = "decimal(18, 2)")] public decimal? TotalCostPrice { get; set; }
    /// <summary>
    /// A nullable Guid, so existing rows may have none.
    /// </summary>
    public Guid? UniqueIdentifierValue { get; set; }
}
