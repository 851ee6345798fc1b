namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

/// <summary>
/// Text table of FrmOverdueInvoices.cs; each entry returns its own name.
/// </summary>
internal static class FormPermisions
{
    public static string SaleInvoiceSettlement => nameof(SaleInvoiceSettlement);
    public static string SaleOrderRegister => nameof(SaleOrderRegister);
    public static string SaleInvoicesRegister => nameof(SaleInvoicesRegister);
    public static string PersonSummaryReport => nameof(PersonSummaryReport);
    public static string PDFExport => nameof(PDFExport);
    public static string ExcelExport => nameof(ExcelExport);
    public static string ChartExport => nameof(ChartExport);
}
