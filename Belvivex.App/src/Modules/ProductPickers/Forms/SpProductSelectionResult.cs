namespace Belvivex.App.Modules.ProductPickers.Forms;

/// <summary>
/// One product picked in the sales/purchase product picker, with the chosen unit, quantity and price.
/// </summary>
public class SpProductSelectionResult
{
    public long ProductId { get; set; }
    public string ProductTitle { get; set; } = string.Empty;
    public long MainUnitId { get; set; }
    public long UnitId { get; set; }
    public string UnitName { get; set; } = string.Empty;
    /// <summary>Same as UnitName.</summary>
    public string UnitTitle { get => UnitName; set => UnitName = value; }
    public decimal ConversionRate { get; set; } = 1;
    public decimal Quantity { get; set; }
    public decimal UnitPrice { get; set; }
    public decimal Cost { get; set; }
    public decimal Amount { get; set; }
    public List<SpUnitItem> AvailableUnits { get; set; } = new();
}

/// <summary>
/// A unit of a picked product, with its conversion rate to the main unit and its price.
/// </summary>
public class SpUnitItem
{
    public long UnitId { get; set; }
    public string UnitName { get; set; } = string.Empty;
    public decimal ConversionRate { get; set; }
    public decimal Price { get; set; }
}
