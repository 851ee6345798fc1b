/*
 * Defines the Entity Framework Core mapping rules for branches, calendar events and cash desks on
 * the partial DBContext. These rules cover SQL Server column defaults, a named primary key, and
 * named foreign keys to companies, users, branches and float accounts.
 */
using Microsoft.EntityFrameworkCore; 
using Belvivex.Core.Data.Models;

namespace Belvivex.Core.Data {
    public partial class DBContext : DbContext {
        private void OnModelCreatingBranches(ModelBuilder modelBuilder) {
            _ = modelBuilder.Entity<Branches>(entity => {
                // EF leaves a property out of the INSERT when it still holds its CLR default, so
                // the server default fills it.
                _ = entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("getdate()");

                // False is the CLR default for bool, so a new branch saved with IsActive false is
                // stored as true.
                _ = entity.Property(e => e.IsActive).HasDefaultValue(true);

                _ = entity.Property(e => e.UniqueId).HasDefaultValueSql("newsequentialid()");

                // An UpdateVersion left at 0 is inserted as 1.
                _ = entity.Property(e => e.UpdateVersion).HasDefaultValue(1);

                _ = entity.HasOne(d => d.Company).WithMany(p => p.Branches).HasConstraintName("FK_Branches_Companies");

                _ = entity.HasOne(d => d.InsertedByNavigation).WithMany(p => p.BranchesInsertedByNavigation).HasConstraintName("BRANCHES_USERS_INSERTED_FK");

                _ = entity.HasOne(d => d.UpdatedByNavigation).WithMany(p => p.BranchesUpdatedByNavigation).HasConstraintName("BRANCHES_USERS_UPDATED_FK");
            });

            _ = modelBuilder.Entity<CalendarEvents>(entity => {
                _ = entity.HasKey(e => e.Id).HasName("PK_CALENDAR_EVENTS");

                // Maps Fdate to a fixed-length string column.
                _ = entity.Property(e => e.Fdate).IsFixedLength(true);

                _ = entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("getdate()");

                _ = entity.Property(e => e.UpdateVersion).HasDefaultValue(1);

                // A UserId left at 0 is stored as -1.
                _ = entity.Property(e => e.UserId).HasDefaultValue(-1L);
            });

            _ = modelBuilder.Entity<CashDesks>(entity => {
                _ = entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("getdate()");

                _ = entity.Property(e => e.IsActive).HasDefaultValue(true);

                _ = entity.Property(e => e.UniqueId).HasDefaultValueSql("newsequentialid()");

                _ = entity.Property(e => e.UpdateVersion).HasDefaultValue(1);

                // With ClientSetNull, deleting a tracked branch makes EF set the branch key to
                // null on loaded cash desks, and the database does not cascade the delete.
                _ = entity.HasOne(d => d.Branch).WithMany(p => p.CashDesks).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("DESKS_BRANCH__FK");

                _ = entity.HasOne(d => d.Company).WithMany(p => p.CashDesks).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("DESKS_COM__FK");

                _ = entity.HasOne(d => d.FloatAccount).WithMany(p => p.CashDesks).HasConstraintName("DESKS_FLOAT");
            });
        }


    }
}
