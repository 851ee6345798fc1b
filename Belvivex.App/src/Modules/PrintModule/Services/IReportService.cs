/*
 * Declares how print templates stored per form name are fetched, saved and listed. It also
 * declares how report data is loaded into a FastReport report, whether that data comes as a
 * ReportResult, as a DataSet, or as an object turned into a DataTable. ReportTemplateInfo carries
 * one template's list row without its bytes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Modules.PrintModule.Services
{
    /// <summary>
    /// Print templates of the forms (stored in PrintTemplates) and the reports made from them.
    /// </summary>
    public interface IReportService
    {
        Task<byte[]?> GetTemplateAsync(string formName, long? templateId = null);
        Task<bool> SaveTemplateAsync(string formName, byte[] templateData, long? templateId = null);
        DataTable ConvertToDataTable(object data, string tableName = "Table1");
        /// <summary>
        /// The two overloads differ only in the data source; templateId is optional in every
        /// template method.
        /// </summary>
        Task<FastReport.Report?> PrepareReportAsync(string formName, ReportResult reportResult, long? templateId = null);
        Task<FastReport.Report?> PrepareReportAsync(string formName, DataSet dataSet, long? templateId = null);
        Task<FastReport.Report?> GetReportAsync(string formName, long recordId, long? templateId = null, DateTime? fromDate = null, DateTime? toDate = null);
        Task<List<ReportTemplateInfo>> GetTemplatesAsync(string formName);
        Task<ReportResult> GetReportDataAsync(string formName, long recordId, DateTime? fromDate = null, DateTime? toDate = null);
        /// <summary>
        /// The tuple pairs a success flag with the path of the file written.
        /// </summary>
        Task<(bool Success, string FilePath)> GenerateSaleInvoiceInPdfAsync(long orderId);
        Task<(bool Success, string FilePath)> GenerateSaleInvoiceInExcelAsync(long orderId);
        Task<ReportResult> PrintAndSaveReportAsync(long taxInvoiceId, IDbContextFactory<Belvivex.Core.Data.DBContext> dbFactory);
        Task PreviewDynamicReportAsync(IEnumerable<object> rows, string reportName, Dictionary<string, string> columnMapping);
    }

    /// <summary>One row of a form's template list (no template bytes).</summary>
    public class ReportTemplateInfo
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Nullable, so a template can be marked default, not default, or left unset.
        /// </summary>
        public bool? IsDefault { get; set; }
    }
}
