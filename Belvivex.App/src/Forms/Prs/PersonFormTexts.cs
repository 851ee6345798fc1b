/*
 * Holds the person form's Persian texts as compile-time constants: window titles, column headers
 * of the references grid, validation messages and the new/edit questions. Callers use them through
 * these names, so changing a value changes what the form shows.
 */
namespace Belvivex.App.Forms.Prs
{
    /// <summary>
    /// Texts of the person form (FrmPerson).
    /// </summary>
    internal static class PersonFormTexts
    {
        public const string PersonNewForm = "تعریف شخص جدید";
        public const string PersonEditForm = "ویرایش شخص";
        public const string Critical = "خطا";
        public const string Question = "سوال";
        /// <summary>
        /// These column headers belong to the references grid: the row number, the description, and
        /// the name, family name, phone and review result of each reference.
        /// </summary>
        public const string ColNo = "ردیف";
        public const string ColDescription = "توضیحات";
        public const string FrmPerson_ColReferenceName = "نام معرف";
        public const string FrmPerson_ColReferenceFamily = "نام خانوادگی معرف";
        public const string FrmPerson_ColReferencePhone = "تلفن معرف";
        public const string FrmPerson_ColReferenceStudyResult = "نتیجه بررسی";
        public const string FrmPerson_AllReferenceMustIncludeNameStudyResultPhone = "برای هر معرف، تلفن و نتیجه بررسی را وارد کنید.";
        public const string FrmPerson_EnterFullName = "نام کامل شخص را وارد کنید.";
        public const string FrmPerson_ProvincesAndCities = "استان و شهرستان را انتخاب کنید.";
        public const string FrmPerson_SelectAccountTypeText = "نوع حساب شخص را انتخاب کنید.";
        /// <summary>
        /// The limit of 30 is part of the text only; any check that shows this message must use the
        /// same number.
        /// </summary>
        public const string FrmPerson_MaxLength30TaxPayerIdText = "شناسه مالیاتی حداکثر 30 کاراکتر است.";
        public const string FrmPerson_InvalidMobileNumber = "شماره موبایل معتبر نیست.";
        public const string FrmPerson_InvalidPhoneNumber = "شماره تلفن معتبر نیست.";
        public const string FrmPerson_InvalidFaxNumber = "شماره فکس معتبر نیست.";
        /// <summary>
        /// These two questions ask before starting a new person or editing the current one.
        /// </summary>
        public const string FrmPerson_NewPersonQuestion = "آیا می‌خواهید شخص جدیدی تعریف کنید؟";
        public const string FrmPerson_EditPersonQuestion = "آیا می‌خواهید این شخص را ویرایش کنید؟";
    }
}
