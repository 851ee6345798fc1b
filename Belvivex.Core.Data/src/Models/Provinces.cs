/*
 * Maps a province to def.Provinces, with code and name each unique across the whole table.
 * Counties and Persons link back through their Province navigation, and optional links to
 * AccessUser record who inserted and who last updated the row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("Provinces", Schema = "def")]
[Index("Code", Name = "UQ_Province_Code", IsUnique = true)]
[Index("Name", Name = "UQ_Province_Name", IsUnique = true)]
public class Provinces
{
    [Key]
    public long Id { get; set; }

    [Required]
    [StringLength(50)]
    public string Code { get; set; }

    /// <summary>
    /// SortIndex is nullable, so provinces without one have no defined position when ordered by it.
    /// </summary>
    public long? SortIndex { get; set; }

    [Required]
    [StringLength(100)]
    public string Name { get; set; }

    public bool IsActive { get; set; }

    [StringLength(500)]
    public string Description { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    public int UpdateVersion { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    public Guid UniqueId { get; set; }

    /// <summary>
    /// Both collections start as empty lists, so a new Provinces object can have counties or
    /// persons added without a null check.
    /// </summary>
    [InverseProperty("Province")]
    public virtual ICollection<Counties> Counties { get; set; } = new List<Counties>();

    [InverseProperty("Province")]
    public virtual ICollection<Persons> Persons { get; set; } = new List<Persons>();

    /// <summary>
    /// InsertedBy and UpdatedBy are nullable, so both links to AccessUser are optional.
    /// </summary>
    [ForeignKey("InsertedBy")]
    [InverseProperty("ProvincesInsertedByNavigation")]
    public virtual AccessUser InsertedByNavigation { get; set; }

    [ForeignKey("UpdatedBy")]
    [InverseProperty("ProvincesUpdatedByNavigation")]
    public virtual AccessUser UpdatedByNavigation { get; set; }
}
