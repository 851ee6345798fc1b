/*
 * Configures the Entity Framework Core mapping for invoices, mobile sessions and mobile settings
 * on the shared ModelBuilder. It sets a key, a filtered index, database-side defaults and
 * foreign-key relationships, and it takes effect only when called while the model is being built.
 */
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data
{
    public partial class DBContext : DbContext
    {
        private void OnModelCreatingInvoices(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Invoices>(entity =>
            {
                entity.HasKey(e => e.Id)
                    .HasName("PK__Invoices__3214EC078F297704");

                // The filter keeps invoices with a null OrderId out of this index.
                entity.HasIndex(e => e.OrderId, "I_Invoice_OrderId")
                    .HasFilter("([OrderId] IS NOT NULL)");

                // When EF omits this column on insert, SQL Server fills in the current server
                // time.
                entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(getdate())");

                // EF treats this as store-generated, so a CLR default of 0 is not sent and the row
                // gets 1.
                entity.Property(e => e.SettlementStatusId).HasDefaultValue(1L);

                // newsequentialid() yields ordered GUIDs, generated only when EF leaves the column
                // out.
                entity.Property(e => e.UniqueId).HasDefaultValueSql("(newsequentialid())");

                entity.Property(e => e.UpdateVersion).HasDefaultValue(1);

                // ClientSetNull makes EF null the key on tracked invoices when the branch is
                // deleted. The database constraint itself gets no cascade.
                entity.HasOne(d => d.Branch)
                    .WithMany(p => p.Invoices)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_Invoice_BranchId");

                entity.HasOne(d => d.Company)
                    .WithMany(p => p.Invoices)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_Invoice_CompanyId");

                entity.HasOne(d => d.FiscalYear)
                    .WithMany(p => p.Invoices)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_Invoice_FiscalYearId");

                // This is the only invoice relation without OnDelete, so EF's convention applies.
                entity.HasOne(d => d.Order)
                    .WithMany(p => p.Invoices)
                    .HasConstraintName("FK_Invoice_OrderId");

                entity.HasOne(d => d.PersonFloatAccount)
                    .WithMany(p => p.Invoices)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_Invoice_FloatAccountId_PersonId");

                entity.HasOne(d => d.Warehouse)
                    .WithMany(p => p.Invoices)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_Invoice_WarehouseId");
            });
            modelBuilder.Entity<MobileSessions>(entity =>
            {
                entity.Property(e => e.CreatedDate).HasDefaultValueSql("(getdate())");

                // Setting false in code matches the CLR default, so EF omits it and the row stores
                // true.
                entity.Property(e => e.IsActive).HasDefaultValue(true);

                entity.HasOne(d => d.AccessUser)
                    .WithMany(p => p.MobileSessions)
                    .HasConstraintName("FK_MobileSessions_UserId");
            });
            modelBuilder.Entity<MobileSettings>(entity =>
            {
                entity.Property(e => e.ModifiedDate).HasDefaultValueSql("(getdate())");

                entity.HasOne(d => d.ModifiedByNavigation)
                    .WithMany(p => p.MobileSettings)
                    .HasConstraintName("FK_MobileSettings_ModifiedBy_UserId");
            });
        }
    }
}
