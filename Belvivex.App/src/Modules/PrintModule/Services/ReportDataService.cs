/*
 * Combines a report header and its detail rows with company info looked up from the given ids into
 * one ReportResult.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belvivex.App.Modules.PrintModule.Services;

public partial class ReportDataService : IReportDataService
{
    private async Task<ReportResult> BuildReportResultAsync(long? customerId, long? headerId, object header, List<object> details)
    {
        var companyInfo = await GetCompanyInfoAsync(customerId, headerId);

        return new ReportResult
        {
            Header = header,
            Details = details ?? new List<object>(),
            CompanyInfo = companyInfo
        };
    }
}
