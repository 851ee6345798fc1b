/*
 * Entity Framework Core entity for a city row in def.Cities. Each city must belong to a county,
 * has optional insert and update audit users, and lists the persons linked to it.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// Code and name are each unique table-wide, so two cities with the same name are rejected even
/// when they belong to different counties.
/// </summary>
[Table("Cities", Schema = "def")]
[Index(nameof(Code), Name = "UQ_City_Code", IsUnique = true)]
[Index(nameof(Name), Name = "UQ_City_Name", IsUnique = true)]
public class Cities
{
    public Cities()
    {
        Persons = new List<Persons>();
    }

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
    /// CountyId is a non-nullable long, so the County relationship is required.
    /// </summary>
    public long CountyId { get; set; }
    public bool IsActive { get; set; }
    [StringLength(500)]
    public string Description { get; set; }
    public long? InsertedBy { get; set; }
    public long? UpdatedBy { get; set; }
    public int UpdateVersion { get; set; }
    public DateTime? InsertServerDateTime { get; set; }
    public DateTime? UpdateServerDateTime { get; set; }
    public Guid UniqueId { get; set; }

    [ForeignKey("CountyId")]
    [InverseProperty("Cities")]
    public virtual Counties County { get; set; }
    [ForeignKey("InsertedBy")]
    [InverseProperty("CitiesInsertedByNavigation")]
    public virtual AccessUser InsertedByNavigation { get; set; }
    [ForeignKey("UpdatedBy")]
    [InverseProperty("CitiesUpdatedByNavigation")]
    public virtual AccessUser UpdatedByNavigation { get; set; }
    [InverseProperty("City")]
    public virtual ICollection<Persons> Persons { get; set; }
}
