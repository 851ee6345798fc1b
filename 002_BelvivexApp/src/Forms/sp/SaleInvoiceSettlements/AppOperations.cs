namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

/// <summary>
/// Text table of FrmInvoiceSettlementPanel.cs; each entry returns its own name.
/// </summary>
internal static class AppOperations
{
    public static string InvoiceSettlementPanel => nameof(InvoiceSettlementPanel);
    public static string ReceiveCheckFromPerson => nameof(ReceiveCheckFromPerson);
    public static string Statement => nameof(Statement);
    public static string ReceivePayChecks => nameof(ReceivePayChecks);
    public static string PaymentRefund => nameof(PaymentRefund);
    public static string InvoicePaymentMaturity => nameof(InvoicePaymentMaturity);
    public static string CheckRecPrintOrigin => nameof(CheckRecPrintOrigin);
    public static string InvoicesPrint => nameof(InvoicesPrint);
    public static string CheckExpertise => nameof(CheckExpertise);
    public static string ReapprovalCheck => nameof(ReapprovalCheck);
    public static string PersonsProfile => nameof(PersonsProfile);
}
