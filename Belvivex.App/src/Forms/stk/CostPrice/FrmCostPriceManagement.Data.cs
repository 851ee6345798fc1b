/*
 * Fills the cost-price management form with every active product and its latest stored cost price,
 * then refreshes the filtered view and toolbar numbers. LoadDataAsync cancels any load still
 * running and reads products and cost rows with one short-lived context. It picks the newest cost
 * row per product in memory and rebuilds _productCosts from scratch. FilterData and
 * UpdateToolbarStats must run after _productCosts is filled, because they read it.
 */
using Belvivex.App.Dtos;
using Belvivex.Core.Constants;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.stk.CostPrice;

public partial class FrmCostPriceManagement
{
    /// <summary>
    /// Loads every active product with its last stored cost price (ProductsLastCostPrices of the
    /// session's company, branch and fiscal year). The calculated price starts equal to the
    /// current one, so the difference is 0 until a calculation runs.
    /// </summary>
    private async Task LoadDataAsync()
    {
        // A newer load cancels the older one, so a slow earlier load cannot overwrite newer
        // results.
        _loadingCts?.Cancel();
        _loadingCts = new CancellationTokenSource();
        var token = _loadingCts.Token;

        await using var context = await _dbContextFactory.CreateDbContextAsync();
        var products = await context.Products.AsNoTracking()
            .Where(p => p.IsActive)
            .OrderBy(p => p.Code)
            .Select(p => new { p.Id, p.Code, p.Name })
            .ToListAsync(token);

        var companyId = Session.Current.CompanyId;
        var branchId = Session.Current.BranchId;
        var fiscalYearId = Session.Current.FiscalYearId;
        // Grouping runs in memory after ToListAsync. Per product the row with the latest
        // CalculationDateTime wins; with equal times, the one that sorts first is taken.
        var costs = (await context.ProductsLastCostPrices.AsNoTracking()
                .Where(c => c.CompanyId == companyId && c.BranchId == branchId && c.FiscalYearId == fiscalYearId)
                .ToListAsync(token))
            .GroupBy(c => c.ProductId)
            .ToDictionary(g => g.Key, g => g.OrderByDescending(c => c.CalculationDateTime).First());

        // Checked after both queries, so a cancelled load or a closed form leaves _productCosts
        // untouched.
        if (token.IsCancellationRequested || IsDisposed)
            return;

        _productCosts.Clear();
        foreach (var product in products)
        {
            // A product with no cost row gets null here, so both prices are 0, the method is null,
            // and the difference stays 0.
            costs.TryGetValue(product.Id, out var cost);
            var method = cost != null ? (AppEnums.CostPriceCalculationMethod?)cost.CalculationMethod : null;
            _productCosts.Add(new ProductCostItem
            {
                ProductId = product.Id,
                ProductCode = product.Code ?? string.Empty,
                ProductName = product.Name ?? string.Empty,
                CurrentCostPrice = cost?.LastCostPrice ?? 0,
                CalculatedCostPrice = cost?.LastCostPrice ?? 0,
                Difference = 0,
                CalculationMethod = method,
                NewCalculationMethod = method,
                LastCalculationDate = cost?.CalculationDateTime,
                FifoLifoLookbackCount = cost?.FifoLifoLookbackCount
            });
        }

        FilterData();
        UpdateToolbarStats();
    }
}
