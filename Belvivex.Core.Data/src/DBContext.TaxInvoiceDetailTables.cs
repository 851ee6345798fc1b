/*
 * Configures the EF Core model for tax invoice details, extensions, payments, send logs and
 * shipped goods, linking each to its tax invoice through a named foreign key. Details also get
 * default scope ids and client-side nulling when their branch, company or fiscal year is deleted.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;

namespace Belvivex.Core.Data
{
    public partial class DBContext : DbContext
    {
        partial void OnModelCreatingPartial(ModelBuilder modelBuilder)
        {
			modelBuilder.Entity<Belvivex.Core.Data.Models.TaxInvoiceDetails>(entity =>
			{
				// A detail saved with BranchId left at 0, the CLR default, omits the column, so
				// the database stores 1; the same applies to the next two ids.
				entity.Property(e => e.BranchId).HasDefaultValue(1L);

				entity.Property(e => e.CompanyId).HasDefaultValue(1L);

				entity.Property(e => e.FiscalYearId).HasDefaultValue(1L);

				// ClientSetNull makes EF null this key only on tracked details; the database takes
				// no action on delete.
				entity.HasOne(d => d.Branch)
					.WithMany(p => p.TaxInvoiceDetails)
					.HasConstraintName("FK_TaxInvo_Branches")
					.OnDelete(DeleteBehavior.ClientSetNull);

				entity.HasOne(d => d.Company)
					.WithMany(p => p.TaxInvoiceDetails)
					.HasConstraintName("FK_TaxInvo_Companies")
					.OnDelete(DeleteBehavior.ClientSetNull);

				entity.HasOne(d => d.FiscalYear)
					.WithMany(p => p.TaxInvoiceDetails)
					.HasConstraintName("FK_TaxInvo_FiscalYears")
					.OnDelete(DeleteBehavior.ClientSetNull);

				// With no OnDelete call, delete behavior follows EF convention for this key's
				// nullability.
				entity.HasOne(d => d.TaxInvoice)
					.WithMany(p => p.TaxInvoiceDetails)
					.HasConstraintName("FK_TaxInvo_TaxInvo");
			});

			modelBuilder.Entity<Belvivex.Core.Data.Models.TaxInvoiceExtensions>(entity =>
			{
				entity.HasOne(d => d.TaxInvoice)
					.WithMany(p => p.TaxInvoiceExtensions)
					.HasConstraintName("FK_TaxInvoiceExtensions_TaxInvoices");
			});

			modelBuilder.Entity<Belvivex.Core.Data.Models.TaxInvoicePayments>(entity =>
			{
				entity.HasOne(d => d.TaxInvoice)
					.WithMany(p => p.TaxInvoicePayments)
					.HasConstraintName("FK_TaxInvo_TaxInvoices");
			});

			modelBuilder.Entity<Belvivex.Core.Data.Models.TaxInvoiceSendLogs>(entity =>
			{
				// An insert leaving CreatedAt at its default takes the database server's current
				// time.
				entity.Property(e => e.CreatedAt).HasDefaultValueSql("(getdate())");

				entity.HasOne(d => d.TaxInvoice)
					.WithMany(p => p.TaxInvoiceSendLogs)
					.HasConstraintName("FK_TaxInvoiceSendLogs_TaxInvoices");
			});

			modelBuilder.Entity<Belvivex.Core.Data.Models.TaxInvoiceShippedGoods>(entity =>
			{
				entity.HasOne(d => d.TaxInvoice)
					.WithMany(p => p.TaxInvoiceShippedGoods)
					.HasConstraintName("FK_TaxInvoiceShippedGoods_TaxInvoices");
			});
		}

    }
}
