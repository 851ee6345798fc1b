using Belvivex.App.Utilities.Theming;

namespace Belvivex.App.Forms.Prs
{
    /// <summary>
    /// Alternating row colours on the person category list's grid, done by the program's theme
    /// manager.
    /// </summary>
    internal static class GridExtensions
    {
        public static void SetupAlternatingRows(this DataGridView grid, ThemeSettings theme) =>
            ThemeManager.SetupAlternatingRows(grid, theme);
    }
}
