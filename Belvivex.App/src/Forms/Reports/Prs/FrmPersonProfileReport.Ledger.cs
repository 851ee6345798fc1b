/*
 * Builds a running-balance ledger for the selected float account. It sums all of the account's
 * entries dated before the From filter into an opening balance, then queries the account's
 * document lines inside the period and live-search filter. It fills a DataTable with an opening
 * row plus one row per line carrying the cumulative balance, binds it to the grid and writes a
 * summary label. A shared _cts field lets a newer call cancel an older one, and only the call that
 * still owns _cts restores the grid and progress indicator.
 */
using System.Data;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Reports.Prs
{
    public partial class FrmPersonProfileReport : BaseForm
    {
        private async Task LoadPersonLedgerAsync()
        {
            // A zero or negative id means nothing is selected: the warning focuses the search grid
            // and returns before _cts is touched, so a load already running is not cancelled.
            if (_selectedPersonId <= 0)
            {
                ShowValidationWarning(BelvivexTerms.Person.PleaseSelectPerson, DgvPersonSearch);
                return;
            }

            // Cancelling the previous source and storing this call's own makes the latest request
            // win; the local cts is kept so the finally block can tell whether this call still
            // owns the field.
            _cts?.Cancel();
            var cts = new CancellationTokenSource();
            _cts = cts;
            var cancellationToken = cts.Token;

            // The form can be closed while awaits are pending, so every control access below is
            // guarded by IsDisposed.
            if (!IsDisposed)
            {
                DgvPersonProfile.Enabled = false;
                DgvPersonProfile.DataSource = null;
            }

            FrmMain.ShowMarqueeProgress(true, BelvivexTerms.Report.LoadingReport);
            // Yields control so pending UI messages, such as painting the marquee, can run before
            // the database work starts.
            await Task.Yield();

            try
            {
                // Checked before opening a context so a load superseded during the yield does no
                // database work.
                cancellationToken.ThrowIfCancellationRequested();
                await using var db = await _dbFactory.CreateDbContextAsync(cancellationToken);

                FrmMain.SetProgressStatus(BelvivexTerms.Report.LoadingPersonInfo);
                // Only the needed columns are projected; PersonName falls back to a fixed term
                // when the account has no linked Person, but the summary later uses the account's
                // own Name.
                var person = await db.FloatAccounts
                    .AsNoTracking()
                    .Where(x => x.Id == _selectedPersonId)
                    .Select(x =>  new
                    {
                        x.Id,
                        x.Code,
                        x.Name,
                        x.FloatAccountTypeId,
                        PersonName = x.Person != null ? x.Person.Name : BelvivexTerms.AccDoc.PersonAccName
                    })
                    .FirstOrDefaultAsync(cancellationToken);

                // With no matching account the method returns early; the finally block still
                // re-enables the grid and hides the progress bar.
                if (person == null)
                {
                    if (!IsDisposed) { CustomMessageBox.Show(BelvivexTerms.Report.NoPersonSelected, BelvivexTerms.General.Error, MessageBoxButtons.OK, MessageBoxIcon.Error); }
                    return;
                }

                cancellationToken.ThrowIfCancellationRequested();

                (DateTime? From, DateTime? To) period = (null, null);

                var hasPersianFilter = false;
                // A date text that fails to parse leaves that bound open instead of raising an
                // error; hasPersianFilter records whether either bound parsed.
                if (Utilities.Helpers.DateTimeHelper.TryParsePersianDateToGregorian(UcReportFilter.TxtFromDate.Text, out var fromDate))
                {
                    period.From = fromDate;
                    hasPersianFilter = true;
                }

                if (Utilities.Helpers.DateTimeHelper.TryParsePersianDateToGregorian(UcReportFilter.TxtToDate.Text, out var toDate))
                {
                    period.To = toDate;
                    hasPersianFilter = true;
                }

                FrmMain.SetProgressStatus(BelvivexTerms.Report.ExcludingDateFilter);
                var openingBal = 0m;

                // Without a From date the table covers the whole history, so the opening balance
                // stays at zero.
                if (period.From.HasValue)
                {
                    var prevDocs = db.AccDocs.AsNoTracking();
                    var prevRows = db.AccDocDetails.AsNoTracking();

                    // The strict less-than keeps entries dated exactly on From out of the opening
                    // balance, because the table filter below uses greater-or-equal for them.
                    var joinedQuery = prevDocs
                        .Join(prevRows, d => d.Id, r => r.AccDocId, (d, r) => new { AccDoc = d, AccDocDetail = r })
                        .Where(x => x.AccDocDetail.FloatAccountId == _selectedPersonId &&
                                    x.AccDoc.DocDate < period.From.Value)
                        .Select(x => x.AccDocDetail);

                    // Casting to decimal? makes the sum null when no rows match, and the null is
                    // turned into zero. Debit and credit are summed in two separate queries.
                    var totalDebit = await joinedQuery.SumAsync(x => (decimal?)x.Debit, cancellationToken) ?? 0m;

                    cancellationToken.ThrowIfCancellationRequested();
                    
                    var totalCredit = await joinedQuery.SumAsync(x => (decimal?)x.Credit, cancellationToken) ?? 0m;
                    
                    // Debit minus credit, so a positive value means debtor: debits of 500 and
                    // credits of 200 give an opening balance of 300, debtor.
                    openingBal = totalDebit - totalCredit;
                }

                cancellationToken.ThrowIfCancellationRequested();

                FrmMain.SetProgressStatus(BelvivexTerms.Report.TransactionsListBuilding);

                var docs = db.AccDocs.AsNoTracking();
                var rows = db.AccDocDetails.AsNoTracking();

                // The base query joins document headers to the account's detail lines; the date
                // and search filters are added after the projection, against the projected fields.
                var listQuery = docs
                    .Join(rows, d => d.Id, r => r.AccDocId, (d, r) => new { AccDoc = d, AccDocDetail = r })
                    .Where(x => x.AccDocDetail.FloatAccountId == _selectedPersonId);

                // STRICT FILTERING FOR THE TABLE RENDER
                var query = listQuery
                    .Select(x => new
                    {
                        AccDocNumber = x.AccDoc.DocNo,
                        AccDocDate = x.AccDoc.DocDate,
                        AccDocDescription = string.IsNullOrWhiteSpace(x.AccDoc.Description) ? BelvivexTerms.AccDocType.AccDocTypeLabel + x.AccDoc.AccDocType!.Name : x.AccDoc.Description,
                        x.AccDocDetail.Debit,
                        x.AccDocDetail.Credit
                    });

                if (period.From.HasValue)
                {
                    // Together with the To check below, both ends of the period are inclusive.
                    query = query.Where(x => x.AccDocDate >= period.From.Value);
                }

                if (period.To.HasValue)
                {
                    query = query.Where(x => x.AccDocDate <= period.To.Value);
                }

                var search = UcReportFilter.TxtLiveSearch.Text.Trim();
                if (!string.IsNullOrEmpty(search))
                {
                    // The search matches the document number, the projected description (including
                    // the type-label fallback), or the date's string form.
                    query = query.Where(x => x.AccDocNumber.Contains(search) ||
                                             (x.AccDocDescription != null && x.AccDocDescription.Contains(search)) ||
                                             x.AccDocDate.ToString().Contains(search));
                }

                // Ordering by date then document number fixes the order in which the running
                // balance accumulates; changing it changes every balance shown.
                var rawItems = await query
                    .OrderBy(x => x.AccDocDate)
                    .ThenBy(x => x.AccDocNumber)
                    .ToListAsync(cancellationToken);

                cancellationToken.ThrowIfCancellationRequested();

                if (!IsDisposed)
                {
                    FrmMain.SetProgressStatus(BelvivexTerms.Report.GeneratingTable);
                    var dataTable = new DataTable();
                    // The term strings serve both as column headers and as the keys used to fill
                    // each row, so they must be distinct.
                    dataTable.Columns.Add(BelvivexTerms.Common.Radif, typeof(int));
                    dataTable.Columns.Add(BelvivexTerms.FloatAccount.ADocNum, typeof(string));
                    dataTable.Columns.Add(BelvivexTerms.Common.Date, typeof(string));
                    dataTable.Columns.Add(BelvivexTerms.Common.Description, typeof(string));
                    dataTable.Columns.Add(BelvivexTerms.FloatAccount.TotalDebtsSubscriber, typeof(decimal));
                    dataTable.Columns.Add(BelvivexTerms.FloatAccount.TotalDebtorsSubscriber, typeof(decimal));
                    dataTable.Columns.Add(BelvivexTerms.FloatAccount.Balance, typeof(string));
                    dataTable.Columns.Add(BelvivexTerms.Report.BalanceStatus, typeof(string));

                    // Numbering starts at 1 because the opening row takes 0.
                    var idx = 1;
                    var cumulative = openingBal;

                    // The opening row is always added; with no From date it shows zero, Balanced
                    // and the NotSpecified date text.
                    var openingRow = dataTable.NewRow();
                    openingRow[BelvivexTerms.Common.Radif] = 0;
                    openingRow[BelvivexTerms.FloatAccount.ADocNum] = BelvivexTerms.Report.PrevPeriodOpeningBalLabel;
                    openingRow[BelvivexTerms.Common.Date] = hasPersianFilter && period.From.HasValue ? Utilities.Helpers.DateTimeHelper.ToPersianDate(period.From.Value) : BelvivexTerms.Common.NotSpecified;
                    openingRow[BelvivexTerms.Common.Description] = BelvivexTerms.Report.OpeningBalanceLabel;
                    openingRow[BelvivexTerms.FloatAccount.TotalDebtsSubscriber] = 0m;
                    openingRow[BelvivexTerms.FloatAccount.TotalDebtorsSubscriber] = 0m;
                    // The balance is stored as a formatted absolute value, and its sign is carried
                    // only by the status column.
                    openingRow[BelvivexTerms.FloatAccount.Balance] = Math.Abs(openingBal).ToString(BelvivexTerms.Common.AmountFormat);
                    openingRow[BelvivexTerms.Report.BalanceStatus] = openingBal > 0 ? BelvivexTerms.Common.DebtorLabel : openingBal < 0 ? BelvivexTerms.Common.CreditorLabel : BelvivexTerms.Common.Balanced;
                    dataTable.Rows.Add(openingRow);

                    foreach (var item in rawItems)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        // Each line moves the running balance by debit minus credit: from an
                        // opening 300, a line with credit 500 gives -200, shown as 200 with the
                        // creditor label.
                        cumulative += item.Debit - item.Credit;

                        var row = dataTable.NewRow();
                        row[BelvivexTerms.Common.Radif] = idx++;
                        row[BelvivexTerms.FloatAccount.ADocNum] = item.AccDocNumber;
                        row[BelvivexTerms.Common.Date] = Utilities.Helpers.DateTimeHelper.ToPersianDate(item.AccDocDate);
                        row[BelvivexTerms.Common.Description] = item.AccDocDescription;
                        row[BelvivexTerms.FloatAccount.TotalDebtsSubscriber] = item.Debit;
                        row[BelvivexTerms.FloatAccount.TotalDebtorsSubscriber] = item.Credit;
                        row[BelvivexTerms.FloatAccount.Balance] = Math.Abs(cumulative).ToString(BelvivexTerms.Common.AmountFormat);
                        row[BelvivexTerms.Report.BalanceStatus] = cumulative > 0 ? BelvivexTerms.Common.DebtorLabel : cumulative < 0 ? BelvivexTerms.Common.CreditorLabel : BelvivexTerms.Common.Balanced;
                        dataTable.Rows.Add(row);
                    }

                    cancellationToken.ThrowIfCancellationRequested();
                    FrmMain.SetProgressStatus(BelvivexTerms.Report.FinalizingDisplay);

                    // Period totals cover only the listed rows, after the date and search filters,
                    // and exclude the opening balance; the closing balance equals opening plus
                    // these debits minus these credits.
                    var periodDebit = rawItems.Sum(x => x.Debit);
                    var periodCredit = rawItems.Sum(x => x.Credit);

                    cancellationToken.ThrowIfCancellationRequested();

                    // Checked again because the table build can take long enough for the form to
                    // close.
                    if (!IsDisposed)
                    {
                        FrmMain.SetProgressStatus(BelvivexTerms.Report.BindingGrid);
                        // Columns are sized only after binding, since the grid's columns come from
                        // the bound DataTable.
                        BindGridData(dataTable);

                        ConfigureDataGridView(DgvPersonProfile);
                        AdjustColumnWidths(DgvPersonProfile);

                        // periodInfo stays empty when neither date bound parsed.
                        var periodInfo = BelvivexTerms.General.Empty;
                        if (period.From.HasValue && period.To.HasValue) periodInfo = BelvivexTerms.Common.FromDateLabel + Utilities.Helpers.DateTimeHelper.ToPersianDate(period.From.Value) + BelvivexTerms.Common.RangeSeparator + Utilities.Helpers.DateTimeHelper.ToPersianDate(period.To.Value);
                        else if (period.From.HasValue) periodInfo = BelvivexTerms.Common.FromDateLabel + Utilities.Helpers.DateTimeHelper.ToPersianDate(period.From.Value);
                        else if (period.To.HasValue) periodInfo = BelvivexTerms.Common.ToDateLabel + Utilities.Helpers.DateTimeHelper.ToPersianDate(period.To.Value);

                        var openingStatus = openingBal > 0 ? BelvivexTerms.Common.DebtorLabel : openingBal < 0 ? BelvivexTerms.Common.CreditorLabel : BelvivexTerms.Common.Balanced;
                        var closingStatus = cumulative > 0 ? BelvivexTerms.Common.DebtorLabel : cumulative < 0 ? BelvivexTerms.Common.CreditorLabel : BelvivexTerms.Common.Balanced;

                        // The summary repeats the opening and closing balances as absolute values
                        // with their status labels, together with the transaction count and the
                        // period totals.
                        LblSummary.Text =
                            $"{BelvivexTerms.Report.ProfileSummaryPrefix}{person.Name}{BelvivexTerms.General.Space}{periodInfo}{BelvivexTerms.General.LineSeparator}" +
                            $"{BelvivexTerms.Report.TransactionCountLabel}{rawItems.Count.ToString(BelvivexTerms.Common.AmountFormat)}{BelvivexTerms.Report.TransactionCountSuffix}" +
                            $"{BelvivexTerms.Report.OpeningBalanceSummaryLabel}{Math.Abs(openingBal).ToString(BelvivexTerms.Common.AmountFormat)}{BelvivexTerms.General.Space}{openingStatus}{BelvivexTerms.General.LineSeparator}" +
                            $"{BelvivexTerms.Report.TotalDebitLabel}{periodDebit.ToString(BelvivexTerms.Common.AmountFormat)}{BelvivexTerms.General.LineSeparator}" +
                            $"{BelvivexTerms.Report.TotalCreditLabel}{periodCredit.ToString(BelvivexTerms.Common.AmountFormat)}{BelvivexTerms.General.LineSeparator}" +
                            $"{BelvivexTerms.Report.ClosingBalanceLabel}{Math.Abs(cumulative).ToString(BelvivexTerms.Common.AmountFormat)}{BelvivexTerms.General.Space}{closingStatus}";
                        LblSummary.Visible = true;
                    }
                }
            }
            catch (OperationCanceledException) {}
            catch (Exception ex)
            {
                // Any other failure is both shown to the user and logged; cancellation from a
                // newer load or a closed form is swallowed silently by the catch above.
                if (!IsDisposed) { CustomMessageBox.Show(BelvivexTerms.Report.ErrorMsg + ex.Message, BelvivexTerms.General.Error, MessageBoxButtons.OK, MessageBoxIcon.Error); }
                AppLogger.LogError(ex, BelvivexTerms.Report.PrsLoadException);
            }
            finally
            {
                // Only the call that still owns _cts restores the UI, so a superseded call does
                // not re-enable the grid or hide the progress bar while the newer load is still
                // running.
                if (_cts == cts)
                {
                    _cts = null;
                    if (!IsDisposed)
                    {
                        DgvPersonProfile.Enabled = true;
                        Cursor = Cursors.Default;
                    }
                    FrmMain.ShowMarqueeProgress(false, BelvivexTerms.General.Empty);
                }
                // The source is disposed whether or not this call still owns it; a superseded
                // call's source was already cancelled and replaced in _cts by the newer call.
                cts.Dispose();
            }
        }
    }
}
