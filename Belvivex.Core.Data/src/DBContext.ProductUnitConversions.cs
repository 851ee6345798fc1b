/*
 * Maps the ProductUnitConversions entity for Entity Framework Core within the partial DBContext:
 * its primary key name, database defaults, and six relationships with named foreign key
 * constraints. The method keeps no state and only configures the ModelBuilder it is given.
 */
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data;

public partial class DBContext : DbContext
{
    private void OnModelCreatingProductUnitConversions(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<ProductUnitConversions>(entity =>
        {
            entity.HasKey(e => e.Id).HasName("PK_PukConversionNew");

            // SQL Server fills these defaults when an insert leaves the column out. EF Core leaves
            // a property out when it holds its CLR default, so IsActive false or UpdateVersion 0
            // would be stored as true or 1.
            entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(format(getdate(),'yyyy-MM-dd HH:mm:ss.fff'))");
            entity.Property(e => e.IsActive).HasDefaultValue(true);
            entity.Property(e => e.UniqueId).HasDefaultValueSql("(newid())");
            entity.Property(e => e.UpdateVersion).HasDefaultValue(1);

            // With ClientSetNull, EF clears the foreign key on tracked dependents when the
            // principal is deleted, and the database constraint does not cascade.
            entity.HasOne(d => d.Branch).WithMany(p => p.ProductUnitConversions)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_ProUnitConversions_Branches");

            entity.HasOne(d => d.Company).WithMany(p => p.ProductUnitConversions)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_ProUnitConversions_Companies");

            // The user links set no delete behavior, so EF Core conventions decide it.
            entity.HasOne(d => d.InsertedByNavigation).WithMany(p => p.ProductUnitConversionsInsertedByNavigation)
                .HasConstraintName("FK_ProUnitConversions_AccessUsers");

            entity.HasOne(d => d.Product).WithMany(p => p.ProductUnitConversions)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_ProUnitConversions_Products");

            entity.HasOne(d => d.Unit).WithMany(p => p.ProductUnitConversions)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_ProUnitConversions_Units");

            entity.HasOne(d => d.UpdatedByNavigation).WithMany(p => p.ProductUnitConversionsUpdatedByNavigation)
                .HasConstraintName("FK_ProUnitConversions_AccessUsers1");
        });
    }
}
