/*
 * Builds the accounting part of the person worksheet timeline: it reads accounting document detail
 * lines posted to the given float accounts for the session's company and branch, applies the
 * form's optional date range, and maps each line to an automatic timeline item. Rows come back
 * newest first, and the mapping keeps that order.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.CRM;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace Belvivex.App.Forms.Crm;

public partial class FrmPersonWorksheet : BaseForm
{
    private async Task<List<WorksheetTimelineItemViewModel>> LoadAccountingTimelineAsync(List<long> floatAccountIds, CancellationToken cancellationToken)
    {
        // With no accounts there is nothing to match, so no database context is opened.
        if (floatAccountIds.Count == 0)
            return new List<WorksheetTimelineItemViewModel>();

        await using var db = await _dbContextFactory.CreateDbContextAsync(cancellationToken);

        var companyId = Session.Current.CompanyId;
        var branchId = Session.Current.BranchId;

        var query = db.AccDocs.AsNoTracking()
            .Join(db.AccDocDetails.AsNoTracking(),
                doc => doc.Id,
                detail => detail.AccDocId,
                (doc, detail) => new { doc, detail })
            .Where(x => x.doc.CompanyId == companyId
                        && x.doc.BranchId == branchId
                        && x.detail.FloatAccountId.HasValue
                        && floatAccountIds.Contains(x.detail.FloatAccountId.Value))
            .Select(x => new
            {
                DocId = x.doc.Id,
                DocNo = x.doc.DocNo,
                DocDate = x.doc.DocDate,
                Description = x.doc.Description,
                AccDocTypeId = x.doc.AccDocTypeId,
                DocTypeName = x.doc.AccDocType.Name,
                FloatAccountId = x.detail.FloatAccountId,
                Debit = x.detail.Debit,
                Credit = x.detail.Credit
            });

        // The start date is inclusive: documents on or after the converted date pass.
        if (!string.IsNullOrEmpty(_fromDate))
        {
            var from = DateTimeHelper.ToGregorianDate(_fromDate);
            query = query.Where(x => x.DocDate >= from);
        }

        if (!string.IsNullOrEmpty(_toDate))
        {
            // The end bound becomes midnight after the chosen day, so a document at 18:00 on that
            // day still passes.
            var toExclusive = DateTimeHelper.ToGregorianDate(_toDate).Date.AddDays(1);
            query = query.Where(x => x.DocDate < toExclusive);
        }

        var rows = await query.OrderByDescending(x => x.DocDate).ToListAsync(cancellationToken);

        var result = new List<WorksheetTimelineItemViewModel>();
        foreach (var row in rows)
        {
            // The code comes from the loaded account chips and stays null when no chip has this
            // account id.
            var accountCode = _accountChips.FirstOrDefault(chip => chip.Id == row.FloatAccountId)?.Code;
            // Debit wins when positive, otherwise credit is used: Debit 0 and Credit 250 gives
            // 250.
            var amount = row.Debit > 0m ? row.Debit : row.Credit;
            var activityType = ResolveAccDocActivityType(row.AccDocTypeId, row.Debit, row.Credit);

            // Each matching detail line yields its own item, so a document with two lines for
            // these accounts gives two items with the same negated id.
            result.Add(new WorksheetTimelineItemViewModel
            {
                Id = -row.DocId,
                Source = (int)AppEnums.WorksheetSource.Automatic,
                ActivityType = activityType,
                ActivityDate = row.DocDate,
                Note = null,
                Summary = row.Description ?? row.DocTypeName,
                ReferenceNo = row.DocNo,
                Amount = amount,
                ReferenceDatePersian = DateTimeHelper.ToPersianDate(row.DocDate),
                RelatedAccDocId = row.DocId,
                FloatAccountId = row.FloatAccountId,
                FloatAccountCode = accountCode
            });
        }

        return result;
    }
}
