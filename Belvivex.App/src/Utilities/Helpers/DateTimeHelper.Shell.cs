using System.Globalization;

namespace Belvivex.App.Utilities.Helpers
{
    public partial class DateTimeHelper
    {
        // Period kinds that GetPeriodValue / GetPeriodRange take.
        public const string PeriodDays = "day";
        public const string PeriodWeeks = "week";
        public const string PeriodMonths = "month";
        public const string PeriodQuarters = "quarter";
        public const string PeriodYears = "year";

        /// <summary>
        /// First day (00:00) of the Persian month that lies <paramref name="monthsBack"/> months before the
        /// month of <paramref name="date"/> (0 = the month of the date itself).
        /// </summary>
        public static DateTime GetStartOfMonth(DateTime date, int monthsBack = 0)
        {
            var calendar = new PersianCalendar();
            var start = calendar.ToDateTime(calendar.GetYear(date), calendar.GetMonth(date), 1, 0, 0, 0, 0);
            return monthsBack == 0 ? start : calendar.AddMonths(start, -monthsBack);
        }
    }

    /// <summary>Extension forms of the DateTimeHelper conversions (date.ToPersianDate(), text.ToGregorianDate()).</summary>
    public static class DateTimeExtensions
    {
        public static string ToPersianDate(this DateTime date) => DateTimeHelper.ToPersianDate((DateTime?)date);

        public static string ToPersianDate(this DateTime? date) => DateTimeHelper.ToPersianDate(date);

        public static DateTime ToGregorianDate(this string persianDate) => DateTimeHelper.ToGregorianDate(persianDate);

        public static bool TryParsePersianDateToGregorian(this string persianDate, out DateTime gregorianDate) =>
            DateTimeHelper.TryParsePersianDateToGregorian(persianDate, out gregorianDate);
    }
}
