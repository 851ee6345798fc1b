/*
 * Maps the AccHelperDocs entity in the partial DBContext: its primary key, values the database
 * fills in on insert, a computed subtotal column and twelve foreign-key relationships.
 * HelperDocsModelCreating is a partial method, so this configuration takes effect only when it is
 * called during model building.
 */
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data;


public partial class DBContext : DbContext
{
	partial void HelperDocsModelCreating(DbContext context, ModelBuilder modelBuilder)
	{
        modelBuilder.Entity<Models.AccHelperDocs>(entity =>
        {
            entity.HasKey(e => e.Id).HasName("PK_AccHelperDocs");
            // The database supplies this value on insert when the property is left unset, so the
            // timestamp is the server's UTC clock rather than the client's.
            entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(sysutcdatetime())");
            entity.Property(e => e.RecordStatusTypeId).HasDefaultValue(1L);
            // Backs the VAT out of a VAT-inclusive total, for example TotalAmount 118 and VatRate
            // 18 give 118 - 0.18 × (118 / 1.18) = 100. The false flag means the value is computed
            // on read and not stored.
            entity.Property(e => e.SubTotalAmount).HasComputedColumnSql("([TotalAmount]/(1)-([VatRate]/(100))*([TotalAmount]/(1+([VatRate]/(100)))))", false);
            // newsequentialid() produces increasing GUIDs on insert.
            entity.Property(e => e.UniqueId).HasDefaultValueSql("(newsequentialid())");
            entity.Property(e => e.UpdateVersion).HasDefaultValue(1);
            // ClientSetNull makes EF null this foreign key on tracked dependents when the
            // principal is deleted; the database itself does not cascade.
            entity
                .HasOne(d => d.AccDocType).WithMany(p => p.AccHelperDocs).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_AccHelperDocs_AccDocTypes");
            entity
                .HasOne(d => d.Branch).WithMany(p => p.AccHelperDocs).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_AccHelperDocs_Branches");
            entity
                .HasOne(d => d.Company).WithMany(p => p.AccHelperDocs).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_AccHelperDocs_Companies");
            // With no OnDelete here or on the next relationship, EF's default delete behaviour for
            // the key's nullability applies.
            entity
                .HasOne(d => d.DepartmentAccount).WithMany(p => p.AccHelperDocs).HasConstraintName("FK_AccHelperDocs_DepartmentAccounts");
            entity
                .HasOne(d => d.ExpenseAccount).WithMany(p => p.AccHelperDocs).HasConstraintName("FK_AccHelperDocs_ExpenseChartOfAccounts");
            entity
                .HasOne(d => d.FiscalYear).WithMany(p => p.AccHelperDocs).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_AccHelperDocs_FiscalYears");
            // The three float-account links each have their own inverse collection, so EF can keep
            // the creditor, debtor and VAT relationships apart.
            entity
                .HasOne(d => d.FloatAccountCreditor).WithMany(p => p.AccHelperDocsFloatAccountCreditor).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_AccHelperDocs_FloatAccounts_Creditor");
            entity
                .HasOne(d => d.FloatAccountDebtor).WithMany(p => p.AccHelperDocsFloatAccountDebtor).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_AccHelperDocs_FloatAccounts_Debtor");
            entity
                .HasOne(d => d.InsertedByNavigation).WithMany(p => p.AccHelperDocsInsertedByNavigation).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_AccHelperDocs_Access_User_Inserted");
            entity
                .HasOne(d => d.ProjectAccount).WithMany(p => p.AccHelperDocs).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_AccHelperDocs_ProjectAccounts");
            entity
                .HasOne(d => d.UpdatedByNavigation).WithMany(p => p.AccHelperDocsUpdatedByNavigation).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_AccHelperDocs_Access_User_Updated");
            entity
                .HasOne(d => d.VatFloatAccount).WithMany(p => p.AccHelperDocsVatFloatAccount).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_AccHelperDocs_FloatAccounts_Vat");
        });
    }
}
