/*
 * Holds the Persian texts of the product forms as constants plus a lookup table. Message keys come
 * from Constants, whose values equal their own identifiers, so GetMessage(Constants.CODE) looks up
 * "CODE" in Messages and returns the product-code label. Texts groups fixed captions, titles,
 * control names and error texts as nested constants, and FormattingDataTypes lists the formatting
 * kinds of the product list grid.
 */
namespace Belvivex.App.Forms.Prd
{
    /// <summary>
    /// Texts of the product forms: <see cref="Texts"/> for the unit conversion dialog, and
    /// <see cref="GetMessage"/> for the message keys (<see cref="Constants"/>) of the product list.
    /// </summary>
    internal static class LanguageManager
    {
        /// <summary>
        /// Built with indexer assignments, so a repeated key overwrites the earlier entry instead
        /// of throwing. The dictionary uses the default case-sensitive ordinal comparer, so "code"
        /// finds nothing and GetMessage returns "code" unchanged. A null key returns null without
        /// reaching TryGetValue, which would throw on null.
        /// </summary>
        private static readonly Dictionary<string, string> Messages = new()
        {
            [Constants.NA] = "خطا",
            [Constants.ERR_LOAD] = "خطا در بارگذاری اطلاعات: ",
            [Constants.CODE] = "کد کالا",
            [Constants.BARCODE] = "بارکد",
            [Constants.TAXNUMBER] = "شناسه مالیاتی",
            [Constants.PRODUCTNAME] = "نام کالا",
            [Constants.SALEUNIT1] = "واحد فروش ۱",
            [Constants.PRICE1] = "قیمت ۱",
            [Constants.SALEUNIT2] = "واحد فروش ۲",
            [Constants.PRICE2] = "قیمت ۲",
            [Constants.DEFAULTTAXACCOUNT] = "حساب مالیات پیش‌فرض",
            [Constants.STOCKUNIT] = "واحد انبار",
            [Constants.CURRENCYSYMBOL] = "واحد پول",
            [Constants.USE_IN_QR_MENU] = "منوی QR",
        };

        /// <summary>The message text of a key; an unknown key is returned as it is.</summary>
        public static string GetMessage(string key) => key != null && Messages.TryGetValue(key, out var text) ? text : key;

        /// <summary>
        /// All members are const, so their values are compiled into every place that uses them.
        /// </summary>
        internal static class Texts
        {
            public const string FontMain = "Tahoma";
            public const string Loading = "در حال بارگذاری ...";
            public const string NAString = "-";
            public const string Label = "انتخاب کالا";
            public const string Unit = "انتخاب واحد";
            /// <summary>
            /// Unlike the Persian captions around it, this value is a Latin key rather than display
            /// text, as are the window, panel and control names below.
            /// </summary>
            public const string PermissionProductUnitConversionEdit = "Prd26";

            public const string ProductUnitConversionWindow = "FrmProductUnitConversion";
            public const string ProductUnitConversionWindowTitle = "ضریب تبدیل واحد کالا";
            public const string ProductUnitConversionCreateTitle = "ثبت ضریب تبدیل جدید";
            /// <summary>
            /// The edit and info titles end with a space while the create title does not, so text
            /// appended to them stays separated.
            /// </summary>
            public const string ProductUnitConversionEditTitle = "ویرایش ضریب تبدیل ";
            public const string ProductUnitConversionInfoTitle = "نمایش ضریب تبدیل ";
            public const string InventoryUnitConversionInfoBox = "pnlInventorySelectorPanel";

            public const string ColumnId = "شناسه";
            public const string ColumnCode = "کد";
            public const string ColumnNameEnglish = "نام انگلیسی";
            public const string ColumnNameAlias = "نام مستعار";

            public const string ControlCode = "txtCode";
            public const string ControlConversionRate = "txtConversionRate";
            public const string ControlDescription = "txtDescription";
            public const string ControlUnitName = "txtUnitName";
            public const string ControlVariableInventoryCode = "txtInventoryCode";
            public const string ControlVariableInventoryName = "txtInventoryName";
            public const string ControlVariableInventoryUnit = "txtInventoryUnitName";
            public const string ButtonFindUnit = "btnFindUnit";
            /// <summary>
            /// ButtonFindInventory carries the same text as Label.
            /// </summary>
            public const string ButtonFindInventory = "انتخاب کالا";
            public const string ButtonFind = "انتخاب";
            public const string ButtonSave = "ذخیره";
            public const string ButtonClose = "بستن";
            public const string CheckBoxIsActive = "فعال";
            public const string LabelCode = "کد";
            public const string LabelConversionRate = "ضریب تبدیل";
            public const string LabelDescription = "توضیحات";

            public const string ErrorMessageBoxTitle = "خطا";
            public const string WarningMessageBoxTitle = "هشدار";
            public const string SuccessMessageBoxTitle = "موفق";
            public const string ErrorFindInventory = "خطا در انتخاب کالا";
            public const string ErrorFindUnit = "خطا در انتخاب واحد";
            public const string ErrorSave = "خطا در ذخیره";
            /// <summary>
            /// This text and the save error text end in a colon and a space, so a message can be
            /// appended to them directly.
            /// </summary>
            public const string ExceptionMessageBoxText = "خطا: ";
            public const string DataNotFoundInDatabaseMessageBoxText = "اطلاعات در پایگاه داده یافت نشد.";
            public const string EmptyCodeMessageBoxText = "کد را وارد کنید.";
            public const string EmptyConversionRateMessageBoxText = "ضریب تبدیل را وارد کنید.";
            public const string InvalidConversionRateMessageBoxText = "ضریب تبدیل معتبر نیست.";
            public const string EmptyInventoryMessageBoxText = "کالا و واحد را انتخاب کنید.";
            public const string ProductUnitConversionSaveMessageBoxText = "ضریب تبدیل با موفقیت ذخیره شد.";
            public const string ProductUnitConversionSaveErrorMessageBoxText = "خطا در ذخیره ضریب تبدیل: ";
        }
    }

    /// <summary>Message keys and form keys of the product list.</summary>
    internal static class Constants
    {
        /// <summary>
        /// nameof makes each value equal its own identifier, e.g. NA is "NA". Renaming a constant
        /// therefore changes its key; Messages follows the change automatically, but a literal key
        /// string used elsewhere would not.
        /// </summary>
        public const string NA = nameof(NA);
        public const string ERR_LOAD = nameof(ERR_LOAD);
        public const string CODE = nameof(CODE);
        public const string BARCODE = nameof(BARCODE);
        public const string TAXNUMBER = nameof(TAXNUMBER);
        public const string PRODUCTNAME = nameof(PRODUCTNAME);
        public const string SALEUNIT1 = nameof(SALEUNIT1);
        public const string PRICE1 = nameof(PRICE1);
        public const string SALEUNIT2 = nameof(SALEUNIT2);
        public const string PRICE2 = nameof(PRICE2);
        public const string DEFAULTTAXACCOUNT = nameof(DEFAULTTAXACCOUNT);
        public const string STOCKUNIT = nameof(STOCKUNIT);
        public const string CURRENCYSYMBOL = nameof(CURRENCYSYMBOL);
        public const string USE_IN_QR_MENU = nameof(USE_IN_QR_MENU);
        /// <summary>Form key of the product form in the custom-fields tables.</summary>
        public const string F_PRD = "FrmProduct";
    }

    /// <summary>Kinds of column formatting in the product list grid.</summary>
    internal enum FormattingDataTypes
    {
        /// <summary>
        /// With no explicit values, DEFAULT is 0, BOOLEAN 1, BIGINT 2 and DATETIME 3, and
        /// default(FormattingDataTypes) is DEFAULT; reordering the members renumbers them.
        /// </summary>
        DEFAULT,
        BOOLEAN,
        BIGINT,
        DATETIME
    }
}
