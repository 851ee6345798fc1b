/*
 * Shows one sale order's profit per line in a grid, with a totals label below it, loading once
 * when the form opens. LoadReportAsync first reads the order for its warehouse. It then projects
 * the order's lines together with each product's average cost price in that warehouse. Cost and
 * profit are computed in memory and summed into the label. Any failure is logged and reported in
 * the label instead of the grid.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;

namespace Belvivex.App.Forms.sp;

/// <summary>
/// Profit of one sale order: per line the sale amount after discount, the cost (quantity in the main
/// unit times the average cost price of the product in the order's warehouse) and the difference.
/// </summary>
public class FrmSaleProfitReport : BaseForm
{
    private readonly long _orderId;
    private readonly DataGridView _grid = new() { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
    private readonly Label _total = new() { Dock = DockStyle.Bottom, AutoSize = false, Height = 28, TextAlign = ContentAlignment.MiddleRight };

    public FrmSaleProfitReport(long orderId)
    {
        _orderId = orderId;
        Text = "گزارش سود فاکتور";
        Size = new Size(800, 450);
        RightToLeft = RightToLeft.Yes;
        Controls.Add(_grid);
        Controls.Add(_total);
        // The lambda awaits LoadReportAsync, whose own try/catch keeps exceptions from escaping
        // the event.
        Load += async (_, _) => await LoadReportAsync();
    }

    private async Task LoadReportAsync()
    {
        try
        {
            var factory = Program.ServiceProvider.GetRequiredService<IDbContextFactory<DBContext>>();
            await using var db = await factory.CreateDbContextAsync();
            // The order is read first because the cost subquery needs its WarehouseId.
            var order = await db.Orders.AsNoTracking().FirstOrDefaultAsync(o => o.Id == _orderId);
            if (order == null)
            {
                _total.Text = "سفارش پیدا نشد";
                return;
            }

            var rows = await (
                from d in db.OrderDetails.AsNoTracking()
                where d.OrderId == _orderId
                orderby d.SortIndex
                select new
                {
                    Product = d.Product.Name,
                    d.Quantity,
                    d.CalculatedQuantity,
                    Sale = d.AfterDiscountAmount ?? d.Amount,
                    CostPrice = db.Inventory
                        .Where(i => i.ProductId == d.ProductId && i.WarehouseId == order.WarehouseId)
                        .Select(i => (decimal?)i.AverageCostPrice)
                        .FirstOrDefault() ?? 0m
                }).ToListAsync();

            // Cost uses CalculatedQuantity, the quantity in the main unit. For example, 2 boxes of
            // 12 give 24; at a cost of 1,000 that is 24,000, and a sale of 30,000 leaves 6,000
            // profit. The Persian property names become the grid's column headers.
            var lines = rows.Select(r => new
            {
                کالا = r.Product,
                تعداد = r.Quantity,
                مبلغ_فروش = r.Sale,
                بهای_تمام_شده = r.CalculatedQuantity * r.CostPrice,
                سود = r.Sale - r.CalculatedQuantity * r.CostPrice
            }).ToList();

            _grid.DataSource = lines;
            // n0 formats the three sums without decimals.
            _total.Text = $"فروش: {lines.Sum(l => l.مبلغ_فروش):n0}   بهای تمام شده: {lines.Sum(l => l.بهای_تمام_شده):n0}   سود: {lines.Sum(l => l.سود):n0}";
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "گزارش سود فاکتور");
            _total.Text = "خطا در بارگذاری گزارش سود";
        }
    }
}
