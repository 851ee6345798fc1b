namespace Belvivex.App.Forms.Reports.Stk
{
    /// <summary>
    /// متن‌های ثابت گزارش‌های انبار
    /// </summary>
    internal static class AppFixedTexts
    {
        /// <summary>نمایش خانه خالی در ردیف‌های گزارش</summary>
        public const string EmptyValue = "-";
    }

    /// <summary>
    /// کلیدهای دسترسی گزارش‌های انبار
    /// </summary>
    internal static class PermissionKeys
    {
        public const string FrmInventoryAmountReport_GetData_Execute = "Stk_InventoryAmountReport_GetData";
    }
}
