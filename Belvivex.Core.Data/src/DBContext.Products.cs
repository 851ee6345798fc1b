/*
 * Maps the Products entity to its table with the fluent API, setting its key name, two filtered
 * indexes, database-side defaults and foreign keys with their delete behaviour.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Belvivex.Core.Data.Models;

namespace Belvivex.Core.Data
{
    public partial class DBContext : DbContext
    {
        private static void ConfigureProducts(EntityTypeBuilder<Products> entity)
        {
            // Entity Configurations using Fluent API
            entity.HasKey(e => e.Id).HasName("PK_Products");

            // The filter leaves out empty aliases and NULL ones too, because NULL <> '' is not
            // true in SQL.
            entity.HasIndex(e => e.NameAlias, "IX_Products_NameAlias").HasFilter("([NameAlias]<>'')");

            // Only positive sort indexes are indexed, so rows with 0, a negative value or NULL
            // stay out.
            entity.HasIndex(e => e.SortIndex, "IX_Products_SortIndex").HasFilter("([SortIndex]>(0))");

            entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(getdate())");
            // EF leaves a CLR-default value out of the insert when the column has a default, so a
            // new product with IsActive left false is stored as true.
            entity.Property(e => e.IsActive).HasDefaultValue(true);
            entity.Property(e => e.OrderPoint).HasDefaultValue(0m);
            entity.Property(e => e.UniqueId).HasDefaultValueSql("(newsequentialid())");

            // ClientSetNull clears this key only on tracked products when the branch is deleted;
            // the database constraint does not set null itself.
            entity.HasOne(d => d.Branch).WithMany(p => p.Products)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_Product_Branch");

            entity.HasOne(d => d.Company).WithMany(p => p.Products)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_Product_Company");

            entity.HasOne(d => d.DefaultUnit).WithMany(p => p.ProductsDefaultUnit)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_Product_DefaultUnit");

            // Unlike the other links, deleting a float account also deletes its products.
            entity.HasOne(d => d.FloatAccount).WithMany(p => p.Products)
                .OnDelete(DeleteBehavior.Cascade)
                .HasConstraintName("FK_Product_FloatAccount");

            entity.HasOne(d => d.FloatAccountType).WithMany(p => p.Products)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_Product_FloatAccountType");

            // No delete behaviour is set, so EF's convention decides it from whether the key is
            // required.
            entity.HasOne(d => d.ProductCategory).WithMany(p => p.Products)
                .HasConstraintName("FK_Product_ProductCategory");

            entity.HasOne(d => d.TaxGroup).WithMany(p => p.Products)
                .HasConstraintName("FK_Product_TaxGroup");

            entity.HasOne(d => d.Unit).WithMany(p => p.ProductsUnit)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_Product_Unit");
        }
    }
}
