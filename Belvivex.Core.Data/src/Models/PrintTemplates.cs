/*
 * Maps a stored print layout to ops.PrintTemplates. A template belongs to a form named in
 * RelatedFormName, and its content is held as raw bytes in Data. Optional links to AccessUser
 * record who inserted and who last updated it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("PrintTemplates", Schema = "ops")]
public class PrintTemplates
{
    [Key]
    public long Id { get; set; }

    [Required]
    [StringLength(250)]
    public string RelatedFormName { get; set; }

    [Required]
    [StringLength(250)]
    public string Name { get; set; }

    [StringLength(500)]
    public string Description { get; set; }

    /// <summary>
    /// Data is required, so a template row cannot be saved without content bytes.
    /// </summary>
    [Required]
    public byte[] Data { get; set; }

    /// <summary>
    /// IsDefault is nullable, and no index in this class limits how many templates per form carry
    /// true.
    /// </summary>
    public bool? IsDefault { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    public int UpdateVersion { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    /// <summary>
    /// UniqueId is non-nullable, but this class declares no index on it.
    /// </summary>
    public Guid UniqueId { get; set; }

    [ForeignKey("InsertedBy")]
    [InverseProperty("PrintTemplatesInsertedByNavigation")]
    public virtual AccessUser InsertedByNavigation { get; set; }

    [ForeignKey("UpdatedBy")]
    [InverseProperty("PrintTemplatesUpdatedByNavigation")]
    public virtual AccessUser UpdatedByNavigation { get; set; }
}
