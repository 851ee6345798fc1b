/*
 * Entity for a stock-count header in stk.InventoryCounts, covering one warehouse in one company,
 * branch and fiscal year. It owns InventoryCountDetails lines and is pointed at by StockDocs rows
 * through their InventoryCountId. It also carries audit stamps, a version counter, three free
 * custom fields and the input and output amount totals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// A stock count (stocktaking) of one warehouse; its lines are InventoryCountDetails and the stock
/// documents it produces point back at it.
/// </summary>
[Table("InventoryCounts", Schema = "stk")]
public partial class InventoryCounts
{
    [Key]
    public long Id { get; set; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    public long FiscalYearId { get; set; }

    public long WarehouseId { get; set; }

    /// <summary>
    /// Limited to 50 characters and nullable, so a count can exist before it gets a number.
    /// </summary>
    [StringLength(50)]
    public string? DocNo { get; set; }

    public DateTime DocDate { get; set; }

    [StringLength(500)]
    public string? Description { get; set; }

    /// <summary>
    /// This is a plain id with no navigation property in this class.
    /// </summary>
    public long RecordStatusTypeId { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    /// <summary>
    /// The server time stamps are DateTime values, not DateTimeOffset, so no offset is stored.
    /// </summary>
    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    /// <summary>
    /// A plain int column that nothing in this class increments.
    /// </summary>
    public int UpdateVersion { get; set; }

    public virtual Branches Branch { get; set; } = null!;

    public virtual Companies Company { get; set; } = null!;

    public virtual FiscalYears FiscalYear { get; set; } = null!;

    public virtual Warehouses Warehouse { get; set; } = null!;

    /// <summary>
    /// Two navigations point at AccessUser, and the InverseProperty names tell EF which collection
    /// on AccessUser each one pairs with.
    /// </summary>
    [ForeignKey(nameof(InsertedBy))]
    [InverseProperty("InventoryCountsInsertedByNavigation")]
    public virtual AccessUser? InsertedByNavigation { get; set; }

    [ForeignKey(nameof(UpdatedBy))]
    [InverseProperty("InventoryCountsUpdatedByNavigation")]
    public virtual AccessUser? UpdatedByNavigation { get; set; }

    /// <summary>
    /// Initialized to an empty list, so a new count can have lines added without a null check.
    /// </summary>
    public virtual ICollection<InventoryCountDetails> InventoryCountDetails { get; set; } = new List<InventoryCountDetails>();

    /// <summary>
    /// Filled from StockDocs rows whose InventoryCountId equals this Id.
    /// </summary>
    public virtual ICollection<StockDocs> StockDocs { get; set; } = new List<StockDocs>();
    /// <summary>
    /// Each custom field holds at most 200 characters.
    /// </summary>
    [StringLength(200)] public string? CustomField1 { get; set; }
    [StringLength(200)] public string? CustomField2 { get; set; }
    [StringLength(200)] public string? CustomField3 { get; set; }
    public Guid? UniqueIdentifierValue { get; set; }
    /// <summary>
    /// Stored with two decimal places, the same scale as the lines' CalculatedInputAmount and
    /// CalculatedOutputAmount.
    /// </summary>
    [Column(TypeName = "decimal(18, 2)")] public decimal CalculatedInputAmount { get; set; }
    [Column(TypeName = "decimal(18, 2)")] public decimal CalculatedOutputAmount { get; set; }
}
