/*
 * Reorders invoice detail rows, opens the supplier's worksheet, prints and saves a purchase-return
 * invoice. MoveRowAsync moves one entry of _invoiceDetails with list-change events muted, then
 * rebinds the grid once and recalculates totals. The worksheet lookup reads the PersonId of the
 * invoice's float account through a short-lived, no-tracking context. Saving asks for confirmation
 * and runs SaveToDbAsync with the save button locked. DoSaveToDbAsync commits pending grid edits
 * and totals before passing the invoice to the invoice service.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Forms;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.PrintModule.Utilities;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.sp
{
    public partial class FrmPurchaseReturnInvoice : BaseForm
    {
        #region اسکرول افقی موس
        private async Task MoveRowAsync(int majorIndex, int minorIndex)
        {
            // Negative, out-of-range or equal indexes return without any change. For example, with
            // details A,B,C, MoveRowAsync(0,2) removes A and inserts it at 2, giving B,C,A.
            if (minorIndex < 0 || majorIndex < 0) return;
            if (minorIndex >= _invoiceDetails.Count || majorIndex >= _invoiceDetails.Count) return;
            if (majorIndex == minorIndex) return;

            // Both flags stay set until the outer finally block, even when the move throws.
            _swapInProgress = true;
            _isScrolling = true;

            try
            {
                dgvDetails.SuspendLayout();
                // With events off, the removal and the insertion raise no separate list updates.
                // ResetBindings in the finally block refreshes the grid once and still runs if the
                // move fails.
                _detailsBindingSource.RaiseListChangedEvents = false;
                try
                {
                    var item = _invoiceDetails[majorIndex];
                    _invoiceDetails.RemoveAt(majorIndex);
                    _invoiceDetails.Insert(minorIndex, item);
                    UpdateTotals();
                }
                finally
                {
                    _detailsBindingSource.RaiseListChangedEvents = true;
                    _detailsBindingSource.ResetBindings(false);
                    dgvDetails.ResumeLayout();
                }

                // The grid row count is checked before the moved row's first cell is selected.
                if (minorIndex < dgvDetails.Rows.Count && dgvDetails.Columns.Count > 0)
                    dgvDetails.CurrentCell = dgvDetails.Rows[minorIndex].Cells[0];

                await CalculateItemTotal();
            }
            catch (Exception ex)
            {
                // Failures are only logged and are not shown to the user.
                AppLogger.LogError(ex, RS.Persian.FrmPurchaseReturnInvoice_SelectedRow_MouseWheel);
            }
            finally
            {
                _isScrolling = false;
                _swapInProgress = false;
            }

            // Runs after the flags are cleared, whether or not the move succeeded.
            RefreshPagination();
        }
        #endregion
        private async Task DoShowPersonWorkSheetDialogAsync()
        {
            // Returns silently on a disposed form or an invoice without a float account id.
            if (IsDisposed || _invoice.PersonFloatAccountId <= 0) return;
            try
            {
                await using var tmpDb = await _dbFactory.CreateDbContextAsync();
                var personId = await tmpDb.FloatAccounts.AsNoTracking()
                    .Where(a => a.Id == _invoice.PersonFloatAccountId)
                    .Select(a => a.PersonId)
                    .FirstOrDefaultAsync();

                // A missing account or a null or non-positive PersonId reports that the person was
                // not found.
                if (personId == null || personId <= 0)
                    DialogHelper.ShowError(RS.Persian.FrmPurchaseReturnInvoice_DoShowPersonWorkSheetDialogAsync_NotFoundPerson, this.Name);
                else
                {
                    // The worksheet is shown modeless, and the form continues without waiting for
                    // it.
                    FormFactory.CreatePersonWorkSheetForm(personId.Value).Show();
                    return;
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, RS.Persian.FrmPurchaseReturnInvoice_personWorkSheetToolStripMenuItem_Click);
                DialogHelper.ShowError(string.Concat(RS.Persian.FrmPurchaseReturnInvoice_personWorkSheetToolStripMenuItem_Click_Error, ex.Message), this.Name);
            }
        }

        private async Task DoShowQuickPrintAsync()
        {
            var reportResult = await _reportService.GetReportDataAsync(this.Name, _invoice.Id);
            // Without report data a message is shown and the print selector is not opened.
            if (reportResult is null) { CustomMessageBox.Show(RS.Persian.FrmPurchaseReturnInvoice_quickPrintToolStripMenuItem_Click_NoReport); return; }
            await FormDialogHelper.ShowDialogAsync(
                new FrmPrintSelector(_reportService, _dbFactory, this.Name, RS.Persian.FrmPrintSelector_QuickPrint, reportResult, _invoice.Id), this);
        }

        private async Task DoPrintPreviewAsync()
        {
            // CreateReport is passed as a delegate, so ReportPrinter decides when the report is
            // built.
            await ReportPrinter.ShowAsync(() => CreateReport(), RS.Persian.FrmPurchaseReturnInvoice_printPreviewToolStripMenuItem_Click);
        }

        private async Task DoHandleSaveAsync()
        {
            if (DialogHelper.ShowQuestion(RS.Persian.FrmPurchaseReturnInvoice_BtnSave_Click_QuestionSave, RS.Persian.QuestionTitle))
                await ButtonHelper.RunFullLockAsync(_baseToolbar.BtnSave, SaveToDbAsync);
        }

        private async Task<(bool Success, long NewId)> DoSaveToDbAsync()
        {
            try
            {
                // Edits are ended first so a value still in an editing cell counts toward the
                // totals and is saved.
                EndGridEdit();
                await CalculateItemTotal();

                var (isComplete, newId, errorMessage) =
                    await _invoiceService.SaveInvoiceAsync(_invoice, AppEnums.InvoiceType.PurchaseReturn, !_isPacked);

                if (isComplete)
                {
                    ControlExtensions.InvokeSafe(this, () => CustomMessageBox.Show(RS.Persian.SaveSuccess));
                    // The id is stored on the invoice only on success. Every failure path returns
                    // 0.
                    _invoice.Id = newId;
                    return (true, newId);
                }

                ControlExtensions.InvokeSafe(this, () => CustomMessageBox.Show(errorMessage));
                return (false, 0);
            }
            catch (Exception ex)
            {
                ControlExtensions.InvokeSafe(this, () => CustomMessageBox.Show(ex.Message));
                // The log entry includes the control code text to identify the invoice.
                AppLogger.LogError(ex, RS.Persian.ErrorSave_Access + _txtControlCode.Text);
                return (false, 0);
            }
        }
    }
}
