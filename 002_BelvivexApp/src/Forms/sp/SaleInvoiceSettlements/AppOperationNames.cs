namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

/// <summary>
/// Text table of FrmInvoiceSettlementPanel.cs; each entry returns its own name.
/// </summary>
internal static class AppOperationNames
{
    public static string Initialize => nameof(Initialize);
    public static string LoadData => nameof(LoadData);
    public static string RefreshData => nameof(RefreshData);
    public static string AssignSettlement => nameof(AssignSettlement);
    public static string ReceiveCheck => nameof(ReceiveCheck);
    public static string SettlementPayment => nameof(SettlementPayment);
    public static string SettlementReceipt => nameof(SettlementReceipt);
    public static string PrintInvoice => nameof(PrintInvoice);
    public static string PrintSettlements => nameof(PrintSettlements);
    public static string DeleteSettlement => nameof(DeleteSettlement);
}
