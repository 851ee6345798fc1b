using System.Text.RegularExpressions;

namespace Belvivex.App.Utilities.Helpers
{
    public static class StringExtensions
    {
        /// <summary>
        /// SQL LIKE matching, ignoring case: % stands for any run of characters and _ for one
        /// ("%ali%" matches "Ali Rezaei").
        /// </summary>
        public static bool IsLike(this string text, string pattern)
        {
            var regex = "^" + Regex.Escape(pattern ?? string.Empty).Replace("%", ".*").Replace("_", ".") + "$";
            return Regex.IsMatch(text ?? string.Empty, regex, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }
    }
}
