using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.chk
{
    /// <summary>
    /// سرویس مدیریت چک‌های پرداختی، نظارت بر توسعه و تغییر وضعیت آنها و همگام‌سازی شمارش چک‌های صادر شده.
    /// </summary>
    public interface ICheckPayService
    {
        /// <summary>
        /// ذخیره اطلاعات چک پرداختی جدید یا ویرایش شده به همراه بررسی‌های جامع اعتبارسنجی و ثبت ردیف
        /// </summary>
        /// <param name="context">زمینه ارتباط با پایگاه داده</param>
        /// <param name="checkPay">موجودیت چک پرداختی</param>
        /// <param name="isNew">ایجاد جدید یا خیر</param>
        /// <returns>در صورت موفقیت مقدار درست</returns>
        Task<bool> SaveCheckPayAsync(DBContext context, CheckPays checkPay, bool isNew);

        /// <summary>
        /// حذف یک چک پرداختی از پایگاه داده به همراه پاکسازی ردیف‌های زمان بندی مرتبط و حساب های درگیر
        /// </summary>
        /// <param name="context">زمینه ارتباط با پایگاه داده</param>
        /// <param name="checkPayId">شناسه چک پرداختی</param>
        /// <returns>در صورت حذف موفقیت آمیز مقدار درست</returns>
        Task<bool> DeleteCheckPayAsync(DBContext context, long checkPayId);

        /// <summary>
        /// بررسی مجوز ویرایش یا حذف مستقیم چک پرداختی بر اساس وضعیت محصول و قیود تاریخی در پایگاه داده
        /// </summary>
        /// <param name="checkPayId">شناسه چک پرداختی</param>
        /// <returns>در صورت فاقد هرگونه قید بودن مقدار درست</returns>
        Task<bool> CanModifyCheckPayAsync(long checkPayId);

        /// <summary>
        /// تغییر وضعیت نقدشدن چک پرداختی از صندوق یا بانک و ایجاد سند حسابداری مربوطه
        /// </summary>
        /// <param name="context">زمینه ارتباط با پایگاه داده</param>
        /// <param name="checkPay">موجودیت چک پرداختی</param>
        /// <param name="bankFloatAccountId">شماره تنخواه بانک</param>
        /// <param name="description">شرح موجودیت تغییر وضعیت</param>
        /// <param name="encashDate">تاریخ نقدشدن چک</param>
        /// <returns>در صورت موفقیت مقدار درست</returns>
        Task<bool> EncashCheckAsync(DBContext context, CheckPays checkPay, long bankFloatAccountId, string description, DateTime encashDate);

        /// <summary>
        /// تغییر وضعیت برگشت یا باطل شدن چک پرداختی و ایجاد سند معکوس حسابداری همگام با مرجوع گشتن
        /// </summary>
        /// <param name="context">زمینه ارتباط با پایگاه داده</param>
        /// <param name="checkPay">موجودیت چک پرداختی</param>
        /// <param name="returnReason">علت برگشت یا باطل شدن چک</param>
        /// <param name="returnDate">تاریخ برگشت چک</param>
        /// <returns>در صورت موفقیت مقدار درست</returns>
        Task<bool> ReturnCheckAsync(DBContext context, CheckPays checkPay, string returnReason, DateTime returnDate);

        /// <summary>
        /// تغییر وضعیت چک پرداختی به آخرین حسابداری ثبت شده و حذف حسابداری ردیابی اصلی از وضعیت کنونی
        /// </summary>
        /// <param name="context">زمینه ارتباط با پایگاه داده</param>
        /// <param name="checkPay">موجودیت چک پرداختی</param>
        /// <returns>در صورت بازگشت آخرین وضعیت موفق مقدار درست</returns>
        Task<bool> CancelCheckPayLastOperationAsync(DBContext context, CheckPays checkPay);
    }
}
