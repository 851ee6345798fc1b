/*
 * Loads one inventory shift by id, along with its detail rows, source and destination warehouses
 * and inserting and updating users, through a caller-supplied context, and throws instead of
 * returning null when nothing matches.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.stk
{
    public partial class InventoryShiftService : IInventoryShiftService
    {
        public async Task<InventoryShifts> Inventory_Shifts_Get(long pId, DBContext context)
        {
            // Each Include pulls its navigation into this same query.
            var result = await context.InventoryShifts
                .Include(x => x.InventoryShiftDetails)
                .Include(x => x.SourceWarehouse)
                .Include(x => x.DestinationWarehouse)
                .Include(x => x.InsertedByNavigation)
                .Include(x => x.UpdatedByNavigation)
                .FirstOrDefaultAsync(x => x.Id == pId);

            // A missing id becomes InvalidOperationException, so callers never receive null.
            if (result == null)
                throw new InvalidOperationException("انتقال مورد نظر یافت نشد");

            return result;
        }
    }
}
