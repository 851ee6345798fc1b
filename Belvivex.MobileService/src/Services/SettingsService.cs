/*
 * Holds the mobile service's connection details and database-backed defaults such as price type,
 * company, branch, fiscal year, warehouse, currency and cost method. The constructor only stores
 * the config, so InitializeAsync must run before anything is filled. It copies host, port and
 * connection string from MobileConfig and decrypts the string when it carries the prefix. It then
 * reads every MobileSettings row into a key-value dictionary and parses each default from it.
 * Until then, or when the string is empty or loading fails, properties keep their initializer
 * values; Log writes to the injected logger or, without one, the console.
 */
using Belvivex.Core.Config;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Utilities;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using CurrencyType = Belvivex.Core.Constants.AppEnums.CurrencyType;
using CostPriceCalculationMethod = Belvivex.Core.Constants.AppEnums.CostPriceCalculationMethod;

namespace Belvivex.MobileService.Services;

public class SettingsService
{
    private readonly MobileConfig _config;
    private readonly ILogger<SettingsService>? _logger;

    /// <summary>
    /// Stays null until InitializeAsync runs, since neither an initializer nor the constructor
    /// assigns it.
    /// </summary>
    public string FinalConnectionString { get; private set; }
    public string Host { get; private set; } = AppConstants.DefaultHost;
    public string Port { get; private set; } = AppConstants.DefaultPort;

    // Persistent Configuration
    public long DefaultPriceTypeId { get; private set; } = 1;
    /// <summary>
    /// Starts at zero; a successful load replaces any value of zero or less with
    /// DefaultPriceTypeId.
    /// </summary>
    public long MobilePriceTypeId { get; private set; }
    public long DefaultProductTypeId { get; private set; } = 1;
    public long DefaultPersonFloatAccountId { get; private set; }
    public long DefaultSettellmentDays { get; private set; } = 1;

    // Transactional Defaults
    public long DefaultCompanyId { get; private set; } = 1;
    public long DefaultBranchId { get; private set; } = 1;
    public long DefaultFiscalYearId { get; private set; } = 1;
    public long DefaultWarehouseId { get; private set; } = 1;

    public CurrencyType DefaultCurrency { get; private set; } = CurrencyType.IQD;
    public CostPriceCalculationMethod DefaultCostPriceCalculationMethod { get; private set; } = CostPriceCalculationMethod.FIFO;

    public SettingsService(MobileConfig mobileConfig, ILogger<SettingsService>? logger = null)
    {
        _config = mobileConfig;
        _logger = logger;
    }

    public async Task InitializeAsync()
    {
        Host = _config.Host;
        Port = _config.Port;
        FinalConnectionString = _config.ConnectionString;

        // Decrypt if needed
        if (!string.IsNullOrEmpty(FinalConnectionString) && FinalConnectionString.StartsWith(AppConstants.DecryptionPrefix))
        {
            // If decryption throws, the error is logged and the value read from config is kept as
            // it was.
            try
            {
                FinalConnectionString = EncryptionHelper.Decrypt(FinalConnectionString[10..]);
            }
            catch (Exception ex)
            {
                Log(AppConstants.LogFailedDecryption, ex);
            }
        }

        if (string.IsNullOrEmpty(FinalConnectionString))
        {
            Log(AppConstants.LogUsingDefaultConnection);
        }
        else
        {
            // Load Settings from DB
            try
            {
                var options = new DbContextOptionsBuilder<DBContext>()
                    .UseSqlServer(FinalConnectionString)
                    .Options;

                using var context = new DBContext(options);
                // Loads the whole table untracked; ToDictionaryAsync throws on a duplicate
                // SettingKey, which the catch below logs, leaving every default unchanged because
                // no assignment has run yet.
                var settings = await context.MobileSettings.AsNoTracking().ToDictionaryAsync(s => s.SettingKey, s => s.SettingValue);

                DefaultPriceTypeId = GetLong(settings, MobileSettingKeys.DefaultPriceTypeId, 1);
                DefaultProductTypeId = GetLong(settings, MobileSettingKeys.DefaultProductTypeId, 1);
                MobilePriceTypeId = GetLong(settings, MobileSettingKeys.MobilePriceTypeId, 0);

                // Example: with no MobilePriceTypeId row GetLong returns 0, so the mobile price
                // type becomes DefaultPriceTypeId, such as 1.
                if (MobilePriceTypeId <= 0) MobilePriceTypeId = DefaultPriceTypeId;

                DefaultProductTypeId = GetLong(settings, MobileSettingKeys.DefaultProductTypeId, 1);
                DefaultPersonFloatAccountId = GetLong(settings, MobileSettingKeys.DefaultPersonFloatAccountId, 0);
                DefaultSettellmentDays = GetLong(settings, MobileSettingKeys.DefaultSettellmentDays, 1);

                DefaultCompanyId = GetLong(settings, MobileSettingKeys.DefaultCompanyId, 1);
                DefaultBranchId = GetLong(settings, MobileSettingKeys.DefaultBranchId, 1);
                DefaultFiscalYearId = GetLong(settings, MobileSettingKeys.DefaultFiscalYearId, 1);
                DefaultWarehouseId = GetLong(settings, MobileSettingKeys.DefaultWarehouseId, 1);
                DefaultCurrency = GetEnum(settings, MobileSettingKeys.DefaultCurrency, CurrencyType.IQD);
                DefaultCostPriceCalculationMethod = GetEnum(settings, MobileSettingKeys.DefaultCostPriceCalculationMethod, CostPriceCalculationMethod.FIFO);

                Log(AppConstants.LogMobileSettingsLoading + DefaultPriceTypeId + AppConstants.LogDefaultCompanyIdPrefix + DefaultCompanyId);
            }
            catch (Exception ex)
            {
                Log(AppConstants.LogFailedLoadDbSettings, ex);
            }
        }

        Log(AppConstants.LogFinalConnectionString + Host + AppConstants.LogFinalConnectionStringPort + Port);
    }

    /// <summary>
    /// Logs at Information level even when an exception is passed; the console fallback appends
    /// only the exception's message.
    /// </summary>
    private void Log(string message, Exception? ex = null)
    {
        if (_logger != null) _logger.LogInformation(ex, message);
        else Console.WriteLine(ex == null ? message : message + AppConstants.LaunchSeparator + ex.Message);
    }

    /// <summary>
    /// A missing key or unparsable text yields def: a stored value of abc gives def, while 42 gives
    /// 42.
    /// </summary>
    private static long GetLong(Dictionary<string, string> settings, string key, long def) => settings.TryGetValue(key, out var v) && long.TryParse(v, out var r) ? r : def;

    /// <summary>
    /// The stored text must be an integer naming a defined member; a number with no matching
    /// member, or non-numeric text, returns def.
    /// </summary>
    private static T GetEnum<T>(Dictionary<string, string> settings, string key, T def) where T : struct, Enum =>
        settings.TryGetValue(key, out var v) && int.TryParse(v, out var r) && Enum.IsDefined(typeof(T), Enum.ToObject(typeof(T), r)) ? (T)Enum.ToObject(typeof(T), r) : def;
}
