using Belvivex.App.Dtos;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Utilities;

namespace Belvivex.App.Services.ops.Calendar
{
    /// <summary>
    /// سرویس مدیریت مناسبت‌های تقویم
    /// </summary>
    public interface ICalendarOccasionService
    {
        /// <summary>
        /// دریافت همه مناسبت‌ها
        /// </summary>
        Task<ServiceResponse<List<CalendarOccasionDto>>> GetAllAsync();

        /// <summary>
        /// دریافت مناسبت‌های یک سال
        /// </summary>
        Task<ServiceResponse<List<CalendarOccasionDto>>> GetByYearAsync(int year);

        /// <summary>
        /// دریافت مناسبت‌های یک ماه
        /// </summary>
        Task<ServiceResponse<List<CalendarOccasionDto>>> GetByMonthAsync(int year, int month);

        /// <summary>
        /// دریافت مناسبت یک تاریخ
        /// </summary>
        Task<ServiceResponse<CalendarOccasionDto>> GetByDateAsync(string fdate);

        /// <summary>
        /// دریافت مناسبت‌های تعطیل
        /// </summary>
        Task<ServiceResponse<List<CalendarOccasionDto>>> GetHolidaysAsync(int year);

        /// <summary>
        /// دریافت مناسبت‌های سازمانی
        /// </summary>
        Task<ServiceResponse<List<CalendarOccasionDto>>> GetOrganizationalEventsAsync(int year);

        /// <summary>
        /// دریافت سال‌های موجود
        /// </summary>
        Task<ServiceResponse<List<int>>> GetAvailableYearsAsync();

        /// <summary>
        /// دریافت تعداد کل مناسبت‌ها
        /// </summary>
        Task<ServiceResponse<int>> GetTotalCountAsync();
    }
}
