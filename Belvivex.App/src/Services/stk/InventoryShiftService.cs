/*
 * Manages inventory shift documents that move products between a source and a target warehouse.
 * FillInventoryShiftHeaderAsync numbers a new header and stamps it from the session.
 * ProcessInventoryShiftAsync validates a document and then creates or updates it. An update
 * soft-deletes the linked stock documents, syncs the header and rows, builds a fresh stock
 * document and cancels superseded rows. The update and delete paths only change entities tracked
 * by the context the caller passes in, so the caller must save them. Loaded documents become
 * numbered grid rows whose conversion factors come from IUnitService.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Services.prd;
using Belvivex.App.ViewModels.Stk;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Services.stk
{public partial class InventoryShiftService : IInventoryShiftService
{private readonly IUnitService _unitService;

    private readonly IDbContextFactory<DBContext> _dbContextFactory;

    private const decimal QuantityTolerance = 0.0001m;

    public InventoryShiftService(IDbContextFactory<DBContext> dbContextFactory,IUnitService unitService)
    {
        _dbContextFactory = dbContextFactory;

        _unitService = unitService;
    }
    public async Task FillInventoryShiftHeaderAsync(InventoryShifts inventoryShift,DBContext context,long warehouseIdFrom, long warehouseIdTo)
    {
        try
        {
            // The new Id is the highest stored Id plus one, or 1 on an empty table because
            // FirstOrDefaultAsync yields 0 there.
            var lastId = await context.InventoryShifts.OrderByDescending(b => b.Id).Select(t => t.Id).FirstOrDefaultAsync();
            inventoryShift.Id = lastId + 1;
            // DocumentNo counts rows rather than reading the last Id, so the two can differ once
            // rows are gone. For example, with Ids 1 to 5 and row 3 removed, the new document gets
            // Id 6 but DocumentNo "5". Nothing is added to the context here.
            inventoryShift.DocumentNo = (await context.InventoryShifts.CountAsync() + 1).ToString();
            inventoryShift.CompanyId = Session.Current.CompanyId;
            inventoryShift.BranchId = Session.Current.BranchId;
            inventoryShift.FiscalYearId = Session.Current.FiscalYearId;
            inventoryShift.WarehouseIdFrom = warehouseIdFrom;
            inventoryShift.WarehouseIdTo = warehouseIdTo;
        }
        catch (Exception) { throw; }
    }
    /// <summary>
    /// Returns null when no document has the Id. Each row's product with its base unit, entered
    /// unit and main unit are loaded eagerly, so the view model conversion can read names without
    /// further queries.
    /// </summary>
    public async Task<InventoryShifts> LoadInventoryShiftAsync(DBContext context, long inventoryShiftId)
    {
        return await context.InventoryShifts.Where(t => t.Id == inventoryShiftId).Include(t => t.InventoryShiftDetails).ThenInclude(t=>t.Product).ThenInclude(t=>t.BaseUnit)
            .Include(t => t.InventoryShiftDetails).ThenInclude(t => t.Product).ThenInclude(t => t.BaseUnit)
            .Include(t => t.InventoryShiftDetails).ThenInclude(t => t.Unit)
            .Include(t => t.InventoryShiftDetails).ThenInclude(t => t.MainUnit)
            .FirstOrDefaultAsync();
    }
    public async Task<List<InventoryShiftDetailViewModel>> GetInventoryShiftDetailViewModelsAsync(DBContext context, InventoryShifts inventoryShift)
    {
        // The counter is bumped before each conversion, so grid rows are numbered from 1 in the
        // order of the loaded collection.
        long i = 0;
        var detailViewModels = new List<InventoryShiftDetailViewModel>();

        foreach (var item in inventoryShift.InventoryShiftDetails)
        {
            i += 1;
            // Only the products and entered units of rows that share this row's product are
            // passed. The name lookups in ConvertToViewModelAsync see nothing beyond those rows.
            InventoryShiftDetailViewModel detailViewModel = await ConvertToViewModelAsync(item,
                                                 inventoryShift.InventoryShiftDetails
                                                    .Where(t => t.ProductId == item.ProductId)
                                                    .Select(t => t.Product).Distinct().ToList(),
                                                 inventoryShift.InventoryShiftDetails
                                                    .Where(t => t.ProductId == item.ProductId)
                                                    .Select(t => t.Unit).Distinct().ToList(),i
                                                 );

            detailViewModels.Add(detailViewModel);
        }
        return detailViewModels;
    }

    /// <summary>
    /// A null row yields an empty view model. Names missing from the passed lists become empty
    /// strings rather than failing.
    /// </summary>
    public async Task<InventoryShiftDetailViewModel> ConvertToViewModelAsync(
          InventoryShiftDetails item,
          List<Products> products, List<Units> units,
          long rowNumber)
    {
        if (item == null)
            return new InventoryShiftDetailViewModel();

        var product = products.FirstOrDefault(t => t.Id == item.ProductId);
        var unit = units.FirstOrDefault(t => t.Id == item.UnitId);
        // The units list holds each row's entered Unit. MainUnitName is therefore filled only when
        // some row of the same product was entered in that main unit, and is empty otherwise.
        var mainUnit = units.FirstOrDefault(t => t.Id == item.MainUnitId);
        var conversionRate = decimal.One;
        // The rate comes from the unit service only when the two units differ and a service was
        // injected.
        if (item.UnitId != item.MainUnitId && _unitService != null)
        {
            conversionRate = await _unitService.GetConversionRateAsync(item.ProductId,item.UnitId, item.MainUnitId);
        }
        else
        {
            // Otherwise the rate is recovered from the stored quantities when both are positive,
            // for example 48 / 4 = 12. In every other case it stays 1.
            if (item.Quantity > 0 && item.CalculatedQuantity> 0)
            {
                conversionRate = item.CalculatedQuantity / item.Quantity;
            }
        }
        var detailViewModel = new InventoryShiftDetailViewModel
            {
                SortIndex = rowNumber,
                Id = item.Id,
                ProductId = (long)item.ProductId,
                ProductName = product?.Name ?? "",
                UnitId = (long)item.UnitId,
                UnitName = unit?.Name ?? "",
                MainUnitId = (long)item.MainUnitId,
                MainUnitName = mainUnit?.Name ?? "",
                Quantity = item.Quantity,
                UnitCost = item.MainUnitCostPrice ?? 0,
                Description = item.Description ?? ":",
                OriginalShiftDetail = item
            };

        detailViewModel.SetConversionFactor(conversionRate);

        return detailViewModel;
    }
    /// <summary>
    /// Checks the header first, then each row in order. It stops at the first failure and throws a
    /// ValidationException carrying that failure's text. A document with no rows passes the row
    /// loop.
    /// </summary>
    public async Task IsValidInventoryShiftAsync(InventoryShifts inventoryShift)
    {
        ValidationResult validationResult = inventoryShift.IsValid();
        if (!validationResult.IsValid)
        {
            throw new ValidationException($"{validationResult.ValidationErrorText}");
        }
        foreach (var detail in inventoryShift.InventoryShiftDetails)
        {

            validationResult = detail.IsValid();
            if (!validationResult.IsValid)
            {
                throw new ValidationException($"{validationResult.ValidationErrorText}");
            }
        }
    }
    /// <summary>
    /// Errors are reported through the tuple instead of being thrown. A ValidationException returns
    /// its own message, and any other exception gets a prefixed message. Both return DocumentId 0.
    /// </summary>
    public async Task<(bool Success, long DocumentId, string Message)> ProcessInventoryShiftAsync(DBContext context, InventoryShifts inventoryShift, bool isEditMode = false)
    {
        try
        {
            // اعتبارسنجی
            await IsValidInventoryShiftAsync(inventoryShift);

            await Task.Delay(20);

            long documentId = 0 ;
            
            if (isEditMode)
            {
                await UpdateInventoryShiftAsync(context, inventoryShift);
                // In edit mode the reported Id is the incoming document's own Id, since updating
                // does not renumber it.
                documentId = inventoryShift.Id;
            }
            else
            {
                documentId = await CreateInventoryShiftAsync(context, inventoryShift);
            }

            return (true, documentId, "تغییرات با موفقیت ذخیره شد");
        }
        catch (ValidationException ex)
        {
            return (false, 0, ex.Message);
        }
        catch (Exception ex)
        {
            return (false, 0, $"خطا در ذخیره سند: {ex.Message}");
        }
    }

    /// <summary>
    /// The order matters: the linked stock records are retired first, then the header and rows are
    /// synced and a new stock record is built, then earlier adjustments are canceled. Changes are only tracked on the context, so
    /// the caller must save them.
    /// </summary>
    private async Task UpdateInventoryShiftAsync(DBContext context, InventoryShifts inventoryShift)
    {
        // یافتن سند موجود
        var existingInventoryShift = await context.InventoryShifts
            .Include(d => d.InventoryShiftDetails)
            .Include(d => d.StockDocs)
            .FirstOrDefaultAsync(d => d.Id == inventoryShift.Id);

        // This ValidationException reaches ProcessInventoryShiftAsync, which returns its message
        // as a failed result.
        if (existingInventoryShift == null)
            throw new ValidationException("سند مورد نظر یافت نشد");

        // حذف تغییرات دارایی‌ها در سند تعدیل فعلی
        await DeleteInventoryShiftAssetChanges(context,inventoryShift);

        // به‌روزرسانی هدر سند
        await UpdateInventoryShiftHeaderPropertiesAsync(context,existingInventoryShift, inventoryShift);

        // به‌روزرسانی سطرهای سند
        UpdateInventoryShiftDetails(context, existingInventoryShift, inventoryShift);

        // ساخت سند موجودی جدید برای سند ویرایش شده
        await CreateStockDocument(context, existingInventoryShift);

        // به روزرسانی ایجاد دارایی های جدید  و ایجاد تغییرات در دارایی های موجود
        await AddNewAssetChangeRows(context, inventoryShift);
    }

    /// <summary>
    /// Builds one stock record from the document's rows. Only rows with an IdentificationSetId
    /// contribute. A ChangeType 1 row yields only an input row, a ChangeType 0 row only an output
    /// row, and any other row one of each. Rows without an IdentificationSetId produce nothing.
    /// </summary>
    private async Task CreateStockDocument(DBContext context, InventoryShifts inventoryShift)
    {
        // The new stock header is Submitted and stamped with the current time. Its ReferenceNo
        // holds the shift Id as text, and its DocumentNo comes from the highest stock document Id
        // plus one.
        var stockDoc = new StockDocs
        {
            DocType = (sbyte)DocType.Stock,
            DocumentNo = await GenerateDocumentNoAsync(context),
            DocDate = inventoryShift.DocDate,
            Description ="سند موجودی حاصل از تعدیل انبار" ,
            StatusId = (byte)FilterState.Submitted,
            WarehouseIdFrom = inventoryShift.WarehouseIdFrom,
            WarehouseIdTo = inventoryShift.WarehouseIdTo,
            ReferenceNo = inventoryShift.Id.ToString(),
            StockDocDetails = new List<StockDocDetails>(),
            CreationDate = DateTime.Now,
            ModificationDate = DateTime.Now,
            CompanyId = inventoryShift.CompanyId,
            BranchId = inventoryShift.BranchId,
            FiscalYearId = inventoryShift.FiscalYearId,
            UniqueIdentifierValue = Guid.NewGuid()
        };
        // Input rows and output rows are numbered separately. Two rows with ChangeType 2 give
        // input rows 1 and 2 and output rows 1 and 2.
        int InputSortIndex = 1;
        int OutputSortIndex = 1;
        foreach (var detail in inventoryShift.InventoryShiftDetails)
        {
            // جایجایی به سند موجودی برای سندهای تعدیلی که تغییرش به سمت افزایش است
            if (detail.IdentificationSetId != null && detail.ChangeType != 0)
            {
                    // A ChangeType 1 row enters with positive quantities. Any other row reaching
                    // this pass enters negated, so quantity 5 becomes InputQuantity -5. Only
                    // ChangeType 1 carries a cost, computed from the entered Quantity times
                    // MainUnitCostPrice with a null price as 0: 3 × 200 = 600.
                    var stockRow = new StockDocDetails
                    {
                        SortIndex = (long)InputSortIndex++,
                        IdentificationSetId = detail.IdentificationSetId,
                        ProductId = detail.ProductId,
                        UnitId = detail.UnitId,
                        MainUnitId = detail.MainUnitId,
                        UnitCostPrice = detail.MainUnitCostPrice,
                        MainUnitCostPrice = detail.MainUnitCostPrice,
                        TotalCostPrice = detail.TotalCostPrice,
                        Description = detail.Description ?? ":",
                        
                        // جمع محاسبات برای آن مرجع تعدیلی
                        InputQuantity = detail.ChangeType == 1 ? detail.Quantity : -(detail.Quantity),
                        CalculatedInputQuantity = detail.ChangeType == 1 ? detail.CalculatedQuantity : -(detail.CalculatedQuantity),
                        // محاسبه جمع هزینه برای موجودی ورودی
                        TotalReevaluatedCost = detail.ChangeType == 1
                            ? Math.Abs(detail.Quantity) * (detail.MainUnitCostPrice ?? 0)
                            : 0,

                        // ایجاد موجودی جدید به خروجی تبدیل نمی شود
                        OutputQuantity = 0,
                        CalculatedOutputQuantity = 0,
                        // محاسبه جمع هزینه برای موجودی خروجی
                        TotalReduceCost = 0,
                    };
                    stockDoc.StockDocDetails.Add(stockRow);  
            }
        }
        // Output pass. A row with ChangeType 0 is positive output, and any other ChangeType is
        // negated output. ChangeType 1 rows are skipped here, since the input pass records them.
        foreach (var detail in inventoryShift.InventoryShiftDetails)
        {
            // اضافه کردن سطرها به سند موجودی برای سندهای تعدیلی که تغییرش به سمت کاهش یا جابجا کردن دارایی است
            if (detail.IdentificationSetId != null && detail.ChangeType != 1)
            {
                    // A ChangeType 0 row leaves with positive quantities and a reduce cost, so 4 ×
                    // 150 = 600. Other rows reaching this pass get negated quantities and zero
                    // cost.
                    var stockRow = new StockDocDetails
                    {
                        SortIndex = (long)OutputSortIndex++,
                        IdentificationSetId = detail.IdentificationSetId,
                        ProductId = detail.ProductId,
                        UnitId = detail.UnitId,
                        MainUnitId = detail.MainUnitId,
                        UnitCostPrice = detail.MainUnitCostPrice,
                        MainUnitCostPrice = detail.MainUnitCostPrice,
                        TotalCostPrice = detail.TotalCostPrice,
                        Description = detail.Description ?? ":",

                        // جمع محاسبات برای آن مرجع تعدیلی
                        OutputQuantity = detail.ChangeType == 0 ? detail.Quantity : -(detail.Quantity),
                        CalculatedOutputQuantity = detail.ChangeType == 0 ? detail.CalculatedQuantity : -(detail.CalculatedQuantity),
                        TotalReduceCost = detail.ChangeType == 0
                            ? Math.Abs(detail.Quantity) * (detail.MainUnitCostPrice ?? 0)
                            : 0,

                        InputQuantity = 0,
                        CalculatedInputQuantity = 0,
                        TotalReevaluatedCost = 0,
                    };
                    stockDoc.StockDocDetails.Add(stockRow); 
            }
        }
        // The stock document is both added to the context and attached to the shift's StockDocs.
        // This lets it be inserted and linked on save. In the update path that collection was
        // loaded by the Include.
        context.StockDocs.Add(stockDoc);
        inventoryShift.StockDocs.Add(stockDoc);
    }

    /// <summary>
    /// Unlike UpdateInventoryShiftAsync, a missing document is silently ignored here. The document
    /// is looked up again by Id, so on the same context it resolves to the already tracked entity.
    /// </summary>
    private async Task DeleteInventoryShiftAssetChanges(DBContext context, InventoryShifts inventoryShift)
    {
        // بازیابی هدر سند تجدید ارزیابی قبیلی
        var existingInventoryShift = await context.InventoryShifts
            .Include(d => d.InventoryShiftDetails)
            .Include(d => d.StockDocs)
            .FirstOrDefaultAsync(d => d.Id == inventoryShift.Id);

        if (existingInventoryShift == null)
            return;

        if (existingInventoryShift.StockDocs.FirstOrDefault() != null)
        {
            // Linked stock headers are kept but marked Deleted with a new modification time.
            foreach (var change in existingInventoryShift.StockDocs)
            {
                change.StatusId = (byte)FilterState.Deleted;
                change.ModificationDate = DateTime.Now;
            }
        }
        // This query reads saved rows from the database, matched by the shift Id as text. Rows
        // whose ReferenceNo matches are removed outright rather than status-marked. It runs before
        // CreateStockDocument adds its new rows.
        StockDocDetails[] stockDetailsRows = [.. context.StockDocDetails.Where(t => t.ReferenceNo == existingInventoryShift.Id.ToString())];
        if (stockDetailsRows.Length > 0)
        {
            foreach (var item in stockDetailsRows)
            {
                context.StockDocDetails.Remove(item);
            }
        }
    }

    /// <summary>
    /// Id and DocumentNo are not touched, so an edited document keeps its identity and number.
    /// Company, branch and fiscal year come from the incoming document, not from the session.
    /// </summary>
    private async Task UpdateInventoryShiftHeaderPropertiesAsync(DBContext context, InventoryShifts existingInventoryShift, InventoryShifts newInventoryShift)
    {
        existingInventoryShift.DocType = newInventoryShift.DocType;
        existingInventoryShift.DocDate = newInventoryShift.DocDate;
        existingInventoryShift.VoucherNo = newInventoryShift.VoucherNo;
        existingInventoryShift.Description = newInventoryShift.Description;
        existingInventoryShift.Total = newInventoryShift.Total;
        existingInventoryShift.Discount = newInventoryShift.Discount;
        existingInventoryShift.Net = newInventoryShift.Net;
        existingInventoryShift.RevisionNo = newInventoryShift.RevisionNo;
        existingInventoryShift.CalculatedRevisionNo = newInventoryShift.CalculatedRevisionNo;
        existingInventoryShift.RequestId = newInventoryShift.RequestId;
        existingInventoryShift.WarehouseIdFrom = newInventoryShift.WarehouseIdFrom;
        existingInventoryShift.WarehouseIdTo = newInventoryShift.WarehouseIdTo;
        existingInventoryShift.ModificationDate = DateTime.Now;
        existingInventoryShift.CompanyId = newInventoryShift.CompanyId;
        existingInventoryShift.BranchId = newInventoryShift.BranchId;
        existingInventoryShift.FiscalYearId = newInventoryShift.FiscalYearId;

        // Whenever the stored document has a licence number, it is overwritten even by a null
        // incoming value, which clears it.
        if (existingInventoryShift.ConstructionLicenceNo.HasValue || newInventoryShift.ConstructionLicenceNo.HasValue)
            existingInventoryShift.ConstructionLicenceNo = newInventoryShift.ConstructionLicenceNo;
    }

    private static void UpdateInventoryShiftDetails(DBContext context, InventoryShifts existingInventoryShift, InventoryShifts newInventoryShift)
    {
        // Rows are matched by ProductId with at most one row per product on each side, the first
        // of each group. Incoming rows for products 7, 7 and 9 act as just two rows. Extra stored
        // rows for one product are neither updated nor removed.
        var existingItems = existingInventoryShift.InventoryShiftDetails.GroupBy(d => d.ProductId).ToDictionary(g => g.Key, g => g.First());
        var newItems = newInventoryShift.InventoryShiftDetails.GroupBy(d => d.ProductId).ToDictionary(g => g.Key, g => g.First());

        // حذف آیتم‌های قدیمی
        foreach (var oldItem in existingItems.Values)
        {
            // A stored row whose product no longer appears is deleted.
            if (!newItems.ContainsKey(oldItem.ProductId))
            {
                context.InventoryShiftDetails.Remove(oldItem);
            }
        }
        int i = 1;
        // به‌روزرسانی یا افزودن آیتم‌ها
        foreach (var newItem in newItems)
        {
            // A matched stored row keeps its Id, ChangeType and IdentificationSetId. Only units,
            // quantities, costs, description and order are overwritten.
            if (existingItems.TryGetValue(newItem.Key, out var existingItem))
            {
                // به‌روزرسانی آیتم موجود
                existingItem.UnitId = newItem.Value.UnitId;
                existingItem.MainUnitId = newItem.Value.MainUnitId;
                existingItem.Quantity = newItem.Value.Quantity;
                existingItem.CalculatedQuantity = newItem.Value.CalculatedQuantity;
                existingItem.MainUnitCostPrice = newItem.Value.MainUnitCostPrice;
                existingItem.TotalCostPrice = newItem.Value.TotalCostPrice;
                existingItem.Description = newItem.Value.Description ?? ":";
                // SortIndex is renumbered from 1 in the order the incoming dictionary is
                // enumerated, covering updated and added rows alike.
                existingItem.SortIndex = i;
            }
            else
            {
                // اضافه کردن آیتم جدید
                var detail = new InventoryShiftDetails
                {
                    InventoryShiftId = existingInventoryShift.Id,
                    CompanyId = Session.Current.CompanyId,
                    BranchId = Session.Current.BranchId,
                    FiscalYearId = Session.Current.FiscalYearId,
                    ProductId = newItem.Value.ProductId,
                    UnitId = newItem.Value.UnitId,
                    MainUnitId = newItem.Value.MainUnitId,
                    Quantity = newItem.Value.Quantity,
                    CalculatedQuantity = newItem.Value.CalculatedQuantity,
                    MainUnitCostPrice = newItem.Value.MainUnitCostPrice,
                    TotalCostPrice = newItem.Value.TotalCostPrice
                };
                detail.Description = newItem.Value.Description ?? ":";
                detail.SortIndex = i;
                // An incoming identifier is kept when present, otherwise a new Guid is assigned.
                detail.UniqueIdentifierValue = newItem.Value.UniqueIdentifierValue ?? Guid.NewGuid();
                context.InventoryShiftDetails.Add(detail);
            }
            i += 1;
        }
    }

    /// <summary>
    /// Syncs a stock document's rows to a ProductId-keyed map of shift rows. Rows for products
    /// absent from the map are dropped. Missing products get new rows stamped from the session.
    /// Every row then takes the map's units and costs, with null costs as 0. isOutput picks which
    /// side receives the quantities and zeroes the other.
    /// </summary>
    private static void UpdateStockDocDetails(StockDocs stockDoc, Dictionary<long, InventoryShiftDetails> details, bool isOutput)
    {
        // حذف سطرهایی که کالای آن‌ها دیگر در سند نیست
        foreach (var removedRow in stockDoc.StockDocDetails.Where(t => !details.ContainsKey(t.ProductId)).ToList())
        {
            stockDoc.StockDocDetails.Remove(removedRow);
        }
        int sortIndex = 1;
        foreach (var detail in details.Values)
        {
            // Only the first row of a product is reused, so each product ends up with one synced
            // row.
            var stockRow = stockDoc.StockDocDetails.FirstOrDefault(t => t.ProductId == detail.ProductId);
            if (stockRow == null)
            {
                stockRow = new StockDocDetails
                {
                    CompanyId = Session.Current.CompanyId,
                    BranchId = Session.Current.BranchId,
                    FiscalYearId = Session.Current.FiscalYearId,
                    StockDocId = stockDoc.Id,
                    ProductId = detail.ProductId,
                    UniqueIdentifierValue = Guid.NewGuid()
                };
                stockDoc.StockDocDetails.Add(stockRow);
            }
            stockRow.SortIndex = (long)sortIndex++;
            stockRow.UnitId = detail.UnitId;
            stockRow.MainUnitId = detail.MainUnitId;
            stockRow.UnitCostPrice = detail.MainUnitCostPrice ?? 0;
            stockRow.MainUnitCostPrice = detail.MainUnitCostPrice ?? 0;
            stockRow.TotalCostPrice = detail.TotalCostPrice ?? 0;
            stockRow.Description = detail.Description ?? ":";
            if (isOutput)
            {
                stockRow.OutputQuantity = detail.Quantity;
                stockRow.CalculatedOutputQuantity = detail.CalculatedQuantity;
                stockRow.InputQuantity = 0;
                stockRow.CalculatedInputQuantity = 0;
            }
            else
            {
                stockRow.InputQuantity = detail.Quantity;
                stockRow.CalculatedInputQuantity = detail.CalculatedQuantity;
                stockRow.OutputQuantity = 0;
                stockRow.CalculatedOutputQuantity = 0;
            }
        }
    }

    /// <summary>
    /// For each row with ChangeType 3, the newest other Submitted row with the same
    /// IdentificationSetId is marked Canceled. At most one earlier row is canceled per incoming
    /// row. The query reads saved rows only, and the Id filter keeps a row from canceling itself.
    /// </summary>
    private  async Task AddNewAssetChangeRows(DBContext context, InventoryShifts inventoryShift)
    {
        // اضافه کردن سطرها به سند تعدیل برای دارایی‌های جدید

        foreach (var item in inventoryShift.InventoryShiftDetails)
        {
            // اگر دارايي جديد باشد
            if (item.ChangeType == 3)
            {
                // غیرفعال کردن تعدیل قبلی
                var last = await context.InventoryShiftDetails.Where(t => 
                        t.IdentificationSetId == item.IdentificationSetId
                        && t.Id != item.Id
                        && t.StatusId == (byte)FilterState.Submitted)
                    .OrderByDescending(c => c.Id)
                    .FirstOrDefaultAsync();
                if (last != null)
                {
                    // اگر رکوردی یافت شد در وضعیت‌ آن تغییر ایجاد می نماییم
                    last.StatusId = (byte)FilterState.Canceled; 
                    last.ModificationDate = DateTime.Now;
                }
            }
        }
    }

    /// <summary>
    /// Deletion is a soft delete of the linked stock documents only; the shift header and its rows
    /// are left as they are. The caller must save.
    /// </summary>
    public async Task<bool> DeleteInventoryShiftAsync(DBContext context, long inventoryShiftId)
    {
        try
        {
            var inventoryShift = await context.InventoryShifts
                .Include(d => d.StockDocs)
                .FirstOrDefaultAsync(d => d.Id == inventoryShiftId);

            if (inventoryShift == null)
                throw new ValidationException("سند مورد نظر یافت نشد");

            // تغییر وضعیت به حذف شده
            if (inventoryShift.StockDocs.FirstOrDefault() != null)
            {
                foreach (var change in inventoryShift.StockDocs)
                {
                    change.StatusId = (byte)FilterState.Deleted;
                    change.ModificationDate = DateTime.Now;
                }
            }
            return true;
        }
        catch (Exception ex)
        {
            // Every failure, including the not-found case above, is rethrown as a
            // ValidationException with a prefixed message, so this method either returns true or
            // throws.
            throw new ValidationException($"خطا در حذف سند: {ex.Message}");
        }
    }

   

    // متدهای کمکی

    private async Task<string> GenerateDocumentNoAsync(DBContext context)
    {
        // The number is the highest stock document Id plus one, as text, or "1" for an empty
        // table. Existing DocumentNo values are not consulted.
        var lastNo = await context.StockDocs
            .OrderByDescending(d => d.Id)
            .Select(d => d.Id)
            .FirstOrDefaultAsync();

        return (lastNo + 1).ToString();
    }

    /// <summary>
    /// Returns the first inventory row for the warehouse and product pair, or null when there is
    /// none.
    /// </summary>
    private Task<Inventory> GetInventoryItemAsync(DBContext context, long warehouseId, long productId)
    {
        return context.Inventory
            .FirstOrDefaultAsync(i => i.WarehouseId == warehouseId && i.ProductId == productId);
    }

    /// <summary>
    /// Opens and disposes its own context instead of using the injected factory or a caller's
    /// context. An unknown product gives an empty list.
    /// </summary>
    public async Task<List<ShiftUnitItem>> GetProductUnitsAsync(long productId, long priceTypeId)
{
    using (var context = new DBContext())
    {
        // پیدا کردن محصول
        var product = await context.Products
            .FirstOrDefaultAsync(p => p.Id == productId);

        if (product == null)
            return new List<ShiftUnitItem>();

        var units = new List<ShiftUnitItem>();

        // دریافت اطلاعات واحدهای جانبی محصول
        if (productId > 0)
        {
            // Only units listed in ProductUnits for the product are returned. A missing unit name
            // becomes ":".
            var productUnits = await context.ProductUnits
                .Include(pu => pu.Unit)
                .Where(pu => pu.ProductId == productId )
                .ToListAsync();
                
            var result4 = productUnits.Select(pu => new ShiftUnitItem
            {
                Id = pu.UnitId,
                Name = pu.Unit?.Name ?? ":",
            }).ToList();

            foreach (var item in result4)
            {
                // Duplicate unit Ids are dropped, and the first occurrence is kept.
                if (!units.Any(u => u.Id == item.Id))
                {
                    units.Add(item);
                }
            }
        }

        return units;
    }
}
}
}
