/*
 * Supplies the accounting document form's shared plumbing: binding the line grid and the
 * document-type combo, filtering and renumbering lines, and the toolbar actions that add, edit,
 * delete, copy, paste and import lines. Every line lives in _allDetails, and the grid shows
 * _makeAccDocDetails, which RefreshVisibleDetails rebuilds from _allDetails whenever the search
 * filter changes. Actions that change lines run in a fixed order: they refuse in view mode, change
 * both lists, renumber if needed, and then call DocumentFinancialCalculations so the totals follow
 * the lines. Async handlers are started through EventHandlerExtensions.RunSafe so that UI events
 * can launch them.
 */
using Belvivex.App.Forms.acc.AccountigSelector;
using Belvivex.App.Forms.Acc.AccDocTemplate;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Utilities.Acc;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using ClosedXML.Excel;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.acc
{
    /// <summary>
    /// Members of the accounting document form that its other pieces call and that no piece
    /// defines: the grid binding, the doc-type list, the toolbar handlers wired in
    /// InitializeToolbarAsync, line selection/renumbering and the Excel import.
    /// </summary>
    public partial class FrmAccDoc
    {
        /// <summary>
        /// The date box is a plain masked text box (no Syncfusion picker): with the picker off it
        /// takes the Persian date mask.
        /// </summary>
        private void PersianDateSyncFusionActive(bool active)
        {
            // Only the inactive case is handled; when active is true the date box is left as it
            // is.
            if (!active)
            {
                _maskedTextDate.Mask = "0000/00/00";
                _maskedTextDate.PromptChar = '_';
            }
        }

        /// <summary>
        /// Binds the document-type lookup: the active document types go into the type combo
        /// (LoadDocumentAsync, LoadTemplateRowsAsync and SaveAsync read it as a List&lt;AccDocTypes&gt;).
        /// </summary>
        private void LoadingBindingCountryCodeLookup()
        {
            // The context is disposed at the end of the method, so the list is fully materialised
            // and untracked before it becomes the combo's data source.
            using var db = _dbContextFactory.CreateDbContext();
            var types = db.AccDocTypes.AsNoTracking()
                .Where(t => t.IsActive && !t.IsDeleted)
                .OrderBy(t => t.SortIndex ?? t.Id)
                .ToList();
            _comboBoxDocState.DataSource = types;
            _comboBoxDocState.DisplayMember = nameof(AccDocTypes.Name);
            _comboBoxDocState.ValueMember = nameof(AccDocTypes.Id);
            // The direct-entry type is matched by comparing Code with the enum member's name; if
            // no type matches, the combo keeps whatever item the binding selected.
            var direct = types.FirstOrDefault(t => t.Code == AppEnums.SystemDocType.DirectEntry.ToString());
            if (direct != null)
                _comboBoxDocState.SelectedItem = direct;
        }

        /// <summary>The grid shows the visible list; its columns are bound by DataPropertyName.</summary>
        private void AttachReadSorceToDataGridColumns()
        {
            // Turning off auto-generation keeps only the designer's columns, which bind by
            // DataPropertyName, so extra view-model properties never appear as columns.
            _dataGridViewDetails.AutoGenerateColumns = false;
            _dataGridViewDetails.DataSource = _makeAccDocDetails;
        }

        private void BtnSave_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(async () => await btnSave_LockAsync());
        }

        /// <summary>
        /// Hands back SaveAsync's result, so callers can tell whether the save went through.
        /// </summary>
        private Task<bool> btnSave_Click() => SaveAsync();

        // ---- lines --------------------------------------------------------------------------

        /// <summary>Renumbers SortIndex 1..n in the order of all lines.</summary>
        private void UpdateSortIndices()
        {
            // Numbering covers every line, not just the filtered ones, so hidden lines keep their
            // place; after one of four lines is deleted, the remaining three become 1, 2, 3.
            long index = 1;
            foreach (var detail in _allDetails)
            {
                detail.SortIndex = index++;
                // The number is copied onto the underlying entity as well, so the value that is
                // saved matches what the grid shows.
                if (detail.OriginalDetail != null)
                    detail.OriginalDetail.SortIndex = detail.SortIndex;
            }
            // Changing SortIndex raises no list change here, so the grid is repainted to show the
            // new numbers.
            _dataGridViewDetails.Invalidate();
        }

        /// <summary>Rebuilds the visible list from all lines with the current filter.</summary>
        private void RefreshVisibleDetails()
        {
            // Events are paused while the list is cleared and refilled, so the grid gets one reset
            // at the end instead of one update per line.
            _makeAccDocDetails.RaiseListChangedEvents = false;
            _makeAccDocDetails.Clear();
            foreach (var detail in _allDetails)
            {
                if (string.IsNullOrEmpty(_currentFilter) || IsAttributeContainFilterText(detail, _currentFilter))
                    _makeAccDocDetails.Add(detail);
            }
            _makeAccDocDetails.RaiseListChangedEvents = true;
            _makeAccDocDetails.ResetBindings();
        }

        /// <summary>Applies the live-search text of the toolbar as the line filter.</summary>
        private Task InitComboFilter()
        {
            // Trimming means a search made only of spaces counts as empty and shows every line.
            _currentFilter = _toolbarDocDetails.TxtLiveSearch.Text.Trim();
            RefreshVisibleDetails();
            return Task.CompletedTask;
        }

        private void SelectRowsByViewModel(List<AccDocDetailViewModel> rowsToSelect)
        {
            // Existing selection is cleared first, so only the requested rows end up selected;
            // lines hidden by the filter have no grid row and stay unselected.
            _dataGridViewDetails.ClearSelection();
            foreach (DataGridViewRow row in _dataGridViewDetails.Rows)
            {
                if (row.DataBoundItem is AccDocDetailViewModel vm && rowsToSelect.Contains(vm))
                    row.Selected = true;
            }
        }

        /// <summary>
        /// Rows with no view model bound are skipped, and the result is ordered by SortIndex, so it
        /// follows document order rather than the order rows were clicked.
        /// </summary>
        private List<AccDocDetailViewModel> GetSelectedDetails() =>
            _dataGridViewDetails.SelectedRows.Cast<DataGridViewRow>()
                .Select(r => r.DataBoundItem as AccDocDetailViewModel)
                .Where(vm => vm != null)
                .Cast<AccDocDetailViewModel>()
                .OrderBy(vm => vm.SortIndex)
                .ToList();

        /// <summary>
        /// Returns true when the action must stop; callers return at once, so nothing changes in
        /// view mode.
        /// </summary>
        private bool RefuseInViewMode()
        {
            if (_currentMode != AppEnums.FormMode.View) return false;
            CustomMessageBox.Show("سند در حالت مشاهده است. ابتدا به ویرایش بروید.", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return true;
        }

        /// <summary>Picks a chart account and adds a new line for it at the end.</summary>
        private async Task AddDetailAsync()
        {
            if (RefuseInViewMode()) return;

            long chartOfAccountId;
            using (var db = await _dbContextFactory.CreateDbContextAsync())
            using (var selector = new FrmChartOfAccountSelector(db))
            {
                // A cancelled dialog or a non-positive id adds no line.
                if (await FormDialogHelper.ShowDialogAsync(selector, this) != DialogResult.OK || selector.SelectedId <= 0)
                    return;
                chartOfAccountId = selector.SelectedId;
            }

            // The new number is one past the current highest, so lines numbered 1, 2, 5 get 6 and
            // an empty document gets 1.
            var detail = new AccDocDetails
            {
                ChartOfAccountId = chartOfAccountId,
                SortIndex = _allDetails.Count == 0 ? 1 : _allDetails.Max(d => d.SortIndex) + 1,
                Description = _tbDescription.Text.Trim()
            };
            var vm = await CreateDetailViewModelAsync(detail);
            AddToUIAndDataSource(vm);
            // Totals are recomputed because a new line changes the document's sums.
            DocumentFinancialCalculations();
        }

        /// <summary>
        /// Double-click on an account cell picks that account again: the chart account, the float
        /// account, the cost centre or the project of the line.
        /// </summary>
        private void _dataGridViewDetails_CellDoubleClick(object? sender, DataGridViewCellEventArgs e)
        {
            // Header clicks come with index -1, and the row index is checked against the visible
            // list because the grid is bound to that list.
            if (e.RowIndex < 0 || e.RowIndex >= _makeAccDocDetails.Count || e.ColumnIndex < 0) return;
            var columnName = _dataGridViewDetails.Columns[e.ColumnIndex].Name;
            var vm = _makeAccDocDetails[e.RowIndex];
            // The view model is captured before the async picker opens, so later grid changes
            // cannot swap the line being edited.
            EventHandlerExtensions.RunSafe(() => PickAccountForLineAsync(vm, columnName));
        }

        private async Task PickAccountForLineAsync(AccDocDetailViewModel vm, string columnName)
        {
            if (RefuseInViewMode()) return;
            // A missing entity is created so each chosen id can be written to both the view model
            // and the entity in one assignment.
            vm.OriginalDetail ??= new AccDocDetails();

            using var db = await _dbContextFactory.CreateDbContextAsync();
            // The clicked column decides which picker opens; the Id column and the chart-account
            // column both open the chart-of-account picker.
            if (columnName == AppStrings.AccDocs_ColUiGeneralAccountName_Name)
            {
                using var selector = new FrmFloatAccountSelector(_dbContextFactory);
                if (await FormDialogHelper.ShowDialogAsync(selector, this) != DialogResult.OK || selector.SelectedId <= 0) return;
                vm.FloatAccountId = vm.OriginalDetail.FloatAccountId = selector.SelectedId;
                vm.FloatAccountName = selector.SelectedTitle;
            }
            else if (columnName == AppStrings.AccDocs_ColUiDepartmentAccountName_Name)
            {
                // Only active cost centres are offered, and a null result means the user
                // cancelled, so the line is left unchanged.
                var dep = await SelectorService.ShowSelectorAsync<DepartmentAccounts>(db, "مرکز هزینه", d => d.IsActive);
                if (dep == null) return;
                vm.DepartmentAccountId = vm.OriginalDetail.DepartmentAccountId = dep.Id;
                vm.DepartmentAccountName = dep.Name;
            }
            else if (columnName == AppStrings.AccDocs_ColUiProjectAccountName_Name)
            {
                var project = await SelectorService.ShowSelectorAsync<ProjectAccounts>(db, "پروژه", p => p.IsActive);
                if (project == null) return;
                vm.ProjectAccountId = vm.OriginalDetail.ProjectAccountId = project.Id;
                vm.ProjectAccountName = project.Name;
            }
            else if (columnName == AppStrings.AccDocs_ColUiChartAccountName_Name || columnName == AppStrings.AccDocs_ColId_Name)
            {
                using var selector = new FrmChartOfAccountSelector(db);
                if (await FormDialogHelper.ShowDialogAsync(selector, this) != DialogResult.OK || selector.SelectedId <= 0) return;
                vm.ChartOfAccountId = vm.OriginalDetail.ChartOfAccountId = selector.SelectedId;
                vm.ChartOfAccountName = selector.SelectedTitle;
            }
            else
            {
                // Clicks on other columns change nothing and skip the rebind.
                return;
            }
            // A binding reset makes the grid show the newly chosen name.
            _makeAccDocDetails.ResetBindings();
        }

        // ---- toolbar handlers (wired in InitializeToolbarAsync) ----------------------------

        private void OnAddClicked(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(AddDetailAsync);

        /// <summary>
        /// Only the first selected line, the one with the lowest SortIndex, is edited, and only its
        /// chart account is picked again.
        /// </summary>
        private void OnEditClicked(object? sender, EventArgs e)
        {
            var selected = GetSelectedDetails().FirstOrDefault();
            if (selected == null) return;
            EventHandlerExtensions.RunSafe(() => PickAccountForLineAsync(selected, AppStrings.AccDocs_ColUiChartAccountName_Name));
        }

        /// <summary>
        /// Removal is skipped in view mode or when nothing is selected.
        /// </summary>
        private void OnDeleteClicked(object? sender, EventArgs e)
        {
            if (RefuseInViewMode()) return;
            var selected = GetSelectedDetails();
            if (selected.Count == 0) return;
            foreach (var vm in selected)
            {
                // Each line is removed from both the full list and the visible list, so the filter
                // cannot bring a deleted line back.
                _allDetails.Remove(vm);
                _makeAccDocDetails.Remove(vm);
            }
            UpdateSortIndices();
            DocumentFinancialCalculations();
        }

        /// <summary>
        /// With nothing selected, every visible line is copied; lines hidden by the filter are left
        /// out.
        /// </summary>
        private void OnCopyClicked(object? sender, EventArgs e)
        {
            var selected = GetSelectedDetails();
            AccDocClipboard.Copy(selected.Count > 0 ? selected : _makeAccDocDetails.ToList());
        }

        private void OnPasteClicked(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(PasteRowsAsync);

        private void OnApplyTemplateClicked(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(LoadTemplateRowsAsync);

        /// <summary>
        /// The bookmark button starts the same action as the apply-template button handler.
        /// </summary>
        private void OnBookmarkClicked(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(() => BtnApplyAccTemplate_OnClick(sender, e));

        private void OnSaveAsTemplateClicked(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(SaveAsAsync);

        private void OnFromExcelClicked(object? sender, EventArgs e) => BtnFromExcel_Click(sender, e);

        private void OnToExcelClicked(object? sender, EventArgs e) => _toolbarDocDetails_BtnExcel_Click(sender, e);

        private void OnToPdfClicked(object? sender, EventArgs e) => _toolbarDocDetails_BtnPDF_Click(sender, e);

        private void OnToChartClicked(object? sender, EventArgs e) => _toolbarDocDetails_BtnChart_Click(sender, e);

        private void OnLiveSearchChanged(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(InitComboFilter);

        private void OnCancelSearchClicked(object? sender, EventArgs e) => BtnLiveSearch_Click();

        /// <summary>
        /// Reads the lines of an Excel sheet (first row = column keys, as MakeDocDetailsFromExcel
        /// reads them) and adds them to the document.
        /// </summary>
        private void BtnFromExcel_Click(object? sender, EventArgs e)
        {
            // View mode is checked before the file dialog, so no file is opened for a read-only
            // document.
            if (RefuseInViewMode()) return;
            using var dialog = new OpenFileDialog { Filter = "Excel (*.xlsx)|*.xlsx" };
            if (dialog.ShowDialog(this) != DialogResult.OK) return;
            try
            {
                using var workbook = new XLWorkbook(dialog.FileName);
                var sheet = workbook.Worksheets.First();
                // An empty sheet has no used range, so nothing is imported and no message is
                // shown.
                var used = sheet.RangeUsed();
                if (used == null) return;
                // Header text is trimmed; if two columns share a header, the later column's value
                // overwrites the earlier one in the row dictionary.
                var headers = used.FirstRow().Cells().Select(c => c.GetString().Trim()).ToList();
                // Imported lines are numbered after the existing ones, so a document with 4 lines
                // gives the first imported row the number 5.
                int rowsCounter = _allDetails.Count;
                // The first used row holds the headers and is skipped; rows with no used cells are
                // skipped too.
                foreach (var row in used.RowsUsed().Skip(1))
                {
                    var values = new Dictionary<string, object?>();
                    for (int i = 0; i < headers.Count; i++)
                    {
                        // Worksheet cells are numbered from 1, so header i reads cell i + 1.
                        var cell = row.Cell(i + 1);
                        // An empty cell becomes null rather than an empty string; any other value
                        // is passed on as its text.
                        values[headers[i]] = cell.IsEmpty() ? null : cell.Value.ToString();
                    }
                    AddToUIAndDataSource(MakeDocDetailsFromExcel(values, ++rowsCounter));
                }
                // Totals are recomputed once, after every row has been added.
                DocumentFinancialCalculations();
            }
            catch (Exception ex)
            {
                // Any failure is logged and shown to the user; rows added before the failing one
                // stay in the document.
                AppLogger.LogError(ex, "FrmAccDoc.BtnFromExcel_Click");
                CustomMessageBox.Show("خطا در خواندن فایل اکسل: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    /// <summary>Theme values the accounting document designer (FrmAccDoc.Designer.cs) reads.</summary>
    internal static class AppTheme
    {
        /// <summary>
        /// The font is read from the session each time the property is accessed, so it reflects the
        /// current font.
        /// </summary>
        public static string FontFamily => Belvivex.App.Dtos.Session.CurrentFont.FontFamily.Name;
    }

    /// <summary>Data values the accounting document designer (FrmAccDoc.Designer.cs) reads.</summary>
    internal static class AppDataHelper
    {
        /// <summary>Today's Persian date (yyyy/MM/dd).</summary>
        public static string GetCurrentDate() => DateTimeHelper.GetCurrentPersianDate();
    }
}
