/*
 * Writes tax-invoice status changes back to the database, limited to the current session's
 * company, branch and fiscal year. One method copies a caller-supplied invoice's tax fields and
 * matching detail lines onto the stored record. The other sets one send status on many invoices at
 * once. Each call creates and disposes its own context from ContextFactory, saves once, and
 * returns false when nothing in scope matched.
 */
using System.Data.Common;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Dtos;
using Belvivex.Core;
using Microsoft.Extensions.DependencyInjection;
using TaxCollectData.Library.Models;
using Newtonsoft.Json;
using Models = Belvivex.Core.Data.Models;
using Belvivex.Core.Data;
using System.Data;


namespace Belvivex.App.Modules.TaxModule.Services;

public partial class TaxInvoiceService : ITaxInvoiceService
{
    /// <summary>
    /// Looks up the stored invoice by the argument's Id and overwrites its fields with the
    /// argument's values. The argument itself is only changed when its SendStatusId is filled in
    /// below.
    /// </summary>
    public async Task<bool> UpdateTaxSatuse(Models.TaxInvoices taxInvoices)
    {
        using var dbContext = ContextFactory.CreateDbContext();
        // Detail lines are loaded with the header so the loop below can match them against the
        // incoming lines.
        var currentTaxInvoices = await dbContext.TaxInvoices.Include(s => s.TaxInvoiceDetails)
                                                            .FirstOrDefaultAsync(s => s.Id == taxInvoices.Id
                                                                                  && s.CompanyId == Session.Current.CompanyId
                                                                                  && s.BranchId == Session.Current.BranchId
                                                                                  && s.FiscalYearId == Session.Current.FiscalYearId);
        // An Id belonging to another company, branch or fiscal year counts as not found.
        if (currentTaxInvoices is null) return false;

        // Zero means no status was given. The stored status is kept, or 1 is used if that is also
        // zero: incoming 0 with stored 3 gives 3, and both 0 gives 1. The result is written back
        // onto the argument.
        if (taxInvoices.SendStatusId == 0)
            taxInvoices.SendStatusId = currentTaxInvoices.SendStatusId != 0 ? currentTaxInvoices.SendStatusId : 1;

        currentTaxInvoices.Inty = taxInvoices.Inty;
        currentTaxInvoices.Inp = taxInvoices.Inp;
        currentTaxInvoices.Ins = taxInvoices.Ins;
        currentTaxInvoices.Setm = taxInvoices.Setm;
        currentTaxInvoices.Taxid = taxInvoices.Taxid;
        currentTaxInvoices.Irtaxid = taxInvoices.Irtaxid;
        currentTaxInvoices.Inno = taxInvoices.Inno;
        currentTaxInvoices.Cap = taxInvoices.Cap;
        currentTaxInvoices.Insp = taxInvoices.Insp;
        currentTaxInvoices.Tvop = taxInvoices.Tvop;
        currentTaxInvoices.Nti1 = taxInvoices.Nti1;
        currentTaxInvoices.Nti2 = taxInvoices.Nti2;
        currentTaxInvoices.SendStatusId = taxInvoices.SendStatusId;
        currentTaxInvoices.ApprovalStatus = taxInvoices.ApprovalStatus;
        currentTaxInvoices.ReferenceNumber = taxInvoices.ReferenceNumber;
        currentTaxInvoices.Uid = taxInvoices.Uid;
        currentTaxInvoices.SendInquiryResults = taxInvoices.SendInquiryResults;
        currentTaxInvoices.IsRevoked = taxInvoices.IsRevoked;

        if (taxInvoices.TaxInvoiceDetails != null)
        {
            foreach (var item in taxInvoices.TaxInvoiceDetails)
            {
                // Lines are matched by Resdid. An incoming line with no match is ignored,
                // unmentioned stored lines stay as they are, and nothing is added or removed. If
                // several stored lines share a Resdid, only the first is updated.
                var updated = currentTaxInvoices.TaxInvoiceDetails.FirstOrDefault(d => d.Resdid == item.Resdid);
                if (updated != null)
                {
                    updated.Am = item.Am;
                    updated.Fee = item.Fee;
                    updated.Prdis = item.Prdis;
                    updated.Dis = item.Dis;
                    updated.Adis = item.Adis;
                    updated.Vra = item.Vra;
                    updated.Vam = item.Vam;
                    updated.Tsstam = item.Tsstam;
                    updated.Vop = item.Vop;
                    updated.Cop = item.Cop;
                    updated.InvoiceDetailNote = item.InvoiceDetailNote;
                }
            }
        }

        // One save commits the header and detail changes together.
        await dbContext.SaveChangesAsync();
        return true;
    }

    /// <summary>
    /// Ids that are missing or outside the session's scope are skipped silently. statusId is stored
    /// as given.
    /// </summary>
    public async Task<bool> UpdateTaxSatuses(List<long> invoiceIds, int statusId)
    {
        if (invoiceIds == null || invoiceIds.Count == 0) return false;

        using var dbContext = ContextFactory.CreateDbContext();
        var invoices = await dbContext.TaxInvoices.Where(s => invoiceIds.Contains(s.Id)
                                                           && s.CompanyId == Session.Current.CompanyId
                                                           && s.BranchId == Session.Current.BranchId
                                                           && s.FiscalYearId == Session.Current.FiscalYearId)
                                               .ToListAsync();

        // Returns true when at least one invoice matched, even if other ids did not.
        if (invoices.Count == 0) return false;

        foreach (var invoice in invoices)
        {
            invoice.SendStatusId = statusId;
        }

        await dbContext.SaveChangesAsync();
        return true;
    }
}
