/*
 * Shows a dashboard summary of the current Persian month's invoices with type id 2 for the
 * session's company, written as HTML. It computes the month's date range, then reuses one filtered
 * query for the four newest rows, the count and the total. A header line with the count, total and
 * month name comes first, followed by the rows or an empty-month note. Everything is passed to
 * RenderHtml once, and any failure is replaced by an error message and logged.
 */
using System;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;

namespace Belvivex.App.Forms.Common;

public partial class FrmDashboard : BaseForm
{
    // =========================================================================
    // Load Recent Invoices
    // =========================================================================
    private async Task LoadRecentInvoicesAsync()
    {
        try
        {
            // The context is disposed when the method returns, after all three queries below have
            // run.
            using var db = DbFactory.CreateDbContext();

            // Date range of the current Persian month
            var pc = new System.Globalization.PersianCalendar();
            int pYear = pc.GetYear(DateTime.Now);
            int pMonth = pc.GetMonth(DateTime.Now);

            // The month number (1 to 12) is cast to the enum only to get a display name for the
            // header.
            var monthEnum = (Belvivex.Core.Constants.AppEnums.PersianMonth)pMonth;
            var monthName = AppEnumHelper.GetName(monthEnum);

            // The range runs from the first day at 00:00 to the last day at 23:59:59.999, and both
            // ends are inclusive; for month 1 GetDaysInMonth gives 31, so the end is day 31.
            var startDate = pc.ToDateTime(pYear, pMonth, 1, 0, 0, 0, 0);
            int daysInMonth = pc.GetDaysInMonth(pYear, pMonth);
            var endDate = pc.ToDateTime(pYear, pMonth, daysInMonth, 23, 59, 59, 999);

            // Filter and sort in SQL
            var query = db.Invoices
                .Where(r => r.CompanyId == Session.Current.CompanyId &&
                           r.InvoiceTypeId == 2 &&
                           r.DocDate >= startDate &&
                           r.DocDate <= endDate);

            // The query is run three times: here for the four newest rows, then for the count and
            // the sum. Only the final projection calls DateTimeHelper, which EF Core runs on the
            // client.
            var recentSales = await query
                .OrderByDescending(r => r.DocDate)
                .Take(4)
                .Select(r => new
                {
                    r.DocNo,
                    PersonName = r.PersonFloatAccount.Person.Name,
                    DatePersian = DateTimeHelper.ToPersianDate(r.DocDate),
                    r.PayableAmount
                }).ToListAsync();

            // The count and sum cover the whole month, not just the four rows shown.
            int totalSalesInvoices = await query.CountAsync();
            decimal totalSalesAmount = await query.SumAsync(r => r.PayableAmount);

            string recentHtml = $@"
                        <div style='display:flex; justify-content:space-between; background:#ecf0f1; padding:10px; border-radius:8px; margin-bottom:8px; border-right:5px solid #3498db;'>
                            <span style='font-weight:bold;'>🔢 {totalSalesInvoices:N0} فاکتور - جمع کل : {totalSalesAmount:N0} {AppSettingsHolder.GetCurrencyName()}</span>
                            <span style='color:#7f8c8d;'>ماه جاری: {monthName} {pYear}</span>
                        </div>";

            if (recentSales.Any())
            {
                foreach (var item in recentSales)
                {
                    // Names longer than 17 characters are cut to 17 plus "...", so a 20-character
                    // name shows its first 17; a null name becomes empty.
                    string personName = item.PersonName?.Length > 17 ? item.PersonName.Substring(0, 17) + "..." : item.PersonName ?? "";

                    recentHtml += $@"
                                <div class='row'>
                                    <span>فاکتور فروش <span class='badge'>{item.DocNo}</span> به شخص <span class='product-name'>{personName}</span></span>
                                    <span>تاریخ: <span class='date-span'>{item.DatePersian}</span></span> <span>، مبلغ فاکتور: <b style='color:#2c3e50;'>{item.PayableAmount:N0} {AppSettingsHolder.GetCurrencyName()}</b></span>
                                </div>";
                }
                // With 9 invoices, four rows are shown and the note says 5 more exist.
                if (totalSalesInvoices > 4)
                {
                    recentHtml += $@"<div style='text-align:center; color:#7f8c8d; font-size:12px; margin-top:8px;'>... و {totalSalesInvoices - 4} فاکتور دیگر در سیستم موجود است.</div>";
                }
            }
            else
            {
                // The header is still shown here, with a count and total of zero.
                recentHtml += $@"<div style='text-align:center; color:#7f8c8d; margin-top:20px;'>در این ماه فاکتوری ثبت نشده است.</div>";
            }

            RenderHtml("", recentHtml);
        }
        catch (Exception ex)
        {
            // The partial HTML is dropped and only this error message is shown.
            RenderHtml("", "<p style='color:red;'>خطا در بارگذاری آخرین فروش‌ها</p>");
            AppLogger.LogError(ex);
        }
    }
}
