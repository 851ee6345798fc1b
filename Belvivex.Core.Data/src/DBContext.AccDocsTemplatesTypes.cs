/*
 * Maps three accounting-document entities onto a SQL Server schema with EF Core's fluent API,
 * declaring keys, indexes, server-side defaults and foreign keys. One private method holds all of
 * it and affects the model only when called on the ModelBuilder while the context's model is being
 * built.
 */
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data
{
    public partial class DBContext : DbContext
    {
        private void OnModelCreatingAccDocs(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Models.AccDocs>(entity =>
            {
                entity.HasKey(e => e.Id)
                    .HasName("PK_AccDocs");

                // Fill factor 90 leaves about a tenth of each leaf page free, so inserts of
                // out-of-order dates cause fewer page splits.
                entity.HasIndex(e => e.DocDate, "IX_AccDocs_DocDate")
                    .HasFillFactor(90);

                // FiscalYearId comes first, so this index serves lookups by fiscal year alone or
                // by year plus date range; searches by date alone use the index above.
                entity.HasIndex(e => new { e.FiscalYearId, e.DocDate }, "IX_AccDocs_FiscalYearId_DocDate")
                    .HasFillFactor(90);

                // getdate() and newid() run on SQL Server when an insert omits these columns, so
                // the stored time comes from the server clock.
                entity.Property(e => e.InsertServerDateTime)
                    .HasDefaultValueSql("(getdate())");

                entity.Property(e => e.UniqueId)
                    .HasDefaultValueSql("(newid())");

                entity.Property(e => e.UpdateVersion).HasDefaultValue(1);

                // ClientSetNull makes EF null the foreign key on tracked dependents when the
                // principal is deleted, while the database constraint takes no action, so rows not
                // loaded still block the delete.
                entity.HasOne(d => d.AccDocType)
                    .WithMany(p => p.AccDocs)
                    .HasConstraintName("FK_AccDocs_AccDocTypes")
                    .OnDelete(DeleteBehavior.ClientSetNull);

                entity.HasOne(d => d.Branch)
                    .WithMany(p => p.AccDocs)
                    .HasConstraintName("FK_AccDocs_Branches_BranchId")
                    .OnDelete(DeleteBehavior.ClientSetNull);

                entity.HasOne(d => d.Company)
                    .WithMany(p => p.AccDocs)
                    .HasConstraintName("FK_AccDocs_Companies_CompanyId")
                    .OnDelete(DeleteBehavior.ClientSetNull);

                entity.HasOne(d => d.FiscalYear)
                    .WithMany(p => p.AccDocs)
                    .HasConstraintName("FK_AccDocs_FiscalYears_FiscalYearId")
                    .OnDelete(DeleteBehavior.ClientSetNull);
            });

            modelBuilder.Entity<Models.AccDocTemplates>(entity =>
            {
                entity.Property(e => e.InsertServerDateTime)
                    .HasDefaultValueSql("(getdate())");

                // The second argument names the default constraint in generated schema instead of
                // letting a name be generated.
                entity.Property(e => e.IsActive).HasDefaultValue(true, "DF_AccDocTemplates_IsActive");

                entity.Property(e => e.UniqueId)
                    .HasDefaultValueSql("(newid())", "DF_AccDocTemplates_UniqueId");

                entity.Property(e => e.UpdateVersion).HasDefaultValue(1, "DF_AccDocTemplates_UpdateVersion");

                entity.HasOne(d => d.AccDocType)
                    .WithMany(p => p.AccDocTemplates)
                    .HasConstraintName("FK_AccDocTemplates_AccDocTypes")
                    .OnDelete(DeleteBehavior.ClientSetNull);

                entity.HasOne(d => d.Branch)
                    .WithMany(p => p.AccDocTemplates)
                    .HasConstraintName("FK_AccDocTemplates_Branches_BranchId")
                    .OnDelete(DeleteBehavior.ClientSetNull);

                entity.HasOne(d => d.Company)
                    .WithMany(p => p.AccDocTemplates)
                    .HasConstraintName("FK_AccDocTemplates_Companies_CompanyId")
                    .OnDelete(DeleteBehavior.ClientSetNull);
            });

            modelBuilder.Entity<Models.AccDocTypes>(entity =>
            {
                // This entity uses InsertDateTime, not InsertServerDateTime, and its defaults have
                // unnamed constraints.
                entity.Property(e => e.InsertDateTime)
                    .HasDefaultValueSql("(getdate())");

                entity.Property(e => e.IsActive).HasDefaultValue(true);

                entity.Property(e => e.UniqueId)
                    .HasDefaultValueSql("(newid())");
            });
        }
    }
}
