using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.ops.Calendar
{
    /// <summary>
    /// سرویس دریافت رویدادهای تقویم
    /// </summary>
    public interface ICalendarService
    {
        /// <summary>
        /// دریافت رویدادهای موجود در یک بازه زمانی
        /// </summary>
        Task<List<CalendarEvents>> GetEventsAsync(DateTime? fromDate = null, DateTime? toDate = null);

        /// <summary>
        /// دریافت چک‌های سررسید شده پرداختی
        /// </summary>
        Task<List<CheckPays>> GetDueCheckPaysAsync(DateTime? fromDate = null, DateTime? toDate = null);

        /// <summary>
        /// دریافت چک‌های سررسید شده دریافتی وصول‌نشده
        /// </summary>
        Task<List<CheckRecs>> GetDueCheckRecsAsync(DateTime fromDate, DateTime toDate);
    }

}
