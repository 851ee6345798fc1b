/*
 * Maps tax measure units: an int key, a required caption of up to 100 characters, an optional
 * 500-character description, and a Guid stored in column UId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace Belvivex.Core.Data.Models;

[Table("TaxMeasureUnits", Schema = "tax")]
public class TaxMeasureUnits
{
    [Key]
    public int Id { get; set; }

    [Required]
    [StringLength(100)]
    public string Caption { get; set; }

    [StringLength(500)]
    public string RowDesc { get; set; }

    [Column("UId")]
    public Guid Uid { get; set; }
}
