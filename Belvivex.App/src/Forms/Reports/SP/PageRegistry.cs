/*
 * Holds page and action keys for the SP report forms as string constants. Each value is nameof of
 * its own member, so the text always equals the member name, and renaming a member also changes
 * the string that every user of that constant receives.
 */
namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Text table of FrmSpReportDetail.cs; each entry returns its own name.
/// </summary>
internal static class PageRegistry
{
    public const string SpReportDetailExport = nameof(SpReportDetailExport);
    public const string SpReportDetailPrint = nameof(SpReportDetailPrint);
    public const string PersonProfileReportPage = nameof(PersonProfileReportPage);
    public const string ProductProfileReportPage = nameof(ProductProfileReportPage);
    public const string PersonProfileReportExport = nameof(PersonProfileReportExport);
    public const string PersonProfileReportDisplay = nameof(PersonProfileReportDisplay);
    public const string SpRptSaleInvoicePage = nameof(SpRptSaleInvoicePage);
    public const string SpRptPurInvPage = nameof(SpRptPurInvPage);
    public const string SpRptSaleRetPage = nameof(SpRptSaleRetPage);
    public const string SpRpPurRetPage = nameof(SpRpPurRetPage);
}
