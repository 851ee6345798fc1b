using System;

namespace Belvivex.Core.Data.Models;

public partial class InvoiceMaturityCalculations
{
    /// <summary>
    /// Primary key by EF's Id naming rule.
    /// </summary>
    public long Id { get; set; }

    public decimal? MaturityRatePercent { get; set; }

    public string? MaturityRatePercentColor { get; set; }

    public long? MaturityRatePeriod { get; set; }

    public long? NumberOfDayLate { get; set; }

    public long? EstimateBalance { get; set; }

    public decimal? LineNumber { get; set; }

    public int? GracePeriod { get; set; }

    public long? LateFeeBalance { get; set; }

    public DateOnly? CalculationDate { get; set; }

    public DateOnly? MaturityDate { get; set; }

    public DateOnly? LateFeeCalculationDate { get; set; }

    public long? LateFeeAmount { get; set; }

    /// <summary>
    /// Filled by the database through getdate() when left at the default.
    /// </summary>
    public DateTime InsertServerDateTime { get; set; }

    public int? InsertedBy { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    public int? UpdatedBy { get; set; }

    /// <summary>
    /// Stored as 1 when left at 0.
    /// </summary>
    public int UpdateVersion { get; set; }

    /// <summary>
    /// CompanyId, BranchId and InvoiceId are required keys. Their principals cannot be deleted
    /// while these rows remain.
    /// </summary>
    public string CompanyId { get; set; } = null!;

    public string BranchId { get; set; } = null!;

    public string RecordType { get; set; } = null!;

    public string? FiscalYearId { get; set; }

    public string InvoiceId { get; set; } = null!;

    public virtual Branches Branch { get; set; } = null!;

    public virtual Companies Company { get; set; } = null!;

    public virtual FiscalYears? FiscalYear { get; set; }

    public virtual AccessUser? InsertedByNavigation { get; set; }

    public virtual Invoices Invoice { get; set; } = null!;

    public virtual AccessUser? UpdatedByNavigation { get; set; }
}
