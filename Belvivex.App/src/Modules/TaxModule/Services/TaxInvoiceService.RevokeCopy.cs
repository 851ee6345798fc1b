/*
 * Creates a revocation copy of a tax invoice that already has a tax ID, within the current
 * session's company and branch. RevokeCopyAsync loads the original with its detail lines and runs
 * a series of checks, each of which returns null on failure. If all pass, it marks the original as
 * revoked and builds a new invoice of subject type 3. The copy points back to the original's tax
 * ID and duplicates its header amounts and every detail line. Both changes are written in one
 * save, and the new invoice's key is returned.
 */
using ela;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Data.Models;
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;

namespace Belvivex.App.Modules.TaxModule.Services;

/// <summary>
/// پیاده‌سازی سرویس فاکتور مالیاتی
/// </summary>
public partial class TaxInvoiceService : ITaxInvoiceService {
    /// <summary>
    /// Rejected cases return null instead of throwing, so callers must read null as "no copy
    /// created"; a non-null result is the key of the new row.
    /// </summary>
    public async Task<long?> RevokeCopyAsync(long originalInvoiceId) {
        // One context serves the whole method, so the loaded original stays tracked and its
        // IsRevoked change is saved together with the new invoice.
        using var db = ContextFactory.CreateDbContext();

        // دریافت فاکتور اصلی
        var original = await db.TaxInvoices
            .Include(t => t.TaxInvoiceDetails)
            .FirstOrDefaultAsync(t => t.Id == originalInvoiceId
             && t.CompanyId == Session.Current.CompanyId
             && t.BranchId == Session.Current.BranchId);

        // The lookup is limited to the session's company and branch, so an id belonging to another
        // branch also gives null here.
        if (original == null)
            return null;

        // اگر فاکتور اصلی قبلاً ارسال نشده باشد، نمی‌توان کپیه ابطال ایجاد کرد
        if (string.IsNullOrWhiteSpace(original.Taxid))
            return null;

        // بررسی وجود کپیه ابطال برای این فاکتور
        var revokedExists = await db.TaxInvoices.AnyAsync(t =>
            t.CompanyId == original.CompanyId
            && t.BranchId == original.BranchId
            && t.SourceInvoiceId == original.SourceInvoiceId
            && t.Id != original.Id
            && t.Ins == 3);

        // The existence check matches on SourceInvoiceId, not on this invoice's id, so a type-3
        // copy from any other invoice with the same source also blocks a new one.
        if (revokedExists)
            return null;

        // تنها فاکتورهای با نوع موضوع مجاز قابل ابطال هستند
        if (original.Ins != 1 &&
            original.Ins != 2 &&
            original.Ins != 4)
            return null;

        // زمان فعلی به میلی‌ثانیه یونیکس
        var now = DateTimeOffset.UtcNow;
        // This one millisecond value becomes the copy's Indatim and, when chosen below, its
        // Indati2m.
        long nowMs = now.ToUnixTimeMilliseconds();

        // تعیین مقدار Indati2m بر اساس نتیجه CalculateInsr
        long refNum = TaxHelper.CalculateInsr(original.Indatim) ?? 0;
        // A null result from CalculateInsr counts as 0. Only a result of exactly 1 sets Indati2m
        // to the current time; any other value, such as 0 or 2, leaves it null.
        long? revokedRefrenceNumber = (refNum == 1) ? nowMs : null;

        // بروزرسانی فاکتور اصلی (ابطال شده)
        original.IsRevoked = true;

        // ایجاد کپیه ابطال
        var revoked = new TaxInvoices {
            CompanyId = Session.Current.CompanyId,
            BranchId = Session.Current.BranchId,
            FiscalYearId = Session.Current.FiscalYearId,
            SourceInvoiceId = original.SourceInvoiceId,
            InvoiceNumber = (await db.TaxInvoices.Where(t => t.CompanyId == Session.Current.CompanyId && t.BranchId == Session.Current.BranchId && t.FiscalYearId == Session.Current.FiscalYearId).MaxAsync(t => (long?)t.InvoiceNumber) ?? 0) + 1,
            InvoiceFdate = DateTimeHelper.ToPersianDate(DateTime.Now),
            Ins = 3,
            Irtaxid = original.Taxid,
            Taxid = null,
            Inno = null,
            Indatim = nowMs,
            Indati2m = revokedRefrenceNumber,
            Inty = original.Inty,
            Inp = original.Inp,
            Tins = original.Tins,
            Tob = original.Tob,
            Bid = original.Bid,
            Tinb = original.Tinb,
            Bpc = original.Bpc,
            Bbc = original.Bbc,
            Bpn = original.Bpn,
            Tprdis = original.Tprdis,
            Tdis = original.Tdis,
            Tadis = original.Tadis,
            Tvam = original.Tvam,
            Todam = original.Todam,
            Tbill = original.Tbill,
            Tonw = original.Tonw,
            Torv = original.Torv,
            Tocv = original.Tocv,
            Setm = original.Setm,
            Cap = original.Cap,
            Insp = original.Insp,
            Tvop = original.Tvop,
            Tax17 = original.Tax17,
            Nti1 = "ابطال فاکتور",
            Nti2 = original.Nti2,
            InvoiceNote = $"{jfo.bCl()}{original.InvoiceNumber}",
            Uid = jfo.Y(),
            ReferenceNumber = jfo.Y(),
            SendStatusId = 1,
            ApprovalStatus = null,
            IsRevoked = false,
            TaxInvoiceDetails = [.. original.TaxInvoiceDetails.Select(d => new TaxInvoiceDetails {
                Sstid = d.Sstid,
                SstAmount = d.SstAmount,
                SstTitle = d.SstTitle,
                ResponsibleType = d.ResponsibleType,
                LineIndex = d.LineIndex,
                Sstt = d.Sstt,
                Am = d.Am,
                Mu = d.Mu,
                Fee = d.Fee,
                Cfee = d.Cfee,
                Cut = d.Cut,
                Exr = d.Exr,
                Prdis = d.Prdis,
                Dis = d.Dis,
                Adis = d.Adis,
                Vra = d.Vra,
                Vam = d.Vam,
                Odt = d.Odt,
                Odr = d.Odr,
                Odam = d.Odam,
                Olt = d.Olt,
                Olr = d.Olr,
                Olam = d.Olam,
                Bsrn = d.Bsrn,
                Tsstam = d.Tsstam,
                Nw = d.Nw,
                Ssrv = d.Ssrv,
                Sscv = d.Sscv,
                Consfee = d.Consfee,
                Spro = d.Spro,
                Tcpbs = d.Tcpbs,
                Cop = d.Cop,
                Vop = d.Vop,
                Bros = d.Bros,
                Tvop = d.Tvop,
                Tax17 = d.Tax17
            })]
        };

        // InvoiceNumber above is the highest number in the session's company, branch and fiscal
        // year plus one, so existing numbers 1 to 7 give 8 and none gives 1. Adding the invoice
        // also tracks the detail entities built in its initializer.
        db.TaxInvoices.Add(revoked);
        // Nothing is written before this call, so every early return above leaves the original
        // unchanged.
        await db.SaveChangesAsync();

        // The id is read after the save, so it holds the value the save assigned to the new row.
        return revoked.Id;
    }
}
