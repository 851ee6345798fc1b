using Belvivex.App.Dtos;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.prs
{
    /// <summary>
    /// سرویس مدیریت و نگهداری اطلاعات مربوط به اشخاص و چک های آن در حساب های شناور
    /// </summary>
    public interface IPersonService
    {
        /// <summary>
        /// حذف یک شخص از پایگاه داده به همراه بازبینی قیود و ارتباطات با چک های پرداختی و دریافتی
        /// </summary>
        /// <param name="personId">شناسه فردی شخص</param>
        /// <returns>نتیجه عملیات</returns>
        Task<bool> DeletePersonAsync(long personId);

        /// <summary>
        /// انتخاب یک تنخواه مشتری از لیست نمایشی دیالوگ انتخاب تنخواه طرف حساب با قابلیت ایجاد فرم جدید
        /// </summary>
        /// <returns>اطلاعات انتخاب طرف حساب از منبع شخص</returns>
        Task<PersonFloatAccountSelectorDto> SelectPersonFloatAccountAsync();

        /// <summary>
        /// واکشی تنخواه پیش فرض شخص از تنظیمات کاربر جانبی
        /// </summary>
        /// <returns>تنخواه مشتری پیش فرض</returns>
        Task<PersonFloatAccountSelectorDto> GetDefaultPersonFloatAccountAsync();

        /// <summary>
        /// بررسی مجوز دسترسی کاربر جاری به انواع تنخواه اشخاص و برگرداندن لیست مجاز
        /// </summary>
        Task<PersonAccessResult> EnsureAccessAsync(CancellationToken ct = default);

        /// <summary>
        /// دریافت لیست شناسه های TypeId که کاربر جاری مجوز داده- خواندن تنخواه اشخاص دارد
        /// </summary>
        Task<List<long>> GetAccessibleTypeIdsAsync(CancellationToken ct = default);

        /// <summary>
        /// اعمال فیلتر دسترسی روی پرسوجوی تنخواه های شخص بر اساس لیست نوع داده کاربر
        /// </summary>
        /// <param name="query">پرسوجوی اولیه</param>
        /// <param name="accessibleTypeIds">شناسه های TypeId مجاز کاربر</param>
        /// <returns>پرسوجوی فیلترشده بر اساس دسترسی</returns>
        IQueryable<Persons> ApplyAccessFilter(IQueryable<Persons> query, IReadOnlyList<long> accessibleTypeIds);

        /// <summary>
        /// اعمال فیلتر دسترسی روی پرسوجوی تنخواه های شخص بر اساس لیست نوع داده کاربر و حفظ تنخواه پیوندی قبلی به همراه تنخواه اصلی شده
        /// </summary>
        /// <param name="query">پرسوجوی مربوط به تنخواه های شخص</param>
        /// <param name="accessibleTypeIds">شناسه های TypeId مجاز کاربر</param>
        /// <returns>پرسوجوی فیلترشده بر اساس دسترسی</returns>
        IQueryable<FloatAccounts> ApplyFloatAccountAccessFilter(IQueryable<FloatAccounts> query, IReadOnlyList<long> accessibleTypeIds);

        /// <summary>
        /// اعمال فیلتر دسترسی روی پرسوجوی فاکتور ها بر اساس تنخواه شخص و لیست نوع داده کاربر
        /// </summary>
        /// <param name="query">پرسوجوی فاکتور ها</param>
        /// <param name="accessibleTypeIds">شناسه های TypeId مجاز کاربر</param>
        /// <returns>پرسوجوی فیلترشده فاکتور ها</returns>
        IQueryable<Invoices> ApplyInvoiceAccessFilter(IQueryable<Invoices> query, IReadOnlyList<long> accessibleTypeIds);

    }
}
