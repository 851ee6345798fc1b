/*
 * Loads an accounting document template and its detail lines into the form, filters the detail
 * grid by live search text, and sets the form up once loading ends. OnFormLoadFinishedAsync binds
 * the combos, sets the title from the form mode, then either loads the record for InitialId or
 * prepares a new one, applies read-only state and binds the grid. _activeDetails holds every
 * detail view model and _bindingDetails the rows shown; HandleSearchAsync rebuilds the second from
 * the first. The load query and the search wait both use _cts.Token, which Dispose cancels.
 */
using System.ComponentModel;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.App.ViewModels.Acc;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore; 

namespace Belvivex.App.Forms.Acc.AccDocTemplate
{
    public partial class FrmAccDocTemplate : BaseForm
    {
            /// <summary>
            /// Fetches the template with this id, fills the header controls, and rebuilds both
            /// detail lists in Id order. Each detail comes with its chart, float, department and
            /// project accounts. A missing record throws and ends in the error box, while
            /// cancellation is ignored silently.
            /// </summary>
            private async Task LoadDataAsync(long id)
        {
            try
            {
                await using (DBContext dbContext = await DbContextFactory.CreateDbContextAsync())
                {
                    IQueryable<Core.Data.Models.AccDocTemplates> query = dbContext.AccDocTemplates
                        .Include(p => p.AccDocTemplateDetails).ThenInclude(d => d.ChartOfAccount)
                        .Include(p => p.AccDocTemplateDetails).ThenInclude(d => d.FloatAccount)
                        .Include(p => p.AccDocTemplateDetails).ThenInclude(d => d.DepartmentAccount)
                        .Include(p => p.AccDocTemplateDetails).ThenInclude(d => d.ProjectAccount);

                    // View mode only reads the record, so change tracking is turned off there;
                    // every other mode keeps the entities tracked.
                    if (CurrentFormMode == AppEnums.FormMode.View) query = query.AsNoTracking();

                    _currentEntity = await query.FirstOrDefaultAsync(x => x.Id == id, _cts.Token)
                                                        ?? throw new System.Exception(Belvivex.App.Utilities.Localization.LM.Get("err_entity_not_found"));

                    // The form may have closed during the awaited query, so the method stops
                    // before touching its controls.
                    if (IsDisposed) return; 

                    TxtName.Text = _currentEntity.Name;
                    TxtDescription.Text = _currentEntity.Description;
                    ChkIsActive.Checked = _currentEntity.IsActive;
                    
                    long targetDocTypeId = _currentEntity.AccDocTypeId;
                    if (targetDocTypeId > 0)
                    {
                        // A selection is made only when the combo is already bound to a List of
                        // AccDocTypes and an Id matches; otherwise the combo keeps its current
                        // selection.
                        if (CboAccDocType.DataSource is System.Collections.Generic.List<Core.Data.Models.AccDocTypes> types)
                        {
                            Core.Data.Models.AccDocTypes match = types.FirstOrDefault(t => t.Id == targetDocTypeId);
                            if (match != null) { CboAccDocType.SelectedItem = match; }
                        }
                    }

                    // Both lists are emptied first so that loading again does not duplicate rows.
                    _activeDetails.Clear();
                    _bindingDetails.Clear();

                    System.Collections.Generic.List<Core.Data.Models.AccDocTemplateDetails> details = (_currentEntity.AccDocTemplateDetails ?? new System.Collections.Generic.List<Core.Data.Models.AccDocTemplateDetails>()).OrderBy(x => x.Id).ToList();
                    foreach (Core.Data.Models.AccDocTemplateDetails d in details)
                    {
                        // View models are awaited one at a time, so the lists keep the Id order of
                        // the sorted details.
                        Belvivex.App.ViewModels.Acc.AccDocTemplateDetailEditViewModel vm = await CreateDetailVmAsync(d);
                        
                        _activeDetails.Add(vm); 
                        _bindingDetails.Add(vm);
                    }
                    
                    ThemeManager.SetupAlternatingRows(gridDetails, CurrentTheme);
                }
            }
            catch (System.OperationCanceledException) { }
            catch (System.Exception ex) { AppLogger.LogError(ex, Belvivex.App.Utilities.Localization.LM.Get("err_load_master_data")); if (!this.IsDisposed) { CustomMessageBox.Show($"{Belvivex.App.Utilities.Localization.LM.Get("err_load_detail_prefix")}{ex.Message}", Belvivex.App.Utilities.Localization.LM.Get("msg_error"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error); } }
        }

        /// <summary>
        /// Waits 300 ms before filtering; if _cts is cancelled before or during the wait, the
        /// method returns without touching the grid.
        /// </summary>
        private async Task HandleSearchAsync()
        {
            try
            {
                _cts.Token.ThrowIfCancellationRequested();
                await System.Threading.Tasks.Task.Delay(300, _cts.Token);
            }
            catch (System.OperationCanceledException) { return; }

            _currentSearchText = _searchBar.TxtLiveSearch.Text?.Trim() ?? string.Empty;

            // Change events are off while rows are re-added, so the grid refreshes once through
            // ResetBindings and not once per row.
            _bindingDetails.RaiseListChangedEvents = false;
            _bindingDetails.Clear();

            // Both the names and the search text are passed through GetSearchStrippedText.
            // Contains is case-sensitive, and the three names are joined, so a match
            // can span two names.
            List<AccDocTemplateDetailEditViewModel> source = string.IsNullOrEmpty(_currentSearchText) ? _activeDetails : _activeDetails.Where(vm => GetSearchStrippedText((vm.ChartOfAccountName + vm.FloatAccountName + vm.AccountName)).Contains(GetSearchStrippedText(_currentSearchText))).ToList();
            // With empty search text the source is _activeDetails itself, so every detail is added
            // back in its stored order.
            foreach (AccDocTemplateDetailEditViewModel vm in source) _bindingDetails.Add(vm);

            _bindingDetails.RaiseListChangedEvents = true;
            _bindingDetails.ResetBindings(); 
        }
        
        public override async Task OnFormLoadFinishedAsync()
        {
            try
            {
                await base.OnFormLoadFinishedAsync();

                BindComboBoxes();
                DisableDateTimePickersInGrid();
                this.Text = CurrentFormMode switch
                {
                    AppEnums.FormMode.New => Belvivex.App.Utilities.Localization.LM.Get("lbl_new_table"),
                    AppEnums.FormMode.Edit => Belvivex.App.Utilities.Localization.LM.Get("lbl_edit_db"),
                    AppEnums.FormMode.Copy => Belvivex.App.Utilities.Localization.LM.Get("lbl_copy_table"),
                    _ => Belvivex.App.Utilities.Localization.LM.Get("lbl_view"),
                };

                if (CurrentFormMode != AppEnums.FormMode.New)
                {
                    // Edit, Copy and View all load the existing record; only New starts from a
                    // blank detail list.
                    await LoadDataAsync(InitialId);
                }
                else 
                {
                    ApplyNumberFormatting(0);
                    await InitializeNextDocNoBoxAsync();
                }

                SetFormReadOnly(CurrentFormMode == AppEnums.FormMode.View);
                
                // This replaces the list that LoadDataAsync filled with a new BindingList over a
                // copy of _activeDetails, so later searches change this instance and leave
                // _activeDetails intact.
                _bindingDetails = new System.ComponentModel.BindingList<AccDocTemplateDetailEditViewModel>(_activeDetails.ToList()); 
                gridDetails.DataSource = _bindingDetails; 
                
                Belvivex.App.Utilities.Theming.ThemeManager.SetupAlternatingRows(gridDetails, CurrentTheme);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "OnFormLoadFinishedAsync");
                // The error box is shown only while the form still has a live, undisposed window.
                if (this.IsHandleCreated && !this.IsDisposed)
                {
                    CustomMessageBox.Show($"{Belvivex.App.Utilities.Localization.LM.Get("err_init_error")}{ex.Message}", Belvivex.App.Utilities.Localization.LM.Get("msg_error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
