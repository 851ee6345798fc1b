/*
 * Creates and removes stock documents, the warehouse issue and receipt records, for sales,
 * purchases, returns, transfers and stock counts, and builds their detail rows. Each invoice entry
 * point first looks for a document tied to the invoice and operation type and returns it unless a
 * rebuild is asked for; what it then passes on records whether one existed. The row builders put
 * quantities on either the input or the output side, deriving main-unit quantities and costs from
 * each source row's conversion ratio. removeStockDocRelatedData reverses a document's effect on
 * balance rows without saving, so callers follow it with their own SaveChanges.
 */
using Belvivex.App.Dtos;
using Belvivex.App.ViewModels.Stk;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Services.stk
{
    /// <summary>
    /// The members the other pieces of StockDocService call and that no piece defines: the
    /// constructor, the IStockDocService entry points (handed to the pieces that do the work),
    /// the detail-row builders and the reversal of a document's stock effect.
    /// </summary>
    public partial class StockDocService : IStockDocService
    {
        private readonly IDbContextFactory<DBContext> _dbContextFactory;

        public StockDocService(IDbContextFactory<DBContext> dbContextFactory) => _dbContextFactory = dbContextFactory;

        #region IStockDocService

        /// <summary>
        /// When a document exists and no rebuild is asked for, it is returned untouched. Otherwise
        /// the third argument tells the conversion whether an old document exists.
        /// </summary>
        public async Task<StockDocs?> CreateFromSalesInvoiceAsync(DBContext context, Invoices invoice, bool isRecreate = false)
        {
            var existing = await FindInvoiceStockDocAsync(context, invoice.Id, (long)StockOpType.Sales);
            if (existing != null && !isRecreate) return existing;
            return await ConvertFromInvoiceAsync(context, invoice, existing != null);
        }

        public async Task<StockDocs?> CreateFromPurchaseInvoiceAsync(DBContext context, Invoices invoice, bool isRecreate = false)
        {
            var existing = await FindInvoiceStockDocAsync(context, invoice.Id, (long)StockOpType.Purchase);
            if (existing != null && !isRecreate) return existing;
            // The invoice lines are made available before processing, because the purchase path
            // reads them from the invoice.
            return await ProcessStockDocAsync(context, await LoadInvoiceWithDetailsAsync(context, invoice), existing != null);
        }

        public async Task<StockDocs?> CreateFromSalesReturnAsync(DBContext context, Invoices invoice, bool isRecreate = false)
        {
            var existing = await FindInvoiceStockDocAsync(context, invoice.Id, (long)StockOpType.SalesReturn);
            if (existing != null && !isRecreate) return existing;
            // On a rebuild of a sales return, the old document's balance effect is reversed, and
            // its rows and header are deleted. This is committed before a fresh document is
            // created, so false is passed on.
            if (existing != null)
            {
                await removeStockDocRelatedData(context, existing);
                // Rows are queried by StockDocId, because the existing document was loaded without
                // its rows.
                context.StockDocDetails.RemoveRange(context.StockDocDetails.Where(x => x.StockDocId == existing.Id));
                context.StockDocs.Remove(existing);
                // One save commits the balance reversal and the deletion together.
                await context.SaveChangesAsync();
            }
            return await CreateFromInvoiceAsync(context, invoice, false);
        }

        public async Task<StockDocs?> CreateFromPurchaseReturnAsync(DBContext context, Invoices invoice, bool isRecreate = false)
        {
            var existing = await FindInvoiceStockDocAsync(context, invoice.Id, (long)StockOpType.PurchaseReturn);
            if (existing != null && !isRecreate) return existing;
            return await CreateIssueStockDocAsync(context, invoice, existing != null);
        }

        /// <summary>
        /// Only the ShiftSend document is checked. Unlike the invoice methods, isRecreate is passed
        /// on unchanged rather than a flag saying whether a document exists.
        /// </summary>
        public async Task<StockDocs?> CreateFromInventoryShiftAsync(DBContext context, InventoryShifts shift, bool isRecreate = false)
        {
            var existing = await context.StockDocs
                .FirstOrDefaultAsync(x => x.InventoryShiftId == shift.Id && x.StockOpTypeId == (long)StockOpType.ShiftSend);
            if (existing != null && !isRecreate) return existing;
            return await CreateTransferShiftStockDocs(context, shift, isRecreate);
        }

        /// <summary>
        /// The input and output documents returned by the count adjustment are handed back as
        /// adjustmentStock and adjustmentStockRev.
        /// </summary>
        public async Task<(bool Success, StockDocs? adjustmentStock, StockDocs? adjustmentStockRev, string message)> CreateFromInventoryCountAsync(DBContext context, InventoryCounts count, bool isRecreate = false)
        {
            var (success, inputDoc, outputDoc, message) = await PerformStocktakingAdjustmentAsync(count, isRecreate, context);
            return (success, inputDoc, outputDoc, message);
        }

        public async Task<(bool Success, string Message)> DeleteStockDocAsync(DBContext context, long stockDocId, bool isSystemCall)
        {
            var (ok, message) = await DeleteAsync(stockDocId, context, isSystemCall);
            return (ok, message);
        }

        public async Task<(bool Success, long StockDocId, string Message)> SaveStockAsync(DBContext context, StockDocs stockDoc, bool isEditMode)
            => await SaveAsync(stockDoc, context, isEditMode);

        public async Task<(bool Success, int RebuildInventoryAsync, string Message)> RebuildInventoryAsync()
            => await AutoGenerateInventoryFromStockDocsAsync();

        public Task<List<StockUnitItem>> GetProductUnitsAsync(long productId, long priceTypeId)
            => GetProductUnitsWithPricesAsync(productId, priceTypeId);

        /// <summary>
        /// Returns null when the invoice has no document of that operation type.
        /// </summary>
        private static Task<StockDocs?> FindInvoiceStockDocAsync(DBContext context, long invoiceId, long stockOpTypeId)
            => context.StockDocs.FirstOrDefaultAsync(x => x.InvoiceId == invoiceId && x.StockOpTypeId == stockOpTypeId)!;

        /// <summary>
        /// The purchase piece reads the invoice lines from the invoice itself, so they are loaded
        /// here when the caller passed an invoice without them.
        /// </summary>
        private static async Task<Invoices> LoadInvoiceWithDetailsAsync(DBContext context, Invoices invoice)
        {
            // A non-null, non-empty list is kept. A null or empty one is replaced from the
            // database, ordered by SortIndex.
            if (invoice.InvoiceDetails != null && invoice.InvoiceDetails.Any())
                return invoice;
            invoice.InvoiceDetails = await context.InvoiceDetails
                .Where(d => d.InvoiceId == invoice.Id)
                .OrderBy(d => d.SortIndex)
                .ToListAsync();
            return invoice;
        }

        #endregion

        #region Stock effect

        /// <summary>
        /// Takes back what a stock document did to the warehouse balances (Inventory): a receipt's
        /// main-unit input quantity is subtracted, an issue's main-unit output quantity is added
        /// back. Only existing balance rows change. The caller saves.
        /// </summary>
        private async Task removeStockDocRelatedData(DBContext db, StockDocs doc)
        {
            // Uses the rows already on the document when there are any, otherwise loads them by
            // StockDocId.
            var details = doc.StockDocDetails != null && doc.StockDocDetails.Any()
                ? doc.StockDocDetails.ToList()
                : await db.StockDocDetails.Where(d => d.StockDocId == doc.Id).ToListAsync();

            foreach (var detail in details)
            {
                // A balance row already tracked by the context is adjusted in place before the
                // database is queried, so repeated reversals in one unit of work accumulate. The
                // document's warehouse applies to every row.
                var inventory = db.Inventory.Local.FirstOrDefault(i => i.WarehouseId == doc.WarehouseId && i.ProductId == detail.ProductId)
                    ?? await db.Inventory.FirstOrDefaultAsync(i => i.WarehouseId == doc.WarehouseId && i.ProductId == detail.ProductId);
                if (inventory == null)
                    continue;

                // For example, a receipt row with CalculatedInputQuantity 48 on a balance of 100
                // leaves 52, and an issue row adds its CalculatedOutputQuantity back. For any
                // other flow type, only the timestamp and user change.
                if (doc.StockFlowTypeId == (long)StockFlowType.IN)
                    inventory.Quantity -= detail.CalculatedInputQuantity;
                else if (doc.StockFlowTypeId == (long)StockFlowType.OUT)
                    inventory.Quantity += detail.CalculatedOutputQuantity;

                inventory.LastUpdateDateTime = DateTime.Now;
                inventory.UpdatedBy = Session.Current.UserId;
            }
        }

        #endregion

        #region Detail rows

        /// <summary>
        /// Stock document rows for one invoice: quantities on the output side for an issue,
        /// otherwise on the input side, costed at the invoice line's main-unit cost.
        /// </summary>
        private List<StockDocDetails> ToStockDocItems(long stockDocId, List<InvoiceDetails> invoiceDetails, bool isNew, bool isIssue)
        {
            var rows = new List<StockDocDetails>();
            // The pre-increment in the initializer numbers rows from 1.
            var sortIndex = 0;
            foreach (var d in invoiceDetails.OrderBy(x => x.SortIndex))
            {
                // The rate is main units per line unit, with 1 for a zero quantity. For example, 4
                // boxes holding 48 main units give 12; a main cost of 2.5 gives a unit cost of 30
                // and a total of 120, and a unit price of 60 gives a main-unit selling price of 5.
                var rate = d.Quantity != 0 ? d.CalculatedQuantity / d.Quantity : 1m;
                var mainCost = d.MainUnitCostPrice;
                rows.Add(new StockDocDetails
                {
                    StockDocId = stockDocId,
                    CompanyId = Session.Current.CompanyId,
                    BranchId = Session.Current.BranchId,
                    FiscalYearId = Session.Current.FiscalYearId,
                    SortIndex = ++sortIndex,
                    ProductId = d.ProductId,
                    UnitId = d.UnitId,
                    MainUnitId = d.MainUnitId,
                    Quantity = d.Quantity,
                    CalculatedQuantity = d.CalculatedQuantity,
                    IsInput = !isIssue,
                    IsOutput = isIssue,
                    InputQuantity = isIssue ? 0 : d.Quantity,
                    CalculatedInputQuantity = isIssue ? 0 : d.CalculatedQuantity,
                    OutputQuantity = isIssue ? d.Quantity : 0,
                    CalculatedOutputQuantity = isIssue ? d.CalculatedQuantity : 0,
                    InputConversionRate = isIssue ? 0 : rate,
                    OutputConversionRate = isIssue ? rate : 0,
                    UnitPrice = d.UnitPrice,
                    Amount = d.Amount,
                    MainUnitCostPrice = mainCost,
                    UnitCostPrice = mainCost * rate,
                    TotalCostPrice = mainCost * d.CalculatedQuantity,
                    UnitSellingPrice = isIssue ? d.UnitPrice : null,
                    MainUnitSellingPrice = isIssue && rate != 0 ? d.UnitPrice / rate : null,
                    Description = d.Description,
                    UniqueIdentifierValue = Guid.NewGuid()
                });
            }
            return rows;
        }

        /// <summary>
        /// Rows of a transfer document: the issue side (isOutput) for the source warehouse, the
        /// receipt side for the destination.
        /// </summary>
        private List<StockDocDetails> GetStockDocDetailsForTransfer(long stockDocId, List<InventoryShiftDetails> details, bool isOutput)
        {
            // Rows keep the list order, with SortIndex taken from the position plus 1.
            return details.Select((d, i) =>
            {
                // Same ratio rule as the invoice rows: main units per row unit, or 1 when Quantity
                // is 0.
                var rate = d.Quantity != 0 ? d.CalculatedQuantity / d.Quantity : 1m;
                return new StockDocDetails
                {
                    StockDocId = stockDocId,
                    CompanyId = Session.Current.CompanyId,
                    BranchId = Session.Current.BranchId,
                    FiscalYearId = Session.Current.FiscalYearId,
                    SortIndex = i + 1,
                    ProductId = d.ProductId,
                    UnitId = d.UnitId,
                    MainUnitId = d.MainUnitId,
                    Quantity = d.Quantity,
                    CalculatedQuantity = d.CalculatedQuantity,
                    IsInput = !isOutput,
                    IsOutput = isOutput,
                    InputQuantity = isOutput ? 0 : d.Quantity,
                    CalculatedInputQuantity = isOutput ? 0 : d.CalculatedQuantity,
                    OutputQuantity = isOutput ? d.Quantity : 0,
                    CalculatedOutputQuantity = isOutput ? d.CalculatedQuantity : 0,
                    InputConversionRate = isOutput ? 0 : rate,
                    OutputConversionRate = isOutput ? rate : 0,
                    MainUnitCostPrice = d.MainUnitCostPrice,
                    UnitCostPrice = d.MainUnitCostPrice * rate,
                    TotalCostPrice = d.TotalCostPrice ?? (d.MainUnitCostPrice ?? 0) * d.CalculatedQuantity,
                    Description = d.Description,
                    UniqueIdentifierValue = Guid.NewGuid()
                };
            }).ToList();
        }

        /// <summary>
        /// Rows of a stocktaking adjustment: the difference worked out on the count line
        /// (CalculatedInputQuantity / CalculatedOutputQuantity, in the main unit) with its amount.
        /// </summary>
        private List<StockDocDetails> CreateStockDocDetailsForStockTaking(long stockDocId, List<InventoryCountDetails> details, bool isInput)
        {
            return details.Select((d, i) =>
            {
                // The count line's difference is already in the main unit, so the unit is the main
                // unit, both rates are 1 and Quantity equals CalculatedQuantity. For example, a
                // surplus of 3 gives input 3 and output 0.
                var qty = isInput ? d.CalculatedInputQuantity : d.CalculatedOutputQuantity;
                return new StockDocDetails
                {
                    StockDocId = stockDocId,
                    CompanyId = Session.Current.CompanyId,
                    BranchId = Session.Current.BranchId,
                    FiscalYearId = Session.Current.FiscalYearId,
                    SortIndex = i + 1,
                    ProductId = d.ProductId,
                    UnitId = d.MainUnitId,
                    MainUnitId = d.MainUnitId,
                    Quantity = qty,
                    CalculatedQuantity = qty,
                    IsInput = isInput,
                    IsOutput = !isInput,
                    InputQuantity = isInput ? qty : 0,
                    CalculatedInputQuantity = isInput ? qty : 0,
                    OutputQuantity = isInput ? 0 : qty,
                    CalculatedOutputQuantity = isInput ? 0 : qty,
                    InputConversionRate = isInput ? 1 : 0,
                    OutputConversionRate = isInput ? 0 : 1,
                    MainUnitCostPrice = d.MainUnitCostPrice,
                    UnitCostPrice = d.MainUnitCostPrice,
                    TotalCostPrice = isInput ? d.CalculatedInputAmount : d.CalculatedOutputAmount,
                    Description = d.Description,
                    UniqueIdentifierValue = Guid.NewGuid()
                };
            }).ToList();
        }

        #endregion
    }
}
