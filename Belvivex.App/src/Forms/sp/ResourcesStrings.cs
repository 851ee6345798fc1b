/*
 * Gives the sale return invoice print-and-save code a fixed set of text keys. Every method is an
 * expression-bodied nameof, so Print() yields "Print" and never depends on culture or resources.
 * Renaming a method also changes the string it returns, so any code that matches or looks up text
 * by that value sees the new name.
 */
namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmSaleReturnInvoice.PrintAndSave.cs; each entry returns its own name.
/// </summary>
internal static class ResourcesStrings
{
    public static string NotFound() => nameof(NotFound);
    public static string SaveInvoiceConfirmationMessage() => nameof(SaveInvoiceConfirmationMessage);
    public static string Confirmation() => nameof(Confirmation);
    public static string InsertSuccessfully() => nameof(InsertSuccessfully);
    public static string Success() => nameof(Success);
    public static string Error() => nameof(Error);
    public static string ErrorInsertAlert() => nameof(ErrorInsertAlert);
    public static string ErrorInsertInvoiceAlert() => nameof(ErrorInsertInvoiceAlert);
    public static string PrintLabel() => nameof(PrintLabel);
    public static string GuaranteeNotFoundInformation() => nameof(GuaranteeNotFoundInformation);
    public static string ErrorOpenPersonWorkSheet() => nameof(ErrorOpenPersonWorkSheet);
    public static string ErrorAlert() => nameof(ErrorAlert);
    public static string NotFoundReportInformation() => nameof(NotFoundReportInformation);
    public static string SaleReturnInvoicePrintForm() => nameof(SaleReturnInvoicePrintForm);
    public static string Print() => nameof(Print);
}
