/*
 * Handles the inventory count form's picker buttons: choosing a warehouse, adding products to
 * count, and locking or unlocking the warehouse. The chosen warehouse id is kept in
 * _currentWarehouseId, and the product picker and the lock calls read it, so a warehouse must be
 * chosen first. Picked products are appended to _detailsBindingList while _isAddingProducts is
 * set, and the totals are then refreshed with RefreshDataAsync. Each handler that reads data opens
 * its own context from _dbContextFactory and disposes it before returning.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.stk;

public partial class FrmInventoryCount : BaseForm
{

    #region Private Methods

    #endregion

    #region Events

    private async void BtnWarehouse_Click(object sender, EventArgs e)
    {
        // The button stays disabled while the selector is open so a second click cannot open
        // another one.
        BtnWarehouse.Enabled = false;
        try
        {
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // Only active warehouses are offered; the lambdas pass the Name and Id of each row to
            // the selector.
            var selectedData = await Selector.SelectorService.ShowSelectorAsync(
                context,
                Translations.Search_Warehouse,
                x => x.IsActive,
                x => x.Name,
                x => x.Id.ToString(),
                x => x.Id);

            if (selectedData != null)
            {
                // The id goes both to the form field used by other handlers and to the entity
                // being saved, and GetNextIdAsync runs only after both are set.
                _currentWarehouseId = selectedData.Id;
                _inventoryCount.WarehouseId = selectedData.Id;
                TxtWarehouse.Text = $@"{selectedData.Id}-{selectedData.Name}";
                await GetNextIdAsync();
            }
        }
        finally
        {
            // The form may have been closed while the selector was awaited, so the button is
            // touched only if it still exists.
            if (!IsDisposed)
                BtnWarehouse.Enabled = true;
        }
    }

    /// <summary>
    /// فراخوانی فرم انتخاب کالا برای شمارش موجودی
    /// </summary>
    private async void BtnProduct_Click(object sender, EventArgs e)
    {
        // Zero or a negative id means no warehouse has been chosen yet.
        if (_currentWarehouseId <= 0)
        {
            DialogHelper.ShowWarning(Translations.PleaseSelectWarehouse, Translations.Warning);
            return;
        }

        // The context is declared outside the try so the outer finally can dispose it on every
        // path, including a cancelled dialog.
        DBContext? context = null;
        try
        {
            context = await _dbContextFactory.CreateDbContextAsync();

            using var frmProductSelector = new FrmInvCountProductSelector(_currentWarehouseId, context)
            {
                AllowNegativeStockQuantity = true,
            };

            if (await FormDialogHelper.ShowDialogAsync(frmProductSelector, this) != DialogResult.OK)
            {
                return;
            }

            // The flag is cleared in finally, so it is reset even if RefreshDataAsync throws.
            _isAddingProducts = true;
            try
            {
                // Numbering continues after the existing rows: with 3 rows already, two new
                // products get 4 and 5.
                var sortIndex = _detailsBindingList.Count + 1;

                foreach (var res in frmProductSelector.SelectionResults)
                {
                    var newRow = new InventoryCountDetailViewModel
                    {
                        SortIndex = sortIndex,
                        ProductId = res.ProductId,
                        ProductName = res.ProductName,
                        UnitId = res.UnitId,
                        UnitName = res.UnitName,
                        MainUnitId = res.MainUnitId,
                        CurrentInventory = res.CurrentInventory,
                        CountedQuantity = res.CountedQuantity,
                        UnitCost = res.UnitCost,
                        Description = $@"{Translations.CurrentInventory}: {res.CurrentInventory:#,0.####}",
                        OriginalInventoryCountDetail = new InventoryCountDetails()
                    };
                    newRow.SetConversionFactor(res.ConversionRate);

                    _detailsBindingList.Add(newRow);
                    sortIndex++;
                }

                await RefreshDataAsync();
            }
            finally
            {
                _isAddingProducts = false;
            }
        }
        finally
        {
            if (context != null)
                await context.DisposeAsync();
        }
    }

    /// <summary>
    /// رمز قفل کردن انبار
    /// </summary>
    private async void BtnLockCode_Click(object sender, EventArgs e)
    {
        // Locking asks for confirmation first; unlocking below runs without a question. The last
        // argument is true to lock and false to unlock.
        if (DialogHelper.ShowQuestion(Translations.WarehouseLockConfirmation, Translations.Question))
        {
            await ButtonHelper.RunFullLockAsync(BtnLockCode, async () => await TaxService.CallLockCollectMethod(_currentWarehouseId, "قفل انبار در شمارش موجودی", true));
        }
    }

    /// <summary>
    /// باز کردن قفل انبار
    /// </summary>
    private async void BtnUnlockCode_Click(object sender, EventArgs e)
    {
        await ButtonHelper.RunFullLockAsync(BtnUnlockCode,
            async () => await TaxService.CallLockCollectMethod(_currentWarehouseId, "قفل انبار در شمارش موجودی", false));
    }

    #endregion

    #region Fields

    #endregion

    #region SaveError

    private async void DgvPreviousConsumptions_DataError(object sender, DataGridViewDataErrorEventArgs e)
    {
        DialogHelper.ShowError(Translations.ErrorSelectingCustomerSalesUnit + e.Exception.Message, Translations.Error);
        // Setting Cancel stops the grid from throwing the exception once the message has been
        // shown.
        e.Cancel = true;
    }

    #endregion
}
