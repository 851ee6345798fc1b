using Belvivex.Core.Data.Models;

namespace Belvivex.App.Services.ops
{
    /// <summary>
    /// سرویس مدیریت فیلدهای سفارشی فرم‌ها
    /// </summary>
    public interface ICustomFieldsService
    {
        /// <summary>
        /// دریافت فهرست فرم‌های قابل تنظیم
        /// </summary>
        Task<List<FormInfo>> GetAvailableFormsAsync(long? companyId = null, long? branchId = null);

        /// <summary>
        /// دریافت فیلدهای سفارشی یک فرم
        /// </summary>
        Task<List<FormsCustomFields>> GetByFormAsync(string formName, long? companyId = null, long? branchId = null);

        /// <summary>
        /// دریافت یک فیلد سفارشی از یک فرم
        /// </summary>
        Task<FormsCustomFields?> GetAsync(string formName, string fieldName, long? companyId = null, long? branchId = null);

        /// <summary>
        /// ذخیره فیلد سفارشی
        /// </summary>
        Task<bool> SaveAsync(FormsCustomFields model);

        /// <summary>
        /// حذف فیلد سفارشی
        /// </summary>
        Task<bool> DeleteAsync(long id);

        /// <summary>
        /// دریافت فیلدهای سفارشی فعال یک فرم
        /// </summary>
        Task<List<FormsCustomFields>> GetActiveCustomFieldsAsync(string formName, long? companyId = null, long? branchId = null);

        /// <summary>
        /// The three custom fields of the product form (CustomField1-3), each with the label of its
        /// active definition for the session's company and branch.
        /// </summary>
        Task<List<Belvivex.App.Services.prd.ProductCustomFieldColumn>> GetFieldsAsync();

        /// <summary>
        /// The custom field values of the given products.
        /// </summary>
        Task<List<Belvivex.App.Services.prd.ProductCustomFieldRow>> GetProductCustomFieldRowsByIdsAsync(List<int> productIds);
    }
}
