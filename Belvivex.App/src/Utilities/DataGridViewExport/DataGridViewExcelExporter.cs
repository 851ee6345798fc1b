/*
 * Writes a DataTable into a ClosedXML workbook as a new worksheet with a styled header row, typed
 * cells and auto-fitted columns, then saves the workbook to disk. It reports progress from 0 to
 * 100 and honours a cancellation token along the way. The workbook lives as long as the exporter,
 * so each ExportDataTable call adds another sheet and saves every sheet added so far. Dispose
 * releases the workbook, after which exporting throws.
 */
using ClosedXML.Excel;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Belvivex.App.Utilities.DataGridViewExport
{
    public sealed class DataGridViewExcelExporter : IDisposable
    {
        private readonly XLWorkbook _workbook;
        private readonly IProgress<int> _progress;
        private readonly CancellationToken _cancellationToken;
        private bool _disposed;

        public DataGridViewExcelExporter(IProgress<int> progress = null, CancellationToken cancellationToken = default)
        {
            this._workbook = new XLWorkbook();
            this._progress = progress;
            this._cancellationToken = cancellationToken;
        }

        public void ExportDataTable(DataTable dataTable, string filePath, string sheetName = "Data")
        {
            ObjectDisposedException.ThrowIf(this._disposed, (object)this);

            ArgumentNullException.ThrowIfNull(dataTable);

            if (string.IsNullOrWhiteSpace(filePath))
                throw new ArgumentException("file path can not be null or empty", nameof(filePath));

            // The checks above sit outside this try, so disposed-object and argument exceptions
            // reach the caller unwrapped, while other failures in here are wrapped.
            try
            {
                _cancellationToken.ThrowIfCancellationRequested();

                var baseSheetName = SanitizeSheetName(sheetName);
                var uniqueSheetName = baseSheetName;
                // Sheet names must be unique and at most 31 characters. If Data is taken, the loop
                // tries Data_2, then Data_3, and so on; a 31-character base is cut to 29
                // characters before _2 is appended.
                for (int suffix = 2; this._workbook.Worksheets.Contains(uniqueSheetName); suffix++)
                {
                    var tail = "_" + suffix;
                    uniqueSheetName = baseSheetName.Substring(0, Math.Min(baseSheetName.Length, 31 - tail.Length)) + tail;
                }

                var worksheet = this._workbook.Worksheets.Add(uniqueSheetName);

                int columnCount = dataTable.Columns.Count;
                int rowCount = dataTable.Rows.Count;

                for (int col = 0; col < columnCount; col++)
                {
                    var headerCell = worksheet.Cell(1, col + 1);
                    headerCell.Value = dataTable.Columns[col].ColumnName;
                    headerCell.Style.Font.Bold = true;
                    headerCell.Style.Fill.BackgroundColor = XLColor.LightGray;
                    headerCell.Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                }

                _progress?.Report(0);

                for (int row = 0; row < rowCount; row++)
                {
                    _cancellationToken.ThrowIfCancellationRequested();

                    for (int col = 0; col < columnCount; col++)
                    {
                        var cell = worksheet.Cell(row + 2, col + 1);
                        SetCellValue(cell, dataTable.Rows[row][col], dataTable.Columns[col].DataType);
                        cell.Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    }
                    // Rows fill the range 0 to 95, leaving the rest for fitting and saving. With
                    // 200 rows, finishing the 100th row gives 100*95/200 = 47.5, which is
                    // truncated to 47.
                    int progressValue = (int)(((row + 1) * 95.0) / Math.Max(rowCount, 1));
                    _progress?.Report(Math.Min(progressValue, 95));
                }
                _cancellationToken.ThrowIfCancellationRequested();
                _progress?.Report(95);
                worksheet.Columns().AdjustToContents();
                _cancellationToken.ThrowIfCancellationRequested();
                _progress?.Report(98);

                // A bare file name has no directory part, so no folder is created and the path
                // stays relative to the working directory.
                var directoryPath = Path.GetDirectoryName(filePath);
                if (!string.IsNullOrWhiteSpace(directoryPath))
                    Directory.CreateDirectory(directoryPath);

                this._workbook.SaveAs(filePath);
                _progress?.Report(100);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown as is so callers can tell it apart from export
                // failures.
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception("Error exporting to Excel", ex);
            }
        }

        /// <summary>
        /// Picks the cell type from the column's declared DataType, not from the runtime type of
        /// the value; null and DBNull become empty cells.
        /// </summary>
        private static void SetCellValue(IXLCell cell, object cellValue, Type columnType)
        {
            if (cellValue == null || cellValue == DBNull.Value)
            {
                cell.Value = string.Empty;
                return;
            }

            if (columnType == typeof(string))
            {
                cell.Value = cellValue.ToString() ?? string.Empty;
                // The @ number format marks the cell as text in Excel.
                cell.Style.NumberFormat.Format = "@";
                return;
            }

            if (columnType == typeof(DateTime))
            {
                cell.Value = Convert.ToDateTime(cellValue);
                cell.Style.DateFormat.Format = "yyyy-mm-dd hh:mm:ss";
                return;
            }

            if (columnType == typeof(bool))
            {
                cell.Value = Convert.ToBoolean(cellValue);
                return;
            }

            if (IsNumericType(columnType))
            {
                try
                {
                    var numericValue = Convert.ToDecimal(cellValue, System.Globalization.CultureInfo.InvariantCulture);
                    cell.Value = numericValue;
                    // Whole values get a format without decimals and others show two places, so 3
                    // displays as 3 and 3.456 as 3.46, while the stored value keeps full
                    // precision.
                    cell.Style.NumberFormat.Format = decimal.Truncate(numericValue) == numericValue ? "0" : "0.00";
                    return;
                }
                catch
                {
                    // Fallback below stores unusual numeric strings as text.
                }
            }

            // Reached for other column types and for numbers Convert.ToDecimal rejects, such as
            // double NaN or values beyond decimal's range, which are then stored as text.
            cell.Value = cellValue.ToString() ?? string.Empty;
            cell.Style.NumberFormat.Format = "@";
        }

        private static bool IsNumericType(Type type)
        {
            // Unwrapping Nullable<T> lets int? count as numeric.
            type = Nullable.GetUnderlyingType(type) ?? type;

            return type == typeof(byte)
                || type == typeof(sbyte)
                || type == typeof(short)
                || type == typeof(ushort)
                || type == typeof(int)
                || type == typeof(uint)
                || type == typeof(long)
                || type == typeof(ulong)
                || type == typeof(float)
                || type == typeof(double)
                || type == typeof(decimal);
        }

        /// <summary>
        /// Replaces the characters Excel forbids in sheet names with underscores, strips
        /// surrounding spaces and apostrophes, and caps the length at 31. For example, Q1/Q2
        /// [draft] becomes Q1_Q2 _draft_, and a name left empty falls back to Data.
        /// </summary>
        private static string SanitizeSheetName(string sheetName)
        {
            if (string.IsNullOrWhiteSpace(sheetName))
                sheetName = "Data";

            foreach (var invalidCharacter in new[] { ':', '\\', '/', '?', '*', '[', ']' })
                sheetName = sheetName.Replace(invalidCharacter, '_');

            sheetName = sheetName.Trim().Trim('\'');

            if (sheetName.Length > 31)
                sheetName = sheetName.Substring(0, 31).Trim('\'');

            return string.IsNullOrWhiteSpace(sheetName) ? "Data" : sheetName;
        }

        public void Dispose()
        {
            // Repeat calls return early, so the workbook is disposed once.
            if (this._disposed)
                return;

            this._workbook.Dispose();
            this._disposed = true;
        }
    }
}
