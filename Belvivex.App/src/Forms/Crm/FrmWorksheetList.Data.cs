/*
 * Builds the follow-up list for the CRM worksheet form. It reads the sale invoices that match the
 * form's filters, keeps each customer's latest one, joins the customer record and their worksheet
 * entries, and turns each into a WorksheetListRow with contact, reminder and follow-up figures.
 * Invoice criteria run in the database, the year filter runs in memory on the latest sale, and
 * province and text search drop rows through the person query. Each call rebuilds the whole list
 * and replaces the grid's data source.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Helpers;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Crm
{
    /// <summary>
    /// The list's data: one row per customer with their last sale invoice and their worksheet
    /// (calls, last contact, reminders), filtered by the toolbar and combos of the form.
    /// </summary>
    public partial class FrmWorksheetList
    {
        /// <summary>
        /// Reloads the grid. Sales are the Sale invoices of this company and branch (warehouse, date
        /// range and chosen years narrow them); without a date range the period type is the window
        /// back from today (Day: the whole history). Unless "show all" is checked only customers
        /// that need follow-up (no sale for the threshold days, or an overdue reminder) are listed.
        /// </summary>
        private async Task GetDataAsync()
        {
            if (IsDisposed) return;

            // Each call cancels the previous load and takes a new token, so when reloads overlap
            // only the newest reaches the grid; an older call stops at the check further down, or
            // its pending query ends with an OperationCanceledException.
            _cancellationTokenSource?.Cancel();
            var cts = new CancellationTokenSource();
            _cancellationTokenSource = cts;
            var token = cts.Token;

            var search = TlBMain.TxtLiveSearch.Text?.Trim() ?? string.Empty;
            var showAll = TlBMain.ChkShowItem.Checked;
            var today = DateTime.Today;

            DateTime? from = null, to = null;
            if (!string.IsNullOrWhiteSpace(_startPersianDate) && _startPersianDate.TryParsePersianDateToGregorian(out var f)) from = f.Date;
            // The end date becomes an exclusive bound one day later, so the later DocDate < to
            // keeps invoices of the whole last day, including ones with a time part.
            if (!string.IsNullOrWhiteSpace(_endPersianDate) && _endPersianDate.TryParsePersianDateToGregorian(out var t)) to = t.Date.AddDays(1);
            // The period combo applies only when neither date parsed. Day and any unknown key map
            // to null, which leaves the sales without a lower bound.
            if (from == null && to == null)
            {
                from = _periodType switch
                {
                    PeriodTypes.Month => today.AddMonths(-1),
                    PeriodTypes.Quarter => today.AddMonths(-3),
                    PeriodTypes.HalfYear => today.AddMonths(-6),
                    PeriodTypes.Year => today.AddYears(-1),
                    _ => null
                };
            }

            await using var context = await _dbContextFactory.CreateDbContextAsync(token);

            var sales = context.Invoices.AsNoTracking()
                .Where(i => i.CompanyId == _companyId && i.BranchId == _branchId && i.InvoiceTypeId == (long)AppEnums.InvoiceType.Sale);
            if (_warehouseId > 0) sales = sales.Where(i => i.WarehouseId == _warehouseId);
            if (from != null) sales = sales.Where(i => i.DocDate >= from);
            if (to != null) sales = sales.Where(i => i.DocDate < to);

            // The inner join and the PersonId check drop sales whose float account has no person,
            // so every item here carries a PersonId.
            var invoices = await (from i in sales
                                  join fa in context.FloatAccounts on i.PersonFloatAccountId equals fa.Id
                                  where fa.PersonId != null
                                  select new
                                  {
                                      PersonId = fa.PersonId!.Value,
                                      FloatAccountId = fa.Id,
                                      i.Id,
                                      i.DocNo,
                                      i.DocDate,
                                      i.TotalAmount,
                                      i.DiscountAmount,
                                      i.AfterDiscountAmount,
                                      i.TaxAmount,
                                      i.PayableAmount
                                  }).ToListAsync(token);

            // Grouping runs in memory and keeps one latest sale per person; equal dates are
            // settled by the higher invoice Id.
            var lastSales = invoices
                .GroupBy(x => x.PersonId)
                .Select(g => g.OrderByDescending(x => x.DocDate).ThenByDescending(x => x.Id).First())
                .ToList();
            // Only that latest sale is tested, so a customer whose newest invoice lies outside the
            // chosen years is left out even if older invoices fall inside them.
            if (_selectedYears.Count > 0)
                lastSales = lastSales.Where(x => _selectedYears.Contains(int.Parse(x.DocDate.ToPersianDate().Substring(0, 4)))).ToList();

            var personIds = lastSales.Select(x => x.PersonId).ToList();

            var persons = context.Persons.AsNoTracking().Where(p => personIds.Contains(p.Id));
            if (_provinceId > 0) persons = persons.Where(p => p.ProvinceId == _provinceId);
            // Substring match on name, code, mobile or phone; null numbers are skipped instead of
            // matched.
            if (search.Length > 0)
                persons = persons.Where(p => p.Name.Contains(search) || p.Code.Contains(search)
                    || (p.MobileNumber != null && p.MobileNumber.Contains(search)) || (p.PhoneNumber != null && p.PhoneNumber.Contains(search)));
            var people = await persons
                .Select(p => new
                {
                    p.Id,
                    p.Code,
                    p.Name,
                    p.MobileNumber,
                    p.PhoneNumber,
                    ProvinceName = context.Provinces.Where(pr => pr.Id == p.ProvinceId).Select(pr => pr.Name).FirstOrDefault()
                })
                .ToDictionaryAsync(p => p.Id, token);

            var worksheet = await context.PersonsWorksheet.AsNoTracking()
                .Where(w => personIds.Contains(w.PersonId) && w.CompanyId == _companyId && w.BranchId == _branchId && !w.IsDeleted)
                .Select(w => new { w.PersonId, w.ActivityType, w.ActivityDate, w.NextContactDate, w.IsReminderDismissed })
                .ToListAsync(token);
            var activities = worksheet.ToLookup(w => w.PersonId);

            // Checked after the last await and before the grid is touched, so a superseded load or
            // a closed form never updates it.
            if (token.IsCancellationRequested || IsDisposed) return;

            var rows = new List<WorksheetListRow>();
            // The oldest last sale comes first, so the customers idle longest get the lowest row
            // numbers.
            foreach (var sale in lastSales.OrderBy(x => x.DocDate))
            {
                // Persons removed by the province or search filter are missing from the
                // dictionary, and this skip is how those filters drop rows.
                if (!people.TryGetValue(sale.PersonId, out var person)) continue;

                var acts = activities[sale.PersonId].ToList();
                var last = acts.OrderByDescending(a => a.ActivityDate).FirstOrDefault();
                // A null NextContactDate compares false in both lifted comparisons, so such
                // entries are neither upcoming nor overdue; dismissed reminders never count.
                var next = acts.Where(a => a.NextContactDate >= today && !a.IsReminderDismissed).OrderBy(a => a.NextContactDate).FirstOrDefault();
                var overdue = acts.Count(a => a.NextContactDate < today && !a.IsReminderDismissed);
                var daysSinceSale = (today - sale.DocDate.Date).Days;
                int? daysSinceContact = last == null ? null : (today - last.ActivityDate.Date).Days;
                // Follow-up is needed when both the last sale and the last contact are at least
                // _days old, and a missing contact counts as old. With _days 30 and a sale 40 days
                // ago, a call 10 days ago gives false and no call gives true.
                var needsFollowUp = daysSinceSale >= _days && (daysSinceContact == null || daysSinceContact >= _days);
                var saleDate = sale.DocDate.ToPersianDate();

                var row = new WorksheetListRow
                {
                    PersonId = person.Id,
                    FloatAccountId = sale.FloatAccountId,
                    PersonCode = person.Code,
                    PersonName = person.Name,
                    ProvinceName = person.ProvinceName ?? string.Empty,
                    MobileNumber = person.MobileNumber,
                    PhoneNumber = person.PhoneNumber,
                    Fdate = saleDate,
                    PersianYear = saleDate.Length >= 4 ? saleDate.Substring(0, 4) : string.Empty,
                    PersianMonth = saleDate.Length >= 7 ? saleDate.Substring(5, 2) : string.Empty,
                    DocNo = sale.DocNo ?? string.Empty,
                    DaysSinceLastSale = daysSinceSale,
                    TotalAmount = sale.TotalAmount,
                    DiscountAmount = sale.DiscountAmount ?? 0,
                    AfterDiscountAmount = sale.AfterDiscountAmount ?? 0,
                    TaxAmount = sale.TaxAmount ?? 0,
                    PayablePrice = sale.PayableAmount,
                    LastInvoiceId = sale.Id,
                    LastContactDate = last?.ActivityDate.ToPersianDate() ?? string.Empty,
                    DaysSinceLastContact = daysSinceContact,
                    LastContactType = last == null ? string.Empty : GetActivityTypeText((AppEnums.WorksheetActivityType)last.ActivityType),
                    TotalCalls = acts.Count(a => a.ActivityType == (int)AppEnums.WorksheetActivityType.PhoneCall),
                    NextContactDate = next?.NextContactDate?.ToPersianDate() ?? string.Empty,
                    OverdueReminders = overdue,
                    NeedsFollowUp = needsFollowUp,
                    IsOverdue = overdue > 0,
                };
                // An overdue reminder outranks needing follow-up, which outranks having any phone
                // call; otherwise the status is a dash.
                row.FollowUpStatus = row.IsOverdue ? "یادآوری معوق" : row.NeedsFollowUp ? "نیاز به پیگیری" : row.TotalCalls > 0 ? "در تماس" : "-";

                // Without show all, a row stays only if it needs follow-up or has an overdue
                // reminder.
                if (showAll || row.NeedsFollowUp || row.IsOverdue)
                    rows.Add(row);
            }

            // Numbering comes after filtering and starts at 1, so the numbers stay contiguous.
            for (var i = 0; i < rows.Count; i++) rows[i].RowNumber = i + 1;

            // Replaces the previous rows entirely with a new SortableBindingList before the status
            // label is updated.
            DgvToTotals.DataSource = new SortableBindingList<WorksheetListRow>(rows);
            UpdateStatusLabel();
        }
    }
}
