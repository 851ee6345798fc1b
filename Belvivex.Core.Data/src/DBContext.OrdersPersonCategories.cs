/*
 * Configures the Entity Framework Core model for order maturity details, orders and person
 * categories on the given ModelBuilder, setting SQL Server defaults, a stored computed column, key
 * names and foreign-key relationships with named constraints.
 */
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data;

public partial class DBContext : DbContext
{
    private void OnModelCreatingOrders(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<OrderMaturityDetails>(entity =>
        {
            // On insert, EF omits StatusId while it holds its CLR default and the database stores
            // 1 instead.
            entity.Property(e => e.StatusId).HasDefaultValue(1);
            // The database computes and persists this as value times age, for example 100 and 30
            // give 3000, and EF reads it back without ever writing it.
            entity.Property(e => e.WeightedDays).HasComputedColumnSql("([InstallmentValue]*[InstallmentAge])",
                stored: true);
            // No OnDelete is given here, so EF's convention for this relationship applies.
            entity.HasOne(d => d.OrderMaturityCalculation).WithMany(p => p.OrderMaturityDetails)
                .HasConstraintName("FK_OrderMaturityDetails_OrderMaturityCalculations");
        });

        modelBuilder.Entity<Orders>(entity =>
        {
            entity.HasKey(e => e.Id).HasName("id_order_PK");
            // getdate() stamps the server's clock and newid() a fresh GUID when an insert leaves
            // these unset.
            entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(getdate())");
            entity.Property(e => e.Source).HasDefaultValue("ToseO");
            entity.Property(e => e.UniqueId).HasDefaultValueSql("(newid())");
            entity.Property(e => e.UpdateVersion).HasDefaultValue(1);
            // With ClientSetNull, deleting a branch nulls the foreign key only on orders EF is
            // tracking, and the database constraint takes no action, so untracked orders can make
            // the delete fail.
            entity.HasOne(d => d.Branch).WithMany(p => p.Orders)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_OrdersBranches");
            entity.HasOne(d => d.Company).WithMany(p => p.Orders)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_OrdersCompanies");
            entity.HasOne(d => d.FiscalYear).WithMany(p => p.Orders)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_OrdersFiscalYears");
            entity.HasOne(d => d.PersonFloatAccount).WithMany(p => p.Orders)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_OrdersFloatAccounts");
            entity.HasOne(d => d.Warehouse).WithMany(p => p.Orders)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_OrdersWarehouses");
        });

        modelBuilder.Entity<PersonCategories>(entity =>
        {
            entity.HasKey(e => e.Id).HasName("PersonCategories_PK");
            entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(getdate())");
            // If IsActive is a non-nullable bool, an explicit false on insert is treated as unset
            // and the row is stored as true.
            entity.Property(e => e.IsActive).HasDefaultValue(true);
            entity.Property(e => e.UniqueId).HasDefaultValueSql("(newid())");
            entity.Property(e => e.UpdateVersion).HasDefaultValue(1);
            entity.HasOne(d => d.Branch).WithMany(p => p.PersonCategories)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_PersonCategories_Branches");
            entity.HasOne(d => d.Company).WithMany(p => p.PersonCategories)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_PersonCategories_Companies");
            // No OnDelete is given for the audit-user links, so EF's convention applies.
            entity.HasOne(d => d.InsertedByNavigation).WithMany(p => p.PersonCategoriesInsertedByNavigation)
                .HasConstraintName("FK_PersonCategories_AccessUsersInsert");
            entity.HasOne(d => d.UpdatedByNavigation).WithMany(p => p.PersonCategoriesUpdatedByNavigation)
                .HasConstraintName("FK_Address_AccessUsersUpdate");
        });
    }
}
