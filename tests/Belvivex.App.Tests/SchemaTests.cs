using Belvivex.App.Services.ops;
using Belvivex.App.Utilities.Data;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace Belvivex.App.Tests;

/// <summary>
/// The login's schema step: AppFixture ran it (SchemaSynchronizer.CreateSchema, then SyncIfNeeded) on a new, empty
/// database; here the second start runs it again.
/// </summary>
[Collection("App")]
public class SchemaTests
{
    private readonly AppFixture _app;

    public SchemaTests(AppFixture app) => _app = app;

    [Fact]
    public void Schema_step_built_every_table_and_the_second_start_finds_it_done()
    {
        using var db = _app.CreateDbContext();

        var tables = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        var connection = db.Database.GetDbConnection();
        connection.Open();
        using (var command = connection.CreateCommand())
        {
            command.CommandText = "SELECT TABLE_SCHEMA, TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_TYPE = 'BASE TABLE'";
            using var reader = command.ExecuteReader();
            while (reader.Read())
                tables.Add(reader.GetString(0) + "." + reader.GetString(1));
        }
        var missing = db.Model.GetEntityTypes()
            .Where(e => !e.IsOwned() && e.GetViewName() == null && e.GetTableName() != null)
            .Select(e => e.GetSchema() + "." + e.GetTableName())
            .Where(t => !tables.Contains(t))
            .ToList();
        Assert.Empty(missing);

        // Second start: the version row of this schema is there, so nothing is compared or created.
        var again = SchemaSynchronizer.SyncIfNeeded(db);
        Assert.True(again.Success, again.ErrorMessage);
        Assert.False(again.HasChanges);
        Assert.Equal("10007", db.SchemaVersion.Select(v => v.Version).Single());
        // The first start finished in one pass (its row lists the tables it made): every foreign key,
        // also the one on ChartOfAccounts' alternate key, found its key, and no table failed.
        Assert.StartsWith("T:", db.SchemaVersion.Select(v => v.Description).Single());
    }
}

/// <summary>
/// Backup then restore through DatabaseService (the service behind the main window's backup and restore
/// commands), on its own scratch database: a row changed after the backup comes back as it was.
/// </summary>
public class BackupRestoreTests : IDisposable
{
    private readonly string _database = "backup_" + Guid.NewGuid().ToString("N").Substring(0, 10);
    private readonly string _connectionString;
    private readonly string _backupDirectory;

    public BackupRestoreTests()
    {
        _connectionString = $"Server=127.0.0.1,5432;Database={_database};User Id=belvivex;Password=belvivex;TrustServerCertificate=True";
        _backupDirectory = Path.Combine(Path.GetTempPath(), _database);
        Directory.CreateDirectory(_backupDirectory);
    }

    private DBContext CreateDbContext() =>
        new(new DbContextOptionsBuilder<DBContext>().UseSqlServer(_connectionString, b => b.CommandTimeout(60)).Options);

    public void Dispose()
    {
        using (var db = CreateDbContext())
            db.Database.EnsureDeleted();
        Directory.Delete(_backupDirectory, true);
    }

    [Fact]
    public async Task Backup_then_restore_brings_back_a_changed_row()
    {
        using (var db = CreateDbContext())
        {
            db.Database.EnsureCreated();
            db.MobileSettings.Add(new MobileSettings { SettingKey = "MobileHost", SettingValue = "192.168.1.10", ModifiedDate = DateTime.Now });
            db.SaveChanges();
        }
        var service = new DatabaseService(_connectionString, _backupDirectory);

        var backup = await service.BackupDatabaseAsync();
        Assert.True(backup.IsSuccess, backup.Message);
        Assert.True(File.Exists(backup.BackupPath));

        using (var db = CreateDbContext())
        {
            db.MobileSettings.Single(s => s.SettingKey == "MobileHost").SettingValue = "10.0.0.1";
            db.SaveChanges();
        }

        var restore = await service.RestoreDatabaseAsync(backup.BackupPath);
        Assert.True(restore.IsSuccess, restore.Message);
        using (var db = CreateDbContext())
            Assert.Equal("192.168.1.10", db.MobileSettings.Single(s => s.SettingKey == "MobileHost").SettingValue);
    }
}
