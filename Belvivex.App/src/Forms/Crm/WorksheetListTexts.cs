/*
 * Constant strings for the worksheet list form: permission keys, period-combo keys with their
 * Persian labels, threshold texts and message texts. PeriodTypes values are what GetDataAsync
 * switches on to set the default date window.
 */
namespace Belvivex.App.Forms.Crm
{
    /// <summary>Permission keys of FrmWorksheetList; each entry returns its own name.</summary>
    internal static class WorksheetListPermissions
    {
        /// <summary>
        /// nameof makes each key equal to its property name, so renaming a property changes the
        /// permission key it stands for.
        /// </summary>
        public static string ExportToExcel => nameof(ExportToExcel);
        public static string ExportToPDF => nameof(ExportToPDF);
        public static string ShowPersonCard => nameof(ShowPersonCard);
        public static string ShowPersonWorksheet => nameof(ShowPersonWorksheet);
        public static string ShowChart => nameof(ShowChart);
        public static string QuickAdd => nameof(QuickAdd);
    }

    /// <summary>Keys of the period combo of the worksheet list.</summary>
    internal static class PeriodTypes
    {
        /// <summary>
        /// Day has no case in GetDataAsync's switch; it falls to the default there and leaves the
        /// list without a lower date bound.
        /// </summary>
        public const string Day = "Day";
        public const string Month = "Month";
        public const string Quarter = "Quarter";
        public const string HalfYear = "HalfYear";
        public const string Year = "Year";
    }

    /// <summary>Persian names of the periods.</summary>
    internal static class PersianDateConstants
    {
        /// <summary>
        /// These labels use the same member names as PeriodTypes, one per key.
        /// </summary>
        public const string Day = "روزانه";
        public const string Month = "ماهانه";
        public const string Quarter = "سه‌ماهه";
        public const string HalfYear = "شش‌ماهه";
        public const string Year = "سالانه";
    }

    /// <summary>Texts of the threshold combo.</summary>
    internal static class AppStrings
    {
        public const string PersianDaysText15 = "۱۵ روز";
        public const string PersianDaysText30 = "۳۰ روز";
        public const string PersianDaysText45 = "۴۵ روز";
        public const string PersianDaysText60 = "۶۰ روز";
        public const string PersianDaysText90 = "۹۰ روز";
        public const string PersianDaysText120 = "۱۲۰ روز";
    }

    internal static class ValidationMessages
    {
        /// <summary>
        /// Ends with a colon and a space so a detail text can follow it.
        /// </summary>
        public const string ErrorLoadingData = "خطا در بارگذاری داده‌ها: ";
        public const string ErrorTitle = "خطا";
    }

    internal static class AccessMessages
    {
        public const string Error = "شما به این بخش دسترسی ندارید";
    }

    internal static class Messages
    {
        public const string Error = "خطا";
    }

    internal static class DialogConstants
    {
        public const string GenericOkButton = "تأیید";
    }
}
