/*
 * Adds to the partial Literals class the fixed Persian texts of one report form; C# accepts
 * Persian letters in identifiers, so each constant is named after its own wording.
 */
namespace Belvivex.App.Constants
{
    /// <summary>
    /// متن‌های ثابت رابط کاربری که با نام فارسی خود خوانده می‌شوند (partial).
    /// این قطعه: گزارش موجودی مبلغی انبار (FrmInventoryAmountReport).
    /// </summary>
    public static partial class Literals
    {
        public const string GetData_خطا = "خطا در خواندن داده‌های گزارش";
        /// <summary>
        /// Ends with a colon and a space so a record count can follow directly, e.g. the prefix
        /// followed by 42.
        /// </summary>
        public const string تعداد_رکوردها = "تعداد رکوردها: ";
        public const string خالی = "-";
        public const string داده_ای_جهت_نمایش_در_نمودار_وجود_ندارد = "داده‌ای جهت نمایش در نمودار وجود ندارد";
        public const string در_حال_به_روز_رسانی_نمایش_گزارش = "در حال به‌روزرسانی نمایش گزارش";
        public const string در_حال_به_روزرسانی_قالب_دسترسی = "در حال به‌روزرسانی قالب دسترسی";
        public const string شماره_گزارش = "شماره گزارش";
        public const string نامشخص = "نامشخص";
        public const string نمودار_موجودی_مبلغی = "نمودار موجودی مبلغی";
        public const string همه_انبارها = "همه انبارها";
        public const string پروفایل_محصول_موجودی_مبلغی = "پروفایل محصول موجودی مبلغی";
        public const string گزارش_در_اکسل_موجودی_مبلغی = "گزارش در اکسل موجودی مبلغی";
        public const string گزارش_در_پی_دی_اف_موجودی_مبلغی = "گزارش در پی دی اف موجودی مبلغی";
    }
}
