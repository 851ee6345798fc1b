using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.sec
{
    /// <summary>
    /// سرویس مدیریت دسترسی کاربران به انواع حساب‌های شناور
    /// </summary>
    public interface IUserFloatAccountPermissionService
    {
        // ==========================================
        // مدیریت انواع و زیرانواع حساب‌های شناور
        // ==========================================

        /// <summary>
        /// دریافت تمام انواع ریشه (FloatAccounts.TypeId = NULL)
        /// این انواع، دسته‌بندی‌های اصلی حساب‌های شناور هستند
        /// </summary>
        Task<List<FloatAccountTypes>> GetRootTypesAsync();

        /// <summary>
        /// دریافت تمام زیرمجموعه‌های یک نوع حساب شناور
        /// </summary>
        /// <param name="rootTypeId">شناسه نوع ریشه</param>
        /// <returns>فهرست زیرانواع</returns>
        Task<List<FloatAccountTypes>> GetTypesAsync(long rootTypeId);

        /// <summary>
        /// دریافت نوع ریشه بر اساس کد ثابت
        /// </summary>
        /// <param name="code">کد نوع ریشه</param>
        /// <returns>نوع ریشه مورد نظر یا null</returns>
        Task<FloatAccountTypes?> GetRootTypeByCodeAsync(string code);

        /// <summary>
        /// دریافت یک نوع حساب شناور با استفاده از شناسه
        /// </summary>
        /// <param name="typeId">شناسه نوع</param>
        /// <returns>نوع حساب شناور یا null</returns>
        Task<FloatAccountTypes?> GetTypeByIdAsync(long typeId);

        // ==========================================
        // مدیریت فوری دسترسی کاربران
        // ==========================================

        /// <summary>
        /// بررسی دسترسی کاربر به یک نوع حساب شناور خاص
        /// </summary>
        Task<bool> HasAccessAsync(long userId, long rootTypeId, long typeId);

        /// <summary>
        /// بررسی دسترسی کاربر به یک نوع خاص بر اساس کد نوع ریشه
        /// </summary>
        Task<bool> HasAccessByCodeAsync(long userId, string rootCode, long typeId);

        /// <summary>
        /// دریافت شناسه‌های انواع حساب‌هایی که کاربر به یکی از زیرمجموعه‌های آن دسترسی دارد
        /// </summary>
        Task<List<long>> GetAccessibleTypeIdsAsync(long userId, long rootTypeId);

        /// <summary>
        /// دریافت شناسه‌های زیرنوع‌های قابل دسترس بر اساس کد نوع ریشه
        /// </summary>
        Task<List<long>> GetAccessibleTypeIdsByCodeAsync(long userId, string rootCode);

        /// <summary>
        /// دریافت فهرست کامل انواع زیرنوع حساب شناور که کاربر مجوز دارد
        /// </summary>
        Task<List<FloatAccountTypes>> GetAccessibleTypesAsync(long userId, long rootTypeId);

        /// <summary>
        /// دریافت فهرست کامل انواع زیرنوع حساب شناور که کاربر مجوز دارد
        /// </summary>
        Task<List<FloatAccountTypes>> GetAccessibleTypesByCodeAsync(long userId, string rootCode);

        /// <summary>
        /// دریافت نوع دسترسی کاربر به یک نوع خاص
        /// </summary>
        Task<AppEnums.DataAccessType> GetAccessLevelAsync(long userId, long rootTypeId, long typeId);

        /// <summary>
        /// دریافت نوع دسترسی کاربر بر اساس کد نوع ریشه
        /// </summary>
        Task<AppEnums.DataAccessType> GetAccessLevelByCodeAsync(long userId, string rootCode, long typeId);

        /// <summary>
        /// ثبت دسترسی جدید در یک رکورد کاربر
        /// </summary>
        Task GrantAsync(
            long userId,
            long rootTypeId,
            long typeId,
            AppEnums.DataAccessType accessType);

        /// <summary>
        /// حذف دسترسی کاربر به یک نوع خاص
        /// </summary>
        Task RevokeAsync(long userId, long rootTypeId, long typeId);

        /// <summary>
        /// به‌روزرسانی سطح دسترسی برای یک نوع
        /// </summary>
        Task UpdateAccessLevelAsync(
            long userId,
            long rootTypeId,
            long typeId,
            AppEnums.DataAccessType newAccessType);

        /// <summary>
        /// دریافت فهرست مجوز کاربر (نه انواع شناور فعال)
        /// </summary>
        /// <param name="userId">شناسه کاربر</param>
        /// <param name="rootTypeId">شناسه نوع ریشه</param>
        /// <returns>دیکشنری تطابق شناسه نوع تنخواه با سطح دسترسی</returns>
        Task<Dictionary<long, AppEnums.DataAccessType>> GetUserPermissionsMapAsync(
            long userId,
            long rootTypeId);

        /// <summary>
        /// دریافت مجوزهای کاربر بر اساس کد نوع ریشه (نه نام انگلیسی)
        /// </summary>
        /// <param name="userId">شناسه کاربر</param>
        /// <param name="rootCode">کد نوع ریشه</param>
        Task<Dictionary<long, AppEnums.DataAccessType>> GetUserPermissionsMapByCodeAsync(
            long userId,
            string rootCode);

        /// <summary>
        /// دریافت فهرست کاربران که یک نوع خاص را می‌بینند
        /// </summary>
        Task<List<long>> GetUsersWithAccessAsync(long rootTypeId, long typeId);

        // ==========================================
        // عملیات جامع و میانی برای کاربران (بررسی مجوز ادمین)
        // ==========================================

        /// <summary>
        /// بررسی این‌که آیا کاربر مدیر کل است یا خیر
        /// اگر کاربر مدیر کل باشد دسترسی به همه حساب‌ها را دارد
        /// </summary>
        Task<bool> IsAdminAsync(long userId);

        /// <summary>
        /// بارگیری مجوزهای کاربر به حافظه نهان برای استفاده بی‌وقفه در ادامه کار
        /// </summary>
        Task CacheUserPermissionsAsync(long userId);

        /// <summary>
        /// پاکسازی حافظه نهان مجوزهای یک کاربر خاص
        /// </summary>
        void ClearCache(long userId);

        /// <summary>
        /// تخلیه حافظه نهان مجوزهای تمام کاربران
        /// </summary>
        void ClearAllCache();

        // ==========================================
        // عملیات برای UserForm و ویرایش انواع دسترسی
        // ==========================================

        /// <summary>
        /// دریافت تمام مجوزهای کاربر برای نمایش در UserForm
        /// </summary>
        Task<List<UserPermissionDto>> GetUserAllPermissionsAsync(long userId);           
      
    }
}
