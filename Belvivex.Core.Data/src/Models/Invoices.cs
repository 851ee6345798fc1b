/*
 * Entity for sale and purchase invoices in sp.Invoices. It stores the customer float account,
 * warehouse, amounts, settlement state and a large set of reference columns. The invoice owns its
 * detail lines, maturity calculations, settlements, worksheet rows, serial numbers, stock
 * documents and tax invoices, and it may point back at an order. No code in this class computes
 * the amounts, so they are stored values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// Sale and purchase invoices (and their returns). An invoice may come from an order (OrderId);
/// its lines are InvoiceDetails and its payments are InvoiceSettlements.
/// </summary>
[Table("Invoices", Schema = "sp")]
public partial class Invoices
{
    [Key]
    public long Id { get; set; }

    // Audit stamps under the names the purchase-return form skips when it copies an invoice (same columns as Insert*/Update*).
    [NotMapped] public DateTime? CreatedAt { get => InsertServerDateTime; set => InsertServerDateTime = value; }
    /// <summary>
    /// None of these four aliases is mapped, and each simply reads and writes its stored column.
    /// For example, setting CreatedByUserId to 5 sets InsertedBy to 5.
    /// </summary>
    [NotMapped] public long? CreatedByUserId { get => InsertedBy; set => InsertedBy = value; }
    [NotMapped] public DateTime? UpdatedAt { get => UpdateServerDateTime; set => UpdateServerDateTime = value; }
    [NotMapped] public long? UpdatedByUserId { get => UpdatedBy; set => UpdatedBy = value; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    public long FiscalYearId { get; set; }

    public long WarehouseId { get; set; }

    public long PersonFloatAccountId { get; set; }

    /// <summary>
    /// Nullable, so an invoice can exist without an order, and then the Order navigation is null.
    /// </summary>
    public long? OrderId { get; set; }

    [StringLength(50)]
    public string? DocNo { get; set; }

    public DateTime DocDate { get; set; }

    [StringLength(500)]
    public string? Description { get; set; }

    /// <summary>
    /// Amount and TotalAmount are required, while the discount, after-discount and tax columns are
    /// nullable, so code reading them must handle null.
    /// </summary>
    [Column(TypeName = "decimal(18, 2)")]
    public decimal Amount { get; set; }

    [Column(TypeName = "decimal(18, 2)")]
    public decimal? DiscountAmount { get; set; }

    [Column(TypeName = "decimal(18, 2)")]
    public decimal? AfterDiscountAmount { get; set; }

    [Column(TypeName = "decimal(18, 2)")]
    public decimal? TaxAmount { get; set; }

    [Column(TypeName = "decimal(18, 2)")]
    public decimal TotalAmount { get; set; }

    public int? MaturityDays { get; set; }

    /// <summary>
    /// Required, and a plain id with no navigation property in this class.
    /// </summary>
    public long SettlementStatusId { get; set; }

    public long RecordStatusTypeId { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    public int UpdateVersion { get; set; }

    /// <summary>
    /// A required Guid, so every row has one.
    /// </summary>
    public Guid UniqueId { get; set; }

    public virtual Branches Branch { get; set; } = null!;

    public virtual Companies Company { get; set; } = null!;

    public virtual FiscalYears FiscalYear { get; set; } = null!;

    public virtual Orders? Order { get; set; }

    public virtual FloatAccounts PersonFloatAccount { get; set; } = null!;

    public virtual Warehouses Warehouse { get; set; } = null!;

    [ForeignKey(nameof(InsertedBy))]
    [InverseProperty("InvoicesInsertedByNavigation")]
    public virtual AccessUser? InsertedByNavigation { get; set; }

    [ForeignKey(nameof(UpdatedBy))]
    [InverseProperty("InvoicesUpdatedByNavigation")]
    public virtual AccessUser? UpdatedByNavigation { get; set; }

    public virtual ICollection<InvoiceDetails> InvoiceDetails { get; set; } = new List<InvoiceDetails>();

    public virtual ICollection<InvoiceMaturityCalculations> InvoiceMaturityCalculations { get; set; } = new List<InvoiceMaturityCalculations>();

    public virtual ICollection<InvoiceSettlements> InvoiceSettlements { get; set; } = new List<InvoiceSettlements>();

    public virtual ICollection<PersonsWorksheet> PersonsWorksheet { get; set; } = new List<PersonsWorksheet>();

    /// <summary>
    /// Initialized collections let a new invoice take child rows without null checks.
    /// </summary>
    public virtual ICollection<ProductSerialNumbers> ProductSerialNumbers { get; set; } = new List<ProductSerialNumbers>();

    public virtual ICollection<StockDocs> StockDocs { get; set; } = new List<StockDocs>();

    public virtual ICollection<TaxInvoices> TaxInvoices { get; set; } = new List<TaxInvoices>();
    /// <summary>
    /// These type ids are plain longs with no navigation properties.
    /// </summary>
    public long InvoiceTypeId { get; set; }
    public long StockFlowTypeId { get; set; }
    /// <summary>
    /// PayableAmount and the properties after it have no Column type or StringLength attribute,
    /// unlike the earlier money and text columns.
    /// </summary>
    public decimal PayableAmount { get; set; }
    public decimal? PurchaseCostAmount { get; set; }
    public decimal? PurchaseCostTaxAmount { get; set; }
    public string? CustomField1 { get; set; }
    public string? CustomField2 { get; set; }
    public string? CustomField3 { get; set; }
    public DateTime? SettlementDueDate { get; set; }
    public decimal? SettlementAmount { get; set; }
    public string? RefDocNo { get; set; }
    public string? RefDocNoBasedStyle { get; set; }
    public long AccountId { get; set; }
    public long OpeningCashId { get; set; }
    public long TransactionTypeId { get; set; }
    /// <summary>
    /// VoidedInvoiceId and ReferenceInvoiceId are bare nullable ids with no navigation, so EF does
    /// not link them to another Invoices row through this class.
    /// </summary>
    public long? VoidedInvoiceId { get; set; }
    public long? ReferenceInvoiceId { get; set; }
    /// <summary>
    /// Stored as text, not as DateTime.
    /// </summary>
    public string? BottomClearingDate { get; set; }
    public string? BottomReferenceNumber { get; set; }
    public string? OrderCode { get; set; }
    /// <summary>
    /// A required decimal that is separate from TotalAmount.
    /// </summary>
    public decimal TotalPrice { get; set; }
}
