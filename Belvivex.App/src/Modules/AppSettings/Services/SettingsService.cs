/*
 * Reads and writes application settings stored as name/value rows in the Settings table. LoadAsync
 * turns each known row into a typed SettingsDto field and copies every parsed value into
 * AppSettingsHolder.CurrentSettings; the phone region also goes to
 * PhoneNumberHelper.DefaultRegion. SaveAsync flattens a SettingsDto back into strings with a
 * category per name, then updates matching rows or inserts new ones and records who made the
 * change and when. Each call opens its own DbContext from the factory, so the two methods share no
 * state other than the database and those static holders.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Belvivex.App.Utilities.Helpers;
using ela;

namespace Belvivex.App.Modules.AppSettings.Services;

/// <summary>
/// Holds only the context factory, so each call uses its own short-lived DbContext.
/// </summary>
public class SettingsService : ISettingsService
{
    readonly IDbContextFactory<DBContext> dbContextFactory;

    public SettingsService(IDbContextFactory<DBContext> dbContextFactory)
    {
        this.dbContextFactory = dbContextFactory;
    }

    /// <summary>
    /// Only names matched by the switch are read; any other row is skipped. A missing row leaves
    /// both the DTO default and the holder's current value untouched. If two rows share a name, the
    /// later row wins.
    /// </summary>
    public async Task<SettingsDto> LoadAsync()
    {
        await using var dbContext = dbContextFactory.CreateDbContext();
        
        // AsNoTracking fits because this method only reads the rows.
        var settings = await dbContext.Settings.AsNoTracking().ToListAsync();
            
        var dto = new SettingsDto();
        
        foreach (var setting in settings)
        {
            switch(setting.SettingName)
            {
                case nameof(SettingsDto.DefaultPhoneRegion):
                    // A blank or whitespace value falls back to jfo.fL(). Any other value is
                    // trimmed and upper-cased, so " de " is stored as "DE".
                    dto.DefaultPhoneRegion = string.IsNullOrWhiteSpace(setting.SettingValue) ? jfo.fL() : setting.SettingValue.Trim().ToUpperInvariant();
                    AppSettingsHolder.CurrentSettings.DefaultPhoneRegion = dto.DefaultPhoneRegion;
                    PhoneNumberHelper.DefaultRegion = dto.DefaultPhoneRegion;
                    break;
                case nameof(SettingsDto.DefaultDiscountRate):
                    // The value is parsed with the invariant culture to match the invariant text
                    // that SaveAsync writes. Unparseable text gives 0, and for the VAT rate below
                    // it gives 10.
                    dto.DefaultDiscountRate = decimal.TryParse(setting.SettingValue, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out var discountRate) ? discountRate : 0;
                    AppSettingsHolder.CurrentSettings.DefaultDiscountRate = dto.DefaultDiscountRate;
                    break;
                case nameof(SettingsDto.DefaultVatRate):
                    dto.DefaultVatRate = decimal.TryParse(setting.SettingValue, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out var vatRate) ? vatRate : 10;
                    AppSettingsHolder.CurrentSettings.DefaultVatRate = dto.DefaultVatRate;
                    break;
                case nameof(SettingsDto.CalculateVatByDefault):
                    // Convert.ToBoolean reads the "True"/"False" text that SaveAsync writes. A
                    // null value gives false. Any other text throws FormatException and stops the
                    // load part-way, with earlier settings already copied to the holder.
                    dto.CalculateVatByDefault = Convert.ToBoolean(setting.SettingValue);
                    AppSettingsHolder.CurrentSettings.CalculateVatByDefault = dto.CalculateVatByDefault;
                    break;
                case nameof(SettingsDto.DefaultBackupPath):
                    dto.DefaultBackupPath = setting.SettingValue;
                    AppSettingsHolder.CurrentSettings.DefaultBackupPath = dto.DefaultBackupPath;
                    break;
                case nameof(SettingsDto.DefaultPersonFloatAccountId):
                    // Convert.ToInt64 returns 0 for a null value and throws on non-numeric text.
                    // The same holds for the other Id and day fields below.
                    dto.DefaultPersonFloatAccountId = Convert.ToInt64(setting.SettingValue);
                    AppSettingsHolder.CurrentSettings.DefaultPersonFloatAccountId = dto.DefaultPersonFloatAccountId;
                    break;
                case nameof(SettingsDto.DefaultSettellmentDays):
                    dto.DefaultSettellmentDays = Convert.ToInt64(setting.SettingValue);
                    AppSettingsHolder.CurrentSettings.DefaultSettellmentDays = dto.DefaultSettellmentDays;
                    break;
                case nameof(SettingsDto.DefaultPriceTypeId):
                    dto.DefaultPriceTypeId = Convert.ToInt64(setting.SettingValue);
                    AppSettingsHolder.CurrentSettings.DefaultPriceTypeId = dto.DefaultPriceTypeId;
                    break;
                case nameof(SettingsDto.DefaultProductTypeId):
                    dto.DefaultProductTypeId = Convert.ToInt64(setting.SettingValue);
                    AppSettingsHolder.CurrentSettings.DefaultProductTypeId = dto.DefaultProductTypeId; 
                    break;
                case nameof(SettingsDto.DefaultProductFloatAccountTypeId):
                    dto.DefaultProductFloatAccountTypeId = Convert.ToInt64(setting.SettingValue);
                    AppSettingsHolder.CurrentSettings.DefaultProductFloatAccountTypeId = dto.DefaultProductFloatAccountTypeId;
                    break;
                case nameof(SettingsDto.DefaultCashDeskFloatAccountId):
                    dto.DefaultCashDeskFloatAccountId = Convert.ToInt64(setting.SettingValue);
                    AppSettingsHolder.CurrentSettings.DefaultCashDeskFloatAccountId = dto.DefaultCashDeskFloatAccountId;
                    break;
                case nameof(SettingsDto.DefaultCurrency):
                    // Enum.TryParse is case-sensitive here and also accepts numeric text. A failed
                    // parse falls back to Rial.
                    dto.DefaultCurrency = Enum.TryParse<AppEnums.CurrencyType>(setting.SettingValue, out var currency) ? currency : AppEnums.CurrencyType.Rial;
                    AppSettingsHolder.CurrentSettings.DefaultCurrency = dto.DefaultCurrency;
                    break;
                case nameof(SettingsDto.DefaultCostPriceCalculationMethod):
                    dto.DefaultCostPriceCalculationMethod = Enum.TryParse<AppEnums.CostPriceCalculationMethod>(setting.SettingValue, out var costPriceCalculationMethod) ? costPriceCalculationMethod : AppEnums.CostPriceCalculationMethod.WeightedAverage;
                    AppSettingsHolder.CurrentSettings.DefaultCostPriceCalculationMethod = dto.DefaultCostPriceCalculationMethod;
                    break;
            }
        }
        
        return dto;
    }

    /// <summary>
    /// Writes only to the database; AppSettingsHolder and PhoneNumberHelper.DefaultRegion pick up
    /// the new values when LoadAsync next runs.
    /// </summary>
    public async Task SaveAsync(SettingsDto dto)
    {
        await using var dbContext = dbContextFactory.CreateDbContext();

        // Each entry maps a setting name to a pair: Item1 is the stored text and Item2 is the
        // category name. Decimals and booleans use the invariant culture so that LoadAsync can
        // parse them back, for example 9.5m becomes "9.5".
        var currentSettings = new Dictionary<string, (string, string)>
        {
            [nameof(dto.DefaultPhoneRegion)] = (dto.DefaultPhoneRegion, nameof(AppEnums.SettingCategories.Default)),
            [nameof(dto.DefaultDiscountRate)] = (dto.DefaultDiscountRate.ToString(System.Globalization.CultureInfo.InvariantCulture), nameof(AppEnums.SettingCategories.Invoicing)),
            [nameof(dto.DefaultVatRate)] = (dto.DefaultVatRate.ToString(System.Globalization.CultureInfo.InvariantCulture), nameof(AppEnums.SettingCategories.Invoicing)),
            [nameof(dto.CalculateVatByDefault)] = (dto.CalculateVatByDefault.ToString(System.Globalization.CultureInfo.InvariantCulture), nameof(AppEnums.SettingCategories.Invoicing)),
            [nameof(dto.DefaultBackupPath)] = (dto.DefaultBackupPath ?? jfo.bgB(), nameof(AppEnums.SettingCategories.Default)),
            [nameof(dto.DefaultPersonFloatAccountId)] = (dto.DefaultPersonFloatAccountId.ToString(), nameof(AppEnums.SettingCategories.Invoicing)),
            [nameof(dto.DefaultSettellmentDays)] = (dto.DefaultSettellmentDays.ToString(), nameof(AppEnums.SettingCategories.Invoicing)),
            [nameof(dto.DefaultPriceTypeId)] = (dto.DefaultPriceTypeId.ToString(), nameof(AppEnums.SettingCategories.Invoicing)),
            [nameof(dto.DefaultProductTypeId)] = (dto.DefaultProductTypeId.ToString(), nameof(AppEnums.SettingCategories.Item)),
            [nameof(dto.DefaultProductFloatAccountTypeId)] = (dto.DefaultProductFloatAccountTypeId.ToString(), nameof(AppEnums.SettingCategories.Item)),
            [nameof(dto.DefaultCashDeskFloatAccountId)] = (dto.DefaultCashDeskFloatAccountId.ToString(), nameof(AppEnums.SettingCategories.Finance)),
            [nameof(dto.DefaultCurrency)] = (dto.DefaultCurrency.ToString(), nameof(AppEnums.SettingCategories.Default)),
            [nameof(dto.DefaultCostPriceCalculationMethod)] = (dto.DefaultCostPriceCalculationMethod.ToString(), nameof(AppEnums.SettingCategories.Item))
        };

        // These rows are loaded with tracking, so the property changes below are saved by
        // SaveChangesAsync without explicit Update calls.
        var existing = await dbContext.Settings.ToListAsync();

        foreach (var kvp in currentSettings)
        {
            // If several rows share a name, only the first one is updated.
            var existingSetting = existing.FirstOrDefault(setting => setting.SettingName == kvp.Key);

            if (existingSetting is not null)
            {
                var changes = string.Empty;
                var changed = false;

                // The comparison is ordinal string equality. An unchanged value adds no note text,
                // so a save with no edits leaves the Note column alone.
                if (existingSetting.SettingValue != kvp.Value.Item1)
                {
                    var oldValue = existingSetting.SettingValue;
                    existingSetting.SettingValue = kvp.Value.Item1;
                    changed = true;
                    changes = jfo.bgc() + oldValue + jfo.bgD() + kvp.Value.Item1 + jfo.bgd();
                }

                if (existingSetting.Category != kvp.Value.Item2)
                {
                    var oldCategory = existingSetting.Category;
                    existingSetting.Category = kvp.Value.Item2;
                    changed = true;
                    // The first change uses the jfo.bge() prefix. A category change that follows a
                    // value change uses jfo.bgE() instead, so the two parts are joined into one
                    // text.
                    changes += !string.IsNullOrEmpty(changes) 
                        ? jfo.bgE() + oldCategory + jfo.bgD() + kvp.Value.Item2 + jfo.bgd()
                        : jfo.bge() + oldCategory + jfo.bgD() + kvp.Value.Item2 + jfo.bgd();
                }

                if (changed)
                {
                    // Replaces the previous Note rather than appending to it. Only the latest
                    // change, with the current session's user name and the date from
                    // DateTimeHelper.ToPersianDate, is kept.
                    existingSetting.Note = jfo.bgF() + Belvivex.App.Dtos.Session.Current.UserName + jfo.bgf() + DateTimeHelper.ToPersianDate(DateTime.Now) + jfo.ep() + changes;
                }
            }
            else
            {
                // A setting with no row is inserted with its name reused as the title and a
                // creation note in place of a change description.
                dbContext.Settings.Add(new Settings
                {
                    SettingName = kvp.Key,
                    SettingValue = kvp.Value.Item1,
                    SettingTitle = kvp.Key,
                    Note = jfo.bgG() + Belvivex.App.Dtos.Session.Current.UserName + jfo.bgf() + DateTimeHelper.ToPersianDate(DateTime.Now),
                    Category = kvp.Value.Item2
                });
            }
        }

        // All updates and inserts go out in one SaveChangesAsync call.
        await dbContext.SaveChangesAsync();
    }
}
