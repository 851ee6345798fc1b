using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.prd
{
    /// <summary>
    /// سرویس مدیریت واحدها و نرخ تبدیل واحدهای محصولات
    /// </summary>
    public class UnitService : IUnitService
    {
        private readonly IDbContextFactory<DBContext> _dbContextFactory;

        public UnitService(IDbContextFactory<DBContext> dbContextFactory)
        {
            _dbContextFactory = dbContextFactory;
        }

        /// <summary>
        /// The main unit converts at 1. Any other unit takes the rate of the product's active
        /// conversion row for that unit, and 1 when there is none (as the product list does).
        /// </summary>
        public async Task<decimal> GetConversionRateAsync(long productId, long unitId, long mainUnitId)
        {
            if (unitId == mainUnitId)
                return decimal.One;

            using var db = _dbContextFactory.CreateDbContext();
            var rate = await db.ProductUnitConversions
                .AsNoTracking()
                .Where(c => c.ProductId == productId && c.UnitId == unitId && c.IsActive)
                .Select(c => (decimal?)c.ConversionRate)
                .FirstOrDefaultAsync();

            return rate ?? decimal.One;
        }
    }
}
