namespace Belvivex.App.Forms.sp;

/// <summary>One warehouse the sale order can take stock from (an item of the order form's warehouse list).</summary>
public class Qviw_Stocks
{
    public long WarehouseId { get; set; }
    public string WarehouseName { get; set; } = string.Empty;

    public override string ToString() => WarehouseName;
}
