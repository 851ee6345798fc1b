namespace Belvivex.App.Modules.PrintModule.Services
{
    /// <summary>
    /// Supplies the data behind printed sales reports and documents via IReportDataService.
    /// </summary>
    public class ReportDataService : IReportDataService
    {
    }
}
