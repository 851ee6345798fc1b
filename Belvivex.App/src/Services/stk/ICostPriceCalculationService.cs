using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Services.stk
{
    /// <summary>
    /// سرویس محاسبه قیمت تمام‌شده کالا
    /// پشتیبانی از روش‌های FIFO، LIFO و میانگین موزون
    /// </summary>
    public interface ICostPriceCalculationService
    {
        /// <summary>
        /// محاسبه قیمت تمام‌شده کالا به واحد اصلی
        /// </summary>
        /// <param name="productId">شناسه کالا</param>
        /// <param name="method">روش محاسبه</param>
        /// <param name="asOfDate">محاسبه تا تاریخ</param>
        /// <param name="fifoLifoLookbackCount">پیش‌فرض برای تعداد ورودی برای FIFO/LIFO</param>
        /// <returns>قیمت تمام‌شده</returns>
        Task<decimal> CalculateCostPriceAsync(
            long productId,
            CostPriceCalculationMethod? method,
            DateTime? asOfDate = null,
            int? fifoLifoLookbackCount = null);

        /// <summary>
        /// دریافت آخرین قیمت تمام‌شده محاسبه‌شده کالا به واحد اصلی.
        /// پس از فراخوانی CalculateCostPriceAsync و در صورت فعال بودن ثبت آخرین قیمت تمام‌شده، مقدار در جدول محصولات ذخیره می‌شود.
        /// در صورت عدم محاسبه قبلی (مثلاً ثبت محصول جدید)، مقدار صفر برگردانده می‌شود.
        /// </summary>
        /// <param name="productId">شماره ردیف محصول</param>
        /// <returns>آخرین قیمت تمام‌شده محاسبه‌شده به واحد اصلی یا صفر</returns>
        Task<decimal> GetLastMainUnitCostPriceAsync(long productId);

        /// <summary>
        /// دریافت آخرین قیمت تمام‌شده محاسبه‌شده به واحد اصلی برای چندین محصول
        /// در صورت عدم محاسبه قبلی، مقدار صفر برگردانده می‌شود.
        /// </summary>
        /// <param name="productIds">فهرست شماره ردیف محصولات</param>
        /// <returns>فرهنگ لغت آخرین قیمت تمام‌شده محاسبه‌شده به واحد اصلی به همراه شماره ردیف محصول</returns>
        Task<Dictionary<long, decimal>> GetLastMainUnitCostPricesAsync(List<long> productIds);

        /// <summary>
        /// به‌روزرسانی قیمت تمام‌شده در جدول محصولات
        /// </summary>
        Task UpdateLastCostPriceAsync(
            long productId,
            decimal newCostPrice,
            CostPriceCalculationMethod calculationMethod,
            long? calculatedBy = null);
    }
}
