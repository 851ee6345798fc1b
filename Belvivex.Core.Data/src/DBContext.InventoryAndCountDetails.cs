/*
 * Configures the Entity Framework Core mapping for the Inventory and InventoryCountDetails
 * entities in the partial DBContext: a database-side default timestamp, a named primary key and
 * named foreign-key relationships. Each relationship pairs a reference navigation with a
 * collection on the principal, so navigation works both ways.
 */
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data;

public partial class DBContext : DbContext
{
	private void OnModelCreatingInventory(ModelBuilder modelBuilder)
	{
		modelBuilder.Entity<Inventory>(entity =>
		{
			// The database fills this with getdate() when an insert leaves the column out; EF
			// omits the column when the property holds its CLR default.
			entity.Property(e => e.LastUpdateDateTime)
			   .HasDefaultValueSql("getdate()");

			// ClientSetNull makes EF null out the foreign key on tracked dependents when the
			// principal is deleted, but the database constraint does not cascade, so untracked
			// rows can block the delete.
			entity.HasOne(d => d.Branch)
			   .WithMany(p => p.Inventory)
			   .OnDelete(DeleteBehavior.ClientSetNull)
			   .HasConstraintName("FK_Inventory_Branches");

			entity.HasOne(d => d.Company)
			   .WithMany(p => p.Inventory)
			   .OnDelete(DeleteBehavior.ClientSetNull)
			   .HasConstraintName("FK_Inventory_Companies");

			entity.HasOne(d => d.Product)
			   .WithMany(p => p.Inventory)
			   .OnDelete(DeleteBehavior.ClientSetNull)
			   .HasConstraintName("FK_Inventory_Products");

			entity.HasOne(d => d.Warehouse)
			   .WithMany(p => p.Inventory)
			   .OnDelete(DeleteBehavior.ClientSetNull)
			   .HasConstraintName("FK_Inventory_Warehouses");
		});



		#region InventoryCountDetails
		modelBuilder.Entity<InventoryCountDetails>(entity =>
		{
			// Naming the key keeps the generated primary-key constraint name fixed.
			entity.HasKey(e => e.Id)
			   .HasName("PK_InventoryCountDetails");

			entity.HasOne(d => d.Branch)
			   .WithMany(p => p.InventoryCountDetails)
			   .OnDelete(DeleteBehavior.ClientSetNull)
			   .HasConstraintName("FK_InventoryCountDetails_Branches");

			entity.HasOne(d => d.FiscalYear)
			   .WithMany(p => p.InventoryCountDetails)
			   .OnDelete(DeleteBehavior.ClientSetNull)
			   .HasConstraintName("FK_InventoryCountDetails_FiscalYears");

			// With no OnDelete, EF's default applies: cascade if the foreign key is required,
			// ClientSetNull if it is optional.
			entity.HasOne(d => d.InventoryCount)
			   .WithMany(p => p.InventoryCountDetails)
			   .HasConstraintName("FK_InventoryCountDetails_InventoryCounts");

			// MainUnit and Unit each get their own inverse collection, so EF maps them as two
			// distinct relationships rather than one.
			entity.HasOne(d => d.MainUnit)
			   .WithMany(p => p.InventoryCountDetailsMainUnit)
			   .OnDelete(DeleteBehavior.ClientSetNull)
			   .HasConstraintName("FK_InventoryCountDetails_MainUnit");

			entity.HasOne(d => d.Product)
			   .WithMany(p => p.InventoryCountDetails)
			   .OnDelete(DeleteBehavior.ClientSetNull)
			   .HasConstraintName("FK_InventoryCountDetails_Products");

			entity.HasOne(d => d.Unit)
			   .WithMany(p => p.InventoryCountDetailsUnit)
			   .OnDelete(DeleteBehavior.ClientSetNull)
			   .HasConstraintName("FK_InventoryCountDetails_Unit");
		});
		#endregion
	}

}
