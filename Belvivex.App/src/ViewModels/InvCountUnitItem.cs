namespace Belvivex.App.ViewModels
{
    /// <summary>
    /// واحدی که کالا در انبارگردانی با آن شمارش می‌شود، با ضریب تبدیل به واحد اصلی و قیمت
    /// </summary>
    public class InvCountUnitItem
    {
        public long UnitId { get; set; }
        public string UnitName { get; set; } = string.Empty;
        public decimal ConversionRate { get; set; } = 1;
        public decimal Price { get; set; }
    }
}
