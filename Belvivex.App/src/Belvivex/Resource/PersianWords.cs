/*
 * Holds only compile-time string constants for a Persian date picker: week-day headers and full
 * names, month numbers and names, a number format, separators, captions, font names and parts of
 * control names. There is no state or logic. Const values are copied into the code that uses them
 * when it compiles, so changing one means recompiling that code.
 */
namespace Belvivex.Resource
{
    /// <summary>
    /// Words and formats of the Persian date picker (FrmPersianDatePicker): month names, week-day headers,
    /// captions and the names/tags of its cells, as plain Persian texts.
    /// </summary>
    public static class PersianWords
    {
        // Week-day headers, Saturday first (the column order of the picker).
        public const string SaturdayHeader = "ش";
        /// <summary>
        /// The other one-letter headers follow in column order, Sunday through Friday, so any
        /// change must keep the same seven-column sequence.
        /// </summary>
        public const string SundayHeader = "ی";
        public const string MondayHeader = "د";
        public const string TuesdayHeader = "س";
        public const string WednesdayHeader = "چ";
        public const string ThursdayHeader = "پ";
        public const string FridayHeader = "ج";

        /// <summary>
        /// Full week-day names, in the same Saturday-first order as the headers above; the Tuesday
        /// name contains a space, so it is two words.
        /// </summary>
        public const string PersianWeekDaySaturday = "شنبه";
        public const string PersianWeekDaySunday = "یکشنبه";
        public const string PersianWeekDayMonday = "دوشنبه";
        public const string PersianWeekDayTuesday = "سه شنبه";
        public const string PersianWeekDayWednesday = "چهارشنبه";
        public const string PersianWeekDayThursday = "پنجشنبه";
        public const string PersianWeekDayFriday = "جمعه";

        // Two-digit month numbers (as GetMonth().ToString(DayZeroFormat) gives them) and the month names.
        public const string Month01 = "01";
        /// <summary>
        /// DayZeroFormat pads to at least two digits, so month 2 formats as 02 and matches Month02,
        /// while months 10 to 12 need no padding.
        /// </summary>
        public const string Month02 = "02";
        public const string Month03 = "03";
        public const string Month04 = "04";
        public const string Month05 = "05";
        public const string Month06 = "06";
        public const string Month07 = "07";
        public const string Month08 = "08";
        public const string Month09 = "09";
        public const string Month10 = "10";
        public const string Month11 = "11";
        public const string Month12 = "12";
        /// <summary>
        /// The twelve month names run in calendar order, so Month01 pairs with CapFarwardin and
        /// Month12 with CapEsfand.
        /// </summary>
        public const string CapFarwardin = "فروردین";
        public const string CapOrdibehesht = "اردیبهشت";
        public const string CapKhordad = "خرداد";
        public const string CapTir = "تیر";
        public const string CapMordad = "مرداد";
        public const string CapShahrivar = "شهریور";
        public const string CapMehr = "مهر";
        public const string CapAban = "آبان";
        public const string CapAzar = "آذر";
        public const string CapDey = "دی";
        public const string CapBahman = "بهمن";
        public const string CapEsfand = "اسفند";

        // Formats and separators
        public const string DayZeroFormat = "00";
        public const string Divider = "-";
        public const string LatinDivider = ".";
        /// <summary>
        /// Appending this suffix to a year-and-month text adds a 01 day part; the year suffix below
        /// adds both a 01 month part and a 01 day part.
        /// </summary>
        public const string DatePickerRecentMonthSuffix = "/01";
        public const string DatePickerRecentYearSuffix = "/01/01";

        // Captions
        public const string DatePickerTitle = "انتخاب تاریخ";
        /// <summary>
        /// Font name for the picker's text; HorizontalScrollFont holds the same value as a separate
        /// constant, so either can change on its own.
        /// </summary>
        public const string DatePickerFontName = "Tahoma";
        public const string DatePickerTodayCaption = "امروز";
        public const string DatePickerMonthCaption = "ماه";
        public const string DatePickerRecentMonthCaption = "ابتدای ماه";
        public const string DatePickerRecentYearCaption = "ابتدای سال";
        public const string DatePickerForwardMonthCaption = "ماه بعد";
        public const string DatePickerBackwardMonthCaption = "ماه قبل";
        public const string DatePickerForwardYearCaption = "سال بعد";
        public const string DatePickerBackwardYearCaption = "سال قبل";
        public const string HorizontalScrollFont = "Tahoma";
        public const string HorizontalScrollForward = ">";
        public const string HorizontalScrollBackward = "<";

        // Names and tags of the picker's cells
        public const string PersianDateButtonPrefix = "btnDay";
        /// <summary>
        /// Name prefixes for day buttons, month buttons and empty-day labels; none is a prefix of
        /// another, so a StartsWith test for one never matches the others.
        /// </summary>
        public const string PersianDateMonthButtonPrefix = "btnMonth";
        public const string PersianDateEmptyDayLabelPrefix = "lblEmpty";
        public const string PersianDateEmptyDayLabel = "";
        public const string PersianDateEmptyDayTag = "Empty";
    }
}
