namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

/// <summary>
/// Input formats of the settlement forms.
/// </summary>
internal static class AppInputKeySettings
{
    /// <summary>Amounts are shown with thousands separators and no decimals.</summary>
    public const string DecimalFormat = "N0";
}
