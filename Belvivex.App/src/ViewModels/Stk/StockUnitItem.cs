namespace Belvivex.App.ViewModels.Stk
{
    /// <summary>
    /// واحدی که کالا در سند انبار با آن ثبت می‌شود، با ضریب تبدیل به واحد اصلی و قیمت
    /// </summary>
    public class StockUnitItem
    {
        public long UnitId { get; set; }
        public string UnitName { get; set; } = string.Empty;
        public decimal ConversionRate { get; set; } = 1;
        public decimal Price { get; set; }
    }
}
