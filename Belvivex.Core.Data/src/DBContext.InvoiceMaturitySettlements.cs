/*
 * Maps the invoice settlement tables into the Entity Framework Core model by configuring two
 * entities: InvoiceMaturityDetails and InvoiceSettlements. The method receives the ModelBuilder
 * while the model is being built and adds indexes, computed and default columns, and relationships
 * with named constraints.
 */
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace Belvivex.Core.Data;

public partial class DBContext : DbContext
{
    private void OnModelCreatingInvoiceSettlements(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<InvoiceMaturityDetails>(entity =>
        {
            // The filter limits uniqueness to rows that have a calculation id and no settlement
            // id. Among those rows the pair reduces to the calculation id, so each calculation can
            // have at most one unsettled detail row.
            entity
                .HasIndex(e => new { e.InvoiceMaturityCalculationId, e.InvoiceSettlementId })
                .IsUnique()
                .HasFilter("([InvoiceMaturityCalculationId] IS NOT NULL AND [InvoiceSettlementId] IS NULL)");
            // The second argument marks the column as stored. SQL Server computes it, for example
            // 30 days times 200 gives 6000, and EF reads the value back instead of writing it.
            entity
                .Property(e => e.WeightedDays)
                .HasComputedColumnSql("([AmountInDays]*[WeightedBalance])", true);

            entity
                .HasOne(d => d.InvoiceMaturityCalculation)
                .WithMany(p => p.InvoiceMaturityDetails).HasConstraintName("FK_InvoiceMaturityDetails_InvoiceMaturityCalculations1");

            entity
                .HasOne(d => d.InvoiceSettlement)
                .WithMany(p => p.InvoiceMaturityDetails).HasConstraintName("FK_InvoiceMaturityDetails_InvoiceSettlements1");
        });
        modelBuilder.Entity<InvoiceSettlements>(entity =>
        {
            entity
                .HasKey(e => e.Id)
                .HasName("PK_InvoiceSettlements_1");

            // SQL Server fills these defaults on insert when EF leaves the column out.
            entity
                .Property(e => e.InsertServerDateTime)
                .HasDefaultValueSql("(sysdatetimeoffset())");

            entity
                .Property(e => e.UniqueId)
                .HasDefaultValueSql("(newsequentialid())");

            // EF leaves an UpdateVersion of 0 out of the insert, so a new row gets 1.
            entity
                .Property(e => e.UpdateVersion)
                .HasDefaultValue(1);

            // With ClientSetNull, EF clears the foreign key only on tracked dependents when the
            // principal is deleted. The database does not cascade.
            entity
                .HasOne(d => d.Branch)
                .WithMany(p => p.InvoiceSettlements)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_InvoiceSettlements_Branches1");

            entity
                .HasOne(d => d.Company)
                .WithMany(p => p.InvoiceSettlements)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_InvoiceSettlements_Companies1");

            entity
                .HasOne(d => d.FiscalYear)
                .WithMany(p => p.InvoiceSettlements)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_InvoiceSettlements_FiscalYears1");

            entity
                .HasOne(d => d.Invoice)
                .WithMany(p => p.InvoiceSettlements)
                .HasConstraintName("FK_InvoiceSettlements_Invoices1");
        });
    }
}
