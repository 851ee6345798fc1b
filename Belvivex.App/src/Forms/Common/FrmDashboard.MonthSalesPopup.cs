/*
 * Shows a popup summarising this Persian-calendar month's invoices of type 1 for the session's
 * company. It gives their count and total payable amount, then up to four of the newest with date,
 * person name and amount. The database query is built once and then run three times: for the list,
 * the count and the sum. Any exception replaces the summary with an error popup and is logged.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;


namespace Belvivex.App.Forms.Common;

public partial class FrmDashboard : BaseForm
{

    private async Task LoadDataAsync()
    {
        try
        {
            using var _context = _contextFactory.CreateDbContext();
            var pc = new System.Globalization.PersianCalendar();
            var now = DateTime.Now;
            int persianYear = pc.GetYear(now);
            int persianMonth = pc.GetMonth(now);

            var persianMonthTitle = ((AppEnums.PersianMonth)persianMonth).GetName();

            // The month is turned into a Gregorian range from its first day at 00:00 to its last
            // day at 23:59:59.999. GetDaysInMonth supplies 29, 30 or 31 days, so each month is
            // covered to its end.
            DateTime g_startDate = pc.ToDateTime(persianYear, persianMonth, 1, 0, 0, 0, 0);
            int daysInMonth = pc.GetDaysInMonth(persianYear, persianMonth);
            DateTime g_endDate = pc.ToDateTime(persianYear, persianMonth, daysInMonth, 23, 59, 59, 999);

            // This query is not run here, so the list, count and sum below all use the same
            // filter.
            var query = _context.Invoices
                .Where(x => x.CompanyId == Session.Current!.CompanyId
                         && x.InvoiceTypeId == 1
                         && x.DocDate >= g_startDate
                         && x.DocDate <= g_endDate);

            var lst = await query
                .OrderByDescending(x => x.DocDate)
                .Take(4)
                .Select(x => new
                {
                    x.DocNo,
                    PersonName = x.PersonFloatAccount.Person.Name,
                    DatePersian = DateTimeHelper.ToPersianDate(x.DocDate),
                    x.PayableAmount
                })
                .ToListAsync();

            var totalCount = await query.CountAsync();
            var totalSum = await query.SumAsync(x => x.PayableAmount);

            string showMessage = $"{AppMessages.shared_TotalRowsCount(totalCount)}\r\n{AppMessages.reports_TotalBillsAmount(totalSum)} {AppSettingsHolder.GetCurrencyName()} {AppMessages.shared_Month($"{persianMonthTitle} {persianYear}")}\r\n-------------------------------\r\n";

            if (lst.Any())
            {
                foreach (var item in lst)
                {
                    // Names over 17 characters are cut to their first 17 plus a ".", so a
                    // 20-character name shows as 18 characters. A null name shows as empty.
                    var name = item.PersonName?.Length > 17 ? item.PersonName.Substring(0, 17) + "." : item.PersonName ?? "";
                    showMessage += $"[{item.DatePersian}]-{name}-{item.PayableAmount:n0} {AppSettingsHolder.GetCurrencyName()}\r\n";
                }

                // With 10 invoices, four are listed and "+6" is added for the rest.
                if (totalCount > 4)
                    showMessage += $"\r\n+{totalCount - 4} {AppMessages.shared_others()}";
            }
            else
            {
                showMessage += AppMessages.reports_EmptyBillsLastMonth();
            }

            Popup(AppMessages.shared_Bills(), showMessage);
        }
        catch (Exception ex)
        {
            // Any text built before the failure is dropped, and only the generic alert is shown.
            Popup(AppMessages.shared_Bills(), AppMessages.alert_OccurredProblem());
            AppLogger.LogError(ex);
        }
    }
}
