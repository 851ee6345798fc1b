/*
 * Shows the accounting document types in a read-only grid and drives add, view, edit, delete, live
 * search, refresh and PDF or Excel export from a shared toolbar. Each database operation opens its
 * own short-lived context from the injected factory. Every list reload goes through
 * RefreshListAsync, which rebinds the grid from fresh view models and is cancelled by any newer
 * reload. Live search waits briefly before reloading, a flag keeps clearing the search box from
 * starting an extra search, and a second flag blocks overlapping deletes. Closing the form cancels
 * and disposes both pending cancellation sources.
 */
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.App.ViewModels.Acc;
using Belvivex.App.Forms.Common;
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Constants;
using System.ComponentModel;
using static Belvivex.Core.Constants.AppEnums;
using static Belvivex.App.Forms.Acc.AccDefinitions.BaseFields;

namespace Belvivex.App.Forms.Acc.AccDefinitions
{
    public class FrmAccDocTypesList : BaseForm
    {
        /// <summary>
        /// Every method opens its own context from this factory and disposes it, so no tracked
        /// entities are shared between operations.
        /// </summary>
        private readonly IDbContextFactory<DBContext> dbContextFactory;
        /// <summary>
        /// Set for the whole of DeleteItemAsync, so a second delete click while the first is still
        /// awaiting returns without doing anything.
        /// </summary>
        private bool _isDeleting;
        /// <summary>
        /// Belongs to the latest reload; each new RefreshListAsync cancels the previous one through
        /// it, so a slower older query cannot overwrite newer results.
        /// </summary>
        private CancellationTokenSource? _refreshCts;
        /// <summary>
        /// Belongs to the pending live-search delay; each keystroke cancels the previous delay, so
        /// only the last one in a burst reaches the database.
        /// </summary>
        private CancellationTokenSource? _searchCts;
        /// <summary>
        /// True only while code itself empties the search box; OnLiveSearchAsync returns at once
        /// when it sees it.
        /// </summary>
        private bool _isSearchCancelled;
        /// <summary>
        /// Disposed in Dispose when not null.
        /// </summary>
        private IContainer? components = null;
        private BaseToolbar standardToolbar;
        private DataGridViewTotals dgvAccDocTypes;

        /// <summary>
        /// The shown-time toolbar setup is handed to RunWithHiddenLoading, while grid setup and the
        /// first load wait for the Load event.
        /// </summary>
        public FrmAccDocTypesList(IDbContextFactory<DBContext> dbContextFactory)
        {
            InitializeComponent();
            this.dbContextFactory = dbContextFactory;
            this.RunWithHiddenLoading(() => this.FrmAccDocTypesList_ShownAsync());
            this.Load += FrmAccDocTypesList_Load;
        }

        /// <summary>
        /// Columns are built before the first reload, because AutoGenerateColumns is turned off and
        /// rows can only bind to the columns created here.
        /// </summary>
        private void FrmAccDocTypesList_Load(object? sender, EventArgs e)
        {
            try
            {
                ConfigureControls();
                // The first reload runs with an empty filter, so all rows are listed.
                EventHandlerExtensions.RunSafe(() => RefreshListAsync());
            }
            catch (Exception ex)
            {
                // Only failures thrown here are caught, so they are logged and shown to the user
                // unless the form is already disposed.
                AppLogger.LogError(ex);
                if (!this.IsDisposed)
                {
                    CustomMessageBox.Show($@"{BaseFields.gmsg_120}{ex.Message}", BaseFields.gmsg_121, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Handlers are attached and unused buttons are auto-hidden first; the permission checks
        /// run afterwards, so they set the final visibility of the five buttons they cover.
        /// </summary>
        private async Task FrmAccDocTypesList_ShownAsync()
        {
            await InitializeToolbarAsync();
            ConfigureToolbarButtons();
        }

        private async Task InitializeToolbarAsync()
        {
            this.standardToolbar.AddClicked += standardToolbar_AddClicked;
            this.standardToolbar.DeleteClicked += standardToolbar_DeleteClicked;
            this.standardToolbar.ViewClicked += standardToolbar_ViewClicked;
            this.standardToolbar.EditClicked += standardToolbar_EditClicked;
            this.standardToolbar.RefreshClicked += standardToolbar_RefreshClicked;
            this.standardToolbar.ToPDFClicked += standardToolbar_ToPDFClicked;
            this.standardToolbar.ToExcelClicked += standardToolbar_ExportToExcelClicked;
            this.standardToolbar.LiveSearchChanged += standardToolbar_LiveSearchChanged;
            this.standardToolbar.CancelSearchClicked += standardToolbar_CancelSearchClicked;
            this.standardToolbar.ExitClicked += standardToolbar_ExitClicked;
            await this.standardToolbar.AutoHideUnusedButtonsAsync();
        }

        /// <summary>
        /// Each button is shown only if the current user holds the matching permission. Buttons not
        /// listed here keep whatever state the auto-hide step left them in.
        /// </summary>
        private void ConfigureToolbarButtons()
        {
            // Set button availability based on user permissions
            this.standardToolbar.BtnAdd.Visible = PermissionService.Check(AppPermissions.ACC_DOC_TYPES_NEW);
            this.standardToolbar.BtnDelete.Visible = PermissionService.Check(AppPermissions.ACC_DOC_TYPES_DELETE);
            this.standardToolbar.BtnView.Visible = PermissionService.Check(AppPermissions.ACC_DOC_TYPES_VIEW);
            this.standardToolbar.BtnEdit.Visible = PermissionService.Check(AppPermissions.ACC_DOC_TYPES_EDIT);
            this.standardToolbar.BtnToExcel.Visible = PermissionService.Check(AppPermissions.ACC_Export_to_Excel);
        }

        private void ConfigureControls()
        {
            // ID and UNIQUE_ID are registered as permanently hidden on the custom grid, whatever
            // width the list below gives them.
            this.dgvAccDocTypes.PermanentlyHiddenColumns.AddRange([Fields.ID, Fields.UNIQUE_ID]);
            this.dgvAccDocTypes.ShowTotals = false;
            this.dgvAccDocTypes.Columns.Clear();
            this.dgvAccDocTypes.AutoGenerateColumns = false;
            
            this.dgvAccDocTypes.AllowUserToAddRows = false;
            this.dgvAccDocTypes.ReadOnly = true;
            this.dgvAccDocTypes.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Each entry's Name is used as both the column name and its DataPropertyName. Binding
            // therefore works only while each name matches a property of the bound view model. A
            // Width of 0 makes the column invisible, and only the ID entry has that width.
            var columns = new[]
            {
                new { Name= Fields.ROW_NUMBER, Header= gmsg_11, Width=50, Alignment = Fields.CENTERALIGN},
                new { Name= Fields.CODE, Header= gmsg_15, Width=180, Alignment = Fields.LEFTALIGN},
                new { Name= Fields.NAME, Header= gmsg_16, Width=200, Alignment = Fields.LEFTALIGN},
                new { Name= Fields.DESCRIPTION, Header= gmsg_17, Width=300, Alignment = Fields.LEFTALIGN},
                new { Name= Fields.IS_SYSTEM, Header= gmsg_18, Width=60, Alignment = Fields.CENTERALIGN},
                new { Name= Fields.IS_ACCHELPER, Header= gmsg_19, Width=60, Alignment = Fields.CENTERALIGN},
                new { Name= Fields.IS_ACTIVE, Header= gmsg_20, Width=60, Alignment = Fields.dftAlignment},
                new { Name= Fields.UNIQUE_ID, Header= gmsg_21, Width=60, Alignment = Fields.CENTERALIGN},
                new { Name= Fields.ID, Header= Fields.ID, Width=0, Alignment = Fields.ID}
            };

            // The Alignment value in each entry is not read. Only the cases below change the
            // default cell alignment.
            foreach (var col in columns)
            {
                // The three flag columns become read-only check boxes. All other columns become
                // text columns.
                if (col.Name == Fields.IS_SYSTEM || col.Name == Fields.IS_ACCHELPER || col.Name == Fields.IS_ACTIVE)
                {
                    var checkBoxCol = new DataGridViewCheckBoxColumn
                    {
                        Name = col.Name,
                        HeaderText = col.Header,
                        Width = col.Width,
                        DataPropertyName = col.Name,
                        Visible = col.Width > 0,
                        ReadOnly = true
                    };
                    this.dgvAccDocTypes.Columns.Add(checkBoxCol);
                }
                else
                {
                    var col2 = new DataGridViewTextBoxColumn
                    {
                        Name = col.Name,
                        HeaderText = col.Header,
                        Width = Math.Max(col.Width, 5), // a hidden (0) column at the grid's minimum width
                        DataPropertyName = col.Name,
                        Visible =  col.Width > 0,
                    };

                    // Row number and unique id are centred. Code is forced to the left, and the
                    // other text columns keep the grid's default style.
                    if (col.Name == Fields.ROW_NUMBER || col.Name == Fields.UNIQUE_ID)
                    {
                        col2.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    }
                    if (col.Name == Fields.CODE)
                    {
                        col2.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                    }

                    this.dgvAccDocTypes.Columns.Add(col2);
                }
            }
        }

        /// <summary>
        /// spText filters on Name, Description or Code; an empty or whitespace value lists every
        /// row. The grid is disabled and unbound while loading, and the export methods skip their
        /// work while it is disabled.
        /// </summary>
        private async Task RefreshListAsync(string spText = "")
        {
            // Cancels and replaces the previous reload's source, so only the newest call can still
            // pass its cancellation checks and bind its rows.
            _refreshCts?.Cancel();
            _refreshCts?.Dispose();
            _refreshCts = new CancellationTokenSource();
            var token = _refreshCts.Token;

            if (!this.IsDisposed)
            {
                this.dgvAccDocTypes.Enabled = false;
                this.dgvAccDocTypes.DataSource = null;
            }

            try
            {
                await using var db = await this.dbContextFactory.CreateDbContextAsync(token);

                // Build query for AccDocTypes
                var query = db.AccDocTypes
                    .AsQueryable();

                if (!string.IsNullOrWhiteSpace(spText))
                {
                    // A row matches when any one of the three fields contains the text.
                    query = query.Where(x => 
                        x.Name.Contains(spText) || 
                        x.Description.Contains(spText) ||
                        x.Code.Contains(spText));
                }

                // Cancellation is checked after building the query and again after loading it, so
                // a superseded reload exits before touching the grid.
                token.ThrowIfCancellationRequested();

                // Get all matching records
                var entities = await query.OrderBy(x => x.SortIndex ?? x.Id).ToListAsync(token);

                token.ThrowIfCancellationRequested();

                // Map entities to view models with row number
                if (!this.IsDisposed)
                {
                    // RowNumber is the position after filtering and sorting, not a stored value.
                    // The third row shown gets 3 even if hidden rows come before it in the table.
                    var viewModels = new SortableBindingList<AccDocTypeListViewModel>(
                        entities.Select((entity, index) => new AccDocTypeListViewModel
                        {
                            RowNumber = index + 1,
                            Code = entity.Code,
                            Name = entity.Name,
                            Description = entity.Description,
                            IsSystem = entity.IsSystem,
                            IsAccHelper = entity.IsAccHelper,
                            IsActive = entity.IsActive,
                            SortIndex = entity.SortIndex,
                            Id = entity.Id,
                            UniqueId = entity.UniqueId
                        }).ToList()
                    );

                    // Disposal is checked again after the mapping, because the form can close
                    // while the query is being awaited.
                    if (!this.IsDisposed)
                    {
                        this.dgvAccDocTypes.DataSource = viewModels;
                        ThemeManager.SetupAlternatingRows(dgvAccDocTypes, CurrentTheme);
                        this.dgvAccDocTypes.ClearSelection();
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Handled silently
            }
            catch (Exception ex)
            {
                if (!this.IsDisposed)
                {
                    CustomMessageBox.Show($"{gmsg_0}{ex.Message}", BaseFields.gmsg_121, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                AppLogger.LogError(ex);
            }
            finally
            {
                // Runs after success, cancellation and failure alike, so the grid does not stay
                // disabled.
                if (!this.IsDisposed)
                {
                    this.dgvAccDocTypes.Enabled = true;
                }
            }
        }

        private void standardToolbar_AddClicked(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => NewItemAsync());
        }

        /// <summary>
        /// The new record gets the next numeric code and the next sort index before the dialog
        /// opens. The list is reloaded only when the dialog returns OK, and it keeps the current
        /// search text.
        /// </summary>
        private async Task NewItemAsync()
        {
            var newDocType = new AccDocTypes
            {
                Code = await GetMaxCodeAsync(),
                Name = gmsg_27,
                IsSystem = false,
                IsAccHelper = false,
                UniqueId = Guid.NewGuid()
            };

            // Get max sort index
            newDocType.SortIndex = await GetMaxSortIndexAsync();

            using var frm = new FrmAccDocType(dbContextFactory, newDocType, FormMode.New);
            if (await frm.ShowDialogAsync() == DialogResult.OK && !this.IsDisposed)
            {
                await RefreshListAsync(this.standardToolbar.TxtLiveSearch.Text);
            }
        }

        /// <summary>
        /// Loads every row and takes the largest code that parses as an int. Codes "3", "12" and
        /// "A7" give "13". An empty table, or one with no numeric codes, gives "1". Codes too large
        /// for an int fail TryParse and are ignored.
        /// </summary>
        private async Task<string> GetMaxCodeAsync()
        {
            await using var db = await dbContextFactory.CreateDbContextAsync();
            var allCodes = await db.AccDocTypes
                .ToListAsync();
            
            var maxCode = allCodes
                .Where(x => !string.IsNullOrEmpty(x.Code) && int.TryParse(x.Code, out _))
                .Select(x => int.Parse(x.Code!))
                .DefaultIfEmpty(0)
                .Max();
            
            return (maxCode + 1).ToString();
        }

        /// <summary>
        /// Max ignores null SortIndex values, and an empty table yields null and becomes 0, so the
        /// result is at least 1. A largest SortIndex of 7 gives 8.
        /// </summary>
        private async Task<long> GetMaxSortIndexAsync()
        {
            await using var db = await dbContextFactory.CreateDbContextAsync();
            return (await db.AccDocTypes
                .MaxAsync(x => (long?)x.SortIndex) ?? 0) + 1;
        }

        private void standardToolbar_DeleteClicked(object? sender, EventArgs e)
        {
            DeleteSelectedItem();
        }

        private void DeleteSelectedItem()
        {
            EventHandlerExtensions.RunSafe(() => DeleteItemAsync());
        }

        /// <summary>
        /// Reads the ID property by reflection from whatever object backs the current row. Nothing
        /// happens when there is no current row or the id is not positive.
        /// </summary>
        private async Task DeleteItemAsync()
        {
            if (_isDeleting)
                return;

            // The flag is cleared in finally, so an exception thrown during the delete cannot
            // leave deletes blocked.
            _isDeleting = true;
            try
            {
                if (this.dgvAccDocTypes.CurrentRow?.DataBoundItem != null)
                {
                    var obj = this.dgvAccDocTypes.CurrentRow.DataBoundItem;
                    var id = (long)obj.GetType().GetProperty(Fields.ID)!.GetValue(obj)!;

                    if (id > 0)
                    {
                        await using var db = await dbContextFactory.CreateDbContextAsync();
                        var docType = await db.AccDocTypes.FirstOrDefaultAsync(x => x.Id == id);

                        if (docType != null)
                        {
                            // The same context is passed on, so the lookup, the checks and the
                            // removal all run in one transaction.
                            await DeleteWithTransactionAsync(db, docType);
                        }
                    }
                }
            }
            finally
            {
                _isDeleting = false;
            }
        }

        /// <summary>
        /// Returns one flag per dependent table. The three queries run one after another because a
        /// single DbContext does not allow concurrent operations.
        /// </summary>
        private async Task<(bool hasAccDocs, bool hasAccDocConfigs, bool hasAccHelperDocs)> CheckRelatedRecordsAsync(DBContext db, long docTypeId)
        {
            // Check for AccDocs (document instances)
            var hasAccDocs = await db.AccDocs.AnyAsync(x => x.AccDocTypeId == docTypeId);

            // Check for AccDocConfigs (print/sign config)
            var hasAccDocConfigs = await db.AccDocConfigs.AnyAsync(x => x.AccDocTypeId == docTypeId);

            // Check for AccHelperDocs (helper settings)
            var hasAccHelperDocs = await db.AccHelperDocs.AnyAsync(x => x.AccDocTypeId == docTypeId);

            return (hasAccDocs, hasAccDocConfigs, hasAccHelperDocs);
        }

        /// <summary>
        /// System types are refused before a transaction is opened. Every early return after
        /// BeginTransactionAsync happens before SaveChangesAsync, so nothing has been written at
        /// that point.
        /// </summary>
        private async Task DeleteWithTransactionAsync(DBContext db, AccDocTypes docType)
        {
            // Check if this is a system type
            if (docType.IsSystem)
            {
                CustomMessageBox.Show($"{gmsg_101}", BaseFields.gmsg_121, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            await using var transaction = await db.Database.BeginTransactionAsync();

            try
            {
                // Get the entity in this context
                var entity = await db.AccDocTypes.FirstOrDefaultAsync(x => x.Id == docType.Id);

                if (entity == null)
                {
                    CustomMessageBox.Show($"{gmsg_102}", BaseFields.gmsg_121, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Check for related records
                var relatedRecords = await CheckRelatedRecordsAsync(db, entity.Id);

                // When dependents exist, the warning names each kind found, and choosing Yes still
                // goes on to the removal.
                if (relatedRecords.hasAccDocs || relatedRecords.hasAccDocConfigs || relatedRecords.hasAccHelperDocs)
                {
                    // Build warning message
                    var message = $"{gmsg_106}";
                    if (relatedRecords.hasAccDocs)
                    {
                        message += $"{gmsg_110}";
                    }
                    if (relatedRecords.hasAccDocConfigs)
                    {
                        message += $"{gmsg_111}";
                    }
                    if (relatedRecords.hasAccHelperDocs)
                    {
                        message += $"{gmsg_112}";
                    }
                    message += $"{gmsg_107}";

                    if (CustomMessageBox.Show(message, gmsg_113, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    {
                        return;
                    }
                }
                else if (CustomMessageBox.Show($"{gmsg_104}{entity.Name}{gmsg_105}", 
                    gmsg_100, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                {
                    // Show confirmation
                    return;
                }

                // Changes are saved and then committed. The list is reloaded with the current
                // search text before the success message appears.
                db.AccDocTypes.Remove(entity);
                await db.SaveChangesAsync();
                await transaction.CommitAsync();

                if (!this.IsDisposed)
                {
                    await RefreshListAsync(this.standardToolbar.TxtLiveSearch.Text);
                }
                if (!this.IsDisposed)
                {
                    CustomMessageBox.Show($"{gmsg_108}", 
                        gmsg_23, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (DbUpdateException dbEx)
            {
                // The transaction is rolled back first. The message then depends on whether the
                // inner exception text contains "FK".
                await transaction.RollbackAsync();
                
                // Check if it's a foreign key constraint violation
                if (dbEx.InnerException?.Message.Contains("FK") == true)
                {
                    CustomMessageBox.Show($"{gmsg_109}", 
                        BaseFields.gmsg_121, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    CustomMessageBox.Show($"{gmsg_114}{dbEx.InnerException?.Message ?? dbEx.Message}", 
                        BaseFields.gmsg_121, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                
                AppLogger.LogError(dbEx);
            }
            catch (Exception ex)
            {
                // Any other failure is also rolled back, shown and logged.
                await transaction.RollbackAsync();
                CustomMessageBox.Show($"{gmsg_114}{ex.Message}", 
                    BaseFields.gmsg_121, MessageBoxButtons.OK, MessageBoxIcon.Error);
                AppLogger.LogError(ex);
            }
        }

        private void standardToolbar_ViewClicked(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => ViewItemAsync());
        }

        /// <summary>
        /// Opens the record in View mode and never reloads the list afterwards. It is skipped if
        /// the form is disposed while the record is loading.
        /// </summary>
        private async Task ViewItemAsync()
        {
            if (this.dgvAccDocTypes.CurrentRow != null)
            {
                var obj = this.dgvAccDocTypes.CurrentRow.DataBoundItem;
                if (obj != null)
                {
                    var id = (long)obj.GetType().GetProperty(Fields.ID)!.GetValue(obj)!;

                    if (id > 0)
                    {
                        await using var db = await dbContextFactory.CreateDbContextAsync();
                        var docType = await db.AccDocTypes.FirstOrDefaultAsync(x => x.Id == id);
                        
                        if (docType != null && !this.IsDisposed)
                        {
                            using var frm = new FrmAccDocType(dbContextFactory, docType, FormMode.View);
                            await frm.ShowAsync(this);
                        }
                    }
                }
            }
        }

        private void standardToolbar_EditClicked(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => EditItemAsync());
        }

        /// <summary>
        /// Looks up the row the same way as ViewItemAsync, opens it in Edit mode and reloads with
        /// the current search text only when the dialog returns OK.
        /// </summary>
        private async Task EditItemAsync()
        {
            if (this.dgvAccDocTypes.CurrentRow?.DataBoundItem != null)
            {
                var obj = this.dgvAccDocTypes.CurrentRow.DataBoundItem;
                var id = (long)obj.GetType().GetProperty(Fields.ID)!.GetValue(obj)!;

                if (id > 0)
                {
                    await using var db = await dbContextFactory.CreateDbContextAsync();
                    var docType = await db.AccDocTypes.FirstOrDefaultAsync(x => x.Id == id);
                    
                    if (docType != null)
                    {
                        using var frm = new FrmAccDocType(dbContextFactory, docType, FormMode.Edit);
                        if (await frm.ShowDialogAsync() == DialogResult.OK && !this.IsDisposed)
                        {
                            await RefreshListAsync(this.standardToolbar.TxtLiveSearch.Text);
                        }
                    }
                }
            }
        }

        private void standardToolbar_RefreshClicked(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => RefreshItemAsync());
        }

        /// <summary>
        /// The search box is cleared while the flag is set, so the change does not start a second,
        /// delayed reload. The list is then reloaded without a filter.
        /// </summary>
        private async Task RefreshItemAsync()
        {
            _isSearchCancelled = true;
            try
            {
                this.standardToolbar.TxtLiveSearch.Text = string.Empty;
            }
            finally
            {
                _isSearchCancelled = false;
            }
            await RefreshListAsync(string.Empty);
        }

        /// <summary>
        /// Does the same as RefreshItemAsync: it clears the box under the flag and then lists all
        /// rows.
        /// </summary>
        private async Task SearchItemAsync()
        {
            _isSearchCancelled = true;
            try
            {
                this.standardToolbar.TxtLiveSearch.Text = string.Empty;
            }
            finally
            {
                _isSearchCancelled = false;
            }
            await RefreshListAsync(string.Empty);
        }

        private void standardToolbar_ToPDFClicked(object? sender, EventArgs e)
        {
            ExportToPDF();
        }

        /// <summary>
        /// Does nothing while a reload has the grid disabled. On failure it shows the error but
        /// does not log it, unlike the Excel export.
        /// </summary>
        private void ExportToPDF()
        {
            if (!this.dgvAccDocTypes.Enabled) return;

            try
            {
                QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Professional;
                QuestPdfExportHelper.ExportToPdf((DataGridView)this.dgvAccDocTypes, BaseFields.gmsg_110, true);
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show($"{gmsg_126}{ex.Message}");
            }
        }

        private void standardToolbar_ExportToExcelClicked(object? sender, EventArgs e)
        {
            ExportToExcel();
        }

        /// <summary>
        /// The empty-grid check relies on AllowUserToAddRows being false. Otherwise the blank new
        /// row would make Rows.Count at least 1.
        /// </summary>
        private void ExportToExcel()
        {
            if (!this.dgvAccDocTypes.Enabled) return;

            try
            {
                if (this.dgvAccDocTypes.Rows.Count == 0)
                {
                    CustomMessageBox.Show(gmsg_28, gmsg_29, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Commas in the current date string are replaced with the platform directory
                // separator and the result is trimmed, then the fixed suffix is added. The
                // extension is appended only for the file-name argument.
                var fileName = DateTimeHelper.GetCurrentPersianDate().Replace(BaseFields.COMMA, Path.DirectorySeparatorChar)
                    .Trim() + " - " + BaseFields.gmsg_122;

                ExcelExportHelper.ExportToExcel(this.dgvAccDocTypes, fileName + BaseFields.XLSX_EXTENTION, fileName);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show($"{gmsg_30}{ex.Message}", BaseFields.gmsg_121, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void standardToolbar_ExitClicked(object? sender, EventArgs e)
        {
            Close();
        }

        private void standardToolbar_LiveSearchChanged(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => OnLiveSearchAsync());
        }

        /// <summary>
        /// Debounces typing. Each call cancels the previous 300 ms wait, so typing "a" and then "b"
        /// within 300 ms runs a single reload for "ab".
        /// </summary>
        private async Task OnLiveSearchAsync()
        {
            // If we're in the middle of clearing the search box, skip the processing
            if (_isSearchCancelled)
                return;

            _searchCts?.Cancel();
            _searchCts?.Dispose();
            _searchCts = new CancellationTokenSource();
            var token = _searchCts.Token;

            try
            {
                await Task.Delay(300, token);
                token.ThrowIfCancellationRequested();
                // The text is read when the wait ends, not when the key was pressed, so the reload
                // uses the latest contents of the box.
                await RefreshListAsync(this.standardToolbar.TxtLiveSearch.Text);
            }
            catch (OperationCanceledException) { }
        }

        private void standardToolbar_CancelSearchClicked(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => SearchItemAsync());
        }

        /// <summary>
        /// Cancels any running reload and any pending search wait, then nulls both fields. Errors
        /// here are swallowed so that base.OnFormClosing always runs.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                _refreshCts?.Cancel(); 
                _refreshCts?.Dispose(); 
                _refreshCts = null;

                _searchCts?.Cancel(); 
                _searchCts?.Dispose(); 
                _searchCts = null;
            }
            catch {}

            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            this.dgvAccDocTypes = new Belvivex.App.Controls.DataGridViewTotals();
            this.standardToolbar = new Belvivex.App.Controls.BaseToolbar();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAccDocTypes)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvAccDocTypes
            // 
            this.dgvAccDocTypes.AllowUserToAddRows = false;
            this.dgvAccDocTypes.AllowUserToOrderColumns = true;
            this.dgvAccDocTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvAccDocTypes.BackgroundColor = System.Drawing.Color.FromArgb(127, 179, 201);
            this.dgvAccDocTypes.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle1.Font = new Font("B Nazanin", 10F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvAccDocTypes.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvAccDocTypes.ColumnHeadersHeight = 32;
            this.dgvAccDocTypes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new Font("Bahnschrift SemiLight SemiConde", 9.5F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvAccDocTypes.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvAccDocTypes.EnableHeadersVisualStyles = false;
            this.dgvAccDocTypes.Font = new Font("Bahnschrift SemiLight SemiConde", 9.5F);
            this.dgvAccDocTypes.Location = new System.Drawing.Point(0, 34);
            this.dgvAccDocTypes.Name = "dgvAccDocTypes";
            this.dgvAccDocTypes.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new Font("Bahnschrift SemiLight SemiConde", 9.5F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvAccDocTypes.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvAccDocTypes.RowHeadersWidth = 20;
            this.dgvAccDocTypes.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvAccDocTypes.Size = new System.Drawing.Size(884, 428);
            this.dgvAccDocTypes.TabIndex = 13;
            this.dgvAccDocTypes.TotalRowBackColor = System.Drawing.Color.FromArgb(106, 168, 177);
            this.dgvAccDocTypes.TotalRowFont = new Font("Bahnschrift SemiLight SemiConde", 9.5F);
            this.dgvAccDocTypes.TotalRowForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.dgvAccDocTypes.TotalRowHeight = 25;
            // 
            // standardToolbar
            // 
            this.standardToolbar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.standardToolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.standardToolbar.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            this.standardToolbar.Font = new Font("Bahnschrift SemiLight SemiConde", 9.5F);
            this.standardToolbar.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.standardToolbar.Location = new System.Drawing.Point(0, 1);
            this.standardToolbar.Margin = new System.Windows.Forms.Padding(0);
            this.standardToolbar.MinimumSize = new System.Drawing.Size(500, 30);
            this.standardToolbar.Name = "standardToolbar";
            this.standardToolbar.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.standardToolbar.Size = new System.Drawing.Size(884, 30);
            this.standardToolbar.TabIndex = 15;
            //
            // FrmAccDocTypesList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(884, 461);
            this.Controls.Add(this.standardToolbar);
            this.Controls.Add(this.dgvAccDocTypes);
            this.MinimumFormSize = new System.Drawing.Size(900, 500);
            this.MinimumSize = new System.Drawing.Size(900, 500);
            this.Name = "FrmAccDocTypesList";
            this.Text = "لیست انواع سند حسابداری";
            ((System.ComponentModel.ISupportInitialize)(this.dgvAccDocTypes)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
