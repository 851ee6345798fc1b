/*
 * Turns a finished inventory count into automatic stock adjustment documents. It recomputes each
 * counted line's difference from the book quantity and stores the result on the line. Lines
 * counted above stock go to one input document and lines counted below stock go to one output
 * document. Each document is then saved with its detail rows, and its impact is applied to the
 * warehouse inventory. When replacing, earlier adjustment documents for the same count are deleted
 * first.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Lang;
using static Belvivex.Core.Constants.AppEnums;
using Belvivex.Core.Data.Models;
using Belvivex.App.Utilities.Helpers;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Utilities.Ops;
using System;
using Belvivex.Core.Data;

namespace Belvivex.App.Services.stk
{
    public partial class StockDocService : IStockDocService
    {
        /// <summary>
        /// Works on the caller's context, so session state and any open transaction belong to the
        /// caller. The tuple returns either document as null when it was not needed, and the
        /// message is null on full success.
        /// </summary>
        public async Task<(bool success, StockDocs? inputDoc, StockDocs? outputDoc, string message)> PerformStocktakingAdjustmentAsync(InventoryCounts doc, bool replaceExisting, Belvivex.Core.Data.DBContext _db)
        {
            // Each step saves on its own. Steps 1 to 3 commit as they go; steps 4 and 5 run in a
            // transaction (unless one is already open), so a throw there rolls them back. Any
            // exception becomes a false result with its message appended.
            try
            {
                /* 1. Remove or reject existing stock docs for this inventory count */
                if (replaceExisting)
                {
                    // Only documents of the two adjustment operation types linked to this count
                    // are matched, so other stock documents that reference the count are left
                    // alone.
                    var existingDocs = await _db.StockDocs.Where(x => x.InventoryCountId == doc.Id && (x.StockOpTypeId == (long)StockOpType.InventorySurplus || x.StockOpTypeId == (long)StockOpType.InventoryShortage)).ToListAsync();
                    foreach (var existingDoc in existingDocs)
                    {
                        // Detail rows are queried by StockDocId and marked for removal along with
                        // their header.
                        _db.StockDocDetails.RemoveRange(_db.StockDocDetails.Where(x => x.StockDocId == existingDoc.Id));
                        _db.StockDocs.Remove(existingDoc);
                        // Anything this helper queues on the context is written by the single save
                        // after the loop, together with the removals.
                        await removeStockDocRelatedData(_db, existingDoc);
                    }
                    await _db.SaveChangesAsync();
                }
                else if (await _db.StockDocs.AnyAsync(x => x.InventoryCountId == doc.Id && (x.StockOpTypeId == (long)StockOpType.InventorySurplus || x.StockOpTypeId == (long)StockOpType.InventoryShortage)))
                {
                    // When not replacing, any existing adjustment document blocks the run before
                    // anything is written.
                    return (false, null, null, "Stock documents for this stocktaking already exist.");
                }

                /* 2. Fetch Count Details */
                var invCountDetails = await _db.InventoryCountDetails
                    .Where(x => x.InventoryCountId == doc.Id)
                    .Include(x => x.Product).ThenInclude(x => x.Unit)
                    .OrderBy(x => x.SortIndex)
                    .ToListAsync();

                // With replaceExisting set, the deletions from step 1 are already saved even when
                // this returns.
                if (!invCountDetails.Any())
                    return (false, null, null, AppLang.List.StocktakingEmpty);

                /* 3. Calculate Diffs & Classify into separate collections */
                List<InventoryCountDetails> shortageDetails = new();
                List<InventoryCountDetails> surplusDetails = new();
                bool hasDiff = false;

                foreach (var d in invCountDetails)
                {
                    // A positive difference means more was counted than the book shows. For
                    // example, counted 12 against current 10 gives diff 2.
                    var diff = d.CountedQuantity - d.CurrentInventory;
                    // Differences within 0.0001 count as no change. For example, counted 10
                    // against current 9.99995 falls in the unchanged branch.
                    if (Math.Abs(diff) > 0.0001m)
                    {
                        hasDiff = true;
                        if (diff > 0) // Counted > System -> Input adjustment
                        {
                            // Quantities are stored unsigned, and the direction is carried by
                            // which of the input or output fields is non-zero.
                            d.CalculatedQuantity = Math.Abs(diff);
                            d.CalculatedInputQuantity = Math.Abs(diff);
                            d.CalculatedOutputQuantity = 0;
                            // A missing cost price gives an amount of 0. With diff 2 and cost 5,
                            // the input amount is 10.
                            d.CalculatedInputAmount = Math.Abs(diff) * (d.MainUnitCostPrice ?? 0);
                            d.CalculatedOutputAmount = 0;
                            // The description records both the counted and the book quantity so
                            // the adjustment can be read later.
                            d.Description = $"افزایش موجودی حسابداری به متناسب تعداد شمارش شده: مقدار شمارش شده برابر: {d.CountedQuantity} تعداد موجودی حسابداری: {d.CurrentInventory}";
                            // Lines counted above stock are gathered here and later feed the input
                            // document.
                            shortageDetails.Add(d);
                        }
                        else if (diff < 0) // Counted < System -> Output adjustment
                        {
                            d.CalculatedQuantity = Math.Abs(diff);
                            d.CalculatedInputQuantity = 0;
                            d.CalculatedOutputQuantity = Math.Abs(diff);
                            d.CalculatedInputAmount = 0;
                            d.CalculatedOutputAmount = Math.Abs(diff) * (d.MainUnitCostPrice ?? 0);
                            d.Description = $"کاهش موجودی حسابداری به متناسب تعداد شمارش شده: مقدار شمارش شده برابر: {d.CountedQuantity} تعداد موجودی حسابداری: {d.CurrentInventory}";
                            // Lines counted below stock are gathered here and later feed the
                            // output document.
                            surplusDetails.Add(d);
                        }
                    }
                    else
                    {
                        // Unchanged lines have their calculated fields reset, so stale values from
                        // an earlier run do not remain.
                        d.CalculatedQuantity = 0;
                        d.CalculatedInputQuantity = 0;
                        d.CalculatedOutputQuantity = 0;
                        d.CalculatedInputAmount = 0;
                        d.CalculatedOutputAmount = 0;
                        d.Description = $"بدون تغییر، تعداد موجودی حسابداری: {d.CurrentInventory}";
                    }
                }
                // The calculated fields are persisted even when no document follows.
                await _db.SaveChangesAsync();

                // A count with no differences is a success with no documents.
                if (!hasDiff)
                    return (true, null, null, AppLang.List.StocktakingNoDifferences);

                // A transaction is opened only when none is active. Otherwise tx is null, and
                // committing is left to whoever owns the outer transaction.
                await using var tx = _db.Database.CurrentTransaction == null ? await _db.Database.BeginTransactionAsync() : null;

                /* 4. Create & Process Input Doc (StockOpTypeId = 8) if shortages exist */
                StockDocs? inputDocModel = null;
                if (shortageDetails.Any())
                {
                    // The input document asks the generator for its number with "1", and the
                    // output document uses "2".
                    string sdNoInput = await SerialNumberGenerator.GetNextNumberAsync(_db, EntityType.StockDocs, "1");
                    inputDocModel = new StockDocs
                    {
                        CompanyId = Session.Current.CompanyId,
                        BranchId = Session.Current.BranchId,
                        FiscalYearId = Session.Current.FiscalYearId,
                        RecordStatusTypeId = (long)RecordStatus.Uncertain,
                        StockOpTypeId = (long)StockOpType.InventorySurplus, // Input
                        StockFlowTypeId = (long)StockFlowType.IN,
                        WarehouseId = doc.WarehouseId,
                        InventoryCountId = doc.Id,
                        DocNo = sdNoInput,
                        DocDate = doc.DocDate,
                        Description = AppLang.List.StocktakingInputDocDescription + DateTimeHelper.ToPersianDate(doc.DocDate),
                        InsertedBy = Session.Current.UserId,
                        InsertServerDateTime = DateTimeHelper.GetServerDateTime(_db),
                        UpdateVersion = 1,
                        UniqueIdentifierValue = Guid.NewGuid(),
                        IsAutoIssued = true,
                        CustomField1 = doc.CustomField1,
                        CustomField2 = doc.CustomField2,
                        CustomField3 = doc.CustomField3
                    };
                    _db.StockDocs.Add(inputDocModel);
                    // This save stores the header so that inputDocModel.Id holds its key before
                    // the detail rows reference it.
                    await _db.SaveChangesAsync();

                    var inputD = CreateStockDocDetailsForStockTaking(inputDocModel.Id, shortageDetails, isInput: true);
                    _db.StockDocDetails.AddRange(inputD);
                    await _db.SaveChangesAsync();

                    // The flag true marks these lines as inbound when the inventory is updated.
                    await ApplyInventoryImpactToInventoryAsync(_db, shortageDetails, doc.WarehouseId, true);
                }

                /* 5. Create & Process Output Doc (StockOpTypeId = 15) if surplus exists */
                StockDocs? outputDocModel = null;
                if (surplusDetails.Any())
                {
                    // This is the same sequence as step 4, using the outbound flow type and the
                    // counted-below-stock lines.
                    string sdNoOutput = await SerialNumberGenerator.GetNextNumberAsync(_db, EntityType.StockDocs, "2");
                    outputDocModel = new StockDocs
                    {
                        CompanyId = Session.Current.CompanyId,
                        BranchId = Session.Current.BranchId,
                        FiscalYearId = Session.Current.FiscalYearId,
                        RecordStatusTypeId = (long)RecordStatus.Uncertain,
                        StockOpTypeId = (long)StockOpType.InventoryShortage, // Output
                        StockFlowTypeId = (long)StockFlowType.OUT,
                        WarehouseId = doc.WarehouseId,
                        InventoryCountId = doc.Id,
                        DocNo = sdNoOutput,
                        DocDate = doc.DocDate,
                        Description = AppLang.List.StocktakingOutputDocDescription + DateTimeHelper.ToPersianDate(doc.DocDate),
                        InsertedBy = Session.Current.UserId,
                        InsertServerDateTime = DateTimeHelper.GetServerDateTime(_db),
                        UpdateVersion = 1,
                        UniqueIdentifierValue = Guid.NewGuid(),
                        IsAutoIssued = true,
                        CustomField1 = doc.CustomField1,
                        CustomField2 = doc.CustomField2,
                        CustomField3 = doc.CustomField3
                    };
                    _db.StockDocs.Add(outputDocModel);
                    // The header is saved first here too, so that outputDocModel.Id is set for the
                    // details.
                    await _db.SaveChangesAsync();

                    var outputD = CreateStockDocDetailsForStockTaking(outputDocModel.Id, surplusDetails, isInput: false);
                    _db.StockDocDetails.AddRange(outputD);
                    await _db.SaveChangesAsync();

                    // The flag false applies these lines as outbound.
                    await ApplyInventoryImpactToInventoryAsync(_db, surplusDetails, doc.WarehouseId, false);
                }

                // This commit runs only after both documents and their inventory effects have been
                // written.
                if (tx != null)
                    await tx.CommitAsync();
                return (true, inputDocModel, outputDocModel, null);
            }
            catch (Exception ex)
            {
                // A null transaction message is not checked here. The error text is the localized
                // prefix followed by the exception message.
                return (false, null, null, AppLang.List.StocktakingError + ex.Message);
            }
        }
    }
}
