namespace Belvivex.App.Utilities.Helpers
{
    using System.Text.RegularExpressions;

    /// <summary>
    /// Stateless string helpers shared by the formatters below.
    /// </summary>
    internal static class NumberTextUtilities
    {
        // Replaces every character whose numeric value is a whole digit 0-9
        // (such as Arabic-Indic or Extended Arabic-Indic numerals) with its ASCII counterpart (0-9).
        // If the input string is null or empty the original value is returned untouched.
        internal static string NormalizeDigits(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            var builder = new System.Text.StringBuilder(text.Length);
            foreach (var character in text)
            {
                // GetNumericValue returns -1 for characters with no numeric value, so they fail
                // the range test and are copied unchanged. '½' gives 0.5 and fails the truncation
                // test. '²' gives 2 and becomes '2'.
                var numericValue = char.GetNumericValue(character);
                // Only process whole numbers that are in the safe range 0-9
                if (numericValue >= 0 && numericValue <= 9 && numericValue == System.Math.Truncate(numericValue))
                {
                    builder.Append((char)('0' + (int)numericValue));
                }
                else
                {
                    builder.Append(character);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Returns the index just after the digitCount-th digit, skipping separators. For "12,345"
        /// and 3 this is 4, just after '3'. Zero or negative counts give 0.
        /// </summary>
        internal static int GetCaretIndexAfterDigits(string text, int digitCount)
        {
            if (digitCount <= 0)
            {
                return 0;
            }

            var seenDigits = 0;
            for (var index = 0; index < text.Length; index++)
            {
                if (char.IsDigit(text[index]))
                {
                    if (++seenDigits >= digitCount)
                        return index + 1;
                }
            }
            return text.Length;  // fewer than 'digitCount' digits remain, so select through the end
        }

        /// <summary>
        /// Groups from the right: "1234567" with 3 and ',' gives "1,234,567". groupSize must be
        /// positive; zero throws DivideByZeroException in the capacity calculation.
        /// </summary>
        internal static string GroupDigits(string digits, int groupSize, char separator)
        {
            if (string.IsNullOrEmpty(digits))
            {
                return digits;
            }

            var builder = new System.Text.StringBuilder(digits.Length + digits.Length / groupSize);
            for (var index = 0; index < digits.Length; index++)
            {
                // Counting the digits remaining to the right puts any short group first, e.g.
                // "12345" in threes gives "12,345".
                if (index > 0 && (digits.Length - index) % groupSize == 0)
                    builder.Append(separator);
                builder.Append(digits[index]);
            }
            return builder.ToString();
        }
        internal static bool IsValidNumber(string text)
        {
            return Regex.IsMatch(text, ela.jfo.fE(),
                                 RegexOptions.CultureInvariant);
        }
        internal static string NormalizeSeparators(string text)
        {
            return text.Replace(ela.jfo.fe(), ela.jfo.Y()).Replace(ela.jfo.Z(), ela.jfo.Y()).Trim();
        }
    }
}
