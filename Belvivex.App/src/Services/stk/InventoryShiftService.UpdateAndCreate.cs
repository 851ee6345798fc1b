/*
 * Updates an existing inventory shift, and creates a new one that reports success or failure as a
 * result. UpdateAsync loads the stored shift with its details and refuses any change to its source
 * or destination warehouse. It then runs ClearRelationsAsync, copies the header fields, runs
 * UpdateRelations, saves once and calls LogAsync. CreateSafeAsync sets the shared Context
 * property, clears tracked entities and opens a transaction only in deep mode. It then calls
 * CreateAsync and turns any exception into a failed result instead of rethrowing it.
 */
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Dtos;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Diagnostics;

namespace Belvivex.App.Services.stk
{
    public partial class InventoryShiftService : IInventoryShiftService
    {
        public async Task<long> UpdateAsync(DBContext context, InventoryShifts newEntity)
        {
            // The details are loaded with the header so the relation steps below see the stored
            // lines. A missing id throws InvalidOperationException without a message.
            var targetEntity = await context.InventoryShifts
                .Include(x => x.InventoryShiftDetails)
                .FirstOrDefaultAsync(x => x.Id == newEntity.Id)
                ?? throw new InvalidOperationException();

            // A change to either warehouse rejects the whole update before anything is modified or
            // saved.
            if (targetEntity.SourceWarehouseId != newEntity.SourceWarehouseId || targetEntity.DestinationWarehouseId != newEntity.DestinationWarehouseId)
            {
                // Warehouse names are looked up only for the error message. If a warehouse row is
                // missing, its id is shown as text instead.
                var old_s_warehouse_title = await context.Warehouses.Where(x => x.Id == targetEntity.SourceWarehouseId).Select(x => x.Name).FirstOrDefaultAsync() ?? targetEntity.SourceWarehouseId.ToString();
                var old_d_warehouse_title = await context.Warehouses.Where(x => x.Id == targetEntity.DestinationWarehouseId).Select(x => x.Name).FirstOrDefaultAsync() ?? targetEntity.DestinationWarehouseId.ToString();

                var new_s_warehouse_title = await context.Warehouses.Where(x => x.Id == newEntity.SourceWarehouseId).Select(x => x.Name).FirstOrDefaultAsync() ?? newEntity.SourceWarehouseId.ToString();
                var new_d_warehouse_title = await context.Warehouses.Where(x => x.Id == newEntity.DestinationWarehouseId).Select(x => x.Name).FirstOrDefaultAsync() ?? newEntity.DestinationWarehouseId.ToString();
                // The message lists the previous and current source and destination.
                throw new InvalidOperationException($"امکان تغییر مبداء و مقصد بعد از ثبت حواله وجود ندارد." +
                    $" مبداء قبل: {old_s_warehouse_title} مقصد قبل: {old_d_warehouse_title}" +
                    $" مبداء فعلی: {new_s_warehouse_title} مقصد فعلی: {new_d_warehouse_title}");
            }

            // This runs before the header fields are overwritten, so it still sees the stored
            // values on targetEntity next to newEntity.
            await ClearRelationsAsync(context, targetEntity, newEntity);

            targetEntity.DocNo = newEntity.DocNo;
            targetEntity.DocDate = newEntity.DocDate;
            // A null description is stored as an empty string.
            targetEntity.Description = newEntity.Description ?? "";
            targetEntity.UpdatedBy = Session.Current.UserId;
            targetEntity.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
            // A shift at version 3 becomes version 4 after this update.
            targetEntity.UpdateVersion = targetEntity.UpdateVersion + 1;

            UpdateRelations(context, targetEntity, newEntity);

            // One save covers both the header and the relation changes. LogAsync runs only if this
            // save succeeds.
            await context.SaveChangesAsync();

            await LogAsync(context, targetEntity);

            return targetEntity.Id;
        }

        public async Task<(bool IsSuccess, long InventoryShiftId, string Message)> CreateSafeAsync(DBContext context, Belvivex.Core.Data.Models.InventoryShifts model, bool deepMode)
        {
            // CreateAsync takes no context argument, so the shared property must be set before it
            // is called.
            Context = context;
            try
            {
                // Detaches everything already tracked, so only entities added by this create get
                // saved.
                context.ChangeTracker.Clear();
                // Start Transaction
                // If DeepMode is false, the outer caller (Lease) has started it.
                await using var transaction = deepMode ? await context.Database.BeginTransactionAsync() : null;

                var id = await this.CreateAsync(model);

                // Commit Transaction
                if (deepMode)
                    await (transaction.CommitAsync());

                return (true, id, null);
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so callers must check IsSuccess.
                Debug.WriteLine($"[API ERROR] InventoryShiftService Failed: {ex.Message}");
                if (ex.InnerException != null) Debug.WriteLine($"[INNER ERROR] {ex.InnerException.Message}");

                // Return false so Lease knows to rollback everything
                return (false, 0, ex.Message);
            }
        }
    }
}
