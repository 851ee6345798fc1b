/*
 * Maps one node of a tree of accounts stored in acc.ChartOfAccounts for Entity Framework Core.
 * ParentId, Parent and InverseParent form a self-reference: a node with a null ParentId is a root,
 * and each node lists its direct children. Unlike the other account entities there is no
 * CompanyId, so Code and Key are each unique across all rows. Accounting document details,
 * templates, helper documents and document configs point back here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Index("Code", Name = "UQ_ChartOfAccounts_Code", IsUnique = true)]
[Index("Key", Name = "UQ_ChartOfAccounts_Key", IsUnique = true)]
[Table("ChartOfAccounts", Schema = "acc")]
public partial class ChartOfAccounts
{
    [Key]
    public long Id { get; set; }

    [Required]
    [StringLength(50)]
    public string Code { get; set; } = null!;

    /// <summary>
    /// SortIndex is a stored value and is not derived here from Code or from tree position.
    /// </summary>
    public long SortIndex { get; set; }

    [Required]
    [StringLength(200)]
    public string Key { get; set; } = null!;

    [Required]
    [StringLength(200)]
    public string Name { get; set; } = null!;

    [StringLength(200)]
    public string? NameEnglish { get; set; }

    [StringLength(500)]
    public string? Description { get; set; }

    /// <summary>
    /// Level and FullPath are stored alongside ParentId and nothing here recomputes them. Moving a
    /// node under a new parent leaves them stale unless the caller updates them too.
    /// </summary>
    public long? ParentId { get; set; }

    public int Level { get; set; }

    [StringLength(500)]
    public string? FullPath { get; set; }

    public bool IsActive { get; set; }

    /// <summary>
    /// Each flag sits beside a nullable type code, and the shown code does not require the type to
    /// be set only when its flag is true.
    /// </summary>
    public bool IsBalanceSheet { get; set; }

    public int? BalanceSheetType { get; set; }

    public bool IsIncomeStatement { get; set; }

    public int? IncomeStatementType { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    public int UpdateVersion { get; set; }

    public Guid UniqueId { get; set; }

    /// <summary>
    /// AccDocConfigs reaches this entity through two separate navigations, ChartOfAccount and
    /// ChartOfAccountKeyNavigation. These are two distinct relationships, so a config row may
    /// appear in either list, in both, or in neither.
    /// </summary>
    [InverseProperty("ChartOfAccount")]
    public virtual ICollection<AccDocConfigs> AccDocConfigsChartOfAccount { get; set; } = new List<AccDocConfigs>();

    [InverseProperty("ChartOfAccountKeyNavigation")]
    public virtual ICollection<AccDocConfigs> AccDocConfigsChartOfAccountKeyNavigation { get; set; } = new List<AccDocConfigs>();

    [InverseProperty("ChartOfAccount")]
    public virtual ICollection<AccDocDetails> AccDocDetails { get; set; } = new List<AccDocDetails>();

    [InverseProperty("ChartOfAccount")]
    public virtual ICollection<AccDocTemplateDetails> AccDocTemplateDetails { get; set; } = new List<AccDocTemplateDetails>();

    [InverseProperty("ExpenseAccount")]
    public virtual ICollection<AccHelperDocs> AccHelperDocs { get; set; } = new List<AccHelperDocs>();

    [InverseProperty("Parent")]
    public virtual ICollection<ChartOfAccounts> InverseParent { get; set; } = new List<ChartOfAccounts>();

    [InverseProperty("ChartOfAccountsInsertedByNavigation")]
    [ForeignKey("InsertedBy")]
    public virtual AccessUser? InsertedByNavigation { get; set; }

    [ForeignKey("ParentId")]
    [InverseProperty("InverseParent")]
    public virtual ChartOfAccounts? Parent { get; set; }

    [InverseProperty("ChartOfAccountsUpdatedByNavigation")]
    [ForeignKey("UpdatedBy")]
    public virtual AccessUser? UpdatedByNavigation { get; set; }
}
