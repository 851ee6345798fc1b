using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace Belvivex.App.Services.ops.Calendar
{
    /// <summary>
    /// سرویس مدیریت یادآورهای درون‌برنامه‌ای.
    /// </summary>
    public interface IReminderService
    {
        /// <summary>
        /// دریافت ترکیبی یادآورهای ساعتی و عمومی
        /// </summary>
        /// <param name="includeGeneral">آیا شامل یادآورهای عمومی هم باشد؟</param>
        Task<CombinedReminders> GetCombinedRemindersAsync(bool includeGeneral = true);

        /// <summary>
        /// بازیابی فقط یادآورهای ساعتی
        /// تنظیمات دریافت با شروع تا زمان داده‌شده خواهد بود.
        /// </summary>
        Task<List<HourlyReminder>> GetHourlyRemindersAsync(int minutesBeforeStart = 30);

        /// <summary>
        /// سناریوی بازیابی فعالیت (Snooze).
        /// </summary>
        void SnoozeReminder(long noteId, int minutes);

        /// <summary>
        /// بایکوت کردن یادآوری (Dismiss).
        /// </summary>
        void DismissReminder(long noteId);

        /// <summary>
        /// تبدیل به بایگانی کردن یا پایان دادن به یادآوری.
        /// </summary>
        Task CompleteReminderAsync(long noteId);

        /// <summary>
        /// پاکسازی عمومی حالت‌های محلی حافظه از سمت کاربر و تازه‌سازی لیست سرور.
        /// </summary>
        void ClearAllStates();

    }

}
