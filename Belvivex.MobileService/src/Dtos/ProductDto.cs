/*
 * Describes a product for mobile listing: identifiers, optional barcode, default and main units by
 * id and name, a price with its price type, and a conversion factor starting at one.
 */
namespace Belvivex.MobileService.Dtos;

public class ProductDto
{
    public long Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public string Code { get; set; } = string.Empty;
    public string? Barcode { get; set; }
    public long DefaultUnitId { get; set; }
    public long MainUnitId { get; set; }
    public string DefaultUnitName { get; set; } = string.Empty;
    public string MainUnitName { get; set; } = string.Empty;
    public decimal Price { get; set; }
    public long PriceTypeId { get; set; }
    public bool PriceFromConversion { get; set; }
    public decimal ConversionFactor { get; set; } = decimal.One;
}
