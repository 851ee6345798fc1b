using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Constants;
using Belvivex.Core.Utilities;

using Belvivex.App.ViewModels.Sp;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.sp
{
    /// <summary>
    /// سرویس مدیریت سفارشات فروش
    /// مسئول منطق ذخیره، حذف، بارگذاری، محاسبه و تبدیل به فاکتور
    /// </summary>
    public interface ISaleOrderService
    {
        /// <summary>
        /// دریافت اطلاعات اولیه برای سفارش فروش جدید
        /// </summary>
        /// <param name="order">سفارش فروش جدید</param> 
        /// <param name="warehouseId">شماره ردیف انبار جاری</param>
        Task FillOrderHeaderForNewOrderAsync(
            Orders order,
            long warehouseId);

        /// <summary>
        /// ذخیره سفارش فروش (افزودن یا ویرایش)
        /// </summary>
        /// <param name="saleOrder">شیء سفارش فروش (هدر و جزئیات)</param>
        /// <param name="isEditMode">حالت ویرایش (true) یا افزودن (false)</param>
        /// <returns>نتیجه عملیات</returns>
        Task<(bool Success, long Id)> SaveOrderAsync(Orders saleOrder, bool isEditMode = false);

        /// <summary>
        /// بارگذاری سفارش فروش
        /// </summary>
        Task<Orders?> LoadOrderAsync(long orderId);

        /// <summary>
        /// حذف سفارش فروش
        /// </summary>
        /// <param name="saleOrderId">شماره ردیف سفارش فروش</param>
        /// <returns>در صورت موفقیت مقدار درست</returns>
        Task<bool> DeleteSaleOrderAsync(long saleOrderId);

        /// <summary>
        /// اعتبارسنجی سفارش فروش
        /// - حداقل یک ردیف کالا وجود داشته باشد
        /// - موجودی کافی باشد
        /// </summary>
        /// <param name="saleOrder">شیء سفارش فروش</param>
        Task ValidateOrderAsync(Orders saleOrder);

        /// <summary>
        /// تبدیل OrderDetail به ViewModel برای نمایش در گرید
        /// </summary>
        Task<OrderDetailViewModel> ConvertToViewModelAsync(
            OrderDetails item,
            long rowNumber);

        /// <summary>
        /// دریافت لیست واحدهای قابل استفاده برای کالا
        /// </summary>
        /// <param name="productId">شماره ردیف کالا</param>
        /// <param name="priceTypeId">شماره ردیف نوع قیمت</param>
        Task<List<OrderUnitItem>> GetProductUnitsAsync(long productId, long priceTypeId);

        /// <summary>Next document number and today's Persian date for a new order (nothing is saved).</summary>
        Task<(string DocNo, string DocDate)> PrepareForNewOrder();

        /// <summary>The saved order with its lines, or null when there is none.</summary>
        Task<SaleOrderLoadResult?> GetOrderByIdAsync(long orderId);

        /// <summary>Deletes the order; the message says what happened.</summary>
        Task<(bool IsSuccess, string Message)> DeleteOrder(Orders order, bool userForceDelete);

        /// <summary>
        /// Saves the order from the order form (new when orderId is 0): the customer is the given float
        /// account, the order's own one, or (by title / the default customer) a known account.
        /// </summary>
        Task<(bool IsSuccess, string Message, long OrderId)> SaveOrder(Orders order, AccountFloat person, long orderId);

        /// <summary>The cash desk that takes the order's payments (Status false when none is open).</summary>
        Task<(bool Status, CashDesks? OpeningCash)> GetOpeningCash();

        /// <summary>Records a payment of an order (cash or card, by TransactionTypeId) into the cash desk.</summary>
        Task<bool> NewCashPayment(long openingCashId, Invoices invoice);

        /// <summary>The session's fiscal year row and its (Persian) year.</summary>
        Task<(FiscalYears? FiscalYear, int DataYear)> LoadYearData();
    }

    /// <summary>An order read back for the order form.</summary>
    public class SaleOrderLoadResult
    {
        public Orders Order { get; set; } = null!;
    }
}
