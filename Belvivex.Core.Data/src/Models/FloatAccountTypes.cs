/*
 * Maps a tree of float account types in the acc schema: each row can point at a parent through
 * ParentId, and InverseParent lists its children. Level and FullPath are plain stored values, not
 * derived in this class, so whoever moves a node must keep them in step with ParentId. Float
 * accounts, persons, worksheets, products and user permissions reference a type through the
 * collections below.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Table("FloatAccountTypes", Schema = "acc")]
[Index("Code", Name = "UQ_FloatAccountTypes_Code", IsUnique = true)]
[Index("Name", Name = "UQ_FloatAccountTypes_Name", IsUnique = true)]
public partial class FloatAccountTypes
{
    [Key]
    public long Id { get; set; }

    public long CompanyId { get; set; }

    /// <summary>
    /// Null marks a node with no parent, that is a root.
    /// </summary>
    public long? ParentId { get; set; }

    /// <summary>
    /// Unique by itself across the table, as is Name, since neither index includes CompanyId; two
    /// companies cannot share a code or a name.
    /// </summary>
    [Required]
    [StringLength(50)]
    public string Code { get; set; }

    public long SortIndex { get; set; }

    [Required]
    [StringLength(100)]
    public string Name { get; set; }

    [StringLength(100)]
    public string NameEnglish { get; set; }

    [StringLength(500)]
    public string Description { get; set; }

    public int Level { get; set; }

    [StringLength(500)]
    public string FullPath { get; set; }

    public bool IsActive { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    public int UpdateVersion { get; set; }

    public Guid UniqueId { get; set; }

    [ForeignKey("CompanyId")]
    [InverseProperty("FloatAccountTypes")]
    public virtual Companies Company { get; set; }

    [ForeignKey("InsertedBy")]
    [InverseProperty("FloatAccountTypesInsertedByNavigation")]
    public virtual AccessUser InsertedByNavigation { get; set; }

    [ForeignKey("ParentId")]
    [InverseProperty("InverseParent")]
    public virtual FloatAccountTypes Parent { get; set; }

    [ForeignKey("UpdatedBy")]
    [InverseProperty("FloatAccountTypesUpdatedByNavigation")]
    public virtual AccessUser UpdatedByNavigation { get; set; }

    [InverseProperty("FloatAccountType")]
    public virtual ICollection<FloatAccounts> FloatAccounts { get; set; } = new List<FloatAccounts>();

    /// <summary>
    /// Children of this node: the rows whose ParentId equals this Id.
    /// </summary>
    [InverseProperty("Parent")]
    public virtual ICollection<FloatAccountTypes> InverseParent { get; set; } = new List<FloatAccountTypes>();

    [InverseProperty("FloatAccountType")]
    public virtual ICollection<Persons> Persons { get; set; } = new List<Persons>();

    [InverseProperty("FloatAccountType")]
    public virtual ICollection<PersonsWorksheet> PersonsWorksheet { get; set; } = new List<PersonsWorksheet>();

    [InverseProperty("FloatAccountType")]
    public virtual ICollection<Products> Products { get; set; } = new List<Products>();

    /// <summary>
    /// Two collections of the same type need InverseProperty to pair each with its own navigation,
    /// FloatAccountRootType or FloatAccountType, on UserFloatAccountPermission.
    /// </summary>
    [InverseProperty("FloatAccountRootType")]
    public virtual ICollection<UserFloatAccountPermission> UserFloatAccountPermissionFloatAccountRootType { get; set; } = new List<UserFloatAccountPermission>();

    [InverseProperty("FloatAccountType")]
    public virtual ICollection<UserFloatAccountPermission> UserFloatAccountPermissionFloatAccountType { get; set; } = new List<UserFloatAccountPermission>();
}
