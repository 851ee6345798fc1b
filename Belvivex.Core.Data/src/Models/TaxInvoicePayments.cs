/*
 * Maps payment rows in the tax schema; each belongs to one TaxInvoices row through TaxInvoiceId
 * and appears in that invoice's TaxInvoicePayments collection.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

[Table("TaxInvoicePayments", Schema = "tax")]
public class TaxInvoicePayments
{
    [Key]
    public long Id { get; set; }

    public long TaxInvoiceId { get; set; }

    /// <summary>
    /// Each Required string below maps to a non-null column capped by its StringLength and named by
    /// Column, so Iinn is stored as iinn with at most 9 characters.
    /// </summary>
    [Required]
    [StringLength(9)]
    [Column("iinn")]
    public string Iinn { get; set; }

    [Required]
    [StringLength(14)]
    [Column("acn")]
    public string Acn { get; set; }

    [Required]
    [StringLength(8)]
    [Column("trmn")]
    public string Trmn { get; set; }

    [Required]
    [StringLength(14)]
    [Column("trn")]
    public string Trn { get; set; }

    [Required]
    [StringLength(16)]
    [Column("pcn")]
    public string Pcn { get; set; }

    [Required]
    [StringLength(12)]
    [Column("pid")]
    public string Pid { get; set; }

    /// <summary>
    /// The last three values are nullable and may be left unset.
    /// </summary>
    [Column("pdt")]
    public long? Pdt { get; set; }

    [Column("pmt")]
    public int? Pmt { get; set; }

    [Column("pv")]
    public long? Pv { get; set; }

    [ForeignKey("TaxInvoiceId")]
    [InverseProperty("TaxInvoicePayments")]
    public virtual TaxInvoices TaxInvoice { get; set; }
}
