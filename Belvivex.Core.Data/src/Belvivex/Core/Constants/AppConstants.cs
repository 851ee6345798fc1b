namespace Belvivex.Core.Constants;

/// <summary>
/// Application-wide constant values (defaults, codes and log texts) shared by the data library,
/// the mobile service and the desktop app.
/// </summary>
public static partial class AppConstants
{
    // Mobile service listening defaults (MobileConfig, SettingsService): every interface, port 5005.
    public const string DEFAULT_MOBILE_SERVICE_HOST = "0.0.0.0";
    public const string DEFAULT_SERVICE_PORT = "5005";
    public const string DefaultHost = DEFAULT_MOBILE_SERVICE_HOST;
    public const string DefaultPort = DEFAULT_SERVICE_PORT;

    /// <summary>Marker in front of an encrypted connection string in mobileConfig.json.</summary>
    public const string DecryptionPrefix = "ENC_V1|";

    /// <summary>Device name a mobile registration takes when it sends none.</summary>
    public const string DefaultDeviceName = "Unknown";

    /// <summary>Error code returned when the licensed number of mobile users is exceeded.</summary>
    public const string LicenseLimitExceeded = "LICENSE_LIMIT_EXCEEDED";

    public const string LaunchSeparator = " | ";

    // Mobile service log texts
    public const string LogSchemaCheckStarting = "Startup initialization starting: loading mobile settings...";
    public const string LogSchemaCheckCompleted = "Startup initialization completed.";
    public const string LogSchemaPatchingFailed = "Startup initialization failed; the service runs on with default settings.";
    public const string LogFailedDecryption = "Failed to decrypt the connection string.";
    public const string LogUsingDefaultConnection = "No connection string configured; using default settings.";
    public const string LogMobileSettingsLoading = "Mobile settings loaded. DefaultPriceTypeId: ";
    public const string LogDefaultCompanyIdPrefix = ", DefaultCompanyId: ";
    public const string LogFailedLoadDbSettings = "Failed to load mobile settings from the database.";
    public const string LogFinalConnectionString = "Mobile settings initialized. Host: ";
    public const string LogFinalConnectionStringPort = ", Port: ";
}
