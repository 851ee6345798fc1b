/*
 * Declares the EF Core context's constructor and one DbSet for each mapped entity. Entity mapping
 * comes from two places. The other part of this partial class holds fluent rules in
 * OnModelCreatingUserCompanies. Model classes such as CheckRecs, FormsCustomFields and
 * GeneralNotes carry their own table, schema, key and index attributes. A caller creates the
 * context with options, reads or changes entities through these sets, and then saves.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Data.Models;

namespace Belvivex.Core.Data;

public partial class DBContext : DbContext
{
    /// <summary>
    /// The constructor only forwards the options, so whoever creates the context picks the database
    /// provider and connection string, for example AddDbContext with UseSqlServer. A DbContext
    /// instance is not thread-safe, so use one per unit of work and never share it across
    /// concurrent operations.
    /// </summary>
    public DBContext(DbContextOptions<DBContext> options)
        : base(options)
    {
    }

    /// <summary>
    /// EF Core assigns every DbSet property that has a public setter when the context is
    /// constructed, so these are not null afterwards. Each set also adds its entity type to the
    /// model. Unless a mapping says otherwise, the table name defaults to the property name, so
    /// renaming a property such as AccessPermission can point it at a different table. The
    /// properties are virtual so test doubles can override them.
    /// </summary>
    public virtual DbSet<AccDocConfigs> AccDocConfigs { get; set; }

    /// <summary>
    /// By default SaveChanges writes the tracked changes from every set in one transaction. Rows
    /// added to several sets before a single call are committed together or rolled back together.
    /// </summary>
    public virtual DbSet<AccDocDetails> AccDocDetails { get; set; }

    public virtual DbSet<AccDocTemplateDetails> AccDocTemplateDetails { get; set; }

    public virtual DbSet<AccDocTemplates> AccDocTemplates { get; set; }

    public virtual DbSet<AccDocTypes> AccDocTypes { get; set; }

    public virtual DbSet<AccDocs> AccDocs { get; set; }

    public virtual DbSet<AccHelperDocs> AccHelperDocs { get; set; }

    /// <summary>
    /// UsersAccess is a separate entity type from AccessUser further down, so rows added to one set
    /// never show up in the other.
    /// </summary>
    public virtual DbSet<UsersAccess> UsersAccess { get; set; }

    public virtual DbSet<AccessPermission> AccessPermission { get; set; }

    public virtual DbSet<AccessRole> AccessRole { get; set; }

    public virtual DbSet<AccessRolePermission> AccessRolePermission { get; set; }

    /// <summary>
    /// CheckRecs and FormsCustomFields each link to AccessUser twice, through InsertedBy and
    /// UpdatedBy, and give each link its own inverse collection. GeneralNotes and HourlyNotes link
    /// once through UserId. Because UserId is a non-nullable long, every note must name a user.
    /// </summary>
    public virtual DbSet<AccessUser> AccessUser { get; set; }

    public virtual DbSet<AccessUserRole> AccessUserRole { get; set; }

    public virtual DbSet<BankAccounts> BankAccounts { get; set; }

    public virtual DbSet<Branches> Branches { get; set; }

    public virtual DbSet<CalendarEvents> CalendarEvents { get; set; }

    public virtual DbSet<CashDesks> CashDesks { get; set; }

    public virtual DbSet<ChartOfAccounts> ChartOfAccounts { get; set; }

    public virtual DbSet<CheckBooks> CheckBooks { get; set; }

    public virtual DbSet<CheckPages> CheckPages { get; set; }

    public virtual DbSet<CheckPayDetails> CheckPayDetails { get; set; }

    public virtual DbSet<CheckPays> CheckPays { get; set; }

    public virtual DbSet<CheckRecDetails> CheckRecDetails { get; set; }

    /// <summary>
    /// The [Table] attribute maps this set to chk.CheckRecs, so the property name does not choose
    /// the table here. A second cheque with the same DocNo in the same company, branch and fiscal
    /// year breaks the UQ_CheckRecs_DocNo unique index, so SaveChanges fails.
    /// </summary>
    public virtual DbSet<CheckRecs> CheckRecs { get; set; }

    public virtual DbSet<Cities> Cities { get; set; }

    public virtual DbSet<Companies> Companies { get; set; }

    public virtual DbSet<Counties> Counties { get; set; }

    public virtual DbSet<DefaultFloatAccounts> DefaultFloatAccounts { get; set; }

    public virtual DbSet<DepartmentAccounts> DepartmentAccounts { get; set; }

    public virtual DbSet<DocNumbering> DocNumbering { get; set; }

    public virtual DbSet<FiscalYears> FiscalYears { get; set; }

    public virtual DbSet<FloatAccountTypes> FloatAccountTypes { get; set; }

    public virtual DbSet<FloatAccounts> FloatAccounts { get; set; }

    /// <summary>
    /// [Table] maps this set to def.FormsCustomFields. The entity class is split into two partial
    /// declarations, and properties from both become columns of that one table. FieldName is not
    /// unique per form, so a lookup by form and field name can return several rows.
    /// </summary>
    public virtual DbSet<FormsCustomFields> FormsCustomFields { get; set; }

    /// <summary>
    /// [Table] puts this set in the ops schema. Its Fdate column is varchar(10), which fits the
    /// yyyy/MM/dd text from Helper.Fdate: four year digits, two separators and two digits each for
    /// month and day make exactly ten characters.
    /// </summary>
    public virtual DbSet<GeneralNotes> GeneralNotes { get; set; }

    /// <summary>
    /// HourlyNotes shares the ops schema and the EventDate, UserId index layout with GeneralNotes.
    /// Its Description is capped at 500 characters, so longer text that GeneralNotes accepts does
    /// not fit here.
    /// </summary>
    public virtual DbSet<HourlyNotes> HourlyNotes { get; set; }

    public virtual DbSet<ImportLogs> ImportLogs { get; set; }

    public virtual DbSet<ImportSettings> ImportSettings { get; set; }

    public virtual DbSet<Inventory> Inventory { get; set; }

    public virtual DbSet<InventoryCountDetails> InventoryCountDetails { get; set; }

    public virtual DbSet<InventoryCounts> InventoryCounts { get; set; }

    public virtual DbSet<InventoryShiftDetails> InventoryShiftDetails { get; set; }

    public virtual DbSet<InventoryShifts> InventoryShifts { get; set; }

    public virtual DbSet<InvoiceDetails> InvoiceDetails { get; set; }

    public virtual DbSet<InvoiceMaturityCalculations> InvoiceMaturityCalculations { get; set; }

    public virtual DbSet<InvoiceMaturityDetails> InvoiceMaturityDetails { get; set; }

    public virtual DbSet<InvoiceSettlements> InvoiceSettlements { get; set; }

    public virtual DbSet<Invoices> Invoices { get; set; }

    public virtual DbSet<MobileSessions> MobileSessions { get; set; }

    public virtual DbSet<MobileSettings> MobileSettings { get; set; }

    public virtual DbSet<OrderDetails> OrderDetails { get; set; }

    public virtual DbSet<OrderMaturityCalculations> OrderMaturityCalculations { get; set; }

    public virtual DbSet<OrderMaturityDetails> OrderMaturityDetails { get; set; }

    public virtual DbSet<Orders> Orders { get; set; }

    public virtual DbSet<PersonCategories> PersonCategories { get; set; }

    public virtual DbSet<PersonReferences> PersonReferences { get; set; }

    public virtual DbSet<Persons> Persons { get; set; }

    /// <summary>
    /// The property name is plural while the entity type, PersonCustomFieldValue, is singular.
    /// Under the default convention the table is therefore PersonCustomFieldValues, not the type's
    /// name.
    /// </summary>
    public virtual DbSet<PersonCustomFieldValue> PersonCustomFieldValues { get; set; }

    public virtual DbSet<PrGenericData> PrGenericData { get; set; }

    public virtual DbSet<PrMaritalStatus> PrMaritalStatus { get; set; }

    public virtual DbSet<PersonsImages> PersonsImages { get; set; }

    public virtual DbSet<PersonsWorksheet> PersonsWorksheet { get; set; }

    public virtual DbSet<PriceTypes> PriceTypes { get; set; }

    public virtual DbSet<PrintTemplates> PrintTemplates { get; set; }

    public virtual DbSet<ProductAttributes> ProductAttributes { get; set; }

    public virtual DbSet<ProductCategories> ProductCategories { get; set; }

    public virtual DbSet<ProductImages> ProductImages { get; set; }

    public virtual DbSet<ProductPrices> ProductPrices { get; set; }

    public virtual DbSet<ProductPurchasePrices> ProductPurchasePrices { get; set; }

    public virtual DbSet<ProductSerialNumbers> ProductSerialNumbers { get; set; }

    public virtual DbSet<ProductSubstitutes> ProductSubstitutes { get; set; }

    public virtual DbSet<ProductUnitConversions> ProductUnitConversions { get; set; }

    public virtual DbSet<Products> Products { get; set; }

    public virtual DbSet<ProductsLastCostPrices> ProductsLastCostPrices { get; set; }

    public virtual DbSet<ProjectAccounts> ProjectAccounts { get; set; }

    public virtual DbSet<Provinces> Provinces { get; set; }

    public virtual DbSet<SchemaVersion> SchemaVersion { get; set; }

    public virtual DbSet<SeedHistory> SeedHistory { get; set; }

    public virtual DbSet<Settings> Settings { get; set; }

    public virtual DbSet<StockDocDetails> StockDocDetails { get; set; }

    public virtual DbSet<StockDocs> StockDocs { get; set; }

    public virtual DbSet<TablesChanges> TablesChanges { get; set; }

    public virtual DbSet<TaxGroups> TaxGroups { get; set; }

    public virtual DbSet<TaxInvoiceDetails> TaxInvoiceDetails { get; set; }

    public virtual DbSet<TaxInvoiceExtensions> TaxInvoiceExtensions { get; set; }

    public virtual DbSet<TaxInvoicePayments> TaxInvoicePayments { get; set; }

    public virtual DbSet<TaxInvoiceSendLogs> TaxInvoiceSendLogs { get; set; }

    public virtual DbSet<TaxInvoiceShippedGoods> TaxInvoiceShippedGoods { get; set; }

    public virtual DbSet<TaxInvoices> TaxInvoices { get; set; }

    public virtual DbSet<TaxMeasureUnits> TaxMeasureUnits { get; set; }

    public virtual DbSet<TaxSettings> TaxSettings { get; set; }

    public virtual DbSet<TsAccountInfos> TsAccountInfos { get; set; }

    public virtual DbSet<Units> Units { get; set; }

    /// <summary>
    /// This set and the next three get their defaults, key name and relationships from
    /// OnModelCreatingUserCompanies, so any change to those rules belongs in that method and not on
    /// these properties.
    /// </summary>
    public virtual DbSet<UserCompanies> UserCompanies { get; set; }

    public virtual DbSet<UserFloatAccountPermission> UserFloatAccountPermission { get; set; }

    /// <summary>
    /// The User relationship in the mapping sets no OnDelete, unlike the other relationships in
    /// that method. EF's convention therefore picks the delete behavior, based on whether
    /// UserSettings' foreign key to the user is required.
    /// </summary>
    public virtual DbSet<UserSettings> UserSettings { get; set; }

    /// <summary>
    /// The mapping gives UpdateVersion a default of 1. A new warehouse left at 0 is sent without
    /// that column and stored as 1, while a new GeneralNotes row has no such default and keeps 0.
    /// </summary>
    public virtual DbSet<Warehouses> Warehouses { get; set; }
}
