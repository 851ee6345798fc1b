using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Helpers;
using Microsoft.EntityFrameworkCore;
using System;
using System.Globalization;
using System.Linq;
namespace Belvivex.App.Utilities.Helpers
{
    /// <summary>
    /// Persian-calendar conversion and formatting. Dates pass between members as "yyyy/MM/dd"
    /// strings holding Persian year, month and day. Month and day are written with two digits; the
    /// year is not padded.
    /// </summary>
    public partial class DateTimeHelper
    {
        private static PersianCalendar _persianCalendar = new PersianCalendar();
        private readonly IDbContextFactory<DBContext> _dbContextFactory;

        public DateTimeHelper(IDbContextFactory<DBContext> dbContextFactory)
        {
            _dbContextFactory = dbContextFactory;
        }
        public static readonly string[] PersianSeasons = new string[]
        {
            "فصل اول", "فصل دوم", "فصل سوم", "فصل چهارم"
        };
        /// <summary>
        /// زمان جاری سرور
        /// </summary>
        public static DateTime GetServerDateTime(DBContext context)
        {
            // Any failure falls back to the local clock and is only logged, so callers cannot tell
            // server time from client time. GETDATE() gives the SQL Server's local time, not UTC.
            try
            {
               // FirstOrDefault gives default(DateTime), which is DateTime.MinValue, when the
               // query returns no row.
               return context.Database.SqlQueryRaw<DateTime>("SELECT GETDATE() AS Value").FirstOrDefault();
                
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "دریافت تاریخ سرور");
                return DateTime.Now;
            }
        }
        /// <summary>
        /// تبدیل تاریخ میلادی به شمسی (فقط تاریخ)
        /// </summary>
        /// <param name="dateTime">تاریخ میلادی</param>
        /// <returns>تاریخ شمسی به فرمت yyyy/mm/dd</returns>
        public static string ToPersianDate(DateTime? dateTime)
        {
            // This overload has no guard for DateTime.MinValue. PersianCalendar throws
            // ArgumentOutOfRangeException for dates before its supported minimum in the year 622,
            // and that exception reaches the caller.
            if (dateTime == null)
                return string.Empty;

            // Year 1403, month 1 and day 5 give "1403/01/05".
            return $"{_persianCalendar.GetYear(dateTime.Value)}/{_persianCalendar.GetMonth(dateTime.Value).ToString("00")}/{_persianCalendar.GetDayOfMonth(dateTime.Value).ToString("00")}";
        }
        /// <summary>
        ///  تبدیل تاریخ میلادی به شمسی (فقط تاریخ)
        /// </summary>
        public static string ToPersianDate(DateTime? dateTime, string defaultValue)
        {
          // MinValue and MaxValue serve as "no date" markers, and PersianDateToDateTime returns
          // MinValue on failure. Both therefore map to defaultValue instead of a year.
          if (dateTime == null || dateTime == DateTime.MinValue || dateTime == DateTime.MaxValue)
                return defaultValue;

            // A conversion error also gives defaultValue. Unlike ToPersianDateTime, nothing is
            // logged here.
            try
            {
                int year = _persianCalendar.GetYear(dateTime.Value);
                int month = _persianCalendar.GetMonth(dateTime.Value);
                int day = _persianCalendar.GetDayOfMonth(dateTime.Value);

                return $"{year}/{month:00}/{day:00}";
            }
            catch
            {
                return defaultValue;
            }
        }
        /// <summary>
        /// تبدیل تاریخ میلادی به شمسی (با زمان)
        /// </summary>
        /// <param name="dateTime">تاریخ میلادی</param>
        /// <param name="includeSeconds">شامل ثانیه شود</param>
        /// <returns>تاریخ شمسی به فرمت yyyy/mm/dd HH:mm</returns>
        public static string ToPersianDateTime(DateTime? dateTime, bool includeSeconds = false, string defaultValue = "")
        {
            if (dateTime == null || dateTime == DateTime.MinValue || dateTime == DateTime.MaxValue)
                return defaultValue;

            try
            {
                int year = _persianCalendar.GetYear(dateTime.Value);
                int month = _persianCalendar.GetMonth(dateTime.Value);
                int day = _persianCalendar.GetDayOfMonth(dateTime.Value);

                // The ':' in these custom formats is replaced by the current culture's time
                // separator.
                string time = includeSeconds ?
                    dateTime.Value.ToString("HH:mm:ss") :
                    dateTime.Value.ToString("HH:mm");
                return $"{year}/{month:00}/{day:00} {time}";
            }
            catch(Exception ex)
            {
                AppLogger.LogError(ex, "تابع ToPersianDateTime");
                return defaultValue;
            }
        }
        /// <summary>
        /// تبدیل تاریخ شمسی به میلادی
        /// </summary>
        /// <param name="persianDateString">تاریخ شمسی به فرمت yyyy/mm/dd</param>
        /// <returns>تاریخ میلادی</returns>
        public static DateTime ToGregorianDate(string persianDateString)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(persianDateString))
                    throw new ArgumentException("تاریخ شمسی نامعتبر است");

                // Direction marks become '/', so a mark standing in place of a separator splits
                // like one. A mark next to an existing '/' leaves an empty part, and the
                // three-part check then fails.
                persianDateString = persianDateString.Trim()
                    .Replace("\u200E", "/").Replace("\u200F", "/");

                var parts = persianDateString.Split('/');
                if (parts.Length != 3)
                    throw new ArgumentException("فرمت تاریخ شمسی نامعتبر است. باید yyyy/mm/dd باشد");

                if (!int.TryParse(parts[0], out int year))
                    throw new ArgumentException("سال نامعتبر است");

                if (!int.TryParse(parts[1], out int month))
                    throw new ArgumentException("ماه نامعتبر است");

                if (!int.TryParse(parts[2], out int day))
                    throw new ArgumentException("روز نامعتبر است");

                // اعتبارسنجی بازه‌های تاریخ
                if (month < 1 || month > 12)
                    throw new ArgumentException("ماه باید بین 1 تا 12 باشد");

                // This is only a coarse bound; the exact month length is checked against the year
                // below. Months 1–6 have 31 days, months 7–11 have 30, and month 12 has 29 or 30
                // depending on leap year.
                if (day < 1 || day > 31)
                    throw new ArgumentException("روز باید بین 1 تا 31 باشد");

                // بررسی تعداد روزهای ماه
                PersianCalendar persianCalendar = new PersianCalendar();
                // GetDaysInMonth throws for a year outside PersianCalendar's range. That is caught
                // below like the other errors.
                int daysInMonth = persianCalendar.GetDaysInMonth(year, month);

                if (day > daysInMonth)
                    throw new ArgumentException($"ماه {month} دارای {daysInMonth} روز است");

                // تبدیل به تاریخ میلادی
                DateTime gregorianDate = persianCalendar.ToDateTime(year, month, day, 0, 0, 0, 0);

                return gregorianDate;
            }
            catch (Exception ex)
            {
                // Every failure, including the validation errors above, is logged and rethrown as
                // ArgumentException with a prefixed message. The original exception is kept as
                // InnerException.
                AppLogger.LogError(ex);
                throw new ArgumentException("خطا در تبدیل تاریخ: " + ex.Message, ex);
            }
        }
        /// <summary>
        /// دریافت تاریخ شمسی جاری
        /// </summary>
        /// <returns>تاریخ شمسی جاری به فرمت yyyy/mm/dd</returns>
        public static string GetCurrentPersianDate()
        {
            return ToPersianDate(DateTime.Now);
        }
        /// <summary>
        /// تبدیل تاریخ شمسی به تاریخ میلادی
        /// </summary>
        /// <param name="persianDate">تاریخ شمسی به فرمت yyyy/mm/dd</param>
        /// <returns>تاریخ میلادی</returns>
        public static DateTime PersianDateToDateTime(string persianDate)
        {
            // This method never throws. Empty input, the "0000" and "1700" prefixes, year 0 and
            // any parse or range error all give DateTime.MinValue, which callers must treat as "no
            // date". Direction marks are not stripped here, so input containing them also gives
            // MinValue.
            try
            {
                // بررسی ورودی
                if (string.IsNullOrEmpty(persianDate) ||
              persianDate.StartsWith("0000") ||
              persianDate.StartsWith("1700"))
                {
                    return DateTime.MinValue;
                }

                // تقسیم تاریخ به اجزای سال، ماه و روز
                string[] parts = persianDate.Split('/');
                if (parts.Length != 3)
                {
                    throw new ArgumentException("فرمت تاریخ شمسی باید به صورت yyyy/mm/dd باشد");
                }
                int year = int.Parse(parts[0]);
                int month = int.Parse(parts[1]);
                int day = int.Parse(parts[2]);
                if (year == 0)
                {
                    return DateTime.MinValue;
                }
                // تبدیل به تاریخ میلادی
                return _persianCalendar.ToDateTime(year, month, day, 0, 0, 0, 0);
            }
            catch
            {
                return DateTime.MinValue;
            }
        }
        /// <summary>
        /// دریافت نام فارسی ماه
        /// </summary>
        /// <param name="month">شماره ماه (1-12)</param>
        /// <returns>نام فارسی ماه</returns>
        public static string GetPersianMonthName(int month)
        {
            string[] persianMonths = new string[]
            {
                "فروردین", "اردیبهشت", "خرداد", "تیر", "مرداد", "شهریور",
                "مهر", "آبان", "آذر", "دی", "بهمن", "اسفند"
            };

            // Out-of-range numbers give the "unknown" text instead of throwing.
            if (month >= 1 && month <= 12)
                return persianMonths[month - 1];
            else
                return "نامعلوم";
        }

        public static int GetCurrentPersianYear()
        {
            return _persianCalendar.GetYear(DateTime.Now);
        }

        /// <summary>
        /// Taking the day before Farvardin 1 of the next year gives 12/30 in a leap year and 12/29
        /// otherwise, without testing for a leap year here. The largest supported year throws,
        /// because year + 1 is out of range.
        /// </summary>
        public static string GetPersianDateOfLastDayOfYear(int year)
        {
            // روز بعد از سال شمسی
            DateTime nextYear = _persianCalendar.ToDateTime(year + 1, 1, 1, 0, 0, 0, 0);
            // روز قبل از آن (آخرین روز همان سال شمسی)
            DateTime lastDay = nextYear.AddDays(-1);

            // گرفتن اجزای تاریخ
            int day = _persianCalendar.GetDayOfMonth(lastDay);
            int month = _persianCalendar.GetMonth(lastDay);
            int yr = _persianCalendar.GetYear(lastDay);

            return $"{yr}/{month.ToString("00")}/{day.ToString("00")}";
        }

        #region دوره‌ها

        /// <summary>
        /// مقدار دوره از تاریخ شمسی
        /// </summary>
        /// <param name="persianDate">تاریخ شمسی</param>
        /// <param name="periodType">نوع دوره (day, week, month, quarter, year)</param>
        /// <returns>مقدار دوره</returns>
        public static string GetPeriodValue(string persianDate, string periodType)
        {
            // A malformed date, a null or unknown period type, or any parse or index error returns
            // the input unchanged. Empty input gives the "unspecified" text.
            try
            {
                if (string.IsNullOrEmpty(persianDate))
                    return "نامشخص";

                string[] parts = persianDate.Split('/');
                if (parts.Length != 3)
                    return persianDate;

                int year = int.Parse(parts[0]);
                int month = int.Parse(parts[1]);
                int day = int.Parse(parts[2]);

                string[] persianSeasons = new string[]
                {
                "فصل اول", "فصل دوم", "فصل سوم", "فصل چهارم"
                };

                switch (periodType.ToLower())
                {
                    case "day":
                        return $"{year}/{month.ToString("00")}/{day.ToString("00")}";

                    case "week":
                  
                        // GetWeekOfYear returns 0 on failure, so the text can read as week 00. The
                        // year and the word are joined with no space.
                        int week = GetWeekOfYear(persianDate);
                        return $"{year}هفته {week.ToString("00")}";

                    case "month":
                        return $"{year} - {GetPersianMonthName(month)}";

                    case "quarter":
                        // This is a zero-based index into the season names: months 1–3 give 0,
                        // month 7 gives 2 and months 10–12 give 3.
                        int quarter = (month - 1) / 3;
                        return $"{year} - {persianSeasons[quarter]}";

                    case "year":
                        return year.ToString();

                    default:
                        return persianDate;
                }
            }
            catch
            {
                return persianDate;
            }
        }

        /// <summary>
        /// محاسبه شماره هفته در سال شمسی
        /// </summary>
        private static int GetWeekOfYear(string persianDate)
        {
            // Weeks are fixed seven-day blocks counted from Farvardin 1, not by weekday. Days 1–7
            // are week 1, and Mehr 1 (day 187) is week 27. ToGregorianDate logs a bad date before
            // this method returns 0.
            try
            {
                DateTime gregorianDate = ToGregorianDate(persianDate);

                // استفاده از PersianCalendar برای محاسبه هفته شمسی
                PersianCalendar pc = new PersianCalendar();

                // محاسبه شماره هفته بر اساس روز سال شمسی
                int dayOfYear = pc.GetDayOfYear(gregorianDate);
                int weekNumber = ((dayOfYear - 1) / 7) + 1;

                return weekNumber;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// تعداد روزهای هر ماه شمسی
        /// </summary>
        /// <param name="year">سال شمسی</param>
        /// <param name="month">ماه شمسی (1-12)</param>
        /// <returns>تعداد روزهای ماه</returns>
        public static int GetPersianMonthDays(int year, int month)
        {
            // Throws for a month outside 1–12 or a year outside the calendar's range.
            return _persianCalendar.GetDaysInMonth(year, month);
        }
        /// <summary>
        /// محاسبه بازه تاریخ فصل، ماه، هفته یا سال مشخص 
        /// </summary>
        /// <param name="year">سال</param>
        /// <param name="periodValue">مقدار دوره</param>
        /// <param name="periodType">نوع دوره</param>
        /// <returns>بازه تاریخ دوره</returns>
        public static (string startDate, string endDate) GetPeriodRange(int year, int periodValue, string periodType)
        {
            // A null period type throws NullReferenceException. Any type other than month, quarter
            // or week, including "day", gives the whole-year range.
            switch (periodType.ToLower())
            {
                case "month":
                    // بازه ماه
                    int month = periodValue;
                    string monthFirstDay = $"{year}/{month.ToString("00")}/01";
                    string monthLastDay = $"{year}/{month.ToString("00")}/{GetPersianMonthDays(year, month).ToString("00")}";
                    return (monthFirstDay, monthLastDay);

                case "quarter":
                    // بازه فصل
                    int quarter = periodValue;
                    // Quarter 2 gives months 4 to 6, so the range is year/04/01 to year/06/31.
                    int firstMonth = ((quarter - 1) * 3) + 1;
                    int lastMonth = firstMonth + 2;

                    string quarterFirstDay = $"{year}/{firstMonth.ToString("00")}/01";
                    string quarterLastDay = $"{year}/{lastMonth.ToString("00")}/{GetPersianMonthDays(year, lastMonth).ToString("00")}";
                    return (quarterFirstDay, quarterLastDay);

                case "week":
                    // بازه هفته
                    int week = periodValue;
                    // Week n covers days 7n−6 to 7n of the year, with the end capped at 365. Week
                    // 53 is therefore the single day 365.
                    int startDayOfYear = ((week - 1) * 7) + 1;
                    int endDayOfYear = Math.Min(week * 7, 365);

                    // محاسبه تاریخ شروع و پایان هفته بر اساس روزهای واقعی ماه‌های سال شمسی
                    int currentDay = 1;
                    int startMonth = 1, endMonth = 1;
                    int startDayInMonth = startDayOfYear, endDayInMonth = endDayOfYear;

                    // This loop adds up month lengths to turn a day of the year into a month and a
                    // day. Week 27 covers days 183–189, which is Shahrivar 28 to Mehr 3, because
                    // the first six months hold 186 days.
                    for (int m = 1; m <= 12; m++)
                    {
                        int daysInMonth = GetPersianMonthDays(year, m);

                        if (startDayOfYear >= currentDay && startDayOfYear <= currentDay + daysInMonth - 1)
                        {
                            startMonth = m;
                            startDayInMonth = startDayOfYear - currentDay + 1;
                        }

                        if (endDayOfYear >= currentDay && endDayOfYear <= currentDay + daysInMonth - 1)
                        {
                            endMonth = m;
                            endDayInMonth = endDayOfYear - currentDay + 1;
                            // The start day is never after the end day, so the start month is
                            // already set by the time the end is found.
                            break;
                        }

                        currentDay += daysInMonth;
                    }

                    string weekFirstDay = $"{year}/{startMonth.ToString("00")}/{startDayInMonth.ToString("00")}";
                    string weekLastDay = $"{year}/{endMonth.ToString("00")}/{endDayInMonth.ToString("00")}";
                    return (weekFirstDay, weekLastDay);

                case "year":
                default:
                    // بازه سال
                    string yearFirstDay = $"{year}/01/01";
                    // Year 0 or below skips GetDaysInMonth, which would throw, and assumes 30
                    // days.
                    int lastDayOfYear = year > 0 ? GetPersianMonthDays(year, 12) : 30;
                    string yearLastDay = $"{year}/12/{lastDayOfYear.ToString("00")}";
                    return (yearFirstDay, yearLastDay);
            }
        }
        #endregion

        #region تبدیل تاریخ به حروف
        /// <summary>
        /// تبدیل تاریخ شمسی به حروف فارسی
        /// </summary>
        /// <param name="persianDate">تاریخ شمسی به فرمت yyyy/mm/dd</param>
        /// <param name="includeDayOfWeek">شامل روز هفته شود</param>
        /// <returns>تاریخ به حروف فارسی</returns>
        public static string ToPersianWords(string persianDate, bool includeDayOfWeek = false)
        {
            // Errors are not thrown. The result is either the date in words or a text starting
            // with the conversion-error prefix, so callers must not assume a date.
            try
            {
                // اعتبارسنجی تاریخ
                string errorMessage;
                // The int.Parse calls below rely on PersianDateValidator having accepted the
                // string.
                if (!PersianDateValidator.IsValidPersianDate(persianDate, out errorMessage))
                    throw new ArgumentException(errorMessage);

                var parts = persianDate.Split('/');
                int year = int.Parse(parts[0]);
                int month = int.Parse(parts[1]);
                int day = int.Parse(parts[2]);

                // تبدیل روز به حروف
                string dayWords = NumberToWords(day);

                // نام ماه
                string monthName = GetPersianMonthName(month);

                // تبدیل سال به حروف
                string yearWords = NumberToWords(year);

                // The order is day, month name, year: 1403/01/05 gives پنج فروردین یک هزار و
                // چهارصد و سه.
                string result = $"{dayWords} {monthName} {yearWords}";

                // اگر لازم باشد روز هفته اضافه شود
                if (includeDayOfWeek)
                {
                    // A weekday failure is logged, and the date is still returned without the
                    // weekday.
                    try
                    {
                        DateTime gregorianDate = ToGregorianDate(persianDate);
                        result = $"{GetPersianDayOfWeek(gregorianDate)} {result}";
                    }
                    catch (Exception ex)
                    {
                        AppLogger.LogError(ex, $"خطا در اضافه کردن روز هفته به تاریخ {persianDate}");
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, $"خطا در تبدیل تاریخ {persianDate} به حروف");
                return "خطا در تبدیل تاریخ: " + ex.Message;
            }
        }
        /// <summary>
        /// تبدیل تاریخ شمسی به حروف فارسی با فرمت مشخص
        /// </summary>
        /// <param name="persianDate">تاریخ شمسی به فرمت yyyy/mm/dd</param>
        /// <param name="format">فرمت خروجی (full, short, date, withday)</param>
        /// <returns>تاریخ به حروف فارسی</returns>
        public static string ToPersianWords(string persianDate,string  format)
        {
            // اعتبارسنجی تاریخ
            string errorMessage;
            // An invalid date returns the validator's message and nothing is logged. A null format
            // throws, and so does a ToGregorianDate failure for "withday"; neither is caught here.
            if (!PersianDateValidator.IsValidPersianDate(persianDate, out errorMessage))
                return errorMessage;

            var parts = persianDate.Split('/');
            int year = int.Parse(parts[0]);
            int month = int.Parse(parts[1]);
            int day = int.Parse(parts[2]);

            // تبدیل روز به حروف
            string dayWords = NumberToWords(day);

            // نام ماه
            string monthName = GetPersianMonthName(month);

            // تبدیل سال به حروف
            string yearWords = NumberToWords(year);
            
            switch (format.ToLower())
            {
                // "full", "short" and any unrecognised format give the same text. Only "date" uses
                // '/', and only "withday" adds the weekday.
                case "full":
                    return $"{dayWords} {monthName} {yearWords}";

                case "short":
                    return $"{dayWords} {monthName} {yearWords}";

                case "date":
                    // فقط تاریخ بدون روز هفته
                    return $"{dayWords}/{monthName}/{yearWords}";

                case "withday":
                    // شامل روز هفته
                    string dayOfWeek = GetPersianDayOfWeek(ToGregorianDate(persianDate));
                    return $"{dayOfWeek} {dayWords} {monthName} {yearWords}";

                default:
                    return $"{dayWords} {monthName} {yearWords}";
            }

        }
        /// <summary>
        /// تبدیل عدد به حروف فارسی
        /// </summary>
        private static string NumberToWords(int number)
        {
            // Values below one million come out in words; larger values come back as digits.
            // int.MinValue makes Math.Abs throw OverflowException.
            if (number == 0)
                return "صفر";

            if (number < 0)
                return "منفی " + NumberToWords(Math.Abs(number));

            // اعداد تا 19
            if (number < 20)
            {
                string[] units = new string[] {
                "", "یک", "دو", "سه", "چهار", "پنج", "شش", "هفت", "هشت", "نه",
                "ده", "یازده", "دوازده", "سیزده", "چهارده", "پانزده", "شانزده",
                "هفده", "هجده", "نوزده"
            };
                return units[number];
            }

            // اعداد تا 99
            if (number < 100)
            {
                string[] tens = new string[] {
                "", "", "بیست", "سی", "چهل", "پنجاه", "شصت", "هفتاد", "هشتاد", "نود"
            };
                // For 20–99 the result is the tens word, then " و " and the unit, so 25 gives بیست
                // و پنج. Exact tens such as 30 get no conjunction.
                string result = tens[number / 10];

                int remainder = number % 10;
                if (remainder > 0)
                    result += " و " + NumberToWords(remainder);

                return result;
            }

            // اعداد تا 999
            if (number < 1000)
            {
                string result = "";
                int hundred = number / 100;
                int remainder = number % 100;

                switch (hundred)
                {
                    case 1:
                        result = "صد";
                        break;
                    case 2:
                        result = "دویست";
                        break;
                    case 3:
                        result = "سیصد";
                        break;
                    case 4:
                        result = "چهارصد";
                        break;
                    case 5:
                        result = "پانصد";
                        break;
                    case 6:
                        result = "ششصد";
                        break;
                    case 7:
                        result = "هفتصد";
                        break;
                    case 8:
                        result = "هشتصد";
                        break;
                    case 9:
                        result = "نهصد";
                        break;
                    default:
                        result = "";
                        break;
                }

                if (remainder > 0)
                    result += " و " + NumberToWords(remainder);

                return result;
            }
            // اعداد هزار و بزرگتر
            if (number < 1000000)
            {
                int thousand = number / 1000;
                int remainder = number % 1000;

                // Thousands carry their count, including one, so 1403 gives یک هزار و چهارصد و سه.
                string result = NumberToWords(thousand) + " هزار";

                if (remainder > 0)
                    result += " و " + NumberToWords(remainder);

                return result;
            }
            // اعداد بالاتر از یک میلیون
            return number.ToString(); // برای اعداد خیلی بزرگ
        }
        private static string GetNumberWords(int number)
        {
            return NumberToWords(number);
        }
        /// <summary>
        /// دریافت نام روز هفته فارسی
        /// </summary>
        public static string GetPersianDayOfWeek(DateTime dateTime)
        {
            string[] persianDays = new string[]
            {
            "یکشنبه", "دوشنبه", "سه‌شنبه", "چهارشنبه", "پنجشنبه", "جمعه", "شنبه"
            };

            // DayOfWeek numbers Sunday as 0, so the array starts at Sunday and ends with Saturday.
            return persianDays[(int)dateTime.DayOfWeek];  // 0=یکشنبه, 1=دوشنبه, ..., 6=شنبه
        }
        /// <summary>
        /// تبدیل تاریخ میلادی به حروف فارسی
        /// </summary>
        public static string GregorianToPersianWords(DateTime gregorianDate, bool includeDayOfWeek = false)
        {
            string persianDate = ToPersianDate(gregorianDate);
            return ToPersianWords(persianDate, includeDayOfWeek);
        }
        /// <summary>
        /// دریافت تاریخ شمسی امروز به حروف
        /// </summary>
        public static string GetCurrentPersianDateWords(bool includeDayOfWeek = true)
        {
            string currentPersianDate = GetCurrentPersianDate();
            return ToPersianWords(currentPersianDate, includeDayOfWeek);
        }
        /// <summary>
        /// تبدیل دوره به حروف فارسی
        /// </summary>
        public static string GetPeriodWords(string persianDate, string periodType)
        {
            string periodValue = GetPeriodValue(persianDate, periodType);

            // اگر عدد باشد به حروف تبدیل شود
            if (periodType.ToLower() == "year" && int.TryParse(periodValue, out int yearNum))
            {
                return GetNumberWords(yearNum);
            }

            return periodValue;
        }
        #endregion

        #region ابزارهای جدید برای فیلدهای تاریخ میلادی
        /// <summary>
        /// تبدیل ایمن تاریخ شمسی به میلادی (با مدیریت خطا)
        /// </summary>
        /// <param name="persianDate">تاریخ شمسی (yyyy/mm/dd)</param>
        /// <param name="gregorianDate">خروجی تاریخ میلادی</param>
        /// <returns>آیا تبدیل موفق بود یا نه</returns>
        public static bool TryParsePersianDateToGregorian(string persianDate, out DateTime gregorianDate)
        {
            // On failure, gregorianDate holds the current time, not default(DateTime). Only the
            // return value tells success.
            gregorianDate = DateTime.Now;

            // بررسی اولیه
            if (string.IsNullOrWhiteSpace(persianDate))
                return false;

            try
            {
                // نرمال‌سازی تاریخ
                string dateStr = NormalizePersianDateString(persianDate);

                // بررسی خالی بودن بعد از نرمال‌سازی
                if (string.IsNullOrWhiteSpace(dateStr))
                    return false;

                // تبدیل به تاریخ میلادی
                gregorianDate = ToGregorianDate(dateStr);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// دریافت تاریخ میلادی از MaskedTextBox (برای استفاده فوری در سایر فرم‌ها)
        /// </summary>
        /// <param name="txtDate">کنترل MaskedTextBox حاوی تاریخ شمسی</param>
        /// <returns>تاریخ میلادی یا null در صورت نامعتبر بودن</returns>
        public static DateTime? GetGregorianDateFromMaskedTextBox(System.Windows.Forms.MaskedTextBox txtDate)
        {
            if (txtDate == null)
                return null;

            if (TryParsePersianDateToGregorian(txtDate.Text, out DateTime result))
                return result;

            return null;
        }
        /// <summary>
        /// نرمال‌سازی رشته تاریخ شمسی (حذف کاراکترهای مخفی)
        /// </summary>
        private static string NormalizePersianDateString(string input)
        {
            if (string.IsNullOrWhiteSpace(input))
                return string.Empty;

            // حذف کاراکترهای مخفی و فاصله‌های ابتدا و انتها
            string cleaned = input
                .Replace("\u200F", "").Replace("\u200E", "")
                .Trim();

            // بررسی تاریخ خالی
            if (string.IsNullOrWhiteSpace(cleaned) || cleaned == "____/__/__")
                return string.Empty;

            // حذف '/' از ابتدا و انتهای رشته
            cleaned = cleaned.Trim('/');

            return cleaned;
        }
        #endregion
    }

}
