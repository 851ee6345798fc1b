/*
 * Constant texts for the product unit dialog: font, time pattern, captions, column headers,
 * validation messages and duplicate-entry messages. The two unique index names sit beside the
 * duplicate messages for code and name, and a generic text covers any other duplicate.
 */
namespace Belvivex.App.Forms
{
    /// <summary>
    /// Texts of the unit-of-measure dialog (FrmProductUnit).
    /// </summary>
    internal static class Exhibition
    {
        public const string Font = "Tahoma";
        /// <summary>
        /// Despite its name this is a 24-hour hours:minutes time pattern with no date part.
        /// </summary>
        public const string DateShortFormat = "HH:mm";

        public const string ProductUnit = "واحد کالا";
        public const string UnitAdd = "ثبت واحد جدید";
        public const string UnitEditTitle = "ویرایش واحد ";
        /// <summary>
        /// Unlike its neighbours this value is a plain key, not a Persian caption.
        /// </summary>
        public const string UnitSave = "UnitSave";
        public const string NotAssigned = "نامشخص";

        public const string Id = "شناسه";
        public const string UnitCode = "کد واحد";
        public const string ProductName = "نام واحد";
        public const string DescriptionText = "توضیحات";
        public const string CodeInTax = "کد در سامانه مودیان";
        public const string NameInTax = "نام در سامانه مودیان";
        public const string IsActive = "فعال";
        public const string IsDefault = "پیش‌فرض";
        public const string InsertedBy = "ثبت کننده";
        public const string UpdatedBy = "ویرایش کننده";
        public const string Date = "تاریخ ثبت";
        public const string InsertTime = "زمان ثبت";
        public const string UpdateDate = "تاریخ ویرایش";
        public const string UpdateTime = "زمان ویرایش";
        public const string Save = "ذخیره";
        public const string Cancel = "انصراف";

        public const string ValidateEnterUnitName = "نام واحد را وارد کنید.";
        public const string ValidateEnterUnitCode = "کد واحد را وارد کنید.";
        /// <summary>
        /// These length limits (50, 200, 100 and 100) exist only as message text here; the
        /// constants enforce nothing themselves.
        /// </summary>
        public const string ValidateUnitNameLength = "نام واحد حداکثر 50 کاراکتر است.";
        public const string ValidateUnitDescriptionLength = "توضیحات حداکثر 200 کاراکتر است.";
        public const string ValidateUnitCodeInTaxLength = "کد سامانه مودیان حداکثر 100 کاراکتر است.";
        public const string ValidateUnitNameInTaxLength = "نام سامانه مودیان حداکثر 100 کاراکتر است.";
        public const string InputError = "خطای ورودی";
        public const string SaveSuccess = "اطلاعات با موفقیت ذخیره شد.";
        public const string Success = "موفق";

        // Names of the unique indexes on prd.Units (see the Units entity).
        public const string UnitCodeIndexName = "UQ_Unit_Code";
        public const string UnitNameIndexName = "UQ_Unit_Name";
        public const string DuplicateMessageCode = "این کد واحد قبلاً ثبت شده است.";
        public const string DuplicateMessageName = "این نام واحد قبلاً ثبت شده است.";
        public const string DuplicateMessageGeneric = "اطلاعات تکراری است.";
        public const string UnitConstraintError = "این واحد در بخش‌های دیگر استفاده شده است.";
        /// <summary>
        /// Both end with a colon and a space so a detail text can follow them.
        /// </summary>
        public const string DBError = "خطای پایگاه داده: ";
        public const string GeneralError = "خطا: ";
    }
}
