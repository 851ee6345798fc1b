namespace Belvivex.App.Utilities.Theming
{
    /// <summary>Family names of the fonts the theming uses (keys of Themes.Fonts and icon fonts).</summary>
    public static class FontNames
    {
        public const string SegoeUi = "Segoe UI";
        public const string SegoeFluentIcons = "Segoe Fluent Icons";
        public const string SegoeMdl2Assets = "Segoe MDL2 Assets";
    }
}
