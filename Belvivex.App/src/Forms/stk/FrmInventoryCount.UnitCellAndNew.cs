/*
 * Supports an inventory count form: deleting the current count after confirmation, changing a
 * detail row's unit through a unit selector, filling header fields for a new count, loading form
 * data, reloading a saved count from the database, and choosing the edit or new path at start-up.
 * The shared _isInitializing flag is raised whenever code changes rows or view models itself, so
 * HandleUnitCellClickAsync ignores clicks during those updates. Start-up first loads or prepares
 * the record, then lookups, then grid configuration.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.UnitSelector;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Ops;
using Belvivex.App.ViewModels;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;
using System.Windows.Forms;

namespace Belvivex.App.Forms.stk
{
    public partial class FrmInventoryCount : BaseForm
    {
        private async Task DeleteInventoryCountAsync()
        {
            // When the question returns false, nothing is deleted.
            if (DialogHelper.ShowQuestion(_e.bhL(), _e.abo()) == false)
                return;

            // The delete work runs in DeleteInventoryCountCoreAsync, passed to
            // ButtonHelper.RunFullLockAsync together with the toolbar delete button.
            await ButtonHelper.RunFullLockAsync(_toolbar.BtnDelete, DeleteInventoryCountCoreAsync);
        }
        private async Task HandleUnitCellClickAsync(DataGridViewCellEventArgs e)
        {
            // Clicks that arrive while rows are being filled or recalculated by code are ignored.
            if (_isInitializing || _suppressLineRecalculation) return;
            // Header cells report negative indices, so they are rejected here.
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (e.RowIndex >= _inventoryCountDetailGrid.Rows.Count) return;
            if (e.ColumnIndex >= _inventoryCountDetailGrid.Columns.Count) return;
            // Only the column whose Name equals _e.BD() opens the unit selector.
            if (_inventoryCountDetailGrid.Columns[e.ColumnIndex].Name != _e.BD()) return;

            // Skip if row is being updated
            if (_isUpdatingRow) return;

            var rowData = _inventoryCountDetailGrid.Rows[e.RowIndex].DataBoundItem;
            if (rowData is not InventoryCountDetailViewModel detail) return;

            // Get available units - try from cache first, then cache database units
            if (detail.AvailableUnits == null || detail.AvailableUnits.Count == 0)
            {
                // Cache product units on the detail
                detail.AvailableUnits = await _inventoryCountControlOps.GetProductUnitsAsync(detail.ProductId, AppSettingsHolder.CurrentSettings.DefaultPriceTypeId);
            }

            // With one unit or none there is nothing to switch to, so an info message is shown
            // instead of the selector.
            if (detail.AvailableUnits.Count <= 1)
            {
                DialogHelper.ShowInfo(_e.bhl(), _e.abp());
                return;
            }

            // The current UnitId and the product name are passed along; a null result means the
            // selection was cancelled.
            var selectedUnit = UnitSelectorForm.Show(detail.AvailableUnits.Select(u => new OrderUnitItem
            {
                UnitId = u.UnitId,
                Name = u.Name,
                UnitName = u.UnitName,
                ConversionRate = u.ConversionRate,
                Price = u.Price
            }).ToList(), detail.UnitId, detail.ProductName);
            if (selectedUnit == null) return;

            // The flag stays raised while the unit fields change, and the finally block clears it
            // even if a setter throws.
            _isInitializing = true;
            try
            {
                detail.UnitId = selectedUnit.UnitId;
                detail.UnitName = selectedUnit.UnitName;
                detail.SetConversionFactor(selectedUnit.ConversionRate);

                // Per-unit price: only update when valid
                if (selectedUnit.Price > 0)
                    detail.UnitCost = selectedUnit.Price;
            }
            finally
            {
                _isInitializing = false;
            }

            // Refresh specific row instead of full grid reload
            if (e.RowIndex < _inventoryCountDetailGrid.Rows.Count)
            {
                RefreshRowCells(_inventoryCountDetailGrid.Rows[e.RowIndex], detail);
            }
            // Totals are recalculated only after the flag is cleared.
            await RecalculateLineAmounts();
        }
        private async Task EnableControlsForEditSafeAsync()
        {
            // There is nothing to await, so this runs EnableControlsForEdit synchronously through
            // InvokeSafe.
            this.InvokeSafe(EnableControlsForEdit);
        }
        private async Task InitializeNewInventoryCountAsync()
        {
            // The context provides both the next document number and the server time, and it is
            // disposed when the method ends.
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            _inventoryCountControlHandler.CompanyId = Session.Current.CompanyId;
            _inventoryCountControlHandler.BranchId = Session.Current.BranchId;
            _inventoryCountControlHandler.FiscalYearId = Session.Current.FiscalYearId;
            // DocDate comes from the local clock, while InsertServerDateTime comes from the
            // server.
            _inventoryCountControlHandler.DocDate = DateTime.Now;

            _inventoryCountControlHandler.DocNo = await SerialNumberGenerator.GetNextNumberAsync(context, AppEnums.EntityType.InventoryCount);
            _inventoryCountControlHandler.InsertedBy = Session.Current.UserId;
            _inventoryCountControlHandler.InsertServerDateTime = DateTimeHelper.GetServerDateTime(context);
            // A new record starts at version 1 with status type 1 and a fresh Guid.
            _inventoryCountControlHandler.UpdateVersion = 1;
            _inventoryCountControlHandler.RecordStatusTypeId = 1;
            _inventoryCountControlHandler.UniqueIdentifierValue = Guid.NewGuid();
            _inventoryCountControlHandler.Description = string.Empty;
        }
        private async Task LoadFormDataAsync()
        {
            try
            {
                // Units are loaded before the grid is refreshed; any exception from these steps is
                // shown in an error dialog and is not rethrown.
                await LoadUnitsAsync();
                RefreshGrid();
                SetInitialState();
                EnableSaveForNewOrReset();
                UpdateNavigationButtons();
                await InitializeHandlerControls();
                UpdateFormStatus();
            }
            catch (Exception ex)
            {
                DialogHelper.ShowError(_e.bhM() + ex.Message, _e.Fu());
            }
        }
        private async Task ReloadInventoryCountAsync()
        {
            // A saved id greater than 0 is required; otherwise an InvalidOperationException is
            // thrown.
            if (_currentInventoryCountId.HasValue == false || _currentInventoryCountId.Value <= 0)
                throw new InvalidOperationException(_e.bhm());

            await using var context = await _dbContextFactory.CreateDbContextAsync();

            var entity = await _inventoryCountControlOps.LoadInventoryCountsAsync(context, _currentInventoryCountId.Value);

            UpdateControls(entity);
            UpdateStates();
            // The flag is raised before the binding source is cleared and refilled, so grid
            // handlers ignore these changes.
            _isInitializing = true;

            try
            {
                _BindingSourceDetail.Clear();

                var details = await _inventoryCountControlOps.GetInventoryCountsDetailViewModelsAsync(context, entity);
                foreach (var vm in details)
                {
                    // Each view model is refreshed from its OriginalInventoryCountDetail before it
                    // is bound.
                    vm.UpdateFromDetail(vm.OriginalInventoryCountDetail);
                    _BindingSourceDetail.Add(vm);
                }

                // Totals are recalculated once, after all rows are added, while the flag is still
                // set.
                await RecalculateLineAmounts();
            }
            finally
            {
                _isInitializing = false;
            }
        }
        private async Task InitializeFormAsync()
        {
            try
            {
                // Both paths go on to lookups and grid configuration.
                if (_isEditMode)
                    await LoadForEditAsync();
                else
                    await PrepareNewAsync();

                await LoadLookupsAsync();

                await ConfigureGridAsync();
            }
            catch (Exception ex)
            {
                // The failure is shown on the UI thread with its stack trace and written to debug
                // output, and the exception is not rethrown.
                this.InvokeSafe(() =>
                {
                    DialogHelper.ShowError($"Form initialization failed: {ex.Message}\n\nStack Trace: {ex.StackTrace}", "Form Init Error");
                    System.Diagnostics.Debug.WriteLine($"[FrmInventoryCount] Init error: {ex}");
                });
            }
        }
    }
}
