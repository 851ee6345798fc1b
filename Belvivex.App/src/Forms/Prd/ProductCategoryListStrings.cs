/*
 * Gathers the fixed strings of the product category list as compile-time constants: Persian
 * captions and messages, Latin column and permission names, and a few separators and font
 * families. Nothing is computed here; callers join message halves and prefixes with their own
 * text. SharedConst nests a loading caption, a log prefix and a file extension.
 */
namespace Belvivex.App.Forms.Prd
{
    /// <summary>
    /// Texts, column names and permission keys of the product category list (FrmProductCategoryList).
    /// Column names equal the property names of the rows the list binds.
    /// </summary>
    internal static class ProductCategoryListStrings
    {
        internal static class SharedConst
        {
            /// <summary>
            /// Same loading caption as LanguageManager.Texts.Loading.
            /// </summary>
            public const string FormUiLoadingTimeoutInSeconds = "در حال بارگذاری ...";
            public const string UiCriticalErrorLogPrefix = "خطا در بارگذاری گروه‌های کالا";
            /// <summary>
            /// Includes the leading dot, so "groups" + XlsxExtension gives "groups.xlsx".
            /// </summary>
            public const string XlsxExtension = ".xlsx";
        }

        public const string Empty = "";
        public const string DateSeparator = "/";
        /// <summary>
        /// HyphenSeparator and TradeCodeNumberSeparator hold the same "-" as separate constants, so
        /// changing one leaves the other as it is.
        /// </summary>
        public const string HyphenSeparator = "-";
        public const string TradeCodeNumberSeparator = "-";
        /// <summary>
        /// FontFamilyMain equals LanguageManager.Texts.FontMain; both are family names only, with
        /// no size or style.
        /// </summary>
        public const string FontFamilyMain = "Tahoma";
        public const string FontFamilyVazirmatn = "Vazirmatn";

        public const string ProductCategoryListFormName = "FrmProductCategoryList";
        public const string ProductCategoryListFormTitle = "گروه‌های کالا";
        public const string ProductCategoryTitle = "گروه‌های کالا";
        public const string DataGridName = "DgvList";
        public const string ToolbarName = "Toolbar";
        public const string DefaultNewProductCategoryName = "گروه جدید";
        public const string DefaultCaptionTitle = "خطا";

        /// <summary>
        /// Permission keys are Latin strings; the export key's value is "ProductCategoryExcel", not
        /// the constant's own name.
        /// </summary>
        public const string ProductCategoryAddPermission = "ProductCategoryAdd";
        public const string ProductCategoryDeletePermission = "ProductCategoryDelete";
        public const string ProductCategoryViewPermission = "ProductCategoryView";
        public const string ProductCategoryEditPermission = "ProductCategoryEdit";
        public const string ProductCategoryExportExcelPermission = "ProductCategoryExcel";

        /// <summary>
        /// Each ColumnName is paired with a ColumnHeader of the same prefix: the name is a Latin
        /// identifier and the header is Persian text, e.g. "Level" with the level caption.
        /// </summary>
        public const string RowNoColumnName = "RowNo";
        public const string RowNoColumnHeader = "ردیف";
        public const string NameColumnName = "Name";
        public const string NameColumnHeader = "نام گروه";
        public const string FullNameColumnName = "FullName";
        public const string FullNameColumnHeader = "نام کامل";
        public const string DescriptionColumnName = "Description";
        public const string DescriptionColumnHeader = "توضیحات";
        public const string IsActiveColumnName = "IsActive";
        public const string IsActiveColumnHeader = "فعال";
        public const string LevelColumnName = "Level";
        public const string LevelColumnHeader = "سطح";
        public const string IdColumnName = "Id";
        /// <summary>
        /// The ButtonColumn constants are three strings: a name, a header and a separate Text
        /// value.
        /// </summary>
        public const string ButtonColumnName = "AddChild";
        public const string ButtonColumnHeader = "زیرگروه";
        public const string ButtonColumnText = "افزودن";
        /// <summary>
        /// These are column type tags; the boolean tag's value is "Check", not "Bool".
        /// </summary>
        public const string NumberColumnType = "Number";
        public const string TextColumnType = "Text";
        public const string BoolColumnType = "Check";

        /// <summary>
        /// The X and Y messages are two halves placed around a group name as X + name + Y, which
        /// gives the name inside «…» with the question after it.
        /// </summary>
        public const string ConfirmDeleteSelectedItemXMessage = "آیا از حذف گروه «";
        public const string ConfirmDeleteSelectedItemYMessage = "» اطمینان دارید؟";
        public const string DeleteConfirmationCaption = "تایید حذف";
        public const string DeleteNoSelectedItemMessage = "گروه انتخاب شده یافت نشد.";
        public const string DeleteSuccessfulMessage = "گروه با موفقیت حذف شد.";
        public const string DeleteSuccessfulCaption = "عملیات موفق";
        public const string ProductCategoryDeleteHasChildrenErrorMessage = "این گروه زیرگروه دارد و قابل حذف نیست.";
        public const string ProductCategoryDeleteHasProductsErrorMessage = "برای این گروه کالا ثبت شده است و قابل حذف نیست.";
        public const string ProductCategoryDeleteDbErrorMessage = "این گروه به دلیل ثبت اطلاعات در بخش‌های دیگر قابل حذف نیست.";
        public const string ProductCategoryParentNotFoundMessage = "گروه والد یافت نشد.";
        public const string ProductCategoryMaxLevelExceededMessage = "تعداد سطوح گروه‌بندی از حد مجاز بیشتر است.";
        public const string NoDataToExportMessage = "داده‌ای برای خروجی وجود ندارد.";
        public const string NoDataToExportCaption = "هشدار";

        /// <summary>
        /// These prefixes end in a colon and a space so error text can follow directly; the
        /// Ui…LogPrefix values below have no trailing colon.
        /// </summary>
        public const string LoadFormErrorPrefix = "خطای بارگذاری: ";
        public const string FormLoadErrorPrefix = "خطا در بارگیری گروه‌ها: ";
        public const string FormSaveErrorPrefix = "خطا در ذخیره اطلاعات: ";
        public const string AddErrorPrefix = "خطا در افزودن گروه: ";
        public const string DeleteErrorPrefix = "خطا در حذف گروه: ";
        public const string PdfExportErrorPrefix = "خطا در ایجاد فایل PDF: ";
        public const string ExcelExportErrorPrefix = "خطا در ایجاد فایل اکسل: ";
        public const string UiAddErrorLogPrefix = "خطا در افزودن گروه";
        public const string UiDeleteErrorLogPrefix = "خطا در حذف گروه";
        public const string UiViewErrorLogPrefix = "خطا در نمایش گروه";
        public const string UiEditErrorLogPrefix = "خطا در ویرایش گروه";
        public const string UiRefreshListErrorLogPrefix = "خطا در بازخوانی لیست";
        public const string UiLiveSearchErrorLogPrefix = "خطا در جستجو";
        public const string UiCancelSearchErrorLogPrefix = "خطا در لغو جستجو";
    }
}
