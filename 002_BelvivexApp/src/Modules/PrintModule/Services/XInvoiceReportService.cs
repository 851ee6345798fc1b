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
    }
}
