/*
 * Keeps the Persian captions, messages and column headers of the unit conversion list as
 * compile-time constants, which the compiler copies into each place that uses them.
 */
namespace Belvivex.App.Forms.Prd
{
    /// <summary>Messages and captions of the unit conversion list (FrmProductUnitConversionList).</summary>
    internal static class CustomMessages
    {
        public const string ErrorCaption = "خطا";
        public const string InfoCaption = "اطلاعات";
        public const string WarningCaption = "هشدار";
        /// <summary>
        /// This text and the two others that end in a colon and a space are prefixes: whatever
        /// detail is appended follows the colon.
        /// </summary>
        public const string DataLoadError = "خطا در بارگذاری اطلاعات: ";
        public const string DataSendError = "خطا در ایجاد فایل اکسل: ";
        public const string NoDataPleaseMessage = "داده‌ای برای خروجی وجود ندارد.";
        public const string OperationFailedMessage = "خطا در ایجاد فایل PDF: ";
        public const string ReportDefaultDescriptionLine1 = "گزارش ضرایب تبدیل واحد کالا";
    }

    /// <summary>Column headers of the unit conversion list.</summary>
    internal static class CustomColumns
    {
        public const string RowNumber = "ردیف";
        public const string RegDate = "تاریخ ثبت";
        public const string ProductName = "نام کالا";
        public const string UnitName = "واحد";
        public const string Code = "کد";
        public const string ConversionRate = "ضریب تبدیل";
        public const string Description = "توضیحات";
        public const string Active = "فعال";
    }
}
