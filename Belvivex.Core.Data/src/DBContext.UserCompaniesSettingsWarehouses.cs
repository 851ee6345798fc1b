/*
 * Configures Entity Framework Core mappings for user-company links, per-user float account
 * permissions, user settings and warehouses. Each block sets database-side defaults, such as
 * server timestamps, sequential GUIDs and active flags, and names keys and foreign key
 * constraints. These settings only take effect if the method runs while the model is being built.
 */
using Belvivex.Core.Data.Models;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
#nullable disable

namespace Belvivex.Core.Data
{
    public partial class DBContext : DbContext
    {
        private void OnModelCreatingUserCompanies(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<UserCompanies>(entity =>
            {
                // A SQL default is applied by SQL Server on insert. EF leaves the column out of
                // the insert when the property still holds its CLR default.
                entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(sysdatetimeoffset())");

                entity.Property(e => e.IsActive).HasDefaultValue(true);

                // newsequentialid produces ordered GUIDs, so new rows append to the index instead
                // of landing at random positions.
                entity.Property(e => e.UniqueId).HasDefaultValueSql("(newsequentialid())");

                // With ClientSetNull, EF nulls the foreign key only on tracked dependents. The
                // database gets no cascade, so deleting a company that untracked links still
                // reference fails.
                entity.HasOne(d => d.Company)
                    .WithMany(p => p.UserCompanies)
                    .HasConstraintName("FK_UserCompanies_Company")
                    .OnDelete(DeleteBehavior.ClientSetNull);

                entity.HasOne(d => d.User)
                    .WithMany(p => p.UserCompanies)
                    .HasConstraintName("FK_UserCompanies_UserContact")
                    .OnDelete(DeleteBehavior.ClientSetNull);
            });

            modelBuilder.Entity<UserFloatAccountPermission>(entity =>
            {
                // New permissions get access type 1 when none is supplied.
                entity.Property(e => e.AccessTypeId).HasDefaultValue(1L);

                entity.Property(e => e.CreatedDate).HasDefaultValueSql("(sysdatetimeoffset())");

                entity.Property(e => e.IsActive).HasDefaultValue(true);

                entity.HasOne(d => d.FloatAccountRootType)
                    .WithMany(p => p.UserFloatAccountPermissionFloatAccountRootType)
                    .HasConstraintName("FK_UserFloatAccountPermission_FloatAccountRootType")
                    .OnDelete(DeleteBehavior.ClientSetNull);

                entity.HasOne(d => d.FloatAccountType)
                    .WithMany(p => p.UserFloatAccountPermissionFloatAccountType)
                    .HasConstraintName("FK_UserFloatAccountPermission_FloatAccountType")
                    .OnDelete(DeleteBehavior.ClientSetNull);

                entity.HasOne(d => d.User)
                    .WithMany(p => p.UserFloatAccountPermission)
                    .HasConstraintName("FK_UserFloatAccountPermission_User")
                    .OnDelete(DeleteBehavior.ClientSetNull);
            });

            modelBuilder.Entity<UserSettings>(entity =>
            {
                // The second argument names the default constraint itself.
                entity.Property(e => e.CreatedDate).HasDefaultValueSql("(sysdatetimeoffset())", "DF_User_CreatedDate");

                entity.Property(e => e.DataType)
                    .HasDefaultValue("string", "DF_User_DataType");

                // No OnDelete is set, so EF's convention decides the delete behaviour from whether
                // the foreign key is required.
                entity.HasOne(d => d.User)
                    .WithMany(p => p.UserSettings)
                    .HasConstraintName("FK_UserSettings_User");
            });

            modelBuilder.Entity<Warehouses>(entity =>
            {
                entity.HasKey(e => e.Id)
                    .HasName("PK_WarehouseS");

                entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(sysdatetimeoffset())");

                entity.Property(e => e.IsActive).HasDefaultValue(true);

                entity.Property(e => e.UniqueId).HasDefaultValueSql("(newsequentialid())");

                entity.Property(e => e.UpdateVersion).HasDefaultValue(1);

                // These are two separate relationships to the user, each with its own inverse
                // collection, so EF keeps inserter and updater apart.
                entity.HasOne(d => d.InsertedByNavigation)
                    .WithMany(p => p.WarehousesInsertedByNavigation)
                    .HasConstraintName("FK_Warehouses_User");

                entity.HasOne(d => d.UpdatedByNavigation)
                    .WithMany(p => p.WarehousesUpdatedByNavigation)
                    .HasConstraintName("FK_Warehouses_User2");
            });
        }
    }
}
