namespace Belvivex.App.ViewModels.Sp;

/// <summary>
/// A unit a product can be sold in, with its conversion rate to the main unit and its prices.
/// </summary>
public class OrderUnitItem
{
    public long UnitId { get; set; }
    public string UnitName { get; set; } = string.Empty;
    public decimal ConversionRate { get; set; }
    public decimal Price { get; set; }

    /// <summary>Same as UnitId (unit pickers read Id/Name).</summary>
    public long Id { get => UnitId; set => UnitId = value; }
    /// <summary>Same as UnitName.</summary>
    public string Name { get => UnitName; set => UnitName = value; }

    public decimal Cost { get; set; }
    public decimal ProfitAmount { get; set; }
    public decimal ProfitPercentage { get; set; }
    public decimal QuantityInStock { get; set; }
    public bool IsEditable { get; set; }
    public decimal AveragePurchasePrice { get; set; }
    public decimal LastPurchasePrice { get; set; }
    public decimal PriceListPurchasePrice { get; set; }
}
