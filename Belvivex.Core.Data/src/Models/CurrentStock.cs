/*
 * Holds a product's current stock per warehouse, with both names as strings and the quantity
 * nullable.
 */
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data.Models;

public class CurrentStock
{
    public string Warehouse { get; set; } = null!;
    public string Product { get; set; } = null!;
    public decimal? ProductCurrentStock { get; set; }
}
