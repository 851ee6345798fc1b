/*
 * Handles the stock-side effects of an inventory transfer between a source and a destination
 * warehouse. ValidateDestinationStock adds up the required quantity per product and stops at the
 * first product the given warehouse cannot cover. AdjustInventoryForUpdate moves each detail's
 * calculated quantity between the two warehouses, and the sign of its direction argument sets
 * which way. AddIssueDocument and AddReceiveDocument each write a stock document for the transfer:
 * the OUT one against the source warehouse and the IN one against the destination. Each saves its
 * header first so the new Id can be stamped on the detail rows, then saves the details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Ops;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Services.stk;

public partial class InventoryShiftService : IInventoryShiftService
{
    /// <summary>
    /// Throws InvalidOperationException for the first product, in grouping order, whose summed
    /// calculated quantity is more than the warehouse holds. If no product falls short, it returns
    /// without changing anything.
    /// </summary>
    private async Task ValidateDestinationStock(
        DBContext DBContext,
        long warehouseId,
        IEnumerable<Core.Data.Models.InventoryShiftDetails> details)
    {
        // A shortfall up to this amount still passes. For example, 9.99995 available against 10
        // required is compared with 9.9999 and is accepted.
        const decimal tolerance = 0.0001m;

        // Lines for the same product are summed so the check uses the total. Two lines of 3 and 4
        // for one product need 7 in stock, even if each line alone would fit.
        var requiredStockByProduct = details
            .GroupBy(d => d.ProductId)
            .ToDictionary(g => g.Key, g => g.Sum(d => d.CalculatedQuantity));

        foreach (var item in requiredStockByProduct)
        {
            var inventory = await GetInventoryAsync(DBContext, warehouseId, item.Key);
            // A product with no inventory row in this warehouse counts as zero available, so any
            // positive requirement fails.
            var availableQuantity = inventory?.Quantity ?? 0m;

            if (availableQuantity < item.Value - tolerance)
            {
                // The product name is looked up only on the failure path, just to build the
                // message.
                var productName = await GetProductNameAsync(DBContext, item.Key);

                throw new InvalidOperationException(
                    $"Insufficient stock for '{productName}' in receiving warehouse. Available: {availableQuantity:N2}, Required: {item.Value:N2}");
            }
        }
    }

    /// <summary>
    /// The direction argument multiplies every change. With qty 5 and direction 1, the destination
    /// drops by 5 and the source gains 5. With direction -1 the destination gains 5 and the source
    /// loses 5. Nothing here checks that stock is available before the changes.
    /// </summary>
    public async Task AdjustInventoryForUpdate(
        DBContext DBContext,
        long destinationWarehouseId,
        long sourceWarehouseId,
        IEnumerable<Core.Data.Models.InventoryShiftDetails> details,
        int direction)
    {
        foreach (var d in details)
        {
            var qty = d.CalculatedQuantity;

            await ChangeInventoryQuantityAsync(DBContext, destinationWarehouseId, d.ProductId, -qty * direction);
            await ChangeInventoryQuantityAsync(DBContext, sourceWarehouseId, d.ProductId, qty * direction);
        }
    }

    /// <summary>
    /// Builds the outgoing (ShiftSend) document for the source warehouse. Its number is taken from
    /// the OUT flow-type series of the serial generator.
    /// </summary>
    private async Task AddIssueDocument(DBContext DBContext, Core.Data.Models.InventoryShifts dtos)
    {
        var docNo = await SerialNumberGenerator.GetNextNumberAsync(
            DBContext,
            EntityType.StockDocs,
            ((long)StockFlowType.OUT).ToString());

        var doc = new Core.Data.Models.StockDocs
        {
            CompanyId = Session.Current.CompanyId,
            BranchId = Session.Current.BranchId,
            FiscalYearId = Session.Current.FiscalYearId,
            RecordStatusTypeId = (long)RecordStatus.Uncertain,
            StockFlowTypeId = (long)StockFlowType.OUT,
            StockOpTypeId = (long)StockOpType.ShiftSend,
            WarehouseId = dtos.SourceWarehouseId,
            InventoryShiftId = dtos.Id,
            DocNo = docNo,
            DocDate = dtos.DocDate,
            Description = $"Issued by transfer {dtos.DocNo} to Warehouse {dtos.DestinationWarehouseId}",
            InsertedBy = Session.Current.UserId,
            InsertServerDateTime = DateTimeHelper.GetServerDateTime(DBContext),
            UpdateVersion = 1,
            UniqueIdentifierValue = Guid.NewGuid(),
            IsAutoIssued = true,
            PersonFloatAccountId = null
        };

        DBContext.StockDocs.Add(doc);

        // The header is saved before any details so that doc.Id holds the generated key used as
        // StockDocId below.
        await DBContext.SaveChangesAsync();

        // SortIndex numbers the rows from 1 in the order of InventoryShiftDetails.
        var sort = 1;

        foreach (var d in dtos.InventoryShiftDetails)
        {
            DBContext.StockDocDetails.Add(new Core.Data.Models.StockDocDetails
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                FiscalYearId = Session.Current.FiscalYearId,

                StockDocId = doc.Id,
                SortIndex = sort++,

                ProductId = d.ProductId,
                UnitId = d.UnitId,
                MainUnitId = d.MainUnitId,

                InputQuantity = 0,
                CalculatedInputQuantity = 0,
                OutputQuantity = d.Quantity,
                CalculatedOutputQuantity = d.CalculatedQuantity,

                UnitCostPrice = d.MainUnitCostPrice ?? 0,
                MainUnitCostPrice = d.MainUnitCostPrice ?? 0,
                TotalCostPrice = d.TotalCostPrice ?? 0,

                Description = d.Description ?? "",
                UniqueIdentifierValue = Guid.NewGuid()
            });
        }

        await DBContext.SaveChangesAsync();
    }

    /// <summary>
    /// Builds the incoming (ShiftReceipt) document for the destination warehouse, numbered from the
    /// IN flow-type series. The quantities go in the input columns and the output columns are zero,
    /// the reverse of the issue document.
    /// </summary>
    private async Task AddReceiveDocument(DBContext DBContext, Core.Data.Models.InventoryShifts dtos)
    {
        var docNo = await SerialNumberGenerator.GetNextNumberAsync(
            DBContext,
            EntityType.StockDocs,
            ((long)StockFlowType.IN).ToString());

        var doc = new Core.Data.Models.StockDocs
        {
            CompanyId = Session.Current.CompanyId,
            BranchId = Session.Current.BranchId,
            FiscalYearId = Session.Current.FiscalYearId,
            RecordStatusTypeId = (long)RecordStatus.Uncertain,
            StockFlowTypeId = (long)StockFlowType.IN,
            StockOpTypeId = (long)StockOpType.ShiftReceipt,
            WarehouseId = dtos.DestinationWarehouseId,
            InventoryShiftId = dtos.Id,
            DocNo = docNo,
            DocDate = dtos.DocDate,
            Description = $"Received by transfer {dtos.DocNo} from Warehouse {dtos.SourceWarehouseId}",
            InsertedBy = Session.Current.UserId,
            InsertServerDateTime = DateTimeHelper.GetServerDateTime(DBContext),
            UpdateVersion = 1,
            UniqueIdentifierValue = Guid.NewGuid(),
            IsAutoIssued = true,
            PersonFloatAccountId = null
        };

        DBContext.StockDocs.Add(doc);

        // This save gives doc.Id its value before the detail rows reference it.
        await DBContext.SaveChangesAsync();

        var sort = 1;

        foreach (var d in dtos.InventoryShiftDetails)
        {
            DBContext.StockDocDetails.Add(new Core.Data.Models.StockDocDetails
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                FiscalYearId = Session.Current.FiscalYearId,

                StockDocId = doc.Id,
                SortIndex = sort++,

                ProductId = d.ProductId,
                UnitId = d.UnitId,
                MainUnitId = d.MainUnitId,

                InputQuantity = d.Quantity,
                CalculatedInputQuantity = d.CalculatedQuantity,
                OutputQuantity = 0,
                CalculatedOutputQuantity = 0,

                UnitCostPrice = d.MainUnitCostPrice ?? 0,
                MainUnitCostPrice = d.MainUnitCostPrice ?? 0,
                TotalCostPrice = d.TotalCostPrice ?? 0,

                Description = d.Description ?? "",
                UniqueIdentifierValue = Guid.NewGuid()
            });
        }

        // A second save writes the detail rows added in the loop above.
        await DBContext.SaveChangesAsync();
    }
}
