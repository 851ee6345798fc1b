using System.Configuration;

namespace Belvivex.App.Services.ops
{
    /// <summary>
    /// Base address of the vendor's remote services (licence, updates, reports, occasions, BTN).
    /// </summary>
    public interface IRemoteBaseAddressService
    {
        Task<string> GetRemoteBaseAddressAsync(CancellationToken cancellationToken);
    }

    /// <summary>
    /// Reads the base address from the application setting <c>RemoteServicesBaseAddress</c>
    /// (Belvivex.App.exe.config, appSettings). An empty setting gives an empty address, which stops startup.
    /// </summary>
    public class RemoteBaseAddressService : IRemoteBaseAddressService
    {
        public const string SettingName = "RemoteServicesBaseAddress";

        public Task<string> GetRemoteBaseAddressAsync(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var address = ConfigurationManager.AppSettings[SettingName];
            return Task.FromResult(string.IsNullOrWhiteSpace(address) ? string.Empty : address.Trim().TrimEnd('/'));
        }
    }

    /// <summary>Client of the vendor's BTN service (base address: RemoteBaseAddressService + "/api/").</summary>
    public interface IBtnClient
    {
    }

    public class BtnClient : IBtnClient
    {
        private readonly System.Net.Http.HttpClient _httpClient;

        public BtnClient(System.Net.Http.HttpClient httpClient)
        {
            _httpClient = httpClient;
        }
    }
}
