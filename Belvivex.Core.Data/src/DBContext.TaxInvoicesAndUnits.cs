/*
 * Maps three entity types onto SQL Server tables through the supplied ModelBuilder: tax invoices
 * get two filtered indexes, database defaults and four required-style relations, while tax measure
 * units and units get server-generated identifiers, timestamps and audit-user links. All settings
 * take effect only when the model is built.
 */
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data;

public partial class DBContext : DbContext
{
    private void OnModelCreatingTaxInvoices(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<TaxInvoices>(entity =>
            {
                // Filtered to rows with IsDeleted = 0, so a soft-deleted invoice no longer blocks
                // reuse of its number within the same company, branch and fiscal year.
                entity.HasIndex(e => new { e.CompanyId, e.BranchId, e.FiscalYearId, e.InvoiceNumber }, "Uq_TaxInvoices_Company_Branch_FiscalYear_InvoiceNumber")
                    .IsUnique()
                    .HasFilter("([IsDeleted]=(0))");

                // Not unique; the filter keeps rows whose Irtaxid is empty or NULL (NULL <> '' is
                // not true) out of the index.
                entity.HasIndex(e => new { e.CompanyId, e.BranchId, e.Irtaxid }, "Uq_TaxInvoices_Company_Branch_Irtaxid")
                    .HasFilter("([Irtaxid]<>'')");

                // EF omits a property still at its CLR default (0) on insert, so the database then
                // stores 1.
                entity.Property(e => e.BranchId).HasDefaultValue(1L);
                entity.Property(e => e.CompanyId).HasDefaultValue(1L);
                entity.Property(e => e.FiscalYearId).HasDefaultValue(1L);
                entity.Property(e => e.SendInquiryResults).HasDefaultValueSql("('')");

                // ClientSetNull: deleting a tracked branch makes EF null this key on loaded
                // invoices; the database itself does not cascade.
                entity.HasOne(d => d.Branch).WithMany(p => p.TaxInvoices)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_TaxInvoices_Branches");

                entity.HasOne(d => d.Company).WithMany(p => p.TaxInvoices)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_TaxInvoices_Companies");

                entity.HasOne(d => d.FiscalYear).WithMany(p => p.TaxInvoices)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_TaxInvoices_FiscalYears");

                entity.HasOne(d => d.SourceInvoice).WithMany(p => p.TaxInvoices)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_TaxInvoices_SourceInvoice");
            });
        modelBuilder.Entity<TaxMeasureUnits>(entity =>
            {
                // SQL Server fills Uid with a new GUID when the insert supplies none.
                entity.Property(e => e.Uid).HasDefaultValueSql("(newid())");
            });
        modelBuilder.Entity<Units>(entity =>
            {
                entity.HasKey(e => e.Id).HasName("PK_Units");

                entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(getdate())");
                entity.Property(e => e.IsActive).HasDefaultValue(true);
                entity.Property(e => e.UniqueId).HasDefaultValueSql("(newid())");

                entity.HasOne(d => d.InsertedByNavigation).WithMany(p => p.UnitsInsertedByNavigation)
                    .HasConstraintName("FK_Units_AccessUsers_InsertedBy");

                entity.HasOne(d => d.UpdatedByNavigation).WithMany(p => p.UnitsUpdatedByNavigation)
                    .HasConstraintName("FK_Units_AccessUsers_UpdatedBy");
            });
    }
}
