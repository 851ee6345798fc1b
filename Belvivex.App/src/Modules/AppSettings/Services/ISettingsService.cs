using Belvivex.Core.Dtos;

namespace Belvivex.App.Modules.AppSettings.Services;

/// <summary>
/// Application settings stored in the Settings table (implemented by <see cref="SettingsService"/>).
/// </summary>
public interface ISettingsService
{
    Task<SettingsDto> LoadAsync();
    Task SaveAsync(SettingsDto dto);
}
