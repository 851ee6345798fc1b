/*
 * Configures the Entity Framework Core model for product last cost prices, project accounts,
 * provinces, schema-version and seed-history records, and settings. Each entity block sets
 * database-side defaults, so SQL Server fills timestamps, GUIDs, flags and version numbers when an
 * insert leaves them unset. It also maps the foreign keys to named constraints. All of this runs
 * in one private method that adds to the supplied ModelBuilder and returns nothing.
 */
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data;

public partial class DBContext : DbContext
{
    private void OnModelCreatingProductsLastCostPrices(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<ProductsLastCostPrices>(entity =>
        {
            // When CalculationMethod is left at 0 on insert, EF omits the column and the database
            // stores 1.
            entity.Property(e => e.CalculationMethod)
                .HasDefaultValue(1L);

            // getdate() gives the server's local time, while SchemaVersion and SeedHistory below
            // use sysutcdatetime() in UTC, so the two kinds of timestamp are not directly
            // comparable.
            entity.Property(e => e.InsertServerDateTime)
                .HasDefaultValueSql("getdate()");

            entity.Property(e => e.CalculationDateTime)
                .HasDefaultValueSql("getdate()");

            // With ClientSetNull the database constraint does not cascade, and EF nulls BranchId
            // only on tracked dependents when a Branch is deleted, so rows that are not tracked
            // still block the delete in the database.
            entity.HasOne(d => d.Branch)
                .WithMany(p => p.ProductsLastCostPrices)
                .HasForeignKey(d => d.BranchId)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_ProductsLastCostPrices_Branches");

            // No OnDelete is given here, so EF's own convention for this relationship applies
            // instead of ClientSetNull.
            entity.HasOne(d => d.CalculatedByNavigation)
                .WithMany(p => p.ProductsLastCostPrices)
                .HasForeignKey(d => d.CalculatedBy)
                .HasConstraintName("FK_ProductsLastCostPrices_AccessUser");

            entity.HasOne(d => d.Company)
                .WithMany(p => p.ProductsLastCostPrices)
                .HasForeignKey(d => d.CompanyId)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_ProductsLastCostPrices_Companies");

            entity.HasOne(d => d.FiscalYear)
                .WithMany(p => p.ProductsLastCostPrices)
                .HasForeignKey(d => d.FiscalYearId)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_ProductsLastCostPrices_FiscalYears");

            entity.HasOne(d => d.Product)
                .WithMany(p => p.ProductsLastCostPrices)
                .HasForeignKey(d => d.ProductId)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_ProductsLastCostPrices_Products");
        });

        modelBuilder.Entity<ProjectAccounts>(entity =>
        {
            entity.Property(e => e.InsertServerDateTime)
                .HasDefaultValueSql("getdate()");

            entity.Property(e => e.IsActive)
                .HasDefaultValue(true);

            // newid() gives each inserted row its own GUID when no UniqueId is supplied.
            entity.Property(e => e.UniqueId)
                .HasDefaultValueSql("(newid())");

            entity.Property(e => e.UpdateVersion)
                .HasDefaultValue(1);

            entity.HasOne(d => d.Company)
                .WithMany(p => p.ProjectAccounts)
                .HasForeignKey(d => d.CompanyId)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_ProjectAccounts_Companies");
        });

        modelBuilder.Entity<Provinces>(entity =>
        {
            entity.HasKey(e => e.Id)
                .HasName("PK_Provinces");

            entity.Property(e => e.InsertServerDateTime)
                .HasDefaultValueSql("getdate()");

            entity.Property(e => e.IsActive)
                .HasDefaultValue(true);

            entity.Property(e => e.UniqueId)
                .HasDefaultValueSql("(newid())");

            entity.Property(e => e.UpdateVersion)
                .HasDefaultValue(1);

            // Provinces has two links to the same user entity, so each needs its own inverse
            // collection and constraint name to keep EF from treating them as one relationship.
            entity.HasOne(d => d.InsertedByNavigation)
                .WithMany(p => p.ProvincesInsertedByNavigation)
                .HasForeignKey(d => d.InsertedBy)
                .HasConstraintName("FK_Provinces_AccessUser_Inserted");

            entity.HasOne(d => d.UpdatedByNavigation)
                .WithMany(p => p.ProvincesUpdatedByNavigation)
                .HasForeignKey(d => d.UpdatedBy)
                .HasConstraintName("FK_Provinces_AccessUser_Updated");
        });

        modelBuilder.Entity<SchemaVersion>(entity =>
        {
            // The second argument names the default constraint, so generated migrations create it
            // as DF_SchemaVersion_AppliedAt rather than with an automatic name.
            entity.Property(e => e.AppliedAt)
                .HasDefaultValueSql("(sysutcdatetime())", "DF_SchemaVersion_AppliedAt");
        });

        modelBuilder.Entity<SeedHistory>(entity =>
        {
            entity.Property(e => e.AppliedAt)
                .HasDefaultValueSql("(sysutcdatetime())", "DF_SeedHistory_AppliedAt");
        });

        modelBuilder.Entity<Settings>(entity =>
        {
            // A null Category on insert is omitted, and the row is stored with "Settings".
            entity.Property(e => e.Category)
                .HasDefaultValue("Settings", "DF_Settings_Category");
        });
    }
}
