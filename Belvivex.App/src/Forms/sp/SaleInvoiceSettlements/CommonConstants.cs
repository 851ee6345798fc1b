namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

/// <summary>
/// Constant values of the settlement dialogs.
/// </summary>
internal static class CommonConstants
{
    public const string EmptyString = "";
}
