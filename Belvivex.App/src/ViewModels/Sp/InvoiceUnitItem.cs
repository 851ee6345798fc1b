namespace Belvivex.App.ViewModels.Sp;

/// <summary>
/// A unit a product can be invoiced in, with its conversion rate to the main unit and its prices.
/// </summary>
public class InvoiceUnitItem
{
    public InvoiceUnitItem() { }

    public InvoiceUnitItem(long unitId, string unitName, decimal conversionRate)
    {
        UnitId = unitId;
        UnitName = unitName;
        ConversionRate = conversionRate;
    }

    public long UnitId { get; set; }
    public string UnitName { get; set; } = string.Empty;
    public decimal ConversionRate { get; set; }
    public decimal Price { get; set; }

    public string? UnitCode { get; set; }
    public string? UnitType { get; set; }
    public bool IsMainUnit { get; set; }
    public decimal RetailPrice { get; set; }
    public decimal SalesPrice { get; set; }
    public decimal QuantityInStock { get; set; }
    public bool IsEditable { get; set; }
    public decimal Cost { get; set; }
    public decimal ProfitAmount { get; set; }
    public decimal ProfitPercentage { get; set; }
}
