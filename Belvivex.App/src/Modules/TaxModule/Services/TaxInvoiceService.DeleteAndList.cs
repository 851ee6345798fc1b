/*
 * Deletes tax invoices that have not been sent or whose sending failed, reports invoices it
 * refused to delete, and reads buyer names and filtered invoice lists. Every query is limited to
 * the company, branch and fiscal year of AppDtos.Session.Current; the list method can lift only
 * the fiscal-year limit. Each method creates its own context from _DBContextFactory and disposes
 * it on return, so no tracked entity outlives a call. The delete method reports per invoice
 * through a TaxDeleteResultDto instead of throwing.
 */
using Belvivex.App.Modules.TaxModule.Configs;
using Belvivex.App.Modules.TaxModule.Enums;
using Belvivex.App.Modules.TaxModule.ViewModels;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Belvivex.App.Modules.TaxModule.Enums.TaxEnums;

namespace Belvivex.App.Modules.TaxModule.Services
{
    /// <summary>
    /// سرویس مدیریت صورتحساب‌های مالیاتی
    /// </summary>
    public partial class TaxInvoiceService : ITaxInvoiceService
    {
        /// <summary>
        /// حذف صورتحساب‌های ارسال نشده و ناموفق
        /// </summary>
        public async Task<TaxDeleteResultDto> DeleteUnsentInvoicesAsync(List<long>? ids)
        {
            var result = new TaxDeleteResultDto();

            // A null or empty id list returns an empty result without opening a database context.
            if (ids is null || ids.Count == 0)
                return result;

            using var db = _DBContextFactory.CreateDbContext();

            // Ids that do not exist or belong to another company, branch or fiscal year are not
            // loaded, so they appear in neither DeletedIds nor Errors.
            var invoices = await db.TaxInvoices
                .Where(x => ids.Contains(x.Id) &&
                            x.CompanyId == AppDtos.Session.Current.CompanyId &&
                            x.BranchId == AppDtos.Session.Current.BranchId &&
                            x.FiscalYearId == AppDtos.Session.Current.FiscalYearId)
                .ToListAsync();

            foreach (var invoice in invoices)
            {
                // Only the New, Failed and FailedResponse statuses may be removed; an invoice in
                // any other status is kept and reported in Errors with its number and status name.
                if (invoice.SendStatusId == (int)SendStatus.New ||
                    invoice.SendStatusId == (int)SendStatus.Failed ||
                    invoice.SendStatusId == (int)SendStatus.FailedResponse)
                {
                    // Remove only marks the entity as deleted; nothing reaches the database until
                    // the single SaveChangesAsync below, so DeletedIds lists the planned deletions
                    // up to that point.
                    db.TaxInvoices.Remove(invoice);
                    result.DeletedIds.Add(invoice.Id);
                }
                else
                {
                    string statusName;
                    try
                    {
                        // A status id with no matching SendStatus description can make the lookup
                        // throw, so the catch falls back to a label that contains the raw numeric
                        // id.
                        statusName = AppEnumHelper.GetDescription<TaxEnums.SendStatus>(invoice.SendStatusId);
                    }
                    catch
                    {
                        statusName = $"نامشخص ({invoice.SendStatusId})";
                    }

                    result.Errors.Add(new TaxDeleteErrorDto
                    {
                        InvoiceId = invoice.Id,
                        InvoiceNumber = invoice.InvoiceNumber,
                        Reason = $"صورتحساب مورد نظر در وضعیت {statusName} قرار دارد"
                    });
                }
            }

            // The save runs only when at least one invoice was marked, and all removals are
            // committed together in one call.
            if (result.DeletedIds.Count > 0)
            {
                await db.SaveChangesAsync();
            }

            return result;
        }

        /// <summary>
        /// دریافت نام شخصی (حقوقی/حقیقی) خریدار
        /// </summary>
        public async Task<string> GetCustomerPersonNameAsync(long taxInvoiceId)
        {
            using var db = _DBContextFactory.CreateDbContext();

            // Returns the name of the person float account linked to the source invoice. The
            // result is null when no invoice matches the id and session scope, or when the source
            // invoice or its account is missing.
            return await db.TaxInvoices
                .AsNoTracking()
                .Where(x => x.Id == taxInvoiceId &&
                            x.CompanyId == AppDtos.Session.Current.CompanyId &&
                            x.BranchId == AppDtos.Session.Current.BranchId &&
                            x.FiscalYearId == AppDtos.Session.Current.FiscalYearId)
                .Select(x => x.SourceInvoice != null && x.SourceInvoice.PersonFloatAccount != null ? x.SourceInvoice.PersonFloatAccount.Name! : null!)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// دریافت فهرست صورتحساب‌های مالیاتی به صورت آسنکرون
        /// </summary>
        public async Task<List<TaxInvoiceListViewModel>> GetTaxInvoicesAsync(TaxInvoiceFilterDto? filters = null, CancellationToken cancellationToken = default)
        {
            using var db = _DBContextFactory.CreateDbContext();

            // Includes load the related rows into each entity. The fiscal-year condition is
            // bypassed only when filters is not null and ForAllFiscalYears is true; company and
            // branch always apply.
            var query = db.TaxInvoices
                          .Include(x => x.SourceInvoice)
                          .Include(x => x.SourceInvoice)
                          .Include(x => x.Operation)
                          .Include(x => x.Installments)
                          .AsNoTracking()
                          .Where(x => x.CompanyId == AppDtos.Session.Current.CompanyId &&
                                      x.BranchId == AppDtos.Session.Current.BranchId &&
                                      (x.FiscalYearId == AppDtos.Session.Current.FiscalYearId || (filters != null && filters.ForAllFiscalYears == true)));

            // 1. فیلترهای تاریخ سمت بک‌اند
            if (filters != null)
            {
                // InvoiceDate is stored as text and compared with the Persian-calendar string of
                // the filter date, so order follows the string form. Invoices with a null date
                // pass both date filters.
                if (filters.FromDate.HasValue)
                    query = query.Where(x => x.InvoiceDate == null || x.InvoiceDate.CompareTo(filters.FromDate.Value.Date.ToPersianDate()) >= 0);

                // The bound is inclusive, and .Date drops the time part before conversion. So a
                // ToDate at 15:30 still keeps every invoice dated that day.
                if (filters.ToDate.HasValue)
                    query = query.Where(x => x.InvoiceDate == null || x.InvoiceDate.CompareTo(filters.ToDate.Value.Date.ToPersianDate()) <= 0);
            }

            // 2. اجرای کوئری و پروجکشن مقابل دیتابیس با ذخیره فاکتور اصلی (SourceInvoice)
            var rawInvoices = await query.Select(x => new
            {
                Invoice = x,
                HasInstallments = x.Installments != null && (x.Installments.InstallmentsImageId != null || x.Installments.InstallmentsPath != null)
            }).ToListAsync(cancellationToken);

            // 3. تبدیل داده‌های خام دیتابیس به مدل نما (ViewModel)
            var list = rawInvoices.Select(x => new TaxInvoiceListViewModel
            {
                Id = x.Invoice.Id,
                Uid = x.Invoice.Uid!,
                InvoiceNumber = x.Invoice.InvoiceNumber,
                InvoiceDate = x.Invoice.InvoiceDate,
                Customer = string.IsNullOrWhiteSpace(x.Invoice.CustomerName) ? "—" : x.Invoice.CustomerName,
                TotalAmount = (decimal)(x.Invoice.TotalPrice ?? 0),
                ExcelFilePath = x.Invoice.ExcelFilePath ?? "",
                XmlFilePath = x.Invoice.XmlFilePath ?? "",
                SignedXmlFilePath = x.Invoice.SignedXmlFilePath ?? "",
                SignedFilePath = x.Invoice.SignedFilePath ?? "",
                TaxPortalFilePath = x.Invoice.TaxPortalFilePath ?? "",
                EinvoiceFilePath = x.Invoice.EinvoiceFilePath ?? "",
                JsonRequestFilePath = x.Invoice.JsonRequestFilePath ?? "",
                EinvoiceResponseFilePath = x.Invoice.EinvoiceResponseFilePath ?? "",
                EinvoiceResponseCode = x.Invoice.EinvoiceResponseCode ?? "",
                HasInstallments = x.HasInstallments,
                InstallmentsImageId = x.Invoice.InstallmentsImageId,
                InstallmentsPath = x.Invoice.InstallmentsPath ?? "",
                SendStatus = x.Invoice.SendStatus,
                SendStatusId = x.Invoice.SendStatusId,
                SendDateTime = x.Invoice.SendDateTime ?? "",
                ReferenceId = x.Invoice.ReferenceId,
                ReferenceNumber = x.Invoice.ReferenceNumber ?? "",
                IsClosing = x.Invoice.IsClosing,
                FileBytes = x.Invoice.FileBytes,
                Tax = x.Invoice.Tax,
                ExportId = x.Invoice.ExportId,
                InvoiceType = x.Invoice.InvoiceType,
                IsCorrection = x.Invoice.OperationId==(int)InvoiceOperationType.Correction,
                Operation = x.Invoice.Operation!.Code!,
                Reason = x.Invoice.Reason ?? "",
                InquiryStatus = x.Invoice.InquiryStatus.ToDescriptionString(),
                AdditionalData = x.Invoice.AdditionalData ?? ""
            }).OrderByDescending(x => x.InvoiceNumber).ToList();

            // The list maps null strings to "", a blank customer to "—" and a null TotalPrice to
            // 0. HasInstallments is true only when an Installments row has an image id or a path.
            // IsCorrection is true when OperationId equals Correction. The list is sorted in
            // memory by InvoiceNumber descending after the projection, so the database order has
            // no effect.
            return list;
        }
    }
}
