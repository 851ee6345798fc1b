/*
 * Connects the inventory-count form's buttons, grid and keyboard to its actions, fills the header
 * and audit text boxes from the document entity aBC, and copies grid rows back into that entity.
 * Button handlers either call an action directly or wrap it in EventHandlerExtensions.RunSafe,
 * tagged with the handler's name. Row deletion, Alt+arrow moves and the move helpers do nothing
 * while aBI or aBi is set, and moves also stop while aBg is set; every move goes through A(from,
 * to). The save variants await H(), which returns a saved flag and an id, and then reopen, close
 * or print.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Forms;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.ViewModels;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.stk;

public partial class FrmInventoryCount
{
    // --- Generic event handlers ---

    private void BtnSearch_Click(object? s, EventArgs ac)
        => i();

    private void BtnPrint_Click(object? s, EventArgs ac)
        => EventHandlerExtensions.RunSafe(() => J(), nameof(BtnPrint_Click));

    private void BtnInsert_Click(object? s, EventArgs ac)
        => j();

    private void BtnUpdate_Click(object? s, EventArgs ac)
        => EventHandlerExtensions.RunSafe(() => K(), nameof(BtnUpdate_Click));

    private void BtnDelete_Click(object? s, EventArgs ac)
        => EventHandlerExtensions.RunSafe(() => l(), nameof(BtnDelete_Click));

    private void BtnSave_Click(object? s, EventArgs ac)
        => EventHandlerExtensions.RunSafe(() => M(), nameof(BtnSave_Click));

    private void BtnNew_Click(object? s, EventArgs ac)
        => m();

    private void BtnCopy_Click(object? s, EventArgs ac)
        => N();

    private void BtnClose_Click(object? s, EventArgs ac)
    {
        if (!IsDisposed) Close();
    }

    // --- Grid events ---

    private void GridView_UserDeletingRow(object? s, DataGridViewRowCancelEventArgs ac)
    {
        // While either flag is raised, the user's row deletion is cancelled outright.
        if (aBI || aBi)
        {
            ac.Cancel = true;
            return;
        }

        // A row with no InventoryCountDetailViewModel bound to it is never deleted.
        if (ac.Row?.DataBoundItem is not InventoryCountDetailViewModel row)
        {
            ac.Cancel = true;
            return;
        }

        // aBI is raised only for the removal and is cleared in finally, so an exception from
        // Remove cannot leave it set and block later deletes and moves.
        aBI = true;
        try
        {
            aBD.Remove(row);
        }
        finally
        {
            aBI = false;
        }

        EventHandlerExtensions.RunSafe(() => g(), nameof(GridView_UserDeletingRow));
        // The item was already removed from aBD, so the grid's own delete is cancelled and only
        // that removal takes effect.
        ac.Cancel = true;
    }

    private void HandleGridRowsChanged(object? s, EventArgs ac)
        => P();

    private void HandleGridBindingComplete(object? s, DataGridViewBindingCompleteEventArgs ac)
    {
        // While aBi is set, binding-complete skips P(); HandleGridRowsChanged calls P() without
        // that check.
        if (aBi)
            return;

        P();
    }

    // --- Keyboard navigation ---

    // Alt+Up / Alt+Down moves current row up or down
    private void GridView_KeyDown(object? s, KeyEventArgs ac)
    {
        if (!ac.Alt) return;

        if (aBg || aBI || aBi) return;
        if (aBN.CurrentRow == null) return;

        int rowIndex = aBN.CurrentRow.Index;

        // Handled is set before the move so the grid does not also move the selection. With 5 rows
        // in aBc, Up on index 0 and Down on index 4 do nothing, and Down on index 3 calls A(3, 4).
        if (ac.KeyCode == Keys.Up && rowIndex > 0)
        {
            ac.Handled = true;
            EventHandlerExtensions.RunSafe(() => A(rowIndex, rowIndex - 1), $"{nameof(GridView_KeyDown)}:Up");
            return;
        }

        if (ac.KeyCode == Keys.Down && rowIndex < aBc.Count - 1)
        {
            ac.Handled = true;
            EventHandlerExtensions.RunSafe(() => A(rowIndex, rowIndex + 1), $"{nameof(GridView_KeyDown)}:Down");
        }
    }

    // --- Header and audit fields ---

    private void BindHeaderFields()
    {
        // When aBG is set, the date shows today; otherwise it shows the stored DocDate. Both
        // values are formatted by DateTimeHelper.ToPersianDate.
        aBO.Text = aBG
            ? DateTimeHelper.ToPersianDate(DateTime.Now)
            : DateTimeHelper.ToPersianDate(aBC.DocDate);
        aBP.Text = aBC.Description ?? string.Empty;
        aBp.Text = aBC.DocNo.ToString();
    }

    private void BindAuditFields()
    {
        // When aBG is set, inserted-by shows the session user and the insert date and time show
        // now. The update fields show "-" in that case, and whenever no value is stored.
        aBS.Text = aBG
            ? Session.Current.UserName
            : aBC.InsertedByNavigation?.Name ?? "-";
        aBr.Text = aBC.UpdatedByNavigation?.Name ?? "-";

        aBv.Text = aBG
            ? DateTimeHelper.ToPersianDate(DateTime.Now)
            : aBC.InsertServerDateTime.HasValue
                ? DateTimeHelper.ToPersianDate(aBC.InsertServerDateTime.Value)
                : "-";
        aBu.Text = aBG
            ? DateTime.Now.ToString("HH:mm:ss")
            : aBC.InsertServerDateTime.HasValue
                ? aBC.InsertServerDateTime.Value.ToString("HH:mm:ss")
                : "-";

        aBt.Text = aBG
            ? "-"
            : aBC.UpdateServerDateTime.HasValue
                ? DateTimeHelper.ToPersianDate(aBC.UpdateServerDateTime.Value)
                : "-";
        aBs.Text = aBG
            ? "-"
            : aBC.UpdateServerDateTime.HasValue
                ? aBC.UpdateServerDateTime.Value.ToString("HH:mm:ss")
                : "-";

        aBq.Text = aBC.UpdateVersion.ToString();
    }

    private void RefreshHeaderFields()
    {
        // Unlike BindHeaderFields, this always shows the stored DocDate and ignores aBG.
        aBp.Text = aBC.DocNo.ToString();
        aBO.Text = DateTimeHelper.ToPersianDate(aBC.DocDate);
        aBP.Text = aBC.Description ?? string.Empty;
    }

    // Copies the grid rows back into the document entity
    private void SyncDetailsToDocument()
    {
        // The collection is rebuilt in aBc order. Each detail gets aBC.Id and the session's
        // company, branch and fiscal year. An existing UniqueIdentifierValue is kept, and a new
        // Guid is assigned only when it is null.
        aBC.InventoryCountDetails.Clear();

        for (int index = 0; index < aBc.Count; index++)
        {
            var viewModel = aBc[index];
            var detail = viewModel.ToDetail();

            detail.InventoryCountId = aBC.Id;
            detail.CompanyId = Session.Current.CompanyId;
            detail.BranchId = Session.Current.BranchId;
            detail.FiscalYearId = Session.Current.FiscalYearId;
            detail.UniqueIdentifierValue ??= Guid.NewGuid();
            detail.SortIndex = viewModel.SortIndex;

            aBC.InventoryCountDetails.Add(detail);
            // Each view model is re-pointed at the detail just built, so it matches what is now in
            // the entity.
            viewModel.OriginalInventoryCountDetail = detail;
        }
    }

    // --- Document actions ---

    private async Task<bool> DeleteDocumentAsync()
    {
        try
        {
            // A fresh context is made for each delete and disposed asynchronously when the method
            // exits.
            await using var db = await aBd.CreateDbContextAsync();

            if (await aBE.DeleteInventoryCountsAsync(db, aBC.Id))
            {
                // On success, the message is shown through InvokeSafe and then the form closes.
                ControlExtensions.InvokeSafe(this, () => CustomMessageBox.Show("سند با موفقیت حذف شد."));
                if (!IsDisposed) Close();
                return true;
            }

            ControlExtensions.InvokeSafe(this, () => CustomMessageBox.Show("حذف سند انجام نشد."));
            return false;
        }
        catch (DbUpdateException ex)
        {
            // A DbUpdateException that matches this foreign-key rule shows a message saying the
            // document is used elsewhere. DbExceptionHelper handles it and is given log text with
            // Id and DocNo.
            var rules = new[]
            {
                DbConstraintRuleBuilder.For(
                    "FK_InventoryCountDetails_InventoryCounts",
                    "حذف سند",
                    "این سند در بخش‌های دیگر استفاده شده و قابل حذف نیست.",
                    null,
                    MessageBoxIcon.Error),
            };

            DbExceptionHelper.Handle(ex, rules, null, $"Error deleting inventory count {aBC.Id}, DocNo: {aBC.DocNo}");
            return false;
        }
        catch (Exception ex)
        {
            // Any other error shows its raw message and is logged. Every failure path returns
            // false.
            ControlExtensions.InvokeSafe(this, () => CustomMessageBox.Show(ex.Message));
            AppLogger.LogError(ex, $"Error deleting inventory count {aBC.Id}");
            return false;
        }
    }

    private async Task<bool> SaveAndReopenAsync()
    {
        var (saved, id) = await H();

        // Only a successful save with a positive id reopens the form. FormFactory.ShowAndClose
        // opens a fresh inventory-count form for that id in place of this one.
        if (saved && id > 0)
        {
            FormFactory.ShowAndClose(FormFactory.CreateInventoryCountForm(id, false, true), this);
            return true;
        }

        return false;
    }

    private async Task<bool> SaveAndCloseAsync()
    {
        var (saved, _) = await H();

        if (saved)
        {
            if (!IsDisposed) Close();
            return true;
        }

        return false;
    }

    private async Task<bool> SaveAndPrintAsync()
    {
        var (saved, id) = await H();
        if (!saved || id <= 0)
            return false;

        // The report is looked up by this form's Name and the saved id.
        var report = await aBF.GetReportDataAsync(Name, id, null, null);
        if (report == null)
        {
            CustomMessageBox.Show("گزارشی برای چاپ یافت نشد.");
            // This returns true even with no report, because the save itself succeeded.
            return true;
        }

        var printSelector = new FrmPrintSelector(aBF, aBd, Name, "شمارش موجودی", report, id);
        // The form stays hidden while the print selector runs, and finally disposes it even if the
        // dialog throws.
        Hide();

        try
        {
            await FormDialogHelper.ShowDialogAsync(printSelector, null);
        }
        finally
        {
            if (!IsDisposed)
                Dispose();
        }

        return true;
    }

    // --- Navigation helpers ---

    private Task MoveToNextRowAsync()
    {
        if (aBg || aBI || aBi)
            return Task.CompletedTask;

        if (aBN.CurrentRow == null)
            return Task.CompletedTask;

        int currentIndex = aBN.CurrentRow.Index;
        // With 5 rows, index 4 has no next row and returns a completed task, while index 3 calls
        // A(3, 4). No-op cases return Task.CompletedTask, so callers can always await the result.
        if (currentIndex < 0 || currentIndex >= aBc.Count - 1)
            return Task.CompletedTask;

        return A(currentIndex, currentIndex + 1);
    }

    private Task MoveToPreviousRowAsync()
    {
        if (aBg || aBI || aBi)
            return Task.CompletedTask;

        if (aBN.CurrentRow == null)
            return Task.CompletedTask;

        int currentIndex = aBN.CurrentRow.Index;
        // Index 0 has no previous row, so no move is made.
        if (currentIndex <= 0)
            return Task.CompletedTask;

        return A(currentIndex, currentIndex - 1);
    }
}
