/*
 * Entity for a stock document header in stk.StockDocs, covering one warehouse in one company,
 * branch and fiscal year. The document may point at an invoice, a stock count or a warehouse
 * transfer through three separate nullable keys. It owns StockDocDetails lines and carries type
 * ids, flags, a total cost and custom fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// A stock document (goods receipt or issue) of one warehouse. It may come from an invoice, a stock
/// count or a warehouse transfer, each pointed at by its own optional key; its lines are
/// StockDocDetails.
/// </summary>
[Table("StockDocs", Schema = "stk")]
public partial class StockDocs
{
    [Key]
    public long Id { get; set; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    public long FiscalYearId { get; set; }

    public long WarehouseId { get; set; }

    /// <summary>
    /// StockDocTypeId is an int, while StockOpTypeId and StockFlowTypeId further down are longs,
    /// and none of them has a navigation property.
    /// </summary>
    public int StockDocTypeId { get; set; }

    /// <summary>
    /// Nullable, so a document may have no customer account, and then the PersonFloatAccount
    /// navigation is null.
    /// </summary>
    public long? PersonFloatAccountId { get; set; }

    /// <summary>
    /// Each source key is nullable, and nothing in this class limits how many of the three are set.
    /// </summary>
    public long? InvoiceId { get; set; }

    public long? InventoryCountId { get; set; }

    public long? InventoryShiftId { get; set; }

    /// <summary>
    /// Limited to 50 characters and nullable.
    /// </summary>
    [StringLength(50)]
    public string? DocNo { get; set; }

    public DateTime DocDate { get; set; }

    [StringLength(500)]
    public string? Description { get; set; }

    public long RecordStatusTypeId { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    /// <summary>
    /// A plain int column that nothing in this class increments.
    /// </summary>
    public int UpdateVersion { get; set; }

    public virtual Branches Branch { get; set; } = null!;

    public virtual Companies Company { get; set; } = null!;

    public virtual FiscalYears FiscalYear { get; set; } = null!;

    public virtual InventoryCounts? InventoryCount { get; set; }

    public virtual InventoryShifts? InventoryShift { get; set; }

    public virtual Invoices? Invoice { get; set; }

    public virtual FloatAccounts? PersonFloatAccount { get; set; }

    public virtual Warehouses Warehouse { get; set; } = null!;

    /// <summary>
    /// The InverseProperty names keep the inserting user and the updating user as two separate
    /// relations to AccessUser.
    /// </summary>
    [ForeignKey(nameof(InsertedBy))]
    [InverseProperty("StockDocsInsertedByNavigation")]
    public virtual AccessUser? InsertedByNavigation { get; set; }

    [ForeignKey(nameof(UpdatedBy))]
    [InverseProperty("StockDocsUpdatedByNavigation")]
    public virtual AccessUser? UpdatedByNavigation { get; set; }

    /// <summary>
    /// Initialized to an empty list, so lines can be added to a new document directly.
    /// </summary>
    public virtual ICollection<StockDocDetails> StockDocDetails { get; set; } = new List<StockDocDetails>();
    /// <summary>
    /// IsAutoIssued and IsAccountingPosted are required bools, so they default to false on a new
    /// document.
    /// </summary>
    public bool IsAutoIssued { get; set; }
    public long StockOpTypeId { get; set; }
    public long StockFlowTypeId { get; set; }
    /// <summary>
    /// A nullable total with two decimal places.
    /// </summary>
    [Column(TypeName = "decimal(18, 2)")] public decimal? TotalCostPrice { get; set; }
    public Guid? UniqueIdentifierValue { get; set; }
    /// <summary>
    /// Each custom field holds at most 200 characters.
    /// </summary>
    [StringLength(200)] public string? CustomField1 { get; set; }
    [StringLength(200)] public string? CustomField2 { get; set; }
    [StringLength(200)] public string? CustomField3 { get; set; }
    public bool IsAccountingPosted { get; set; }
}
