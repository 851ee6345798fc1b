using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;

namespace Belvivex.Core.Data;

/// <summary>The DB context.partial</summary>
public partial class DBContext : DbContext
{
    /// <summary>Configurings the model using the specified model builder</summary>
    /// <param name="modelBuilder">Model builder</param>
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
#if NETFRAMEWORK
        // EF Core 3.1 reads no [Index], [Unicode] or [Precision] attributes by itself (stubs/NetCompat).
        modelBuilder.ApplyNewerDataAnnotations();
#endif
        // The configuration the other pieces of this class hold, each in its own method.
        OnModelCreatingAccDocConfigs(modelBuilder);
        OnModelCreatingAccDocDetails(modelBuilder);
        OnModelCreatingAccDocs(modelBuilder);
        HelperDocsModelCreating(this, modelBuilder);
        OnModelCreatingBranches(modelBuilder);
        OnModelCreatingCheckPays(modelBuilder);
        OnModelCreatingCheckRecs(modelBuilder);
        OnModelCreatingDefaultFloatAccounts(modelBuilder);
        OnModelCreatingFiscalYears(modelBuilder);
        OnModelCreatingFormsCustomFields(modelBuilder);
        OnModelCreatingInventory(modelBuilder);
        OnModelCreatingInventoryCounts(modelBuilder);
        OnModelCreatingInventoryShifts(modelBuilder);
        modelBuilder.Entity<InvoiceDetails>(ConfigureInvoiceDetails);
        modelBuilder.Entity<InvoiceMaturityCalculations>(ConfigureInvoiceMaturityCalculations);
        OnModelCreatingInvoiceSettlements(modelBuilder);
        OnModelCreatingInvoices(modelBuilder);
        OnModelCreatingOrderDetails(modelBuilder);
        OnModelCreatingOrders(modelBuilder);
        OnModelCreatingPersons(modelBuilder);
        OnModelCreatingPersonsImages(modelBuilder);
        OnModelCreatingPersonsWorksheet(modelBuilder);
        OnModelCreatingProductSerialNumbers(modelBuilder);
        OnModelCreatingProductUnitConversions(modelBuilder);
        modelBuilder.Entity<Products>(ConfigureProducts);
        OnModelCreatingProductsLastCostPrices(modelBuilder);
        OnModelCreatingStockDocDetails(modelBuilder);
        OnModelCreatingTaxInvoices(modelBuilder);
        OnModelCreatingUserCompanies(modelBuilder);

        modelBuilder.Entity<StockDocs>(entity =>
        {
            entity.HasKey(e => e.Id).HasName("StockDocs_PK");

            entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(getutcdate())");
            // EF omits a property still at its CLR default from the insert, so an UpdateVersion of
            // 0 is stored as 1.
            entity.Property(e => e.UpdateVersion).HasDefaultValue(1);

            // ClientSetNull leaves the database constraint without a delete action, so deleting a
            // branch whose stock documents EF is not tracking fails; tracked ones get their key
            // nulled.
            entity.HasOne(d => d.Branch).WithMany(p => p.StockDocs)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("StockDocs_Branches_FK");

            entity.HasOne(d => d.Company).WithMany(p => p.StockDocs)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("StockDocs_Companies_FK");

            entity.HasOne(d => d.FiscalYear).WithMany(p => p.StockDocs)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("StockDocs_FiscalYears_FK");

            // No delete behaviour is set here, so EF chooses it from whether the key is nullable.
            entity.HasOne(d => d.InventoryCount).WithMany(p => p.StockDocs)
                .HasConstraintName("StockDocs_InventoryCounts_FK");

            entity.HasOne(d => d.InventoryShift).WithMany(p => p.StockDocs)
                .HasConstraintName("StockDocs_InventoryShifts_FK");

            entity.HasOne(d => d.Invoice).WithMany(p => p.StockDocs)
                .HasConstraintName("StockDocs_Invoices_FK");

            entity.HasOne(d => d.PersonFloatAccount).WithMany(p => p.StockDocs)
                .HasConstraintName("StockDocs_FloatAccounts_FK");

            entity.HasOne(d => d.Warehouse).WithMany(p => p.StockDocs)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("StockDocs_Warehouses_FK");
        });

        modelBuilder.Entity<TablesChanges>(entity =>
        {
            entity.Property(e => e.ChangeDate).HasDefaultValueSql("(getutcdate())");
            // Fixed-length column: shorter values come back padded with spaces.
            entity.Property(e => e.ChangeType).IsFixedLength();
        });

        modelBuilder.Entity<TaxGroups>(entity =>
        {
            entity.HasKey(e => e.Id).HasName("PK_TaxRates");

            entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(getutcdate())");
            entity.Property(e => e.UniqueId).HasDefaultValueSql("(newid())");
            entity.Property(e => e.UpdateVersion).HasDefaultValue(1);
        });
        OnModelCreatingMaturityAndUserCompanyIndexes(modelBuilder);
        // Runs last, so partial configuration can override the settings above.
        OnModelCreatingPartial(modelBuilder);
    }
    partial void OnModelCreatingPartial(ModelBuilder modelBuilder);
    partial void OnModelCreatingDefaultFloatAccounts(ModelBuilder modelBuilder);
    partial void HelperDocsModelCreating(DbContext context, ModelBuilder modelBuilder);
}
