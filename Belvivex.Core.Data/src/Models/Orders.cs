/*
 * Entity for a sale order in sp.Orders. It stores the customer float account and warehouse, the
 * amount totals, the entry source and audit stamps. The order owns its detail lines and maturity
 * calculations and collects the invoices made from it. No code in this class computes the totals,
 * so they are stored values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// A sale order of a customer (PersonFloatAccountId) from one warehouse. Source tells where it was
/// entered (for example "MobileAPI"); an invoice made from the order points back through OrderId.
/// </summary>
[Table("Orders", Schema = "sp")]
public partial class Orders
{
    [Key]
    public long Id { get; set; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    public long FiscalYearId { get; set; }

    public long WarehouseId { get; set; }

    public long PersonFloatAccountId { get; set; }

    /// <summary>
    /// Limited to 50 characters and nullable, so an order can be saved before it gets a number.
    /// </summary>
    [StringLength(50)]
    public string? DocNo { get; set; }

    public DateTime DocDate { get; set; }

    [StringLength(500)]
    public string? Description { get; set; }

    public int? MaturityDays { get; set; }

    /// <summary>
    /// Limited to 50 characters.
    /// </summary>
    [StringLength(50)]
    public string? Source { get; set; }

    /// <summary>
    /// All five amount columns are required here, while on Invoices the discount, after-discount
    /// and tax columns may be null.
    /// </summary>
    [Column(TypeName = "decimal(18, 2)")]
    public decimal Amount { get; set; }

    [Column(TypeName = "decimal(18, 2)")]
    public decimal DiscountAmount { get; set; }

    [Column(TypeName = "decimal(18, 2)")]
    public decimal AfterDiscountAmount { get; set; }

    [Column(TypeName = "decimal(18, 2)")]
    public decimal TaxAmount { get; set; }

    [Column(TypeName = "decimal(18, 2)")]
    public decimal TotalAmount { get; set; }

    public long RecordStatusTypeId { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    public int UpdateVersion { get; set; }

    /// <summary>
    /// A required Guid, so every order has one.
    /// </summary>
    public Guid UniqueId { get; set; }

    public virtual Branches Branch { get; set; } = null!;

    public virtual Companies Company { get; set; } = null!;

    public virtual FiscalYears FiscalYear { get; set; } = null!;

    public virtual FloatAccounts PersonFloatAccount { get; set; } = null!;

    public virtual Warehouses Warehouse { get; set; } = null!;

    [ForeignKey(nameof(InsertedBy))]
    [InverseProperty("OrdersInsertedByNavigation")]
    public virtual AccessUser? InsertedByNavigation { get; set; }

    [ForeignKey(nameof(UpdatedBy))]
    [InverseProperty("OrdersUpdatedByNavigation")]
    public virtual AccessUser? UpdatedByNavigation { get; set; }

    /// <summary>
    /// Filled from Invoices rows whose OrderId equals this Id.
    /// </summary>
    public virtual ICollection<Invoices> Invoices { get; set; } = new List<Invoices>();

    public virtual ICollection<OrderDetails> OrderDetails { get; set; } = new List<OrderDetails>();

    /// <summary>
    /// Initialized collections let a new order take child rows without null checks.
    /// </summary>
    public virtual ICollection<OrderMaturityCalculations> OrderMaturityCalculations { get; set; } = new List<OrderMaturityCalculations>();
    public string? CustomField1 { get; set; }
    public string? CustomField2 { get; set; }
    public string? CustomField3 { get; set; }
    /// <summary>
    /// NetAmount and PriceAmount have no Column type attribute and are separate from TotalAmount.
    /// </summary>
    public decimal NetAmount { get; set; }
    public decimal PriceAmount { get; set; }
    /// <summary>
    /// ParentType and ParentId have no navigation property, and ParentId is a required long, so it
    /// is 0 when unset.
    /// </summary>
    public string? ParentType { get; set; }
    public long ParentId { get; set; }
    /// <summary>
    /// RefNo is a number and RefDocNo is text, and the two are separate columns.
    /// </summary>
    public long RefNo { get; set; }
    public string? RefDocNo { get; set; }
    public bool IsForeignCurrency { get; set; }
    /// <summary>
    /// A plain bool column, and nothing in this class acts on it.
    /// </summary>
    public bool IsDelete { get; set; }
    /// <summary>
    /// An int column with no navigation property.
    /// </summary>
    public int WarehouseType { get; set; }
}
