/*
 * Loads, validates, prices, saves and deletes sale orders and their lines, and supplies the
 * lookups an order form needs: unit lists with prices, the next document number, the opening cash
 * desk and the fiscal year. SaveOrder is the entry point for a save. It resolves the customer,
 * fills missing header fields, strips loaded navigation objects from the lines and validates. It
 * then hands the order to SaveOrderAsync, which computes totals and writes inside a transaction.
 * Methods that touch the database open their own short-lived context from the factory, and header
 * defaults and audit fields come from Session.Current and AppSettingsHolder.CurrentSettings, which
 * must be set before any call.
 */
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Dtos;
using Belvivex.App.Services.prd;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Ops;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;

namespace Belvivex.App.Services.sp;

/// <summary>
/// Holds no state beyond the two injected dependencies, so one instance can serve any number of
/// forms.
/// </summary>
public class SaleOrderService : ISaleOrderService
{
    /// <summary>
    /// Each call creates its own DBContext from this factory, so entities passed in from the form
    /// are never tracked by a context left over from an earlier load.
    /// </summary>
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    /// <summary>
    /// Supplies the unit conversion rates used both for line quantities in the main unit and for
    /// the grid's view model.
    /// </summary>
    private readonly IUnitService _unitService;

    public SaleOrderService(
        IDbContextFactory<DBContext> dbContextFactory,
        IUnitService unitService)
    {
        _dbContextFactory = dbContextFactory;
        _unitService = unitService;
    }

    /// <summary>
    /// Fills the header of a new order from the session and settings; the context here serves only
    /// the serial number and the server time.
    /// </summary>
    public async Task FillOrderHeaderForNewOrderAsync(Orders order, long warehouseId)
    {
        var context = await _dbContextFactory.CreateDbContextAsync();

        order.CompanyId = Session.Current.CompanyId;
        order.BranchId = Session.Current.BranchId;
        order.FiscalYearId = Session.Current.FiscalYearId;
        order.WarehouseId = warehouseId;
        // DocDate takes the local clock, while the insert stamp below takes the server time read
        // through the context.
        order.DocDate = DateTime.Now;

        order.DocNo = await SerialNumberGenerator.GetNextNumberAsync(context, AppEnums.EntityType.Orders, null);

        order.InsertedBy = Session.Current.UserId;
        order.InsertServerDateTime = DateTimeHelper.GetServerDateTime(context);
        order.UpdateVersion = 1;
        // Whether a new order starts as Certain or Uncertain depends only on AutoConfirmSaleOrder
        // at the moment of the call.
        order.RecordStatusTypeId = AppSettingsHolder.CurrentSettings.AutoConfirmSaleOrder
            ? (long)Core.Constants.AppEnums.RecordStatus.Certain
            : (long)Core.Constants.AppEnums.RecordStatus.Uncertain;
    }

    /// <summary>
    /// Returns (true, id) only when both SaveChanges and the commit succeed; every failure path,
    /// including a missing order in edit mode, returns (false, 0).
    /// </summary>
    public async Task<(bool Success, long Id)> SaveOrderAsync(Orders saleOrder, bool isEditMode = false)
    {
        bool success;
        await using var context = _dbContextFactory.CreateDbContext();
        await using var transaction = await context.Database.BeginTransactionAsync();

        try
        {
            // Totals are computed inside the try, so a failing conversion-rate lookup lands in the
            // general catch and rolls back; the results are written into saleOrder's own lines,
            // which are what gets saved.
            await CalculateOrderTotalsAsync(saleOrder);

            if (isEditMode)
            {
                var existing = await context.Orders
                    .Include(x => x.OrderDetails)
                    .FirstOrDefaultAsync(x => x.Id == saleOrder.Id);

                if (existing == null)
                    return (false, 0);

                // Old lines are marked for deletion and the incoming lines attached in their
                // place, so an edit deletes and re-inserts every line; this relies on SaveOrder
                // resetting each line's Id to 0.
                context.OrderDetails.RemoveRange(existing.OrderDetails);
                // SetValues copies every scalar of the incoming order onto the tracked row,
                // UpdateVersion included, so the increment below is one more than the version the
                // caller sent, not the stored one.
                context.Entry(existing).CurrentValues.SetValues(saleOrder);
                existing.OrderDetails = saleOrder.OrderDetails;
                existing.UpdatedBy         = Session.Current.UserId;
                existing.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
                existing.UpdateVersion    = existing.UpdateVersion + 1;
            }
            else
            {
                context.Orders.Add(saleOrder);
            }

            await context.SaveChangesAsync();
            await transaction.CommitAsync();
            // On insert EF writes the generated key back to saleOrder during SaveChanges; on edit
            // saleOrder.Id already holds the id set by SaveOrder.
            return (true, saleOrder.Id);
        }
        catch (DbUpdateException dbEx)
        {
            // The rollback runs before the handler so the transaction is closed whatever the
            // handler does.
            await transaction.RollbackAsync();

            // Each rule ties a database constraint name to the title, text and icon for that
            // failure; logContext adds the order number, warehouse, customer, line count and mode
            // to the logged entry.
            DbExceptionHelper.Handle(
                dbEx,
                new DbConstraintRule[]
                {
                    DbConstraintRuleBuilder.For(
                        constraintName: "Orders_Warehouse_FromFK",
                        message: "نمایش ناموجود",
                        title: "انبار نا معتبری یافت شد",
                        focus: null,
                        icon: MessageBoxIcon.Warning
                    ),
                    DbConstraintRuleBuilder.For(
                        constraintName: "Orders_PersonFloatAccount_FromFK",
                        message: "درصد اجرت",
                        title: "شناور شخص نا معتبری یافت شد",
                        focus: null,
                        icon: MessageBoxIcon.Error
                    ),
                    DbConstraintRuleBuilder.For(
                        constraintName: "OrderDetails_Order_FK",
                        message: "نمایش ناموجود",
                        title: "انبار نا معتبری یافت شد",
                        focus: null,
                        icon: MessageBoxIcon.Error
                    ),
                    DbConstraintRuleBuilder.For(
                        constraintName: "OrderDetails_Unit_FromFK",
                        message: "نمایش ناموجود",
                        title: "واحد نا معتبری یافت شد",
                        focus: null,
                        icon: MessageBoxIcon.Error
                    ),
                    DbConstraintRuleBuilder.For(
                        constraintName: "OrderDetails_Product_FromFK",
                        message: "نمایش ناموجود",
                        title: "کالا نا معتبری یافت شد",
                        focus: null,
                        icon: MessageBoxIcon.Error
                    ),
                    DbConstraintRuleBuilder.For(
                        constraintName: "OrderDetails_Order_UQ",
                        message: "نمایش ناموجود",
                        title: "کالا و واحد تکراری یافت شد",
                        focus: null,
                        icon: MessageBoxIcon.Error
                    ),
                    DbConstraintRuleBuilder.For(
                        constraintName: "OrderDetails_Quantity_PositiveRequired",
                        message: "مقدار باید مثبت باشد.",
                        title: "تعداد نمیتواند صفر یا منفی باشد",
                        focus: null,
                        icon: MessageBoxIcon.Error
                    ),
                    DbConstraintRuleBuilder.For(
                        constraintName: "OrderDetails_ProductionLineQuantity_NotExceedQuantity",
                        message: "تعداد برنامه تولید بیشتر از تعداد اصلی",
                        title: "تعداد با خط تولید مطابقت ندارد",
                        focus: null,
                        icon: MessageBoxIcon.Error
                    ),
                    DbConstraintRuleBuilder.For(
                        constraintName: "OrderDetails_ProductionLineQuantity_NonNegative",
                        message: "تعداد برنامه تولید نمیتواند منفی باشد",
                        title: "تعداد با خط تولید مطابقت ندارد",
                        focus: null,
                        icon: MessageBoxIcon.Error
                    )
                },
                logContext: $"شماره سفارش: {saleOrder.DocNo}\n" +
                                 $"انبار: {saleOrder.WarehouseId}، شناور شخص: {saleOrder.PersonFloatAccountId}\n" +
                                 $"تعداد: {saleOrder.OrderDetails?.Count}، ویرایش: {isEditMode}، شماره فاکتور: {saleOrder.Id}"
            );

            success = false;
        }
        catch (Exception ex)
        {
            await transaction.RollbackAsync();
            AppLogger.LogError(ex, $"شماره سفارش: {saleOrder.DocNo}");

            success = false;
        }
        // Reached only after one of the two catch blocks, so success is always false here.
        return (success, 0);
    }

    /// <summary>
    /// Loads an order with its lines, each line's product and unit, and the insert and update
    /// users; throws InvalidOperationException when no row has this id, which is why
    /// GetOrderByIdAsync checks existence first.
    /// </summary>
    public async Task<Orders> LoadOrderAsync(long orderId)
    {
        await using var context = _dbContextFactory.CreateDbContext();

        var entity = await context.Orders
            .Include(x => x.OrderDetails)
                .ThenInclude(x => x.Product)
            .Include(x => x.OrderDetails)
                .ThenInclude(x => x.Unit)
            .Include(x => x.InsertedByNavigation)
            .Include(x => x.UpdatedByNavigation)
            .FirstOrDefaultAsync(x => x.Id == orderId);

        if (entity == null)
            throw new InvalidOperationException($"سفارش با شناسه {orderId} یافت نشد.");

        // The query puts no order on the included lines, so they are sorted by SortIndex, which
        // SaveOrder numbers 1, 2, 3 in grid order.
        entity.OrderDetails = entity.OrderDetails.OrderBy(x => x.SortIndex).ToList();
        // The returned status follows the current AutoConfirmSaleOrder setting, not the value
        // stored on the row.
        entity.RecordStatusTypeId = AppSettingsHolder.CurrentSettings.AutoConfirmSaleOrder
            ? (long)Core.Constants.AppEnums.RecordStatus.Certain
            : (long)Core.Constants.AppEnums.RecordStatus.Uncertain;

        return entity;
    }

    /// <summary>
    /// Deletes the order together with its lines in one transaction; returns false when the id
    /// isn't found or the delete fails.
    /// </summary>
    public async Task<bool> DeleteSaleOrderAsync(long saleOrderId)
    {
        await using var context = _dbContextFactory.CreateDbContext();
        await using var transaction = await context.Database.BeginTransactionAsync();

        try
        {
            // The lines are loaded with the order so the context tracks them and removes them
            // along with it.
            var orders = await context.Orders
                .Include(x => x.OrderDetails)
                .FirstOrDefaultAsync(x => x.Id == saleOrderId);

            if (orders == null)
            {
                // Nothing has been written yet; the rollback just ends the transaction before the
                // early return.
                await transaction.RollbackAsync();
                return false;
            }

            context.Orders.Remove(orders);
            await context.SaveChangesAsync();
            await transaction.CommitAsync();
            return true;
        }
        catch (DbUpdateException dbEx)
        {
            await transaction.RollbackAsync();
            // The two rules cover an order still referenced by an invoice or by a production line,
            // which the database refuses to delete.
            DbExceptionHelper.Handle(
                dbEx,
                new DbConstraintRule[]
                {
                    DbConstraintRuleBuilder.For(
                        constraintName: "Invoices_Order_FK",
                        message: "این سفارش در فاکتور استفاده شده است.",
                        title: "سفارش قابل حذف نیست",
                        focus: null,
                        icon: MessageBoxIcon.Error
                    ),
                    DbConstraintRuleBuilder.For(
                        constraintName: "ProductionLines_OrderDetail_FK",
                        message: "این سفارش در برنامه تولید استفاده شده است.",
                        title: "سفارش قابل حذف نیست",
                        focus: null,
                        icon: MessageBoxIcon.Error
                    )
                },
                logContext: $"حذف انبارگردانی شماره {saleOrderId}"
            );
            return false;
        }
        catch (Exception ex)
        {
            await transaction.RollbackAsync();
            AppLogger.LogError(ex, $"حذف انبارگردانی شماره {saleOrderId}");
            return false;
        }
    }

    /// <summary>
    /// Throws on the first failed rule with a message meant for the user; SaveOrder turns that
    /// exception into its returned message.
    /// </summary>
    public async Task ValidateOrderAsync(Orders saleOrder)
    {
        if (saleOrder.PersonFloatAccountId <= 0)
            throw new Exception("شماره شناوری شخص را وارد نمایید.");

        if (saleOrder.WarehouseId <= 0)
            throw new Exception("انبار را مشخص نمایید.");

        if (saleOrder.OrderDetails == null || !saleOrder.OrderDetails.Any())
            throw new Exception("سفارش حداقل باید شامل یک ردیف کالایی باشد.");

        // Both bounds are inclusive and compare full DateTime values against the session's fiscal
        // year.
        if (saleOrder.DocDate < Session.Current.FiscalYearStartDate ||
            saleOrder.DocDate > Session.Current.FiscalYearEndDate)
        {
            throw new InvalidOperationException(
                $"تاریخ سند باید در بازه سال مالی ({DateTimeHelper.ToPersianDate(Session.Current.FiscalYearStartDate)} تا {DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate)}) قرار داشته باشد.");
        }

        foreach (var item in saleOrder.OrderDetails)
        {
            // The same rule as the OrderDetails_Quantity_PositiveRequired constraint, checked here
            // so the user hears of it before any database call.
            if (item.Quantity <= 0)
                throw new Exception("مقدار باید مثبت باشد.");
        }
    }

    /// <summary>
    /// Builds one grid row from a stored line; a missing product or unit yields an empty name
    /// instead of an error.
    /// </summary>
    public async Task<OrderDetailViewModel> ConvertToViewModelAsync(
        OrderDetails item, long rowNumber)
    {
        await using var context = _dbContextFactory.CreateDbContext();

        var product = await context.Products.FindAsync(item.ProductId);
        var unit    = await context.Units.FindAsync(item.UnitId);

        // The rate converts from the line's unit to its main unit, the same rate
        // CalculateOrderTotalsAsync uses for CalculatedQuantity.
        var conversionRate = await _unitService.GetConversionRateAsync(
            item.ProductId, item.UnitId, item.MainUnitId);

        // The unit list is priced with the default price type of the settings, not with any price
        // type of the order.
        var availableUnits = await GetProductUnitsAsync(
            item.ProductId,
            AppSettingsHolder.CurrentSettings.DefaultPriceTypeId);

        return new OrderDetailViewModel
        {
            RowNumber             = rowNumber,
            Id                    = item.Id,
            ProductId             = item.ProductId,
            ProductName           = product?.Name ?? string.Empty,
            UnitId                = item.UnitId,
            UnitName              = unit?.Name ?? string.Empty,
            MainUnitId            = item.MainUnitId,
            UnitPrice             = item.UnitPrice,
            Quantity              = item.Quantity,
            ConversionRate        = conversionRate,
            DiscountAmount        = item.DiscountAmount,
            DiscountPercent       = item.DiscountPercent,
            TaxPercent            = item.TaxPercent,
            Description           = item.Description ?? string.Empty,
            OriginalOrderDetail   = item,
            AvailableUnits        = availableUnits
        };
    }

    /// <summary>
    /// Computes each line's amounts in place, then the order's totals as their sums. Example:
    /// quantity 3, unit price 1000, rate 12, discount 10% and tax 9% give CalculatedQuantity 36,
    /// Amount 3000, DiscountAmount 300, AfterDiscountAmount 2700, TaxAmount 243 and TotalAmount
    /// 2943.
    /// </summary>
    private async Task CalculateOrderTotalsAsync(Orders order)
    {
        foreach (var detail in order.OrderDetails)
        {
            var conversionRate = await _unitService.GetConversionRateAsync(
                detail.ProductId, detail.UnitId, detail.MainUnitId);

            detail.CalculatedQuantity = detail.Quantity * conversionRate;
            detail.Amount = detail.Quantity * detail.UnitPrice;

            // Only a positive percent recomputes the discount; with a null or zero percent the
            // line keeps the DiscountAmount it came with, so a typed amount survives.
            if (detail.DiscountPercent is not null && detail.DiscountPercent.Value > 0)
            {
                // Math.Round on a decimal rounds to whole units with midpoint-to-even, so 12.5
                // becomes 12 and 13.5 becomes 14.
                detail.DiscountAmount = Math.Round(detail.Amount * detail.DiscountPercent.Value / 100m);
            }

            detail.AfterDiscountAmount = detail.Amount - detail.DiscountAmount.GetValueOrDefault();
            // Tax is taken on the amount after discount, and a null tax percent counts as zero.
            detail.TaxAmount = Math.Round(
                detail.AfterDiscountAmount.GetValueOrDefault() *
                detail.TaxPercent.GetValueOrDefault() / 100m);
            detail.TotalAmount = detail.AfterDiscountAmount.GetValueOrDefault() + detail.TaxAmount.GetValueOrDefault();
        }

        // The order totals are rebuilt from all lines on every save, so any header totals sent by
        // the caller are overwritten.
        order.Amount = order.OrderDetails.Sum(item => item.Amount);
        order.DiscountAmount = order.OrderDetails.Sum(item => item.DiscountAmount.GetValueOrDefault());
        order.AfterDiscountAmount = order.OrderDetails.Sum(item => item.AfterDiscountAmount.GetValueOrDefault());
        order.TaxAmount = order.OrderDetails.Sum(item => item.TaxAmount.GetValueOrDefault());
        order.TotalAmount = order.OrderDetails.Sum(item => item.TotalAmount);
    }

    /// <summary>
    /// Lists the units a product can be sold in, with rate and price; an unknown product gives an
    /// empty list.
    /// </summary>
    public async Task<List<OrderUnitItem>> GetProductUnitsAsync(
        long productId, long priceTypeId)
    {
        await using var context = _dbContextFactory.CreateDbContext();

        // A single projected query reads the main unit's name and all conversion rows without
        // loading the entities.
        var product = await context.Products
            .Where(p => p.Id == productId)
            .Select(p => new
            {
                p.Id,
                p.UnitId,
                MainUnitName = p.Unit.Name,
                p.DefaultUnitId,
                Units = p.ProductUnitConversions
                    .Select(c => new
                    {
                        c.Unit.Id,
                        c.Unit.Name,
                        c.ConversionRate
                    }).ToList()
            })
            .FirstOrDefaultAsync();

        if (product == null)
            return new List<OrderUnitItem>();

        // Only active prices of the given price type count; ToDictionaryAsync throws if two of
        // them share a unit, so at most one active price per unit and price type is expected.
        var prices = await context.ProductPrices
            .Where(p => p.ProductId == productId
                     && p.PriceTypeId == priceTypeId
                     && p.IsActive)
            .ToDictionaryAsync(p => p.UnitId, p => (decimal?)p.Price);

        // The main unit always comes first with rate 1, and a unit with no price gets 0.
        var list = new List<OrderUnitItem>
        {
            new OrderUnitItem
            {
                UnitId = product.UnitId,
                UnitName = product.MainUnitName ?? string.Empty,
                ConversionRate = 1,
                Price = prices.TryGetValue(product.UnitId, out var mainPrice) ? mainPrice ?? 0 : 0
            }
        };

        // Conversion units follow in the order the query returns them.
        foreach (var unit in product.Units)
        {
            list.Add(new OrderUnitItem
            {
                UnitId = unit.Id,
                UnitName = unit.Name ?? string.Empty,
                ConversionRate = unit.ConversionRate,
                Price = prices.TryGetValue(unit.Id, out var unitPrice) ? unitPrice ?? 0 : 0
            });
        }

        return list;
    }

    /// <summary>
    /// Gives a new form its document number and today's Persian date; SaveOrder draws a number
    /// again only when DocNo is blank, so the number shown is the one saved.
    /// </summary>
    public async Task<(string DocNo, string DocDate)> PrepareForNewOrder()
    {
        await using var context = await _dbContextFactory.CreateDbContextAsync();
        var docNo = await SerialNumberGenerator.GetNextNumberAsync(context, AppEnums.EntityType.Orders, null);
        return (docNo, DateTimeHelper.ToPersianDate(DateTime.Now));
    }

    /// <summary>
    /// Returns null for a missing id in place of the exception LoadOrderAsync would throw; the
    /// order itself is then read in a second context.
    /// </summary>
    public async Task<SaleOrderLoadResult?> GetOrderByIdAsync(long orderId)
    {
        await using var context = await _dbContextFactory.CreateDbContextAsync();
        var exists = await context.Orders.AnyAsync(x => x.Id == orderId);
        if (!exists)
            return null;

        return new SaleOrderLoadResult { Order = await LoadOrderAsync(orderId) };
    }

    /// <summary>
    /// The form asks the user first (userForceDelete is the answer about a posted accounting
    /// document); the delete itself is DeleteSaleOrderAsync.
    /// </summary>
    public async Task<(bool IsSuccess, string Message)> DeleteOrder(Orders order, bool userForceDelete)
    {
        // A null order, or one with no saved id, has nothing to delete.
        if (order == null || order.Id <= 0)
            return (false, "سفارشی برای حذف وجود ندارد");

        // DeleteSaleOrderAsync reports only true or false, so constraint details stay inside its
        // handler and the message here stays generic.
        return await DeleteSaleOrderAsync(order.Id)
            ? (true, $"سفارش شماره {order.DocNo} حذف شد")
            : (false, "حذف سفارش انجام نشد");
    }
    /// <summary>
    /// orderId alone decides between insert (0 or less) and edit, whatever Id the order itself
    /// carries; the saved id comes back with the message.
    /// </summary>
    public async Task<(bool IsSuccess, string Message, long OrderId)> SaveOrder(Orders order, AccountFloat person, long orderId)
    {
        if (order == null)
            return (false, "سفارشی برای ذخیره وجود ندارد", 0);

        await using (var context = await _dbContextFactory.CreateDbContextAsync())
        {
            // The customer: the picked account, else the order's own, else an account of the typed
            // title, else the default customer of the settings.
            long customerId = person?.Id > 0 ? person.Id : order.PersonFloatAccountId;
            // person?.Id > 0 is false for a null person. A title lookup runs only when neither id
            // is set: it matches an active account with a person in the current company whose name
            // equals the trimmed title, and yields 0 when none matches.
            if (customerId <= 0 && !string.IsNullOrWhiteSpace(person?.Title))
            {
                var title = person!.Title.Trim();
                customerId = await context.FloatAccounts
                    .Where(f => f.CompanyId == Session.Current.CompanyId && f.PersonId != null && f.IsActive && f.Name == title)
                    .Select(f => f.Id)
                    .FirstOrDefaultAsync();
            }
            // A 0 from the lookup falls through to the default customer of the settings.
            if (customerId <= 0)
                customerId = AppSettingsHolder.CurrentSettings.DefaultPersonFloatAccountId;
            if (customerId <= 0)
                return (false, "مشتری سفارش را انتخاب کنید", 0);
            order.PersonFloatAccountId = customerId;

            bool isEdit = orderId > 0;
            // On insert the Id is forced to 0 so the database generates the key.
            order.Id = isEdit ? orderId : 0;
            // Only unset header fields are filled, so a reopened order keeps its company, branch,
            // year, date and number.
            if (order.CompanyId <= 0) order.CompanyId = Session.Current.CompanyId;
            if (order.BranchId <= 0) order.BranchId = Session.Current.BranchId;
            if (order.FiscalYearId <= 0) order.FiscalYearId = Session.Current.FiscalYearId;
            if (order.DocDate == default) order.DocDate = DateTime.Now;
            if (string.IsNullOrWhiteSpace(order.DocNo))
                order.DocNo = await SerialNumberGenerator.GetNextNumberAsync(context, AppEnums.EntityType.Orders, null);
            // Audit and status fields are set only on insert; on edit SaveOrderAsync sets the
            // update fields.
            if (!isEdit)
            {
                order.InsertedBy = Session.Current.UserId;
                order.InsertServerDateTime = DateTimeHelper.GetServerDateTime(context);
                order.UpdateVersion = 1;
                order.UniqueId = Guid.NewGuid();
                order.RecordStatusTypeId = AppSettingsHolder.CurrentSettings.AutoConfirmSaleOrder
                    ? (long)AppEnums.RecordStatus.Certain
                    : (long)AppEnums.RecordStatus.Uncertain;
            }
        }

        // Only ids go to the database: the customer object of the form is not an entity of the model.
        order.PersonFloatAccount = null!;
        // Lines are numbered from 1 in their current list order, the order LoadOrderAsync later
        // sorts by.
        int sortIndex = 0;
        foreach (var detail in order.OrderDetails)
        {
            // Lines are replaced as a whole on edit (SaveOrderAsync), so every line is written anew.
            detail.Id = 0;
            // Only ids here too: a reopened line's loaded product and unit (also its main unit; its grid row
            // keeps their code and name) would bring their own copy of this order into the save.
            detail.Product = null!;
            detail.Unit = null!;
            detail.MainUnit = null!;
            // For a new order this is 0; EF gives the lines the generated key because they are
            // inserted through the order's OrderDetails collection.
            detail.OrderId = order.Id;
            detail.SortIndex = ++sortIndex;
            // Lines take the order's company, branch and year only when their own are unset.
            if (detail.CompanyId <= 0) detail.CompanyId = order.CompanyId;
            if (detail.BranchId <= 0) detail.BranchId = order.BranchId;
            if (detail.FiscalYearId <= 0) detail.FiscalYearId = order.FiscalYearId;
        }

        try
        {
            // Validation runs after the defaults are filled, so a defaulted date or customer is
            // what gets checked.
            await ValidateOrderAsync(order);
        }
        catch (Exception ex)
        {
            return (false, ex.Message, 0);
        }

        // A failed save returns only a generic message; the cause is logged or handled inside
        // SaveOrderAsync.
        var (success, id) = await SaveOrderAsync(order, isEditMode: orderId > 0);
        if (!success)
            return (false, "ذخیره سفارش انجام نشد", 0);

        // The id is copied back so the caller's order object matches the saved row.
        order.Id = id;
        return (true, $"سفارش شماره {order.DocNo} ذخیره شد", id);
    }

    /// <summary>
    /// The cash desk of the default cash account of the settings, else the first active cash desk of
    /// the current branch.
    /// </summary>
    public async Task<(bool Status, CashDesks? OpeningCash)> GetOpeningCash()
    {
        await using var context = await _dbContextFactory.CreateDbContextAsync();
        // The query is only composed here; each FirstOrDefaultAsync below runs it, limited to
        // active desks of the session's company and branch.
        var desks = context.CashDesks.AsNoTracking()
            .Where(c => c.IsActive && c.CompanyId == Session.Current.CompanyId && c.BranchId == Session.Current.BranchId);

        var defaultAccountId = AppSettingsHolder.CurrentSettings.DefaultCashDeskFloatAccountId;
        // A default account of 0 or less goes straight to the fallback, and so does a default with
        // no matching desk in this branch.
        var desk = defaultAccountId > 0
            ? await desks.FirstOrDefaultAsync(c => c.FloatAccountId == defaultAccountId)
            : null;
        // The fallback takes the lowest Id, so the same desk is chosen on every call while the
        // data stays the same.
        desk ??= await desks.OrderBy(c => c.Id).FirstOrDefaultAsync();

        // Status only says whether a desk was found.
        return (desk != null, desk);
    }

    /// <summary>
    /// Writes the payment as a settlement row of the order (RefDocNo = order id, DocNo = order number):
    /// source type is the invoice's TransactionTypeId (1 cash, 3 card), source the cash desk.
    /// </summary>
    public async Task<bool> NewCashPayment(long openingCashId, Invoices invoice)
    {
        // A null invoice, a missing desk id, or a zero or negative amount writes nothing.
        if (invoice == null || openingCashId <= 0 || invoice.Amount <= 0)
            return false;

        try
        {
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            var now = DateTime.Now;
            // The settlement is written alone with a single SaveChanges, linked to no invoice and
            // always marked Certain whatever the auto-confirm setting; its dates and insert stamp
            // share one local-clock instant.
            context.InvoiceSettlements.Add(new InvoiceSettlements
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                FiscalYearId = Session.Current.FiscalYearId,
                InvoiceId = null,
                SourceTypeId = invoice.TransactionTypeId,
                SourceId = openingCashId,
                SettlementAmount = invoice.Amount,
                DocNo = invoice.RefDocNoBasedStyle,
                DocDate = now,
                EffectiveDate = now,
                DocReason = $"سفارش فروش {invoice.RefDocNoBasedStyle}",
                Description = $"سفارش {invoice.RefDocNo}، طرف حساب {invoice.AccountId}",
                RecordStatusTypeId = (long)AppEnums.RecordStatus.Certain,
                InsertedBy = Session.Current.UserId,
                InsertServerDateTime = now,
                UpdateVersion = 1,
                UniqueId = Guid.NewGuid()
            });
            await context.SaveChangesAsync();
            return true;
        }
        catch (Exception ex)
        {
            // Any failure is logged with the order number and reported as false.
            AppLogger.LogError(ex, $"پرداخت سفارش {invoice.RefDocNoBasedStyle}");
            return false;
        }
    }

    /// <summary>
    /// Returns the session's fiscal year and the Persian calendar year its start date falls in;
    /// when that year isn't found, FiscalYear is null and the year comes from today's date.
    /// </summary>
    public async Task<(FiscalYears? FiscalYear, int DataYear)> LoadYearData()
    {
        await using var context = await _dbContextFactory.CreateDbContextAsync();
        var fiscalYear = await context.FiscalYears.AsNoTracking()
            .FirstOrDefaultAsync(f => f.Id == Session.Current.FiscalYearId);
        var start = fiscalYear?.StartDate ?? DateTime.Now;
        return (fiscalYear, new System.Globalization.PersianCalendar().GetYear(start));
    }
}
