/*
 * Loads the detail rows of one tax invoice for the current session's company, branch and fiscal
 * year, and attaches each row's unit display name from the units table.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Dtos;
using Belvivex.App.Modules.TaxModule.ViewModels;
using TaxCollectData.Library;
using PhoneNumbers;


namespace Belvivex.App.Modules.TaxModule.Services;

public partial class TaxInvoiceService : ITaxInvoiceService
{
    /// <summary>
    /// Returns an empty list when no rows match the invoice id within the session scope; numeric
    /// amounts are cast to double? for the view model.
    /// </summary>
    public async Task<List<TaxInvoiceDetailViewModel>> GetTaxInvoiceDetailsAsync(long taxInvoiceId)
    {
        // Each call creates and disposes its own context, and the query is awaited inside the
        // using scope, so the context lives until the results are read.
        using var db = _dbContextFactory.CreateDbContext();

        // GroupJoin plus DefaultIfEmpty forms a left join: a detail whose Mu matches no unit still
        // appears, with UnitName falling back to Mu, then "".
        return await db.TaxInvoiceDetails
            .AsNoTracking()
            .Where(d =>
                d.TaxInvoiceId == taxInvoiceId &&
                d.CompanyId == Session.Current.CompanyId &&
                d.BranchId == Session.Current.BranchId &&
                d.FiscalYearId == Session.Current.FiscalYearId)
            .GroupJoin(db.Units.AsNoTracking(), d => d.Mu, u => u.CodeInTaxSystem, (d, unitJoin) => new { d, unitJoin })
            .SelectMany(x => x.unitJoin.DefaultIfEmpty(), (x, u) => new TaxInvoiceDetailViewModel
            {
                // PK
                Id = x.d.Id,
                TaxInvoiceId = x.d.TaxInvoiceId,                
                //کالا و خدمات
                Sstid = x.d.Sstid ?? "",
                Sstt = x.d.Sstt ?? "",                
                Am = (double?)x.d.Am,

                // واحد اندازه‌گیری (کد سیستم)
                Mu = x.d.Mu ?? "",

                // ✅ اسم واحد برای نمایش در Grid
                UnitName = u != null ? (u.NameInTaxSystem ?? x.d.Mu ?? "") : (x.d.Mu ?? ""),

                Fee = (double?)x.d.Fee,
                Prdis = (double?)x.d.Prdis,
                Dis = (double?)x.d.Dis,
                Adis = (double?)x.d.Adis,
                Vra = (double?)x.d.Vra,
                Vam = (double?)x.d.Vam,
                Vop = (double?)x.d.Vop,
                Cop = (double?)x.d.Cop,
                Tsstam = (double?)x.d.Tsstam,
                InvoiceDetailNote = x.d.InvoiceDetailNote ?? ""
            })
            .ToListAsync();
    }
}
