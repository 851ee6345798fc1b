// Stand-in for the vendor's remote services of the Belvivex desktop app (the real servers are not part of
// the source). A plain local server: the app's setting RemoteServicesBaseAddress (Belvivex.App.exe.config)
// points at it. It answers the calls the app makes:
//   - licence validation / activation / release  (/api/license/...): always refused (403), no key exists here;
//   - software update (/api/software-update/check, /software-list, /version-info): "no update", unsigned
//     (the stand-in holds no signing key, so the app reports the answer as not verified);
//   - problem reports and suggestions (/api/problem-report): stored, one JSON line each, in problem-reports.log;
//   - calendar occasions (/api/api/CalendarOccasion/...): the fixed official holidays of the Iranian solar
//     calendar, computed for the asked year (lunar holidays are not computed).
// Start: dotnet run --project stubs/RemoteServices -- --urls http://127.0.0.1:5080
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"]) && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("ASPNETCORE_URLS")))
    builder.WebHost.UseUrls("http://127.0.0.1:5080");
var app = builder.Build();
var dataDir = builder.Configuration["dataDir"] ?? Path.Combine(AppContext.BaseDirectory, "data");
Directory.CreateDirectory(dataDir);

app.MapGet("/", () => "Belvivex remote services stand-in");

// ── Licence: always refused ──────────────────────────────────────────────────────────────
app.Map("/api/license/{**rest}", (HttpContext ctx) =>
{
    app.Logger.LogInformation("Licence request refused: {Method} {Path}", ctx.Request.Method, ctx.Request.Path);
    return Results.Json(new { isValid = false, success = false, message = "Licence refused: this is the local stand-in of the vendor's licence server." },
        statusCode: StatusCodes.Status403Forbidden);
});

// ── Software update: no update; unsigned ─────────────────────────────────────────────────
app.MapPost("/api/software-update/{action}", async (string action, HttpContext ctx) =>
{
    var body = await JsonNode.ParseAsync(ctx.Request.Body) as JsonObject;
    var nonce = body?["nonce"]?.GetValue<string>() ?? string.Empty;
    var timestamp = body?["timestamp"]?.GetValue<string>() ?? string.Empty;
    string appVersion = string.Empty;
    try
    {
        var inner = JsonNode.Parse(Convert.FromBase64String(body?["data"]?.GetValue<string>() ?? string.Empty)) as JsonObject;
        appVersion = inner?["appVersion"]?.GetValue<string>() ?? string.Empty;
    }
    catch (FormatException) { }
    catch (JsonException) { }

    return action switch
    {
        "check" => Results.Json(new { hasUpdate = false, latestVersion = appVersion, message = "No update available.", nonce, timestamp }),
        "software-list" => Results.Json(new { isSuccess = true, message = "No versions published.", versions = Array.Empty<object>(), nonce, timestamp }),
        "version-info" => Results.Json(new { isSuccess = false, hasUpdate = false, message = "No version information.", nonce, timestamp }),
        _ => Results.NotFound()
    };
});

// ── Problem reports / suggestions: stored ────────────────────────────────────────────────
app.MapPost("/api/problem-report", async (HttpContext ctx) =>
{
    var report = await JsonNode.ParseAsync(ctx.Request.Body);
    if (report is not JsonObject obj || string.IsNullOrWhiteSpace(obj["Title"]?.GetValue<string>() ?? obj["title"]?.GetValue<string>()))
        return Results.BadRequest(new { message = "A report needs a title." });
    obj["receivedAt"] = DateTime.UtcNow.ToString("o");
    await File.AppendAllTextAsync(Path.Combine(dataDir, "problem-reports.log"), obj.ToJsonString() + Environment.NewLine);
    return Results.Json(new { ok = true });
});

// ── Calendar occasions ───────────────────────────────────────────────────────────────────
var pc = new PersianCalendar();
int CurrentYear() => pc.GetYear(DateTime.Now);
IEnumerable<object> Occasions(int year) => SolarHolidays.For(pc, year);

var occasions = app.MapGroup("/api/api/CalendarOccasion");
occasions.MapGet("", () => Results.Json(Occasions(CurrentYear())));
occasions.MapGet("/year/{year:int}", (int year) => Results.Json(Occasions(year)));
occasions.MapGet("/year/{year:int}/month/{month:int}", (int year, int month) =>
    Results.Json(SolarHolidays.For(pc, year).Where(o => o.Fdate.StartsWith($"{year:0000}/{month:00}/"))));
occasions.MapGet("/date/{**fdate}", (string fdate) =>
{
    var parts = fdate.Split('/', '-');
    if (parts.Length != 3 || !int.TryParse(parts[0], out var y)) return Results.BadRequest();
    var match = SolarHolidays.For(pc, y).FirstOrDefault(o => o.Fdate == $"{y:0000}/{int.Parse(parts[1]):00}/{int.Parse(parts[2]):00}");
    return match == null ? Results.NotFound() : Results.Json(match);
});
occasions.MapGet("/holidays/{year:int}", (int year) => Results.Json(SolarHolidays.For(pc, year).Where(o => o.IsHoliday)));
occasions.MapGet("/organizational-events/{year:int}", (int year) => Results.Json(SolarHolidays.For(pc, year).Where(o => o.IsOrganizational)));
occasions.MapGet("/years", () => Results.Json(Enumerable.Range(CurrentYear() - 1, 3)));
occasions.MapGet("/count", () => Results.Json(Occasions(CurrentYear()).Count()));

app.Run();

/// <summary>One occasion as the app's CalendarOccasionDto reads it.</summary>
record Occasion(long Id, DateTime EventDate, string Fdate, string Title, string Description, bool IsHoliday, bool IsOrganizational, int Year, bool IsActive);

static class SolarHolidays
{
    // Official holidays that fall on fixed days of the solar (Persian) calendar.
    private static readonly (int Month, int Day, string Title)[] Fixed =
    {
        (1, 1, "عید نوروز"), (1, 2, "عید نوروز"), (1, 3, "عید نوروز"), (1, 4, "عید نوروز"),
        (1, 12, "روز جمهوری اسلامی"), (1, 13, "روز طبیعت"),
        (3, 14, "رحلت امام خمینی"), (3, 15, "قیام ۱۵ خرداد"),
        (11, 22, "پیروزی انقلاب اسلامی"), (12, 29, "روز ملی شدن صنعت نفت")
    };

    public static List<Occasion> For(PersianCalendar pc, int year)
    {
        var list = new List<Occasion>();
        foreach (var (month, day, title) in Fixed)
        {
            if (day > pc.GetDaysInMonth(year, month)) continue;
            var date = pc.ToDateTime(year, month, day, 0, 0, 0, 0);
            list.Add(new Occasion(year * 10000L + month * 100 + day, date, $"{year:0000}/{month:00}/{day:00}", title, title, true, false, year, true));
        }
        return list;
    }
}
