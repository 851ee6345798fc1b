/*
 * Builds the units a product can be stocked in, each with its price under one price type. One
 * query loads the product's main unit and its unit conversions, a second loads the active prices
 * keyed by unit, and the two are joined in memory. The main unit comes first with rate 1, followed
 * by each conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.ViewModels.Stk;

namespace Belvivex.App.Services.stk
{
    public partial class StockDocService : IStockDocService
    {
        public async Task<List<StockUnitItem>> GetProductUnitsWithPricesAsync(long productId, long priceTypeId)
        {
            using var context = _dbContextFactory.CreateDbContext();
            
            var data = await context.Products
                .Where(x => x.Id == productId)
                .Select(x => new {
                    Id = x.Id,
                    UnitId = x.UnitId,
                    MainUnitName = x.Unit.Name,
                    Units = x.ProductUnitConversions.Select(u => new {
                        Id = u.Unit.Id,
                        Name = u.Unit.Name,
                        ConversionRate = u.ConversionRate
                    }).ToList()
                })
                .FirstOrDefaultAsync();

            // An unknown product id gives an empty list, not null, so callers can bind the result
            // directly.
            if (data == null) return new List<StockUnitItem>();

            // If two active prices share a unit for this product and price type, ToDictionaryAsync
            // throws on the duplicate key.
            var prices = await context.ProductPrices
                .Where(p => p.ProductId == productId && p.PriceTypeId == priceTypeId && p.IsActive)
                .ToDictionaryAsync(priceKey => priceKey.UnitId, priceKey => (decimal?)priceKey.Price);

            var result = new List<StockUnitItem>
            {
                new StockUnitItem {
                    UnitId = data.UnitId,
                    UnitName = data.MainUnitName ?? string.Empty,
                    ConversionRate = 1,
                    Price = prices.TryGetValue(data.UnitId, out var val) ? val ?? 0 : 0
                }
            };

            // Conversion units keep their own stored rate and take their price by their own unit
            // id.
            foreach (var unit in data.Units)
            {
                result.Add(new StockUnitItem {
                    UnitId = unit.Id,
                    UnitName = unit.Name ?? string.Empty,
                    ConversionRate = unit.ConversionRate,
                    Price = prices.TryGetValue(unit.Id, out var unitVal) ? unitVal ?? 0 : 0
                });
            }

            return result;
        }
    }
}
