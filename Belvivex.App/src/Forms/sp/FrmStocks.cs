using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Belvivex.App.Forms.Reports.Stk;
using Belvivex.App.Services.stk;
using Belvivex.Core.Data;

namespace Belvivex.App.Forms.sp;

/// <summary>
/// The stock report opened from the sale order: the inventory report (stock of every product per
/// warehouse) with the services Program registers.
/// </summary>
public class FrmStocks : FrmInventoryReport
{
    public FrmStocks(long warehouseId)
        : base(Program.ServiceProvider.GetRequiredService<IDbContextFactory<DBContext>>(),
               Program.ServiceProvider.GetRequiredService<IStockDocService>())
    {
        WarehouseId = warehouseId;
    }

    /// <summary>The warehouse of the order that opened the report.</summary>
    public long WarehouseId { get; }
}
