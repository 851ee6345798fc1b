using System;

namespace Belvivex.Core.Data.Models;

public partial class InvoiceDetails
{
    /// <summary>
    /// Primary key, required. The null! only silences the nullable warning; it must be set before
    /// saving.
    /// </summary>
    public string Id { get; set; } = null!;

    /// <summary>
    /// Nullable, so a line can exist without an invoice. When the invoice is deleted, EF's default
    /// for an optional key sets this to null on tracked lines.
    /// </summary>
    public string? InvoiceId { get; set; }

    public string? ProductId { get; set; }

    public int? ProductTypeId { get; set; }

    public int ForeignCalc { get; set; }

    /// <summary>
    /// MainUnitId and UnitId both point to Units. They are mapped to separate collections,
    /// InvoiceDetailsMainUnit and InvoiceDetailsUnit.
    /// </summary>
    public string? MainUnitId { get; set; }

    public string? UnitId { get; set; }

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

    public double? UnitPrice { get; set; }

    public double? PointPrice { get; set; }

    public int? DistChannel { get; set; }

    public string? TransferSerial { get; set; }

    public string? TransferInvoiceNumber { get; set; }

    public string? CompanyId { get; set; }

    public string? BranchId { get; set; }

    public string? FiscalYearId { get; set; }

    public DateOnly? TransferDate { get; set; }

    public DateOnly? ReferenceDate { get; set; }

    public virtual Branches? Branch { get; set; }

    public virtual Companies? Company { get; set; }

    public virtual FiscalYears? FiscalYear { get; set; }

    public virtual Invoices? Invoice { get; set; }

    public virtual Units? MainUnit { get; set; }

    public virtual Products? Product { get; set; }

    public virtual Units? Unit { get; set; }
}
