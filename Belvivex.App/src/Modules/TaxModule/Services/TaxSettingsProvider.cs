/*
 * Reads tax settings, stored as name/value rows, from the database and maps them onto one settings
 * object. The result is cached in a static field that all provider instances share. GetSettings
 * uses double-checked locking, so only one thread queries the database. GetSettingsAsync queries
 * outside the lock and keeps whichever result was stored first. InvalidateCache clears the cache
 * so the next call reloads from the database.
 */
using Belvivex.App.Modules.TaxModule.Configs;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using ela;

namespace Belvivex.App.Modules.TaxModule.Services
{
    public class TaxSettingsProvider : ITaxSettingsProvider
    {
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private static readonly object _cacheLock = new();
        /// <summary>
        /// A null value means the settings have not been loaded yet or were invalidated.
        /// </summary>
        private static TaxSettingsDto? _cachedSettings;

        public TaxSettingsProvider(IDbContextFactory<DBContext> dbContextFactory)
        {
            _dbContextFactory = dbContextFactory;
        }

        public TaxSettingsDto GetSettings()
        {
            if (_cachedSettings != null)
                return _cachedSettings;

            lock (_cacheLock)
            {
                // This second check stops a thread that waited on the lock from querying again
                // after another thread has already filled the cache.
                if (_cachedSettings != null)
                    return _cachedSettings;

                using var db = _dbContextFactory.CreateDbContext();
                _cachedSettings = BuildDto(db.TaxSettings.AsNoTracking().ToList());
                return _cachedSettings;
            }
        }

        public async Task<TaxSettingsDto> GetSettingsAsync()
        {
            if (_cachedSettings != null)
                return _cachedSettings;

            // Concurrent async callers may each query the database, but ??= below makes all of
            // them return the same first stored object.
            using var db = _dbContextFactory.CreateDbContext();
            var settings = await db.TaxSettings.AsNoTracking().ToListAsync();
            var dto = BuildDto(settings);

            lock (_cacheLock)
            {
                _cachedSettings ??= dto;
                return _cachedSettings;
            }
        }

        public void InvalidateCache()
        {
            lock (_cacheLock)
            {
                _cachedSettings = null;
            }
        }

        private static TaxSettingsDto BuildDto(List<TaxSettings> settings)
        {
            // The first row whose name matches wins, and a setting with no row leaves its property
            // null.
            string? Get(string name) => settings.FirstOrDefault(s => s.SettingName == name)?.SettingValue;

            return new TaxSettingsDto
            {
                CompanyName = Get(jfo.Vp()),
                ApiUrl = Get(jfo.VQ()),
                MemoryId = Get(jfo.Vq()),
                EconomicCode = Get(jfo.Vc()),
                CertificatePath = Get(jfo.VR()),
                PrivateKeyPath = Get(jfo.Vr()),
                PrivateKeyContent = Get(jfo.VS()),
                DefaultInty = Get(jfo.Vs()),
                DefaultInp = Get(jfo.VT()),
                DefaultIns = Get(jfo.Vt()),
                DefaultSetm = Get(jfo.VU())
            };
        }
    }
}
