/*
 * Builds an inbound sales-return stock document from an invoice, and deletes stock documents on
 * request. CreateFromInvoiceAsync either replaces or rejects any sales-return document already
 * linked to the invoice. It then copies the invoice header and its ordered detail lines into a new
 * auto-issued document and applies those lines to warehouse inventory. DeleteAsync sends a
 * deletion to the auto-issued or the manual path, but only when the document's IsAutoIssued flag
 * matches the caller's flag.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Resources.Strings;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Data;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Ops;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.stk
{
    public partial class StockDocService: IStockDocService
    {
        public async Task<StockDocs> CreateFromInvoiceAsync(DBContext dbContext, Invoices Invoice, bool force = false)
        {
            // With force, an existing sales-return document for this invoice is removed, together
            // with its details and related data, and saved before the new one is built. Without
            // force, any existing one makes the call throw, so an invoice keeps at most one such
            // document.
            if (force)
            {
                var stockDoc = await dbContext.StockDocs.FirstOrDefaultAsync(x => x.InvoiceId == Invoice.Id && x.StockOpTypeId == (long)AppEnums.StockOpType.SalesReturn);
                if (stockDoc != null)
                {
                    dbContext.StockDocDetails.RemoveRange(dbContext.StockDocDetails.Where(x => x.StockDocId == stockDoc.Id));
                    dbContext.StockDocs.Remove(stockDoc);
                    await this.removeStockDocRelatedData(dbContext, stockDoc);
                    await dbContext.SaveChangesAsync();
                }
            }
            else
            {
                var isAnyAutoCreatedStockDoc = await dbContext.StockDocs.AnyAsync(x => x.InvoiceId == Invoice.Id && x.StockOpTypeId == (long)AppEnums.StockOpType.SalesReturn);
                if (isAnyAutoCreatedStockDoc)
                    throw new Exception(Exceptions.StockDocToInvoiceCantHaveMultipleStockOutDoc);
            }

            // Ordering by SortIndex keeps the new detail rows in the invoice's line order.
            var invoiceDetailses = await dbContext.InvoiceDetails
                                                    .Where(d => d.InvoiceId == Invoice.Id)
                                                    .Include(x => x.Product)
                                                    .OrderBy(x => x.SortIndex)
                                                    .ToListAsync();

            var docNo = await SerialNumberGenerator.GetNextNumberAsync(dbContext, AppEnums.EntityType.StockDocs, "1");

            // The new header takes company, branch, fiscal year and user from the current session.
            // It takes warehouse, account, date and custom fields from the invoice.
            var stockDoc1 = new StockDocs
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                FiscalYearId = Session.Current.FiscalYearId,
                RecordStatusTypeId = (long)AppEnums.RecordStatus.Uncertain,
                StockOpTypeId = (long)AppEnums.StockOpType.SalesReturn,
                StockFlowTypeId = (long)AppEnums.StockFlowType.IN,
                WarehouseId = Invoice.WarehouseId,
                PersonFloatAccountId = Invoice.PersonFloatAccountId,
                DocNo = docNo,
                DocDate = Invoice.DocDate,
                Description = StockDocDescResources.MadeFromInvoice + Invoice.DocNo,
                InvoiceId = Invoice.Id,
                InsertedBy = Session.Current.UserId,
                InsertServerDateTime = DateTimeHelper.GetServerDateTime(dbContext),
                UpdateVersion = 1,
                UniqueIdentifierValue = Guid.NewGuid(),
                IsAutoIssued = true,

                CustomField1 = Invoice.CustomField1,
                CustomField2 = Invoice.CustomField2,
                CustomField3 = Invoice.CustomField3,
            };
            dbContext.StockDocs.Add(stockDoc1);

            // The header is saved first so that stockDoc1.Id holds a value for the detail rows
            // built next.
            await dbContext.SaveChangesAsync();

            var stockDocDetails = this.ToStockDocItems(stockDoc1.Id, invoiceDetailses, false, false);

            dbContext.StockDocDetails.AddRange(stockDocDetails);
            await dbContext.SaveChangesAsync();

            // Inventory is updated from the invoice lines after both saves. A failure here leaves
            // the saved document in place.
            await this.ApplyInvoiceDetailsToInventoryAsync(dbContext, stockDoc1.WarehouseId, invoiceDetailses, true);

            return stockDoc1;
        }

        public async Task<(bool, string)> DeleteAsync(long stockDocId, DBContext dbContext, bool isAutoIssued)
        {
            var stockDoc = await dbContext.StockDocs
                                            .Include(x => x.StockDocDetails)
                                            .FirstOrDefaultAsync(x => x.Id == stockDocId);
            // An empty message with false covers a missing document and an IsAutoIssued mismatch
            // alike. For example, isAutoIssued true on a manual document returns (false, "").
            if (stockDoc == null)
                return (false, "");

            if (isAutoIssued)
            {
                if (!stockDoc.IsAutoIssued)
                    return (false, "");

                return await this.DeleteStockDocAsync(dbContext, stockDocId);
            }

            if (stockDoc.IsAutoIssued)
                return (false, "");

            return await this.DeleteManualStockDocAsync(dbContext, stockDocId);
        }
    }
}
