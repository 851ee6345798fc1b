namespace Belvivex.App.Utilities.UI
{
    /// <summary>Titles of the tabs the application settings window opens (one tab per title).</summary>
    public static class CompanySettingTabs
    {
        public const string CommonSetting = "تنظیمات عمومی";
        public const string UserSettings = "تنظیمات کاربر";
        public const string AdminSettings = "ابزارهای مدیر";
        public const string MobileSetting = "تنظیمات موبایل";
        public const string CusomFileds = "فیلدهای سفارشی";
        public const string LogViews = "گزارش رویدادها";
    }

    /// <summary>Captions of the settings windows.</summary>
    public static class MessageConstant
    {
        public const string AppSettingsText = "تنظیمات برنامه";
    }
}
