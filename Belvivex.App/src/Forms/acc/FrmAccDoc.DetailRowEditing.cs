/*
 * Handles the detail rows of an accounting document form: selecting a grid row, deleting the
 * selected rows, editing one row in a detail dialog and adding a new one. Two collections are kept
 * in step: DocumentDetails holds the document's detail view models and DocumentDetailsBindingList
 * feeds the grid. Each edit or removal is applied to both, matching by reference first and by Id
 * when that fails. Edited and added details take company, branch and fiscal year from the current
 * session before they become view models, and each successful change ends with ResetForm.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using Belvivex.Core.Data.Models;
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core;
using Belvivex.Core.Constants;

namespace Belvivex.App.Forms.acc
{
    public partial class FrmAccDoc : BaseForm
    {
        /// <summary>
        /// Makes the clicked row the only selected one and reloads the form fields through
        /// LoadFormData. Header clicks (RowIndex -1) and indexes past the binding list are ignored.
        /// </summary>
        private async Task LoadSelectedRow(DataGridViewCellEventArgs e)
        {
            // If the form is read-only, do nothing.
            if (FormMode == AppEnums.FormMode.View) return;

            // Ensure valid row index.
            if (e.RowIndex < 0 || e.RowIndex >= DocumentDetailsBindingList.Count) return;
            
            // Clear selection and select the clicked row.
            dgvDetails.ClearSelection();
            // The selection is set before LoadFormData is awaited, so that call runs with the
            // clicked row already selected.
            dgvDetails.Rows[e.RowIndex].Selected = true;
            
            // Call LoadFormData() to update the form fields.
            await LoadFormData();
        }
        /// <summary>
        /// Removes every selected row from both collections after several guards: view mode and an
        /// empty selection each show a warning, and deleting more than one row needs confirmation.
        /// </summary>
        private async Task DeleteData()
        {
            if (FormMode == AppEnums.FormMode.View)
            {
                CustomMessageBox.Show(ApplicationTerminology.WarningDataReadOnly, ApplicationTerminology.WarningTitle, icon: MessageBoxIcon.Warning);
                return;
            }
            
            if (dgvDetails.SelectedRows.Count == 0)
            {
                CustomMessageBox.Show(ApplicationTerminology.WarningSelectDocDetailToDelete, ApplicationTerminology.WarningTitle, icon: MessageBoxIcon.Warning);
                return;
            }

            // Rows whose DataBoundItem is not an AccDocDetailViewModel become null and are
            // dropped, so this list can be shorter than the grid selection. If none remain, the
            // method returns without a message.
            List<AccDocDetailViewModel> selectedDetails = dgvDetails.SelectedRows.Cast<DataGridViewRow>().Select(x => x.DataBoundItem as AccDocDetailViewModel).Where(x => x != null).Cast<AccDocDetailViewModel>().ToList();
            if (selectedDetails.Count == 0) return;

            // A single row is deleted without asking. Two or more rows trigger a Yes/No prompt
            // that shows the count, and any answer but Yes aborts.
            if (selectedDetails.Count > 1)
            {
                if (CustomMessageBox.Show($"{ApplicationTerminology.ConfirmMultipleDocDetailsDelete}\n{selectedDetails.Count}{ApplicationTerminology.ShouldContinue}", ApplicationTerminology.ConfirmationTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            }
            
            // The work runs through ButtonHelper.RunSingleLockAsync with the delete button. The
            // lambda returns true only after the removals, totals, optional save and reset have
            // all run.
            await ButtonHelper.RunSingleLockAsync(_controlBox.BtnDelete, async () => {
                
                // Remove from the main collection (DocumentDetails)
                foreach (AccDocDetailViewModel selected in selectedDetails)
                {
                    // Remove relies on the list's equality. When it finds nothing and the row has
                    // a positive Id, the first item with the same Id is removed instead; a row
                    // with Id 0 or less that fails the first match is not searched for by Id.
                    if (!DocumentDetails.Remove(selected))
                    {
                        if (selected.Id > 0)
                        {
                            var toRemove = DocumentDetails.FirstOrDefault(x => x.Id == selected.Id);
                            if (toRemove != null)
                            {
                                DocumentDetails.Remove(toRemove);
                            }
                        }
                    }
                }

                // Remove from the UI collection (DocumentDetailsBindingList) by manually searching
                foreach (AccDocDetailViewModel selected in selectedDetails)
                {
                    // The binding list uses the same two-step match. The Id search scans from the
                    // end and stops at the first hit, so only one row per selected item is
                    // removed.
                    int index = DocumentDetailsBindingList.IndexOf(selected);
                    if (index >= 0)
                    {
                        DocumentDetailsBindingList.RemoveAt(index);
                    }
                    else if (selected.Id > 0)
                    {
                        // If IndexOf failed due to missing IEquatable, try manual search
                        for (int i = DocumentDetailsBindingList.Count - 1; i >= 0; i--)
                        {
                            if (DocumentDetailsBindingList[i].Id == selected.Id)
                            {
                                DocumentDetailsBindingList.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }

                // Recalculate the debit and credit totals and update the display.
                UpdateDetailTotals();

                // The save runs only when CurrentDocumentUuid is non-empty; otherwise the deletion
                // exists only in the in-memory collections.
                if (!string.IsNullOrEmpty(CurrentDocumentUuid))
                {
                    await SaveData();
                }
                
                // Clear detail fields in case the operation is "Edit"
                ResetForm();
                return true;
            });
        }
        
            /// <summary>
            /// Opens FrmAccDocDetail on the first selected row. On OK, it swaps in a new view model
            /// built from the dialog's result in both collections, keeping the row's SortIndex.
            /// </summary>
            private async Task EditData()
            {
                if (dgvDetails.SelectedRows.Count == 0) 
                {
                    CustomMessageBox.Show("Please select a detail record to edit.", ApplicationTerminology.WarningTitle, icon: MessageBoxIcon.Warning);
                    return;
                }

                // Only the first selected row is edited. Its grid index is used directly as an
                // index into DocumentDetailsBindingList, so the bounds check keeps that lookup
                // inside the list.
                int selectedIndex = dgvDetails.SelectedRows[0].Index;
                if (selectedIndex < 0 || selectedIndex >= DocumentDetailsBindingList.Count) return;
                
                AccDocDetailViewModel selectedRow = DocumentDetailsBindingList[selectedIndex];
                
                // Use the row's original detail, or rebuild one from the row's values
                AccDocDetails currentDetail = selectedRow.OriginalDetail;
                long originalSortIndex = selectedRow.SortIndex;
                
                // With no OriginalDetail, a detail is rebuilt from the row's displayed values.
                // Company, branch and fiscal year are not copied here; they are set from the
                // session after the dialog returns OK.
                if (currentDetail == null)
                {
                    currentDetail = new AccDocDetails
                    {
                        Id = selectedRow.Id,
                        ChartOfAccountId = selectedRow.ChartOfAccountId,
                        FloatAccountId = selectedRow.FloatAccountId,
                        DepartmentAccountId = selectedRow.DepartmentAccountId,
                        ProjectAccountId = selectedRow.ProjectAccountId,
                        Debit = selectedRow.Debit,
                        Credit = selectedRow.Credit,
                        Description = selectedRow.Description,
                        SortIndex = selectedRow.SortIndex
                    };
                }
                
                try
                {
                    FrmAccDocDetail docDetailForm = new FrmAccDocDetail(_serviceProvider, currentDetail);
                    if (await FormDialogHelper.ShowDialogAsync(docDetailForm, this) == DialogResult.OK)
                    {
                        // current model must be updated. 
                        // because we want to preserve ID is if exists
                        AccDocDetails updatedData = docDetailForm.DocumentDetail;
                        updatedData.CompanyId = (int)Session.Current.CompanyId;
                        updatedData.BranchId = (int)Session.Current.BranchId;
                        updatedData.FiscalYearId = Session.Current.FiscalYearId;
                
                        var newDetailVM = await CreateDetailViewModelAsync(updatedData);
                        // Reusing originalSortIndex keeps the edited row's place in the ordering;
                        // a row with SortIndex 3 is still 3 after editing.
                        newDetailVM.SortIndex = originalSortIndex;

                        // Find the item in DocumentDetails. Fallback to Id search if reference is lost.
                        int originalIndex = DocumentDetails.IndexOf(selectedRow);
                        // If the reference is no longer in the list, the row is looked up by Id.
                        // Rows with Id 0 or less cannot be found this way and fall through to the
                        // append below.
                        if (originalIndex < 0 && selectedRow.Id > 0)
                        {
                             originalIndex = DocumentDetails.FindIndex(x => x.Id == selectedRow.Id);
                        }

                        if (originalIndex >= 0)
                        {
                            DocumentDetails[originalIndex] = newDetailVM;
                        }
                        else
                        {
                            // When no match exists, the new view model is appended, so the edit is
                            // kept rather than dropped.
                            DocumentDetails.Add(newDetailVM);
                        }
                        
                        // Update binding list using the grid's current index (safer than IndexOf).
                        if (selectedIndex < DocumentDetailsBindingList.Count && (object)DocumentDetailsBindingList[selectedIndex] == (object)selectedRow) 
                        {
                            // The reference check at the grid index confirms the list did not
                            // shift while the dialog was awaited before overwriting that slot.
                            DocumentDetailsBindingList[selectedIndex] = newDetailVM;
                        }
                        else
                        {
                            // Fallback search
                            int bindingIndex = DocumentDetailsBindingList.IndexOf(selectedRow);
                            // Same fallback as DocumentDetails: IndexOf first, then a forward Id
                            // scan that stops at the first match.
                            if (bindingIndex < 0 && selectedRow.Id > 0)
                            {
                                for (int i = 0; i < DocumentDetailsBindingList.Count; i++)
                                {
                                    if (DocumentDetailsBindingList[i].Id == selectedRow.Id)
                                    {
                                        bindingIndex = i;
                                        break;
                                    }
                                }
                            }

                            if (bindingIndex >= 0)
                            {
                                DocumentDetailsBindingList[bindingIndex] = newDetailVM;
                            }
                            else
                            {
                                // An unmatched row is appended, so the grid shows the edited
                                // detail even when the old row could not be located.
                                DocumentDetailsBindingList.Add(newDetailVM);
                            }
                        }
                
                        ResetForm();
                    }
                }
                catch (Exception ex)
                {
                    // Failures from the dialog, view model creation or list updates are logged.
                    // The message box is skipped if the form was disposed during an await.
                    AppLogger.LogError(ex, ApplicationTerminology.ErrorOnEditingDocDetails);
                    if (!IsDisposed)
                    {
                        CustomMessageBox.Show(ApplicationTerminology.ErrorOnEditingDocDetails + ex.Message, ApplicationTerminology.ErrorTitle, icon: MessageBoxIcon.Error);
                    }
                }
            }

        /// <summary>
        /// Opens FrmAccDocDetail with a null detail to create a new entry and, on OK, stamps the
        /// session IDs on it and adds it through AddDetailToGrid.
        /// </summary>
        private async Task Add()
        {
            try
            {
                FrmAccDocDetail docDetailForm = new FrmAccDocDetail(_serviceProvider, null);
                if (await FormDialogHelper.ShowDialogAsync(docDetailForm, this) == DialogResult.OK)
                {
                    // current model must be updated. 
                    // because we want to preserve ID is if exists
                    AccDocDetails updatedData = docDetailForm.DocumentDetail;
                    updatedData.CompanyId = (int)Session.Current.CompanyId;
                    updatedData.BranchId = (int)Session.Current.BranchId;
                    updatedData.FiscalYearId = Session.Current.FiscalYearId;
                
                    var newDetailVM = await CreateDetailViewModelAsync(updatedData);
                    // The new row's SortIndex is one past the current maximum, or 1 when the list
                    // is empty; for example, existing values 1, 2 and 5 give 6, and gaps are not
                    // filled.
                    newDetailVM.SortIndex = DocumentDetails.Count > 0 ? DocumentDetails.Max(x => x.SortIndex) + 1 : 1;
                    // Unlike EditData, insertion goes through AddDetailToGrid instead of writing
                    // to the two collections here.
                    AddDetailToGrid(newDetailVM);
                    
                    ResetForm();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with the adding message, and the box appears only if the form
                // still exists.
                AppLogger.LogError(ex, ApplicationTerminology.ErrorOnAdding);
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(ApplicationTerminology.ErrorOnAdding + ex.Message, ApplicationTerminology.ErrorTitle, icon: MessageBoxIcon.Error);
                }
            }
        }

    }
}
