/*
 * Shows department account records in a read-only grid and lets the toolbar add, view, edit,
 * delete, refresh, export and live-search them. Every database operation opens its own context
 * from the injected factory and disposes it when the method ends. LoadDataAsync is the single path
 * that fills the grid: it turns entities into numbered anonymous rows whose Key holds the entity
 * Id, and the selection handlers later read that id back from the bound row by reflection before
 * reloading the entity. Two cancellation sources are shared between calls, one for the running
 * load and one for the live-search delay, and _suppressSearch stops a programmatic clear of the
 * search box from starting a search of its own. The constructor wires the toolbar and applies
 * permissions, and the Load event builds the columns before the first load so the row properties
 * find their columns.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Controls;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Microsoft.EntityFrameworkCore;
using QuestPDF.Infrastructure;

namespace Belvivex.App.Forms.Acc.AccDefinitions
{
    public class FrmDepartmentAccountList : BaseForm
    {
        /// <summary>
        /// Never used to hold a long-lived context; each method creates one with
        /// CreateDbContextAsync and disposes it through await using.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// Belongs to the newest LoadDataAsync call; starting another load cancels it, so an older
        /// query that finishes late cannot bind its stale rows over newer results.
        /// </summary>
        private CancellationTokenSource? _searchCts;
        /// <summary>
        /// Debounce source for typing in the search box; each new keystroke cancels the delay that
        /// the previous keystroke started.
        /// </summary>
        private CancellationTokenSource? _liveSearchCts;
        /// <summary>
        /// True only while code clears the search text; LiveSearchAsync checks it before its first
        /// await, so the change event is ignored only if it arrives while the flag is still set.
        /// </summary>
        private bool _suppressSearch;
        private System.ComponentModel.IContainer? components;
        private DataGridViewTotals DepartmentAccountList_DataGridView;
        private BaseToolbar BaseCommandLayout_ToolBar;

        /// <summary>
        /// InitializeComponent has to run first because WireToolbarAsync subscribes to events on
        /// the toolbar it creates.
        /// </summary>
        public FrmDepartmentAccountList(IDbContextFactory<DBContext> dbContextFactory)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            this.RunWithHiddenLoading(() => InitializeFormAsync(), ela.jfo.vd());
            base.Load += FrmDepartmentAccountList_Load;
        }

        /// <summary>
        /// Columns are built here, before the first load, because the grid does not auto-generate
        /// columns and the rows bind only through each column's DataPropertyName.
        /// </summary>
        private void FrmDepartmentAccountList_Load(object? sender, EventArgs e)
        {
            try
            {
                SetupGridColumns();
                // The initial load receives an argument from ela.jfo.Y() as its search text;
                // errors in the load go to RunSafe, while the catch below handles only errors from
                // column setup.
                EventHandlerExtensions.RunSafe(() => LoadDataAsync(ela.jfo.Y()), ela.jfo.Xl());
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);

                if (!base.IsDisposed)
                {
                    CustomMessageBox.Show(ela.jfo.XM() + ex.Message, ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Permissions are applied after AutoHideUnusedButtonsAsync, so the Visible values set for
        /// the five permission-checked buttons are the last ones written.
        /// </summary>
        private async Task InitializeFormAsync()
        {
            await WireToolbarAsync();
            ApplyPermissions();
        }

        private async Task WireToolbarAsync()
        {
            BaseCommandLayout_ToolBar.AddClicked += Toolbar_AddClicked;
            BaseCommandLayout_ToolBar.DeleteClicked += Toolbar_DeleteClicked;
            BaseCommandLayout_ToolBar.ViewClicked += Toolbar_ViewClicked;
            BaseCommandLayout_ToolBar.EditClicked += Toolbar_EditClicked;
            BaseCommandLayout_ToolBar.RefreshClicked += Toolbar_RefreshClicked;
            BaseCommandLayout_ToolBar.ToPDFClicked += Toolbar_ToPdfClicked;
            BaseCommandLayout_ToolBar.ToExcelClicked += Toolbar_ToExcelClicked;
            BaseCommandLayout_ToolBar.LiveSearchChanged += Toolbar_LiveSearchChanged;
            BaseCommandLayout_ToolBar.CancelSearchClicked += Toolbar_CancelSearchClicked;
            BaseCommandLayout_ToolBar.ExitClicked += Toolbar_ExitClicked;
            await BaseCommandLayout_ToolBar.AutoHideUnusedButtonsAsync();
        }

        /// <summary>
        /// Only Add, Delete, View, Edit and Excel depend on a permission check; Refresh, PDF,
        /// search and Exit are not changed here.
        /// </summary>
        private void ApplyPermissions()
        {
            BaseCommandLayout_ToolBar.BtnAdd.Visible = Belvivex.App.Dtos.Session.PermissionService.Check(ela.jfo.aAe());
            BaseCommandLayout_ToolBar.BtnDelete.Visible = Belvivex.App.Dtos.Session.PermissionService.Check(ela.jfo.aAF());
            BaseCommandLayout_ToolBar.BtnView.Visible = Belvivex.App.Dtos.Session.PermissionService.Check(ela.jfo.mU());
            BaseCommandLayout_ToolBar.BtnEdit.Visible = Belvivex.App.Dtos.Session.PermissionService.Check(ela.jfo.aAf());
            BaseCommandLayout_ToolBar.BtnToExcel.Visible = Belvivex.App.Dtos.Session.PermissionService.Check(ela.jfo.aKG());
        }

        private void SetupGridColumns()
        {
            // These two names are also the two Width 0 entries at the end of the column list
            // below, so they are hidden both by this list and by Visible = false.
            DepartmentAccountList_DataGridView.PermanentlyHiddenColumns.Add(ela.jfo.Ig());
            DepartmentAccountList_DataGridView.PermanentlyHiddenColumns.Add(ela.jfo.BSq());
            DepartmentAccountList_DataGridView.ShowTotals = false;
            // Clearing first means a second call rebuilds the columns rather than adding
            // duplicates.
            DepartmentAccountList_DataGridView.Columns.Clear();
            DepartmentAccountList_DataGridView.AutoGenerateColumns = false;
            DepartmentAccountList_DataGridView.AllowUserToAddRows = false;
            DepartmentAccountList_DataGridView.ReadOnly = true;
            DepartmentAccountList_DataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Each entry's Name also becomes the column's DataPropertyName, so it only shows data
            // when it matches a property of the anonymous row objects built in LoadDataAsync.
            // Alignment is decided by the name test further down, not by the Align value here.
            var columns = new[]
            {
                new { Name = ela.jfo.BJ(), Header = ela.jfo.XQ(), Width = 50, Align = ela.jfo.eu() },
                new { Name = ela.jfo.aMV(), Header = ela.jfo.avc(), Width = 90, Align = ela.jfo.Kf() },
                new { Name = ela.jfo.BSS(), Header = ela.jfo.nB(), Width = 120, Align = ela.jfo.Kf() },
                new { Name = ela.jfo.BTu(), Header = ela.jfo.aCU(), Width = 70, Align = ela.jfo.Kf() },
                new { Name = ela.jfo.BTV(), Header = ela.jfo.aXE(), Width = 200, Align = ela.jfo.Kf() },
                new { Name = ela.jfo.aW(), Header = ela.jfo.vk(), Width = 250, Align = ela.jfo.Kf() },
                new { Name = ela.jfo.aXe(), Header = ela.jfo.aXF(), Width = 50, Align = ela.jfo.Kf() },
                new { Name = ela.jfo.BSt(), Header = ela.jfo.BTv(), Width = 350, Align = ela.jfo.Kf() },
                new { Name = ela.jfo.aFf(), Header = ela.jfo.aFG(), Width = 50, Align = ela.jfo.KD() },
                new { Name = ela.jfo.BSq(), Header = ela.jfo.BSq(), Width = 0, Align = ela.jfo.eu() },
                new { Name = ela.jfo.Ig(), Header = ela.jfo.Ig(), Width = 0, Align = ela.jfo.eu() }
            };

            foreach (var column in columns)
            {
                // Only the entry with this name becomes a check-box column; all other entries
                // become text columns.
                if (column.Name == ela.jfo.aFf())
                {
                    var checkBoxColumn = new DataGridViewCheckBoxColumn
                    {
                        Name = column.Name,
                        HeaderText = column.Header,
                        Width = column.Width,
                        DataPropertyName = column.Name,
                        Visible = column.Width > 0
                    };
                    DepartmentAccountList_DataGridView.Columns.Add(checkBoxColumn);
                }
                else
                {
                    var textBoxColumn = new DataGridViewTextBoxColumn
                    {
                        Name = column.Name,
                        HeaderText = column.Header,
                        Width = Math.Max(column.Width, 5), // a hidden (0) column at the grid's minimum width
                        DataPropertyName = column.Name,
                        Visible = column.Width > 0
                    };
                    // Centers the cells of these four columns; every other text column keeps the
                    // grid's default alignment.
                    if (column.Name == ela.jfo.aXe() || column.Name == ela.jfo.aMV() || column.Name == ela.jfo.BJ() || column.Name == ela.jfo.BTu())
                    {
                        textBoxColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    }
                    DepartmentAccountList_DataGridView.Columns.Add(textBoxColumn);
                }
            }
        }

        /// <summary>
        /// Whitespace or empty search text loads every account. Otherwise a row matches when Name,
        /// Code or Description contains the text. Rows are ordered by Code as a string, so codes
        /// "10", "2" and "9" come out in that order.
        /// </summary>
        private async Task LoadDataAsync(string searchText = "")
        {
            // Cancels and replaces the previous load's source before any await, so only the most
            // recent call keeps a live token.
            _searchCts?.Cancel();
            _searchCts?.Dispose();
            _searchCts = new CancellationTokenSource();
            var token = _searchCts.Token;

            if (!base.IsDisposed)
            {
                // The grid stays disabled while loading, and both export methods refuse to run
                // while it is disabled.
                DepartmentAccountList_DataGridView.Enabled = false;
                DepartmentAccountList_DataGridView.DataSource = null;
            }

            try
            {
                await using var context = await _dbContextFactory.CreateDbContextAsync(token);
                IQueryable<DepartmentAccounts> query = context.DepartmentAccounts.AsQueryable();
                if (!string.IsNullOrWhiteSpace(searchText))
                {
                    query = query.Where(x => x.Name.Contains(searchText) || x.Code.Contains(searchText) || x.Description.Contains(searchText));
                }
                // These checks after each await let a superseded load stop before it touches the
                // grid.
                token.ThrowIfCancellationRequested();
                var accounts = await query.OrderBy(x => x.Code).ToListAsync(token);
                token.ThrowIfCancellationRequested();
                if (!base.IsDisposed)
                {
                    // R is the 1-based position in the Code order, so three accounts get 1, 2 and
                    // 3. Key carries the entity Id that Delete, View and Edit read back through
                    // reflection.
                    var data = new SortableBindingList<object>(accounts.Select((account, index) => (object)new
                        {
                            R = index + 1,
                            InsertServerDateTime = account.InsertServerDateTime.ToPersianDate(),
                            Code = account.Code,
                            Name = account.Name,
                            Description = account.Description,
                            IsActive = account.IsActive,
                            Key = account.Id
                        }).ToList());

                    if (!base.IsDisposed)
                    {
                        DepartmentAccountList_DataGridView.DataSource = data;
                        // Alternating row colors are applied after binding because the rows exist
                        // only once DataSource is set.
                        ThemeManager.SetupAlternatingRows(DepartmentAccountList_DataGridView, CurrentTheme);
                        DepartmentAccountList_DataGridView.ClearSelection();
                    }
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                if (!base.IsDisposed)
                {
                    CustomMessageBox.Show(ela.jfo.bJz() + ex.Message, ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                AppLogger.LogError(ex);
            }
            finally
            {
                // Runs on success, error and cancellation alike, so a load never leaves the grid
                // disabled.
                if (!base.IsDisposed) DepartmentAccountList_DataGridView.Enabled = true;
            }
        }

        /// <summary>
        /// Pre-fills a new account with the next numeric code, a default name, active status and
        /// the session's user and company. The list reloads only when the dialog returns OK, and it
        /// reuses the current search text so the filter is kept.
        /// </summary>
        private async Task AddAsync()
        {
            var account = new DepartmentAccounts()
            {
                Code = await GetNextCodeAsync(),
                Name = ela.jfo.CBb(),
                IsActive = true,
                InsertedBy = Belvivex.App.Dtos.Session.Current.UserId,
                CompanyId = Belvivex.App.Dtos.Session.Current.CompanyId
            };

            if (await FormDialogHelper.ShowDialogAsync(new FrmDepartmentAccount(account, _dbContextFactory, true, false), this) ==
                DialogResult.OK)
            {
                if (base.IsDisposed)
                {
                    return;
                }
                await LoadDataAsync(BaseCommandLayout_ToolBar.TxtLiveSearch.Text);
            }
        }

        /// <summary>
        /// The id comes from the bound row object's property named by ela.jfo.Ig(); a missing, null
        /// or non-positive id means nothing is deleted.
        /// </summary>
        private async Task DeleteSelectedAsync()
        {
            if (DepartmentAccountList_DataGridView.CurrentRow == null) return;
            var item = DepartmentAccountList_DataGridView.CurrentRow.DataBoundItem;
            if (item == null) return;

            var id = (long?)item.GetType().GetProperty(ela.jfo.Ig())!.GetValue(item, null);
            if (!id.HasValue || id.Value <= 0) return;

            // The entity found here is passed with this same context to DeleteAsync, which looks
            // it up again after the confirmation prompt.
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            var account = await context.DepartmentAccounts.FirstOrDefaultAsync(x => x.Id == id.Value);
            if (account != null)
            {
                await DeleteAsync(context, account);
            }
        }

        private async Task ViewSelectedAsync()
        {
            if (DepartmentAccountList_DataGridView.CurrentRow == null) return;
            var item = DepartmentAccountList_DataGridView.CurrentRow.DataBoundItem;
            if (item == null) return;

            // Unlike the delete path, this cast assumes the property value is never null.
            var id = (long)item.GetType().GetProperty(ela.jfo.Ig())!.GetValue(item)!;
            if (id <= 0) return;

            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // Both user navigations are included so the view form can show who inserted and who
            // last updated the record.
            var account = await context.DepartmentAccounts
                .Include(x => x.InsertedByNavigation)
                .Include(x => x.UpdatedByNavigation)
                .FirstOrDefaultAsync(x => x.Id == id);
            if (account != null && !base.IsDisposed)
            {
                // The form is disposed once ShowAsync completes, and the context stays open until
                // then because its await using scope ends with the method.
                using var form = new FrmDepartmentAccount(account, _dbContextFactory, false, true);
                await form.ShowAsync(this);
            }
        }

        private async Task EditSelectedAsync()
        {
            if (DepartmentAccountList_DataGridView.CurrentRow == null) return;
            var item = DepartmentAccountList_DataGridView.CurrentRow.DataBoundItem;
            if (item == null) return;

            var id = (long)item.GetType().GetProperty(ela.jfo.Ig())!.GetValue(item)!;
            if (id <= 0) return;

            // The context stays open for the whole edit dialog, because EditAsync is awaited
            // inside this await using scope.
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            var account = await context.DepartmentAccounts
                .Include(x => x.InsertedByNavigation)
                .Include(x => x.UpdatedByNavigation)
                .FirstOrDefaultAsync(x => x.Id == id);
            if (account != null)
            {
                await EditAsync(context, account);
            }
        }

        /// <summary>
        /// The flag is reset in finally so a failure while setting Text cannot leave live search
        /// permanently switched off.
        /// </summary>
        private async Task RefreshAsync()
        {
            _suppressSearch = true;
            try
            {
                BaseCommandLayout_ToolBar.TxtLiveSearch.Text = string.Empty;
            }
            finally
            {
                _suppressSearch = false;
            }
            // Loads with an explicit empty string instead of reading the text box, so the reload
            // lists every account.
            await LoadDataAsync(string.Empty);
        }

        private void ExportToPdf()
        {
            // Refuses to export while a load has the grid disabled, which keeps a half-loaded grid
            // from being exported.
            if (!DepartmentAccountList_DataGridView.Enabled) return;

            try
            {
                // The license setting is assigned before every export, ahead of the QuestPDF call.
                QuestPDF.Settings.License = LicenseType.Professional;
                QuestPdfExportHelper.ExportToPdf(DepartmentAccountList_DataGridView, ela.jfo.BTW(), true);
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(ela.jfo.Ym() + ex.Message);
            }
        }

        private void ExportToExcel()
        {
            if (!DepartmentAccountList_DataGridView.Enabled) return;

            try
            {
                // An empty grid produces a warning and no file.
                if (DepartmentAccountList_DataGridView.Rows.Count == 0)
                {
                    CustomMessageBox.Show(ela.jfo.sJ(), ela.jfo.sj(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // The base name is the current Persian date with one separator replaced by "-",
                // trimmed, plus a suffix. It is passed twice to the exporter: once with another
                // suffix appended and once as it is.
                var fileName = DateTimeHelper.GetCurrentPersianDate().Replace(ela.jfo.EU(), "-").Trim() + ela.jfo.BTw();
                ExcelExportHelper.ExportToExcel(DepartmentAccountList_DataGridView,
                    fileName + ela.jfo.hX(),
                    fileName);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show(ela.jfo.sh() + ex.Message,
                                      ela.jfo.Fu(),
                                      MessageBoxButtons.OK,
                                      MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Waits 300 ms of quiet before searching. If "a", "ab" and "abc" are typed 100 ms apart,
        /// the first two delays are cancelled and only the third calls LoadDataAsync, which reads
        /// the box at that moment and gets "abc".
        /// </summary>
        private async Task LiveSearchAsync()
        {
            if (_suppressSearch) return;

            _liveSearchCts?.Cancel();
            _liveSearchCts?.Dispose();
            _liveSearchCts = new CancellationTokenSource();
            var token = _liveSearchCts.Token;

            try
            {
                await Task.Delay(300, token);
                token.ThrowIfCancellationRequested();
                await LoadDataAsync(BaseCommandLayout_ToolBar.TxtLiveSearch.Text);
            }
            catch (OperationCanceledException) { }
        }

        /// <summary>
        /// Does the same work as RefreshAsync: it clears the box without triggering a search, then
        /// loads all rows.
        /// </summary>
        private async Task CancelSearchAsync()
        {
            _suppressSearch = true;
            try
            {
                BaseCommandLayout_ToolBar.TxtLiveSearch.Text = string.Empty;
            }
            finally
            {
                _suppressSearch = false;
            }
            await LoadDataAsync(string.Empty);
        }

        private void CloseForm()
        {
            Close();
        }

        /// <summary>
        /// Asks for confirmation using the account's name, then removes the row by Id in the
        /// caller's context. If the row is gone by then, a message is shown and nothing is saved.
        /// </summary>
        private async Task DeleteAsync(DBContext context, DepartmentAccounts account)
        {
            if (!DialogHelper.ShowQuestion(ela.jfo.BYi() + account.Name + ela.jfo.BYJ(), ela.jfo.BaY()))
            {
                return;
            }

            try
            {
                var entity = await context.DepartmentAccounts.FirstOrDefaultAsync(x => x.Id == account.Id);
                if (entity == null)
                {
                    if (!base.IsDisposed)
                    {
                        CustomMessageBox.Show(ela.jfo.CBC(),
                            ela.jfo.Fu(), MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                    return;
                }

                // Remove only marks the entity; the row is deleted when SaveChangesAsync commits.
                context.DepartmentAccounts.Remove(entity);
                await context.SaveChangesAsync();

                if (!base.IsDisposed)
                {
                    // The reload finishes before the success message, so the grid already reflects
                    // the deletion when the message appears.
                    await LoadDataAsync(BaseCommandLayout_ToolBar.TxtLiveSearch.Text);

                    CustomMessageBox.Show(ela.jfo.bJw(), ela.jfo.LC(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (DbUpdateException ex)
            {
                if (!base.IsDisposed)
                {
                    CustomMessageBox.Show(ela.jfo.bJx(), ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                AppLogger.LogError(ex);
            }
            catch (Exception ex)
            {
                if (!base.IsDisposed)
                {
                    CustomMessageBox.Show(ela.jfo.bJY() + ex.Message, ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                AppLogger.LogError(ex);
            }
        }

        /// <summary>
        /// Uses the same reload-on-OK pattern as AddAsync; the context parameter is not used inside
        /// this method.
        /// </summary>
        private async Task EditAsync(DBContext context, DepartmentAccounts account)
        {
            if (await FormDialogHelper.ShowDialogAsync(new FrmDepartmentAccount(account, _dbContextFactory, false, false), this) ==
                DialogResult.OK)
            {
                if (base.IsDisposed)
                {
                    return;
                }
                await LoadDataAsync(BaseCommandLayout_ToolBar.TxtLiveSearch.Text);
            }
        }

        /// <summary>
        /// Reads every account into memory and keeps only codes that parse as int. Non-numeric
        /// codes and numbers outside the int range are skipped. For codes "1", "7" and "A3" the
        /// maximum is 7, so the result is 8 formatted with ela.jfo.eC(). An empty table gives 0 and
        /// therefore 1.
        /// </summary>
        private async Task<string> GetNextCodeAsync()
        {
            await using var context = await _dbContextFactory.CreateDbContextAsync();

            var accounts = await context.DepartmentAccounts.ToListAsync();

            var maxCode = accounts.Where(x => !string.IsNullOrEmpty(x.Code) && int.TryParse(x.Code, out var num)).Select(x => int.Parse(x.Code)).DefaultIfEmpty(0).Max();
            return (maxCode + 1).ToString(ela.jfo.eC());
        }

        /// <summary>
        /// Cancels any running load and any pending debounce before the form closes. Both fields
        /// are set to null so later ?. calls skip the disposed sources.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                _searchCts?.Cancel();
                _searchCts?.Dispose();
                _searchCts = null;

                _liveSearchCts?.Cancel();
                _liveSearchCts?.Dispose();
                _liveSearchCts = null;
            }
            catch
            {
                // Ignore errors during cleanup
            }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Disposes the designer container and then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid is added before the toolbar so that the Fill-docked grid takes whatever space
        /// remains after the Top-docked toolbar.
        /// </summary>
        private void InitializeComponent()
        {
            DepartmentAccountList_DataGridView = new Belvivex.App.Controls.DataGridViewTotals();
            BaseCommandLayout_ToolBar = new Belvivex.App.Controls.BaseToolbar();
            ((System.ComponentModel.ISupportInitialize)(this.DepartmentAccountList_DataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // DepartmentAccountList_DataGridView
            // 
            this.DepartmentAccountList_DataGridView.AllowUserToAddRows = false;
            this.DepartmentAccountList_DataGridView.BackgroundColor = System.Drawing.Color.FromArgb(127, 179, 201);
            this.DepartmentAccountList_DataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.DepartmentAccountList_DataGridView.ColumnHeadersHeight = 32;
            this.DepartmentAccountList_DataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.DepartmentAccountList_DataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DepartmentAccountList_DataGridView.EnableHeadersVisualStyles = false;
            this.DepartmentAccountList_DataGridView.Font = new System.Drawing.Font("XB Niloofar", 9.5F);
            this.DepartmentAccountList_DataGridView.Location = new System.Drawing.Point(0, 30);
            this.DepartmentAccountList_DataGridView.Name = "DepartmentAccountList_DataGridView";
            this.DepartmentAccountList_DataGridView.RowHeadersWidth = 20;
            this.DepartmentAccountList_DataGridView.Size = new System.Drawing.Size(1184, 451);
            this.DepartmentAccountList_DataGridView.TabIndex = 13;
            // 
            // BaseCommandLayout_ToolBar
            // 
            this.BaseCommandLayout_ToolBar.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BaseCommandLayout_ToolBar.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            this.BaseCommandLayout_ToolBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.BaseCommandLayout_ToolBar.Font = new System.Drawing.Font("XB Niloofar", 9.5F);
            this.BaseCommandLayout_ToolBar.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BaseCommandLayout_ToolBar.Location = new System.Drawing.Point(0, 0);
            this.BaseCommandLayout_ToolBar.Margin = new System.Windows.Forms.Padding(0);
            this.BaseCommandLayout_ToolBar.MinimumSize = new System.Drawing.Size(500, 30);
            this.BaseCommandLayout_ToolBar.Name = "BaseCommandLayout_ToolBar";
            this.BaseCommandLayout_ToolBar.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BaseCommandLayout_ToolBar.Size = new System.Drawing.Size(1184, 30);
            this.BaseCommandLayout_ToolBar.TabIndex = 15;
            // 
            // FrmDepartmentAccountList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1184, 481);
            this.Controls.Add(this.DepartmentAccountList_DataGridView);
            this.Controls.Add(this.BaseCommandLayout_ToolBar);
            this.Name = "FrmDepartmentAccountList";
            this.Text = "CmnDef - فهرست مدیریت حسابات شعب";
            ((System.ComponentModel.ISupportInitialize)(this.DepartmentAccountList_DataGridView)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The async toolbar actions run through RunSafe, each with its own second argument. The
        /// export and exit handlers below call their synchronous methods directly.
        /// </summary>
        private void Toolbar_AddClicked(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => AddAsync(), ela.jfo.BAX());
        }

        private void Toolbar_DeleteClicked(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => DeleteSelectedAsync(), ela.jfo.ZN());
        }

        private void Toolbar_ViewClicked(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => ViewSelectedAsync(), ela.jfo.BAx());
        }

        private void Toolbar_EditClicked(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => EditSelectedAsync(), ela.jfo.BAY());
        }

        private void Toolbar_RefreshClicked(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => RefreshAsync(), ela.jfo.aqn());
        }

        private void Toolbar_ToPdfClicked(object? sender, EventArgs e)
        {
            ExportToPdf();
        }

        private void Toolbar_ToExcelClicked(object? sender, EventArgs e)
        {
            ExportToExcel();
        }

        private void Toolbar_LiveSearchChanged(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => LiveSearchAsync(), ela.jfo.aLy());
        }

        private void Toolbar_CancelSearchClicked(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => CancelSearchAsync(), ela.jfo.aiU());
        }

        private void Toolbar_ExitClicked(object? sender, EventArgs e)
        {
            CloseForm();
        }
    }
}
