/*
 * Works out a product's main-unit cost from stock document detail rows by weighted average, FIFO
 * or LIFO. It also reads and writes the per-product last cost held in ProductsLastCostPrices.
 * CalculateCostPriceAsync returns the stored last price for Manual and SpecificIdentification,
 * while UpdateLastCostPriceAsync stores a computed price. Computed results are rounded to four
 * decimals, and every database read or write opens and disposes its own context.
 */
using Belvivex.App.Dtos;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Services.stk
{
    /// <summary>
    /// سرویس محاسبه قیمت تمام‌شده کالا (میانگین موزون، FIFO، LIFO) از ردیف‌های ثبت‌شده اسناد انبار
    /// و نگهداری آخرین قیمت تمام‌شده در جدول ProductsLastCostPrices.
    /// </summary>
    public class CostPriceCalculationService : ICostPriceCalculationService
    {
        private readonly IDbContextFactory<DBContext> _dbContextFactory;

        public CostPriceCalculationService(IDbContextFactory<DBContext> dbContextFactory)
        {
            _dbContextFactory = dbContextFactory;
        }

        /// <summary>
        /// یک لایه ورودی کالا: مقدار به واحد اصلی و بهای واحد اصلی
        /// </summary>
        private sealed class CostLayer
        {
            public DateTime DocDate { get; set; }
            public long Id { get; set; }
            public decimal Quantity { get; set; }
            public decimal MainUnitCost { get; set; }
        }

        public async Task<decimal> CalculateCostPriceAsync(
            long productId,
            CostPriceCalculationMethod? method,
            DateTime? asOfDate = null,
            int? fifoLifoLookbackCount = null)
        {
            var calcMethod = method ?? CostPriceCalculationMethod.WeightedAverage;

            // روش‌های دستی و شناسایی ویژه محاسبه ندارند؛ آخرین قیمت ثبت‌شده برمی‌گردد.
            if (calcMethod == CostPriceCalculationMethod.Manual || calcMethod == CostPriceCalculationMethod.SpecificIdentification)
                return await GetLastMainUnitCostPriceAsync(productId);

            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // With no date given, DateTime.MaxValue lets every document date through.
            var toDate = asOfDate ?? DateTime.MaxValue;

            // Only details whose stock document has RecordStatus.Uncertain and a date up to toDate
            // are read.
            var rows = await context.StockDocDetails
                .AsNoTracking()
                .Where(d => d.ProductId == productId
                         && d.StockDoc.RecordStatusTypeId == (long)RecordStatus.Uncertain
                         && d.StockDoc.DocDate <= toDate)
                .Select(d => new
                {
                    d.Id,
                    d.StockDoc.DocDate,
                    d.StockDoc.StockFlowTypeId,
                    d.IsInput,
                    d.InputQuantity,
                    d.CalculatedInputQuantity,
                    d.CalculatedOutputQuantity,
                    d.MainUnitCostPrice,
                    d.UnitCostPrice,
                    d.TotalCostPrice
                })
                .ToListAsync();

            // Layers come only from IN documents with a positive CalculatedInputQuantity. A layer
            // whose cost still works out to zero or less is dropped, so it cannot lower the
            // result.
            var layers = rows
                .Where(r => r.StockFlowTypeId == (long)StockFlowType.IN && r.CalculatedInputQuantity > 0)
                .Select(r =>
                {
                    // بهای واحد اصلی: قیمت ثبت‌شده به واحد اصلی، وگرنه جمع بها تقسیم بر مقدار واحد اصلی،
                    // وگرنه بهای واحد فرعی تقسیم بر ضریب تبدیل.
                    decimal cost = r.MainUnitCostPrice ?? 0;
                    // For example, TotalCostPrice 1200 over CalculatedInputQuantity 10 gives 120.
                    // Failing that, UnitCostPrice 30 with InputQuantity 5 and
                    // CalculatedInputQuantity 20 gives a factor of 4 and a cost of 7.5.
                    if (cost <= 0 && (r.TotalCostPrice ?? 0) > 0)
                        cost = r.TotalCostPrice!.Value / r.CalculatedInputQuantity;
                    if (cost <= 0 && (r.UnitCostPrice ?? 0) > 0 && r.InputQuantity > 0)
                        cost = r.UnitCostPrice!.Value / (r.CalculatedInputQuantity / r.InputQuantity);
                    return new CostLayer { DocDate = r.DocDate, Id = r.Id, Quantity = r.CalculatedInputQuantity, MainUnitCost = cost };
                })
                .Where(l => l.MainUnitCost > 0)
                .OrderBy(l => l.DocDate).ThenBy(l => l.Id)
                .ToList();

            // When no usable layer exists, every method returns 0.
            if (!layers.Any())
                return 0;

            // با تعداد بازنگری، فقط آخرین n ردیف ورودی در محاسبه شرکت می‌کنند.
            if (fifoLifoLookbackCount is > 0 && layers.Count > fifoLifoLookbackCount.Value)
                layers = layers.Skip(layers.Count - fifoLifoLookbackCount.Value).ToList();

            switch (calcMethod)
            {
                case CostPriceCalculationMethod.FIFO:
                {
                    // خروجی‌ها از قدیمی‌ترین لایه کم می‌شوند؛ بهای اولین لایه‌ای که هنوز موجودی دارد
                    // بهای خروج بعدی است. اگر همه مصرف شده باشند، بهای آخرین لایه.
                    var issued = rows.Where(r => r.StockFlowTypeId == (long)StockFlowType.OUT).Sum(r => r.CalculatedOutputQuantity);
                    foreach (var layer in layers)
                    {
                        if (issued < layer.Quantity)
                            return Math.Round(layer.MainUnitCost, 4);
                        issued -= layer.Quantity;
                    }
                    return Math.Round(layers.Last().MainUnitCost, 4);
                }
                case CostPriceCalculationMethod.LIFO:
                    // آخرین ورودی، اولین خروجی است.
                    return Math.Round(layers.Last().MainUnitCost, 4);
                default:
                {
                    var qty = layers.Sum(l => l.Quantity);
                    // Example: 10 at 100 and 30 at 120 give (1000 + 3600) / 40 = 115. Math.Round
                    // here rounds midpoints to even.
                    return qty > 0 ? Math.Round(layers.Sum(l => l.Quantity * l.MainUnitCost) / qty, 4) : 0;
                }
            }
        }

        public async Task<decimal> GetLastMainUnitCostPriceAsync(long productId)
        {
            var prices = await GetLastMainUnitCostPricesAsync(new List<long> { productId });
            return prices.TryGetValue(productId, out var price) ? price : 0;
        }

        public async Task<Dictionary<long, decimal>> GetLastMainUnitCostPricesAsync(List<long> productIds)
        {
            // Every distinct requested id starts at 0, so products with no stored price still
            // appear in the result; an empty list returns before any context is opened.
            var result = productIds.Distinct().ToDictionary(id => id, _ => 0m);
            if (!result.Any())
                return result;

            await using var context = await _dbContextFactory.CreateDbContextAsync();
            var companyId = Session.Current.CompanyId;
            var branchId = Session.Current.BranchId;
            var ids = result.Keys.ToList();

            // Filters on the session's company and branch but not on fiscal year, so a product can
            // have one row per fiscal year. The row with the newest CalculationDateTime wins, and
            // the higher Id breaks ties.
            var rows = await context.ProductsLastCostPrices
                .AsNoTracking()
                .Where(p => ids.Contains(p.ProductId) && p.CompanyId == companyId && p.BranchId == branchId)
                .Select(p => new { p.ProductId, p.LastCostPrice, p.CalculationDateTime, p.Id })
                .ToListAsync();

            foreach (var group in rows.GroupBy(r => r.ProductId))
                result[group.Key] = group.OrderByDescending(r => r.CalculationDateTime).ThenByDescending(r => r.Id).First().LastCostPrice;

            return result;
        }

        public async Task UpdateLastCostPriceAsync(
            long productId,
            decimal newCostPrice,
            CostPriceCalculationMethod calculationMethod,
            long? calculatedBy = null)
        {
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            var session = Session.Current;

            // Also matches on the session's fiscal year, so each product keeps one row per
            // company, branch and fiscal year. That row is updated in place with UpdateVersion
            // raised, or inserted with version 1.
            var existing = await context.ProductsLastCostPrices
                .FirstOrDefaultAsync(p => p.ProductId == productId
                                       && p.CompanyId == session.CompanyId
                                       && p.BranchId == session.BranchId
                                       && p.FiscalYearId == session.FiscalYearId);

            if (existing != null)
            {
                existing.LastCostPrice = newCostPrice;
                existing.CalculationMethod = (long)calculationMethod;
                existing.CalculationDateTime = DateTime.Now;
                existing.CalculatedBy = calculatedBy;
                existing.UpdateServerDateTime = DateTime.Now;
                existing.UpdateVersion += 1;
            }
            else
            {
                context.ProductsLastCostPrices.Add(new ProductsLastCostPrices
                {
                    CompanyId = session.CompanyId,
                    BranchId = session.BranchId,
                    FiscalYearId = session.FiscalYearId,
                    ProductId = productId,
                    LastCostPrice = newCostPrice,
                    CalculationMethod = (long)calculationMethod,
                    CalculationDateTime = DateTime.Now,
                    CalculatedBy = calculatedBy,
                    InsertServerDateTime = DateTime.Now,
                    UpdateVersion = 1
                });
            }

            // Both timestamps use DateTime.Now, the local time of the machine running this code.
            await context.SaveChangesAsync();
        }
    }
}
