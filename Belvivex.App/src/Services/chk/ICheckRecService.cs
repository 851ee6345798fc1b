using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Threading.Tasks;

namespace Belvivex.App.Services.chk
{
    /// <summary>
    /// سرویس مدیریت چک‌های دریافتی، نظارت بر سرسید و تغییر وضعیت آنها
    /// </summary>
    public interface ICheckRecService
    {
        /// <summary>
        /// ذخیره چک دریافتی (افزودن یا ویرایش)
        /// </summary>
        /// <param name="checkRec">اطلاعات چک دریافتی</param>
        /// <param name="isEditMode">آیا در حالت ویرایش هستیم؟</param>
        /// <param name="externalContext">کانتکست دیتابیس بیرونی (اختیاری)</param>
        /// <returns>نتیجه عملیات: (موفقیت، شناسه چک، پیام خطا)</returns>
        Task<(bool Success, long CheckRecId, string ErrorMessage)> SaveCheckRecAsync(
            CheckRecs checkRec,
            bool isEditMode = false, DBContext externalContext = null);

        /// <summary>
        /// حذف چک دریافتی
        /// </summary>
        /// <param name="checkRecId">شناسه چک</param>
        /// <returns>نتیجه عملیات: (موفقیت، پیام)</returns>
        Task<(bool Success, string ErrorMessage)> DeleteCheckRecAsync(long checkRecId);

        /// <summary>
        /// لغو آخرین عملیات انجام‌شده روی چک
        /// </summary>
        /// <param name="checkId">شناسه چک</param>
        /// <returns>در صورت موفقیت مقدار درست</returns>
        Task<bool> CancelLastOperationAsync(long checkId);

        /// <summary>
        /// بررسی شرایط ویرایش چک (وضعیت و عملیات تایید شده)
        /// </summary>
        /// <param name="checkRecId">شناسه چک</param>
        /// <returns>نتیجه بررسی: (امکان ویرایش، پیام خطا، دارای عملیات تایید شده)</returns>
        Task<(bool CanEdit, string ErrorMessage, bool HasSettlements)> ValidateCheckForEditAsync(long checkRecId);

        /// <summary>
        /// بررسی شرایط حذف چک (استفاده در حسابداری و تراز افتتاحیه)
        /// </summary>
        /// <param name="checkRecId">شناسه چک</param>
        /// <returns>نتیجه بررسی: (امکان حذف، پیام خطا)</returns>
        Task<(bool CanDelete, string ErrorMessage)> ValidateCheckForDeleteAsync(long checkRecId);

        /// <summary>
        /// شماره چک دریافتی بعدی (یکی بیش از آخرین شماره شرکت، شعبه و سال مالی) را در CheckRecNo می‌گذارد
        /// </summary>
        void GetLastCheckRecRow();

        /// <summary>
        /// شماره‌ای که GetLastCheckRecRow برای چک بعدی یافته است
        /// </summary>
        string CheckRecNo { get; }


    }
}
