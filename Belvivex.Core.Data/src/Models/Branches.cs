/*
 * Entity Framework Core entity for a branch row in the def.Branches table. It also serves as the
 * principal end of many branch-owned records, such as accounting documents, checks, inventory,
 * invoices, orders, persons and products. A branch optionally belongs to a company and records the
 * users who inserted and last updated it. Every collection navigation starts as an empty list, so
 * code can attach child rows to a new branch before saving. EF Core fills these collections when
 * the branch is loaded with related data.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// The Code and Name indexes are single-column and unique, so they apply across the whole table
/// rather than per company. For example, a second branch with code "01" is rejected by the database
/// on save even if it has a different CompanyId. The CompanyId index speeds up listing the branches
/// of one company.
/// </summary>
[Table("Branches", Schema = "def")]
[Index(nameof(CompanyId), Name = "IX_Branches_CompanyId")]
[Index(nameof(Code), Name = "UQ_Branch_Code", IsUnique = true)]
[Index(nameof(Name), Name = "UQ_Branch_Name", IsUnique = true)]
public class Branches
{
    /// <summary>
    /// Each ICollection navigation declared below gets an empty List here. Adding a new collection
    /// property needs a matching line, or Add calls on a freshly constructed branch throw
    /// NullReferenceException.
    /// </summary>
    public Branches()
    {
        AccDocDetails = new List<AccDocDetails>();
        AccDocTemplates = new List<AccDocTemplates>();
        AccDocs = new List<AccDocs>();
        AccHelperDocs = new List<AccHelperDocs>();
        BankAccounts = new List<BankAccounts>();
        CashDesks = new List<CashDesks>();
        CheckBooks = new List<CheckBooks>();
        CheckPages = new List<CheckPages>();
        CheckPayDetails = new List<CheckPayDetails>();
        CheckPays = new List<CheckPays>();
        CheckRecDetails = new List<CheckRecDetails>();
        CheckRecs = new List<CheckRecs>();
        DefaultFloatAccounts = new List<DefaultFloatAccounts>();
        FloatAccounts = new List<FloatAccounts>();
        FormsCustomFields = new List<FormsCustomFields>();
        Inventory = new List<Inventory>();
        InventoryCountDetails = new List<InventoryCountDetails>();
        InventoryCounts = new List<InventoryCounts>();
        InventoryShiftDetails = new List<InventoryShiftDetails>();
        InventoryShifts = new List<InventoryShifts>();
        InvoiceDetails = new List<InvoiceDetails>();
        InvoiceMaturityCalculations = new List<InvoiceMaturityCalculations>();
        InvoiceSettlements = new List<InvoiceSettlements>();
        Invoices = new List<Invoices>();
        OrderDetails = new List<OrderDetails>();
        OrderMaturityCalculations = new List<OrderMaturityCalculations>();
        Orders = new List<Orders>();
        PersonCategories = new List<PersonCategories>();
        Persons = new List<Persons>();
        PersonsWorksheet = new List<PersonsWorksheet>();
        ProductCategories = new List<ProductCategories>();
        ProductSubstitutes = new List<ProductSubstitutes>();
        ProductUnitConversions = new List<ProductUnitConversions>();
        Products = new List<Products>();
        ProductsLastCostPrices = new List<ProductsLastCostPrices>();
        StockDocDetails = new List<StockDocDetails>();
        StockDocs = new List<StockDocs>();
        TaxInvoiceDetails = new List<TaxInvoiceDetails>();
        TaxInvoices = new List<TaxInvoices>();
    }

    [Key]
    public long Id { get; set; }
    /// <summary>
    /// Because CompanyId is nullable, the relationship to Companies is optional, and a branch row
    /// may have no company.
    /// </summary>
    public long? CompanyId { get; set; }
    /// <summary>
    /// Required together with StringLength(50) makes the column non-null with a maximum length of
    /// 50. A value that repeats an existing code fails at SaveChanges because of the unique index.
    /// </summary>
    [Required]
    [StringLength(50)]
    public string Code { get; set; }
    public long? SortIndex { get; set; }
    [Required]
    [StringLength(100)]
    public string Name { get; set; }
    /// <summary>
    /// StringLength sets the column's maximum length and is also checked by data-annotation
    /// validation. The phone number, address and description are optional, because none of them is
    /// marked Required.
    /// </summary>
    [StringLength(20)]
    public string PhoneNumber { get; set; }
    [StringLength(500)]
    public string Address { get; set; }
    /// <summary>
    /// فعال است
    /// </summary>
    public bool IsActive { get; set; }
    /// <summary>
    /// پیش گزیده
    /// </summary>
    public bool IsDefault { get; set; }
    [StringLength(500)]
    public string Description { get; set; }
    /// <summary>
    /// شماره کاربر درج کننده
    /// </summary>
    public long? InsertedBy { get; set; }
    /// <summary>
    /// شماره کاربر به روز رسان
    /// </summary>
    public long? UpdatedBy { get; set; }
    /// <summary>
    /// نسخه همگام سازی
    /// </summary>
    public int UpdateVersion { get; set; }
    /// <summary>
    /// تاریخ و زمان درج در سرور
    /// </summary>
    public DateTime? InsertServerDateTime { get; set; }
    /// <summary>
    /// تاریخ و زمان به روز رسانی در سرور
    /// </summary>
    public DateTime? UpdateServerDateTime { get; set; }
    /// <summary>
    /// شماره یکتا سراسری
    /// </summary>
    public Guid UniqueId { get; set; }

    /// <summary>
    /// Linked through CompanyId and paired with the Branches collection on Companies. It stays null
    /// for a branch without a company, or when the company was not loaded.
    /// </summary>
    [ForeignKey("CompanyId")]
    [InverseProperty("Branches")]
    public virtual Companies Company { get; set; }
    /// <summary>
    /// Two navigations point to AccessUser, here and below. InverseProperty tells EF Core which
    /// AccessUser collection pairs with which foreign key, so the two relationships are not merged
    /// or confused.
    /// </summary>
    [ForeignKey("InsertedBy")]
    [InverseProperty("BranchesInsertedByNavigation")]
    public virtual AccessUser InsertedByNavigation { get; set; }
    [ForeignKey("UpdatedBy")]
    [InverseProperty("BranchesUpdatedByNavigation")]
    public virtual AccessUser UpdatedByNavigation { get; set; }
    /// <summary>
    /// Each collection is paired by name with a navigation called Branch on the dependent type. If
    /// that property is renamed on a dependent type, the string here must change with it.
    /// </summary>
    [InverseProperty("Branch")]
    public virtual ICollection<AccDocDetails> AccDocDetails { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<AccDocTemplates> AccDocTemplates { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<AccDocs> AccDocs { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<AccHelperDocs> AccHelperDocs { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<BankAccounts> BankAccounts { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<CashDesks> CashDesks { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<CheckBooks> CheckBooks { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<CheckPages> CheckPages { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<CheckPayDetails> CheckPayDetails { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<CheckPays> CheckPays { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<CheckRecDetails> CheckRecDetails { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<CheckRecs> CheckRecs { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<DefaultFloatAccounts> DefaultFloatAccounts { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<FloatAccounts> FloatAccounts { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<FormsCustomFields> FormsCustomFields { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<Inventory> Inventory { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<InventoryCountDetails> InventoryCountDetails { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<InventoryCounts> InventoryCounts { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<InventoryShiftDetails> InventoryShiftDetails { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<InventoryShifts> InventoryShifts { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<InvoiceDetails> InvoiceDetails { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<InvoiceMaturityCalculations> InvoiceMaturityCalculations { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<InvoiceSettlements> InvoiceSettlements { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<Invoices> Invoices { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<OrderDetails> OrderDetails { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<OrderMaturityCalculations> OrderMaturityCalculations { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<Orders> Orders { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<PersonCategories> PersonCategories { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<Persons> Persons { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<PersonsWorksheet> PersonsWorksheet { get; set; }

    [InverseProperty("Branch")]
    public virtual ICollection<ProductCategories> ProductCategories { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<ProductSubstitutes> ProductSubstitutes { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<ProductUnitConversions> ProductUnitConversions { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<Products> Products { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<ProductsLastCostPrices> ProductsLastCostPrices { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<StockDocDetails> StockDocDetails { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<StockDocs> StockDocs { get; set; }
    [InverseProperty("Branch")]
    public virtual ICollection<TaxInvoiceDetails> TaxInvoiceDetails { get; set; }
    /// <summary>
    /// This is the last branch-owned collection. Like the others, it is initialised in the
    /// constructor and is filled only when EF Core loads related data.
    /// </summary>
    [InverseProperty("Branch")]
    public virtual ICollection<TaxInvoices> TaxInvoices { get; set; }
}
