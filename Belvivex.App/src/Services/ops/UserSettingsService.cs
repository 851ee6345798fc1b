/*
 * Stores per-user key/value settings in the UserSettings table and keeps an in-memory cache of
 * each user's settings. Reads go through GetCachedSettingsAsync, which loads all of a user's rows
 * once and then answers from the cache, and GetAsync turns the stored string into the requested
 * type with ParseValue, falling back to a default. Writes and deletes each open their own
 * short-lived DbContext, save, and then update the cache only if that user is already cached.
 * Typed helpers group related keys into appearance, calendar, startup and dashboard settings
 * objects, and InvalidateCache drops cached entries for one user or for all.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Utilities.Logger;

namespace Belvivex.App.Services.ops
{
    // قسمت اول: کلاس شروع و متغیرهای خصوصی
    public partial class UserSettingsService : IUserSettingsService
    {
        /// <summary>
        /// A new DbContext is created for every operation and disposed in a finally block, so no
        /// context is shared between calls.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        // دیکشنری کش: برای ذخیره موقت تنظیمات کاربران
        // ساختار: کلید اول = UserId | کلید دوم = SettingKey | مقدار = SettingValue
        private readonly Dictionary<long, Dictionary<string, string>> _cache = new();
        /// <summary>
        /// Guards every read and write of _cache, since the async methods can run concurrently for
        /// the same or different users.
        /// </summary>
        private readonly object _cacheLock = new();

        public UserSettingsService(IDbContextFactory<DBContext> dbContextFactory)
        {
            _dbContextFactory = dbContextFactory;
        }

        // قسمت دوم: متدهای عمومی (Getters & Setters)
        public async Task<T> GetAsync<T>(long userId, string key, T defaultValue = default!)
        {
            // On the first call for a user this loads all of their rows from the database; later
            // calls for that user return the cached dictionary.
            var allSettings = await GetCachedSettingsAsync(userId);
            
            // A missing key and an empty stored value both fall through to defaultValue, so an
            // empty string can never be returned as a real value.
            if (allSettings.TryGetValue(key, out var value) && !string.IsNullOrEmpty(value))
            {
                try
                {
                    return ParseValue<T>(value);
                }
                catch (Exception ex)
                {
                    // A value that cannot be parsed, such as "yes" read as bool, is logged and
                    // replaced by the default instead of throwing to the caller.
                    AppLogger.LogError(ex, $"خطا در تبدیل تنظیمات کاربر '{key}' به نوع {typeof(T).Name}");
                    return defaultValue;
                }
            }

            return defaultValue;
        }

        public async Task SetAsync<T>(long userId, string key, T value, string? description = null)
        {
            // The value is stored as a string, and GetTypeString records the type name next to it
            // in DataType.
            var stringValue = SerializeValue(value);
            var dataType = GetTypeString<T>();

            var dbContext = _dbContextFactory.CreateDbContext();
            try
            {
                // Looks up the row for this user and key; if none exists a new row is added,
                // otherwise the existing row is updated in place.
                var setting = await dbContext.UserSettings
                    .FirstOrDefaultAsync(s => s.UserId == userId && s.SettingKey == key);

                if (setting == null)
                {
                    // CreatedDate is set only on insert and ModifiedDate only on update, both in
                    // local time from DateTime.Now.
                    dbContext.UserSettings.Add(new UserSettings
                    {
                        UserId = userId,
                        SettingKey = key,
                        SettingValue = stringValue,
                        DataType = dataType,
                        Description = description,
                        CreatedDate = DateTime.Now
                    });
                }
                else
                {
                    setting.SettingValue = stringValue;
                    setting.DataType = dataType;
                    setting.ModifiedDate = DateTime.Now;
                    // A null or empty description keeps the one already stored, so later saves
                    // without a description do not erase it.
                    if (!string.IsNullOrEmpty(description))
                        setting.Description = description;
                }

                // The cache is changed only after the save succeeds, so a failed save leaves the
                // cached value as it was.
                await dbContext.SaveChangesAsync();

                // به‌روزرسانی کش
                lock (_cacheLock)
                {
                    // If the user has not been cached yet, nothing is added here; the next read
                    // loads the new value from the database.
                    if (_cache.TryGetValue(userId, out var userCache))
                    {
                        userCache[key] = stringValue;
                    }
                }
            }
            finally
            {
                dbContext.Dispose();
            }
        }

        public async Task<Dictionary<string, string>> GetAllAsync(long userId)
        {
            // Returns a copy so callers cannot change the shared cached dictionary.
            return new Dictionary<string, string>(await GetCachedSettingsAsync(userId));
        }

        /// <summary>
        /// Returns the cached dictionary itself rather than a copy, so callers inside this class
        /// must not change it.
        /// </summary>
        private async Task<Dictionary<string, string>> GetCachedSettingsAsync(long userId)
        {
            lock (_cacheLock)
            {
                if (_cache.TryGetValue(userId, out var cached))
                    return cached;
            }

            // The lock is not held across the await, so two concurrent first reads for one user
            // can both query the database; the later one overwrites the cache entry.
            var dbContext = _dbContextFactory.CreateDbContext();
            try
            {
                var settings = await dbContext.UserSettings
                    .AsNoTracking()
                    .Where(s => s.UserId == userId)
                    .ToListAsync();

                // ToDictionary throws if two rows for the same user share a SettingKey, and a null
                // SettingValue is stored as an empty string.
                var result = settings.ToDictionary(
                    s => s.SettingKey, 
                    s => s.SettingValue ?? string.Empty);

                lock (_cacheLock)
                {
                    _cache[userId] = result;
                }

                return result;
            }
            finally
            {
                dbContext.Dispose();
            }
        }

        public async Task DeleteAsync(long userId, string key)
        {
            var dbContext = _dbContextFactory.CreateDbContext();
            try
            {
                var setting = await dbContext.UserSettings
                    .FirstOrDefaultAsync(s => s.UserId == userId && s.SettingKey == key);

                // Deleting a key that does not exist does not touch the database, but the cache
                // entry is still removed.
                if (setting != null)
                {
                    dbContext.UserSettings.Remove(setting);
                    await dbContext.SaveChangesAsync();
                }

                lock (_cacheLock)
                {
                    if (_cache.TryGetValue(userId, out var userCache))
                    {
                        // Removing from the cache makes GetAsync return its default for this key
                        // on the next read.
                        userCache.Remove(key);
                    }
                }
            }
            finally
            {
                dbContext.Dispose();
            }
        }

        // قسمت چهارم: متدهای کمکی برای تنظیمات رایج
        // ==========================================
        // تنظیمات Appearance (ظاهر برنامه)
        // ==========================================
        public async Task<AppearanceSettings> GetAppearanceSettingsAsync(long userId)
        {
            // Each value comes from the cache after the first read, so building this object does
            // only one database query at most.
            return new AppearanceSettings
            {
                SelectedTheme = await GetAsync<string>(userId, UserSettingKeys.AppSelectedTheme, AppearanceSettings.DefaultTheme),
                SelectedFont = await GetAsync<string>(userId, UserSettingKeys.AppSelectedFont, AppearanceSettings.DefaultFont)
            };
        }

        public async Task SaveAppearanceSettingsAsync(long userId, AppearanceSettings settings)
        {
            // Each SetAsync saves through its own context, so if the second call fails the first
            // value stays saved.
            await SetAsync(userId, UserSettingKeys.AppSelectedTheme, settings.SelectedTheme, 
                "نام تم انتخاب شده");
            await SetAsync(userId, UserSettingKeys.AppSelectedFont, settings.SelectedFont, 
                "نام فونت برنامه");
        }

        // ==========================================
        // تنظیمات Calendar (تقویم)
        // ==========================================
        public async Task<CalendarSettings> GetCalendarSettingsAsync(long userId)
        {
            // Every calendar flag defaults to true when its key is missing or cannot be parsed as
            // bool.
            return new CalendarSettings
            {
                ShowEvents = await GetAsync<bool>(userId, UserSettingKeys.CalendarShowEvents, defaultValue: true),
                ShowNotes = await GetAsync<bool>(userId, UserSettingKeys.CalendarShowNotes, defaultValue: true),
                ShowCheckPays = await GetAsync<bool>(userId, UserSettingKeys.CalendarShowCheckPays, defaultValue: true),
                ShowCheckRecsPending = await GetAsync<bool>(userId, UserSettingKeys.CalendarShowCheckRecsPending, defaultValue: true),
                ShowCheckRecsDeposited = await GetAsync<bool>(userId, UserSettingKeys.CalendarShowCheckRecsDeposited, defaultValue: true)
            };
        }

        public async Task SaveCalendarSettingsAsync(long userId, CalendarSettings settings)
        {
            // Five separate saves follow; they are not grouped into one transaction.
            await SetAsync(userId, UserSettingKeys.CalendarShowEvents, settings.ShowEvents,
                "نمایش رویدادها در تقویم");
            await SetAsync(userId, UserSettingKeys.CalendarShowNotes, settings.ShowNotes,
                "نمایش یادداشت‌ها در تقویم");
            await SetAsync(userId, UserSettingKeys.CalendarShowCheckPays, settings.ShowCheckPays,
                "نمایش چک‌های پرداختی در تقویم");
            await SetAsync(userId, UserSettingKeys.CalendarShowCheckRecsPending, settings.ShowCheckRecsPending,
                "نمایش چک‌های دریافتی معلق در تقویم");
            await SetAsync(userId, UserSettingKeys.CalendarShowCheckRecsDeposited, settings.ShowCheckRecsDeposited,
                "نمایش چک‌های دریافتی وصول شده در تقویم");
        }

        // ==========================================
        // تنظیمات Startup (شروع برنامه)
        // ==========================================
        public async Task<StartupSettings> GetStartupSettingsAsync(long userId)
        {
            // Both startup flags default to true when their keys are missing or invalid.
            return new StartupSettings
            {
                ShowDashboardOnStartup = await GetAsync<bool>(userId, UserSettingKeys.StartupShowDashboard, defaultValue: true),
                ShowCalendarOnStartup = await GetAsync<bool>(userId, UserSettingKeys.StartupShowCalendar, defaultValue: true)
            };
        }

        public async Task SaveStartupSettingsAsync(long userId, StartupSettings settings)
        {
            await SetAsync(userId, UserSettingKeys.StartupShowDashboard, settings.ShowDashboardOnStartup,
                "نمایش داشبورد در ابتدای برنامه");
            await SetAsync(userId, UserSettingKeys.StartupShowCalendar, settings.ShowCalendarOnStartup,
                "نمایش تقویم در ابتدای برنامه");
        }

        // ==========================================
        // تنظیمات Dashboard (داشبورد)
        // ==========================================
        public async Task<DashboardSettings> GetDashboardSettingsAsync(long userId)
        {
            // VisibleCards is stored as one comma-separated string under a single key.
            var raw = await GetAsync<string>(userId, UserSettingKeys.DashboardVisibleCards, defaultValue: string.Empty);
            var settings = new DashboardSettings();

            if (!string.IsNullOrWhiteSpace(raw))
            {
                // Blank entries are skipped and spaces trimmed, so "Sales, ,Stock" gives the two
                // cards "Sales" and "Stock".
                foreach (var part in raw.Split(',').Select(p => p.Trim()).Where(p => p.Length > 0))
                {
                    settings.VisibleCards.Add(part);
                }
            }

            return settings;
        }

        public async Task SaveDashboardSettingsAsync(long userId, DashboardSettings settings)
        {
            // A card name that contains a comma would be split into two names when read back.
            var raw = string.Join(",", settings.VisibleCards);
            await SetAsync(userId, UserSettingKeys.DashboardVisibleCards, raw,
                "کارت‌های نمایش داده شده در داشبورد");
        }

        public async Task<string?> GetEmptyTabsBackgroundPathAsync(long userId)
        {
            var path = await GetAsync<string>(userId, UserSettingKeys.EmptyTabsBackgroundPath, defaultValue: string.Empty);
            // A blank stored path is reported as null, matching how
            // SetEmptyTabsBackgroundPathAsync treats blank input.
            return string.IsNullOrWhiteSpace(path) ? null : path;
        }

        public async Task SetEmptyTabsBackgroundPathAsync(long userId, string? path)
        {
            // A null or blank path deletes the row instead of storing an empty value.
            if (string.IsNullOrWhiteSpace(path))
            {
                await DeleteAsync(userId, UserSettingKeys.EmptyTabsBackgroundPath);
                return;
            }

            await SetAsync(userId, UserSettingKeys.EmptyTabsBackgroundPath, path,
                "مسیر تصویر پس‌زمینه تب‌های خالی داشبورد");
        }

        // ==========================================
        // متدهای کمکی تبدیل نوع داده
        // ==========================================
        private static T ParseValue<T>(string value)
        {
            var type = typeof(T);
            // For a nullable type the underlying type is used, so int? with "42" is parsed as int
            // and boxed back as int?.
            var underlying = Nullable.GetUnderlyingType(type) ?? type;

            if (underlying == typeof(string)) return (T)(object)value;
            // bool.Parse accepts "True" or "false" in any letter case but not "1" or "0".
            if (underlying == typeof(bool)) return (T)(object)bool.Parse(value);
            if (underlying == typeof(int)) return (T)(object)int.Parse(value, CultureInfo.InvariantCulture);
            if (underlying == typeof(long)) return (T)(object)long.Parse(value, CultureInfo.InvariantCulture);
            if (underlying == typeof(decimal)) return (T)(object)decimal.Parse(value, CultureInfo.InvariantCulture);
            if (underlying == typeof(double)) return (T)(object)double.Parse(value, CultureInfo.InvariantCulture);
            // RoundtripKind keeps the stored Kind, so a UTC value with a trailing "Z" is read back
            // as UTC.
            if (underlying == typeof(DateTime)) return (T)(object)DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            // Enum.Parse accepts a member name, with matching case, or a numeric string.
            if (underlying.IsEnum) return (T)Enum.Parse(underlying, value);
            
            // Any other type is converted with Convert.ChangeType, which throws for types that do
            // not implement IConvertible.
            return (T)Convert.ChangeType(value, underlying, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Yields the lowercase CLR type name, for example "boolean" for bool or bool?, "int32" for
        /// int and "string" for string.
        /// </summary>
        private static string GetTypeString<T>() => (Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T)).Name.ToLowerInvariant();
        // متد کمکی برای پاک کردن کش کاربر
        public void InvalidateCache(long userId)
        {
            lock (_cacheLock)
            {
                // After this the user's next read reloads their settings from the database.
                _cache.Remove(userId);
            }
        }

        // متد کمکی برای پاک کردن کل کش
        public void InvalidateCache()
        {
            lock (_cacheLock)
            {
                // Clears every user's cached settings, so each user's next read goes back to the
                // database.
                _cache.Clear();
            }
        }
    }
}
