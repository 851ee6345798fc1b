/*
 * Loads the reference records of the person behind the selected float account, optionally limited
 * by the Persian from/to dates in the date filter, and shows them in the references grid. Each
 * call cancels any earlier load through the shared token source and opens its own database context
 * from the factory. The grid is disabled until the load finishes. Rows are numbered from 1,
 * converted to a table, bound, then sized and styled.
 */
using System.Data;
using Belvivex.Core.Data;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Helpers;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Reports.Prs
{
    public partial class FrmPersonProfileReport : BaseForm
    {
        #region نمایش گزارش

        private async Task ShowReferencesReportAsync()
        {
            // Without a positive account id, a message is shown in the profile grid and nothing is
            // queried.
            if (_floatAccountId <= 0)
            {
                ShowGridMessage("حسابی برای نمایش انتخاب نشده است", dgvProfile);
                return;
            }

            // Cancelling the previous source makes an older load that is still awaiting end with
            // OperationCanceledException, so only the latest call binds its rows.
            _referencesCts?.Cancel();
            _referencesCts?.Dispose();
            _referencesCts = new CancellationTokenSource();
            var cancellationToken = _referencesCts.Token;

            // Every control access is guarded by IsDisposed because the form may close while an
            // await is pending.
            if (!IsDisposed)
            {
                dgvReferences.Enabled = false;
                dgvReferences.DataSource = null;
            }

            try
            {
                await using var db = await _dbContextFactory.CreateDbContextAsync(cancellationToken);

                var floatAccount = await db.FloatAccounts
                    .FirstOrDefaultAsync(x => x.Id == _floatAccountId, cancellationToken);

                if (floatAccount == null)
                {
                    // An unknown account leaves the grid empty; the finally block still re-enables
                    // it.
                    return;
                }

                DateTime? fromDate = null;
                DateTime? toDate = null;

                if (DateTimeHelper.TryParsePersianDateToGregorian(ucDateFilter.TxtFromDate.Text, out var t1))
                {
                    fromDate = t1;
                }

                if (DateTimeHelper.TryParsePersianDateToGregorian(ucDateFilter.TxtToDate.Text, out var t2))
                {
                    // The upper bound is the next midnight and is compared exclusively, so the
                    // whole end day is included: an end date of 10 March gives < 11 March 00:00,
                    // which keeps 23:59 entries.
                    toDate = t2.Date.AddDays(1);
                }

                var query = db.PersonReferences
                    .Where(x => x.PersonId == floatAccount.PersonId);

                if (fromDate.HasValue)
                {
                    query = query.Where(x => x.InsertServerDateTime >= fromDate.Value);
                }

                if (toDate.HasValue)
                {
                    query = query.Where(x => x.InsertServerDateTime < toDate.Value);
                }

                var data = await query
                    .OrderByDescending(x => x.Id)
                    .Select(x => new
                    {
                        Date = DateTimeHelper.ToPersianDate(x.InsertServerDateTime),
                        Referrer = x.Name,
                        PhoneNumber = x.PhoneNumber,
                        Workplace = x.WorkInfo,
                        Result = x.StudyResult,
                        Interviewer = x.InsertedByNavigation.Name
                    })
                    .ToListAsync(cancellationToken);

                // Checking again after the query keeps a load that was superseded while it ran
                // from binding stale rows.
                cancellationToken.ThrowIfCancellationRequested();

                if (!IsDisposed)
                {
                    // The index supplied by this Select overload starts at 0, so the first row is
                    // numbered 1.
                    var list = data.Select((x, Index) => new
                    {
                        ردیف = (Index + 1),
                        تاریخ = x.Date,
                        معرف = x.Referrer,
                        شماره_تلفن = x.PhoneNumber,
                        محل_کار = x.Workplace,
                        نتیجه_بررسی = x.Result,
                        مصاحبه_کننده = x.Interviewer,
                    }).ToList();

                    var dataTable = ToDataTable(list);

                    BindReferencesGrid(dataTable);

                    SetGridColumnWidths(dgvReferences);
                    ApplyGridStyle(dgvReferences);
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is silent: no message and no log entry.
                return;
            }
            catch (Exception e)
            {
                if (!IsDisposed)
                {
                    CustomMessageBox.Show("خطا در نمایش گزارش: " + e.Message);
                }

                // The error is logged even when the form is already disposed.
                AppLogger.LogError(e, "خطا در نمایش گزارش");
            }
            finally
            {
                if (!IsDisposed)
                {
                    dgvReferences.Enabled = true;
                }
            }
        }

        #endregion
    }
}
