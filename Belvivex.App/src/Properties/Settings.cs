namespace Belvivex.App.Properties
{
    /// <summary>
    /// Application settings of the designer files.
    /// </summary>
    internal sealed partial class Settings
    {
        public static Settings Default { get; } = new Settings();

        /// <summary>Font family of the windows: the font chosen for the session, else Tahoma.</summary>
        public string Font => Belvivex.App.Dtos.Session.CurrentFont?.FontFamily?.Name ?? "Tahoma";

        /// <summary>Font family for Persian/Arabic script in grids and headers.</summary>
        public static string ArabicFontName => "Tahoma";
    }
}
