/*
 * Turns an inventory shift into a pair of stock documents: an outgoing issue against the source
 * warehouse and an incoming receipt against the destination. Both share one document number and
 * are built from the same shift detail lines. Depending on the caller's flag, documents left from
 * an earlier run are first deleted, or their presence raises an exception. Each header is saved
 * before its details are built so that its Id is available, and both warehouses' inventory is
 * adjusted only after every row has been saved.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.stk;

public partial class StockDocService : IStockDocService
{
    /// <summary>
    /// Company, branch, fiscal year and user come from Session.Current rather than from the shift.
    /// Returns only the issue document.
    /// </summary>
    public async Task<StockDocs> CreateTransferShiftStockDocs(DBContext db,
        InventoryShifts inventoryShift, bool canEditLockedConfirmed)
    {
        // When editing is allowed, the earlier issue and receipt are replaced; otherwise a duplicate
        // raises an exception.
        if (canEditLockedConfirmed)
        {
            // The lookup keys on the ShiftSend document. A leftover receipt is only searched for
            // and removed inside this branch, when an issue exists.
            var existingDeductingOut = await db.StockDocs.FirstOrDefaultAsync(x => x.InventoryShiftId == inventoryShift.Id && x.StockOpTypeId == (long)AppEnums.StockOpType.ShiftSend);

            if (existingDeductingOut != null)
            {
                db.StockDocDetails.RemoveRange(db.StockDocDetails.Where(x => x.StockDocId == existingDeductingOut.Id));
                db.StockDocs.Remove(existingDeductingOut);

                // Related data is cleared for the removed issue here, and the receipt's related
                // data below. The single SaveChangesAsync after the receipt block commits all of
                // these removals together.
                await removeStockDocRelatedData(db, existingDeductingOut);

                // The earlier receipt goes the same way, so the destination is not counted twice.
                var existingReceivingIn = await db.StockDocs.FirstOrDefaultAsync(x => x.InventoryShiftId == inventoryShift.Id && x.StockOpTypeId == (long)AppEnums.StockOpType.ShiftReceipt);
                if (existingReceivingIn != null)
                {
                    db.StockDocDetails.RemoveRange(db.StockDocDetails.Where(x => x.StockDocId == existingReceivingIn.Id));
                    db.StockDocs.Remove(existingReceivingIn);
                    await removeStockDocRelatedData(db, existingReceivingIn);
                }

                await db.SaveChangesAsync();
            }
        }
        else
        {
            // Without edit rights, only an existing issue document blocks creation; an existing
            // receipt alone is not checked.
            var exists = await db.StockDocs
                .AnyAsync(x => x.InventoryShiftId == inventoryShift.Id && x.StockOpTypeId == (long)AppEnums.StockOpType.ShiftSend);

            if (exists)
                throw new Exception("Transfer and Shift record already exists.");
        }

        // This one list, ordered by SortIndex and loaded with Product, feeds both detail sets and
        // both inventory updates, so the two documents always carry matching lines.
        var inventoryShiftDetails = await db.InventoryShiftDetails
            .Where(x => x.InventoryShiftId == inventoryShift.Id)
            .Include(x => x.Product)
            .OrderBy(x => x.SortIndex)
            .ToListAsync();

        // The number is drawn once, with the string "2" as its third argument, and reused for both
        // documents, which pairs them by DocNo.
        var docNo = await Utilities.Ops.SerialNumberGenerator.GetNextNumberAsync(
            db,
            AppEnums.EntityType.InventoryShifts,
            2L.ToString());

        // Issue header: OUT flow from the source warehouse, starting with status Uncertain and
        // marked IsAutoIssued.
        var deductingOut = new StockDocs
        {
            CompanyId = Session.Current.CompanyId,
            BranchId = Session.Current.BranchId,
            FiscalYearId = Session.Current.FiscalYearId,
            RecordStatusTypeId = (long)AppEnums.RecordStatus.Uncertain,

            StockOpTypeId = (long)AppEnums.StockOpType.ShiftSend,
            StockFlowTypeId = (long)AppEnums.StockFlowType.OUT,
            WarehouseId = inventoryShift.SourceWarehouseId,

            InventoryShiftId = inventoryShift.Id,

            DocNo = docNo,
            DocDate = inventoryShift.DocDate,

            Description = $"Automatically ISSUED stock from Warehouse ID {inventoryShift.SourceWarehouseId} to Warehouse ID {inventoryShift.DestinationWarehouseId}",

            InsertedBy = Session.Current.UserId,
            InsertServerDateTime = DateTimeHelper.GetServerDateTime(db),
            UpdateVersion = 1,
            UniqueIdentifierValue = Guid.NewGuid(),

            IsAutoIssued = true,
            CustomField1 = inventoryShift.CustomField1,
            CustomField2 = inventoryShift.CustomField2,
            CustomField3 = inventoryShift.CustomField3
        };

        db.StockDocs.Add(deductingOut);
        // Saved on its own so that deductingOut.Id can act as the foreign key of its detail rows.
        await db.SaveChangesAsync();

        // The boolean is true for the issue and false for the receipt below.
        var deductingOutDetails = GetStockDocDetailsForTransfer(deductingOut.Id, inventoryShiftDetails, true);
        // These rows are only added to the context here and are committed by the save after the
        // receipt details.
        db.StockDocDetails.AddRange(deductingOutDetails);

        // The receipt mirrors the issue except for the op type, the IN flow and the destination
        // warehouse. Its Description text is the same as the issue's.
        var receivingIn = new StockDocs
        {
            CompanyId = Session.Current.CompanyId,
            BranchId = Session.Current.BranchId,
            FiscalYearId = Session.Current.FiscalYearId,
            RecordStatusTypeId = (long)AppEnums.RecordStatus.Uncertain,

            StockOpTypeId = (long)AppEnums.StockOpType.ShiftReceipt,
            StockFlowTypeId = (long)AppEnums.StockFlowType.IN,
            WarehouseId = inventoryShift.DestinationWarehouseId,

            InventoryShiftId = inventoryShift.Id,

            DocNo = docNo,
            DocDate = inventoryShift.DocDate,

            Description = $"Automatically ISSUED stock from Warehouse ID {inventoryShift.SourceWarehouseId} to Warehouse ID {inventoryShift.DestinationWarehouseId}",

            InsertedBy = Session.Current.UserId,
            InsertServerDateTime = DateTimeHelper.GetServerDateTime(db),
            UpdateVersion = 1,
            UniqueIdentifierValue = Guid.NewGuid(),

            IsAutoIssued = true,
            CustomField1 = inventoryShift.CustomField1,
            CustomField2 = inventoryShift.CustomField2,
            CustomField3 = inventoryShift.CustomField3
        };

        db.StockDocs.Add(receivingIn);
        await db.SaveChangesAsync();

        var receivingInDetails = GetStockDocDetailsForTransfer(receivingIn.Id, inventoryShiftDetails, false);
        db.StockDocDetails.AddRange(receivingInDetails);
        // This save commits both the issue and the receipt detail rows.
        await db.SaveChangesAsync();

        // The source warehouse is updated with false and the destination with true, from the same
        // shift lines, once all documents are stored.
        await ApplyDeliveryDetailsToInventoryAsync(db, inventoryShift.SourceWarehouseId, inventoryShiftDetails, false);
        await ApplyDeliveryDetailsToInventoryAsync(db, inventoryShift.DestinationWarehouseId, inventoryShiftDetails, true);

        return deductingOut;
    }
}
