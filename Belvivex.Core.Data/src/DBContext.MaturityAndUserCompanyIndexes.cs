using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data;

/// <summary>
/// The lines of DBContext.TurkishCollationAndIndexes.cs (left out of the build: another program's non-partial context) that
/// apply to this model: its indexes on columns these entities have and that no other piece indexes.
/// Index names are given as the overload HasIndex(expression, name) (HasDatabaseName there).
/// </summary>
public partial class DBContext : DbContext
{
    private void OnModelCreatingMaturityAndUserCompanyIndexes(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<InvoiceMaturityCalculations>(entity =>
        {
            entity.HasIndex(e => e.CalculationDate, "IX_InvMaturityCalc_CalculationDate");
        });

        modelBuilder.Entity<InvoiceMaturityDetails>(entity =>
        {
            entity.HasIndex(e => e.InvoiceSettlementId, "IX_InvMaturityDetails_SettlementId");
        });

        modelBuilder.Entity<OrderMaturityCalculations>(entity =>
        {
            // The pair (DocumentType, DocumentId) identifies the source document. DocumentType
            // leads, so lookups need the type to seek.
            entity.HasIndex(e => new { e.DocumentType, e.DocumentId }, "IX_OrderMaturityCalc_DocType_DocId");
        });

        modelBuilder.Entity<OrderMaturityDetails>(entity =>
        {
            entity.HasIndex(e => e.OrderMaturityCalculationId, "IX_OrderMaturityDetails_CalcId");
        });

        modelBuilder.Entity<UserCompanies>(entity =>
        {
            // A user is linked to a company at most once. UserId leads, so per-user lookups
            // can seek.
            entity.HasIndex(e => new { e.UserId, e.CompanyId })
                .IsUnique();
        });
    }
}
