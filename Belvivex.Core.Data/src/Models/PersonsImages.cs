/*
 * Maps one stored picture of a person in the prs schema, holding the raw bytes in a SQL Server
 * image column alongside a name, a description and an ordering value. PersonId ties each row to
 * exactly one person.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("PersonsImages", Schema = "prs")]
[Index("ImageName", Name = "IX_PersonsImages_ImageName")]
[Index("PersonId", Name = "IX_PersonsImages_PersonId")]
public class PersonsImages
{
    [Key]
    public long Id { get; set; }

    public long PersonId { get; set; }

    /// <summary>
    /// Loading this entity pulls the whole byte array, so a query over many images pays for every
    /// picture unless it projects other columns.
    /// </summary>
    [Required]
    [Column(TypeName = "image")]
    public byte[] PersonImage { get; set; } = null!;

    [StringLength(200)]
    public string? ImageName { get; set; }

    [StringLength(500)]
    public string? Description { get; set; }

    public bool IsDefaultImage { get; set; }

    public long SortIndex { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    public int? UpdateVersion { get; set; }

    public Guid UniqueId { get; set; }

    [ForeignKey("PersonId")]
    [InverseProperty("PersonsImages")]
    public virtual Persons Person { get; set; } = null!;
}
