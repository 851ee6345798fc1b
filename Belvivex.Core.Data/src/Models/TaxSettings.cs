/*
 * Holds named tax settings as required text columns.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("TaxSettings", Schema = "tax")]
[Index("SettingName", Name = "IX_TaxSettings_SettingName", IsUnique = true)]
public class TaxSettings
{
    [Key]
    public int Id { get; set; }

    /// <summary>
    /// The unique index on this name allows at most one row per setting, so inserting a duplicate
    /// name fails in the database.
    /// </summary>
    [Required]
    [StringLength(255)]
    public string SettingName { get; set; }

    [Required]
    public string SettingValue { get; set; }

    [Required]
    [StringLength(255)]
    public string SettingTitle { get; set; }

    [Required]
    [StringLength(500)]
    public string Description { get; set; }
}
