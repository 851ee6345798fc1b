/*
 * Configures the Entity Framework Core model for check payments and their detail rows. It sets
 * named primary keys, server-side defaults for the insert time and other columns, and foreign keys
 * to branch, company, fiscal year, float account, check book and check page. It takes effect only
 * when the partial DBContext's model building calls it with the same ModelBuilder.
 */
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;

namespace Belvivex.Core.Data
{
    public partial class DBContext : DbContext
    {
        private void OnModelCreatingCheckPays(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<CheckPayDetails>(entity =>
            {
                entity.HasKey(e => e.Id)
                    .HasName("PkCheckPayDetails");

                // getdate() runs in SQL Server at insert time, so the stamp comes from the server
                // clock; EF leaves it to the database when the property holds its CLR default.
                entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(getdate())");

                // ClientSetNull makes EF null out this key on tracked details when a branch is
                // deleted; the database takes no cascading action.
                entity.HasOne(d => d.Branch)
                    .WithMany(p => p.CheckPayDetails)
                    .HasConstraintName("FkCheckPayDetailsBranches")
                    .OnDelete(DeleteBehavior.ClientSetNull);

                // No OnDelete is set here or for FloatAccount below, so EF's convention applies,
                // which is cascade if the foreign key is required.
                entity.HasOne(d => d.CheckPay)
                    .WithMany(p => p.CheckPayDetails)
                    .HasConstraintName("FkCheckPayDetailsCheckPays");

                entity.HasOne(d => d.Company)
                    .WithMany(p => p.CheckPayDetails)
                    .HasConstraintName("FkCheckPayDetailsCompanies")
                    .OnDelete(DeleteBehavior.ClientSetNull);

                entity.HasOne(d => d.FiscalYear)
                    .WithMany(p => p.CheckPayDetails)
                    .HasConstraintName("FkCheckPayDetailsFiscalYears")
                    .OnDelete(DeleteBehavior.ClientSetNull);

                entity.HasOne(d => d.FloatAccount)
                    .WithMany(p => p.CheckPayDetails)
                    .HasConstraintName("FkCheckPayDetailsFloatAccounts");
            });

            modelBuilder.Entity<CheckPays>(entity =>
            {
                entity.HasKey(e => e.Id)
                    .HasName("PkCheckPays");

                entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(getdate())");

                // New check pays start with status 1 and version 1 unless the caller supplies a
                // non-default value.
                entity.Property(e => e.RecordStatusTypeId).HasDefaultValue(1L);

                entity.Property(e => e.UniqueId).HasDefaultValueSql("(newsequentialid())");

                entity.Property(e => e.UpdateVersion).HasDefaultValue(1);

                entity.HasOne(d => d.Branch)
                    .WithMany(p => p.CheckPays)
                    .HasConstraintName("FKCheckPaysBranches")
                    .OnDelete(DeleteBehavior.ClientSetNull);

                entity.HasOne(d => d.CheckBook)
                    .WithMany(p => p.CheckPays)
                    .HasConstraintName("FkCheckPaysCheckBooks")
                    .OnDelete(DeleteBehavior.ClientSetNull);

                // One-to-one, so a check page can belong to at most one check pay.
                entity.HasOne(d => d.CheckPage)
                    .WithOne(p => p.CheckPays)
                    .HasConstraintName("FkCheckPaysCheckPages")
                    .OnDelete(DeleteBehavior.ClientSetNull);

                entity.HasOne(d => d.Company)
                    .WithMany(p => p.CheckPays)
                    .HasConstraintName("FkCheckPaysCompanies")
                    .OnDelete(DeleteBehavior.ClientSetNull);

                entity.HasOne(d => d.FiscalYear)
                    .WithMany(p => p.CheckPays)
                    .HasConstraintName("FkCheckPaysFiscalYears")
                    .OnDelete(DeleteBehavior.ClientSetNull);

                entity.HasOne(d => d.FloatAccount)
                    .WithMany(p => p.CheckPays)
                    .HasConstraintName("FkCheckPaysFloatAccounts")
                    .OnDelete(DeleteBehavior.ClientSetNull);
            });
        }
    }
}
