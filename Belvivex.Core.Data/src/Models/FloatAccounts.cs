/*
 * Maps one row of acc.FloatAccounts for Entity Framework Core, the entity most other account
 * tables here point to. Each float account belongs to a company and a branch, has a type from
 * FloatAccountTypes, and may be tied to one person. Bank accounts, cash desks, default float
 * account settings, checks, invoices, orders, products, stock documents and accounting lines all
 * refer to it. The inverse collections here let a loaded account reach all of them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

[Index("PersonId", Name = "IX_FloatAccounts_PersonId")]
[Index("CompanyId", "BranchId", "Code", Name = "UK_FloatAccounts_Code", IsUnique = true)]
[Table("FloatAccounts", Schema = "acc")]
public partial class FloatAccounts
{
    [Key]
    public long Id { get; set; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    /// <summary>
    /// FloatAccountTypeId is a non-null key, so every row needs a type. PersonId is nullable for
    /// accounts not tied to a person.
    /// </summary>
    public long FloatAccountTypeId { get; set; }

    public long? PersonId { get; set; }

    [Required]
    [StringLength(20)]
    public string Code { get; set; } = null!;

    [Required]
    [StringLength(200)]
    public string Name { get; set; } = null!;

    [StringLength(200)]
    public string? NameEnglish { get; set; }

    public bool IsActive { get; set; }

    [StringLength(500)]
    public string? Description { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    /// <summary>
    /// UpdateVersion is nullable here, as in BankAccounts and CashDesks, while ChartOfAccounts,
    /// DefaultFloatAccounts and DepartmentAccounts use a non-null int.
    /// </summary>
    public int? UpdateVersion { get; set; }

    public Guid UniqueId { get; set; }

    [InverseProperty("FloatAccount")]
    public virtual ICollection<AccDocDetails> AccDocDetails { get; set; } = new List<AccDocDetails>();

    [InverseProperty("FloatAccount")]
    public virtual ICollection<AccDocTemplateDetails> AccDocTemplateDetails { get; set; } = new List<AccDocTemplateDetails>();

    /// <summary>
    /// AccHelperDocs refers to a float account in three roles, creditor, debtor and Vat, each its
    /// own relationship. One helper document can therefore appear in up to three of these lists for
    /// the same account.
    /// </summary>
    [InverseProperty("FloatAccountCreditor")]
    public virtual ICollection<AccHelperDocs> AccHelperDocsFloatAccountCreditor { get; set; } = new List<AccHelperDocs>();

    [InverseProperty("FloatAccountDebtor")]
    public virtual ICollection<AccHelperDocs> AccHelperDocsFloatAccountDebtor { get; set; } = new List<AccHelperDocs>();

    [InverseProperty("VatFloatAccount")]
    public virtual ICollection<AccHelperDocs> AccHelperDocsVatFloatAccount { get; set; } = new List<AccHelperDocs>();

    [InverseProperty("FloatAccount")]
    public virtual ICollection<BankAccounts> BankAccounts { get; set; } = new List<BankAccounts>();

    [InverseProperty("FloatAccount")]
    public virtual ICollection<CashDesks> CashDesks { get; set; } = new List<CashDesks>();

    [InverseProperty("FloatAccount")]
    public virtual ICollection<CheckPayDetails> CheckPayDetails { get; set; } = new List<CheckPayDetails>();

    [InverseProperty("FloatAccount")]
    public virtual ICollection<CheckPays> CheckPays { get; set; } = new List<CheckPays>();

    [InverseProperty("FloatAccount")]
    public virtual ICollection<CheckRecDetails> CheckRecDetails { get; set; } = new List<CheckRecDetails>();

    [InverseProperty("FloatAccount")]
    public virtual ICollection<CheckRecs> CheckRecs { get; set; } = new List<CheckRecs>();

    [InverseProperty("FloatAccount")]
    public virtual ICollection<DefaultFloatAccounts> DefaultFloatAccounts { get; set; } = new List<DefaultFloatAccounts>();

    /// <summary>
    /// Invoices, Orders and StockDocs point here through a navigation named PersonFloatAccount
    /// rather than FloatAccount.
    /// </summary>
    [InverseProperty("PersonFloatAccount")]
    public virtual ICollection<Invoices> Invoices { get; set; } = new List<Invoices>();

    [InverseProperty("PersonFloatAccount")]
    public virtual ICollection<Orders> Orders { get; set; } = new List<Orders>();

    [InverseProperty("FloatAccount")]
    public virtual ICollection<PersonsWorksheet> PersonsWorksheet { get; set; } = new List<PersonsWorksheet>();

    [InverseProperty("FloatAccount")]
    public virtual ICollection<Products> Products { get; set; } = new List<Products>();

    [InverseProperty("PersonFloatAccount")]
    public virtual ICollection<StockDocs> StockDocs { get; set; } = new List<StockDocs>();

    [InverseProperty("FloatAccounts")]
    [ForeignKey("BranchId")]
    public virtual Branches Branch { get; set; } = null!;

    [InverseProperty("FloatAccounts")]
    [ForeignKey("CompanyId")]
    public virtual Companies Company { get; set; } = null!;

    [InverseProperty("FloatAccounts")]
    [ForeignKey("FloatAccountTypeId")]
    public virtual FloatAccountTypes FloatAccountType { get; set; } = null!;

    [InverseProperty("FloatAccountsInsertedByNavigation")]
    [ForeignKey("InsertedBy")]
    public virtual AccessUser? InsertedByNavigation { get; set; }

    /// <summary>
    /// Person is optional and stays null when PersonId is null or when the person has not been
    /// loaded.
    /// </summary>
    [InverseProperty("FloatAccounts")]
    [ForeignKey("PersonId")]
    public virtual Persons? Person { get; set; }

    [InverseProperty("FloatAccountsUpdatedByNavigation")]
    [ForeignKey("UpdatedBy")]
    public virtual AccessUser? UpdatedByNavigation { get; set; }
}
