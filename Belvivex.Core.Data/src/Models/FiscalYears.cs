/*
 * Maps a fiscal year row of def.FiscalYears for Entity Framework Core: a uniquely coded and named
 * period bounded by two date-only columns, with active and default flags and the shared audit
 * fields. Rows of the child types listed below each point back through a FiscalYear navigation.
 * These are exposed as collections that start empty. The creator and updater are optional
 * AccessUser links, and their InverseProperty names keep the two relationships apart.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// Code and Name are each unique over all fiscal years, so a duplicate code or name fails on save
/// rather than creating a second period with the same label.
/// </summary>
[Table("FiscalYears",Schema ="def")]
[Index("Code", Name = "UQ_FiscalYear_Code", IsUnique = true)]
[Index("Name", Name = "UQ_FiscalYear_Name", IsUnique = true)]
public class FiscalYears
{
    [Key]
    public long Id { get; set; }

    [Required]
    [StringLength(50)]
    public string Code { get; set; }

    [Required]
    [StringLength(100)]
    public string Name { get; set; }

    /// <summary>
    /// Stored in a SQL date column, so any time of day on the DateTime is dropped on save and comes
    /// back as midnight; compare these bounds by date only.
    /// </summary>
    [Column(TypeName = "date")]
    public DateTime StartDate { get; set; }

    /// <summary>
    /// Uses the same date-only mapping as StartDate, so both bounds of the period lose their time
    /// of day when saved.
    /// </summary>
    [Column(TypeName = "date")]
    public DateTime EndDate { get; set; }

    public bool IsActive { get; set; }

    public bool IsDefault { get; set; }

    [StringLength(500)]
    public string Description { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    public int UpdateVersion { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    public Guid UniqueId { get; set; }

    [ForeignKey("InsertedBy")]
    [InverseProperty("FiscalYearsInsertedByNavigation")]
    public virtual AccessUser? InsertedByNavigation { get; set; }

    [ForeignKey("UpdatedBy")]
    [InverseProperty("FiscalYearsUpdatedByNavigation")]
    public virtual AccessUser? UpdatedByNavigation { get; set; }

    /// <summary>
    /// Each collection pairs through InverseProperty with a FiscalYear navigation on its child
    /// type. The initializer keeps the property a non-null empty list until EF Core or the caller
    /// adds rows.
    /// </summary>
    [InverseProperty("FiscalYear")]
    public virtual ICollection<AccDocDetails> AccDocDetails { get; set; } = new List<AccDocDetails>();

    [InverseProperty("FiscalYear")]
    public virtual ICollection<AccDocs> AccDocs { get; set; } = new List<AccDocs>();

    [InverseProperty("FiscalYear")]
    public virtual ICollection<AccHelperDocs> AccHelperDocs { get; set; } = new List<AccHelperDocs>();

    [InverseProperty("FiscalYear")]
    public virtual ICollection<CheckPayDetails> CheckPayDetails { get; set; } = new List<CheckPayDetails>();

    [InverseProperty("FiscalYear")]
    public virtual ICollection<CheckPays> CheckPays { get; set; } = new List<CheckPays>();

    [InverseProperty("FiscalYear")]
    public virtual ICollection<CheckRecDetails> CheckRecDetails { get; set; } = new List<CheckRecDetails>();

    [InverseProperty("FiscalYear")]
    public virtual ICollection<CheckRecs> CheckRecs { get; set; } = new List<CheckRecs>();

    [InverseProperty("FiscalYear")]
    public virtual ICollection<DefaultFloatAccounts> DefaultFloatAccounts { get; set; } = new List<DefaultFloatAccounts>();

    /// <summary>
    /// InventoryCountDetails and InventoryShiftDetails have no matching collection on Companies, so
    /// those detail rows can be reached from a fiscal year but not from a company.
    /// </summary>
    [InverseProperty("FiscalYear")]
    public virtual ICollection<InventoryCountDetails> InventoryCountDetails { get; set; } = new List<InventoryCountDetails>();

    [InverseProperty("FiscalYear")]
    public virtual ICollection<InventoryCounts> InventoryCounts { get; set; } = new List<InventoryCounts>();

    [InverseProperty("FiscalYear")]
    public virtual ICollection<InventoryShiftDetails> InventoryShiftDetails { get; set; } = new List<InventoryShiftDetails>();

    [InverseProperty("FiscalYear")]
    public virtual ICollection<InventoryShifts> InventoryShifts { get; set; } = new List<InventoryShifts>();

    [InverseProperty("FiscalYear")]
    public virtual ICollection<InvoiceDetails> InvoiceDetails { get; set; } = new List<InvoiceDetails>();

    [InverseProperty("FiscalYear")]
    public virtual ICollection<InvoiceMaturityCalculations> InvoiceMaturityCalculations { get; set; } = new List<InvoiceMaturityCalculations>();

    [InverseProperty("FiscalYear")]
    public virtual ICollection<InvoiceSettlements> InvoiceSettlements { get; set; } = new List<InvoiceSettlements>();

    [InverseProperty("FiscalYear")]
    public virtual ICollection<Invoices> Invoices { get; set; } = new List<Invoices>();

    [InverseProperty("FiscalYear")]
    public virtual ICollection<OrderDetails> OrderDetails { get; set; } = new List<OrderDetails>();

    [InverseProperty("FiscalYear")]
    public virtual ICollection<OrderMaturityCalculations> OrderMaturityCalculations { get; set; } = new List<OrderMaturityCalculations>();

    [InverseProperty("FiscalYear")]
    public virtual ICollection<Orders> Orders { get; set; } = new List<Orders>();

    /// <summary>
    /// ProductsLastCostPrices also appears on Companies, so each of these rows can be reached from
    /// both its company and its fiscal year.
    /// </summary>
    [InverseProperty("FiscalYear")]
    public virtual ICollection<ProductsLastCostPrices> ProductsLastCostPrices { get; set; } = new List<ProductsLastCostPrices>();

    [InverseProperty("FiscalYear")]
    public virtual ICollection<StockDocDetails> StockDocDetails { get; set; } = new List<StockDocDetails>();

    [InverseProperty("FiscalYear")]
    public virtual ICollection<StockDocs> StockDocs { get; set; } = new List<StockDocs>();

    [InverseProperty("FiscalYear")]
    public virtual ICollection<TaxInvoiceDetails> TaxInvoiceDetails { get; set; } = new List<TaxInvoiceDetails>();

    [InverseProperty("FiscalYear")]
    public virtual ICollection<TaxInvoices> TaxInvoices { get; set; } = new List<TaxInvoices>();
}
