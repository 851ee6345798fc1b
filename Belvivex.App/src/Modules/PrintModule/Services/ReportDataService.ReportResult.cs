using System.Collections.Generic;

namespace Belvivex.App.Modules.PrintModule.Services
{
    public partial class ReportDataService : IReportDataService
    {
    }

    public class ReportResult
    {
        public object Header { get; set; }
        /// <summary>
        /// Starts as an empty list rather than null, until replaced.
        /// </summary>
        public List<object> Details { get; set; } = new List<object>();
        public object CompanyInfo { get; set; }
        /// <summary>Outcome of a file output (PDF/Excel) and the written file.</summary>
        public bool Success { get; set; }
        public string FilePath { get; set; }
        public string ErrorMessage { get; set; }
        /// <summary>The prepared report, when one was made.</summary>
        public FastReport.Report? ReportDocument { get; set; }
    }
}
