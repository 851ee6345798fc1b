using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.Runtime.CompilerServices;

namespace Belvivex.Core.Data
{
    /// <summary>
    /// EF Core context for the business tables.
    /// </summary>
    public class DBContext : DbContext
    {
        public DbSet<Users> Users { get; set; }
        public DbSet<Branches> Branches { get; set; }
        public DbSet<Companies> Companies { get; set; }
        public DbSet<Products> Products { get; set; }
        public DbSet<Transactions> Transactions { get; set; }
        public DbSet<TransactionItems> TransactionItems { get; set; }
        public DbSet<Warehouses> Warehouses { get; set; }
        public DbSet<ApplicationLogs> ApplicationLogs { get; set; }
        public DbSet<Articles> Articles { get; set; }
        public DbSet<Baskets> Baskets { get; set; }
        public DbSet<BasketItems> BasketItems { get; set; }
        public DbSet<Brands> Brands { get; set; }
        public DbSet<Categories> Categories { get; set; }
        public DbSet<LineItems> LineItems { get; set; }
        public DbSet<Lines> Lines { get; set; }
        public DbSet<ProductAlerts> ProductAlerts { get; set; }
        public DbSet<ProductAttributeValues> ProductAttributeValues { get; set; }
        public DbSet<ProductAttributes> ProductAttributes { get; set; }
        public DbSet<ProductImages> ProductImages { get; set; }
        public DbSet<ProductMotors> ProductMotors { get; set; }
        public DbSet<ProductReviews> ProductReviews { get; set; }
        public DbSet<ProductHistory> ProductHistory { get; set; }
        public DbSet<ProductSerialNumbers> ProductSerialNumbers { get; set; }
        public DbSet<ProductStockTrackers> ProductStockTrackers { get; set; }
        public DbSet<ProductSubstitutes> ProductSubstitutes { get; set; }
        public DbSet<UOMs> UOMs { get; set; }
        public DbSet<UserGroups> UserGroups { get; set; }
        public DbSet<DynamicForms> DynamicForms { get; set; }
        public DbSet<DynamicTables> DynamicTables { get; set; }
        public DbSet<DynamicFormItems> DynamicFormItems { get; set; }
        public DbSet<DynamicListItemTexts> DynamicListItemTexts { get; set; }
        public DbSet<DynamicListItemValues> DynamicListItemValues { get; set; }
        public DbSet<Invoices> Invoices { get; set; }
        public DbSet<GlosLeiDocuments> GlosLeiDocuments { get; set; }
        public DbSet<InvoiceItems> InvoiceItems { get; set; }
        public DbSet<InvoiceProfits> InvoiceProfits { get; set; }
        public DbSet<UserGroupUsers> UserGroupUsers { get; set; }
        public DbSet<Vendors> Vendors { get; set; }
        public DbSet<DynamicFormSectionPages> DynamicFormSectionPages { get; set; }
        public DbSet<DynamicFormSections> DynamicFormSections { get; set; }
        public DbSet<UserPermissions> UserPermissions { get; set; }
        public DbSet<UserPermissionItems> UserPermissionItems { get; set; }
        public DbSet<ClosingEntryDetails> ClosingEntryDetails { get; set; }
        public DbSet<ClosingEntries> ClosingEntries { get; set; }
        public DbSet<FiscalMonths> FiscalMonths { get; set; }
        public DbSet<FiscalYears> FiscalYears { get; set; }
        public DbSet<VATIndicators> VATIndicators { get; set; }
        public DbSet<Accounts> Accounts { get; set; }
        public DbSet<ChequeNumbers> ChequeNumbers { get; set; }
        public DbSet<ChequeNumberStates> ChequeNumberStates { get; set; }
        public DbSet<ChequesReceived> ChequesReceived { get; set; }
        public DbSet<ChequesIssued> ChequesIssued { get; set; }
        public DbSet<TransactionDetails> TransactionDetails { get; set; }
        public DbSet<TransactionGroups> TransactionGroups { get; set; }
        public DbSet<CashJournal> CashJournal { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            if (!optionsBuilder.IsConfigured)
            {

            }
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ProductSerialNumbers>(entity =>
            {
                // EF leaves this column out of the insert when the property holds its CLR default,
                // so getdate() fills it with the database server's clock, not the client's.
                entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(getdate())");

                // Like the other defaults, this applies only when the property is left at its CLR
                // default on insert.
                entity.Property(e => e.IsInStock).HasDefaultValue(true);

                // ClientSetNull nulls ProductId only on serial numbers the context is tracking.
                // The database constraint itself takes no action, so deleting a product whose
                // serial numbers are not loaded fails at the database.
                entity.HasOne(d => d.Product)
                    .WithMany(p => p.ProductSerialNumbers)
                    .HasConstraintName("FK_ProductSerialNumbers_Product_ProductId")
                    .OnDelete(DeleteBehavior.ClientSetNull);

                // With no OnDelete here, EF picks the default from whether SoldInvoiceId is
                // nullable: cascade if it is required, ClientSetNull if it is optional.
                entity.HasOne(d => d.SoldInvoice)
                    .WithMany(p => p.ProductSerialNumbers)
                    .HasConstraintName("FK_ProductSerialNumbers_Invoices_SoldInvoiceId");

                entity.HasOne(d => d.Warehouse)
                    .WithMany(p => p.ProductSerialNumbers)
                    .HasConstraintName("FK_ProductSerialNumbers_Warehouse_WarehouseId")
                    .OnDelete(DeleteBehavior.ClientSetNull);
            });

            modelBuilder.Entity<ProductSubstitutes>(entity =>
            {
                entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(getdate())");

                entity.Property(e => e.Priority).HasDefaultValue(1);

                // An unset UniqueId is left to newid(), so each row gets a server-generated value.
                entity.Property(e => e.UniqueId).HasDefaultValueSql("(newid())");

                entity.HasOne(d => d.Branch)
                    .WithMany(p => p.ProductSubstitutes)
                    .HasConstraintName("FK_ProductSubstitute_Branch_BranchId")
                    .OnDelete(DeleteBehavior.ClientSetNull);

                entity.HasOne(d => d.Company)
                    .WithMany(p => p.ProductSubstitutes)
                    .HasConstraintName("FK_ProductSubstitute_Company_CompanyId")
                    .OnDelete(DeleteBehavior.ClientSetNull);

                entity.HasOne(d => d.Product)
                    .WithMany(p => p.ProductSubstitutesProduct)
                    .HasConstraintName("FK_ProductSubstitute_Product_ProductId")
                    .OnDelete(DeleteBehavior.ClientSetNull);

                // Product and SubstituteProduct both point at Products, so each needs its own
                // inverse collection for EF to keep the two relationships apart. Cascading on both
                // would give SQL Server two delete paths to one table, which it rejects.
                entity.HasOne(d => d.SubstituteProduct)
                    .WithMany(p => p.ProductSubstitutesSubstituteProduct)
                    .HasConstraintName("FK_ProductSubstitute_SubstituteProduct_SubstituteProductId")
                    .OnDelete(DeleteBehavior.ClientSetNull);
            });
        }
    }
}
