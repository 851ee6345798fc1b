namespace Belvivex.App.Resources.Strings
{
    /// <summary>
    /// شرح‌های خودکار اسناد انبار
    /// </summary>
    public static class StockDocDescResources
    {
        public static string MadeFromInvoice => "سند انبار صادر شده از فاکتور شماره ";
    }

    /// <summary>
    /// پیام‌های خطای ساخت سند انبار
    /// </summary>
    public static class Exceptions
    {
        public static string StockDocToInvoiceCantHaveMultipleStockOutDoc => "برای این فاکتور قبلا سند انبار صادر شده است؛ هر فاکتور تنها یک سند انبار خودکار دارد.";
    }
}
