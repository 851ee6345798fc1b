/*
 * Describes one unit a product sells in, with conversion rate, price and default/main flags.
 */
namespace Belvivex.MobileService.Dtos;

public class ProductUnitDto
{
    public long UnitId { get; set; }
    public string UnitName { get; set; } = string.Empty;
    public decimal ConversionRate { get; set; }
    public bool IsDefault { get; set; }
    public bool IsMain { get; set; }
    public decimal Price { get; set; }
}
