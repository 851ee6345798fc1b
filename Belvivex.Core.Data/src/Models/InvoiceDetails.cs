/*
 * Entity for one invoice line, mapped to table InvoiceDetails in the sp schema. It holds
 * quantities, unit figures, price and cost values, discount and tax amounts, and keys to the
 * invoice, product, units, company, branch and fiscal year. Its key name, relationships and delete
 * behaviour are set by ConfigureInvoiceDetails in DBContext.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

[Table("InvoiceDetails", Schema = "sp")]
public partial class InvoiceDetails
{
    public long Id { get; set; }

    /// <summary>
    /// This key is nullable, so a line can be stored without an invoice and the Invoice
    /// relationship is optional.
    /// </summary>
    public long? InvoiceId { get; set; }

    public long ProductId { get; set; }

    public int? ProductTypeId { get; set; }

    public int ForeignCalc { get; set; }

    /// <summary>
    /// MainUnitId and UnitId both hold Units keys; each pairs with its own navigation and its own
    /// inverse collection on Units.
    /// </summary>
    public long MainUnitId { get; set; }

    public long UnitId { get; set; }

    public byte MainUnitCalc { get; set; }

    public double MainUnitConvertRate { get; set; }

    public double MainUnitAmount { get; set; }

    public double UnitAmount { get; set; }

    public double? MainUnitPriceNoTax { get; set; }

    public double? MainUnitPrice { get; set; }

    public double? MainEveragePriceNoTax { get; set; }

    public double? MainEveragePrice { get; set; }

    public double? EveragePriceNoTax { get; set; }

    public double? EveragePrice { get; set; }

    public double? FirstUnitPriceNoTax { get; set; }

    public double? FirstUnitPrice { get; set; }

    public double? UnitPriceNoTax { get; set; }

    public decimal UnitPrice { get; set; }

    public double? PointPrice { get; set; }

    public int? DistChannel { get; set; }

    public string? TransferSerial { get; set; }

    public string? TransferInvoiceNumber { get; set; }

    /// <summary>
    /// The company, branch and fiscal year keys are nullable, which ClientSetNull relies on:
    /// deleting a loaded principal sets these to null on tracked lines.
    /// </summary>
    public long? CompanyId { get; set; }

    public long? BranchId { get; set; }

    public long? FiscalYearId { get; set; }

    public DateTime? TransferDate { get; set; }

    public DateTime? ReferenceDate { get; set; }

    public virtual Branches? Branch { get; set; }

    public virtual Companies? Company { get; set; }

    public virtual FiscalYears? FiscalYear { get; set; }

    public virtual Invoices? Invoice { get; set; }

    public virtual Units? MainUnit { get; set; }

    public virtual Products? Product { get; set; }

    public virtual Units? Unit { get; set; }
    /// <summary>
    /// These amounts are decimal, while most price and average fields above are double, so
    /// arithmetic that mixes them needs an explicit conversion in C#.
    /// </summary>
    public decimal Quantity { get; set; }
    public decimal CalculatedQuantity { get; set; }
    public decimal Amount { get; set; }
    public decimal? DiscountPercent { get; set; }
    public decimal? DiscountAmount { get; set; }
    public decimal? AfterDiscountAmount { get; set; }
    public decimal? TaxPercent { get; set; }
    public decimal? TaxAmount { get; set; }
    public decimal TotalAmount { get; set; }
    public decimal FinalAmount { get; set; }
    public string? Description { get; set; }
    public int SortIndex { get; set; }
    public decimal? PurchaseCost { get; set; }
    public decimal? PurchaseCostTaxAmount { get; set; }
    public decimal MainUnitCostPrice { get; set; }
}
