/*
 * Sets up inventory-shift documents and builds the product and unit lists used to pick what to
 * move between two warehouses. A new shift gets the session's company, branch and fiscal year, the
 * two warehouse ids, a generated document number and audit fields. SaveInventoryShiftAsync then
 * rejects a document number already used in the same company and fiscal year. Stored detail rows
 * are renumbered and turned into view models, using product and unit lists loaded once. The
 * available-unit lookups keep only product-unit pairs that have balances in both warehouses, and
 * the batch variant also splits products by serial and expiry data read from stock batches.
 */
using Belvivex.App.Dtos;
using Belvivex.App.ViewModels.Stk;
using Belvivex.App.Utilities.Ops;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Belvivex.App.Services.stk
{
    /// <summary>
    /// Service for managing InventoryShifts.
    /// Provides comprehensive CRUD operations and business logic.
    /// </summary>
    public partial class InventoryShiftService : IInventoryShiftService
    {
        #region Public Methods

        /// <summary>
        /// Validates that the document number of an InventoryShifts record is unique
        /// within the current company and fiscal year.
        /// </summary>
        public async Task SaveInventoryShiftAsync(Belvivex.Core.Data.Models.InventoryShifts inventoryShift, DBContext context)
        {
            // A blank or whitespace DocNo skips the check entirely, so such a record is never
            // rejected here.
            if (string.IsNullOrWhiteSpace(inventoryShift.DocNo))
            {
                return;
            }

            // The query excludes the record's own Id, so re-saving an existing shift does not
            // clash with itself. A new shift with Id 0 is compared against every stored shift in
            // the session's company and fiscal year.
            var exists = await context.InventoryShifts
                .AnyAsync(e => e.DocNo == inventoryShift.DocNo &&
                          e.CompanyId == Session.Current.CompanyId &&
                          e.FiscalYearId == Session.Current.FiscalYearId &&
                          e.Id != inventoryShift.Id);

            // Rejection is signalled only by the exception. A unique number simply returns, and
            // nothing is written to the context here.
            if (exists)
            {
                throw new InvalidOperationException($"Document '{inventoryShift.DocNo}' already exists. Please use a different Document No.");
            }
        }

        /// <summary>
        /// Initializes an InventoryShifts instance with default values.
        /// </summary>
        public async Task CreateNewInventoryShiftAsync(Belvivex.Core.Data.Models.InventoryShifts inventoryShift, long sourceWarehouseId, long destinationWarehouseId, DBContext context)
        {
            // Only the shift itself is null-checked. A null context would surface later, at the
            // serial-number or server-time call.
            if (inventoryShift == null) throw new ArgumentNullException(nameof(inventoryShift));
            // Resetting Id to 0 makes the later uniqueness check in SaveInventoryShiftAsync
            // compare against all existing records rather than excluding one.
            inventoryShift.Id = 0;

            // Any detail rows already attached are kept. A list is created only when none exists,
            // so callers can add details without a null check.
            if (inventoryShift.InventoryShiftDetails == null)
            {
                inventoryShift.InventoryShiftDetails = new List<Belvivex.Core.Data.Models.InventoryShiftDetails>();
            }

            // Set default values
            inventoryShift.CompanyId = Dtos.Session.Current.CompanyId;
            // Company, branch and fiscal year all come from the current session. The uniqueness
            // check reads the same session values, so both must run under the same session.
            inventoryShift.BranchId = Dtos.Session.Current.BranchId;
            inventoryShift.FiscalYearId = Dtos.Session.Current.FiscalYearId;
            inventoryShift.RecordStatusTypeId = 1; // Active status

            // Shift warehouse defaults
            inventoryShift.SourceWarehouseId = sourceWarehouseId;
            // Both warehouse ids are stored as given. No check is made here that they differ or
            // exist.
            inventoryShift.DestinationWarehouseId = destinationWarehouseId;

            // Set document number
            inventoryShift.DocNo = await Utilities.Ops.SerialNumberGenerator.GetNextNumberAsync
                (context, AppEnums.EntityType.InventoryShifts);

            // DocDate uses the local machine clock, while InsertServerDateTime below is read
            // through the context, so the two values can differ.
            inventoryShift.DocDate = DateTime.Now;
            // Description is set to empty rather than left null.
            inventoryShift.Description = string.Empty;

            // Set audit fields
            inventoryShift.InsertedBy = Dtos.Session.Current.UserId;
            // The insert time comes from DateTimeHelper using the same context that produced the
            // document number.
            inventoryShift.InsertServerDateTime = Utilities.Helpers.DateTimeHelper.GetServerDateTime(context);

            // UpdateVersion starts at 1 for a new record, and a fresh Guid is assigned on every
            // call.
            inventoryShift.UpdateVersion = 1;
            // Set unique identifier
            inventoryShift.UniqueIdentifierValue = Guid.NewGuid();
        }

        #endregion

        #region Additional Helper Methods

        /// <summary>
        /// Gets the product name by its ID for display purposes.
        /// Used in audit trail and logging.
        /// </summary>
        /// <param name="productId">Product ID</param>
        /// <param name="context">Database context</param>
        /// <returns>Product name or ID as string if not found</returns>
        private async Task<string> GetProductNameAsync(long productId, DBContext context)
        {
            // Only the Name column is projected, so the product row itself is not loaded.
            var productName = await context.Products
                .Where(p => p.Id == productId)
                .Select(p => p.Name)
                .FirstOrDefaultAsync();

            // A missing product falls back to the id as text. For example, productId 17 with no
            // match returns "17".
            return productName ?? productId.ToString();
        }


        /// <summary>
        /// Gets a unit-specific display name based on product's unit settings.
        /// </summary>
        private string GetUnitSpecificDisplayName(Belvivex.Core.Data.Models.Units unit, Belvivex.Core.Data.Models.Products? product, string protocol, string baseUrl)
        {
            // A missing unit yields the literal "Units" and never reaches CreateNameWithImage.
            if (unit == null) return "Units";
            // Without a product, only the unit's own image flag and path are passed.
            if (product == null) return CreateNameWithImage(unit.Name, unit.ShowImageInDocuments, unit.ImagePath, protocol, baseUrl, false);

            // A unit with no RefUnitId takes the product's reference-unit image settings.
            if (unit.RefUnitId == null)
            {
                return CreateNameWithImage(unit.Name, product.ShowReferenceUnitImageInDocuments, product.ReferenceUnitImage, protocol, baseUrl, false);
            }
            else if (unit.IntegerDecimalRelation == 1)
            {
                // When IntegerDecimalRelation is 1, IsMainUnit 1 picks the product's first
                // inventory-unit image.
                if (unit.IsMainUnit == 1)
                {
                    return CreateNameWithImage(unit.Name, product.ShowInventoryUnitImage1InDocuments, product.InventoryUnitImage1, protocol, baseUrl, false);
                }
                // IsMainUnit 0 picks the second inventory-unit image. Any other IsMainUnit value
                // falls through to the unit's own image.
                if (unit.IsMainUnit == 0)
                {
                    return CreateNameWithImage(unit.Name, product.ShowInventoryUnitImage2InDocuments, product.InventoryUnitImage2, protocol, baseUrl, false);
                }
                // Fallback for relation 1 when IsMainUnit is neither 1 nor 0.
                return CreateNameWithImage(unit.Name, unit.ShowImageInDocuments, unit.ImagePath, protocol, baseUrl, false);
            }
            else if (unit.IntegerDecimalRelation == 0)
            {
                // Relation 0 always uses the product's second inventory-unit image, whatever
                // IsMainUnit holds.
                return CreateNameWithImage(unit.Name, product.ShowInventoryUnitImage2InDocuments, product.InventoryUnitImage2, protocol, baseUrl, false);
            }
            
            // Any other IntegerDecimalRelation value uses the unit's own image settings. Every
            // branch passes false as the last argument.
            return CreateNameWithImage(unit.Name, unit.ShowImageInDocuments, unit.ImagePath, protocol, baseUrl, false);
        }

        /// <summary>
        /// Converts shift detail to view model with all related data.
        /// </summary>
        private async Task<InventoryShiftDetailViewModel> ConvertToViewModelAsync(
            Belvivex.Core.Data.Models.InventoryShiftDetails shiftDetail,
            List<Belvivex.Core.Data.Models.Products> products,
            List<Belvivex.Core.Data.Models.Units> units,
            long serialNo)
        {
            // Every failure, including the null check below and a null BaseUrl, is rethrown as a
            // plain Exception with a prefixed message and the original as inner exception.
            try
            {
                if (shiftDetail == null)
                    throw new ArgumentNullException(nameof(shiftDetail));

                // Product and unit are looked up in the preloaded lists, not the database. Ids
                // missing from the lists give null, which becomes empty names and the "Units"
                // display name.
                var product = products.FirstOrDefault(p => p.Id == shiftDetail.ProductId);
                var unit = units.FirstOrDefault(u => u.Id == shiftDetail.UnitId);

                var baseUrl = Session.Current.BaseUrl;
                var protocol = baseUrl.Contains("localhost") || baseUrl.Contains("127.0.0.1") ? "http" : "https";

                // Null foreign keys on the detail become 0 in the view model.
                // DisplayReferencedName always uses the unit's own image settings, while
                // DisplayName goes through the product-aware rules.
                return new InventoryShiftDetailViewModel
                {
                    Id = shiftDetail.Id,
                    ShiftMasterId = shiftDetail.ShiftMasterId ?? 0,
                    SerialNo = serialNo,
                    ProductId = shiftDetail.ProductId ?? 0,
                    UnitId = shiftDetail.UnitId ?? 0,
                    DisplayReferencedName = CreateNameWithImage(unit?.Name, unit?.ShowImageInDocuments ?? 0, unit?.ImagePath, protocol, baseUrl, false),
                    ProductName = product?.Name ?? string.Empty,
                    UnitName = unit?.Name ?? string.Empty,
                    DisplayName = GetUnitSpecificDisplayName(unit, product, protocol, baseUrl)
                };
            }
            catch (Exception ex)
            {
                throw new Exception($"Failed to convert shift detail to view model: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Gets the list of inventory shifts with product and unit details for the specific shift.
        /// </summary>
        public async Task<List<InventoryShiftDetailViewModel>> GetInventoryShiftsDetailsAsync(Belvivex.Core.Data.Models.InventoryShifts inventoryShift, DBContext context)
        {
            // Preload lookup data once to avoid N+1 queries
            var products = await context.Products
                .Include(p => p.Unit)
                .AsNoTracking()
                .ToListAsync();

            // All units are loaded, including inactive ones, unlike the available-unit lookups,
            // which keep only IsActive units.
            var units = await context.Units
                .AsNoTracking()
                .ToListAsync();

            // The result keeps the order of the loop below, one view model per detail row.
            var viewModel = new List<InventoryShiftDetailViewModel>();
            // Numbering restarts at 1 and ignores the stored SerialNo values.
            long serialNo = 1;

            // Rows are sorted by stored SerialNo, then Id. For example, rows (SerialNo 5, Id 10),
            // (2, 8), (2, 9) come out as Id 8, 9, 10 and are numbered 1, 2, 3.
            foreach (var dtl in inventoryShift.InventoryShiftDetails.OrderBy(d => d.SerialNo).ThenBy(d => d.Id))
            {
                // Each row is converted in turn. An exception from one row stops the whole list.
                var itemViewModel = await ConvertToViewModelAsync(dtl, products, units, serialNo);
                viewModel.Add(itemViewModel);
                serialNo++;
            }
            return viewModel;
        }


        /// <summary>
        /// Both warehouses are read through the same helper with includeZero: true, and a
        /// product-unit pair survives only if it appears in both results. The result is one item
        /// per product, ordered by name.
        /// </summary>
        public async Task<List<ShiftUnitItem>> GetAvailableProductUnitsAsync(long sourceWarehouseId, long destinationWarehouseId, DBContext context)
        {
            // Get current stock: only products that EXIST in source warehouse
            var sourceBalances = await InventoryHelper.GetBalancesForWarehouseAndAncestorsAsync(context, sourceWarehouseId, includeZero: true);

            // Get destination balances to only show products that exist there too
            var destBalances = await InventoryHelper.GetBalancesForWarehouseAndAncestorsAsync(context, destinationWarehouseId, includeZero: true);
            // The map is keyed by the (ProductId, UnitId) pair. ToDictionary throws
            // ArgumentException if the destination balances contain the same pair twice. Only the
            // keys are consulted below.
            var destBalanceMap = destBalances.ToDictionary(b => (b.ProductId, b.UnitId), b => b.TotalQuantity);

            // Group by product, and for each unit in units, check if product has stock
            var units = await context.Units.Where(u => u.IsActive).AsNoTracking().ToListAsync();
            // Products are grouped by id. Each group holds the name from the first balance seen
            // and the units that passed all filters.
            var productDict = new Dictionary<long, (string ProductName, List<ShiftUnit> Units)>();

            // Balances are visited in the order the helper returns them. That order fixes the unit
            // order inside each product's string.
            foreach (var balance in sourceBalances)
            {
                // Skip if destination doesn't have this product+unit combination
                if (!destBalanceMap.ContainsKey((balance.ProductId, balance.UnitId))) continue;

                // The first balance for a product creates its entry, even if none of its units
                // later pass the active-unit lookup.
                if (!productDict.ContainsKey(balance.ProductId))
                    productDict[balance.ProductId] = (balance.ProductName, new List<ShiftUnit>());

                // Get unit info from pre-loaded list
                var unit = units.FirstOrDefault(u => u.Id == balance.UnitId);
                // Units that are inactive or missing from the loaded list are dropped silently,
                // which can leave a product with an empty unit list.
                if (unit != null)
                {
                    // Reference is the literal "ReferenceUnit" for a unit without RefUnitId and
                    // the unit's own name otherwise.
                    var unitDisplayName = unit.RefUnitId == null ? "ReferenceUnit" : unit.Name;
                    productDict[balance.ProductId].Units.Add(new ShiftUnit
                    {
                        ProductId = balance.ProductId,
                        UnitId = balance.UnitId,
                        UnitName = unit.Name,
                        Reference = unitDisplayName
                    });
                }
            }

            // Transform into flat list with product info and ProductsUnitsString
            // Extract unit codes for the string
            var items = productDict.Where(p => p.Value.Units.Count > 0).Select(p => new ShiftUnitItem
            {
                ProductId = p.Key,
                ProductName = p.Value.ProductName,
                ProductsUnitsString = ($"{p.Key}_{string.Join(",", p.Value.Units.Select(u => u.UnitId))}")
            }).OrderBy(p => p.ProductName).ToList();

            // Products whose unit list stayed empty are excluded. ProductsUnitsString joins the
            // product id and unit ids; for example, product 42 with units 3 and 7 gives "42_3,7".
            return items;
        }


        /// <summary>
        /// Starts with the same two-warehouse filtering as GetAvailableProductUnitsAsync, then
        /// splits each product into serial and non-serial items. Serial items come first in the
        /// result, each group ordered by product name.
        /// </summary>
        public async Task<List<ShiftUnitItem>> GetAvailableProductUnitsWithBatchAsync(long sourceWarehouseId, long destinationWarehouseId, DBContext context)
        {
            // Get current stock: only products that EXIST in source warehouse
            var sourceBalances = await InventoryHelper.GetBalancesForWarehouseAndAncestorsAsync(context, sourceWarehouseId, includeZero: true);

            // Get destination balances to only show products that exist there too
            var destBalances = await InventoryHelper.GetBalancesForWarehouseAndAncestorsAsync(context, destinationWarehouseId, includeZero: true);
            // Same pair-keyed map as the simpler lookup, with the same rule that a repeated pair
            // in destination balances makes ToDictionary throw.
            var destBalanceMap = destBalances.ToDictionary(b => (b.ProductId, b.UnitId), b => b.TotalQuantity);

            // Group by product, and for each unit, check if product has stock
            var units = await context.Units.Where(u => u.IsActive).AsNoTracking().ToListAsync();
            // The ShiftUnit objects stored here are reused and modified in place by the branches
            // below.
            var productDict = new Dictionary<long, (string ProductName, List<ShiftUnit> Units)>();

            // This filtering loop matches GetAvailableProductUnitsAsync step for step, so a change
            // to one may need mirroring in the other.
            foreach (var balance in sourceBalances)
            {
                // Pairs missing from the destination are skipped before any product entry is
                // created.
                if (!destBalanceMap.ContainsKey((balance.ProductId, balance.UnitId))) continue;

                // As in the simpler lookup, the first balance seen fixes the product name.
                if (!productDict.ContainsKey(balance.ProductId))
                    productDict[balance.ProductId] = (balance.ProductName, new List<ShiftUnit>());

                // Inactive or unknown units are skipped, which can leave a product with no units.
                var unit = units.FirstOrDefault(u => u.Id == balance.UnitId);
                if (unit != null)
                {
                    // Same Reference rule as the simpler lookup: "ReferenceUnit" when RefUnitId is
                    // null.
                    var unitDisplayName = unit.RefUnitId == null ? "ReferenceUnit" : unit.Name;
                    productDict[balance.ProductId].Units.Add(new ShiftUnit
                    {
                        ProductId = balance.ProductId,
                        UnitId = balance.UnitId,
                        UnitName = unit.Name,
                        Reference = unitDisplayName
                    });
                }
            }

            // Fetch HasSerial and HasExpiryDate for these products
            var productIds = productDict.Keys.ToList();
            // A single query fetches the serial and expiry flags for all surviving products,
            // projecting only the three needed columns.
            var products = await context.Products.AsNoTracking()
                .Where(p => productIds.Contains(p.Id))
                .Select(p => new { p.Id, p.HasSerial, p.HasExpiryDate })
                .ToListAsync();
            // The flags are stored as integers and become true only when equal to 1. Any other
            // value counts as false.
            var productFlags = products.ToDictionary(p => p.Id, p => (p.HasSerial == 1, p.HasExpiryDate == 1));

            // Transform into flat list with batch support
            // IMPORTANT: Each unit is kept as a SEPARATE ShiftUnitItem to prevent
            // the Telerik ComboBox from sharing the same collection across rows
            var items = new List<ShiftUnitItem>();
            // Non-serial items and serial items are gathered separately so they can be sorted and
            // appended in two blocks.
            var productsWithoutSerial = new List<ShiftUnitItem>();
            // CollectSerialItems fills this list for products flagged with serials.
            var productsWithSerial = new List<ShiftUnitItem>();

            // Products go through the dictionary in insertion order. The final OrderBy is stable,
            // so items of the same product keep that order.
            foreach (var kvp in productDict)
            {
                // Products left with no units produce no items.
                if (kvp.Value.Units.Count == 0) continue;

                // A product not returned by the flag query is treated as having neither serials
                // nor expiry.
                var flags = productFlags.GetValueOrDefault(kvp.Key, (false, false));
                var hasSerial = flags.Item1;
                var hasExpiry = flags.Item2;

                // Only products flagged HasSerial load batches through the warehouse-hierarchy
                // helper, once per product.
                if (hasSerial)
                {
                    // PRODUCTS WITH SERIAL: one entry per (unit, serial) combination
                    // Further split into "with expiry" and "without expiry" groups
                    var batches = await InventoryHelper.GetBatchesForWarehouseHierarchyAsync(
                        context, sourceWarehouseId, kvp.Key);

                    // With no batch rows at all, the serial product is listed like a non-serial
                    // one.
                    if (batches.Count == 0)
                    {
                        // No batch data, treat as without serial
                        foreach (var unit in kvp.Value.Units)
                        {
                            // The shared units are reset to non-serial defaults, but only a copy
                            // of the first unit goes into this item's Units list.
                            unit.HasSerial = false;
                            unit.HasExpiryDate = hasExpiry;
                            unit.ExpiryDate = null;
                            unit.SerialNumber = string.Empty;
                        }

                        // ProductsUnitsString still lists every unit id, or is empty when the
                        // product's expiry flag is set, even though Units holds only the first
                        // unit.
                        productsWithoutSerial.Add(new ShiftUnitItem
                        {
                            ProductId = kvp.Key,
                            ProductName = kvp.Value.ProductName,
                            HasSerial = false,
                            HasExpiryDate = hasExpiry,
                            ExpiryDate = null,
                            ProductsUnitsString = hasExpiry ? string.Empty : ($"{kvp.Key}_{string.Join(",", kvp.Value.Units.Select(u => u.UnitId))}"),
                            Units = new List<ShiftUnit> { new ShiftUnit { ProductId = kvp.Key, UnitId = kvp.Value.Units[0].UnitId, UnitName = kvp.Value.Units[0].UnitName, Reference = kvp.Value.Units[0].Reference } }
                        });
                        // Skips CollectSerialItems, so this product adds nothing to the serial
                        // group.
                        continue;
                    }

                    // Group batches by unit
                    var batchesByUnit = batches
                        .Where(b => b.NetQuantity > 0)
                        .GroupBy(b => b.UnitId)
                        .ToList();

                    // Only batches with positive NetQuantity were grouped above. A serial product
                    // whose batches are all zero or negative therefore contributes no items.
                    CollectSerialItems(kvp.Key, kvp.Value.ProductName, batchesByUnit, kvp.Value.Units, productsWithSerial);
                }
                else
                {
                    // PRODUCTS WITHOUT SERIAL: separate entries by unit (one per unit)
                    // Units without expiry get consolidated; units with expiry each get their own entry

                    // Split units into those with and without expiry
                    var unitsWithoutExpiry = new List<ShiftUnit>();
                    // Each unit is classed by its own batches, not by the product-level expiry
                    // flag.
                    var unitsWithExpiry = new List<ShiftUnit>();

                    foreach (var unit in kvp.Value.Units)
                    {
                        var hasBatchExpiry = false;
                        // One query per unit, reading batches only where WarehouseId equals the
                        // source id, with a 0.0001 threshold that ignores tiny residual
                        // quantities.
                        var batches = await context.StockBatches.AsNoTracking()
                            .Where(b => b.WarehouseId == sourceWarehouseId && b.ProductId == kvp.Key && b.UnitId == unit.UnitId && b.NetQuantity > 0.0001m)
                            .ToListAsync();
                        // A unit counts as having expiry when any batch's JSON has an
                        // "expiry_date" key, whatever its value. The loop stops at the first such
                        // batch.
                        foreach (var batch in batches)
                        {
                            if (!string.IsNullOrWhiteSpace(batch.CustomDataJson))
                            {
                                // Deserialization here has no catch, so malformed JSON in a batch
                                // makes the whole call fail.
                                var dict = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(batch.CustomDataJson);
                                if (dict != null && dict.ContainsKey("expiry_date"))
                                {
                                    hasBatchExpiry = true;
                                    break;
                                }
                            }
                        }
                        // Units with no qualifying batches, or no batches at all, go to the
                        // consolidated group.
                        if (!hasBatchExpiry)
                            unitsWithoutExpiry.Add(unit);
                        else
                            unitsWithExpiry.Add(unit);
                    }

                    // Consolidated entry for units WITHOUT expiry
                    if (unitsWithoutExpiry.Count > 0)
                    {
                        // These units are reset in place, and the same list object becomes the
                        // item's Units.
                        foreach (var unit in unitsWithoutExpiry)
                        {
                            // The product-level flag, not the batch data, sets HasExpiryDate here,
                            // so a product flagged for expiry still shows it on units whose
                            // batches have no expiry.
                            unit.HasSerial = false;
                            unit.HasExpiryDate = hasExpiry;
                            unit.ExpiryDate = null;
                            unit.SerialNumber = string.Empty;
                        }

                        // One item covers all units without expiry. ProductsUnitsString lists only
                        // these unit ids and is empty when the product-level expiry flag is set.
                        productsWithoutSerial.Add(new ShiftUnitItem
                        {
                            ProductId = kvp.Key,
                            ProductName = kvp.Value.ProductName,
                            HasSerial = false,
                            HasExpiryDate = hasExpiry,
                            ExpiryDate = null,
                            ProductsUnitsString = hasExpiry ? string.Empty : ($"{kvp.Key}_{string.Join(",", unitsWithoutExpiry.Select(u => u.UnitId))}"),
                            Units = unitsWithoutExpiry
                        });
                    }

                    // Separate entry for EACH unit WITH expiry
                    foreach (var unit in unitsWithExpiry)
                    {
                        // Each unit with batch expiry is forced to HasExpiryDate true, regardless
                        // of the product flag.
                        unit.HasSerial = false;
                        unit.HasExpiryDate = true;
                        unit.ExpiryDate = null;
                        unit.SerialNumber = string.Empty;

                        // Each unit with expiry gets its own item with a single-unit string. For
                        // example, product 42 with unit 7 gives "42_7".
                        productsWithoutSerial.Add(new ShiftUnitItem
                        {
                            ProductId = kvp.Key,
                            ProductName = kvp.Value.ProductName,
                            HasSerial = false,
                            HasExpiryDate = true,
                            ExpiryDate = null,
                            ProductsUnitsString = ($"{kvp.Key}_{unit.UnitId}"),
                            Units = new List<ShiftUnit> { unit }
                        });
                    }
                }
            }

            // Serial items first, then non-serial items
            items.AddRange(productsWithSerial.OrderBy(p => p.ProductName));
            // Non-serial items follow all serial items, each block sorted by product name.
            items.AddRange(productsWithoutSerial.OrderBy(p => p.ProductName));

            // Items are not de-duplicated, so the same product can appear several times with
            // different units or serials.
            return items;
        }

        /// <summary>
        /// Adds serial-product items to productsWithSerial. For each unit group, batches with a
        /// parseable expiry date become one item carrying a list of expiry choices, and batches
        /// without expiry become one item per distinct lot number.
        /// </summary>
        private void CollectSerialItems(
            long productId,
            string productName,
            System.Collections.Generic.IEnumerable<IGrouping<long, Belvivex.Core.Data.Models.StockBatches>> batchesByUnit,
            System.Collections.Generic.List<ShiftUnit> unitList,
            System.Collections.Generic.List<ShiftUnitItem> productsWithSerial)
        {
            // Each group key is a UnitId. Groups for units that did not pass the warehouse and
            // active-unit filters are skipped.
            foreach (var unitGroup in batchesByUnit)
            {
                // unitId is reused for every new ShiftUnit built below.
                var unitId = unitGroup.Key;
                var unit = unitList.FirstOrDefault(u => u.UnitId == unitId);
                // No unit match means no items for that group.
                if (unit == null) continue;

                // A batch counts as having expiry only if its JSON holds "expiry_date" and that
                // value parses with DateTime.TryParse under the current culture.
                var batchesWithExpiry = unitGroup.Where(b =>
                {
                    // Empty JSON means no expiry here. The filter below counts the same batch as
                    // without expiry.
                    if (string.IsNullOrWhiteSpace(b.CustomDataJson)) return false;
                    try
                    {
                        // Malformed JSON is caught and treated as no expiry.
                        var dict = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(b.CustomDataJson);
                        return dict != null
                            && dict.ContainsKey("expiry_date")
                            && DateTime.TryParse(dict["expiry_date"], out _);
                    }
                    catch { return false; }
                }).ToList();

                // A batch with no JSON, malformed JSON, no key or a blank value counts as without
                // expiry. A non-blank value that fails to parse matches neither filter, so that
                // batch is left out.
                var batchesWithoutExpiry = unitGroup.Where(b =>
                {
                    // An empty or whitespace JSON string puts the batch in this group.
                    if (string.IsNullOrWhiteSpace(b.CustomDataJson)) return true;
                    try
                    {
                        // Deserializing again here keeps the two filters independent of each
                        // other.
                        var dict = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(b.CustomDataJson);
                        return dict == null
                            || !dict.ContainsKey("expiry_date")
                            || string.IsNullOrWhiteSpace(dict["expiry_date"]);
                    }
                    catch { return true; }
                }).ToList();

                // All batches with expiry for a unit collapse into one item whose
                // SerialWithExpiryDates holds the choices.
                if (batchesWithExpiry.Count > 0)
                {
                    // Consolidated entry per unit: one dropdown with all expiry dates
                    var expiryDates = batchesWithExpiry
                        .Select(b =>
                        {
                            try
                            {
                                // The null-forgiving operator relies on the filter above, which
                                // admitted only batches with non-blank JSON.
                                var dict = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(b.CustomDataJson!);
                                // The key is known to exist for batches that passed the filter.
                                // The empty fallback covers a null dictionary.
                                var dateStr = dict?["expiry_date"] ?? string.Empty;
                                // The lot number becomes the serial, and the display date is
                                // formatted as yyyy-MM-dd.
                                if (DateTime.TryParse(dateStr, out var dt))
                                    return new SerialWithExpiryItem { SerialNumber = b.LotNo ?? string.Empty, ExpiryDate = dt, ExpiryDateDisplay = dt.ToString("yyyy-MM-dd") };
                            }
                            catch { }
                            // Entries that fail to parse return null and are removed by the next
                            // filter.
                            return null;
                        })
                        .Where(x => x != null) // Filter invalid dates
                        .DistinctBy(x => x!.ExpiryDate)
                        .OrderBy(x => x!.ExpiryDate)
                        .ToList();

                    // Set serial defaults on the shared ShiftUnit
                    unit.HasSerial = true;
                    // The ShiftUnit taken from productDict is modified here, so the defaults are
                    // also visible wherever else that object is referenced.
                    unit.HasExpiryDate = true;
                    // Defaults come from the earliest distinct date. For example, if lots A and C
                    // share one date and B expires earlier, DistinctBy keeps A and B, and B's lot
                    // and date become the default. C's lot is not offered.
                    unit.SerialNumber = expiryDates.Count > 0 ? expiryDates[0]!.SerialNumber : string.Empty;
                    // With no valid dates, the default expiry is null and the serial is empty.
                    unit.ExpiryDate = expiryDates.Count > 0 ? expiryDates[0]!.ExpiryDate : null;

                    // This item has no ProductsUnitsString, unlike the non-serial items.
                    productsWithSerial.Add(new ShiftUnitItem
                    {
                        ProductId = productId,
                        ProductName = productName,
                        HasSerial = true,
                        HasExpiryDate = true,
                        SerialWithExpiryDates = expiryDates,
                        Units = new List<ShiftUnit> { unit }
                    });
                }

                // Runs independently of the expiry block, so one unit can yield both an expiry
                // item and serial items.
                if (batchesWithoutExpiry.Count > 0)
                {
                    // Blank or null lot numbers are dropped and repeats are merged. For example,
                    // lots L1, L1 and L2 give two serials.
                    var uniqueSerials = batchesWithoutExpiry
                        .Select(b => b.LotNo ?? string.Empty)
                        .Where(s => !string.IsNullOrWhiteSpace(s))
                        .Distinct()
                        .ToList();

                    // Only more than one distinct serial produces separate items, one per serial.
                    if (uniqueSerials.Count > 1)
                    {
                        // Multiple serials without expiry: one entry per serial
                        foreach (var serial in uniqueSerials)
                        {
                            // Each item gets its own new ShiftUnit, so rows do not share the unit
                            // object modified in the expiry branch.
                            productsWithSerial.Add(new ShiftUnitItem
                            {
                                ProductId = productId,
                                ProductName = productName,
                                HasSerial = true,
                                HasExpiryDate = false,
                                Units = new List<ShiftUnit> { new ShiftUnit
                                {
                                    // Only ids, names and serial flags are copied. ExpiryDate
                                    // keeps the ShiftUnit's default.
                                    ProductId = productId,
                                    UnitId = unitId,
                                    UnitName = unit.UnitName,
                                    Reference = unit.Reference,
                                    HasSerial = true,
                                    HasExpiryDate = false,
                                    SerialNumber = serial
                                } }
                            });
                        }
                    }
                    else
                    {
                        // With zero or one distinct serial, a single item is added. It still
                        // appears when every lot number was blank.
                        productsWithSerial.Add(new ShiftUnitItem
                        {
                            ProductId = productId,
                            ProductName = productName,
                            HasSerial = true,
                            HasExpiryDate = false,
                            Units = new List<ShiftUnit> { new ShiftUnit
                            {
                                // SerialNumber is the one serial, or empty when no lot number was
                                // usable.
                                ProductId = productId,
                                UnitId = unitId,
                                UnitName = unit.UnitName,
                                Reference = unit.Reference,
                                HasSerial = true,
                                HasExpiryDate = false,
                                SerialNumber = uniqueSerials.FirstOrDefault() ?? string.Empty
                            } }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Gets the display name for an inventory shift (warehouse name or doc no).
        /// </summary>
        public async Task<string> GetInventoryShiftDisplayNameAsync(long inventoryShiftId, DBContext context)
        {
            // Any failure, including a database error, is rethrown as a plain Exception with the
            // original as inner exception.
            try
            {
                // Only DocNo is read; no warehouse data is queried.
                var shift = await context.InventoryShifts
                    .Where(s => s.Id == inventoryShiftId)
                    .Select(s => s.DocNo)
                    .FirstOrDefaultAsync();

                // An unknown id or a null DocNo falls back to the id as text, for example "25".
                return shift ?? inventoryShiftId.ToString();
            }
            catch (Exception ex)
            {
                // The message prefixes the original error text.
                throw new Exception($"Failed to get inventory shift display name: {ex.Message}", ex);
            }
        }

        #endregion
    }
}
