/*
 * Keeps the Persian texts of the product form as compile-time constants in three groups: window
 * captions, load and save error messages, and messages for fields that are required or invalid.
 */
namespace Belvivex.App.Utilities.Constants
{
    /// <summary>
    /// Texts of the product form (FrmProduct): captions, validation and error messages.
    /// </summary>
    internal static class Captions
    {
        public const string concreteNewArticle = "تعریف کالای جدید";
        /// <summary>
        /// This caption and the edit caption both end with a dash and a space, so any text that
        /// follows is appended directly and needs no separator of its own.
        /// </summary>
        public const string concreteReadOnly = "نمایش کالا - ";
        public const string concreteUpdateArticle = "ویرایش کالا - ";
        public const string msgWaitForLoading = "در حال بارگذاری ...";
        public const string error = "خطا";
        public const string warning = "هشدار";
        /// <summary>
        /// Ends with a colon, so the failure detail can be placed right after it.
        /// </summary>
        public const string msgProductImageLoadFailed = "خطا در بارگذاری تصویر کالا:";
        public const string msgErrorLoadingProduct = "خطا در بارگذاری کالا";
        public const string msgErrorSavingProduct = "خطا در ذخیره کالا";
        public const string msgErrorAddingProduct = "خطا در افزودن کالا";
        public const string msgErrorSelectingProductType = "خطا در انتخاب نوع کالا";
        public const string msgErrorSelectingUnit = "خطا در انتخاب واحد";
        public const string msgErrorSelectingDefaultUnit = "خطا در انتخاب واحد پیش‌فرض";
        public const string msgErrorSelectingTaxGroup = "خطا در انتخاب گروه مالیاتی";
        /// <summary>
        /// The validation messages below are full sentences ending in a period, while the error
        /// captions above end without one.
        /// </summary>
        public const string ProductTypeCannotBeEmpty = "نوع کالا را انتخاب کنید.";
        public const string FloatAccountTypeCannotBeEmpty = "نوع حساب شناور را انتخاب کنید.";
        public const string ArticleCodeCannotBeEmpty = "کد کالا را وارد کنید.";
        public const string ArticleNameCannotBeEmpty = "نام کالا را وارد کنید.";
        public const string UnitCannotBeEmpty = "واحد اصلی را انتخاب کنید.";
        public const string DefaultUnitCannotBeEmpty = "واحد پیش‌فرض را انتخاب کنید.";
        public const string OrderPointInvalid = "نقطه سفارش معتبر نیست.";
    }
}
