/*
 * Maps a tax-schema row that holds only its own key and the TaxInvoiceId of the one TaxInvoices
 * row it belongs to.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

[Table("TaxInvoiceExtensions", Schema = "tax")]
public class TaxInvoiceExtensions
{
    [Key]
    public long Id { get; set; }

    public long TaxInvoiceId { get; set; }

    [ForeignKey("TaxInvoiceId")]
    [InverseProperty("TaxInvoiceExtensions")]
    public virtual TaxInvoices TaxInvoice { get; set; }
}
