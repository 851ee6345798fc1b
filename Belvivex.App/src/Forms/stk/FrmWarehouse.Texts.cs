/*
 * Holds the fixed Persian texts of the warehouse definition form, plus the permission key used
 * with its save, as compile-time constants that callers read by name. Because these are const, the
 * compiler copies each value into the code that reads it. A changed text therefore reaches that
 * code only once that code is rebuilt. Several constants share a text, and many are prefixes or
 * halves that only read correctly once more text is joined on.
 */
namespace Belvivex.App.Forms.stk
{
    /// <summary>
    /// متن‌های فرم تعریف انبار
    /// </summary>
    internal static class Language
    {
        public const string BRANCH_ADD_TITLE = "تعریف انبار جدید";
        /// <summary>
        /// The edit and view titles end with a colon and a space, so the warehouse name is appended
        /// after them. The add title is complete on its own.
        /// </summary>
        public const string BRANCH_EDIT_TITLE = "ویرایش انبار: ";
        public const string Locale_View = "مشاهده انبار: ";
        /// <summary>
        /// Texts ending in ": " are prefixes for an exception's message. For example,
        /// Error_SavingData followed by a message such as "timeout" reads as one line.
        /// </summary>
        public const string Locale_Form_Open_Error = "خطا در باز کردن فرم انبار: ";
        public const string Locale_Close = "بستن";
        public const string ERROR_TITLE = "خطا";
        public const string VALIDATION_TITLE = "بررسی اطلاعات";
        public const string SUCCESS_TITLE = "ذخیره";
        public const string BRANCH_NAME_REQUIRED = "نام انبار را وارد کنید.";
        public const string BRANCH_NAME_MAX_LENGTH = "نام انبار طولانی‌تر از حد مجاز است.";
        public const string BRANCH_ADDRESS_MAX_LENGTH = "نشانی انبار طولانی‌تر از حد مجاز است.";
        public const string RECORD_SAVED = "انبار با موفقیت ذخیره شد.";
        public const string BRANCH_SAVE_ERROR = "خطا در ذخیره انبار: ";
        public const string Code = "کد";
        public const string Name = "نام انبار";
        public const string Description = "توضیحات";
        public const string Id = "شناسه";
        public const string IsActive = "فعال";
        public const string RowNo = "ردیف";
        public const string SortIndex = "ترتیب";
        public const string Font_Family_Name = "Tahoma";
        /// <summary>
        /// "0" is a .NET custom numeric format: a whole number with no group separator. For
        /// example, 12345 prints as "12345" and 12.6 rounds to "13".
        /// </summary>
        public const string Format_Integer_No_Separator = "0";
        public const string UnitName_Default = "انبار";
        /// <summary>
        /// Question_DeleteWarehouse and QuestionMark are the two halves of one question, each with
        /// a space at the join. The warehouse name goes between them to form "Should warehouse X be
        /// deleted?".
        /// </summary>
        public const string Question_DeleteWarehouse = "آیا انبار ";
        public const string QuestionMark = " حذف شود؟";
        public const string VerifyAction = "تایید عملیات";
        public const string Message_CannotDeleteMainWarehouse = "انبار اصلی قابل حذف نیست.";
        public const string Message_CannotDeleteWarehouse = "این انبار در اسناد استفاده شده و قابل حذف نیست.";
        public const string Message_DataEmptyForSave = "داده‌ای برای ذخیره وجود ندارد.";
        public const string SaveDataTitle = "ذخیره اطلاعات";
        public const string Text_Warehouse = "انبارها";
        public const string ExcelExtensionDefault = ".xlsx";
        public const string Warehouse_List = "فهرست انبارها";
        public const string WarehouseDeletedSuccessfully = "انبار حذف شد.";
        public const string InformationTitle = "اطلاعات";
        public const string Error_Title = "خطا";
        public const string Error_DeletingData = "خطا در حذف اطلاعات: ";
        public const string Error_ExportExcel = "خطا در خروجی اکسل: ";
        public const string Error_ExportPDF = "خطا در خروجی PDF: ";
        public const string Error_ExportingData = "خطا در خروجی گرفتن از اطلاعات: ";
        public const string Error_FormClosing = "خطا در بستن فرم: ";
        /// <summary>
        /// Error_LoadingUnitsData and Error_Loading_Data hold the same text, as do ERROR_TITLE and
        /// Error_Title. Editing one member of a pair leaves the other unchanged.
        /// </summary>
        public const string Error_LoadingUnitsData = "خطا در بارگذاری اطلاعات: ";
        public const string Error_Loading_Data = "خطا در بارگذاری اطلاعات: ";
        public const string Error_SavingData = "خطا در ذخیره اطلاعات: ";
        public const string UnitNotFound = "انبار یافت نشد.";
    }

    /// <summary>
    /// کلیدهای دسترسی فرم‌های انبار
    /// </summary>
    internal static class Permissions
    {
        /// <summary>
        /// Callers see only the string value. Renaming the constant keeps behaviour, but editing
        /// the string changes the key being checked.
        /// </summary>
        public const string STK_WAREHOUSE_SAVE = "Stk_Warehouse_Save";
    }
}
