/*
 * Maps one logged send attempt for a tax invoice: its outcome, identifiers, request and response
 * bodies and timing, tied to the TaxInvoices row and its SourceInvoiceId. Its indexes serve
 * filtering by success, by invoice or by source invoice, and a descending SentAt index lists the
 * newest sends first.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("TaxInvoiceSendLogs", Schema = "tax")]
[Index("IsSuccess", Name = "IX_TaxInvoiceSendLogs_IsSuccess")]
[Index("SentAt", Name = "IX_TaxInvoiceSendLogs_SentAt", AllDescending = true)]
[Index("SourceInvoiceId", Name = "IX_TaxInvoiceSendLogs_SourceInvoiceId")]
[Index("TaxInvoiceId", Name = "IX_TaxInvoiceSendLogs_TaxInvoiceId")]
public class TaxInvoiceSendLogs
{
    [Key]
    public long Id { get; set; }

    public long TaxInvoiceId { get; set; }

    public long SourceInvoiceId { get; set; }

    public int? Ins { get; set; }

    public DateTime SentAt { get; set; }

    public long SentAtUnix { get; set; }

    public bool IsSuccess { get; set; }

    public int SendStatusId { get; set; }

    public string Message { get; set; }

    /// <summary>
    /// These lengths, 22, 22 and 10, match the Taxid, Irtaxid and Inno columns of TaxInvoices, so
    /// values copied from an invoice fit.
    /// </summary>
    [StringLength(22)]
    public string Taxid { get; set; }

    [StringLength(22)]
    public string Irtaxid { get; set; }

    [StringLength(10)]
    public string Inno { get; set; }

    public string Uid { get; set; }

    public string ReferenceNumber { get; set; }

    public string SendInquiryResults { get; set; }

    public string RequestJson { get; set; }

    public string ResponseJson { get; set; }

    public int? DurationMs { get; set; }

    public long? CreatedBy { get; set; }

    public DateTime CreatedAt { get; set; }

    /// <summary>
    /// nameof keeps the foreign key and inverse names checked at compile time.
    /// </summary>
    [ForeignKey(nameof(TaxInvoiceId))]
    [InverseProperty(nameof(TaxInvoices.TaxInvoiceSendLogs))]
    public virtual TaxInvoices TaxInvoice { get; set; }
}
