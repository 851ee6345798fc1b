/*
 * Handles user input and loading for a sale invoice form. Load first fetches the invoice named by
 * _invoiceId (throwing if none is set), then sets up the grid, combo boxes, buttons, permissions,
 * handlers and settings, and finally fetches the next serial number; any failure shows an error
 * and closes the form. When the form is shown, it either fills the header of an invoice being
 * copied or viewed, or sets up a new one. The flags _isBusy, _isFillingDetails and _isSaving are
 * shared state: handlers return early while any of them is set, so clicks and row moves cannot run
 * during detail loading or saving.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
namespace Belvivex.App.Forms.sp
{
    public partial class FrmSaleInvoice : BaseForm
    {
        private async Task BtnDelete_ClickAsync()
        {
            // Returns before the button helper runs, so a delete is not started while another
            // operation holds the form.
            if (_isBusy) return;
            await ButtonHelper.RunSingleLockAsync(btnDelete, DeleteInvoiceAsync);
        }

        private async Task grdList_CellClickAsync(object? sender, DataGridViewCellEventArgs e)
        {
            if (_isFillingDetails || _isSaving || _isBusy) return;
            // Header clicks report an index of -1, and the count checks catch indices left over
            // after rows or columns were removed.
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (e.RowIndex >= grdList.Rows.Count) return;
            if (e.ColumnIndex >= grdList.Columns.Count) return;
            await DisplaySelectedRowAsync();
        }

        private async Task FrmInvoice_KeyDown(object? sender, KeyEventArgs e)
        {
            if (e.Alt && !_isBusy && !_isFillingDetails && !_isSaving)
            {
                if (grdList.CurrentRow == null) return;
                int currentRowIndex = grdList.CurrentRow.Index;
                // Alt+Up needs a row above and Alt+Down needs a row below. With 3 details, rows 0
                // and 1 can move down but row 2 cannot.
                if (e.KeyCode == Keys.Up && currentRowIndex > 0)
                {
                    // Handled must be set before the first await, because the caller has already
                    // finished processing the key by the time the rest of the method resumes.
                    e.Handled = true;
                    await MoveRow(currentRowIndex, currentRowIndex - 1);
                }
                else if (e.KeyCode == Keys.Down && currentRowIndex < _details.Count - 1)
                {
                    e.Handled = true;
                    await MoveRow(currentRowIndex, currentRowIndex + 1);
                }
            }
        }

        private async Task txtCode_KeyPressAsync(object? sender, KeyPressEventArgs e)
        {
            if (_isBusy) return;
            if (e.KeyChar == '\r')
            {
                // Set before the await for the same reason, so Enter is consumed instead of
                // reaching the text box.
                e.Handled = true;
                await OnAddInventory();
            }
        }

        private async Task FrmSaleInvoice_LoadAsync()
        {
            try
            {
                await PrepareLoadingAsync();
                InitializeGrid();
                InitializeComboBoxes();
                InitializeButtons();
                ApplyPermissions();
                AttachEventHandlers();
                ApplySettings();
                await GetNextSerialNo();
                FinishLoading();
            }
            catch (Exception ex)
            {
                DialogHelper.ShowError(LocalizedText.Current.ErrorOccurred() + ex.Message, LocalizedText.Current.ErrorTitle());
                Close();
            }
        }

        private async Task SetViewModeAsync(bool viewMode)
        {
            _isViewMode = viewMode;
            if (viewMode)
            {
                // _isInitializing is only set here, never cleared, and it sends the Shown handler
                // down the header-fill path instead of creating a new invoice.
                _isInitializing = true;
                Text = LocalizedText.Current.ViewInvoiceTitle();
            }
        }

        private async Task PrepareLoadingAsync()
        {
            try
            {
                // Failures in this method are rethrown, so the load sequence stops and the caller
                // shows them and closes the form.
                if (!_invoiceId.HasValue || _invoiceId.Value <= 0)
                    throw new InvalidOperationException(LocalizedText.Current.InvoiceNotSpecified());
                var data = await _invoiceService.LoadInvoiceAsync(_invoiceId.Value);
                this.InvokeSafe(() => _invoice = data);
                _warehouseId = data.WarehouseId;
                this.InvokeSafe(() => DisplayInvoiceHeader(data));
                // Blocks grid clicks and Alt row moves while _details is rebuilt, and the finally
                // block clears it even if a conversion throws.
                _isFillingDetails = true;
                try
                {
                    this.InvokeSafe(ClearDetails);
                    long lineNumber = 1;
                    foreach (var detail in data.InvoiceDetails.OrderBy(d => d.DetailId))
                    {
                        var detailViewModel = await _invoiceService.ConvertToViewModelAsync(detail, lineNumber);
                        _details.Add(detailViewModel);
                        lineNumber++;
                    }
                }
                finally
                {
                    _isFillingDetails = false;
                }
                // Runs after the flag is cleared, so the first row is shown once the list is
                // complete.
                await DisplaySelectedRowAsync();
            }
            catch (Exception)
            {
                throw;
            }
        }

        private async Task FrmSaleInvoice_Shown()
        {
            try
            {
                // Copy and view modes fill the header for the current warehouse, but only copying
                // outside view mode pulls in the source document.
                if (_isCopying || _isViewMode || _isInitializing)
                {
                    await _invoiceService.FillInvoiceHeaderForNewInvoiceAsync(
                        _invoice,
                        _warehouseId,
                        AppEnums.InvoiceType.Quot
                    );
                    if (_isCopying && !_isViewMode)
                    {
                        await CopySourceDocumentAsync();
                    }
                }
                else
                {
                    await InitializeNewInvoiceAsync();
                }
                await CompleteShownAsync();
            }
            catch (Exception ex)
            {
                // The dialog needs a window handle, and the exception is rethrown either way.
                if (IsHandleCreated)
                {
                    await this.InvokeAsync(() =>
                    {
                        DialogHelper.ShowError(LocalizedText.Current.ErrorOccurred() + ex.Message, LocalizedText.Current.ErrorTitle());
                    }, CancellationToken.None);
                }
                throw;
            }
        }
    }
}
