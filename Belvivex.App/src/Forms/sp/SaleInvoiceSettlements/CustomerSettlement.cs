/*
 * Provides settlement column keys as const strings equal to their names. Amount, RowNumber and
 * Description hold the same text as the like-named constants in AppCommonMessages and
 * DbColumnNames, so those compare equal and can name the same column.
 */
namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

/// <summary>
/// Text table of FrmInvoiceSettlementPanel.cs; each entry returns its own name.
/// </summary>
internal static class CustomerSettlement
{
    public const string Id = nameof(Id);
    public const string Amount = nameof(Amount);
    public const string RowNumber = nameof(RowNumber);
    public const string SettlementDate = nameof(SettlementDate);
    public const string SettlementTypeId = nameof(SettlementTypeId);
    public const string SettlementTypeName = nameof(SettlementTypeName);
    public const string PaymentResourceName = nameof(PaymentResourceName);
    public const string Description = nameof(Description);
    public const string PrintButtonColumn = nameof(PrintButtonColumn);
    public const string Edit = nameof(Edit);
}
