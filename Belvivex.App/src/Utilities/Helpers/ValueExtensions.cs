using System.Globalization;

namespace Belvivex.App.Utilities.Helpers
{
    /// <summary>
    /// Small value conversions the forms call as extensions (text to id, amount display, dates).
    /// </summary>
    public static class ValueExtensions
    {
        /// <summary>The text as a whole number; blank or unreadable text gives 0.</summary>
        public static long AsLong(this string? text)
            => long.TryParse(text?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : 0;

        /// <summary>The amount rounded to whole units with thousands separators (1234567 -> 1,234,567).</summary>
        public static string TripleDigitSplitter(this decimal value)
            => Math.Round(value, 0, MidpointRounding.AwayFromZero).ToString("#,0", CultureInfo.InvariantCulture);

        public static string TripleDigitSplitter(this decimal? value) => (value ?? 0).TripleDigitSplitter();

        public static bool IsNullableValueType(this Type type) => Nullable.GetUnderlyingType(type) != null;

        /// <summary>The date as a Persian (Shamsi) date string.</summary>
        public static string PersianDate(this DateTime date) => DateTimeHelper.ToPersianDate(date);

        /// <summary>The Persian date followed by its day of the week.</summary>
        public static string PersianDateStringWithDayOfWeek(this DateTime date)
            => $"{DateTimeHelper.ToPersianDate(date)} {DateTimeHelper.GetPersianDayOfWeek(date)}";
    }
}
