using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.acc
{
    /// <summary>
    /// سرویس مدیریت انتخاب سطح حساب و تولید خودکار کد حساب
    /// </summary>
    public interface IFloatAccountService
    {
        /// <summary>
        /// انتخاب سطح حساب از دیالوگ و تولید کد خودکار
        /// </summary>
        /// <param name="rootCode">کد نوع ریشه (مثلاً GeneralAccountType)</param>
        /// <param name="title">عنوان نمایش در دیالوگ</param>
        /// <param name="currentCode">کد فعلی زبانه (اختیاری)</param>
        /// <returns>نوع سطح حساب انتخاب شده و کد جدید تولید شده</returns>
        Task<(FloatAccountTypes? SelectedType, string NewCode)> SelectAndGenerateCodeAsync(
            string rootCode,
            string title,
            string? currentCode = null);

        /// <summary>
        /// تولید خودکار کد حساب بر اساس نوع سطح حساب
        /// </summary>
        /// <param name="floatAccountTypeId">شناسه نوع سطح حساب</param>
        /// <returns>کد جدید تولید شده</returns>
        Task<string> GenerateFloatAccountCodeAsync(long floatAccountTypeId);

        /// <summary>
        /// تولید خودکار کد حساب با استفاده از موجودیت سطح حساب
        /// </summary>
        /// <param name="floatAccountType">موجودیت نوع سطح حساب</param>
        /// <returns>کد جدید تولید شده</returns>
        Task<string> GenerateFloatAccountCodeAsync(FloatAccountTypes floatAccountType);

        /// <summary>
        /// تولید و تنظیم کد تنخواه بر اساس FloatAccountTypes
        /// </summary>
        /// <param name="floatAccount">تنخواه مورد نظر</param>
        /// <param name="floatAccountTypeId">شناسه نوع تنخواه (اگر null باشد از floatAccount.FloatAccountTypeId استفاده می‌شود)</param>
        /// <returns>کد تولید شده</returns>
        Task<string> GenerateAndSetFloatAccountCodeAsync(FloatAccounts floatAccount, long? floatAccountTypeId = null);

        /// <summary>
        /// بررسی تکراری نبودن کد تنخواه
        /// </summary>
        /// <param name="code">کد مورد بررسی</param>
        /// <param name="excludeId">شناسه تنخواهی که باید از بررسی حذف شود (برای ویرایش)</param>
        /// <returns>True اگر کد تکراری نباشد</returns>
        Task<bool> IsFloatAccountCodeUniqueAsync(string code, long? excludeId = null);

        /// <summary>
        /// دریافت شماره توالی بعدی برای یک نوع سطح حساب
        /// برای استفاده در تولید کد یکتا
        /// </summary>
        Task<int> GetNextSequenceNumberAsync(long floatAccountTypeId);
    }
}
