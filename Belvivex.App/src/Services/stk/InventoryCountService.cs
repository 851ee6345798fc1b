/*
 * Records an inventory count for one warehouse and keeps stock totals in step with it. A count
 * header with product rows is prepared, checked and saved inside one database transaction. Saving
 * applies each row's calculated input and output quantities to the per-warehouse Inventory totals.
 * It then replaces the auto-issued inbound and outbound stock documents linked to the count.
 * Editing or deleting first reverses the stored rows' effect, so totals reflect only the current
 * version of the count. Company, branch, fiscal year and user come from Session.Current, and all
 * methods but the unit lookup work on a context the caller passes in.
 */
using System.Linq.Expressions;

using Microsoft.EntityFrameworkCore;

using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Ops;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels;
using Belvivex.App.Services.prd;

using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Constants;
using AppEnums = Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Services.stk
{
    public class InventoryCountService : IInventoryCountService
    {

        #region بخش تعریف سرویس ها

        /// <summary>
        /// Used only to get the conversion rate between a row's unit and its main unit when
        /// building detail view models.
        /// </summary>
        private readonly IUnitService _measureUnitService;
        /// <summary>
        /// Used only by GetProductUnitsAsync, which opens and disposes its own context; every other
        /// method works on the context it is given.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;

        #endregion

        #region سازنده

        public InventoryCountService(IDbContextFactory<DBContext> dbContextFactory, IUnitService measureUnitService)
        {
            _dbContextFactory = dbContextFactory;

            _measureUnitService = measureUnitService;
        }

        #endregion

        #region متدهای سرویس

        #region سربرگ

        // -------------------------
        // بارگذاری هدر حواله موجودی
        // -------------------------
        public async Task FillInventoryCountsHeaderAsync(InventoryCounts inventoryCountHeader, DBContext context, long warehouseId)
        {
            // A null header is rejected before any field is written.
            if (inventoryCountHeader == null)
            {
                throw new ArgumentNullException(nameof(inventoryCountHeader));
            }

            // Id 0 marks the header as a new record, so a later save inserts it rather than
            // updating an existing row.
            inventoryCountHeader.Id = 0;
            // Keeps existing rows and only creates an empty collection when there is none, so
            // later loops over the rows never meet null.
            inventoryCountHeader.InventoryCountDetails ??= [];
            inventoryCountHeader.CompanyId = Session.Current.CompanyId;
            inventoryCountHeader.BranchId = Session.Current.BranchId;
            inventoryCountHeader.FiscalYearId = Session.Current.FiscalYearId;
            inventoryCountHeader.RecordStatusTypeId = (long)AppEnums.RecordStatus.Uncertain;
            inventoryCountHeader.WarehouseId = warehouseId;
            // Takes the document number from the shared serial generator for the count entity
            // type; ProcessInventoryCountsAsync keeps this number because it only generates one
            // when DocNo is null.
            inventoryCountHeader.DocNo = await SerialNumberGenerator.GetNextNumberAsync(context, AppEnums.EntityType.InventoryCounts);
            // DocDate uses local machine time, while the insert timestamp below is read from the
            // server through the context.
            inventoryCountHeader.DocDate = DateTime.Now;
            inventoryCountHeader.Description = string.Empty;
            inventoryCountHeader.InsertedBy = Session.Current.UserId;
            inventoryCountHeader.InsertServerDateTime = DateTimeHelper.GetServerDateTime(context);
            inventoryCountHeader.UpdateVersion = 1;
            inventoryCountHeader.UniqueIdentifierValue = Guid.NewGuid();
        }

        // -------------------------
        // بارگذاری موجودی از دیتابیس
        // -------------------------
        public async Task<InventoryCounts> LoadInventoryCountsAsync(DBContext context, long inventoryCountId)
        {
            // Loads the header with its rows and the warehouse and user navigations. AsNoTracking
            // means the returned graph is detached, so changes to it are only saved through
            // ProcessInventoryCountsAsync, which loads its own tracked copy.
            var inventoryCount = await context.InventoryCounts
                .Include(x => x.InventoryCountDetails)
                .Include(x => x.Warehouse)
                .Include(x => x.InsertedByNavigation)
                .Include(x => x.UpdatedByNavigation)
                .AsNoTracking()
                .FirstOrDefaultAsync(x => x.Id == inventoryCountId);

            // A missing id throws instead of returning null, so callers never receive an empty
            // result.
            return inventoryCount ?? throw new InvalidOperationException("موجودی دریافت نشد.");
        }

        // ------------------------
        // دریافت ویومدل های جزئیات
        // ------------------------
        public async Task<List<InventoryCountDetailViewModel>> GetInventoryCountsDetailViewModelsAsync(DBContext context, InventoryCounts inventoryCountHeader)
        {
            var viewModels = new List<InventoryCountDetailViewModel>();
            // SortIndex is a display position starting at 1, independent of the stored Ids. For
            // example, rows with Ids 12, 7 and 30 are ordered 7, 12, 30 and get 1, 2 and 3.
            long sortIndex = 1;

            // Each row does its own product and unit lookup, so the number of queries grows with
            // the row count.
            foreach (var detail in inventoryCountHeader.InventoryCountDetails.OrderBy(d => d.Id))
            {
                // گرفتن اطلاعات محصول و واحدها
                var product = await context.Products.FindAsync(detail.ProductId);
                // A product or unit that is not found leaves its name empty in the view model
                // instead of throwing.
                var unit = await context.Units.FindAsync(detail.UnitId);

                // بررسی ضریب تبدیل
                decimal conversionFactor = 1;

                // The factor stays 1 when the row is already in its main unit. Otherwise the unit
                // service supplies the rate for this product from the row's unit to the main unit.
                if (detail.UnitId != detail.MainUnitId)
                {
                    conversionFactor = await _measureUnitService.GetConversionRateAsync(detail.ProductId, detail.UnitId, detail.MainUnitId);
                }

                // A null MainUnitCostPrice shows as 0 and a null description as empty. The
                // original row is kept on the view model so edits can be traced back to it.
                var viewModel = new InventoryCountDetailViewModel
                {
                    SortIndex = sortIndex,
                    Id = detail.Id,
                    ProductId = detail.ProductId,
                    ProductName = product?.Name ?? string.Empty,
                    UnitId = detail.UnitId,
                    UnitName = unit?.Name ?? string.Empty,
                    MainUnitId = detail.MainUnitId,
                    CurrentInventory = detail.CurrentInventory,
                    CountedQuantity = detail.CountedQuantity,
                    UnitCost = detail.MainUnitCostPrice ?? 0,
                    Description = detail.Description ?? string.Empty,
                    OriginalInventoryCountDetail = detail // حفظ ارجاع اصلی
                };

                // تنظیم ضریب تبدیل
                viewModel.SetConversionFactor(conversionFactor);
                viewModels.Add(viewModel);
                sortIndex++;
            }

            return viewModels;
        }

        #endregion

        #region جزئیات

        // -------------------------
        // اعتبارسنجی حواله موجودی
        // -------------------------
        public async Task IsValidInventoryCountsAsync(InventoryCounts inventoryCount)
        {
            // Checks run in order and stop at the first failure with an InvalidOperationException.
            // Header fields come first, then the fiscal-year range, then each row.
            if (inventoryCount == null)
                throw new InvalidOperationException("موجودی تنظیم نشده");
            if (inventoryCount.WarehouseId <= 0)
                throw new InvalidOperationException("انبار تنظیم نشده");
            // Both conditions describe the same unset value.
            if (inventoryCount.DocDate == default || inventoryCount.DocDate == DateTime.MinValue)
                throw new InvalidOperationException("تاریخ حواله تنظیم نشده است.");
            if (inventoryCount.InventoryCountDetails == null || !inventoryCount.InventoryCountDetails.Any())
                throw new InvalidOperationException("ردیف کالایی تنظیم نشده");

            // بررسی بازه سال مالی
            if (inventoryCount.DocDate < Session.Current.FiscalYearStartDate ||
                inventoryCount.DocDate > Session.Current.FiscalYearEndDate)
            {
                throw new InvalidOperationException($"تاریخ حواله باید در محدوده سال مالی باشد. بازه مجاز: {DateTimeHelper.ToPersianDate(Session.Current.FiscalYearStartDate)} تا {DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate)}");
            }

            // Rows are checked one by one, and the first bad row ends validation. A zero counted
            // quantity or a zero current inventory is allowed; only negatives are rejected.
            foreach (var detail in inventoryCount.InventoryCountDetails)
            {
                if (detail.ProductId <= 0)
                {
                    throw new InvalidOperationException("کالا تنظیم نشده است.");
                }

                if (detail.UnitId <= 0)
                {
                    throw new InvalidOperationException($"واحد تعدادی کالا ({detail.ProductId}) تنظیم نشده است.");
                }

                if (detail.MainUnitId <= 0)
                {
                    throw new InvalidOperationException($"واحد پایه کالا ({detail.ProductId}) تنظیم نشده است.");
                }

                if (detail.CurrentInventory < 0)
                {
                    throw new InvalidOperationException($"موجودی فعلی کالا ({detail.ProductId}) منفی نمی‌تواند باشد.");
                }

                if (detail.CountedQuantity < 0)
                {
                    throw new InvalidOperationException($"تعداد شمارش شده ({detail.ProductId}) برای کالا نمی‌تواند منفی باشد.");
                }
            }

            // The method does no asynchronous work; it finishes as soon as all checks pass.
            await Task.CompletedTask;
        }

        // -------------------------
        // ذخیره حواله موجودی به دیتابیس
        // -------------------------
        public async Task<(bool Success, long Id)> ProcessInventoryCountsAsync(DBContext context, InventoryCounts inventoryCount, bool isEditMode = false)
        {
            // One transaction covers validation, row replacement, inventory updates and stock
            // documents, so any failure leaves none of them committed.
            using var transaction = await context.Database.BeginTransactionAsync();

            // Validation sits inside the try, so an invalid count is also rolled back, logged and
            // rethrown.
            try
            {
                // The method never returns a false Success: failures surface as exceptions, and a
                // normal return is always (true, Id).
                await IsValidInventoryCountsAsync(inventoryCount);

                if (isEditMode)
                {
                    // The old effect on inventory must be reversed before the rows are replaced.
                    // DecreaseInventoryAsync reads the stored rows from the database, and after
                    // the save below those rows no longer exist. For example, an old surplus of 4
                    // is taken back off before a new surplus of 6 is added, so the net change is
                    // +2.
                    await DecreaseInventoryAsync(context, inventoryCount.Id);

                    // A tracked copy is loaded here because the one from LoadInventoryCountsAsync
                    // is detached; EF Core only saves changes on tracked entities.
                    var existingInventoryCount = await context.InventoryCounts
                        .Include(x => x.InventoryCountDetails)
                        .FirstOrDefaultAsync(x => x.Id == inventoryCount.Id)
                        ?? throw new InvalidOperationException("موجودی با این شناسه یافت نشد.");

                    // Copies the incoming scalar values onto the tracked header; the row
                    // collection is handled separately below.
                    context.Entry(existingInventoryCount).CurrentValues.SetValues(inventoryCount);
                    // All stored rows are deleted and the incoming rows are inserted fresh, rather
                    // than matching rows one by one.
                    context.InventoryCountDetails.RemoveRange(existingInventoryCount.InventoryCountDetails);

                    foreach (var detail in inventoryCount.InventoryCountDetails)
                    {
                        // The Id is reset because incoming rows may still carry the Ids of rows
                        // just marked deleted. With Id 0 they are inserted as new rows with new
                        // keys.
                        detail.Id = 0;
                        detail.InventoryCountId = inventoryCount.Id;
                        detail.CompanyId = Session.Current.CompanyId;
                        detail.BranchId = Session.Current.BranchId;
                        detail.FiscalYearId = Session.Current.FiscalYearId;
                        // Keeps a row's existing identifier and only generates one when it has
                        // none.
                        detail.UniqueIdentifierValue = detail.UniqueIdentifierValue ?? Guid.NewGuid();
                        existingInventoryCount.InventoryCountDetails.Add(detail);
                    }

                    // Rows must be saved before the inventory totals and stock documents are
                    // rebuilt from the count.
                    await context.SaveChangesAsync();
                    // The new rows' quantities are applied using the incoming object, not a fresh
                    // database read.
                    await IncreaseInventoryAsync(context, inventoryCount);
                    // Replaces every stock document linked to this count with new ones built from
                    // the current rows.
                    await CreateStockDocumentsAsync(context, inventoryCount);

                    await transaction.CommitAsync();

                    return (true, inventoryCount.Id);
                }
                else
                {
                    // New counts always start in the uncertain record status with version 1,
                    // whatever the caller set.
                    inventoryCount.CompanyId = Session.Current.CompanyId;
                    inventoryCount.BranchId = Session.Current.BranchId;
                    inventoryCount.FiscalYearId = Session.Current.FiscalYearId;
                    inventoryCount.RecordStatusTypeId = (long)AppEnums.RecordStatus.Uncertain;
                    inventoryCount.InsertedBy = Session.Current.UserId;
                    inventoryCount.InsertServerDateTime = DateTimeHelper.GetServerDateTime(context);
                    inventoryCount.UpdateVersion = 1;
                    // Keeps an identifier already set by FillInventoryCountsHeaderAsync and only
                    // generates one when none is present.
                    inventoryCount.UniqueIdentifierValue = inventoryCount.UniqueIdentifierValue ?? Guid.NewGuid();

                    // A number from FillInventoryCountsHeaderAsync is kept, so a new number is
                    // drawn only once per count.
                    if (inventoryCount.DocNo == null)
                    {
                        inventoryCount.DocNo = await SerialNumberGenerator.GetNextNumberAsync(context, AppEnums.EntityType.InventoryCounts);
                    }

                    // The rows are inserted with the header by the save below, so they need their
                    // company, branch and year before it (as the edit path gives them).
                    foreach (var detail in inventoryCount.InventoryCountDetails)
                    {
                        detail.CompanyId = Session.Current.CompanyId;
                        detail.BranchId = Session.Current.BranchId;
                        detail.FiscalYearId = Session.Current.FiscalYearId;
                    }
                    // Adding the header also adds its rows, so a single save inserts both.
                    context.InventoryCounts.Add(inventoryCount);
                    // The save assigns the header its Id, which the stock documents need for their
                    // InventoryCountId link.
                    await context.SaveChangesAsync();
                    await IncreaseInventoryAsync(context, inventoryCount);
                    await CreateStockDocumentsAsync(context, inventoryCount);

                    await transaction.CommitAsync();

                    return (true, inventoryCount.Id);
                }
            }
            catch (Exception ex)
            {
                // Rolls back everything done in the transaction before the error is logged and
                // rethrown to the caller.
                await transaction.RollbackAsync();
                AppLogger.LogError(ex, "خطا در ThrowStockDocumentAsync: " + ex.Message);
                throw;
            }
        }

        // ایجاد اسناد انبار مرتبط با شمارش موجودی
        private async Task CreateStockDocumentsAsync(DBContext context, InventoryCounts inventoryCount)
        {
            // حذف اسناد انبار مرتبط قبلی
            var existingStockDocs = await context.StockDocs
                .AsNoTracking()
                .Include(x => x.StockDocDetails)
                .Where(x => x.InventoryCountId == inventoryCount.Id)
                .ToListAsync();

            // The documents were read without tracking, so Remove attaches each one and its rows
            // and marks them deleted. For a count being inserted for the first time, the list is
            // empty.
            foreach (var stockDoc in existingStockDocs)
            {
                context.StockDocDetails.RemoveRange(stockDoc.StockDocDetails);
                context.StockDocs.Remove(stockDoc);
            }
            // Old documents are deleted in their own save before the new ones are created.
            await context.SaveChangesAsync();

            // A row goes to the inbound document when its calculated input is positive and to the
            // outbound document when its calculated output is positive. A row with both positive
            // appears in both, and a row with neither appears in none.
            var inboundDetails = inventoryCount.InventoryCountDetails.Where(d => d.CalculatedInputQuantity > 0).ToList();
            var outboundDetails = inventoryCount.InventoryCountDetails.Where(d => d.CalculatedOutputQuantity > 0).ToList();

            // A document is created only for a direction that has rows, so a count with no
            // differences leaves no stock documents.
            if (inboundDetails.Any())
            {
                await CreateInboundStockDocument(context, inventoryCount, inboundDetails);
            }

            if (outboundDetails.Any())
            {
                await CreateOutboundStockDocument(context, inventoryCount, outboundDetails);
            }
        }

        private async Task CreateOutboundStockDocument(DBContext context, InventoryCounts inventoryCount, List<InventoryCountDetails> details)
        {
            // The outbound document is typed as a shortage, dated on the count's date, and
            // numbered in a series keyed by the outbound flow type.
            var newDoc = new StockDocs
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                FiscalYearId = Session.Current.FiscalYearId,
                RecordStatusTypeId = (long)AppEnums.RecordStatus.Uncertain,
                StockFlowTypeId = (long)AppEnums.StockFlowType.OUT,
                StockOpTypeId = (long)AppEnums.StockOpType.InventoryShortage,
                WarehouseId = inventoryCount.WarehouseId,
                InventoryCountId = inventoryCount.Id,
                DocNo = await SerialNumberGenerator.GetNextNumberAsync(context, AppEnums.EntityType.StockDocs, ((long)AppEnums.StockFlowType.OUT).ToString()),
                DocDate = inventoryCount.DocDate,
                Description = "شمارش موجودی " + inventoryCount.DocNo,
                InsertedBy = Session.Current.UserId,
                InsertServerDateTime = DateTimeHelper.GetServerDateTime(context),
                UpdateVersion = 1,
                UniqueIdentifierValue = Guid.NewGuid(),
                IsAutoIssued = true
            };
            context.StockDocs.Add(newDoc);
            // The header is saved first so its generated Id is available as StockDocId for the
            // rows below.
            await context.SaveChangesAsync();

            // ایجاد ردیف‌های حواله‌ها
            int docLineNo = 1;

            // Quantities are recorded in the main unit with zero cost. SortIndex follows list
            // order from 1; for example, three shortage rows get 1, 2 and 3.
            foreach (var unit in details)
            {
                // Only the output side is filled; both input fields stay 0.
                context.StockDocDetails.Add(new StockDocDetails
                {
                    CompanyId = Session.Current.CompanyId,
                    BranchId = Session.Current.BranchId,
                    FiscalYearId = Session.Current.FiscalYearId,
                    StockDocId = newDoc.Id,
                    SortIndex = docLineNo++,
                    ProductId = unit.ProductId,
                    UnitId = unit.MainUnitId,
                    MainUnitId = unit.MainUnitId,
                    InputQuantity = 0,
                    CalculatedInputQuantity = 0,
                    OutputQuantity = unit.CalculatedOutputQuantity,
                    CalculatedOutputQuantity = unit.CalculatedOutputQuantity,
                    UnitCostPrice = 0,
                    MainUnitCostPrice = 0,
                    TotalCostPrice = 0,
                    Description = $"کالا شماره {unit.ProductId}",
                    UniqueIdentifierValue = Guid.NewGuid()
                });
            }
            await context.SaveChangesAsync();
        }

        private async Task CreateInboundStockDocument(DBContext context, InventoryCounts inventoryCount, List<InventoryCountDetails> details)
        {
            // Mirrors the outbound document but is typed as a surplus and numbered in the inbound
            // flow type's series.
            var newDoc = new StockDocs
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                FiscalYearId = Session.Current.FiscalYearId,
                RecordStatusTypeId = (long)AppEnums.RecordStatus.Uncertain,
                StockFlowTypeId = (long)AppEnums.StockFlowType.IN,
                StockOpTypeId = (long)AppEnums.StockOpType.InventorySurplus,
                WarehouseId = inventoryCount.WarehouseId,
                InventoryCountId = inventoryCount.Id,
                DocNo = await SerialNumberGenerator.GetNextNumberAsync(context, AppEnums.EntityType.StockDocs, ((long)AppEnums.StockFlowType.IN).ToString()),
                DocDate = inventoryCount.DocDate,
                Description = "شمارش موجودی " + inventoryCount.DocNo,
                InsertedBy = Session.Current.UserId,
                InsertServerDateTime = DateTimeHelper.GetServerDateTime(context),
                UpdateVersion = 1,
                UniqueIdentifierValue = Guid.NewGuid(),
                IsAutoIssued = true
            };
            context.StockDocs.Add(newDoc);
            // Saved before adding rows so newDoc.Id can be assigned to each row's StockDocId.
            await context.SaveChangesAsync();

            // ایجاد ردیف‌های حواله‌ها
            int docLineNo = 1;
            // Each surplus row becomes one inbound line with its calculated input quantity in the
            // main unit and zero costs.
            foreach (var unit in details)
            {
                context.StockDocDetails.Add(new StockDocDetails
                {
                    CompanyId = Session.Current.CompanyId,
                    BranchId = Session.Current.BranchId,
                    FiscalYearId = Session.Current.FiscalYearId,
                    StockDocId = newDoc.Id,
                    SortIndex = docLineNo++,
                    ProductId = unit.ProductId,
                    UnitId = unit.MainUnitId,
                    MainUnitId = unit.MainUnitId,
                    InputQuantity = unit.CalculatedInputQuantity,
                    CalculatedInputQuantity = unit.CalculatedInputQuantity,
                    OutputQuantity = 0,
                    CalculatedOutputQuantity = 0,
                    UnitCostPrice = 0,
                    MainUnitCostPrice = 0,
                    TotalCostPrice = 0,
                    Description = $"کالا شماره {unit.ProductId}",
                    UniqueIdentifierValue = Guid.NewGuid()
                });
            }
            await context.SaveChangesAsync();
        }

        // -------------------------
        // حذف حواله موجودی از دیتابیس
        // -------------------------
        public async Task<bool> DeleteInventoryCountsAsync(DBContext context, long inventoryCountId)
        {
            // Reversing inventory and deleting the stock documents, rows and header all share one
            // transaction.
            using var transaction = await context.Database.BeginTransactionAsync();
            try
            {
                // Runs before anything is removed, because it reads the stored rows to know what
                // to reverse. An unknown id makes it return without changes.
                await DecreaseInventoryAsync(context, inventoryCountId);

                // حذف اسناد انبار  مرتبط قبلی
                var existingStockDocs = await context.StockDocs
                    .Include(x => x.StockDocDetails)
                    .AsNoTracking()
                    .Where(x => x.InventoryCountId == inventoryCountId)
                    .ToListAsync();

                // Untracked documents are attached and marked deleted here; nothing is written
                // until the single save below.
                foreach (var stockDoc in existingStockDocs)
                {
                    context.StockDocDetails.RemoveRange(stockDoc.StockDocDetails);
                    context.StockDocs.Remove(stockDoc);
                }

                // حذف ردیف‌های قبلی
                var existingInventoryCount = await context.InventoryCounts
                .Include(x => x.InventoryCountDetails)
                .AsNoTracking()
                .FirstOrDefaultAsync(x => x.Id == inventoryCountId);

                // A missing count is skipped without error, so the method still commits and
                // returns true.
                if (existingInventoryCount != null)
                {
                    context.InventoryCountDetails.RemoveRange(existingInventoryCount.InventoryCountDetails);
                    context.InventoryCounts.Remove(existingInventoryCount);
                }

                // ذخیره تغییرات
                await context.SaveChangesAsync();
                // A normal return is always true; failures are rolled back, logged and rethrown
                // rather than returned as false.
                await transaction.CommitAsync();

                return true;
            }
            catch (Exception ex)
            {
                await transaction.RollbackAsync();
                AppLogger.LogError(ex);
                throw;
            }
        }

        #endregion

        #region متدهای کمکی داخلی

        // واحدهای محصول
        public async Task<List<InvCountUnitItem>> GetProductUnitsAsync(long productId, long priceTypeId)
        {
            // Opens its own short-lived context from the factory, so it does not depend on any
            // caller's transaction.
            using var context = _dbContextFactory.CreateDbContext();

            // دریافت محصول
            var productWithUnits = await context.Products.Where(p => p.Id == productId).Select(p => new
                                                                            {
                                                                                    p.Id,
                                                                                    p.UnitId,// واحد اصلی
                                                                                    MainUnitName = p.Unit.Name,// نام واحد اصلی
                                                                                    Units = p.ProductUnitConversions.Select(u => new
                                                                                    {
                                                                                        u.Unit.Id,
                                                                                        u.Unit.Name,
                                                                                        u.ConversionRate
                                                                                    }).ToList()
                                                                            }).FirstOrDefaultAsync();

            // An unknown product gives an empty list rather than an error.
            if (productWithUnits == null)
            {
                return [];
            }

            // قیمت‌های مربوط به واحدها
            Dictionary<long, decimal?> prices = await context.ProductPrices.Where(p =>p.ProductId == productId && p.PriceTypeId == priceTypeId && p.IsActive).ToDictionaryAsync(p => p.UnitId, p => (decimal?)p.Price);

            // ساخت لیست واحدهای معتبر
            var unitsList = new List<InvCountUnitItem>
            {
                // واحد اصلی
                new InvCountUnitItem
                {
                    // The main unit always comes first with rate 1. It is followed by the
                    // product's conversion units in query order, and the list is not deduplicated.
                    UnitId = productWithUnits.UnitId,
                    UnitName = productWithUnits.MainUnitName ?? string.Empty,
                    ConversionRate = 1,
                    Price = prices.TryGetValue(productWithUnits.UnitId, out decimal? value) ? value ?? 0 : 0
                }
            };

            // واحدهای جانبی
            foreach (var unit in productWithUnits.Units)
            {
                // A unit with no active price for the requested price type gets price 0. More than
                // one active price for the same unit and price type makes ToDictionaryAsync throw
                // on the duplicate key.
                unitsList.Add(new InvCountUnitItem
                {
                    UnitId = unit.Id,
                    UnitName = unit.Name ?? string.Empty,
                    ConversionRate = unit.ConversionRate,
                    Price = prices.TryGetValue(unit.Id, out decimal? price) ? price ?? 0 : 0
                });
            }

            return unitsList;
        }

        // افزایش موجودی هنگام ثبت
        private async Task IncreaseInventoryAsync(DBContext context, InventoryCounts inventoryCount)
        {
            // For each row, the calculated input is added to the warehouse total and the
            // calculated output is subtracted. For example, input 3 gives +3, and output 2 gives
            // −2.
            foreach (var detail in inventoryCount.InventoryCountDetails)
            {
                decimal debitQuantity = detail.CalculatedInputQuantity;
                decimal creditQuantity = detail.CalculatedOutputQuantity;

                // Zero quantities are skipped, so UpsertInventoryAsync is never called with zero.
                if (debitQuantity > 0)
                    await UpsertInventoryAsync(context, detail.ProductId, inventoryCount.WarehouseId, debitQuantity);

                if (creditQuantity > 0)
                    await UpsertInventoryAsync(context, detail.ProductId, inventoryCount.WarehouseId, -creditQuantity);
            }
            await context.SaveChangesAsync();
        }

        // کاهش موجودی هنگام event
        private async Task DecreaseInventoryAsync(DBContext context, long inventoryCountId)
        {
            // بارگذاری شمارش موجودی و جزئیات آن
            var inventoryCount = await context.InventoryCounts.Include(x => x.InventoryCountDetails).AsNoTracking().FirstOrDefaultAsync(x => x.Id == inventoryCountId);
            // Nothing to reverse when the count is not stored, for example when it was never
            // saved.
            if (inventoryCount == null)
            {
                return;
            }

            // بروزرسانی موجودی با تنظیم منفی تعداد برای حذف مقدار قبلی از موجودی
            foreach (var detail in inventoryCount.InventoryCountDetails)
            {
                // Applies the opposite signs of IncreaseInventoryAsync to the stored rows, which
                // undoes their earlier effect.
                decimal debitQuantity = detail.CalculatedInputQuantity;
                decimal creditQuantity = detail.CalculatedOutputQuantity;

                if (debitQuantity > 0)
                    await UpsertInventoryAsync(context, detail.ProductId, inventoryCount.WarehouseId, -debitQuantity);

                if (creditQuantity > 0)
                    await UpsertInventoryAsync(context, detail.ProductId, inventoryCount.WarehouseId, creditQuantity);
            }
            await context.SaveChangesAsync();
        }

        private async Task UpsertInventoryAsync(DBContext context, long productId, long warehouseId, decimal quantityChange)
        {
            // Tracked entries are searched first so several rows for the same product and
            // warehouse in one run add up on one entry. This includes a row added earlier in the
            // run and not yet saved. For example, +3 then +2 for a product with no stored total
            // gives one new entry of 5.
            var entry = context.Inventory.Local.FirstOrDefault(i => i.WarehouseId == warehouseId && i.ProductId == productId)
                ?? await context.Inventory.FirstOrDefaultAsync(i => i.WarehouseId == warehouseId && i.ProductId == productId);

            if (entry != null)
            {
                // The change is applied before the check below, so the exception reports the
                // resulting negative value.
                entry.Quantity += quantityChange;
                entry.LastUpdateDateTime = DateTime.Now;
                entry.UpdatedBy = Session.Current.UserId;

                // A total may not go below zero. For example, a stored quantity of 4 with a change
                // of −6 becomes −2 and throws, which rolls back the caller's transaction.
                if (entry.Quantity < 0)
                    throw new InvalidOperationException($"موجودی کالا ({productId}) در انبار ({warehouseId}) منفی شد. مقدار فعلی: {entry.Quantity:N0}");

                // A row added earlier in this run is still to be inserted, so it is not marked updated.
                if (context.Entry(entry).State != EntityState.Added)
                    context.Inventory.Update(entry);
            }
            else if (quantityChange > 0)
            {
                // A new total is created only for a positive change, starting at that change with
                // zero average cost.
                context.Inventory.Add(new Inventory
                {
                    CompanyId = Session.Current.CompanyId,
                    BranchId = Session.Current.BranchId,
                    WarehouseId = warehouseId,
                    ProductId = productId,
                    Quantity = quantityChange,
                    AverageCostPrice = 0,
                    LastUpdateDateTime = DateTime.Now,
                    UpdatedBy = Session.Current.UserId,
                    LastStockDocId = null
                });
            }
            else
            {
                // With no stored total, a negative change has nothing to subtract from, so it
                // throws.
                throw new InvalidOperationException($"موجودی اولیه کالا ({productId}) در انبار ({warehouseId}) وجود ندارد و مقدار تغییر باید مثبت باشد.");
            }
        }

        #endregion

        #endregion
    }
}
