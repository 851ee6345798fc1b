/*
 * Maps one row of the acc.BankAccounts table for Entity Framework Core. Each bank account is tied
 * to a company, a branch and a float account through required foreign keys, and optionally to the
 * users who inserted and last updated it. The attributes set column lengths and three unique
 * indexes. The audit fields, UpdateVersion and UniqueId are plain properties that callers fill in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Index("AccountNumber", Name = "UQ_BankAccount_AccountNumber", IsUnique = true)]
[Index("Code", "CompanyId", Name = "UQ_BankAccount_Code", IsUnique = true)]
[Index("ShebaNumber", Name = "UQ_BankAccount_ShebaNumber", IsUnique = true)]
[Table("BankAccounts", Schema = "acc")]
public partial class BankAccounts
{
    [Key]
    public long Id { get; set; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    public long FloatAccountId { get; set; }

    /// <summary>
    /// StringLength(50) also sets the column's maximum length, so the database rejects a longer
    /// code when it is saved.
    /// </summary>
    [Required]
    [StringLength(50)]
    public string Code { get; set; } = null!;

    [Required]
    [StringLength(100)]
    public string Name { get; set; } = null!;

    [StringLength(50)]
    public string? AccountNumber { get; set; }

    [StringLength(50)]
    public string? ShebaNumber { get; set; }

    [StringLength(50)]
    public string? CardNumber { get; set; }

    [StringLength(50)]
    public string? BranchCode { get; set; }

    [StringLength(100)]
    public string? BranchName { get; set; }

    [StringLength(100)]
    public string? AccountOwnerName { get; set; }

    [StringLength(20)]
    public string? AccountOwnerNationalId { get; set; }

    [StringLength(20)]
    public string? AccountOwnerPhone { get; set; }

    [StringLength(500)]
    public string? AccountOwnerAddress { get; set; }

    /// <summary>
    /// The property is named HasPos but maps to a column spelled HasPOS, so renaming either side
    /// means keeping this attribute in step.
    /// </summary>
    [Column("HasPOS")]
    public bool HasPos { get; set; }

    public bool IsActive { get; set; }

    [StringLength(500)]
    public string? Description { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    public int? UpdateVersion { get; set; }

    public Guid UniqueId { get; set; }

    /// <summary>
    /// Branch, Company and FloatAccount are required navigations backed by the non-null keys
    /// BranchId, CompanyId and FloatAccountId. The null! initializer only silences nullable
    /// warnings until EF Core loads the navigation or a caller assigns it.
    /// </summary>
    [InverseProperty("BankAccounts")]
    [ForeignKey("BranchId")]
    public virtual Branches Branch { get; set; } = null!;

    [InverseProperty("BankAccount")]
    public virtual ICollection<CheckBooks> CheckBooks { get; set; } = new List<CheckBooks>();

    /// <summary>
    /// Holds the CheckRecs rows whose TargetBankAccount navigation points at this account.
    /// </summary>
    [InverseProperty("TargetBankAccount")]
    public virtual ICollection<CheckRecs> CheckRecs { get; set; } = new List<CheckRecs>();

    [InverseProperty("BankAccounts")]
    [ForeignKey("CompanyId")]
    public virtual Companies Company { get; set; } = null!;

    [InverseProperty("BankAccounts")]
    [ForeignKey("FloatAccountId")]
    public virtual FloatAccounts FloatAccount { get; set; } = null!;

    /// <summary>
    /// InsertedBy and UpdatedBy are nullable, so these user links stay null when no user is
    /// recorded.
    /// </summary>
    [InverseProperty("BankAccountsInsertedByNavigation")]
    [ForeignKey("InsertedBy")]
    public virtual AccessUser? InsertedByNavigation { get; set; }

    [InverseProperty("BankAccountsUpdatedByNavigation")]
    [ForeignKey("UpdatedBy")]
    public virtual AccessUser? UpdatedByNavigation { get; set; }
}
