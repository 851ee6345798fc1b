using System.IO;
using System.Text.Json;

namespace Belvivex.App.Constants
{
    /// <summary>
    /// The user's stored table layout: one entry per grid column name (width and visibility).
    /// </summary>
    internal class AppSettings
    {
        public Dictionary<string, DataGridViewColumnSetting> DataGridViewSettings { get; set; } = new();
    }

    /// <summary>Width and visibility of one grid column.</summary>
    internal class DataGridViewColumnSetting
    {
        public int Width { get; set; }
        public bool isVisible { get; set; }
    }

    /// <summary>
    /// Saves AppSettings as JSON in the user's local application data (Belvivex\config\appsettings.json).
    /// </summary>
    internal static class AppSettingsService
    {
        public static string FilePath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Belvivex", "config", "appsettings.json");

        public static async Task SaveAsync(AppSettings settings)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
            using var stream = File.Create(FilePath);
            await JsonSerializer.SerializeAsync(stream, settings, new JsonSerializerOptions { WriteIndented = true });
        }
    }
}
