/*
 * Two UpdateInventoryLevelAsync overloads work on a caller-supplied DBContext. The id overload
 * loads a shift with its details and, inside one transaction, calls AdjustInventoryForUpdate, then
 * deletes the shift's stock documents, their details, the shift details and the shift itself. The
 * entity overload deletes the shift's stock documents and then rebuilds stock and payroll
 * documents through CreateStockDocAsync and CreatePayrollDocAsync.
 */
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.stk;

public partial class InventoryShiftService : IInventoryShiftService
{
    public async Task<bool> UpdateInventoryLevelAsync(DBContext Dx, long pInvendShiftId)
    {
        // The transaction covers the adjustment and every removal, so a failure in any step is
        // rolled back together.
        await using var transaction = await Dx.Database.BeginTransactionAsync();
        try
        {
            var InventoryShifts = await Dx.InventoryShifts
                .Include(InventoryShiftsItem => InventoryShiftsItem.InventoryShiftDetails)
                .FirstOrDefaultAsync(InventoryShiftsItem => InventoryShiftsItem.Id == pInvendShiftId);

            // An unknown id returns false with no changes; the transaction is disposed without
            // being committed.
            if (InventoryShifts == null)
            {
                return false;
            }

            // Runs while the loaded details are still tracked, before they are marked for
            // deletion; destination is passed before source, with a final argument of 1.
            await AdjustInventoryForUpdate(
                Dx,
                InventoryShifts.DestinationWarehouseId,
                InventoryShifts.SourceWarehouseId,
                InventoryShifts.InventoryShiftDetails, 1);

            // Remove old stock documents related to this inventory shift
            var stockDocs = await Dx.StockDocs
                .Include(stockDocsItem => stockDocsItem.StockDocDetails)
                .Where(stockDocsItem=>stockDocsItem.InventoryShiftId == pInvendShiftId)
                .ToListAsync();
            foreach (var stockDoc in stockDocs)
            {
                Dx.StockDocDetails.RemoveRange(stockDoc.StockDocDetails);
                Dx.StockDocs.Remove(stockDoc);
            }
            Dx.InventoryShiftDetails.RemoveRange(InventoryShifts.InventoryShiftDetails);
            Dx.InventoryShifts.Remove(InventoryShifts);
            // One save persists all the removals at once, and the commit follows only if that save
            // succeeds.
            await Dx.SaveChangesAsync();
            await transaction.CommitAsync();
            return true;
        }
        catch (Exception ex)
        {
            // Rolls back, logs, then rethrows with the original stack.
            await transaction.RollbackAsync();
            AppLogger.LogError(ex, $"Error deleting inventory shift {pInvendShiftId}");
            throw;
        }
    }

    /// <summary>
    /// Opens no transaction of its own, so atomicity depends on the caller.
    /// </summary>
    public async Task UpdateInventoryLevelAsync(DBContext Dx, InventoryShifts InventoryShifts)
    {
        try
        {
            // Remove old stock documents related to this inventory shift
            var stockDocs = await Dx.StockDocs
                .Include(stockDocsItem => stockDocsItem.StockDocDetails)
                .Where(stockDocsItem => stockDocsItem.InventoryShiftId == InventoryShifts.Id)
                .ToListAsync();
            foreach (var stockDoc in stockDocs)
            {
                Dx.StockDocDetails.RemoveRange(stockDoc.StockDocDetails);
                Dx.StockDocs.Remove(stockDoc);
            }
            // Saving here deletes the old documents before the new ones are created.
            await Dx.SaveChangesAsync();
            // With no details, old documents are still deleted but nothing is rebuilt.
            if (InventoryShifts.InventoryShiftDetails.Any())
            {
                //stock doc
                await CreateStockDocAsync(Dx, InventoryShifts);
                //payroll 
                await CreatePayrollDocAsync(Dx, InventoryShifts);
            }
        }
        catch (DbUpdateException ex)
        {

            // Only DbUpdateException is wrapped, preferring the inner message; other exceptions
            // propagate unchanged.
            var innerMessage = ex.InnerException?.Message ?? ex.Message;
            throw new Exception("خطا در دسترسی به پایگاه داده - جزییات" + innerMessage);
        }
    }
}
