/*
 * Maps a person category in the prs schema, owned by a company and a branch and referenced by
 * Persons rows through Persons.PersonCategoryId. InsertedBy and UpdatedBy point at AccessUser rows
 * for audit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// The unique index covers Name together with CompanyId, so one company cannot repeat a name while
/// two companies may each use it.
/// </summary>
[Table("PersonCategories", Schema = "prs")]
[Index("Name", "CompanyId", Name = "UQ_PersonCategory_Name", IsUnique = true)]
public class PersonCategories
{
    [Key]
    public long Id { get; set; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    /// <summary>
    /// ParentId and Level are plain columns: no foreign key or navigation is declared for them on
    /// this class.
    /// </summary>
    public long? ParentId { get; set; }

    public long? Level { get; set; }

    [Required]
    [StringLength(20)]
    public string Code { get; set; } = null!;

    [Required]
    [StringLength(100)]
    public string Name { get; set; } = null!;

    [StringLength(500)]
    public string? FullCode { get; set; }

    /// <summary>
    /// FullName has no StringLength, so it maps to the provider's unbounded string type, unlike the
    /// 500-character FullCode.
    /// </summary>
    public string? FullName { get; set; }

    public long? SortIndex { get; set; }

    public bool IsActive { get; set; }

    [StringLength(500)]
    public string? Description { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    /// <summary>
    /// Both audit times are declared as SQL Server datetime instead of the default DateTime mapping
    /// used for the same columns on Persons.
    /// </summary>
    [Column(TypeName = "datetime")]
    public DateTime? InsertServerDateTime { get; set; }

    [Column(TypeName = "datetime")]
    public DateTime? UpdateServerDateTime { get; set; }

    public int? UpdateVersion { get; set; }

    public Guid UniqueId { get; set; }

    [ForeignKey("BranchId")]
    [InverseProperty("PersonCategories")]
    public virtual Branches Branch { get; set; } = null!;

    [ForeignKey("CompanyId")]
    [InverseProperty("PersonCategories")]
    public virtual Companies Company { get; set; } = null!;

    [ForeignKey("InsertedBy")]
    [InverseProperty("PersonCategoriesInsertedByNavigation")]
    public virtual AccessUser? InsertedByNavigation { get; set; }

    [ForeignKey("UpdatedBy")]
    [InverseProperty("PersonCategoriesUpdatedByNavigation")]
    public virtual AccessUser? UpdatedByNavigation { get; set; }

    [InverseProperty("PersonCategory")]
    public virtual ICollection<Persons> Persons { get; set; } = new List<Persons>();
}
