/*
 * Provides four IComparer implementations for sorting, each exposed as a shared Instance.
 * NaturalStringComparer walks two strings in step and compares runs of digits by numeric value,
 * letters without regard to case, and symbols before letters or digits.
 * DashSeparatedNumberComparer splits on '-' and compares the segments numerically where they
 * parse. The two object comparers convert boxed values first, so null or unconvertible values
 * compare as 0 or as DateTime.MinValue.
 */
using System.Globalization;

namespace Belvivex.App.Utilities.Helpers
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true, StripAfterObfuscation = false)]
    internal sealed class NaturalStringComparer : IComparer<string>
    {
        public static readonly NaturalStringComparer Instance = new();
        /// <summary>
        /// Two nulls or the same reference compare equal, and null sorts before any string. The
        /// first differing unit decides the result. For example, "file2" against "file10" reaches
        /// the digit runs "2" and "10", and the shorter significant run makes "file2" smaller.
        /// </summary>
        public int Compare(string? x, string? y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }

            if (x is null)
            {
                return -1;
            }

            if (y is null)
            {
                return 1;
            }

            int ix = 0;
            int iy = 0;
            int lx = x.Length;
            int ly = y.Length;

            while (ix < lx && iy < ly)
            {
                char cx = x[ix];
                char cy = y[iy];

                if (char.IsDigit(cx) && char.IsDigit(cy))
                {
                    int startX = ix;
                    int startY = iy;

                    while (ix < lx && char.IsDigit(x[ix])) ix++;
                    while (iy < ly && char.IsDigit(y[iy])) iy++;

                    // Digits of any script (Persian ۱۲ reads as 12) compare by value, digit by
                    // digit after the leading zeros, so no run is too long.
                    int sx = startX;
                    int sy = startY;
                    while (sx < ix && char.GetNumericValue(x[sx]) == 0) sx++;
                    while (sy < iy && char.GetNumericValue(y[sy]) == 0) sy++;

                    // Once leading zeros are skipped, a longer significant run is always the
                    // larger number. A run of only zeros has significant length 0.
                    if (ix - sx != iy - sy)
                    {
                        return (ix - sx).CompareTo(iy - sy);
                    }

                    for (; sx < ix; sx++, sy++)
                    {
                        int digitCmp = char.GetNumericValue(x[sx]).CompareTo(char.GetNumericValue(y[sy]));
                        if (digitCmp != 0)
                        {
                            return digitCmp;
                        }
                    }

                    // For equal values, the run with fewer leading zeros sorts first, so "7" comes
                    // before "07" (run lengths 1 and 2).
                    int zeroPadX = ix - startX;
                    int zeroPadY = iy - startY;
                    if (zeroPadX != zeroPadY)
                    {
                        return zeroPadX.CompareTo(zeroPadY);
                    }
                    continue;
                }

                // Letters are compared by invariant uppercase, so "a" and "A" are equal and the
                // loop moves on. Case alone never decides the result.
                if (char.IsLetter(cx) && char.IsLetter(cy))
                {
                    if (cx != cy)
                    {
                        int letterCmp = char.ToUpperInvariant(cx).CompareTo(char.ToUpperInvariant(cy));
                        if (letterCmp != 0)
                        {
                            return letterCmp;
                        }
                    }

                    ix++;
                    iy++;
                    continue;
                }

                bool cxSpecial = !char.IsLetterOrDigit(cx);
                bool cySpecial = !char.IsLetterOrDigit(cy);

                if (cxSpecial && cySpecial)
                {
                    if (cx != cy)
                    {
                        return cx.CompareTo(cy);
                    }

                    ix++;
                    iy++;
                    continue;
                }

                // A symbol, space or punctuation mark sorts before a letter or digit.
                if (cxSpecial && !cySpecial)
                {
                    return -1;
                }

                if (!cxSpecial && cySpecial)
                {
                    return 1;
                }

                // Reached only when one character is a letter and the other a digit, so these are
                // ordered by character code.
                if (cx != cy)
                {
                    return cx.CompareTo(cy);
                }

                ix++;
                iy++;
            }

            // When one string is a prefix of the other, the one with less text left sorts first.
            // "abc" against "abc1" leaves 0 and 1, so the result is -1.
            return (lx - ix).CompareTo(ly - iy);
        }
    }

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true, StripAfterObfuscation = false)]
    internal sealed class DashSeparatedNumberComparer : IComparer<string>
    {
        public static readonly DashSeparatedNumberComparer Instance = new();
        /// <summary>
        /// Null sorts first. Segments that both parse as long compare by value, so "2-10" sorts
        /// after "2-9". A numeric segment sorts before a text one, and two text segments compare
        /// ordinally ignoring case. An empty segment, such as the first one in "-5", does not parse
        /// and is compared as text. If one list of segments is a prefix of the other, the one with
        /// fewer segments sorts first.
        /// </summary>
        public int Compare(string? x, string? y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }

            if (x is null)
            {
                return -1;
            }

            if (y is null)
            {
                return 1;
            }

            string[] px = x.Split('-');
            string[] py = y.Split('-');
            int min = Math.Min(px.Length, py.Length);

            for (int i = 0; i < min; i++)
            {
                string a = px[i];
                string b = py[i];

                bool nx = long.TryParse(a, out long na);
                bool ny = long.TryParse(b, out long nb);

                int cmp = (nx, ny) switch
                {
                    (true, true) => na.CompareTo(nb),
                    (true, false) => -1,
                    (false, true) => 1,
                    _ => string.Compare(a, b, StringComparison.OrdinalIgnoreCase)
                };

                if (cmp != 0)
                {
                    return cmp;
                }
            }

            return px.Length.CompareTo(py.Length);
        }
    }

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true, StripAfterObfuscation = false)]
    internal sealed class NumericValueComparer : IComparer<object?>
    {
        public static readonly NumericValueComparer Instance = new();
        /// <summary>
        /// Null, and values that Convert.ToDecimal rejects or that overflow a decimal, compare as 0
        /// and so tie with real zeros.
        /// </summary>
        public int Compare(object? x, object? y)
        {
            decimal nx = ToDecimalSafe(x);
            decimal ny = ToDecimalSafe(y);
            return nx.CompareTo(ny);
        }

        private static decimal ToDecimalSafe(object? value)
        {
            if (value is null)
            {
                return 0m;
            }

            try
            {
                return Convert.ToDecimal(value);
            }
            catch
            {
                return 0m;
            }
        }
    }

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true, StripAfterObfuscation = false)]
    internal sealed class DateTimeValueComparer : IComparer<object?>
    {
        public static readonly DateTimeValueComparer Instance = new();
        public int Compare(object? x, object? y)
        {
            DateTime dx = ToDateTimeSafe(x);
            DateTime dy = ToDateTimeSafe(y);
            return dx.CompareTo(dy);
        }

        /// <summary>
        /// A DateTimeOffset contributes only its DateTime part, so the offset is ignored. Any other
        /// type, including strings and null, becomes DateTime.MinValue and sorts first.
        /// </summary>
        private static DateTime ToDateTimeSafe(object? value)
        {
            return value switch
            {
                DateTime dt => dt,
                DateTimeOffset dto => dto.DateTime,
                _ => DateTime.MinValue
            };
        }
    }
}
