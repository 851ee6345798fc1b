/*
 * Implements the toolbar and grid commands of the purchase return invoice form. Each command runs
 * its work through ButtonHelper.RunFullLockAsync or RunSingleLockAsync, passing the button that
 * triggered it. Save, edit and print also return early while _isProcessing is set, and delete and
 * cancel first ask for confirmation. Loading sets button states and builds the controls, then
 * loads the invoice and its status only for an existing invoice. Clicking a unit cell lets the
 * user switch a row's unit and then recalculates the totals.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.UnitSelector;
using Belvivex.App.ViewModels.Sp;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;

namespace Belvivex.App.Forms.sp;

public partial class FrmPurchaseReturnInvoice : BaseForm
{
    public override async Task Delete()
    {
        if (!DialogHelper.ShowQuestion(Language.PleaseConfirmDeleteInvoice, Language.ConfirmTitle))
            return;

        await ButtonHelper.RunFullLockAsync(Menu.BtnDelete, DeleteInvoiceAsync);
    }

    private async Task InitializeLoadAsync()
    {
        using var context = _dbContextFactory.CreateDbContext();

        this.InvokeSafe(() => EnablePosButtons());
        this.InvokeSafe(() => DisableBrowseButton());

        await BuildControlsAsync();

        // A new invoice has nothing stored yet, so loading stops once the controls are built.
        if (IsNewInvoice) return;

        await LoadInvoiceAsync();
        // The status refresh runs only after LoadInvoiceAsync has finished.
        await RefreshInvoiceStatusAsync();
    }

    private async Task PrintAsync()
    {
        if (_isProcessing) return;

        await ButtonHelper.RunSingleLockAsync(BtnPrint, PrintInvoice);
    }

    private async Task CancelAsync()
    {
        if (!DialogHelper.ShowQuestion(Language.PleaseConfirmCancelInvoice, Language.ConfirmTitle))
            return;

        await ButtonHelper.RunFullLockAsync(BtnCancel, CancelInvoice);
    }

    private async Task NewAsync()
    {
        await ButtonHelper.RunFullLockAsync(BtnNew, NewInvoice);
    }

    private async Task HandleUnitCellClickAsync(DataGridViewCellEventArgs e)
    {
        // Negative indices come from header clicks. Clicks are also ignored during initialization
        // and while IsChangeCurrent marks a change already being applied.
        if (IsChangeCurrent || _initializing || e.RowIndex < 0 || e.ColumnIndex < 0) return;
        if (e.RowIndex >= DgvDetails.Rows.Count || e.ColumnIndex >= DgvDetails.Columns.Count) return;
        if (DgvDetails.Columns[e.ColumnIndex].Name != Language.UnitColumnName) return;
        if (_isProcessing) return;

        if (DgvDetails.Rows[e.RowIndex].DataBoundItem is InvoiceDetailViewModel vm)
        {
            // Units are fetched on the first click only and stored on the row's view model, so
            // later clicks skip the gateway call.
            if (vm.AvailableUnits is null || vm.AvailableUnits.Count == 0)
            {
                var allUnits = await _productUnitGateway.GetProductUnitsAsync(vm.ProductId, AppSettingsHolder.CurrentSettings.DefaultPriceTypeId);
                vm.AvailableUnits = allUnits;
            }

            if (vm.AvailableUnits.Count > 1)
            {
                OrderUnitItem? result = UnitSelectorForm.Show(vm.AvailableUnits.Select(x => new OrderUnitItem{UnitId = x.UnitId,UnitName = x.UnitName,Price = x.SalesPrice,QuantityInStock = x.QuantityInStock,ConversionRate = x.ConversionRate}).ToList(),vm.UnitId,vm.ProductName);

                if (result != null)
                {
                    // IsChangeCurrent stays set while the unit fields change, and the finally
                    // block clears it even if a setter throws.
                    IsChangeCurrent = true;
                    try
                    {
                        vm.UnitId = result.UnitId;
                        vm.UnitName = result.UnitName;
                        vm.ConversionRate = result.ConversionRate;

                        // A selected price of zero or less keeps the row's current UnitPrice. For
                        // example, a unit priced 0 leaves a price of 12.50 unchanged.
                        if (result.Price > 0)
                            vm.UnitPrice = result.Price;
                    }
                    finally
                    {
                        IsChangeCurrent = false;
                    }

                    // Totals are recalculated after the flag is cleared and only when a unit was
                    // chosen.
                    await RecalculateTotalsAsync();
                }
            }
            else
            {
                DialogHelper.ShowInfo(Language.ThisProductHasOnlyOneUnit, Language.InformationTitle);
            }
        }
    }

    private async Task SaveAsync()
    {
        if (_isProcessing) return;

        await ButtonHelper.RunSingleLockAsync(BtnSave, CreateNewInvoice);
    }

    private async Task EditAsync()
    {
        if (_isProcessing) return;

        await ButtonHelper.RunSingleLockAsync(BtnEdit, EditInvoice);
    }

    private async Task BuildControlsAsync()
    {
        await LoadPersonsAsync();
        InitializeDetailsGrid();
        InitializeDatePickers();
        ApplyTheme();
        RegisterGridEvents();
        await LoadPrintTemplatesAsync();
        ResetTotals();
    }

}
