/*
 * Maps one company row of def.Companies for Entity Framework Core, holding its registration and
 * contact fields, active and default flags, and audit columns. Code and Name each carry a unique
 * index, so saving a second company with an existing code or name is rejected by the database.
 * InsertedBy and UpdatedBy are optional keys to AccessUser. Every collection is the one side of a
 * relationship whose child type exposes a Company navigation, and each starts as an empty list so
 * children can be added to a new company directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// The two Index attributes create unique indexes named UQ_Company_Code and UQ_Company_Name, and
/// those names are what the database reports when a duplicate is inserted.
/// </summary>
[Table("Companies",Schema ="def")]
[Index("Code", Name = "UQ_Company_Code", IsUnique = true)]
[Index("Name", Name = "UQ_Company_Name", IsUnique = true)]
public class Companies
{
    /// <summary>
    /// Primary key; by EF Core convention a long key is generated by the database on insert unless
    /// the model configures it otherwise.
    /// </summary>
    [Key]
    public long Id { get; set; }

    /// <summary>
    /// Required and capped at 50 characters, so the column is created non-null with that length,
    /// and the value must differ from every other company's code.
    /// </summary>
    [Required]
    [StringLength(50)]
    public string Code { get; set; }

    /// <summary>
    /// Required, up to 100 characters and unique across all companies; whether names differing only
    /// in letter case count as duplicates depends on the database collation.
    /// </summary>
    [Required]
    [StringLength(100)]
    public string Name { get; set; }

    public bool IsActive { get; set; }

    public bool IsDefault { get; set; }

    [StringLength(500)]
    public string Description { get; set; }

    /// <summary>
    /// These optional registration and contact strings are each limited by their StringLength, so a
    /// longer value fails when changes are saved instead of being stored.
    /// </summary>
    [StringLength(20)]
    public string NationalId { get; set; }

    [StringLength(20)]
    public string EconomicCode { get; set; }

    [StringLength(20)]
    public string PostalCode { get; set; }

    [StringLength(500)]
    public string Address { get; set; }

    [StringLength(50)]
    public string Phone { get; set; }

    [StringLength(50)]
    public string Mobile { get; set; }

    /// <summary>
    /// Ids of the AccessUser who created and last changed the row; both are nullable, so a company
    /// can exist with no recorded user, and they are the foreign keys named by the two navigations
    /// below.
    /// </summary>
    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    public int UpdateVersion { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    public Guid UniqueId { get; set; }

    /// <summary>
    /// ForeignKey ties this navigation to InsertedBy, and InverseProperty pairs it with
    /// AccessUser.CompaniesInsertedByNavigation. The pairing is needed because AccessUser has two
    /// navigations back to Companies, and EF Core could not tell the creator and updater
    /// relationships apart by convention.
    /// </summary>
    [ForeignKey("InsertedBy")]
    [InverseProperty("CompaniesInsertedByNavigation")]
    public virtual AccessUser? InsertedByNavigation { get; set; }

    [ForeignKey("UpdatedBy")]
    [InverseProperty("CompaniesUpdatedByNavigation")]
    public virtual AccessUser? UpdatedByNavigation { get; set; }

    /// <summary>
    /// Each collection pairs through InverseProperty with a Company navigation on its child type.
    /// The initializer keeps it a non-null list on any new or loaded instance, and virtual lets EF
    /// Core proxies load the children lazily if the context enables them.
    /// </summary>
    [InverseProperty("Company")]
    public virtual ICollection<AccDocDetails> AccDocDetails { get; set; } = new List<AccDocDetails>();

    [InverseProperty("Company")]
    public virtual ICollection<AccDocTemplates> AccDocTemplates { get; set; } = new List<AccDocTemplates>();

    [InverseProperty("Company")]
    public virtual ICollection<AccDocs> AccDocs { get; set; } = new List<AccDocs>();

    [InverseProperty("Company")]
    public virtual ICollection<AccHelperDocs> AccHelperDocs { get; set; } = new List<AccHelperDocs>();

    [InverseProperty("Company")]
    public virtual ICollection<BankAccounts> BankAccounts { get; set; } = new List<BankAccounts>();

    [InverseProperty("Company")]
    public virtual ICollection<Branches> Branches { get; set; } = new List<Branches>();

    [InverseProperty("Company")]
    public virtual ICollection<CashDesks> CashDesks { get; set; } = new List<CashDesks>();

    [InverseProperty("Company")]
    public virtual ICollection<CheckBooks> CheckBooks { get; set; } = new List<CheckBooks>();

    [InverseProperty("Company")]
    public virtual ICollection<CheckPayDetails> CheckPayDetails { get; set; } = new List<CheckPayDetails>();

    [InverseProperty("Company")]
    public virtual ICollection<CheckPays> CheckPays { get; set; } = new List<CheckPays>();

    [InverseProperty("Company")]
    public virtual ICollection<CheckRecDetails> CheckRecDetails { get; set; } = new List<CheckRecDetails>();

    [InverseProperty("Company")]
    public virtual ICollection<CheckRecs> CheckRecs { get; set; } = new List<CheckRecs>();

    [InverseProperty("Company")]
    public virtual ICollection<DefaultFloatAccounts> DefaultFloatAccounts { get; set; } = new List<DefaultFloatAccounts>();

    [InverseProperty("Company")]
    public virtual ICollection<DepartmentAccounts> DepartmentAccounts { get; set; } = new List<DepartmentAccounts>();

    [InverseProperty("Company")]
    public virtual ICollection<FloatAccountTypes> FloatAccountTypes { get; set; } = new List<FloatAccountTypes>();

    [InverseProperty("Company")]
    public virtual ICollection<FloatAccounts> FloatAccounts { get; set; } = new List<FloatAccounts>();

    /// <summary>
    /// FormsCustomFields.CompanyId is nullable, so custom fields with no company never appear in
    /// any company's collection.
    /// </summary>
    [InverseProperty("Company")]
    public virtual ICollection<FormsCustomFields> FormsCustomFields { get; set; } = new List<FormsCustomFields>();

    [InverseProperty("Company")]
    public virtual ICollection<Inventory> Inventory { get; set; } = new List<Inventory>();

    [InverseProperty("Company")]
    public virtual ICollection<InventoryCounts> InventoryCounts { get; set; } = new List<InventoryCounts>();

    [InverseProperty("Company")]
    public virtual ICollection<InventoryShifts> InventoryShifts { get; set; } = new List<InventoryShifts>();

    [InverseProperty("Company")]
    public virtual ICollection<InvoiceDetails> InvoiceDetails { get; set; } = new List<InvoiceDetails>();

    [InverseProperty("Company")]
    public virtual ICollection<InvoiceMaturityCalculations> InvoiceMaturityCalculations { get; set; } = new List<InvoiceMaturityCalculations>();

    [InverseProperty("Company")]
    public virtual ICollection<InvoiceSettlements> InvoiceSettlements { get; set; } = new List<InvoiceSettlements>();

    [InverseProperty("Company")]
    public virtual ICollection<Invoices> Invoices { get; set; } = new List<Invoices>();

    [InverseProperty("Company")]
    public virtual ICollection<OrderDetails> OrderDetails { get; set; } = new List<OrderDetails>();

    [InverseProperty("Company")]
    public virtual ICollection<OrderMaturityCalculations> OrderMaturityCalculations { get; set; } = new List<OrderMaturityCalculations>();

    [InverseProperty("Company")]
    public virtual ICollection<Orders> Orders { get; set; } = new List<Orders>();

    [InverseProperty("Company")]
    public virtual ICollection<PersonCategories> PersonCategories { get; set; } = new List<PersonCategories>();

    [InverseProperty("Company")]
    public virtual ICollection<Persons> Persons { get; set; } = new List<Persons>();

    [InverseProperty("Company")]
    public virtual ICollection<PersonsWorksheet> PersonsWorksheet { get; set; } = new List<PersonsWorksheet>();

    [InverseProperty("Company")]
    public virtual ICollection<ProductCategories> ProductCategories { get; set; } = new List<ProductCategories>();

    [InverseProperty("Company")]
    public virtual ICollection<ProductSubstitutes> ProductSubstitutes { get; set; } = new List<ProductSubstitutes>();

    [InverseProperty("Company")]
    public virtual ICollection<ProductUnitConversions> ProductUnitConversions { get; set; } = new List<ProductUnitConversions>();

    [InverseProperty("Company")]
    public virtual ICollection<Products> Products { get; set; } = new List<Products>();

    [InverseProperty("Company")]
    public virtual ICollection<ProductsLastCostPrices> ProductsLastCostPrices { get; set; } = new List<ProductsLastCostPrices>();

    [InverseProperty("Company")]
    public virtual ICollection<ProjectAccounts> ProjectAccounts { get; set; } = new List<ProjectAccounts>();

    [InverseProperty("Company")]
    public virtual ICollection<StockDocDetails> StockDocDetails { get; set; } = new List<StockDocDetails>();

    [InverseProperty("Company")]
    public virtual ICollection<StockDocs> StockDocs { get; set; } = new List<StockDocs>();

    [InverseProperty("Company")]
    public virtual ICollection<TaxInvoiceDetails> TaxInvoiceDetails { get; set; } = new List<TaxInvoiceDetails>();

    [InverseProperty("Company")]
    public virtual ICollection<TaxInvoices> TaxInvoices { get; set; } = new List<TaxInvoices>();

    [InverseProperty("Company")]
    public virtual ICollection<UserCompanies> UserCompanies { get; set; } = new List<UserCompanies>();
}
