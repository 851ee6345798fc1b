/*
 * Builds the outgoing stock document for a purchase return from a finalized invoice, either
 * refusing when one already exists or first deleting the old one with its detail rows and related
 * data. The invoice lines are loaded with product and unit in SortIndex order, and a document
 * number is drawn from the serial generator. The header is saved before its detail rows and the
 * inventory update so the rows can reference its Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Helpers;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Properties;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Services.stk
{
    public partial class StockDocService : IStockDocService
    {
/// <summary>
/// updateExisting chooses between replacing an earlier return document and throwing when one
/// exists; the invoice supplies the Id, warehouse, account, date, number and custom fields copied
/// onto the new header.
/// </summary>
public async Task<StockDocs> CreateIssueStockDocAsync(DBContext ctx, Invoices finalizedInvoice, bool updateExisting = false)
{
    // 1. Check if an issue already exists for this invoice
    if (updateExisting)
    {
        // A prior document is matched by invoice Id together with the PurchaseReturn operation
        // type, so other stock documents for the same invoice are left alone.
        var existingIssue = await ctx.StockDocs
            .FirstOrDefaultAsync(x => x.InvoiceId == finalizedInvoice.Id && x.StockOpTypeId == (long)AppEnums.StockOpType.PurchaseReturn);

        if (existingIssue != null)
        {
            // Detail rows are queued for removal along with the header; nothing is deleted until
            // the SaveChangesAsync below runs.
            ctx.StockDocDetails.RemoveRange(ctx.StockDocDetails.Where(d => d.StockDocId == existingIssue.Id));
            ctx.StockDocs.Remove(existingIssue);

            await removeStockDocRelatedData(ctx, existingIssue);
            await ctx.SaveChangesAsync();
        }
    }
    else
    {
        // Normal Create: throw if already exists
        if (await ctx.StockDocs.AnyAsync(x => x.InvoiceId == finalizedInvoice.Id && x.StockOpTypeId == (long)AppEnums.StockOpType.PurchaseReturn))
            throw new Exception($@"An issue note already exists for this invoice.");
    }

    // 2. Get all invoice details for this invoice
    var qryInvDtls = ctx.InvoiceDetails
        .Where(d => d.InvoiceId == finalizedInvoice.Id)
        .Include(d => d.Product).ThenInclude(p => p.Unit)
        .OrderBy(x => x.SortIndex);

    var allInvDtls = await qryInvDtls.ToListAsync();

    // An invoice with no lines produces no document, and no serial number is consumed because the
    // check comes before the generator call.
    if (!allInvDtls.Any())
        throw new Exception($@"No eligible products (warehouse NOT NULL and quantity > 0) found to issue.");

    // The OUT flow type id, as text, is passed as the second part of the serial number.
    var serialNumberpart2 = ((long)AppEnums.StockFlowType.OUT).ToString();
    var docNo = await Utilities.Ops.SerialNumberGenerator.GetNextNumberAsync(ctx, AppEnums.EntityType.StockDocs, serialNumberpart2);

    // 3. Create the issue note header
    var issueDoc = new StockDocs
    {
        CompanyId = Session.Current.CompanyId,
        BranchId = Session.Current.BranchId,
        FiscalYearId = Session.Current.FiscalYearId,
        RecordStatusTypeId = (long)AppEnums.RecordStatus.Uncertain,
        StockOpTypeId = (long)AppEnums.StockOpType.PurchaseReturn,
        StockFlowTypeId = (long)AppEnums.StockFlowType.OUT,
        WarehouseId = finalizedInvoice.WarehouseId,
        PersonFloatAccountId = finalizedInvoice.PersonFloatAccountId,
        DocNo = docNo,
        DocDate = finalizedInvoice.DocDate,
        Description = $@"Auto-generated exit from finalized invoice {finalizedInvoice.DocNo}",
        InvoiceId = finalizedInvoice.Id,
        InsertedBy = Session.Current.UserId,
        InsertServerDateTime = DateTimeHelper.GetServerDateTime(ctx),
        UpdateVersion = 1,
        UniqueIdentifierValue = Guid.NewGuid(),
        IsAutoIssued = true, // Safety flag
        CustomField1 = finalizedInvoice.CustomField1,
        CustomField2 = finalizedInvoice.CustomField2,
        CustomField3 = finalizedInvoice.CustomField3
    };

    ctx.StockDocs.Add(issueDoc);
    // Saving here gives issueDoc its Id, which is then passed to ToStockDocItems for the detail
    // rows.
    await ctx.SaveChangesAsync();

    // 4. Generate details
    var stockDocDetailIssues = ToStockDocItems(issueDoc.Id, allInvDtls, isNew: true, isIssue: true);

    ctx.StockDocDetails.AddRange(stockDocDetailIssues);
    await ctx.SaveChangesAsync();

    // 5. Process ledger
    await ApplyInvoiceDetailsToInventoryAsync(ctx, issueDoc.WarehouseId, allInvDtls, false);

    // The returned header has already been saved, so its Id and DocNo are set.
    return issueDoc;
}
    }
}
