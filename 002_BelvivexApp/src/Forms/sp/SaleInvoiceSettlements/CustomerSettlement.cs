namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

/// <summary>
/// Text table of FrmInvoiceSettlementPanel.cs; each entry returns its own name.
/// </summary>
internal static class CustomerSettlement
{
    public static string Id => nameof(Id);
    public static string Amount => nameof(Amount);
    public static string RowNumber => nameof(RowNumber);
    public static string SettlementDate => nameof(SettlementDate);
    public static string SettlementTypeId => nameof(SettlementTypeId);
    public static string SettlementTypeName => nameof(SettlementTypeName);
    public static string PaymentResourceName => nameof(PaymentResourceName);
    public static string Description => nameof(Description);
    public static string PrintButtonColumn => nameof(PrintButtonColumn);
    public static string Edit => nameof(Edit);
}
