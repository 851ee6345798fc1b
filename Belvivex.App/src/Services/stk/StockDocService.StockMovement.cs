/*
 * Applies a stock document to warehouse inventory. For each detail line it finds the inventory row
 * for the document's warehouse and that line's product, changes its quantity by flow direction,
 * stamps the time, and then saves through the caller's context.
 */
using Belvivex.Core.Data;
using static Belvivex.Core.Constants.AppEnums;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.stk
{
    public partial class StockDocService : IStockDocService
    {
        #region inventory calculation 
        #region register stock document movement
        public async Task RegisterStockMovementAsync(StockDocs stockDoc, DBContext context)
        {
            // Only OUT and IN change quantities; any other flow type skips both loops but still
            // saves.
            if (stockDoc.StockFlowTypeId == (int)StockFlowType.OUT)
            {
                foreach (var item in stockDoc.StockDocDetails)
                {
                    var inventory = await context.Inventory.FirstOrDefaultAsync(i =>
                        i.WarehouseId == stockDoc.WarehouseId &&
                        i.ProductId == item.ProductId);

                    // A product with no inventory row here is skipped; no row is created.
                    if (inventory != null)
                    {
                        // Example: quantity 10 minus 3 leaves 7, and nothing stops it going below
                        // zero.
                        inventory.Quantity -= item.CalculatedInputQuantity;
                        inventory.LastUpdateDateTime = DateTime.Now;
                        context.Inventory.Update(inventory);
                    }
                }
            }
            else if (stockDoc.StockFlowTypeId == (int)StockFlowType.IN)
            {
                foreach (var item in stockDoc.StockDocDetails)
                {
                    var inventory = await context.Inventory.FirstOrDefaultAsync(i =>
                        i.WarehouseId == stockDoc.WarehouseId &&
                        i.ProductId == item.ProductId);

                    if (inventory != null)
                    {
                        inventory.Quantity += item.CalculatedOutputQuantity;
                        inventory.LastUpdateDateTime = DateTime.Now;
                        context.Inventory.Update(inventory);
                    }
                }
            }
            // One save commits all adjusted rows along with any other changes the context already
            // tracks.
            await context.SaveChangesAsync();
        }
        #endregion
        #endregion
    }
}
