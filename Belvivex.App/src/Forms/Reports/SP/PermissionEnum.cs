namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Text table of FrmSpPeriodicReportDetail.cs; each entry returns its own name.
/// </summary>
internal static class PermissionEnum
{
    public const string ReportExportExcel = nameof(ReportExportExcel);
    public const string ReportExportPdf = nameof(ReportExportPdf);
    public const string ReportViewProfile = nameof(ReportViewProfile);
}
