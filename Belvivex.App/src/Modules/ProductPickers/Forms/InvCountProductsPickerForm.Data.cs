/*
 * Plain data holder for one product picked during an inventory count, carrying its unit, current
 * inventory, counted and calculated quantities, conversion rate and unit cost.
 */
using static ela.jfo;

#nullable enable
#pragma warning disable IDE1006

namespace Belvivex.App.Modules.ProductPickers.Forms;

public class InvCountProductSelectionResult {
    public long ProductId { get; set; }
    /// <summary>
    /// Both string names start from Y() so they have an initial value under the enabled nullable
    /// context.
    /// </summary>
    public string ProductName { get; set; } = Y();
    public long UnitId { get; set; }
    public string UnitName { get; set; } = Y();
    public long MainUnitId { get; set; }
    public decimal CurrentInventory { get; set; }
    public decimal CountedQuantity { get; set; }
    public decimal CalculatedQuantity { get; set; }
    public decimal ConversionRate { get; set; }
    public decimal CalculatedInputQuantity { get; set; }
    public decimal CalculatedOutputQuantity { get; set; }
    public decimal UnitCost { get; set; }
}
