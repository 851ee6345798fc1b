/*
 * Maps the AccDocConfigs entity for EF Core. It sets database-side defaults for audit and version
 * columns and links each row to a document type and to chart-of-accounts rows through two separate
 * keys.
 */
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data;

public partial class DBContext : DbContext
{
    public DBContext()
    {
    }

    private void OnModelCreatingAccDocConfigs(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<AccDocConfigs>(entity =>
        {
            // EF leaves these columns out of the insert when the property holds its CLR default,
            // so SQL Server fills them; values set in code take precedence.
            entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(getdate())");
            entity.Property(e => e.IsActive).HasDefaultValue(true);
            entity.Property(e => e.UniqueId).HasDefaultValueSql("(newid())");
            entity.Property(e => e.UpdateVersion).HasDefaultValue(1);

            // ClientSetNull nulls the foreign key only on tracked dependents when the principal is
            // deleted; the database gets no cascade.
            entity.HasOne(d => d.AccDocType).WithMany(p => p.AccDocConfigs)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_AccDocConfigs_AccDocTypes");

            entity.HasOne(d => d.ChartOfAccount).WithMany(p => p.AccDocConfigsChartOfAccount)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_AccDocConfigs_ChartOfAccounts");

            // Joins on ChartOfAccounts.Key as an alternate key, so ChartOfAccountKey must hold a
            // Key value, not a primary key.
            entity.HasOne(d => d.ChartOfAccountKeyNavigation).WithMany(p => p.AccDocConfigsChartOfAccountKeyNavigation)
                .HasPrincipalKey(p => p.Key)
                .HasForeignKey(d => d.ChartOfAccountKey)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_AccDocConfigs_ChartOfAccounts_Key");
        });
    }
}
