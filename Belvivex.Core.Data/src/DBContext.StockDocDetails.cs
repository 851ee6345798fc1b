/*
 * Maps the StockDocDetails entity for Entity Framework Core within the partial DBContext, with a
 * named primary key and seven named foreign keys to branch, company, fiscal year, product, stock
 * document and two unit references.
 */
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data;

public partial class DBContext : DbContext
{
    #region OnModelCreating

    private void OnModelCreatingStockDocDetails(ModelBuilder modelBuilder)
    {
        #region "StockDocDetails"

        // Six relationships use ClientSetNull, so deleting a principal nulls the key only on
        // dependents EF is tracking, and the database gets no cascade. StockDoc sets no delete
        // behavior, so EF's convention picks one from the key's nullability. MainUnit and Unit
        // both target units, so each pairs with its own inverse collection to keep them apart.
        modelBuilder.Entity<StockDocDetails>(entity =>
        {
            // Explicit constraint names here and below replace the names EF would otherwise
            // generate by convention.
            entity.HasKey(e => e.Id).HasName("PK_StockDocDetails");

            // Branch
            entity.HasOne(e => e.Branch)
                .WithMany(e => e.StockDocDetails)
                .HasConstraintName("FK_StockDocDetails_Branches_Branch")
                .OnDelete(DeleteBehavior.ClientSetNull);

            // Company
            entity.HasOne(e => e.Company)
                .WithMany(e => e.StockDocDetails)
                .HasConstraintName("FK_StockDocDetails_Companies_Company")
                .OnDelete(DeleteBehavior.ClientSetNull);

            // FiscalYear
            entity.HasOne(e => e.FiscalYear)
                .WithMany(e => e.StockDocDetails)
                .HasConstraintName("FK_StockDocDetails_FiscalYears_FiscalYear")
                .OnDelete(DeleteBehavior.ClientSetNull);

            // MainUnit
            entity.HasOne(e => e.MainUnit)
                .WithMany(e => e.StockDocDetailsMainUnit)
                .HasConstraintName("FK_StockDocDetails_Units_MainUnit")
                .OnDelete(DeleteBehavior.ClientSetNull);

            // Product
            entity.HasOne(e => e.Product)
                .WithMany(e => e.StockDocDetails)
                .HasConstraintName("FK_StockDocDetails_Products_Product")
                .OnDelete(DeleteBehavior.ClientSetNull);

            // StockDoc
            entity.HasOne(e => e.StockDoc)
                .WithMany(e => e.StockDocDetails)
                .HasConstraintName("FK_StockDocDetails_StockDocs_StockDoc");

            // Unit
            entity.HasOne(e => e.Unit)
                .WithMany(e => e.StockDocDetailsUnit)
                .HasConstraintName("FK_StockDocDetails_Units_Unit")
                .OnDelete(DeleteBehavior.ClientSetNull);
        });

        #endregion
    }
    #endregion
}
