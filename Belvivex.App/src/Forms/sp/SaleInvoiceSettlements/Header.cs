namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

/// <summary>
/// Number formats of the settlement dialogs.
/// </summary>
internal static class Header
{
    /// <summary>Amounts with thousands separators and no decimals.</summary>
    public const string DecimalPattern = "N0";
}
