namespace Belvivex.App.Services.stk
{
    /// <summary>
    /// دستورهای SQL ثابت سرویس اسناد انبار
    /// </summary>
    internal static class CommandUtilities
    {
        /// <summary>
        /// خالی کردن جدول موجودی انبارها پیش از بازسازی آن از روی اسناد انبار
        /// </summary>
        public static string TruncateInventoryCommand() => "TRUNCATE TABLE [stk].[Inventory]";
    }
}
