using Belvivex.App.Utilities.Theming;

namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Theme values the sales reports read.
/// </summary>
internal static class AppThemeTokens
{
    /// <summary>The font family of the app's default font.</summary>
    public static string FontFamily => ThemeManager.DefaultFont.FontFamily;
}
