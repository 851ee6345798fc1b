using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Constants;
using Belvivex.Core.Utilities;

using Belvivex.App.ViewModels.Sp;
using Microsoft.EntityFrameworkCore;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Services.sp
{
    /// <summary>
    /// سرویس مدیریت فاکتورهای فروش و خرید
    /// مسئول منطق ذخیره، حذف، بارگذاری و اعتبارسنجی فاکتورها
    /// </summary>
    public interface IInvoiceService
    {
        /// <summary>
        /// ذخیره فاکتور (افزودن یا ویرایش)
        /// </summary>
        /// <param name="invoice">شیء فاکتور (هدر و جزئیات)</param>
        /// <param name="invoiceType">نوع فاکتور</param>
        /// <param name="isEditMode">حالت ویرایش (true) یا افزودن (false)</param>
        /// <returns>نتیجه عملیات</returns>
        Task<(bool Success, long InvoiceId, string? ErrorMessage)> SaveInvoiceAsync(
            Invoices invoice,
            InvoiceType invoiceType,
            bool isEditMode = false);

        /// <summary>
        /// حذف فاکتور
        /// </summary>
        /// <param name="invoiceId">شماره ردیف فاکتور</param>
        /// <param name="invoiceType">نوع فاکتور</param>
        /// <returns>نتیجه عملیات</returns>
        Task<(bool Success, string? ErrorMessage)> DeleteInvoiceAsync(long invoiceId, InvoiceType invoiceType);

        /// <summary>
        /// دریافت اطلاعات اولیه برای فاکتور جدید
        /// </summary>
        /// <param name="invoice">فاکتور جدید</param>
        /// <param name="warehouseId">شماره ردیف انبار جاری</param>
        /// <param name="invoiceType">نوع فاکتور جاری</param>
        Task FillInvoiceHeaderForNewInvoiceAsync(
            Invoices invoice,
            long warehouseId,
            InvoiceType invoiceType);

        /// <summary>
        /// بارگذاری فاکتور
        /// </summary>
        /// <returns>فاکتور بارگذاری شده</returns>
        Task<Invoices> LoadInvoiceAsync(long invoiceId);

        /// <summary>
        /// اعتبارسنجی فاکتور
        /// - حداقل یک ردیف کالا وجود داشته باشد
        /// - موجودی کافی باشد (در صورت مدیریت موجودی)
        /// </summary>
        /// <param name="invoice">شیء فاکتور</param>
        /// <param name="invoiceType">نوع فاکتور</param>
        Task ValidateInvoiceAsync(
            Invoices invoice,
            InvoiceType invoiceType);

        /// <summary>
        /// شماره پیشنهادی بعدی سند برای نوع فاکتور (همان سری شماره‌ای که فاکتور جدید می‌گیرد)
        /// </summary>
        Task<string> GetNextOrderNoAsync(DateTime date, long invoiceTypeId);

        #region متدهای کمکی برای فرم

        /// <summary>
        /// تبدیل InvoiceDetails به ViewModel برای نمایش در گرید
        /// </summary>
        Task<InvoiceDetailViewModel> ConvertToViewModelAsync(
            InvoiceDetails item,
            long sortIndex);

        /// <summary>
        /// دریافت لیست واحدهای قابل استفاده برای محصول
        /// </summary>
        /// <param name="productId">شماره ردیف محصول</param>
        /// <param name="priceTypeId">شماره ردیف نوع قیمت برای واکشی قیمت کالا</param>
        Task<List<InvoiceUnitItem>> GetProductUnitsAsync(long productId, long priceTypeId);

        #endregion
    }
}
