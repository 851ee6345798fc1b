/*
 * Row models for a picker of saleable products. Each product row carries its stock, reserved and
 * saleable quantities, a unit price and its available units. Each selected line keeps a chosen
 * unit and a price. The only derived values are the two Amount properties, computed on every read
 * from their own price and quantity.
 */
namespace Belvivex.App.Modules.ProductPickers.ViewModels
{
    public class SpProductsViewModel
    {
        public long RowNumber { get; set; }
        public long ProductId { get; set; }
        public string ProductCode { get; set; }
        public string WarehouseName { get; set; }
        public string ProductName { get; set; }
        public decimal StockQuantity { get; set; }
        public decimal ReservedQty { get; set; }
        public decimal SaleableQty { get; set; }
        public long MainUnitId { get; set; }
        public string MainUnitName { get; set; }
        public decimal UnitPrice { get; set; }
        public long DefaultUnitId { get; set; }
        /// <summary>
        /// Defaults to 1, so a freshly built row's Amount equals UnitPrice. For example, UnitPrice
        /// 2500 gives Amount 2500 until Quantity changes.
        /// </summary>
        public decimal Quantity { get; set; } = 1;
        public decimal Amount => UnitPrice * Quantity;
        public string SubstituteDescription { get; set; }
        public List<SpUnitViewModel> Units { get; set; } = new List<SpUnitViewModel>();
    }

    public class SpSelectedProductsViewModel
    {
        public long ProductId { get; set; }
        public long RowNumber { get; set; }
        public string ProductName { get; set; }
        public long MainUnitId { get; set; }
        public long UnitId { get; set; }
        public string UnitName { get; set; }
        public decimal Quantity { get; set; }
        /// <summary>قیمت واحد</summary>
        public decimal Price { get; set; }
        /// <summary>
        /// Quantity has no default here, so a new selected line shows Amount 0 until a quantity is
        /// set.
        /// </summary>
        public decimal Amount => Price * Quantity;
        public List<SpUnitViewModel> SubUnits { get; set; } = new List<SpUnitViewModel>();
    }

    public class SpUnitViewModel
    {
        public long UnitId { get; set; }
        public string UnitName { get; set; }
        /// <summary>
        /// Only stored here; nothing in these classes applies it to quantities or prices.
        /// </summary>
        public decimal ConversionRate { get; set; }
        /// <summary>قیمت این واحد (در صورت override)</summary>
        public decimal? Price { get; set; }
        public bool IsDefault { get; set; }
    }
}
