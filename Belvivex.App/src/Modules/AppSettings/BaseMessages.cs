/*
 * Holds the Persian message texts of the custom fields settings page as const strings, which are
 * copied into their callers at compile time.
 */
namespace Belvivex.App.Modules.AppSettings
{
    /// <summary>Message texts of the custom fields settings page.</summary>
    public static class BaseMessages
    {
        public const string SelectField = "یک فیلد را انتخاب کنید";
        public const string SelectFieldForDelete = "فیلدی برای حذف انتخاب نشده است";
        public const string DeleteFieldConfirm = "آیا از حذف این فیلد اطمینان دارید؟";
        public const string ConfirmDelete = "تأیید حذف";
        public const string FieldDeleted = "فیلد حذف شد";
        public const string ErrDeleteField = "خطا در حذف فیلد";
        /// <summary>
        /// The value ends in a colon and a space, so any text appended to it starts after that
        /// separator.
        /// </summary>
        public const string ErrCustomFieldsLoad = "خطا در بارگذاری فیلدهای سفارشی: ";
        public const string NotLoggedIn = "کاربر وارد نشده است";
        public const string ChooseFormAndField = "فرم و نام فیلد را وارد کنید";
        public const string FieldEditSaved = "تغییرات فیلد ذخیره شد";
        /// <summary>
        /// Ends in a single space, so appended text stays apart from the message.
        /// </summary>
        public const string ErrSaveField = "خطا در ذخیره فیلد ";
    }
}
