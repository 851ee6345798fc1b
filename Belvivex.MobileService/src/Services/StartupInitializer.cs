/*
 * Runs SettingsService.InitializeAsync once as a hosted background task when the host starts.
 */
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Constants = Belvivex.Core.Constants;

namespace Belvivex.MobileService.Services;

public class StartupInitializer : BackgroundService
{
    private readonly ILogger<StartupInitializer> _logger;
    private readonly SettingsService _settingsService;

    public StartupInitializer(ILogger<StartupInitializer> logger, SettingsService settingsService)
    {
        _logger = logger;
        _settingsService = settingsService;
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        _logger.LogInformation(Constants.AppConstants.LogSchemaCheckStarting);
        try
        {
            // Runs alongside the rest of startup, so until it completes, readers of this
            // SettingsService instance see initializer defaults.
            await _settingsService.InitializeAsync();
            _logger.LogInformation(Constants.AppConstants.LogSchemaCheckCompleted);
        }
        catch (Exception ex)
        {
            // Catching here logs the failure instead of letting it escape ExecuteAsync, where it
            // could stop the host.
            _logger.LogError(ex, Constants.AppConstants.LogSchemaPatchingFailed);
        }
    }
}
