/*
 * Entity for a warehouse-transfer header in stk.InventoryShifts, linking a source warehouse and a
 * destination warehouse in one company, branch and fiscal year. It owns InventoryShiftDetails
 * lines and is pointed at by StockDocs rows through their InventoryShiftId. It also carries audit
 * stamps, a version counter and three custom fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// A transfer of goods from a source warehouse to a destination warehouse; its lines are
/// InventoryShiftDetails.
/// </summary>
[Table("InventoryShifts", Schema = "stk")]
public partial class InventoryShifts
{
    [Key]
    public long Id { get; set; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    public long FiscalYearId { get; set; }

    /// <summary>
    /// Both warehouse ids are required and are separate columns, and nothing here stops them being
    /// equal.
    /// </summary>
    public long SourceWarehouseId { get; set; }

    public long DestinationWarehouseId { get; set; }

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

    /// <summary>
    /// The server time stamps are DateTime values, not DateTimeOffset.
    /// </summary>
    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    public int UpdateVersion { get; set; }

    public virtual Branches Branch { get; set; } = null!;

    public virtual Companies Company { get; set; } = null!;

    public virtual FiscalYears FiscalYear { get; set; } = null!;

    /// <summary>
    /// Two navigations point at Warehouses, so EF cannot pair them by convention, and the
    /// ForeignKey attributes name the column for each.
    /// </summary>
    [ForeignKey(nameof(SourceWarehouseId))]
    public virtual Warehouses SourceWarehouse { get; set; } = null!;

    [ForeignKey(nameof(DestinationWarehouseId))]
    public virtual Warehouses DestinationWarehouse { get; set; } = null!;

    /// <summary>
    /// The InverseProperty names keep the inserting user and the updating user as two separate
    /// relations to AccessUser.
    /// </summary>
    [ForeignKey(nameof(InsertedBy))]
    [InverseProperty("InventoryShiftsInsertedByNavigation")]
    public virtual AccessUser? InsertedByNavigation { get; set; }

    [ForeignKey(nameof(UpdatedBy))]
    [InverseProperty("InventoryShiftsUpdatedByNavigation")]
    public virtual AccessUser? UpdatedByNavigation { get; set; }

    /// <summary>
    /// Initialized to an empty list, so lines can be added to a new transfer directly.
    /// </summary>
    public virtual ICollection<InventoryShiftDetails> InventoryShiftDetails { get; set; } = new List<InventoryShiftDetails>();

    /// <summary>
    /// Filled from StockDocs rows whose InventoryShiftId equals this Id.
    /// </summary>
    public virtual ICollection<StockDocs> StockDocs { get; set; } = new List<StockDocs>();
    /// <summary>
    /// Each custom field holds at most 200 characters.
    /// </summary>
    [StringLength(200)] public string? CustomField1 { get; set; }
    [StringLength(200)] public string? CustomField2 { get; set; }
    [StringLength(200)] public string? CustomField3 { get; set; }
    public Guid? UniqueIdentifierValue { get; set; }
}
