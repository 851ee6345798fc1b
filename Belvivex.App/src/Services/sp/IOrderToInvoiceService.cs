using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Constants;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.sp
{
    /// <summary>
    /// سرویس تبدیل سفارش فروش به فاکتور فروش
    /// </summary>
    public interface IOrderToInvoiceService
    {
        /// <summary>
        /// تبدیل سفارش به فاکتور
        /// </summary>
        /// <param name="order">سفارش فروش</param>
        /// <returns>فاکتور تولید شده</returns>
        Task<Invoices> ConvertAsync(Orders order);

        /// <summary>
        /// بررسی وجود فاکتور برای سفارش
        /// </summary>
        Task<bool> HasInvoiceAsync(long orderId);

        /// <summary>
        /// دریافت فاکتور مربوط به سفارش
        /// </summary>
        /// <param name="orderId">شماره ردیف سفارش</param>
        Task<Invoices?> GetExistingInvoiceAsync(long orderId);
    }
}
