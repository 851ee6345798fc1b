using System.Text;

namespace Belvivex.App.Utilities.Helpers
{
    /// <summary>Digit handling for number input boxes: Persian/Arabic digits, grouping and caret position.</summary>
    public static class PhoneNumberInternationalHelper
    {
        /// <summary>Replaces Persian (۰-۹) and Arabic-Indic (٠-٩) digits by 0-9; other characters stay.</summary>
        public static string ToEnglishDigits(string? text)
        {
            if (string.IsNullOrEmpty(text)) return text ?? string.Empty;
            var sb = new StringBuilder(text.Length);
            foreach (var c in text)
            {
                if (c >= '\u06F0' && c <= '\u06F9') sb.Append((char)('0' + (c - '\u06F0')));
                else if (c >= '\u0660' && c <= '\u0669') sb.Append((char)('0' + (c - '\u0660')));
                else sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>True when the text is a number: digits with at most one decimal point and an optional leading minus.</summary>
        public static bool IsNumericInput(string? text)
        {
            if (string.IsNullOrEmpty(text)) return false;
            int start = text[0] == '-' ? 1 : 0;
            if (start == text.Length) return false;
            bool dot = false, digit = false;
            for (int i = start; i < text.Length; i++)
            {
                char c = text[i];
                if (c >= '0' && c <= '9') digit = true;
                else if (c == '.' && !dot) dot = true;
                else return false;
            }
            return digit;
        }

        /// <summary>Groups the digits of an integer part from the right: GroupDigits("1234567", 3, ',') is "1,234,567".</summary>
        public static string GroupDigits(string digits, int groupSize, char separator)
        {
            if (string.IsNullOrEmpty(digits) || groupSize <= 0) return digits ?? string.Empty;
            bool negative = digits[0] == '-';
            var body = negative ? digits.Substring(1) : digits;
            var sb = new StringBuilder();
            for (int i = 0; i < body.Length; i++)
            {
                if (i > 0 && (body.Length - i) % groupSize == 0) sb.Append(separator);
                sb.Append(body[i]);
            }
            return (negative ? "-" : string.Empty) + sb;
        }

        /// <summary>Caret index in <paramref name="formatted"/> just after its <paramref name="digitCount"/>-th digit.</summary>
        public static int GetCaretPositionForDigitCount(string formatted, int digitCount)
        {
            if (string.IsNullOrEmpty(formatted) || digitCount <= 0) return 0;
            int seen = 0;
            for (int i = 0; i < formatted.Length; i++)
            {
                if (char.IsDigit(formatted[i]) && ++seen == digitCount) return i + 1;
            }
            return formatted.Length;
        }
    }
}
