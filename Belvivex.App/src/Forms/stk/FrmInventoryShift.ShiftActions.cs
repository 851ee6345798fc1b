/*
 * Holds the inventory shift form's toolbar and button actions. Most handlers first check a
 * precondition or ask for confirmation, then run a worker method through a ButtonHelper lock on
 * the button that started it. Deleting opens its own DbContext from the factory and calls the
 * shift line service. It then reports the outcome on the UI thread and closes the form on success.
 * Editing builds a new shift from the current one and swaps this form for one showing it.
 */
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Services;
using Belvivex.App.Forms.Common;
using Belvivex.App.ViewModels.Sp;
using Belvivex.App.ViewModels.Stk;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Data;


namespace Belvivex.App.Forms.stk;

public partial class FrmInventoryShift : BaseForm
{
    private async Task<bool> DeleteShiftAsync()
    {
        try
        {
            // The context is created for this call alone and disposed when the method exits,
            // including on exceptions.
            await using var dbContext = await _factory.CreateDbContextAsync();
            bool deleted = await _shiftLineService.DeleteInventoryShiftAsync(dbContext, shift!.Id);

            // A false result means the service removed nothing, so the user sees "no records to
            // delete" and the form stays open.
            if (deleted)
            {
                ControlExtensions.InvokeSafe(this, () =>
                    DialogHelper.ShowInfo(HelperMessage.GetSystemMessage(AppUsers.CurrentLanguage, AppMessage.SuccessfullyDeleted), Captions.Info));

                // The form may already be disposed by the time the await returns, so Close is
                // skipped in that case.
                if (!this.IsDisposed) this.Close();
                return true;
            }

            ControlExtensions.InvokeSafe(this, () =>
                DialogHelper.ShowError(HelperMessage.GetSystemMessage(AppUsers.CurrentLanguage, AppMessage.NoRecordsToDelete), Captions.Error));
            return false;
        }
        catch (InvalidOperationException ioEx)
        {
            ControlExtensions.InvokeSafe(this, () => DialogHelper.ShowError(ioEx.Message, Captions.Error));
            return false;
        }
        catch (DbUpdateException dbEx)
        {
            // The database error goes to DbExceptionHelper with the replenishment-item constraint
            // rules and a message built from the delete error text, the shift Id and the DocNo.
            DbExceptionHelper.Handle(dbEx, DbConstraintRules.ReplenishmentItems, null, $"{HelperMessage.GetDbMessageError(AppUsers.CurrentLanguage, ErrorCode.Delete)}{shift!.Id} の売上データ.{shift!.DocNo}");
            return false;
        }
        catch (Exception ex)
        {
            // Unexpected errors are logged with the shift Id before the dialog, and the dialog is
            // skipped if the form is disposed.
            AppLogger.LogError(ex, $"{HelperMessage.GetDbMessageError(AppUsers.CurrentLanguage, ErrorCode.Delete)}{shift!.Id}");
            if (!this.IsDisposed)
                ControlExtensions.InvokeSafe(this, () =>
                    DialogHelper.ShowError(HelperMessage.GetDbMessageError(AppUsers.CurrentLanguage, ErrorCode.DeleteShift) + ex.Message, Captions.Error));
            return false;
        }
    }

    private async Task<bool> EditShiftAsync()
    {
        var (canCreate, newShiftId) = await TryCreateShiftFromShiftAsync();

        // Both checks are needed: even if creation is allowed, an Id of zero or less means no new
        // shift exists to open.
        if (canCreate && newShiftId > 0)
        {
            // Opens the new shift in non-editing mode with reload enabled, and closes this form.
            FormFactory.ShowAndClose(FormFactory.CreateInventoryShiftForm(newShiftId, isEditing: false, shouldReload: true), this);
            return true;
        }

        return false;
    }

    private async Task RefreshAsync()
    {
        // The default filter is applied on the UI thread before the history reload, so the reload
        // uses that filter.
        ControlExtensions.InvokeSafe(this, ApplyDefaultFilter);
        await LoadShiftHistoryAsync();
    }

    private async Task EditAsync()
    {
        await ButtonHelper.RunSingleLockAsync(BtnEdit, EditShiftAsync);
    }

    private async Task CloseShiftWithConfirmAsync()
    {
        if (!DialogHelper.ShowQuestion(HelperMessage.GetSystemMessage(AppUsers.CurrentLanguage, AppMessage.CloseShiftConfirm), Captions.Question))
            return;

        await ButtonHelper.RunFullLockAsync(BtnCloseShift, CloseShiftAsync);
    }

    private async Task PrintAsync()
    {
        await ButtonHelper.RunFullLockAsync(BtnPrint, PrintShiftAsync);
    }

    private async Task AddProductAsync()
    {
        // A false flag blocks product changes and shows a warning instead of opening the picker.
        if (!isHistoryViewValid)
        {
            DialogHelper.ShowWarning(HelperMessage.GetSystemMessage(AppUsers.CurrentLanguage, AppMessage.CannotModifyAfterClosed), Captions.Warning);
            return;
        }

        await ButtonHelper.RunSingleLockAsync(BtnProduct, PickProductAsync);
    }

    private async Task RemoveProductAsync()
    {
        if (!isHistoryViewValid)
        {
            DialogHelper.ShowWarning(HelperMessage.GetSystemMessage(AppUsers.CurrentLanguage, AppMessage.CannotRemoveAfterClosed), Captions.Warning);
            return;
        }

        await ButtonHelper.RunSingleLockAsync(BtnRemoveProduct, RemoveSelectedProductAsync);
    }

    private async Task DeleteAsync()
    {
        // 1. Confirm
        if (!DialogHelper.ShowQuestion(HelperMessage.GetSystemMessage(AppUsers.CurrentLanguage, AppMessage.DeleteConfirm), Captions.Question))
            return;

        // Runs only after the user confirms.
        await ButtonHelper.RunFullLockAsync(toolbar.BtnDelete, DeleteShiftAsync);
    }
}
