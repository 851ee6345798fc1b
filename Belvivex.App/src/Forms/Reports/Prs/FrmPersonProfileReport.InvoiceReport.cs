/*
 * Builds a receivables-maturity report for the selected person's float account and shows it in the
 * grid with a summary label. LoadPersonProfileReportAsync cancels any earlier load, locks the UI,
 * and queries type-1 invoices in the optional Persian date range together with each invoice's
 * active maturity calculation. It then reshapes the rows in memory, applies the live-search text,
 * sums the totals, and computes an amount-weighted average maturity. The rows are copied into a
 * DataTable for BindReportData, and the label is filled with account, period and totals. The
 * shared token-source field ensures that only the newest load restores the UI or reports errors.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Utilities.Logger;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Reports.Prs;

public partial class FrmPersonProfileReport : BaseForm
{
    /// <summary>
    /// Safe to call again while a load is running: the newer call cancels the older one, and the
    /// older one's results and UI changes are dropped.
    /// </summary>
    private async Task LoadPersonProfileReportAsync()
    {
        // A non-positive link id means no account is chosen, so the method shows a grid message
        // and leaves before creating a token source or locking controls.
        if (_personFloatAccountLinkId <= 0)
        {
            ShowGridMessage(ela.jfo.bnf(), dgvReport);
            return;
        }

        // Each run keeps its own source in a local variable, so the finally block can tell whether
        // a newer run has since replaced the field.
        _loadDocumentsInProgressCancellationTokenSource?.Cancel();
        CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        _loadDocumentsInProgressCancellationTokenSource = cancellationTokenSource;
        CancellationToken cancellationToken = cancellationTokenSource.Token;

        // The grid and control panel are disabled, and the old data is unbound, so the user cannot
        // start overlapping edits or see stale rows during the load.
        if (!IsDisposed)
        {
            dgvReport.Enabled = false;
            dgvReport.DataSource = null;
            grpControlPanel.Enabled = false;
            Cursor = Cursors.WaitCursor;
        }

        FrmMain.ShowMarqueeProgress(true, ela.jfo.bOq());

        // Yielding lets the UI message loop paint the disabled controls and marquee before the
        // database work begins.
        await Task.Yield();

        try
        {
            cancellationToken.ThrowIfCancellationRequested();

            // await using disposes the context when the try block ends, including on the early
            // returns further down.
            await using DBContext dbContext = await _dbContextFactory.CreateDbContextAsync(cancellationToken);

            DateTime? fromDate = null;
            DateTime? toDate = null;

            // A date box that fails to parse simply leaves that bound open, so an empty or invalid
            // field widens the range instead of raising an error.
            if (DateTimeHelper.TryParsePersianDateToGregorian(grpControlPanel.TxtFromDate.Text, out DateTime parsedFromDate))
            {
                fromDate = parsedFromDate;
            }

            if (DateTimeHelper.TryParsePersianDateToGregorian(grpControlPanel.TxtToDate.Text, out DateTime parsedToDate))
            {
                toDate = parsedToDate;
            }

            FrmMain.SetProgressStatus(ela.jfo.bOR());

            // The query is only composed here and runs at ToListAsync, so the optional date
            // filters added below become part of the same SQL statement.
            var invoices = dbContext.Invoices
                .AsNoTracking()
                .Where(singleInvoice =>
                    singleInvoice.InvoiceTypeId == 1 &&
                    singleInvoice.PersonFloatAccountId == _personFloatAccountLinkId);

            if (fromDate.HasValue)
            {
                // Both bounds are inclusive, because they compare with >= and <=.
                invoices = invoices.Where(singleInvoice => singleInvoice.DocDate >= fromDate.Value);
            }

            if (toDate.HasValue)
            {
                invoices = invoices.Where(singleInvoice => singleInvoice.DocDate <= toDate.Value);
            }

            // Each of the three settlement fields reads the first active maturity calculation on
            // its own. When there is none, the field takes its type's default, which later shows
            // up as zero amounts and days.
            var rows = await invoices.Select(singleInvoice => new
            {
                InvoiceId = singleInvoice.Id,
                InvoiceDocDate = singleInvoice.DocDate,
                InvoiceDocNo = singleInvoice.DocNo,
                WarehouseName = singleInvoice.Warehouse != null ? singleInvoice.Warehouse.Name : ela.jfo.Y(),
                ReceivableAmount = singleInvoice.PayableAmount,
                singleInvoice.PersonFloatAccountId,
                singleInvoice.MaturityDays,
                SettlementDocDate = singleInvoice.DocDate,
                SettlementDocNo = singleInvoice.DocNo,
                SettlementTotalAmount = singleInvoice.InvoiceMaturityCalculations
                    .Where(singleCalculation => singleCalculation.IsActive == true)
                    .Select(singleCalculation => singleCalculation.TotalAmount)
                    .FirstOrDefault(),
                SettlementMaturityDays = singleInvoice.InvoiceMaturityCalculations
                    .Where(singleCalculation => singleCalculation.IsActive == true)
                    .Select(singleCalculation => singleCalculation.MaturityDays)
                    .FirstOrDefault(),
                MaturityCalculationDate = singleInvoice.InvoiceMaturityCalculations
                    .Where(singleCalculation => singleCalculation.IsActive == true)
                    .Select(singleCalculation => singleCalculation.DocDate)
                    .FirstOrDefault()
            }).ToListAsync(cancellationToken);

            cancellationToken.ThrowIfCancellationRequested();

            // The form may have closed while the query was awaited; returning here still runs the
            // finally block.
            if (IsDisposed)
            {
                return;
            }

            FrmMain.SetProgressStatus(ela.jfo.bKH());

            // The rows are stored as dynamic objects, so members used later, such as
            // MaturitySettlementValue, are resolved at run time, and a misspelled name fails only
            // when that code runs.
            var detailedReport = new List<dynamic>();

            foreach (var singleRow in rows)
            {
                cancellationToken.ThrowIfCancellationRequested();

                // MaturitySettlementValue is days times amount, the weight used for the average.
                // For example, 30 days on 100 gives 3000.
                detailedReport.Add(new
                {
                    MaturitySettlementDocDate = DateTimeHelper.ToPersianDate(singleRow.SettlementDocDate),
                    MaturitySettlementDocNo = singleRow.SettlementDocNo,
                    WarehouseName = singleRow.WarehouseName,
                    MaturityCalculationDate = singleRow.MaturityCalculationDate != default
                        ? DateTimeHelper.ToPersianDate(singleRow.MaturityCalculationDate)
                        : ela.jfo.c(),
                    InvoicePayableAmount = singleRow.ReceivableAmount,
                    MaturitySettlementTotalAmount = singleRow.SettlementTotalAmount,
                    MaturitySettlementMaturityDays = singleRow.SettlementMaturityDays,
                    MaturitySettlementValue = (decimal)singleRow.SettlementMaturityDays * singleRow.SettlementTotalAmount,
                    InvoiceId = singleRow.InvoiceId,
                    PersonFloatAccountId = singleRow.PersonFloatAccountId
                });
            }

            cancellationToken.ThrowIfCancellationRequested();

            FrmMain.SetProgressStatus(ela.jfo.bhY());

            // Searching happens in memory on the formatted values, so a Persian date string or the
            // text of a number can match. An empty search keeps every row.
            string filterValue = grpControlPanel.TxtLiveSearch.Text.Trim();

            var filteredDetailedReport = detailedReport
                .Where(x =>
                    filterValue.Length == 0 ||

                    (x.MaturitySettlementDocDate?.Contains(filterValue, StringComparison.OrdinalIgnoreCase) == true) ||
                    (x.MaturitySettlementDocNo?.Contains(filterValue, StringComparison.OrdinalIgnoreCase) == true) ||
                    (x.WarehouseName?.Contains(filterValue, StringComparison.OrdinalIgnoreCase) == true) ||
                    (x.MaturityCalculationDate?.Contains(filterValue, StringComparison.OrdinalIgnoreCase) == true) ||

                    x.InvoicePayableAmount.ToString().Contains(filterValue, StringComparison.OrdinalIgnoreCase) ||
                    x.MaturitySettlementTotalAmount.ToString().Contains(filterValue, StringComparison.OrdinalIgnoreCase) ||
                    x.MaturitySettlementMaturityDays.ToString().Contains(filterValue, StringComparison.OrdinalIgnoreCase) ||
                    x.MaturitySettlementValue.ToString().Contains(filterValue, StringComparison.OrdinalIgnoreCase))
                .ToList();

            cancellationToken.ThrowIfCancellationRequested();

            // An empty result after filtering shows a grid message and returns, and the finally
            // block then unlocks the UI.
            if (filteredDetailedReport.Count == 0)
            {
                ShowGridMessage(ela.jfo.bOr(), dgvReport);
                return;
            }

            FrmMain.SetProgressStatus(ela.jfo.bOS());

            decimal sumOfMaturitySettlementValues = 0,
                sumOfMaturitySettlementAmounts = 0;
            decimal totalInvoicePayableAmount = 0,
                totalMaturitySettlementAmount = 0,
                totalRemainingAmount = 0;

            // All totals come from the filtered rows only, so the summary follows the live search.
            foreach (var row in filteredDetailedReport)
            {
                cancellationToken.ThrowIfCancellationRequested();

                sumOfMaturitySettlementValues += row.MaturitySettlementValue;
                sumOfMaturitySettlementAmounts += row.MaturitySettlementTotalAmount;
                totalInvoicePayableAmount += row.InvoicePayableAmount;
                totalMaturitySettlementAmount += row.MaturitySettlementTotalAmount;
                // Remaining amount per row is payable minus settled. For example, 500 payable and
                // 200 settled adds 300.
                totalRemainingAmount += row.InvoicePayableAmount - row.MaturitySettlementTotalAmount;
            }

            decimal averageDaysOfPurchasesMaturity = 0;

            // Guarding against a zero sum avoids division by zero; for example, when no row has an
            // active calculation, the average stays 0.
            if (sumOfMaturitySettlementAmounts > decimal.Zero)
            {
                // This is an amount-weighted average of maturity days. For example, rows (100, 30
                // days) and (300, 10 days) give (3000 + 3000) / 400 = 15.
                averageDaysOfPurchasesMaturity = sumOfMaturitySettlementValues / sumOfMaturitySettlementAmounts;
            }

            cancellationToken.ThrowIfCancellationRequested();

            FrmMain.SetProgressStatus(ela.jfo.bOT());

            // The account code and name are fetched for the summary label only. If no account
            // matches, the result is null and those parts of the label are left empty.
            var floatAccountInformation = await dbContext.FloatAccounts
                .AsNoTracking()
                .Where(singleFloatAccount => singleFloatAccount.Id == _personFloatAccountLinkId)
                .Select(singleFloatAccount => new
                {
                    singleFloatAccount.Code,
                    singleFloatAccount.Name
                })
                .FirstOrDefaultAsync(cancellationToken);

            cancellationToken.ThrowIfCancellationRequested();

            FrmMain.SetProgressStatus(ela.jfo.bOt());

            // The column keys defined here are reused as the indexers when rows are filled below,
            // so the two sets must stay in step.
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add(ela.jfo.BJ(), typeof(int));
            dataTable.Columns.Add(ela.jfo.aMV(), typeof(string));
            dataTable.Columns.Add(ela.jfo.iA(), typeof(string));
            dataTable.Columns.Add(ela.jfo.ZH(), typeof(string));
            dataTable.Columns.Add(ela.jfo.aTO(), typeof(string));
            dataTable.Columns.Add(ela.jfo.aTd(), typeof(decimal));
            dataTable.Columns.Add(ela.jfo.aTE(), typeof(decimal));
            dataTable.Columns.Add(ela.jfo.aTn(), typeof(decimal));
            dataTable.Columns.Add(ela.jfo.aTi(), typeof(decimal));
            dataTable.Columns.Add(ela.jfo.Iz(), typeof(long));
            dataTable.Columns.Add(ela.jfo.f(), typeof(long));

            // Row numbers start at 1 and follow the order of the filtered list.
            int rowNumber = 1;

            foreach (var row in filteredDetailedReport)
            {
                cancellationToken.ThrowIfCancellationRequested();

                DataRow dataRow = dataTable.NewRow();
                dataRow[ela.jfo.BJ()] = rowNumber++;
                dataRow[ela.jfo.aMV()] = row.MaturitySettlementDocDate;
                dataRow[ela.jfo.iA()] = row.MaturitySettlementDocNo;
                dataRow[ela.jfo.ZH()] = row.WarehouseName;
                dataRow[ela.jfo.aTO()] = row.MaturityCalculationDate;
                dataRow[ela.jfo.aTd()] = row.InvoicePayableAmount;
                dataRow[ela.jfo.aTE()] = row.MaturitySettlementTotalAmount;
                dataRow[ela.jfo.aTn()] = row.InvoicePayableAmount - row.MaturitySettlementTotalAmount;
                // Maturity days are converted to decimal to match the decimal type of their
                // column.
                dataRow[ela.jfo.aTi()] = Convert.ToDecimal(row.MaturitySettlementMaturityDays);
                dataRow[ela.jfo.Iz()] = row.InvoiceId;
                dataRow[ela.jfo.f()] = row.PersonFloatAccountId;
                dataTable.Rows.Add(dataRow);
            }

            cancellationToken.ThrowIfCancellationRequested();

            // The period text depends on which bounds parsed: both give a from–to phrase, one
            // gives a one-sided phrase, and neither keeps the value from ela.jfo.Y().
            string periodText = ela.jfo.Y();
            
            if (fromDate.HasValue && toDate.HasValue)
            {
                periodText = string.Concat(ela.jfo.aXv(), DateTimeHelper.ToPersianDate(fromDate.Value), ela.jfo.aIE(),
                    DateTimeHelper.ToPersianDate(toDate.Value));
            }
            else if (fromDate.HasValue)
            {
                periodText = string.Concat(ela.jfo.aXv(), DateTimeHelper.ToPersianDate(fromDate.Value));
            }
            else if (toDate.HasValue)
            {
                periodText = string.Concat(ela.jfo.aXW(), DateTimeHelper.ToPersianDate(toDate.Value));
            }

            // Binding is skipped if the form closed while the account query was awaited.
            if (!IsDisposed)
            {
                FrmMain.SetProgressStatus(ela.jfo.bOu());

                // BindReportData runs before the header and column helpers, because those helpers
                // act on the grid's columns after the table is bound.
                BindReportData(dataTable);
                ApplyPersianColumnHeaders(dgvReport);
                HideTechnicalColumns(dgvReport);

                lblResult.Text = string.Concat(ela.jfo.bOV(),
                    floatAccountInformation?.Code,
                    ela.jfo.ep(),
                    floatAccountInformation?.Name,
                    ela.jfo.Z(),
                    periodText,
                    ela.jfo.bnS(),
                    filteredDetailedReport.Count.ToString(ela.jfo.fF()),
                    ela.jfo.bOn(),
                    ela.jfo.bOv(),
                    totalInvoicePayableAmount.ToString(ela.jfo.fF()),
                    ela.jfo.gt(),
                    ela.jfo.bOW(),
                    totalMaturitySettlementAmount.ToString(ela.jfo.fF()),
                    ela.jfo.gt(),
                    ela.jfo.aXV(),
                    totalRemainingAmount.ToString(ela.jfo.fF()),
                    ela.jfo.gt(),
                    ela.jfo.bOw(),
                    Math.Round(averageDaysOfPurchasesMaturity, 2).ToString(),
                    ela.jfo.bNG());

                lblResult.Visible = true;
                lblResult.BringToFront();
            }
        }
        catch (OperationCanceledException)
        {
            // Ignore cancellation exceptions
        }
        catch (Exception exception)
        {
            // An error is shown to the user only if this run is still the current one and the form
            // is open. Otherwise it is only logged, so a superseded run cannot overwrite a newer
            // grid.
            if (!IsDisposed && ReferenceEquals(_loadDocumentsInProgressCancellationTokenSource,
                    cancellationTokenSource))
            {
                CustomMessageBox.Show(
                    string.Concat(ela.jfo.BNx(),
                        exception.Message),
                    ela.jfo.Fu(), MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                ShowGridMessage(ela.jfo.bOX(), dgvReport);
            }

            AppLogger.LogError(exception, ela.jfo.bOx());
        }
        finally
        {
            // Only the current run clears the field and unlocks the UI. A cancelled older run that
            // finishes late must not re-enable controls while a newer load is still running.
            if (ReferenceEquals(_loadDocumentsInProgressCancellationTokenSource, cancellationTokenSource))
            {
                _loadDocumentsInProgressCancellationTokenSource = null;

                if (!IsDisposed)
                {
                    dgvReport.Enabled = true;
                    grpControlPanel.Enabled = true;
                    Cursor = Cursors.Default;
                }

                FrmMain.ShowMarqueeProgress(false, ela.jfo.Y());
            }

            // The local source is disposed whether this run finished, failed or was superseded,
            // since no other code holds it after the field is cleared or replaced.
            cancellationTokenSource.Dispose();
        }
    }
}
