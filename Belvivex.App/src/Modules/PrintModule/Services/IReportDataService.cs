using System;
using System.Threading.Tasks;

namespace Belvivex.App.Modules.PrintModule.Services
{
    /// <summary>
    /// Supplies the header, detail rows and company of one printed record, chosen by the form that prints it.
    /// </summary>
    public interface IReportDataService
    {
        Task<ReportResult> GetReportDataAsync(string formName, long recordId, DateTime? fromDate = null, DateTime? toDate = null);
    }
}
