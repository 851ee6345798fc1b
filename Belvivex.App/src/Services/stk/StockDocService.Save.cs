/*
 * Validates a stock document and its detail lines, saves them inside one database transaction, and
 * then applies the lines to inventory through ApplyStockDocDetailsToInventoryAsync. A new document
 * gets audit fields, a serial number when none was given, and the session's company, branch and
 * fiscal year before it is added with its lines. An edited document is loaded with its stored
 * lines, has its related data removed, gets fresh copies of the incoming lines and has its header
 * fields overwritten. Every outcome comes back as a tuple rather than a thrown exception. The
 * transaction commits only after the inventory step finishes.
 */
using static Belvivex.Core.Constants.AppEnums;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Ops;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.stk
{
    public partial class StockDocService : IStockDocService
    {
        /// <summary>
        /// On success this returns (true, id, null); on failure the id is 0 and the message comes
        /// from ela.jfo, with the database or exception text appended for caught errors. When
        /// isEdit is true, doc.Id selects the stored document to change.
        /// </summary>
        public async Task<(bool success, long recordId, string errorMessage)> SaveAsync(StockDocs doc, DBContext context, bool isEdit)
        {
            // These checks run before the transaction opens, so a rejected document touches
            // nothing in the database.
            if (doc == null)
                return (false, 0, ela.jfo.BXC());

            // An empty line list is rejected, so every saved document has at least one detail
            // line.
            if (doc.StockDocDetails == null || !doc.StockDocDetails.Any())
                return (false, 0, ela.jfo.BXc());

            if (doc.WarehouseId <= 0)
                return (false, 0, ela.jfo.aIc());

            if (doc.StockOpTypeId <= 0)
                return (false, 0, ela.jfo.aJY());

            try
            {
                // Disposing the transaction without CommitAsync rolls it back, so any early return
                // or exception below undoes every save made so far, including the removal of
                // related data in the edit branch.
                using var transaction = await context.Database.BeginTransactionAsync();

                if (!isEdit)
                {
                    doc.InsertedBy = Session.Current.UserId;
                    doc.InsertServerDateTime = DateTimeHelper.GetServerDateTime(context);
                    doc.UpdateVersion = 1;
                    // New documents start at version 1, and each edit below adds one to it.
                    doc.RecordStatusTypeId = (long)RecordStatus.Uncertain;
                    doc.UniqueIdentifierValue = Guid.NewGuid();

                    // A DocNo supplied by the caller is kept; otherwise the generator picks the
                    // next number for StockDocs, keyed by the flow type id as a string (for
                    // example, flow type 2 gives the key "2").
                    if (string.IsNullOrEmpty(doc.DocNo))
                    {
                        doc.DocNo = await SerialNumberGenerator.GetNextNumberAsync(context,
                            EntityType.StockDocs, doc.StockFlowTypeId.ToString());
                    }

                    doc.CompanyId = Session.Current.CompanyId;
                    doc.BranchId = Session.Current.BranchId;
                    doc.FiscalYearId = Session.Current.FiscalYearId;
                    // The lines are inserted with the document by the first save, so they need
                    // their company, branch and year before it.
                    foreach (var detail in doc.StockDocDetails)
                    {
                        detail.CompanyId = Session.Current.CompanyId;
                        detail.BranchId = Session.Current.BranchId;
                        detail.FiscalYearId = Session.Current.FiscalYearId;
                    }
                    context.StockDocs.Add(doc);
                    // After this first save, doc.Id holds the generated key, which the next loop
                    // copies onto each line.
                    await context.SaveChangesAsync();

                    foreach (var detail in doc.StockDocDetails)
                    {
                        detail.StockDocId = doc.Id;
                        detail.CompanyId = Session.Current.CompanyId;
                        detail.BranchId = Session.Current.BranchId;
                        detail.FiscalYearId = Session.Current.FiscalYearId;
                    }
                    await context.SaveChangesAsync();
                    // This runs after the second save, so inventory is applied from lines that are
                    // already stored with their StockDocId.
                    await ApplyStockDocDetailsToInventoryAsync(context, doc);
                }
                else
                {
                    // Include loads the stored lines so that they can be removed below.
                    var existingDoc = await context.StockDocs
                        .Include(d => d.StockDocDetails)
                        .FirstOrDefaultAsync(d => d.Id == doc.Id);

                    if (existingDoc == null)
                        return (false, 0, ela.jfo.Bvi());

                    // Auto-issued documents are refused here, before anything is removed.
                    if (existingDoc.IsAutoIssued)
                        return (false, 0, ela.jfo.BXD());

                    // This runs while existingDoc still holds its old lines, before they are
                    // removed.
                    await removeStockDocRelatedData(context, existingDoc);

                    // Old lines are deleted rather than updated, and each incoming line is copied
                    // into a new entity with a new UniqueIdentifierValue. As a result, line ids
                    // change on every edit and the caller's line objects are never attached.
                    context.StockDocDetails.RemoveRange(existingDoc.StockDocDetails);
                    existingDoc.DocNo = doc.DocNo;
                    existingDoc.DocDate = doc.DocDate;
                    existingDoc.Description = doc.Description;
                    existingDoc.WarehouseId = doc.WarehouseId;
                    existingDoc.PersonFloatAccountId = doc.PersonFloatAccountId;
                    existingDoc.StockOpTypeId = doc.StockOpTypeId;
                    existingDoc.CustomField1 = doc.CustomField1;
                    existingDoc.CustomField2 = doc.CustomField2;
                    existingDoc.CustomField3 = doc.CustomField3;
                    // This value is replaced after the next save by the sum of the stored lines.
                    existingDoc.TotalCostPrice = doc.TotalCostPrice;
                    existingDoc.UpdatedBy = Session.Current.UserId;
                    existingDoc.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
                    existingDoc.UpdateVersion += 1;
                    foreach (var detail in doc.StockDocDetails)
                    {
                        context.StockDocDetails.Add(new StockDocDetails
                        {
                            StockDocId = existingDoc.Id,
                            CompanyId = Session.Current.CompanyId,
                            BranchId = Session.Current.BranchId,
                            FiscalYearId = Session.Current.FiscalYearId,
                            SortIndex = detail.SortIndex,
                            ProductId = detail.ProductId,
                            UnitId = detail.UnitId,
                            MainUnitId = detail.MainUnitId,
                            IsInput = detail.IsInput,
                            IsOutput = detail.IsOutput,
                            Quantity = detail.Quantity,
                            CalculatedQuantity = detail.CalculatedQuantity,
                            InputConversionRate = detail.InputConversionRate,
                            OutputConversionRate = detail.OutputConversionRate,
                            InputQuantity = detail.InputQuantity,
                            CalculatedInputQuantity = detail.CalculatedInputQuantity,
                            OutputQuantity = detail.OutputQuantity,
                            CalculatedOutputQuantity = detail.CalculatedOutputQuantity,
                            UnitCostPrice = detail.UnitCostPrice,
                            TotalCostPrice = detail.TotalCostPrice,
                            MainUnitCostPrice = detail.MainUnitCostPrice,
                            Description = detail.Description,
                            UniqueIdentifierValue = Guid.NewGuid()
                        });
                    }
                    await context.SaveChangesAsync();

                    // The sum treats a null line total as 0, so lines of 10, null and 5 give 15.
                    // The query reads stored rows, which is why it must follow the SaveChanges
                    // above.
                    existingDoc.TotalCostPrice = await context.StockDocDetails
                        .Where(d => d.StockDocId == existingDoc.Id)
                        .SumAsync(d => d.TotalCostPrice ?? 0);
                    await context.SaveChangesAsync();

                    await ApplyStockDocDetailsToInventoryAsync(context, existingDoc);

                    // The reassignment makes the returned id the stored document's id.
                    doc = existingDoc;
                }

                await transaction.CommitAsync();

                return (true, doc.Id, null);
            }
            catch (DbUpdateException dbEx)
            {
                // Both catch blocks return before CommitAsync, so disposal rolls the transaction
                // back.
                var err = dbEx.InnerException?.Message ?? dbEx.Message;
                return (false, 0, ela.jfo.ahe() + err);
            }
            catch (Exception ex)
            {
                // Any other failure, including an error from the inventory step, is reported here
                // with its own message prefix.
                return (false, 0, ela.jfo.BXd() + ex.Message);
            }
        }
    }
}
