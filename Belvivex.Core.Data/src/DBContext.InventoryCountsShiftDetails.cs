/*
 * Configures the Entity Framework Core model for two inventory entities: InventoryCounts gets its
 * primary key, three column defaults and six foreign keys, while InventoryShiftDetails gets six
 * foreign keys. Every relationship uses ClientSetNull, so deleting a principal nulls the keys of
 * tracked dependents in memory instead of cascading in the database. The method is private to the
 * partial DBContext and affects the model only when it is called during model building.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Belvivex.Core.Data.Models;

namespace Belvivex.Core.Data;

public partial class DBContext : DbContext
{
    private void OnModelCreatingInventoryCounts(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<InventoryCounts>(entity =>
        {
            // The explicit key name keeps the mapped primary key matched to the existing database
            // constraint name.
            entity.HasKey(e => e.Id).HasName("PK__Inventor__3213B8B6F6016B53");

            // getdate() is evaluated by SQL Server on insert when no value is sent, so the stored
            // time comes from the server clock.
            entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(getdate())");
            // EF omits a property still at its CLR default on insert, so a RecordStatusTypeId of 0
            // is stored as 1.
            entity.Property(e => e.RecordStatusTypeId).HasDefaultValue(1L);
            entity.Property(e => e.UpdateVersion).HasDefaultValue(1);
            entity.HasOne(d => d.Branch).WithMany(p => p.InventoryCounts)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_InventoryCounts_Branches");
            entity.HasOne(d => d.Company).WithMany(p => p.InventoryCounts)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_InventoryCounts_Companies");
            entity.HasOne(d => d.FiscalYear).WithMany(p => p.InventoryCounts)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_InventoryCounts_FiscalYears");
            // Two links to users are kept apart by separate inverse collections, one for the
            // inserting user and one for the updating user.
            entity.HasOne(d => d.InsertedByNavigation).WithMany(p => p.InventoryCountsInsertedByNavigation)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_InventoryCounts_Users");
            entity.HasOne(d => d.UpdatedByNavigation).WithMany(p => p.InventoryCountsUpdatedByNavigation)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_InventoryCounts_Users_ Update");
            entity.HasOne(d => d.Warehouse).WithMany(p => p.InventoryCounts)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_InventoryCounts_Warehouse");
        });

        // No key is set here, so the key comes from conventions or attributes on the model class.
        modelBuilder.Entity<InventoryShiftDetails>(entity =>
        {
            entity.HasOne(d => d.Branch).WithMany(p => p.InventoryShiftDetails)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_InventoryShiftDetails_Branches");
            entity.HasOne(d => d.FiscalYear).WithMany(p => p.InventoryShiftDetails)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_InventoryShiftDetails_FiscalYears");
            entity.HasOne(d => d.InventoryShift).WithMany(p => p.InventoryShiftDetails)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_InventoryShiftDetails_InventoryShifts");
            // MainUnit and Unit both point to units, so each needs its own inverse collection to
            // stay a distinct relationship.
            entity.HasOne(d => d.MainUnit).WithMany(p => p.InventoryShiftDetailsMainUnit)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_InventoryShiftDetails_Units_MainUnit");
            entity.HasOne(d => d.Product).WithMany(p => p.InventoryShiftDetails)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_InventoryShiftDetails_Products");
            entity.HasOne(d => d.Unit).WithMany(p => p.InventoryShiftDetailsUnit)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_InventoryShiftDetails_Units");
        });
    }
}
