/*
 * Rebuilds the inventory table from scratch out of stock document lines. It empties the table,
 * then sums the calculated input and output quantities of detail lines whose document has the
 * Uncertain or Certain record status, one row per warehouse, product, company and branch. Each net
 * quantity becomes a new inventory row, and the rows are saved in batches of 500. The result tuple
 * reports success, the number of rows saved and an error message, and any exception is caught and
 * returned as a failure rather than thrown.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.stk
{
    public partial class StockDocService : IStockDocService
    {
        
/// <summary>
/// Success is false when no qualifying detail lines exist or an exception occurs; InsertedCount is
/// the sum of the counts reported by each SaveChanges call.
/// </summary>
public async Task<(bool Success, int InsertedCount, string ErrorMessage)> AutoGenerateInventoryFromStockDocsAsync()
{
    DateTime startTime = DateTime.Now;

    try
    {
        using DBContext context = _dbContextFactory.CreateDbContext();

        // The truncate runs before anything is read, so the aggregation can only add rows to an
        // empty table; the catch block below does not restore the removed rows.
        await context.Database.ExecuteSqlRawAsync(CommandUtilities.TruncateInventoryCommand());

        // Grouping and summing run in the database, so only one row per key comes back, not every
        // detail line.
        var aggregates = await context.StockDocDetails                        
                        .Include(x => x.StockDoc)
                        .Where(x =>
                            x.StockDoc.RecordStatusTypeId == (long)Belvivex.Core.Constants.AppEnums.RecordStatus.Uncertain ||
                            x.StockDoc.RecordStatusTypeId == (long)Belvivex.Core.Constants.AppEnums.RecordStatus.Certain)
                        .GroupBy(x => new
                        {
                            x.StockDoc.WarehouseId,
                            x.ProductId,
                            x.CompanyId,
                            x.BranchId
                        })                            
                        .Select(g => new
                        {
                            CompanyId = g.Key.CompanyId,
                            BranchId = g.Key.BranchId,
                            WarehouseId = g.Key.WarehouseId,
                            ProductId = g.Key.ProductId,
                            InputQuantity = g.Sum(x => x.CalculatedInputQuantity),
                            OutputQuantity = g.Sum(x => x.CalculatedOutputQuantity),
                        })
                        .ToListAsync();

        if (!aggregates.Any())
        {
            AppLogger.LogWarning("hesaplanacak uygun stok hareketi bulunamadı");
            return (false, 0, "hesaplanacak uygun stok hareketi bulunamadı");
        }
        
        List<Inventory> inventoryList = new();
        
        int positiveCount = 0;
        int zeroCount = 0;
        int negativeCount = 0;

        foreach (var item in aggregates)
        {
            // Net stock is input minus output, e.g. input 10 and output 12 give -2, which is
            // counted as negative below.
            decimal quantity = item.InputQuantity - item.OutputQuantity;

            inventoryList.Add(new Inventory
            {
                CompanyId = item.CompanyId,
                BranchId = item.BranchId,
                WarehouseId = item.WarehouseId,
                ProductId = item.ProductId,
                Quantity = quantity,
                AverageCostPrice = 0m,
                LastUpdateDateTime = DateTime.Now,
                UpdatedBy = Session.Current.UserId
            });

            if (quantity == 0)
                zeroCount++;
            else if (quantity > 0)
                positiveCount++;
            else
                negativeCount++;
        }

        if (!inventoryList.Any())
        {
            AppLogger.LogWarning("kaydedilecek envanter kaydı oluşturulamadı");
            return (true, 0, "kaydedilecek envanter kaydı oluşturulamadı");
        }

        const int batchSize = 500;
        int totalSaved = 0;

        // With 1200 rows the loop saves batches of 500, 500 and 200, making three SaveChanges
        // calls on the same context.
        for (int i = 0; i < inventoryList.Count; i += batchSize)
        {
            var batch = inventoryList.Skip(i).Take(batchSize);

            await context.Inventory.AddRangeAsync(batch);
            int saved = await context.SaveChangesAsync();

            totalSaved += saved;
        }

        TimeSpan duration = DateTime.Now - startTime;

        AppLogger.LogInfo($"env inventory otomatik hesaplandı. kaydedilen={totalSaved}, pozitif={positiveCount}, sıfır={zeroCount}, negatif={negativeCount}, süre={duration.TotalSeconds:N2} sn");        
        return (true,totalSaved, string.Empty);
    }
    catch (Exception ex)
    {
        // Elapsed time is logged on failure too, measured from the same start as the success path.
        TimeSpan duration = DateTime.Now - startTime;

        AppLogger.LogError(ex);
        AppLogger.LogError(ex, $"env inventory otomatik hesaplamada hata alındı. süre={duration.TotalSeconds:N2} sn");
        AppLogger.LogWarning($"env hata detayı\n{ex.StackTrace ?? "N/A"}");
        return (false,0, $"env otomatik stok hesaplama hatası: {ex.Message}");
    }
}
    }
}
