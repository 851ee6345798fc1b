namespace Belvivex.Core.Constants;

public static partial class AppConstants
{
    // Configuration files of the desktop app (ConnectionManager).
    /// <summary>Connection list of the desktop app, beside the program or in its Config folder.</summary>
    public const string ConnectionStringsConfigFileName = "ConnectionStrings.json";
    public const string ConfigDirectoryName = "Config";
    /// <summary>The file the desktop app writes for the mobile service (read by the mobile service's Program from CommonApplicationData\Belvivex24).</summary>
    public const string MobileConfigFileName = "mobileConfig.json";
}
