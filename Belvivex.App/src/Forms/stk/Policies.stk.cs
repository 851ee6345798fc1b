namespace Belvivex.App.Forms.stk
{
    /// <summary>
    /// Permission keys FrmInventoryShift checks; the same keys the inventory shift list uses (PermissionActionIds).
    /// </summary>
    internal static class Policies
    {
        public const string INVENTORYSHIFT_CREATE = PermissionActionIds.AddNew;
        public const string INVENTORYSHIFT_DELETE = PermissionActionIds.Delete;
        public const string INVENTORYSHIFT_VIEW = PermissionActionIds.View;
        public const string INVENTORYSHIFT_UPDATE = PermissionActionIds.Edit;
        public const string INVENTORYSHIFT_EXPORT = PermissionActionIds.ToExcel;
        public const string INVENTORYSHIFT_EXPORTPDF = "Stk_InventoryShift_ToPdf";
        public const string INVENTORY_BUYSELLPRICE = PermissionActionIds.ViewTotalPrice;
    }
}
