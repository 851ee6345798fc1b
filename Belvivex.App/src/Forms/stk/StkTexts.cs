namespace Belvivex.App.Forms.stk
{
    /// <summary>
    /// کلیدهای دسترسی فرم‌های انبارگردانی (نام فرم + عمل)
    /// </summary>
    internal static class GenericForms
    {
        public const string ListInventoryCountForm = "Stk_InventoryCountList";
        public const string Add = "_Add";
        public const string Delete = "_Delete";
        public const string View = "_View";
        public const string Edit = "_Edit";
        public const string Print = "_Print";
        public const string Filter = "_Filter";
    }

    /// <summary>
    /// کلیدهای دسترسی فهرست انتقال کالا بین انبارها
    /// </summary>
    internal static class PermissionActionIds
    {
        public const string AddNew = "Stk_InventoryShift_Add";
        public const string Delete = "Stk_InventoryShift_Delete";
        public const string View = "Stk_InventoryShift_View";
        public const string Edit = "Stk_InventoryShift_Edit";
        public const string ToExcel = "Stk_InventoryShift_ToExcel";
        public const string ViewTotalPrice = "Stk_InventoryShift_ViewTotalPrice";
    }

    /// <summary>
    /// عنوان جدول‌ها در فهرست‌ها
    /// </summary>
    internal static class Tables
    {
        public const string InventoryShift = "فهرست انتقال کالا بین انبارها";
    }

    /// <summary>
    /// نام فرم‌ها در تعریف فیلدهای سفارشی
    /// </summary>
    internal static class FormIds
    {
        public const string InventoryShifts = "FrmInventoryShift";
    }
}
