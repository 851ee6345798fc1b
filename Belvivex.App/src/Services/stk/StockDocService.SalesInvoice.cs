/*
 * Creates an outgoing sales stock document from an invoice, copying its header fields and lines,
 * then applies those lines to warehouse inventory. When isUpdated is true, any existing sales
 * stock document for the invoice is deleted first, along with its details and related data. If
 * none exists, a new one is simply created. When isUpdated is false, an existing document causes
 * an exception instead of a duplicate. A null invoice returns null without touching the database.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Ops;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows.Forms;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Services.stk
{
    public partial class StockDocService : IStockDocService
    {
        /// <summary>
        /// Returns the newly created document. On update it always gets a fresh Id and DocNo rather
        /// than reusing the old ones.
        /// </summary>
        public async Task<StockDocs?> ConvertFromInvoiceAsync(DBContext db, Invoices? invoice, bool isUpdated)
        {
            if (invoice == null) return null;


            StockDocs? stockDoc;

            if (isUpdated)
            {
                stockDoc = await db.StockDocs
                                   .FirstOrDefaultAsync(x => x.InvoiceId == invoice.Id && x.StockOpTypeId == (long)StockOpType.Sales);
                                   
                if (stockDoc != null)
                {
                    // The details, header and related data are all queued before one
                    // SaveChangesAsync, so the deletions are committed together.
                    db.StockDocDetails
                           .RemoveRange(db.StockDocDetails.Where(x => x.StockDocId == stockDoc.Id));

                    db.StockDocs
                            .Remove(stockDoc);
                    await removeStockDocRelatedData(db, stockDoc);
                    await db.SaveChangesAsync();
                }
            }
            else
            {
                // Only first-time conversions reach this check, so calling again without isUpdated
                // fails rather than issuing stock twice.
                bool exists = await db.StockDocs
                                      .AnyAsync(x => x.InvoiceId == invoice.Id && x.StockOpTypeId == (long)StockOpType.Sales);

                if (exists)
                    throw new Exception("Stock Document for this invoice already exists.");
            }

            // Lines are ordered by SortIndex so the stock lines follow the invoice's order, and
            // each line's Product is loaded with it.
            var invoiceDetails = await db.InvoiceDetails
                                         .Where(x => x.InvoiceId == invoice.Id)
                                         .Include(x => x.Product)
                                         .OrderBy(x => x.SortIndex)
                                         .ToListAsync();

            // The serial number is drawn from the stock-document sequence keyed by the OUT flow
            // type's numeric value as a string.
            var docNo = await SerialNumberGenerator.GetNextNumberAsync(db, EntityType.StockDocs, ((long)StockFlowType.OUT).ToString());

            var stockDocItem = new StockDocs
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                FiscalYearId = Session.Current.FiscalYearId,
                RecordStatusTypeId = (long)RecordStatus.Uncertain,
                StockOpTypeId = (long)StockOpType.Sales,
                StockFlowTypeId = (long)StockFlowType.OUT,
                WarehouseId = invoice.WarehouseId,
                PersonFloatAccountId = invoice.PersonFloatAccountId,
                DocNo = docNo,
                DocDate = invoice.DocDate,
                Description = ItemsResources.AutoRequizitionDesc + invoice.DocNo,
                InvoiceId = invoice.Id,
                InsertedBy = Session.Current.UserId,
                InsertServerDateTime = DateTimeHelper.GetServerDateTime(db),
                UpdateVersion = 1,
                UniqueIdentifierValue = Guid.NewGuid(),
                IsAutoIssued = true,
                CustomField1 = invoice.CustomField1,
                CustomField2 = invoice.CustomField2,
                CustomField3 = invoice.CustomField3
            };

            db.StockDocs.Add(stockDocItem);
            // The header is saved first so its generated Id exists before the detail rows
            // reference it through StockDocId.
            await db.SaveChangesAsync();

            var stkRequizitionDetails = ToStockDocItems(stockDocItem.Id, invoiceDetails, isNew: true, isIssue: true);
            db.StockDocDetails.AddRange(stkRequizitionDetails);
            await db.SaveChangesAsync();

            // Inventory is changed only after the header and details are both saved.
            await ApplyInvoiceDetailsToInventoryAsync(db, stockDocItem.WarehouseId, invoiceDetails, false);

            return stockDocItem;
        }
    }
}
