/*
 * Builds the timeline list for the person shown in this worksheet form, reading worksheet rows
 * from a fresh, untracked database context. Rows are limited to the session's company and branch
 * and exclude soft-deleted entries. Non-admin users see only the rows they inserted. Optional
 * from/to text dates narrow the range before the results are sorted newest first and projected
 * into view models.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Belvivex.Core.Data.Models;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.CRM;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Crm
{
    public partial class FrmPersonWorksheet : BaseForm
    {
        private async Task<List<WorksheetTimelineItemViewModel>> LoadTimelineAsync(
            CancellationToken ct)
        {
            // A new context is created per call and disposed when the method returns, so
            // overlapping loads do not share one context.
            await using var db = await _dbContextFactory.CreateDbContextAsync(ct);

            var companyId = Dtos.Session.Current.CompanyId;
            var branchId = Dtos.Session.Current.BranchId;

            var query = db.PersonsWorksheet
                .AsNoTracking()
                .Where(w => w.PersonId == _personId
                    && w.CompanyId == companyId
                    && w.BranchId == branchId
                    && !w.IsDeleted);

            // Admins skip this filter and see every user's entries for the person.
            if (!Belvivex.App.Dtos.Session.Current.IsAdmin)
                query = query.Where(w => w.InsertedBy == Dtos.Session.Current.UserId);

            if (!string.IsNullOrEmpty(_fromDate))
            {
                var from = DateTimeHelper.ToGregorianDate(_fromDate);
                query = query.Where(w => w.ActivityDate >= from);
            }
            if (!string.IsNullOrEmpty(_toDate))
            {
                // The upper bound is the start of the day after the to-date, used with a strict
                // less-than, so the whole to-day is included; a to-date of day D gives the bound
                // D+1 00:00, which keeps an entry at D 23:59.
                var to = DateTimeHelper.ToGregorianDate(_toDate).Date.AddDays(1);
                query = query.Where(w => w.ActivityDate < to);
            }

            // The projection runs in the query itself, so the float account and type fields come
            // through their navigations without Include; a missing account or type yields null
            // code and name.
            return await query
                .OrderByDescending(w => w.ActivityDate)
                .Select(w => new WorksheetTimelineItemViewModel
                {
                    Id = w.Id,
                    Source = w.Source,
                    ActivityType = w.ActivityType,
                    Note = w.Note,
                    ActivityDate = w.ActivityDate,
                    NextContactDate = w.NextContactDate,
                    IsReminderDismissed = w.IsReminderDismissed,
                    Summary = w.Summary,
                    ReferenceNo = w.ReferenceNo,
                    Amount = w.Amount,
                    ReferenceDatePersian = w.ReferenceDatePersian,
                    RelatedInvoiceId = w.RelatedInvoiceId,
                    RelatedAccDocId = w.RelatedAccDocId,
                    FloatAccountId = w.FloatAccountId,
                    FloatAccountCode = w.FloatAccount != null ? w.FloatAccount.Code : null,
                    FloatAccountName = w.FloatAccount != null ? w.FloatAccount.Name : null,
                    FloatAccountTypeId = w.FloatAccountTypeId != null ? (int?)w.FloatAccountTypeId.Value : null,
                    FloatAccountTypeName = w.FloatAccountType != null ? w.FloatAccountType.Name : null,
                    CreatedByUserId = (long?)w.InsertedBy
                }).ToListAsync(ct);
        }
    }
}
