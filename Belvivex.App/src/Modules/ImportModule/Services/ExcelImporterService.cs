/*
 * Builds a downloadable Excel template for a configured table, reads a filled workbook into a
 * DataTable, fills default and session values into it, bulk-inserts it into SQL Server, and writes
 * an import log row. The per-table configuration from ImportValidatorService drives everything:
 * template headers, column widths and formats, default values, and the mapping of sheet headers to
 * database fields. ReadExcelFile produces a DataTable whose column names are the sheet's header
 * texts. ImportDataAndGetItemsAsync matches those names against each configured DatabaseField or
 * ExcelColumn, inserts the rows, and re-reads the rows whose Guid it generated. The import goes
 * through a raw SqlConnection, while LogImportAsync writes its log row through the EF Core context
 * factory.
 */
using System.IO;
using ClosedXML.Excel;
using System.Data;
using System.Threading.Tasks;
using System.Transactions;
using System;
using System.IO.Compression;
using InvalidOperationException = System.InvalidOperationException;
using ela;

using System.Linq;
using System.Collections.Generic;
using System.Text.Json;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.Data.SqlClient;
using Belvivex.App.Utilities.Data;
using Newtonsoft.Json.Linq;


namespace Belvivex.App.Modules.ImportModule.Services
{
    public class ExcelImporterService
    {
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly ImportValidatorService _validator;
        /// <summary>
        /// The connection string is read once in the constructor, so this instance keeps using the
        /// value ConnectionManager held at construction time.
        /// </summary>
        private readonly string _connectionString;

        public ExcelImporterService(IDbContextFactory<DBContext> dbContextFactory, ImportValidatorService validator)
        {
            _dbContextFactory = dbContextFactory;
            _validator = validator;
            _connectionString = ConnectionManager.ConnectionString;
        }



        public async Task<byte[]> GenerateExcelTemplateAsync(string tableName)
        {
            // دریافت پیکربندی جدول
            var tableConfig = await _validator.GetTableConfigAsync(tableName);
            // A missing configuration is reported as a plain Exception, so callers cannot tell it
            // apart from other failures by its type.
            if (tableConfig == null)
            {
                throw new Exception($"پیکربندی برای جدول {tableName} یافت نشد.");
            }

            using var workbook = new XLWorkbook();

            // صفحه داده‌ها
            var dataWorksheet = workbook.Worksheets.Add(ela.jfo.aBC());
            int columnIndex = 1;

            // افزودن هدرها و تنظیم سبک‌ها
            foreach (var column in tableConfig.Columns)
            {
                var cell = dataWorksheet.Cell(1, columnIndex);
                // The header text written here becomes the DataTable column name when
                // ReadExcelFile reads the file back. ImportDataAndGetItemsAsync maps only names
                // equal to DatabaseField or ExcelColumn.
                cell.Value = column.DisplayName ?? column.ExcelColumn; // استفاده از نام فارسی
                cell.Style.Font.Bold = true;
                cell.Style.Fill.BackgroundColor = XLColor.LightGray;
                cell.Style.Border.OutsideBorder = XLBorderStyleValues.Thin;

                // محاسبه عرض بهینه ستون
                var columnWidth = CalculateOptimalColumnWidth(column);
                // The width comes from MaxLength and the header length when MaxLength is positive,
                // otherwise from the data type. See CalculateOptimalColumnWidth.
                dataWorksheet.Column(columnIndex).Width = columnWidth;

                // تنظیم فرمت‌بندی برای ستون
                ApplyColumnFormatting(dataWorksheet.Column(columnIndex), column.DataType);

                columnIndex++;
            }

            // ایجاد ردیف‌های داده با رنگ‌بندی متناوب
            for (int row = 2; row <= 11; row++) // 10 ردیف داده نمونه
            {
                // The bound is the same Columns.Count the header loop used, so rows 2 to 11 cover
                // exactly the header columns with the same ela.jfo.Y() value.
                for (int col = 1; col <= tableConfig.Columns.Count; col++)
                {
                    dataWorksheet.Cell(row, col).Value = ela.jfo.Y(); // مقدار خالی
                }
            }

            // صفحه راهنما
            var helpWorksheet = workbook.Worksheets.Add(ela.jfo.aBc());

            // عنوان صفحه راهنما
            helpWorksheet.Cell(1, 1).Value = ela.jfo.aBD();
            // The help sheet's name comes from the same ela.jfo.aBc() call that also supplies the
            // third help header in row 2.
            helpWorksheet.Cell(1, 1).Style.Font.Bold = true;
            helpWorksheet.Cell(1, 1).Style.Font.FontSize = 14;

            // هدرهای جدول راهنما
            helpWorksheet.Cell(2, 1).Value = ela.jfo.aBd();
            helpWorksheet.Cell(2, 1).Style.Font.Bold = true;
            helpWorksheet.Cell(2, 2).Value = ela.jfo.vk();
            helpWorksheet.Cell(2, 2).Style.Font.Bold = true;
            helpWorksheet.Cell(2, 3).Value = ela.jfo.aBc();
            helpWorksheet.Cell(2, 3).Style.Font.Bold = true;

            // اطلاعات ستون‌ها
            int row2 = 3;
            // Writes one help row per configured column, starting at row 3, in the same order as
            // the data sheet headers.
            foreach (var column in tableConfig.Columns)
            {
                helpWorksheet.Cell(row2, 1).Value = column.DisplayName ?? column.ExcelColumn;
                helpWorksheet.Cell(row2, 1).Style.Font.Bold = true;

                // ترکیب اطلاعات فنی
                string technicalInfo = ela.jfo.Y();
                // Fragments are appended in a fixed order: required, foreign key, data type, then
                // max length. For example, a required column with a type and no MaxLength gets
                // aBE(), then aBF(), then the type, then ep().
                if (column.IsRequired) technicalInfo += ela.jfo.aBE();
                if (column.IsForeignKey) technicalInfo += ela.jfo.aBe();
                if (!string.IsNullOrEmpty(column.DataType))
                    technicalInfo += $"{ela.jfo.aBF()}{column.DataType}{ela.jfo.ep()}";
                if (column.MaxLength.HasValue)
                    technicalInfo += $"{ela.jfo.aBf()}{column.MaxLength}{ela.jfo.aBG()}";

                helpWorksheet.Cell(row2, 2).Value = technicalInfo;
                helpWorksheet.Cell(row2, 3).Value = column.Help ?? ela.jfo.Y();
                row2++;
            }

            // تنظیم اندازه ستون‌های صفحه راهنما
            helpWorksheet.Column(1).Width = 25;
            // The help sheet widths are fixed (25, 50 and 70) whatever the text length, unlike the
            // data sheet widths.
            helpWorksheet.Column(2).Width = 50;
            helpWorksheet.Column(3).Width = 70;

            // تبدیل به آرایه بایت
            using var stream = new MemoryStream();
            // ToArray copies the buffer, so the returned bytes stay valid after the stream and the
            // workbook are disposed at the end of the method.
            workbook.SaveAs(stream);
            return stream.ToArray();
        }

        private double CalculateOptimalColumnWidth(ColumnConfig column)
        {
            // الگوریتم محاسبه عرض بهینه ستون بر اساس نوع داده و طول حداکثر
            if (column.MaxLength.HasValue && column.MaxLength.Value > 0)
            {
                // This path applies only when MaxLength is positive. Zero, negative or missing
                // lengths fall through to EstimateWidthByDataType.
                double baseWidth = column.MaxLength.Value;

                // مطمئن شدن از اینکه عرض قابل خواندن است
                var minWidth = 10;
                var maxWidth = 35;

                // در نظر گرفتن طول هدر در محاسبه عرض
                var headerLength = (column.DisplayName ?? column.ExcelColumn).Length;
                // The width is at least header length plus one and then clamped to 10..35. For
                // example, MaxLength 50 with a 4-character header gives max(50,5)=50, clamped to
                // 35. MaxLength 4 with header "Code" gives max(4,5)=5, raised to 10. DisplayName
                // or ExcelColumn must be non-null here, or .Length throws.
                var adjustedWidth = Math.Max(baseWidth, headerLength + 1);

                return Math.Clamp(adjustedWidth, minWidth, maxWidth);
            }

            // تخمین عرض بر اساس نوع داده
            return EstimateWidthByDataType(column.DataType);
        }

        private double EstimateWidthByDataType(string? dataType)
        {
            // A null or empty type gives 22, which is wider than the fallback of 18 used for types
            // that are present but unrecognised.
            if (string.IsNullOrEmpty(dataType))
                return 22;

            var type = dataType.ToLower();
            // The guards are tested top to bottom, and the first match wins. Results range from 6
            // to 22. The type strings match those in ApplyColumnFormatting, so a type added to one
            // should be added to the other to keep width and format in step.
            return type switch
            {
                _ when type == ela.jfo.jZ() || type == ela.jfo.KA() => 8,      // اعداد
                _ when type == ela.jfo.Ka() || type == ela.jfo.ev() || type == ela.jfo.KG() => 12,        // اعداد اعشاری
                _ when type == ela.jfo.eu() || type == ela.jfo.Ke() => 10,
                _ when type == ela.jfo.KB() || type == ela.jfo.jz() || type == ela.jfo.KD() => 6,    // بولی و بیت
                _ when type == ela.jfo.KC() || type == ela.jfo.Kh() => 12,// تاریخ
                _ when type == ela.jfo.Kc() => 8,
                _ when type == ela.jfo.Kd() || type == ela.jfo.Ki() => 20,         // شناسه یکتا
                _ when type == ela.jfo.Kg() => 15,
                _ when type == ela.jfo.KF() || type == ela.jfo.KH() => 10,
                _ when type == ela.jfo.Kb() || type == ela.jfo.KE() || type == ela.jfo.Kf() || type == ela.jfo.KI() => 15,
                _ => 18                                             // مقدار پیش‌فرض
            };
        }

        private void ApplyColumnFormatting(IXLColumn column, string? dataType)
        {
            // A null or empty type leaves the column's existing number format untouched. Any other
            // unmatched type still gets the default format from ela.jfo.hi().
            if (string.IsNullOrEmpty(dataType))
                return;

            var type = dataType.ToLower();
            // The style is set on the whole column, so cells past row 11 that the user adds are
            // formatted too. Several groups share a format: both integer groups use hK(), and the
            // boolean, identifier and default groups all use hi().
            switch (type)
            {
                case var _ when type == ela.jfo.jZ():
                case var _ when type == ela.jfo.KA(): // اعداد
                    column.Style.NumberFormat.Format = ela.jfo.hK();
                    break;
                case var _ when type == ela.jfo.eu():
                case var _ when type == ela.jfo.Ke():
                    column.Style.NumberFormat.Format = ela.jfo.hK();
                    break;
                case var _ when type == ela.jfo.Ka():
                case var _ when type == ela.jfo.ev():
                case var _ when type == ela.jfo.KG(): // اعداد اعشاری
                    column.Style.NumberFormat.Format = ela.jfo.KJ();
                    break;
                case var _ when type == ela.jfo.KC():
                case var _ when type == ela.jfo.Kh(): // تاریخ
                    column.Style.NumberFormat.Format = ela.jfo.Kj(); // فرمت تاریخ
                    break;
                case var _ when type == ela.jfo.Kc():
                    column.Style.NumberFormat.Format = ela.jfo.KK();
                    break;
                case var _ when type == ela.jfo.KB():
                case var _ when type == ela.jfo.jz():
                case var _ when type == ela.jfo.KD(): // بولی
                    column.Style.NumberFormat.Format = ela.jfo.hi();
                    break;
                case var _ when type == ela.jfo.Kd():
                case var _ when type == ela.jfo.Ki(): // شناسه یکتا
                    column.Style.NumberFormat.Format = ela.jfo.hi();
                    break;
                default:
                    column.Style.NumberFormat.Format = ela.jfo.hi();
                    break;
            }
        }


        /// <summary>
        /// Mutates the caller's DataTable in place: it adds missing default columns, rewrites cell
        /// values and changes AllowDBNull. A null or empty table returns a result with count 0 and
        /// an empty list before any configuration lookup, so an empty import never throws for an
        /// unknown table.
        /// </summary>
        public async Task<ImportResult> ImportDataAndGetItemsAsync(System.Data.DataTable dataTable, string? tableName)
        {
            var result = new ImportResult();

            if (dataTable == null || dataTable.Rows.Count == 0)
                return result;

            // نگاشت ستون‌های اکسل به ستون‌های دیتابیس
            var tableConfig = await _validator.GetTableConfigAsync(tableName)
                ?? throw new Exception($"پیکربندی برای جدول {tableName} یافت نشد.");

            // Collects only Guids generated below for the field named by ela.jfo.aBK(). Rows that
            // already had a value there are inserted but not re-read.
            var importedIds = new List<Guid>();

            // افزودن مقادیر پیش‌فرض و اعمال تغییرات مورد نیاز
            if (tableConfig.DefaultValues != null)
            {
                foreach (var defaultValue in tableConfig.DefaultValues)
                {
                    // New default columns are typed object so Guid, DateTime, int and string
                    // defaults can all be stored. Columns already present keep their type.
                    if (!dataTable.Columns.Contains(defaultValue.DatabaseField))
                    {
                        dataTable.Columns.Add(defaultValue.DatabaseField, typeof(object));
                    }
                }
            }

            foreach (DataRow row in dataTable.Rows)
            {
                // مقداردهی پیش‌فرض فیلدها
                if (tableConfig.DefaultValues != null)
                {
                    foreach (var defaultValue in tableConfig.DefaultValues)
                    {
                        var currentValue = row[defaultValue.DatabaseField];
                        // A value counts as present unless it is null, DBNull or a whitespace-only
                        // string, and present values always win over the configured default.
                        // ReadExcelFile already turns blank cells into DBNull, so blanks here get
                        // defaults.
                        if ((currentValue != null && currentValue != DBNull.Value) &&
                            !(currentValue is string str && string.IsNullOrWhiteSpace(str)))
                            continue;

                        // The cases are tried in order: a prefix of aBj() gives a new Guid per
                        // row; a prefix of aBk() or aBL() gives the local DateTime.Now; exact
                        // session keys give the matching session id; any other value is stored as
                        // the literal configured string.
                        switch (defaultValue.Value)
                        {
                            case var value when value != null && value.StartsWith(ela.jfo.aBj()):
                                {
                                    var id = Guid.NewGuid();
                                    row[defaultValue.DatabaseField] = id;

                                    // جمع‌آوری شناسه‌های وارد شده
                                    if (defaultValue.DatabaseField == ela.jfo.aBK())
                                        importedIds.Add(id);
                                    break;
                                }

                            case var value when value != null && (value.StartsWith(ela.jfo.aBk()) || value.StartsWith(ela.jfo.aBL())):
                                // DateTime.Now is read per row, so timestamps within one import
                                // can differ slightly.
                                row[defaultValue.DatabaseField] = DateTime.Now;
                                break;

                            case var value when value != null && value == ela.jfo.aBh():
                                // When there is no current session, 0 is stored instead of a
                                // company id. The next three cases follow the same rule.
                                row[defaultValue.DatabaseField] = Belvivex.App.Dtos.Session.Current?.CompanyId ?? 0;
                                break;
                            case var value when value != null && value == ela.jfo.aBI():
                                row[defaultValue.DatabaseField] = Belvivex.App.Dtos.Session.Current?.BranchId ?? 0;
                                break;
                            case var value when value != null && value == ela.jfo.aBi():
                                row[defaultValue.DatabaseField] = Belvivex.App.Dtos.Session.Current?.FiscalYearId ?? 0;
                                break;
                            case var value when value != null && value == ela.jfo.aBJ():
                                row[defaultValue.DatabaseField] = Belvivex.App.Dtos.Session.Current?.UserId ?? 0;
                                break;

                            default:
                                row[defaultValue.DatabaseField] = defaultValue.Value;
                                break;
                        }

                    }
                }

                // تبدیل مقادیر خالی به NULL و مدیریت انواع داده خاص
                foreach (DataColumn column in dataTable.Columns)
                {
                    // This runs after defaults are applied, so a configured default that is itself
                    // a whitespace string also ends up as DBNull.
                    var value = row[column];
                    if (value is string str && string.IsNullOrWhiteSpace(str))
                    {
                        row[column] = DBNull.Value;
                        continue;
                    }

                    // پیدا کردن تنظیمات ستون برای تشخیص نوع داده بولی
                    var columnConfig = tableConfig.Columns.FirstOrDefault(c =>
                        c.DatabaseField == column.ColumnName || c.ExcelColumn == column.ColumnName);
                    // The configuration is found by DatabaseField or ExcelColumn through a linear
                    // search for every cell, so the cost grows with rows times sheet columns times
                    // configured columns.
                    if (columnConfig != null)
                    {
                        // Only the type equal to ela.jfo.KB() gets this conversion. The value is
                        // trimmed first.
                        if (columnConfig.DataType?.ToLower() == ela.jfo.KB())
                        {
                            var strBool = value?.ToString()?.Trim();
                            if (!string.IsNullOrEmpty(strBool))
                            {
                                // The true forms are hc() exactly or Kv() in any case. The false
                                // forms are eb() exactly or UR() in any case. Anything else
                                // becomes DBNull. ReadExcelFile keeps eb() in boolean-named
                                // columns, and that value lands in the false branch here.
                                if (strBool == ela.jfo.hc() || strBool.Equals(ela.jfo.Kv(), StringComparison.OrdinalIgnoreCase))
                                    row[column] = true;
                                else if (strBool == ela.jfo.eb() || strBool.Equals(ela.jfo.UR(), StringComparison.OrdinalIgnoreCase))
                                    row[column] = false;
                                else
                                    row[column] = DBNull.Value;
                            }
                            else
                            {
                                row[column] = DBNull.Value;
                            }
                        }
                    }
                }
            }

            // Only the column named by ela.jfo.aBK() is made non-nullable. ADO.NET throws when
            // AllowDBNull is set to false on a column that already holds a null, so that column
            // must be filled in every row by now.
            foreach (DataColumn column in dataTable.Columns)
                column.AllowDBNull = (column.ColumnName != ela.jfo.aBK());

            // درج با SQL Bulk Copy (سریع تر در مقادیر بالا)
            var fullTableName = GetFullTableName(tableName);
            // GetFullTableName throws ArgumentException for a null or empty name, after the
            // configuration lookup has already used that name.
            using (var connection = new SqlConnection(_connectionString))
            {
                await connection.OpenAsync();
                // All batches share one transaction that is committed only after
                // WriteToServerAsync completes. If the write throws, the transaction is disposed
                // uncommitted and SqlClient rolls it back, so no partial rows remain.
                using var transaction = connection.BeginTransaction();

                using (var bulkCopy = new SqlBulkCopy(connection, SqlBulkCopyOptions.Default, transaction))
                {
                    bulkCopy.DestinationTableName = fullTableName;
                    bulkCopy.BatchSize = 1000;
                    bulkCopy.BulkCopyTimeout = 600;

                    // نگاشت ستون‌های اکسل به دیتابیس
                    var mappedColumns = new HashSet<string>();
                    // DatabaseField is preferred over ExcelColumn as the source name. Once any
                    // mapping exists, SqlBulkCopy copies only mapped columns, so sheet columns
                    // with no configuration entry are ignored.
                    foreach (var column in tableConfig.Columns)
                    {
                        if (dataTable.Columns.Contains(column.DatabaseField))
                        {
                            bulkCopy.ColumnMappings.Add(column.DatabaseField, column.DatabaseField);
                            mappedColumns.Add(column.DatabaseField);
                        }
                        else if (dataTable.Columns.Contains(column.ExcelColumn))
                        {
                            bulkCopy.ColumnMappings.Add(column.ExcelColumn, column.DatabaseField);
                            mappedColumns.Add(column.DatabaseField);
                        }
                    }

                    // نگاشت ستون‌های پیش‌فرض که ممکن است در tableConfig.Columns نباشند
                    if (tableConfig.DefaultValues != null)
                    {
                        // The HashSet keeps a default column from being mapped a second time to a
                        // destination already covered by the configured columns.
                        foreach (var defaultValue in tableConfig.DefaultValues)
                        {
                            if (dataTable.Columns.Contains(defaultValue.DatabaseField) && !mappedColumns.Contains(defaultValue.DatabaseField))
                            {
                                bulkCopy.ColumnMappings.Add(defaultValue.DatabaseField, defaultValue.DatabaseField);
                                mappedColumns.Add(defaultValue.DatabaseField);
                            }
                        }
                    }

                    // انجام درج دسته‌ای
                    await bulkCopy.WriteToServerAsync(dataTable);
                    // The batch size is 1000 rows with a 600-second timeout. The commit happens
                    // inside the bulk-copy scope but before the connection closes.
                    transaction.Commit();
                }
            }

            // گرفتن لیست وارد شده
            if (importedIds.Any())
            {
                // The rows are re-read only when new Guids were generated, so ImportedItems stays
                // an empty list otherwise.
                result.ImportedItems = await GetImportedItemsAsync(fullTableName, importedIds);
            }

            // The count is the number of DataTable rows. It is reached only after a completed
            // commit, since any earlier exception leaves the method.
            result.ImportedCount = dataTable.Rows.Count;
            return result;
        }

        private async Task<List<Dictionary<string, object>>> GetImportedItemsAsync(string fullTableName, List<Guid> ids)
        {
            var items = new List<Dictionary<string, object>>();

            if (!ids.Any()) return items;

            // Guid.ToString yields only hex digits and hyphens, so each quoted literal in the IN
            // list has a fixed shape.
            var idsString = string.Join(",", ids.Select(id => $"'{id}'"));
            // The filter uses a column literally named Id, so rows are found only when the field
            // that received the generated Guids is that column.
            var query = $"SELECT * FROM {fullTableName} WHERE Id IN ({idsString})";

            using var connection = new SqlConnection(_connectionString);
            using var command = new SqlCommand(query, connection);

            await connection.OpenAsync();
            using var reader = await command.ExecuteReaderAsync();

            while (await reader.ReadAsync())
            {
                var item = new Dictionary<string, object>();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    // Each row becomes a name-to-value dictionary. Database nulls come back as
                    // DBNull.Value, not null.
                    item[reader.GetName(i)] = reader.GetValue(i);
                }
                items.Add(item);
            }

            return items;
        }


        private string GetFullTableName(string tableName)
        {
            if (string.IsNullOrEmpty(tableName))
                throw new ArgumentException(ela.jfo.Kk());

            // "sales.Orders" splits into two parts and is wrapped as
            // dQ()+"sales"+Hh()+"Orders"+gw(). A single part is wrapped once.
            var parts = tableName.Split('.');

            if (parts.Length == 2)
            {
                return $"{ela.jfo.dQ()}{parts[0]}{ela.jfo.Hh()}{parts[1]}{ela.jfo.gw()}";
            }

            if (parts.Length == 1)
            {
                return $"{ela.jfo.dQ()}{parts[0]}{ela.jfo.gw()}";
            }

            // Three or more parts are not split. The whole dotted string is wrapped as one name.
            return $"{ela.jfo.dQ()}{tableName}{ela.jfo.gw()}";
        }

        private bool IsFileLocked(string filePath)
        {
            try
            {
                // Opening with FileShare.None fails with IOException while any other handle holds
                // the file. The stream closes at once, and other exception types such as access
                // errors still propagate.
                using var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.None);
                return false;
            }
            catch (IOException)
            {
                return true;
            }
        }

        public DataTable ReadExcelFile(string filePath)
        {
            // Both checks run before ClosedXML opens the file, so a missing file gets
            // FileNotFoundException and a held file gets InvalidOperationException.
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException(ela.jfo.jW(), filePath);
            }
            if (IsFileLocked(filePath))
            {
                throw new InvalidOperationException(ela.jfo.jw());
            }

            var dataTable = new DataTable();

            try
            {
                using var workbook = new XLWorkbook(filePath);
                // Only the first worksheet is read. Any help or other sheets are ignored.
                var worksheet = workbook.Worksheet(1); // اولین Worksheet

                // محاسبه محدوده داده
                var firstRow = worksheet.FirstRowUsed();
                // The header row is the first used row, not necessarily row 1, and data rows run
                // to the last used row.
                var lastRow = worksheet.LastRowUsed();
                var lastColumn = worksheet.LastColumnUsed();

                // A sheet with no used cells throws a plain Exception. It is not caught by the
                // IOException handler below.
                if (firstRow == null || lastRow == null || lastColumn == null)
                {
                    throw new Exception(ela.jfo.jX());
                }

                // خواندن هدرها (ردیف اول)
                for (int col = 1; col <= lastColumn.ColumnNumber(); col++)
                {
                    var headerCell = firstRow.Cell(col);
                    var headerValue = headerCell.GetString();
                    // Columns are created as strings. A blank header in column 3 is named
                    // hx()+"3". Two equal header texts make Columns.Add throw a duplicate-name
                    // exception.
                    dataTable.Columns.Add(!string.IsNullOrEmpty(headerValue) ? headerValue : $"{ela.jfo.hx()}{col}");
                }

                // خواندن داده‌ها (از ردیف دوم به بعد)
                for (int row = firstRow.RowNumber() + 1; row <= lastRow.RowNumber(); row++)
                {
                    // Columns are always read from 1 to the last used column, so empty leading
                    // columns still get DataTable columns.
                    var currentRow = worksheet.Row(row);
                    bool isEmptyRow = true;

                    // بررسی خالی بودن ردیف
                    for (int col = 1; col <= lastColumn.ColumnNumber(); col++)
                    {
                        // A row is skipped when every cell is whitespace, so the returned row
                        // count excludes blank rows.
                        var cell = worksheet.Cell(row, col);
                        if (!string.IsNullOrWhiteSpace(cell.GetString()))
                        {
                            isEmptyRow = false;
                            break;
                        }
                    }

                    if (!isEmptyRow)
                    {
                        var dataRow = dataTable.NewRow();
                        for (int col = 1; col <= lastColumn.ColumnNumber(); col++)
                        {
                            var cell = worksheet.Cell(row, col);
                            // Cells are read as text via GetString. The eb() check compares the
                            // untrimmed value, and a match is kept as eb() only when the header
                            // contains jx(), jV() or jY(); otherwise it becomes 0. Other non-blank
                            // values are trimmed.
                            var cellValue = cell.GetString();
                            var columnName = dataTable.Columns[col - 1].ColumnName;

                            // مدیریت مقادیر خالی و بولی
                            if (string.IsNullOrWhiteSpace(cellValue))
                            {
                                dataRow[col - 1] = DBNull.Value;
                            }
                            else if (cellValue == ela.jfo.eb())
                            {
                                // مدیریت بولی: چک کردن نوع داده بر اساس نام ستون
                                if (columnName.Contains(ela.jfo.jx()) || columnName.Contains(ela.jfo.jV()) || columnName.Contains(ela.jfo.jY()))
                                {
                                    // ستون بولی است
                                    dataRow[col - 1] = ela.jfo.eb();
                                }
                                else
                                {
                                    // ستون عدد است
                                    dataRow[col - 1] = 0; // 0 برای عدد
                                }
                            }
                            else
                            {
                                // تمیز کردن مقدار
                                dataRow[col - 1] = cellValue.Trim();
                            }
                        }
                        dataTable.Rows.Add(dataRow);
                    }
                }
            }
            catch (IOException ex)
            {
                // Only IOException is wrapped. Other exceptions raised while reading the workbook
                // reach the caller unchanged.
                throw new InvalidOperationException(ela.jfo.jy(), ex);
            }

            return dataTable;
        }

        /// <summary>
        /// رکورد لاگ ایمپورت داده‌ها
        /// </summary>
        public async Task<int> LogImportAsync(string tableName, string fileName, int successCount, int errorCount, string? errorMessage = null)
        {
            // Each call uses its own short-lived context, disposed after the save. TotalRows is
            // the sum of the two counts, and only the file-name part of the path is stored.
            using var db = _dbContextFactory.CreateDbContext();
            
            // Start and end times are both taken at logging time, so they describe when the log
            // was written rather than the import's duration. Any error count above zero selects
            // the status from aBM() instead of aBl().
            var log = new Belvivex.Core.Data.Models.ImportLogs
            {
                TableName = tableName,
                FileName = Path.GetFileName(fileName),
                SuccessCount = successCount,
                ErrorCount = errorCount,
                TotalRows = successCount + errorCount,
                StartTime = DateTime.Now,
                EndTime = DateTime.Now,
                Status = errorCount > 0 ? ela.jfo.aBM() : ela.jfo.aBl(),
                Details = errorMessage,
                MachineName = Environment.MachineName,
                ImportMode = ela.jfo.aBm()
            };

            db.ImportLogs.Add(log);
            await db.SaveChangesAsync();

            // Returns log.Id as it stands after SaveChangesAsync.
            return log.Id;
        }

        public class ImportResult
        {
            public int ImportedCount { get; set; }
            /// <summary>
            /// ImportedItems starts as an empty list, so callers never receive null when no ids
            /// were tracked.
            /// </summary>
            public List<Dictionary<string, object>> ImportedItems { get; set; } = new();
        }


    }
}
