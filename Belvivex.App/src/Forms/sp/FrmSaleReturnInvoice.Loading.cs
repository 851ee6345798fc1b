/*
 * Loads a saved sale-return invoice into this form, shows customer and warehouse details, prepares
 * a new invoice and reorders grid rows. LoadInvoiceForEdit needs _currentInvoiceId set. It fetches
 * the invoice through _invoiceService, selects the customer and warehouse, keeps the warehouse id
 * in _currentInvoiceWarehouseId and fills _invoiceItems with one view model per detail. The two
 * selection handlers query a fresh context from _dbContextFactory and write labels on the UI
 * thread when called from another thread. MoveInvoiceItemAsync reorders _invoiceItems with binding
 * notifications paused, then renumbers rows and recalculates totals.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Data;
using static Belvivex.App.Utilities.Helpers.MessageBoxHelper;
using static Belvivex.Core.Constants.AppEnums;
using FastReport.Data;
using FastReport.Design;
using FastReport.Export.OoXML;
using FastReport.Export.PdfSimple;

namespace Belvivex.App.Forms.sp;

public partial class FrmSaleReturnInvoice : BaseForm
{
    // ====================================================================
    // ====================  بخش بارگذاری فاکتور (جدید)  ==================
    // ====================================================================

    private async Task LoadInvoiceForEdit()
    {
        try
        {
            // A missing, zero or negative id throws here; the catch below turns it into an error
            // message, so no items are loaded.
            if (!_currentInvoiceId.HasValue || _currentInvoiceId.Value <= 0)
            {
                throw new InvalidOperationException("شناسه فاکتور نامعتبر است.");
            }

            // دریافت فاکتور هدر + آیتم‌ها
            var invoice = await _invoiceService.LoadInvoiceAsync(_currentInvoiceId.Value);

            this.InvokeSafe(() => { cmbCustomer.SelectedValue = invoice.PersonFloatAccountId; });
            // The warehouse handler reads this field, not the combo's value, so it must hold the
            // loaded id.
            _currentInvoiceWarehouseId = invoice.WarehouseId;
            this.InvokeSafe(() => { cmbWarehouses.SelectedValue = invoice.WarehouseId; });

            _isLoadingData = true;
            try
            {
                this.InvokeSafe(() => { }); // اطمینان از اجرای صف UI

                // بارگذاری آیتم‌ها
                long rowNumber = 1;
                // Rows follow ascending detail Id, so details with ids 7, 3 and 9 become rows 1, 2
                // and 3 for ids 3, 7 and 9.
                foreach (var item in invoice.InvoiceDetails.OrderBy(i => i.Id))
                {
                    var viewModel = await _invoiceService.ConvertToViewModelAsync(item, rowNumber);
                    _invoiceItems.Add(viewModel);
                    rowNumber++;
                }
            }
            finally
            {
                // Cleared in finally so a failing conversion does not leave the loading flag set.
                _isLoadingData = false;
            }

            await UpdateButtonStatesAsync();
        }
        catch (Exception ex)
        {
            // The error is only shown, not rethrown, unlike in InitializeNewInvoice.
            this.InvokeSafe(() => MessageBoxHelper.ShowUnifiedMessage($"خطا در بارگذاری: {ex.Message}", icon: MessageBoxIcon.Error));
        }
    }

    private async Task CmbCustomer_SelectedIndexChanged()
    {
        // The lookup uses the current invoice header's account id, not the combo's value; zero or
        // less leaves the labels as they were.
        if (_currentInvoice.PersonFloatAccountId > 0)
        {
            using var dbContext = _dbContextFactory.CreateDbContext();
            var floatAccount = await dbContext.FloatAccounts
                .Include(fa => fa.Person)
                    .ThenInclude(p => p.Province)
                .Include(fa => fa.Person)
                    .ThenInclude(p => p.County)
                .FirstOrDefaultAsync(fa => fa.Id == _currentInvoice.PersonFloatAccountId)
                .ConfigureAwait(false);

            if (floatAccount is not null)
            {
                _currentCustomerFloatAccountId = floatAccount.Id;

                if (InvokeRequired)
                {
                    // BeginInvoke queues the label writes without waiting; both branches set the
                    // same four labels.
                    BeginInvoke(() =>
                    {
                        lblCode.Text = floatAccount.Code ?? "";
                        lblName.Text = floatAccount.Name ?? "";
                        // A null mobile number is formatted as an empty string, and the result is
                        // padded with a space on each side.
                        lblMobile.Text = $" {MobileNumberFormatter.Format(floatAccount.Person.MobileNumber ?? "")} ";
                        lblCounty.Text = floatAccount.Person.County?.Name ?? "";
                    });
                }
                else
                {
                    lblCode.Text = floatAccount.Code ?? "";
                    lblName.Text = floatAccount.Name ?? "";
                    lblMobile.Text = $" {MobileNumberFormatter.Format(floatAccount.Person.MobileNumber ?? "")} ";
                    lblCounty.Text = floatAccount.Person.County?.Name ?? "";
                }
            }
        }
    }

    private async Task CmbWarehouses_SelectedIndexChanged()
    {
        if (_currentInvoiceWarehouseId > 0)
        {
            await using var dbContext = _dbContextFactory.CreateDbContext();
            var warehouses = await dbContext.Warehouses
                .FirstOrDefaultAsync(fa => fa.Id == _currentInvoiceWarehouseId)
                .ConfigureAwait(false);

            if (warehouses is not null)
            {
                if (InvokeRequired)
                {
                    this.InvokeSafe(() =>
                    {
                        // Shows id and name joined by '#', so warehouse 4 named Main reads
                        // "4#Main".
                        txtWarehouseId.Text = $"{warehouses.Id}#{warehouses.Name}";
                    });
                }
                else
                {
                    txtWarehouseId.Text = $"{warehouses.Id}#{warehouses.Name}";
                }
            }
        }
    }

    private async Task InitializeNewInvoice()
    {
        try
        {
            // New invoices get a header for the stored warehouse with the SaleReturn type; other
            // invoices load the default template instead. Both then load the available items.
            if (_isNewInvoice)
            {
                await _invoiceService.FillInvoiceHeaderForNewInvoiceAsync(_currentInvoice, _currentInvoiceWarehouseId, InvoiceType.SaleReturn);
            }
            else
            {
                await LoadDefaultTemplateAsync();
            }

            await LoadAvailableItemsAsync();
        }
        catch (Exception ex)
        {
            this.InvokeSafe(() => MessageBoxHelper.ShowUnifiedMessage($"خطا در راه‌اندازی: {ex.Message}", icon: MessageBoxIcon.Error));
            // Rethrown after the message so the caller also sees the failure.
            throw;
        }
    }

    private async Task MoveInvoiceItemAsync(int fromIndex, int toIndex)
    {
        // Out-of-range or equal indexes return before any flag is set or the list is touched.
        if (fromIndex < 0 || toIndex < 0)
            return;

        if (fromIndex >= _invoiceItems.Count || toIndex >= _invoiceItems.Count)
            return;

        if (fromIndex == toIndex)
            return;

        // Both flags stay set for the whole move and are cleared in the outer finally, even when
        // the move fails and is only logged.
        _isMovingItem = true;
        _isLoadingData = true;
        try
        {
            try
            {
                dgvInvoiceItems.SuspendLayout();
                // Change events are paused so the grid does not redraw for both the remove and the
                // insert; the single ResetBindings below redraws it once.
                _invoiceItemsBindingSource.RaiseListChangedEvents = false;
                try
                {
                    var item = _invoiceItems[fromIndex];
                    // toIndex applies to the shortened list, so moving index 1 to 3 in A,B,C,D
                    // gives A,C,D,B.
                    _invoiceItems.RemoveAt(fromIndex);
                    _invoiceItems.Insert(toIndex, item);
                    RefreshRowNumbers();
                }
                finally
                {
                    _invoiceItemsBindingSource.RaiseListChangedEvents = true;
                    _invoiceItemsBindingSource.ResetBindings(false);
                    dgvInvoiceItems.ResumeLayout();
                }

                if (toIndex < dgvInvoiceItems.Rows.Count && dgvInvoiceItems.Columns.Count > 0)
                {
                    // The moved row's first cell is selected only when the grid has that row and
                    // at least one column.
                    dgvInvoiceItems.CurrentCell = dgvInvoiceItems.Rows[toIndex].Cells[0];
                }

                await UpdateButtonStatesAsync();
            }
            catch (Exception ex)
            {
                // A failed move is logged, not shown to the user.
                AppLogger.LogError(ex, $"{this.GetType().Name} | MoveInvoiceItemAsync");
            }
        }
        finally
        {
            _isLoadingData = false;
            _isMovingItem = false;
        }

        // Runs after the flags are cleared and also after a failed move.
        CalculateTotals();
    }
}
