using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Constants;
using Belvivex.App.ViewModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.Data.SqlClient;

namespace Belvivex.App.Services.stk
{
    /// <summary>
    /// سرویس مدیریت شمارشهای موجودی
    /// </summary>
    public interface IInventoryCountService
    {

        #region فرم های ثبت و ویرایش
        /// <summary>
        /// پر کردن هدر شمارش موجودی جهت نمایش در فرم سند
        /// </summary>
        /// <param name="inventoryCountHeader">موجودیت هدر شمارش موجودی کالا</param>
        /// <param name="context">کانتکست پایگاه داده</param>
        /// <param name="warehouseId">شناسه انبار فعلی</param>
        Task FillInventoryCountsHeaderAsync(InventoryCounts inventoryCountHeader, DBContext context, long warehouseId);

        /// <summary>
        /// بارگذاری شمارش موجودی
        /// </summary>
        Task<InventoryCounts> LoadInventoryCountsAsync(DBContext context, long inventoryCountId);

        /// <summary>
        /// واکشی اطلاعات جزئیات هر ردیف شمارش موجودی برای پر کردن ردیف های گرید سند
        /// </summary>       
        Task<List<InventoryCountDetailViewModel>> GetInventoryCountsDetailViewModelsAsync(DBContext context, InventoryCounts inventoryCountHeader);

        #endregion

        /// <summary>
        /// اعتبارسنجی شمارش موجودی
        /// - حداقل یک شمارش موجودی وجود داشته باشد
        /// </summary>
        Task IsValidInventoryCountsAsync(
            InventoryCounts inventoryCount);

        /// <summary>
        /// ذخیره شمارش موجودی (افزودن یا ویرایش)
        /// </summary>
        Task<(bool Success, long Id)> ProcessInventoryCountsAsync(
            DBContext context,
            InventoryCounts inventoryCount,
            bool isEditMode = false);

        /// <summary>
        /// حذف شمارش موجودی
        /// </summary>
        Task<bool> DeleteInventoryCountsAsync(DBContext context, long inventoryCountId);

        /// <summary>
        /// دریافت لیست واحدهای قابل استفاده برای محصول
        /// </summary>
        Task<List<InvCountUnitItem>> GetProductUnitsAsync(long productId, long priceTypeId);

    }
}
