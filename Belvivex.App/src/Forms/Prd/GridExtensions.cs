using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Theming;

namespace Belvivex.App.Forms.Prd
{
    /// <summary>
    /// The grid calls the product category list makes on its grid (export to PDF/Excel, alternating
    /// row colours), done by the program's export helpers and theme manager.
    /// </summary>
    internal static class GridExtensions
    {
        public static void ExportToPdf(this DataGridView grid, string title, bool isLandscape) =>
            QuestPdfExportHelper.ExportToPdf(grid, title, isLandscape);

        public static void ExportToExcel(this DataGridView grid, string fileName, string sheetName) =>
            ExcelExportHelper.ExportToExcel(grid, fileName, sheetName);

        public static void SetupAlternatingRows(this DataGridView grid, ThemeSettings theme) =>
            ThemeManager.SetupAlternatingRows(grid, theme);
    }
}
