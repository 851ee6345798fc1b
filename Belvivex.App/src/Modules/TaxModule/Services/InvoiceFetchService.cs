/*
 * Turns sale invoices of the current session's company, branch and fiscal year into TaxInvoices
 * records with detail rows. GetReadyInvoicesAsync lists the sale invoices that have no tax record
 * with Ins 1 that is still unrevoked, as DTOs for selection. FetchAsync builds and saves one
 * TaxInvoices record per request, and FetchManyAsync runs FetchAsync for each request in turn and
 * reports the failures together. Building a record re-reads the source invoice, checks again for
 * an existing record, reads the tax settings and takes an invoice number under a process-wide
 * lock. Each public call opens its own context from the factory, and the scope always comes from
 * Session.Current.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Modules.TaxModule.Configs;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Belvivex.App.Utilities.Helpers;

namespace Belvivex.App.Modules.TaxModule.Services
{
    /// <summary>
    /// دریافت فاکتورهای فروش آماده ارسال
    /// و تبدیل آن‌ها به رکوردهای TaxInvoices
    /// </summary>
    public class InvoiceFetchService : IInvoiceFetchService
    {
        /// <summary>
        /// Each public call creates and disposes its own DBContext from this factory, so no change
        /// tracking is shared between calls or between the requests of FetchManyAsync.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// Read once per built record to get the default Inty, Inp and Setm values and the seller's
        /// economic code.
        /// </summary>
        private readonly ITaxSettingsProvider _settingsProvider;

        /// <summary>
        /// قفل بین عملیات تولید شماره فاکتور.
        /// جلوگیری از تصادم در Thread‌های موازی که ممکن است به رکورد تکراری در جدول یکتا (Unique Constraint) منجر شود.
        /// </summary>
        private static readonly SemaphoreSlim _invoiceNumberLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Only GetReadyInvoicesAsync filters by this value; BuildTaxInvoiceFromSourceAsync accepts
        /// any source id it is given, whatever its InvoiceTypeId.
        /// </summary>
        private static readonly long _defaultSaleInvoiceTypeId = 1L;

        public InvoiceFetchService(
            IDbContextFactory<DBContext> dbContextFactory,
            ITaxSettingsProvider settingsProvider)
        {
            _dbContextFactory = dbContextFactory;
            _settingsProvider = settingsProvider;
        }

        /// <summary>
        /// فاکتورهای فروشی که هنوز رکورد فعالی در سامانه مودیان ندارند.
        /// </summary>
        public async Task<List<FetchedInvoiceDto>> GetReadyInvoicesAsync()
        {
            // The context is disposed when the method returns; both queries use AsNoTracking
            // because nothing here is saved.
            using var context = _dbContextFactory.CreateDbContext();

            // Session values are captured into locals so that both queries below use the same
            // scope.
            var companyId = Session.Current.CompanyId;
            var branchId = Session.Current.BranchId;
            var fiscalYearId = Session.Current.FiscalYearId;

            // لیست فاکتورهای منبع که قبلاً در سامانه مودیان ثبت شده‌اند، استثناء شوند.
            var fetchedSourceIds = await context.TaxInvoices
                .AsNoTracking()
                .Where(t => t.CompanyId == companyId
                         && t.BranchId == branchId
                         && t.FiscalYearId == fiscalYearId
                         && t.Ins == 1
                         && !t.IsRevoked)
                .Select(t => t.SourceInvoiceId)
                .Distinct()
                .ToListAsync();

            // A HashSet lets the in-memory filter below check each invoice in constant time
            // instead of scanning the id list.
            var fetchedSet = new HashSet<long>(fetchedSourceIds);

            // All sale invoices in the scope are loaded with their customer account and lines,
            // newest DocDate first; the exclusion happens afterwards in memory, not in SQL.
            var invoices = await context.Invoices
                .AsNoTracking()
                .Include(i => i.PersonFloatAccount)
                .Include(i => i.InvoiceDetails)
                .Where(i => i.InvoiceTypeId == _defaultSaleInvoiceTypeId
                         && i.CompanyId == companyId
                         && i.BranchId == branchId
                         && i.FiscalYearId == fiscalYearId)
                .OrderByDescending(i => i.DocDate)
                .ToListAsync();

            // Invoices whose Id is in fetchedSet are dropped, so an invoice whose only tax records
            // are revoked appears again. DetailCount counts only lines with TotalAmount above
            // zero, the same lines the builder copies, so a source with 3 lines, one of them
            // totalling 0, shows 2. A missing customer account gives an empty CustomerName.
            return invoices
                .Where(inv => !fetchedSet.Contains(inv.Id))
                .Select(inv => new FetchedInvoiceDto
                {
                    Id = inv.Id,
                    UniqueId = inv.UniqueId,
                    DocNo = inv.DocNo,
                    DocDate = inv.DocDate,
                    FDate = DateTimeHelper.ToPersianDate(inv.DocDate),
                    CustomerName = inv.PersonFloatAccount?.Name ?? string.Empty,
                    Amount = inv.Amount,
                    TaxAmount = inv.TaxAmount,
                    TotalAmount = inv.TotalAmount,
                    DetailCount = inv.InvoiceDetails?.Count(d => d.TotalAmount > 0) ?? 0,
                    Description = inv.Description,
                    IsSelected = false,
                })
                .ToList();
        }

        /// <summary>
        /// دریافت یک فاکتور فروش و تبدیل به رکورد جدول مودیان
        /// </summary>
        public async Task FetchAsync(FetchInvoiceRequestDto request)
        {
            // Any failure, whether in building, validating or saving, leaves this method as an
            // InvalidOperationException; nothing is stored unless SaveChangesAsync succeeds.
            try
            {
                using var context = _dbContextFactory.CreateDbContext();

                var entity = await BuildTaxInvoiceFromSourceAsync(context, request);

                // The details are attached through the TaxInvoiceDetails navigation, so one
                // SaveChangesAsync writes the header and its lines together.
                context.TaxInvoices.Add(entity);
                await context.SaveChangesAsync();
            }
            catch (DbUpdateException ex) when (IsConstraintViolation(ex))
            {
                // Reached only when IsConstraintViolation returns true; other DbUpdateExceptions
                // fall through the filter to the general catch below.
                throw new InvalidOperationException(
                    "خطا در ثبت فاکتور. ممکن است شماره فاکتور تکراری باشد یا فاکتور منبع پیش‌تر ثبت شده باشد.",
                    ex);
            }
            catch (Exception ex)
            {
                // This also catches the InvalidOperationExceptions thrown by the builder, so they
                // come back wrapped once more, with their text kept by
                // GetMessageWithInnerExceptions.
                throw new InvalidOperationException(GetMessageWithInnerExceptions(ex), ex);
            }
        }

        /// <summary>
        /// دریافت گروهی فاکتورها؛ هر فاکتور جداگانه ثبت می‌شود
        /// </summary>
        public async Task FetchManyAsync(List<FetchInvoiceRequestDto> requests)
        {
            // Null or empty input is rejected before any database work.
            if (requests == null || requests.Count == 0)
                throw new InvalidOperationException("هیچ فاکتوری جهت دریافت انتخاب نشده است.");

            var errors = new List<string>();
            var successCount = 0;
            // Requests run one after another, each through FetchAsync with its own context; a
            // failure is recorded and the loop goes on, so invoices saved before or after it stay
            // saved.
            foreach (var request in requests)
            {
                try
                {
                    await FetchAsync(request);
                    successCount++;
                }
                catch (Exception ex)
                {
                    // Each error is keyed by SourceInvoiceId so the caller can see which source
                    // invoice failed.
                    errors.Add($"فاکتور {request.SourceInvoiceId}: {GetMessageWithInnerExceptions(ex)}");
                }
            }

            // With 5 requests and 2 failures, the exception reports 3 successes and 2 errors,
            // followed by both messages joined with the Persian semicolon. When all requests
            // succeed, the method returns normally.
            if (errors.Count > 0)
            {
                var message = $"{successCount} فاکتور با موفقیت ثبت شد. {errors.Count} خطا رخ داد: " + string.Join("؛ ", errors);
                throw new InvalidOperationException(message);
            }
        }

        #region Helper Methods

        /// <summary>
        /// ساخت موجودیت فاکتور مودیان از روی فاکتور منبع
        /// </summary>
        private async Task<TaxInvoices> BuildTaxInvoiceFromSourceAsync(DBContext context, FetchInvoiceRequestDto request)
        {
            // دریافت فاکتور منبع
            var source = await context.Invoices
                .AsNoTracking()
                .Include(i => i.PersonFloatAccount)
                    .ThenInclude(f => f.Person)
                .Include(i => i.InvoiceDetails)
                    .ThenInclude(d => d.Product)
                .Include(i => i.InvoiceDetails)
                    .ThenInclude(d => d.Unit)
                .FirstOrDefaultAsync(i => i.Id == request.SourceInvoiceId);

            // FirstOrDefaultAsync yields null for an unknown id, which is turned into an error
            // here.
            if (source == null)
                throw new InvalidOperationException("فاکتور مبدأ یافت نشد.");

            // A Guid.Empty in the request skips the UniqueId comparison; any other value must
            // match the loaded row exactly.
            if (request.SourceUniqueId != Guid.Empty && source.UniqueId != request.SourceUniqueId)
                throw new InvalidOperationException("شناسه فاکتور مبدأ با نسخه موجود در پایگاه داده همخوانی ندارد. احتمالاً رکورد تغییر یافته است.");

            // بررسی تکراری نبودن
            var alreadyFetched = await context.TaxInvoices
                .AsNoTracking()
                .AnyAsync(t => t.SourceInvoiceId == source.Id
                            && t.CompanyId == Session.Current.CompanyId
                            && t.BranchId == Session.Current.BranchId
                            && t.FiscalYearId == Session.Current.FiscalYearId
                            && t.Ins == 1
                            && !t.IsRevoked);

            // Uses the same filter as GetReadyInvoicesAsync, checked again because the list the
            // caller chose from may be stale; a revoked record does not block a new one.
            if (alreadyFetched)
                throw new InvalidOperationException("این فاکتور قبلاً در سامانه مودیان ثبت شده است.");

            // Each setting is a string, and ParseInt turns a blank or non-numeric value into 1: a
            // setting of "abc" yields 1 and "2" yields 2.
            var settings = await _settingsProvider.GetSettingsAsync();
            var defaultType = ParseInt(settings.DefaultInty, 1);
            var defaultPattern = ParseInt(settings.DefaultInp, 1);
            var defaultPaymentMethod = ParseInt(settings.DefaultSetm, 1);

            // Without a float account, a person or a TaxPayerTypeId, Tob becomes 2, and the buyer
            // fields Bid, Tinb and Bpc become empty strings.
            var person = source.PersonFloatAccount?.Person;
            var payerType = person?.TaxPayerTypeId ?? 2;

            // Runs on the same context as the queries above and may hand back a number reused from
            // a revoked record of this source.
            var nextNumber = await GenerateNextInvoiceNumberAsync(context, source.Id);

            // Indatim comes from the source DocDate, while Indati2m records the moment of building
            // in UTC.
            var now = DateTimeOffset.UtcNow;
            // new DateTimeOffset(DateTime) takes its offset from the value's Kind: UTC for Utc
            // values, and the machine's local offset for Local and Unspecified ones.
            var docMs = new DateTimeOffset(source.DocDate).ToUnixTimeMilliseconds();

            // ساخت فاکتور مودیان
            var taxInvoice = new TaxInvoices
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                FiscalYearId = Session.Current.FiscalYearId,

                SourceInvoiceId = source.Id,
                InvoiceNumber = nextNumber,
                InvoiceFdate = DateTimeHelper.ToPersianDate(source.DocDate),

                Inty = defaultType,
                Inp = defaultPattern,
                Ins = 1,
                Setm = defaultPaymentMethod,

                Irtaxid = null,
                Taxid = null,

                Indatim = docMs,
                Indati2m = now.ToUnixTimeMilliseconds(),

                Tprdis = (double)source.Amount,
                Tdis = (double)(source.DiscountAmount ?? 0),
                Tadis = (double)(source.AfterDiscountAmount ?? source.Amount),
                Tvam = (double)(source.TaxAmount ?? 0),
                Tbill = (double)source.TotalAmount,

                Tonw = 0,
                Torv = 0,
                Tocv = 0,
                Cap = 0,
                Insp = 0,
                Tvop = 0,
                Tax17 = 0,
                Todam = 0,

                Tob = payerType,
                Bid = person?.TaxPayerId ?? string.Empty,
                Tinb = person?.EconomicCode ?? string.Empty,
                Bpc = person?.PostalCode ?? string.Empty,
                Bpn = null,

                InvoiceNote = source.Description,

                SendStatusId = 1,
                ApprovalStatus = null,

                IsRevoked = false,
                Uid = string.Empty,
                ReferenceNumber = string.Empty,

                Tins = settings.EconomicCode ?? string.Empty,

                TaxInvoiceDetails = source.InvoiceDetails
                    .Where(d => d.TotalAmount > 0)
                    .Select(d => new TaxInvoiceDetails
                    {
                        CompanyId = Session.Current.CompanyId,
                        BranchId = Session.Current.BranchId,
                        FiscalYearId = Session.Current.FiscalYearId,

                        Sstid = d.Product?.CodeInTaxSystem ?? string.Empty,
                        Sstt = d.Product?.Name ?? string.Empty,
                        Am = (double)d.Quantity,
                        Mu = d.Unit?.CodeInTaxSystem ?? string.Empty,

                        Nw = 0,
                        Fee = (double)d.UnitPrice,
                        Cfee = 0,

                        Cut = null,
                        Exr = 0,

                        Ssrv = 0,
                        Sscv = 0,

                        Prdis = (double)d.Amount,
                        Dis = (double)(d.DiscountAmount ?? 0),
                        Adis = (double)(d.AfterDiscountAmount ?? d.Amount),
                        Vra = (double)(d.TaxPercent ?? 0),
                        Vam = (double)(d.TaxAmount ?? 0),

                        Odam = 0,
                        Olam = 0,
                        Consfee = 0,
                        Spro = 0,
                        Bros = 0,
                        Tcpbs = 0,
                        Cop = 0,
                        Vop = 0,

                        Bsrn = null,

                        Tsstam = (double)d.TotalAmount,

                        Cui = 0,
                        Cpr = 0,
                        Sovat = 0,

                        InvoiceDetailNote = d.Description,
                    })
                    .ToList(),
            };

            // The record is returned untracked, and FetchAsync adds and saves it. Amounts are
            // converted from decimal to double, a missing discount or tax becomes 0, and a missing
            // after-discount amount falls back to Amount, both on the header and on each kept
            // line.
            return taxInvoice;
        }

        /// <summary>
        /// تولید شماره فاکتور: شماره فاکتور ابطال‌شده همان فاکتور منبع در صورت وجود،
        /// وگرنه شماره بعدی در محدوده شماره‌های سال جاری.
        /// </summary>
        private async Task<long> GenerateNextInvoiceNumberAsync(DBContext context, long sourceInvoiceId)
        {
            // The semaphore is static, so only one number is generated at a time across all
            // instances in this process. It is awaited outside the try so that Release runs only
            // after a successful WaitAsync.
            await _invoiceNumberLock.WaitAsync();
            try
            {
                long companyId = Session.Current.CompanyId;
                long branchId = Session.Current.BranchId;
                long fiscalYearId = Session.Current.FiscalYearId;

                // A revoked record of the same source and scope gives back its number, taking the
                // one with the highest Id when there are several, so fetching a revoked invoice
                // again keeps its number.
                var revokedNumber = await context.TaxInvoices
                    .AsNoTracking()
                    .Where(t => t.SourceInvoiceId == sourceInvoiceId
                             && t.CompanyId == companyId
                             && t.BranchId == branchId
                             && t.FiscalYearId == fiscalYearId
                             && t.Ins == 1
                             && t.IsRevoked)
                    .OrderByDescending(t => t.Id)
                    .Select(t => (long?)t.InvoiceNumber)
                    .FirstOrDefaultAsync();

                if (revokedNumber.HasValue)
                    return revokedNumber.Value;

                // The year comes from the current date via DateTimeHelper, not from the session's
                // fiscal year, while the range query below is still limited to the session's
                // fiscal year.
                var persianYear = DateTimeHelper.GetCurrentPersianYear();
                // Each year's numbers occupy a block of 100000 that starts at the year modulo 1000
                // times 100000. For year 1403 that is 403 * 100000 = 40300000, so the numbers run
                // from 40300001 to 40399999.
                var startNumber = (persianYear % 1000) * 100000L;

                // بررسی اینکه آیا رکوردی با این محدوده وجود دارد یا خیر
                var maxInRange = await context.TaxInvoices
                    .AsNoTracking()
                    .Where(t => t.CompanyId == companyId
                             && t.BranchId == branchId
                             && t.FiscalYearId == fiscalYearId
                             && t.InvoiceNumber >= startNumber
                             && t.InvoiceNumber < startNumber + 100000L)
                    .OrderByDescending(t => t.InvoiceNumber)
                    .Select(t => (long?)t.InvoiceNumber)
                    .FirstOrDefaultAsync();

                // With no number in the block, the default is startNumber, which gives 1. If the
                // highest number is 40300057, the result is 58, and 40300058 is returned.
                long nextNumber = maxInRange.GetValueOrDefault(startNumber) - startNumber + 1L;

                // A stored maximum of startNumber + 99999 gives 100000 here, which means the block
                // is full, so the request fails.
                if (nextNumber > 99999L)
                    throw new InvalidOperationException($"تمام شماره‌های فاکتور مودیان مختص سال {persianYear} استفاده شده است.");

                return startNumber + nextNumber;
            }
            finally
            {
                // Released in finally so that an exception from either query, or the full-block
                // error, never leaves the semaphore held and blocks later calls.
                _invoiceNumberLock.Release();
            }
        }

        /// <summary>
        /// تبدیل رشته به عدد صحیح با مقدار پیش‌فرض
        /// </summary>
        private static int ParseInt(string? raw, int fallback)
        {
            // int.TryParse covers everything else: a value such as "1.5", or one outside the int
            // range, also yields the fallback.
            if (string.IsNullOrWhiteSpace(raw)) return fallback;
            return int.TryParse(raw, out var parsed) ? parsed : fallback;
        }

        /// <summary>
        /// بررسی خطای نقض شاخص‌های یکتا
        /// </summary>
        private static bool IsConstraintViolation(DbUpdateException ex)
        {
            // When the direct inner exception is a SqlException, the answer rests only on its
            // number, 2601 or 2627, which are SQL Server's duplicate-key errors, and the chain is
            // not searched further.
            if (ex.InnerException is Microsoft.Data.SqlClient.SqlException sqlEx)
                return sqlEx.Number == 2601 || sqlEx.Number == 2627;

            // Otherwise each exception in the inner chain is checked for either unique-constraint
            // name or for the text "duplicate key".
            var current = ex.InnerException;
            while (current != null)
            {
                var msg = current.Message ?? string.Empty;
                if (msg.Contains("UQ_TaxInvoices_Company_Branch_FiscalYear_SourceInvoice")
                    || msg.Contains("UQ_TaxInvoices_Company_Branch_FiscalYear_InvoiceNumber")
                    || msg.Contains("duplicate key"))
                    return true;
                current = current.InnerException;
            }
            return false;
        }

        /// <summary>
        /// جمع‌آوری کلیه پیام‌های خطای موجود در زنجیره Exception
        /// </summary>
        private static string GetMessageWithInnerExceptions(Exception ex)
        {
            // Messages are joined outermost first with a dash separator, so an outer "A" wrapping
            // "B" wrapping "C" gives "A — B — C".
            var message = ex.Message;
            var current = ex.InnerException;
            while (current != null)
            {
                message += " — " + current.Message;
                current = current.InnerException;
            }
            return message;
        }

        #endregion
    }
}
