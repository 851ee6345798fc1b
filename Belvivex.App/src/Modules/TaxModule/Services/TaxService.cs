/*
 * Sends one tax invoice at a time to the tax system through the TaxCollectData library, asks for
 * its processing result by reference number, saves the outcome on the stored invoice and writes a
 * send-log row for each attempt. The API client, signatory and encryptor are built lazily from the
 * settings provider under a lock, then reused by every later call on this instance. A send checks
 * the invoice's type fields, makes sure the client exists, picks a DTO builder from type, pattern
 * and subject, sends, saves the reference and uid, runs the inquiry, maps its status and saves
 * again. Each outcome starts a log write on its own DbContext without waiting for it. The two
 * display methods use reflection to turn inquiry results into readable text.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Common.Enums;
using Belvivex.App.Modules.TaxModule.Configs;
using Belvivex.App.Modules.TaxModule.Factories.DtoBuilders;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Utilities.Logger;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using TaxCollectData.Library.Abstraction.Clients;
using TaxCollectData.Library.Abstraction.Cryptography;
using TaxCollectData.Library.Dto;
using TaxCollectData.Library.Factories;
using TaxCollectData.Library.Models;
using TaxCollectData.Library.Properties;

namespace Belvivex.App.Modules.TaxModule.Services
{
    /// <summary>
    /// سرویس اصلی ارسال فاکتور به سامانه مودیان
    /// تنظیمات از دیتابیس خوانده می‌شه
    /// </summary>
    public class TaxService : ITaxService
    {
        /// <summary>
        /// Injected dependencies; the settings provider is read only when checking configuration or
        /// building the API client, not on every send.
        /// </summary>
        private readonly ITaxSettingsProvider _settingsProvider; // سرویس خواندن تنظیمات
        private readonly ITaxInvoiceService _taxInvoiceService; // سرویس فاکتور‌های مالیاتی
        private readonly ITaxHelperService _taxHelperService;
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IInvoiceDtoBuilderFactory _dtoBuilderFactory;
        
        // کلاینت API - بعد از تنظیم شدن مقدار می‌گیره
        private ITaxApi? _api;
        /// <summary>
        /// Together with _api, these are assigned only inside the lock in EnsureApiInitialized, in
        /// one pass from a single settings read.
        /// </summary>
        private ILowLevelTaxApi? _lowLevelApi;
        private ISignatory? _signatory;
        private IEncryptor? _encryptor;
        private string? _currentMemoryId;

        // قفل برای thread safety
        private readonly object _lockObject = new();

        /// <summary>
        /// سازنده سرویس - از طریق DI تزریق می‌شه
        /// </summary>
        public TaxService(ITaxSettingsProvider settingsProvider, ITaxInvoiceService taxInvoiceService, ITaxHelperService taxHelperService, IDbContextFactory<DBContext> dbContextFactory, IInvoiceDtoBuilderFactory dtoBuilderFactory)
        {
            _settingsProvider = settingsProvider;
            _taxInvoiceService = taxInvoiceService;
            _taxHelperService = taxHelperService;
            _dbContextFactory = dbContextFactory;
            _dtoBuilderFactory = dtoBuilderFactory;
        }

        /// <summary>
        /// چک می‌کنه که آیا تنظیمات انجام شده یا نه
        /// </summary>
        public bool IsConfigured()
        {
            // Runs the same validation as client construction without building anything, so a
            // caller can check readiness cheaply.
            try
            {
                var settings = _settingsProvider.GetSettings();
                ValidateSettings(settings);
                return true;
            }
            catch
            {
                // Any failure counts as not configured: a blank field, a missing key or
                // certificate file, or an exception from the provider itself.
                return false;
            }
        }

        /// <summary>
        /// گرفتن کلاینت API
        /// اگه تنظیم نشده باشه خود به خود می‌سازه
        /// </summary>
        public ITaxApi GetTaxApi()
        {
            // Validation or construction errors propagate from here; on success _api is non-null,
            // which justifies the null-forgiving operator below.
            EnsureApiInitialized();
            return _api!;
        }

        /// <summary>
        /// ساخت کلاینت API از تنظیمات دیتابیس
        /// thread-safe با استفاده از double-check locking
        /// </summary>
        private void EnsureApiInitialized()
        {
             // اگه قبلاً ساخته شده، دیگه نیازی به قفل نیست
            if (_api != null)
                return;

            // If validation or any factory call throws inside the lock, _api stays null, so the
            // next call tries a full rebuild with freshly read settings.
            lock (_lockObject)
            {
                // دوباره چک می‌کنیم، ممکنه thread دیگه در حال ساختن باشه
                if (_api != null)
                    return;

                // گرفتن تنظیمات از دیتابیس
                var settings = _settingsProvider.GetSettings();
                
                // اعتبارسنجی تنظیمات
                ValidateSettings(settings);

                // ساخت پروپرتی‌های API
                var taxProperties = new TaxProperties(settings.MemoryId);

                // ساخت factory ها
                var pkcs8Factory = new Pkcs8SignatoryFactory();
                // Order matters: the signatory comes first because the public API needs it, and
                // the encryptor is built from that public API before the full client can be
                // created.
                var encryptorFactory = new EncryptorFactory();
                var apiFactory = new TaxApiFactory(settings.ApiUrl, taxProperties);

                // ساخت امضاکننده از فایل کلید و گواهی
                _signatory = pkcs8Factory.Create(settings.PrivateKeyPath, settings.CertificatePath);

                // API عمومی برای گرفتن کلید عمومی
                var publicApi = apiFactory.CreatePublicApi(_signatory);

                // ساخت رمزنگار
                _encryptor = encryptorFactory.Create(publicApi);

                // ساخت API کامل
                _api = apiFactory.CreateApi(_signatory, _encryptor);
                // Once _api is set the client is kept for this instance's lifetime; later changes
                // to the stored settings are not re-read here.
                _lowLevelApi = apiFactory.CreateLowLevelApi(_signatory);
                _currentMemoryId = settings.MemoryId;
            }
        }

        /// <summary>
        /// چک کردن صحت تنظیمات
        /// </summary>
        private static void ValidateSettings(TaxSettingsDto settings)
        {
            // Checks run in order and stop at the first failure, so only one problem is reported
            // per call.
            if (string.IsNullOrWhiteSpace(settings.ApiUrl))
                throw new InvalidOperationException("آدرس API تنظیم نشده است");

            if (string.IsNullOrWhiteSpace(settings.MemoryId))
                throw new InvalidOperationException("شماره حافظه مالیاتی تنظیم نشده است");

            // EconomicCode is required here even though building the client does not use it.
            if (string.IsNullOrWhiteSpace(settings.EconomicCode))
                throw new InvalidOperationException("کد اقتصادی تنظیم نشده است");

            if (string.IsNullOrWhiteSpace(settings.CertificatePath))
                throw new InvalidOperationException("مسیر گواهی امضا تنظیم نشده است");

            if (string.IsNullOrWhiteSpace(settings.PrivateKeyPath))
                throw new InvalidOperationException("مسیر کلید خصوصی تنظیم نشده است");

            // File existence is checked only after all five fields are non-blank, so an empty path
            // reports as "not set" rather than "file not found".
            if (!File.Exists(settings.CertificatePath))
                throw new FileNotFoundException($"فایل گواهی پیدا نشد: {settings.CertificatePath}");

            if (!File.Exists(settings.PrivateKeyPath))
                throw new FileNotFoundException($"فایل کلید خصوصی پیدا نشد: {settings.PrivateKeyPath}");
        }

        /// <summary>
        /// ارسال فاکتور به سامانه مودیان
        /// طبق مستندات شماره‌ها ثابت هستند:
        /// InvoiceType: 1=فروش عادی، 5=خرید
        /// InvoicePattern: 1=عادی/اصلاحی، 2=-، 3=-
        /// InvoiceSubject: 1=فروش عادی، 3=اصلاحی
        /// </summary>
        public async Task<SendResultDto> SendInvoiceAsync(TaxInvoices invoice)
        {
            // Null is rejected before any validation, and nothing is logged for it.
            if (invoice == null)
                throw new ArgumentNullException(nameof(invoice));

            // اعتبارسنجی انواع فاکتور
            ValidateInvoiceTypes(invoice);
            // These .Value reads are safe only because ValidateInvoiceTypes has already thrown if
            // any of the three is null.
            int invoiceType = invoice.Inty!.Value;
            int invoicePattern = invoice.Inp!.Value;
            int invoiceSubject = invoice.Ins!.Value;

            // اطمینان از مقدار دهی API
            EnsureApiInitialized();

            // Origin Reference (اصل/اصلاح‌شونده): در انواع ۳ و ۴ الزامی است.
            // بدون ارسال این فیلد، API گزینه «استعلام شماره ارجاع اصل فاکتور» را نمایش می‌دهد.
            if ((invoiceSubject == 3 || invoiceSubject == 4)
                && string.IsNullOrWhiteSpace(invoice.Irtaxid))
            {
                // Throws before the stopwatch and the try block, so a corrective or void invoice
                // without an original tax id leaves no log row; unconfigured settings fail even
                // earlier, in EnsureApiInitialized.
                throw new InvalidOperationException("فاکتور اصلاحی یا ابطالی نیاز به شماره اصل فاکتور دارد");
            }

            // Timing starts after client setup, so the logged duration covers building, sending,
            // the fixed delay, the inquiry and the database updates.
            var stopwatch = Stopwatch.StartNew();


            // انتخاب سازنده مناسب بر اساس نوع فاکتور
            var builder = _dtoBuilderFactory.GetBuilder(invoiceType, invoicePattern, invoiceSubject);

            // Errors from the builder lookup or Build occur outside the try below, so they
            // propagate without writing a log row.
            var invoiceDto = builder.Build(invoice);
            string? requestJson = null;
            // Serialization is only for the log; if it fails, requestJson stays null and the send
            // goes ahead.
            try
            {
                requestJson = JsonSerializer.Serialize(invoiceDto);
            }
            catch { }

            // A single-element list is sent, so the response is expected to hold one entry, read
            // at index 0.
            try
            {
                // فراخوانی API برای ارسال
                var response = await _api!.SendInvoicesAsync(new List<InvoiceDto> { invoiceDto });

                // A missing or empty response is a soft failure: the invoice is not updated and
                // Success false is returned without throwing.
                if (response == null || response.Count == 0)
                {
                    stopwatch.Stop();
                    var failMsg = "پاسخی دریافت نشد - خطای نامشخص در ارتباط با سامانه مالیاتی";
                    
                    // درج در دیتابیس به صورت اتنگردام (Fire-And-Forget)
                    _ = SaveTaxInvoiceSendLogAsync(invoice, invoiceSubject, false, (int)TaxSendStatus.Failed, 
                        failMsg, null, null, requestJson, null, (int)stopwatch.ElapsedMilliseconds, 
                        null, null, null, null);
                        
                    return new SendResultDto { Success = false, Message = failMsg };
                }

                // ⬇️ ذخیره پاسخ برای لاگ
                string responseJson;
                // A response that cannot be serialized still allows processing to continue, with
                // no response JSON in the log.
                try
                {
                    responseJson = System.Text.Json.JsonSerializer.Serialize(response);
                }
                catch
                {
                    responseJson = null;
                }

                // پردازش اطلاعات بازگشتی از سامانه مودیان
                var referenceNumbers = new List<string> { response[0].ReferenceNumber };
                // Fixed half-second pause between sending and asking about the same reference
                // number.
                await Task.Delay(500); // برای اطمینان از پردازش سمت سرور

                // ٲپدیت کردن فیلدهای مهم برای استعلام بعدی
                invoice.ReferenceNumber = response[0].ReferenceNumber;
                invoice.Uid = response[0].Uid;
                invoice.SendStatusId = (int)TaxSendStatus.Sent;
                // Header values from the built DTO win; if the builder left taxid or inno null,
                // the invoice keeps its previous value.
                invoice.Taxid = invoiceDto.Header.taxid ?? invoice.Taxid;
                invoice.Inno = invoiceDto.Header.inno ?? invoice.Inno;
                await _taxInvoiceService.UpdateTaxSatuse(invoice);

                var inquiryData = new InquiryByReferenceNumberDto(referenceNumbers);
                // The inquiry uses only the reference number taken from the first response
                // element.
                var inquiryResults = await _api.InquiryByReferenceIdAsync(inquiryData);

                // No inquiry result is treated as still processing: the invoice stays Sent and the
                // caller gets Success true with a processing message.
                if (inquiryResults == null || inquiryResults.Count == 0)
                {
                    invoice.SendStatusId = (int)TaxSendStatus.Sent;
                    // Unlike the other update points, taxid and inno are copied straight from the
                    // header here, without falling back to the invoice's previous values.
                    invoice.Taxid = invoiceDto.Header.taxid;
                    invoice.Inno = invoiceDto.Header.inno;
                    
                    await _taxInvoiceService.UpdateTaxSatuse(invoice);
                    stopwatch.Stop();

                    var emptyResultMsg = "در حال پردازش";
                    
                    _ = SaveTaxInvoiceSendLogAsync(invoice, invoiceSubject, true, (int)TaxSendStatus.Sent, 
                        emptyResultMsg, invoice.Taxid, invoice.Irtaxid, requestJson, responseJson, (int)stopwatch.ElapsedMilliseconds, 
                        invoice.Inno, invoice.Uid, invoice.ReferenceNumber, null);

                    // Status remains Sent, so a later inquiry is needed to learn the final
                    // outcome.
                    return new SendResultDto { Success = true, Message = emptyResultMsg };
                }

                // The same formatted text is stored on the invoice and passed to the log as
                // inquiry results; DisplayInquiryResults also writes it to the tax inquiry log.
                var responseText = DisplayInquiryResults(inquiryResults);
                invoice.SendInquiryResults = responseText;

                // بروزرسانی وضعیت بر اساس نتیجه استعلام
                var firstResult = inquiryResults.FirstOrDefault();
                // The list is non-empty here, so firstResult is null only if its first element is
                // null; in that case SendStatusId stays Sent as set before the inquiry.
                if (firstResult != null)
                {
                    invoice.ReferenceNumber = firstResult.ReferenceNumber;
                    invoice.Uid = firstResult.Uid;

                    // English and Persian status strings map to the same values. For example
                    // "Warning" or "هشدار" gives Warning, "Pending" keeps Sent, and any other
                    // text, including null, gives Failed.
                    invoice.SendStatusId = firstResult.Status switch
                    {
                        "Error" or "خطا" => (int)TaxSendStatus.Error,
                        "Warning" or "هشدار" => (int)TaxSendStatus.Warning,
                        "Successful" or "موفق" => (int)TaxSendStatus.Success,
                        "Pending" or "در حال پردازش" => (int)TaxSendStatus.Sent,
                        _ => (int)TaxSendStatus.Failed
                    };
                }

                // Warning counts as success, so an invoice accepted with warnings returns Success
                // true.
                var isSuccess = invoice.SendStatusId == (int)TaxSendStatus.Success
                    || invoice.SendStatusId == (int)TaxSendStatus.Warning;

                // Header values are applied again because this invoice object is saved a second
                // time below.
                invoice.Taxid = invoiceDto.Header.taxid ?? invoice.Taxid;
                invoice.Inno = invoiceDto.Header.inno ?? invoice.Inno;
                
                await _taxInvoiceService.UpdateTaxSatuse(invoice);
                stopwatch.Stop();

                // The failure message shows the status as its integer value, followed by the full
                // inquiry text.
                var msg = isSuccess
                    ? "فاکتور با موفقیت ثبت شد"
                    : $"فاکتور با وضعیت {invoice.SendStatusId} ارسال شد: {responseText}";

                // The log write is not awaited; the result returns to the caller while the insert
                // may still be running.
                _ = SaveTaxInvoiceSendLogAsync(invoice, invoiceSubject, isSuccess, invoice.SendStatusId, 
                    msg, invoice.Taxid, invoice.Irtaxid, requestJson, responseJson, (int)stopwatch.ElapsedMilliseconds, 
                    invoice.Inno, invoice.Uid, invoice.ReferenceNumber, responseText);

                return new SendResultDto { Success = isSuccess, Message = msg };
            }
            catch (Exception ex)
            {
                // The log call below is started but not awaited before the rethrow, so the caller
                // may see the exception before the row is saved.
                stopwatch.Stop();
                // An exception from the inquiry or from UpdateTaxSatuse also ends here and is
                // logged as Failed, with identifiers null, even if the send call had already
                // returned; the accepted invoice's reference number and uid are already stored.
                _ = SaveTaxInvoiceSendLogAsync(invoice, invoiceSubject, false, (int)TaxSendStatus.Failed, 
                    "خطای سیستم: " + ex.Message, null, null,
                    requestJson, null, (int)stopwatch.ElapsedMilliseconds,
                    null, null, null, null);
                    
                // A bare throw keeps the original exception and stack trace for the caller.
                throw; // پاپ می‌کنیم خطا را
            }
        }

        /// <summary>
        /// اعتبارسنجی انواع فاکتور
        /// </summary>
        private static void ValidateInvoiceTypes(TaxInvoices invoice)
        {
            // Errors are collected rather than thrown one by one, so a single exception lists
            // every missing field, each on its own line.
            var errors = new List<string>();

            if (invoice.Inty == null)
                errors.Add("نوع فاکتور (Inty) تنظیم نشده است");

            if (invoice.Inp == null)
                errors.Add("الگوی فاکتور (Inp) تنظیم نشده است");

            if (invoice.Ins == null)
                errors.Add("موضوع فاکتور (Ins) تنظیم نشده است");

            if (errors.Count > 0)
                throw new InvalidOperationException($"خطای اعتبارسنجی:\n{string.Join("\n", errors)}");
        }

        /// <summary>
        /// نمایش نتایج استعلام در فرمت خوانا برای کاربر
        /// </summary>
        public string DisplayInquiryResults(List<InquiryResultModel> inquiryResults)
        {
            // Every public property of each result is printed through reflection, so properties
            // added to the model show up here automatically.
            var stringBuilder = new StringBuilder();

            // دیکشنری ترجمه نام فیلد‌ها به فارسی
            var fieldTranslations = new Dictionary<string, string>
            {
                { "ReferenceNumber", "شماره مرجع" },
                { "Uid", "شناسه فاکتور" },
                { "Status", "وضعیت" },
                { "Tsmindex", "شماره یکتایی مالیاتی" },
                { "Ssmideferror", "شماره پیگیری دریافت سامانه مودیان" },
                { "Ssmiderror", "شماره پیگیری ارسال سامانه مودیان" },
                { "Status_2", "وضعیت" },
                { "Error", "خطا" },
                { "ErrorCode", "کد خطا" },
                { "Info", "توضیحات" },
                { "Success", "موفق" }
            };

            foreach (var inquiry in inquiryResults)
            {
                var properties = inquiry.GetType().GetProperties();

                foreach (var prop in properties)
                {
                    // A null value prints as "ندارد"; non-null objects, including the Data
                    // property, print through their ToString.
                    var value = prop.GetValue(inquiry);
                    // Properties missing from the translation table keep their own name as the
                    // label.
                    var displayName = fieldTranslations.ContainsKey(prop.Name)
                        ? fieldTranslations[prop.Name]
                        : prop.Name;

                    stringBuilder.AppendLine($"{displayName}: {value ?? "ندارد"}");
                }

                // نمایش خطاها اگه باشن
                if (inquiry.Data?.Error != null)
                {
                    // Error and warning lists are added after the plain property lines; an empty,
                    // non-null list still prints its heading.
                    stringBuilder.AppendLine();
                    stringBuilder.AppendLine("خطاها:");
                    foreach (var error in inquiry.Data.Error)
                    {
                        stringBuilder.AppendLine($"  کد: {error.Code} - پیام: {error.Message}");
                    }
                }

                // نمایش هشدارها اگه باشن
                if (inquiry.Data?.Warning != null)
                {
                    stringBuilder.AppendLine();
                    stringBuilder.AppendLine("هشدارها:");
                    foreach (var warning in inquiry.Data.Warning)
                    {
                        stringBuilder.AppendLine($"  کد: {warning.Code} - پیام: {warning.Message}");
                    }
                }

                // "---" separates one result from the next; an empty input list returns an empty
                // string.
                stringBuilder.AppendLine("---");
            }

            var output = stringBuilder.ToString();
            // This method logs its own output, while DisplayInvoiceStatusInquiryResults only
            // returns its text.
            AppLogger.LogTaxInquiry(output);
            return output;
        }
        
        /// <summary>
        /// نمایش نتایج استعلام وضعیت فاکتور
        /// </summary>
        public string DisplayInvoiceStatusInquiryResults(List<InvoiceStatusInquiryResponseDto> inquiryResults)
        {
            var stringBuilder = new StringBuilder();

            var fieldTranslations = new Dictionary<string, string>
            {
                { "Tsmindex", "شماره یکتایی مالیاتی" },
                { "Ssmideferror", "شماره پیگیری دریافت سامانه مودیان" },
                { "Ssmiderror", "شماره پیگیری ارسال سامانه مودیان" },
                { "Tr", "وضعیت" }
            };

            foreach (var inquiry in inquiryResults)
            {
                // Uses the same reflection layout as DisplayInquiryResults, but with a smaller
                // label table and no error or warning sections.
                var properties = inquiry.GetType().GetProperties();

                foreach (var prop in properties)
                {
                    var value = prop.GetValue(inquiry);
                    // Labels are looked up by exact property name, so only a property named
                    // exactly "irtaxid" is checked below.
                    var displayName = fieldTranslations.ContainsKey(prop.Name)
                        ? fieldTranslations[prop.Name]
                        : prop.Name;

                    // Omit an empty irtaxid since it wasn't asked but the server might return it.
                    if (prop.Name == "irtaxid" && string.IsNullOrWhiteSpace(value?.ToString())) 
                        continue;

                    // Nulls print as "ندارد", the same placeholder used for inquiry results.
                    stringBuilder.AppendLine($"{displayName}: {value ?? "ندارد"}");
                }

                // Each status result ends with "---", so callers can split the text into one block
                // per invoice.
                stringBuilder.AppendLine("---");
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Each call creates its own DbContext from the factory, so an unawaited log write does not
        /// share a context with the invoice updates.
        /// </summary>
        private async Task SaveTaxInvoiceSendLogAsync(TaxInvoices invoice, int invoiceSubject, bool isSuccess, int statusId, string message, string? taxid, string? irtaxid, string? requestJson, string? responseJson, int durationMs, string? inno = null, string? uid = null, string? refNum = null, string? inquiryResults = null)
        {
            // Every exception is caught and sent to AppLogger, so the discarded tasks in
            // SendInvoiceAsync never fault and a failed log write never affects the send result.
            try
            {
                using var ctx = _dbContextFactory.CreateDbContext();
                
                // SentAt uses local time, while SentAtUnix is UTC milliseconds; Ins comes from the
                // caller's subject value, not re-read from the invoice.
                ctx.TaxInvoiceSendLogs.Add(new TaxInvoiceSendLogs
                {
                    TaxInvoiceId = invoice.Id,
                    SourceInvoiceId = invoice.SourceInvoiceId,
                    Ins = invoiceSubject,
                    SentAt = DateTime.Now,
                    SentAtUnix = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                    DurationMs = durationMs,
                    IsSuccess = isSuccess,
                    SendStatusId = statusId,
                    Message = message,
                    
                    Taxid = taxid,
                    Irtaxid = irtaxid,
                    Inno = inno,
                    Uid = uid,
                    ReferenceNumber = refNum,
                    
                    SendInquiryResults = inquiryResults,
                    RequestJson = requestJson,
                    ResponseJson = responseJson,
                    
                    CreatedBy = null,
                    CreatedAt = DateTime.Now
                });
                
                // Only this new log row is saved; the invoice's own fields are saved separately
                // through UpdateTaxSatuse.
                await ctx.SaveChangesAsync();
            }
            catch (Exception ex)
            {
                // Log write failures end here and are not reported to the caller.
                AppLogger.LogError(ex);
            }
        }
    }
}
