using Belvivex.Core.Data.Models;

namespace Belvivex.App.ViewModels
{
    /// <summary>
    /// ردیف گرید انبارگردانی: مقدار شمارش‌شده به واحد انتخابی، موجودی حسابداری و مغایرت به واحد اصلی.
    /// </summary>
    public class InventoryCountDetailViewModel
    {
        public long SortIndex { get; set; }
        public long Id { get; set; }
        public long ProductId { get; set; }
        public string ProductName { get; set; } = string.Empty;
        public long UnitId { get; set; }
        public string UnitName { get; set; } = string.Empty;
        public long MainUnitId { get; set; }
        public string Description { get; set; } = string.Empty;
        public InventoryCountDetails? OriginalInventoryCountDetail { get; set; }
        public List<InvCountUnitItem> AvailableUnits { get; set; } = new();

        /// <summary>موجودی حسابداری به واحد اصلی</summary>
        public decimal CurrentInventory { get; set; }

        /// <summary>مقدار شمارش‌شده به واحد انتخابی ردیف</summary>
        public decimal CountedQuantity { get; set; }

        /// <summary>بهای واحد اصلی</summary>
        public decimal UnitCost { get; set; }

        /// <summary>ضریب تبدیل واحد ردیف به واحد اصلی</summary>
        public decimal ConversionFactor { get; private set; } = 1;

        public void SetConversionFactor(decimal conversionFactor) => ConversionFactor = conversionFactor <= 0 ? 1 : conversionFactor;

        /// <summary>مقدار شمارش‌شده به واحد اصلی</summary>
        public decimal CalculatedQuantity => CountedQuantity * ConversionFactor;

        private decimal Difference => CalculatedQuantity - CurrentInventory;

        /// <summary>افزایش موجودی (شمارش بیش از موجودی)</summary>
        public decimal CalculatedInputQuantity => Difference > 0 ? Difference : 0;

        /// <summary>کاهش موجودی (شمارش کمتر از موجودی)</summary>
        public decimal CalculatedOutputQuantity => Difference < 0 ? -Difference : 0;

        public decimal CalculatedInputAmount => CalculatedInputQuantity * UnitCost;
        public decimal CalculatedOutputAmount => CalculatedOutputQuantity * UnitCost;

        /// <summary>
        /// مقدارهای ذخیره‌شده ردیف را دوباره روی ردیف گرید می‌نشاند.
        /// </summary>
        public void UpdateFromDetail(InventoryCountDetails? detail)
        {
            if (detail == null) return;
            Id = detail.Id;
            ProductId = detail.ProductId;
            UnitId = detail.UnitId;
            MainUnitId = detail.MainUnitId;
            CurrentInventory = detail.CurrentInventory;
            CountedQuantity = detail.CountedQuantity;
            UnitCost = detail.MainUnitCostPrice ?? 0;
            Description = detail.Description ?? string.Empty;
            if (detail.CountedQuantity != 0 && detail.CalculatedQuantity != 0)
                SetConversionFactor(detail.CalculatedQuantity / detail.CountedQuantity);
        }
    }
}
