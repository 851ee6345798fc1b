using System.Reflection;
using Belvivex.App;
using Belvivex.App.Dtos;
using Belvivex.App.Services.ops;
using Belvivex.App.Services.sec;
using Belvivex.App.Utilities.Data;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Belvivex.App.Tests;

/// <summary>
/// What the splash and the login do before the main window opens, without the dialogs: a scratch
/// PostgreSQL database (through the SQL Server stand-in, as the program reaches it) is written into the
/// connection list, the login's schema step creates the tables, an administrator, company, branch and
/// fiscal year are stored, the container is built by Program's own registration (RegisterServices) and
/// the session is filled as a successful login fills it. The licence check is not part of it (the remote
/// stand-in always refuses; the tests begin behind it).
/// </summary>
public sealed class AppFixture : IDisposable
{
    public string Database { get; } = "apptests_" + Guid.NewGuid().ToString("N").Substring(0, 10);
    public string ConnectionString { get; }
    public long AdminId { get; private set; }
    public IServiceProvider Services { get; }

    public AppFixture()
    {
        ConnectionString = CreateDatabase(Database);

        // The connection dialog's save: the login reads ConnectionManager.ConnectionString from now on.
        ConnectionManager.SaveConnectionString("Tests", ConnectionString);

        // The login's schema step on the new, empty database.
        using (var db = CreateDbContext())
        {
            var created = SchemaSynchronizer.CreateSchema(db);
            Assert.True(created.Success, created.ErrorMessage);
            var synced = SchemaSynchronizer.SyncIfNeeded(db);
            Assert.True(synced.Success, synced.ErrorMessage);
        }

        using (var db = CreateDbContext())
        {
            var now = DateTime.Now;
            var admin = Filled(new AccessUser { Username = "admin", Name = "مدیر سیستم", PasswordHash = BCrypt.Net.BCrypt.HashPassword("Admin@1234", 12, false), IsActive = true, IsAdmin = true, CreatedDate = now });
            db.AccessUser.Add(admin);
            var company = db.Companies.Single(); // company 1, which the schema step seeds and the login works in
            db.Branches.Add(Filled(new Branches { Code = "1", Name = "مرکزی", Company = company }));
            db.FiscalYears.Add(Filled(new FiscalYears { Code = "1404", Name = "سال مالی ۱۴۰۴", StartDate = new DateTime(2025, 3, 21), EndDate = new DateTime(2026, 3, 20) }));
            db.SaveChanges();
            AdminId = admin.Id;
        }

        // Program.RegisterServices(baseAddress, remote address service), as EnsureRemoteDatabaseOpsAsync calls it.
        var remote = new RemoteBaseAddressService();
        var register = typeof(Program).GetMethod("RegisterServices", BindingFlags.NonPublic | BindingFlags.Static)!;
        Services = (IServiceProvider)register.Invoke(null, new object[] { "http://127.0.0.1:5080", remote })!;
        typeof(Program).GetProperty(nameof(Program.ServiceProvider), BindingFlags.Public | BindingFlags.Static)!
            .SetValue(null, Services);

        // The session as ValidateUserAsync leaves it after a good password.
        Session.Current.UserId = AdminId;
        Session.Current.UserName = "مدیر سیستم";
        Session.Current.IsAdmin = true;
        Session.Current.CompanyId = 1L;
        Session.Current.BranchId = 1L;
        using (var db = CreateDbContext())
        {
            var year = db.FiscalYears.First();
            Session.Current.FiscalYearId = year.Id;
            Session.Current.FiscalYearName = year.Name;
            Session.Current.FiscalYearStartDate = year.StartDate;
            Session.Current.FiscalYearEndDate = year.EndDate;
        }
        var factory = Services.GetRequiredService<IDbContextFactory<DBContext>>();
        Session.SetPermissionService(new PermissionService(factory.CreateDbContext(), (int)AdminId, true));
        Session.PermissionService.InitializeAsync((int)AdminId, true).GetAwaiter().GetResult();
        Session.SetFloatAccountPermission(Services.GetRequiredService<IUserFloatAccountPermissionService>());
    }

    /// <summary>The permission service as the login sets it up for a new non-administrator user whose one role holds these permissions.</summary>
    public IPermissionService NonAdministratorWith(params string[] codes)
    {
        var tag = Guid.NewGuid().ToString("N").Substring(0, 8);
        using var db = CreateDbContext();
        var user = Filled(new AccessUser { Username = "u" + tag, Name = "کاربر " + tag, PasswordHash = "x", IsActive = true, CreatedDate = DateTime.Now });
        var role = new AccessRole { Name = "نقش " + tag, IsActive = true, CreatedDate = DateTime.Now };
        foreach (var permission in db.AccessPermission.Where(p => codes.Contains(p.Code)).ToList())
            role.AccessRolePermission.Add(new AccessRolePermission { PermissionId = permission.Id, CreatedDate = DateTime.Now });
        role.AccessUserRole.Add(new AccessUserRole { User = user, CreatedDate = DateTime.Now });
        db.AccessRole.Add(role);
        db.SaveChanges();
        var service = new PermissionService(CreateDbContext(), (int)user.Id, false);
        service.InitializeAsync((int)user.Id, false).GetAwaiter().GetResult();
        return service;
    }

    /// <summary>Creates the empty database <paramref name="name"/> on the local server; its connection string.</summary>
    public static string CreateDatabase(string name)
    {
        var connectionString = $"Server=127.0.0.1,5432;Database={name};User Id=belvivex;Password=belvivex;TrustServerCertificate=True";
        using var master = new SqlConnection(new SqlConnectionStringBuilder(connectionString) { InitialCatalog = "master" }.ConnectionString);
        master.Open();
        using var create = new SqlCommand($"CREATE DATABASE [{name}]", master);
        create.ExecuteNonQuery();
        return connectionString;
    }

    /// <summary>
    /// Empty text for every string property left null: tables made by the login's schema step declare the model's
    /// non-nullable text columns NOT NULL (the forms always fill them).
    /// </summary>
    public static T Filled<T>(T entity) where T : class
    {
        foreach (var property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            if (property.PropertyType == typeof(string) && property.CanWrite && property.GetIndexParameters().Length == 0 && property.GetValue(entity) == null)
            {
                property.SetValue(entity, string.Empty);
            }
            else if (property.PropertyType == typeof(Guid) && property.CanWrite && (Guid)property.GetValue(entity)! == Guid.Empty)
            {
                property.SetValue(entity, Guid.NewGuid());
            }
        }
        return entity;
    }

    public DBContext CreateDbContext() =>
        new(new DbContextOptionsBuilder<DBContext>().UseSqlServer(ConnectionString, b => b.CommandTimeout(60)).Options);

    public void Dispose()
    {
        try
        {
            (Services as IDisposable)?.Dispose();
            using var db = CreateDbContext();
            db.Database.EnsureDeleted();
        }
        catch
        {
            // A database left behind does not change any result.
        }
    }
}

[CollectionDefinition("App")]
public class AppCollection : ICollectionFixture<AppFixture>
{
}
