/*
 * Creates and deletes accounting vouchers (AccDocs) for business sources such as sales and
 * purchase invoices, returns, payment orders and received cheques. Each source-specific Create
 * method builds a parameter dictionary with AccDocSourceParams, looks up a document type id in
 * AccDocTypeCache, composes a Persian description and hands everything to CreateDocumentAsync.
 * That method numbers the header, saves it to obtain its Id, asks the injected detail generator
 * for the lines, then saves the lines with the header's totals. All reads and writes go through
 * the DBContext the caller passes in. Header ownership fields come from Session.Current. Failures
 * come back as a tuple with a message, not as exceptions.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Helpers;
using static Belvivex.Core.Constants.AppEnums;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Services.acc
{
    /// <summary>
    /// سرویس ایجاد و مدیریت اسناد حسابداری
    /// این سرویس تمام عملیات مربوط به ایجاد اسناد حسابداری را در سطح کل سیستم مدیریت می‌کند
    /// و به عنوان یک سرویس مرکزی برای ایجاد اسناد حسابداری استفاده می‌شود
    /// </summary>
    public class AccountingDocumentService : IAccountingDocumentService
    {
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// Turns a document type id, the new header's Id and the source parameters into detail
        /// lines; CreateDocumentAsync relies on it to fill every voucher.
        /// </summary>
        private readonly IAccDocDetailGenerator _accDocDetailGenerator;

        public AccountingDocumentService(
            IDbContextFactory<DBContext> dbContextFactory,
            IAccDocDetailGenerator accDocDetailGenerator)
        {
            _dbContextFactory = dbContextFactory;
            _accDocDetailGenerator = accDocDetailGenerator;
        }

        /// <summary>
        /// ایجاد سند حسابداری مرکزی با تولید خودکار جزئیات
        /// </summary>
        /// <param name="context">زمینه پایگاه داده</param>
        /// <param name="accDocTypeId">شناسه نوع سند حسابداری</param>
        /// <param name="sourceId">شناسه منبع سند (fحواله دریافت/پرداخت، فاکتور و غیره)</param>
        /// <param name="docDate">تاریخ سند حسابداری</param>
        /// <param name="description">توضیحات سند</param>
        /// <param name="sourceParams">پارامترهای منبع برای تولید جزئیات</param>
        /// <param name="isAutoIssued">آیا سند به صورت خودکار صادر شده است؟</param>
        /// <returns>سند حسابداری ایجاد شده</returns>
        public async Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreateDocumentAsync(
            DBContext context,
            long accDocTypeId,
            long sourceId,
            DateTime docDate,
            string description,
            Dictionary<string, object>? sourceParams,
            bool isAutoIssued = false)
        {
            // Any exception raised here becomes a (false, null, message) result, whether it comes
            // from the serial number generator, a save or the detail generator.
            try
            {
                // تولید شماره سند
                var docNo = await Utilities.Ops.SerialNumberGenerator.GetNextNumberAsync(context, EntityType.AccDocs);

                // ایجاد سند حسابداری
                var accDoc = new AccDocs
                {
                    CompanyId = Session.Current.CompanyId,
                    BranchId = Session.Current.BranchId,
                    AccDocTypeId = accDocTypeId,
                    FiscalYearId = Session.Current.FiscalYearId,
                    SourceId = sourceId,
                    RecordStatusTypeId = 1, // موقت
                    DocNo = docNo,
                    DocDate = docDate,
                    Description = description,
                    IsAutoIssued = isAutoIssued,
                    InsertedBy = Session.Current.UserId,
                    InsertServerDateTime = DateTimeHelper.GetServerDateTime(context),
                    UpdateVersion = 1,
                    UniqueId = Guid.NewGuid()
                };

                // The header is saved on its own first so the database assigns accDoc.Id. Both the
                // generator call and the stamping of each line below need that Id.
                context.AccDocs.Add(accDoc);
                await context.SaveChangesAsync();

                // تولید جزئیات سند
                var accDocDetails = await _accDocDetailGenerator.GenerateDocDetailsAsync(
                accDocTypeId, 
                accDoc.Id,
                sourceParams);

                // If the type has no rows defined, the generator returns an empty list. The header
                // that was already saved is then removed again, so no voucher without lines stays
                // in the table. The error text quotes the description, not the type id.
                if (!accDocDetails.Any())
                {
                    context.AccDocs.Remove(accDoc);
                    await context.SaveChangesAsync();
                    return (false, null, $"هیچ ردیفی برای نوع سند '{description}' یافت نشد. لطفاً ابتدا ردیف‌های سند را تعریف کنید.");
                }

                // تنظیم شناسه سند برای جزئیات
                foreach (var detail in accDocDetails)
                {
                    // Each line is stamped with the header Id here, whatever the generator set, so
                    // every line belongs to this voucher.
                    detail.AccDocId = accDoc.Id;
                }

                // AddRangeAsync only starts tracking the lines; they reach the database with the
                // save further down.
                await context.AccDocDetails.AddRangeAsync(accDocDetails);

                // محاسبه مجموع بدهکار و بستانکار
                accDoc.TotalDebit = accDocDetails.Sum(d => d.Debit);
                // The totals are plain sums of the generated lines. For example, lines with debits
                // 500 and 300 and credits 0 and 800 give TotalDebit 800 and TotalCredit 800.
                accDoc.TotalCredit = accDocDetails.Sum(d => d.Credit);

                // A single save inserts all lines and updates the header's totals on the already
                // tracked entity.
                await context.SaveChangesAsync();

                // On success the caller gets the tracked header with its database Id, DocNo and
                // totals filled in.
                return (true, accDoc, string.Empty);
            }
            catch (Exception ex)
            {
                // EF Core wraps database errors in an outer exception, so the first inner message
                // is appended. The result reads as "outer message - inner message"; deeper nesting
                // is not included.
                var message = ex.Message;
                if (ex.InnerException != null)
                {
                    message += " - " + ex.InnerException.Message;
                }
                return (false, null, message);
            }
        }

        /// <summary>
        /// حذف سند حسابداری مرکزی
        /// </summary>
        /// <param name="context">زمینه پایگاه داده</param>
        /// <param name="accDocTypeId">شناسه نوع سند حسابداری</param>
        /// <param name="sourceId">شناسه منبع سند</param>
        /// <returns>نتیجه عملیات حذف</returns>
        public async Task<(bool Success, string ErrorMessage)> DeleteDocumentAsync(
            DBContext context,
            long accDocTypeId,
            long sourceId)
        {
            // Unlike creation, this path reports only the outer exception message, with a Persian
            // prefix.
            try
            {
                // یافتن سند حسابداری به صورت کوئری مستقیم
                var existingDoc = await context.AccDocs
                    .Where(ad => ad.SourceId == sourceId && ad.AccDocTypeId == accDocTypeId)
                    .Select(ad => new { ad.Id, ad.AccDocDetails })
                    .FirstOrDefaultAsync();

                // A voucher is identified by the pair of source id and document type id, and only
                // the first match is used. When none exists the call returns a failure, so callers
                // cannot treat "nothing to delete" as success.
                if (existingDoc == null)
                {
                    return (false, $"سند حسابداری با نوع سند {accDocTypeId} و شناسه منبع {sourceId} یافت نشد.");
                }

                // حذف جزئیات سند
                var detailsToRemove = await context.AccDocDetails
                    .Where(add => add.AccDocId == existingDoc.Id)
                    .ToListAsync();

                // The lines are loaded and marked for removal before the header. The header delete
                // and the line deletes then go out in the same save below.
                if (detailsToRemove.Any())
                {
                    context.AccDocDetails.RemoveRange(detailsToRemove);
                }

                // حذف سند حسابداری
                // A document this context already tracks (e.g. one it has just created) is removed
                // as it is: attaching a second instance with the same Id throws in EF Core.
                var accDocToDelete = context.AccDocs.Local.FirstOrDefault(ad => ad.Id == existingDoc.Id);
                if (accDocToDelete == null)
                {
                    accDocToDelete = new AccDocs { Id = existingDoc.Id };
                    // A stub with only the Id is attached so the header can be deleted without loading
                    // it.
                    context.AccDocs.Attach(accDocToDelete);
                }
                // Whether tracked or newly attached, the header is marked Deleted here; nothing is
                // written until the save.
                context.AccDocs.Remove(accDocToDelete);

                // One SaveChangesAsync removes the lines and the header together.
                await context.SaveChangesAsync();

                return (true, string.Empty);
            }
            catch (Exception ex)
            {
                return (false, $"خطا در حذف سند حسابداری: {ex.Message}");
            }
        }

        /// <summary>
        /// ایجاد سند حسابداری فاکتور فروش
        /// </summary>
        public async Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreateSalesInvoiceDocumentAsync(
            DBContext context,
            Invoices invoice)
        {
            // The invoice Id becomes the voucher's SourceId. DeleteDocumentAsync, given the same
            // SalesInvoice type id, finds the voucher by that Id. The voucher is flagged as
            // auto-issued, and its description is the Persian label plus the invoice DocNo.
            var sourceParams = AccDocSourceParams.CreateFromInvoice(invoice);
            return await CreateDocumentAsync(
                context,
                Utilities.Cache.AccDocTypeCache.TryGetId(SystemDocType.SalesInvoice),
                invoice.Id,
                invoice.DocDate,
                "فاکتور فروش " + invoice.DocNo,
                sourceParams,
                true
            );
        }

        /// <summary>
        /// ایجاد سند حسابداری فاکتور خرید
        /// </summary>
        public async Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreatePurchaseInvoiceDocumentAsync(
            DBContext context,
            Invoices invoice)
        {
            // This follows the same pattern as the sales invoice, but under the PurchaseInvoice
            // document type with its own Persian label.
            var sourceParams = AccDocSourceParams.CreateFromInvoice(invoice);
            return await CreateDocumentAsync(
                context,
                Utilities.Cache.AccDocTypeCache.TryGetId(SystemDocType.PurchaseInvoice),
                invoice.Id,
                invoice.DocDate,
                "فاکتور خرید " + invoice.DocNo,
                sourceParams,
                true
            );
        }

        /// <summary>
        /// ایجاد سند حسابداری برگشت فروش
        /// </summary>
        public async Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreateSalesReturnDocumentAsync(
            DBContext context,
            Invoices invoice)
        {
            // This is the sales return variant. Parameters still come from CreateFromInvoice, and
            // only the document type and label differ.
            var sourceParams = AccDocSourceParams.CreateFromInvoice(invoice);
            return await CreateDocumentAsync(
                context,
                Utilities.Cache.AccDocTypeCache.TryGetId(SystemDocType.SalesReturnInvoice),
                invoice.Id,
                invoice.DocDate,
                "برگشت فروش " + invoice.DocNo,
                sourceParams,
                true
            );
        }

        /// <summary>
        /// ایجاد سند حسابداری برگشت خرید
        /// </summary>
        public async Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreatePurchaseReturnDocumentAsync(
            DBContext context,
            Invoices invoice)
        {
            // This is the purchase return variant, again built from the invoice parameters under
            // PurchaseReturnInvoice.
            var sourceParams = AccDocSourceParams.CreateFromInvoice(invoice);
            return await CreateDocumentAsync(
                context,
                Utilities.Cache.AccDocTypeCache.TryGetId(SystemDocType.PurchaseReturnInvoice),
                invoice.Id,
                invoice.DocDate,
                "برگشت خرید " + invoice.DocNo,
                sourceParams,
                true
            );
        }

        /// <summary>
        /// ایجاد سند حسابداری حواله دریافت
        /// </summary>
        public async Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreateCheckPayDocumentAsync(
            DBContext context,
            CheckPays checkPay,
            DateTime docDate)
        {
            var sourceParams = AccDocSourceParams.CreateFromCheckPay(checkPay);
            // Per the existing comment, CheckTypeId 2 is the cash or wallet transfer case. For it
            // the description leaves out the due date and the Sayyadi id, which only paper cheques
            // carry.
            bool isWalletTransfer = checkPay.CheckTypeId == 2; // CheckType: 2 = واریز نقد حواله‌ و واریز نقد کیف پولی
            return await CreateDocumentAsync(
                context,
                Utilities.Cache.AccDocTypeCache.TryGetId(SystemDocType.CheckPayIssued),
                checkPay.Id,
                docDate,
                isWalletTransfer
                    ? $"حواله دریافت شماره {checkPay.SerialNumber} بانک {checkPay.BankName}"
                    : $"حواله دریافت شماره {checkPay.SerialNumber} بانک {checkPay.BankName} تاریخ {DateTimeHelper.ToPersianDate(checkPay.DueDate)} با صیادی {checkPay.SayyadiId}",
                sourceParams,
                true
            );
        }

        public async Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreateCheckPayPassedDocumentAsync(
            DBContext context,
            CheckPays checkPay,
            long bankFloatAccountId,
            DateTime docDate)
        {
            // The completion amount is 0 for CheckTypeId 2 and the full amount otherwise. For
            // example, an Amount of 1,000,000 on a type 1 order passes 1,000,000, while a type 2
            // order passes 0.
            var completionAmount = checkPay.CheckTypeId == 2 ? 0 : checkPay.Amount;
            var sourceParams = AccDocSourceParams.CreateFromCheckPayPassed(checkPay, bankFloatAccountId, completionAmount);
            // If CheckPage is not loaded, PageSerialNo interpolates as empty text, and the
            // description still builds.
            return await CreateDocumentAsync(
                context,
                Utilities.Cache.AccDocTypeCache.TryGetId(SystemDocType.CheckPayPassed),
                checkPay.Id,
                docDate,
                $"تسویه وجه حواله شماره {checkPay.CheckPage?.PageSerialNo} تاریخ {DateTimeHelper.ToPersianDate(checkPay.DocDate)}",
                sourceParams,
                true
            );
        }

        public async Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreateCheckPayReturnedDocumentAsync(
            DBContext context,
            CheckPays checkPay,
            DateTime docDate)
        {
            // The whole order amount is used as the return amount; no partial return is computed
            // here.
            var returnAmount = checkPay.Amount;
            // The return reason is taken from the last CheckPayDetails item in the collection's
            // order. It is empty when the collection is null or has no items, or when that item
            // has no Description.
            var lastReturnDetail = checkPay.CheckPayDetails?.LastOrDefault();
            var returnReason = lastReturnDetail?.Description ?? ""; 
            var sourceParams = AccDocSourceParams.CreateFromCheckPayReturned(checkPay, returnAmount);
            // The reason appears only in the description, after a hyphen. The source parameters
            // receive just the order and the amount.
            return await CreateDocumentAsync(
                context,
                Utilities.Cache.AccDocTypeCache.TryGetId(SystemDocType.CheckPayReturned),
                checkPay.Id,
                docDate,
                $"عودت وجه حواله شماره {checkPay.CheckPage?.PageSerialNo}-{returnReason}",
                sourceParams,
                true
            );
        }

        /// <summary>
        /// ایجاد سند حسابداری وصول چک
        /// </summary>
        public async Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreateCheckRecBankCollectedDocumentAsync(
            DBContext context,
            CheckRecs checkRec,
            long bankFloatAccountId,
            DateTime docDate)
        {
            // The bank float account id goes into the parameters, so the generator can post to
            // that account. The description repeats the cheque's serial, bank, branch and Sayyadi
            // id.
            var sourceParams = AccDocSourceParams.CreateFromCheckRecBankCollected(checkRec, bankFloatAccountId);
            return await CreateDocumentAsync(
                context,
                Utilities.Cache.AccDocTypeCache.TryGetId(SystemDocType.CheckRecBankCollected),
                checkRec.Id,
                docDate,
                $"وصول چک شماره {checkRec.SerialNumber} بانک {checkRec.BankName} شعبه {checkRec.BranchInfo}" +
                $" با صیادی {checkRec.SayyadiId}",
                sourceParams,
                true
            );
        }

        /// <summary>
        /// ایجاد سند حسابداری واگذاری چک
        /// </summary>
        public async Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreateCheckRecBankDepositedDocumentAsync(
            DBContext context,
            CheckRecs checkRec,
            string bankFloatAccountName,
            DateTime docDate)
        {
            // Here the bank float account is given by name, and the name is used only in the
            // description. The parameters come from the cheque alone.
            var sourceParams = AccDocSourceParams.CreateFromCheckRecBankDeposited(checkRec);
            return await CreateDocumentAsync(
                context,
                Utilities.Cache.AccDocTypeCache.TryGetId(SystemDocType.CheckRecBankDeposited),
                checkRec.Id,
                docDate,
                $"واگذاری چک شماره {checkRec.SerialNumber} بانک {checkRec.BankName} شعبه {checkRec.BranchInfo}" +
                $" با صیادی {checkRec.SayyadiId} به بانک {bankFloatAccountName}",
                sourceParams,
                true
            );
        }

        /// <summary>
        /// ایجاد سند حسابداری خرج کردن چک
        /// </summary>
        public async Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreateCheckRecSpendDocumentAsync(
            DBContext context,
            CheckRecs checkRec,
            long spentToFloatAccountId,
            DateTime docDate)
        {
            // The float account the cheque was spent to goes into the parameters. The description
            // carries the same cheque identifiers as the other cheque vouchers.
            var sourceParams = AccDocSourceParams.CreateFromCheckRecSpend(checkRec, spentToFloatAccountId);
            return await CreateDocumentAsync(
                context,
                Utilities.Cache.AccDocTypeCache.TryGetId(SystemDocType.CheckRecSpend),
                checkRec.Id,
                docDate,
                $"خرج چک شماره {checkRec.SerialNumber} بانک {checkRec.BankName} شعبه {checkRec.BranchInfo}" +
                $" با صیادی {checkRec.SayyadiId}",
                sourceParams,
                true
            );
        }

        /// <summary>
        /// ایجاد سند حسابداری برگشت چک
        /// </summary>
        public async Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreateCheckRecBounceDocumentAsync(
            DBContext context,
            CheckRecs checkRec,
            long currentStatus,
            DateTime docDate,
            long? spentToFloatAccountId = null)
        {
            // spentToFloatAccountId may be null. It is passed to the parameter builder unchanged.
            var sourceParams = AccDocSourceParams.CreateFromCheckRecBounce(checkRec, spentToFloatAccountId);
            // CheckTypeId 2 and 3 both count as the cash or wallet transfer case for the received
            // cheque.
            bool isWalletTransfer = checkRec.CheckTypeId == 2 || checkRec.CheckTypeId == 3;
            // The document type depends on the cheque's status before the bounce, not on a fixed
            // type. For example, status 4 selects CheckRecBankReturned.
            var bounceAccDocTypeId = GetBounceSystemDocTypeByStatusId(currentStatus);

            string description;
            if (isWalletTransfer)
            {
                // واریز نقد حواله‌ و واریز نقد کیف پولی: شماره، تاریخ، بانک، صیادی
                description = $"برگشت وصول چک شماره {checkRec.SerialNumber} تاریخ {DateTimeHelper.ToPersianDate(checkRec.DueDate)} بانک {checkRec.BankName} صیادی {checkRec.SayyadiId}";
            }
            else
            {
                // واریز نقد چک: شماره، تاریخ، بانک، صیادی
                description = $"برگشت وصول چک شماره {checkRec.SerialNumber} تاریخ {DateTimeHelper.ToPersianDate(checkRec.DueDate)} بانک {checkRec.BankName} صیادی {checkRec.SayyadiId}";
            }

            // The status-derived type id is used as the document type. A later delete therefore
            // needs that same id to find this voucher.
            return await CreateDocumentAsync(
                context,
                bounceAccDocTypeId,
                checkRec.Id,
                docDate,
                description,
                sourceParams,
                true
            );
        }

        /// <summary>
        /// ایجاد سند حسابداری وصول دستی چک
        /// </summary>
        public async Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreateCheckRecManualCollectedDocumentAsync(
            DBContext context,
            CheckRecs checkRec,
            string cashDeskName,
            long cashDeskFloatAccountId,
            DateTime docDate)
        {
            // The cash desk float account id goes into the parameters, and the cash desk name goes
            // only into the description.
            var sourceParams = AccDocSourceParams.CreateFromCheckRecManualCollected(checkRec, cashDeskFloatAccountId);
            return await CreateDocumentAsync(
                context,
                Utilities.Cache.AccDocTypeCache.TryGetId(SystemDocType.CheckRecManualCollected),
                checkRec.Id,
                docDate,
                $"وصول دستی چک شماره {checkRec.SerialNumber} بانک {checkRec.BankName} شعبه {checkRec.BranchInfo}" +
                $" با صیادی {checkRec.SayyadiId} به صندوق {cashDeskName}",
                sourceParams,
                true
            );
        }

        /// <summary>
        /// ایجاد سند حسابداری عودت چک
        /// </summary>
        public async Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreateCheckRecDocumentAsync(
            DBContext context,
            CheckRecs checkRec)
        {
            // The received cheque's voucher, under the doc type its edit and delete look up.
            var sourceParams = AccDocSourceParams.CreateFromCheckRec(checkRec);
            // The same 2-or-3 rule as in the bounce voucher picks the description branch.
            bool isWalletTransfer = checkRec.CheckTypeId == 2 || checkRec.CheckTypeId == 3;
            string description;
            if (isWalletTransfer)
            {
                // واریز نقد حواله‌ و واریز نقد کیف پولی: شماره، تاریخ، بانک، صیادی
                description = $"عودت وصول چک شماره {checkRec.SerialNumber} تاریخ {DateTimeHelper.ToPersianDate(checkRec.DueDate)} بانک {checkRec.BankName} صیادی {checkRec.SayyadiId}";
            }
            else
            {
                // واریز نقد چک: شماره، تاریخ، بانک، صیادی
                description = $"عودت وصول چک شماره {checkRec.SerialNumber} تاریخ {DateTimeHelper.ToPersianDate(checkRec.DueDate)} بانک {checkRec.BankName} صیادی {checkRec.SayyadiId}";
            }

            // Unlike the other wrappers, this one has no date parameter: the voucher date is the
            // cheque's own DocDate.
            return await CreateDocumentAsync(
                context,
                Utilities.Cache.AccDocTypeCache.TryGetId(SystemDocType.CheckRecReceived),
                checkRec.Id,
                checkRec.DocDate,
                description,
                sourceParams,
                true
            );
        }

        /// <summary>
        /// تبدیل شناسه وضعیت چک به شناسه نوع سند برگشت مربوطه
        /// </summary>
        private long GetBounceSystemDocTypeByStatusId(long currentStatus)
        {
            // Statuses 4 and 7 map to CheckRecBankReturned. Status 1, and any other value such as
            // 9, falls back to CheckRecSpentReturned, so an unlisted status never raises an error
            // here.
            return currentStatus switch
            {
                1 => Utilities.Cache.AccDocTypeCache.TryGetId(SystemDocType.CheckRecSpentReturned),
                4 => Utilities.Cache.AccDocTypeCache.TryGetId(SystemDocType.CheckRecBankReturned),
                7 => Utilities.Cache.AccDocTypeCache.TryGetId(SystemDocType.CheckRecBankReturned),
                _ => Utilities.Cache.AccDocTypeCache.TryGetId(SystemDocType.CheckRecSpentReturned)
            };
        }
    }
}
