/*
 * Configures the Entity Framework Core mapping for check records and their detail rows: keys,
 * named constraints, SQL Server default values, a filtered index and foreign-key delete behavior.
 * One lambda configures each entity. Both entities link to Branch, Company, FiscalYear and
 * FloatAccount. The details also link to their parent CheckRecs row, and CheckRecs links to a
 * target bank account.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Belvivex.Core.Data.Models;

#nullable disable

namespace Belvivex.Core.Data
{
    public partial class DBContext : DbContext
    {
        private void OnModelCreatingCheckRecs(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<CheckRecDetails>(entity =>
            {
                entity.HasKey(e => e.Id)
                    .HasName("PK_CheckRecDetails");

                // DocDate and InsertServerDateTime fall back to the SQL Server clock when EF sends
                // no value on insert, so they hold server time, not client time.
                entity.Property(e => e.DocDate).HasDefaultValueSql("getdate()");

                entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("getdate()");

                // ClientSetNull means deleting a Branch nulls this foreign key only on dependents
                // EF is tracking. The database constraint takes no action, so untracked rows block
                // the delete.
                entity.HasOne(d => d.Branch)
                    .WithMany(p => p.CheckRecDetails)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_CheckRecDetails_Branches");
                
                // No OnDelete is set here, so EF's convention applies: cascade when the foreign
                // key is required, client set-null when it is nullable.
                entity.HasOne(d => d.CheckRec)
                    .WithMany(p => p.CheckRecDetails)
                    .HasConstraintName("FK_CheckRecDetails_CheckRecs");
                

                entity.HasOne(d => d.Company)
                    .WithMany(p => p.CheckRecDetails)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_CheckRecDetails_Companies");

                entity.HasOne(d => d.FiscalYear)
                    .WithMany(p => p.CheckRecDetails)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_CheckRecDetails_FiscalYears");


                entity.HasOne(d => d.FloatAccount)
                    .WithMany(p => p.CheckRecDetails)
                    .HasConstraintName("FK_CheckRecDetails_Accounts");

            });

            modelBuilder.Entity<CheckRecs>(entity =>
            {
                entity.HasKey(e => e.Id)
                    .HasName("PK_CheckRecs");

                // The index covers only rows with RecordStatusTypeId 1. That is also the insert
                // default below, so new rows are indexed unless they get another status.
                entity
                    .HasIndex(e => new { e.TargetBankAccountId, e.DueDate }, "IX_CheckRecs_TargetBankAccountId_DueDate")
                    .HasFilter("([RecordStatusTypeId] = 1)");

                entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("getdate()");

                // If IsRegistered is a non-nullable bool, EF treats false as unset and leaves it
                // out of the insert, so the database default true wins. ShowInSettlement behaves
                // the same way.
                entity.Property(e => e.IsRegistered).HasDefaultValue(true);

                entity.Property(e => e.RecordStatusTypeId).HasDefaultValue(1L);

                entity.Property(e => e.ShowInSettlement).HasDefaultValue(true);

                // newid() gives each row a server-generated GUID when none is supplied.
                entity.Property(e => e.UniqueId).HasDefaultValueSql("(newid())");

                // A 0 supplied on insert is skipped as the CLR default, so UpdateVersion starts at
                // 1.
                entity.Property(e => e.UpdateVersion).HasDefaultValue(1);

                entity.HasOne(d => d.Branch)
                    .WithMany(p => p.CheckRecs)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_CheckRecs_Branches");

                entity.HasOne(d => d.Company)
                    .WithMany(p => p.CheckRecs)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_CheckRecs_Companies");

                entity.HasOne(d => d.FiscalYear)
                    .WithMany(p => p.CheckRecs)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_CheckRecs_FiscalYears");

                entity.HasOne(d => d.FloatAccount)
                    .WithMany(p => p.CheckRecs)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_CheckRecs_FloatAccounts");

                // Like the CheckRec link, this relation uses EF's default delete behavior.
                entity.HasOne(d => d.TargetBankAccount)
                    .WithMany(p => p.CheckRecs)
                    .HasConstraintName("FK_CheckRecs_BankAccounts");
                
                
            });
        }
    }
}
