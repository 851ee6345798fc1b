/*
 * Maps one row of acc.CashDesks for Entity Framework Core. A cash desk belongs to a company and a
 * branch, is backed by a float account, and is optionally linked to the users who inserted and
 * last updated it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Index("Code", "CompanyId", "BranchId", Name = "UQ_CashDesks_Code", IsUnique = true)]
[Table("CashDesks", Schema = "acc")]
public partial class CashDesks
{
    [Key]
    public long Id { get; set; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    public long FloatAccountId { get; set; }

    /// <summary>
    /// Unicode(false) maps Code, Name and Description to non-Unicode columns, unlike the string
    /// columns in BankAccounts. Characters that the database's non-Unicode code page cannot hold
    /// may not survive a save.
    /// </summary>
    [Required]
    [StringLength(20)]
    [Unicode(false)]
    public string Code { get; set; } = null!;

    [Required]
    [StringLength(100)]
    [Unicode(false)]
    public string Name { get; set; } = null!;

    public bool IsActive { get; set; }

    /// <summary>
    /// Description is required here, so an empty string rather than null is needed when there is
    /// nothing to say.
    /// </summary>
    [Required]
    [StringLength(500)]
    [Unicode(false)]
    public string Description { get; set; } = null!;

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    public int? UpdateVersion { get; set; }

    public Guid UniqueId { get; set; }

    [InverseProperty("CashDesks")]
    [ForeignKey("BranchId")]
    public virtual Branches Branch { get; set; } = null!;

    [InverseProperty("CashDesks")]
    [ForeignKey("CompanyId")]
    public virtual Companies Company { get; set; } = null!;

    [InverseProperty("CashDesks")]
    [ForeignKey("FloatAccountId")]
    public virtual FloatAccounts FloatAccount { get; set; } = null!;

    [InverseProperty("CashDesksInsertedByNavigation")]
    [ForeignKey("InsertedBy")]
    public virtual AccessUser? InsertedByNavigation { get; set; }

    [InverseProperty("CashDesksUpdatedByNavigation")]
    [ForeignKey("UpdatedBy")]
    public virtual AccessUser? UpdatedByNavigation { get; set; }
}
