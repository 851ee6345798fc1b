/*
 * Lists access users in a read-only grid and opens FrmUser dialogs to add, view, edit or delete
 * them, with each operation creating and disposing its own context from the factory. The
 * constructor wires the toolbar and sets button visibility by permission, and Load builds the grid
 * columns and starts the first load. Every load goes through LoadDataAsync, which cancels the load
 * before it through the shared _searchCts, so only the latest load restores the grid and hides the
 * progress bar. Typing in the search box waits 300 ms on _debounceCts before loading, and Refresh
 * and Cancel Search clear the box with _suppressSearchEvents set, so that no debounced search
 * starts.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using System.Runtime.ExceptionServices;
using Belvivex.App.Properties;
using Settings = Belvivex.App.Properties.Settings;

namespace Belvivex.App.Forms.sec
{
    public class FrmUsersList : BaseForm
    {
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// Token source of the load now running, or null when none is. A load compares its own
        /// local source with this field to learn whether it is still the latest one.
        /// </summary>
        private CancellationTokenSource? _searchCts;
        /// <summary>
        /// Token source for the pending 300 ms search delay. It is replaced on every text change.
        /// </summary>
        private CancellationTokenSource? _debounceCts;
        /// <summary>
        /// True only while Refresh or Cancel Search is clearing the search box. While it is set,
        /// LiveSearchTextChanged returns at once.
        /// </summary>
        private bool _suppressSearchEvents;
        private IContainer? _components;
        private DataGridView _dataGridView;

        private BaseToolbar _baseToolbar;

#pragma warning disable CA1416
        public FrmUsersList(IDbContextFactory<DBContext> dbContextFactory)
        {
            // InitializeComponent has to run first, because SetupRestAsync and ApplyPermissions
            // use _baseToolbar and its buttons.
            InitializeComponent();
            this._dbContextFactory = dbContextFactory;
            this.RunWithHiddenLoading(() => AfterInitializedAsync());
            this.Load += FrmUsersList_Load;
        }

        /// <summary>
        /// Columns are built before the first load because AutoGenerateColumns is off, so rows need
        /// these columns already in place to show. The catch only sees synchronous failures from
        /// setup, and LoadDataAsync handles its own errors.
        /// </summary>
        private void FrmUsersList_Load(object? sender, EventArgs e)
        {
            try
            {
                SetupDataGridColumns();
                EventHandlerExtensions.RunSafe(() => LoadDataAsync());
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!this.IsDisposed)
                {
                    CustomMessageBox.Show(Strings.general_form_load_error + ex.Message, Strings.error_title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private async Task AfterInitializedAsync()
        {
            await SetupRestAsync();
            // Runs after AutoHideUnusedButtonsAsync has finished, so the visibility set by
            // permission here is applied last.
            ApplyPermissions();
        }

        private void ApplyPermissions()
        {
            // إظهار الأزرار حسب الصلاحيات
            _baseToolbar.BtnAdd.Visible = PermissionService.Check(Strings.perm_users_add);
            _baseToolbar.BtnDelete.Visible = PermissionService.Check(Strings.perm_users_delete);
            _baseToolbar.BtnView.Visible = PermissionService.Check(Strings.perm_users_view);
            _baseToolbar.BtnEdit.Visible = PermissionService.Check(Strings.perm_users_edit);
            _baseToolbar.BtnToExcel.Visible = PermissionService.Check(Strings.perm_users_excel);
        }

        /// <summary>
        /// A null searchText falls back to the toolbar text, and the term is trimmed. The grid is
        /// disabled and cleared while the query runs.
        /// </summary>
        private async Task LoadDataAsync(string? searchText = null)
        {
            // Cancelling the earlier load makes it stop at its next cancellation check. Replacing
            // the field means that load's finally no longer owns the grid or the progress bar.
            _searchCts?.Cancel();
            var searchCts = new CancellationTokenSource();
            _searchCts = searchCts;
            var cancellationToken = searchCts.Token;

            var searchTerm = (searchText ?? _baseToolbar.TxtLiveSearch.Text).Trim();

            if (!this.IsDisposed)
            {
                _dataGridView.Enabled = false;
                _dataGridView.DataSource = null;
            }

            FrmMain.ShowMarqueeProgress(true, Strings.status_loading_data);

            // Hands control back to the message loop so the cleared grid and the progress bar can
            // repaint before the database work begins.
            await Task.Yield();

            try
            {
                cancellationToken.ThrowIfCancellationRequested();
                FrmMain.SetProgressStatus(Strings.status_connecting_server);

                await using var context = await _dbContextFactory.CreateDbContextAsync(cancellationToken);

                IQueryable<AccessUser> query = context.AccessUser
                    .AsNoTracking()
                                        .Include(d => d.AccessUserRole)
                    .ThenInclude(d => d.Role)
                    ;

                // A term that was only whitespace is empty after Trim, so every user is returned.
                // Otherwise a user matches on Username or Name.
                if (!string.IsNullOrWhiteSpace(searchTerm))
                {
                    query = query.Where(d => d.Username.Contains(searchTerm) || d.Name.Contains(searchTerm));
                }

                cancellationToken.ThrowIfCancellationRequested();
                FrmMain.SetProgressStatus(Strings.status_fetching_data);

                // Ordering by Id keeps the row numbers stable between loads.
                var items = await query.OrderBy(d => d.Id).ToListAsync(cancellationToken);

                cancellationToken.ThrowIfCancellationRequested();

                if (!this.IsDisposed)
                {
                    FrmMain.SetProgressStatus(Strings.status_displaying);
                    // The property names must match the DataPropertyName values in
                    // SetupDataGridColumns. The third user gets row number 3, and a user with
                    // roles A and B shows "A, B" in Role, or an empty string with no roles.
                    var data = items.Select((r, index) => new
                    {
                        العدد = index + 1,
                        Name = r.Name,
                        Username = r.Username,
                        Role = string.Join(", ", r.AccessUserRole.Select(z => z.Role.Name)),
                        IsActive = r.IsActive,
                        IsAdmin = r.IsAdmin,
                        FID = r.Id,
                    }).ToList();

                    // The form may have closed during the awaits, so IsDisposed is checked again
                    // before the grid is touched.
                    cancellationToken.ThrowIfCancellationRequested();

                    if (!this.IsDisposed)
                    {
                        _dataGridView.DataSource = new SortableBindingList<dynamic>(data);
                        ThemeManager.SetupAlternatingRows(_dataGridView, CurrentTheme);
                        _dataGridView.ClearSelection();
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Ignore cancellation
            }
            catch (Exception ex)
            {
                // Only the latest load shows the error box. A superseded load only logs the error.
                if (!this.IsDisposed && _searchCts == searchCts)
                    CustomMessageBox.Show(Strings.general_data_load_error_detail + ex.Message, Strings.error_title, MessageBoxButtons.OK, MessageBoxIcon.Error);

                AppLogger.LogError(ex, "Error loading table");
            }
            finally
            {
                // Only the load that still owns _searchCts clears it, enables the grid and hides
                // the progress bar. A newer load does these itself when it ends.
                if (_searchCts == searchCts)
                {
                    _searchCts = null;

                    if (!this.IsDisposed)
                        _dataGridView.Enabled = true;

                    FrmMain.ShowMarqueeProgress(false, string.Empty);
                }

                // Each load disposes its own source whether it finished, failed or was cancelled.
                searchCts.Dispose();
            }
        }

        /// <summary>
        /// With AutoGenerateColumns off, the grid shows only these seven columns. FID is hidden,
        /// and View, Edit and Delete read the row's id from it.
        /// </summary>
        private void SetupDataGridColumns()
        {
            _dataGridView.Columns.Clear();
            _dataGridView.AllowUserToAddRows = false;
            _dataGridView.ReadOnly = true;
            _dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _dataGridView.AutoGenerateColumns = false;

            _dataGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "العدد", HeaderText = "م", Width = 50, DataPropertyName = "العدد" });
            _dataGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "Name", HeaderText = "الاسم", Width = 150, DataPropertyName = "Name" });
            _dataGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "Username", HeaderText = "اسم المستخدم", Width = 120, DataPropertyName = "Username" });
            _dataGridView.Columns.Add(new DataGridViewCheckBoxColumn { Name = "IsActive", HeaderText = "نشط", Width = 60, DataPropertyName = "IsActive" });
            _dataGridView.Columns.Add(new DataGridViewCheckBoxColumn { Name = "IsAdmin", HeaderText = "مدير النظام", Width = 100, DataPropertyName = "IsAdmin" });
            _dataGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "Role", HeaderText = "الصلاحيات", Width = 300, DataPropertyName = "Role" });
            _dataGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "FID", HeaderText = "المعرف", Width = 5, DataPropertyName = "FID", Visible = false });
        }

        /// <summary>
        /// Builds an unsaved user with defaults and hands it to FrmUser as new. This method saves
        /// nothing itself and reloads the grid only when the dialog returns OK.
        /// </summary>
        private async Task AddAsync()
        {
            var user = new AccessUser() {
                Name = Strings.default_unit_name,
                Username = string.Empty,
                IsActive = true,
                CreatedDate = DateTime.Now
            };
            using var frm = new FrmUser(user, _dbContextFactory, isNew: true);
            if (await frm.ShowDialogAsync(this) == DialogResult.OK)
            {
                if (this.IsDisposed) return;
                await LoadDataAsync();
            }
        }

        private async Task ViewAsync()
        {
            // Returns silently when no row is selected or the hidden FID cell is empty, not a
            // number, or zero or less.
            if (_dataGridView.CurrentRow == null || _dataGridView.CurrentRow.Cells["FID"].Value == null) return;
            if (!long.TryParse(_dataGridView.CurrentRow.Cells["FID"].Value.ToString(), out long id) || id <= 0) return;

            // Fetches a fresh copy with its role links, not the projected grid row, and shows it
            // read-only.
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            var user = await context.AccessUser
                .Include(d => d.AccessUserRole)
                .FirstOrDefaultAsync(d => d.Id == id);

            if (user == null || this.IsDisposed) return;

            using var frm = new FrmUser(user, _dbContextFactory, isNew: false, isReadOnly: true);
            await frm.ShowAsync(this);
        }

        /// <summary>
        /// The user is loaded tracked and without AsNoTracking, and the context stays open while
        /// the dialog is shown. Changes FrmUser makes to this instance are then written by
        /// SaveChangesAsync when the dialog returns OK.
        /// </summary>
        private async Task EditAsync()
        {
            if (_dataGridView.CurrentRow == null || _dataGridView.CurrentRow.Cells["FID"].Value == null) return;
            if (!long.TryParse(_dataGridView.CurrentRow.Cells["FID"].Value.ToString(), out long id) || id <= 0) return;

            await using var context = await _dbContextFactory.CreateDbContextAsync();
            var user = await context.AccessUser
                .Include(d => d.AccessUserRole)
                .FirstOrDefaultAsync(d => d.Id == id);

            if (user is null) return;

            using var frm = new FrmUser(user, _dbContextFactory);
            if (await frm.ShowDialogAsync() == DialogResult.OK)
            {
                await context.SaveChangesAsync();
                if (this.IsDisposed) return;
                await LoadDataAsync();
            }
        }

        /// <summary>
        /// Clears the search box with the flag set, so the text change starts no delayed search,
        /// then reloads every user once.
        /// </summary>
        private async Task RefreshAsync()
        {
            _suppressSearchEvents = true;
            try
            {
                _baseToolbar.TxtLiveSearch.Text = string.Empty;
            }
            finally
            {
                _suppressSearchEvents = false;
            }

            await LoadDataAsync();
        }

        /// <summary>
        /// Asks for confirmation with the user's name in it. The grid reloads only after the delete
        /// has been saved.
        /// </summary>
        private async Task DeleteAsync()
        {
            if (_dataGridView.CurrentRow == null || _dataGridView.CurrentRow.Cells["FID"].Value == null) return;
            if (!long.TryParse(_dataGridView.CurrentRow.Cells["FID"].Value.ToString(), out long id) || id <= 0) return;

            await using var context = await _dbContextFactory.CreateDbContextAsync();
            var user = await context.AccessUser.FirstOrDefaultAsync(d => d.Id == id);

            if (user is not null && DialogHelper.ShowQuestion(Strings.msg_confirm_delete_prefix + user.Name + Strings.msg_confirm_delete_suffix, Strings.delete_title))
            {
                try
                {
                    context.AccessUser.Remove(user);
                    await context.SaveChangesAsync();

                    if (this.IsDisposed) return;
                    await LoadDataAsync();
                }
                catch (DbUpdateException dbEx)
                {
                    if (!this.IsDisposed) CustomMessageBox.Show(Strings.msg_delete_error, Strings.error_title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    AppLogger.LogError(dbEx);
                }
                catch (Exception ex)
                {
                    if (!this.IsDisposed) CustomMessageBox.Show(Strings.msg_delete_unexpected + ex.Message, Strings.error_title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    AppLogger.LogError(ex);
                }
            }
        }

        /// <summary>
        /// Each change cancels and disposes the previous delay before starting a new one. If "abc"
        /// is typed with 100 ms between keys, only the delay started by "c" lasts its full 300 ms,
        /// so one load runs.
        /// </summary>
        private async Task LiveSearchTextChanged()
        {
            if (_suppressSearchEvents) return;

            _debounceCts?.Cancel();
            _debounceCts?.Dispose();
            _debounceCts = new CancellationTokenSource();

            var cancellationToken = _debounceCts.Token;

            try
            {
                await Task.Delay(300, cancellationToken);
                cancellationToken.ThrowIfCancellationRequested();

                // The text is read after the delay, so the load uses what is in the box now.
                await LoadDataAsync(_baseToolbar.TxtLiveSearch.Text);
            }
            catch (OperationCanceledException) { }
        }

        private void DataGridView_CellDoubleClick(object? sender, DataGridViewCellEventArgs e)
        {
            // A row index below zero means the header row was double-clicked, and that is ignored.
            if (e.RowIndex < 0) return;
            EventHandlerExtensions.RunSafe(() => ViewAsync());
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Unhooks the double-click and cancels any pending delay and any running load. Errors
            // during this cleanup are swallowed, so base.OnFormClosing always runs.
            try
            {
                _dataGridView.CellDoubleClick -= DataGridView_CellDoubleClick;
                _searchCts?.Cancel();
                _searchCts?.Dispose();
                _searchCts = null;
                _debounceCts?.Cancel();
                _debounceCts?.Dispose();
                _debounceCts = null;
            }
            catch { }

            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (_components != null))
            {
                _components.Dispose();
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
            _dataGridView = new DataGridView();
            _baseToolbar = new BaseToolbar();
            ((ISupportInitialize)_dataGridView).BeginInit();
            SuspendLayout();
            // 
            // dataGridView
            // 
            _dataGridView.AllowUserToAddRows = false;
            _dataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _dataGridView.BackgroundColor = Color.FromArgb(127, 179, 201);
            _dataGridView.BorderStyle = BorderStyle.None;
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle7.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle7.Font = new Font(Settings.ArabicFontName, 10F, FontStyle.Bold);
            dataGridViewCellStyle7.ForeColor = Color.White;
            dataGridViewCellStyle7.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = DataGridViewTriState.True;
            _dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
            _dataGridView.ColumnHeadersHeight = 32;
            _dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle8.Font = new Font(Settings.ArabicFontName, 9.5F);
            dataGridViewCellStyle8.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle8.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle8.SelectionForeColor = Color.White;
            dataGridViewCellStyle8.WrapMode = DataGridViewTriState.False;
            _dataGridView.DefaultCellStyle = dataGridViewCellStyle8;
            _dataGridView.EnableHeadersVisualStyles = false;
            _dataGridView.Font = new Font(Settings.ArabicFontName, 9.5F);
            _dataGridView.Location = new Point(0, 32);
            _dataGridView.Name = "dataGridView";
            DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
            dataGridViewCellStyle9.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle9.Font = new Font(Settings.ArabicFontName, 9.5F);
            dataGridViewCellStyle9.ForeColor = Color.White;
            dataGridViewCellStyle9.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = DataGridViewTriState.True;
            _dataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle9;
            _dataGridView.RowHeadersWidth = 20;
            _dataGridView.Size = new Size(884, 480);
            _dataGridView.TabIndex = 13;
            _dataGridView.CellDoubleClick += DataGridView_CellDoubleClick;
            // 
            // baseToolbar
            // 
            _baseToolbar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _baseToolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _baseToolbar.BackColor = Color.FromArgb(232, 240, 242);
            _baseToolbar.Font = new Font(Settings.ArabicFontName, 9.5F);
            _baseToolbar.ForeColor = Color.FromArgb(26, 46, 53);
            _baseToolbar.Location = new Point(0, 1);
            _baseToolbar.Margin = new Padding(0);
            _baseToolbar.MinimumSize = new Size(310, 24);
            _baseToolbar.Name = "baseToolbar";
            _baseToolbar.RightToLeft = RightToLeft.Yes;
            _baseToolbar.Size = new Size(884, 28);
            _baseToolbar.TabIndex = 15;
            // 
            // FrmUsers
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(884, 511);
            Controls.Add(_baseToolbar);
            Controls.Add(_dataGridView);
            MinimumFormSize = new Size(900, 550);
            MinimumSize = new Size(900, 550);
            Name = "FrmUsers";
            Text = Strings.form_users_list_title;
            ((ISupportInitialize)_dataGridView).EndInit();
            ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Each toolbar event sends its async handler through RunSafe. Exit closes the form only if
        /// it has not been disposed. These handlers are added once, from the constructor.
        /// </summary>
        private async Task SetupRestAsync()
        {
            _baseToolbar.AddClicked += (_, _) => EventHandlerExtensions.RunSafe(() => AddAsync());
            _baseToolbar.ViewClicked += (_, _) => EventHandlerExtensions.RunSafe(() => ViewAsync());
            _baseToolbar.EditClicked += (_, _) => EventHandlerExtensions.RunSafe(() => EditAsync());
            _baseToolbar.DeleteClicked += (_, _) => EventHandlerExtensions.RunSafe(() => DeleteAsync());
            _baseToolbar.RefreshClicked += (_, _) => EventHandlerExtensions.RunSafe(() => RefreshAsync());
            _baseToolbar.LiveSearchChanged += (_, _) => EventHandlerExtensions.RunSafe(() => LiveSearchTextChanged());
            _baseToolbar.CancelSearchClicked += (_, _) => EventHandlerExtensions.RunSafe(() => CancelSearchAsync());
            _baseToolbar.ExitClicked += (_, _) => { if (!this.IsDisposed) { this.Close(); } };

            await _baseToolbar.AutoHideUnusedButtonsAsync();
        }

        /// <summary>
        /// Does the same as RefreshAsync: clears the box with events suppressed, then reloads every
        /// user.
        /// </summary>
        private async Task CancelSearchAsync()
        {
            _suppressSearchEvents = true;
            try
            {
                _baseToolbar.TxtLiveSearch.Text = string.Empty;
            }
            finally
            {
                _suppressSearchEvents = false;
            }

            await LoadDataAsync();
        }

#pragma warning restore CA1416
    }
}
