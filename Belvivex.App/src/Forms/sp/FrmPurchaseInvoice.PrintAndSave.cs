/*
 * Handles printing, saving, opening the linked float account and reordering detail rows for the
 * purchase invoice form. These methods share the form's _model, the _details list behind
 * _detailsBindingSource, the grid and the _isBusy, _isReordering and _isEditing flags with the
 * rest of the partial class. Printing looks up report data by form name and model id, then opens a
 * print selector. Saving first commits grid edits and syncs the details, then persists the model
 * and sets the editing state from the result.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.sp;
using Belvivex.App.Modules.PrintModule.Forms;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.PrintModule.Utilities;
using Belvivex.App.Services;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Constants;
using static Belvivex.Core.Constants.AppEnums;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Data;
using FastReport;
using FastReport.Export.PdfSimple;

namespace Belvivex.App.Forms.sp
{
    public partial class FrmPurchaseInvoice : BaseForm
    {
        #region --Print-Logic--

        private async Task ShowReportFormAsync()
        {
            // The report data is keyed by this form's Name and the current _model.Id. A null
            // result means no report is available, so the user sees a message and no dialog opens.
            var result = await _reportingService.GetReportDataAsync(this.Name, _model.Id);
            if (result == null)
            {
                CustomMessageBox.Show(ErrorMessages.PrintReportUnavailable);
                return;
            }
            await FormDialogHelper.ShowDialogAsync(new FrmPrintSelector(_reportingService, _dbFactory, this.Name,
                FormsTitle.GoodsOutWay, result, _model.Id), this);
        }

        private async Task AutoPrintAsync()
        { await ReportPrinter.ShowAsync(CreateReport, ErrorMessages.PrintVendorSettlementFailed); }

        #endregion

        #region --Event Handlers--

        #region Save/Print

        private async Task BtnSaveOnClickAsync()
        {
            // If the user declines, the method returns before the save button is locked or any
            // save work starts.
            if (!DialogHelper.ShowQuestion(ResourceMessages.ConfirmSave, MessageTitles.Question)) return;
            await ButtonHelper.RunFullLockAsync(_toolbar.BtnSave, SaveFormAsync);
        }

        #endregion Save/Print

        #region Float

        private async Task BtnFloatOnClickAsync()
        {
            // An id of zero or less means no float account is linked. The IsDisposed check stops
            // the query from running after the form has closed.
            if (IsDisposed || _model.PersonFloatAccountId <= 0) return;
            try
            {
                await using var context = await _dbFactory.CreateDbContextAsync();
                // Despite its name, this variable holds the account's PersonId. It is null when no
                // account row matches.
                var floatAccountId = await context.FloatAccounts
                    .AsNoTracking()
                    .Where(t => t.Id == _model.PersonFloatAccountId)
                    .Select(f => f.PersonId)
                    .FirstOrDefaultAsync();
                // A missing row and a person id of zero or less both show the same error.
                if (floatAccountId is null or <= 0)
                    DialogHelper.ShowError(ErrorMessages.FloatAccountNotFound, MessageTitles.Error);
                else
                    FormFactory.CreatePersonWorkSheetForm(floatAccountId.Value).Show();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, ErrorMessages.FloatAccountLoadError);
                DialogHelper.ShowError(ErrorMessages.FloatAccountLoadError + ex.Message,
                                       MessageTitles.Error);
            }
        }

        #endregion

        #endregion

        #region --Helper Methods--

        private async Task MoveRowAsync(int fromIndex, int toIndex)
        {
            // Invalid or no-op moves return here, before any flags are set or buttons are
            // refreshed.
            if (fromIndex < 0 || toIndex < 0) return;
            if (fromIndex >= _details.Count || toIndex >= _details.Count) return;
            if (fromIndex == toIndex) return;

            _isBusy = true;
            _isReordering = true;
            try
            {
                try
                {
                    _gridLookup.SuspendLayout();
                    // List-change events are paused so the remove and insert cause a single reset
                    // instead of two grid refreshes. For example, moving index 0 to 2 in [A,B,C,D]
                    // gives [B,C,D] after the remove and [B,C,A,D] after the insert.
                    _detailsBindingSource.RaiseListChangedEvents = false;
                    try
                    {
                        var item = _details[fromIndex];
                        _details.RemoveAt(fromIndex);
                        _details.Insert(toIndex, item);
                        RenumberRows();
                    }
                    finally
                    {
                        _detailsBindingSource.RaiseListChangedEvents = true;
                        _detailsBindingSource.ResetBindings(false);
                        _gridLookup.ResumeLayout();
                    }

                    // The moved row becomes current. The bounds check guards against the grid
                    // having fewer rows than the list.
                    if (toIndex < _gridLookup.Rows.Count && _gridLookup.Columns.Count > 0)
                        _gridLookup.CurrentCell = _gridLookup.Rows[toIndex].Cells[0];

                    await SyncDetailsAsync();
                }
                catch (Exception ex)
                {
                    // Failures are only logged. The finally block still clears both flags.
                    AppLogger.LogError(ex, "[UI] MoveRow");
                }
            }
            finally
            {
                _isReordering = false;
                _isBusy = false;
            }
            // This runs after the flags are cleared, so the buttons see the form as idle.
            UpdateButtonState();
        }

        #endregion

        #region --Database Operations--

        private async Task<(bool Success, long Id)> SaveAsync()
        {
            try
            {
                // Committing the pending cell edit before syncing makes sure the last typed value
                // reaches the model.
                CommitGridEdit();
                await SyncDetailsAsync();
                var (success, id, error) = await _invoiceLogic.SaveInvoiceAsync(_model, InvoiceType.InWayGoods, !_isNotating);

                if (success)
                {
                    this.InvokeSafe(() =>{ _isEditing = false; UpdateButtonState(); });
                    // Storing the returned id lets later print lookups use the saved invoice.
                    _model.Id = id;
                    return (true, id);
                }
                else
                {
                    this.InvokeSafe(() => { 
                        _isEditing = true; UpdateButtonState();
                    });
                    return (false, 0);
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, ErrorMessages.InvoiceSaveFailed + _gridTitle.Text);
                // Without this check, the UI update would run against a disposed form. Otherwise
                // the form stays in editing mode so the user can retry.
                if (!this.IsDisposed)
                    this.InvokeSafe(() => { _isEditing = true; UpdateButtonState(); });
                return (false, 0);
            }
        }

        #endregion
    }
}
