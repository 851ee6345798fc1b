/*
 * Handles grid actions on the tax invoice list: deleting selected invoices, refreshing their
 * approval status from the tax service, opening the inbox dialog, and the first load of the list.
 * The delete and status paths share one pattern: ConfirmBusy gates entry, the selection is
 * validated against the grid's bound view models, ShowBusy returns a cancellation token that is
 * checked between steps, and HideBusy runs in a finally block. Both reload the grid through
 * LoadInvoicesAsync before reporting a result, so the list matches the stored data even when some
 * operations failed. LoadTaxCodesAsync sets the date filter and binds the grid.
 */
#nullable enable
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Forms.Common;
using TaxCollectData.Library.Abstraction.Clients;

using Belvivex.App.Modules.TaxModule.Configs;
using Microsoft.Extensions.DependencyInjection;
using System.Linq;
using Belvivex.App.Dtos;
using Belvivex.App.Modules.TaxModule.Enums;
using Belvivex.App.Modules.TaxModule.ViewModels;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using TaxCollectData.Library.Dto;

namespace Belvivex.App.Modules.TaxModule.Forms
{
    public partial class FrmTaxInvoiceList : BaseForm
    {
        private async Task DeleteSelectedInvoicesAsync()
        {
            // Leaves before any selection is read when ConfirmBusy returns false.
            if (!ConfirmBusy(Lx.Xn, Lx.bDD))
                return;
            var selectedIds = GetSelectedInvoiceIds();
            if (selectedIds.Count == 0)
            {
                DialogHelper.ShowWarning(Lx.bcX, Lx.sj);
                return;
            }

            // Only status ids 1, 4 and 5 may be deleted; a single selected row with any other id
            // blocks the whole delete, with no partial deletion.
            var deletableStatuses = new[] { 1, 4, 5 };
            var invalidRows = new System.Collections.Generic.List<TaxInvoiceListViewModel>();

            foreach (DataGridViewRow row in _dgvInvoices.SelectedRows)
            {
                // Rows not bound to a TaxInvoiceListViewModel are skipped here, so they never
                // block the delete.
                if (row.DataBoundItem is TaxInvoiceListViewModel invoice)
                {
                    if (!deletableStatuses.Contains(invoice.SendStatusId))
                    {
                        invalidRows.Add(invoice);
                    }
                }
            }

            if (invalidRows.Count > 0)
            {
                var invalidNumbers = string.Join(Lx.Ec, invalidRows.Select(i => i.InvoiceNumber));
                DialogHelper.ShowWarning(
                    Lx.bDd + invalidNumbers,
                    Lx.Fu);
                return;
            }

            // A second pass counts status-4 rows for the confirmation text; for example, five
            // selected ids with two at status 4 produce the longer message with 5 and 2.
            var sentInvoicesCount = 0;
            foreach (DataGridViewRow row in _dgvInvoices.SelectedRows)
            {
                if (row.DataBoundItem is TaxInvoiceListViewModel invoice && invoice.SendStatusId == 4)
                {
                    sentInvoicesCount++;
                }
            }

            string confirmMessage;
            if (sentInvoicesCount > 0)
            {
                confirmMessage =
                    Lx.bDE +
                    selectedIds.Count +
                    Lx.bDe +
                    Lx.BoO +
                    sentInvoicesCount +
                    Lx.bDF +
                    Lx.bDf;
            }
            else
            {
                confirmMessage = Lx.bDG + selectedIds.Count + Lx.bCv;
            }

            if (!DialogHelper.ShowQuestion(confirmMessage, Lx.BaY))
                return;

            // The token is only checked before the service call, so a cancel cannot interrupt a
            // delete already under way.
            var cancellationToken = ShowBusy(Lx.bDg + selectedIds.Count + Lx.bDH, true);

            try
            {
                // A cancel counts only before the delete starts; once invoices are removed, the
                // list is reloaded and the result shown.
                cancellationToken.ThrowIfCancellationRequested();
                var result = await _taxInvoiceService.DeleteInvoicesAsync(selectedIds);

                // Reloading comes before the result dialogs, so rows that were deleted disappear
                // even when other rows failed.
                await LoadInvoicesAsync(false);

                if (result.HasErrors)
                {
                    // Per-row error messages are joined into one warning together with the deleted
                    // and failed counts.
                    var errorDetails = string.Join(Lx.Ec, result.Errors.Select(e => e.ErrorMessage));
                    DialogHelper.ShowWarning(
                        Lx.bDh +
                        Lx.bCi + result.DeletedCount + Lx.Ec +
                        Lx.Gv + result.ErrorCount + Lx.Ue + Lx.bDI + errorDetails,
                        Lx.bDi);
                }
                else
                {
                    DialogHelper.ShowSuccess(result.DeletedCount + Lx.bDJ, Lx.mj);
                }
            }
            catch (OperationCanceledException)
            {
                // Reached only through the check before DeleteInvoicesAsync, so nothing has been
                // deleted at this point.
                DialogHelper.ShowInfo(Lx.bDj, Lx.sH);
            }
            catch (Exception ex)
            {
                // Any other failure is logged and shown; HideBusy still runs in the finally block.
                AppLogger.LogError(ex);
                DialogHelper.ShowError(Lx.bDK + ex.Message, Lx.Fu);
            }
            finally
            {
                HideBusy();
            }
        }

        private async Task SendSelectedInvoiceAsync()
        {
            if (!ConfirmBusy(Lx.NJ, Lx.bDL))
                return;

            var selectedInvoices = new System.Collections.Generic.List<TaxInvoiceListViewModel>();
            foreach (DataGridViewRow row in _dgvInvoices.SelectedRows)
            {
                if (row.DataBoundItem is TaxInvoiceListViewModel invoice)
                    selectedInvoices.Add(invoice);
            }

            if (selectedInvoices.Count == 0)
            {
                CustomMessageBox.Show(Lx.bcX, Lx.sj, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Invoices whose CanSend is false are dropped; if none remain the action stops, and if
            // some were dropped the user confirms going on with the rest, e.g. 5 selected and 3
            // valid gives skippedCount 2.
            var validInvoices = selectedInvoices.Where(invoice => invoice.CanSend).ToList();

            if (validInvoices.Count == 0)
            {
                CustomMessageBox.Show(Lx.bDl, Lx.Fu, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (validInvoices.Count < selectedInvoices.Count)
            {
                var skippedCount = selectedInvoices.Count - validInvoices.Count;
                var message =
                skippedCount + Lx.bDM +
                Lx.bDm +
                validInvoices.Count + Lx.bDN;

                if (CustomMessageBox.Show(message, Lx.Es, MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Question) != DialogResult.OK)
                    return;
            }

            var cancellationToken = ShowBusy(Lx.bDn + validInvoices.Count + Lx.bDH, false);

            try
            {
                // Queries the tax service once for the status of every valid TaxId; no invoice is
                // submitted here, only statuses are read and stored.
                var TaxApi = _taxApiService.GetTaxApi();
                var invoicesToSend = validInvoices.Select(x => x.TaxId).ToList();

                // فراخوانی API یکباره (استعلام از سایت مالیات)
                FrmMain.UpdateProgress(10, Lx.bDO);
                cancellationToken.ThrowIfCancellationRequested();
                var statusResponses = await TaxApi.InquiryInvoiceStatusAsync(invoicesToSend);
                cancellationToken.ThrowIfCancellationRequested();

                // An empty or null reply ends the action without touching stored statuses; the
                // finally block still hides the busy state.
                if (statusResponses == null || statusResponses.Count == 0)
                {
                    CustomMessageBox.Show(Lx.bDo, Lx.sj, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                var refreshableStatuses = new[] { Lx.bDP, Lx.bDp, Lx.bDQ, Lx.bDq, Lx.bDR };
                var trackedUpdateTasks = new System.Collections.Generic.List<Task>();
                var updatedStatusCounts = new System.Collections.Generic.Dictionary<string, int>();
                var alreadySentCount = 0;
                var processed = 0;
                var total = validInvoices.Count;

                foreach (var invoice in validInvoices)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    // Responses are matched by Uid against TaxId; an invoice with no matching
                    // response gets a null status and falls to the Lx.bDr fallback.
                    var statusResponse = statusResponses.FirstOrDefault(x => x.Uid == invoice.TaxId);
                    var normalizedStatus = statusResponse?.InvoiceStatus?.Trim().ToUpperInvariant();

                    // The status is trimmed and upper-cased before Enum.TryParse, so the enum name
                    // text is stored on success; blank or unparseable values become Lx.bDr.
                    var approvalStatus = string.IsNullOrWhiteSpace(normalizedStatus)
                        ? Lx.bDr
                        : Enum.TryParse<TaxEnums.ApprovalStatus>(normalizedStatus, out var parsedStatus)
                            ? parsedStatus.ToString()
                            : Lx.bDr;

                    // A null stored status is replaced by Lx.Y, so the comparison below never sees
                    // null.
                    var previousStatus = invoice.ApprovalStatus ?? Lx.Y;
                    var shouldRefreshStatus = !string.IsNullOrWhiteSpace(previousStatus)
                                              && refreshableStatuses.Contains(previousStatus);

                    var isStatusChanged = !string.Equals(previousStatus, approvalStatus, StringComparison.Ordinal);

                    // An invoice is skipped only when its old status is in the refreshable list
                    // and unchanged; old statuses outside that list are always rewritten, even
                    // when equal.
                    if (shouldRefreshStatus && !isStatusChanged)
                    {
                        alreadySentCount++;
                        processed++;
                        continue;
                    }

                    // Updates are started without awaiting and run together until Task.WhenAll;
                    // updatedStatusCounts is keyed by the new status, so two invoices moving to
                    // the same status give it a count of 2.
                    trackedUpdateTasks.Add(_taxInvoiceService.UpdateApprovalStatusAsync(invoice.Id, approvalStatus));
                    updatedStatusCounts[approvalStatus] = updatedStatusCounts.GetValueOrDefault(approvalStatus) + 1;
                    processed++;

                    FrmMain.UpdateProgressWithPercent(processed, total, Lx.bDS);
                }

                if (trackedUpdateTasks.Count > 0)
                {
                    await Task.WhenAll(trackedUpdateTasks);
                }

                // Checked after all updates finished, so a cancel here keeps the written statuses
                // but skips the reload and the summary.
                cancellationToken.ThrowIfCancellationRequested();
                FrmMain.UpdateProgress(95, Lx.bDs);
                await LoadInvoicesAsync(false);

                // Counts server responses with a blank status, not invoices that had no matching
                // response.
                var missingCount = statusResponses.Count(x => string.IsNullOrWhiteSpace(x.InvoiceStatus));

                // The summary and its expandable details are built from the same counts, with the
                // raw responses added to the details.
                var MessageText = BuildResultMessage(validInvoices.Count, updatedStatusCounts, alreadySentCount,
                    missingCount);
                var details = BuildResultDetails(validInvoices.Count, updatedStatusCounts, alreadySentCount, missingCount,
                    statusResponses);

                CustomMessageBox.Show(
                    MessageText,
                    Lx.bDT,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information,
                    details);
            }
            catch (OperationCanceledException)
            {
                // A cancel can land after some statuses were already saved; the grid is not
                // reloaded on this path.
                CustomMessageBox.Show(Lx.bDt, Lx.bDU, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show(
                    Lx.bDu + ex.Message + Lx.bDV,
                    Lx.Fu,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    ex.ToString());
            }
            finally
            {
                HideBusy();
            }
        }

        private async Task ShowInboxInvoicesAsync()
        {
            if (!ConfirmBusy(Lx.vE, Lx.bDk))
                return;

            try
            {
                // A new helper is resolved for each call; after its dialog closes the list is
                // reloaded with true, and no busy state is shown for this action.
                var helper = Program.ServiceProvider.GetRequiredService<FrmInvoiceTransferHelper>();
                await helper.ShowDialogAsync(this);
                await LoadInvoicesAsync(true);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show(Lx.Gv + ex.Message, Lx.Fu, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private async Task LoadTaxCodesAsync()
        {
            if (!IsTaxModuleReady())
                return;

            // The Persian date string is read by position: characters 0 to 3 are the year and 5 to
            // 6 the month.
            var now = Belvivex.App.Utilities.Helpers.DateTimeHelper.ToPersianDate(DateTime.Now)!;
            var year = int.Parse(now.Substring(0, 4));
            // Rounds the month down to its quarter's first month: month 8 gives (7/3)*3+1 = 7,
            // month 12 gives 10, month 1 gives 1.
            var month = (int.Parse(now.Substring(5, 2)) - 1) / 3 * 3 + 1; // اولین ماه فصل کنونی
            // The start date is assembled from the year, a separator, the month formatted by
            // Lx.ej, and a day suffix.
            var firstDate = $"{year}{Lx.EU}{month.ToString(Lx.ej)}{Lx.eQ}";
            _filterPanel.TxtFromDate.Text = firstDate;
            _filterPanel.TxtToDate.Text = Belvivex.App.Utilities.Helpers.DateTimeHelper.ToPersianDate(Session.Current
                .FiscalYearEndDate);
            // The filter dates are set before loading, so LoadTaxDataAsync sees the current
            // quarter's range up to the fiscal year end.
            await LoadTaxDataAsync();
            OnTaxDataLoaded();

            // The grid is bound only after the data has loaded and OnTaxDataLoaded has run, and
            // FormatGrid is applied to the bound columns.
            _dgvInvoices.DataSource = _invoicesSource;
            FormatGrid();
        }
    }
}
