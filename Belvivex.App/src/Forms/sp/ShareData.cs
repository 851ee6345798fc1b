using Belvivex.App.Utilities.Theming;

namespace Belvivex.App.Forms.sp;

/// <summary>
/// Values the sale invoice designer shares with the rest of the app.
/// </summary>
internal static class ShareData
{
    /// <summary>The font family of the app's default font.</summary>
    public static string AppFontName => ThemeManager.DefaultFont.FontFamily;
}
