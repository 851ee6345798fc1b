/*
 * Configures the Entity Framework Core model for form custom fields, general and hourly notes, and
 * import logs and settings, chiefly by declaring database-side defaults, constraint names and
 * relationships. OnModelCreatingFormsCustomFields takes the context's ModelBuilder and must run
 * while the model is being built, because EF Core builds the model once and then caches it. The
 * nested FdateValueGenerator is shared by both note entities and fills Fdate on the client
 * whenever a note is added.
 */
using Belvivex.Core.Data.Models;
using Microsoft.Extensions.Logging;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.ValueGeneration;

namespace Belvivex.Core.Data
{
    public partial class DBContext : DbContext
    {
        private void OnModelCreatingFormsCustomFields(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<FormsCustomFields>(entity =>
            {
                // Names the primary key constraint so the model matches the constraint name
                // already used in the database.
                entity.HasKey(e => e.Id).HasName("PK_FormsCustomFields_1");

                entity.Property(e => e.InsertServerDateTime)
                    .HasDefaultValueSql("(getdate())");

                // When an inserted row's IsActive still holds its CLR default, EF leaves the
                // column out of the INSERT and the database stores true.
                entity.Property(e => e.IsActive).HasDefaultValue(true);

                entity.Property(e => e.UniqueId).HasDefaultValueSql("([dbo].[uuid2guid](newid()))");

                entity.Property(e => e.UpdateVersion).HasDefaultValue(1);

                entity.HasOne(d => d.Branch)
                    .WithMany(p => p.FormsCustomFields)
                    .HasConstraintName("FK_FormsCustomFields_Branches");

                entity.HasOne(d => d.Company)
                    .WithMany(p => p.FormsCustomFields)
                    .HasConstraintName("FK_FormsCustomFields_Companies");

                // Two separate links go to AccessUser, for the inserting user and the updating
                // user, and each has its own inverse collection so EF keeps them as distinct
                // relationships.
                entity.HasOne(d => d.InsertedByNavigation)
                    .WithMany(p => p.FormsCustomFieldsInsertedByNavigation)
                    .HasConstraintName("FK_FormsCustomFields_AccessUser");

                entity.HasOne(d => d.UpdatedByNavigation)
                    .WithMany(p => p.FormsCustomFieldsUpdatedByNavigation)
                    .HasConstraintName("FK_FormsCustomFields_AccessUser1");
            });

            modelBuilder.Entity<GeneralNotes>(entity =>
            {
                entity.Property(e => e.EventDate).HasDefaultValueSql("(getdate())");

                // Helper().Fdate() runs once, when the model is built. EF Core caches the model,
                // so the database default keeps that same value; the value generator supplies the current one.
                entity.Property(e => e.Fdate)
                    .HasDefaultValue((new Helper()).Fdate())
                    .HasValueGenerator<FdateValueGenerator>()
                    .IsFixedLength();

                entity.Property(e => e.InsertServerDateTime)
                    .HasDefaultValueSql("(getdate())");

                entity.Property(e => e.UpdateVersion).HasDefaultValue(1);

                // If UserId is left at its CLR default, EF omits it on insert and the database
                // writes -1.
                entity.Property(e => e.UserId).HasDefaultValue(-1L);

                // ClientSetNull gives the database constraint no cascade, so deleting a User
                // affects only the notes EF is tracking.
                entity.HasOne(d => d.User)
                    .WithMany(p => p.GeneralNotes)
                    .OnDelete(DeleteBehavior.ClientSetNull);
            });

            modelBuilder.Entity<HourlyNotes>(entity =>
            {
                entity.Property(e => e.EventDate).HasDefaultValueSql("(getdate())");

                // EF runs the value generator when a note is added and Fdate still holds its
                // default, so an Fdate set beforehand is kept.
                entity.Property(e => e.Fdate)
                    .HasDefaultValue((new Helper()).Fdate())
                    .HasValueGenerator<FdateValueGenerator>()
                    .IsFixedLength();

                entity.Property(e => e.InsertServerDateTime)
                    .HasDefaultValueSql("(getdate())");

                entity.Property(e => e.UpdateVersion).HasDefaultValue(1);

                entity.Property(e => e.UserId).HasDefaultValue(-1L);

                entity.HasOne(d => d.User)
                    .WithMany(p => p.HourlyNotes)
                    .OnDelete(DeleteBehavior.ClientSetNull);
            });

            modelBuilder.Entity<ImportLogs>(entity =>
            {
                // The second argument names the SQL Server default constraint, so the model
                // matches the name that already exists in the database.
                entity.Property(e => e.StartTime).HasDefaultValueSql("(getdate())", "DF__ImportLog__Start__6CE31FED");
            });

            modelBuilder.Entity<ImportSettings>(entity =>
            {
                entity.Property(e => e.CreatedAt)
                    .HasDefaultValueSql("(getdate())", "DF__ImportSet__Creat__70B3B0D1");

                entity.Property(e => e.IsAllowed).HasDefaultValue(true, "DF__ImportSet__IsAll__6FBF8C98");
            });
        }

        /// <summary>
        /// Returns Helper().Fdate() at the moment each entity is added, rather than the value
        /// captured when the model was built.
        /// </summary>
        private class FdateValueGenerator : ValueGenerator
        {
            /// <summary>
            /// False marks the generated value as permanent, so EF sends it in the INSERT instead
            /// of replacing it after saving.
            /// </summary>
            public override bool GeneratesTemporaryValues => false;

            protected override object NextValue(EntityEntry entry) => (new Helper()).Fdate();
        }
    }
}
