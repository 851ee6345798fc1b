namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Text table of FrmSpReportDetail.cs; each entry returns its own name.
/// </summary>
internal static class PageRegistry
{
    public static string SpReportDetailExport => nameof(SpReportDetailExport);
    public static string SpReportDetailPrint => nameof(SpReportDetailPrint);
    public static string PersonProfileReportPage => nameof(PersonProfileReportPage);
    public static string ProductProfileReportPage => nameof(ProductProfileReportPage);
    public static string PersonProfileReportExport => nameof(PersonProfileReportExport);
    public static string PersonProfileReportDisplay => nameof(PersonProfileReportDisplay);
    public static string SpRptSaleInvoicePage => nameof(SpRptSaleInvoicePage);
    public static string SpRptPurInvPage => nameof(SpRptPurInvPage);
    public static string SpRptSaleRetPage => nameof(SpRptSaleRetPage);
    public static string SpRpPurRetPage => nameof(SpRpPurRetPage);
}
