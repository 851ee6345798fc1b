/*
 * Collects the main window's fixed strings. FormConstants is partial and nests MenuText for tab
 * titles and menu texts and ControlNames for the toolbar's permission keys. FormPersianConstants
 * holds status, error and help texts, and ComponentKeys holds message box titles. Every value is
 * const, so it is compiled into the code that uses it.
 */
namespace Belvivex.App
{
    /// <summary>
    /// Texts and names of the main window's menus, tabs and toolbar buttons (plain Persian texts).
    /// Other parts may add their constants in another partial piece.
    /// </summary>
    public static partial class FormConstants
    {
        /// <summary>Tab titles and menu/tool-tip texts.</summary>
        public static class MenuText
        {
            /// <summary>
            /// Entries are kept in ordinal order of their identifiers, where the underscore sorts
            /// after letters, so ACC_DOCS follows ACCOUNTING_HELPER.
            /// </summary>
            public const string ACCBALANCE = "مانده حساب ها";
            public const string ACCBASELIST = "فهرست پایه حساب ها";
            public const string ACCBUY_ITEM = "حسابداری خرید";
            public const string ACCDOCBASELIST = "فهرست پایه اسناد";
            public const string ACCOUNTING_HELPER = "کمک حسابداری";
            public const string ACC_DOCS = "اسناد حسابداری";
            public const string ACC_DOC_TEMPLATES = "الگوهای سند";
            public const string BANKS = "بانک ها";
            public const string CALCULATOR = "ماشین حساب";
            public const string CHECKPAY_LIST = "چک های پرداختی";
            public const string CHECKREC = "چک دریافتی";
            public const string CHECKREC_LIST = "چک های دریافتی";
            public const string COMPANY = "شرکت";
            public const string CONTRACT = "سفارش فروش";
            public const string COST_HELPER = "کمک بهای تمام شده";
            public const string DIM_CONFIG = "تنظیم ابعاد";
            public const string DOCUMENTS = "اسناد";
            public const string INVENTORY_COUNT_LIST = "شمارش های انبار";
            public const string INVENTORY_COUNT_NEW = "شمارش انبار جدید";
            public const string INVENTORY_SHIFT_LIST = "انتقال های انبار";
            public const string INVENTORY_SHIFT_NEW = "انتقال انبار جدید";
            public const string OPERATIONAL_DASHBOARD = "داشبورد عملیاتی";
            public const string PAYOUT = "حواله خروج";
            public const string PERSON = "شخص جدید";
            public const string PERSONS = "اشخاص";
            public const string PERSON_MEMBER = "اعضا";
            public const string PRODUCT = "کالای جدید";
            public const string PRODUCTS = "کالاها";
            public const string PRODUCT_CATEGORIES = "گروه های کالا";
            public const string PRODUCT_CATEGORY_FORM = "گروه کالا";
            public const string PURCHASEINVOICE = "فاکتورهای خرید";
            public const string PURCHASEINVOICE_NEW = "فاکتور خرید جدید";
            public const string PURCHASEINVOICE_RETURN_NEW = "برگشت از خرید جدید";
            public const string QUICK_ADD = "افزودن سریع";
            /// <summary>
            /// The shortcut in parentheses is plain text; nothing here binds the key, and
            /// SHORTCUT_KEY_HELP lists the same combination.
            /// </summary>
            public const string QUICK_ADD_DROPDOWN = "افزودن سریع (Ctrl+N)";
            public const string RECEIVING = "رسید ورود";
            public const string SALEINVOICE = "فاکتورهای فروش";
            public const string SALEINVOICE_NEW = "فاکتور فروش جدید";
            public const string SALEINVOICE_RETURN_NEW = "برگشت از فروش جدید";
            public const string SALES_ORDERS = "سفارش های فروش";
            public const string SHAMSI_CALENDAR = "تقویم";
            public const string SUBSIDARYBOOK = "دفتر معین";
            public const string USERS = "کاربران";
            public const string WAREHOUSES = "انبارها";
        }

        /// <summary>Permission keys of the toolbar's quick buttons.</summary>
        public static class ControlNames
        {
            /// <summary>
            /// These identifiers repeat eight MenuText names but hold different values, each a
            /// shared prefix and a colon before the text. Writing MenuText.PERSON where
            /// ControlNames.PERSON is meant still compiles, but it yields a caption instead of a
            /// key.
            /// </summary>
            public const string CHECKREC = "کامند:چک دریافتی";
            public const string CONTRACT = "کامند:سفارش فروش";
            public const string PERSON = "کامند:تعریف شخص جدید";
            public const string PERSONS = "کامند:فهرست اشخاص";
            public const string PERSON_MEMBER = "کامند:اعضا";
            public const string PRODUCT = "کامند:تعریف کالا";
            public const string PRODUCTS = "کامند:فهرست کالاها";
            public const string SALEINVOICE = "کامند:فاکتور فروش";
        }
    }

    /// <summary>Persian texts of the main window's messages.</summary>
    public static class FormPersianConstants
    {
        public static class ControlText
        {
            public const string CLOSING_APP = "در حال بستن برنامه...";
            /// <summary>
            /// CLOSING_ERROR and OPEN_FORM_ERROR end with a colon and a space so the error detail
            /// can be appended directly.
            /// </summary>
            public const string CLOSING_ERROR = "خطا در بستن برنامه: ";
            public const string EXIT_CONFIRM = "آیا از برنامه خارج می شوید؟";
            public const string OPEN_FORM_ERROR = "خطا در باز کردن فرم: ";
            /// <summary>
            /// The lines are separated by \n and the last has none; concatenating constants is
            /// folded at compile time, so the result is still a const.
            /// </summary>
            public const string SHORTCUT_KEY_HELP =
                "کلیدهای میانبر:\n" +
                "Ctrl+N  افزودن سریع\n" +
                "Ctrl+Tab  زبانه بعدی\n" +
                "Ctrl+Shift+Tab  زبانه قبلی\n" +
                "Ctrl+W  بستن زبانه\n" +
                "Ctrl+Shift+W  بستن همه زبانه ها";
        }
    }

    /// <summary>Titles of the main window's message boxes.</summary>
    public static class ComponentKeys
    {
        /// <summary>
        /// These are titles only; SHAMSI_TITLE_ERROR has the same text as
        /// LangResources.Messages.ErrorTitle, but the two are separate constants.
        /// </summary>
        public const string SHAMSI_TITLE_CONFIRM = "تایید";
        public const string SHAMSI_TITLE_ERROR = "خطا";
        public const string SHORTCUT_KEY_TITLE = "راهنمای کلیدها";
    }
}
