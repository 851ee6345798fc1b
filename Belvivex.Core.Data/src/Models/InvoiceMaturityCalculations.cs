/*
 * Entity for a maturity and late-fee calculation tied to one invoice, mapped to
 * sp.InvoiceMaturityCalculations. It has audit columns for insert and update and a collection of
 * InvoiceMaturityDetails. Its defaults and constraint names come from
 * ConfigureInvoiceMaturityCalculations in DBContext.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

[Table("InvoiceMaturityCalculations", Schema = "sp")]
public partial class InvoiceMaturityCalculations
{
    public long Id { get; set; }

    public decimal? MaturityRatePercent { get; set; }

    public string? MaturityRatePercentColor { get; set; }

    public long? MaturityRatePeriod { get; set; }

    public long? NumberOfDayLate { get; set; }

    public long? EstimateBalance { get; set; }

    public decimal? LineNumber { get; set; }

    public int? GracePeriod { get; set; }

    public long? LateFeeBalance { get; set; }

    public DateTime? CalculationDate { get; set; }

    public DateTime? MaturityDate { get; set; }

    public DateTime? LateFeeCalculationDate { get; set; }

    public long? LateFeeAmount { get; set; }

    public DateTime InsertServerDateTime { get; set; }

    public long? InsertedBy { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    public long? UpdatedBy { get; set; }

    public int UpdateVersion { get; set; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    /// <summary>
    /// The null! initialisers on RecordType and the required navigations only silence nullable
    /// warnings; the navigations stay null until EF loads them or the caller sets them.
    /// </summary>
    public string RecordType { get; set; } = null!;

    public long? FiscalYearId { get; set; }

    public long InvoiceId { get; set; }

    public virtual Branches Branch { get; set; } = null!;

    public virtual Companies Company { get; set; } = null!;

    public virtual FiscalYears? FiscalYear { get; set; }

    /// <summary>
    /// Each attribute names the scalar key for its AccessUser navigation, since by convention EF
    /// would not pair InsertedByNavigation or UpdatedByNavigation with these differently named
    /// keys.
    /// </summary>
    [ForeignKey(nameof(InsertedBy))]
    public virtual AccessUser? InsertedByNavigation { get; set; }

    public virtual Invoices Invoice { get; set; } = null!;

    [ForeignKey(nameof(UpdatedBy))]
    public virtual AccessUser? UpdatedByNavigation { get; set; }

    /// <summary>
    /// The collection starts as an empty list, so callers can add details to a new calculation
    /// without a null check.
    /// </summary>
    public virtual ICollection<InvoiceMaturityDetails> InvoiceMaturityDetails { get; set; } = new List<InvoiceMaturityDetails>();
    public bool IsActive { get; set; }
    public decimal TotalAmount { get; set; }
    public int MaturityDays { get; set; }
    public DateTime DocDate { get; set; }
}
