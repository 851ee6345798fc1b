/*
 * Reads the first worksheet of an Excel file into a DataTable of trimmed strings, then checks each
 * row against a TableConfig and collects the outcome in an ExcelToGridResult. ReadExcelToDataTable
 * runs first, and its DataTable goes to ValidateDataWithConfigAsync, which matches columns by
 * ColumnConfig.ExcelColumn against the header texts. Each cell goes through
 * ValidateColumnConfigAsync, which applies required, length, type and format checks. For
 * foreign-key columns it also resolves an id, either through EnumForeignKeyResolver or through a
 * SQL lookup in ResolveForeignKeyIdAsync, and takes a display text from the caller's cache. Rows
 * with any error land in Errors together with their data, and the rest land in ValidItems.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ClosedXML.Excel;
using Belvivex.App.Utilities.Logger;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Modules.ImportModule.Services
{
    public class ExcelToGridService
    {
        private readonly IDbContextFactory<Belvivex.Core.Data.DBContext> _dbContextFactory;

        public ExcelToGridService(IDbContextFactory<Belvivex.Core.Data.DBContext> dbContextFactory)
        {
            _dbContextFactory = dbContextFactory;
        }

        /// <summary>
        /// Excel dosyasını okur ve DataTable'a dönüştürür.
        /// İlk satırı başlık olarak kabul eder.
        /// </summary>
        /// <param name="filePath">Excel dosya yolu</param>
        /// <returns>DataTable</returns>
        public DataTable ReadExcelToDataTable(string filePath)
        {
            // Dosya yolunu kontrol et
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("Dosya bulunamadı", filePath);
            }

            // Every column is created as a string column, so later steps see only text and never
            // typed values.
            DataTable dataTable = new DataTable();

            using (var workbook = new XLWorkbook(filePath))
            {
                // Only the first worksheet is read, and any other sheets in the workbook are
                // ignored.
                var worksheet = workbook.Worksheet(1); // İlk sayfayı al

                // İlk satırdaki hücreleri DataTable'a kolon olarak ekle
                var firstRow = worksheet.FirstRowUsed();
                var lastRow = worksheet.LastRowUsed();
                var lastColumn = worksheet.LastColumnUsed();

                // ClosedXML returns null for these when the sheet has no used cells, so an empty
                // sheet ends here before any columns are built.
                if (firstRow == null || lastRow == null || lastColumn == null)
                {
                    throw new Exception("Excel dosyası boş!");
                }

                // Hücreleri DataTable sütunlarına dönüştür - SKIP VALIDATION, ham string data
                for (int col = 1; col <= lastColumn.ColumnNumber(); col++)
                {
                    // Header cells are taken from the first used row, but columns always start at
                    // column 1 and run to the last used column. Leading empty columns therefore
                    // still become columns, with generated names.
                    var cell = firstRow.Cell(col);
                    string columnName = cell.GetString();

                    if (string.IsNullOrEmpty(columnName))
                    {
                        // A blank header gets a fixed prefix plus its 1-based column number, so
                        // two blank headers cannot collide. Two equal non-blank headers still make
                        // DataColumnCollection.Add throw a DuplicateNameException.
                        columnName = $"לא_ידוע_{col}";
                    }

                    dataTable.Columns.Add(columnName);
                }

                // Veri satırlarını oku - RAW STRING DATA, NO VALIDATION, NO CAST
                for (int row = firstRow.RowNumber() + 1; row <= lastRow.RowNumber(); row++)
                {
                    // Hücreleri kontrol et - NO CAST YET
                    bool isEmpty = true;
                    for (int col = 1; col <= lastColumn.ColumnNumber(); col++)
                    {
                        // A row counts as empty only if every cell up to the last used column is
                        // blank or whitespace. The scan stops at the first non-blank cell.
                        var cellValue = worksheet.Cell(row, col).GetString();
                        if (!string.IsNullOrWhiteSpace(cellValue))
                        {
                            isEmpty = false;
                            break;
                        }
                    }

                    // Eğer satır tamamen boşsa atla
                    if (isEmpty)
                    {
                        // Skipped rows leave no trace, so row positions in the DataTable differ
                        // from Excel row numbers whenever blank rows sit between data rows.
                        continue;
                    }

                    var dataRow = dataTable.NewRow();
                    for (int col = 1; col <= lastColumn.ColumnNumber(); col++)
                    {
                        // RAW STRING - NO CAST! Tüm değerler string olarak alınır
                        var cellValue = worksheet.Cell(row, col).GetString();

                        // Tüm değerleri STRING olarak ata (NO CAST)
                        if (string.IsNullOrWhiteSpace(cellValue))
                        {
                            // Blank and whitespace-only cells are stored as DBNull.
                            // ValidateDataWithConfigAsync later turns DBNull back into an empty
                            // string through ToString.
                            dataRow[col - 1] = DBNull.Value;
                        }
                        else
                        {
                            // Sadece string olarak ata - NO CAST, NO PARSE
                            dataRow[col - 1] = cellValue.Trim();
                        }
                    }
                    dataTable.Rows.Add(dataRow);
                }
            }

            return dataTable;
        }

        /// <summary>
        /// DataTable'daki her satırı ve DB alanlarını kontrol eder.
        /// Hataları Dictionary olarak döndürür.
        /// FK alanları otomatik çözülür.
        /// </summary>
        /// <param name="dataTable">Excel'den okunmuş veri tablosu</param>
        /// <param name="tableConfig">Tablo yapılandırması</param>
        /// <param name="fkDisplayCache">FK display değerleri cache'i</param>
        /// <param name="progress">İlerleme raporu (opsiyonel)</param>
        /// <returns>Hata sonuçları</returns>
        public async Task<ExcelToGridResult<Dictionary<string, object?>>> ValidateDataWithConfigAsync(
            DataTable dataTable,
            TableConfig tableConfig,
            Dictionary<string, Dictionary<object, string>> fkDisplayCache,
            IProgress<int>? progress = null)
        {
            // Early exits return this object with only ErrorMessage set, which makes HasErrors
            // true and IsSuccess false.
            var result = new ExcelToGridResult<Dictionary<string, object?>>();

            if (dataTable == null || dataTable.Rows.Count == 0)
            {
                result.ErrorMessage = "Excel dosyası boş veya veri bulunamadı!";
                return result;
            }

            if (tableConfig == null)
            {
                result.ErrorMessage = "Tablo yapılandırması bulunamadı!";
                return result;
            }

            int totalRows = dataTable.Rows.Count;
            int rowIndex = 0;

            // Her satırı kontrol et
            foreach (DataRow row in dataTable.Rows)
            {
                rowIndex++;
                // This counts rows of the DataTable from 1. Because the header is not a data row
                // and blank rows were skipped, it is not the Excel row number.
                var rowNumber = rowIndex; // Satır numarası (1 tabanlı)
                var rowErrors = new List<string>();
                var rowData = new Dictionary<string, object?>();

                // Progress raporla
                if (rowNumber % 50 == 0 || rowNumber == totalRows)
                {
                    // Progress is reported every 50 rows and on the last row. With 120 rows the
                    // reports are 41 (50/120), 83 (100/120) and 100.
                    var validationProgress = (int)((rowNumber / (double)totalRows) * 100);
                    progress?.Report(validationProgress);
                }

                // Columns are checked in TableConfig order. The checks run one after another,
                // since each is awaited before the next starts.
                foreach (var columnConfig in tableConfig.Columns)
                {
                    // Excel'de bu kolon var mı kontrol et
                    if (!dataTable.Columns.Contains(columnConfig.ExcelColumn))
                    {
                        // Kolon yok, şimdilik atla (opsiyonel kolon olabilir)
                        continue;
                    }

                    // Hücre değerini al
                    var cellValue = row[columnConfig.ExcelColumn]?.ToString()?.Trim() ?? "";

                    // DB validation ve scalar validation - FK DECODE VALIDATION İÇİNDE HALLEDİYOR
                    var columnValidation = await ValidateColumnConfigAsync(
                        cellValue,
                        columnConfig,
                        tableConfig,
                        fkDisplayCache);

                    // Each error message is prefixed with DisplayName, or with DatabaseField when
                    // DisplayName is null. A single cell can add several messages.
                    if (!columnValidation.IsValid)
                    {
                        // Validation'dan gelen hataları Dictionary'ye ekle
                        rowErrors.AddRange(columnValidation.Errors.Select(e => $"{columnConfig.DisplayName ?? columnConfig.DatabaseField}: {e}"));
                        // Hata olsa bile değeri ekle (düzeltilmiş olabilir)
                    }

                    // The raw trimmed text is stored under the database field name whether or not
                    // the cell is valid. Invalid rows therefore keep their data in
                    // ExcelRowError.RowData.
                    rowData[columnConfig.DatabaseField] = cellValue;

                    // FK çözüldüyse ID ve display değerini ekle
                    if (columnValidation.ForeignKeyId.HasValue)
                    {
                        // Resolved keys get extra entries beside the raw text. For a field named
                        // Status, rowData would hold Status (the cell text), Status_Id (the long
                        // id) and, when known, Status_Display.
                        rowData[columnConfig.DatabaseField + "_Id"] = columnValidation.ForeignKeyId.Value;
                        if (!string.IsNullOrEmpty(columnValidation.DisplayName))
                        {
                            rowData[columnConfig.DatabaseField + "_Display"] = columnValidation.DisplayName;
                        }
                    }
                }  // foreach (var columnConfig bitişi

                // A row goes either to Errors or to ValidItems, never to both, so ValidCount plus
                // ErrorCount equals the number of DataTable rows.
                if (rowErrors.Any())
                {
                    result.Errors.Add(new ExcelRowError
                    {
                        RowNumber = rowNumber,
                        Errors = rowErrors,
                        RowData = rowData
                    });
                }
                else
                {
                    result.ValidItems.Add(rowData);
                }
                
            }  // foreach (DataRow row değen bitiş

            result.TotalRows = totalRows;
            result.ValidCount = result.ValidItems.Count;
            result.ErrorCount = result.Errors.Count;

            return result;
        }

        /// <summary>
        /// Bir kolon değerini validate et ve FK ID bulmaya çalış.
        /// </summary>
        private async Task<ColumnValidationResult> ValidateColumnConfigAsync(
            string cellValue,
            ColumnConfig columnConfig,
            TableConfig tableConfig,
            Dictionary<string, Dictionary<object, string>> fkDisplayCache)
        {
            // The result starts as valid, and each failed check below sets IsValid to false.
            // Checks other than the required one keep running, so their errors accumulate.
            var result = new ColumnValidationResult { IsValid = true };
            var errors = new List<string>();

            // Zorunlu alan kontrolü
            if (columnConfig.IsRequired && string.IsNullOrEmpty(cellValue))
            {
                // A missing required value returns at once with only this error, so no other check
                // runs on an empty cell.
                errors.Add("Zorunlu alan!");
                result.IsValid = false;
                result.Errors = errors;
                return result;
            }

            // Boş ise ve zorunlu değilse atla
            if (string.IsNullOrEmpty(cellValue))
            {
                // An empty optional cell returns valid with no checks. Errors is not assigned on
                // this path.
                return result;
            }

            // MaxLength kontrolü
            if (columnConfig.MaxLength.HasValue && cellValue.Length > columnConfig.MaxLength.Value)
            {
                errors.Add($"Max {columnConfig.MaxLength.Value} karakter!");
                result.IsValid = false;
            }

            // Veri tipi validation - DataType'a göre doğrula (ForeignKeyId kolonları now skip ediliypor yapısal validation'den)
            if (!string.IsNullOrEmpty(columnConfig.DataType) && !columnConfig.IsForeignKey)
            {
                if (!ValidateDataType(cellValue, columnConfig.DataType))
                {
                    errors.Add($"Geçersiz veri! {columnConfig.DataType} formatında olmalı");
                    result.IsValid = false;
                }
            }

            // Format kontrolü
            if (!string.IsNullOrEmpty(columnConfig.DataType))
            {
                // Format checks use the same DataType string, so types such as email or phone pass
                // ValidateDataType through its default branch and are checked here instead. This
                // step also runs for foreign-key columns.
                var formatErrors = ValidateFormat(cellValue, columnConfig.DataType);
                if (formatErrors.Any())
                {
                    errors.AddRange(formatErrors);
                    result.IsValid = false;
                }
            }

            // FK kontrolü - Database'den sorgulama yap
            if (columnConfig.IsForeignKey)
            {
                // The FK definition is matched by DatabaseField. If none matches, the column is
                // treated as a plain value, with no lookup and no FK error.
                var fkConfig = tableConfig.ForeignKeys.FirstOrDefault(fk => fk.DatabaseField == columnConfig.DatabaseField);
                if (fkConfig != null)
                {
                    // Enum tablosu kontrolü - veritabanından değil, enum'dan sorgula
                    long? fkId = null;
                    // Enum-backed keys are resolved in memory through EnumForeignKeyResolver. The
                    // result supplies both the id (Item1) and the display text (Item2).
                    bool isEnumFk = EnumForeignKeyResolver.IsEnumSource(fkConfig);

                    if (isEnumFk)
                    {
                        var enumResult = EnumForeignKeyResolver.Resolve(fkConfig, cellValue);
                        if (enumResult.HasValue)
                        {
                            fkId = enumResult.Value.Item1;
                            result.DisplayName = enumResult.Value.Item2;
                        }
                    }
                    else
                    {
                        // Each database-backed cell opens its own connection inside
                        // ResolveForeignKeyIdAsync, so a sheet of N rows with K such columns makes
                        // at least N times K queries.
                        string tableName = ResolveTableName(fkConfig);
                        fkId = await ResolveForeignKeyIdAsync(
                            tableName,
                            fkConfig.LookupField,
                            cellValue);

                        // Önce cache'den bak
                        if (fkId.HasValue && fkDisplayCache.TryGetValue(fkConfig.DatabaseField, out var cache))
                        {
                            if (cache.TryGetValue(cellValue, out var displayValue))
                            {
                                result.DisplayName = displayValue;
                            }
                            else
                            {
                                // String olarak aradığımızda bulamazsak, leading zero olmadan dene
                                var normalized = cellValue.TrimStart('0');
                                if (normalized != cellValue && cache.TryGetValue(normalized, out displayValue))
                                {
                                    result.DisplayName = displayValue;
                                }
                                else
                                {
                                    // Hala bulamazsak, sayı olarak parse edip sıfırlarla doldurulmuş formatı dene
                                    if (long.TryParse(cellValue, out long numValue) && numValue < 10000)
                                    {
                                        // 1000'den küçükse 3 basamak, değilse 5 basamak
                                        var paddedValue = numValue.ToString(numValue < 1000 ? "D3" : "D5");
                                        if (paddedValue != cellValue && cache.TryGetValue(paddedValue, out displayValue))
                                        {
                                            result.DisplayName = displayValue;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Both enum and database lookups end here, and a null id becomes an error
                    // quoting the cell text.
                    if (fkId == null)
                    {
                        errors.Add($"Geçersiz değer! '{cellValue}' database'de bulunamadı");
                        result.IsValid = false;
                    }
                    else
                    {
                        result.ForeignKeyId = fkId;
                    }
                }
            }

            result.Errors = errors;
            return result;
        }

        /// <summary>
        /// FK kaydını lookup field ile bulup ID döndür.
        /// </summary>
        private async Task<long?> ResolveForeignKeyIdAsync(
            string tableName,
            string lookupField,
            string cellValue)
        {
            // The caller never passes empty text, because ValidateColumnConfigAsync returns
            // earlier on empty cells. This guard only matters for other callers.
            if (string.IsNullOrEmpty(cellValue))
            {
                return null;
            }

            string normalizedValue = cellValue.Trim();
            // The connection comes from ConnectionManager, not from the injected context factory.
            // OpenAsync sits outside the try block, so a failure to connect is not caught here and
            // propagates to the caller.
            string connectionString = Belvivex.App.Utilities.Data.ConnectionManager.ConnectionString;
            using var conn = new Microsoft.Data.SqlClient.SqlConnection(connectionString);
            await conn.OpenAsync();

            try
            {
                // Normal tablo, veritabanından sorgula
                string searchSql = $"SELECT [id] FROM [{tableName.Replace(".", "].[")}] WHERE [{lookupField}] = @value";

                using var cmd = new Microsoft.Data.SqlClient.SqlCommand(searchSql, conn);
                // The cell text is passed as a parameter, while the table and lookup field names
                // are placed directly into the SQL text.
                cmd.Parameters.AddWithValue("@value", normalizedValue);

                // ExecuteScalarAsync returns the first column of the first row. If several rows
                // share the lookup value, one of them is chosen without any ordering.
                var result = await cmd.ExecuteScalarAsync();

                if (result != null && result != DBNull.Value)
                {
                    return Convert.ToInt64(result);
                }

                // Eğer orijinal değer bulunamazsa, leading zero olmadan dene
                var normalized = normalizedValue.TrimStart('0');
                if (normalized != normalizedValue && !string.IsNullOrEmpty(normalized))
                {
                    using var cmdNormalized = new Microsoft.Data.SqlClient.SqlCommand(searchSql, conn);
                    cmdNormalized.Parameters.AddWithValue("@value", normalized);

                    result = await cmdNormalized.ExecuteScalarAsync();
                    if (result != null && result != DBNull.Value)
                    {
                        return Convert.ToInt64(result);
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                // Query errors are logged and reported as not found. The caller then records the
                // generic "not found" message for the cell.
                AppLogger.LogError(ex, $"{tableName}.{lookupField} = '{normalizedValue}' aranırken hata");
                return null;
            }
        }


        /// <summary>
        /// Veri tipine göre validation yapar
        /// </summary>
        private bool ValidateDataType(string value, string dataType)
        {
            var dataTypeLower = dataType.ToLower();

            switch (dataTypeLower)
            {
                case "int":
                case "integer":
                    // The int, long and date checks use the current culture, so the same text can
                    // pass on one machine and fail on another.
                    return int.TryParse(value, out _);
                case "bigint":
                case "long":
                    return long.TryParse(value, out _);
                case "decimal":
                case "numeric":
                case "money":
                    // Commas are turned into dots before an invariant-culture parse, so "1,5"
                    // passes as 1.5. "1.234,5" becomes "1.234.5" and fails.
                    return decimal.TryParse(value.Replace(",", "."), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out _);
                case "datetime":
                case "date":
                    return DateTime.TryParse(value, out _);
                case "bool":
                case "boolean":
                    // bool.TryParse accepts "true" or "false" in any letter case, and "1" and "0"
                    // are accepted in addition.
                    return bool.TryParse(value, out _) || value == "1" || value == "0";
                case "guid":
                    return Guid.TryParse(value, out _);
                default:
                    // Unknown type names, including the format-only ones such as email and phone,
                    // always pass this check.
                    return true;
            }
        }

        /// <summary>
        /// Formatı kontrol eder
        /// </summary>
        private List<string> ValidateFormat(string value, string dataType)
        {
            var errors = new List<string>();

            switch (dataType.ToLower())
            {
                case "email":
                    if (!System.Text.RegularExpressions.Regex.IsMatch(value, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                    {
                        errors.Add("Geçersiz email formatı!");
                    }
                    break;
                case "phone":
                case "telephone":
                    // İsrail telefon numarası formatı (0 ile başlar) veya uluslararası (+ ile başlar)
                    if (!System.Text.RegularExpressions.Regex.IsMatch(value, @"^(\+972[\d\s\-]{1,12}[\d]|0[\d\s\-]{1,12}[\d])$"))
                    {
                        errors.Add("Geçersiz telefon formatı!");
                    }
                    break;
            }

            return errors;
        }

        /// <summary>
        /// FK konfigürasyonundan tablo adını çözümler
        /// Schema null/empty olsa bile, referenceName'den schema prefix'ini ekler
        /// </summary>
        private string ResolveTableName(ForeignKeyConfig fkConfig)
        {
            // Eğer referencedTable Schema.Table formatındaysa (örn: dbo.STATUS), olduğu gibi kullan
            if (fkConfig.ReferencedTable.Contains('.'))
            {
                // A two-part name comes back as the same text. Names with three or more parts are
                // returned unchanged by the next line.
                var parts = fkConfig.ReferencedTable.Split('.');
                if (parts.Length == 2)
                {
                    return $"{parts[0]}.{parts[1]}";
                }
                return fkConfig.ReferencedTable;
            }

            // Eğer schema tanımlı ise, schema kontu ekle (örn: "dbo.STATUS")
            if (!string.IsNullOrEmpty(fkConfig.Schema))
            {
                // Schema is used only when ReferencedTable has no dot, so a dotted ReferencedTable
                // takes precedence over Schema.
                return $"{fkConfig.Schema}.{fkConfig.ReferencedTable}";
            }

            // Schema tanımlı değilde, default "dbo" eklemek (örn: "dbo.STATUS")
            // SQL Server'ın default schema'sı dbo olduğundan, bu şekilde query'ler patlamaz
            return $"dbo.{fkConfig.ReferencedTable}";
        }
    }

    /// <summary>
    /// The result carries both the per-row outcome and the summary counts. The counts are filled in
    /// only when ValidateDataWithConfigAsync reaches its end.
    /// </summary>
    public class ExcelToGridResult<T> where T : class
    {
        public List<T> ValidItems { get; set; } = new List<T>();
        public List<ExcelRowError> Errors { get; set; } = new List<ExcelRowError>();
        public int TotalRows { get; set; }
        public int ValidCount { get; set; }
        public int ErrorCount { get; set; }
        public bool HasMoreErrors { get; set; }
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Either row errors or a general ErrorMessage set this flag, so a file in which every row
        /// fails also reports HasErrors.
        /// </summary>
        public bool HasErrors => Errors.Any() || !string.IsNullOrEmpty(ErrorMessage);
        /// <summary>
        /// Success requires no errors and at least one valid row, so an empty result with no errors
        /// still counts as a failure.
        /// </summary>
        public bool IsSuccess => !HasErrors && ValidItems.Any();
    }

}
