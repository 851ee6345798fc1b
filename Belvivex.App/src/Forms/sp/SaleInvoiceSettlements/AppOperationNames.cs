/*
 * Names the panel's operations as string constants whose values equal their identifiers, so
 * LoadData is "LoadData". Because they are const, callers embed the text at compile time, and a
 * changed value reaches only the callers that are rebuilt.
 */
namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

/// <summary>
/// Text table of FrmInvoiceSettlementPanel.cs; each entry returns its own name.
/// </summary>
internal static class AppOperationNames
{
    public const string Initialize = nameof(Initialize);
    public const string LoadData = nameof(LoadData);
    public const string RefreshData = nameof(RefreshData);
    public const string AssignSettlement = nameof(AssignSettlement);
    public const string ReceiveCheck = nameof(ReceiveCheck);
    public const string SettlementPayment = nameof(SettlementPayment);
    public const string SettlementReceipt = nameof(SettlementReceipt);
    public const string PrintInvoice = nameof(PrintInvoice);
    public const string PrintSettlements = nameof(PrintSettlements);
    public const string DeleteSettlement = nameof(DeleteSettlement);
}
