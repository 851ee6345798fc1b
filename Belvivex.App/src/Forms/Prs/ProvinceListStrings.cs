/*
 * Holds the province list's Persian captions, column headers and messages as constants in two
 * classes, Caption and Message.
 */
namespace Belvivex.App.Forms.Prs
{
    /// <summary>Captions and column headers of the province list (FrmProvinceList).</summary>
    internal static class Caption
    {
        /// <summary>
        /// Inside Caption this name is the constant. Elsewhere in the namespace, a bare Message
        /// names the sibling class.
        /// </summary>
        public const string Message = "پیام";
        public const string Confirm = "تایید";
        public const string NoDataExport = "هشدار";
        public const string Row = "ردیف";
        public const string Code = "کد";
        public const string ProvinceName = "استان";
        public const string Description = "توضیحات";
        public const string IsActive = "وضعیت";
        public const string Id = "شماره شناسایی";
    }

    /// <summary>Messages of the province list (FrmProvinceList).</summary>
    internal static class Message
    {
        public const string NoDataAvailable = "داده‌ای برای خروجی وجود ندارد.";
        public const string SelectProvince = "استان موردنظر یافت نشد.";
        /// <summary>
        /// These two messages cover a province still in use: one for persons registered to it, the
        /// other for data in other parts of the program.
        /// </summary>
        public const string CantDeleteProvince = "امکان حذف این استان وجود ندارد، زیرا برای آن هنوز شخصی ثبت شده است.";
        public const string DefaultProvinceError = "رکورد پیش‌فرض «(خالی)» را نمی‌توان حذف کرد.";
        public const string Deleted = "استان با موفقیت حذف شد.";
        public const string AssociationError = "این استان به دلیل ثبت اطلاعاتی در بخش‌های دیگر برنامه، قابل حذف نمی باشد.";
    }
}
