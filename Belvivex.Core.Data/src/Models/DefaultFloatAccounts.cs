/*
 * Maps one row of acc.DefaultFloatAccounts for Entity Framework Core. Each row links a setting
 * name, AccConfigFloatAccountName, to a float account for a company, optionally narrowed to a
 * branch and a fiscal year. A unique index over name, company, branch and fiscal year allows one
 * row per combination. Three plain indexes support lookups by float account, by company and by
 * name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Index("FloatAccountId", Name = "IX_DefaultFloatAccounts_FloatAccountId")]
[Index("CompanyId", Name = "IX_DefaultFloatAccounts_CompanyId")]
[Index("AccConfigFloatAccountName", Name = "IX_DefaultFloatAccounts_AccConfigFloatAccountName")]
[Index("AccConfigFloatAccountName", "CompanyId", "BranchId", "FiscalYearId", Name = "UK_DefaultFloatAccount_Unique", IsUnique = true)]
[Table("DefaultFloatAccounts", Schema = "acc")]
public partial class DefaultFloatAccounts
{
    [Key]
    public long Id { get; set; }

    [Required]
    [StringLength(100)]
    public string AccConfigFloatAccountName { get; set; } = null!;

    public long FloatAccountId { get; set; }

    /// <summary>
    /// FloatAccountName is its own stored column next to FloatAccountId. Nothing here copies it
    /// from the linked FloatAccount, so renaming that account does not change this value.
    /// </summary>
    [Required]
    [StringLength(200)]
    public string FloatAccountName { get; set; } = null!;

    public long CompanyId { get; set; }

    public long? BranchId { get; set; }

    public long? FiscalYearId { get; set; }

    [StringLength(500)]
    public string? Description { get; set; }

    public bool IsActive { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    /// <summary>
    /// Both timestamps are mapped explicitly to the datetime column type, while the timestamp
    /// properties in the other entities here use the default mapping.
    /// </summary>
    [Column(TypeName = "datetime")]
    public DateTime? InsertServerDateTime { get; set; }

    [Column(TypeName = "datetime")]
    public DateTime? UpdateServerDateTime { get; set; }

    public int UpdateVersion { get; set; }

    public Guid UniqueId { get; set; }

    [ForeignKey("BranchId")]
    [InverseProperty("DefaultFloatAccounts")]
    public virtual Branches? Branch { get; set; }

    [ForeignKey("CompanyId")]
    [InverseProperty("DefaultFloatAccounts")]
    public virtual Companies Company { get; set; } = null!;

    [ForeignKey("FiscalYearId")]
    [InverseProperty("DefaultFloatAccounts")]
    public virtual FiscalYears? FiscalYear { get; set; }

    [ForeignKey("FloatAccountId")]
    [InverseProperty("DefaultFloatAccounts")]
    public virtual FloatAccounts FloatAccount { get; set; } = null!;

    [InverseProperty("DefaultFloatAccountsInsertedByNavigation")]
    [ForeignKey("InsertedBy")]
    public virtual AccessUser? InsertedByNavigation { get; set; }

    [InverseProperty("DefaultFloatAccountsUpdatedByNavigation")]
    [ForeignKey("UpdatedBy")]
    public virtual AccessUser? UpdatedByNavigation { get; set; }
}
