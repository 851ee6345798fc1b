namespace Belvivex.App.Modules.AppSettings
{
    /// <summary>
    /// Texts of the settings forms by message code (the code is shown when a code has no text).
    /// </summary>
    public static class AppMessageManager
    {
        private static readonly Dictionary<string, string> Messages = new()
        {
            ["T014"] = "خطا در بارگذاری تنظیمات: ",
            ["T032"] = "انتخاب منطقه شماره تلفن",
            ["T043"] = "انتخاب نوع قیمت",
            ["T050"] = "ذخیره تنظیمات",
            ["T087"] = "پوشه پیش‌فرض پشتیبان‌گیری را انتخاب کنید",
            ["T091"] = "انتخاب روش محاسبه بهای تمام‌شده",
            ["T092"] = "انتخاب واحد پول",
            ["T093"] = "انتخاب مشتری پیش‌فرض",
            ["T094"] = "انتخاب نوع کالا",
            ["T095"] = "انتخاب صندوق",
            ["T096"] = "انتخاب روش محاسبه بهای تمام‌شده",
            ["T097"] = "خطا در انتخاب نوع قیمت: ",
            ["T099"] = "خطا در انتخاب نوع حساب کالا: ",
        };

        public static string GetMessage(string code) =>
            Messages.TryGetValue(code, out var text) ? text : code;
    }
}
