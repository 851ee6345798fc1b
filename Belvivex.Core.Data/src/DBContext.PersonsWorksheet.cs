/*
 * Maps the PersonsWorksheet entity to its table for EF Core: filtered indexes, database defaults
 * and foreign keys with their delete rules. The method is private, so it has effect only when the
 * context's model building calls it with the same ModelBuilder.
 */
#pragma warning disable CS1591

using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data;

public partial class DBContext : DbContext
{
    private void OnModelCreatingPersonsWorksheet(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<PersonsWorksheet>(entity =>
        {
            // ActivityDate is descending here, so the newest activity for each account type comes
            // first. The filter is raw SQL Server text and names database columns such as
            // FloatAccountTypeID, not C# properties, so a renamed column must be changed here by
            // hand.
            entity.HasIndex(e => new { e.FloatAccountTypeId, e.ActivityDate })
                .IsDescending(false, true)
                .HasFilter("(([FloatAccountTypeID] IS NOT NULL))");

            entity.HasIndex(e => new { e.FloatAccountId, e.ActivityDate })
                .IsDescending(false, true)
                .HasFilter("(([FloatAccountID] IS NOT NULL))");

            // No IsDescending call is made, so both columns sort ascending, and rows without a
            // NextContactDate are left out of the index.
            entity.HasIndex(e => new { e.NextContactDate, e.IsReminderDismissed })
                .HasFilter("(([NextContactDate] IS NOT NULL))");

            entity.HasIndex(e => new { e.PersonId, e.ActivityDate })
                .IsDescending(false, true)
                .HasFilter("(([PersonID] IS NOT NULL))");

            // The three flags pair with the three columns in order, so only ActivityDate is
            // descending.
            entity.HasIndex(e => new { e.PersonId, e.ActivityType, e.ActivityDate })
                .IsDescending(false, false, true)
                .HasFilter("(([PersonID] IS NOT NULL))");

            entity.HasIndex(e => e.RelatedAccDocId)
                .HasFilter("(([RelatedAccDocId] IS NOT NULL))");

            entity.HasIndex(e => e.RelatedInvoiceId)
                .HasFilter("(([RelatedInvoiceId] IS NOT NULL))");

            // When BranchId is left at its CLR default on insert, EF omits it and the database
            // stores 1.
            entity.Property(e => e.BranchId).HasDefaultValue(1L);
            entity.Property(e => e.CompanyId).HasDefaultValue(1L);

            // getdate() is evaluated by SQL Server at insert time, so the stamp is the server's
            // local clock.
            entity.Property(e => e.InsertServerDateTime)
                .HasDefaultValueSql("(getdate())");

            entity.Property(e => e.Source).HasDefaultValue(1);

            // With ClientSetNull, only tracked dependents have BranchId set to null. The database
            // constraint does not cascade, so deleting a branch that still has rows here fails.
            entity.HasOne(d => d.Branch)
                .WithMany(p => p.PersonsWorksheet)
                .HasConstraintName("FK_PersonsWorksheet_Branches_BranchID")
                .OnDelete(DeleteBehavior.ClientSetNull);

            entity.HasOne(d => d.Company)
                .WithMany(p => p.PersonsWorksheet)
                .HasConstraintName("FK_PersonsWorksheet_Companies_CompanyID")
                .OnDelete(DeleteBehavior.ClientSetNull);

            // No OnDelete call is made, so EF's convention decides: Cascade if the key is
            // required, ClientSetNull if it is optional.
            entity.HasOne(d => d.FloatAccount)
                .WithMany(p => p.PersonsWorksheet)
                .HasConstraintName("FK_PersonsWorksheet_FloatAccounts_FloatAccountID");

            entity.HasOne(d => d.FloatAccountType)
                .WithMany(p => p.PersonsWorksheet)
                .HasConstraintName("FK_PersonsWorksheet_FloatAccountTypes_FloatAccountTypeID");

            entity.HasOne(d => d.InsertedByNavigation)
                .WithMany(p => p.PersonsWorksheetInsertedByNavigation)
                .HasConstraintName("FK_PersonsWorksheet_AccessUser_InsertedBy")
                .OnDelete(DeleteBehavior.ClientSetNull);

            entity.HasOne(d => d.Person)
                .WithMany(p => p.PersonsWorksheet)
                .HasConstraintName("FK_PersonsWorksheet_Persons_PersonID")
                .OnDelete(DeleteBehavior.ClientSetNull);

            // With SetNull, the database clears RelatedAccDocId when the document is deleted, and
            // the row then leaves the filtered index declared above.
            entity.HasOne(d => d.RelatedAccDoc)
                .WithMany(p => p.PersonsWorksheet)
                .HasConstraintName("FK_PersonsWorksheet_AccDocs_RelatedAccDocId")
                .OnDelete(DeleteBehavior.SetNull);

            entity.HasOne(d => d.RelatedInvoice)
                .WithMany(p => p.PersonsWorksheet)
                .HasConstraintName("FK_PersonsWorksheet_Invoices_RelatedInvoiceId")
                .OnDelete(DeleteBehavior.SetNull);

            entity.HasOne(d => d.UpdatedByNavigation)
                .WithMany(p => p.PersonsWorksheetUpdatedByNavigation)
                .HasConstraintName("FK_PersonsWorksheet_AccessUser_UpdatedBy");
        });
    }
}
