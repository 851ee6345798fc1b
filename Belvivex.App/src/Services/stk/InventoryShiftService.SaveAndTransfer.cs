/*
 * Records a stock move between two warehouses inside one database transaction.
 * SaveInventoryShiftAsync validates and prepares the shift, then calls CreateInventoryShiftAsync
 * for new records or EditInventoryShiftAsync otherwise, and commits only if every step succeeds.
 * Creation stamps session and audit fields, inserts the header, moves each detail's quantity from
 * the source to the destination warehouse through TransferStockAsync, then updates stock
 * documents. All of these steps share the caller's DBContext, so their saved writes belong to the
 * same transaction and roll back together.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Dtos;
using Belvivex.App.Properties;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Ops;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Services.stk
{
    public partial class InventoryShiftService : IInventoryShiftService
    {
        public async Task<long> CreateInventoryShiftAsync(DBContext context, InventoryShifts inventoryShift)
        {
            {
                // Runs before any field is stamped or the entity is added, so if it throws, this
                // method has inserted nothing.
                await ValidateDestinationStock(context, inventoryShift.SourceWarehouseId, inventoryShift.InventoryShiftDetails);

                inventoryShift.CompanyId = Session.Current.CompanyId;
                inventoryShift.BranchId = Session.Current.BranchId;
                inventoryShift.FiscalYearId = Session.Current.FiscalYearId;
                // A new record starts with status Uncertain and UpdateVersion 1.
                inventoryShift.RecordStatusTypeId = (long)AppEnums.RecordStatus.Uncertain;
                inventoryShift.InsertedBy = Session.Current.UserId;
                inventoryShift.InsertServerDateTime = DateTimeHelper.GetServerDateTime(context);
                inventoryShift.UpdateVersion = 1;
                // A GUID supplied by the caller is kept; a new one is generated only when the
                // value is null.
                inventoryShift.UniqueIdentifierValue = inventoryShift.UniqueIdentifierValue ?? Guid.NewGuid();

                if (inventoryShift.DocDate == default)
                    inventoryShift.DocDate = DateTime.Now;

                // A document number is drawn from the serial generator only when none was given,
                // whether null or empty.
                if (string.IsNullOrEmpty(inventoryShift.DocNo))
                    inventoryShift.DocNo = await SerialNumberGenerator.GetNextNumberAsync(context, AppEnums.EntityType.InventoryShifts, null);

                context.InventoryShifts.Add(inventoryShift);
                // The header is saved before any stock moves, so later steps work against a
                // persisted record; the open transaction can still undo it.
                await context.SaveChangesAsync();

                await TransferStockAsync(context, inventoryShift.SourceWarehouseId, inventoryShift.DestinationWarehouseId, inventoryShift.InventoryShiftDetails);
                await UpdateStockDocsAsync(context, inventoryShift);
                return inventoryShift.Id;
            }
        }

        public async Task<(bool Success, long Id, string ErrorMessage)> SaveInventoryShiftAsync(DBContext context, InventoryShifts inventoryShift, bool isNew = false)
        {
            {
                await using var transaction = await context.Database.BeginTransactionAsync();
                
                try
                {
                    await IsValidInventoryShiftAsync(inventoryShift);
                    await PrepareInventoryShiftAsync(context, inventoryShift);

                    long id;
                    
                    if (isNew)
                        id = await CreateInventoryShiftAsync(context, inventoryShift);
                    else
                        id = await EditInventoryShiftAsync(context, inventoryShift);

                    // Flushes any changes that Create or Edit left tracked but unsaved, so they
                    // are written before the commit.
                    await context.SaveChangesAsync();
                    await transaction.CommitAsync();

                    return (true, id, null);
                }
                catch (DbUpdateException)
                {
                    // Database update errors are rolled back and rethrown to the caller. Any other
                    // exception is logged and returned as (false, 0, message).
                    await transaction.RollbackAsync();
                    throw;
                }
                catch (Exception ex)
                {
                    await transaction.RollbackAsync();
                    AppLogger.LogError(ex, Warning.ImportTransactionFailed + ex.Message);
                    return (false, 0, ex.Message);
                }
            }
        }
        
        private async Task TransferStockAsync(DBContext context, long sourceWarehouseId, long destinationWarehouseId, IEnumerable<InventoryShiftDetails> details)
        {
            foreach (var detail in details)
            {
                decimal requestedQuantity = detail.CalculatedQuantity;
                var inventory = await GetInventoryAsync(context, sourceWarehouseId, detail.ProductId);
                // A missing inventory row counts as zero available, so any positive request for
                // that product fails.
                decimal availableQuantity = inventory?.Quantity ?? 0m;

                // For example, 5 available against 8 requested throws, while 8 against 8 passes.
                // The throw ends the loop, leaving later details unprocessed.
                if (availableQuantity < requestedQuantity)
                {
                    var productName = await GetProductNameAsync(context, detail.ProductId);

                    throw new InvalidOperationException(
                        Messages.NotEnoughStock + productName + Strings.Colon +
                        " " + Strings.Warning_LogWithColon + " " + availableQuantity.ToThousandsString() +
                        " " + Strings.RequestedQ + " " + requestedQuantity.ToThousandsString()
                        );
                }
                
                // The same amount is subtracted from the source and added to the destination, so
                // the total across both warehouses stays unchanged.
                await ChangeInventoryQuantityAsync(context, sourceWarehouseId, detail.ProductId, -requestedQuantity);
                await ChangeInventoryQuantityAsync(context, destinationWarehouseId, detail.ProductId, requestedQuantity);
            }
        }
    }
}
