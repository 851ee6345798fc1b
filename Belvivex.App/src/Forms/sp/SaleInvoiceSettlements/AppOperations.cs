/*
 * Supplies operation keys as const strings equal to their own names, so Statement is "Statement".
 * No value here matches any value in AppOperationNames, so a key from one table never compares
 * equal to a key from the other.
 */
namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

/// <summary>
/// Text table of FrmInvoiceSettlementPanel.cs; each entry returns its own name.
/// </summary>
internal static class AppOperations
{
    public const string InvoiceSettlementPanel = nameof(InvoiceSettlementPanel);
    public const string ReceiveCheckFromPerson = nameof(ReceiveCheckFromPerson);
    public const string Statement = nameof(Statement);
    public const string ReceivePayChecks = nameof(ReceivePayChecks);
    public const string PaymentRefund = nameof(PaymentRefund);
    public const string InvoicePaymentMaturity = nameof(InvoicePaymentMaturity);
    public const string CheckRecPrintOrigin = nameof(CheckRecPrintOrigin);
    public const string InvoicesPrint = nameof(InvoicesPrint);
    public const string CheckExpertise = nameof(CheckExpertise);
    public const string ReapprovalCheck = nameof(ReapprovalCheck);
    public const string PersonsProfile = nameof(PersonsProfile);
}
