/*
 * Adds the tax invoice list form's toolbar actions. It checks the status of selected invoices with
 * the tax API by reference number and writes the mapped statuses back. It also reopens a sent but
 * unapproved invoice in the preparation form, loads the current row's detail lines and previews a
 * printed report. The inquiry uses StartLoading, a cancellation token checked between stages, and
 * StopLoading in its finally block, while the other actions run inside WithLoadingAsync. After an
 * inquiry or a resubmission, the list reloads from page 0 through LoadInvoicesAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.TaxModule.Services;
using Belvivex.Core.Data.Models;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Utilities.Helpers;
using TaxCollectData.Library.Abstraction.Models;
using TaxCollectData.Library.Dto;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Modules.TaxModule.ViewModels;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.TaxModule.Enums;
using static Belvivex.App.Modules.TaxModule.Enums.TaxEnums;

namespace Belvivex.App.Modules.TaxModule.Forms;

public partial class FrmTaxInvoiceList : BaseForm
{
    private void btnInquiry_Click(object? sender, EventArgs e)
    {
        // The task is discarded, so the handler returns at once and the inquiry goes on in the
        // background; the try block inside the method catches and logs its failures.
        _ = InquirySelectedInvoicesAsync();
    }

    private async Task InquirySelectedInvoicesAsync()
    {
        if (!ConfirmAction(AppResources.ConfirmInquiryMessage, AppResources.InquiryConfirmTitle))
        {
            return;
        }

        var selectedRows = GetSelectedInvoiceRows();

        if (selectedRows.Count == 0)
        {
            CustomMessageBox.Show(AppResources.SelectInvoiceForInquiry, AppResources.MessageTitle,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        // The API lookup is keyed by reference number, so rows without one cannot be inquired and
        // are dropped here.
        var validReferenceRows = selectedRows
            .Where(r => !string.IsNullOrWhiteSpace(r.ReferenceNumber))
            .ToList();

        if (validReferenceRows.Count == 0)
        {
            CustomMessageBox.Show(AppResources.NoSelectedInvoicesWithReferenceNumber, AppResources.WarningTitle,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        // Example: 5 rows selected and 3 with references gives skipCount 2; the message is "2" +
        // prefix + middle + "3" + suffix, and Cancel returns before any loading starts.
        if (validReferenceRows.Count < selectedRows.Count)
        {
            var skipCount = selectedRows.Count - validReferenceRows.Count;
            var proceedMessage =
                skipCount +
                AppResources.InquiryWillProceedWithValidReferencesPrefix +
                AppResources.InquiryWillProceedWithValidReferencesMiddle +
                validReferenceRows.Count +
                AppResources.InquiryWillProceedWithValidReferencesSuffix;

            var proceedResult = CustomMessageBox.Show(
                proceedMessage,
                AppResources.QuestionTitle,
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Question);

            if (proceedResult != DialogResult.OK)
            {
                return;
            }
        }

        // The token from StartLoading is checked between stages, and from this point StopLoading
        // in finally runs on every exit, including the early return for empty results.
        var cancellationToken = StartLoading(
            AppResources.InquiringInvoicesPrefix + validReferenceRows.Count + AppResources.InquiringInvoicesSuffix,
            false);

        try
        {
            FrmMain.UpdateProgress(10, AppResources.PreparingForInquiry);

            cancellationToken.ThrowIfCancellationRequested();

            var taxApi = TaxApiService.GetTaxApi();
            // Distinct sends a reference shared by two rows only once; the loop below still
            // matches both rows to the same result.
            var inquiryDto = new InquiryByReferenceNumberDto(
                validReferenceRows
                    .Select(r => r.ReferenceNumber!)
                    .Distinct()
                    .ToList());

            var inquiryResults = await taxApi.InquiryByReferenceIdAsync(inquiryDto);

            cancellationToken.ThrowIfCancellationRequested();

            // A null or empty response shows a notice and returns before any database write.
            if (inquiryResults is null || inquiryResults.Count == 0)
            {
                CustomMessageBox.Show(AppResources.NoInquiryResultsAvailable, AppResources.MessageTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Progress moves in fixed steps (10, 50, 60, 95), with the per-row loop reporting
            // processed out of total in between.
            FrmMain.UpdateProgress(50, AppResources.DisplayingInquiryResults);

            // The API results are shown to the user before any status is written to the database.
            var resultMessage = TaxApiService.DisplayInquiryResults(inquiryResults);
            var resultTitle =
                AppResources.InquiryResultTitlePrefix +
                inquiryResults.Count +
                AppResources.InquiryResultTitleSuffix;

            CustomMessageBox.Show(resultMessage, resultTitle);

            cancellationToken.ThrowIfCancellationRequested();

            FrmMain.UpdateProgress(60, AppResources.UpdatingStatusInDatabase);

            var updateTasks = new List<Task>();
            int updatedCount = 0, notFoundCount = 0, errorCount = 0;

            int totalRows = validReferenceRows.Count;
            int processedCount = 0;

            foreach (var row in validReferenceRows)
            {
                cancellationToken.ThrowIfCancellationRequested();

                // This is a linear search per row; a row with no result of the same ReferenceId
                // counts as not found and keeps its stored status.
                var inquiryResult = inquiryResults.FirstOrDefault(r => r.ReferenceId == row.ReferenceNumber);

                SendStatus? newSendStatus = null;

                if (inquiryResult is null)
                {
                    notFoundCount++;
                }
                else
                {
                    // Status is trimmed and upper-cased before it is compared with the resource
                    // constants, so those constants only match if stored in that form. A null
                    // Status gives null, falls to the default arm and is counted as an error, as
                    // is any unknown value. Both pending spellings map to SentWaitingForInquiry.
                    newSendStatus = inquiryResult.Status?.Trim().ToUpperInvariant()
                        switch
                    {
                        AppResources.InquiryStatusPending or AppResources.InquiryStatusPendingFa => SendStatus
                            .SentWaitingForInquiry,
                        AppResources.InquiryStatusSuccess => SendStatus.InquiryResultSuccess,
                        AppResources.InquiryStatusFailure => SendStatus.InquiryResultFailed,
                        AppResources.InquiryStatusNotFound => SendStatus.NotFound,
                        _ => (SendStatus?)null
                    };

                    if (!newSendStatus.HasValue)
                    {
                        errorCount++;
                    }
                }

                if (newSendStatus.HasValue)
                {
                    // Each row's update starts at once without awaiting, so the updates run
                    // together and are awaited as a group below. updatedCount counts updates
                    // queued, not confirmed; if any update fails, WhenAll throws into the general
                    // catch, and the summary and reload are skipped.
                    updateTasks.Add(TaxInvoiceService.UpdateSendStatusAsync([row.Id], (int)newSendStatus));
                    updatedCount++;
                }

                processedCount++;
                FrmMain.UpdateProgressWithPercent(processedCount, totalRows, AppResources.UpdatingInquiryStatus);
            }

            if (updateTasks.Count > 0)
            {
                await Task.WhenAll(updateTasks);
            }

            // Cancelling here only skips the reload and summary; the status writes already awaited
            // stay in the database.
            cancellationToken.ThrowIfCancellationRequested();

            FrmMain.UpdateProgress(95, AppResources.RefreshingInvoiceList);

            // Passing false skips SetLoadingState, because this flow's loading state came from
            // StartLoading and is ended by StopLoading in finally.
            await LoadInvoicesAsync(false);

            // Example: 3 updated, 1 not found and 0 errors builds prefix + updated label + "3" +
            // comma + not-found prefix + "1" + comma. Zero counts add no segment, and the message
            // always ends in a comma.
            var summaryMessage =
                AppResources.InquiryCompletedPrefix +
                AppResources.InquiryCompletedInvoicesUpdated +
                updatedCount +
                AppResources.PersianComma;

            if (notFoundCount > 0)
            {
                summaryMessage += AppResources.InquiryCompletedNotFoundPrefix + notFoundCount +
                                  AppResources.PersianComma;
            }

            if (errorCount > 0)
            {
                summaryMessage += AppResources.InquiryCompletedErrorPrefix + errorCount + AppResources.PersianComma;
            }

            CustomMessageBox.Show(summaryMessage, AppResources.CompleteTitle,
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (OperationCanceledException)
        {
            // This is reached from any ThrowIfCancellationRequested above; it only reports the
            // cancellation and rolls back nothing.
            CustomMessageBox.Show(AppResources.InquiryCancelled, AppResources.CancelledTitle,
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            CustomMessageBox.Show(AppResources.InquiryErrorPrefix + ex.Message + AppResources.InquiryErrorSuffix,
                AppResources.WarningTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
            StopLoading();
        }
    }

    /// <summary>
    /// Reloads the first page of the list. When showLoading is true, the loading state is set and
    /// then cleared in finally, so a failed page load does not leave it on.
    /// </summary>
    private async Task LoadInvoicesAsync(bool showLoading = true)
    {
        if (showLoading)
        {
            SetLoadingState(true);
        }

        try
        {
            await LoadInvoicesPageAsync(0);
        }
        finally
        {
            if (showLoading)
            {
                SetLoadingState(false);
            }
        }
    }

    private void btnCreateFile_Click(object? sender, EventArgs e)
    {
        string loadingMessage = AppResources.SubmitAgainLoading;
        _ = WithLoadingAsync(async () =>
        {
            if (!ConfirmAction(AppResources.ConfirmResubmitInvoice, AppResources.ResubmitConfirmTitle))
            {
                return;
            }

            try
            {
                var selectedRow = GetSelectedInvoiceRow();
                if (selectedRow == null)
                {
                    CustomMessageBox.Show(AppResources.SelectInvoiceFileCreation, AppResources.MessageTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // بررسی نتایج استعلام
                if (selectedRow.ApprovalStatus == ApprovalStatus.APPROVED.ToString() ||
                    selectedRow.ApprovalStatus == ApprovalStatus.SYSTEMIC_APPROVED.ToString())
                {
                    // ApprovalStatus is held as a string and compared with the enum names, so only
                    // an exact match blocks resubmission of an approved invoice.
                    DialogHelper.ShowWarning(AppResources.InvoiceApprovedResubmitBlocked, AppResources.WarningTitle);
                    return;
                }

                // بررسی اینکه فاکتور ارسال شده باشد
                if (selectedRow.SendStatusId != 1)
                {
                    DialogHelper.ShowWarning(
                        AppResources.InvoiceNotSentResubmitBlocked,
                        AppResources.WarningTitle);
                    return;
                }

                // A missing invoice returns silently, with no message to the user.
                TaxInvoices? invoice = await TaxInvoiceService.GetInvoiceByIdAsync(selectedRow.Id);
                if (invoice is null)
                {
                    return;
                }

                // The preparation form is resolved from the service provider on each click and
                // given the invoice before it is shown. The list is reloaded with its own loading
                // state once the dialog closes, whatever its result.
                var frmBsmi = Program.ServiceProvider.GetRequiredService<FrmTaxInvoicePrepration>();
                frmBsmi.SetInvoice(invoice);
                _ = await frmBsmi.ShowDialogAsync(this);
                await LoadInvoicesAsync();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show(AppResources.ErrorResubmittingInvoicePrefix + ex.Message,
                    AppResources.WarningTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }, loadingMessage, allowCancel: true);
    }
    private void btnShowDetails_Click(object? sender, EventArgs e)
    {
        string loadingMessage = AppResources.ReadingLoading;
        _ = WithLoadingAsync(async () =>
        {
            try
            {
                // The details grid is cleared first, so a missing selection or a failed load
                // leaves it empty instead of showing the previous invoice's lines. Failures here
                // are only logged and no message is shown.
                dgDetails.DataSource = null;
                // This reads the grid's current row, not the checked selection used by the other
                // actions, so it acts on whichever row has focus.
                if (dgList.CurrentRow is not null &&
                    dgList.CurrentRow.DataBoundItem is TaxInvoiceListViewModel selectedData)
                {
                    var result = await TaxInvoiceService.GetInvoiceDetailsAsync(selectedData.Id);
                    dgDetails.DataSource = result;
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
            }
        }, loadingMessage);
    }
    private void btnViewInvoice_Click(object? sender, EventArgs e)
    {
        string loadingMessage = AppResources.LoadingPrintInvoice;
        _ = WithLoadingAsync(async () =>
        {
            var selectedData = GetSelectedInvoiceRow();
            if (selectedData is null)
            {
                CustomMessageBox.Show(AppResources.NoRecordSelected, AppResources.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            try
            {
                var reportService = Program.ServiceProvider.GetRequiredService<IReportService>();
                // The context factory is passed to the report service so that it can create its
                // own database context for the report.
                var dbFactory = Program.ServiceProvider.GetRequiredService<IDbContextFactory<Belvivex.Core.Data.DBContext>>();

                ReportResult result = await reportService.PrintAndSaveReportAsync(selectedData.Id, dbFactory);

                // A preview only opens when the report both succeeded and produced a document; any
                // other outcome shows the same not-found warning.
                if (result.Success && result.ReportDocument != null)
                {
                    var frm = new FrmFactorPreview(result.ReportDocument);
                    _ = await frm.ShowDialogAsync(this);
                }
                else
                {
                    CustomMessageBox.Show(AppResources.NoInvoiceFoundForPreview, AppResources.WarningTitle);
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show(AppResources.ErrorShowingInvoice + ex.Message, AppResources.ErrorTitle);
            }
        }, loadingMessage);

    }
}
