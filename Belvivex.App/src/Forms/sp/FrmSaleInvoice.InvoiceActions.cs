/*
 * Implements the sale invoice form's toolbar actions: adding inventory items to the invoice,
 * starting a new invoice, closing, printing, the initial grid load and choosing a warehouse. New,
 * close and print each first call MaybeAskToSaveAsync, which returns whether to go on and an
 * invoice id; new and print also stop when that id is not positive. Adding items raises
 * _isLoadingData while rows are appended, then refreshes the grid. Choosing a warehouse updates
 * the text box, the _selectedWarehouseId field and the invoice before recalculating customer
 * prices.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.Modules.PrintModule.Forms;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Services;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core;
using static Belvivex.Core.Constants.AppEnums;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Helpers;
using Microsoft.EntityFrameworkCore;
using System;
using System.Resources;
using System.Windows.Forms;

namespace Belvivex.App.Forms.sp;
public partial class FrmSaleInvoice : BaseForm
{
    private async Task<bool> SelectFromInventoryAsync()
    {
        // The picker is limited to the current establishment and the selected warehouse, and
        // opened for a sale invoice.
        var frm = new FrmSpProductSelector(_establishmentScope, _selectedWarehouseId, InvoiceType.Sale);
        if (await FormDialogHelper.ShowDialogAsync(frm, this) != DialogResult.OK) return false;

        // The flag stays raised while rows are appended, and the finally block lowers it even if a
        // conversion throws, so the grid refresh below runs with it cleared.
        _isLoadingData = true;
        try
        {
            // Sort indexes continue after the rows already listed: with 3 rows, the first selected
            // item gets 4 and the next gets 5.
            long insertedSortIndex = _invoiceDetailViewModelList.Count + 1;
            foreach (var selected in frm.SelectionResults)
            {
                var detail = MapSelectionToInvoiceDetail(selected);
                _invoice.InvoiceDetails.Add(detail);
                var viewModel = await _invoiceDetailService.ConvertToViewModelAsync(detail, insertedSortIndex);
                // The unit chosen in the picker replaces whatever unit the conversion produced.
                viewModel.UnitName = selected.UnitName;
                viewModel.UnitId = selected.UnitId;
                viewModel.ConversionRate = selected.ConversionRate;
                // Each unit offered by the picker is copied into a new InvoiceUnitItem, keeping
                // its rate and price.
                viewModel.AvailableUnits = selected.AvailableUnits.Select(u => new InvoiceUnitItem { UnitId = u.UnitId, UnitName = u.UnitName, ConversionRate = u.ConversionRate, Price = u.Price }).ToList();
                _invoiceDetailViewModelList.Add(viewModel);
                insertedSortIndex++;
            }
        }
        finally
        {
            _isLoadingData = false;
        }
        await RefreshGridViewAsync();
        return true;
    }
    private async Task<bool> NewInvoiceAsync()
    {
        var (canContinue, newId) = await MaybeAskToSaveAsync();
        // A cancelled save or a non-positive id keeps this form open; otherwise a fresh, non-copy
        // sale invoice form built with the returned id replaces it.
        if (!canContinue || newId <= 0) return false;
        FormFactory.ShowAndClose(FormFactory.CreateSaleInvoiceForm(newId, isCopy: false, clearPrintable: true), this);
        return true;
    }

    private async Task<bool> CloseFormAckAsync()
    {
        var (canContinue, _) = await MaybeAskToSaveAsync();
        if (!canContinue) return false;
        Close();
        return true;
    }

    private async Task<bool> PrintInvoiceAsync()
    {
        var (canContinue, createdInvoiceId) = await MaybeAskToSaveAsync();
        // Printing needs a saved invoice id, so a cancelled save or an id of zero or less prints
        // nothing.
        if (!canContinue || createdInvoiceId <= 0) return false;
        var data = await _orderInvoiceReportService.GetReportDataAsync(Name, createdInvoiceId);
        // Missing report data shows a message but still returns true.
        if (data is null) { CustomMessageBox.Show(Lang.BaseForm_msgReportNotFound); return true; }
        var frm = new FrmPrintSelector(_orderInvoiceReportService, _establishmentScope, Name, Lang.FrmSaleInvoice_handlePrintAck_saleinvoice, data, createdInvoiceId);
        // This form is hidden while the print selector runs with no owner, and is disposed
        // afterwards unless it has already been disposed.
        Hide();
        try { await FormDialogHelper.ShowDialogAsync(frm, null); }
        finally { if (!IsDisposed) Dispose(); }
        return true;
    }
    private async Task LoadFormAsync()
    {
        // Load errors are logged, not rethrown.
        try { await RefreshGridViewAsync(); }
        catch (Exception ex) { AppLogger.LogError(ex, Lang.FrmSaleInvoice_LoadFormAsync_Error); }
    }

    private async Task<bool> SelectWarehouseAsync()
    {
        // The context is disposed when the method ends, after the selector has used it.
        using var db = _establishmentScope.CreateDbContext();

        var warehouse = await SelectorService.ShowSelectorAsync<Warehouses>(
            dbContext: db,
            title: Lang.FrmSaleInvoice_SelectWarehouseAsync_Selector,
            filter: w => w.IsActive,
            getCode: w => w.Id.ToString(),
            getName: w => w.Name,
            getId: w => w.Id,
            searchStartsWith: false,
            extraProperties: new List<ExtraProperty<Warehouses>>
            {
                new ExtraProperty<Warehouses>
                {
                    ColumnName = "توضیحات",
                    Expression = w => w.Description ?? ""
                }
            });

        // Cancelling the selector returns false and leaves the current warehouse unchanged.
        if (warehouse == null) return false;

        txtWarehouse.Text = $"{warehouse.Id}-{warehouse.Name}";
        _selectedWarehouseId = warehouse.Id;
        _invoice.WarehouseId = _selectedWarehouseId;
        // Runs only after the invoice's warehouse id has been set, so it uses the new warehouse.
        await SetCostumerPriceAsync();
        return true;
    }
}
