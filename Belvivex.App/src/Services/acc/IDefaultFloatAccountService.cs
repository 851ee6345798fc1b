using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.acc
{
    /// <summary>
    /// سرویس مدیریت تنظیمات حساب‌های تنخواه پیش‌فرض
    /// </summary>
    public interface IDefaultFloatAccountService
    {
        /// <summary>
        /// دریافت شناسه حساب تنخواه پیش‌فرض بر اساس فیلد و سال مالی
        /// با منطق سلسله‌مراتبی: اگر در سطح پایین‌تر تنظیم نشده باشد، سطح بالاتر را برمی‌گرداند
        /// </summary>
        /// <param name="fieldName">نام فیلد مرجع مالی</param>
        /// <param name="companyId">شناسه شرکت</param>
        /// <param name="branchId">شناسه شعبه (اختیاری)</param>
        /// <param name="fiscalYearId">شناسه سال مالی (اختیاری)</param>
        /// <returns>شناسه حساب تنخواه پیش‌فرض یا null اگر تنظیم نشده باشد</returns>
        Task<long?> GetDefaultFloatAccountIdAsync(
            string fieldName,
            long companyId,
            long? branchId = null,
            long? fiscalYearId = null);

        /// <summary>
        /// دریافت تمام تنظیمات پیش‌فرض حساب‌های تنخواه برای یک شرکت
        /// </summary>
        Task<List<DefaultFloatAccountViewModel>> GetAllSettingsAsync(
            long companyId,
            long? branchId = null,
            long? fiscalYearId = null);

        /// <summary>
        /// ذخیره یا به‌روزرسانی تنظیم پیش‌فرض حساب تنخواه
        /// </summary>
        Task SetDefaultFloatAccountAsync(
            string fieldName,
            long floatAccountId,
            long companyId,
            long? branchId = null,
            long? fiscalYearId = null);

        /// <summary>
        /// حذف تنظیم پیش‌فرض
        /// </summary>
        Task DeleteSettingAsync(long id);


    }


    
}
