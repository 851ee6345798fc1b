/*
 * Connects the sale order form's toolbar, quantity box and grid events to the form's
 * order-handling methods, and moves data between the `_order` entity, the header text boxes and
 * the `_details` row view models. Most handlers are skipped while `_suppressRowEvents`,
 * `_isInitializing` or `_isReadOnly` is set, so grid changes made by the code itself do not start
 * nested totalling or row edits. `SetupBindings` fills the header from `_order`, and
 * `SyncOrderHeaderFromUi` rebuilds `_order.OrderDetails` from the grid rows. Adding, deleting and
 * moving rows each end by re-totalling, with `TotalizeAsync` or `MoveSelectedRowAsync`.
 */
using System.ComponentModel;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Forms.sp;

public partial class FrmSaleOrder : BaseForm
{
    private void TxtQuantity_Enter(object? s, EventArgs e)
    {
        OnQuantityFieldEnter();
    }

    private void BtnSelection_Click(object? s, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => OnSelectionToolBtnClick());
    }

    private void TxtQuantity_Leave(object? s, EventArgs e)
    {
        OnQuantityFieldLeave();
    }

    private void BtnAdd_Click(object? s, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => OnAddRowAsync());
    }

    private void BtnInsert_Click(object? s, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => OnInsertToolBtnClick());
    }

    private void BtnDelete_Click(object? s, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => OnDeleteToolBtnClick());
    }

    private void BtnSave_Click(object? s, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => OnSaveToolBtnClick());
    }

    private void BtnHelp_Click(object? s, EventArgs e)
    {
        OnHelpToolBtnClick();
    }

    private void BtnSettings_Click(object? s, EventArgs e)
    {
        OnSettingsToolBtnClick();
    }

    private void BtnPrint_Click(object? s, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => OnPrintToolBtnClick());
    }

    private void BtnPreview_Click(object? s, EventArgs e)
    {
        OnPreviewToolBtnClick();
    }

    private void BtnPayment_Click(object? s, EventArgs e)
    {
        OnPaymentToolBtnClick();
    }

    private void BtnCancel_Click(object? s, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Re-totals after a user edit, but only for a cell whose indices fall inside the current grid;
    /// header cells (index -1) and events fired during setup or in read-only mode are ignored.
    /// </summary>
    private void GridView_CellEndEdit(object? s, DataGridViewCellEventArgs e)
    {
        if (_suppressRowEvents) return;
        if (_isInitializing) return;
        if (_isReadOnly) return;
        if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
        if (e.RowIndex >= _gridView.Rows.Count) return;
        if (e.ColumnIndex >= _gridView.Columns.Count) return;
        EventHandlerExtensions.RunSafe(() => TotalizeAsync());
    }

    private void GridView_UserDeletingRow(object? s, DataGridViewRowCancelEventArgs e)
    {
        // While rows are being changed by code or the form is loading, every user delete is
        // refused.
        if (_suppressRowEvents || _isInitializing)
        {
            e.Cancel = true;
            return;
        }

        // A null row or the new-row placeholder is left to the grid's default handling, without
        // cancelling.
        if (e.Row == null || e.Row.IsNewRow) return;

        if (e.Row.DataBoundItem is OrderDetailViewModel item)
        {
            // The flag is set so that grid events raised by `Remove` are ignored by the other
            // handlers; the `finally` clears it even if `Remove` throws.
            _suppressRowEvents = true;
            try { _gridBindingSource.Remove(item); } finally { _suppressRowEvents = false; }
            EventHandlerExtensions.RunSafe(() => TotalizeAsync());
            // The row is already gone from the binding source, so the grid must not delete another.
            e.Cancel = true;
            // The deletion was cancelled, so the grid will not raise `UserDeletedRow` for it, and
            // the row-change handling is called here instead.
            OnGridRowChanged();
        }
        else
        {
            // Rows not bound to an `OrderDetailViewModel` cannot be deleted.
            e.Cancel = true;
        }
    }

    private void GridView_UserDeletedRow(object? s, EventArgs e)
    {
        OnGridRowChanged();
    }

    private void GridView_BindingComplete(object? s, DataGridViewBindingCompleteEventArgs e)
    {
        // Binding during form load is skipped so row-change handling runs only after setup.
        if (_isInitializing) return;
        OnGridRowChanged();
    }

    private void GridView_KeyDown(object? s, KeyEventArgs e)
    {
        // Only Alt+Up and Alt+Down move rows. For example, Alt+Up on row 0 does nothing, and with
        // 3 rows Alt+Down on row 2 does nothing. `e.Handled` is set only when a move actually
        // starts.
        if (!e.Alt) return;
        if (_isReadOnly || _suppressRowEvents || _isInitializing) return;
        if (_gridView.CurrentRow == null) return;

        var rowIndex = _gridView.CurrentRow.Index;
        if (e.KeyCode == Keys.Up && rowIndex > 0)
        {
            e.Handled = true;
            EventHandlerExtensions.RunSafe(() => MoveSelectedRowAsync(rowIndex, rowIndex - 1));
        }
        else if (e.KeyCode == Keys.Down && rowIndex < _details.Count - 1)
        {
            e.Handled = true;
            EventHandlerExtensions.RunSafe(() => MoveSelectedRowAsync(rowIndex, rowIndex + 1));
        }
    }

    /// <summary>
    /// For a new order the dates, time and inserting user come from the clock and
    /// `Session.Current`, and the update fields stay blank. A saved order shows its stored values,
    /// with null text fields shown as empty.
    /// </summary>
    private void SetupBindings()
    {
        _docNoTextBox.Text = _order.DocNo?.ToString() ?? string.Empty;
        _docDateMaskedTextBox.Text = _isNew ? DateTimeHelper.ToPersianDate(DateTime.Now) : DateTimeHelper.ToPersianDate(_order.DocDate);
        _descriptionTextBox.Text = _order.Description ?? string.Empty;
        _orderNoTextBox.Text = _order.CustomField1 ?? string.Empty;
        _tenderNoTextBox.Text = _order.CustomField2 ?? string.Empty;
        _taxNoTextBox.Text = _order.CustomField3 ?? string.Empty;
        _insertUserTextBox.Text = _isNew ? Session.Current.UserName : _order.InsertedByNavigation?.Name ?? string.Empty;
        _updateUserTextBox.Text = _order.UpdatedByNavigation?.Name ?? string.Empty;
        _insertDateTextBox.Text = _isNew ? DateTimeHelper.ToPersianDate(DateTime.Now) : DateTimeHelper.ToPersianDate(_order.InsertServerDateTime);
        _insertTimeTextBox.Text = _isNew ? DateTime.Now.ToString("HH:mm:ss") : Convert.ToDateTime(_order.InsertServerDateTime).ToString("HH:mm:ss");
        _updateDateTextBox.Text = _isNew ? string.Empty : DateTimeHelper.ToPersianDate(_order.UpdateServerDateTime);
        _updateTimeTextBox.Text = _isNew ? string.Empty : Convert.ToDateTime(_order.UpdateServerDateTime).ToString("HH:mm:ss");
        _updateVersionTextBox.Text = _order.UpdateVersion.ToString();
    }

    /// <summary>
    /// Clears and refills `_order.OrderDetails` in grid order. A row that already has an
    /// `OriginalOrderDetail` reuses that entity; otherwise a new `OrderDetails` is created. The
    /// entity is then stored back on the view model, so calling this again updates the same objects
    /// instead of adding duplicates. Company, branch and fiscal year are always taken from the
    /// session, and `SortIndex` is taken from the row number.
    /// </summary>
    private void SyncOrderHeaderFromUi()
    {
        _order.OrderDetails.Clear();

        for (var i = 0; i < _details.Count; i++)
        {
            var viewModel = _details[i];
            var detail = viewModel.OriginalOrderDetail ?? new OrderDetails();

            detail.CompanyId = Session.Current.CompanyId;
            detail.BranchId = Session.Current.BranchId;
            detail.FiscalYearId = Session.Current.FiscalYearId;
            detail.OrderId = _order.Id;
            detail.ProductId = viewModel.ProductId;
            detail.UnitId = viewModel.UnitId;
            detail.MainUnitId = viewModel.MainUnitId;
            detail.Quantity = viewModel.Quantity;
            detail.UnitPrice = viewModel.UnitPrice;
            detail.Description = viewModel.Description;
            detail.DiscountPercent = viewModel.DiscountPercent;
            detail.DiscountAmount = viewModel.DiscountAmount;
            detail.TaxPercent = viewModel.TaxPercent;
            detail.TaxAmount = viewModel.TaxAmount;
            detail.CalculatedQuantity = viewModel.CalculatedQuantity;
            detail.Amount = viewModel.Amount;
            detail.TotalAmount = viewModel.TotalAmount;
            detail.SortIndex = viewModel.RowNumber;

            _order.OrderDetails.Add(detail);
            viewModel.OriginalOrderDetail = detail;
        }
    }

    /// <summary>
    /// Each selected product becomes a detail on `_order` and a row in `_details`. `TotalizeAsync`
    /// runs and `true` is returned even when the dialog is not confirmed.
    /// </summary>
    private async Task<bool> AddProductRowsAsync()
    {
        var selector = new FrmSpProductSelector(_warehouses, _prices, AppEnums.InvoiceType.Sale);
        if (await FormDialogHelper.ShowDialogAsync(selector, this) == DialogResult.OK)
        {
            try
            {
                // Row events are suppressed while rows are added, so each `_details.Add` does not
                // trigger handlers; the flag is cleared in `finally`.
                _suppressRowEvents = true;

                // New rows are numbered after the existing ones. For example, with 3 rows the
                // first selection gets 4 and the next gets 5.
                long counter = _details.Count + 1;
                foreach (var line in selector.SelectionResults)
                {
                    var detail = BuildOrderDetailFromSelection(line);
                    _order.OrderDetails.Add(detail);

                    var viewModel = await _mapper.ConvertToViewModelAsync(detail, counter);

                    // The unit, conversion rate and unit list chosen in the selector replace
                    // whatever the mapper produced.
                    viewModel.UnitName = line.UnitName;
                    viewModel.UnitId = line.UnitId;
                    viewModel.ConversionRate = line.ConversionRate;
                    viewModel.AvailableUnits = line.AvailableUnits.Select(u => new OrderUnitItem
                    {
                        UnitId = u.UnitId,
                        UnitName = u.UnitName,
                        ConversionRate = u.ConversionRate,
                        AveragePurchasePrice = u.AveragePurchasePrice,
                        LastPurchasePrice = u.LastPurchasePrice,
                        PriceListPurchasePrice = u.PriceListPurchasePrice
                    }).ToList();

                    _details.Add(viewModel);
                    counter++;
                }
            }
            finally
            {
                _suppressRowEvents = false;
            }
        }

        await TotalizeAsync();
        return true;
    }

    private async Task<bool> SaveAndCloseAsync()
    {
        // The second value from `SaveAsync` is not used; the form closes only when the save
        // succeeded.
        var (saved, _) = await SaveAsync();
        if (saved)
        {
            Close();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Uses the same guards as the Alt+Up shortcut, and returns a completed task when the row is
    /// already first or no row is current.
    /// </summary>
    private Task MoveSelectedRowUpAsync()
    {
        if (_isReadOnly || _suppressRowEvents || _isInitializing) return Task.CompletedTask;

        if (_gridView.CurrentRow == null) return Task.CompletedTask;

        var rowIndex = _gridView.CurrentRow.Index;
        if (rowIndex <= 0) return Task.CompletedTask;

        return MoveSelectedRowAsync(rowIndex, rowIndex - 1);
    }

    private Task MoveSelectedRowDownAsync()
    {
        if (_isReadOnly || _suppressRowEvents || _isInitializing) return Task.CompletedTask;

        if (_gridView.CurrentRow == null) return Task.CompletedTask;

        var rowIndex = _gridView.CurrentRow.Index;
        // The last row (index `_details.Count - 1`) cannot move down. For example, with 4 rows
        // only indices 0 to 2 move.
        if (rowIndex < 0 || rowIndex >= _details.Count - 1) return Task.CompletedTask;

        return MoveSelectedRowAsync(rowIndex, rowIndex + 1);
    }
}
