/*
 * Integration tests drive the mobile API over HTTP through a shared fixture, then check the
 * database rows, settings and log file it leaves behind. Most requests go through
 * fx.SendSignedAsync, and SubmitAsync posts a one-item order counted in boxes and returns the new
 * id, which later tests read, update or delete. All tests share the fixture's database, so a test
 * that changes shared rows restores them in a finally block, and assertions find their own order
 * by id rather than counting every row. Expected amounts follow from a main-unit price of 10 and a
 * box conversion rate of 12.
 */
using System.Net;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Xunit;

namespace Belvivex.MobileService.Tests;

/// <summary>
/// Tests in one xUnit collection run one after another and share a single fixture instance, so the
/// database state built up by earlier tests carries into later ones.
/// </summary>
[Collection(nameof(MobileApiCollection))]
public class MobileApiTests(MobileApiFixture fx)
{
    static readonly HttpMethod Get = HttpMethod.Get;

    /// <summary>
    /// The body is read before asserting so that a failed call reports its status code and response
    /// text.
    /// </summary>
    static async Task<JsonElement> Json(HttpResponseMessage resp)
    {
        var text = await resp.Content.ReadAsStringAsync();
        Assert.True(resp.IsSuccessStatusCode, $"{(int)resp.StatusCode}: {text}");
        return JsonDocument.Parse(text).RootElement;
    }

    /// <summary>
    /// Builds one order line for the fixture's product in its box unit, with the quantity given in
    /// boxes.
    /// </summary>
    object OrderOf(decimal boxes) => new { Items = new[] { new { ProductId = fx.ProductId, UnitId = fx.BoxUnitId, Quantity = boxes } } };

    async Task<long> SubmitAsync(decimal boxes) =>
        (await Json(await fx.SendSignedAsync(HttpMethod.Post, "api/mobile/orders/submit", OrderOf(boxes)))).GetProperty("id").GetInt64();

    [Fact]
    public async Task Register_GivesSecret_AndKeepsOnlyItsProtectedFormAndHash()
    {
        var body = await Json(await fx.RegisterAsync());
        var secret = body.GetProperty("secretKey").GetString()!;

        await using var db = fx.NewDb();
        var sessions = await db.MobileSessions.Where(s => s.AccessUserId == fx.UserId).ToListAsync();
        // Registering must leave exactly one active session for the user.
        var active = Assert.Single(sessions, s => s.IsActive);
        Assert.NotEqual(secret, active.SecretKey);
        // The stored SecretKey must differ from the plain secret, while the hash must be the
        // Base64 SHA-256 of the secret's UTF-8 bytes.
        Assert.Equal(Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(secret))), active.SecretKeyHash);
        // Signed requests work with the new secret.
        Assert.Equal(HttpStatusCode.OK, (await fx.SendSignedAsync(Get, "api/mobile/products")).StatusCode);
    }

    [Fact]
    public async Task Settings_AreLoadedFromDatabaseByStartupInitializer()
    {
        // Sent through the plain client without a signature, yet it must still succeed.
        var s = await Json(await fx.Client.GetAsync("api/mobile/settings"));
        Assert.Equal(fx.CustomerId, s.GetProperty("defaultPersonFloatAccountId").GetInt64());
        Assert.Equal(30, s.GetProperty("defaultSettellmentDays").GetInt64());
    }

    [Fact]
    public async Task Products_ListStockedProduct_PricedFromMainUnitTimesConversion()
    {
        // The search text "P00" is expected to match only the fixture product.
        var list = await Json(await fx.SendSignedAsync(Get, "api/mobile/products?search=P00"));
        var p = Assert.Single(list.EnumerateArray());
        Assert.Equal(fx.ProductId, p.GetProperty("id").GetInt64());
        Assert.Equal(fx.BoxUnitId, p.GetProperty("defaultUnitId").GetInt64());
        // 120 is the main-unit price 10 times the box conversion rate 12, which is why
        // priceFromConversion is true.
        Assert.Equal(120m, p.GetProperty("price").GetDecimal());
        Assert.True(p.GetProperty("priceFromConversion").GetBoolean());
    }

    [Fact]
    public async Task ProductUnits_ListMainThenDefaultUnit()
    {
        var units = (await Json(await fx.SendSignedAsync(Get, $"api/mobile/products/{fx.ProductId}/units"))).EnumerateArray().ToList();
        // The main unit comes first with its own price of 10, then the box unit with rate 12.
        Assert.Equal(2, units.Count);
        Assert.True(units[0].GetProperty("isMain").GetBoolean());
        Assert.Equal(10m, units[0].GetProperty("price").GetDecimal());
        Assert.Equal(fx.BoxUnitId, units[1].GetProperty("unitId").GetInt64());
        Assert.Equal(12m, units[1].GetProperty("conversionRate").GetDecimal());
    }

    [Fact]
    public async Task SubmitOrder_SavesOrderWithDetails_AndNumbersItAfterTheLast()
    {
        var first = await SubmitAsync(2);
        var second = await SubmitAsync(1);

        await using var db = fx.NewDb();
        var a = await db.Orders.Include(o => o.OrderDetails).SingleAsync(o => o.Id == first);
        var b = await db.Orders.SingleAsync(o => o.Id == second);
        // DocNo must parse as a number, and the second submission gets the first one's number plus
        // one.
        Assert.Equal(long.Parse(a.DocNo!) + 1, long.Parse(b.DocNo!));
        Assert.Equal("MobileAPI", a.Source);
        Assert.Equal(fx.UserId, a.InsertedBy);
        Assert.Equal(fx.CustomerId, a.PersonFloatAccountId);
        // Two boxes at 120 give 240, and CalculatedQuantity converts 2 boxes into 24 main units.
        Assert.Equal(240m, a.TotalAmount);
        var d = Assert.Single(a.OrderDetails);
        Assert.Equal(24m, d.CalculatedQuantity);
        Assert.Equal(120m, d.UnitPrice);
    }

    [Fact]
    public async Task SubmitOrder_RefusesItemWithoutActivePrice()
    {
        await using var db = fx.NewDb();
        // SingleAsync requires exactly one price row for the product.
        var price = await db.ProductPrices.SingleAsync(p => p.ProductId == fx.ProductId);
        price.IsActive = false;
        await db.SaveChangesAsync();
        try
        {
            // The count is taken after the price is turned off, so an unchanged count shows the
            // refused order saved nothing.
            var count = await db.Orders.CountAsync();
            var resp = await fx.SendSignedAsync(HttpMethod.Post, "api/mobile/orders/submit", OrderOf(1));
            Assert.Equal(HttpStatusCode.BadRequest, resp.StatusCode);
            Assert.Equal(count, await db.Orders.CountAsync());
        }
        finally
        {
            // The price is restored even when an assertion fails, so later tests can still submit
            // orders.
            price.IsActive = true;
            await db.SaveChangesAsync();
        }
    }

    [Fact]
    public async Task OrdersByDate_ListTodaysOrdersOfTheUser()
    {
        var id = await SubmitAsync(1);
        // Other tests add orders for today as well, so the row is picked by id instead of
        // expecting a single row.
        var list = await Json(await fx.SendSignedAsync(Get, $"api/mobile/orders/by-date?date={DateTime.Today:yyyy-MM-dd}"));
        var row = Assert.Single(list.EnumerateArray(), o => o.GetProperty("id").GetInt64() == id);
        Assert.Equal("مشتری آزمون", row.GetProperty("customerName").GetString());
        Assert.False(row.GetProperty("isInvoiced").GetBoolean());
    }

    [Fact]
    public async Task GetOrder_ReturnsItsItems()
    {
        var id = await SubmitAsync(3);
        var o = await Json(await fx.SendSignedAsync(Get, $"api/mobile/orders/{id}"));
        var item = Assert.Single(o.GetProperty("items").EnumerateArray());
        Assert.Equal("چای", item.GetProperty("productName").GetString());
        Assert.Equal("کارتن", item.GetProperty("unitName").GetString());
        // Three boxes at 120 give 360.
        Assert.Equal(360m, item.GetProperty("totalAmount").GetDecimal());
    }

    [Fact]
    public async Task UpdateOrder_ReplacesDetailsAndTotals()
    {
        var id = await SubmitAsync(1);
        // Json asserts that the PUT succeeded before the database is checked.
        await Json(await fx.SendSignedAsync(HttpMethod.Put, $"api/mobile/orders/{id}", OrderOf(5)));

        await using var db = fx.NewDb();
        var o = await db.Orders.Include(x => x.OrderDetails).SingleAsync(x => x.Id == id);
        // Five boxes give 5 × 120 = 600 and 5 × 12 = 60 main units, and UpdateVersion becomes 2
        // after one update.
        Assert.Equal(600m, o.TotalAmount);
        Assert.Equal(2, o.UpdateVersion);
        Assert.Equal(60m, Assert.Single(o.OrderDetails).CalculatedQuantity);
    }

    [Fact]
    public async Task DeleteOrder_RemovesOrderAndDetails()
    {
        var id = await SubmitAsync(1);
        await Json(await fx.SendSignedAsync(HttpMethod.Delete, $"api/mobile/orders/{id}"));

        await using var db = fx.NewDb();
        Assert.False(await db.Orders.AnyAsync(o => o.Id == id));
        Assert.False(await db.OrderDetails.AnyAsync(d => d.OrderId == id));
        // Once deleted, the order must also return 404 through the API.
        Assert.Equal(HttpStatusCode.NotFound, (await fx.SendSignedAsync(Get, $"api/mobile/orders/{id}")).StatusCode);
    }

    [Fact]
    public async Task UnsignedOrWronglySignedRequests_AreRefused()
    {
        // A request with no signature is refused with 401.
        Assert.Equal(HttpStatusCode.Unauthorized, (await fx.Client.GetAsync("api/mobile/products")).StatusCode);
        // A random 32-byte key cannot match the registered secret, so the signature check must
        // fail.
        var otherKey = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
        var resp = await fx.SendSignedAsync(Get, "api/mobile/products", secret: otherKey);
        Assert.Equal(HttpStatusCode.Unauthorized, resp.StatusCode);
        Assert.Contains("Invalid Signature", await resp.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task MoreMobileUsersThanAllowed_AreRefused()
    {
        await using var db = fx.NewDb();
        // Adds MaxMobileUsers extra users, each with a client id, so together with the fixture's
        // user the count goes past the limit.
        var extra = Enumerable.Range(0, MobileApiFixture.MaxMobileUsers).Select(i => MobileApiFixture.Add(db, new AccessUser
        {
            Username = $"extra{i}", PasswordHash = "-", IsActive = true, CreatedDate = DateTime.Now, MobileClientId = $"extra-device-{i}"
        })).ToList();
        await db.SaveChangesAsync();
        try
        {
            var resp = await fx.SendSignedAsync(Get, "api/mobile/products");
            Assert.Equal(HttpStatusCode.Forbidden, resp.StatusCode);
            Assert.Contains("LICENSE_LIMIT_EXCEEDED", await resp.Content.ReadAsStringAsync());
        }
        finally
        {
            // The extra users are removed even on failure, and the last request confirms that
            // access comes back once they are gone.
            db.AccessUser.RemoveRange(extra);
            await db.SaveChangesAsync();
        }
        Assert.Equal(HttpStatusCode.OK, (await fx.SendSignedAsync(Get, "api/mobile/products")).StatusCode);
    }

    [Fact]
    public void FileLogger_WritesWarningsButNotInformation()
    {
        var logger = fx.Services.GetRequiredService<ILoggerFactory>().CreateLogger("MobileApiTests");
        // GUID suffixes make each message unique, so text already in the log cannot satisfy the
        // assertions.
        var warning = "warning-" + Guid.NewGuid();
        var info = "info-" + Guid.NewGuid();
        logger.LogWarning(warning);
        logger.LogInformation(info);

        // The log file is read right after logging, so both messages must already be written or
        // left out by the time it is read.
        var log = File.ReadAllText(MobileApiFixture.LogPath);
        Assert.Contains(warning, log);
        Assert.DoesNotContain(info, log);
    }
}
