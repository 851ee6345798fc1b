using Belvivex.Core.Data.Models;

namespace Belvivex.App.ViewModels.Stk
{
    /// <summary>
    /// ردیف گرید انتقال کالا بین انبارها: مقدار به واحد انتخابی، مقدار به واحد اصلی و مبلغ.
    /// </summary>
    public class InventoryShiftDetailViewModel
    {
        public long SortIndex { get; set; }
        public long Id { get; set; }
        public long ShiftMasterId { get; set; }
        public string SerialNo { get; set; } = string.Empty;
        public long ProductId { get; set; }
        public string ProductName { get; set; } = string.Empty;
        public string DisplayName { get; set; } = string.Empty;
        public string DisplayReferencedName { get; set; } = string.Empty;
        public long UnitId { get; set; }
        public string UnitName { get; set; } = string.Empty;
        public long MainUnitId { get; set; }
        public string MainUnitName { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public InventoryShiftDetails? OriginalShiftDetail { get; set; }
        public List<ShiftUnitItem> AvailableUnits { get; set; } = new();

        /// <summary>موجودی کالا در انبار مبدأ به واحد اصلی</summary>
        public decimal StockQuantity { get; set; }

        /// <summary>مقدار انتقال به واحد ردیف</summary>
        public decimal Quantity { get => _quantity; set { _quantity = value; RefreshCalculatedValues(); } }
        private decimal _quantity;

        /// <summary>بهای واحد اصلی</summary>
        public decimal UnitCost { get => _unitCost; set { _unitCost = value; RefreshCalculatedValues(); } }
        private decimal _unitCost;

        /// <summary>ضریب تبدیل واحد ردیف به واحد اصلی</summary>
        public decimal ConversionFactor { get; private set; } = 1;

        public void SetConversionFactor(decimal conversionFactor)
        {
            ConversionFactor = conversionFactor <= 0 ? 1 : conversionFactor;
            RefreshCalculatedValues();
        }

        /// <summary>مقدار انتقال به واحد اصلی</summary>
        public decimal CalculatedQuantity { get; private set; }

        /// <summary>مبلغ: مقدار به واحد اصلی ضرب در بهای واحد اصلی</summary>
        public decimal Amount { get; private set; }

        /// <summary>
        /// مقدار به واحد اصلی و مبلغ را از مقدار، ضریب تبدیل و بها دوباره حساب می‌کند.
        /// </summary>
        public void RefreshCalculatedValues()
        {
            CalculatedQuantity = Quantity * ConversionFactor;
            Amount = CalculatedQuantity * UnitCost;
        }
    }
}
