/*
 * Turns sales invoices, purchase invoices, sales returns, purchase returns, inventory shifts and
 * inventory counts into StockDocs with detail lines. It also adjusts StockStatuses rows, which
 * hold per-product quantities for the session's company, branch, fiscal year and warehouse. Each
 * CreateFrom method re-reads its source row and returns any existing document of the same kind
 * unless asked to recreate it; when recreating, it removes the old one through
 * DeleteStockDocAsync. It then builds lines with a BuildDetails overload and runs
 * ApplyStockDocAsync and an UpdateStockStatusAsync overload on the caller's context.
 * Session.Current supplies company, branch, fiscal year, warehouse, department and user name, so
 * it must be populated before any call. SaveChangesAsync runs only in the delete, remove and save
 * paths; the creation paths leave their changes tracked for a later save.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Dtos;
using Belvivex.App.ViewModels.Stk;

namespace Belvivex.App.Services.stk
{
    public partial class StockDocService : IStockDocService
    {
        #region Fields
        /// <summary>
        /// Only GetProductUnitsAsync draws from this factory, opening and disposing a context of
        /// its own. Every other method works on the DBContext its caller passes in, so their
        /// changes share that caller's unit of work.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        #endregion

        #region Constructor
        public StockDocService(IDbContextFactory<DBContext> dbContextFactory) => _dbContextFactory = dbContextFactory;
        #endregion

        #region CreateFromSalesInvoice
        /// <summary>
        /// Builds the stock document for a sales invoice. When a SALES_INVOICE document already
        /// exists for the invoice and isRecreate is false, that document is returned unchanged.
        /// With isRecreate true, the existing document is deleted first and a fresh one is built
        /// from the invoice's current lines. Lines become output quantities without prices, and
        /// UpdateStockStatusAsync then runs with addInput true. Returns null when the invoice id is
        /// not in the database.
        /// </summary>
        public async Task<StockDocs> CreateFromSalesInvoiceAsync(
            DBContext context,
            Invoices invoice,
            bool isRecreate = false)
        {
            // Only invoice.Id is read from the argument. Every copied field comes from the stored
            // row, so unsaved edits on the passed object are not picked up.
            var inv = await context.Invoices.FirstOrDefaultAsync(x => x.Id == invoice.Id);
            // The null! return satisfies the non-nullable signature; callers receive null for an
            // unknown invoice id.
            if (inv == null) return null!;

            // At most one existing document is considered: the first whose InvoiceId and StockKind
            // both match.
            var stock = await context.StockDocs
                .FirstOrDefaultAsync(x => x.InvoiceId == invoice.Id
                                  && x.StockKind == StockEnt.eStockKind.SALES_INVOICE);

            // Existing document and no recreate: nothing is built, applied or changed.
            if (stock != null && !isRecreate) return stock;
            // The old document goes through the system-call delete, which for this kind runs
            // ReverseStockDocAsync, removes its lines and header, and calls SaveChangesAsync. The
            // removal is therefore saved before the new document is built.
            if (stock != null) await DeleteStockDocAsync(context, stock.Id, true);

            // Ordering by SortIndex fixes the order that BuildDetails renumbers from 1; lines
            // stored with SortIndex 3, 7 and 9 become 1, 2 and 3 on the stock document.
            var items = await context.InvoiceDetails
                .Where(x => x.InvoiceId == invoice.Id)
                .OrderBy(x => x.SortIndex)
                .ToListAsync();

            // Header values come partly from the session (company, branch, fiscal year, warehouse,
            // department, creator name) and partly from the invoice (number, location, date, time,
            // party and tax fields, links). StockDocTypeId!.Value throws InvalidOperationException
            // when the inventory settings hold no document type. FillNumber receives the invoice
            // number only on recreate and null otherwise.
            var entity = new StockDocs()
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                FiscalYearId = Session.Current.FiscalYearId,
                DocumentTypeId = Session.Current.InventorySettings.StockDocTypeId!.Value,
                DocumentNumber = await Common.FillNumber(DocT.eDocType.STOCK, DocType.SALES_INVOICE, isRecreate ? inv.InvoiceNo : null!),
                CounterNumber = inv.InvoiceNo,
                StockKind = StockEnt.eStockKind.SALES_INVOICE,
                LocationId = inv.LocationId,
                DocumentDate = inv.InvoiceDate,
                DocumentTime = inv.InvoiceTime,
                CreatedWarehouseId = Session.Current.WarehouseId,
                CreatedDepartmentId = Session.Current.DepartmentId,
                CreatedBy = $"{Session.Current.FirstName} {Session.Current.LastName}",
                SalesRepresentativeId = inv.SalesRepresentativeId,
                AccountId = inv.AccountId,
                BusinessFirstName = inv.BusinessFirstName,
                BusinessLastName = inv.BusinessLastName,
                BusinessCompanyName = inv.BusinessCompanyName,
                BusinessMobileNumber = inv.BusinessMobileNumber,
                BusinessPhoneNumber = inv.BusinessPhoneNumber,
                BusinessFaxNumber = inv.BusinessFaxNumber,
                BusinessNationalId = inv.BusinessNationalId,
                BusinessTaxNumber = inv.BusinessTaxNumber,
                BusinessAddress = inv.BusinessAddress,
                BusinessPostalCode = inv.BusinessPostalCode,
                BusinessCountryId = inv.BusinessCountryId,
                BusinessProvinceId = inv.BusinessProvinceId,
                BusinessCityId = inv.BusinessCityId,
                BusinessDistrictId = inv.BusinessDistrictId,
                BusinessEmailAddress = inv.BusinessEmailAddress,
                BusinessPostAddress = inv.BusinessPostAddress,
                BusinessPostPlaqueNumber = inv.BusinessPostPlaqueNumber,
                BusinessPostUnitNumber = inv.BusinessPostUnitNumber,
                BusinessPostalNumber = inv.BusinessPostalNumber,
                BusinessConomicNumber = inv.BusinessConomicNumber,
                IsTaxable = inv.IsTaxable,
                DataFrom = inv.DataFrom,
                TagsIds = inv.TagsIds,
                Description = inv.Description,
                InvoiceId = inv.Id,
                ProformaId = inv.ProformaId,
                PurchaseOrderId = inv.PurchaseOrderId,
                Details = BuildDetails(
                    stock != null
                        ? stock.Id
                        : 0,
                    items,
                    true,
                    false)
            };

            // Runs before anything is saved and reads only the in-memory Details list built above.
            // Each line with a ProductId adjusts a StockStatuses row.
            await ApplyStockDocAsync(context, entity);

            // The new document is attached, as Added, only on the replace path. On a first
            // creation the entity is returned without being added to the context, while the
            // StockStatuses changes made above are already tracked.
            if (stock != null)
            {
                context.Entry(entity).State = EntityState.Added;
            }

            // Passes the replaced document's id when there was one and the new entity's id
            // otherwise. With addInput true, each line's MainUnitQuantity is added to its matching
            // stock row.
            await UpdateStockStatusAsync(context, (isRecreate && stock != null ? stock : entity).Id, items, true);

            // Returned with its Details list filled by BuildDetails.
            return entity;
        }
        #endregion

        #region CreateFromPurchaseInvoice
        /// <summary>
        /// Same flow as the sales invoice path, but for StockKind PURCHASE_INVOICE. Lines are input
        /// quantities built without prices, and UpdateStockStatusAsync runs with addInput false, so
        /// each line's MainUnitQuantity is subtracted from its matching stock row. An existing
        /// document is returned unchanged unless isRecreate is true.
        /// </summary>
        public async Task<StockDocs> CreateFromPurchaseInvoiceAsync(
            DBContext context,
            Invoices invoice,
            bool isRecreate = false)
        {
            // Only the id is taken from the argument; all header data comes from the stored
            // invoice.
            var inv = await context.Invoices.FirstOrDefaultAsync(x => x.Id == invoice.Id);
            if (inv == null) return null!;

            // Matched on PURCHASE_INVOICE only, so a document of another kind for the same invoice
            // id is left alone.
            var stock = await context.StockDocs
                .FirstOrDefaultAsync(x => x.InvoiceId == invoice.Id
                                  && x.StockKind == StockEnt.eStockKind.PURCHASE_INVOICE);

            if (stock != null && !isRecreate) return stock;
            // Saved removal of the old document, as in the sales path, before the lines are
            // re-read.
            if (stock != null) await DeleteStockDocAsync(context, stock.Id, true);

            var items = await context.InvoiceDetails
                .Where(x => x.InvoiceId == invoice.Id)
                .OrderBy(x => x.SortIndex)
                .ToListAsync();

            // isOutput false puts quantities in the input columns; withPrices false leaves all
            // three cost fields at zero.
            var entity = new StockDocs()
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                FiscalYearId = Session.Current.FiscalYearId,
                DocumentTypeId = Session.Current.InventorySettings.StockDocTypeId!.Value,
                DocumentNumber = await Common.FillNumber(DocT.eDocType.STOCK, DocType.PURCHASE_INVOICE, isRecreate ? inv.InvoiceNo : null!),
                CounterNumber = inv.InvoiceNo,
                StockKind = StockEnt.eStockKind.PURCHASE_INVOICE,
                LocationId = inv.LocationId,
                DocumentDate = inv.InvoiceDate,
                DocumentTime = inv.InvoiceTime,
                CreatedWarehouseId = Session.Current.WarehouseId,
                CreatedDepartmentId = Session.Current.DepartmentId,
                CreatedBy = $"{Session.Current.FirstName} {Session.Current.LastName}",
                SalesRepresentativeId = inv.SalesRepresentativeId,
                AccountId = inv.AccountId,
                BusinessFirstName = inv.BusinessFirstName,
                BusinessLastName = inv.BusinessLastName,
                BusinessCompanyName = inv.BusinessCompanyName,
                BusinessMobileNumber = inv.BusinessMobileNumber,
                BusinessPhoneNumber = inv.BusinessPhoneNumber,
                BusinessFaxNumber = inv.BusinessFaxNumber,
                BusinessNationalId = inv.BusinessNationalId,
                BusinessTaxNumber = inv.BusinessTaxNumber,
                BusinessAddress = inv.BusinessAddress,
                BusinessPostalCode = inv.BusinessPostalCode,
                BusinessCountryId = inv.BusinessCountryId,
                BusinessProvinceId = inv.BusinessProvinceId,
                BusinessCityId = inv.BusinessCityId,
                BusinessDistrictId = inv.BusinessDistrictId,
                BusinessEmailAddress = inv.BusinessEmailAddress,
                BusinessPostAddress = inv.BusinessPostAddress,
                BusinessPostPlaqueNumber = inv.BusinessPostPlaqueNumber,
                BusinessPostUnitNumber = inv.BusinessPostUnitNumber,
                BusinessPostalNumber = inv.BusinessPostalNumber,
                BusinessConomicNumber = inv.BusinessConomicNumber,
                IsTaxable = inv.IsTaxable,
                DataFrom = inv.DataFrom,
                TagsIds = inv.TagsIds,
                Description = inv.Description,
                InvoiceId = inv.Id,
                ProformaId = inv.ProformaId,
                PurchaseOrderId = inv.PurchaseOrderId,
                Details = BuildDetails(
                    stock != null
                        ? stock.Id
                        : 0,
                    items,
                    false,
                    false)
            };

            // Applies the in-memory lines to StockStatuses before any save.
            await ApplyStockDocAsync(context, entity);

            // Attached as Added only when it replaces an older document.
            if (stock != null)
            {
                context.Entry(entity).State = EntityState.Added;
            }

            // addInput false subtracts each line's MainUnitQuantity from its matching stock row.
            await UpdateStockStatusAsync(context, (isRecreate && stock != null ? stock : entity).Id, items, false);

            return entity;
        }
        #endregion

        #region CreateFromSalesReturn
        /// <summary>
        /// Sales-return variant with StockKind SALES_RETURN. Its BuildDetails call passes three
        /// arguments, so withPrices takes its default of true. Combined with isOutput false, this
        /// is the only invoice path whose lines get cost prices. UpdateStockStatusAsync runs with
        /// addInput false.
        /// </summary>
        public async Task<StockDocs> CreateFromSalesReturnAsync(
            DBContext context,
            Invoices invoice,
            bool isRecreate = false)
        {
            var inv = await context.Invoices.FirstOrDefaultAsync(x => x.Id == invoice.Id);
            // Unknown invoice id: null is returned and nothing is touched.
            if (inv == null) return null!;

            var stock = await context.StockDocs
                .FirstOrDefaultAsync(x => x.InvoiceId == invoice.Id
                                  && x.StockKind == StockEnt.eStockKind.SALES_RETURN);

            // An existing SALES_RETURN document is returned unchanged unless recreating.
            if (stock != null && !isRecreate) return stock;
            if (stock != null) await DeleteStockDocAsync(context, stock.Id, true);

            var items = await context.InvoiceDetails
                .Where(x => x.InvoiceId == invoice.Id)
                .OrderBy(x => x.SortIndex)
                .ToListAsync();

            // Lines land in the input columns, with UnitCostPrice, MainUnitCostPrice and
            // TotalCostPrice derived from each line's MainUnitCostPrice.
            var entity = new StockDocs()
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                FiscalYearId = Session.Current.FiscalYearId,
                DocumentTypeId = Session.Current.InventorySettings.StockDocTypeId!.Value,
                DocumentNumber = await Common.FillNumber(DocT.eDocType.STOCK, DocType.SALES_RETURN, isRecreate ? inv.InvoiceNo : null!),
                CounterNumber = inv.InvoiceNo,
                StockKind = StockEnt.eStockKind.SALES_RETURN,
                LocationId = inv.LocationId,
                DocumentDate = inv.InvoiceDate,
                DocumentTime = inv.InvoiceTime,
                CreatedWarehouseId = Session.Current.WarehouseId,
                CreatedDepartmentId = Session.Current.DepartmentId,
                CreatedBy = $"{Session.Current.FirstName} {Session.Current.LastName}",
                SalesRepresentativeId = inv.SalesRepresentativeId,
                AccountId = inv.AccountId,
                BusinessFirstName = inv.BusinessFirstName,
                BusinessLastName = inv.BusinessLastName,
                BusinessCompanyName = inv.BusinessCompanyName,
                BusinessMobileNumber = inv.BusinessMobileNumber,
                BusinessPhoneNumber = inv.BusinessPhoneNumber,
                BusinessFaxNumber = inv.BusinessFaxNumber,
                BusinessNationalId = inv.BusinessNationalId,
                BusinessTaxNumber = inv.BusinessTaxNumber,
                BusinessAddress = inv.BusinessAddress,
                BusinessPostalCode = inv.BusinessPostalCode,
                BusinessCountryId = inv.BusinessCountryId,
                BusinessProvinceId = inv.BusinessProvinceId,
                BusinessCityId = inv.BusinessCityId,
                BusinessDistrictId = inv.BusinessDistrictId,
                BusinessEmailAddress = inv.BusinessEmailAddress,
                BusinessPostAddress = inv.BusinessPostAddress,
                BusinessPostPlaqueNumber = inv.BusinessPostPlaqueNumber,
                BusinessPostUnitNumber = inv.BusinessPostUnitNumber,
                BusinessPostalNumber = inv.BusinessPostalNumber,
                BusinessConomicNumber = inv.BusinessConomicNumber,
                IsTaxable = inv.IsTaxable,
                DataFrom = inv.DataFrom,
                TagsIds = inv.TagsIds,
                Description = inv.Description,
                InvoiceId = inv.Id,
                ProformaId = inv.ProformaId,
                PurchaseOrderId = inv.PurchaseOrderId,
                Details = BuildDetails(
                    stock != null
                        ? stock.Id
                        : 0,
                    items,
                    false)
            };

            await ApplyStockDocAsync(context, entity);

            if (stock != null)
            {
                context.Entry(entity).State = EntityState.Added;
            }

            // addInput false subtracts each line's MainUnitQuantity.
            await UpdateStockStatusAsync(context, (isRecreate && stock != null ? stock : entity).Id, items, false);

            return entity;
        }
        #endregion

        #region CreateFromPurchaseReturn
        /// <summary>
        /// Purchase-return variant with StockKind PURCHASE_RETURN. Lines are outputs (isOutput
        /// true), which keeps prices at zero even though withPrices defaults to true.
        /// UpdateStockStatusAsync then runs with addInput true.
        /// </summary>
        public async Task<StockDocs> CreateFromPurchaseReturnAsync(
            DBContext context,
            Invoices invoice,
            bool isRecreate = false)
        {
            var inv = await context.Invoices.FirstOrDefaultAsync(x => x.Id == invoice.Id);
            // Unknown invoice id: null is returned and nothing is touched.
            if (inv == null) return null!;

            var stock = await context.StockDocs
                .FirstOrDefaultAsync(x => x.InvoiceId == invoice.Id
                                  && x.StockKind == StockEnt.eStockKind.PURCHASE_RETURN);

            // An existing PURCHASE_RETURN document is returned unchanged unless recreating.
            if (stock != null && !isRecreate) return stock;
            if (stock != null) await DeleteStockDocAsync(context, stock.Id, true);

            var items = await context.InvoiceDetails
                .Where(x => x.InvoiceId == invoice.Id)
                .OrderBy(x => x.SortIndex)
                .ToListAsync();

            var entity = new StockDocs()
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                FiscalYearId = Session.Current.FiscalYearId,
                DocumentTypeId = Session.Current.InventorySettings.StockDocTypeId!.Value,
                DocumentNumber = await Common.FillNumber(DocT.eDocType.STOCK, DocType.PURCHASE_RETURN, isRecreate ? inv.InvoiceNo : null!),
                CounterNumber = inv.InvoiceNo,
                StockKind = StockEnt.eStockKind.PURCHASE_RETURN,
                LocationId = inv.LocationId,
                DocumentDate = inv.InvoiceDate,
                DocumentTime = inv.InvoiceTime,
                CreatedWarehouseId = Session.Current.WarehouseId,
                CreatedDepartmentId = Session.Current.DepartmentId,
                CreatedBy = $"{Session.Current.FirstName} {Session.Current.LastName}",
                SalesRepresentativeId = inv.SalesRepresentativeId,
                AccountId = inv.AccountId,
                BusinessFirstName = inv.BusinessFirstName,
                BusinessLastName = inv.BusinessLastName,
                BusinessCompanyName = inv.BusinessCompanyName,
                BusinessMobileNumber = inv.BusinessMobileNumber,
                BusinessPhoneNumber = inv.BusinessPhoneNumber,
                BusinessFaxNumber = inv.BusinessFaxNumber,
                BusinessNationalId = inv.BusinessNationalId,
                BusinessTaxNumber = inv.BusinessTaxNumber,
                BusinessAddress = inv.BusinessAddress,
                BusinessPostalCode = inv.BusinessPostalCode,
                BusinessCountryId = inv.BusinessCountryId,
                BusinessProvinceId = inv.BusinessProvinceId,
                BusinessCityId = inv.BusinessCityId,
                BusinessDistrictId = inv.BusinessDistrictId,
                BusinessEmailAddress = inv.BusinessEmailAddress,
                BusinessPostAddress = inv.BusinessPostAddress,
                BusinessPostPlaqueNumber = inv.BusinessPostPlaqueNumber,
                BusinessPostUnitNumber = inv.BusinessPostUnitNumber,
                BusinessPostalNumber = inv.BusinessPostalNumber,
                BusinessConomicNumber = inv.BusinessConomicNumber,
                IsTaxable = inv.IsTaxable,
                DataFrom = inv.DataFrom,
                TagsIds = inv.TagsIds,
                Description = inv.Description,
                InvoiceId = inv.Id,
                ProformaId = inv.ProformaId,
                PurchaseOrderId = inv.PurchaseOrderId,
                Details = BuildDetails(
                    stock != null
                        ? stock.Id
                        : 0,
                    items,
                    true)
            };

            await ApplyStockDocAsync(context, entity);

            if (stock != null)
            {
                context.Entry(entity).State = EntityState.Added;
            }

            // addInput true adds each line's MainUnitQuantity to its matching stock row.
            await UpdateStockStatusAsync(context, (isRecreate && stock != null ? stock : entity).Id, items, true);

            return entity;
        }
        #endregion

        #region CreateFromInventoryShift
        /// <summary>
        /// Builds the stock document for an inventory shift, linked through InventoryShiftId.
        /// Whether the session warehouse is the shift's source or its destination decides the sign
        /// of the StockStatuses update. From the shift, only location, date, time, representative,
        /// account, tags and description are copied to the header.
        /// </summary>
        public async Task<StockDocs> CreateFromInventoryShiftAsync(
            DBContext context,
            InventoryShifts shift,
            bool isRecreate = false)
        {
            var shft = await context.InventoryShifts.FirstOrDefaultAsync(x => x.Id == shift.Id);
            // Unknown shift id: null is returned and nothing is touched.
            if (shft == null) return null!;

            var stock = await context.StockDocs
                .FirstOrDefaultAsync(x => x.InventoryShiftId == shift.Id
                                  && x.StockKind == StockEnt.eStockKind.INVENTORY_SHIFT);

            // An existing INVENTORY_SHIFT document for this shift is returned unchanged unless
            // recreating.
            if (stock != null && !isRecreate) return stock;
            if (stock != null) await DeleteStockDocAsync(context, stock.Id, true);

            // Shift lines in SortIndex order. Their MainUnitQuantity drives the stock update,
            // while Quantity and CalculatedQuantity go onto the document lines.
            var items = await context.InventoryShiftDetails
                .Where(x => x.InventoryShiftId == shift.Id)
                .OrderBy(x => x.SortIndex)
                .ToListAsync();

            // The third BuildDetails argument is true when the session warehouse is the shift's
            // source. The shift overload of BuildDetails writes each quantity into both the input
            // and the output columns.
            var entity = new StockDocs()
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                FiscalYearId = Session.Current.FiscalYearId,
                DocumentTypeId = Session.Current.InventorySettings.StockDocTypeId!.Value,
                DocumentNumber = await Common.FillNumber(DocT.eDocType.STOCK, DocType.INVENTORY_SHIFT, isRecreate ? shft.ShiftNo : null!),
                CounterNumber = shft.ShiftNo,
                StockKind = StockEnt.eStockKind.INVENTORY_SHIFT,
                LocationId = shft.LocationId,
                DocumentDate = shft.ShiftDate,
                DocumentTime = shft.ShiftTime,
                CreatedWarehouseId = Session.Current.WarehouseId,
                CreatedDepartmentId = Session.Current.DepartmentId,
                CreatedBy = $"{Session.Current.FirstName} {Session.Current.LastName}",
                SalesRepresentativeId = shft.SalesRepresentativeId,
                AccountId = shft.AccountId,
                TagsIds = shft.TagsIds,
                Description = shft.Description,
                InventoryShiftId = shft.Id,
                Details = BuildDetails(
                    stock != null
                        ? stock.Id
                        : 0,
                    items,
                    shft.SourceWarehouseId == Session.Current.WarehouseId)
            };

            // Applies the in-memory lines to StockStatuses before any save.
            await ApplyStockDocAsync(context, entity);

            if (stock != null)
            {
                context.Entry(entity).State = EntityState.Added;
            }

            // If the source warehouse matches, addInput is true and MainUnitQuantity is added.
            // Otherwise, if the destination matches, addInput false subtracts it. If neither
            // matches, the lines adjust no stock row here, although ApplyStockDocAsync above has
            // already run.
            if (shft.SourceWarehouseId == Session.Current.WarehouseId)
            {
                await UpdateStockStatusAsync(context, (isRecreate && stock != null ? stock : entity).Id, items, true);
            }
            else if (shft.DestinationWarehouseId == Session.Current.WarehouseId)
            {
                await UpdateStockStatusAsync(context, (isRecreate && stock != null ? stock : entity).Id, items, false);
            }

            // Returned whether or not a stock update ran.
            return entity;
        }
        #endregion

        #region CreateFromInventoryCount
        /// <summary>
        /// Builds two sets of documents for an inventory count, one of each per location-and-floor
        /// group of the count's lines: INVENTORY_COUNT documents carry counted input quantities,
        /// and INVENTORY_COUNT_RELEASE documents carry output quantities. Runs inside the caller's
        /// transaction if one is open, else in its own. Returns a success flag, the input and
        /// release documents whose location and floor are both null, and a status. The status is
        /// FAIL for a missing count, ALREADY_EXIST when a document exists and isRecreate is false,
        /// and SUCCESS otherwise.
        /// </summary>
        public async Task<(bool, StockDocs, StockDocs, string)> CreateFromInventoryCountAsync(
            DBContext context,
            InventoryCounts count,
            bool isRecreate = false)
        {
            // The header is built from the stored count. However, the lookups and the line query
            // below also read DocumentNumber, WarehouseId and DepartmentId from the passed object.
            var cnt = await context.InventoryCounts.FirstOrDefaultAsync(x => x.Id == count.Id);
            // Returns before any transaction is opened, so nothing needs rolling back.
            if (cnt is null) return (false, null!, null!, "FAIL");

            // A transaction is opened only when none is active. The using declaration disposes it
            // at every exit, and an uncommitted one is rolled back on dispose, so early returns
            // leave no transaction open. A caller's transaction is neither committed nor disposed
            // here.
            using var tran = context.Database.CurrentTransaction == null
                ? await context.Database.BeginTransactionAsync()
                : null;

            // CounterNumber must also equal the count's DocumentNumber, so documents built under a
            // different count number are not found.
            var inputStockDoc = await context.StockDocs
                .FirstOrDefaultAsync(x => x.InventoryCountId == count.Id
                                  && x.StockKind == StockEnt.eStockKind.INVENTORY_COUNT
                                  && x.CounterNumber == count.DocumentNumber);

            var outputStockDoc = await context.StockDocs
                .FirstOrDefaultAsync(x => x.InventoryCountId == count.Id
                                  && x.StockKind == StockEnt.eStockKind.INVENTORY_COUNT_RELEASE
                                  && x.CounterNumber == count.DocumentNumber);

            // Either kind existing without recreate ends the call with ALREADY_EXIST; the other
            // slot of the tuple may be null.
            if (inputStockDoc != null && !isRecreate) return (true, inputStockDoc, outputStockDoc!, "ALREADY_EXIST");
            if (outputStockDoc != null && !isRecreate) return (true, inputStockDoc!, outputStockDoc, "ALREADY_EXIST");
            // Only one id is passed: the input document's if found, else the release document's.
            // For an INVENTORY_COUNT id, the system-call delete removes the count's first input
            // and first release documents without reversing them. For an INVENTORY_COUNT_RELEASE
            // id, it reverses and removes that one document.
            if (inputStockDoc != null || outputStockDoc != null) await DeleteStockDocAsync(context, (inputStockDoc ?? outputStockDoc)!.Id, true);

            // Only lines for the count's own warehouse and department are used; lines elsewhere
            // produce no documents.
            var items = await context.InventoryCountDetails
                .Where(x => x.InventoryCountId == count.Id
                         && x.WarehouseId == count.WarehouseId
                         && x.DepartmentId == count.DepartmentId)
                .OrderBy(x => x.SortIndex)
                .ToListAsync();

            // Groups lines by location and floor. The third key element is the same constant for
            // every line, so keys differ only by LocationId or FloorId, and a null in either is a
            // key value of its own.
            var details = new Dictionary<(long?, long?, string), List<InventoryCountDetails>>();
            foreach (var item in items)
            {
                var key = (item.LocationId, item.FloorId, StockEnt.eStockKind.INVENTORY_COUNT.ToUpper());

                if (!details.ContainsKey(key))
                    details[key] = [];

                details[key].Add(item);
            }

            // Collects the input documents built below, one per group.
            var list1 = new List<StockDocs>();
            var ds = new Dictionary<(long?, long?), List<InventoryCountDetails>>();
            // Re-keys the groups by location and floor alone, visiting them by LocationId and then
            // FloorId, with nulls first under the default nullable comparer. Because the dropped
            // key element is constant, each group carries over whole. For example, lines at (5,
            // 2), (5, 2) and (null, null) give one group of two lines and one group of one line.
            foreach (var kvp in details.OrderBy(x => x.Key.Item1).ThenBy(x => x.Key.Item2))
            {
                var key = (kvp.Key.Item1, kvp.Key.Item2);
                var value = kvp.Value;

                if (!ds.ContainsKey(key))
                    ds[key] = [];

                ds[key].AddRange(value);
            }

            // One INVENTORY_COUNT document per group, with the group's location and floor on the
            // header and no sales representative or account.
            foreach (var kvp in ds)
            {
                // FillNumber is called once per document and receives the count's number only on
                // recreate.
                var entity = new StockDocs()
                {
                    CompanyId = Session.Current.CompanyId,
                    BranchId = Session.Current.BranchId,
                    FiscalYearId = Session.Current.FiscalYearId,
                    DocumentTypeId = Session.Current.InventorySettings.StockDocTypeId!.Value,
                    DocumentNumber = await Common.FillNumber(DocT.eDocType.STOCK, DocType.INVENTORY_SCOUNT, isRecreate ? cnt.DocumentNumber : null!),
                    CounterNumber = cnt.DocumentNumber,
                    StockKind = StockEnt.eStockKind.INVENTORY_COUNT,
                    LocationId = kvp.Key.Item1,
                    FloorId = kvp.Key.Item2,
                    DocumentDate = cnt.DocumentDate,
                    DocumentTime = cnt.DocumentTime,
                    CreatedWarehouseId = Session.Current.WarehouseId,
                    CreatedDepartmentId = Session.Current.DepartmentId,
                    CreatedBy = $"{Session.Current.FirstName} {Session.Current.LastName}",
                    SalesRepresentativeId = (long?)null,
                    AccountId = (long?)null,
                    TagsIds = cnt.TagsIds,
                    Description = cnt.Description,
                    InventoryCountId = cnt.Id,
                    Details = BuildDetails(inputStockDoc != null
                        ? inputStockDoc.Id
                            : 0, kvp.Value, true)
                };

                // Applies the group's lines to StockStatuses before any save.
                await ApplyStockDocAsync(context, entity);

                // Attached as Added only when an older input document existed; otherwise the new
                // document stays outside the context, as in the invoice paths.
                if (inputStockDoc != null)
                {
                    context.Entry(entity).State = EntityState.Added;
                }

                // addInput true adds each line's CalculatedInputQuantity to its matching stock
                // row.
                await UpdateStockStatusAsync(context, (isRecreate && inputStockDoc != null ? inputStockDoc : entity).Id, kvp.Value, true);

                list1.Add(entity);
            }

            // Collects the INVENTORY_COUNT_RELEASE documents.
            var list2 = new List<StockDocs>();
            var ds2 = new Dictionary<(long?, long?, bool), List<InventoryCountDetails>>();
            foreach (var kvp in details.OrderBy(x => x.Key.Item1).ThenBy(x => x.Key.Item2))
            {
                // The flag is true only for the group whose own location and floor are both null,
                // because every line in a group shares the group's location and floor. For
                // example, (5, 2) gets false and (null, null) gets true, so these groups match
                // those of the first loop one to one.
                var key = (kvp.Key.Item1, kvp.Key.Item2, kvp.Value
                    .Any(x => x.LocationId == null && x.FloorId == null));
                var value = kvp.Value;

                if (!ds2.ContainsKey(key))
                    ds2[key] = [];

                ds2[key].AddRange(value);
            }

            foreach (var kvp in ds2)
            {
                // Same header as the input documents except for StockKind. The lines also take
                // inputStockDoc's id, and BuildDetails with addInput false fills only the output
                // columns.
                var entity = new StockDocs()
                {
                    CompanyId = Session.Current.CompanyId,
                    BranchId = Session.Current.BranchId,
                    FiscalYearId = Session.Current.FiscalYearId,
                    DocumentTypeId = Session.Current.InventorySettings.StockDocTypeId!.Value,
                    DocumentNumber = await Common.FillNumber(DocT.eDocType.STOCK, DocType.INVENTORY_SCOUNT, isRecreate ? cnt.DocumentNumber : null!),
                    CounterNumber = cnt.DocumentNumber,
                    StockKind = StockEnt.eStockKind.INVENTORY_COUNT_RELEASE,
                    LocationId = kvp.Key.Item1,
                    FloorId = kvp.Key.Item2,
                    DocumentDate = cnt.DocumentDate,
                    DocumentTime = cnt.DocumentTime,
                    CreatedWarehouseId = Session.Current.WarehouseId,
                    CreatedDepartmentId = Session.Current.DepartmentId,
                    CreatedBy = $"{Session.Current.FirstName} {Session.Current.LastName}",
                    SalesRepresentativeId = (long?)null,
                    AccountId = (long?)null,
                    TagsIds = cnt.TagsIds,
                    Description = cnt.Description,
                    InventoryCountId = cnt.Id,
                    Details = BuildDetails(inputStockDoc != null
                        ? inputStockDoc.Id
                            : 0, kvp.Value, false)
                };

                // Applies the release lines to StockStatuses before any save.
                await ApplyStockDocAsync(context, entity);

                // Attached as Added only when an older release document existed.
                if (outputStockDoc != null)
                {
                    context.Entry(entity).State = EntityState.Added;
                }

                // addInput false subtracts each line's CalculatedOutputQuantity.
                await UpdateStockStatusAsync(context, (isRecreate && outputStockDoc != null ? outputStockDoc : entity).Id, kvp.Value, false);

                list2.Add(entity);
            }

            // Commits only a transaction opened above. The documents and stock rows tracked here
            // have not been through SaveChangesAsync in this method, so they are written when
            // SaveChangesAsync next runs on this context.
            if (tran != null) await tran.CommitAsync();

            // Of all groups, only the one with null location and null floor is returned. If every
            // line has a specific location or floor, both documents come back null while SUCCESS
            // is still reported.
            return (true,
                list1.FirstOrDefault(x => x.LocationId == null && x.FloorId == null)!,
                list2.FirstOrDefault(x => x.LocationId == null && x.FloorId == null)!,
                "SUCCESS");
        }
        #endregion

        #region DeleteStockDoc
        /// <summary>
        /// Deletes a stock document and its lines. With isSystemCall false, deleting an
        /// INVENTORY_COUNT document reverses and removes the count's input and release documents
        /// together; with isSystemCall true, that pair is removed without ReverseStockDocAsync. Any
        /// other kind is reversed and removed alone. Changes are saved and, if the method opened
        /// the transaction, committed; FAIL1 means the id was not found.
        /// </summary>
        public async Task<(bool, string)> DeleteStockDocAsync(
            DBContext context,
            long stockDocId,
            bool isSystemCall)
        {
            // Joins an active transaction or opens one; an early return disposes an own
            // transaction uncommitted, which rolls it back.
            using var tran = context.Database.CurrentTransaction == null
                ? await context.Database.BeginTransactionAsync()
                : null;

            // Lines are loaded with the document so the last branch can remove them through the
            // navigation.
            var stock = await context.StockDocs.Include(x => x.Details!)
                .FirstOrDefaultAsync(x => x.Id == stockDocId);
            if (stock is null) return (false, "FAIL1");

            // Count documents are looked up by InventoryCountId and StockKind only, and each
            // lookup takes the first match, so one document per kind is handled even when the
            // count produced several location groups.
            if (!isSystemCall && stock.StockKind == StockEnt.eStockKind.INVENTORY_COUNT)
            {
                var inputStockDoc = await context.StockDocs
                    .FirstOrDefaultAsync(x => x.InventoryCountId == stock.InventoryCountId
                                      && x.StockKind == StockEnt.eStockKind.INVENTORY_COUNT);
                var outputStockDoc = await context.StockDocs
                    .FirstOrDefaultAsync(x => x.InventoryCountId == stock.InventoryCountId
                                      && x.StockKind == StockEnt.eStockKind.INVENTORY_COUNT_RELEASE);

                // A missing document yields id 0, for which ReverseStockDocAsync returns success
                // without work.
                var resultInput = await ReverseStockDocAsync(context, inputStockDoc?.Id ?? 0);
                if (resultInput is { Item1: false }) return (false, resultInput.Item2);

                var resultOutput = await ReverseStockDocAsync(context, outputStockDoc?.Id ?? 0);
                if (resultOutput is { Item1: false }) return (false, resultOutput.Item2);

                // Lines are queried by StockDocId because these two documents were not loaded with
                // Include.
                var inputDetails = await context.StockDocDetails
                    .Where(x => x.StockDocId == inputStockDoc!.Id).ToListAsync();

                context.StockDocDetails.RemoveRange(inputDetails);
                context.StockDocs.Remove(inputStockDoc!);

                var outputDetails = await context.StockDocDetails
                    .Where(x => x.StockDocId == outputStockDoc!.Id).ToListAsync();

                context.StockDocDetails.RemoveRange(outputDetails);
                context.StockDocs.Remove(outputStockDoc!);
            }
            else if (stock.StockKind == StockEnt.eStockKind.INVENTORY_COUNT)
            {
                // The system-call branch removes the same two documents and their lines without
                // running ReverseStockDocAsync; CreateFromInventoryCountAsync reaches it when
                // recreating.
                var inputStockDoc = await context.StockDocs
                    .FirstOrDefaultAsync(x => x.InventoryCountId == stock.InventoryCountId
                                      && x.StockKind == StockEnt.eStockKind.INVENTORY_COUNT);
                var outputStockDoc = await context.StockDocs
                    .FirstOrDefaultAsync(x => x.InventoryCountId == stock.InventoryCountId
                                      && x.StockKind == StockEnt.eStockKind.INVENTORY_COUNT_RELEASE);

                var inputDetails = await context.StockDocDetails
                    .Where(x => x.StockDocId == inputStockDoc!.Id).ToListAsync();

                context.StockDocDetails.RemoveRange(inputDetails);
                context.StockDocs.Remove(inputStockDoc!);

                var outputDetails = await context.StockDocDetails
                    .Where(x => x.StockDocId == outputStockDoc!.Id).ToListAsync();

                context.StockDocDetails.RemoveRange(outputDetails);
                context.StockDocs.Remove(outputStockDoc!);
            }
            else
            {
                // Every kind other than INVENTORY_COUNT lands here, including
                // INVENTORY_COUNT_RELEASE and, for system calls, the invoice and shift kinds.
                var result = await ReverseStockDocAsync(context, stock.Id);
                if (!result.Item1) return (false, result.Item2);

                // Removes the lines loaded by Include before the header.
                context.StockDocDetails.RemoveRange(stock.Details!);

                context.StockDocs.Remove(stock);
            }

            // A single save writes the removals together with any StockStatuses changes made by
            // ReverseStockDocAsync.
            await context.SaveChangesAsync();
            // Commits only when the transaction was opened here; a caller's transaction stays open
            // for the caller.
            if (tran != null) await tran.CommitAsync();
            return (true, "SUCCESS");
        }

        /// <summary>
        /// Reloads a stored document with its Details and runs ApplyStockDocAsync over them. A
        /// non-positive or unknown id counts as success with nothing done, and every return path
        /// yields (true, "SUCCESS").
        /// </summary>
        private async Task<(bool, string)> ReverseStockDocAsync(
            DBContext context,
            long stockDocId)
        {
            if (stockDocId <= 0) return (true, "SUCCESS");

            var stock = await context.StockDocs
                .Include(x => x.Details!)
                .FirstOrDefaultAsync(x => x.Id == stockDocId);

            if (stock is null) return (true, "SUCCESS");

            // Uses the stored document's StockKind and calculated quantities, while the
            // StockStatuses keys come from the current session, not from the document.
            await ApplyStockDocAsync(context, stock);
            return (true, "SUCCESS");
        }

        /// <summary>
        /// Reverses one document, removes its lines and header, and saves at once, without
        /// transaction handling or the inventory-count pairing of DeleteStockDocAsync. A missing id
        /// counts as success.
        /// </summary>
        private async Task<(bool, string)> RemoveStockDocAsync(
            DBContext context,
            long stockDocId)
        {
            var stock = await context.StockDocs.Include(x => x.Details!)
                .FirstOrDefaultAsync(x => x.Id == stockDocId);
            if (stock is null) return (true, "SUCCESS");

            var result = await ReverseStockDocAsync(context, stock.Id);
            if (!result.Item1) return result;

            context.StockDocDetails.RemoveRange(stock.Details!);

            context.StockDocs.Remove(stock);

            await context.SaveChangesAsync();
            return (true, "SUCCESS");
        }
        #endregion

        #region SaveStock
        /// <summary>
        /// Edit mode copies only DocumentDate and DocumentTime onto the stored row and saves;
        /// lines, quantities and stock rows are not touched. Insert mode adds the header with its
        /// reachable Details and saves. Both modes report success, including an edit whose id is
        /// not found.
        /// </summary>
        public async Task<(bool, long, string)> SaveStockAsync(
            DBContext context,
            StockDocs stockDoc,
            bool isEditMode)
        {
            if (isEditMode)
            {
                var inv = await context.StockDocs
                    .FirstOrDefaultAsync(x => x.Id == stockDoc.Id);
                if (inv is not null)
                {
                    inv.DocumentDate = stockDoc.DocumentDate;
                    inv.DocumentTime = stockDoc.DocumentTime;
                    await context.SaveChangesAsync();
                }
            }
            else
            {
                context.StockDocs.Add(stockDoc);
                await context.SaveChangesAsync();
            }
            // After an insert, stockDoc.Id holds the key EF Core assigned on save; in edit mode it
            // is the id passed in.
            return (true, stockDoc.Id, "SUCCESS");
        }
        #endregion

        #region RebuildInventory
        public async Task<(bool, int, string)> RebuildInventoryAsync()
        {
            // Returns success with a count of zero at once, reading and writing no data.
            return await Task.FromResult((true, 0, "SUCCESS"));
        }
        #endregion

        #region GetProductUnits
        /// <summary>
        /// Reads the ProductPrices rows for one product and price type, ordered by UnitId, without
        /// change tracking.
        /// </summary>
        public async Task<List<StockUnitItem>> GetProductUnitsAsync(
            long productId,
            long priceTypeId)
        {
            // A context of its own, disposed by await using when the method returns, so no caller
            // context is needed.
            await using DBContext context =
                await _dbContextFactory.CreateDbContextAsync();

            var result = new List<StockUnitItem>();

            var productPrices = await context
                .ProductPrices
                .AsNoTracking()
                .Where(x => x.ProductId == productId
                         && x.PriceTypeId == priceTypeId)
                .OrderBy(x => x.UnitId)
                .ToListAsync();

            return result;
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Converts invoice lines into stock lines for document stockDocId, numbering SortIndex
        /// from 1 in list order. isOutput routes Quantity and CalculatedQuantity into the output
        /// columns, otherwise into the input columns, and leaves the other pair at zero. Cost
        /// prices are set only for input lines when withPrices is true; otherwise all three cost
        /// fields stay zero. Company, branch and fiscal year come from the session.
        /// </summary>
        private List<StockDocDetails> BuildDetails(
            long stockDocId,
            List<InvoiceDetails> items,
            bool isOutput,
            bool withPrices = true)
        {
            var result = new List<StockDocDetails>();
            var si = 1;

            foreach (var it in items)
            {
                var inQ = isOutput ? 0 : it.Quantity;
                var cInQ = isOutput ? 0 : it.CalculatedQuantity;
                var outQ = isOutput ? it.Quantity : 0;
                var cOutQ = isOutput ? it.CalculatedQuantity : 0;

                decimal uCP = 0;
                decimal mUCP = 0;
                decimal tCP = 0;

                // Output lines never carry cost, whatever withPrices says.
                if (withPrices && !isOutput)
                {
                    mUCP = it.MainUnitCostPrice ?? 0;
                    // Quantity must not be zero here, since the division then throws
                    // DivideByZeroException. Example: Quantity 2 with CalculatedQuantity 24 and
                    // MainUnitCostPrice 5 gives ratio 12, UnitCostPrice 60 and TotalCostPrice 120.
                    // A null MainUnitCostPrice counts as 0.
                    var ratio = it.CalculatedQuantity / it.Quantity;
                    uCP = mUCP * ratio;
                    tCP = mUCP * it.CalculatedQuantity;
                }

                result.Add(new StockDocDetails
                {
                    CompanyId = Session.Current.CompanyId,
                    BranchId = Session.Current.BranchId,
                    FiscalYearId = Session.Current.FiscalYearId,
                    StockDocId = stockDocId,
                    SortIndex = si++,
                    ProductId = it.ProductId,
                    UnitId = it.UnitId,
                    MainUnitId = it.MainUnitId,
                    InputQuantity = inQ,
                    CalculatedInputQuantity = cInQ,
                    OutputQuantity = outQ,
                    CalculatedOutputQuantity = cOutQ,
                    UnitCostPrice = uCP,
                    MainUnitCostPrice = mUCP,
                    TotalCostPrice = tCP,
                    Description = it.Description
                });
            }
            return result;
        }

        /// <summary>
        /// Converts shift lines into stock lines numbered from 1. Quantity and CalculatedQuantity
        /// go into both the input and the output columns, and the cost fields are left unset.
        /// </summary>
        private List<StockDocDetails> BuildDetails(
            long stockDocId,
            List<InventoryShiftDetails> items,
            bool addInput)
        {
            var result = new List<StockDocDetails>();
            var si = 1;

            foreach (var it in items)
            {
                result.Add(new StockDocDetails
                {
                    CompanyId = Session.Current.CompanyId,
                    BranchId = Session.Current.BranchId,
                    FiscalYearId = Session.Current.FiscalYearId,
                    StockDocId = stockDocId,
                    SortIndex = si++,
                    ProductId = it.ProductId,
                    UnitId = it.UnitId,
                    MainUnitId = it.MainUnitId,
                    InputQuantity = it.Quantity,
                    CalculatedInputQuantity = it.CalculatedQuantity,
                    OutputQuantity = it.Quantity,
                    CalculatedOutputQuantity = it.CalculatedQuantity,
                    Description = it.Description
                });
            }
            return result;
        }

        /// <summary>
        /// Converts count lines into stock lines numbered from 1. addInput true copies
        /// CalculatedInputQuantity into both input columns and the input amount into
        /// TotalCostPrice; false does the same with the output quantity and amount, and the unused
        /// side is zero. Both unit cost fields take MainUnitCostPrice, 0 when null, and every line
        /// gets a fresh Guid.
        /// </summary>
        private List<StockDocDetails> BuildDetails(
            long stockDocId,
            List<InventoryCountDetails> items,
            bool addInput)
        {
            var result = new List<StockDocDetails>();
            var si = 1;

            foreach (var it in items)
            {
                result.Add(new StockDocDetails
                {
                    CompanyId = Session.Current.CompanyId,
                    BranchId = Session.Current.BranchId,
                    FiscalYearId = Session.Current.FiscalYearId,
                    StockDocId = stockDocId,
                    SortIndex = si++,
                    ProductId = it.ProductId,
                    UnitId = it.UnitId,
                    MainUnitId = it.MainUnitId,
                    InputQuantity = addInput ? it.CalculatedInputQuantity : decimal.Zero,
                    CalculatedInputQuantity = addInput ? it.CalculatedInputQuantity : decimal.Zero,
                    OutputQuantity = !addInput ? it.CalculatedOutputQuantity : decimal.Zero,
                    CalculatedOutputQuantity = !addInput ? it.CalculatedOutputQuantity : decimal.Zero,
                    UnitCostPrice = it.MainUnitCostPrice ?? 0,
                    MainUnitCostPrice = it.MainUnitCostPrice ?? 0,
                    TotalCostPrice = addInput ? it.CalculatedInputAmount : it.CalculatedOutputAmount,
                    Description = it.Description,
                    UniqueIdentifierValue = Guid.NewGuid()
                });
            }

            return result;
        }

        /// <summary>
        /// Adjusts the session warehouse's StockStatuses row for each invoice line by
        /// MainUnitQuantity, added when addInput is true and subtracted when false. A row matches
        /// only when company, branch, fiscal year, warehouse and product agree, every optional
        /// dimension (department, location, bin, floor, item, serial, dates, batch, license,
        /// measures) is null, and CostPrice and SalesPrice equal the line's main-unit prices, 0
        /// when null. A line with a different cost price therefore lands in a separate row.
        /// </summary>
        private async Task UpdateStockStatusAsync(
            DBContext context,
            long stockDocId,
            List<InvoiceDetails> items,
            bool addInput)
        {
            foreach (var item in items)
            {
                // The product row is read only to skip lines whose product does not exist.
                var ok = await context.Products.AsNoTracking()
                    .FirstOrDefaultAsync(x => x.Id == item.ProductId);
                if (ok is null) continue;
                var qty = addInput
                    ? item.MainUnitQuantity
                    : -item.MainUnitQuantity;
                var stock = await context.StockStatuses
                    .FirstOrDefaultAsync(x => x.CompanyId == Session.Current.CompanyId
                                   && x.BranchId == Session.Current.BranchId
                                   && x.FiscalYearId == Session.Current.FiscalYearId
                                   && x.ProductId == item.ProductId
                                   && x.WarehouseId == Session.Current.WarehouseId
                                    && x.DepartmentId == null
                                    && x.LocationId == null
                                    && x.BinLocationId == null
                                    && x.FloorId == null
                                    && x.ItemId == null
                                    && x.LocationNumber == null
                                    && x.SerialNumber == null
                                    && x.ExpireDate == null
                                    && x.ProductionDate == null
                                    && x.BatchNumber == null
                                    && x.ProductionLicense == null
                                    && x.CostPrice == (item.MainUnitCostPrice ?? 0)
                                    && x.SalesPrice == (item.MainUnitSalesPrice ?? 0)
                                    && x.Measure1 == null
                                    && x.Measure2 == null
                                    && x.Measure3 == null
                                    && x.Measure4 == null
                                    && x.Measure5 == null
                                    && x.Measure6 == null
                                    && x.Measure7 == null
                                    && x.Measure8 == null
                                    && x.Measure9 == null
                                    && x.Measure10 == null);
                // Example: a row holding 10 with qty -3 becomes 7; with qty -12 it reaches -2 and
                // is removed, so no row is kept at zero or below.
                if (stock is not null)
                {
                    stock.Quantity += qty;
                    stock.StockStatus = StockEnt.eStockStatus.ACCEPTED;
                    stock.StockStatusNote = "سند انبار";

                    if (stock.Quantity <= 0)
                        context.StockStatuses.Remove(stock);
                }
                else
                {
                    // With no matching row, only a positive qty creates one; a decrease with
                    // nothing to decrease is dropped.
                    if (qty <= 0) continue;
                    // Every key field is set to the value the lookup above tests for, so later
                    // adjustments for the same product and prices find this row once it is saved.
                    var newS = new StockStatuses
                    {
                        CompanyId = Session.Current.CompanyId,
                        BranchId = Session.Current.BranchId,
                        FiscalYearId = Session.Current.FiscalYearId,
                        ProductId = item.ProductId,
                        WarehouseId = Session.Current.WarehouseId,
                        DepartmentId = null,
                        LocationId = null,
                        BinLocationId = null,
                        FloorId = null,
                        ItemId = null,
                        LocationNumber = null,
                        SerialNumber = null,
                        ProductionDate = null,
                        ExpireDate = null,
                        BatchNumber = null,
                        ProductionLicense = null,
                        Measure1 = null,
                        Measure2 = null,
                        Measure3 = null,
                        Measure4 = null,
                        Measure5 = null,
                        Measure6 = null,
                        Measure7 = null,
                        Measure8 = null,
                        Measure9 = null,
                        Measure10 = null,
                        StockStatus = StockEnt.eStockStatus.ACCEPTED,
                        StockStatusNote = "سند انبار",
                        Quantity = qty,
                        CostPrice = item.MainUnitCostPrice ?? 0,
                        SalesPrice = item.MainUnitSalesPrice ?? 0
                    };
                    context.StockStatuses.Add(newS);
                }
            }
        }

        /// <summary>
        /// Shift variant of the same adjustment. The price part of the match comes from the
        /// product's UnitCostPrice and UnitSalesPrice, 0 when null, instead of from the line, so
        /// all lines of one product meet the same row.
        /// </summary>
        private async Task UpdateStockStatusAsync(
            DBContext context,
            long stockDocId,
            List<InventoryShiftDetails> items,
            bool addInput)
        {
            foreach (var item in items)
            {
                var ok = await context.Products.AsNoTracking()
                    .FirstOrDefaultAsync(x => x.Id == item.ProductId);
                // Lines with an unknown product are skipped.
                if (ok is null) continue;
                var qty = addInput
                    ? item.MainUnitQuantity
                    : -item.MainUnitQuantity;
                // Keys match those ApplyStockDocAsync uses, so both calls reach the same row for a
                // product.
                var stock = await context.StockStatuses
                    .FirstOrDefaultAsync(x => x.CompanyId == Session.Current.CompanyId
                                   && x.BranchId == Session.Current.BranchId
                                   && x.FiscalYearId == Session.Current.FiscalYearId
                                   && x.ProductId == item.ProductId
                                   && x.WarehouseId == Session.Current.WarehouseId
                                    && x.DepartmentId == null
                                    && x.LocationId == null
                                    && x.BinLocationId == null
                                    && x.FloorId == null
                                    && x.ItemId == null
                                    && x.LocationNumber == null
                                    && x.SerialNumber == null
                                    && x.ExpireDate == null
                                    && x.ProductionDate == null
                                    && x.BatchNumber == null
                                    && x.ProductionLicense == null
                                    && x.CostPrice == (ok.UnitCostPrice ?? 0)
                                    && x.SalesPrice == (ok.UnitSalesPrice ?? 0)
                                    && x.Measure1 == null
                                    && x.Measure2 == null
                                    && x.Measure3 == null
                                    && x.Measure4 == null
                                    && x.Measure5 == null
                                    && x.Measure6 == null
                                    && x.Measure7 == null
                                    && x.Measure8 == null
                                    && x.Measure9 == null
                                    && x.Measure10 == null);
                if (stock is not null)
                {
                    stock.Quantity += qty;
                    stock.StockStatus = StockEnt.eStockStatus.ACCEPTED;
                    stock.StockStatusNote = "سند انبار";

                    if (stock.Quantity <= 0)
                        context.StockStatuses.Remove(stock);
                }
                else
                {
                    if (qty <= 0) continue;
                    var newS = new StockStatuses
                    {
                        CompanyId = Session.Current.CompanyId,
                        BranchId = Session.Current.BranchId,
                        FiscalYearId = Session.Current.FiscalYearId,
                        ProductId = item.ProductId,
                        WarehouseId = Session.Current.WarehouseId,
                        DepartmentId = null,
                        LocationId = null,
                        BinLocationId = null,
                        FloorId = null,
                        ItemId = null,
                        LocationNumber = null,
                        SerialNumber = null,
                        ProductionDate = null,
                        ExpireDate = null,
                        BatchNumber = null,
                        ProductionLicense = null,
                        Measure1 = null,
                        Measure2 = null,
                        Measure3 = null,
                        Measure4 = null,
                        Measure5 = null,
                        Measure6 = null,
                        Measure7 = null,
                        Measure8 = null,
                        Measure9 = null,
                        Measure10 = null,
                        StockStatus = StockEnt.eStockStatus.ACCEPTED,
                        StockStatusNote = "سند انبار",
                        Quantity = qty,
                        CostPrice = ok.UnitCostPrice ?? 0,
                        SalesPrice = ok.UnitSalesPrice ?? 0
                    };
                    context.StockStatuses.Add(newS);
                }
            }
        }

        /// <summary>
        /// Count variant. qty is +CalculatedInputQuantity when addInput is true and
        /// -CalculatedOutputQuantity when false, and prices come from the count line's main-unit
        /// prices, 0 when null.
        /// </summary>
        private async Task UpdateStockStatusAsync(
            DBContext context,
            long stockDocId,
            List<InventoryCountDetails> items,
            bool addInput)
        {
            foreach (var item in items)
            {
                var ok = await context.Products.AsNoTracking()
                    .FirstOrDefaultAsync(x => x.Id == item.ProductId);
                if (ok is null) continue;
                var qty = addInput
                    ? item.CalculatedInputQuantity
                    : -item.CalculatedOutputQuantity;
                var stock = await context.StockStatuses
                    .FirstOrDefaultAsync(x => x.CompanyId == Session.Current.CompanyId
                                   && x.BranchId == Session.Current.BranchId
                                   && x.FiscalYearId == Session.Current.FiscalYearId
                                   && x.ProductId == item.ProductId
                                   && x.WarehouseId == Session.Current.WarehouseId
                                    && x.DepartmentId == null
                                    && x.LocationId == null
                                    && x.BinLocationId == null
                                    && x.FloorId == null
                                    && x.ItemId == null
                                    && x.LocationNumber == null
                                    && x.SerialNumber == null
                                    && x.ExpireDate == null
                                    && x.ProductionDate == null
                                    && x.BatchNumber == null
                                    && x.ProductionLicense == null
                                    && x.CostPrice == (item.MainUnitCostPrice ?? 0)
                                    && x.SalesPrice == (item.MainUnitSalesPrice ?? 0)
                                    && x.Measure1 == null
                                    && x.Measure2 == null
                                    && x.Measure3 == null
                                    && x.Measure4 == null
                                    && x.Measure5 == null
                                    && x.Measure6 == null
                                    && x.Measure7 == null
                                    && x.Measure8 == null
                                    && x.Measure9 == null
                                    && x.Measure10 == null);
                if (stock is not null)
                {
                    stock.Quantity += qty;
                    stock.StockStatus = StockEnt.eStockStatus.ACCEPTED;
                    stock.StockStatusNote = "سند انبار";

                    if (stock.Quantity <= 0)
                        context.StockStatuses.Remove(stock);
                }
                else
                {
                    // Only a positive qty opens a new row.
                    if (qty <= 0) continue;
                    var newS = new StockStatuses
                    {
                        CompanyId = Session.Current.CompanyId,
                        BranchId = Session.Current.BranchId,
                        FiscalYearId = Session.Current.FiscalYearId,
                        ProductId = item.ProductId,
                        WarehouseId = Session.Current.WarehouseId,
                        DepartmentId = null,
                        LocationId = null,
                        BinLocationId = null,
                        FloorId = null,
                        ItemId = null,
                        LocationNumber = null,
                        SerialNumber = null,
                        ProductionDate = null,
                        ExpireDate = null,
                        BatchNumber = null,
                        ProductionLicense = null,
                        Measure1 = null,
                        Measure2 = null,
                        Measure3 = null,
                        Measure4 = null,
                        Measure5 = null,
                        Measure6 = null,
                        Measure7 = null,
                        Measure8 = null,
                        Measure9 = null,
                        Measure10 = null,
                        StockStatus = StockEnt.eStockStatus.ACCEPTED,
                        StockStatusNote = "سند انبار",
                        Quantity = qty,
                        CostPrice = item.MainUnitCostPrice ?? 0,
                        SalesPrice = item.MainUnitSalesPrice ?? 0
                    };
                    context.StockStatuses.Add(newS);
                }
            }
        }

        /// <summary>
        /// Applies every line of a document that has a ProductId to the session warehouse's
        /// StockStatuses row, keyed like UpdateStockStatusAsync but with prices taken from the
        /// product record. Details must not be null: the ! operator only silences the compiler, and
        /// Where on a null list throws.
        /// </summary>
        private async Task ApplyStockDocAsync(
            DBContext context,
            StockDocs stockDoc)
        {
            var stockDocDetails = stockDoc.Details!.Where(x => x.ProductId != null).ToList();

            foreach (var item in stockDocDetails)
            {
                // The signed amount comes from CalculateStockQuantity, given the document's
                // StockKind and the line's calculated input and output quantities; this method
                // adds whatever that call returns.
                var stockQuantity = StockEnt.StockStatus.CalculateStockQuantity(
                    stockDoc.StockKind,
                    item.CalculatedInputQuantity,
                    item.CalculatedOutputQuantity);

                var ok = await context.Products
                    .AsNoTracking()
                    .FirstOrDefaultAsync(x => x.Id == item.ProductId);

                // Unknown product ids are skipped without error.
                if (ok is null) continue;

                // Price keys use the product's current UnitCostPrice and UnitSalesPrice, so a row
                // created under other prices is not matched and a new row is started instead.
                var stock = await context.StockStatuses
                    .FirstOrDefaultAsync(x => x.CompanyId == Session.Current.CompanyId
                       && x.BranchId == Session.Current.BranchId
                       && x.FiscalYearId == Session.Current.FiscalYearId
                       && x.ProductId == item.ProductId
                       && x.WarehouseId == Session.Current.WarehouseId
                       && x.DepartmentId == null
                       && x.LocationId == null
                       && x.BinLocationId == null
                       && x.FloorId == null
                       && x.ItemId == null
                       && x.LocationNumber == null
                       && x.SerialNumber == null
                       && x.ExpireDate == null
                       && x.ProductionDate == null
                       && x.BatchNumber == null
                       && x.ProductionLicense == null
                       && x.CostPrice == (ok.UnitCostPrice ?? 0)
                       && x.SalesPrice == (ok.UnitSalesPrice ?? 0)
                       && x.Measure1 == null
                       && x.Measure2 == null
                       && x.Measure3 == null
                       && x.Measure4 == null
                       && x.Measure5 == null
                       && x.Measure6 == null
                       && x.Measure7 == null
                       && x.Measure8 == null
                       && x.Measure9 == null
                       && x.Measure10 == null);

                if (stock is not null)
                {
                    stock.Quantity += stockQuantity;
                    stock.StockStatus = StockEnt.eStockStatus.ACCEPTED;
                    stock.StockStatusNote = "سند انبار";

                    // Same rule as the updaters: a row reaching zero or less is removed.
                    if (stock.Quantity <= 0) context.StockStatuses.Remove(stock);
                }
                else
                {
                    // A non-positive amount with no row to apply it to creates nothing.
                    if (stockQuantity <= 0) continue;

                    // The new row takes company, branch and fiscal year from the document, while
                    // the lookup uses the session's values; these agree for documents built by
                    // these methods in the same session.
                    var newStock = new StockStatuses
                    {
                        CompanyId = stockDoc.CompanyId,
                        BranchId = stockDoc.BranchId,
                        FiscalYearId = stockDoc.FiscalYearId,
                        ProductId = item.ProductId,
                        WarehouseId = Session.Current.WarehouseId,
                        DepartmentId = null,
                        LocationId = null,
                        BinLocationId = null,
                        FloorId = null,
                        ItemId = null,
                        LocationNumber = null,
                        SerialNumber = null,
                        ProductionDate = null,
                        ExpireDate = null,
                        BatchNumber = null,
                        ProductionLicense = null,
                        Measure1 = null,
                        Measure2 = null,
                        Measure3 = null,
                        Measure4 = null,
                        Measure5 = null,
                        Measure6 = null,
                        Measure7 = null,
                        Measure8 = null,
                        Measure9 = null,
                        Measure10 = null,
                        StockStatus = StockEnt.eStockStatus.ACCEPTED,
                        StockStatusNote = "سند انبار",
                        Quantity = stockQuantity,
                        CostPrice = ok.UnitCostPrice ?? 0,
                        SalesPrice = ok.UnitSalesPrice ?? 0,
                    };

                    context.StockStatuses.Add(newStock);
                }
            }
        }
        #endregion
    }
}
