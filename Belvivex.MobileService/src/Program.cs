/*
 * Starts the mobile HTTP API, either as a Windows service or as a console process. It sets up
 * warning-level logging to the console, the debugger and a startup log file. It then reads a JSON
 * config from the common application data folder and decrypts the connection string when it
 * carries the prefix. The database context, config, settings service, filters and controllers are
 * registered, data protection keys are kept in that same folder, and a hosted startup initializer
 * is added. Kestrel listens on the configured address and port, and a middleware makes request
 * bodies re-readable before controllers run.
 */
using Belvivex.Core.Config;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Utilities;
using Belvivex.MobileService.Services;
using Belvivex.MobileService.Utilities;
using Belvivex.MobileService.Filters;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.Hosting;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.Versioning;
using System.Text.Json;
using Microsoft.Extensions.Hosting.WindowsServices;

namespace Belvivex.MobileService;

public class Program
{
    [SupportedOSPlatform("windows")]
    private static void Main(string[] args)
    {
        // Under the service host the content root is pinned to the executable's folder; null keeps
        // the default content root for console runs.
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            Args = args,
            ContentRootPath = WindowsServiceHelpers.IsWindowsService()
                ? AppContext.BaseDirectory
                : null
        });

        builder.Host.UseWindowsService(options =>
        {
            options.ServiceName = "Tellalix E-Commerce Mobile API";
        });

        var logDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Belvivex24", "Logs");
        var logFile = Path.Combine(logDir, "MobileService_Startup.log");
        // The provider constructor also creates this folder, so creating it here only matters if
        // that constructor changes.
        Directory.CreateDirectory(Path.GetDirectoryName(logFile)!);
        builder.Logging.ClearProviders();
        // With Warning as the floor, the startup banner below is logged at Warning level so that
        // it still appears.
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.Logging.AddConsole();
        builder.Logging.AddDebug();
        builder.Logging.AddProvider(new Utilities.FileLoggerProvider(logFile));

        var configPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Belvivex24", "mobileConfig.json");
        string? connectionString;
        MobileConfig mobileConfig;

        // A missing config is fatal. An Application event log entry is attempted, and any failure
        // is ignored, for example when the event source is not registered. The exception then
        // stops startup.
        if (!File.Exists(configPath))
        {
            var msg = $"CRITICAL ERROR: Configuration file not found at {configPath}";
            try
            {
                using var eventLog = new EventLog("Application");
                eventLog.Source = "Tellalix E-Commerce Mobile API";
                eventLog.WriteEntry(msg, EventLogEntryType.Error);
            }
            catch { }
            throw new Exception(msg);
        }

        var json = File.ReadAllText(configPath);
        // Property names match regardless of case. A file holding the JSON literal null
        // deserializes to null and raises "Config is empty".
        mobileConfig = JsonSerializer.Deserialize<MobileConfig>(json, new JsonSerializerOptions { PropertyNameCaseInsensitive = true }) ?? throw new Exception("Config is empty");

        // Substring(10) strips the first ten characters as the prefix, so this relies on
        // DecryptionPrefix being ten characters long.
        if (!string.IsNullOrEmpty(mobileConfig.ConnectionString) && mobileConfig.ConnectionString.StartsWith(AppConstants.DecryptionPrefix))
        {
            mobileConfig.ConnectionString = EncryptionHelper.Decrypt(mobileConfig.ConnectionString.Substring(10));
        }
        // No check is made here, so an empty connection string reaches UseSqlServer unchanged.
        connectionString = mobileConfig.ConnectionString;

        builder.Services.AddDbContext<DBContext>(options => options.UseSqlServer(connectionString), ServiceLifetime.Scoped, ServiceLifetime.Scoped);
        builder.Services.AddSingleton<MobileConfig>(mobileConfig);
        // The factory passes the same mobileConfig instance that is registered as a singleton just
        // above, so both share the decrypted connection string.
        builder.Services.AddSingleton<SettingsService>(sp =>
        {
            var logger = sp.GetRequiredService<ILogger<SettingsService>>();
            return new SettingsService(mobileConfig, logger);
        });
        builder.Services.AddScoped<MobileUserLimitChecker>();
        // The filters come from DI per request, so they can take scoped dependencies such as the
        // database context.
        builder.Services.AddScoped<HmacAuthFilter>();
        builder.Services.AddScoped<MobileUserLimitFilter>();
        builder.Services.AddControllers();

        // Keys are stored on disk under a fixed application name, so they survive restarts and do
        // not depend on the content root path.
        var dataProtectionKeysPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Belvivex24", "Keys");
        builder.Services.AddDataProtection()
            .PersistKeysToFileSystem(new DirectoryInfo(dataProtectionKeysPath))
            .SetApplicationName("Belvivex24");
            
        builder.Services.AddHostedService<StartupInitializer>();

        // The defaults are all interfaces on port 5005.
        IPAddress? listenAddress = null;
        string listenHost = "0.0.0.0";
        int port = 5005;

        // A non-numeric port such as "abc" fails TryParse and leaves 5005.
        if (!string.IsNullOrEmpty(mobileConfig.Port) && int.TryParse(mobileConfig.Port, out var parsedPort))
        {
            port = parsedPort;
        }

        if (!string.IsNullOrEmpty(mobileConfig.Host) && mobileConfig.Host != "0.0.0.0" && mobileConfig.Host != "*")
        {
            // Fallback to any IP if parsing fails (e.g. if it's a hostname instead of IP)
            if (IPAddress.TryParse(mobileConfig.Host, out var parsedIp))
            {
                listenAddress = parsedIp;
                listenHost = parsedIp.ToString();
            }
        }

        builder.WebHost.ConfigureKestrel((context, options) =>
        {
            if (listenAddress != null)
            {
                options.Listen(listenAddress, port);
            }
            else
            {
                options.ListenAnyIP(port);
            }
        });

        var app = builder.Build();

        app.Logger.LogWarning("[STARTING MOBILE API]");
        app.Logger.LogWarning($"   => Listening on http://{listenHost}:{port}");
        // Only the text before the first ';' is logged. For example, "Server=db01;User Id=x;..."
        // logs "Server=db01...".
        app.Logger.LogWarning($"   => Using Connection String: {connectionString!.Split(';')[0]}...");
        app.Logger.LogWarning("   => Please ensure you configure the BELVIVEX_API_URL environment variable to match this address.");

        app.Use(async (context, next) =>
        {
            // Buffering lets the request body be read, rewound and read again, for example by a
            // filter and then by model binding.
            context.Request.EnableBuffering();
            await next();
        });

        app.MapControllers();
        // Blocks until the host shuts down.
        app.Run();
    }
}
