namespace Belvivex.App.Lang
{
    /// <summary>
    /// قالب‌های نمایش اعداد در پیام‌ها
    /// </summary>
    public static class FromToFormats
    {
        /// <summary>
        /// مبلغ بدون رقم اعشار، با جداکننده هزارگان
        /// </summary>
        public const string NoDecimalSeparatorFormat = "#,0";
    }
}
