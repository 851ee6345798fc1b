/*
 * Maps three entities for Entity Framework Core by setting database-side default values and
 * foreign-key relationships with named constraints. It runs as a partial step of the context's
 * model building. The column defaults take effect only when an insert leaves the property at its
 * CLR default, because EF then leaves the column out of the INSERT.
 */
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data;

public partial class DBContext : DbContext
{
    partial void OnModelCreatingDefaultFloatAccounts(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<DefaultFloatAccounts>(entity =>
        {
            entity.Property(e => e.IsActive).HasDefaultValue(true);
            // SQL Server's newid() generates the GUID when the row is inserted, so the value is
            // known only after the save.
            entity.Property(e => e.UniqueId).HasDefaultValueSql("(newid())");
            entity.Property(e => e.UpdateVersion).HasDefaultValue(1);

            entity.HasOne(d => d.Branch).WithMany(p => p.DefaultFloatAccounts)
                .HasConstraintName("FK_DefaultFloatAccounts_Branches");

            // With ClientSetNull, deleting a Company makes EF null this key only on tracked
            // dependents. The database constraint itself does not cascade.
            entity.HasOne(d => d.Company).WithMany(p => p.DefaultFloatAccounts)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_DefaultFloatAccounts_Companies");

            entity.HasOne(d => d.FiscalYear).WithMany(p => p.DefaultFloatAccounts)
                .HasConstraintName("FK_DefaultFloatAccounts_FiscalYears");

            entity.HasOne(d => d.FloatAccount).WithMany(p => p.DefaultFloatAccounts)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_DefaultFloatAccounts_FloatAccounts");

            // InsertedBy and UpdatedBy both point at the same user entity, so separate collections
            // and constraint names keep the two relationships apart.
            entity.HasOne(d => d.InsertedByNavigation).WithMany(p => p.DefaultFloatAccountsInsertedByNavigation)
                .HasConstraintName("FK_DefaultFloatAccounts_AccessUser");

            entity.HasOne(d => d.UpdatedByNavigation).WithMany(p => p.DefaultFloatAccountsUpdatedByNavigation)
                .HasConstraintName("FK_DefaultFloatAccounts_AccessUser1");
        });
        modelBuilder.Entity<DepartmentAccounts>(entity =>
        {
            entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(getdate())");
            entity.Property(e => e.IsActive).HasDefaultValue(true);
            entity.Property(e => e.UniqueId).HasDefaultValueSql("(newid())");
            entity.Property(e => e.UpdateVersion).HasDefaultValue(1);

            entity.HasOne(d => d.Company).WithMany(p => p.DepartmentAccounts)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_DepartmentAccounts_Companies");
        });
        modelBuilder.Entity<DocNumbering>(entity =>
        {
            entity.Property(e => e.CreatedAt).HasDefaultValueSql("(getdate())");
            entity.Property(e => e.DigitCount).HasDefaultValue(6);
            // The literals 1L and (byte)1 are typed so each default matches the CLR type of its
            // property.
            entity.Property(e => e.LastNumber).HasDefaultValue(1L);
            entity.Property(e => e.ResetType).HasDefaultValue((byte)1);
        });
    }
}
