/*
 * Validates a Solar Hijri date string written as yyyy/MM/dd and reports a Persian message for the
 * first check that fails. The checks run in order: empty input, format, numeric parse, month
 * range, day range, then whether the date converts to a Gregorian date.
 */
using System.Text.RegularExpressions;
using Belvivex.App.Utilities.Helpers;

namespace Belvivex.Core.Helpers
{
    /// <summary>
    /// اعتبارسنجی کامل تاریخ شمسی
    /// </summary>
    public static class PersianDateValidator
    {
        /// <summary>
        /// بررسی اینکه آیا تاریخ شمسی معتبر است
        /// </summary>
        public static bool IsValidPersianDate(string date)
        {
            return IsValidPersianDate(date, out _);
        }

        /// <summary>
        /// بررسی اینکه آیا تاریخ شمسی معتبر است با دریافت پیام خطا
        /// </summary>
        public static bool IsValidPersianDate(string date, out string errorMessage)
        {
            // On success the message stays an empty string, never null.
            errorMessage = string.Empty;

            if (string.IsNullOrWhiteSpace(date))
            {
                errorMessage = "تاریخ وارد نشده است.";
                return false;
            }

            // بررسی فرمت yyyy/MM/dd
            if (!Regex.IsMatch(date, @"^\d{4}/\d{2}/\d{2}$"))
            {
                errorMessage = "فرمت تاریخ باید yyyy/MM/dd باشد.";
                return false;
            }

            var parts = date.Split('/');
            // The regex's \d also matches non-ASCII decimal digits such as Persian ones, and
            // int.TryParse rejects those, so such input fails here with the numeric message.
            if (!int.TryParse(parts[0], out var year1) || !int.TryParse(parts[1], out var year2) || !int.TryParse(parts[2], out var year3))
            {
                errorMessage = "تاریخ دارای مقدار عددی معتبر نیست.";
                return false;
            }

            // These parses cannot throw, because the same parts have just parsed successfully.
            int month = int.Parse(parts[1]);
            int day = int.Parse(parts[2]);

            // بررسی محدوده ماه
            if (month < 1 || month > 12)
            {
                errorMessage = "ماه تاریخ باید بین ۱ تا ۱۲ باشد.";
                return false;
            }

            // بررسی محدوده روز
            if (day < 1 || day > 31)
            {
                errorMessage = "روز تاریخ باید بین ۱ تا ۳۱ باشد.";
                return false;
            }

            // بررسی تاریخ واقعی
            try
            {
                // The range checks allow day 31 in every month, so '1402/12/30' passes them and
                // only this conversion decides whether the date exists. A MinValue result and any
                // exception both count as a date that does not exist.
                var gregorian = DateTimeHelper.ToGregorianDate(date);
                if (gregorian == DateTime.MinValue)
                {
                    errorMessage = "تاریخ شمسی وارد شده وجود ندارد.";
                    return false;
                }
            }
            catch
            {
                errorMessage = "تاریخ شمسی وارد شده وجود ندارد.";
                return false;
            }

            return true;
        }
    }
}
