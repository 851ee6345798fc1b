/*
 * Gathers the fixed Persian interface texts, grid column captions, column-kind markers and
 * permission keys of the cheque book and cheque page forms. It also holds a single shared display
 * setting object and a font-name accessor that reads back the Tahoma constant. Everything is
 * static or const apart from AppConfig, which is reached through its one shared Instance.
 */
namespace Belvivex.App.Forms.Chk.CheckDefinitions
{
    /// <summary>
    /// متن‌ها و ثابت‌های فرم‌های دسته چک و برگ چک
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Being const, these strings are copied into every use site at compile time, so a change
        /// reaches code in another assembly only after that assembly is rebuilt.
        /// </summary>
        public const string PROJECTNAME = "بلویوکس";
        public const string FontFamilyName = "Tahoma";
        public const string LBLAddCheckBook = "افزودن برگ چک";
        public const string LBLEditCheckBook = "ویرایش برگ چک";
        public const string LBLViewCheckBook = "مشاهده برگ چک";
        public const string LBLIsVoid = "باطل شده";
        public const string LBLCheckBook = "دسته چک";
        public const string LBLSerialNo = "شماره سریال";
        public const string LBLBankAccount = "حساب بانکی";
        public const string LBLDescription = "توضیحات";
        public const string BTNSave = "ذخیره";
        public const string BTNCancel = "انصراف";
        /// <summary>
        /// The limits stated in these two messages (at most 50 characters, a serial above zero) are
        /// text only; nothing in this file enforces them.
        /// </summary>
        public const string MsgCheckPageName50CharsOnly = "شرح برگ چک حداکثر ۵۰ کاراکتر است.";
        public const string MsgCheckPageSerialNoMustBeGreaterZero = "شماره سریال برگ چک باید بیشتر از صفر باشد.";

        /// <summary>
        /// متن‌های فهرست دسته چک‌ها
        /// </summary>
        internal static class PersianStrings
        {
            /// <summary>
            /// The entries ending in ": " are prefixes meant to have a detail appended after the
            /// colon and space.
            /// </summary>
            public const string Loading = "در حال بارگذاری...";
            public const string Error = "خطا";
            public const string Warning = "هشدار";
            public const string Success = "موفق";
            public const string SuccessDelete = "حذف با موفقیت انجام شد.";
            public const string ErrorLoadingData = "خطا در بارگذاری اطلاعات: ";
            public const string ErrorExportExcel = "خطا در خروجی اکسل: ";
            public const string ErrorExportPDF = "خطا در خروجی PDF: ";
            public const string NoDataToExport = "داده‌ای برای خروجی وجود ندارد.";
            public const string WarningDuplicatedLoginName = "نام دسته چک تکراری است: ";
            public const string CheckBookList = "فهرست دسته چک‌ها";
            public const string Sn = "ردیف";
            public const string Fdate = "تاریخ ثبت";
            public const string BankAccountNumber = "کد حساب بانکی";
            public const string BankAccountName = "نام حساب بانکی";
            public const string RefereceName = "نام دسته چک";
            public const string FrirsPageSerial = "سریال اولین برگ";
            public const string PagesCount = "تعداد برگ";
            public const string Description = "توضیحات";
            public const string IsActive = "فعال";
            /// <summary>
            /// KindOfDataString and KindOfDateString both hold "String", so a comparison against
            /// either one gives the same result.
            /// </summary>
            public const string KindOfDataString = "String";
            public const string KindOfDateString = "String";
            public const string KindOfAmount = "Amount";
            public const string KindOfCheck = "CheckBox";
            /// <summary>
            /// "N0" is the standard .NET numeric format with group separators and no decimals;
            /// under the invariant culture, 1234567.8 renders as "1,234,568".
            /// </summary>
            public const string FormatAmount = "N0";
        }
    }

    /// <summary>
    /// کلیدهای دسترسی فرم‌های دسته چک
    /// </summary>
    internal static class ActivityInfo
    {
        internal static class CheckBook
        {
            /// <summary>
            /// Permission keys follow the pattern Chk_&lt;entity&gt;_&lt;action&gt;, so the book's
            /// add key differs from the page's add key only in its entity part.
            /// </summary>
            public const string Add = "Chk_CheckBook_Add";
            public const string Delete = "Chk_CheckBook_Delete";
            public const string View = "Chk_CheckBook_View";
            public const string Edit = "Chk_CheckBook_Edit";
            public const string ToExcel = "Chk_CheckBook_ToExcel";
        }
    }

    /// <summary>
    /// Holds the add key of cheque pages apart from the book keys in ActivityInfo.
    /// </summary>
    internal static class Security
    {
        public const string CheckPageAdd = "Chk_CheckPage_Add";
    }

    /// <summary>
    /// تنظیمات نمایش فهرست‌ها
    /// </summary>
    internal sealed class AppConfig
    {
        /// <summary>
        /// The instance is created once, when the type is first used, and every read of Instance
        /// returns that same object.
        /// </summary>
        public static AppConfig Instance { get; } = new AppConfig();

        /// <summary>متن خانه‌ای که مقدار ندارد</summary>
        public string NotAvialable { get; } = "-";
    }

    /// <summary>
    /// نام قلم فهرست‌های دسته چک
    /// </summary>
    internal static class Env
    {
        /// <summary>
        /// Returns the FontFamilyName constant, so changing that constant changes every font this
        /// accessor feeds.
        /// </summary>
        public static string FontName() => Constants.FontFamilyName;
    }
}
