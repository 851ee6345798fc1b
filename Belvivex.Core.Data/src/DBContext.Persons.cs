/*
 * Configures the Entity Framework Core mapping for PersonReferences and Persons on the model
 * builder passed in. It sets server-side column defaults, the primary key name, a filtered unique
 * index on NationalCode, and each foreign-key relationship with its database constraint name. It
 * changes no data; it only shapes the model.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Data.Models;

namespace Belvivex.Core.Data;

public partial class DBContext : DbContext
{
    private void OnModelCreatingPersons(ModelBuilder modelBuilder)
    {
        // ==================== Person ====================
        modelBuilder.Entity<PersonReferences>(entity =>
        {
            // Filled from the database server's UTC clock at insert time, not by the application.
            entity.Property(e => e.InsertServerDateTime)
                .HasDefaultValueSql("GETUTCDATE()");

            // When a property is left at its CLR default, EF Core omits it from the INSERT, so an
            // unset version is stored as 1.
            entity.Property(e => e.UpdateVersion)
                .HasDefaultValue(1);

            // Pins the foreign-key name to the one in the database instead of the EF Core
            // convention name.
            entity.HasOne(e => e.Person)
                .WithMany(p => p.PersonReferences)
                .HasConstraintName("FK_dbo.PersonReferences_dbo.Person_Person_Id");
        });

        // ==================== Persons ====================
        modelBuilder.Entity<Persons>(entity =>
        {
            entity.HasKey(p => p.Id)
                .HasName("PK_dbo.Person");

            // Uniqueness holds only among active rows that have a code, so a deactivated person
            // can share a code with an active one. No code is NULL, '' or the person form's '-'.
            entity.HasIndex(p => p.NationalCode, "IX_Persons_NationalCode")
                .IsUnique()
                .HasFilter("(NationalCode IS NOT NULL AND NationalCode NOT IN ('', '-') AND IsActive = 1)");

            entity.Property(p => p.InsertServerDateTime)
                .HasDefaultValueSql("GETUTCDATE()");

            entity.Property(p => p.IsActive)
                .HasDefaultValue(true);

            // An omitted code becomes '', which the index filter above excludes, so any number of
            // rows can be inserted without a code.
            entity.Property(p => p.NationalCode)
                .HasDefaultValue("");

            // newsequentialid() is a SQL Server function that can be used only as a column
            // default; it yields GUIDs that increase on a machine.
            entity.Property(p => p.UniqueId)
                .HasDefaultValueSql("(newsequentialid())");

            entity.Property(p => p.UpdateVersion)
                .HasDefaultValue(1);

            // With ClientSetNull, deleting a Branch makes EF Core null the foreign key only on
            // persons it is tracking; the database takes no action on other referencing rows.
            // Company and FloatAccountType below behave the same.
            entity.HasOne(p => p.Branch)
                .WithMany(b => b.Persons)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_dbo.Person_dbo.Branch_Branch_Id");

            entity.HasOne(p => p.City)
                .WithMany(c => c.Persons)
                .HasConstraintName("FK_dbo.Person_dbo.City_City_Id");

            entity.HasOne(p => p.Company)
                .WithMany(c => c.Persons)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_dbo.Person_dbo.Company_Company_Id");

            entity.HasOne(p => p.County)
                .WithMany(c => c.Persons)
                .HasConstraintName("FK_dbo.Person_dbo.County_County_Id");

            entity.HasOne(p => p.FloatAccountType)
                .WithMany(f => f.Persons)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_FloatAccountTypes_Persons");

            entity.HasOne(p => p.PersonCategory)
                .WithMany(p => p.Persons)
                .HasConstraintName("FK_PersonCategories_Persons");

            entity.HasOne(p => p.Province)
                .WithMany(p => p.Persons)
                .HasConstraintName("FK_dbo.Person_dbo.Province_Province_Id");

            // Like City, County, PersonCategory and Province, this relationship keeps EF Core's
            // default delete behavior.
            entity.HasOne(p => p.TaxGroup)
                .WithMany(t => t.Persons)
                .HasConstraintName("FK_TaxGroups_Persons");
        });
    }
}
