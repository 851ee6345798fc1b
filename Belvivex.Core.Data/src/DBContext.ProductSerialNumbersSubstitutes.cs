/*
 * Configures the Entity Framework Core model for product serial numbers and product substitutes.
 * It sets database-side default values and the foreign-key relationships with their constraint
 * names. The method is private to the partial DBContext, so it takes effect only when called
 * during model building.
 */
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.Runtime.CompilerServices;

namespace Belvivex.Core.Data
{
    public partial class DBContext : DbContext
    {
        private void OnModelCreatingProductSerialNumbers(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ProductSerialNumbers>(entity =>
            {
                // The insert timestamp comes from SQL Server's getdate() when an insert leaves the
                // column out, so it reflects database server time, not client time.
                entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(getdate())");

                entity.Property(e => e.IsInStock).HasDefaultValue(true);

                // With ClientSetNull, deleting a product makes EF null the foreign key on serial
                // numbers it is tracking; the database itself does not cascade or null rows.
                entity.HasOne(d => d.Product)
                    .WithMany(p => p.ProductSerialNumbers)
                    .HasConstraintName("FK_ProductSerialNumbers_Product_ProductId")
                    .OnDelete(DeleteBehavior.ClientSetNull);

                // No OnDelete is set here, so EF Core's convention delete behavior applies to this
                // relationship.
                entity.HasOne(d => d.SoldInvoice)
                    .WithMany(p => p.ProductSerialNumbers)
                    .HasConstraintName("FK_ProductSerialNumbers_Invoices_SoldInvoiceId");

                entity.HasOne(d => d.Warehouse)
                    .WithMany(p => p.ProductSerialNumbers)
                    .HasConstraintName("FK_ProductSerialNumbers_Warehouse_WarehouseId")
                    .OnDelete(DeleteBehavior.ClientSetNull);
            });

            modelBuilder.Entity<ProductSubstitutes>(entity =>
            {
                entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(getdate())");

                entity.Property(e => e.Priority).HasDefaultValue(1);

                // newid() lets SQL Server generate the GUID during the insert.
                entity.Property(e => e.UniqueId).HasDefaultValueSql("(newid())");

                entity.HasOne(d => d.Branch)
                    .WithMany(p => p.ProductSubstitutes)
                    .HasConstraintName("FK_ProductSubstitute_Branch_BranchId")
                    .OnDelete(DeleteBehavior.ClientSetNull);

                entity.HasOne(d => d.Company)
                    .WithMany(p => p.ProductSubstitutes)
                    .HasConstraintName("FK_ProductSubstitute_Company_CompanyId")
                    .OnDelete(DeleteBehavior.ClientSetNull);

                // Product and SubstituteProduct both point at products, so each has its own
                // inverse collection to keep the two relationships apart.
                entity.HasOne(d => d.Product)
                    .WithMany(p => p.ProductSubstitutesProduct)
                    .HasConstraintName("FK_ProductSubstitute_Product_ProductId")
                    .OnDelete(DeleteBehavior.ClientSetNull);

                entity.HasOne(d => d.SubstituteProduct)
                    .WithMany(p => p.ProductSubstitutesSubstituteProduct)
                    .HasConstraintName("FK_ProductSubstitute_SubstituteProduct_SubstituteProductId")
                    .OnDelete(DeleteBehavior.ClientSetNull);
            });
        }
    }
}
