/*
 * Maps one row of acc.DepartmentAccounts for Entity Framework Core. Each row is a coded account
 * owned by one company, with no branch. Accounting document details, template details and helper
 * documents refer to it, and it is optionally linked to the users who inserted and last updated
 * it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Index("CompanyId", "Code", Name = "UK_DepartmentAccounts_Code", IsUnique = true)]
[Table("DepartmentAccounts", Schema = "acc")]
public partial class DepartmentAccounts
{
    [Key]
    public long Id { get; set; }

    public long CompanyId { get; set; }

    [Required]
    [StringLength(20)]
    public string Code { get; set; } = null!;

    [Required]
    [StringLength(200)]
    public string Name { get; set; } = null!;

    [StringLength(200)]
    public string? NameEnglish { get; set; }

    [StringLength(500)]
    public string? Description { get; set; }

    public bool IsActive { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    public int UpdateVersion { get; set; }

    public Guid UniqueId { get; set; }

    /// <summary>
    /// The three collections start as empty lists, so rows can be added to a new instance before it
    /// is saved without a null check.
    /// </summary>
    [InverseProperty("DepartmentAccount")]
    public virtual ICollection<AccDocDetails> AccDocDetails { get; set; } = new List<AccDocDetails>();

    [InverseProperty("DepartmentAccount")]
    public virtual ICollection<AccDocTemplateDetails> AccDocTemplateDetails { get; set; } = new List<AccDocTemplateDetails>();

    [InverseProperty("DepartmentAccount")]
    public virtual ICollection<AccHelperDocs> AccHelperDocs { get; set; } = new List<AccHelperDocs>();

    [ForeignKey("CompanyId")]
    [InverseProperty("DepartmentAccounts")]
    public virtual Companies Company { get; set; } = null!;

    [InverseProperty("DepartmentAccountsInsertedByNavigation")]
    [ForeignKey("InsertedBy")]
    public virtual AccessUser? InsertedByNavigation { get; set; }

    [InverseProperty("DepartmentAccountsUpdatedByNavigation")]
    [ForeignKey("UpdatedBy")]
    public virtual AccessUser? UpdatedByNavigation { get; set; }
}
