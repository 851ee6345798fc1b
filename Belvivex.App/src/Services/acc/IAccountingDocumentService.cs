using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.acc
{
    /// <summary>
    /// سرویس ایجاد و مدیریت اسناد حسابداری از عملیات سیستم
    /// </summary>
    public interface IAccountingDocumentService
    {
        /// <summary>
        /// ایجاد سند حسابداری بر اساس نوع سند و داده‌های منبع
        /// </summary>
        /// <param name="context">کانتکست دیتابیس</param>
        /// <param name="accDocTypeId">شناسه نوع سند</param>
        /// <param name="sourceId">شناسه سند منبع (فاکتور، سفارش و غیره)</param>
        /// <param name="docDate">تاریخ سند</param>
        /// <param name="description">شرح سند</param>
        /// <param name="sourceParams">سایر پارامترها</param>
        /// <param name="isAutoIssued">آیا سند به صورت خودکار صادر شده؟</param>
        /// <returns>سند حسابداری ایجاد شده</returns>
        Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreateDocumentAsync(
            DBContext context,
            long accDocTypeId,
            long sourceId,
            DateTime docDate,
            string description,
            Dictionary<string, object>? sourceParams,
            bool isAutoIssued = false);

        /// <summary>
        /// ایجاد سند حسابداری برای فاکتور فروش
        /// </summary>
        Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreateSalesInvoiceDocumentAsync(
            DBContext context,
            Invoices invoice);

        /// <summary>
        /// ایجاد سند حسابداری برای فاکتور خرید
        /// </summary>
        Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreatePurchaseInvoiceDocumentAsync(
            DBContext context,
            Invoices invoice);

        /// <summary>
        /// ایجاد سند حسابداری برای برگشت از فروش
        /// </summary>
        Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreateSalesReturnDocumentAsync(
            DBContext context,
            Invoices invoice);

        /// <summary>
        /// ایجاد سند حسابداری برای برگشت از خرید
        /// </summary>
        Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreatePurchaseReturnDocumentAsync(
            DBContext context,
            Invoices invoice);

        /// <summary>
        /// ایجاد سند حسابداری چک پرداختی
        /// </summary>
        Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreateCheckPayDocumentAsync(
            DBContext context,
            CheckPays checkPays,
            DateTime docDate);


        /// <summary>
        /// ایجاد سند حسابداری پاس چک پرداختی
        /// </summary>
        Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreateCheckPayPassedDocumentAsync(
            DBContext context,
            CheckPays checkPay,
            long bankFloatAccountId,
            DateTime docDate);

        /// <summary>
        /// ایجاد سند حسابداری برگشت چک پرداختی
        /// </summary>
        Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreateCheckPayReturnedDocumentAsync(
            DBContext context,
            CheckPays checkPay,
            DateTime docDate);

        /// <summary>
        /// ایجاد سند حسابداری چک دریافتی
        /// </summary>
        Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreateCheckRecDocumentAsync(
            DBContext context,
            CheckRecs checkRec);

        #region متدهای موجودیت CheckRecs

        /// <summary>
        /// ایجاد سند حسابداری واریز چک دریافتی به بانک
        /// بدهکار: تنخواه بانک | بستانکار: تنخواه مرحله‌ای چک دریافتی
        /// </summary>
        Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreateCheckRecBankDepositedDocumentAsync(
            DBContext context,
            CheckRecs checkRec,
            string bankFloatAccountName,
            DateTime docDate);

        /// <summary>
        /// ایجاد سند حسابداری خرج چک دریافتی
        /// بدهکار: تنخواه مقصد | بستانکار: تنخواه مرحله‌ای چک دریافتی
        /// </summary>
        Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreateCheckRecSpendDocumentAsync(
            DBContext context,
            CheckRecs checkRec,
            long spentToFloatAccountId,
            DateTime docDate);

        /// <summary>
        /// ایجاد سند حسابداری برگشت چک دریافتی (برگشت خورده)
        /// معکوس سند واریز/خرج بسته به وضعیت قبلی
        /// </summary>
        Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreateCheckRecBounceDocumentAsync(
            DBContext context,
            CheckRecs checkRec,
            long currentStatus,
            DateTime docDate,
            long? spentToFloatAccountId = null);

        /// <summary>
        /// ایجاد سند حسابداری اسناد شده توسط کاربر (وصول توسط طرف حساب)
        /// بدهکار: صندوق نقد | بستانکار: تنخواه پرسنل
        /// </summary>
        Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreateCheckRecManualCollectedDocumentAsync(
            DBContext context,
            CheckRecs checkRec,
            string cashDeskName,
            long cashDeskFloatAccountId,
            DateTime docDate);

        /// <summary>
        /// ایجاد سند حسابداری وصول چک از بانک
        /// بدهکار: تنخواه بانک | بستانکار: تنخواه مرحله‌ای چک دریافتی
        /// </summary>
        Task<(bool Success, AccDocs? AccDocs, string ErrorMessage)> CreateCheckRecBankCollectedDocumentAsync(
            DBContext context,
            CheckRecs checkRec,
            long bankFloatAccountId,
            DateTime docDate);

        #endregion

        /// <summary>
        /// حذف سند حسابداری مرتبط با یک عملیات
        /// </summary>
        Task<(bool Success, string ErrorMessage)> DeleteDocumentAsync(
            DBContext context,
            long accDocTypeId,
            long sourceId);
    }
}
