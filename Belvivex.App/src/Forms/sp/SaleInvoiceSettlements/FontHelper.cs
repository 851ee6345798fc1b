using Belvivex.App.Utilities.Theming;

namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

/// <summary>
/// Font lookups of the settlement forms.
/// </summary>
internal static class FontHelper
{
    /// <summary>The font family of the app's default font.</summary>
    public static string GetDefaultFontName() => ThemeManager.DefaultFont.FontFamily;
}
