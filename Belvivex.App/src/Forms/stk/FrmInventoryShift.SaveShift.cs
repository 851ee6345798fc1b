/*
 * Saves the inventory shift being edited and wires up the form's menu buttons. Save reads the
 * document number, date and description from the text boxes, stamps audit and session fields
 * depending on whether the record is new, then hands the entity and a fresh DbContext to the
 * inventory shift processor. After the save it clears or refills the form according to the result.
 * Database update failures go through a table of constraint rules for user messages, and other
 * failures are logged. The delete handler removes selected detail rows from the binding source
 * while a flag blocks re-entry.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.ViewModels.Stk;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Belvivex.App.Utilities.Ops;

namespace Belvivex.App.Forms.stk;

public partial class FrmInventoryShift : BaseForm
{
    /// <summary>
    /// Returns (true, id) only when the processor succeeds. Every failure path returns (false, 0)
    /// after showing a dialog or logging, so callers should test Success rather than the id.
    /// </summary>
    private async Task<(bool Success, long InventoryShiftId)> Save()
    {
        // A null Text stays null after the conditional trim and is rejected by the whitespace
        // check below.
        var docNoText = txtDocNo.Text?.Trim();

        if (string.IsNullOrWhiteSpace(docNoText))
        {
            DialogHelper.ShowError(AppStrings.lblDocumentNoCannotBeEmpty, AppStrings.Error);
            return (false, 0);
        }

        _inventoryShift.DocNo = docNoText;

        // A blank date leaves DocDate at its current value. A date that fails conversion aborts
        // the save before any database work starts.
        if (!string.IsNullOrWhiteSpace(txtDocDate.Text))
        {
            try
            {
                _inventoryShift.DocDate = DateTimeHelper.ToGregorianDate(txtDocDate.Text);
            }
            catch
            {
                DialogHelper.ShowError(AppStrings.lblInvalidDate, AppStrings.Error);
                return (false, 0);
            }
        }

        _inventoryShift.Description = txtDescription.Text?.Trim() ?? AppStrings.Empty;

        try
        {
            // One context is created per save and disposed when the method exits. The server-time
            // lookups, serial generator and processor all receive this same context.
            await using var ctx = await _dbContextFactory.CreateDbContextAsync();
            await this.HideValidationErrorsAsync();

            if (!_isNewRecord)
            {
                // An edit without an Id throws here; the general catch below logs it and clears
                // the form.
                if (_inventoryShift.Id <= 0)
                {
                    throw new InvalidOperationException(AppStrings.lblInventoryShiftIdNotSet);
                }

                _inventoryShift.UpdatedBy = Session.Current.UserId;
                _inventoryShift.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(ctx);
                // A null version counts as 0, so null becomes 1 and 3 becomes 4.
                _inventoryShift.UpdateVersion = (_inventoryShift.UpdateVersion ?? 0) + 1;
            }
            else
            {
                // New records take company, branch and fiscal year from the current session, so
                // the session must be set before saving.
                _inventoryShift.CompanyId = Session.Current.CompanyId;
                _inventoryShift.BranchId = Session.Current.BranchId;
                _inventoryShift.FiscalYearId = Session.Current.FiscalYearId;
                _inventoryShift.RecordStatusTypeId = (long)AppEnums.RecordStatusType.Active;
                _inventoryShift.InsertedBy = Session.Current.UserId;
                _inventoryShift.InsertServerDateTime = DateTimeHelper.GetServerDateTime(ctx);
                _inventoryShift.UpdateVersion = 1;
                _inventoryShift.UniqueIdentifierValue = Guid.NewGuid();

                if (_inventoryShift.DocNo == null)
                {
                    _inventoryShift.DocNo = await SerialNumberGenerator.GetNextNumberAsync(ctx, AppEnums.EntityType.InventoryShifts);
                }
            }

            var result = await _inventoryShiftProcessor.ProcessInventoryShiftAsync(ctx, _inventoryShift, !_isNewRecord);

            // Item1 is the success flag and Item2 the saved Id; the Id is copied onto the entity
            // only on success.
            if (result.Item1)
            {
                this.InvokeSafe(() => this.ClearForm());
                _inventoryShift.Id = result.Item2;
            }
            else
            {
                // On failure the controls are refilled from the entity so the user's input is
                // shown again.
                this.InvokeSafe(() => FillForm(_inventoryShift));
            }

            return (result.Item1, result.Item2);
        }
        catch (DbUpdateException dbEx)
        {
            // The rules are passed to DbExceptionHelper.Handle with the exception. Only the
            // duplicate document number rule and the store and shift type rules name a control;
            // the others pass null.
            var dbConstraintRules = new[]
            {
                DbConstraintRuleBuilder.For(AppStrings.DupInventoryShift, TableConstants.InventoryShifts, IndexName.InventoryShifts_DocNo, txtDocNo, MessageBoxIcon.Warning),
                DbConstraintRuleBuilder.For(AppStrings.ErrorInvalidSubledger, AppStrings.SubledgerNotFound, AppStrings.UnableToFindSubledgerWithID, null, MessageBoxIcon.Error),
                DbConstraintRuleBuilder.For(AppStrings.ErrorInvalidAccount, AppStrings.AccountNotFound, AppStrings.UnableToFindAccountWithID, null, MessageBoxIcon.Error),
                DbConstraintRuleBuilder.For(AppStrings.ErrorInvalidSubledger, AppStrings.RecordNotFound, AppStrings.UnableToFindSubledgerWithID, null, MessageBoxIcon.Error),
                DbConstraintRuleBuilder.For(AppStrings.ErrorSavingInvoice, AppStrings.RecordNotFound, AppStrings.UnableToFindEntityWithID, cboStore, MessageBoxIcon.Error),
                DbConstraintRuleBuilder.For(AppStrings.ErrorSavingInvoice, AppStrings.RecordNotFound, AppStrings.UnableToFindEntityWithID, cboInventoryShiftType, MessageBoxIcon.Error),
                DbConstraintRuleBuilder.For(AppStrings.ErrorProductNotFound, AppStrings.RecordNotFound, AppStrings.UnableToFindEntityWithID, null, MessageBoxIcon.Error),
                DbConstraintRuleBuilder.For(AppStrings.ErrorProductUnitNotFound, AppStrings.RecordNotFound, AppStrings.UnableToFindEntityWithID, null, MessageBoxIcon.Error),
                DbConstraintRuleBuilder.For(AppStrings.ErrorInvoiceDetail, AppStrings.RecordNotFound, AppStrings.UnableToFindEntityWithID, null, MessageBoxIcon.Error)
            };

            // Adds document number, store, person, detail row count, new-record flag and Id to the
            // handler's report for this failure.
            var contextMessage =
                $"{AppStrings.ErrorSavingInvoice}{txtDocNo.Text}, " +
                $"{AppStrings.lblStock}: {_storeId}, " +
                $"{AppStrings.lblPerson}: {_personId}, " +
                $"{AppStrings.lblProductsCount}: {_inventoryShiftDetail.Count}, " +
                $"{AppStrings.lblMode}: {_isNewRecord}, {AppStrings.ErrorRecordExistsWithID} {_inventoryShift.Id}";

            DbExceptionHelper.Handle(dbEx, dbConstraintRules, context: contextMessage);
            return (false, 0);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, AppStrings.ErrorSavingInvoice + txtDocNo.Text);
            // This catch can run after the form has closed, so the clear is skipped once the form
            // is disposed.
            if (!IsDisposed)
                this.InvokeSafe(() => this.ClearForm());
            return (false, 0);
        }
    }

    /// <summary>
    /// Each call attaches the menu handlers again, so it should run once per form instance.
    /// </summary>
    private async Task AutoHideUnusedButtons()
    {
        this.btnMenu.AddClicked += OnAddClicked;
        this.btnMenu.DeleteClicked += OnDeleteClicked;
        this.btnMenu.EditClicked += OnEditClicked;
        this.btnMenu.SaveClicked += OnSaveClicked;
        this.btnMenu.QuickPrintClicked += OnQuickPrintClicked;
        this.btnMenu.PrintInTemplateClicked += OnPrintInTemplateClicked;
        this.btnMenu.ToExcelClicked += OnToExcelClicked;
        this.btnMenu.ToPDFClicked += OnToPdfClicked;
        this.btnMenu.ExitClicked += OnExitClicked;

        // These buttons are hidden explicitly before the menu's own automatic hiding pass runs.
        this.btnMenu.BtnSelectPerson.Visible = false;
        this.btnMenu.BtnPaymentMaturityCalculate.Visible = false;
        this.btnMenu.BtnInvoiceSettlement.Visible = false;
        this.btnMenu.BtnProfileView.Visible = false;

        await this.btnMenu.AutoHideUnusedButtonsAsync();
    }

    private async Task BtnMenu_DeleteClicked(object? sender, EventArgs e)
    {
        // Ignores the click while a delete is already running or while the form is loading.
        if (_suppressDeleteClick || _isLoading)
            return;

        if (dgvInventoryShiftDetail.SelectedRows.Count == 0)
            return;

        _suppressDeleteClick = true;
        try
        {
            foreach (DataGridViewRow row in dgvInventoryShiftDetail.SelectedRows)
            {
                // The grid's placeholder new row has no view model, so only bound
                // InventoryShiftDetailViewModel rows are removed.
                if (!row.IsNewRow && row.DataBoundItem is InventoryShiftDetailViewModel vm)
                {
                    _inventoryShiftDetailBindingSource.Remove(vm);
                }
            }
        }
        finally
        {
            // The flag is reset in finally so a failed removal does not block later deletes.
            _suppressDeleteClick = false;
        }
        await this.HideValidationErrorsAsync();
    }
}
