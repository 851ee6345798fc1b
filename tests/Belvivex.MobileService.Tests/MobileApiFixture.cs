/*
 * Provides one shared test host for the mobile API. It starts a PostgreSQL server if none answers,
 * creates a scratch database and seeds it, then briefly writes the config file the program reads
 * while the host starts. InitializeAsync runs these steps in a fixed order: seed, write the
 * config, start the host, restore the config, wait for the settings to load, then register the
 * device. Tests then use Client, the seeded ids and SendSignedAsync, which signs each request with
 * the secret that registration returned. DisposeAsync shuts the host down and force-drops the
 * database.
 */
using System.Diagnostics;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.EntityFrameworkCore;
using Npgsql;
using Xunit;

namespace Belvivex.MobileService.Tests;

/// <summary>
/// Runs the mobile API through its own Program.Main (WebApplicationFactory) against a scratch
/// PostgreSQL database that this fixture creates, fills with a small catalogue and drops again.
/// Program reads its config only from CommonApplicationData/Belvivex24/mobileConfig.json, so the
/// fixture writes that file for the start and puts back what was there before.
/// </summary>
public sealed class MobileApiFixture : IAsyncLifetime
{
    /// <summary>
    /// The same id is seeded as the user's MobileClientId, sent at registration and put in every
    /// signed request, so all three must agree.
    /// </summary>
    public const string ClientId = "device-test-1";
    public const int MaxMobileUsers = 2;
    static readonly string DataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Belvivex24");
    static readonly string ConfigPath = Path.Combine(DataDir, "mobileConfig.json");
    public static readonly string LogPath = Path.Combine(DataDir, "Logs", "MobileService_Startup.log");
    const string AdminConnection = "Host=127.0.0.1;Port=5432;Username=belvivex;Password=belvivex;Database=postgres";

    /// <summary>
    /// This name is fixed per fixture instance, so ConnectionString, SetForeignKeyChecksAsync and
    /// DisposeAsync all reach the same database.
    /// </summary>
    readonly string _dbName = "mobiletest_" + Guid.NewGuid().ToString("N")[..8];
    WebApplicationFactory<Program>? _factory;

    public string ConnectionString => $"Server=127.0.0.1,5432;Database={_dbName};User Id=belvivex;Password=belvivex;TrustServerCertificate=True";
    public HttpClient Client { get; private set; } = null!;
    public IServiceProvider Services => _factory!.Services;
    public string Secret { get; private set; } = "";
    /// <summary>
    /// These ids are set only at the end of SeedAsync, so they are valid once InitializeAsync has
    /// run.
    /// </summary>
    public long UserId, ProductId, MainUnitId, BoxUnitId, CustomerId;

    public DBContext NewDb() => new(new DbContextOptionsBuilder<DBContext>().UseSqlServer(ConnectionString).Options);

    public async Task InitializeAsync()
    {
        await EnsureServerAsync();
        await using (var db = NewDb())
        {
            db.Database.EnsureCreated();
            await SeedAsync(db);
        }

        Directory.CreateDirectory(DataDir);
        // Any config file already on the machine is kept in memory so it can be put back after the
        // host has read the test values.
        var savedConfig = File.Exists(ConfigPath) ? File.ReadAllText(ConfigPath) : null;
        File.WriteAllText(ConfigPath, JsonSerializer.Serialize(new { ConnectionString, Host = "127.0.0.1", Port = "0", MaxMobileUsers }));
        try
        {
            _factory = new WebApplicationFactory<Program>();
            Client = _factory.CreateClient();
        }
        finally
        {
            // CreateClient starts the host, and startup reads the file, so the test config only
            // has to exist until this point. The previous content is restored, or the file is
            // removed if there was none.
            if (savedConfig != null) File.WriteAllText(ConfigPath, savedConfig); else File.Delete(ConfigPath);
        }

        // StartupInitializer loads the settings in the background once the host has started.
        var sw = Stopwatch.StartNew();
        // The loop polls every 200 ms for up to 20 seconds until the settings report the seeded
        // customer. If they never do, it simply stops and initialization goes on.
        while (sw.Elapsed < TimeSpan.FromSeconds(20))
        {
            var s = await Client.GetFromJsonAsync<JsonElement>("api/mobile/settings");
            if (s.GetProperty("defaultPersonFloatAccountId").GetInt64() == CustomerId) break;
            await Task.Delay(200);
        }
        await RegisterAsync();
    }

    /// <summary>Registers the test device and keeps the secret it is given for signing.</summary>
    public async Task<HttpResponseMessage> RegisterAsync()
    {
        // The secret is kept only on a successful response, and the response is returned so a test
        // can also register again and inspect a failure.
        var resp = await Client.PostAsJsonAsync("api/mobile/register", new { ClientId, DeviceName = "xunit" });
        if (resp.IsSuccessStatusCode)
            Secret = (await resp.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("secretKey").GetString()!;
        return resp;
    }

    /// <summary>
    /// Sends a request signed as HmacAuthFilter checks it: Base64(HMACSHA256(secret,
    /// "ClientId-Timestamp-Payload")), the payload being the JSON body or else the query string.
    /// </summary>
    public Task<HttpResponseMessage> SendSignedAsync(HttpMethod method, string pathAndQuery, object? body = null, string? secret = null)
    {
        var request = new HttpRequestMessage(method, pathAndQuery);
        string payload;
        if (body != null)
        {
            // The exact string that is signed is also the body sent, so the server hashes the same
            // bytes.
            payload = JsonSerializer.Serialize(body);
            request.Content = new StringContent(payload, Encoding.UTF8, "application/json");
        }
        else
        {
            var q = pathAndQuery.IndexOf('?');
            // For "api/x?a=1&b=2" the payload is "a=1&b=2", and with no '?' it is empty.
            payload = q >= 0 ? pathAndQuery[(q + 1)..] : "";
        }
        var ts = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
        // An explicit secret replaces the stored one. Either must be Base64, or
        // Convert.FromBase64String throws before anything is sent.
        using var hmac = new HMACSHA256(Convert.FromBase64String(secret ?? Secret));
        var signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes($"{ClientId}-{ts}-{payload}")));
        request.Headers.Add("X-Mobile-Client-Id", ClientId);
        request.Headers.Add("X-Mobile-Timestamp", ts);
        request.Headers.Add("API-Signature", signature);
        return Client.SendAsync(request);
    }

    public async Task DisposeAsync()
    {
        Client?.Dispose();
        if (_factory != null) await _factory.DisposeAsync();
        // Pooled connections are cleared first, and WITH (FORCE) ends any sessions still open,
        // because PostgreSQL will not drop a database that has connections. The admin connection
        // targets the postgres database for the same reason.
        NpgsqlConnection.ClearAllPools();
        await using var conn = new NpgsqlConnection(AdminConnection);
        await conn.OpenAsync();
        await using var cmd = new NpgsqlCommand($"DROP DATABASE IF EXISTS \"{_dbName}\" WITH (FORCE)", conn);
        await cmd.ExecuteNonQueryAsync();
    }

    /// <summary>
    /// If the admin connection opens, nothing else happens. Otherwise the method walks up from the
    /// test output directory to find scripts/db.sh, runs it with bash and waits for it to exit,
    /// without checking the connection again.
    /// </summary>
    static async Task EnsureServerAsync()
    {
        try
        {
            await using var conn = new NpgsqlConnection(AdminConnection);
            await conn.OpenAsync();
            return;
        }
        catch (NpgsqlException) { }
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (dir != null && !File.Exists(Path.Combine(dir.FullName, "scripts", "db.sh"))) dir = dir.Parent;
        if (dir == null) throw new InvalidOperationException("PostgreSQL is not running and scripts/db.sh was not found.");
        using var p = Process.Start("bash", Path.Combine(dir.FullName, "scripts", "db.sh"));
        await p.WaitForExitAsync();
    }

    /// <summary>
    /// A small catalogue: one product sold in pieces (main unit, price 10) and in boxes of 12
    /// (default unit, no price of its own), 1000 in stock, one customer and one mobile user. The rows
    /// are written with the foreign-key triggers off, so that
    /// only the tables the mobile API reads need rows; columns the model requires get empty text.
    /// </summary>
    async Task SeedAsync(DBContext db)
    {
        // Triggers go off before any insert, which lets rows such as FloatAccountTypeId = 1 and
        // ProductTypeId = 1 point at ids that no seeded row has.
        await SetForeignKeyChecksAsync(false);
        var now = DateTime.Now;

        var company = Add(db, new Companies { Code = "1", Name = "شرکت آزمون", IsActive = true, IsDefault = true });
        var branch = Add(db, new Branches { Code = "1", Name = "شعبه مرکزی", IsActive = true, IsDefault = true });
        var fiscalYear = Add(db, new FiscalYears { Code = "1", Name = "سال مالی", StartDate = now.Date.AddMonths(-6), EndDate = now.Date.AddMonths(6), IsActive = true, IsDefault = true });
        var warehouse = Add(db, new Warehouses { Name = "انبار اصلی", IsActive = true });
        var piece = Add(db, new Units { Code = "1", Name = "عدد", IsActive = true });
        var box = Add(db, new Units { Code = "2", Name = "کارتن", IsActive = true });
        var priceType = Add(db, new PriceTypes { Code = "1", Name = "فروش", IsActive = true });
        var customer = Add(db, new FloatAccounts { Code = "C1", Name = "مشتری آزمون", FloatAccountTypeId = 1, IsActive = true });
        var user = Add(db, new AccessUser { Username = "mobile1", PasswordHash = "-", Name = "فروشنده", IsActive = true, CreatedDate = now, MobileClientId = ClientId });
        // This first save produces the generated ids that the later rows refer to.
        await db.SaveChangesAsync();

        // The warehouse and customer are still tracked, so these new foreign keys are written by
        // the next SaveChangesAsync.
        warehouse.CompanyId = company.Id; warehouse.BranchId = branch.Id;
        customer.CompanyId = company.Id; customer.BranchId = branch.Id;
        var product = Add(db, new Products
        {
            CompanyId = company.Id, BranchId = branch.Id, ProductTypeId = 1, FloatAccountTypeId = 1,
            Code = "P001", Name = "چای", Barcode = "626000000001", DocDate = now,
            UnitId = piece.Id, DefaultUnitId = box.Id, IsActive = true
        });
        await db.SaveChangesAsync();

        // The conversion row makes one box equal to 12 of the main unit, and the only price is set
        // on the piece unit.
        Add(db, new ProductUnitConversions { CompanyId = company.Id, BranchId = branch.Id, Code = 1, ProductId = product.Id, UnitId = box.Id, ConversionRate = 12, IsActive = true });
        // The price starts the day before, so it is already in force when the tests run.
        Add(db, new ProductPrices { ProductId = product.Id, UnitId = piece.Id, PriceTypeId = priceType.Id, Price = 10, StartDate = now.Date.AddDays(-1), IsActive = true });
        Add(db, new Inventory { CompanyId = company.Id, BranchId = branch.Id, WarehouseId = warehouse.Id, ProductId = product.Id, Quantity = 1000, LastUpdateDateTime = now });
        // Each setting is stored as text. All of them are row ids except DefaultSettellmentDays,
        // which is a plain count of 30.
        foreach (var (key, value) in new Dictionary<string, long>
        {
            [MobileSettingKeys.DefaultCompanyId] = company.Id,
            [MobileSettingKeys.DefaultBranchId] = branch.Id,
            [MobileSettingKeys.DefaultFiscalYearId] = fiscalYear.Id,
            [MobileSettingKeys.DefaultWarehouseId] = warehouse.Id,
            [MobileSettingKeys.DefaultPriceTypeId] = priceType.Id,
            [MobileSettingKeys.DefaultPersonFloatAccountId] = customer.Id,
            [MobileSettingKeys.DefaultSettellmentDays] = 30,
        })
            Add(db, new MobileSettings { SettingKey = key, SettingValue = value.ToString(), ModifiedDate = now });
        await db.SaveChangesAsync();

        // Triggers are switched back on before the API starts, so the API's own writes are checked
        // against the foreign keys again.
        await SetForeignKeyChecksAsync(true);
        UserId = user.Id; ProductId = product.Id; MainUnitId = piece.Id; BoxUnitId = box.Id; CustomerId = customer.Id;
    }

    /// <summary>Turns the foreign-key triggers of every table of the scratch database off or on.</summary>
    async Task SetForeignKeyChecksAsync(bool on)
    {
        await using var conn = new NpgsqlConnection($"Host=127.0.0.1;Port=5432;Username=belvivex;Password=belvivex;Database={_dbName}");
        await conn.OpenAsync();
        await using var cmd = new NpgsqlCommand(
            "DO $$ DECLARE t record; BEGIN FOR t IN SELECT schemaname, tablename FROM pg_tables " +
            "WHERE schemaname NOT IN ('pg_catalog', 'information_schema') LOOP " +
            $"EXECUTE format('ALTER TABLE %I.%I {(on ? "ENABLE" : "DISABLE")} TRIGGER ALL', t.schemaname, t.tablename); END LOOP; END $$", conn);
        await cmd.ExecuteNonQueryAsync();
    }

    /// <summary>Adds the row, giving every text column the model requires an empty value.</summary>
    public static T Add<T>(DBContext db, T entity) where T : class
    {
        // Only non-nullable string properties that map to a CLR property and are still null get an
        // empty string. The null-forgiving operator makes an unmapped T throw here.
        foreach (var p in db.Model.FindEntityType(typeof(T))!.GetProperties())
            if (p.ClrType == typeof(string) && !p.IsNullable && p.PropertyInfo != null && p.PropertyInfo.GetValue(entity) == null)
                p.PropertyInfo.SetValue(entity, "");
        db.Add(entity);
        // The same instance is returned, so callers can read its generated Id after the next save.
        return entity;
    }
}

/// <summary>
/// Every test class in this collection shares one MobileApiFixture instance, with one database and
/// one registered device, and xUnit does not run those classes in parallel.
/// </summary>
[CollectionDefinition(nameof(MobileApiCollection))]
public class MobileApiCollection : ICollectionFixture<MobileApiFixture> { }
