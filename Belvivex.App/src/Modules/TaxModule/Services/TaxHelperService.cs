namespace Belvivex.App.Modules.TaxModule.Services
{
    /// <summary>
    /// کمک‌سرویس مالیاتی برای محاسبات مشترک (INSR/ماده 9 و ...)
    /// </summary>
    public class TaxHelperService : ITaxHelperService
    {
        /// <summary>
        /// تعیین INSR طبق قانون سامانه مالیاتی:
        /// - اگر INDATIM (تاریخ صورتحساب) بیش از 12 روز قبل از زمان ارسال باشد → طبق ماده 9 → INSR = 1
        /// - در غیر این صورت null برمی‌گردد.
        /// </summary>
        public int? CalculateInsr(long indatimUnixMs)
        {
            if (IsArticle9(indatimUnixMs))
                return 1;

            return null;
        }

        /// <summary>
        /// بررسی اینکه آیا صورتحساب طبق ماده ۹ است یا خیر.
        /// شرط: فاصله بیشتر از ۱۲ روز.
        /// </summary>
        public bool IsArticle9(long indatimUnixMs)
        {
            var salesDate = DateTimeOffset.FromUnixTimeMilliseconds(indatimUnixMs);
            // Measured against the current UTC clock, so the result changes as time passes; a
            // future date gives a negative difference.
            var diffDays = (DateTimeOffset.UtcNow - salesDate).TotalDays;

            // Strictly more than 12 days: exactly 12.0 gives false, 12.5 gives true.
            return diffDays > 12;
        }

        /// <summary>Today's Persian date, yyyy/MM/dd (the fixed-width form InvoiceFdate sorts by).</summary>
        public static string GetCurrentPersianDate()
        {
            var pc = new System.Globalization.PersianCalendar();
            var now = DateTime.Now;
            return $"{pc.GetYear(now):0000}/{pc.GetMonth(now):00}/{pc.GetDayOfMonth(now):00}";
        }
    }
}
