/*
 * Entity for the stk.Inventory table: one quantity and one average cost per company, branch,
 * warehouse and product, together with the time of the last update. It has navigations to its
 * owners and to the user who made the last update.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// Stock on hand: one row per product and warehouse, holding the quantity in the product's main
/// unit.
/// </summary>
[Table("Inventory", Schema = "stk")]
public partial class Inventory
{
    [Key]
    public long Id { get; set; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    public long WarehouseId { get; set; }

    public long ProductId { get; set; }

    /// <summary>
    /// Stored with four decimal places, so fractions of a main unit are kept.
    /// </summary>
    [Column(TypeName = "decimal(18, 4)")]
    public decimal Quantity { get; set; }

    public DateTime LastUpdateDateTime { get; set; }

    public long? UpdatedBy { get; set; }

    public virtual Branches Branch { get; set; } = null!;

    public virtual Companies Company { get; set; } = null!;

    public virtual Products Product { get; set; } = null!;

    public virtual Warehouses Warehouse { get; set; } = null!;

    /// <summary>
    /// InverseProperty pairs this navigation with the AccessUser collection named "Inventory", and
    /// the foreign key is the nullable UpdatedBy.
    /// </summary>
    [ForeignKey(nameof(UpdatedBy))]
    [InverseProperty("Inventory")]
    public virtual AccessUser? UpdatedByNavigation { get; set; }
    /// <summary>
    /// This cost also uses four decimal places, unlike the two-decimal money columns of the other
    /// entities here.
    /// </summary>
    [Column(TypeName = "decimal(18, 4)")] public decimal AverageCostPrice { get; set; }
    /// <summary>
    /// This is a bare id with no navigation property, so EF does not tie it to a StockDocs row
    /// through this class.
    /// </summary>
    public long? LastStockDocId { get; set; }
}
