namespace Belvivex.App.Services.stk
{
    /// <summary>
    /// شرح‌های خودکار حواله‌های انبار
    /// </summary>
    internal static class ItemsResources
    {
        public static string AutoRequizitionDesc => "حواله خودکار خروج کالا بابت فاکتور شماره ";
    }
}
