/*
 * Maps a county row of def.Counties for Entity Framework Core, with a required link to its
 * province, the cities and persons that point back to it, and optional creator and updater links
 * to AccessUser.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// Name is unique across the whole table rather than within a province, so two provinces cannot
/// each hold a county with the same name.
/// </summary>
[Table("Counties",Schema ="def")]
[Index("Code", Name = "UQ_County_Code", IsUnique = true)]
[Index("Name", Name = "UQ_County_Name", IsUnique = true)]
public class Counties
{
    [Key]
    public long Id { get; set; }

    [Required]
    [StringLength(50)]
    public string Code { get; set; }

    public long? SortIndex { get; set; }

    [Required]
    [StringLength(100)]
    public string Name { get; set; }

    /// <summary>
    /// Non-nullable, so every county must reference an existing province; it is the key named by
    /// the Province navigation below.
    /// </summary>
    public long ProvinceId { get; set; }

    [StringLength(500)]
    public string Description { get; set; }

    public bool IsActive { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    public int UpdateVersion { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    public Guid UniqueId { get; set; }

    [InverseProperty("County")]
    public virtual ICollection<Cities> Cities { get; set; } = new List<Cities>();

    [ForeignKey("InsertedBy")]
    [InverseProperty("CountiesInsertedByNavigation")]
    public virtual AccessUser? InsertedByNavigation { get; set; }

    [ForeignKey("ProvinceId")]
    [InverseProperty("Counties")]
    public virtual Provinces Province { get; set; }

    [InverseProperty("County")]
    public virtual ICollection<Persons> Persons { get; set; } = new List<Persons>();

    [ForeignKey("UpdatedBy")]
    [InverseProperty("CountiesUpdatedByNavigation")]
    public virtual AccessUser? UpdatedByNavigation { get; set; }
}
