using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.ops
{
    /// <summary>
    /// سرویس مدیریت تنظیمات کاربر با پشتیبانی از Cache و CRUD
    /// </summary>
    public interface IUserSettingsService
    {
        #region خواندن و نوشتن تنظیمات عمومی

        /// <summary>
        /// خواندن یک تنظیم از سرور
        /// </summary>
        /// <typeparam name="T">نوع داده تنظیم</typeparam>
        /// <param name="userId">شماره ردیف کاربر</param>
        /// <param name="key">کلید تنظیم</param>
        /// <param name="defaultValue">مقدار پیش‌فرض</param>
        /// <returns>مقدار تنظیم</returns>
        Task<T?> GetAsync<T>(long userId, string key, T? defaultValue = default);

        /// <summary>
        /// نوشتن یک تنظیم در سرور
        /// </summary>
        /// <typeparam name="T">نوع داده تنظیم</typeparam>
        /// <param name="userId">شماره ردیف کاربر</param>
        /// <param name="key">کلید تنظیم</param>
        /// <param name="value">مقدار تنظیم</param>
        /// <param name="description">توضیحات (اختیاری)</param>
        Task SetAsync<T>(long userId, string key, T? value, string? description = null);

        /// <summary>
        /// خواندن تمام تنظیمات یک کاربر
        /// </summary>
        /// <param name="userId">شماره ردیف کاربر</param>
        /// <returns>دیکشنری کلید-مقدار تنظیمات</returns>
        Task<Dictionary<string, string?>> GetAllAsync(long userId);

        /// <summary>
        /// حذف یک تنظیم
        /// </summary>
        /// <param name="userId">شماره ردیف کاربر</param>
        /// <param name="key">کلید تنظیم</param>
        Task DeleteAsync(long userId, string key);

        /// <summary>
        /// پاک کردن کش یک کاربر خاص
        /// </summary>
        /// <param name="userId">شماره ردیف کاربر</param>
        void InvalidateCache(long userId);

        /// <summary>
        /// پاک کردن تمام کش تنظیمات
        /// </summary>
        void InvalidateCache();

        #endregion

        #region تنظیمات مفهومی ظاهر و تقویم

        /// <summary>
        /// دریافت تنظیمات ظاهری کاربر (قالب‌ها و فونت‌ها)
        /// </summary>
        Task<AppearanceSettings> GetAppearanceSettingsAsync(long userId);

        /// <summary>
        /// ذخیره تنظیمات ظاهری کاربر
        /// </summary>
        Task SaveAppearanceSettingsAsync(long userId, AppearanceSettings settings);

        /// <summary>
        /// دریافت تنظیمات تقویم کاربر
        /// </summary>
        Task<CalendarSettings> GetCalendarSettingsAsync(long userId);

        /// <summary>
        /// ذخیره تنظیمات تقویم کاربر
        /// </summary>
        Task SaveCalendarSettingsAsync(long userId, CalendarSettings settings);

        /// <summary>
        /// دریافت تنظیمات شروع برنامه کاربر
        /// </summary>
        Task<StartupSettings> GetStartupSettingsAsync(long userId);

        /// <summary>
        /// ذخیره تنظیمات شروع برنامه کاربر
        /// </summary>
        Task SaveStartupSettingsAsync(long userId, StartupSettings settings);

        /// <summary>
        /// دریافت تنظیمات داشبورد کاربر (کارت‌های فعال)
        /// </summary>
        Task<DashboardSettings> GetDashboardSettingsAsync(long userId);

        /// <summary>
        /// ذخیره تنظیمات داشبورد کاربر
        /// </summary>
        Task SaveDashboardSettingsAsync(long userId, DashboardSettings settings);

        /// <summary>
        /// خواندن مسیر بکگراند سراسری تبها مجازی کاربر
        /// </summary>
        Task<string?> GetEmptyTabsBackgroundPathAsync(long userId);

        /// <summary>
        /// نگهداشت و ذخیره مسیر بکگراند سراسری تبها مجازی در تنظیمات کاربر
        /// </summary>
        Task SetEmptyTabsBackgroundPathAsync(long userId, string? path);

        #endregion

    }


    /// <summary>
    /// کلیدهای استاندارد برای تنظیمات کاربر
    /// </summary>
    public static class UserSettingKeys
    {
        // === تنظیمات نرم‌افزار ===
        public const string AppSelectedTheme = "App.SelectedTheme";
        /// <summary>
        /// Each string is the literal key under which a user's setting is stored. Renaming the text
        /// leaves values already saved under the old key unread, so rename the constant, not the
        /// string.
        /// </summary>
        public const string AppSelectedFont = "App.SelectedFont";
        public const string AppSelectedFiscalYearId = "App.SelectedFiscalYearId";

        // === تنظیمات تقویم ===
        public const string CalendarShowEvents = "Calendar.ShowEvents";
        public const string CalendarShowNotes = "Calendar.ShowNotes";
        public const string CalendarShowCheckPays = "Calendar.ShowCheckPays";
        /// <summary>
        /// Pending and Deposited are separate toggles, so uncollected received cheques and those
        /// held at the bank can be shown independently in the calendar.
        /// </summary>
        public const string CalendarShowCheckRecsPending = "Calendar.ShowCheckRecsPending";
        public const string CalendarShowCheckRecsDeposited = "Calendar.ShowCheckRecsDeposited";

        // === تنظیمات شروع برنامه ===
        public const string StartupShowDashboard = "Startup.ShowDashboard";
        /// <summary>
        /// Both startup keys are independent flags, so the dashboard and the calendar can each open
        /// on start or not.
        /// </summary>
        public const string StartupShowCalendar = "Startup.ShowCalendar";

        // === تنظیمات داشبورد ===
        public const string DashboardVisibleCards = "Dashboard.VisibleCards";

        // === تنظیمات تب‌های مجازی ===
        public const string EmptyTabsBackgroundPath = "App.EmptyTabsBackgroundPath";

        /// <summary>
        /// فارسی معادل هر کلید
        /// </summary>
        public static class Descriptions
        {
            /// <summary>
            /// Each description uses the same constant name as the key it describes in the outer
            /// class. Add both together when introducing a new setting so the pair stays matched.
            /// </summary>
            public const string AppSelectedTheme = "تم انتخابی کاربر";
            public const string AppSelectedFont = "فونت انتخابی کاربر";
            public const string AppSelectedFiscalYearId = "سال مالی جاری";

            public const string CalendarShowEvents = "نمایش رویدادها در تقویم";
            public const string CalendarShowNotes = "نمایش یادداشت\u200Cها در تقویم";
            public const string CalendarShowCheckPays = "نمایش چک\u200Cهای پرداختی در تقویم";
            public const string CalendarShowCheckRecsPending = "نمایش چک\u200Cهای دریافتنی وصول\u200Cنشده";
            public const string CalendarShowCheckRecsDeposited = "نمایش چک\u200Cهای دریافتنی نزد بانک";

            public const string StartupShowDashboard = "نمایش داشبورد هنگام شروع برنامه";
            public const string StartupShowCalendar = "نمایش تقویم هنگام شروع برنامه";

            /// <summary>
            /// Per this description, the value is one comma-joined string of card names. For
            /// example, three cards are saved as a single text, so a card name cannot itself
            /// contain a comma.
            /// </summary>
            public const string DashboardVisibleCards = "کارت\u200Cهای فعال داشبورد (جدا شده با کاما)";

            /// <summary>
            /// The key for this setting uses the "App." prefix even though it sits under the tabs
            /// section.
            /// </summary>
            public const string EmptyTabsBackgroundPath = "مسیر تصویر پس\u200Cزمینه حالت خالی تب\u200Cها";
        }
    }
}
