/*
 * Holds seven string constants, each set by nameof to its own identifier, so renaming a constant
 * also changes its value.
 */
namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

/// <summary>
/// Text table of FrmOverdueInvoices.cs; each entry returns its own name.
/// </summary>
internal static class FormPermisions
{
    /// <summary>
    /// For example, this value is exactly "SaleInvoiceSettlement", with the same spelling and
    /// casing as the name.
    /// </summary>
    public const string SaleInvoiceSettlement = nameof(SaleInvoiceSettlement);
    public const string SaleOrderRegister = nameof(SaleOrderRegister);
    public const string SaleInvoicesRegister = nameof(SaleInvoicesRegister);
    public const string PersonSummaryReport = nameof(PersonSummaryReport);
    public const string PDFExport = nameof(PDFExport);
    public const string ExcelExport = nameof(ExcelExport);
    public const string ChartExport = nameof(ChartExport);
}
