/*
 * Row models for a product picker that works with stock and average cost. Products show their
 * units and an IsSelected flag, and selected lines hold quantity, unit cost and stock figures.
 * Amount is the only value computed here. ConvertedQuantity, RemainingAfter and TotalCost are
 * plain settable values, and nothing in these classes keeps them consistent with Quantity,
 * UnitCost or StockQuantity.
 */
namespace Belvivex.App.Modules.ProductPickers.ViewModels
{
    public class ProductsViewModel
    {
        public long SortIndex { get; set; }
        public long ProductId { get; set; }
        /// <summary>
        /// Required means any object initializer creating a ProductsViewModel must set ProductCode
        /// or it will not compile.
        /// </summary>
        public required string ProductCode { get; set; }
        public string WarehouseName { get; set; }
        public string ProductName { get; set; }
        public decimal StockQuantity { get; set; }
        public decimal AverageCost { get; set; }
        public long MainUnitId { get; set; }
        public string MainUnitName { get; set; }
        public long DefaultUnitId { get; set; }
        public List<UnitViewModel> Units { get; set; } = new List<UnitViewModel>();
        public bool IsSelected { get; set; }
    }

    public class SelectedProductsViewModel
    {
        public long ProductId { get; set; }
        public long SortIndex { get; set; }
        public string ProductName { get; set; }
        public long MainUnitId { get; set; }
        public long UnitId { get; set; }
        public string UnitName { get; set; }
        public decimal Quantity { get; set; }
        public decimal UnitCost { get; set; }
        /// <summary>
        /// Uses the raw Quantity, not ConvertedQuantity. For example, Quantity 2 in a unit with
        /// rate 12 and UnitCost 5 gives Amount 10, while a TotalCost filled as its summary says
        /// would be 24 × 5 = 120.
        /// </summary>
        public decimal Amount => UnitCost * Quantity;
        public decimal StockQuantity { get; set; }
        public decimal RemainingStock { get; set; }
        public List<UnitViewModel> SubUnits { get; set; } = new List<UnitViewModel>();
        /// <summary>Quantity in the main unit (Quantity x the unit's conversion rate).</summary>
        public decimal ConvertedQuantity { get; set; }
        /// <summary>Stock left after the transfer (stock - ConvertedQuantity).</summary>
        public decimal RemainingAfter { get; set; }
        /// <summary>ConvertedQuantity x UnitCost.</summary>
        public decimal TotalCost { get; set; }
        /// <summary>
        /// Only a stored flag; nothing in this class removes the line.
        /// </summary>
        public bool IsDelete { get; set; }
    }

    public class UnitViewModel
    {
        public long UnitId { get; set; }
        public string UnitName { get; set; }
        public decimal ConversionRate { get; set; }
        public bool IsDefault { get; set; }
    }
}
