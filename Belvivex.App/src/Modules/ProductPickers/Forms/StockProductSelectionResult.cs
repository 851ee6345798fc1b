/*
 * Carries product and unit identifiers, unit name and cost, quantity, conversion rate and amount
 * as plain settable values, with numbers starting at zero and UnitName empty.
 */
namespace Belvivex.App.Modules.ProductPickers.Forms
{
    public class StockProductSelectionResult
    {
        public long ProductId { get; set; } = 0;
        public long MainUnitId { get; set; } = 0;
        public long UnitId { get; set; } = 0;
        public string UnitName { get; set; } = string.Empty;
        public decimal UnitCost { get; set; } = 0;
        public decimal Quantity { get; set; } = 0;
        public decimal ConversionRate { get; set; } = 0;
        public decimal Amount { get; set; } = 0;
    }
}
