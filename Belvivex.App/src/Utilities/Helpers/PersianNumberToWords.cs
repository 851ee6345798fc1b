/*
 * Spells a number out in Persian words. Every overload converts its argument to decimal and calls
 * ConvertNumber. ConvertNumber handles the sign, spells the integer part through ConvertInteger,
 * then reads the fraction digit by digit. ConvertInteger walks the integer in groups of three from
 * the right. It spells each group with ConvertHundredsGroup, adds a scale word and joins the
 * groups with " و ".
 */
using System.Globalization;

namespace Belvivex.App.Utilities.Helpers;

/// <summary>
/// Converts a decimal number to Persian words.
/// </summary>
public static class PersianNumberToWords
{
    /// <summary>
    /// Indexed 0–19, so teens come straight from this table.
    /// </summary>
    private static readonly string[] OnesWords =
    [
        "", "یک", "دو", "سه", "چهار", "پنج", "شش", "هفت", "هشت", "نه",
        "ده", "یازده", "دوازده", "سیزده", "چهارده", "پانزده", "شانزده",
        "هفده", "هجده", "نوزده"
    ];

    /// <summary>
    /// Indexed by the tens digit. Entries 0 and 1 are never reached, because values below 20 use
    /// OnesWords.
    /// </summary>
    private static readonly string[] TensWords =
    [
        "", "", "بیست", "سی", "چهل", "پنجاه", "شصت", "هفتاد", "هشتاد", "نود"
    ];

    private static readonly string[] HundredsWords =
    [
        "", "صد", "دویست", "سیصد", "چهارصد", "پانصد", "ششصد",
        "هفتصد", "هشتصد", "نهصد"
    ];

    /// <summary>
    /// One scale word per three-digit group. Five entries allow levels 0–4, so values up to 10^15 −
    /// 1.
    /// </summary>
    private static readonly string[] LargeNumberNames =
    [
        "", "هزار", "میلیون", "میلیارد", "تریلیون"
    ];

    public static string Convert(long number) => ConvertNumber((decimal)number);
    public static string Convert(int number) => ConvertNumber((decimal)number);
    public static string Convert(ulong number) => ConvertNumber((decimal)number);
    public static string Convert(decimal number) => ConvertNumber(number);
    /// <summary>
    /// Casting double or float to decimal throws OverflowException for NaN, infinity or values
    /// outside decimal's range.
    /// </summary>
    public static string Convert(double number) => ConvertNumber((decimal)number);
    public static string Convert(float number) => ConvertNumber((decimal)number);

    public static string Convert(long? number) => number is null
        ? string.Empty
        : ConvertNumber((decimal)number.Value);

    public static string Convert(int? number) => number is null
        ? string.Empty
        : ConvertNumber((decimal)number.Value);

    public static string Convert(ulong? number) => number is null
        ? string.Empty
        : ConvertNumber((decimal)number.Value);

    public static string Convert(decimal? number) => number is null
        ? string.Empty
        : ConvertNumber(number.Value);

    public static string Convert(double? number) => number is null
        ? string.Empty
        : ConvertNumber((decimal)number.Value);

    public static string Convert(float? number) => number is null
        ? string.Empty
        : ConvertNumber((decimal)number.Value);

    public static string Convert(string numberString)
    {
        if (string.IsNullOrWhiteSpace(numberString))
        {
            return string.Empty;
        }

        // NumberStyles.Number with the invariant culture accepts "1,234.50" and a sign, but
        // rejects exponents such as "1e3", which then throw.
        if (decimal.TryParse(numberString, NumberStyles.Number, CultureInfo.InvariantCulture, out var number))
        {
            return ConvertNumber(number);
        }

        throw new ArgumentException("The input string is not a valid number.", nameof(numberString));
    }

    private static string ConvertNumber(decimal number)
    {
        if (number == 0) return OnesWords[0];
        // A negative value gets the word منفی in front, followed by the words for its absolute
        // value.
        if (number < 0) return "منفی " + ConvertNumber(-number);

        var integerPart = Math.Truncate(number);
        var decimalPart = number - integerPart;

        var result = ConvertInteger(integerPart);

        if (decimalPart > 0)
        {
            // "F10" rounds the fraction to ten places before trailing zeros are trimmed. Digits
            // are then spoken one by one after ممیز, so 3.25 reads as three, ممیز, two, five.
            var decimalStr = decimalPart.ToString("F10", CultureInfo.InvariantCulture)
                .Split('.')[1].TrimEnd('0');

            if (decimalStr.Length > 0)
            {
                result += " ممیز ";
                foreach (var digit in decimalStr)
                {
                    result += OnesWords[digit - '0'] + " ";
                }

                result = result.Trim();
            }
        }

        return result;
    }

    private static string ConvertInteger(decimal number)
    {
        if (number == 0) return OnesWords[0];

        var words = string.Empty;
        var level = 0;

        // Each pass spells the lowest three digits and puts them in front of the words built so
        // far. Example: 1234 first gives the words for 234, from HundredsWords[2], TensWords[3]
        // and OnesWords[4]. The next pass gives OnesWords[1] plus هزار, joined to those with " و
        // ".
        while (number > 0)
        {
            // Reaching level 5 means the value is at least 10^15.
            if (level >= LargeNumberNames.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(number), "عدد خیلی بزرگ است.");
            }

            // Zero groups add nothing. For 1000000, only the millions group produces words, with
            // no dangling " و ".
            if (number % 1000 != 0)
            {
                words = ConvertHundredsGroup((int)(number % 1000)) +
                    (level > 0 ? " " + LargeNumberNames[level] : string.Empty) +
                    (!string.IsNullOrEmpty(words) ? " و " + words : string.Empty);
            }

            number = Math.Truncate(number / 1000);
            level++;
        }

        return words.Trim();
    }

    /// <summary>
    /// Spells 0–999. Example: 215 becomes HundredsWords[2] + " و " + OnesWords[15]. Example: 105
    /// becomes HundredsWords[1] + " و " + OnesWords[5].
    /// </summary>
    private static string ConvertHundredsGroup(int number)
    {
        if (number == 0) return string.Empty;

        var words = string.Empty;


        if (number >= 100)
        {
            words += HundredsWords[number / 100];
            number %= 100;
            if (number > 0) words += " و ";
        }


        if (number >= 20)
        {
            words += TensWords[number / 10];
            number %= 10;
            if (number > 0) words += " و " + OnesWords[number];
        }
        else if (number > 0)
        {
            words += OnesWords[number];
        }

        return words;
    }
}
