/*
 * Lists float accounts in a read-only grid, filtered by a level-1 float account type picked in a
 * combo box and by debounced live search text, and lets the user view, add, edit, delete and
 * export them. The constructor builds the controls, then wires toolbar events, permissions and the
 * filter combo, and the Load event builds the grid columns and runs the first load. Every reload
 * goes through LoadDataAsync, which cancels any load still running, queries a fresh DbContext from
 * the factory, binds projected rows and retitles the form. The selected type id and the search box
 * text are the shared state that each action passes back into LoadDataAsync. _isFilterReset keeps
 * the combo and search handlers quiet while Refresh or Cancel Search rewrites those controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using DataGridViewExport = Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using QuestPDF.Infrastructure;

namespace Belvivex.App.Forms.Acc.AccDefinitions
{
    public partial class FrmFloatAccountList : BaseForm
    {
        /// <summary>
        /// Id of the level-1 float account type picked in the filter combo. 0 stands for the "all"
        /// entry and means no type filter. Reloads after add, edit, delete, search and
        /// cancel-search pass it back, so the filter survives them.
        /// </summary>
        private long _selectedFloatAccountTypeId = 0;

        /// <summary>
        /// Each operation creates its own short-lived DbContext from this factory instead of
        /// holding one for the form's lifetime.
        /// </summary>
        private readonly IDbContextFactory<Belvivex.Core.Data.DBContext> _dbContextFactory;

        /// <summary>
        /// Cancels the data load in progress when a newer load starts or the form closes.
        /// </summary>
        private CancellationTokenSource? _loadCts;
        /// <summary>
        /// Debounce source for live search: each text change cancels the previous pending delay.
        /// </summary>
        private CancellationTokenSource? _searchCts;

        /// <summary>
        /// Set while Refresh or Cancel Search rewrites the search box and combo, so the change
        /// handlers raised by those writes return without loading.
        /// </summary>
        private bool _isFilterReset = false;
        private System.ComponentModel.IContainer? components = null;
        private DataGridViewTotals BaseGrid;
        private BaseToolbar TopToolbar;
        private System.Windows.Forms.Panel PnlFilter;
        private ComboBox CmbFilter;
        private Label Lbl;

        public FrmFloatAccountList(IDbContextFactory<Belvivex.Core.Data.DBContext> dbContextFactory)
        {
            // Controls must exist before anything below subscribes to toolbar events or reads the
            // combo.
            InitializeComponent();
            _dbContextFactory = dbContextFactory;

            // نمایش لودینگ محدود به محدوده فرم + لود اولیه مستقل از Shown
            this.RunWithHiddenLoading(() => InitializeFormAsync());

            // Grid columns are built when the form loads, then the first load runs with empty
            // search text and no type id, so it is unfiltered.
            Load += (_, _) =>
            {
                // The try covers only column setup and starting the load; query failures are
                // caught and reported inside LoadDataAsync itself.
                try
                {
                    ApplyGridSettings();
                    EventHandlerExtensions.RunSafe(() => LoadDataAsync());
                }
                catch (Exception ex)
                {
                    AppLogger.LogError(ex);
                    if (!IsDisposed)
                        CustomMessageBox.Show(BelvivexApp.MessageBox_LoadOperation_ErrorMessage + ex.Message, BelvivexApp.MessageBox_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };
        }

        /// <summary>
        /// Order matters: toolbar events are wired and unused buttons auto-hidden first, then the
        /// permission checks set visibility for five buttons so they have the last word there, and
        /// finally the filter combo is filled from the database.
        /// </summary>
        private async Task InitializeFormAsync()
        {
            await InitializeToolbarAsync();
            ApplyFormPermissions();
            LoadFilters();
        }

        private async Task InitializeToolbarAsync()
        {
            // Each handler is a wrapper that routes the event to the matching action further down,
            // through RunSafe for the async ones.
            TopToolbar.AddClicked += OnAddClickedWrapper;
            TopToolbar.DeleteClicked += OnDeleteClickedWrapper;
            TopToolbar.ViewClicked += OnViewClickedWrapper;
            TopToolbar.EditClicked += OnEditClickedWrapper;
            TopToolbar.RefreshClicked += OnRefreshClickedWrapper;
            TopToolbar.ToPDFClicked += OnToPDFClickedWrapper;
            TopToolbar.ToExcelClicked += OnToExcelClickedWrapper;
            TopToolbar.LiveSearchChanged += OnLiveSearchChangedWrapper;
            TopToolbar.CancelSearchClicked += OnCancelSearchClickedWrapper;
            TopToolbar.ExitClicked += OnExitClickedWrapper;
            await TopToolbar.AutoHideUnusedButtonsAsync();
        }

        /// <summary>
        /// Only the Add, Delete, View, Edit and Excel buttons are governed by permissions here;
        /// Refresh, PDF, search and Exit keep whatever visibility the toolbar gave them.
        /// </summary>
        private void ApplyFormPermissions()
        {
            TopToolbar.BtnAdd.Visible = PermissionService.Check(Constants.Form_BtnAdd);
            TopToolbar.BtnDelete.Visible = PermissionService.Check(Constants.Form_BtnDelete);
            TopToolbar.BtnView.Visible = PermissionService.Check(Constants.Form_BtnView);
            TopToolbar.BtnEdit.Visible = PermissionService.Check(Constants.Form_BtnEdit);
            TopToolbar.BtnToExcel.Visible = PermissionService.Check(Constants.Form_BtnToExcel);
        }
        /// <summary>
        /// Runs on every Load; Columns.Clear before adding keeps repeated runs from duplicating
        /// columns.
        /// </summary>
        private void ApplyGridSettings()
        {
            // Id and Conditional are registered as permanently hidden on the grid, in addition to
            // being given zero width below.
            BaseGrid.PermanentlyHiddenColumns.Add(BelvivexApp.Grid_Header_Id);
            BaseGrid.PermanentlyHiddenColumns.Add(BelvivexApp.Grid_Header_Conditional);
            BaseGrid.ShowTotals = false;
            // With AutoGenerateColumns off, only the columns declared below appear. Each binds
            // through DataPropertyName to the projected property whose name equals the column's
            // Name resource value.
            BaseGrid.Columns.Clear();
            BaseGrid.AutoGenerateColumns = false;
            BaseGrid.AllowUserToAddRows = false;
            BaseGrid.ReadOnly = true;
            BaseGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Array order is display order. A width of 0 marks a column that is created but made
            // invisible.
            var columns = new[]
            {
                (Name: BelvivexApp.Grid_Header_RowNumber          , Header: BelvivexApp.Grid_HeaderText_RowNumber          , Width:50   , align:BelvivexApp.Grid_DefaultCellStyle_Aligmen_center),
                (Name: BelvivexApp.Grid_Header_ReceiptDate        , Header: BelvivexApp.Grid_HeaderText_ReceiptDate        , Width:90   , align:BelvivexApp.Grid_DefaultCellStyle_Aligmen_right),
                (Name: BelvivexApp.Grid_Header_FloatAccountParent , Header: BelvivexApp.Grid_HeaderText_FloatAccountParent , Width:120  , align:BelvivexApp.Grid_DefaultCellStyle_Aligmen_right),
                (Name: BelvivexApp.Grid_Header_Code               , Header: BelvivexApp.Grid_HeaderText_Code               , Width:70   , align:BelvivexApp.Grid_DefaultCellStyle_Aligmen_right),
                (Name: BelvivexApp.Grid_Header_Name               , Header: BelvivexApp.Grid_HeaderText_Name               , Width:200  , align:BelvivexApp.Grid_DefaultCellStyle_Aligmen_right),
                (Name: BelvivexApp.Grid_Header_Description        , Header: BelvivexApp.Grid_HeaderText_Description        , Width:250  , align:BelvivexApp.Grid_DefaultCellStyle_Aligmen_right),
                (Name: BelvivexApp.Grid_Header_Level              , Header: BelvivexApp.Grid_HeaderText_Level              , Width:50   , align:BelvivexApp.Grid_DefaultCellStyle_Aligmen_right),
                (Name: BelvivexApp.Grid_Header_FullPath           , Header: BelvivexApp.Grid_HeaderText_FullPath           , Width:350  , align:BelvivexApp.Grid_DefaultCellStyle_Aligmen_right),
                (Name: BelvivexApp.Grid_Header_IsActive           , Header: BelvivexApp.Grid_HeaderText_IsActive           , Width:50   , align:BelvivexApp.Grid_DefaultCellStyle_Aligmen_left),
                (Name: BelvivexApp.Grid_Header_Conditional        , Header: BelvivexApp.Grid_Header_Conditional            , Width:0    , align:BelvivexApp.Grid_DefaultCellStyle_Aligmen_center),
                (Name: BelvivexApp.Grid_Header_Id                 , Header: BelvivexApp.Grid_Header_Id                     , Width:0    , align:BelvivexApp.Grid_DefaultCellStyle_Aligmen_center)
            };

            foreach (var col in columns)
            {
                // IsActive binds a bool, so it gets a checkbox column; every other column is a
                // text column.
                if (col.Name == BelvivexApp.Grid_Header_IsActive)
                {
                    var checkboxColumn = new DataGridViewCheckBoxColumn
                    {
                        Name = col.Name,
                        HeaderText = col.Header,
                        Width = col.Width,
                        DataPropertyName = col.Name,
                        Visible = col.Width > 0
                    };
                    BaseGrid.Columns.Add(checkboxColumn);
                }
                else
                {
                    var column = new DataGridViewTextBoxColumn
                    {
                        Name = col.Name,
                        HeaderText = col.Header,
                        Width = Math.Max(col.Width, 5), // a hidden (0) column at the grid's minimum width
                        DataPropertyName = col.Name,
                        Visible = col.Width > 0
                    };
                    // These four short code, number and date columns are centered; the other text
                    // columns keep the grid's default alignment.
                    if (column.Name == BelvivexApp.Grid_Header_RowNumber || column.Name == BelvivexApp.Grid_Header_Code || column.Name == BelvivexApp.Grid_Header_ReceiptDate || column.Name == BelvivexApp.Grid_Header_Level)
                    {
                        column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    }

                    BaseGrid.Columns.Add(column);
                }
            }
        }

        /// <summary>
        /// An empty search text and a null or non-positive type id each mean no filter of that
        /// kind. Only the newest call may bind rows, because starting a call cancels the previous
        /// one's token.
        /// </summary>
        private async Task LoadDataAsync(string searchText = "", long? floatAccountTypeId = default)
        {
            // The previous source is cancelled and disposed before it is replaced, so a superseded
            // query stops at its next token check.
            _loadCts?.Cancel();
            _loadCts?.Dispose();
            _loadCts = new CancellationTokenSource();
            var token = _loadCts.Token;
            if (!IsDisposed)
            {
                // The grid is emptied and disabled while the query runs; PDF and Excel export
                // check Enabled and do nothing in the meantime.
                BaseGrid.Enabled = false;
                BaseGrid.DataSource = null;
            }
            try
            {
                // A new context is created for each load; await using disposes it when the method
                // exits, including on cancellation.
                await using var context = await _dbContextFactory.CreateDbContextAsync(token);
                // The type and its parent are both included because the projection reads the
                // type's Level, FullPath and ParentId and the parent's Name.
                var query = context.FloatAccounts
                    .Include(pa => pa.FloatAccountType)
                    .Include(pa => pa.FloatAccountType.Parent)
                    .AsQueryable();
                // Filtering is on the type's ParentId, not on its own Id, so choosing a level-1
                // type shows accounts whose type sits directly under it. Example: combo id 7 keeps
                // an account whose type has ParentId 7 and drops one whose type is 7 itself.
                if (floatAccountTypeId.HasValue && floatAccountTypeId.Value > 0)
                {
                    query = query.Where(pa => pa.FloatAccountType.ParentId == floatAccountTypeId);
                }
                // Search is a substring match on name, code, description or the type's full path;
                // a match in any one of them keeps the row.
                if (!string.IsNullOrWhiteSpace(searchText))
                {
                    query = query.Where(pa =>
                        pa.Name.Contains(searchText)
                        || pa.Code.Contains(searchText)
                        || pa.Description.Contains(searchText)
                        || pa.FloatAccountType.FullPath.Contains(searchText));
                }
                // The token is checked before and after the query, so a load replaced while
                // waiting for the database never binds its rows.
                token.ThrowIfCancellationRequested();
                var floatAccounts = await query.OrderBy(pa => pa.Code)
                    .ToListAsync(token);
                token.ThrowIfCancellationRequested();
                // Returning here still runs the finally block, which skips its work because the
                // form is disposed.
                if (IsDisposed) return;

                // RowNumber follows the Code order and travels with its row, so re-sorting in the
                // grid keeps each row's original number. FloatAccountParent falls back to a fixed
                // text when the type has no parent. FloatAccount joins path and name with a slash,
                // e.g. FullPath "A/B" and Name "C" give "A/B/C".
                var sortableList = new SortableBindingList<object>(
                    floatAccounts.Select((pa, index) => new
                    {
                        RowNumber = index + 1,
                        ReceiptDate = pa.InsertServerDateTime.ToPersianDate(),
                        pa.Code,
                        FloatAccountParent = pa.FloatAccountType.Parent?.Name ?? "فاقد والد",
                        pa.Name,
                        pa.Description,
                        pa.FloatAccountType.Level,
                        FloatAccount = pa.FloatAccountType.FullPath + "/" + pa.Name,
                        pa.IsActive,
                        ParentId = pa.FloatAccountType.ParentId,
                        Id = pa.Id
                    }).ToList()
                );

                if (!IsDisposed)
                {

                    // Binding, theming and clearing the selection happen only while the form is
                    // alive. ClearSelection removes the highlight the grid puts on after binding.
                    BaseGrid.DataSource = sortableList;
                    ThemeManager.SetupAlternatingRows(BaseGrid, CurrentTheme);
                    BaseGrid.ClearSelection();
                }
                // SelectionChanged دستی
                await FloatAccount_SelectionChanged(floatAccountTypeId);

            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                // Cancellation is swallowed silently. Other failures show a message if the form is
                // still open and are logged in either case.
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(BelvivexApp.MessageBox_LoadOperation_ErrorMessage_1 + ex.Message, BelvivexApp.MessageBox_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                AppLogger.LogError(ex);
            }
            finally
            {
                // The grid is re-enabled on every exit path (success, cancellation or error)
                // unless the form has been disposed.
                if (!IsDisposed)
                    BaseGrid.Enabled = true;
            }
        }

        /// <summary>
        /// Fills the combo synchronously with level-1 types, ordered by SortIndex then Code,
        /// preceded by an "all" item whose Id is 0. On error a message is shown and logged.
        /// </summary>
        private void LoadFilters()
        {
            try
            {
                using var context = _dbContextFactory.CreateDbContext();
                var frmAccountFloatTypes = context.FloatAccountTypes
                       .Where(c => c.Level == 1)
                       .OrderBy(c => c.SortIndex)
                       .ThenBy(c => c.Code)
                       .Select(c => new { c.Id, c.Name, c.Code })
                       .ToList();
                // Insert compiles because this anonymous type has the same property names, types
                // and order as the query projection, which makes them one type; for that reason Id
                // must be a long and Code a string.
                frmAccountFloatTypes.Insert(0, new { Id = 0L, Name = BelvivexApp.Combo_All_Item, Code = "" });
                // DisplayMember and ValueMember are resource values that must equal the projected
                // property names for the combo to show names and carry ids.
                CmbFilter.DisplayMember = BelvivexApp.Grid_Header_Name;
                CmbFilter.ValueMember = BelvivexApp.Grid_Header_Id;
                CmbFilter.DataSource = frmAccountFloatTypes;
                CmbFilter.DropDownWidth = 200;
                CmbFilter.SelectedIndexChanged += FloatAccountType_SelectedIndexChanged;


            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(BelvivexApp.MessageBox_FilterLoading_ErrorMessage_1 + ex.Message, BelvivexApp.MessageBox_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                AppLogger.LogError(ex);
            }
        }
        /// <summary>
        /// Routes the synchronous event into the async selection handler through RunSafe.
        /// </summary>
        private void FloatAccountType_SelectedIndexChanged(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(OnFloatAccountTypeSelectionChangedAsync);
        }
        /// <summary>
        /// Reads the Id off the selected anonymous item by reflection, stores it as the current
        /// filter and reloads with the current search text. Selecting the "all" item stores 0,
        /// which LoadDataAsync treats as no filter.
        /// </summary>
        private async Task ApplyFloatAccountTypeFilterAsync()
        {
            try
            {
                var newlevel = CmbFilter.SelectedItem;
                if (newlevel == null) return;
                // The null-forgiving operators assume that a property named by Grid_Header_Id
                // exists and holds a boxed long; if it does not, the exception is caught below.
                _selectedFloatAccountTypeId = (long)newlevel.GetType()
                    .GetProperty(BelvivexApp.Grid_Header_Id)!.GetValue(newlevel)!;

                await LoadDataAsync(TopToolbar.TxtLiveSearch.Text, _selectedFloatAccountTypeId);
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(BelvivexApp.MessageBox_IndexSelectChange_ErrorMessage + ex.Message, BelvivexApp.MessageBox_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                AppLogger.LogError(ex);
            }
        }

        /// <summary>
        /// Ignores selection changes raised while Refresh resets the combo, and changes that leave
        /// nothing selected.
        /// </summary>
        private async Task OnFloatAccountTypeSelectionChangedAsync()
        {
            if (_isFilterReset) return;
            if (CmbFilter.SelectedItem == null) return;
            await ApplyFloatAccountTypeFilterAsync();
        }

        /// <summary>
        /// Clears the search text, moves the combo to the "all" item and resets the stored id to 0,
        /// then performs one explicit unfiltered load.
        /// </summary>
        private async Task TopToolbar_RefreshClickedAsync()
        {
            // While the flag is set, the search and combo handlers return at their first line. The
            // finally clears it even if a setter throws, so later changes are not ignored.
            _isFilterReset = true;
            try
            {
                TopToolbar.TxtLiveSearch.Text = string.Empty;
                CmbFilter.SelectedIndex = 0;
                _selectedFloatAccountTypeId = 0;
            }
            finally
            {
                _isFilterReset = false;
            }
            // Passing 0 here, rather than the stored id, makes this load unfiltered whatever the
            // combo handler did.
            await LoadDataAsync(string.Empty, 0);
        }

        /// <summary>
        /// Clears only the search text and reloads, keeping the current type filter.
        /// </summary>
        private async Task TopToolbar_CancelSearchClickedAsync()
        {
            _isFilterReset = true;
            try
            {
                TopToolbar.TxtLiveSearch.Text = string.Empty;
            }
            finally
            {
                _isFilterReset = false;
            }
            await LoadDataAsync(string.Empty, _selectedFloatAccountTypeId);
        }

        /// <summary>
        /// The id is read by reflection from the bound row object. Nothing happens when there is no
        /// current row or the id is not positive.
        /// </summary>
        private async Task TopToolbar_ViewClickedAsync()
        {
            var item = BaseGrid.CurrentRow?.DataBoundItem;
            if (item == null) return;
            var id = (long)item.GetType().GetProperty(BelvivexApp.Grid_Header_Id)!.GetValue(item)!;
            if (id <= 0) return;

            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // The inserted-by and updated-by navigations are included so the detail form receives
            // them already loaded.
            var bv = await context.FloatAccounts
                .Include(f => f.InsertedByNavigation)
                .Include(f => f.UpdatedByNavigation)
                .FirstOrDefaultAsync(f => f.Id == id);
            if (bv == null || IsDisposed) return;

            // The view form is disposed once ShowAsync completes; the list is not reloaded
            // afterwards.
            using (var FrmAccountFloatType = new FrmFloatAccount(bv, _dbContextFactory, false, true))
            {
                await FrmAccountFloatType.ShowAsync(this);
            }
        }

        /// <summary>
        /// Builds an unsaved entity with an empty code, a fixed default name, active status, and
        /// the user, company and branch taken from the current session. The list reloads only when
        /// the editor dialog returns OK.
        /// </summary>
        private async Task TopToolbar_AddClickedAsync()
        {
            var newAccount = new FloatAccounts
            {
                Code = string.Empty,
                Name = "حساب تفصیلی جدید",
                IsActive = true,
                InsertedBy = Session.Current.UserId,
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId
            };

            var result = await new FrmFloatAccount(newAccount, _dbContextFactory, true, false).ShowDialogAsync(this);

            if (result == DialogResult.OK && !IsDisposed)
            {
                await LoadDataAsync(TopToolbar.TxtLiveSearch.Text, _selectedFloatAccountTypeId);
            }
        }

        /// <summary>
        /// The entity is read in a fresh context that stays open until the editor dialog closes,
        /// because await using disposes it only when this method ends.
        /// </summary>
        private async Task TopToolbar_EditSelectedAsync()
        {
            var item = BaseGrid.CurrentRow?.DataBoundItem;
            if (item == null) return;
            var id = (long)item.GetType().GetProperty(BelvivexApp.Grid_Header_Id)!.GetValue(item)!;
            if (id <= 0) return;

            await using var context = await _dbContextFactory.CreateDbContextAsync();
            var selected = await context.FloatAccounts.FirstOrDefaultAsync(f => f.Id == id);
            if (selected != null)
                await TopToolbar_EditClickedAsync(context, selected);
        }

        /// <summary>
        /// Opens the editor for the selected entity and, on OK, reloads with the current search
        /// text and type filter.
        /// </summary>
        private async Task TopToolbar_EditClickedAsync(Belvivex.Core.Data.DBContext context, FloatAccounts selected)
        {
            var result = await new FrmFloatAccount(selected, _dbContextFactory, false, false).ShowDialogAsync(this);

            if (result == DialogResult.OK && !IsDisposed)
            {
                await LoadDataAsync(TopToolbar.TxtLiveSearch.Text, _selectedFloatAccountTypeId);
            }

        }

        /// <summary>
        /// The id is read as long?, so a null value and a non-positive id both end the method
        /// before the database is touched.
        /// </summary>
        private async Task TopToolbar_DeleteSelectedAsync()
        {
            var item = BaseGrid.CurrentRow?.DataBoundItem;
            if (item == null) return;
            var id = (long?)item.GetType().GetProperty(BelvivexApp.Grid_Header_Id)!.GetValue(item);
            if (!id.HasValue || id.Value <= 0) return;

            // This context is passed down and used for both the re-read and the removal.
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            var selected = await context.FloatAccounts.FirstOrDefaultAsync(f => f.Id == id.Value);
            if (selected != null)
                await TopToolbar_DeleteClickedAsync(context, selected);
        }

        private async Task TopToolbar_DeleteClickedAsync(Belvivex.Core.Data.DBContext context, FloatAccounts selectbv)
        {
            // Deletion goes ahead only if the user confirms the question, which names the account.
            if (!DialogHelper.ShowQuestion($"آیا از حذف حساب تفصیلی » {selectbv.Name} « مطمئن هستید؟", BelvivexApp.MessageBox_Delete_QuestionTitle))
                return;

            try
            {
                // The account is read again by Id just before removal. If it is no longer there,
                // an error is shown and nothing is saved.
                var existingAccount = await context.FloatAccounts.FirstOrDefaultAsync(f => f.Id == selectbv.Id);

                if (existingAccount == null)
                {
                    if (!IsDisposed)
                        CustomMessageBox.Show(BelvivexApp.MessageBox_Delete_ErrorMessage, BelvivexApp.MessageBox_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Remove followed by SaveChangesAsync issues the delete. A database rejection
                // arrives as DbUpdateException and gets its own message without exception text,
                // separate from other errors.
                context.FloatAccounts.Remove(existingAccount);
                await context.SaveChangesAsync();
                // The grid is reloaded before the success message, so the deleted row is already
                // gone when the message appears.
                if (!IsDisposed)
                {
                    await LoadDataAsync(TopToolbar.TxtLiveSearch.Text, _selectedFloatAccountTypeId);
                    CustomMessageBox.Show(BelvivexApp.MessageBox_Delete_Succese, BelvivexApp.MessageBox_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (DbUpdateException dbEx)
            {
                if (!IsDisposed)
                    CustomMessageBox.Show(BelvivexApp.MessageBox_Delete_ErrorMessage_1, BelvivexApp.MessageBox_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                AppLogger.LogError(dbEx);
            }
            catch (Exception ex)
            {
                if (!IsDisposed)
                    CustomMessageBox.Show(BelvivexApp.MessageBox_Delete_ErrorMessage_2 + ex.Message, BelvivexApp.MessageBox_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                AppLogger.LogError(ex);
            }
        }

        /// <summary>
        /// Does nothing while a load has the grid disabled. Sets the QuestPDF license type before
        /// each export, then exports the grid under the report title resource.
        /// </summary>
        private void TopToolbar_ToPDFClicked()
        {
            if (!BaseGrid.Enabled)
                return;
            try
            {
                QuestPDF.Settings.License = LicenseType.Professional;

                DataGridViewExport.QuestPdfExportHelper.ExportToPdf(BaseGrid, BelvivexApp.rptFloatAccountList, true);
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(BelvivexApp.MessageBox_PDFExport_ErrorMessage + ex.Message);
            }
        }

        /// <summary>
        /// Does nothing while a load has the grid disabled, and warns and stops when the grid has
        /// no rows.
        /// </summary>
        private void TopToolbar_ToExcelClicked()
        {
            if (!BaseGrid.Enabled)
                return;
            try
            {
                if (BaseGrid.Rows.Count == 0)
                {
                    CustomMessageBox.Show(
                        BelvivexApp.MessageBox_ExcelExport_WarningMessage,
                        BelvivexApp.MessageBox_Excel_Title,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }
                // File and sheet names share one base: today's Persian date with the Date_Slash
                // text replaced by Date_Hyphen, plus a sheet-name suffix. The file name then adds
                // the XLSX suffix.
                var dtShamsi = DateTimeHelper.GetCurrentPersianDate().Replace(BelvivexApp.Date_Slash, BelvivexApp.Date_Hyphen).Trim() + BelvivexApp.Grid_Excel_Export_Order_sheetName;
                var sheetName = dtShamsi;
                var filename = dtShamsi + BelvivexApp.Grid_Excel_Export_XLSXName;
                DataGridViewExport.ExcelExportHelper.ExportToExcel(BaseGrid, filename, sheetName);
            }

            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show(
                     BelvivexApp.MessageBox_ExcelExport_ErrorMessage + ex.Message,
                    BelvivexApp.MessageBox_Title,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns at once during a filter reset, so rewriting the search box there starts no load.
        /// </summary>
        private async Task TopToolbar_LiveSearchChangedAsync()
        {
            if (_isFilterReset) return;
            // Each change cancels the previous pending wait, so only the last change in a burst
            // loads. Example: with changes at 0 ms and 200 ms, the first delay is cancelled at 200
            // ms and only the second completes, at 500 ms, giving one load.
            _searchCts?.Cancel();
            _searchCts?.Dispose();
            _searchCts = new CancellationTokenSource();
            var token = _searchCts.Token;
            try
            {
                await Task.Delay(300, token);
                token.ThrowIfCancellationRequested();
                // The search text is read after the delay, so the load uses the latest text rather
                // than the text present when the change fired.
                await LoadDataAsync(TopToolbar.TxtLiveSearch.Text, _selectedFloatAccountTypeId);
            }
            catch (OperationCanceledException) { }
        }

        /// <summary>
        /// Closing raises OnFormClosing, which cancels any pending load and search.
        /// </summary>
        private void TopToolbar_ExitClicked()
        {
            Close();
        }

        /// <summary>
        /// Sets the window title to the type's name when the id is positive and the type exists,
        /// and to the default list title otherwise. Each load calls it with its own id, using a
        /// separate context.
        /// </summary>
        private async Task FloatAccount_SelectionChanged(long? floatAccountTypeId = default)
        {
            if (floatAccountTypeId.HasValue && floatAccountTypeId.Value > 0)
            {
                await using var context = await _dbContextFactory.CreateDbContextAsync();
                var currentFrmAccountFloatType = await context.FloatAccountTypes
                         .Where(c => c.Id == floatAccountTypeId.Value)
                        .FirstOrDefaultAsync();
                if (currentFrmAccountFloatType != null)
                {
                    if (!IsDisposed)
                    {
                        Text = $"فهرست مرجع حساب تفصیلی >> {currentFrmAccountFloatType.Name}";
                    }
                    return;
                }
            }
            if (!IsDisposed)
            {
                Text = BelvivexApp.Form_Text_FloatAccountList;
            }
        }
        /// <summary>
        /// Unsubscribes the combo handler, then cancels, disposes and nulls both token sources so
        /// later ?. calls skip them. Cleanup errors are ignored, so base.OnFormClosing always runs.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                CmbFilter.SelectedIndexChanged -= FloatAccountType_SelectedIndexChanged;
                _loadCts?.Cancel();
                _loadCts?.Dispose();
                _loadCts = null;
                _searchCts?.Cancel();
                _searchCts?.Dispose();
                _searchCts = null;
            }
            catch { /* نادیده گرفتن خطاهای احتمالی */ }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Disposes the designer components container only when disposing is true, then defers to
        /// the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components!.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.BaseGrid = new Belvivex.App.Controls.DataGridViewTotals();
            this.TopToolbar = new Belvivex.App.Controls.BaseToolbar();
            this.PnlFilter = new System.Windows.Forms.Panel();
            this.CmbFilter = new Belvivex.App.Controls.CustomComboBox();
            this.Lbl = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.BaseGrid)).BeginInit();
            this.PnlFilter.SuspendLayout();
            base.SuspendLayout();
            this.BaseGrid.AllowUserToAddRows = false;
            this.BaseGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BaseGrid.BackgroundColor = System.Drawing.Color.FromArgb(127, 179, 201);
            this.BaseGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.BaseGrid.ColumnHeadersHeight = 32;
            this.BaseGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.BaseGrid.EnableHeadersVisualStyles = false;
            this.BaseGrid.Font = new System.Drawing.Font("Segoe UI", 9.5F);
            this.BaseGrid.Location = new System.Drawing.Point(0, 34);
            this.BaseGrid.Name = "BaseGrid";
            this.BaseGrid.RowHeadersWidth = 20;
            this.BaseGrid.Size = new System.Drawing.Size(1184, 448);
            this.BaseGrid.TabIndex = 13;
            this.TopToolbar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TopToolbar.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.TopToolbar.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            this.TopToolbar.Font = new System.Drawing.Font("Segoe UI", 9.5F);
            this.TopToolbar.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.TopToolbar.Location = new System.Drawing.Point(266, 1);
            this.TopToolbar.Margin = new System.Windows.Forms.Padding(0);
            this.TopToolbar.MinimumSize = new System.Drawing.Size(500, 30);
            this.TopToolbar.Name = "TopToolbar";
            this.TopToolbar.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.TopToolbar.Size = new System.Drawing.Size(918, 30);
            this.TopToolbar.TabIndex = 15;
            this.PnlFilter.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            this.PnlFilter.Controls.Add(this.CmbFilter);
            this.PnlFilter.Controls.Add(this.Lbl);
            this.PnlFilter.Font = new System.Drawing.Font("Segoe UI", 9.5F);
            this.PnlFilter.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.PnlFilter.Location = new System.Drawing.Point(0, 1);
            this.PnlFilter.Name = "PnlFilter";
            this.PnlFilter.Size = new System.Drawing.Size(266, 30);
            this.PnlFilter.TabIndex = 16;
            this.CmbFilter.BackColor = System.Drawing.Color.FromArgb(127, 179, 201);
            this.CmbFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbFilter.DropDownWidth = 130;
            this.CmbFilter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CmbFilter.Font = new System.Drawing.Font("Segoe UI", 9.5F);
            this.CmbFilter.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.CmbFilter.FormattingEnabled = true;
            this.CmbFilter.Items.AddRange(new object[] {
            "داری",
            "بدهکار"});
            this.CmbFilter.Location = new System.Drawing.Point(3, 3);
            this.CmbFilter.Name = "CmbFilter";
            this.CmbFilter.Size = new System.Drawing.Size(135, 24);
            this.CmbFilter.TabIndex = 18;
            this.CmbFilter.SelectedIndexChanged += new System.EventHandler(this.FloatAccountType_SelectedIndexChanged);
            this.Lbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Lbl.AutoSize = true;
            this.Lbl.BackColor = System.Drawing.Color.Transparent;
            this.Lbl.Font = new System.Drawing.Font("Segoe UI", 9.5F);
            this.Lbl.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.Lbl.Location = new System.Drawing.Point(145, 6);
            this.Lbl.Name = "Lbl";
            this.Lbl.Size = new System.Drawing.Size(96, 16);
            this.Lbl.TabIndex = 17;
            this.Lbl.Text = "سطح حساب تفصیلی :";
            base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            base.ClientSize = new System.Drawing.Size(1184, 481);
            base.Controls.Add(this.PnlFilter);
            base.Controls.Add(this.TopToolbar);
            base.Controls.Add(this.BaseGrid);
            base.Name = "FrmFloatAccountList";
            this.Text = "فهرست حسابهای تفصیلی";
            ((System.ComponentModel.ISupportInitialize)(this.BaseGrid)).EndInit();
            this.PnlFilter.ResumeLayout(false);
            this.PnlFilter.PerformLayout();
            base.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Async actions go through RunSafe from these wrappers, while the PDF, Excel and Exit
        /// wrappers call their synchronous methods directly.
        /// </summary>
        private void OnAddClickedWrapper(object? s, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(OnAddClicked);
        }
        private Task OnAddClicked()
        {
            return TopToolbar_AddClickedAsync();
        }


        private void OnDeleteClickedWrapper(object? s, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(OnDeleteClicked);
        }
        private Task OnDeleteClicked()
        {
            return TopToolbar_DeleteSelectedAsync();
        }

        private void OnViewClickedWrapper(object? s, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(OnViewClicked);
        }
        private Task OnViewClicked()
        {
            return TopToolbar_ViewClickedAsync();
        }

        private void OnEditClickedWrapper(object? s, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(OnEditClicked);
        }
        private Task OnEditClicked()
        {
            return TopToolbar_EditSelectedAsync();
        }

        private void OnRefreshClickedWrapper(object? s, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(OnRefreshClicked);
        }
        private Task OnRefreshClicked()
        {
            return TopToolbar_RefreshClickedAsync();
        }
        /// <summary>
        /// PDF export runs synchronously inside the click handler on the UI thread.
        /// </summary>
        private void OnToPDFClickedWrapper(object? s, EventArgs e)
        {
            TopToolbar_ToPDFClicked();
        }

        /// <summary>
        /// Excel export also runs synchronously inside the click handler on the UI thread.
        /// </summary>
        private void OnToExcelClickedWrapper(object? s, EventArgs e)
        {
            TopToolbar_ToExcelClicked();
        }

        private void OnLiveSearchChangedWrapper(object? s, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(OnLiveSearchChanged);
        }
        private Task OnLiveSearchChanged()
        {
            return TopToolbar_LiveSearchChangedAsync();
        }

        private void OnCancelSearchClickedWrapper(object? s, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(OnCancelSearchClicked);
        }
        private Task OnCancelSearchClicked()
        {
            return TopToolbar_CancelSearchClickedAsync();
        }

        /// <summary>
        /// Exit just closes the form; cancellation of pending work happens in OnFormClosing.
        /// </summary>
        private void OnExitClickedWrapper(object? s, EventArgs e)
        {
            TopToolbar_ExitClicked();
        }
    }
}
