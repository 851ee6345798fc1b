/*
 * Configures the Entity Framework Core mapping for fiscal years, float account types and float
 * accounts, including database-side defaults and foreign keys. The settings take effect only when
 * this private method is called while the context builds its model. Each of the three entities
 * gets the same audit defaults: insert time from getdate(), an active flag, a newid() unique
 * identifier and an update version starting at 1.
 */
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

#nullable disable

namespace Belvivex.Core.Data
{
    public partial class DBContext : DbContext
    {
        private void OnModelCreatingFiscalYears(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<FiscalYears>(entity =>
            {
                // Only fiscal years get an explicitly named primary key constraint; the other two
                // entities here keep EF's conventional key naming.
                entity.HasKey(e => e.Id)
                    .HasName("PK_Fiscal_Year");

                entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(getdate())");

                entity.Property(e => e.IsActive).HasDefaultValue(true);

                entity.Property(e => e.UniqueId).HasDefaultValueSql("(newid())");

                entity.Property(e => e.UpdateVersion).HasDefaultValue(1);

                // Fiscal years point to users twice, so each relation is paired with its own
                // collection on the user side to keep inserter and updater apart.
                entity.HasOne(d => d.InsertedByNavigation)
                    .WithMany(p => p.FiscalYearsInsertedByNavigation)
                    .HasConstraintName("FK_FiscalYear_User0");

                entity.HasOne(d => d.UpdatedByNavigation)
                    .WithMany(p => p.FiscalYearsUpdatedByNavigation)
                    .HasConstraintName("FK_FiscalYear_User1");
            });

            modelBuilder.Entity<FloatAccountTypes>(entity =>
            {
                entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(getdate())");

                entity.Property(e => e.IsActive).HasDefaultValue(true);

                entity.Property(e => e.Level).HasDefaultValue(1);

                entity.Property(e => e.UniqueId).HasDefaultValueSql("(newid())");

                entity.Property(e => e.UpdateVersion).HasDefaultValue(1);

                // With ClientSetNull, deleting a company nulls this foreign key only on entities
                // the context is tracking. The database takes no action, so untracked rows still
                // block the delete.
                entity.HasOne(d => d.Company)
                    .WithMany(p => p.FloatAccountTypes)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_FloatAccountTypes_Companies");

                // Self-reference: a type may name a parent type, and InverseParent holds that
                // parent's children, forming a tree.
                entity.HasOne(d => d.Parent)
                    .WithMany(p => p.InverseParent)
                    .HasConstraintName("FK_FloatAccountType_Parent");
            });

            modelBuilder.Entity<FloatAccounts>(entity =>
            {
                entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(getdate())");

                entity.Property(e => e.IsActive).HasDefaultValue(true);

                entity.Property(e => e.UniqueId).HasDefaultValueSql("(newid())");

                entity.Property(e => e.UpdateVersion).HasDefaultValue(1);

                entity.HasOne(d => d.Branch)
                    .WithMany(p => p.FloatAccounts)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_FloatAccountTypes_Branches");

                entity.HasOne(d => d.Company)
                    .WithMany(p => p.FloatAccounts)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_FloatAccounts_Companies");

                entity.HasOne(d => d.FloatAccountType)
                    .WithMany(p => p.FloatAccounts)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_FloatAccountTypes_FloatAccountTypes");

                // No delete behavior is given here, so EF's convention for this foreign key
                // applies.
                entity.HasOne(d => d.Person)
                    .WithMany(p => p.FloatAccounts)
                    .HasConstraintName("FK_FloatAccounts_Persons");
            });
        }
    }
}
