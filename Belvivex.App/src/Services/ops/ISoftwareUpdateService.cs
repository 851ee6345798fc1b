namespace Belvivex.App.Services.ops
{
    /// <summary>Software updates from the vendor's server (implemented by SoftwareUpdateService).</summary>
    internal interface ISoftwareUpdateService
    {
        Task<UpdateCheckResult> CheckForUpdateAsync(CancellationToken ct = default);
        Task<string> DownloadAndVerifyAsync(UpdateCheckResult update, IProgress<DownloadProgress>? progress = null, CancellationToken ct = default);
        void LaunchAndClose(string exePath);
        Task<SoftwareUpdateListResult> FetchSoftwareUpdateListAsync(CancellationToken ct = default);
        Task<VersionInfoResult> FetchVersionInfoAsync(string? selectedVersion = null, CancellationToken ct = default);
    }

    /// <summary>The token that identifies this machine to the vendor's update service: its device fingerprint.</summary>
    internal class MachineTokenService
    {
        private readonly Belvivex.Domain.Security.Services.Interfaces.IDeviceFingerprintService _fingerprint;

        public MachineTokenService(Belvivex.Domain.Security.Services.Interfaces.IDeviceFingerprintService fingerprint)
        {
            _fingerprint = fingerprint;
        }

        public string GetToken() => _fingerprint.GetDeviceFingerprint();
    }

    /// <summary>The signed-in user of this session.</summary>
    internal class UserContextService
    {
        public bool IsLoggedIn => Belvivex.App.Dtos.Session.IsUserLoggedIn();
    }
}
