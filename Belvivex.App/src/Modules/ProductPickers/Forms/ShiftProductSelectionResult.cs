/*
 * Carries one picked product's ids, names, stock, quantity, conversion rate, cost and amount as
 * plain settable properties; nothing here computes or checks values, so callers must keep them
 * consistent.
 */
namespace Belvivex.App.Modules.ProductPickers.Forms
{
    /// <summary>
    /// Product selection result for shifts
    /// </summary>
    public class ShiftProductSelectionResult
    {
        public long ProductId { get; set; }
        /// <summary>
        /// Both name strings start empty rather than null.
        /// </summary>
        public string ProductName { get; set; } = string.Empty;
        public long UnitId { get; set; }
        public string UnitName { get; set; } = string.Empty;
        public long MainUnitId { get; set; }
        public decimal StockQuantity { get; set; }
        public decimal Quantity { get; set; }
        public decimal ConversionRate { get; set; }
        public decimal CalculatedQuantity { get; set; }
        public decimal UnitCost { get; set; }
        public decimal Amount { get; set; }
    }
}
