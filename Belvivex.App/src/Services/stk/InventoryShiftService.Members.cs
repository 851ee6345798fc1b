/*
 * Holds the shared state and helper steps of the inventory transfer service. The constructor
 * injects a context factory and a unit service, and the Context property must be set before
 * CreateAsync runs. Most interface methods forward to methods defined elsewhere in the class. A
 * save first completes the rows: session company, branch and fiscal year, sort order, and a cost
 * taken from the source warehouse's average. An edit reverses the stored transfer, syncs the rows,
 * moves the quantities again and rebuilds the issue and receipt stock documents. The balance
 * helpers check the context's tracked rows first, so several changes to one warehouse and product
 * within one save land on a single row.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Services.prd;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Ops;
using Belvivex.App.ViewModels.Stk;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Services.stk
{
    /// <summary>
    /// The members the pieces of InventoryShiftService call and that no piece defines: the
    /// constructor, the IInventoryShiftService entry points (handed to the pieces that do the
    /// work), warehouse balance changes and the transfer's pair of stock documents.
    /// </summary>
    public partial class InventoryShiftService : IInventoryShiftService
    {
        /// <summary>
        /// Used only to look up conversion rates when a row's unit differs from its main unit;
        /// ConvertToViewModelAsync checks it for null and otherwise falls back to the stored
        /// quantities.
        /// </summary>
        private readonly IUnitService _unitService;
        private readonly IDbContextFactory<DBContext> _dbContextFactory;

        /// <summary>
        /// The context CreateSafeAsync works on; CreateAsync saves through it.
        /// </summary>
        private DBContext? Context { get; set; }

        /// <summary>
        /// Only stores the two dependencies; Context stays null until it is set by a caller.
        /// </summary>
        public InventoryShiftService(IDbContextFactory<DBContext> dbContextFactory, IUnitService unitService)
        {
            _dbContextFactory = dbContextFactory;
            _unitService = unitService;
        }

        #region IInventoryShiftService

        /// <summary>
        /// Company, branch, fiscal year, status and both warehouses are always overwritten. DocDate
        /// and DocNo are filled only when unset, so an edited transfer keeps its date and number
        /// and a new one gets the current time and the next serial. The serial is read through the
        /// supplied context.
        /// </summary>
        public async Task FillInventoryShiftHeaderAsync(InventoryShifts inventoryShift, DBContext context, long warehouseIdFrom, long warehouseIdTo)
        {
            inventoryShift.CompanyId = Session.Current.CompanyId;
            inventoryShift.BranchId = Session.Current.BranchId;
            inventoryShift.FiscalYearId = Session.Current.FiscalYearId;
            inventoryShift.RecordStatusTypeId = (long)RecordStatus.Uncertain;
            inventoryShift.SourceWarehouseId = warehouseIdFrom;
            inventoryShift.DestinationWarehouseId = warehouseIdTo;
            if (inventoryShift.DocDate == default)
                inventoryShift.DocDate = DateTime.Now;
            if (string.IsNullOrEmpty(inventoryShift.DocNo))
                inventoryShift.DocNo = await SerialNumberGenerator.GetNextNumberAsync(context, EntityType.InventoryShifts, null);
        }

        /// <summary>
        /// Returns null when no transfer has the id. Each ThenInclude sits on its own Include chain
        /// from the detail collection, because one chain follows only one path. Rows therefore
        /// arrive with product, unit and main unit loaded, which
        /// GetInventoryShiftDetailViewModelsAsync needs for names.
        /// </summary>
        public async Task<InventoryShifts> LoadInventoryShiftAsync(DBContext context, long inventoryShiftId)
        {
            return await context.InventoryShifts
                .Where(t => t.Id == inventoryShiftId)
                .Include(t => t.SourceWarehouse)
                .Include(t => t.DestinationWarehouse)
                .Include(t => t.InventoryShiftDetails).ThenInclude(t => t.Product)
                .Include(t => t.InventoryShiftDetails).ThenInclude(t => t.Unit)
                .Include(t => t.InventoryShiftDetails).ThenInclude(t => t.MainUnit)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Row numbers run 1, 2, 3… in SortIndex then Id order, whatever SortIndex values are
        /// stored. The product and unit lookups are built only from navigation properties already
        /// loaded on the rows, so an entity loaded without them yields blank names.
        /// </summary>
        public async Task<List<InventoryShiftDetailViewModel>> GetInventoryShiftDetailViewModelsAsync(DBContext context, InventoryShifts inventoryShift)
        {
            long rowNumber = 0;
            var result = new List<InventoryShiftDetailViewModel>();
            foreach (var item in inventoryShift.InventoryShiftDetails.OrderBy(d => d.SortIndex).ThenBy(d => d.Id))
            {
                rowNumber++;
                // Only rows of the same product contribute, and Distinct collapses repeated
                // references to the same entity. A row whose Product is not loaded adds nothing.
                var products = inventoryShift.InventoryShiftDetails.Where(t => t.ProductId == item.ProductId && t.Product != null).Select(t => t.Product).Distinct().ToList();
                // Both the row unit and the main unit are gathered, because
                // ConvertToViewModelAsync looks up a name for each.
                var units = inventoryShift.InventoryShiftDetails.Where(t => t.ProductId == item.ProductId)
                    .SelectMany(t => new[] { t.Unit, t.MainUnit }).Where(u => u != null).Distinct().ToList();
                // Rows are converted one after another. Each conversion may await a rate lookup on
                // the unit service.
                result.Add(await ConvertToViewModelAsync(item, products, units, rowNumber));
            }
            return result;
        }

        /// <summary>
        /// A null item gives an empty view model. Names come from the supplied lists and fall back
        /// to an empty string when the id is not found there.
        /// </summary>
        public async Task<InventoryShiftDetailViewModel> ConvertToViewModelAsync(InventoryShiftDetails item, List<Products> products, List<Units> units, long rowNumber)
        {
            if (item == null)
                return new InventoryShiftDetailViewModel();

            var product = products.FirstOrDefault(t => t.Id == item.ProductId);
            var unit = units.FirstOrDefault(t => t.Id == item.UnitId);
            var mainUnit = units.FirstOrDefault(t => t.Id == item.MainUnitId);

            // The rate comes from the unit service when the row's unit is not the main unit,
            // otherwise from the stored quantities (4 boxes stored as 48 main units give 12).
            var conversionRate = decimal.One;
            // When the units differ but no unit service is present, the stored ratio is used
            // instead. With equal units and a zero or negative quantity, the rate stays 1.
            if (item.UnitId != item.MainUnitId && _unitService != null)
                conversionRate = await _unitService.GetConversionRateAsync(item.ProductId, item.UnitId, item.MainUnitId);
            else if (item.Quantity > 0 && item.CalculatedQuantity > 0)
                conversionRate = item.CalculatedQuantity / item.Quantity;

            var viewModel = new InventoryShiftDetailViewModel
            {
                SortIndex = rowNumber,
                Id = item.Id,
                ShiftMasterId = item.InventoryShiftId,
                ProductId = item.ProductId,
                ProductName = product?.Name ?? string.Empty,
                DisplayName = product?.Name ?? string.Empty,
                UnitId = item.UnitId,
                UnitName = unit?.Name ?? string.Empty,
                MainUnitId = item.MainUnitId,
                MainUnitName = mainUnit?.Name ?? string.Empty,
                Quantity = item.Quantity,
                UnitCost = item.MainUnitCostPrice ?? 0,
                Description = item.Description ?? string.Empty,
                OriginalShiftDetail = item
            };
            viewModel.SetConversionFactor(conversionRate);
            return viewModel;
        }

        /// <summary>
        /// Forwards to ValidationShift; the returned task carries its result or exception.
        /// </summary>
        public Task IsValidInventoryShiftAsync(InventoryShifts inventoryShift) => ValidationShift(inventoryShift);

        /// <summary>
        /// The third argument is the negation of isEditMode, so true means a new transfer. On
        /// success a fixed confirmation text replaces the message returned by the save.
        /// </summary>
        public async Task<(bool Success, long DocumentId, string Message)> ProcessInventoryShiftAsync(DBContext context, InventoryShifts inventoryShift, bool isEditMode = false)
        {
            var (success, id, errorMessage) = await SaveInventoryShiftAsync(context, inventoryShift, !isEditMode);
            return (success, id, success ? "تغییرات با موفقیت ذخیره شد" : errorMessage);
        }

        /// <summary>
        /// Forwards the id to UpdateInventoryLevelAsync and returns its boolean unchanged.
        /// </summary>
        public Task<bool> DeleteInventoryShiftAsync(DBContext context, long inventoryShiftId) => UpdateInventoryLevelAsync(context, inventoryShiftId);

        public Task<List<ShiftUnitItem>> GetProductUnitsAsync(long productId, long priceTypeId) => GetProductUnits(productId, priceTypeId);

        #endregion

        #region Save steps

        /// <summary>
        /// Completes the rows before a save: company, branch and fiscal year, order, identifier,
        /// and the cost taken from the source warehouse's average cost where the row has none.
        /// </summary>
        private async Task PrepareInventoryShiftAsync(DBContext context, InventoryShifts inventoryShift)
        {
            // Sort order is rewritten from 1 in the collection's current order, replacing any
            // earlier values.
            long sortIndex = 1;
            foreach (var detail in inventoryShift.InventoryShiftDetails)
            {
                detail.CompanyId = Session.Current.CompanyId;
                detail.BranchId = Session.Current.BranchId;
                detail.FiscalYearId = Session.Current.FiscalYearId;
                detail.SortIndex = (int)sortIndex++;
                // The ??= keeps an identifier a row already has, so only rows without one get a
                // new GUID.
                detail.UniqueIdentifierValue ??= Guid.NewGuid();
                // A null, zero or negative cost is replaced by the source warehouse's average
                // cost, or 0 when there is no balance row. For example, CalculatedQuantity 48 at
                // an average of 2.5 gives a TotalCostPrice of 120.
                if ((detail.MainUnitCostPrice ?? 0) <= 0)
                {
                    var inventory = await GetInventoryAsync(context, inventoryShift.SourceWarehouseId, detail.ProductId);
                    detail.MainUnitCostPrice = inventory?.AverageCostPrice ?? 0;
                }
                // The total is always recomputed from the main-unit quantity; the row's own-unit
                // Quantity plays no part.
                detail.TotalCostPrice = detail.CalculatedQuantity * (detail.MainUnitCostPrice ?? 0);
            }
        }

        /// <summary>
        /// An edit takes back the stored transfer (stock returns to the source), writes the new
        /// header and rows, then moves the new quantities and rebuilds the transfer's documents.
        /// </summary>
        private async Task<long> EditInventoryShiftAsync(DBContext context, InventoryShifts inventoryShift)
        {
            // AsNoTracking keeps this snapshot out of the change tracker, so it does not collide
            // with the entity UpdateAsync works on. A missing id throws here, before any balance
            // changes.
            var stored = await context.InventoryShifts.AsNoTracking()
                .Include(x => x.InventoryShiftDetails)
                .FirstOrDefaultAsync(x => x.Id == inventoryShift.Id)
                ?? throw new InvalidOperationException("انتقال مورد نظر یافت نشد");

            // The old destination is passed first and the old source second, so stock leaves where
            // it was delivered. This uses the stored warehouses and rows and runs before
            // UpdateAsync, so the old values still apply when the edit changes warehouses or
            // quantities.
            await AdjustInventoryForUpdate(context, stored.DestinationWarehouseId, stored.SourceWarehouseId, stored.InventoryShiftDetails, 1);

            // The returned id is used to reload the transfer as saved.
            var id = await UpdateAsync(context, inventoryShift);

            // Reloads with tracking so the rows include ones added by the edit. FirstAsync throws
            // if the transfer is missing.
            var saved = await context.InventoryShifts.Include(x => x.InventoryShiftDetails).FirstAsync(x => x.Id == id);
            // The new quantities move from the new source to the new destination. The stock
            // documents are then rebuilt from the same reloaded rows.
            await TransferStockAsync(context, saved.SourceWarehouseId, saved.DestinationWarehouseId, saved.InventoryShiftDetails);
            await UpdateStockDocsAsync(context, saved);
            return id;
        }

        /// <summary>
        /// Saves a new transfer on the context CreateSafeAsync was given.
        /// </summary>
        private Task<long> CreateAsync(InventoryShifts model)
            => CreateInventoryShiftAsync(Context ?? throw new InvalidOperationException("No context"), model);

        /// <summary>
        /// Removes the stored rows that the edited transfer no longer has.
        /// </summary>
        private Task ClearRelationsAsync(DBContext context, InventoryShifts target, InventoryShifts newEntity)
        {
            // Only rows with a positive Id count as stored rows. For example, if stored rows are
            // 3, 5 and 7 and the edit has 3, 7 and a new row, row 5 is removed.
            var keep = newEntity.InventoryShiftDetails.Where(d => d.Id > 0).Select(d => d.Id).ToHashSet();
            // ToList takes a snapshot first, because the loop removes items from the same
            // collection it filters.
            foreach (var old in target.InventoryShiftDetails.Where(d => !keep.Contains(d.Id)).ToList())
            {
                target.InventoryShiftDetails.Remove(old);
                // The row is dropped from the navigation collection and marked deleted in the
                // context, so the next save deletes it.
                context.InventoryShiftDetails.Remove(old);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Copies the edited rows onto the stored transfer: matching rows are updated, new rows added.
        /// </summary>
        private void UpdateRelations(DBContext context, InventoryShifts target, InventoryShifts newEntity)
        {
            int sortIndex = 1;
            foreach (var row in newEntity.InventoryShiftDetails)
            {
                // A row with Id 0, or a positive Id not found on the stored transfer, becomes a
                // new row.
                var existing = row.Id > 0 ? target.InventoryShiftDetails.FirstOrDefault(d => d.Id == row.Id) : null;
                if (existing == null)
                {
                    existing = new InventoryShiftDetails
                    {
                        InventoryShiftId = target.Id,
                        CompanyId = Session.Current.CompanyId,
                        BranchId = Session.Current.BranchId,
                        FiscalYearId = Session.Current.FiscalYearId,
                        UniqueIdentifierValue = row.UniqueIdentifierValue ?? Guid.NewGuid()
                    };
                    target.InventoryShiftDetails.Add(existing);
                    // Added both to the collection and to the context so it is inserted on save.
                    context.InventoryShiftDetails.Add(existing);
                }
                // Sort order is renumbered 1, 2, 3… in the edited order; every content field is
                // then copied over, whether the row is new or existing.
                existing.SortIndex = sortIndex++;
                existing.ProductId = row.ProductId;
                existing.UnitId = row.UnitId;
                existing.MainUnitId = row.MainUnitId;
                existing.Quantity = row.Quantity;
                existing.CalculatedQuantity = row.CalculatedQuantity;
                existing.MainUnitCostPrice = row.MainUnitCostPrice;
                existing.TotalCostPrice = row.TotalCostPrice;
                existing.Description = row.Description;
            }
        }

        /// <summary>
        /// Writes one info entry with the document number and id and completes synchronously.
        /// </summary>
        private Task LogAsync(DBContext context, InventoryShifts inventoryShift)
        {
            AppLogger.LogInfo($"انتقال کالا شماره {inventoryShift.DocNo} (شناسه {inventoryShift.Id}) ویرایش شد.");
            return Task.CompletedTask;
        }

        #endregion

        #region Stock documents of a transfer

        /// <summary>
        /// Replaces the transfer's stock documents: the old pair is removed, a new issue
        /// (source warehouse) and receipt (destination warehouse) are written from the rows.
        /// </summary>
        private async Task UpdateStockDocsAsync(DBContext context, InventoryShifts inventoryShift)
        {
            // RemoveStockDocsAsync saves straight away. New documents are written only if rows
            // remain, so a transfer left with no rows ends with no stock documents.
            await RemoveStockDocsAsync(context, inventoryShift);
            if (inventoryShift.InventoryShiftDetails.Any())
                await CreateStockDocAsync(context, inventoryShift);
        }

        private async Task CreateStockDocAsync(DBContext context, InventoryShifts inventoryShift)
        {
            // The issue from the source warehouse is written before the receipt into the
            // destination.
            await AddIssueDocument(context, inventoryShift);
            await AddReceiveDocument(context, inventoryShift);
        }

        /// <summary>
        /// Prices the transfer's two stock documents at the rows' main-unit cost, so the costing run
        /// (StockCostingAndAccountingService) can write their accounting effect.
        /// </summary>
        private async Task CreatePayrollDocAsync(DBContext context, InventoryShifts inventoryShift)
        {
            // Each linked document's total is the sum of its rows' totals, with null read as 0.
            // The change is saved straight away.
            var docs = await context.StockDocs.Include(x => x.StockDocDetails)
                .Where(x => x.InventoryShiftId == inventoryShift.Id).ToListAsync();
            foreach (var doc in docs)
                doc.TotalCostPrice = doc.StockDocDetails.Sum(d => d.TotalCostPrice ?? 0);
            await context.SaveChangesAsync();
        }

        /// <summary>
        /// Deletes the stock documents of a transfer (the balances are moved by the transfer
        /// itself, not by these documents).
        /// </summary>
        private async Task RemoveStockDocsAsync(DBContext context, InventoryShifts inventoryShift)
        {
            // Takes every stock document linked to the transfer, of any operation type. Rows are
            // removed explicitly before their header, and the deletion is saved here, unlike the
            // balance helpers, which leave saving to the caller.
            var docs = await context.StockDocs.Include(x => x.StockDocDetails)
                .Where(x => x.InventoryShiftId == inventoryShift.Id).ToListAsync();
            foreach (var doc in docs)
            {
                context.StockDocDetails.RemoveRange(doc.StockDocDetails);
                context.StockDocs.Remove(doc);
            }
            await context.SaveChangesAsync();
        }

        /// <summary>
        /// Brings a transfer document's rows in line with the transfer rows (one per product):
        /// rows of products no longer present are dropped, the others updated or added, with the
        /// quantity on the output side for the issue and on the input side for the receipt.
        /// </summary>
        private static void MapDetailsToStockDocDetails(StockDocs stockDoc, Dictionary<long, InventoryShiftDetails> details, bool isOutbound)
        {
            // Matching is by product id, the dictionary's key. ToList snapshots the rows before
            // they are removed from the collection being read.
            foreach (var removed in stockDoc.StockDocDetails.Where(t => !details.ContainsKey(t.ProductId)).ToList())
                stockDoc.StockDocDetails.Remove(removed);

            int sortIndex = 1;
            // Rows are numbered in the dictionary's enumeration order. Because the key is the
            // product, one transfer row per product is mapped.
            foreach (var detail in details.Values)
            {
                var row = stockDoc.StockDocDetails.FirstOrDefault(t => t.ProductId == detail.ProductId);
                if (row == null)
                {
                    // A new row takes the document's current Id as its StockDocId.
                    row = new StockDocDetails
                    {
                        CompanyId = Session.Current.CompanyId,
                        BranchId = Session.Current.BranchId,
                        FiscalYearId = Session.Current.FiscalYearId,
                        StockDocId = stockDoc.Id,
                        ProductId = detail.ProductId,
                        UniqueIdentifierValue = Guid.NewGuid()
                    };
                    stockDoc.StockDocDetails.Add(row);
                }
                row.SortIndex = sortIndex++;
                row.UnitId = detail.UnitId;
                row.MainUnitId = detail.MainUnitId;
                // Both the unit cost and the main-unit cost take the row's main-unit cost, with
                // null read as 0.
                row.UnitCostPrice = detail.MainUnitCostPrice ?? 0;
                row.MainUnitCostPrice = detail.MainUnitCostPrice ?? 0;
                row.TotalCostPrice = detail.TotalCostPrice ?? 0;
                row.Description = detail.Description ?? string.Empty;
                // Only one side carries quantities. For example, with isOutbound true, Quantity 4
                // and CalculatedQuantity 48, the row gets output 4 and calculated output 48, and
                // both inputs are 0.
                row.IsOutput = isOutbound;
                row.IsInput = !isOutbound;
                row.OutputQuantity = isOutbound ? detail.Quantity : 0;
                row.CalculatedOutputQuantity = isOutbound ? detail.CalculatedQuantity : 0;
                row.InputQuantity = isOutbound ? 0 : detail.Quantity;
                row.CalculatedInputQuantity = isOutbound ? 0 : detail.CalculatedQuantity;
            }
        }

        #endregion

        #region Warehouse balances

        /// <summary>
        /// The context's Local view is searched first, so a balance row added or changed earlier in
        /// the same unsaved work is found and reused. Otherwise the database is queried; null means
        /// neither has the row.
        /// </summary>
        private Task<Inventory?> GetInventoryAsync(DBContext context, long warehouseId, long productId)
        {
            var local = context.Inventory.Local.FirstOrDefault(i => i.WarehouseId == warehouseId && i.ProductId == productId);
            return local != null
                ? Task.FromResult<Inventory?>(local)
                : context.Inventory.FirstOrDefaultAsync(i => i.WarehouseId == warehouseId && i.ProductId == productId)!;
        }

        /// <summary>
        /// Adds (or with a negative delta subtracts) main-unit quantity on a warehouse's balance
        /// row, creating the row when the product has none there yet. The caller saves.
        /// </summary>
        private async Task ChangeInventoryQuantityAsync(DBContext context, long warehouseId, long productId, decimal delta)
        {
            // A missing balance row is created with zero quantity and zero cost and added to the
            // context, to be inserted on the caller's save.
            var inventory = await GetInventoryAsync(context, warehouseId, productId);
            if (inventory == null)
            {
                inventory = new Inventory
                {
                    CompanyId = Session.Current.CompanyId,
                    BranchId = Session.Current.BranchId,
                    WarehouseId = warehouseId,
                    ProductId = productId,
                    Quantity = 0,
                    AverageCostPrice = 0
                };
                context.Inventory.Add(inventory);
            }
            // Nothing here bounds the result. For example, a balance of 10 with a delta of -4
            // gives 6, and with a delta of -12 it gives -2.
            inventory.Quantity += delta;
            inventory.LastUpdateDateTime = DateTime.Now;
            inventory.UpdatedBy = Session.Current.UserId;
        }

        private async Task<string> GetProductNameAsync(DBContext context, long productId)
        {
            // Falls back to the id as text when the product is not found or its name is null.
            return await context.Products.Where(p => p.Id == productId).Select(p => p.Name).FirstOrDefaultAsync()
                   ?? productId.ToString();
        }

        #endregion
    }

    /// <summary>
    /// عدد با جداکننده هزارگان برای پیام‌ها
    /// </summary>
    internal static class ShiftNumberFormatExtensions
    {
        /// <summary>
        /// The format groups thousands with the current culture's separator and keeps up to four
        /// decimals without trailing zeros. For example, 1234567.5 is shown as 1,234,567.5 under a
        /// comma-grouping culture.
        /// </summary>
        public static string ToThousandsString(this decimal value) => value.ToString("#,0.####");
    }

    /// <summary>
    /// پیام‌های اعتبارسنجی انتقال کالا بین انبارها
    /// </summary>
    internal static class ShiftTexts
    {
        public const string None = "اطلاعاتی برای انتقال ارسال نشده است.";
        public const string none = "-";
        public const string InvalidSourceWarehouseId = "انبار مبدأ انتخاب نشده است.";
        public const string InvalidDestinationWarehouseId = "انبار مقصد انتخاب نشده است.";
        public const string SourceWarehouseCannotBeSameAsDestinationWarehouse = "انبار مبدأ و مقصد نمی‌توانند یکسان باشند.";
        public const string InvalidDocDate = "تاریخ سند معتبر نیست.";
        public const string MissingShiftItems = "سند انتقال هیچ ردیفی ندارد.";
        public const string DocDateMustWithinCurrentFiscalYear = "تاریخ سند باید در سال مالی جاری باشد: بین";
        public const string And = "و";
        public const string DuplicateProductInShiftItems = "هر کالا فقط یک بار در سند انتقال می‌آید.";
        public const string InvalidProductId = "کالای ردیف انتخاب نشده است.";
        public const string InvalidUnitIdForProduct = "واحد کالا انتخاب نشده است؛ کالای شماره ";
        public const string InvalidMainUnitIdForProduct = "واحد اصلی کالا مشخص نیست؛ کالای شماره ";
        public const string ProductQuantityCannotBeLessThanOrEqualZero = "مقدار انتقال باید بیشتر از صفر باشد؛ کالای شماره ";
        public const string ProductCalculatedQuantityCannotBeLessThanOrEqualZero = "مقدار انتقال به واحد اصلی باید بیشتر از صفر باشد؛ کالای شماره ";
        public const string Colon = ":";
    }

    internal static class Warning
    {
        public const string ImportTransactionFailed = "ذخیره انتقال کالا انجام نشد: ";
    }

    internal static class Messages
    {
        public const string NotEnoughStock = "موجودی کافی نیست: ";
    }
}
