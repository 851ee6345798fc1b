/*
 * Handles the sale order form's actions for opening the linked person's work sheet, reordering
 * detail rows, saving after confirmation, and printing reports or barcodes. Both the row move and
 * the save recalculate grid totals through CalculateAndUpdateGridTotalsAsync. The save first
 * copies grid values into _order, validates it through the order service, then saves and writes
 * the returned id back into _order. Errors are logged and shown in dialogs instead of being
 * rethrown.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.ViewModels.Sp;
using Belvivex.App.Extensions;
using Belvivex.App.Modules.PrintModule.Forms;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.PrintModule.Utilities;
using Belvivex.App.Services;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.sp;

public partial class FrmSaleOrder : BaseForm
{
    public async Task OpenPersonWorkSheetAsync()
    {
        // Returns without querying when the form is disposed or no float account is set, meaning
        // an id of zero or less.
        if (IsDisposed || _order.PersonFloatAccountId <= 0)
            return;

        try
        {
            await using DBContext dbContext = await _dataService.CreateDbContextAsync();
            // Reads only PersonId without tracking. FirstOrDefaultAsync gives null when no account
            // matches, so that case and a zero id both take the error branch.
            long? personId = await dbContext.FloatAccounts
                .AsNoTracking()
                .Where(fa => fa.Id == _order.PersonFloatAccountId)
                .Select(fa => fa.PersonId)
                .FirstOrDefaultAsync();

            if (personId.HasValue && personId.Value > 0)
            {
                FormFactory.CreatePersonWorkSheetForm(personId.Value).Show();
            }
            else
            {
                DialogHelper.ShowError(Belvivex.Locale.Forms.ForSp.FrmForSp.cFf(), Belvivex.Locale.Forms.ForSp.FrmForSp.cFg());
            }
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, Belvivex.Locale.Forms.ForSp.FrmForSp.cFh());
            DialogHelper.ShowError(Belvivex.Locale.Forms.ForSp.FrmForSp.cFi() + ex.Message, Belvivex.Locale.Forms.ForSp.FrmForSp.cFg());
        }
    }

    public async Task MoveOrderDetailAsync(int sourceIndex, int destinationIndex)
    {
        // Out-of-range or equal indexes make the move a no-op, before any flag is set.
        if (sourceIndex < 0 || destinationIndex < 0)
            return;
        if (sourceIndex >= _orderDetails.Count || destinationIndex >= _orderDetails.Count)
            return;
        if (sourceIndex == destinationIndex)
            return;

        // Both flags stay set for the whole move and are cleared in the finally block, even when
        // an exception occurs.
        _isUpdatingGrid = true;
        _isHandlingGridAction = true;

        try
        {
            // List change events are off so the remove and the insert don't each refresh the grid,
            // and ResetBindings then refreshes it once. For example, moving index 3 to 0 removes
            // the item, inserts it at 0, and items 0 to 2 shift to 1 to 3.
            _orderDetailsBindingSource.RaiseListChangedEvents = false;
            _gridView.SuspendLayout();

            try
            {
                var item = _orderDetails[sourceIndex];
                _orderDetails.RemoveAt(sourceIndex);
                _orderDetails.Insert(destinationIndex, item);
                UpdateRowNumbers();
            }
            finally
            {
                _orderDetailsBindingSource.RaiseListChangedEvents = true;
                _orderDetailsBindingSource.ResetBindings(false);
                _gridView.ResumeLayout();
            }

            // Checks the row and column counts so that focusing the moved row cannot index past
            // the grid's rows or cells.
            if (destinationIndex < _gridView.Rows.Count && _gridView.Columns.Count > 0)
            {
                _gridView.CurrentCell = _gridView.Rows[destinationIndex].Cells[0];
            }

            await CalculateAndUpdateGridTotalsAsync();
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, Belvivex.Locale.Forms.ForSp.FrmForSp.cFj());
        }
        finally
        {
            _isHandlingGridAction = false;
            _isUpdatingGrid = false;
        }

        // Runs after the finally block, so the summary is refreshed even when the move failed and
        // was logged.
        UpdateSummaryDisplay();
    }

    public async Task ConfirmAndSaveAsync()
    {
        if (!DialogHelper.ShowQuestion(Belvivex.Locale.Forms.ForSp.FrmForSp.cFk(), Belvivex.Locale.Forms.ForSp.FrmForSp.cFl()))
            return;
        // Reached only when the user confirms. The save button and OnSaveOrder are passed to
        // RunFullLockAsync together.
        await ButtonHelper.RunFullLockAsync(_toolbar!.BtnSave, OnSaveOrder);
    }

    private async Task ShowPrintSelectorAsync()
    {
        var reportResult = await _reportService.GetReportDataAsync(Name, _order.Id);

        // A null report result shows a message and opens no selector.
        if (reportResult == null)
        {
            CustomMessageBox.Show(Belvivex.Locale.Forms.ForSp.FrmForSp.cFm());
            return;
        }

        await FormDialogHelper.ShowDialogAsync(
        new FrmPrintSelector(
            _reportService,
            _dataService,
            Name,
            Text,
            reportResult,
            _order.Id),
        this);
    }

    private async Task PrintBarcodeAsync()
    {
        await ReportPrinter.ShowAsync(CreateBarcodeReport, Belvivex.Locale.Forms.ForSp.FrmForSp.cFn());
    }

    private async Task<(bool, long)> SaveOrderInternalAsync()
    {
        try
        {
            UpdateFullModelFromGrid();
            await CalculateAndUpdateGridTotalsAsync();
            await _orderService.ValidateOrderAsync(_order);

            // The second argument is the negation of _isManualSave.
            var (success, savedOrderId) = await _orderService.SaveOrderAsync(_order, !_isManualSave);
            if (success)
            {
                this.InvokeSafe(() =>
                {
                    DialogHelper.ShowInformation(Belvivex.Locale.Forms.ForSp.FrmForSp.cFp());
                });
                // The id is stored only on success, after the information dialog.
                _order.Id = savedOrderId;
            }

            return (success, savedOrderId);
        }
        catch (Exception ex)
        {
            this.InvokeSafe(() =>
            {
                DialogHelper.ShowError(Belvivex.Locale.Forms.ForSp.FrmForSp.cFq() + ex.Message, Belvivex.Locale.Forms.ForSp.FrmForSp.cFr());
            });
            AppLogger.LogError(ex, Belvivex.Locale.Forms.ForSp.FrmForSp.cFs() + _lblFormTitle.Text);
            // Any failure, including a validation exception, yields (false, 0).
            return (false, 0L);
        }
    }
}
