using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Controls;
using Belvivex.App.Utilities.Helpers;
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
        /// <summary>
        /// Asks for the target path and writes the PDF; returns the path written, or null when the user cancels.
        /// landscapeOrientation is another name of isLandscape; hasTotalsRow/includeTotalRow add the grid's totals row
        /// (the sums of a DataGridViewTotals' ColumnsToSum) under the rows; isRtl lays the page out right to left even when
        /// the grid is not; useFarsiFormat writes the digits as Persian digits; showMessage tells the user where the file
        /// went; openAfterExport opens it; showPrintDialog lets the user pick a printer and sends the file to it.
        /// </summary>
        public static string? ExportToPdf(DataGridView dataGridView, string? title = null, bool isLandscape = false,
            bool landscapeOrientation = false, bool hasTotalsRow = false, bool includeTotalRow = false, bool isRtl = false,
            bool useFarsiFormat = false, bool showMessage = false, bool openAfterExport = false, bool showPrintDialog = false)
        {
            if (dataGridView == null) throw new ArgumentNullException(nameof(dataGridView));

            var baseName = string.IsNullOrWhiteSpace(title) ? "Export" : title!;
            if (baseName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase)) baseName = baseName.Substring(0, baseName.Length - 4);
            using var dialog = new SaveFileDialog
            {
                Filter = "PDF (*.pdf)|*.pdf",
                DefaultExt = "pdf",
                AddExtension = true,
                FileName = ExcelExportHelper.SafeFileName(baseName) + ".pdf"
            };
            var owner = dataGridView.FindForm();
            if (dialog.ShowDialog(owner) != DialogResult.OK)
                return null;

            ExportToPdfFile(dataGridView, dialog.FileName, title, isLandscape || landscapeOrientation,
                hasTotalsRow || includeTotalRow, isRtl, useFarsiFormat);

            if (showMessage)
                DialogHelper.ShowInfo("فایل PDF ذخیره شد:\n" + dialog.FileName);
            if (openAfterExport)
                Process.Start(new ProcessStartInfo(dialog.FileName) { UseShellExecute = true });
            if (showPrintDialog)
            {
                using var printDialog = new PrintDialog { UseEXDialog = true };
                if (printDialog.ShowDialog(owner) == DialogResult.OK)
                    Process.Start(new ProcessStartInfo(dialog.FileName)
                    {
                        UseShellExecute = true,
                        Verb = "printto",
                        Arguments = "\"" + printDialog.PrinterSettings.PrinterName + "\"",
                        CreateNoWindow = true
                    });
            }
            return dialog.FileName;
        }

        public static Task ExportToPdfAsync(DataGridView dataGridView, string? title = null, bool isLandscape = false)
        {
            ExportToPdf(dataGridView, title, isLandscape);
            return Task.CompletedTask;
        }

        /// <summary>Writes the grid to <paramref name="filePath"/> without asking; returns the number of data rows written.</summary>
        public static int ExportToPdfFile(DataGridView dataGridView, string filePath, string? title = null, bool isLandscape = false,
            bool includeTotalRow = false, bool isRtl = false, bool useFarsiFormat = false)
        {
            if (dataGridView == null) throw new ArgumentNullException(nameof(dataGridView));
            if (string.IsNullOrWhiteSpace(filePath)) throw new ArgumentException("file path can not be empty", nameof(filePath));

            var columns = ExcelExportHelper.VisibleColumns(dataGridView);
            var rows = dataGridView.Rows.Cast<DataGridViewRow>()
                .Where(r => !r.IsNewRow && r.Visible)
                .Select(r => columns.Select(c => r.Cells[c.Index].FormattedValue?.ToString() ?? string.Empty).ToList())
                .ToList();
            int dataRowCount = rows.Count;
            var totals = includeTotalRow ? TotalsRow(dataGridView, columns) : null;
            if (totals != null) rows.Add(totals);
            if (useFarsiFormat)
            {
                rows = rows.Select(r => r.Select(ToPersianDigits).ToList()).ToList();
                title = title == null ? null : ToPersianDigits(title);
            }
            bool rtl = isRtl || dataGridView.RightToLeft == RightToLeft.Yes;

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
                        for (int i = 0; i < rows.Count; i++)
                            foreach (var text in rows[i])
                            {
                                if (i >= dataRowCount)
                                    table.Cell().Background(Colors.Grey.Lighten3).Border(0.5f).Padding(3).Text(text).Bold();
                                else
                                    table.Cell().Border(0.5f).Padding(3).Text(text);
                            }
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
            return dataRowCount;
        }

        /// <summary>
        /// The totals row the grid shows under itself: for a DataGridViewTotals, each ColumnsToSum column summed over
        /// all rows as its totals strip sums them (cells whose value parses as a number), shown as N0; null when the
        /// grid has nothing to total.
        /// </summary>
        private static List<string>? TotalsRow(DataGridView dataGridView, List<DataGridViewColumn> columns)
        {
            if (dataGridView is not DataGridViewTotals totalsGrid || totalsGrid.ColumnsToSum.Count == 0)
                return null;
            return columns.Select(column =>
            {
                if (!totalsGrid.ColumnsToSum.Contains(column.Name)) return string.Empty;
                decimal sum = 0;
                foreach (DataGridViewRow row in totalsGrid.Rows)
                    if (!row.IsNewRow && row.Cells[column.Index].Value != null
                        && decimal.TryParse(row.Cells[column.Index].Value.ToString(), out var value))
                        sum += value;
                return sum.ToString("N0");
            }).ToList();
        }

        private static string ToPersianDigits(string text)
        {
            var chars = text.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
                if (chars[i] >= '0' && chars[i] <= '9') chars[i] = (char)('\u06F0' + (chars[i] - '0'));
            return new string(chars);
        }
    }
}
