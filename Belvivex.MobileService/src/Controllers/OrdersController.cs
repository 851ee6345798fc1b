/*
 * Serves the mobile order endpoints for submitting, listing by day, reading, editing and deleting
 * orders through the shared database context. Submit and update use the same pricing pipeline. It
 * loads the ordered active products, today's prices for the mobile price type and the active unit
 * conversions in three queries. It then prices each line through unit conversion, price lookup
 * with a main-unit fallback, discount and tax, and sums the rounded line figures into the header.
 * Every action casts the caller's id from HttpContext.Items to long, so it must be stored there
 * before the action runs. Non-admin callers reach only orders they inserted, and update and delete
 * refuse orders that an invoice references.
 */
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.MobileService.Dtos;
using Belvivex.MobileService.Utilities;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.MobileService.Controllers;

/// <summary>
/// Actions resolve under api/mobile/orders, and the context and settings service from the primary
/// constructor are shared by every action of one request.
/// </summary>
[ApiController]
[ServiceFilter(typeof(HmacAuthFilter))]
[ServiceFilter(typeof(Filters.MobileUserLimitFilter))]
[Route("api/mobile/[controller]")]
public class OrdersController(Core.Data.DBContext db, Services.SettingsService settings) : ControllerBase
{
    /// <summary>
    /// Any invalid line ends the request with 400 before anything is added to the context. The
    /// order and its details are inserted only in the save loop at the end.
    /// </summary>
    [HttpPost("submit")]
    public async Task<IActionResult> SubmitOrder([FromBody] OrderDto order)
    {
        // UserId از HttpContext.Items استخراج می‌شود
        var userId = (long)HttpContext.Items[Core.Common.Constants.Headers.MOBILE_USER_ID_KEY]!;

        // اگر ارسال جزئیات نداشت
        if (order.Items == null || !order.Items.Any())
            return BadRequest(Core.Common.Constants.Messages.DOCUMENT_MINIMUM_ONE_DETAIL_REQUIRED);

        // Resolve: از DTO یا default از تنظیمات سیستم
        var companyId    = order.CompanyId    > 0  ? order.CompanyId    : settings.DefaultCompanyId;
        // An id of zero or less falls back to the system default, so BranchId 0 becomes
        // settings.DefaultBranchId. These defaults are used as they are, without a check.
        var branchId     = order.BranchId     > 0  ? order.BranchId     : settings.DefaultBranchId;
        var fiscalYearId = order.FiscalYearId > 0  ? order.FiscalYearId : settings.DefaultFiscalYearId;
        var warehouseId  = order.WarehouseId  > 0  ? order.WarehouseId  : settings.DefaultWarehouseId;
        // The person float account is the only resolved id that is validated: after fallback it
        // must be positive.
        var personFloatAccountId = order.PersonFloatAccountId > 0 ? order.PersonFloatAccountId : settings.DefaultPersonFloatAccountId;
        if (personFloatAccountId <= 0)
            return BadRequest(Core.Common.Constants.Messages.DEFAULT_PERSON_FLOAT_ACCOUNT_NOT_CONFIGURED);

        // The row is loaded only to prove it exists and is active. Only its id ends up on the
        // order.
        var personFloat = await db.FloatAccounts
            .FirstOrDefaultAsync(f => f.Id == personFloatAccountId && f.IsActive);
        if (personFloat == null)
            return BadRequest(Core.Common.Constants.Messages.SELECTED_PERSON_FLOAT_ACCOUNT_INVALID);
        // Prices are matched against the server's local date with no time part, so a price whose
        // StartDate is today already applies.
        var priceTypeId = settings.MobilePriceTypeId;
        var today       = DateTime.Now.Date;

        // همه ProductId های منحصربفرد در سفارش
        var productIds = order.Items.Select(x => x.ProductId).Distinct().ToList();

        // فقط محصولاتی که واقعاً در سفارش هستند - با 1 کوئری Projection
        var products = await db.Products
            .AsNoTracking()
            .Where(p => productIds.Contains(p.Id) && p.IsActive)
            .Select(p => new
            {
                p.Id,
                MainUnitId = p.UnitId,
                p.DefaultUnitId,
                DefaultTaxPercent = p.TaxGroup != null ? p.TaxGroup.TaxRate : (decimal?)0,
                DefaultConversion = p.UnitId == p.DefaultUnitId ? 1m :
                    (p.ProductUnitConversions
                        .Where(c => c.UnitId == p.DefaultUnitId && c.IsActive)
                        .Select(c => (decimal?)c.ConversionRate)
                        .FirstOrDefault() ?? 1)
            })
            .ToDictionaryAsync(p => p.Id);

        // قیمت های محصولاتی که در سفارش هستند - با 1 کوئری Projection (فیلتر ProductId)
        var productPrices = await db.ProductPrices
            .AsNoTracking()
            .Where(p => productIds.Contains(p.ProductId) &&
                        p.PriceTypeId == priceTypeId &&
                        p.IsActive &&
                        p.StartDate <= today &&
                        (p.EndDate == null || p.EndDate >= today))
            .GroupBy(p => new { p.ProductId, p.UnitId })
            .Select(g => new
            {
                g.Key.ProductId,
                g.Key.UnitId,
                Price = g.OrderByDescending(p => p.StartDate).First().Price
            })
            .ToDictionaryAsync(p => (p.ProductId, p.UnitId), p => p.Price);

        // ضریب تبدیل واحد برای همه واحدهای مورد نیاز - با 1 کوئری (فیلتر ProductId)
        var unitConversions = await db.ProductUnitConversions
            .AsNoTracking()
            .Where(c => productIds.Contains(c.ProductId) && c.IsActive)
            .ToListAsync();
        // ToDictionary throws on a repeated (ProductId, UnitId) key, so at most one active
        // conversion per product and unit is allowed. The map is read only for units that are
        // neither the main nor the default unit.
        var unitConversionMap = unitConversions.ToDictionary(c => (c.ProductId, c.UnitId), c => c.ConversionRate);

        // Header totals are summed from the already rounded line figures, so each header total
        // equals the sum of the matching line column.
        decimal totalAmount       = 0;
        decimal totalDiscount     = 0;
        decimal afterDiscountAmt  = 0;
        decimal taxAmount         = 0;

        // The detail list is built once and attached to whichever header the save loop creates.
        var details = new List<Core.Data.Models.OrderDetails>();
        // SortIndex follows request order starting at 1.
        int sortIndex = 1;

        // Lines are not merged, so one product may appear on several lines, each priced on its
        // own.
        foreach (var item in order.Items)
        {
            // A zero or negative quantity rejects the whole order.
            if (item.Quantity <= 0)
                return BadRequest(string.Format(Core.Common.Constants.Messages.MOBILE_ORDER_PRODUCT_QUANTITY_INVALID, item.ProductId));

            // محصول باید در کش باشد (قبلا فیلتر شده)
            if (!products.TryGetValue(item.ProductId, out var product))
                return BadRequest(string.Format(Core.Common.Constants.Messages.MOBILE_ORDER_PRODUCT_NOT_FOUND, item.ProductId));

            // A product missing from the dictionary is unknown or inactive, because the query kept
            // only active rows. A unit of zero or less takes the product's default unit.
            var unitId = item.UnitId > 0 ? item.UnitId : product.DefaultUnitId;

            // ضریب تبدیل به واحد اصلی (MainUnit)
            decimal conversionFactor;
            // The factor gives main units per ordered unit. The main unit gives 1. The default
            // unit uses the projected value, which is 1 when no active conversion row exists. Any
            // other unit needs an active conversion row or the order is rejected. For example, a
            // box of 12 main units ordered 3 times gives CalculatedQuantity 36.
            if (unitId == product.MainUnitId)
                conversionFactor = 1;
            else if (unitId == product.DefaultUnitId)
                conversionFactor = product.DefaultConversion;
            else if (!unitConversionMap.TryGetValue((item.ProductId, unitId), out var cf))
            { return BadRequest(string.Format(Core.Common.Constants.Messages.MOBILE_ORDER_UNIT_CONVERSION_NOT_FOUND_FOR_PRODUCT, unitId, item.ProductId)); }
            else
                conversionFactor = cf;

            // قیمت واحد از پایه قیمت — با fallback به قیمت واحد اصلی ضرب در ضریب تبدیل
            decimal unitPrice = 0;
            // A positive price for the ordered unit wins. Otherwise a positive main-unit price is
            // scaled by the factor, so a main price of 5 with factor 12 gives 60 per box. A zero
            // price counts as missing, and the main unit itself has no fallback.
            if (productPrices.TryGetValue((item.ProductId, unitId), out var unitPriceValue) && unitPriceValue > 0)
                unitPrice = unitPriceValue;
            else if (unitId != product.MainUnitId &&
                     productPrices.TryGetValue((item.ProductId, product.MainUnitId), out var mainPrice) && mainPrice > 0)
                unitPrice = mainPrice * conversionFactor;
            else
                return BadRequest(string.Format(Core.Common.Constants.Messages.MOBILE_ORDER_PRODUCT_PRICE_NOT_DEFINED_FOR_UNIT, item.ProductId, unitId));

            // مبلغ خام = قیمت × مقدار
            var amt = Math.Round(item.Quantity * unitPrice, 2);

            // تخفیف: اگر DiscountAmount داره → اونو استفاده کن؛ وگرنه از DiscountPercent حساب کن
            decimal discPct = 0;
            decimal discAmt = 0;
            // A positive DiscountAmount takes precedence over DiscountPercent. When neither is
            // positive, the line has no discount.
            if (item.DiscountAmount != null && item.DiscountAmount.Value > 0)
            {
                // For example, amt 120 with DiscountAmount 30 gives discPct 25.00.
                discAmt = Math.Round(item.DiscountAmount.Value, 2);
                // The check runs after rounding, so the discount may equal but never exceed the
                // gross amount, which keeps afterDisc at zero or above.
                if (discAmt > amt)
                    return BadRequest(string.Format(Core.Common.Constants.Messages.MOBILE_ORDER_DISCOUNT_EXCEEDS_AMOUNT, item.ProductId));
                // The guard avoids dividing by zero when a tiny quantity times price rounds amt to
                // 0.
                discPct = amt > 0 ? Math.Round(discAmt / amt * 100, 2) : 0;
            }
            else if (item.DiscountPercent != null && item.DiscountPercent.Value > 0)
            {
                // The percent is kept as sent, without rounding, and only values above 100 are
                // rejected. For example, 120 at 10 percent gives a discount of 12.00.
                discPct = item.DiscountPercent.Value;
                if (discPct > 100)
                    return BadRequest(Core.Common.Constants.Messages.DISCOUNT_PERCENT_INVALID);
                discAmt = Math.Round(amt * discPct / 100, 2);
            }

            // بعد از تخفیف
            var afterDisc = amt - discAmt;

            // مالیات: اگر TaxAmount داره → اونو استفاده کن؛ وگرنه از TaxPercent حساب کن
            decimal taxPct = 0;
            decimal taxAmt = 0;
            // A positive TaxAmount is taken as given and the percent is derived back from it, so 9
            // on 90 gives 10.00. The amount is not compared with any rate.
            if (item.TaxAmount != null && item.TaxAmount.Value > 0)
            {
                taxAmt = Math.Round(item.TaxAmount.Value, 2);
                taxPct = afterDisc > 0 ? Math.Round(taxAmt / afterDisc * 100, 2) : 0;
            }
            else
            {
                // The DTO's percent, even an explicit 0, overrides the tax group rate. A product
                // without a tax group projects 0. For example, 90 at 9 percent gives 8.10.
                taxPct = item.TaxPercent ?? product.DefaultTaxPercent ?? 0;
                taxAmt = Math.Round(afterDisc * taxPct / 100, 2);
            }

            // جمع
            var total = afterDisc + taxAmt;

            // مقدار محاسبه شده به واحد اصلی
            var calculatedQty = Math.Round(item.Quantity * conversionFactor, 6);

            // Each line copies the resolved scope ids. Its total is afterDisc plus taxAmt, and its
            // CalculatedQuantity is rounded to six decimals.
            details.Add(new Core.Data.Models.OrderDetails
            {
                CompanyId           = companyId,
                BranchId            = branchId,
                FiscalYearId        = fiscalYearId,
                SortIndex           = sortIndex++,
                ProductId           = item.ProductId,
                UnitId              = unitId,
                MainUnitId          = product.MainUnitId,
                Quantity            = item.Quantity,
                CalculatedQuantity  = calculatedQty,
                UnitPrice           = unitPrice,
                Amount              = amt,
                DiscountPercent     = discPct,
                DiscountAmount      = discAmt,
                AfterDiscountAmount = afterDisc,
                TaxPercent          = taxPct,
                TaxAmount           = taxAmt,
                TotalAmount         = total,
                Description         = item.Description
            });

            totalAmount      += amt;
            totalDiscount    += discAmt;
            afterDiscountAmt += afterDisc;
            taxAmount        += taxAmt;
        }

        // This gives the same value as adding up the line totals, since each line total is that
        // same sum.
        var totalOrderAmount = afterDiscountAmt + taxAmount;

        // شماره سند از آخرین شماره در سرور
        long nextDocNo = (await db.Orders
            .FromSqlRaw(Core.Common.Constants.Queries.ORDERS_GET_MAX_NUMERIC_DOC_NO_BY_SCOPE,
                companyId, branchId, fiscalYearId)
            .Select(o => (long?)Convert.ToInt64(o.DocNo))
            .FirstOrDefaultAsync()).GetValueOrDefault() + 1;

        // The starting number is the scope's numeric maximum plus one, or 1 when the query returns
        // no row. At most five inserts are tried, each with the next number.
        const int maxDocNoRetries = 5;
        for (int attempt = 0; attempt < maxDocNoRetries; attempt++)
        {
            // Each attempt builds a new header around the same details list, with DocNo stored as
            // the number's text and times taken from the server's local clock.
            var orderEntity = new Core.Data.Models.Orders
            {
                CompanyId            = companyId,
                BranchId             = branchId,
                FiscalYearId         = fiscalYearId,
                WarehouseId          = warehouseId,
                PersonFloatAccountId = personFloatAccountId,
                Description          = order.Description,
                MaturityDays         = order.MaturityDays,
                Source               = "MobileAPI",
                InsertedBy           = userId,
                DocNo                = nextDocNo.ToString(),
                DocDate              = DateTime.Now,
                Amount               = totalAmount,
                DiscountAmount       = totalDiscount,
                AfterDiscountAmount  = afterDiscountAmt,
                TaxAmount            = taxAmount,
                TotalAmount          = totalOrderAmount,
                RecordStatusTypeId   = 1,
                InsertServerDateTime = DateTime.Now,
                UpdateVersion        = 1,
                UniqueId             = Guid.NewGuid(),
                OrderDetails         = details
            };

            db.Orders.Add(orderEntity);

            try
            {
                await db.SaveChangesAsync();
                // After a successful save the context has filled orderEntity.Id, and the response
                // reports the DocNo actually used.
                return Ok(new { orderEntity.Id, orderEntity.DocNo, orderEntity.TotalAmount, Items = details.Count, Message = Core.Common.Constants.Messages.MOBILE_ORDER_SUBMITTED_SUCCESSFULLY });
            }
            catch (DbUpdateException ex) when (ex.InnerException is SqlException sqlEx && (sqlEx.Number == 2601 || sqlEx.Number == 2627))
            {
                // The catch treats these two SQL error numbers as a DocNo collision. Detaching the
                // failed header and its lines keeps them from being sent again, and adding the
                // next header brings the same detail objects back into the context.
                foreach (var detail in orderEntity.OrderDetails)
                    db.Entry(detail).State = EntityState.Detached;
                db.Entry(orderEntity).State = EntityState.Detached;
                nextDocNo++;
                // The fifth collision returns 500 instead of retrying. Any other exception leaves
                // the action unhandled.
                if (attempt == maxDocNoRetries - 1) return StatusCode(500, Core.Common.Constants.Messages.ORDER_DOC_NO_COLLISION);
            }
        }

        // This return is reached only if the loop ends without returning, which the last-attempt
        // return rules out while maxDocNoRetries is positive.
        return StatusCode(500, Core.Common.Constants.Messages.ORDER_UNEXPECTED_ERROR);
    }

    /// <summary>
    /// Lists one calendar day's orders, each with customer name, total, time of day and whether any
    /// invoice references it. Admins see every order of that day.
    /// </summary>
    [HttpGet("by-date")]
    public async Task<IActionResult> GetOrdersByDate([FromQuery] DateTime? date = null)
    {
        var userId = (long)HttpContext.Items[Core.Common.Constants.Headers.MOBILE_USER_ID_KEY]!;
        // For an unknown user id FirstOrDefaultAsync yields false, so that caller is treated as a
        // non-admin.
        var accessUserIsAdmin = await db.AccessUser.AsNoTracking()
            .Where(u => u.Id == userId)
            .Select(u => u.IsAdmin)
            .FirstOrDefaultAsync();
        // With no date the server's today is used, and any time part of a given date is dropped.
        var targetDate = date?.Date ?? DateTime.Today;
        var start = targetDate.Date;
        // The window is half-open, from midnight up to but excluding the next midnight.
        var end = start.AddDays(1);

        var query = db.Orders.AsNoTracking()
            .Where(o => o.DocDate >= start && o.DocDate < end);

        if (!accessUserIsAdmin)
        {
            query = query.Where(o => o.InsertedBy == userId);
        }

        // The projection runs in the database. The invoice test is a subquery evaluated per order,
        // and orders without a person account get the unknown-name text.
        var orders = await query
            .OrderByDescending(o => o.DocNo)
            .Select(o => new
            {
                o.Id,
                o.DocNo,
                CustomerName = o.PersonFloatAccount != null ? o.PersonFloatAccount.Name : Core.Common.Constants.Messages.STR_UNKNOWN,
                o.TotalAmount,
                o.DocDate,
                IsInvoiced = db.Invoices.Any(i => i.OrderId == o.Id)
            })
            .ToListAsync();

        // Times are formatted in memory after the query, using the shared short-time format.
        var result = orders.Select(o => new OrderListDto
        {
            Id = o.Id,
            DocNo = o.DocNo,
            CustomerName = o.CustomerName,
            TotalAmount = o.TotalAmount,
            Time = o.DocDate.ToString(Core.Common.Constants.Formats.SHORT_TIME),
            IsInvoiced = o.IsInvoiced
        }).ToList();

        return Ok(result);
    }

    /// <summary>
    /// جزئیات یک سفارش
    /// GET /api/mobile/orders/{id}
    /// </summary>
    [HttpGet("{id:long}")]
    public async Task<IActionResult> GetOrderById(long id)
    {
        var userId = (long)HttpContext.Items[Core.Common.Constants.Headers.MOBILE_USER_ID_KEY]!;
        var accessUserIsAdmin = await db.AccessUser.AsNoTracking()
            .Where(u => u.Id == userId)
            .Select(u => u.IsAdmin)
            .FirstOrDefaultAsync();

        // The access test is part of the same filter, so an order owned by another user looks
        // exactly like a missing one and both give 404. Lines come back in one query with product
        // and unit names.
        var query = db.Orders
            .AsNoTracking()
            .Where(o => o.Id == id && (accessUserIsAdmin || o.InsertedBy == userId))
            .Select(o => new
            {
                o.Id,
                o.DocNo,
                o.PersonFloatAccountId,
                CustomerName = o.PersonFloatAccount.Name,
                o.Description,
                o.DocDate,
                IsInvoiced = db.Invoices.Any(i => i.OrderId == o.Id),
                Items = o.OrderDetails.Select(d => new
                {
                    d.ProductId,
                    ProductName = d.Product.Name,
                    d.UnitId,
                    UnitName = d.Unit.Name,
                    d.Quantity,
                    d.UnitPrice,
                    d.DiscountPercent,
                    d.TaxPercent,
                    d.TotalAmount
                }).ToList()
            });

        var result = await query.FirstOrDefaultAsync();

        if (result == null)
            return NotFound();

        return Ok(result);
    }

    /// <summary>
    /// ویرایش یک سفارش موجود
    /// PUT /api/mobile/orders/{id}
    /// فقط سفارش‌هایی که فاکتور نشده‌اند قابل ویرایش هستند.
    /// </summary>
    [HttpPut("{id:long}")]
    public async Task<IActionResult> UpdateOrder(long id, [FromBody] OrderDto order)
    {
        // Replaces the lines of an accessible, uninvoiced order and recomputes its totals with the
        // same pricing rules as submit. Company, branch, fiscal year, warehouse, person account
        // and DocNo stay as stored.
        var userId = (long)HttpContext.Items[Core.Common.Constants.Headers.MOBILE_USER_ID_KEY]!;
        var accessUserIsAdmin = await db.AccessUser.AsNoTracking()
            .Where(u => u.Id == userId)
            .Select(u => u.IsAdmin)
            .FirstOrDefaultAsync();

        // The order is loaded tracked together with its details, so the old lines can be removed
        // and the header changed in one SaveChanges.
        var existing = await db.Orders
            .Include(o => o.OrderDetails)
            .FirstOrDefaultAsync(o => o.Id == id && (accessUserIsAdmin || o.InsertedBy == userId));

        if (existing == null) return NotFound(Core.Common.Constants.Messages.ORDER_NOT_FOUND);

        // The invoice check runs before the body is validated, so an invoiced order is refused
        // even with an empty item list.
        var invoiced = await db.Invoices.AnyAsync(i => i.OrderId == id);
        if (invoiced) return BadRequest(Core.Common.Constants.Messages.ORDER_CANNOT_EDIT_INVOICED);

        if (order.Items == null || !order.Items.Any())
            return BadRequest(Core.Common.Constants.Messages.DOCUMENT_MINIMUM_ONE_DETAIL_REQUIRED);

        // Prices use today's date rather than the order's DocDate, so an edit can reprice existing
        // lines.
        var priceTypeId = settings.MobilePriceTypeId;
        var today = DateTime.Now.Date;
        var productIds = order.Items.Select(x => x.ProductId).Distinct().ToList();

        // This is the same projection as submit: DefaultConversion is 1 when the default unit is
        // the main unit or has no active conversion row.
        var products = await db.Products
            .AsNoTracking()
            .Where(p => productIds.Contains(p.Id) && p.IsActive)
            .Select(p => new
            {
                p.Id,
                MainUnitId = p.UnitId,
                p.DefaultUnitId,
                DefaultTaxPercent = p.TaxGroup != null ? p.TaxGroup.TaxRate : (decimal?)0,
                DefaultConversion = p.UnitId == p.DefaultUnitId ? 1m :
                    (p.ProductUnitConversions
                        .Where(c => c.UnitId == p.DefaultUnitId && c.IsActive)
                        .Select(c => (decimal?)c.ConversionRate)
                        .FirstOrDefault() ?? 1)
            })
            .ToDictionaryAsync(p => p.Id);

        // For each (product, unit) pair, the price kept is the one with the latest StartDate among
        // the active rows valid today. When two open-ended rows started on different earlier days,
        // the later one's price applies.
        var productPrices = await db.ProductPrices
            .AsNoTracking()
            .Where(p => productIds.Contains(p.ProductId) &&
                        p.PriceTypeId == priceTypeId &&
                        p.IsActive &&
                        p.StartDate <= today &&
                        (p.EndDate == null || p.EndDate >= today))
            .GroupBy(p => new { p.ProductId, p.UnitId })
            .Select(g => new
            {
                g.Key.ProductId,
                g.Key.UnitId,
                Price = g.OrderByDescending(p => p.StartDate).First().Price
            })
            .ToDictionaryAsync(p => (p.ProductId, p.UnitId), p => p.Price);

        var unitConversions = await db.ProductUnitConversions
            .AsNoTracking()
            .Where(c => productIds.Contains(c.ProductId) && c.IsActive)
            .ToListAsync();
        var unitConversionMap = unitConversions.ToDictionary(c => (c.ProductId, c.UnitId), c => c.ConversionRate);

        // The removal is only marked on the context. Any BadRequest below returns before
        // SaveChangesAsync, so the database stays unchanged.
        db.OrderDetails.RemoveRange(existing.OrderDetails);

        decimal totalAmount = 0;
        decimal totalDiscount = 0;
        decimal afterDiscountAmt = 0;
        decimal taxAmount = 0;
        var details = new List<Core.Data.Models.OrderDetails>();
        int sortIndex = 1;

        foreach (var item in order.Items)
        {
            if (item.Quantity <= 0)
                return BadRequest(string.Format(Core.Common.Constants.Messages.MOBILE_ORDER_PRODUCT_QUANTITY_INVALID, item.ProductId));

            if (!products.TryGetValue(item.ProductId, out var product))
                return BadRequest(string.Format(Core.Common.Constants.Messages.MOBILE_ORDER_PRODUCT_NOT_FOUND, item.ProductId));

            // Unit, conversion, price, discount and tax rules below match SubmitOrder line for
            // line, including the rejections.
            var unitId = item.UnitId > 0 ? item.UnitId : product.DefaultUnitId;

            decimal conversionFactor;
            if (unitId == product.MainUnitId)
                conversionFactor = 1;
            else if (unitId == product.DefaultUnitId)
                conversionFactor = product.DefaultConversion;
            else if (!unitConversionMap.TryGetValue((item.ProductId, unitId), out var cf))
            { return BadRequest(string.Format(Core.Common.Constants.Messages.MOBILE_ORDER_UNIT_CONVERSION_NOT_FOUND_FOR_PRODUCT, unitId, item.ProductId)); }
            else
                conversionFactor = cf;

            decimal unitPrice;
            if (productPrices.TryGetValue((item.ProductId, unitId), out var unitPriceValue) && unitPriceValue > 0)
                unitPrice = unitPriceValue;
            else if (unitId != product.MainUnitId &&
                     productPrices.TryGetValue((item.ProductId, product.MainUnitId), out var mainPrice) && mainPrice > 0)
                unitPrice = mainPrice * conversionFactor;
            else
                return BadRequest(string.Format(Core.Common.Constants.Messages.MOBILE_ORDER_PRODUCT_PRICE_NOT_DEFINED_FOR_UNIT, item.ProductId, unitId));

            var amt = Math.Round(item.Quantity * unitPrice, 2);

            decimal discPct = 0;
            decimal discAmt = 0;
            if (item.DiscountAmount != null && item.DiscountAmount.Value > 0)
            {
                discAmt = Math.Round(item.DiscountAmount.Value, 2);
                if (discAmt > amt)
                    return BadRequest(string.Format(Core.Common.Constants.Messages.MOBILE_ORDER_DISCOUNT_EXCEEDS_AMOUNT, item.ProductId));
                discPct = amt > 0 ? Math.Round(discAmt / amt * 100, 2) : 0;
            }
            else if (item.DiscountPercent != null && item.DiscountPercent.Value > 0)
            {
                discPct = item.DiscountPercent.Value;
                if (discPct > 100)
                    return BadRequest(Core.Common.Constants.Messages.DISCOUNT_PERCENT_INVALID);
                discAmt = Math.Round(amt * discPct / 100, 2);
            }

            var afterDisc = amt - discAmt;

            decimal taxPct = 0;
            decimal taxAmt = 0;
            if (item.TaxAmount != null && item.TaxAmount.Value > 0)
            {
                taxAmt = Math.Round(item.TaxAmount.Value, 2);
                taxPct = afterDisc > 0 ? Math.Round(taxAmt / afterDisc * 100, 2) : 0;
            }
            else
            {
                taxPct = item.TaxPercent ?? product.DefaultTaxPercent ?? 0;
                taxAmt = Math.Round(afterDisc * taxPct / 100, 2);
            }

            var total = afterDisc + taxAmt;
            var calculatedQty = Math.Round(item.Quantity * conversionFactor, 6);

            // Lines take their scope from the stored order, so scope ids sent with an update are
            // ignored.
            details.Add(new Core.Data.Models.OrderDetails
            {
                CompanyId           = existing.CompanyId,
                BranchId            = existing.BranchId,
                FiscalYearId        = existing.FiscalYearId,
                SortIndex           = sortIndex++,
                ProductId           = item.ProductId,
                UnitId              = unitId,
                MainUnitId          = product.MainUnitId,
                Quantity            = item.Quantity,
                CalculatedQuantity  = calculatedQty,
                UnitPrice           = unitPrice,
                Amount              = amt,
                DiscountPercent     = discPct,
                DiscountAmount      = discAmt,
                AfterDiscountAmount = afterDisc,
                TaxPercent          = taxPct,
                TaxAmount           = taxAmt,
                TotalAmount         = total,
                Description         = item.Description
            });

            totalAmount += amt;
            totalDiscount += discAmt;
            afterDiscountAmt += afterDisc;
            taxAmount += taxAmt;
        }

        var totalOrderAmount = afterDiscountAmt + taxAmount;
        // Description is overwritten even when the DTO's value is null. MaturityDays is not
        // touched.
        existing.Description = order.Description;
        existing.Amount = totalAmount;
        existing.DiscountAmount = totalDiscount;
        existing.AfterDiscountAmount = afterDiscountAmt;
        existing.TaxAmount = taxAmount;
        existing.TotalAmount = totalOrderAmount;
        existing.UpdateServerDateTime = DateTime.Now;
        // UpdateVersion goes up by one per saved edit, and UpdateServerDateTime uses the server's
        // local clock.
        existing.UpdateVersion++;
        // Assigning the new list replaces the navigation, and the old rows were already marked for
        // deletion.
        existing.OrderDetails = details;

        // Deletions, header changes and new lines are saved together. DocNo does not change, so no
        // collision retry is involved.
        await db.SaveChangesAsync();
        return Ok(new { Message = Core.Common.Constants.Messages.MOBILE_ORDER_UPDATED });
    }

    /// <summary>
    /// حذف یک سفارش — فقط اگر فاکتور نداشته باشد
    /// DELETE /api/mobile/orders/{id}
    /// </summary>
    [HttpDelete("{id:long}")]
    public async Task<IActionResult> DeleteOrder(long id)
    {
        // Deletes an accessible, uninvoiced order with its lines. A missing id and another user's
        // order both give 404.
        var userId = (long)HttpContext.Items[Core.Common.Constants.Headers.MOBILE_USER_ID_KEY]!;
        var accessUserIsAdmin = await db.AccessUser.AsNoTracking()
            .Where(u => u.Id == userId)
            .Select(u => u.IsAdmin)
            .FirstOrDefaultAsync();

        var existing = await db.Orders
            .Include(o => o.OrderDetails)
            .FirstOrDefaultAsync(o => o.Id == id && (accessUserIsAdmin || o.InsertedBy == userId));

        if (existing == null) return NotFound(Core.Common.Constants.Messages.ORDER_NOT_FOUND);

        // بررسی عدم وجود فاکتور
        var invoiced = await db.Invoices.AnyAsync(i => i.OrderId == id);
        if (invoiced) return BadRequest(Core.Common.Constants.Messages.ORDER_CANNOT_DELETE_INVOICED);

        // The lines are marked for removal explicitly alongside the header, so one SaveChanges
        // deletes both.
        db.OrderDetails.RemoveRange(existing.OrderDetails);
        db.Orders.Remove(existing);
        await db.SaveChangesAsync();

        return Ok(new { Message = Core.Common.Constants.Messages.MOBILE_ORDER_DELETED });
    }
}
