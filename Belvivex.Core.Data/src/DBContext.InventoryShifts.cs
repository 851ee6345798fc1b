/*
 * Maps the InventoryShifts entity for Entity Framework Core: its key, database defaults, and seven
 * foreign keys to branch, company, fiscal year, source and destination warehouses, and the
 * inserting and updating users.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Data.Models;

namespace Belvivex.Core.Data;

public partial class DBContext : DbContext
{
	private void OnModelCreatingInventoryShifts(ModelBuilder modelBuilder)
	{
		modelBuilder.Entity<InventoryShifts>(entity =>
		{
			entity.HasKey(e => e.Id).HasName("PRIMARY");
			// While a property still holds its CLR default, EF leaves that column out of the
			// insert, so new rows get the server time, status type 1 and update version 1.
			entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("CURRENT_TIMESTAMP");
			entity.Property(e => e.RecordStatusTypeId).HasDefaultValue(1L);
			entity.Property(e => e.UpdateVersion).HasDefaultValue(1);

			entity.HasOne(d => d.Branch).WithMany(p => p.InventoryShifts).HasConstraintName("inventoryshifts_ibfk_3");
			entity.HasOne(d => d.Company).WithMany(p => p.InventoryShifts).HasConstraintName("inventoryshifts_ibfk_4");
			// With ClientSetNull, EF nulls the foreign key only on tracked shifts when the
			// principal is deleted. The database constraint does not cascade.
			entity.HasOne(d => d.DestinationWarehouse).WithMany(p => p.InventoryShiftsDestinationWarehouse)
				.OnDelete(DeleteBehavior.ClientSetNull)
				.HasConstraintName("inventoryshifts_ibfk_1");
			entity.HasOne(d => d.FiscalYear).WithMany(p => p.InventoryShifts)
				.OnDelete(DeleteBehavior.ClientSetNull)
				.HasConstraintName("inventoryshifts_ibfk_5");
			entity.HasOne(d => d.InsertedByNavigation).WithMany(p => p.InventoryShiftsInsertedByNavigation)
				.HasConstraintName("inventoryshifts_ibfk_6");
			entity.HasOne(d => d.SourceWarehouse).WithMany(p => p.InventoryShiftsSourceWarehouse)
				.OnDelete(DeleteBehavior.ClientSetNull)
				.HasConstraintName("inventoryshifts_ibfk_2");
			entity.HasOne(d => d.UpdatedByNavigation).WithMany(p => p.InventoryShiftsUpdatedByNavigation)
				.HasConstraintName("inventoryshifts_ibfk_7");
		});
	}
}
