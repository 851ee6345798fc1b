/*
 * Turns a form's stored print template and its business data into a FastReport report, and writes
 * sale documents to PDF or Excel files. Templates are read from and written to the PrintTemplates
 * table through a fresh DbContext per call. Record data comes from IReportDataService as a
 * ReportResult, whose Header, Details and CompanyInfo are flattened by reflection into DataTables
 * named MainData, DetailsData and CompanyInfo. Those tables are registered with the loaded report
 * under the name "Report", and the report's data sources with matching names are enabled. The
 * ReportResult overload of PrepareReportAsync returns an unprepared report while the DataSet
 * overload prepares it, so callers either check IsPrepared or call Prepare themselves. Every
 * public method but PreviewDynamicReportAsync catches exceptions, logs them through AppLogger and
 * returns a fallback value instead of throwing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Belvivex.App.Utilities.Logger;
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Data;

namespace Belvivex.App.Modules.PrintModule.Services
{
    /// <summary>
    /// خدمة التعامل مع قوالب FastReport
    /// </summary>
    public class ReportService : IReportService
    {
        /// <summary>
        /// Cache keys are this prefix, the form name, an underscore and a template id.
        /// InvalidateCache removes keys of that shape from the static _templateCache, which is
        /// shared by every ReportService instance.
        /// </summary>
        private const string CACHE_KEY_PREFIX = "Template_";

        /// <summary>
        /// Template reads and writes each create and dispose their own short-lived context from
        /// this factory, so no tracked entities outlive a call.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// Supplies the Header, Details and CompanyInfo behind the reports built here. Every method
        /// that calls it wraps the call in a try block.
        /// </summary>
        private readonly IReportDataService _reportDataService;
        
        // ذاكرة تخزين مؤقت للقوالب
        private static readonly ConcurrentDictionary<string, (byte[] Data, DateTime CachedAt)> _templateCache = new();
        
        public ReportService(
            IDbContextFactory<DBContext> dbContextFactory,
            IReportDataService reportDataService)
        {
            _dbContextFactory = dbContextFactory;
            _reportDataService = reportDataService;
        }
        /// <summary>
        /// الحصول على قالب التقرير من قاعدة البيانات
        /// </summary>
        /// <param name="formName">اسم النموذج</param>
        /// <param name="templateId">معرف القالب (اختياري)</param>
        /// <returns>قالب التقرير كمصفوفة بايت</returns>
        public async Task<byte[]?> GetTemplateAsync(string formName, long? templateId = null)
        {
            // A null or empty form name returns null before any database context is opened.
            // PrepareReportAsync treats that null the same as a missing template.
            if (string.IsNullOrEmpty(formName)) return null;

            try
            {
                await using var dbContext = await _dbContextFactory.CreateDbContextAsync();
                
                var query = dbContext.PrintTemplates
                    .AsNoTracking()
                    .Where(t => t.RelatedFormName == formName);
                
                // With an id, the row must match both the form name and the id, so an id that
                // belongs to another form yields null. Without an id, only rows flagged IsDefault
                // qualify.
                if (templateId.HasValue)
                {
                    query = query.Where(t => t.Id == templateId.Value);
                }
                else
                {
                    query = query.Where(t => t.IsDefault == true);
                }
                
                // Default rows are ordered first and only the Data column is fetched.
                // FirstOrDefaultAsync gives null when no row qualifies.
                var template = await query
                    .OrderByDescending(t => t.IsDefault)
                    .Select(t => t.Data)
                    .FirstOrDefaultAsync();
                
                return template;
            }
            catch (Exception ex)
            {
                // Database errors are logged and reported as null, which callers cannot tell apart
                // from a template that does not exist.
                AppLogger.LogError(ex);
                return null;
            }
        }
        
        /// <summary>
        /// حفظ قالب التقرير في قاعدة البيانات مع إبطال الكاش
        /// </summary>
        /// <param name="formName">اسم النموذج</param>
        /// <param name="templateData">بيانات القالب</param>
        /// <param name="templateId">معرف القالب (اختياري)</param>
        /// <returns>true إذا تم الحفظ بنجاح</returns>
        public async Task<bool> SaveTemplateAsync(string formName, byte[] templateData, long? templateId = null)
        {
            // Empty input is rejected before the database is touched, because a null or
            // zero-length template is what readers of templates already treat as missing.
            if (string.IsNullOrEmpty(formName) || templateData == null || templateData.Length == 0)
                return false;

            try
            {
                await using var dbContext = await _dbContextFactory.CreateDbContextAsync();

                if (templateId.HasValue)
                {
                    // The lookup is tracked (no AsNoTracking) so that assigning Data below is
                    // picked up by SaveChangesAsync. The form-name condition stops an id from
                    // another form from being overwritten; in that case the method returns false.
                    var template = await dbContext.PrintTemplates
                        .FirstOrDefaultAsync(t => t.Id == templateId.Value && t.RelatedFormName == formName);
                    
                    if (template != null)
                    {
                        template.Data = templateData;
                        // The cache entry for this form and id is dropped only after the save
                        // succeeds. If SaveChangesAsync throws, the catch returns false and the
                        // cache is left as it was.
                        await dbContext.SaveChangesAsync();
                        
                        // Cache invalidation
                        InvalidateCache(formName, templateId.Value);
                        
                        return true;
                    }
                    // Reached when no row has this id under this form name, so nothing is written.
                    return false;
                }
                else
                {
                    // إنشاء قالب جديد
                    var newTemplate = new Core.Data.Models.PrintTemplates
                    {
                        RelatedFormName = formName,
                        Name = $"{formName}_{DateTime.Now:yyyy-MM-dd HH:mm:ss}",
                        Description = $"تم الحفظ في {DateTime.Now:yyyy-MM-dd HH:mm:ss}",
                        Data = templateData,
                        IsDefault = false
                    };
                    // The new row has IsDefault false and a name made of the form name and a
                    // timestamp. GetTemplateAsync without an id will therefore not return it until
                    // its IsDefault flag is set. Its generated Id is not passed back to the
                    // caller.
                    dbContext.PrintTemplates.Add(newTemplate);
                    await dbContext.SaveChangesAsync();
                    
                    // Cache invalidation
                    InvalidateCache(formName);
                    
                    // Without an id, every cached entry of the form is cleared, because no single
                    // id can be named as changed.
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any database failure is logged and reaches the caller only as false.
                AppLogger.LogError(ex);
                return false;
            }
        }
        
        /// <summary>
        /// إبطال الكاش عند تغيير قالب
        /// </summary>
        private void InvalidateCache(string formName, long? templateId = null)
        {
            // The key is built with GetValueOrDefault, so a null id maps to 0. For example, form
            // FrmSaleOrder with id 7 removes Template_FrmSaleOrder_7. A null id removes
            // Template_FrmSaleOrder_0 and then, below, every key that starts with
            // Template_FrmSaleOrder_.
            try
            {
                // مسح كاش القالب المحدد
                var key = $"{CACHE_KEY_PREFIX}{formName}_{templateId.GetValueOrDefault()}";
                _templateCache.TryRemove(key, out _);
                
                // أو مسح كل قوالب هذا النموذج
                if (!templateId.HasValue)
                {
                    // ToList takes a snapshot of the matching keys before any removal. TryRemove
                    // returns false without throwing for a key that is already gone.
                    var keysToRemove = _templateCache.Keys
                        .Where(k => k.StartsWith(CACHE_KEY_PREFIX + formName + "_"))
                        .ToList();
                    foreach (var k in keysToRemove)
                    {
                        _templateCache.TryRemove(k, out _);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors during invalidation are only logged, so a completed save still reports
                // success.
                AppLogger.LogError(ex);
            }
        }
        
        /// <summary>
        /// تحويل البيانات إلى DataTable الخاص بـ FastReport
        /// </summary>
        /// <param name="data">البيانات</param>
        /// <param name="tableName">اسم الجدول</param>
        /// <returns>DataTable</returns>
        public DataTable ConvertToDataTable(object data, string tableName = "Table1")
        {
            // The table is created first so that every exit returns a table with the requested
            // name rather than null, including null input and exceptions.
            var dataTable = new DataTable(tableName);
            
            if (data == null)
                return dataTable;

            try
            {
                // A non-empty sequence of reference-type items becomes one row per item. An empty
                // IEnumerable<object> matches neither branch and returns a table with no columns
                // and no rows.
                if (data is IEnumerable<object> enumerable && enumerable.Any())
                {
                    // إضافة الأعمدة
                    var firstItem = enumerable.First();
                    // Columns come only from the first item's runtime type. If that item is null,
                    // the table is returned without columns.
                    if (firstItem == null) return dataTable;
                    
                    var properties = firstItem.GetType().GetProperties();
                    foreach (var prop in properties)
                    {
                        // Nullable<T> is unwrapped because DataColumn does not accept nullable
                        // types. For example, an int? property becomes an int column, and a null
                        // value is stored as DBNull below.
                        var propType = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                        dataTable.Columns.Add(prop.Name, propType);
                    }

                    // إضافة الصفوف
                    foreach (var item in enumerable)
                    {
                        // Null items are skipped, so three items with one null among them give two
                        // rows.
                        if (item == null) continue;
                        var row = dataTable.NewRow();
                        foreach (var prop in properties)
                        {
                            // The PropertyInfo objects from the first item's type are reused for
                            // every item. A later item of a different type makes GetValue throw,
                            // and the catch then returns the rows added so far.
                            var value = prop.GetValue(item);
                            row[prop.Name] = value ?? DBNull.Value;
                        }
                        dataTable.Rows.Add(row);
                    }
                }
                else if (data is not IEnumerable<object>)
                {
                    // كائن واحد، تحويله إلى صف واحد
                    var properties = data.GetType().GetProperties();
                    // Any other object becomes a single row. This includes the bare new object()
                    // that callers pass for a missing header, whose type has no public properties,
                    // so it gives zero columns and one empty row.
                    foreach (var prop in properties)
                    {
                        var propType = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                        dataTable.Columns.Add(prop.Name, propType);
                    }

                    var row = dataTable.NewRow();
                    foreach (var prop in properties)
                    {
                        var value = prop.GetValue(data);
                        row[prop.Name] = value ?? DBNull.Value;
                    }
                    dataTable.Rows.Add(row);
                }

                return dataTable;
            }
            catch (Exception ex)
            {
                // Reflection errors, such as a property getter that throws, are logged and the
                // partly built table is returned.
                AppLogger.LogError(ex);
                return dataTable;
            }
        }

        /// <summary>
        /// تحويل كائن بيانات الشركة إلى DataTable
        /// </summary>
        private DataTable ConvertCompanyInfoToDataTable(object? companyInfo, string tableName = "CompanyInfo")
        {
            // Unlike ConvertToDataTable, there is no collection check here: whatever is passed is
            // treated as one object and produces one row.
            var dataTable = new DataTable(tableName);

            if (companyInfo == null)
                return dataTable;

            try
            {
                // استخدام البيانات الديناميكية لتحويل الكائن
                var properties = companyInfo.GetType().GetProperties();
                foreach (var prop in properties)
                {
                    // Uses the same Nullable unwrapping as ConvertToDataTable, and null property
                    // values become DBNull.
                    var propType = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                    dataTable.Columns.Add(prop.Name, propType);
                }

                var row = dataTable.NewRow();
                foreach (var prop in properties)
                {
                    var value = prop.GetValue(companyInfo);
                    row[prop.Name] = value ?? DBNull.Value;
                }
                dataTable.Rows.Add(row);

                return dataTable;
            }
            catch (Exception ex)
            {
                // Errors are logged and the table built so far is returned, possibly with columns
                // but no row.
                AppLogger.LogError(ex);
                return dataTable;
            }
        }
        
        /// <summary>
        /// تحميل قالب وإعداد FastReport
        /// </summary>
        /// <param name="formName">اسم النموذج</param>
        /// <param name="reportResult">نتيجة التقرير</param>
        /// <param name="templateId">معرف القالب</param>
        /// <returns>FastReport Report</returns>
        public async Task<FastReport.Report?> PrepareReportAsync(string formName, ReportResult reportResult, long? templateId = null)
        {
            try
            {
                // A null result is rejected before the template is fetched from the database.
                if (reportResult == null) return null;

                // تحميل القالب
                var templateData = await GetTemplateAsync(formName, templateId);
                // A missing template is logged with the form name and the requested id, which is
                // blank when no id was given. The resulting null lets the export methods fall back
                // to a report without a template.
                if (templateData == null || templateData.Length == 0)
                {
                    AppLogger.LogError(new Exception($"لم يتم العثور على قالب لـ {formName} (ID: {templateId})"));
                    return null;
                }

                // تحويل البيانات إلى DataTables
                var headerTable = ConvertToDataTable(reportResult.Header ?? new object(), "MainData");
                var detailsTable = ConvertToDataTable(reportResult.Details ?? new List<object>(), "DetailsData");
                var companyInfoTable = ConvertCompanyInfoToDataTable(reportResult.CompanyInfo ?? new object(), "CompanyInfo");

                // إنشاء DataSet
                var dataSet = new DataSet("Report");
                dataSet.Tables.Add(headerTable);
                dataSet.Tables.Add(detailsTable);
                dataSet.Tables.Add(companyInfoTable);

                // تحميل التقرير
                var report = new FastReport.Report();
                
                // The stream only has to live while Load reads the template bytes, and it is
                // disposed when this block ends.
                using (var stream = new MemoryStream(templateData))
                {
                    // Data is registered after Load so that it is bound to the loaded template
                    // rather than to the empty new report.
                    report.Load(stream);
                    
                    // ربط البيانات
                    report.RegisterData(dataSet, "Report");
                    
                    // إعداد مصدر البيانات الأول اذا كان MainData مسجلاً
                    var mainDataSource = report.GetDataSource("MainData");
                    // GetDataSource returns null when the report has no source with that name;
                    // that table is then simply left unused.
                    if (mainDataSource != null)
                    {
                        mainDataSource.Enabled = true;
                    }

                    // إعداد مصدر البيانات الثاني اذا كان DetailsData مسجلاً
                    var detailsDataSource = report.GetDataSource("DetailsData");
                    if (detailsDataSource != null)
                    {
                        detailsDataSource.Enabled = true;
                    }

                    // إعداد مصدر بيانات الشركة
                    var companyDataSource = report.GetDataSource("CompanyInfo");
                    if (companyDataSource != null)
                    {
                        companyDataSource.Enabled = true;
                    }
                }

                // The report is returned unprepared. Callers such as PrintAndSaveReportAsync must
                // call Prepare before exporting, unlike with the DataSet overload below.
                return report;
            }
            catch (Exception ex)
            {
                // Errors from loading malformed template bytes or from data registration are
                // logged, and null is returned.
                AppLogger.LogError(ex);
                return null;
            }
        }
    
        /// <summary>
        /// إنشاء وتجهيز تقرير كامل
        /// </summary>
        /// <param name="formName">اسم النموذج</param>
        /// <param name="dataSet">DataSet جاهز للطباعة</param>
        /// <param name="templateId">معرف القالب</param>
        /// <returns>FastReport Report</returns>
        public async Task<FastReport.Report?> PrepareReportAsync(string formName, DataSet dataSet, long? templateId = null)
        {
            try
            {
                // A null DataSet, or one with no tables, returns null before the template is
                // fetched.
                if (dataSet == null || dataSet.Tables.Count == 0) return null;

                // تحميل القالب
                var templateData = await GetTemplateAsync(formName, templateId);
                if (templateData == null || templateData.Length == 0)
                {
                    AppLogger.LogError(new Exception($"لم يتم العثور على قالب لـ {formName} (ID: {templateId})"));
                    return null;
                }

                // تحميل التقرير
                var report = new FastReport.Report();
                
                using (var stream = new MemoryStream(templateData))
                {
                    report.Load(stream);
                    
                    // ربط البيانات
                    report.RegisterData(dataSet, "Report");
                    
                    // إعداد مصادر البيانات
                    foreach (DataTable table in dataSet.Tables)
                    {
                        // Each table's data source is looked up by the table's TableName. Only
                        // tables whose names the report knows as data sources are enabled; the
                        // rest are ignored.
                        var dataSource = report.GetDataSource(table.TableName);
                        if (dataSource != null)
                        {
                            dataSource.Enabled = true;
                        }
                    }
                    
                    // تجهيز التقرير
                    await report.PrepareAsync();
                }

                // Unlike the ReportResult overload, this one returns an already prepared report,
                // which is why callers check IsPrepared before preparing again.
                return report;
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                return null;
            }
        }

        /// <summary>
        /// Fetches the record's data and passes it to the ReportResult overload, so the report
        /// returned is loaded and bound but not yet prepared. Any failure, including one from the
        /// data service, gives null.
        /// </summary>
        public async Task<FastReport.Report?> GetReportAsync(string formName, long recordId, long? templateId = null, DateTime? fromDate = null, DateTime? toDate = null)
        {
            try
            {
                // 1. تحميل البيانات من الـ Service
                var reportResult = await _reportDataService.GetReportDataAsync(formName, recordId, fromDate, toDate);
                
                // 2. تجهيز التقرير
                return await PrepareReportAsync(formName, reportResult, templateId);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                return null;
            }
        }

        /// <summary>
        /// الحصول على قائمة القوالب المتاحة
        /// </summary>
        /// <param name="formName">اسم النموذج</param>
        /// <returns>قائمة القوالب</returns>
        public async Task<List<ReportTemplateInfo>> GetTemplatesAsync(string formName)
        {
            try
            {
                await using var dbContext = await _dbContextFactory.CreateDbContextAsync();
                // Lists every template of the form, default or not, in Id order. Only the
                // descriptive columns are projected, so the Data bytes are not loaded. A failure
                // gives an empty list rather than null.
                var templates = await dbContext.PrintTemplates
                    .AsNoTracking()
                    .Where(t => t.RelatedFormName == formName)
                    .OrderBy(t => t.Id)
                    .Select(t => new ReportTemplateInfo
                    {
                        Id = t.Id,
                        Name = t.Name,
                        Description = t.Description,
                        IsDefault = t.IsDefault
                    })
                    .ToListAsync();

                return templates;
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                return new List<ReportTemplateInfo>();
            }
        }

        /// <summary>
        /// الحصول على بيانات التقرير
        /// </summary>
        public async Task<ReportResult> GetReportDataAsync(string formName, long recordId, DateTime? fromDate = null, DateTime? toDate = null)
        {
            try
            {
                // Passes the request straight to the data service. On failure the caller gets a
                // ReportResult with null Header and CompanyInfo and an empty Details list instead
                // of an exception.
                return await _reportDataService.GetReportDataAsync(formName, recordId, fromDate, toDate);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                return new ReportResult
                {
                    Header = null,
                    Details = new List<object>(),
                    CompanyInfo = null
                };
            }
        }

        /// <summary>
        /// Form name that the sale-order export methods use for both the data service call and the
        /// template lookup.
        /// </summary>
        private const string SaleOrderFormName = "FrmSaleOrder";

        /// <summary>
        /// Folder of the written files (Documents/Belvivex/Exports), created when missing.
        /// </summary>
        private static string ExportFolder()
        {
            // Environment.GetFolderPath resolves the user's Documents folder. CreateDirectory
            // creates any missing levels and does nothing when the folder exists, so this can run
            // before every write.
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Belvivex", "Exports");
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Writes the order's report to a PDF file: with the form's default template when there is one, else the
        /// order's data as plain tables. On failure the path field carries the error text.
        /// </summary>
        public async Task<(bool Success, string FilePath)> GenerateSaleInvoiceInPdfAsync(long orderId)
        {
            try
            {
                // The DataSet uses the same three table names as the ReportResult overload. The
                // DataSet overload then binds it to the form's default template, since no template
                // id is passed.
                var data = await _reportDataService.GetReportDataAsync(SaleOrderFormName, orderId);
                var dataSet = new DataSet("Report");
                dataSet.Tables.Add(ConvertToDataTable(data.Header ?? new object(), "MainData"));
                dataSet.Tables.Add(ConvertToDataTable(data.Details ?? new List<object>(), "DetailsData"));
                dataSet.Tables.Add(ConvertCompanyInfoToDataTable(data.CompanyInfo ?? new object(), "CompanyInfo"));

                var report = await PrepareReportAsync(SaleOrderFormName, dataSet);
                // A null here covers both a missing template and any preparation error. Either way
                // a fresh Report is created with the same data registered, and the export still
                // goes ahead.
                if (report == null)
                {
                    report = new FastReport.Report();
                    report.RegisterData(dataSet, "Report");
                }
                // The report is disposed once the file is written; only the path leaves this
                // method.
                using (report)
                {
                    // A report built from the template arrives already prepared and the fallback
                    // report does not, so Prepare runs only when it is needed.
                    if (!report.IsPrepared) report.Prepare();
                    // The file name carries the order id and a timestamp to the second, in the
                    // form SaleOrder-{orderId}-yyyyMMddHHmmss.pdf.
                    var path = Path.Combine(ExportFolder(), $"SaleOrder-{orderId}-{DateTime.Now:yyyyMMddHHmmss}.pdf");
                    report.Export(new FastReport.Export.PdfSimple.PDFSimpleExport(), path);
                    return (true, path);
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                // Failures from the data service, from preparing the report or from writing the
                // file all end here.
                return (false, ex.Message);
            }
        }

        /// <summary>
        /// Writes the order's header and rows to an Excel file (sheets MainData, DetailsData). On failure the path
        /// field carries the error text.
        /// </summary>
        public async Task<(bool Success, string FilePath)> GenerateSaleInvoiceInExcelAsync(long orderId)
        {
            try
            {
                var data = await _reportDataService.GetReportDataAsync(SaleOrderFormName, orderId);
                // The company info returned by the data service is not written to the workbook,
                // and the workbook is disposed when the method exits.
                using var workbook = new ClosedXML.Excel.XLWorkbook();
                workbook.Worksheets.Add(ConvertToDataTable(data.Header ?? new object(), "MainData"));
                workbook.Worksheets.Add(ConvertToDataTable(data.Details ?? new List<object>(), "DetailsData"));
                // Uses the same folder and naming pattern as the PDF export, with an .xlsx
                // extension.
                var path = Path.Combine(ExportFolder(), $"SaleOrder-{orderId}-{DateTime.Now:yyyyMMddHHmmss}.xlsx");
                workbook.SaveAs(path);
                return (true, path);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                return (false, ex.Message);
            }
        }

        /// <summary>
        /// Shows rows of a list (JSON objects or plain objects) as a report: the mapped fields only, each under
        /// its mapped caption, in mapping order. Uses the report name's default template when there is one.
        /// </summary>
        public async Task PreviewDynamicReportAsync(IEnumerable<object> rows, string reportName, Dictionary<string, string> columnMapping)
        {
            // Every column is a string column, one per mapping entry, named by the mapped caption.
            // A caption that is already taken gets its field key appended: mapping name→Name and
            // fullName→Name gives columns Name and "Name (fullName)". If the suffixed name is also
            // taken, Columns.Add throws.
            var table = new DataTable("MainData");
            foreach (var pair in columnMapping)
                table.Columns.Add(table.Columns.Contains(pair.Value) ? pair.Value + " (" + pair.Key + ")" : pair.Value, typeof(string));

            foreach (var item in rows ?? Enumerable.Empty<object>())
            {
                var row = table.NewRow();
                // Values are written by position. This relies on columnMapping.Keys enumerating in
                // the same order as the column loop above, which holds because the dictionary is
                // not changed in between.
                var i = 0;
                foreach (var field in columnMapping.Keys)
                {
                    // JObject rows are read by key, and other objects by a public property of
                    // exactly that name. A missing key or property, or a null item, gives an empty
                    // string, and every value is stored as text.
                    object? value = item is Newtonsoft.Json.Linq.JObject json
                        ? json[field]?.ToString()
                        : item?.GetType().GetProperty(field)?.GetValue(item);
                    row[i++] = value?.ToString() ?? string.Empty;
                }
                table.Rows.Add(row);
            }

            var dataSet = new DataSet("Report");
            dataSet.Tables.Add(table);
            // The report name is also the form name for the template lookup, and the DataSet
            // overload returns the report already prepared.
            var report = await PrepareReportAsync(reportName, dataSet);
            // With no template, or after a preparation error, the raw data goes into an empty
            // report. The ! relies on RegisterData having created a source named MainData.
            if (report == null)
            {
                report = new FastReport.Report();
                report.RegisterData(dataSet, "Report");
                report.GetDataSource("MainData")!.Enabled = true;
            }
            // Show runs inside the using block, so the report is disposed once Show returns. This
            // method has no catch, so any error reaches the caller.
            using (report)
            {
                report.Show();
            }
        }

        /// <summary>
        /// Prepares the sale invoice report of a tax invoice's source invoice (the form's default template, else its
        /// data plainly) and saves it as a PDF file. Success with the prepared report and the file; a tax invoice
        /// that does not exist gives no document.
        /// </summary>
        public async Task<ReportResult> PrintAndSaveReportAsync(long taxInvoiceId, IDbContextFactory<DBContext> dbFactory)
        {
            // The tax invoice is read through the factory passed in, not the injected one, and
            // that context is disposed before any report work starts.
            try
            {
                long sourceInvoiceId;
                await using (var db = await dbFactory.CreateDbContextAsync())
                {
                    sourceInvoiceId = await db.TaxInvoices.AsNoTracking()
                        .Where(t => t.Id == taxInvoiceId)
                        .Select(t => t.SourceInvoiceId)
                        .FirstOrDefaultAsync();
                }
                // FirstOrDefaultAsync on a long gives 0 when no tax invoice has this id, so 0 is
                // taken as not found. A row whose SourceInvoiceId is itself 0 is reported the same
                // way.
                if (sourceInvoiceId == 0)
                    return new ReportResult { Success = false, ErrorMessage = "Tax invoice not found." };

                const string formName = "FrmSaleInvoice";
                var data = await _reportDataService.GetReportDataAsync(formName, sourceInvoiceId);
                // This uses the ReportResult overload, so the report comes back unprepared and the
                // Prepare call below is required. A null here also covers a missing default
                // template for FrmSaleInvoice.
                var report = await PrepareReportAsync(formName, data);
                if (report == null)
                {
                    // The fallback DataSet holds only MainData and DetailsData, without
                    // CompanyInfo, and enables no data sources.
                    var dataSet = new DataSet("Report");
                    dataSet.Tables.Add(ConvertToDataTable(data.Header ?? new object(), "MainData"));
                    dataSet.Tables.Add(ConvertToDataTable(data.Details ?? new List<object>(), "DetailsData"));
                    report = new FastReport.Report();
                    report.RegisterData(dataSet, "Report");
                }
                report.Prepare();
                var path = Path.Combine(ExportFolder(), $"TaxInvoice-{taxInvoiceId}-{DateTime.Now:yyyyMMddHHmmss}.pdf");
                report.Export(new FastReport.Export.PdfSimple.PDFSimpleExport(), path);
                // The prepared report is returned inside ReportDocument without being disposed, so
                // the caller owns it.
                return new ReportResult { Header = data.Header, Details = data.Details, CompanyInfo = data.CompanyInfo, Success = true, FilePath = path, ReportDocument = report };
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                // Failures, including those from the data service or the PDF export, come back as
                // Success false with the exception message instead of being thrown.
                return new ReportResult { Success = false, ErrorMessage = ex.Message };
            }
        }
    }
}
