/*
 * Two plain key and display-name pairs, one for themes and one for fonts, with both strings
 * defaulting to empty.
 */
namespace Belvivex.App.Utilities.Theming
{
    public class ThemeItem
    {
        public string Key { get; set; } = "";
        public string DisplayName { get; set; } = "";
    }
    public class FontItem
    {
        public string Key { get; set; } = "";
        public string DisplayName { get; set; } = "";
    }
}
