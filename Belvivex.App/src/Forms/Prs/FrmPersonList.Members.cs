using Belvivex.App.Dtos;
using Belvivex.App.Services.prs;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Prs;

namespace Belvivex.App.Forms.Prs
{
    /// <summary>
    /// Members FrmPersonList.cs calls and no piece of the form defines: the grid's columns (the
    /// person columns and the person form's active custom fields), the toolbar and grid events, the
    /// live search, the reload the grid asks for, the office filter and the delete.
    /// </summary>
    public partial class FrmPersonList
    {
        /// <summary>The columns are made before Load starts the first load (its rows are added by position).</summary>
        protected override void OnLoad(EventArgs e)
        {
            SetupPersonGrid();
            base.OnLoad(e);
        }

        private void SetupPersonGrid()
        {
            personGrid.AutoGenerateColumns = false;
            personGrid.ReadOnly = true;
            personGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            foreach (var (name, header, width) in new[]
            {
                (nameof(PersonListItemViewModel.Id), "شماره", 0),
                (nameof(PersonListItemViewModel.PersonTitle), "کد", 90),
                (nameof(PersonListItemViewModel.PersonName), "نام و نام خانوادگی", 260),
                (nameof(PersonListItemViewModel.PersonPhone), "تلفن", 140),
                (nameof(PersonListItemViewModel.OfficeText), "گروه", 160),
                (nameof(PersonListItemViewModel.Rel), "نوع حساب", 160)
            })
                personGrid.Columns.Add(new DataGridViewTextBoxColumn { Name = name, HeaderText = header, Width = Math.Max(width, 5), Visible = width > 0 }); // a hidden (0) column at the grid's minimum width

            var fields = CustomFieldsCache.GetTriple(nameof(FrmPerson), Session.Current.CompanyId, Session.Current.BranchId);
            foreach (var field in new[] { fields.Field1, fields.Field2, fields.Field3 }.Where(f => f != null))
            {
                personGrid.Columns.Add(new DataGridViewTextBoxColumn { Name = field!.FieldName, HeaderText = field.LabelText, Width = 140 });
                _dynamicCfLoaded.Add(field.FieldName);
            }
        }

        private void AttachEvents()
        {
            toolbar.AddClicked += (s, e) => EventHandlerExtensions.RunSafe(BtnAdd_ClickAsync);
            toolbar.EditClicked += (s, e) => ToolbarBtnProfileView_Click();
            toolbar.ViewClicked += (s, e) => BtnView_Click();
            toolbar.DeleteClicked += (s, e) => EventHandlerExtensions.RunSafe(DeletePersonAsync);
            toolbar.ToExcelClicked += (s, e) => ToolbarBtnToExcel_Click();
            toolbar.ToPDFClicked += ToolbarBtnToPDF_Click;
            toolbar.ProfileViewClicked += (s, e) => ToolbarBtnProfileView_Click();
            toolbar.PersonWorkSheetClicked += (s, e) => OpenPersonWorkSheet();
            toolbar.LiveSearchChanged += (s, e) => EventHandlerExtensions.RunSafe(SearchPersonsAsync);
            toolbar.RefreshClicked += (s, e) => personGrid.RefreshRequested(true);
            toolbar.ExitClicked += (s, e) => Close();
            personGrid.RefreshNeeded += (s, keepPosition) => EventHandlerExtensions.RunSafe(() => ReloadPersonsAsync(keepPosition));
            personGrid.Scroll += DataGridView_Scroll;
            personGrid.MouseWheel += DataGridView_MouseWheel;
            personGrid.KeyDown += DataGridView_KeyDown;
            personGrid.DataError += PersonGrid_DataError;
            personGrid.CellFormatting += PersonGrid_CellFormatting;
            personGrid.CellDoubleClick += PersonGrid_CellDoubleClick;
            // Attached before BindCombo, so its default choice filters the first load.
            toolbar.CmbSelectType2IndexChanged += ToolbarCmbSelectType2_SelectedIndexChanged;
            BindCombo();
        }

        /// <summary>The list follows the search box once typing pauses.</summary>
        private async Task SearchPersonsAsync()
        {
            _searchCts?.Cancel();
            _searchCts = new CancellationTokenSource();
            await Task.Delay(300, _searchCts.Token);
            _filterText = toolbar.TxtLiveSearch.Text.Trim();
            await LoadPersonsAllocationAsync(_filterText, _LocID, _isOfficeFilter);
        }

        private async Task ReloadPersonsAsync(bool keepPosition)
        {
            var (firstRow, currentRow) = GetCurrentScrollPosition();
            await LoadPersonsAllocationAsync(_filterText, _LocID, _isOfficeFilter);
            if (keepPosition) RestoreScrollPosition(firstRow, currentRow);
        }

        /// <summary>Key 0 lists every person, 1 those in a person category, 2 those in none.</summary>
        private async Task FilterOfficeComboAsync()
        {
            if (toolbar.CmbSelectType2.SelectedValue is not int key) return;
            _all = key == 0;
            _isOfficeFilter = key == 0 ? null : key == 1;
            await LoadPersonsAllocationAsync(_filterText, _LocID, _isOfficeFilter);
        }

        /// <summary>
        /// The current person through the person service: removed with its references and accounts,
        /// or deactivated when its accounts are used in documents or orders (it asks first).
        /// </summary>
        private async Task DeletePersonAsync()
        {
            if (personGrid.CurrentRow == null) return;
            int rowIndex = personGrid.CurrentRow.Index;
            if (rowIndex < 0 || rowIndex >= _personGridDataSource.Count) return;
            if (await new PersonService(_dbContextFactory).DeletePersonAsync(_personGridDataSource[rowIndex].Id) && !IsDisposed)
                personGrid.RefreshRequested(true);
        }
    }
}
