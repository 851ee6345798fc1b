namespace Belvivex.App.Services.ops
{
    /// <summary>
    /// Resolves the URL of the vendor's licence server (implemented by <see cref="LicenseServerUrlProvider"/>).
    /// </summary>
    internal interface f
    {
        string PrimaryServerUrl { get; }
        string FallbackServerUrl { get; }
        Task<string> GetServerUrlAsync(CancellationToken cancellationToken = default);
        void ClearCache();
    }
}
