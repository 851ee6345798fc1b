/*
 * Serves product data to mobile clients. GetProducts runs one query for the active products of a
 * company and branch that still have free stock in the configured warehouse, keeps at most 100
 * ordered by code, then loads their current prices in a second query and chooses a price for each
 * in memory. GetProductUnits lists the main unit, the default unit and other active conversion
 * units of one product, each with its current price. Both actions take as current the active price
 * valid today with the latest start date for each unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Data;
using Belvivex.MobileService.Dtos;
using Belvivex.MobileService.Services;
using Belvivex.MobileService.Filters;
using Belvivex.MobileService.Utilities;

namespace Belvivex.MobileService.Controllers;

[ApiController]
[Route("api/mobile/[controller]")]
[ServiceFilter(typeof(HmacAuthFilter))]
[ServiceFilter(typeof(MobileUserLimitFilter))]
public class ProductsController : ControllerBase
{
    private readonly DBContext _db;
    private readonly SettingsService _settings;

    public ProductsController(DBContext db, SettingsService settings)
    {
        _db = db;
        _settings = settings;
    }

    // ─────────────────────────────────────────────────────────────────────────
    // GET /api/mobile/products?companyId=1&branchId=1&search=keyword
    // Stock, reservations and default unit conversion come from one query,
    // prices are fetched in bulk for the top 100 matches only.
    // ─────────────────────────────────────────────────────────────────────────
    [HttpGet]
    public async Task<IActionResult> GetProducts(
        [FromQuery] long? companyId = null,
        [FromQuery] long? branchId = null,
        [FromQuery] string? search = null)
    {
        // Missing query values fall back to the configured company and branch, while warehouse and
        // price type always come from settings and cannot be chosen by the caller.
        long company = companyId ?? _settings.DefaultCompanyId;
        long branch = branchId ?? _settings.DefaultBranchId;
        long warehouse = _settings.DefaultWarehouseId;
        long priceType = _settings.MobilePriceTypeId;
        // Prices are compared against local midnight, so a price whose EndDate is today still
        // counts as valid.
        DateTime today = DateTime.Now.Date;

        // ── ① Single query: all products + stock + default unit conversion ──
        var query = _db.Products
            .AsNoTracking()
            .Where(p => p.CompanyId == company && p.BranchId == branch && p.IsActive)
            .Select(p => new
            {
                p.Id,
                p.Name,
                p.Code,
                p.Barcode,
                MainUnitId = p.UnitId,
                MainUnitName = p.Unit!.Name,
                p.DefaultUnitId,
                DefaultUnitName = p.DefaultUnit!.Name,

                ConversionRate = p.UnitId == p.DefaultUnitId
                    ? 1m
                    : p.ProductUnitConversions
                        .Where(c => c.UnitId == p.DefaultUnitId && c.IsActive)
                        .Select(c => (decimal?)c.ConversionRate)
                        .FirstOrDefault() ?? 1m,

                // Stock quantity for this warehouse
                StockQuantity = p.Inventory
                    .Where(i => i.WarehouseId == warehouse)
                    .Select(i => i.Quantity)
                    .FirstOrDefault(),

                // Quantity reserved by orders that have not been invoiced yet
                ReservedQty = _db.OrderDetails
                    .Where(d =>
                        d.Order.WarehouseId == warehouse &&
                        d.ProductId == p.Id &&
                        !_db.Invoices.Any(i => i.OrderId == d.OrderId)
                    )
                    .Sum(d => (decimal?)d.CalculatedQuantity) ?? 0m
            })
            .Where(p => p.StockQuantity - p.ReservedQty > 0);

        // Optional search filter
        if (!string.IsNullOrWhiteSpace(search))
        {
            // Name and Code match any substring, Barcode only an exact value; the search is added
            // after the free-stock filter, so an exact barcode still returns nothing when no stock
            // is free.
            query = query.Where(p =>
                p.Name.Contains(search) ||
                p.Code.Contains(search) ||
                p.Barcode == search
            );
        }

        // Order by Code and cap results
        var products = await query
            .OrderBy(p => p.Code)
            .Take(100)
            .ToListAsync();

        // Each row has ConversionRate 1 when the default unit is the main unit or no active
        // conversion exists, and StockQuantity minus uninvoiced reserved quantity above zero. An
        // empty list makes the price query return nothing and the response an empty array.
        var productIds = products.Select(p => p.Id).ToList();

        // ── ② Single query: latest price per product+unit combination ──
        var allPrices = (await _db.ProductPrices
            .AsNoTracking()
            .Where(x =>
                productIds.Contains(x.ProductId) &&
                x.PriceTypeId == priceType &&
                x.IsActive &&
                x.StartDate <= today &&
                (x.EndDate == null || x.EndDate >= today)
            )
            .GroupBy(x => new { x.ProductId, x.UnitId })
            .Select(g => new
            {
                ProductId = g.Key.ProductId,
                UnitId = g.Key.UnitId,
                Price = g.OrderByDescending(x => x.StartDate).First().Price
            })
            .ToListAsync())
            .ToDictionary(x => (x.ProductId, x.UnitId), x => x.Price);

        // ── Map to DTOs ───────────────────────────────────────────────────
        var result = products.Select(p =>
        {
            // Price stays 0 and the flag false when neither the default unit nor the main unit has
            // a positive current price.
            decimal price = 0;
            bool priceFromConversion = false;

            // Try unit from DefaultUnit
            if (allPrices.TryGetValue((p.Id, p.DefaultUnitId), out var exactPrice) && exactPrice > 0)
            {
                // A stored price of zero or below is treated as missing and falls through to the
                // main-unit branch.
                price = exactPrice;
            }
            // Fallback to main unit price * conversion rate
            else if (p.DefaultUnitId != p.MainUnitId &&
                     allPrices.TryGetValue((p.Id, p.MainUnitId), out var mainPrice) && mainPrice > 0)
            {
                // The default-unit price is derived from the main unit: a main-unit price of 2.50
                // with a conversion rate of 12 gives 30.00, and the client is told it was derived.
                price = mainPrice * p.ConversionRate;
                priceFromConversion = true;
            }

            // PriceTypeId is the configured mobile price type, echoed so the client knows which
            // price list was used.
            return new ProductDto
            {
                Id = p.Id,
                Name = p.Name,
                Code = p.Code,
                Barcode = p.Barcode,
                DefaultUnitId = p.DefaultUnitId,
                DefaultUnitName = p.DefaultUnitName,
                MainUnitId = p.MainUnitId,
                MainUnitName = p.MainUnitName,
                ConversionFactor = p.ConversionRate,
                Price = price,
                PriceTypeId = priceType,
                PriceFromConversion = priceFromConversion
            };
        }).ToList();

        return Ok(result);
    }

    // ─────────────────────────────────────────────────────────────────────────
    // GET /api/mobile/products/{productId}/units
    // Optimized: no loading all Inventory/Conversions into memory
    // ─────────────────────────────────────────────────────────────────────────
    [HttpGet("{productId:long}/units")]
    public async Task<IActionResult> GetProductUnits(long productId)
    {
        // The product is looked up by ID alone, and only the unit IDs and names are projected.
        var product = await _db.Products
            .AsNoTracking()
            .Where(p => p.Id == productId)
            .Select(p => new
            {
                p.Id,
                MainUnitId = p.UnitId,
                MainUnitName = p.Unit!.Name,
                p.DefaultUnitId,
                DefaultUnitName = p.DefaultUnit!.Name
            })
            .FirstOrDefaultAsync();

        if (product == null)
            return NotFound(new { message = "Məhsul tapılmadı." });

        long priceType = _settings.MobilePriceTypeId;
        DateTime today = DateTime.Now.Date;

        // Uses the same current-price rule as GetProducts but keyed by unit only; units without an
        // entry get price 0 below.
        var priceDict = await _db.ProductPrices
            .AsNoTracking()
            .Where(x =>
                x.ProductId == productId &&
                x.PriceTypeId == priceType &&
                x.IsActive &&
                x.StartDate <= today &&
                (x.EndDate == null || x.EndDate >= today)
            )
            .GroupBy(x => x.UnitId)
            .Select(g => new
            {
                UnitId = g.Key,
                Price = g.OrderByDescending(x => x.StartDate).First().Price
            })
            .ToDictionaryAsync(x => x.UnitId, x => x.Price);

        var units = new List<ProductUnitDto>();

        // The main unit always comes first with rate 1 and is marked default when the default unit
        // is the same, in which case no separate default entry is added.
        units.Add(new ProductUnitDto
        {
            UnitId = product.MainUnitId,
            UnitName = product.MainUnitName,
            ConversionRate = 1,
            IsDefault = product.DefaultUnitId == product.MainUnitId,
            IsMain = true,
            Price = priceDict.GetValueOrDefault(product.MainUnitId, 0)
        });

        if (product.DefaultUnitId != product.MainUnitId)
        {
            // Falls back to rate 1 when the default unit has no active conversion, which matches
            // the rate GetProducts reports.
            var defaultConversionRate = await _db.ProductUnitConversions
                .AsNoTracking()
                .Where(c => c.ProductId == productId && c.UnitId == product.DefaultUnitId && c.IsActive)
                .Select(c => (decimal?)c.ConversionRate)
                .FirstOrDefaultAsync() ?? 1m;

            units.Add(new ProductUnitDto
            {
                UnitId = product.DefaultUnitId,
                UnitName = product.DefaultUnitName,
                ConversionRate = defaultConversionRate,
                IsDefault = true,
                IsMain = false,
                Price = priceDict.GetValueOrDefault(product.DefaultUnitId, 0)
            });
        }

        // Main and default units are excluded so neither appears twice; each remaining active
        // conversion row becomes its own entry.
        var extraUnits = await _db.ProductUnitConversions
            .AsNoTracking()
            .Where(c =>
                c.ProductId == productId &&
                c.IsActive &&
                c.UnitId != product.MainUnitId &&
                c.UnitId != product.DefaultUnitId
            )
            .Select(c => new
            {
                c.UnitId,
                UnitName = c.Unit!.Name,
                c.ConversionRate
            })
            .ToListAsync();

        // Extra units keep the order in which the database returns them, as the query sets no
        // ordering.
        foreach (var u in extraUnits)
        {
            units.Add(new ProductUnitDto
            {
                UnitId = u.UnitId,
                UnitName = u.UnitName,
                ConversionRate = u.ConversionRate,
                IsDefault = false,
                IsMain = false,
                Price = priceDict.GetValueOrDefault(u.UnitId, 0)
            });
        }

        // The list is ordered main unit, then the default unit when it differs, then the others.
        return Ok(units);
    }
}
