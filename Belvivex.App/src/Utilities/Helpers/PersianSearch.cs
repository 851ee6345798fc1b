namespace Belvivex.App.Utilities.Helpers
{
    /// <summary>
    /// Text search that ignores the Arabic and Persian spellings of the same letters (ي/ی, ك/ک),
    /// Persian or Arabic digits against Latin ones, and letter case.
    /// </summary>
    public static class PersianSearch
    {
        public static bool ContainsPersian(string text, string search)
            => Normalize(text).Contains(Normalize(search));

        private static string Normalize(string value)
        {
            var chars = (value ?? string.Empty).ToLowerInvariant().ToCharArray();
            for (var i = 0; i < chars.Length; i++)
            {
                var c = chars[i];
                if (c == 'ي' || c == 'ى') chars[i] = 'ی';
                else if (c == 'ك') chars[i] = 'ک';
                else if (c >= '۰' && c <= '۹') chars[i] = (char)('0' + (c - '۰'));
                else if (c >= '٠' && c <= '٩') chars[i] = (char)('0' + (c - '٠'));
            }
            return new string(chars).Trim();
        }
    }

    /// <summary>Search texts with a fixed meaning.</summary>
    public static class FixedTextSearchPattern
    {
        /// <summary>Passed as the search text when every row is wanted (no filter).</summary>
        public const string ALL = nameof(ALL);
    }
}
