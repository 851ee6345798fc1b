namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

/// <summary>
/// Column positions of the settlement panel's document grid.
/// </summary>
internal enum DataGridViewColumnsName
{
    id = 0,
    btnRefresh = 1,
}
