/*
 * Declares the operations on inventory shifts between warehouses: filling a shift's header from
 * source and destination warehouse ids, loading a shift by id, turning its details into
 * row-numbered view models, checking, saving, deleting, and listing a product's units for a price
 * type. Most members take a DBContext that the caller supplies.
 */
using Belvivex.App.ViewModels.Stk;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belvivex.App.Services.stk
{
    public interface IInventoryShiftService
    {
        Task FillInventoryShiftHeaderAsync(
            InventoryShifts inventoryShift,
            DBContext context,
            long warehouseIdFrom,
            long warehouseIdTo);

        Task<InventoryShifts> LoadInventoryShiftAsync(DBContext context, long inventoryShiftId);

        Task<List<InventoryShiftDetailViewModel>> GetInventoryShiftDetailViewModelsAsync(
            DBContext context,
            InventoryShifts inventoryShift);

        Task<InventoryShiftDetailViewModel> ConvertToViewModelAsync(
            InventoryShiftDetails item,
            List<Products> products,
            List<Units> units,
            long rowNumber);

        /// <summary>
        /// Returns a Task with no result, so no true/false value comes back from this call.
        /// </summary>
        Task IsValidInventoryShiftAsync(InventoryShifts inventoryShift);

        /// <summary>
        /// Gives a success flag, the saved document id and a message. isEditMode defaults to false
        /// when omitted.
        /// </summary>
        Task<(bool Success, long DocumentId, string Message)> ProcessInventoryShiftAsync(
            DBContext context,
            InventoryShifts inventoryShift,
            bool isEditMode = false);

        Task<bool> DeleteInventoryShiftAsync(DBContext context, long inventoryShiftId);
        Task<List<ShiftUnitItem>> GetProductUnitsAsync(long productId, long priceTypeId);
    }
}
