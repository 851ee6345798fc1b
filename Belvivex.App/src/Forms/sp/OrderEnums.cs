namespace Belvivex.App.Forms.sp;

/// <summary>
/// Codes stored on sale orders.
/// </summary>
internal static class OrderEnums
{
    /// <summary>Where an order's goods come from (Orders.WarehouseType).</summary>
    internal static class Warehouses
    {
        public const int Stock = 1;
    }

    /// <summary>What an order is turned into.</summary>
    internal static class OrderTypes
    {
        public const int Invoice = 1;
    }
}
