namespace Belvivex.App.ViewModels.Stk
{
    /// <summary>
    /// یک واحد کالا در انتقال بین انبارها: برای انتخاب واحد ردیف (شناسه، نام، ضریب تبدیل و قیمت‌ها)
    /// و برای فهرست کالاهای قابل انتقال (کالا با واحدها، سریال و تاریخ انقضا).
    /// </summary>
    public class ShiftUnitItem
    {
        public long UnitId { get; set; }
        public string UnitName { get; set; } = string.Empty;

        /// <summary>همان UnitId (انتخاب‌گرهای واحد Id/Name را می‌خوانند)</summary>
        public long Id { get => UnitId; set => UnitId = value; }

        /// <summary>همان UnitName</summary>
        public string Name { get => UnitName; set => UnitName = value; }

        public decimal ConversionRate { get; set; } = 1;
        public decimal Price { get; set; }
        public decimal SellingPrice { get => Price; set => Price = value; }
        public decimal CostPrice { get; set; }
        public decimal WholesalePrice { get; set; }
        public decimal LastPurchasePrice { get; set; }
        public decimal PurchasePrice { get; set; }
        public decimal DiscountRate { get; set; }

        public long ProductId { get; set; }
        public string ProductName { get; set; } = string.Empty;
        public string ProductsUnitsString { get; set; } = string.Empty;
        public bool HasSerial { get; set; }
        public bool HasExpiryDate { get; set; }
        public DateTime? ExpiryDate { get; set; }
        public List<SerialWithExpiryItem?> SerialWithExpiryDates { get; set; } = new();
        public List<ShiftUnit> Units { get; set; } = new();
    }
}
