/*
 * Fills the dashboard label with the overdue sale invoices of the session's company and fiscal
 * year. An invoice counts as overdue when its settlement due date has passed, it is not marked
 * fully settled, and its settled amount is still below its payable amount. One filtered query is
 * counted, summed and then read for the four earliest due. The result is written as one multi-line
 * text into the label named RsLabelPendingInvoicesSum. Any failure puts an error text in that
 * label instead, and the exception is logged.
 */
using Belvivex.Core.Data;
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Belvivex.App.Utilities.Logger;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Common;

public partial class FrmDashboard : BaseForm
{
    private async Task LoadPendingInvoicesAsync()
    {
        try
        {
            await using var context = _dbContextFactory.CreateDbContext();

            // Captured once so the overdue filter and the days-late figure are measured against
            // the same local instant.
            var now = DateTime.Now;

#nullable disable
            var query = context.Invoices.Where(x => x.CompanyId == Session.Current.CompanyId &&
                                                    x.FiscalYearId == Session.Current.FiscalYearId &&
                                                    x.InvoiceTypeId == (long)AppEnums.InvoiceType.Sale &&
                                                    x.SettlementDueDate.HasValue &&
                                                    x.SettlementDueDate < now &&
                                                    x.SettlementStatusId != (long)AppEnums.InvoiceSettlementStatus.FullySettled &&
                                                    ((x.SettlementAmount ?? 0) < x.PayableAmount));

            // The count, the sum and the list each run this query separately against the database.
            var count = await query.CountAsync();
            // This sums the full PayableAmount of each overdue invoice, not what remains after
            // partial settlements. An invoice of 1,000 with 400 settled still adds 1,000.
            var total = await query.SumAsync(x => x.PayableAmount);

            var summary = $"تعداد: {count} فاکتور | مجموع: {total:N0} {AppSettingsHolder.GetCurrencyName()}\n";

            // Sorting by due date ascending puts the longest overdue first. DaysOverdue takes the
            // whole days of the TimeSpan, so a due date 3.5 days before now gives 3.
            var items = await query.OrderBy(x => x.SettlementDueDate).Take(4)
                .Select(x => new
                {
                    x.DocNo,
                    PersonName = x.PersonFloatAccount.Person.Name,
                    x.PayableAmount,
                    SettlementDueDate = x.SettlementDueDate != null ? DateTimeHelper.ToPersianDate(x.SettlementDueDate.Value) : "",
                    DaysOverdue = x.SettlementDueDate != null ? (now - x.SettlementDueDate.Value).Days : 0
                }).ToListAsync();
#nullable restore

            // With no overdue invoices the count line still shows zero and a zero sum, and the
            // "none found" text is appended under it.
            if (items.Any())
            {
                foreach (var item in items)
                {
                    summary += $"• {item.DocNo} - {item.SettlementDueDate}\n   {item.DaysOverdue} روز تأخیر | {item.PayableAmount:N0} {AppSettingsHolder.GetCurrencyName()}\n\n";
                }

                // At most four are listed, so only the rest is counted: a count of 7 reports 3
                // more.
                if (count > 4)
                {
                    summary += $"... و {count - 4} فاکتور دیگر";
                }
            }
            else
            {
                summary += "هیچ تسویه معوقه‌ای یافت نشد";
            }

            SetTextToLabel("RsLabelPendingInvoicesSum", summary);
        }
        catch (Exception ex)
        {
            // The whole label text is replaced, so a partly built summary is never shown after a
            // failure.
            SetTextToLabel("RsLabelPendingInvoicesSum", "خطا در دریافت اطلاعات");
            AppLogger.LogError(ex);
        }
    }
}
