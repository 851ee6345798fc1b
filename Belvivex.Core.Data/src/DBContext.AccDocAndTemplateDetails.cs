/*
 * Maps the foreign-key relationships of two detail entities: accounting document rows and document
 * template rows. Each row points to one parent of each kind, and each parent lists its rows. Every
 * link gets a fixed database constraint name, and some links also get an explicit delete behavior.
 */
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;

namespace Belvivex.Core.Data;

public partial class DBContext : DbContext
{
    /// <summary>
    /// Changes only the model being built, so it has effect only while the model is configured;
    /// each HasOne/WithMany pair sets both navigations of one link.
    /// </summary>
    private void OnModelCreatingAccDocDetails(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<AccDocDetails>(entity =>
        {
            // With no OnDelete call, EF Core picks the delete behavior by convention: cascade if
            // the foreign key is required, ClientSetNull if it is optional.
            entity.HasOne(d => d.AccDoc).WithMany(p => p.AccDocDetails).HasConstraintName("FK_AccDocDetails_AccDocs");

            // ClientSetNull: deleting a branch nulls the foreign key only on tracked rows in
            // memory; the database itself does not cascade.
            entity.HasOne(d => d.Branch).WithMany(p => p.AccDocDetails)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_AccDocDetails_Branches");

            entity.HasOne(d => d.ChartOfAccount).WithMany(p => p.AccDocDetails)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_AccDocDetails_ChartOfAccounts");

            entity.HasOne(d => d.Company).WithMany(p => p.AccDocDetails)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_AccDocDetails_Companies");

            entity.HasOne(d => d.DepartmentAccount).WithMany(p => p.AccDocDetails).HasConstraintName("FK_AccDocDetails_DepartmentAccounts");

            entity.HasOne(d => d.FiscalYear).WithMany(p => p.AccDocDetails)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_AccDocDetails_FiscalYears");

            entity.HasOne(d => d.FloatAccount).WithMany(p => p.AccDocDetails).HasConstraintName("FK_AccDocDetails_FloatAccounts");

            entity.HasOne(d => d.ProjectAccount).WithMany(p => p.AccDocDetails).HasConstraintName("FK_AccDocDetails_ProjectAccounts");
        });

        // Template rows have no branch, company or fiscal-year link.
        modelBuilder.Entity<AccDocTemplateDetails>(entity =>
        {
            entity.HasOne(d => d.ChartOfAccount).WithMany(p => p.AccDocTemplateDetails)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_AccDocTemplateDetails_ChartOfAccounts");

            entity.HasOne(d => d.DepartmentAccount).WithMany(p => p.AccDocTemplateDetails).HasConstraintName("FK_AccDocTemplateDetails_DepartmentAccounts");

            entity.HasOne(d => d.FloatAccount).WithMany(p => p.AccDocTemplateDetails).HasConstraintName("FK_AccDocTemplateDetails_FloatAccounts");

            entity.HasOne(d => d.ProjectAccount).WithMany(p => p.AccDocTemplateDetails).HasConstraintName("FK_AccDocTemplateDetails_ProjectAccounts");

            // Template deletion follows the same convention as the AccDoc link.
            entity.HasOne(d => d.Template).WithMany(p => p.AccDocTemplateDetails).HasConstraintName("FK_AccDocTemplateDetails_AccDocTemplates");
        });
    }
}
