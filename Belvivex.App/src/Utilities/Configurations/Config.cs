using System.Configuration;
using Belvivex.App.Services.ops;

namespace Belvivex.App.Utilities.Configurations
{
    /// <summary>
    /// Configuration of the running program read from the application settings (Belvivex.App.exe.config).
    /// </summary>
    public static class Config
    {
        /// <summary>Addresses the program signs in and checks against.</summary>
        public static class LoginInformation
        {
            /// <summary>Base address of the vendor's online server (setting RemoteServicesBaseAddress).</summary>
            public static string ApiServerUrl { get; internal set; } = ReadApiServerUrl();
        }

        /// <summary>Reads the settings again (after login, settings may have been changed by an administrator).</summary>
        public static void Update()
        {
            ConfigurationManager.RefreshSection("appSettings");
            LoginInformation.ApiServerUrl = ReadApiServerUrl();
        }

        private static string ReadApiServerUrl() =>
            (ConfigurationManager.AppSettings[RemoteBaseAddressService.SettingName] ?? string.Empty).Trim().TrimEnd('/');
    }
}
