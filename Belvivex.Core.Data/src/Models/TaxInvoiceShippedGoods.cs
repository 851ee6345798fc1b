/*
 * Maps shipped-goods rows in the tax schema, each tied to one TaxInvoices row and holding two
 * optional strings stored as sgid (up to 13 characters) and sgt (up to 400).
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace Belvivex.Core.Data.Models;

[Table("TaxInvoiceShippedGoods", Schema = "tax")]
public class TaxInvoiceShippedGoods
{
    [Key]
    public long Id { get; set; }

    public long TaxInvoiceId { get; set; }

    [StringLength(13)]
    [Column("sgid")]
    public string Sgid { get; set; }

    [StringLength(400)]
    [Column("sgt")]
    public string Sgt { get; set; }

    [ForeignKey(nameof(TaxInvoiceId))]
    [InverseProperty(nameof(TaxInvoices.TaxInvoiceShippedGoods))]
    public virtual TaxInvoices TaxInvoice { get; set; }
}
