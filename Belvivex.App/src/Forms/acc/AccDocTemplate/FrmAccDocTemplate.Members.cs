using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Acc;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Forms.Acc.AccDocTemplate;

/// <summary>
/// Members of the template form that its pieces call and that no piece defines: the handlers
/// SetupEventHandlers wires, the toolbar wiring, the grid refresh and the line add/edit/delete.
/// </summary>
public partial class FrmAccDocTemplate
{
    /// <summary>Wires the form's toolbar to the template jobs.</summary>
    private void SetupToolbar()
    {
        BtnMain.AddClicked += BtnAdd_Click;
        BtnMain.EditClicked += (_, _) => EventHandlerExtensions.RunSafe(OpenDetailForm);
        BtnMain.DeleteClicked += (_, _) => EventHandlerExtensions.RunSafe(GrdDetail_TxtDelete);
        BtnMain.CopyClicked += (_, _) => CopySelected();
        BtnMain.PasteClicked += (_, _) => EventHandlerExtensions.RunSafe(PasteRowsAsync);
        BtnMain.SaveClicked += (_, _) => EventHandlerExtensions.RunSafe(SaveAndCloseAsync);
        BtnMain.ToExcelClicked += (_, _) => TxtExportExecl();
        BtnMain.ToPDFClicked += (_, _) => TxtExportPdf();
        BtnMain.LiveSearchChanged += (_, _) =>
        {
            _currentSearch = BtnMain.TxtLiveSearch.Text.Trim();
            EventHandlerExtensions.RunSafe(RefreshGridAsync);
        };
        BtnMain.CancelSearchClicked += (_, _) => ClearLiveSearch();
        BtnMain.ExitClicked += (_, _) => CloseForm();
        BtnMain.BtnSave.Visible = _mode != AppEnums.FormMode.View;
        _ = BtnMain.AutoHideUnusedButtonsAsync();
    }

    private async Task SaveAndCloseAsync()
    {
        if (_mode == AppEnums.FormMode.View) return;
        if (!await SaveTemplateAsync()) return;
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>Re-applies the search and binds the visible lines to the grid.</summary>
    private async Task RefreshGridAsync()
    {
        await FilterGridAsync();
        if (IsDisposed) return;
        GrdDetail.DataSource = _details;
    }

    private Task PasteRowsAsync() => PasteFromClipboard();

    /// <summary>Adds a line: its accounts are picked in the template line form.</summary>
    private void BtnAdd_Click(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(async () =>
    {
        if (_mode == AppEnums.FormMode.View) return;
        using var frm = new FrmAccDocTemplateDetail(_dbContextFactory, null, _templateId, _detailSource.Count + 1);
        if (await FormDialogHelper.ShowDialogAsync(frm, this) != DialogResult.OK) return;
        AddDetailToGrid(await MapToEditViewModelWithNamesAsync(frm.TemplateDetail));
    });

    private void BtnCancel_Click(object? sender, EventArgs e) => CloseForm();

    private void BtnMoveUp_Click(object? sender, EventArgs e) => TxtUp();

    private void BtnMoveDown_Click(object? sender, EventArgs e) => TxtDown();

    private void CmbDocType_Changed(object? sender, EventArgs e)
    {
        // The chosen type is read when the template is saved.
    }

    private void GrdDetail_OpenDetail(object? sender, DataGridViewCellEventArgs e) => GrdDetail_CellDoubleClick(e);

    /// <summary>Edits the accounts of the selected line in the template line form.</summary>
    private async Task OpenDetailForm()
    {
        if (_mode == AppEnums.FormMode.View) return;
        if (GrdDetail.SelectedRows.Count == 0) return;
        if (GrdDetail.SelectedRows[0].DataBoundItem is not AccDocTemplateDetailEditViewModel vm) return;

        var detail = vm.OriginalDetail ?? new AccDocTemplateDetails
        {
            TemplateId = vm.TemplateId,
            SortIndex = vm.SortIndex,
            ChartOfAccountId = vm.ChartOfAccountId,
            FloatAccountId = vm.FloatAccountId,
            DepartmentAccountId = vm.DepartmentAccountId,
            ProjectAccountId = vm.ProjectAccountId,
            Description = vm.Description
        };
        using var frm = new FrmAccDocTemplateDetail(_dbContextFactory, detail);
        if (await FormDialogHelper.ShowDialogAsync(frm, this) != DialogResult.OK) return;

        var updated = await MapToEditViewModelWithNamesAsync(frm.TemplateDetail);
        int index = _detailSource.IndexOf(vm);
        if (index >= 0) _detailSource[index] = updated;
        int visible = _details.IndexOf(vm);
        if (visible >= 0) _details[visible] = updated;
    }

    /// <summary>Removes the selected lines and renumbers the rest.</summary>
    private Task GrdDetail_TxtDelete()
    {
        if (_mode == AppEnums.FormMode.View) return Task.CompletedTask;
        var selected = GrdDetail.SelectedRows.Cast<DataGridViewRow>()
            .Select(r => r.DataBoundItem as AccDocTemplateDetailEditViewModel)
            .Where(vm => vm != null).Cast<AccDocTemplateDetailEditViewModel>().ToList();
        foreach (var vm in selected)
        {
            _detailSource.Remove(vm);
            _details.Remove(vm);
        }
        ResortAll();
        return Task.CompletedTask;
    }

    /// <summary>The edit row of a template line with the names of its accounts read from the database.</summary>
    private Task<AccDocTemplateDetailEditViewModel> MapToEditViewModelWithNamesAsync(AccDocTemplateDetails detail) =>
        LoadDetailForEditAsync(detail);
}
