using Belvivex.App.Modules.TaxModule.Configs;

namespace Belvivex.App.Modules.TaxModule.Services;

/// <summary>Writes the taxpayer settings back to tax.TaxSettings.</summary>
public interface ITaxSettingsService
{
    Task<bool> SaveAsync(TaxSettingsDto settings);
}
