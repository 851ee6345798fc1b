/*
 * Writes tax settings from a DTO into existing key/value rows. Each save opens its own context
 * from the factory, loads every TaxSettings row, overwrites the values of rows whose SettingName
 * matches a known key, then commits once. Keys with no row are not created.
 */
using Belvivex.App.Modules.TaxModule.Configs;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Modules.TaxModule.Services
{
    public class TaxSettingsService : ITaxSettingsService
    {
        /// <summary>
        /// The factory gives each save a short-lived context of its own.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;

        public TaxSettingsService(IDbContextFactory<DBContext> dbContextFactory)
        {
            _dbContextFactory = dbContextFactory;
        }

        public async Task<bool> SaveAsync(TaxSettingsDto settings)
        {
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            using var db = _dbContextFactory.CreateDbContext();

            var items = await db.TaxSettings.ToListAsync();

            // Matches SettingName exactly and skips a missing key silently. A null value is stored
            // as an empty string, so a null ApiUrl clears that setting.
            static void Set(List<TaxSettings> list, string key, string? value)
            {
                var item = list.FirstOrDefault(x => x.SettingName == key);
                if (item != null)
                    item.SettingValue = value ?? string.Empty;
            }

            Set(items, TaxSettingKeys.CompanyName, settings.CompanyName);
            Set(items, TaxSettingKeys.ApiUrl, settings.ApiUrl);
            Set(items, TaxSettingKeys.MemoryId, settings.MemoryId);
            Set(items, TaxSettingKeys.EconomicCode, settings.EconomicCode);
            Set(items, TaxSettingKeys.CertificatePath, settings.CertificatePath);
            Set(items, TaxSettingKeys.PrivateKeyPath, settings.PrivateKeyPath);
            Set(items, TaxSettingKeys.PrivateKeyContent, settings.PrivateKeyContent);
            Set(items, TaxSettingKeys.DefaultInty, settings.DefaultInty);
            Set(items, TaxSettingKeys.DefaultInp, settings.DefaultInp);
            Set(items, TaxSettingKeys.DefaultIns, settings.DefaultIns);
            Set(items, TaxSettingKeys.DefaultSetm, settings.DefaultSetm);

            // One save commits all changed rows together. The method returns true whenever no
            // exception is thrown.
            await db.SaveChangesAsync();
            return true;
        }
    }
}
