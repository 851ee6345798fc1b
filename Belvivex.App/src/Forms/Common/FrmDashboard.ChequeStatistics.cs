/*
 * Builds an HTML summary of cheque records for the current session's company and fiscal year that
 * fall due in the current Persian-calendar month and are Pending, InProgress or Returned, then
 * places it in the "Html1" content area. One filtered query is defined once and run three times:
 * the four earliest due rows, the total count and the amount sum. Any exception replaces the area
 * with an error message and is logged.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Base;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using System.Globalization;

namespace Belvivex.App.Forms.Common
{
    /// <summary>
    /// داشبورد اصلی نرم‌افزار (Dashboard)
    /// </summary>
    public partial class FrmDashboard : BaseForm
    {
        /// <summary>
        /// بارگذاری آماری بخش چک و سفته
        /// </summary>
        private async Task LoadChequeStatisticsAsync()
        {
            try
            {
                // The context is disposed when the try block ends, so all three awaited queries
                // must finish inside it.
                using var ctx = DbContextFactory.CreateDbContext();

                var persianCalendar = new PersianCalendar();
                var currentDate = DateTime.Now;
                var currentYear = persianCalendar.GetYear(currentDate);
                var currentMonth = persianCalendar.GetMonth(currentDate);

                // Month bounds come from the local clock in Persian-calendar terms and are
                // converted back to DateTime for comparison against DueDate.
                var monthStartDate = persianCalendar.ToDateTime(currentYear, currentMonth, 1, 0, 0, 0, 0);
                // GetDaysInMonth handles varying month lengths, such as the last month having 29
                // or 30 days depending on leap year.
                var monthEndDay = persianCalendar.GetDaysInMonth(currentYear, currentMonth);
                // The end time of 23:59:59.999 lets the inclusive upper-bound check cover the
                // whole last day.
                var monthEndDate = persianCalendar.ToDateTime(currentYear, currentMonth, monthEndDay, 23, 59, 59, 999);

                // The month number is cast straight to the enum, so this relies on its values
                // matching months 1 to 12.
                var currentMonthAppEnum = (AppEnums.PersianMonth)currentMonth;
                var currentMonthName = AppEnumHelper.GetName(currentMonthAppEnum);

                // کوئری پایه روی چک‌های این ماه که باز یا در مهلت هستند
                var query = ctx.CheckRecs
                    .Include(c => c.FloatAccount)
                    .Where(c => c.CompanyId == Session.Current.CompanyId &&
                                c.FiscalYearId == Session.Current.FiscalYearId &&
                                c.DueDate >= monthStartDate && c.DueDate <= monthEndDate &&
                                (c.CheckRecStatusTypeId == (long)AppEnums.CheckRecStatusEnum.Pending ||
                                 c.CheckRecStatusTypeId == (long)AppEnums.CheckRecStatusEnum.InProgress ||
                                 c.CheckRecStatusTypeId == (long)AppEnums.CheckRecStatusEnum.Returned));

                // ۴ چک نزدیک به سررسید
                var upcomingChecks = await query
                    .OrderBy(c => c.DueDate)
                    .Take(4)
                    .Select(c => new
                    {
                        c.DocNo,
                        c.Amount,
                        DueDatePersian = DateTimeHelper.ToPersianDate(c.DueDate),
                        PersonName = c.FloatAccount.Person.Name,
                        Status = c.CheckRecStatusTypeId
                    })
                    .ToListAsync();

                // Count and sum run without the Take(4), so they cover every matching record; on
                // no rows the decimal sum is zero.
                int pendingCount = await query.CountAsync();
                decimal pendingAmount = await query.SumAsync(c => c.Amount);

                string html = $"تعداد لیست چک‌/سفته لیست دریافتی/پرداختی آماده رفع سررسید این ماه: <b>{pendingCount:N0} عدد</b> به مبلغ <b>{pendingAmount:N0} {AppSettingsHolder.GetCurrencyName()} {currentMonthName}</b><br/>سال و ماه اجرا: {currentYear}<br/><br/>پیش نمایش لیست<br/>";

                if (upcomingChecks.Any())
                {
                    foreach (var ch in upcomingChecks)
                    {
                        string statusText = AppEnumHelper.GetName<AppEnums.CheckRecStatusEnum>(ch.Status);
                        html += $"<b>شماره چک:</b> {ch.DocNo} | {ch.PersonName} | <b>تاریخ:</b> {ch.DueDatePersian} | <b>وضعیت:</b> {statusText} | {ch.Amount:N0} {AppSettingsHolder.GetCurrencyName()}<br/>";
                    }

                    // For example, 7 matches show four rows followed by "and 3 more".
                    if (pendingCount > 4)
                    {
                        html += $"<i>... و {pendingCount - 4} مورد دیگر</i>";
                    }
                }
                else
                {
                    html += "چک یا سفته جاری و در مهلت وجود ندارد.";
                }

                // The HTML is assigned only once it is complete, so a failure never leaves a
                // partial list shown.
                SetHtmlContent("Html1", html);
            }
            catch (Exception ex)
            {
                SetHtmlContent("Html1", "خطای بارگذاری آمار چک‌ها");
                AppLogger.LogError(ex);
            }
        }
    }
}
