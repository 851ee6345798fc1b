/*
 * Creates tax invoices and keeps a due invoice (TaxTypeId 2) in step with its original. Each
 * method opens and disposes its own DbContext from ContextFactory. UpsertTaxInvoiceAsync either
 * reduces an existing due invoice's lines by the returned amounts, or, for a net return with no
 * due invoice yet, builds one through CreateTaxInvoiceAsync. Company, branch and fiscal year fall
 * back to Session.Current when left at zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Dtos;

namespace Belvivex.App.Modules.TaxModule.Services
{
    public partial class TaxInvoiceService : ITaxInvoiceService
    {
        /// <summary>
        /// Any id left at 0 is treated as unset and taken from the session, then passed down to
        /// each detail line. Values the caller already set are kept.
        /// </summary>
        public async Task<long> CreateTaxInvoiceAsync(TaxInvoices invoice)
        {
            if (invoice.SendStatusId == 0)
            {
                invoice.SendStatusId = 1;
            }

            if (invoice.CompanyId == 0)
            {
                invoice.CompanyId = Session.Current.CompanyId;
            }

            if (invoice.BranchId == 0)
            {
                invoice.BranchId = Session.Current.BranchId;
            }

            if (invoice.FiscalYearId == 0)
            {
                invoice.FiscalYearId = Session.Current.FiscalYearId;
            }

            // Details inherit the header's already-resolved ids, so a detail with CompanyId 0 gets
            // the session company only when the header had none of its own.
            if (invoice.TaxInvoiceDetails != null)
            {
                foreach (var detail in invoice.TaxInvoiceDetails)
                {
                    if (detail.CompanyId == 0)
                        detail.CompanyId = invoice.CompanyId;

                    if (detail.BranchId == 0)
                        detail.BranchId = invoice.BranchId;

                    if (detail.FiscalYearId == 0)
                        detail.FiscalYearId = invoice.FiscalYearId;
                }
            }

            using var context = ContextFactory.CreateDbContext();
            
            context.TaxInvoices.Add(invoice);
            await context.SaveChangesAsync();
            
            // EF Core writes the generated key back onto the entity during SaveChangesAsync, so Id
            // is valid only after that call.
            return invoice.Id;
        }

        public async Task<long?> UpsertTaxInvoiceAsync(long originalInvoiceId, List<TaxInvoiceDetails> details)
        {
            using var context = ContextFactory.CreateDbContext();
            
            // The lookup tries the current company first and then retries without that filter. An
            // id that belongs to another company can therefore still be matched.
            var originalInvoice = await context.TaxInvoices
                .FirstOrDefaultAsync(t => t.Id == originalInvoiceId && t.CompanyId == Session.Current.CompanyId);

            if (originalInvoice == null)
            {
                // Fallback for compatibility (old global Due link)
                originalInvoice = await context.TaxInvoices
                    .FirstOrDefaultAsync(t => t.Id == originalInvoiceId);
            }

            if (originalInvoice == null)
            {
                throw new Exception("Original tax invoice not found for Due sync.");
            }

            // Only one due invoice per original is expected; if several exist, FirstOrDefault
            // takes whichever the database returns first.
            var dueInvoice = await context.TaxInvoices
                .FirstOrDefaultAsync(t => t.ReferenceId == originalInvoiceId && t.TaxTypeId == 2 && t.CompanyId == Session.Current.CompanyId);

            decimal totalQuantity = details.Sum(d => d.Quantity ?? 0);
            decimal totalTaxValue = details.Sum(d => d.TaxValue ?? 0);
            // For example, quantities 3 and -5 sum to -2, so the batch counts as a return even
            // when the tax values net to zero or above.
            bool isReturn = totalQuantity < 0 || totalTaxValue < 0;

            if (dueInvoice != null)
            {
                var origDetails = await context.TaxInvoiceDetails
                    .Where(d => d.TaxInvoiceId == originalInvoiceId && d.CompanyId == Session.Current.CompanyId)
                    .ToListAsync();

                if (!origDetails.Any())
                {
                    origDetails = await context.TaxInvoiceDetails
                        .Where(d => d.TaxInvoiceId == originalInvoiceId)
                        .ToListAsync();
                }

                var dueDetails = await context.TaxInvoiceDetails
                    .Where(d => d.TaxInvoiceId == dueInvoice.Id && d.CompanyId == Session.Current.CompanyId)
                    .ToListAsync();

                if (!dueDetails.Any())
                {
                    dueDetails = await context.TaxInvoiceDetails
                        .Where(d => d.TaxInvoiceId == dueInvoice.Id)
                        .ToListAsync();
                }

                // Only lines already on the due invoice are updated. Items in details that have no
                // due line are ignored here, and each line is matched to the original line by
                // ItemId. For example, an original quantity of 10 with tax 150, minus returned 3
                // with tax 45, gives 7 and 105. Amounts returned beyond the original clamp to 0.
                foreach (var dueD in dueDetails)
                {
                    var origD = origDetails.FirstOrDefault(d => d.ItemId == dueD.ItemId);
                    decimal origQty = origD != null ? origD.Quantity ?? 0 : 0;
                    decimal origTax = origD != null ? origD.TaxValue ?? 0 : 0;

                    decimal newQty = details.Where(d => d.ItemId == dueD.ItemId).Sum(d => d.Quantity ?? 0);
                    decimal newTax = details.Where(d => d.ItemId == dueD.ItemId).Sum(d => d.TaxValue ?? 0);

                    dueD.Quantity = Math.Max(0, origQty - newQty);
                    dueD.TaxValue = Math.Max(0, origTax - newTax);
                    // Priced lines keep whole quantities: 2.6 floors to 2. If the quantity drops
                    // to 0, the tax is cleared even when some remains.
                    if (dueD.UnitPrice.HasValue && dueD.UnitPrice.Value > 0)
                    {
                        dueD.Quantity = Math.Floor(dueD.Quantity.Value);
                        if (dueD.Quantity == 0)
                        {
                            dueD.TaxValue = 0;
                        }
                    }
                }

                // Both totals subtract the tax of the whole batch, including items with no due
                // line. For example, an original total of 500 minus 45 gives 455, floored at 0.
                dueInvoice.SalesPurchasesTaxTotal = Math.Max(0, (originalInvoice.SalesPurchasesTaxTotal ?? 0) - totalTaxValue);
                dueInvoice.DealTotalAmount = Math.Max(0, (originalInvoice.DealTotalAmount ?? 0) - totalTaxValue);

                // The save is skipped when nothing changed. This branch returns null even after
                // saving, because only a newly created due invoice yields an id.
                if (context.ChangeTracker.HasChanges())
                {
                    await context.SaveChangesAsync();
                }
            }
            else if (isReturn)
            {
                // The new due invoice is saved in a separate context by CreateTaxInvoiceAsync. The
                // caller's detail objects become its lines as given, with zero ids filled from the
                // header.
                var dueId = await CreateTaxInvoiceAsync(new TaxInvoices
                {
                    MofId = originalInvoice.MofId,
                    ReferenceId = originalInvoice.Id,
                    InOrOutOrMofOrAcc = 2,
                    TaxTypeId = 2,
                    InvoiceCopyCBNumber = 1,
                    CopyCBNumber = 1,
                    OperationTypeId = originalInvoice.OperationTypeId,
                    InternalOperationTypeId = originalInvoice.InternalOperationTypeId,
                    CustID = originalInvoice.CustID,
                    Gistries = "Due Tax Invoice (Tahseel) - Return/Credit",
                    RegistryIssuer = originalInvoice.RegistryIssuer,
                    Mistrence = originalInvoice.Mistrence,
                    TaxCardDateGerg = originalInvoice.TaxCardDateGerg,
                    TaxCardDateHejri = originalInvoice.TaxCardDateHejri,
                    OrderNoUntaxedTaxableAmount = originalInvoice.OrderNoUntaxedTaxableAmount,
                    OrderNoUntaxDiscounts = originalInvoice.OrderNoUntaxDiscounts,
                    OrderNoUntaxedTotalTaxAmount = originalInvoice.OrderNoUntaxedTotalTaxAmount,
                    OrderNoTaxedTaxableAmount = originalInvoice.OrderNoTaxedTaxableAmount,
                    OrderNoTaxedDiscounts = originalInvoice.OrderNoTaxedDiscounts,
                    OrderNoTaxedTotalAmount = originalInvoice.OrderNoTaxedTotalAmount,
                    OrderTaxDiscounts = originalInvoice.OrderTaxDiscounts,
                    TaxInvoiceDetails = details
                });
                return dueId;
            }
            // Returns null when there is neither a due invoice nor a net return.
            return null;
        }

        /// <summary>
        /// Unlike the lookups above, this query has no company filter, and it returns the first
        /// invoice whose reference and type match.
        /// </summary>
        public async Task<TaxInvoices?> GetByReferenceIdAsync(long referenceId, int taxTypeId = 2)
        {
            using var context = ContextFactory.CreateDbContext();
            return await context.TaxInvoices
                .FirstOrDefaultAsync(t => t.ReferenceId == referenceId && t.TaxTypeId == taxTypeId);
        }
    }
}
