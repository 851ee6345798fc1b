using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data;

public partial class DBContext : DbContext
{
    /// <summary>
    /// This constructor passes no options, so a provider and connection must be configured some
    /// other way before any query runs.
    /// </summary>
    public DBContext()
    {
    }

    /// <summary>
    /// The options supply the provider and connection string.
    /// </summary>
    public DBContext(DbContextOptions<DBContext> options)
        : base(options)
    {
    }

    public virtual DbSet<AccDocConfigs> AccDocConfigs { get; set; }

    public virtual DbSet<AccDocDetails> AccDocDetails { get; set; }

    public virtual DbSet<AccDocTemplateDetails> AccDocTemplateDetails { get; set; }

    public virtual DbSet<AccDocTemplates> AccDocTemplates { get; set; }

    public virtual DbSet<AccDocTypes> AccDocTypes { get; set; }

    public virtual DbSet<AccDocs> AccDocs { get; set; }

    public virtual DbSet<AccHelperDocs> AccHelperDocs { get; set; }

    public virtual DbSet<AccessPermission> AccessPermission { get; set; }

    public virtual DbSet<AccessRole> AccessRole { get; set; }

    public virtual DbSet<AccessRolePermission> AccessRolePermission { get; set; }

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

    public virtual DbSet<FormsCustomFields> FormsCustomFields { get; set; }

    public virtual DbSet<GeneralNotes> GeneralNotes { get; set; }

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

    public virtual DbSet<Units> Units { get; set; }

    public virtual DbSet<UserCompanies> UserCompanies { get; set; }

    public virtual DbSet<UserFloatAccountPermission> UserFloatAccountPermission { get; set; }

    public virtual DbSet<UserSettings> UserSettings { get; set; }

    public virtual DbSet<Warehouses> Warehouses { get; set; }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<AccDocConfigs>(entity =>
        {
            // getdate() uses the server's local clock, not UTC, and is applied only when the
            // property is left at its CLR default on insert.
            entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(getdate())");
            // Because false is the CLR default for bool, EF Core treats a new row with IsActive =
            // false as unset and omits the column, so the row is stored as true. An inactive
            // config has to be saved first and then updated.
            entity.Property(e => e.IsActive).HasDefaultValue(true);
            // A UniqueId left as Guid.Empty is omitted from the insert, and SQL Server fills it
            // with newid().
            entity.Property(e => e.UniqueId).HasDefaultValueSql("(newid())");
            // Likewise, a new row with UpdateVersion = 0 is stored as 1.
            entity.Property(e => e.UpdateVersion).HasDefaultValue(1);

            // With ClientSetNull, EF nulls this foreign key only on tracked dependents when the
            // principal is deleted. The database constraint takes no action, so deleting a
            // document type that untracked configs still reference fails in SQL Server.
            entity.HasOne(d => d.AccDocType).WithMany(p => p.AccDocConfigs)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_AccDocConfigs_AccDocTypes");

            // Same delete rule as above. The constraint names must match the existing database
            // constraints so the model and schema line up.
            entity.HasOne(d => d.ChartOfAccount).WithMany(p => p.AccDocConfigsChartOfAccount)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_AccDocConfigs_ChartOfAccounts");

            // This second link to ChartOfAccounts joins on Key rather than the primary key, which
            // makes Key an alternate key, so its values must be unique and non-null. It needs its
            // own inverse collection because the Id-based link already uses the other one.
            entity.HasOne(d => d.ChartOfAccountKeyNavigation).WithMany(p => p.AccDocConfigsChartOfAccountKeyNavigation)
                .HasPrincipalKey(p => p.Key)
                .HasForeignKey(d => d.ChartOfAccountKey)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_AccDocConfigs_ChartOfAccounts_Key");
        });
    }
}
