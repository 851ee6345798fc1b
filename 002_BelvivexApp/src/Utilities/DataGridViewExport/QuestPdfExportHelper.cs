using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

namespace Belvivex.App.Utilities.DataGridViewExport
{
    /// <summary>
    /// Exports what a DataGridView shows (visible columns in display order, formatted cell text) to a PDF table with
    /// QuestPDF. ExportToPdf asks for the target path with a SaveFileDialog; ExportToPdfFile writes straight to a path.
    /// </summary>
    public static class QuestPdfExportHelper
    {
        public static void ExportToPdf(DataGridView dataGridView, string? title = null, bool isLandscape = false)
        {
            if (dataGridView == null) throw new ArgumentNullException(nameof(dataGridView));

            using var dialog = new SaveFileDialog
            {
                Filter = "PDF (*.pdf)|*.pdf",
                DefaultExt = "pdf",
                AddExtension = true,
                FileName = ExcelExportHelper.SafeFileName(string.IsNullOrWhiteSpace(title) ? "Export" : title!) + ".pdf"
            };
            if (dialog.ShowDialog(dataGridView.FindForm()) != DialogResult.OK)
                return;

            ExportToPdfFile(dataGridView, dialog.FileName, title, isLandscape);
        }

        public static Task ExportToPdfAsync(DataGridView dataGridView, string? title = null, bool isLandscape = false)
        {
            ExportToPdf(dataGridView, title, isLandscape);
            return Task.CompletedTask;
        }

        /// <summary>Writes the grid to <paramref name="filePath"/> without asking; returns the number of data rows written.</summary>
        public static int ExportToPdfFile(DataGridView dataGridView, string filePath, string? title = null, bool isLandscape = false)
        {
            if (dataGridView == null) throw new ArgumentNullException(nameof(dataGridView));
            if (string.IsNullOrWhiteSpace(filePath)) throw new ArgumentException("file path can not be empty", nameof(filePath));

            var columns = ExcelExportHelper.VisibleColumns(dataGridView);
            var rows = dataGridView.Rows.Cast<DataGridViewRow>()
                .Where(r => !r.IsNewRow && r.Visible)
                .Select(r => columns.Select(c => r.Cells[c.Index].FormattedValue?.ToString() ?? string.Empty).ToList())
                .ToList();
            bool rtl = dataGridView.RightToLeft == RightToLeft.Yes;

            QuestPDF.Settings.License = LicenseType.Community;
            var document = Document.Create(container =>
            {
                container.Page(page =>
                {
                    page.Size(isLandscape ? PageSizes.A4.Landscape() : PageSizes.A4.Portrait());
                    page.Margin(20);
                    if (rtl) page.ContentFromRightToLeft();
                    page.DefaultTextStyle(x => x.FontSize(9));

                    page.Header().PaddingBottom(8).AlignCenter().Text(title ?? string.Empty).FontSize(14).Bold();

                    page.Content().Table(table =>
                    {
                        table.ColumnsDefinition(cd =>
                        {
                            foreach (var _ in columns) cd.RelativeColumn();
                        });
                        table.Header(header =>
                        {
                            foreach (var column in columns)
                                header.Cell().Background(Colors.Grey.Lighten3).Border(0.5f).Padding(3).Text(column.HeaderText ?? column.Name).Bold();
                        });
                        foreach (var row in rows)
                            foreach (var text in row)
                                table.Cell().Border(0.5f).Padding(3).Text(text);
                    });

                    page.Footer().AlignCenter().Text(t =>
                    {
                        t.CurrentPageNumber();
                        t.Span(" / ");
                        t.TotalPages();
                    });
                });
            });

            var directory = Path.GetDirectoryName(Path.GetFullPath(filePath));
            if (!string.IsNullOrEmpty(directory)) Directory.CreateDirectory(directory);
            document.GeneratePdf(filePath);
            return rows.Count;
        }
    }
}
