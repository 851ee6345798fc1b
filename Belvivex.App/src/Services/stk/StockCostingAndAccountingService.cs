/*
 * Prices automatically issued stock documents that still have the Uncertain status, then turns
 * them into balanced debit/credit accounting documents. RunCostingAndAccountingAsync first
 * refreshes the last cost price of every active product through the cost price service, then runs
 * the pricing step and the accounting step inside one database transaction.
 * PriceStockDocumentsAsync writes unit and total costs onto each detail row and onto the document
 * total. CreateAccountingFromPricedDocumentsAsync prices again with the same filter, re-reads the
 * documents whose total is positive, and calls runCostingAndAccountingAsync once per document to
 * build the header and rows from AccDocConfigs. All steps share the caller's DBContext and read
 * the user, company, branch and fiscal year from Session.Current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Ops;
using Belvivex.Core.Constants;
using static Belvivex.Core.Constants.AppEnums;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;

namespace Belvivex.App.Services.stk
{
    /// <summary>
    /// سرویس یکپارچه ی قیمت‌گذاری و سند حسابداری اسناد انبار
    ///
    /// مرحله ۱ — قیمت‌گذاری (Pricing)
    ///   هر ردیف سند کالا بر اساس آخرین قیمت تمام شده ی کالا قیمت‌گذاری شده و
    ///   در فیلدهای MainUnitCostPrice، UnitCostPrice و TotalCostPrice ذخیره می‌شود
    ///
    /// مرحله ۲ — سند حسابداری (Financial Accounting)
    ///   بر اساس سند قیمت‌گذاری شده، سند حسابداری دوطرفه ( بدهکار/بستانکار ) ایجاد می‌شود
    ///   با استفاده از تنظیمات AccDocConfigs
    /// </summary>
    public class StockCostingAndAccountingService : IStockCostingAndAccountingService
    {
        #region Dependencies

        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// Supplies the per-product cost calculation, the write-back of the last cost price, and
        /// the batch lookup of last main-unit cost prices that pricing uses.
        /// </summary>
        private readonly ICostPriceCalculationService _costPriceService;

        public StockCostingAndAccountingService(
            IDbContextFactory<DBContext> dbContextFactory,
            ICostPriceCalculationService costPriceService)
        {
            _dbContextFactory = dbContextFactory;
            _costPriceService = costPriceService;
             
        }

        #endregion

        #region Main Pipeline Methods

        /// <summary>
        /// اجرای یکپارچه ی قیمت‌گذاری و ایجاد سند حسابداری روی اسناد انبار
        ///
        /// ابتدا آخرین قیمت تمام شده ی کالاهای فعال بر اساس متد پیش‌فرض AppSettings محاسبه و ثبت می‌شود،
        /// سپس اسناد انبار قیمت‌گذاری شده و از روی همان مبالغ، سند حسابداری ایجاد می‌شود.
        /// تمام مراحل در یک تراکنش واحد انجام شده و در صورت خطا برگردانده می‌شود.
        /// </summary>
        /// <param name="context">زمینه‌ی جاری پایگاه داده</param>
        /// <param name="asOfDates">تاریخ‌های محاسبه ی قیمت؛ اسناد تا آخرین تاریخ پردازش می‌شوند</param>
        /// <param name="recreateAccountingDocs">اگر true باشد، سند حسابداری اسناد پست شده نیز حذف و بازسازی می‌شود</param>
        public async Task<(bool Success, string ErrorMessage, int PricedCount, int AccountingCount)> RunCostingAndAccountingAsync(
            DBContext context,
            List<DateTime>? asOfDates = null,
            bool recreateAccountingDocs = false
            )
        {
            // Builds a readable list of the requested dates only for the start log; with null or
            // an empty list the log shows the fallback label instead.
            var asOfStr = asOfDates != null && asOfDates.Any()
                ? string.Join(", ", asOfDates.Select(d => d.ToString("yyyy/MM/dd")))
                : "آخرین اسناد";

            // Logged before the transaction opens, so the start entry exists even when the run
            // later fails.
            AppLogger.LogOperation("مدیریت قیمت‌گذاری حسابداری", $"شروع عملیات از تاریخ {asOfStr}");

            try
            {
                // The transaction is opened on the caller's context, so the saves done by the
                // pricing step, the accounting step and runCostingAndAccountingAsync all belong to
                // it; an exception before CommitAsync leaves the using block and disposes the
                // transaction uncommitted.
                using var transaction = await context.Database.BeginTransactionAsync();

                // ══════════════════════════════════════════════════════
                // به روز رسانی آخرین قیمت تمام شده ی کالاهای فعال
                // ══════════════════════════════════════════════════════
                var activeProductIds = await context.Products
                    .Where(p => p.IsActive)
                    .Select(p => p.Id)
                    .ToListAsync();

                // Counts successful cost updates, not products: a product priced positively on
                // three dates adds three.
                int updatedProductCount = 0;
                // With no dates given, costs are computed once as of the current local time;
                // otherwise once per listed date, in list order, so the value passed last to
                // UpdateLastCostPriceAsync for a product comes from the final date in the list.
                var costingDates = asOfDates == null || !asOfDates.Any()
                    ? new List<DateTime>() { DateTime.Now }
                    : asOfDates;

                foreach (var productId in activeProductIds)
                {
                    // The per-product try keeps one failing product from aborting the loop; the
                    // error is only logged, and the pipeline still goes on to pricing with
                    // whatever last costs are stored.
                    try
                    {
                        foreach (var costingDate in costingDates)
                        {
                            var costPrice = await _costPriceService.CalculateCostPriceAsync(
                                productId,
                                AppSettingsHolder.CurrentSettings.DefaultCostPriceCalculationMethod,
                                costingDate,
                                null);

                            // A zero or negative computed cost is not written, so the product
                            // keeps its earlier last cost price.
                            if (costPrice > 0)
                            {
                                await _costPriceService.UpdateLastCostPriceAsync(
                                    productId,
                                    costPrice,
                                    AppSettingsHolder.CurrentSettings.DefaultCostPriceCalculationMethod,
                                    Session.Current.UserId);
                                updatedProductCount++;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one date also skips that product's remaining dates, because
                        // the catch wraps the whole date loop.
                        AppLogger.LogError(ex, $"خطا در محاسبه قیمت تمام شده کالا با شناسه {productId}");
                    }
                }

                // ══════════════════════════════════════════════════════
                // مرحله ۱ : قیمت‌گذاری اسناد انبار
                // ══════════════════════════════════════════════════════
                var (costingSuccess, costingError, costingCount) = await PriceStockDocumentsAsync(context, asOfDates);

                // A pricing failure rolls back everything this transaction covers, including the
                // detail prices the pricing step already saved; both returned counts are zero.
                if (!costingSuccess)
                {
                    await transaction.RollbackAsync();
                    return (false, costingError, 0, 0);
                }

                // ══════════════════════════════════════════════════════
                // مرحله ۲ : ایجاد سند حسابداری
                // ══════════════════════════════════════════════════════
                var (accountingSuccess, accountingError, accountingCount) = await CreateAccountingFromPricedDocumentsAsync(context, null, asOfDates, recreateAccountingDocs, null);

                // CreateAccountingFromPricedDocumentsAsync prices the same documents again before
                // posting, with no id filter and no progress sink; on failure the pricing count is
                // still returned although the data is rolled back.
                if (!accountingSuccess)
                {
                    await transaction.RollbackAsync();
                    return (false, accountingError, costingCount, 0);
                }

                // Commit happens only after both steps succeed, and the summary log below runs
                // only on this path.
                await transaction.CommitAsync();

                AppLogger.LogInfoBlock("نتیجه قیمت‌گذاری و سند حسابداری", new[]
                {
                    $"تعداد کالاهای به روز شده: {updatedProductCount}",
                    $"تعداد اسناد انبار قیمت گذاری شده: {costingCount}",
                    $"تعداد اسناد حسابداری ایجاد شده: {accountingCount}"
                });

                // ErrorMessage is null on success, so callers test Success rather than the
                // message.
                return (true, null, costingCount, accountingCount);
            }
            catch (Exception ex)
            {
                // Reached by any exception escaping the steps or the transaction calls; no
                // explicit rollback is issued here because the using transaction was already
                // disposed uncommitted.
                AppLogger.LogError(ex, "خطا در مدیریت قیمت‌گذاری حسابداری");
                return (false, $"خطا: {ex.Message}", 0, 0);
            }
        }


        /// <summary>
        /// قیمت‌گذاری اسناد انبار
        ///
        /// قیمت‌های واحد و قیمت کل در سطح ردیف (StockDocDetails) محاسبه شده و
        /// در فیلدهای MainUnitCostPrice، UnitCostPrice و TotalCostPrice ذخیره می‌شوند.
        ///
        /// اسناد ورودی: قیمت ثبت شده روی خود ردیف حفظ می‌شود
        /// اسناد خروجی: بر اساس آخرین قیمت تمام شده ی کالا محاسبه می‌شود
        /// </summary>
        public async Task<(bool Success, string ErrorMessage, int PricedCount)> PriceStockDocumentsAsync(DBContext context, List<DateTime>? asOfDates = null)
        {
            // Public entry without an id filter; passing null for the ids binds to the private
            // three-argument overload below.
            return await PriceStockDocumentsAsync(context, null, asOfDates);
        }

        /// <summary>
        /// قیمت‌گذاری اسناد انبار به تفکیک شناسه ها، به همراه فیلتر تاریخی
        /// </summary>
        private async Task<(bool Success, string ErrorMessage, int PricedCount)> PriceStockDocumentsAsync(DBContext context, List<long>? stockDocIds = null, List<DateTime>? asOfDates = null)
        {
            // Same date label the pipeline builds, used for this step's own start log.
            var asOfStr = asOfDates != null && asOfDates.Any()
                ? string.Join(", ", asOfDates.Select(d => d.ToString("yyyy/MM/dd")))
                : "آخرین اسناد";

            AppLogger.LogOperation("قیمت‌گذاری اسناد انبار", $"شروع قیمت گذاری از تاریخ {asOfStr}");

            try
            {
                // Server time and the session user are read once, so every document priced in this
                // call gets the same audit stamp.
                var serverDateTime = DateTimeHelper.GetServerDateTime(context);
                var userId = Session.Current.UserId;

                // دریافت اسناد انبار همراه با ردیف‌های مرتبط
                var query = context.StockDocs
                    .Include(sd => sd.StockDocDetails)
                    .Where(sd => sd.RecordStatusTypeId == (long)RecordStatus.Uncertain && sd.IsAutoIssued);

                // Only the latest requested date bounds the documents: with three dates, every
                // document dated on or before the largest one is priced, not one set per date.
                if (asOfDates != null && asOfDates.Any())
                {
                    var maxAsOfDate = asOfDates.Max();
                    query = query.Where(sd => sd.DocDate <= maxAsOfDate);
                }

                // An id list narrows the set further; null or empty means no id filter, not zero
                // documents.
                if (stockDocIds != null && stockDocIds.Any())
                {
                    query = query.Where(sd => stockDocIds.Contains(sd.Id));
                }

                var stockDocs = await query.ToListAsync();

                // Nothing to price counts as success with zero documents, and no save is issued.
                if (!stockDocs.Any())
                    return (true, null, 0);

                // دریافت آخرین قیمت‌ها برای تمامی محصولات درگیر به صورت گروهی
                var allProductIds = stockDocs.SelectMany(sd => sd.StockDocDetails)
                    .Select(d => d.ProductId).Distinct().ToList();
                // Last main-unit costs are fetched once for all distinct products across the
                // loaded documents, so the detail loop only does dictionary lookups; a product
                // missing from the result is priced at zero below.
                var lastCostPrices = await _costPriceService.GetLastMainUnitCostPricesAsync(allProductIds);

                int pricedCount = 0;
                // Collects per-document and per-row problems; any entry turns the final result
                // into a failure even though the priced documents are still saved.
                var errors = new List<string>();

                foreach (var doc in stockDocs)
                {
                    try
                    {
                        // Both enum casts are unchecked, so an id without a matching member still
                        // casts; this is why the default branch tests Enum.IsDefined.
                        var stockOperationType = (StockOpType)doc.StockOpTypeId;
                        var flowType = (StockFlowType)doc.StockFlowTypeId;

                        decimal totalDocAmount = 0;

                        foreach (var detail in doc.StockDocDetails)
                        {
                            decimal newMainUnitCost = 0;
                            decimal newUnitCost = 0;

                            // محاسبه ی ضریب تبدیل (Factor) از واحد ورودی ردیف به واحد اصلی
                            decimal factor = 1m;
                            // The factor converts the row's entry unit to the main unit. For
                            // example, InputQuantity 2 boxes with CalculatedInputQuantity 24 gives
                            // 12. The input pair is tried first, the output pair only when the
                            // input pair is not both positive, and 1 is kept when neither pair
                            // qualifies.
                            if (detail.InputQuantity > 0 && detail.CalculatedInputQuantity > 0)
                                factor = detail.CalculatedInputQuantity / detail.InputQuantity;
                            else if (detail.OutputQuantity > 0 && detail.CalculatedOutputQuantity > 0)
                                factor = detail.CalculatedOutputQuantity / detail.OutputQuantity;

                            // Division of two positive decimals cannot give NaN or infinity, so
                            // this mainly catches a non-positive factor; any such value falls back
                            // to 1, treating the entry unit as the main unit.
                            if (factor <= 0 || double.IsInfinity((double)factor) || double.IsNaN((double)factor))
                                factor = 1m;

                            // تعیین روش قیمت گذاری بر اساس نوع عملیات انبار
                            switch (stockOperationType)
                            {
                                // Receipt-type operations keep the prices already stored on the
                                // row as they are; the factor is not applied, and a missing price
                                // becomes zero.
                                case StockOpType.Purchase:
                                case StockOpType.ShiftReceipt:
                                case StockOpType.ProductionReceipt:
                                    // در رسید (ورود) قیمت مبنا همان قیمت ثبت شده روی خود ردیف سند است
                                    newMainUnitCost = detail.MainUnitCostPrice ?? 0;
                                    newUnitCost = detail.UnitCostPrice ?? 0;
                                    break;

                                default:
                                    // For an undefined operation id, the continue skips only this
                                    // detail row. Its prices stay untouched and it is left out of
                                    // the document total, and the recorded error later makes the
                                    // whole pricing call report failure.
                                    if (!Enum.IsDefined(stockOperationType))
                                    {
                                        errors.Add($"عدم تعریف سممانتیک قیمت گذاری برای عملیات {stockOperationType}");
                                        continue;
                                    }

                                    // در حواله (خروج) بر اساس آخرین قیمت تمام شده ی کالا قیمت گذاری می‌شود
                                    var baseMainPrice = lastCostPrices.TryGetValue(detail.ProductId, out var mp) ? mp : 0m;
                                    // Issue-type operations take the product's last main-unit
                                    // cost; for example, a cost of 5 with a factor of 12 gives an
                                    // entry-unit cost of 60, and a product with no stored cost
                                    // gets 0.
                                    newMainUnitCost = baseMainPrice;
                                    newUnitCost = baseMainPrice * factor;
                                    break;
                            }

                            // به روز رسانی مقادیر سطح ردیف
                            decimal totalQty = (flowType == StockFlowType.IN) ? detail.InputQuantity : detail.OutputQuantity;
                            detail.MainUnitCostPrice = newMainUnitCost;
                            detail.UnitCostPrice = newUnitCost;
                            // TotalCostPrice multiplies the flow-selected quantity by the
                            // entry-unit cost. IN uses InputQuantity and any other flow uses
                            // OutputQuantity, both in the entry unit, so 2 boxes at 60 give 120.
                            detail.TotalCostPrice = totalQty * newUnitCost;

                            // The document total is the sum of the row totals computed in this
                            // pass; the accounting step relies on this when one config posts the
                            // whole document amount against per-row amounts from another.
                            totalDocAmount += detail.TotalCostPrice ?? 0;
                        }

                        // به روز رسانی جمع کل مبلغ سطح سند و متادیتای ردگیری ( Audit )
                        doc.TotalCostPrice = totalDocAmount;
                        doc.UpdateServerDateTime = serverDateTime;
                        doc.UpdatedBy = userId;
                        // Each priced document gets a new version and audit stamp even when its
                        // prices did not change.
                        doc.UpdateVersion++;
                        pricedCount++;
                    }
                    catch (Exception ex)
                    {
                        // An exception in one document is recorded and the loop moves on; changes
                        // already made to that document's rows in memory are still tracked and are
                        // saved below.
                        errors.Add($"خطا در قیمت گذاری سند {doc.DocNo}: {ex.Message}");
                        AppLogger.LogError(ex, $"خطا در قیمت گذاری سند {doc.DocNo}");
                    }
                }

                // ذخیره تمامی اسناد قیمت‌گذاری شده در یک عملیات واحد
                await context.SaveChangesAsync();

                // Saving happens before the error check, so partial results are written even when
                // the call reports failure; the caller decides whether to roll back, as the
                // pipeline does.
                if (errors.Any())
                    return (false, $"خطاها:\n{string.Join("\n", errors)}", pricedCount);

                AppLogger.LogInfo($"{pricedCount} سند با موفقیت قیمت گذاری شد");
                return (true, null, pricedCount);
            }
            catch (Exception ex)
            {
                // Query or save failures land here and report zero priced documents.
                AppLogger.LogError(ex, "خطا در قیمت گذاری اسناد");
                return (false, $"خطا در قیمت گذاری: {ex.Message}", 0);
            }
        }


        /// <summary>
        /// قیمت‌گذاری اسناد انبار و ایجاد سند حسابداری برای اسناد قیمت‌گذاری شده
        ///
        /// برای هر سند انبار با مبلغ مثبت، بر اساس پیکربندی‌های AccDocConfigs
        /// ردیف‌های بدهکار و بستانکار ایجاد می‌شود و تراز بودن طرفین سند بررسی می‌شود
        /// </summary>
        public async Task<(bool Success, string ErrorMessage, int AccountingCount)> CreateAccountingFromPricedDocumentsAsync(
            DBContext context,
            List<long>? stockDocIds = null,
            List<DateTime>? asOfDates = null,
            bool recreate = false,
            IProgress<(int Current, int Total, string Message, string Details)>? progress = null
            )
        {

            try
            {
                // Captured once so that all documents posted in this run share one audit time and
                // user.
                var serverDateTime = DateTimeHelper.GetServerDateTime(context);
                var userId = Session.Current.UserId;

                // Progress first reports four coarse steps, then switches to per-document counts
                // in the posting loop, so Total in the reports changes from 4 to the number of
                // documents.
                progress?.Report((0, 4, "در حال بازیابی اسناد انبار...", ""));

                // ══════════════════════════════════════════════════════
                // بازیابی اسناد انبار برای قیمت گذاری
                // ══════════════════════════════════════════════════════
                var pricingQuery = context.StockDocs
                    .Include(sd => sd.StockDocDetails)
                        .ThenInclude(sdd => sdd.Product)
                    .Where(sd => sd.RecordStatusTypeId == (long)RecordStatus.Uncertain && sd.IsAutoIssued);

                // This first query loads the documents only to check that something matches and to
                // report the count; pricing below reloads them through its own query.
                if (asOfDates != null && asOfDates.Any())
                {
                    var maxAsOfDate = asOfDates.Max();
                    pricingQuery = pricingQuery.Where(sd => sd.DocDate <= maxAsOfDate);
                }

                if (stockDocIds != null && stockDocIds.Any())
                {
                    pricingQuery = pricingQuery.Where(sd => stockDocIds.Contains(sd.Id));
                }

                var stockDocs = await pricingQuery.ToListAsync();

                // With no candidate documents the method returns success together with a message
                // text, so a non-null ErrorMessage alone does not mean failure.
                if (!stockDocs.Any())
                {
                    progress?.Report((0, 0, "هیچ سند انباری برای پردازش یافت نشد", ""));
                    // The count of zero here tells the caller that nothing was posted.
                    return (true, "هیچ سند انباری برای پردازش یافت نشد", 0);
                }

                progress?.Report((1, 4, $"{stockDocs.Count} سند انبار یافت شد", ""));
                progress?.Report((1, 4, "در حال قیمت گذاری اسناد انبار...", ""));

                // ══════════════════════════════════════════════════════
                // مرحله ۱ : قیمت‌گذاری اسناد انبار
                // ══════════════════════════════════════════════════════
                var pricingResult = await PriceStockDocumentsAsync(context, stockDocIds, asOfDates);

                // Pricing runs with the same id and date filters and has already saved its results
                // before this check.
                if (!pricingResult.Success)
                {
                    AppLogger.LogError($"خطا در قیمت گذاری: {pricingResult.ErrorMessage}");
                    progress?.Report((0, 0, $"خطا در ایجاد سند حسابداری: {pricingResult.ErrorMessage}", ""));
                    return (false, pricingResult.ErrorMessage, 0);
                }

                // Zero priced documents ends the run as success with zero posted documents.
                if (pricingResult.PricedCount == 0)
                {
                    AppLogger.LogInfo("هیچ سند استفاده ی قابل قیمت گذاری وجود ندارد");
                    progress?.Report((0, 0, "هیچ سند استفاده ی قابل قیمت گذاری وجود ندارد", ""));
                    return (true, "هیچ سندی قیمت گذاری نشد", 0);
                }

                progress?.Report((2, 4, $"{pricingResult.PricedCount} سند با موفقیت قیمت گذاری شد", ""));
                progress?.Report((2, 4, "در حال بازیابی اسناد قیمت گذاری شده...", ""));

                // ══════════════════════════════════════════════════════
                // بازیابی اسناد قیمت گذاری شده و آماده به پست
                // ══════════════════════════════════════════════════════
                var query = context.StockDocs
                    .Include(sd => sd.StockDocDetails)
                        .ThenInclude(sdd => sdd.Product)
                    .Where(sd => sd.RecordStatusTypeId == (long)RecordStatus.Uncertain && sd.IsAutoIssued
                        && sd.TotalCostPrice != null && sd.TotalCostPrice > 0);

                // This second query keeps only documents whose saved total is positive, so
                // documents priced to zero or less are never posted; it reads the totals the
                // pricing step has just saved.
                if (asOfDates != null && asOfDates.Any())
                {
                    var maxAsOfDate = asOfDates.Max();
                    query = query.Where(sd => sd.DocDate <= maxAsOfDate);
                }

                // Without recreate, documents already marked as posted are excluded; with recreate
                // they are included, and runCostingAndAccountingAsync deletes and rebuilds their
                // accounting document.
                if (!recreate)
                    query = query.Where(sd => !sd.IsAccountingPosted);

                if (stockDocIds != null && stockDocIds.Any())
                {
                    query = query.Where(sd => stockDocIds.Contains(sd.Id));
                }

                var stockDocsToPost = await query.ToListAsync();

                // Like the empty case above, this returns success together with a message.
                if (!stockDocsToPost.Any())
                {
                    progress?.Report((0, 0, "هیچ سند استفاده ای برای پست حسابداری یافت نشد", ""));
                    return (true, "هیچ سند استفاده ای برای پست حسابداری یافت نشد", 0);
                }

                progress?.Report((3, 4, $"{stockDocsToPost.Count} سند آماده ی پست حسابداری", ""));

                int successCount = 0;
                var errors = new List<string>();
                // One-based position of the current document, reported to progress as Current with
                // the document count as Total.
                var i = 0;
                var totalCount = stockDocsToPost.Count;

                // ══════════════════════════════════════════════════════
                // ایجاد سند حسابداری برای هر سند انبار
                // ══════════════════════════════════════════════════════
                foreach (var stockDoc in stockDocsToPost)
                {
                    try
                    {
                        i++;
                        var message = $"ایجاد سند حسابداری سند انبار {stockDoc.DocNo} ...";
                        var details = $"{i}/{totalCount}";
                        progress?.Report((i, totalCount, message, details));

                        // Each accounting document is dated with its stock document's DocDate. The
                        // helper saves its header and rows itself, so a later failure of another
                        // document does not undo them unless the caller's transaction is rolled
                        // back.
                        var result = await runCostingAndAccountingAsync(context, stockDoc, stockDoc.DocDate, recreate);

                        // A failed document is listed by its DocNo and left unmarked, so the next
                        // run without recreate picks it up again.
                        if (!result.Success)
                        {
                            errors.Add($"سند {stockDoc.DocNo}: {result.ErrorMessage}");
                            continue;
                        }

                        // A zero row count on success means the helper skipped an already posted
                        // document, so it is not marked again or counted.
                        if (result.FinalCount == 0)
                            continue;

                        // Marking the document as posted keeps a later run without recreate from
                        // building a second accounting document for it; these flags are written by
                        // the save after the loop.
                        stockDoc.IsAccountingPosted = true;
                        stockDoc.UpdateServerDateTime = serverDateTime;
                        stockDoc.UpdatedBy = userId;
                        stockDoc.UpdateVersion++;
                        successCount++;
                    }
                    catch (Exception ex)
                    {
                        errors.Add($"سند {stockDoc.DocNo}: {ex.Message}");
                        AppLogger.LogError(ex, $"سند {stockDoc.DocNo}");
                    }
                }

                // One save writes the posted flags and audit fields for all successful documents,
                // even when others failed.
                await context.SaveChangesAsync();
                progress?.Report((totalCount, totalCount, $"بروز رسانی {successCount} سند انبار", ""));

                // Pricing errors and posting errors are merged into one message, pricing first.
                var finalErrors = new List<string>();
                if (!string.IsNullOrEmpty(pricingResult.ErrorMessage))
                    finalErrors.Add(pricingResult.ErrorMessage);

                finalErrors.AddRange(errors);

                // Any error makes the whole call report failure, while successCount still tells
                // how many documents were posted and saved.
                if (finalErrors.Any())
                {
                    return (
                        false,
                        $"خطاها:\n{string.Join("\n", finalErrors)}",
                        successCount
                    );
                }

                AppLogger.LogInfo($"{successCount} سند حسابداری با موفقیت ایجاد شد");
                return (true, null, successCount);
            }
            catch (Exception ex)
            {
                var errMsg = $"خطا در ایجاد سند حسابداری: {ex.Message}";
                // The inner exception message is appended because Entity Framework save failures
                // usually carry the database detail there.
                if (ex.InnerException != null)
                {
                    errMsg += $"\nجزئیات: {ex.InnerException.Message}";
                }
                AppLogger.LogError(ex, "خطا در ایجاد اسناد حسابداری استفاده ی کالا");
                progress?.Report((0, 0, errMsg, ""));
                // The same combined text goes to progress and to the caller.
                return (false, errMsg, 0);
            }
        }


        /// <summary>
        /// ایجاد سند حسابداری یک سند انبار بر اساس پیکربندی‌های نوع سند حسابداری مربوط به عملیات انبار
        /// </summary>
        private async Task<(bool Success, string ErrorMessage, int FinalCount)> runCostingAndAccountingAsync(DBContext context, StockDocs stockDoc, DateTime accDocDate, bool recreate )
        {
            try
            {
                // The four session values stamp both the header and every row, so the accounting
                // document belongs to the session's company, branch and fiscal year.
                var companyId = Session.Current.CompanyId;
                var branchId = Session.Current.BranchId;
                var userId = Session.Current.UserId;
                var fiscalYearId = Session.Current.FiscalYearId;

                // The operation type selects the accounting document type; a result of 0 means
                // there is no mapping or no active type.
                var accDocTypeId = await GetAccDocTypeId(context, stockDoc.StockOpTypeId);
                if (accDocTypeId == 0)
                {
                    // Returned before any write, so a missing type leaves the database untouched
                    // for this document.
                    return (false, $"نوع سند حسابداری برای عملیات انبار {stockDoc.StockOpTypeId} یافت نشد", 0);
                }

                // دریافت پیکربندی‌های سند بر اساس نوع سند حسابداری
                var configs = await context.AccDocConfigs
                    .Include(c => c.ChartOfAccount)
                    .Where(c => c.AccDocTypeId == accDocTypeId
                    && c.IsActive
                    )
                    .OrderBy(c => c.SortIndex)
                    .ToListAsync();

                // Configs come back ordered by SortIndex, which sets the order of the generated
                // rows; with no active config the document fails before anything is written.
                if (!configs.Any())
                {
                    return (false, $"هیچ پیکربندی حسابداری برای نوع سند {accDocTypeId} یافت نشد", 0);
                }

                // اگر سند حسابداری قبلی وجود داشته باشد، همراه با جزئیات حذف می‌شود
                if (recreate)
                {
                    // Only the first accounting document with this source id and type is removed.
                    // Its rows are deleted first, then the header, and the deletion is saved at
                    // once, before the replacement is built.
                    var existingAccDoc = await context.AccDocs
                        .FirstOrDefaultAsync(d => d.SourceId == stockDoc.Id && d.AccDocTypeId == accDocTypeId);

                    if (existingAccDoc != null)
                    {
                        context.AccDocDetails.RemoveRange(context.AccDocDetails.Where(d => d.AccDocId == existingAccDoc.Id));
                        context.AccDocs.Remove(existingAccDoc);
                        await context.SaveChangesAsync();
                    }
                }
                else if (stockDoc.IsAccountingPosted)
                {
                    // A second guard for callers without recreate: an already posted document
                    // returns success with zero rows, which the caller treats as skipped.
                    return (true, null, 0);
                }

                // The header takes the stock document's id as SourceId, which is how a later
                // recreate finds it; it starts at UpdateVersion 1 with the Uncertain status.
                var accountingDoc = new AccDocs
                {
                    CompanyId = companyId,
                    BranchId = branchId,
                    FiscalYearId = fiscalYearId,
                    AccDocTypeId = accDocTypeId,
                    DocNo = await SerialNumberGenerator.GetNextNumberAsync(context, EntityType.AccDocs),
                    DocDate = accDocDate,

                    Description = $"سند حسابداری استفاده ی کالا شماره {stockDoc.DocNo} با روش انتقال موجودی " +
                                        $"{AppEnumHelper.GetDescription<StockOpType>(stockDoc.StockOpTypeId)} " +
                                        $"در تاریخ {DateTimeHelper.ToPersianDate(stockDoc.DocDate)}",
                    SourceId = stockDoc.Id,

                    IsAutoIssued = true,
                    RecordStatusTypeId = (long)RecordStatus.Uncertain,
                    InsertServerDateTime = DateTimeHelper.GetServerDateTime(context),
                    InsertedBy = userId,
                    UpdateVersion = 1,
                    UniqueId = Guid.NewGuid(),
                };
                context.AccDocs.Add(accountingDoc);
                // Saving the header here gives it the database id that every row's AccDocId needs.
                await context.SaveChangesAsync();

                // ══════════════════════════════════════════════════════
                // ایجاد جزئیات سند حسابداری مطابق پیکربندی‌های موجود
                // ══════════════════════════════════════════════════════
                var accountingDetails = new List<AccDocDetails>();
                // Debit and credit totals are built from the generated rows and must match within
                // 0.01 at the end.
                decimal totalDebit = 0;
                decimal totalCredit = 0;
                // One counter runs across all configs, so per-product rows and aggregate rows
                // share one increasing SortIndex sequence.
                int detailSortIndex = 0;

                // پیش‌واکشی حساب‌های تفصیلی محصولات به صورت گروهی (Batch)
                var productIds = stockDoc.StockDocDetails.Where(d => d.TotalCostPrice > 0).Select(d => d.ProductId).Distinct().ToList();
                // Float accounts are loaded in one query for the products with positive row
                // totals; a product without an entry gets a null float account.
                var productFloatAccounts = await GetProductFloatAccountIds(context, productIds);

                foreach (var config in configs)
                {
                    // Side matching ignores case; any other value, including null, makes the
                    // config a credit config.
                    var isDebitSide = config.SideType?.ToLower() == "debit";

                    // پردازش ردیف‌های کالایی
                    if (config.FloatAccountSourceField == "StockDocDetail")
                    {
                        // A StockDocDetail config yields one row per detail with a nonzero total,
                        // each with the config's account and the product's float account.
                        foreach (var detail in stockDoc.StockDocDetails)
                        {
                            if ((detail.TotalCostPrice ?? 0) != 0)
                            {
                                detailSortIndex++;
                                var floatAccountId = productFloatAccounts.TryGetValue(detail.ProductId, out var productFloatAccountId)
                                    ? productFloatAccountId
                                    : null;

                                var chartOfAccountId = config.ChartOfAccountId;
                                // A config whose ChartOfAccountId is 0 is logged and produces no
                                // rows.
                                if (chartOfAccountId == 0)
                                {
                                    AppLogger.LogWarning($"حساب معین برای پیکربندی '{config.ConfigKey}' یافت نشد");
                                    continue;
                                }

                                var accountingDetail = new AccDocDetails
                                {
                                    CompanyId = companyId,
                                    BranchId = branchId,
                                    FiscalYearId = fiscalYearId,
                                    AccDocId = accountingDoc.Id,
                                    SortIndex = detailSortIndex,
                                    ChartOfAccountId = chartOfAccountId,
                                    FloatAccountId = floatAccountId,

                                    Debit = isDebitSide ? detail.TotalCostPrice ?? 0 : 0,
                                    Credit = !isDebitSide ? detail.TotalCostPrice ?? 0 : 0,
                                    Description = $"{detail.Product?.Name ?? detail.ProductId.ToString()} - {(isDebitSide ? "بدهکار" : "بستانکار")}"
                                };

                                accountingDetails.Add(accountingDetail);

                                if (isDebitSide)
                                    totalDebit += accountingDetail.Debit;
                                else
                                    totalCredit += accountingDetail.Credit;
                            }
                        }
                        // Detail-sourced configs stop here; the aggregate code below applies only
                        // to the other configs.
                        continue;
                    }

                    // پردازش ردیف‌های تجمعی بر اساس مبلغ کل سند
                    decimal configAmount = 0;
                    if (!string.IsNullOrEmpty(config.AmountSourceField))
                    {
                        // Every branch, the fallback included, resolves to the stock document's
                        // TotalCostPrice, so an aggregate config posts the whole document amount.
                        configAmount = config.AmountSourceField switch
                        {
                            "TotalAmount" => stockDoc.TotalCostPrice ?? 0,
                            "TotalCostPrice" => stockDoc.TotalCostPrice ?? 0,
                            _ => stockDoc.TotalCostPrice ?? 0
                        };
                    }
                    else
                    {
                        configAmount = stockDoc.TotalCostPrice ?? 0;
                    }

                    // A zero document amount adds no aggregate row for this config.
                    if (configAmount == 0)
                        continue;

                    detailSortIndex++;
                    var rowChartOfAccountId = config.ChartOfAccountId;
                    if (rowChartOfAccountId == 0)
                    {
                        AppLogger.LogWarning($"حساب معین برای پیکربندی '{config.ConfigKey}' یافت نشد");
                        continue;
                    }

                    // Aggregate rows carry no float account. For example, details of 600 and 300
                    // posted on the debit side by a StockDocDetail config are matched by one 900
                    // credit row from a config that reads the document total, because pricing set
                    // that total to the sum of the rows.
                    var accountingDetailRow = new AccDocDetails
                    {
                        CompanyId = companyId,
                        BranchId = branchId,
                        FiscalYearId = fiscalYearId,
                        AccDocId = accountingDoc.Id,
                        SortIndex = detailSortIndex,
                        ChartOfAccountId = rowChartOfAccountId,
                        FloatAccountId = null,

                        Debit = isDebitSide ? configAmount : 0,
                        Credit = !isDebitSide ? configAmount : 0,
                        Description = $"{config.ConfigName} - {(isDebitSide ? "بدهکار" : "بستانکار")}"
                    };

                    accountingDetails.Add(accountingDetailRow);

                    if (isDebitSide)
                        totalDebit += accountingDetailRow.Debit;
                    else
                        totalCredit += accountingDetailRow.Credit;
                }

                // به روز رسانی جمع های کل سند حسابداری
                accountingDoc.TotalDebit = totalDebit;
                // The totals are set on the tracked header and written by the row save below.
                accountingDoc.TotalCredit = totalCredit;

                // بررسی تراز بودن طرفین بدهکار و بستانکار
                if (Math.Abs(totalDebit - totalCredit) > 0.01m)
                {
                    // An unbalanced result removes the already saved header; the rows were never
                    // added, so nothing else needs deleting. With debit 900, a credit of 899.99
                    // gives a difference of 0.01 and still passes, while 899.98 fails.
                    context.AccDocs.Remove(accountingDoc);
                    await context.SaveChangesAsync();

                    return (false, $"جمع بدهکار ({totalDebit:N2}) و بستانکار ({totalCredit:N2}) سند حسابداری تراز نمی باشند", 0);
                }

                // Rows are added only after the balance check, in one save that also persists the
                // header totals.
                if (accountingDetails.Any())
                {
                    context.AccDocDetails.AddRange(accountingDetails);
                    await context.SaveChangesAsync();

                    return (true, null, accountingDetails.Count);
                }

                // When every config skips because of zero amounts or missing accounts, the header
                // balances at 0 against 0 but has no rows; it is removed and reported as a
                // failure.
                context.AccDocs.Remove(accountingDoc);
                await context.SaveChangesAsync();
                return (false, "برای سند حسابداری هیچ ردیفی یافت نشد", 0);
            }
            catch (Exception ex)
            {
                // The message is returned to the posting loop, which records it against the
                // document's DocNo.
                AppLogger.LogError(ex, "خطا در ایجاد سند حسابداری");
                return (false, $"خطا: {ex.Message}", 0);
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// دریافت حساب تفصیلی محصولات به تفکیک شناسه ی محصول
        /// </summary>
        private static async Task<Dictionary<long, long?>> GetProductFloatAccountIds(DBContext context, List<long> productIds)
        {
            // An empty id list returns an empty dictionary without a query.
            if (!productIds.Any())
                return new Dictionary<long, long?>();

            // Products not found in the database are absent from the dictionary; found products
            // map to their FloatAccountId, which may be null.
            var productFloatAccounts = await context.Products
                .Where(bp => productIds.Contains(bp.Id))
                .ToDictionaryAsync(bp => bp.Id, bp => bp.FloatAccountId);
            return productFloatAccounts;
        }


        /// <summary>
        /// دریافت حساب تفصیلی یک محصول
        /// </summary>
        private async Task<long?> GetProductFloatAccountId(DBContext context, long productId)
        {
            var productFloatAccounts = await GetProductFloatAccountIds(context, new List<long>() { productId });

            return productFloatAccounts.TryGetValue(productId, out var floatAccountId) ? floatAccountId : null;
        }

        /// <summary>
        /// دریافت شناسه ی نوع سند حسابداری مربوط به عملیات انبار
        /// </summary>
        private static async Task<long> GetAccDocTypeId(DBContext context, long stockOpTypeId)
        {
            // Operation type ids 1 through 17 map to codes of the form STK-OP- followed by a
            // two-digit number, for example 3 to STK-OP-03; any other id gets no code and the
            // method returns 0.
            string? configKey = stockOpTypeId switch
            {
                1 => "STK-OP-01",
                2 => "STK-OP-02",
                3 => "STK-OP-03",
                4 => "STK-OP-04",
                5 => "STK-OP-05",
                6 => "STK-OP-06",
                7 => "STK-OP-07",
                8 => "STK-OP-08",
                9 => "STK-OP-09",
                10 => "STK-OP-10",
                11 => "STK-OP-11",
                12 => "STK-OP-12",
                13 => "STK-OP-13",
                14 => "STK-OP-14",
                15 => "STK-OP-15",
                16 => "STK-OP-16",
                17 => "STK-OP-17",
                _ => null
            };

            if (string.IsNullOrEmpty(configKey))
                return 0;

            // Only an active type with that code counts; FirstOrDefaultAsync yields 0 when nothing
            // matches, which callers treat as not found.
            var accDocTypeId = await context.AccDocTypes
                .Where(dt => dt.Code == configKey && dt.IsActive)
                .Select(dt => dt.Id)
                .FirstOrDefaultAsync();

            if (accDocTypeId == 0)
            {
                AppLogger.LogWarning($"نوع سند حسابداری با کد '{configKey}' یافت نشد");
            }

            return accDocTypeId;
        }

        #endregion

    }
}
