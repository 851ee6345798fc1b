/*
 * Keeps the outbound (ShiftSend) and inbound (ShiftReceipt) stock documents linked to an inventory
 * shift in line with that shift. If either document is missing, it hands off to
 * RemoveStockDocsAsync. Otherwise it copies header data onto both and passes one product-keyed
 * detail map to each, then saves.
 */
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.stk;
public partial class InventoryShiftService : IInventoryShiftService
{
    public async Task InventoryShiftToStockDocsAsync(InventoryShifts shift, DBContext context)
    {
        // Load the Outbound and Inbound documents for this shift
        var docs = await context.StockDocs
            .Include(x => x.StockDocDetails)
            .Where(x => x.InventoryShiftId == shift.Id)
            .ToListAsync();

        // If several documents share an operation type, only the first loaded one is updated.
        var outboundDoc = docs.FirstOrDefault(x => x.StockOpTypeId == (long)Belvivex.Core.Constants.AppEnums.StockOpType.ShiftSend);
        var inboundDoc  = docs.FirstOrDefault(x => x.StockOpTypeId == (long)Belvivex.Core.Constants.AppEnums.StockOpType.ShiftReceipt);

        // Both documents are needed, so the header is never updated on just one of them.
        if (outboundDoc == null || inboundDoc == null)
        {
            await RemoveStockDocsAsync(context, shift);
            return;
        }

        // Update shared fields on both docs
        outboundDoc.DocDate   = shift.DocDate;
        outboundDoc.Description = $"Inventory Shift {shift.DocNo} → Warehouse {shift.DestinationWarehouseId}";
        outboundDoc.UpdatedBy   = Dtos.Session.Current.UserId;
        outboundDoc.UpdateVersion++;

        inboundDoc.DocDate    = shift.DocDate;
        inboundDoc.Description = $"Inventory Shift {shift.DocNo} ← Warehouse {shift.SourceWarehouseId}";
        inboundDoc.UpdatedBy   = Dtos.Session.Current.UserId;
        inboundDoc.UpdateVersion++;

        // Map detail lines by ProductId for quick lookup
        var shiftDetails = shift.InventoryShiftDetails
            .GroupBy(x => x.ProductId)
            .ToDictionary(x => x.Key, x => x.First());

        // Lines repeating a ProductId count once, as only the first in each group is kept.
        MapDetailsToStockDocDetails(outboundDoc, shiftDetails, isOutbound: true);

        MapDetailsToStockDocDetails(inboundDoc, shiftDetails, isOutbound: false);

        // One save writes the changes to both documents together.
        await context.SaveChangesAsync();
    }
}
