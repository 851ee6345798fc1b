/*
 * Configures the Entity Framework Core mapping for the OrderDetails and OrderMaturityCalculations
 * entities: primary key names, database defaults, and each foreign-key relationship with its
 * delete behaviour and explicit constraint name.
 */
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data;

public partial class DBContext : DbContext
{
    /// <summary>
    /// Adds to the ModelBuilder passed in, so it takes effect only when called while the model is
    /// being built.
    /// </summary>
    private void OnModelCreatingOrderDetails(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<OrderDetails>(entity =>
        {
            // Only OrderDetails sets its key here, with an explicit constraint name.
            entity.HasKey(e => e.Id).HasName("PK_dbo.OrderDetails");

            // ClientSetNull means that, when a Branch is deleted, EF clears this foreign key only
            // on dependents it is tracking; the database itself gets no cascade.
            entity.HasOne(d => d.Branch).WithMany(p => p.OrderDetails).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_dbo.OrderDetails_dbo.Branches_BranchId");

            entity.HasOne(d => d.Company).WithMany(p => p.OrderDetails).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_dbo.OrderDetails_dbo.Companies_CompanyId");

            entity.HasOne(d => d.FiscalYear).WithMany(p => p.OrderDetails).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_dbo.OrderDetails_dbo.FiscalYears_FiscalYearId");

            entity.HasOne(d => d.MainUnit).WithMany(p => p.OrderDetailsMainUnit).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_dbo.OrderDetails_dbo.Units_MainUnitId");

            // No OnDelete is set here, so EF Core's convention applies: cascade if the OrderId
            // foreign key is required, ClientSetNull if it is optional.
            entity.HasOne(d => d.Order).WithMany(p => p.OrderDetails).HasConstraintName("FK_dbo.OrderDetails_dbo.Orders_OrderId");

            entity.HasOne(d => d.Product).WithMany(p => p.OrderDetails).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_dbo.OrderDetails_dbo.Products_ProductId");

            entity.HasOne(d => d.Unit).WithMany(p => p.OrderDetailsUnit).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_dbo.OrderDetails_dbo.Units_UnitId");
        });

        modelBuilder.Entity<OrderMaturityCalculations>(entity =>
        {
            // When the value is not supplied on insert, SQL Server fills in its own current time.
            entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(getdate())");
            // If an int property is left at 0, EF omits it from the INSERT and the database stores
            // 1.
            entity.Property(e => e.UpdateVersion).HasDefaultValue(1);

            entity.HasOne(d => d.Branch).WithMany(p => p.OrderMaturityCalculations).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_dbo.OrderMaturityCalculations_dbo.Branches_BranchId");

            entity.HasOne(d => d.Company).WithMany(p => p.OrderMaturityCalculations).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_dbo.OrderMaturityCalculations_dbo.Companies_CompanyId");

            entity.HasOne(d => d.FiscalYear).WithMany(p => p.OrderMaturityCalculations).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_dbo.OrderMaturityCalculations_dbo.FiscalYears_FiscalYearId");

            entity.HasOne(d => d.InsertedByNavigation).WithMany(p => p.OrderMaturityCalculationsInsertedByNavigation).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_dbo.OrderMaturityCalculations_dbo.AccessUsers_InsertedBy");

            entity.HasOne(d => d.Order).WithMany(p => p.OrderMaturityCalculations).HasConstraintName("FK_dbo.OrderMaturityCalculations_dbo.Orders_OrderId");

            // Unlike InsertedBy, no delete behaviour is set, so the same EF convention as for
            // Order applies.
            entity.HasOne(d => d.UpdatedByNavigation).WithMany(p => p.OrderMaturityCalculationsUpdatedByNavigation).HasConstraintName("FK_dbo.OrderMaturityCalculations_dbo.AccessUsers_UpdatedBy");
        });
    }
}
