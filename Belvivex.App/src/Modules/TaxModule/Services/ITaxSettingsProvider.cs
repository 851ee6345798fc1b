using Belvivex.App.Modules.TaxModule.Configs;

namespace Belvivex.App.Modules.TaxModule.Services;

/// <summary>Reads the taxpayer settings (tax.TaxSettings rows), cached until invalidated.</summary>
public interface ITaxSettingsProvider
{
    TaxSettingsDto GetSettings();
    Task<TaxSettingsDto> GetSettingsAsync();
    void InvalidateCache();
}
