/*
 * Builds the dashboard's birthday summary from the Persons table and writes it into the
 * lblBirthday label. One method runs three queries on a single short-lived context. They fetch up
 * to four people whose Gregorian month and day match today's, the total count of such people, and
 * every stored birthday for a Persian-month tally. The text gives both counts, then the listed
 * people or a no-match line. Any exception puts a fallback message in the label and is logged.
 */
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Microsoft.EntityFrameworkCore;
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Belvivex.App.Forms.Common
{
    public partial class FrmDashboard : BaseForm
    {
        private async Task LoadBirthdayAndStatisticsAsync()
        {
            try
            {
                using var context = _dbContextFactory.CreateDbContext();

                // Both the Gregorian day match and the Persian month come from this single
                // local-clock value, so they describe the same day.
                DateTime today = DateTime.Now;

                // --- آماده‌سازی پیام تبریک ---
                var todaysPersons = await context.Persons
                    .Where(p => p.Birthday != null &&
                                p.Birthday.Value.Month == today.Month &&
                                p.Birthday.Value.Day == today.Day)
                    .Select(p => new
                    {
                        p.Name,
                        MobileNumber = "(" + MobileNumberFormatter.Format(p.MobileNumber ?? "") + ")",
                        p.Birthday,
                        Age = p.Birthday != null ? (today.Year - p.Birthday.Value.Year) : 0
                    })
                    .Take(4)
                    .ToListAsync();

                // The list above stops at four, so this separate total is needed for the header
                // and the trailing "others" line.
                int todaysBirthdays = await context.Persons
                    .Where(p => p.Birthday != null &&
                                p.Birthday.Value.Month == today.Month &&
                                p.Birthday.Value.Day == today.Day)
                    .CountAsync();

                // --- آماده‌سازی آمار ماهانه ---
                var birthdays = await context.Persons
                    .Where(p => p.Birthday != null)
                    .Select(p => p.Birthday.Value)
                    .ToListAsync();

                var persianCalendar = new PersianCalendar();
                int persianMonth = persianCalendar.GetMonth(today);
                // Persian months don't line up with Gregorian ones, so each loaded birthday is
                // converted in memory; rebuilding the DateTime drops any time of day. A birthday
                // on 1 April falls in Persian month 1.
                int monthlyBirthdays = birthdays
                    .Count(b => persianCalendar.GetMonth(new DateTime(b.Year, b.Month, b.Day)) == persianMonth);
                // GetMonth returns 1 to 12, which is cast straight to the enum.
                string persianMonthName = AppEnumHelper.GetName((AppEnums.PersianMonth)persianMonth);

                string msg = $"تولدهای امروز: {todaysBirthdays:N0} نفر\n";
                msg += $"تولدهای ماه {persianMonthName}: {monthlyBirthdays:N0} نفر\n\n";

                if (todaysPersons.Any())
                {
                    msg += "📅 تاریخچه تولد امروز شما:\n\n";

                    foreach (var p in todaysPersons)
                    {
                        // A 20-character name keeps its first 17 characters plus "..", showing 19.
                        string displayName = p.Name.Length > 17 ? p.Name[..17] + ".." : p.Name;
                        msg += $"🎈 {displayName} \t ({p.Age}) \t {"(" + MobileNumberFormatter.Format(p.MobileNumber ?? "") + ")"}\n";
                    }

                    // With 10 matches, four are listed and the line reports 6 more.
                    if (todaysBirthdays > 4)
                    {
                        msg += $"\n ...و {todaysBirthdays - 4} نفر دیگر";
                    }
                }
                else
                {
                    msg += "هیچ فردی تاریخ تولدش با امروز منطبق نیست.";
                }

                SetTextToLabel("lblBirthday", msg);
            }
            catch (Exception ex)
            {
                SetTextToLabel("lblBirthday", "در حال حاضر امکان دریافت اطلاعات مناسبت ها نمی باشد. لطفاً چند دقیقه دیگر مجدداً تلاش کنید.");
                AppLogger.LogError(ex);
            }
        }
    }
}
