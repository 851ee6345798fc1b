/*
 * Wires up the form's button panel and implements pasting copied template detail rows into the
 * detail grid, with small helpers for loading, locked editing and new-record defaults. A paste
 * inserts clipboard rows into the master list `_allDetails` right after the selected grid row and
 * shifts the `SortIndex` of later rows by the clipboard count. It then refreshes the bound
 * `_filteredDetails` list, either fully or by appending only the pasted rows that match the active
 * search.
 */
#region Using Directives

using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Acc;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Acc;
using Belvivex.Core.Constants;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

#endregion

namespace Belvivex.App.Forms.Acc.AccDocTemplate
{
    public partial class FrmAccDocTemplate : BaseForm
    {
        /// <summary>
        /// Run this once per form: each call subscribes every handler again, so a second call would
        /// make each click fire twice.
        /// </summary>
        private async Task InitButtonPanelAsync()
        {
            BtnPnl.AddClicked += BtnPnl_AddClicked;
            BtnPnl.SetToolTip(BtnPnl.BtnAdd, ela.jfo.bxu());

            BtnPnl.DeleteClicked += BtnPnl_DeleteClicked;
            BtnPnl.SetToolTip(BtnPnl.BtnDelete, ela.jfo.aib());

            BtnPnl.EditClicked += BtnPnl_EditClicked;
            BtnPnl.SetToolTip(BtnPnl.BtnEdit, ela.jfo.bxV());

            BtnPnl.CopyClicked += BtnPnl_CopyClicked;
            BtnPnl.PasteClicked += BtnPnl_PasteClicked;
            BtnPnl.ToExcelClicked += BtnPnl_ToExcelClicked;
            BtnPnl.ToPDFClicked += BtnPnl_ToPdfClicked;
            BtnPnl.RefreshClicked += BtnPnl_RefreshClicked;
            BtnPnl.LiveSearchChanged += BtnPnl_LiveSearchChanged;
            BtnPnl.CancelSearchClicked += BtnPnl_CancelSearchClicked;
            BtnPnl.ExitClicked += BtnPnl_ExitClicked;
            await BtnPnl.AutoHideUnusedButtonsAsync();
        }

        private async Task PasteDetailsAsync()
        {
            if (_formMode == AppEnums.FormMode.View)
                CustomMessageBox.Show(ela.jfo.bxn(), ela.jfo.sj(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            else if (!AccDocTemplateClipboard.HasData)
            {
                CustomMessageBox.Show(ela.jfo.bzl(), ela.jfo.sj(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                // A value of -1 means no usable selection was found, so the paste falls back to
                // appending at the end.
                int insertIndex = -1;
                if (DgvDetails.SelectedRows.Count > 0)
                {
                    int rowIndex = DgvDetails.SelectedRows[0].Index;
                    if (rowIndex >= 0 && rowIndex < _filteredDetails.Count)
                    {
                        AccDocTemplateDetailEditViewModel selectedDetail = _filteredDetails[rowIndex];
                        // The grid row comes from the filtered list and may not be the same object
                        // as in `_allDetails`, so saved rows (Id > 0) are looked up again by Id.
                        int listIndex = _allDetails.IndexOf(selectedDetail);
                        if (listIndex < 0 && selectedDetail.Id > 0L)
                            listIndex = _allDetails.FindIndex(f => f.Id == selectedDetail.Id);
                        insertIndex = listIndex >= 0 ? listIndex + 1 : _allDetails.Count;
                    }
                }
                if (insertIndex < 0)
                    insertIndex = _allDetails.Count;
                // Sort indexes are treated as one-based positions. For example, a selection at
                // list index 3 gives insertIndex 4 and sortIndex 5; with 2 clipboard rows, an
                // existing row with SortIndex 5 becomes 7.
                int sortIndex = insertIndex + 1;
                for (int index = insertIndex; index < _allDetails.Count; ++index)
                    _allDetails[index].SortIndex = _allDetails[index].SortIndex + AccDocTemplateClipboard.Count;
                List<AccDocTemplateDetailEditViewModel> copyData = AccDocTemplateClipboard.GetForPaste(sortIndex);
                _allDetails.InsertRange(insertIndex, copyData);
                // List-change events are suspended during the bulk update, and a single
                // ResetBindings afterwards repaints the grid.
                _filteredDetails.RaiseListChangedEvents = false;
                if (string.IsNullOrEmpty(_searchText))
                {
                    ShowAllDetails();
                }
                else
                {
                    // While a search is active, matching pasted rows are added at the end of the
                    // filtered view, not at the insert position.
                    foreach (AccDocTemplateDetailEditViewModel detail in copyData)
                    {
                        if (MatchesSearch(detail, _searchText))
                            _filteredDetails.Add(detail);
                    }
                }
                _filteredDetails.RaiseListChangedEvents = true;
                _filteredDetails.ResetBindings();
                UpdateRowNumbers();
                SelectDetails(copyData);
                DialogHelper.ShowSuccessAuto(copyData.Count.ToString(ela.jfo.fF()) + ela.jfo.bxo(), ela.jfo.mj(), 1);
                await Task.CompletedTask;
            }
        }

        private async Task LoadDetailsAsync()
        {
            // A new template has no stored details to load.
            if (_formMode == AppEnums.FormMode.New)
                return;
            await LoadTemplateDetailsAsync(_docTemplate);
        }

        private async Task<bool> EditWithLockAsync()
        {
            // The edit runs under `BtnLock` for its whole duration, and its bool result is passed
            // back to the caller.
            return await ButtonHelper.RunFullLockAsync(BtnLock, EditCurrentDetailAsync);
        }

        private async Task SetAddDefaultsAsync()
        {
            if (_formMode != AppEnums.FormMode.New)
                return;
            // Only new records default to active; existing records keep their loaded value.
            ChkActive.Checked = true;
            await Task.CompletedTask;
        }
    }
}
