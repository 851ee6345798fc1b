using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.acc
{
    /// <summary>
    /// سرویس مدیریت اسناد حسابداری کمکی که پایه و اساس برای عملیات حسابداری در فرم‌های مختلف است
    /// </summary>
    public interface IAccountingHelperService
    {
        /// <summary>
        /// دریافت پیکربندی‌های یک نوع سند
        /// </summary>
        /// <param name="docTypeId">شناسه نوع سند</param>
        /// <returns>فهرست پیکربندی‌های سند</returns>
        Task<List<AccDocConfigs>> GetConfigsAsync(long docTypeId);

        /// <summary>
        /// دریافت حساب‌های شناور با یک مقدار sourceField مشخص
        /// </summary>
        /// <param name="sourceField">فیلد مربوطه در Entity Framework</param>
        /// <returns>فهرست حساب‌های شناور</returns>
        Task<List<FloatAccounts>> GetFloatAccountsAsync(string sourceField);

        /// <summary>
        /// دریافت فهرست انواع سند
        /// </summary>
        /// <returns>فهرست انواع سند</returns>
        Task<List<AccDocTypes>> GetDocumentTypesAsync();

        /// <summary>
        /// دریافت سند کمکی با جزئیات (ردیف‌ها)
        /// </summary>
        /// <param name="docId">شناسه سند</param>
        /// <returns>سند کمکی با ردیف‌ها</returns>
        Task<AccHelperDocs?> GetDocumentAsync(long docId);

        /// <summary>
        /// ذخیره سند حسابداری با ردیف‌های جزئیات
        /// </summary>
        /// <param name="helperDoc">سند کمکی</param>
        /// <param name="accountingData">داده‌های هسته حسابداری</param>
        /// <param name="departmentIsDebit">آیا گروه هزینه بدهکار است</param>
        /// <param name="projectIsDebit">آیا پروژه بدهکار است</param>
        /// <returns>شناسه سند و موفقیت عملیات</returns>
        Task<(bool Success, string Message, long? RefDocId)> SaveDocumentAsync(
            AccHelperDocs helperDoc,
            List<AccountingHelperViewModel> accountingData,
            bool departmentIsDebit = true,
            bool projectIsDebit = true);

        /// <summary>
        /// دریافت نام نمایشی یک فیلد مرجع
        /// </summary>
        /// <param name="sourceField">نام فیلد</param>
        /// <returns>نام نمایشی به زبان فارسی</returns>
        string GetDisplayName(string sourceField);
    }

}
