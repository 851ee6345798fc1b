/*
 * Runs the delete, edit and encash actions on the row selected in the check-pay grid, plus a
 * debounced live search. Each action reads the bound CheckPayListItemViewModel from
 * dataGrid.CurrentRow and stops when no row with a positive Id is selected. Delete and encash open
 * a pooled DbContext per call, ask the user to confirm, call checkPayService with that context,
 * and dispose it in a finally block. On success they reload the grid through LoadDataAsync while
 * the form is still open. Edit and delete first ask CanModifyCheckPayAsync; encash does not.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.ViewModels.Chk;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.chk.CheckPay
{
    public partial class FrmCheckPayList : BaseForm
    {
        /// <summary>
        /// Only delete warns when no row is selected; a non-positive Id, a refused modification
        /// check or a No answer end silently.
        /// </summary>
        private async Task DeleteSelectedCheckPayAsync()
        {
            if (this.dataGrid.CurrentRow?.DataBoundItem is not CheckPayListItemViewModel selectedRowViewModel)
            {
                CustomMessageBox.Show(ClientResource.PleaseSelectARecordMessage, ClientResource.TxtWarning, iconName: MessageBoxIcon.Warning);
                return;
            }
            long checkPayId = selectedRowViewModel.Id;
            if (checkPayId > 0)
            {
                if (await this.checkPayService.CanModifyCheckPayAsync(checkPayId))
                {
                    if (CustomMessageBox.Show(ClientResource.TxtDelConfMessage42, ClientResource.TxtDelConfKey19, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        try
                        {
                            Cursor.Current = Cursors.WaitCursor;
                            // The context is created inside the outer try, so a failure to create
                            // it is logged and shown like a failed delete.
                            var context = await this.PooledDbContextFactory.CreateDbContextAsync();
                            try
                            {
                                if (await this.checkPayService.DeleteCheckPayAsync(context, checkPayId))
                                {
                                    // The form can close while the delete is awaited, so both the
                                    // message and the reload are skipped on a disposed form.
                                    if (this.IsDisposed == false)
                                        CustomMessageBox.Show(ClientResource.DataDeletedSuccessfullyMessage1, ClientResource.DataDeletedSuccessfully, iconName: MessageBoxIcon.Information);

                                    if (this.IsDisposed == false)
                                        await this.LoadDataAsync();
                                }
                            }
                            finally
                            {
                                if (context != null)
                                    await context.DisposeAsync();
                            }
                        }
                        catch (Exception exception)
                        {
                            // Errors from the delete or the reload land here; the exception
                            // message is appended to the localized error text.
                            AppLogger.LogError(exception);
                            if (this.IsDisposed == false)
                                CustomMessageBox.Show($"{ClientResource.ErrorDuringDeletionProcessMessage}{exception.Message}", ClientResource.TxtError, iconName: MessageBoxIcon.Error);
                        }
                        finally
                        {
                            // Reset in finally so the wait cursor is cleared after errors and
                            // after success alike.
                            Cursor.Current = Cursors.Default;
                        }
                    }
                }
            }
        }

        private async Task EditSelectedCheckPayAsync()
        {
            if (this.dataGrid.CurrentRow?.DataBoundItem is CheckPayListItemViewModel selectedRowViewModel && selectedRowViewModel.Id > 0)
            {
                if (await this.checkPayService.CanModifyCheckPayAsync(selectedRowViewModel.Id))
                {
                    var checkPayForm = FormFactory.CreateCheckPayForm(selectedRowViewModel.Id, false, false);
                    // The print actions are reloaded whenever the dialog closes, whether or not
                    // the record was saved.
                    checkPayForm.FormClosed += (fsender, args) => this.UserCompanyBranchApplicationContext.ReloadCompanyBranchPrintActions();

                    await checkPayForm.ShowDialogAsync(this);
                }
            }
        }

        private async Task EncashSelectedCheckPayAsync()
        {
            if (this.dataGrid.CurrentRow?.DataBoundItem is not CheckPayListItemViewModel selectedRow || selectedRow.Id <= 0)
                return;

            long checkPayId = selectedRow.Id;
            // Unlike delete, this method catches nothing; exceptions reach the caller after the
            // context is disposed.
            var context = await this.PooledDbContextFactory.CreateDbContextAsync();
            try
            {
                // The related rows are loaded eagerly because the confirmation text reads the page
                // serial number from the check page.
                CheckPays? checkPays = await context.CheckPays
                    .Include(i => i.CheckPayDetails)
                    .Include(i => i.CheckPage)
                    .ThenInclude(t => t.CheckBook)
                    .ThenInclude(t => t.BankAccount)
                    .Where(w => w.Id == checkPayId).FirstOrDefaultAsync();
                if (checkPays == null)
                {
                    CustomMessageBox.Show(ClientResource.CheckPayNotFoundMessage, ClientResource.TxtError, iconName: MessageBoxIcon.Error);
                    return;
                }

                // The amount uses AppConstants.AmountFormat so the confirmation matches the grid's
                // amount formatting.
                string amountText = checkPays.Amount.ToString(AppConstants.AmountFormat);
                string confirmText = $"{ClientResource.TxtMessage_EncashConfirm}{ClientResource.TxtCheckPageSerialNo}{checkPays.CheckPage.PageSerialNo}" +
                    $"{ClientResource.TxtLineSeparator}{ClientResource.LessInformation_Amount}{amountText}{ClientResource.TxtReportCurrency}{AppSettingsHolder.GetCurrencyName()}";
                if (CustomMessageBox.Show(confirmText, ClientResource.Msg_ConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;

                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // The entity is passed with the same context that loaded it and dated now; the
                    // success message and reload only follow a true result on an open form.
                    if (await this.checkPayService.EncashCheckAsync(context, checkPays, checkPays.CheckBook.BankAccount.FloatAccountId, ClientResource.EncashCheckDescription, DateTime.Now)
                        && this.IsDisposed == false)
                    {
                        CustomMessageBox.Show(ClientResource.CheckEncashedSuccessfullyMessage);
                        await this.LoadDataAsync();
                    }
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            finally
            {
                if (context != null)
                    await context.DisposeAsync();
            }
        }

        /// <summary>
        /// Debounces typing: each call cancels the pending one and waits 300 ms, so typing "abc"
        /// quickly makes three calls but only the last one searches, for "abc".
        /// </summary>
        private async Task RunLiveSearchAsync()
        {
            // While suspended, text changes trigger no search at all.
            if (this.isLiveSearchSuspended)
                return;

            // The old source is cancelled before being disposed, so its pending delay ends and
            // that earlier call exits quietly.
            this.liveSearchCancellationTokenSource?.Cancel();
            this.liveSearchCancellationTokenSource?.Dispose();
            this.liveSearchCancellationTokenSource = new CancellationTokenSource();
            CancellationToken token = this.liveSearchCancellationTokenSource.Token;

            // Cancellation is the normal outcome for superseded calls, so
            // OperationCanceledException is swallowed; the token is not passed to LoadDataAsync.
            try
            {
                await Task.Delay(300, token);
                // Catches a cancel that arrives just as the delay finishes.
                token.ThrowIfCancellationRequested();

                await this.LoadDataAsync(this.searchToolbar.TxtLiveSearch.Text);
            }
            catch (OperationCanceledException)
            {
            }
        }
    }
}
