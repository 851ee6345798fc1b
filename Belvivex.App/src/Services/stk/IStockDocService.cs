/*
 * Declares how stock documents are built from sales and purchase invoices, their returns,
 * inventory shifts and inventory counts. It also covers deleting, saving and rebuilding inventory,
 * and listing product units by price type. Each create method takes the caller's DBContext and an
 * isRecreate flag that defaults to false.
 */
using Belvivex.App.ViewModels.Stk;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belvivex.App.Services.stk
{
    public interface IStockDocService
    {
        Task<StockDocs?> CreateFromSalesInvoiceAsync(DBContext context, Invoices invoice,bool isRecreate=false);
        Task<StockDocs?> CreateFromPurchaseInvoiceAsync(DBContext context, Invoices invoice,bool isRecreate=false);
        Task<StockDocs?> CreateFromSalesReturnAsync(DBContext context, Invoices invoice,bool isRecreate=false);
        Task<StockDocs?> CreateFromPurchaseReturnAsync(DBContext context, Invoices invoice,bool isRecreate=false);
        Task<StockDocs?> CreateFromInventoryShiftAsync(DBContext context, InventoryShifts shift,bool isRecreate=false);
        /// <summary>
        /// An inventory count gives a success flag, two nullable stock documents named as an
        /// adjustment and its reverse, and a message.
        /// </summary>
        Task<(bool Success,StockDocs? adjustmentStock, StockDocs? adjustmentStockRev, string message)> CreateFromInventoryCountAsync(DBContext context, InventoryCounts count,bool isRecreate=false); 
        Task<(bool Success, string Message)> DeleteStockDocAsync(DBContext context, long stockDocId,bool isSystemCall);
        Task<(bool Success, long StockDocId, string Message)> SaveStockAsync(DBContext context, StockDocs stockDoc, bool isEditMode);
        /// <summary>
        /// Unlike most other members, this one takes no DBContext parameter.
        /// </summary>
        Task<(bool Success, int RebuildInventoryAsync, string Message)> RebuildInventoryAsync();
        Task<List<StockUnitItem>> GetProductUnitsAsync(long productId, long priceTypeId);
    }
}
