using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Ops;
using Belvivex.Core;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;

namespace Belvivex.App.Services.ops
{
    /// <summary>
    /// Resolves the license server URL. Probes the primary and the fallback address,
    /// picks the one that answers and caches the result in memory and in local settings.
    /// </summary>
    internal class LicenseServerUrlProvider : f
    {
        // Cached server URL for performance
        private readonly object _cacheLock = new object();
        /// <summary>
        /// _cachedUrl and _cachedAt are read and written only under _cacheLock. A null _cachedUrl
        /// means there is no in-memory value.
        /// </summary>
        private string? _cachedUrl = null;
        private DateTime _cachedAt = DateTime.MinValue;
        private readonly TimeSpan _memoryCacheDuration = TimeSpan.FromMinutes(5); // In-memory read cache TTL

        // Persistent cache TTL. Beyond this window the persisted value is no longer used.
        private static readonly TimeSpan PersistentCacheDuration = TimeSpan.FromHours(24);

        // Per-probe HTTP timeouts.
        private static readonly TimeSpan ProbeConnectTimeout = TimeSpan.FromSeconds(2);
        private static readonly TimeSpan ProbeRequestTimeout = TimeSpan.FromSeconds(3);

        public string PrimaryServerUrl => ela.jfo.UI();

        public string FallbackServerUrl => ela.jfo.Ij();

        /// <summary>
        /// Gets the license server URL, with caching.
        /// Uses the in-memory value while it is fresh, then the persisted value (re-checked
        /// in the background). Otherwise probes both addresses and caches the chosen one.
        /// </summary>
        public async Task<string> GetServerUrlAsync(CancellationToken cancellationToken = default)
        {
            // Return in-memory cached value if still fresh — fast path, no HTTP.
            lock (_cacheLock)
            {
                // The comparison is strict: a value cached 4 minutes ago is returned, one cached
                // exactly 5 minutes ago is not.
                if (_cachedUrl != null && DateTime.UtcNow - _cachedAt < _memoryCacheDuration)
                    return _cachedUrl;
            }

            // Use the persisted value while it is valid and verify it in the background.
            LocalSettings settings = LocalSettings.Current;
            // CachedServerUrlTime is compared with UtcNow, so it must be stored in UTC, as every
            // write here does.
            if (!string.IsNullOrWhiteSpace(settings.CachedServerUrl) && DateTime.UtcNow - settings.CachedServerUrlTime < PersistentCacheDuration)
            {
                lock (_cacheLock)
                {
                    _cachedUrl = settings.CachedServerUrl;
                    _cachedAt = DateTime.UtcNow;
                }
                // The URL is copied so the background check tests the value returned to the
                // caller, even if settings change later.
                string persistedUrl = settings.CachedServerUrl;
                // This is not awaited. RefreshCachedUrlAsync catches and logs its own exceptions.
                _ = Task.Run(() => RefreshCachedUrlAsync(persistedUrl));
                return settings.CachedServerUrl;
            }

            // The URL is resolved only when neither cache is usable. The probes run in parallel,
            // so this takes about 3 seconds at most.
            string url = await ResolveServerUrlAsync(cancellationToken).ConfigureAwait(false);


            lock (_cacheLock)
            {
                _cachedUrl = url;
                _cachedAt = DateTime.UtcNow;
            }

            // Even an unanswered primary address is persisted here and reused for up to 24 hours.
            settings.CachedServerUrl = url;
            settings.CachedServerUrlTime = DateTime.UtcNow;

            LocalSettings.SaveCurrent();

            return url;
        }

        /// <summary>
        /// Probes the primary and the fallback address in parallel. Returns the primary address
        /// if it answers, otherwise the fallback if it answers, otherwise the primary address.
        /// </summary>
        private async Task<string> ResolveServerUrlAsync(CancellationToken cancellationToken)
        {
            Task<bool> primaryProbe = ProbeServerAsync(PrimaryServerUrl, cancellationToken);
            Task<bool> fallbackProbe = ProbeServerAsync(FallbackServerUrl, cancellationToken);

            // ProbeServerAsync never throws, so .Result below is safe. If cancelled, both probes
            // return false and the primary address is returned.
            await Task.WhenAll(primaryProbe, fallbackProbe).ConfigureAwait(false);

            // The primary address wins whenever it answers, even if the fallback also does.
            if (primaryProbe.Result)
                return PrimaryServerUrl;
            if (fallbackProbe.Result)
                return FallbackServerUrl;
            return PrimaryServerUrl;
        }

        /// <summary>
        /// Clears the in-memory and persisted URL cache so the next lookup resolves the server again.
        /// </summary>
        public void ClearCache()
        {
            lock (_cacheLock)
            {
                _cachedUrl = null;
                _cachedAt = DateTime.MinValue;
            }

            LocalSettings settings = LocalSettings.Current;
            settings.CachedServerUrl = ela.jfo.Y();
            // A MinValue timestamp fails the 24-hour check, whatever CachedServerUrl holds.
            settings.CachedServerUrlTime = DateTime.MinValue;
            LocalSettings.SaveCurrent();
        }

        /// <summary>
        /// Caches the URL in RAM and in local settings for next app run
        /// </summary>
        private void CacheServerUrl(string url)
        {
            lock (_cacheLock)
            {
                _cachedUrl = url;
                _cachedAt = DateTime.UtcNow;
            }

            LocalSettings settings = LocalSettings.Current;
            settings.CachedServerUrl = url;
            settings.CachedServerUrlTime = DateTime.UtcNow;
            LocalSettings.SaveCurrent();
        }

        private static async Task<bool> ProbeServerAsync(string url, CancellationToken cancellationToken)
        {
            try
            {
                // A new handler for each probe means no pooled connection is reused between
                // probes.
                SocketsHttpHandler handler = new SocketsHttpHandler
                {
                    ConnectTimeout = ProbeConnectTimeout,
                    PooledConnectionLifetime = TimeSpan.FromMinutes(5),
                    AllowAutoRedirect = true,
                };

                try
                {
                    using (HttpClient client = new HttpClient(handler) { Timeout = ProbeRequestTimeout })
                    using (CancellationTokenSource timeoutSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                    {
                        // Caller cancellation or the 3-second limit ends the probe. The exception
                        // this raises becomes false below.
                        timeoutSource.CancelAfter(ProbeRequestTimeout);
                        using (HttpResponseMessage response = await client.GetAsync(url + ela.jfo.BZH(), timeoutSource.Token).ConfigureAwait(false))
                        {
                            // Any response except 503 or 502, including 404 or 500, counts as
                            // reachable.
                            return response.StatusCode != HttpStatusCode.ServiceUnavailable && response.StatusCode != HttpStatusCode.BadGateway;
                        }
                    }
                }
                finally
                {
                    handler.Dispose();
                }
            }
            catch
            {
                // DNS, connection, timeout and cancellation failures all count as unreachable.
                return false;
            }
        }

        private async Task RefreshCachedUrlAsync(string cachedUrl)
        {
            // Re-checks the persisted URL: prefers the primary address, otherwise the fallback if it answers.
            try
            {
                // CancellationToken.None is used because this check runs detached from the caller
                // that started it.
                if (await ProbeServerAsync(PrimaryServerUrl, CancellationToken.None).ConfigureAwait(false))
                {
                    // Settings are saved only when the answer changes. If neither address answers,
                    // the cache stays as it was.
                    if (cachedUrl != PrimaryServerUrl)
                        CacheServerUrl(PrimaryServerUrl);
                }
                else
                {
                    // The fallback is probed only after the primary fails, so this check can take
                    // about 6 seconds.
                    if (await ProbeServerAsync(FallbackServerUrl, CancellationToken.None).ConfigureAwait(false) && cachedUrl != FallbackServerUrl)
                        CacheServerUrl(FallbackServerUrl);
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, ela.jfo.BZh());
            }
        }
    }
}
