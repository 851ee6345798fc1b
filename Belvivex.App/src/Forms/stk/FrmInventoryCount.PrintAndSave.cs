/*
 * Carries out the inventory count form's actions: showing the chosen warehouse's name on a button,
 * confirming and saving a row removal, opening report printing, saving the document header, and
 * reordering detail rows. These steps share form state, mainly _currentRecord, the _binDetails row
 * list, _editMode and _warehouseId. Header saves validate the input, call SaveForm, stamp audit
 * fields for non-edit saves, then hand the record to the inventory counts service. Database
 * constraint failures are matched to user messages and input fields.
 */
using ClosedXML.Excel;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Lang;
using Belvivex.App.Services;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.ViewModels;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Modules.PrintModule.Forms;
using Belvivex.App.Modules.PrintModule.Utilities;
using System.ComponentModel;

namespace Belvivex.App.Forms.stk;

/// <summary>
/// Form for managing physical inventory counts (physical counting documents)
/// </summary>
public partial class FrmInventoryCount : BaseForm
{
    private async Task OpenProductGroupSelectionAsync()
    {
        // A zero or negative warehouse id skips the lookup, so _warehouseId and the button caption
        // keep their old values.
        if (_currentRecord.WarehouseId <= 0)
        {
            return;
        }

        await using var context = await _dbFactory.CreateDbContextAsync();
        var warehouse = await context.Warehouses.FirstOrDefaultAsync(x => x.Id == _currentRecord.WarehouseId);

        // If no warehouse has that id, nothing changes.
        if (warehouse != null)
        {
            _warehouseId = warehouse.Id;
            this.InvokeSafe(() => BtnProductGroup.Text = warehouse.Name!);
        }
    }

    #region Grid Operations

    private async Task RemoveRowAsync()
    {
        // Nothing happens unless the user confirms the delete question.
        if (DialogHelper.ShowQuestion(Trl.SelDelete(), Trl.Deleting()))
        {
            await ButtonHelper.RunFullLockAsync(Toolbar.BtnSave, async () =>
            {
                // The change flag and version bump are set before SaveForm so that the save sees
                // them.
                _hasChanges = true;
                _currentRecord.UpdateVersion += 1;

                await SaveForm();
                return true;
            });
        }
    }

    #endregion

    #region Print Operations

    private async Task ShowPrintSelectorAsync()
    {
        // Get report definition
        var reportDto = await _reportDefinitionService.GetReportDataAsync(this.Name, _currentRecord.Id);

        // A null report definition is shown as a warning and no selector opens.
        if (reportDto is null)
        {
            DialogHelper.ShowWarning(Trl.MsgNoAuthory(), Trl.InfoTitle());
            return;
        }

        // The selector gets the form's Name and the record id, the same values used to fetch the
        // report definition.
        var printSelector = new FrmPrintSelector(_reportDefinitionService, _dbFactory, this.Name, Trl.InventoryCount(), reportDto, _currentRecord.Id);
        await FormDialogHelper.ShowDialogAsync(printSelector, this);
    }

    private async Task PrintWithPrinterRightClickAsync()
    {
        await ReportPrinter.ShowAsync(ShowDefaultPrintPreviewFunc, Trl.ReportPreparing());
    }

    #endregion

    #region Record Management

    /// <summary>
    /// isOk is copied from the service's isNew value, and the id is the database id it returns.
    /// </summary>
    private async Task<(bool isOk, long dbRecordId)> SaveFormDataAsync()
    {
        try
        {
            // Validations
            var docNo = this.TxtDocumentNo.Text?.Trim();
            // A blank or whitespace document number stops the save with (false, 0) before anything
            // is written.
            if (string.IsNullOrWhiteSpace(docNo))
            {
                DialogHelper.ShowError(Trl.DocNumMandatory(), Trl.Error());
                return (false, 0);
            }

            _currentRecord.DocNo = docNo;
            // The date is converted only when its text is not blank. Otherwise the record keeps
            // its previous DocDate.
            if (!string.IsNullOrWhiteSpace(TxtDocumentDate.Text))
            {
                _currentRecord.DocDate = DateTimeHelper.ToGregorianDate(TxtDocumentDate.Text);
            }
            // A null description is stored as an empty string.
            _currentRecord.Description = TxtDescription.Text?.Trim() ?? "";

            if (!Validate())
            {
                return (false, 0);
            }

            await SaveForm();

            await using var context = await _dbFactory.CreateDbContextAsync();

            // Only non-edit saves are stamped. Server time comes from the new context, and a null
            // version counts as 0, so null becomes 1 and 3 becomes 4.
            if (!_editMode)
            {
                _currentRecord.UpdatedBy = Session.Current.UserId;
                _currentRecord.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
                _currentRecord.UpdateVersion = (_currentRecord.UpdateVersion ?? 0) + 1;
            }

            // The last argument is true exactly when the form is not in edit mode.
            var result = await _inventoryCountsService.ProcessInventoryCountsAsync(context, _currentRecord, _editMode == false);

            if (result.isNew)
            {
                this.InvokeSafe(() => MaxHelper.ActionCompleted());
                // Only a result reported as new writes its database id back to the current record.
                _currentRecord.Id = result.dbRecordId;
            }

            return (isOk: result.isNew, dbRecordId: result.dbRecordId);
        }
        catch (DbUpdateException ex)
        {            
            // Each rule pairs a constraint name with a message. Some rules also name the input
            // control to focus and the icon to show. Both order foreign keys share one message.
            DbConstraintRule[] constraintRules =
            {
                DbConstraintRuleBuilder.For(Trl.DocNumberAlreadyUsed(), "IX_InventoryCounts_DocNo",
                    "_HarInventoryCounts_888.DocNo", TxtDocumentNo, MessageBoxIcon.Warning),

                DbConstraintRuleBuilder.For(Trl.InvalidWareHouseId(), "FK_InventoryCounts_Warehouses_WarehouseId",
                    "_HarInventoryCounts_888.WarehouseId"),

                DbConstraintRuleBuilder.For(Trl.InvalidEmployeeId(), "FK_InventoryCounts_Employees_EmployeeId",
                    "_HarInventoryCounts_888.EmployeeId"),

                DbConstraintRuleBuilder.For(Trl.InvalidCustomerSupplierId(), "FK_InventoryCounts_CustomerSupplier_CustomSupplierId",
                    "_HarInventoryCounts_888.CustomSupplierId"),

                DbConstraintRuleBuilder.For(Trl.IndexCustomerSupValidation(), "IX_CustomerSupplier_CustomerSupplierCode",
                    "_HarInventoryCounts_888.CustomerSupplierCode", TxtCustomerSupplierCode, MessageBoxIcon.Error),

                DbConstraintRuleBuilder.For(Trl.InvalidProductCode(), "FK_InventoryCounts_Products_ProductId",
                    "_HarInventoryCounts_888.ProductId"),

                DbConstraintRuleBuilder.For(Trl.InvalidPendingOrder0rOpenOrder(), "FK_InventoryCounts_PendingOrders_PendingOrderId",
                    "_HarInventoryCounts_888.TransRef"),

                DbConstraintRuleBuilder.For(Trl.InvalidPendingOrder0rOpenOrder(), "FK_InventoryCounts_OpenOrders_OpenOrderId",
                    "_HarInventoryCounts_888.TransRef")
            };
                        
            // The log text adds the warehouse, row count, mode and id to help trace the failed
            // save.
            var extraInfo = $"{Trl.DataCouldNotSaved()} [{TxtDocumentNo.Text}], WarehouseId: {_warehouseId}, Rows: {_binDetails.Count}, EditMode: {_editMode}, Id: {_currentRecord.Id}";
            DbExceptionHelper.Handle(ex, constraintRules, extraInfo: extraInfo);
            return (isOk: false, dbRecordId: 0);
        }
        catch (Exception ex)
        {
            // Any other failure ends the action indicator, shows a generic error, logs the
            // exception and returns (false, 0).
            this.InvokeSafe(() =>
            {
                MaxHelper.ActionCompleted();
                DialogHelper.ShowError(Trl.DataCouldNotSaved());
            });

            AppLogger.LogError(ex, $"{Trl.DataCouldNotSaved()} [{TxtDocumentNo.Text}]");
            return (isOk: false, dbRecordId: 0);
        }
    }

    #endregion

    #region BindingSource

    /// <summary>
    /// Move a row to a new position using the animated system
    /// </summary>
    private async Task MoveRowToPositionAsync(int fromIndex, int toIndex)
    {
        // Out-of-range indexes and a move onto the same index do nothing. With 5 rows, moving from
        // 2 to 5 is rejected.
        if (fromIndex < 0 || toIndex < 0 || fromIndex >= _binDetails.Count || toIndex >= _binDetails.Count || fromIndex == toIndex)
        {
            return;
        }

        try
        {
            // These flags stay set for the whole move and are cleared in the outer finally, even
            // when an exception occurs.
            _isPerformingUiOperation = true;
            _loadingDetail = true;

            GridItemLines.SuspendLayout();
            // List change events are off during RemoveAt and Insert, so the grid gets one reset
            // instead of two separate changes.
            GridItemLinesBindingSource.RaiseListChangedEvents = false;
            try
            {
                // Move item in collection
                var item = _binDetails[fromIndex];
                // With rows [A,B,C,D], moving from 0 to 2 removes A to give [B,C,D], then inserts
                // it at 2 to give [B,C,A,D]. The item always ends up at toIndex.
                _binDetails.RemoveAt(fromIndex);
                _binDetails.Insert(toIndex, item);

                // Refresh bindings
                RefreshGridBindings();
            }
            finally
            {
                // Events are turned back on in a finally block. ResetBindings(false) makes the
                // grid reread every item.
                GridItemLinesBindingSource.RaiseListChangedEvents = true;
                GridItemLinesBindingSource.ResetBindings(false);
                GridItemLines.ResumeLayout();
            }

            // Update selection
            if (toIndex < GridItemLines.Rows.Count && GridItemLines.Columns.Count > 0)
            {
                // The first cell of the moved row becomes current, but only when that row and at
                // least one column exist.
                GridItemLines.CurrentCell = GridItemLines.Rows[toIndex].Cells[0];
            }

            await SaveForm();
        }
        catch (Exception ex)
        {
            // Errors are logged and not shown to the user.
            AppLogger.LogError(ex, Trl.RecordCouldNotMoved());
        }
        finally
        {
            _loadingDetail = false;
            _isPerformingUiOperation = false;
        }

        // This runs after the flags are cleared, including after a caught exception. It does not
        // run after the early guard return.
        MarkAsChanged();
    }

    #endregion
}
