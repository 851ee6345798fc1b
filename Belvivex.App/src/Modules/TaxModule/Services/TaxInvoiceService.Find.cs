/*
 * Loads a single tax invoice read-only, limited to the company, branch and fiscal year of the
 * current session. It can look up the invoice by its own id or by the id of its source invoice.
 * Each lookup opens its own context from ContextFactory and disposes it when the method ends.
 */
using Belvivex.App.Modules.TaxModule.ViewModels;
using Belvivex.App.Dtos;
using System;
using System.Threading.Tasks;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Modules.TaxModule.Services
{
    public partial class TaxInvoiceService : ITaxInvoiceService
    {
        /// <summary>
        /// دریافت یک فاکتور بر اساس شناسه
        /// </summary>
        /// <param name="id">شناسه فاکتور</param>
        /// <returns>فاکتور مورد نظر</returns>
        public async Task<TaxInvoices> FindByIdAsync(long id)
        {
            using var db = ContextFactory.CreateDbContext();
            // Null comes back when nothing matches, including an id from another company, branch
            // or fiscal year. Because of AsNoTracking, changes to the result are not tracked.
            var qry = db.TaxInvoices.AsNoTracking()
                .Include(t => t.TaxInvoiceDetails)
                .Include(t => t.TaxInvoicePayments)
                .Include(t => t.TaxInvoiceExtensions)
                .Include(t => t.TaxInvoiceShippedGoods)
                .FirstOrDefaultAsync(t => t.Id == id
                                && t.CompanyId == Session.Current.CompanyId
                                && t.BranchId == Session.Current.BranchId
                                && t.FiscalYearId == Session.Current.FiscalYearId);
                                
            // Awaiting here keeps the context alive until the query finishes, since the using
            // declaration disposes it on return.
            return await qry;
        }

        /// <summary>
        /// دریافت یک فاکتور بر اساس شناسه فاکتور اصلی
        /// </summary>
        /// <param name="SourceInvoiceId">شناسه فاکتور اصلی</param>
        /// <returns>فاکتور مورد نظر</returns>
        public async Task<TaxInvoices> FindBySourceInvoiceIdAsync(long SourceInvoiceId)
        {
            using var db = ContextFactory.CreateDbContext();
            // Only the details are loaded here; payments, extensions and shipped goods stay empty.
            // If several invoices share this source id, there is no ordering to decide which one
            // is returned.
            var qry = db.TaxInvoices.AsNoTracking()
                .Include(t => t.TaxInvoiceDetails)
                .FirstOrDefaultAsync(t => t.SourceInvoiceId == SourceInvoiceId
                                && t.CompanyId == Session.Current.CompanyId
                                && t.BranchId == Session.Current.BranchId
                                && t.FiscalYearId == Session.Current.FiscalYearId);
            return await qry;
        }

    }
}
