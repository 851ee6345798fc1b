/*
 * Builds a low-stock alert for the dashboard from inventory rows of the session's company and
 * branch, summing quantity per product and keeping those below a positive order point. The same
 * filtered query is then run three times, for the four lowest items, the count and the total
 * shortage, and the summary text goes into the products label; any exception shows a fallback
 * message instead and is logged.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Common
{
    public partial class FrmDashboard : BaseForm
    {
        private async Task getMinRequiredProduct()
        {
            try
            {
                using var dbContext = _dbContextFactory.CreateDbContext();

                // Filtering before grouping makes each sum cover only the current branch's rows.
                var query = dbContext.Inventory
                    .Where(i => i.CompanyId == Session.Current.CompanyId && i.BranchId == Session.Current.BranchId)
                    // EF Core 3.1 aggregates a group's own columns only, so the product's are taken in first.
                    .Select(t => new { t.ProductId, t.Quantity, Code = t.Product != null ? t.Product.Code : "Unknown", Name = t.Product != null ? t.Product.Name : "Unknown", OrderPoint = t.Product != null ? t.Product.OrderPoint : 0 })
                    .GroupBy(x => x.ProductId)
                    .Select(x => new
                    {
                        ProductId = x.Key,
                        Quantity = x.Sum(t => t.Quantity),
                        Code = x.Min(t => t.Code),
                        Name = x.Min(t => t.Name),
                        OrderPoint = x.Min(t => t.OrderPoint)
                    })
                    .Where(x => x.Quantity < x.OrderPoint && x.OrderPoint > 0);

                // Ascending quantity puts the lowest stock first, which is not always the largest
                // shortage.
                var productsListQuery = query.OrderBy(x => x.Quantity).Take(4);

                var productsList = await productsListQuery.ToListAsync();
                // Each await runs its own database query on the same context, one after another;
                // they must not overlap, since a DbContext does not allow concurrent operations.
                int totalCount = await query.CountAsync();
                // For order point 10 and quantity 4 a product adds 6 to this total.
                decimal? totalShortage = await query.SumAsync(x => x.OrderPoint - x.Quantity);

                string tbl = $"يوجد {totalCount} أصناف تحت حد الطلب بعجز إجمالي {totalShortage}. أهمها:\n\n";

                if (productsList.Any())
                {
                    // تم استخدام foreach العادية لتجنب تضارب اسم المتغير مع x المستخدمة في Lambda
                    foreach (var product in productsList)
                    {
                        if (product != null)
                        {
                            decimal? product_shortage = product.OrderPoint - product.Quantity;
                            var tProductName = product.Name ?? "Unknown";
                            // A 20-character name becomes its first 17 characters plus "...".
                            var product_name = tProductName.Length > 17 ? tProductName.Substring(0, 17) + "..." : tProductName;

                            tbl += $"📦 {product_name} (حالي: {product.Quantity}، طلب: {product.OrderPoint})،"+"الحاجة: "
                                + $"{product_shortage}\n";
                        }
                    }
                    // Only products beyond the four listed are counted, so 7 in total adds 3 here.
                    if (totalCount > 4)
                        tbl += $"\n... و {totalCount - 4} أصناف أخرى.";
                }
                else
                {
                    // An empty list is appended to the header, which then reads a count of 0.
                    tbl += "✅ جميع الأصناف في حدود الأمان.";
                }
                this.SetTextToLabel("labelProducts",
                     text: tbl );
            }
            catch (Exception ex)
            {
                this.SetTextToLabel("labelProducts",
                     text: "تعذر جلب تنبيهات الأصناف حالياً.");
                // The label gets the fallback text before the error is logged.
                AppLogger.LogError(ex);
            }
        }
        
    }
}
