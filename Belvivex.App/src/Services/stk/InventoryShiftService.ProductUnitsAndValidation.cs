/*
 * Lists the units and prices a shift line can choose for a product, and saves an inventory shift
 * between two warehouses once it passes validation. GetProductUnits reads the product's main unit
 * and its conversion units, then matches them against active prices for one price type, keyed by
 * unit. Shift calls ValidationShift first, which throws InvalidOperationException at the first
 * broken rule, and only then inserts and saves the model. Each method creates and disposes its own
 * context from the factory, so no context is shared between calls.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Acc;
using Belvivex.App.ViewModels.Stk;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Services.stk
{
    public partial class InventoryShiftService : IInventoryShiftService
    {
        /// <summary>
        /// Returns the main unit first, with rate 1, followed by each conversion unit. A unit with
        /// no active price gets 0. An unknown productId yields an empty list rather than an error.
        /// </summary>
        public async Task<List<ShiftUnitItem>> GetProductUnits(long productId, long priceTypeId)
        {
            {
                using var context = _dbContextFactory.CreateDbContext();
                var exUnits = await context.Products
                    .Where(p => p.Id == productId)
                    .Select(p => new
                    {
                        p.Id,
                        p.UnitId,
                        MainUnitName = p.Unit.Name,
                        Units = p.ProductUnitConversions.Select(u => new { u.Unit.Id, u.Unit.Name, u.ConversionRate }).ToList()
                    })
                    .FirstOrDefaultAsync();

                if (exUnits is null)
                    return new List<ShiftUnitItem>();


                // The dictionary is keyed by unit, so two active prices for the same unit, product
                // and price type would make ToDictionaryAsync throw.
                var exPrices = await context.ProductPrices
                    .Where(p => p.ProductId == productId && p.PriceTypeId == priceTypeId && p.IsActive == true)
                    .ToDictionaryAsync(p => p.UnitId, p => (decimal?)p.Price);


                // The main unit is the base with rate 1, and conversion rates are relative to it.
                // A null unit name falls back to the literal "Files.none".
                var list = new List<ShiftUnitItem>()
                {
                    new ShiftUnitItem() { UnitId = exUnits.UnitId, UnitName = exUnits.MainUnitName ?? "Files.none", ConversionRate=1 , Price = exPrices.TryGetValue(exUnits.UnitId, out var pric) ? pric.GetValueOrDefault() : 0 }
                };
                foreach (var item in exUnits.Units)
                    list.Add(new ShiftUnitItem() { UnitId = item.Id, UnitName = item.Name ?? "Files.none", ConversionRate = item.ConversionRate, Price = exPrices.TryGetValue(item.Id, out var pr) ? pr.GetValueOrDefault() : 0 });

                return list;

            }
        }

        /// <summary>
        /// Validation runs before any context is created, so a rejected model never touches the
        /// database. The entity returned is the one tracked by the now-disposed context.
        /// </summary>
        public async Task<InventoryShifts> Shift(InventoryShifts model)
        {
            await ValidationShift(model);

            {
                using var context = _dbContextFactory.CreateDbContext();
                var result = await context.InventoryShifts.AddAsync(model);
                await context.SaveChangesAsync();
                return result.Entity;
            }



        }
        /// <summary>
        /// Checks run in a fixed order: header fields first, then the fiscal year and duplicates,
        /// then each detail. The first failure aborts, and nothing here reads the database.
        /// </summary>
        async Task ValidationShift(InventoryShifts model)
        {
            if (model is null)
                throw new InvalidOperationException(ShiftTexts.None);
            if (model.SourceWarehouseId <= 0)
                throw new InvalidOperationException(ShiftTexts.InvalidSourceWarehouseId);
            if (model.DestinationWarehouseId <= 0)
                throw new InvalidOperationException(ShiftTexts.InvalidDestinationWarehouseId);
            if (model.SourceWarehouseId == model.DestinationWarehouseId)
                throw new InvalidOperationException(ShiftTexts.SourceWarehouseCannotBeSameAsDestinationWarehouse);
            // default(DateTime) and DateTime.MinValue are the same value, so both tests reject
            // only an unset date.
            if (model.DocDate == default(DateTime) || model.DocDate == DateTime.MinValue)
                throw new InvalidOperationException(ShiftTexts.InvalidDocDate);

            if (model.InventoryShiftDetails is null || !model.InventoryShiftDetails.Any())
                throw new InvalidOperationException(ShiftTexts.MissingShiftItems);


            // Both fiscal-year bounds are inclusive. The message shows them as Persian dates.
            if (model.DocDate < Session.Current.FiscalYearStartDate || model.DocDate > Session.Current.FiscalYearEndDate)
                throw new InvalidOperationException($"{ShiftTexts.DocDateMustWithinCurrentFiscalYear} {DateTimeHelper.ToPersianDate(Session.Current.FiscalYearStartDate)} {ShiftTexts.And} {DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate)}");

            // A product may appear only once, even with different units; for example, two lines
            // for product 7 are rejected. This runs before the per-item checks, so two lines with
            // ProductId 0 get the duplicate message.
            if (model.InventoryShiftDetails.GroupBy(p => p.ProductId).Where(x => x.Count() > 1).Select(m => m.Key).ToList().Any())
                throw new InvalidOperationException(ShiftTexts.DuplicateProductInShiftItems);



            // Each message after the first appends the offending ProductId followed by the colon
            // text.
            foreach (var item in model.InventoryShiftDetails)
            {
                if (item.ProductId <= 0)
                    throw new InvalidOperationException(ShiftTexts.InvalidProductId);
                if (item.UnitId <= 0)
                    throw new InvalidOperationException($"{ShiftTexts.InvalidUnitIdForProduct}{item.ProductId}{ShiftTexts.Colon}");
                if (item.MainUnitId <= 0)
                    throw new InvalidOperationException($"{ShiftTexts.InvalidMainUnitIdForProduct}{item.ProductId}{ShiftTexts.Colon}");
                if (item.Quantity <= 0)
                    throw new InvalidOperationException($"{ShiftTexts.ProductQuantityCannotBeLessThanOrEqualZero}{item.ProductId}{ShiftTexts.Colon}");
                if (item.CalculatedQuantity <= 0)
                    throw new InvalidOperationException($"{ShiftTexts.ProductCalculatedQuantityCannotBeLessThanOrEqualZero}{item.ProductId}{ShiftTexts.Colon}");
            }

            await Task.CompletedTask;

        }

    }
}
