/*
 * Writes the rows a DataGridView shows into a one-sheet .xlsx workbook through ClosedXML.
 * ExportToExcel asks the user for a path and then calls ExportToExcelFile, which does all the
 * writing. ExportToExcelAsync only wraps that same synchronous call. VisibleColumns picks the
 * columns and their order, and SafeFileName and SafeSheetName swap out characters that names
 * cannot hold.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using ClosedXML.Excel;

namespace Belvivex.App.Utilities.DataGridViewExport
{
    /// <summary>
    /// Exports what a DataGridView shows (visible columns in display order, formatted cell text) to an Excel file.
    /// ExportToExcel asks for the target path with a SaveFileDialog; ExportToExcelFile writes straight to a path.
    /// </summary>
    public static class ExcelExportHelper
    {
        public static void ExportToExcel(DataGridView dataGridView, string? fileName = null, string? sheetName = null)
        {
            if (dataGridView == null) throw new ArgumentNullException(nameof(dataGridView));

            using var dialog = new SaveFileDialog
            {
                Filter = "Excel (*.xlsx)|*.xlsx",
                DefaultExt = "xlsx",
                AddExtension = true,
                FileName = SafeFileName(string.IsNullOrWhiteSpace(fileName) ? "Export.xlsx" : fileName!)
            };
            // If the user cancels, nothing is written and the method returns without an error.
            if (dialog.ShowDialog(dataGridView.FindForm()) != DialogResult.OK)
                return;

            ExportToExcelFile(dataGridView, dialog.FileName, sheetName);
        }

        public static Task ExportToExcelAsync(DataGridView dataGridView, string? fileName = null, string? sheetName = null)
        {
            // The whole export runs on the calling thread before the finished task is returned.
            // Any exception is therefore thrown directly instead of through the task.
            ExportToExcel(dataGridView, fileName, sheetName);
            return Task.CompletedTask;
        }

        /// <summary>Writes the grid to <paramref name="filePath"/> without asking; returns the number of data rows written.</summary>
        public static int ExportToExcelFile(DataGridView dataGridView, string filePath, string? sheetName = null)
        {
            if (dataGridView == null) throw new ArgumentNullException(nameof(dataGridView));
            if (string.IsNullOrWhiteSpace(filePath)) throw new ArgumentException("file path can not be empty", nameof(filePath));

            var columns = VisibleColumns(dataGridView);
            using var workbook = new XLWorkbook();
            var sheet = workbook.Worksheets.Add(SafeSheetName(sheetName));
            // Only RightToLeft.Yes makes the sheet right to left, so Inherit counts as left to
            // right.
            sheet.RightToLeft = dataGridView.RightToLeft == RightToLeft.Yes;

            for (int c = 0; c < columns.Count; c++)
            {
                var cell = sheet.Cell(1, c + 1);
                // A null HeaderText falls back to the column Name, but an empty header is kept as
                // it is.
                cell.Value = columns[c].HeaderText ?? columns[c].Name;
                cell.Style.Font.Bold = true;
                cell.Style.Fill.BackgroundColor = XLColor.LightGray;
            }

            int row = 2, written = 0;
            foreach (DataGridViewRow gridRow in dataGridView.Rows)
            {
                // The new-row placeholder and hidden rows are skipped. They take no sheet row and
                // are not counted in written.
                if (gridRow.IsNewRow || !gridRow.Visible) continue;
                for (int c = 0; c < columns.Count; c++)
                {
                    // Index is the column's place in the grid's collection, which can differ from
                    // the display position c.
                    var gridCell = gridRow.Cells[columns[c].Index];
                    var value = gridCell.Value;
                    var cell = sheet.Cell(row, c + 1);
                    // Numbers, booleans and dates are stored as typed values so Excel can sort and
                    // sum them. Null and DBNull leave the cell empty. Any other type gets the text
                    // the grid shows, or ToString when that is null.
                    switch (value)
                    {
                        case null:
                        case DBNull:
                            break;
                        case decimal d: cell.Value = d; break;
                        case double db: cell.Value = db; break;
                        case float f: cell.Value = f; break;
                        case int i: cell.Value = i; break;
                        case long l: cell.Value = l; break;
                        case short s: cell.Value = s; break;
                        case byte b: cell.Value = b; break;
                        case bool bo: cell.Value = bo; break;
                        case DateTime dt: cell.Value = dt; break;
                        default: cell.Value = gridCell.FormattedValue?.ToString() ?? value.ToString(); break;
                    }
                }
                row++;
                written++;
            }

            sheet.Columns().AdjustToContents();
            // The target folder is created if it is missing, so a path into a new folder still
            // saves.
            var directory = Path.GetDirectoryName(Path.GetFullPath(filePath));
            if (!string.IsNullOrEmpty(directory)) Directory.CreateDirectory(directory);
            workbook.SaveAs(filePath);
            return written;
        }

        /// <summary>
        /// Hidden, button and image columns are left out. The rest are ordered by DisplayIndex, so
        /// the sheet keeps the on-screen order even after the user moves columns.
        /// </summary>
        internal static List<DataGridViewColumn> VisibleColumns(DataGridView dataGridView) =>
            dataGridView.Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Visible && !(c is DataGridViewButtonColumn) && !(c is DataGridViewImageColumn))
                .OrderBy(c => c.DisplayIndex)
                .ToList();

        internal static string SafeFileName(string name)
        {
            foreach (var ch in Path.GetInvalidFileNameChars())
                name = name.Replace(ch, '_');
            return name;
        }

        private static string SafeSheetName(string? name)
        {
            // A blank name gives Data. The characters Excel forbids in sheet names become
            // underscores, and the result is cut to Excel's 31-character limit.
            if (string.IsNullOrWhiteSpace(name)) return "Data";
            foreach (var ch in new[] { ':', '\\', '/', '?', '*', '[', ']' })
                name = name!.Replace(ch, '_');
            return name!.Length > 31 ? name.Substring(0, 31) : name;
        }
    }
}
