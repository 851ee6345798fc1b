namespace Belvivex.App.Properties
{
    /// <summary>
    /// Texts FrmSpReportDetail reads from the resource table; as the
    /// program's other text tables, each returns its own name.
    /// </summary>
    internal partial class Resources
    {
        internal static string GlobalErrorTitle => nameof(GlobalErrorTitle);
        internal static string ReportPleaseWait => nameof(ReportPleaseWait);
        internal static string ReportSelectAll => nameof(ReportSelectAll);
    }
}
