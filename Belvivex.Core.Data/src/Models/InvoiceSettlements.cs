/*
 * Entity for a payment against an invoice in sp.InvoiceSettlements. It stores the amount, document
 * and effective dates, a source reference and audit stamps. It has an optional link to Invoices
 * and a collection of InvoiceMaturityDetails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// A settlement (payment) of an invoice.
/// </summary>
[Table("InvoiceSettlements", Schema = "sp")]
public partial class InvoiceSettlements
{
    [Key]
    public long Id { get; set; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    public long FiscalYearId { get; set; }

    /// <summary>
    /// Nullable, so a settlement row may exist without any invoice, and then the Invoice navigation
    /// is null.
    /// </summary>
    public long? InvoiceId { get; set; }

    [StringLength(500)]
    public string? Description { get; set; }

    public long RecordStatusTypeId { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    /// <summary>
    /// These stamps are DateTimeOffset, while Invoices and Orders use DateTime for the same kind of
    /// column.
    /// </summary>
    public DateTimeOffset? InsertServerDateTime { get; set; }

    public DateTimeOffset? UpdateServerDateTime { get; set; }

    public int UpdateVersion { get; set; }

    /// <summary>
    /// A required Guid, unlike the nullable UniqueIdentifierValue on the stock entities.
    /// </summary>
    public Guid UniqueId { get; set; }

    public virtual Branches Branch { get; set; } = null!;

    public virtual Companies Company { get; set; } = null!;

    public virtual FiscalYears FiscalYear { get; set; } = null!;

    public virtual Invoices? Invoice { get; set; }

    public virtual ICollection<InvoiceMaturityDetails> InvoiceMaturityDetails { get; set; } = new List<InvoiceMaturityDetails>();
    /// <summary>
    /// This property has no Column type attribute, unlike the two-decimal money columns that carry
    /// one.
    /// </summary>
    public decimal SettlementAmount { get; set; }
    public DateTime DocDate { get; set; }
    public DateTime EffectiveDate { get; set; }
    public string? DocReason { get; set; }
    /// <summary>
    /// SourceId may be null even though SourceTypeId is always set.
    /// </summary>
    public long? SourceId { get; set; }
    public long SourceTypeId { get; set; }
    public string? DocNo { get; set; }
}
