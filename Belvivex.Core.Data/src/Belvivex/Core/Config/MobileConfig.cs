using Belvivex.Core.Constants;



namespace Belvivex.Core.Config;

/// <summary>
/// This holds the mobile service connection settings. Host and port start from AppConstants
/// defaults.
/// </summary>
public class MobileConfig
{
    /// <summary>
    /// Veritabanı SqlCon ConnectionString
    /// </summary>
    public string ConnectionString
    {
        get => _connectionString;
        set => _connectionString = value;
    }

    /// <summary>
    /// Mobil ServiceHost
    /// </summary>
    public string Host
    {
        get => _host;
        set => _host = value;
    }

    /// <summary>
    /// Mobil ServiceHost Port
    /// </summary>
    public string Port
    {
        // The port is kept as text, the same as its default.
        get => _port;
        set => _port = value;
    }

    /// <summary>
    /// This stays null until it is assigned.
    /// </summary>
    private int? _maxMobileUsers;
    /// <summary>
    /// Eşzamanlı izinli Mobil İstemci Sayısı
    /// </summary>
    public int? MaxMobileUsers
    {
        get => _maxMobileUsers;
        set => _maxMobileUsers = value;
    }

    private string _connectionString = string.Empty;
    private string _host = AppConstants.DEFAULT_MOBILE_SERVICE_HOST;
    private string _port = AppConstants.DEFAULT_SERVICE_PORT;
}
