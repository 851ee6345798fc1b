/*
 * Creates the inbound purchase stock document for an invoice, replacing any earlier one when the
 * invoice is edited. On edit it deletes the existing purchase stock document, its details and
 * related data before building a new one; on a new invoice it refuses to run if one already
 * exists. The header takes company, branch, fiscal year and user from the current session and gets
 * its DocNo from the serial number generator. It is saved before its details are built from the
 * invoice lines, and the invoice lines are then applied to inventory for the invoice's warehouse.
 */
using Belvivex.App.Services.stk;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Belvivex.App.Services.stk
{
    public partial class StockDocService : IStockDocService
    {
        public async Task<StockDocs> ProcessStockDocAsync(DBContext dbContext, Invoices model, bool isEdit)
        {
            // if is edit, get the existing data and remove from the context
            if (isEdit == true)
            {
                // Only the first matching purchase stock document is looked up, so only that one
                // is removed.
                var stockDoc = await dbContext.StockDocs.FirstOrDefaultAsync(w => w.InvoiceId == model.Id && w.StockOpTypeId == (long)AppEnums.StockOpType.Purchase);

                // If an edited invoice has no stock document yet, nothing is removed and a new one
                // is still created below.
                if (stockDoc != null)
                {
                    dbContext.StockDocDetails.RemoveRange(dbContext.StockDocDetails.Where(w => w.StockDocId == stockDoc.Id));
                    dbContext.StockDocs.Remove(stockDoc);
                    await removeStockDocRelatedData(dbContext, stockDoc);
                    // Commits the removal before the new header is added and saved.
                    await dbContext.SaveChangesAsync();
                }
            }
            else if (await dbContext.StockDocs.AnyAsync(w => w.InvoiceId == model.Id && w.StockOpTypeId == (long)AppEnums.StockOpType.Purchase) == true)
            {
                throw new Exception("Stock document for this invoice already exists. Please contact to the administration if you want to edit this invoice.");
            }

            // Get the invoice details
            var itemDetails =
                model.InvoiceDetails
                    .OrderBy(o => o.SortIndex)
                    .ToList();

            // check if there are valid stock item details
            if (itemDetails.Any() == false)
                throw new Exception("No stock item details were found for the invoice .");

            // Creating stock doc
            var invoiceDocNo = await Utilities.Ops.SerialNumberGenerator.GetNextNumberAsync(dbContext, AppEnums.EntityType.StockDocs, 1.ToString());

            var stockDocToSave = new StockDocs
            {
                CompanyId = Dtos.Session.Current.CompanyId,
                BranchId = Dtos.Session.Current.BranchId,
                FiscalYearId = Dtos.Session.Current.FiscalYearId,
                RecordStatusTypeId = (long)AppEnums.RecordStatus.Uncertain,
                StockOpTypeId = (long)AppEnums.StockOpType.Purchase,
                StockFlowTypeId = (long)AppEnums.StockFlowType.IN,
                WarehouseId = model.WarehouseId,
                PersonFloatAccountId = model.PersonFloatAccountId,
                DocNo = invoiceDocNo,
                DocDate = model.DocDate,
                Description = "Auto-created by Invoice #" + model.DocNo,
                InvoiceId = model.Id,
                InsertedBy = Dtos.Session.Current.UserId,
                InsertServerDateTime = Utilities.Helpers.DateTimeHelper.GetServerDateTime(dbContext),
                UpdateVersion = 1,
                UniqueIdentifierValue = Guid.NewGuid(),
                IsAutoIssued = true,
                CustomField1 = model.CustomField1,
                CustomField2 = model.CustomField2,
                CustomField3 = model.CustomField3
            };

            dbContext.StockDocs.Add(stockDocToSave);

            // The header is saved before its details are built, because the details take
            // stockDocToSave.Id as their parent id.
            await dbContext.SaveChangesAsync();

            // Creating stock doc details
            var stockDocDetails = ToStockDocItems(stockDocToSave.Id, itemDetails, isNew: false, isIssue: false);

            dbContext.StockDocDetails.AddRange(stockDocDetails);

            // The header total is the sum of the detail totals, for example 10 and 25 give 35, and
            // it is stored by the next save.
            stockDocToSave.TotalCostPrice = stockDocDetails.Sum(s => s.TotalCostPrice);

            await dbContext.SaveChangesAsync();

            // Runs after both saves and uses the invoice lines, not the stock document details.
            await ApplyInvoiceDetailsToInventoryAsync(dbContext, stockDocToSave.WarehouseId, itemDetails, true);

            return stockDocToSave;

        }

    }
}
