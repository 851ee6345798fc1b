/*
 * Configures the Entity Framework Core context for SQL Server and maps the InvoiceDetails and
 * InvoiceMaturityCalculations entities. The constructor stores a connection string and then probes
 * the database, which makes EF run OnConfiguring. When no string was given, OnConfiguring builds
 * one from encrypted settings in Configs.ini and keeps it in the shared field. Each static
 * Configure method takes an entity builder and sets key names, named foreign-key constraints,
 * store defaults and delete behaviour for its entity.
 */
using System;
using System.IO;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Belvivex.Core.Utilities;
using Belvivex.Core.Data.Models;

namespace Belvivex.Core.Data;

public partial class DBContext : DbContext
{
    /// <summary>
    /// The constructor fails early: if the database cannot be reached, the constructor throws
    /// instead of the first query. A null or empty string is accepted, and OnConfiguring then reads
    /// Configs.ini instead.
    /// </summary>
    public DBContext(string connectionString)
    {
        // This must be set before CanConnect, because CanConnect makes EF call OnConfiguring,
        // which reads this field to choose the server.
        _connectionString = connectionString;
        if (!Database.CanConnect())
        {
            throw new Exception("Database is not exists!");
        }
    }

    /// <summary>
    /// Holds the passed-in string or the one built from Configs.ini; once it is filled, a later
    /// OnConfiguring on this instance takes the else branch and skips the file.
    /// </summary>
    private string _connectionString;

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        // An already configured builder is left unchanged in both branches, so options supplied
        // elsewhere take precedence over this field and the file.
        if (string.IsNullOrEmpty(this._connectionString))
        {

            if (!optionsBuilder.IsConfigured)
            {
                Console.WriteLine("OnConfiguring");
                string configFile = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configs.ini");
                Console.WriteLine(configFile);
                var config = new Configs(configFile);
                string IpAndPort = PublicClass.Decrypt(config.ConnectionSettings.ipAndPort, true);
                string dataSourceOrDatabaseName = PublicClass.Decrypt(config.ConnectionSettings.dataSourceOrDatabaseName, true);
                string userId = PublicClass.Decrypt(config.ConnectionSettings.userId, true);
                string password = PublicClass.Decrypt(config.ConnectionSettings.password, true);
                string trustServerCertificate = PublicClass.Decrypt(config.ConnectionSettings.trustServerCertificate, true);
                // Joins the decrypted parts into a SQL Server string with pooling between 5 and 50
                // connections, a 60-second connect timeout and multiple active result sets, and
                // saves it in the field for reuse.
                _connectionString = "Data Source=" + IpAndPort + ";Initial Catalog=" + dataSourceOrDatabaseName + ";Persist Security Info=True;User ID=" + userId + ";Password=" + password + ";TrustServerCertificate=" + trustServerCertificate + ";MultiSubnetFailover=True;Connection Timeout=60;MultipleActiveResultSets=True;Application Name=Belvivex(POS Software);Pooling=true;Max Pool Size=50;Min Pool Size=5";
                if (!optionsBuilder.IsConfigured)
                {
                    optionsBuilder.UseSqlServer(_connectionString);
                }
            }
        }
        else if (!optionsBuilder.IsConfigured)
        {
            optionsBuilder.UseSqlServer(_connectionString);
        }
    }

    /// <summary>
    /// Names the primary key and every foreign-key constraint to match the database's names.
    /// ClientSetNull means that deleting a tracked principal sets the key to null on loaded lines,
    /// while the database is not asked to cascade. The Invoice link sets no delete behaviour, so
    /// EF's default for an optional link applies.
    /// </summary>
    private static void ConfigureInvoiceDetails(EntityTypeBuilder<InvoiceDetails> entity)
    {
        entity.HasKey(e => e.Id).HasName("PK_InvoiceDetails");

        entity.HasOne(d => d.Branch).WithMany(p => p.InvoiceDetails)
            .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_InvoiceDetails_Branches");

        entity.HasOne(d => d.Company).WithMany(p => p.InvoiceDetails)
            .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_InvoiceDetails_Companies");

        entity.HasOne(d => d.FiscalYear).WithMany(p => p.InvoiceDetails)
            .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_InvoiceDetails_FiscalYears");

        entity.HasOne(d => d.Invoice).WithMany(p => p.InvoiceDetails)
            .HasConstraintName("FK_InvoiceDetails_Invoices");

        // MainUnit and Unit both point at Units, so each needs its own inverse collection; EF
        // cannot tell two keys apart if they share one.
        entity.HasOne(d => d.MainUnit).WithMany(p => p.InvoiceDetailsMainUnit)
            .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_InvoiceDetails_MainUnits");

        entity.HasOne(d => d.Product).WithMany(p => p.InvoiceDetails)
            .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_InvoiceDetails_Products");

        entity.HasOne(d => d.Unit).WithMany(p => p.InvoiceDetailsUnit)
            .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_InvoiceDetails_Units");
    }

    private static void ConfigureInvoiceMaturityCalculations(EntityTypeBuilder<InvoiceMaturityCalculations> entity)
    {
        // A store default on a non-nullable property makes EF omit the column while the property
        // still holds its CLR default. So an unset InsertServerDateTime gets getdate(), and an
        // UpdateVersion left at 0 is saved as 1.
        entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql("(getdate())");
        entity.Property(e => e.UpdateVersion).HasDefaultValue(1);

        entity.HasOne(d => d.Branch).WithMany(p => p.InvoiceMaturityCalculations)
            .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_InvoiceMaturityCalculations_Branches");

        entity.HasOne(d => d.Company).WithMany(p => p.InvoiceMaturityCalculations)
            .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_InvoiceMaturityCalculations_Companies");

        entity.HasOne(d => d.FiscalYear).WithMany(p => p.InvoiceMaturityCalculations)
            .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_InvoiceMaturityCalculations_FiscalYears");

        // InsertedBy and UpdatedBy both reference AccessUser and are matched to separate inverse
        // collections; unlike InsertedBy, UpdatedBy keeps EF's default delete behaviour.
        entity.HasOne(d => d.InsertedByNavigation).WithMany(p => p.InvoiceMaturityCalculationsInsertedByNavigation)
            .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_InvoiceMaturityCalculations_InsertedBy");

        entity.HasOne(d => d.Invoice).WithMany(p => p.InvoiceMaturityCalculations)
            .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_InvoiceMaturityCalculations_Invoices");

        entity.HasOne(d => d.UpdatedByNavigation).WithMany(p => p.InvoiceMaturityCalculationsUpdatedByNavigation)
            .HasConstraintName("FK_InvoiceMaturityCalculations_UpdatedBy");
    }


}
