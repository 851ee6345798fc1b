/*
 * Shows the provinces table in a read-only grid, with a toolbar to add, view, edit, delete,
 * refresh, live-search and export to PDF or Excel. The toolbar events are wired from the
 * constructor. The grid columns are built on Load, before the first LoadDataAsync call binds rows
 * to them. Each data action opens its own short-lived DBContext from the factory, and add, edit
 * and delete end by calling LoadDataAsync to rebuild the grid. Two cancellation sources let a
 * newer search or reload cancel an older one, and a flag stops programmatic clearing of the search
 * box from starting a second reload.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using QuestPDF.Infrastructure;
using System.ComponentModel;

namespace Belvivex.App.Forms.Prs
{
    public class FrmProvinceList : BaseForm
    {
        /// <summary>
        /// Creates a fresh DBContext for each operation, so no context outlives a single add, edit,
        /// delete or load.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _contextFactory;
        /// <summary>
        /// Belongs to the running LoadDataAsync call; each new call cancels and replaces it, so
        /// only the latest query writes to the grid.
        /// </summary>
        private CancellationTokenSource? _searchCts;
        /// <summary>
        /// Debounce token for typing in the live-search box; each keystroke cancels the previous
        /// 300 ms wait.
        /// </summary>
        private CancellationTokenSource? _keyboardCts;
        /// <summary>
        /// Set while the code itself clears the search text, so the resulting text-changed event is
        /// ignored by LiveSearchAsync.
        /// </summary>
        private bool _isSyncingSearch = false;

        private IContainer components;
        private DataGridViewTotals dgvList;
        private BaseToolbar toolbar;

        public FrmProvinceList(IDbContextFactory<DBContext> dbContextFactory)
        {
            // Runs first so that toolbar and dgvList exist before InitializeFormAsync subscribes
            // to toolbar events.
            InitializeComponent();
            _contextFactory = dbContextFactory;

            this.RunWithHiddenLoading(() => InitializeFormAsync());
            Load += FrmListBase_Load;
        }

        #region Event Handlers

        private void FrmListBase_Load(object? sender, EventArgs e)
        {
            try
            {
                // Columns must exist before loading: AutoGenerateColumns is turned off, so rows
                // bind only through the DataPropertyName of these columns.
                InitializeDataGridView();
                // Started without awaiting; errors inside LoadDataAsync are caught and reported by
                // LoadDataAsync itself.
                EventHandlerExtensions.RunSafe(() => LoadDataAsync());
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                {
                    CustomMessageBox.Show($"خطا:{ex.Message}", Caption.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void btnAdd_Clicked(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(() => AddProvinceAsync());

        private void btnDelete_Clicked(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(() => DeleteSelectedAsync());

        private void btnView_Clicked(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(() => ViewSelectedAsync());

        private void btnEdit_Clicked(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(() => EditSelectedAsync());

        private void btnRefresh_Clicked(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(() => RefreshBtnClickLogicAsync());

        private void btnToPDF_Clicked(object? sender, EventArgs e)
        {
            // The grid is disabled while LoadDataAsync runs, so exporting is skipped until a load
            // has finished.
            if (!dgvList.Enabled)
            {
                return;
            }

            try
            {
                // Sets the QuestPDF license type before each export.
                QuestPDF.Settings.License = LicenseType.Community;
                QuestPdfExportHelper.ExportToPdf(dgvList, "100%");
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                {
                    CustomMessageBox.Show($"خطا در تولید PDF:{ex.Message}",
                        Caption.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void btnToExcel_Clicked(object? sender, EventArgs e)
        {
            if (!dgvList.Enabled)
            {
                return;
            }

            try
            {
                // An empty grid shows a warning instead of writing an empty workbook.
                if (dgvList.Rows.Count == 0)
                {
                    CustomMessageBox.Show(Message.NoDataAvailable, Caption.NoDataExport,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Slashes in the date are replaced with underscores because they are not valid in
                // a file name; the same text is passed as the file name and as the second
                // argument.
                string suggestedFileName = DateTimeHelper.GetCurrentPersianDate()
                    .Replace("/", "_").Trim() + "_عنوان فعلی فرم";
                ExcelExportHelper.ExportToExcel(dgvList,
                    suggestedFileName + ".xlsx", suggestedFileName);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                {
                    CustomMessageBox.Show($"خطا در اکسپورت اکسل: {ex.Message}",
                        Caption.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void btnLiveSearch_Changed(object? sender, EventArgs e)
             => EventHandlerExtensions.RunSafe(() => LiveSearchAsync());

        private void btnCancelSearch_Clicked(object? sender, EventArgs e)
             => EventHandlerExtensions.RunSafe(() => CancelSearchAsync());

        private void btnExit_Clicked(object? sender, EventArgs e)
        {
            if (!IsDisposed)
            {
                Close();
            }
        }

        #endregion

        #region Public / Core Logic

        /// <summary>
        /// Buttons are wired and auto-hidden first, then permissions are applied, so the permission
        /// checks win for the buttons they cover.
        /// </summary>
        private async Task InitializeFormAsync()
        {
            await InitializeButtonsAsync();
            ApplyPermissions();
        }

        private async Task InitializeButtonsAsync()
        {
            // Each toolbar event goes to a handler that, for async work, wraps the call in
            // RunSafe.
            toolbar.AddClicked += btnAdd_Clicked;
            toolbar.DeleteClicked += btnDelete_Clicked;
            toolbar.ViewClicked += btnView_Clicked;
            toolbar.EditClicked += btnEdit_Clicked;
            toolbar.RefreshClicked += btnRefresh_Clicked;
            toolbar.ToPDFClicked += btnToPDF_Clicked;
            toolbar.ToExcelClicked += btnToExcel_Clicked;
            toolbar.LiveSearchChanged += btnLiveSearch_Changed;
            toolbar.CancelSearchClicked += btnCancelSearch_Clicked;
            toolbar.ExitClicked += btnExit_Clicked;

            // Permissions are applied after this call. They therefore decide the final visibility
            // of the six buttons they cover.
            await toolbar.AutoHideUnusedButtonsAsync();
        }

        private void ApplyPermissions()
        {
            // Excel and PDF share the single Province.Export permission, so both buttons are shown
            // or hidden together.
            toolbar.BtnAdd.Visible = PermissionService.Check("Province.Add");
            toolbar.BtnDelete.Visible = PermissionService.Check("Province.Delete");
            toolbar.BtnView.Visible = PermissionService.Check("Province.View");
            toolbar.BtnEdit.Visible = PermissionService.Check("Province.Edit");
            toolbar.BtnToExcel.Visible = PermissionService.Check("Province.Export");
            toolbar.BtnToPDF.Visible = PermissionService.Check("Province.Export");
        }

        #endregion

        #region Private / Helper Logic

        private async Task AddProvinceAsync()
        {
            // Placeholder values for the new entity; Id 0 leaves the key for the database to
            // assign on save. The dialog edits this same object before it is added below.
            var province = new Provinces { Name = "***بدون نام***", IsActive = true, Description = "", Id = 0 };
            using var form = new FrmProvince(province, _contextFactory, isNew: true);

            if (await FormDialogHelper.ShowDialogAsync(form, this) == DialogResult.OK)
            {
                try
                {
                    await using var db = await _contextFactory.CreateDbContextAsync();

                    // Provinces.Code is required and unique, and the province form has no code box: the new province takes the next number.
                    province.Code = ((await db.Provinces.Select(p => p.Code).ToListAsync()).Select(c => long.TryParse(c, out var n) ? n : 0).DefaultIfEmpty(0).Max() + 1).ToString();
                    db.Provinces.Add(province);
                    await db.SaveChangesAsync();

                    if (!IsDisposed)
                    {
                        await LoadDataAsync();
                    }
                }
                catch (Exception ex)
                {
                    // The inner exception usually holds the database's own message for a failed
                    // insert, so it is preferred when present.
                    var msg = ex.InnerException?.Message ?? ex.Message;
                    AppLogger.LogError(ex);
                    if (!IsDisposed)
                    {
                        CustomMessageBox.Show($"خطا در ثبت:{msg}", Caption.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        private async Task DeleteSelectedAsync()
        {
            // Only the current row counts, not the set of selected rows.
            if (dgvList.CurrentRow is null || dgvList.CurrentRow.DataBoundItem is null) return;

            object? row = dgvList.CurrentRow.DataBoundItem;
            if (row == null) return;

            // Id is read by reflection because the grid rows are anonymous objects built in
            // LoadDataAsync.
            long? Id = (long?)row.GetType().GetProperty("Id")!.GetValue(row);
            if (!Id.HasValue || Id <= 0) return;

            await using var db = await _contextFactory.CreateDbContextAsync();

            // Looked up again in a new context, so a province removed since the last load is
            // silently ignored.
            var province = await db.Provinces.FirstOrDefaultAsync(p => p.Id == Id.Value);
            if (province is not null)
            {
                await DeleteProvinceAsync(db, province);
            }
        }

        private async Task DeleteProvinceAsync(DBContext db, Provinces province)
        {
            // Nothing is touched in the database unless the user confirms.
            if (!DialogHelper.ShowQuestion(
            $"آیا از حذف '{province.Name}' اطمینان دارید؟",
            Caption.Confirm)) return;

            try
            {
                // Re-reads the row in the same context just before deleting, in case it has gone
                // since the caller's lookup.
                var existing = await db.Provinces.FirstOrDefaultAsync(p => p.Id == province.Id);
                if (existing is null)
                {
                    if (!IsDisposed)
                    {
                        CustomMessageBox.Show(Message.SelectProvince, Caption.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return;
                }

                // A province still referenced by any person is refused with a message rather than
                // left to fail on save.
                bool hasPersons = await db.Persons.AnyAsync(p => p.ProvinceId == existing.Id);
                if (hasPersons)
                {
                    if (!IsDisposed)
                    {
                        CustomMessageBox.Show(Message.CantDeleteProvince, Caption.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return;
                }

                // The row with Id 1 is never deleted; this check runs after the persons check, so
                // a referenced Id 1 reports the persons message instead.
                if (existing.Id == 1)
                {
                    if (!IsDisposed)
                    {
                        CustomMessageBox.Show(Message.DefaultProvinceError, Caption.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    return;
                }

                db.Provinces.Remove(existing);
                await db.SaveChangesAsync();

                if (!IsDisposed)
                {
                    // The grid is reloaded before the success message is shown.
                    await LoadDataAsync();
                    CustomMessageBox.Show(Message.Deleted, Caption.Confirm, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (DbUpdateException ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(Message.AssociationError,
                        Caption.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                {
                    CustomMessageBox.Show($"خطا در حذف:{ex.Message}",
                        Caption.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private async Task ViewSelectedAsync()
        {
            if (dgvList.CurrentRow is null || dgvList.CurrentRow.DataBoundItem is null) return;

            object? row = dgvList.CurrentRow.DataBoundItem;
            if (row == null) return;

            // Unlike the delete path, this cast assumes Id is non-null.
            long Id = (long)row.GetType().GetProperty("Id")!.GetValue(row)!;
            if (Id <= 0) return;

            await using var db = await _contextFactory.CreateDbContextAsync();

            var province = await db.Provinces.FirstOrDefaultAsync(p => p.Id == Id);
            if (province is not null && !IsDisposed)
            {
                // Opened read-only, so the lookup context is used only to fetch the entity and is
                // never saved.
                using var form = new FrmProvince(province, _contextFactory, isNew: false, isReadOnly: true);
                await form.ShowAsync(this);
            }
        }

        private async Task EditSelectedAsync()
        {
            if (dgvList.CurrentRow is null || dgvList.CurrentRow.DataBoundItem is null) return;

            object? row = dgvList.CurrentRow.DataBoundItem;
            if (row == null) return;

            long Id = (long)row.GetType().GetProperty("Id")!.GetValue(row)!;
            if (Id <= 0) return;

            await using var db = await _contextFactory.CreateDbContextAsync();

            // The entity stays tracked by db, so edits the dialog makes to it are written when
            // EditProvinceAsync calls SaveChanges on the same context.
            var province = await db.Provinces.FirstOrDefaultAsync(p => p.Id == Id);
            if (province is not null)
            {
                await EditProvinceAsync(db, province);
            }
        }

        private async Task LiveSearchAsync()
        {
            // Ignores text changes made by CancelSearchAsync or RefreshBtnClickLogicAsync, which
            // call LoadDataAsync themselves.
            if (_isSyncingSearch) return;

            _keyboardCts?.Cancel();
            _keyboardCts?.Dispose();
            _keyboardCts = new CancellationTokenSource();
            var token = _keyboardCts.Token;

            try
            {
                // Waits 300 ms; any keystroke in that time cancels this wait, so a burst of typing
                // causes a single reload.
                await Task.Delay(300, token);
                token.ThrowIfCancellationRequested();
                await LoadDataAsync();
            }
            catch (OperationCanceledException)
            {
            }
        }

        private async Task CancelSearchAsync()
        {
            try
            {
                // The finally block resets the flag even if setting the text throws, so later
                // typing still triggers searches.
                _isSyncingSearch = true;
                toolbar.TxtLiveSearch.Text = string.Empty;
            }
            finally
            {
                _isSyncingSearch = false;
            }

            await LoadDataAsync();
        }

        /// <summary>
        /// With searchText null, the current search box text is used, which is how every caller in
        /// this form invokes it.
        /// </summary>
        private async Task LoadDataAsync(string? searchText = null)
        {
            // Cancels any load still in flight so its results cannot overwrite the grid after this
            // newer one.
            _searchCts?.Cancel();
            _searchCts?.Dispose();
            _searchCts = new CancellationTokenSource();
            var cancellationToken = _searchCts.Token;
            searchText ??= toolbar.TxtLiveSearch.Text;

            if (!IsDisposed)
            {
                // Disabling the grid blocks exports and row actions against stale rows while the
                // query runs.
                dgvList.Enabled = false;
                dgvList.DataSource = null;
            }

            try
            {
                await using var _context = await _contextFactory.CreateDbContextAsync(cancellationToken);

                IQueryable<Provinces> query = _context.Provinces.AsQueryable();

                if (!string.IsNullOrWhiteSpace(searchText))
                {
                    // Applies the filter to both Name and Description in the query; blank or
                    // whitespace-only text returns all provinces.
                    query = query.Where(x =>
                        x.Name.Contains(searchText) ||
                        x.Description.Contains(searchText));
                }

                cancellationToken.ThrowIfCancellationRequested();

                // Sorted by Id, so the row numbers below follow Id order and not the grid's later
                // user sort.
                var province = await query
                .OrderBy(x => x.Id)
                .ToListAsync(cancellationToken);

                cancellationToken.ThrowIfCancellationRequested();

                if (!IsDisposed)
                {
                    // Rows are anonymous objects with a 1-based RowNumber; each property name
                    // matches a column's DataPropertyName set in InitializeDataGridView.
                    var sortableList = new SortableBindingList<object>(province
                        .Select((x, index) => new
                        {
                            RowNumber = index + 1,
                            x.Code,
                            x.Name,
                            x.Description,
                            x.IsActive,
                            x.Id, // Used for tag and retrieval by row index
                        })
                        .ToList());
                    // Each step rechecks IsDisposed because the form can close between the await
                    // above and these lines.
                    if (!IsDisposed) dgvList.DataSource = sortableList;
                    if (!IsDisposed) ThemeManager.SetupAlternatingRows(dgvList, CurrentTheme);
                    if (!IsDisposed) dgvList.ClearSelection();
                }
            }
            catch (OperationCanceledException)
            {
                // New search triggered — swallow, main flow handles UI
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                {
                    CustomMessageBox.Show($"خطا در بارگذاری:{ex.Message}",
                        Caption.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                // Re-enabled on success, failure and cancellation alike, so the grid never stays
                // locked.
                if (!IsDisposed) dgvList.Enabled = true;
            }

        }

        private async Task RefreshBtnClickLogicAsync()
        {
            // Suppresses the live-search handler while the box is cleared; the list is then
            // reloaded once with no filter.
            _isSyncingSearch = true;
            try
            {
                toolbar.TxtLiveSearch.Text = string.Empty;
            }
            finally
            {
                _isSyncingSearch = false;
            }

            await LoadDataAsync();
        }

        private void InitializeDataGridView()
        {
            // The Id column is registered as hidden, yet the bound Id value stays available for
            // the row actions.
            dgvList.PermanentlyHiddenColumns.Add("Id");
            dgvList.ShowTotals = false;

            dgvList.Columns.Clear();
            // Stops the grid from adding extra columns for the anonymous row properties.
            dgvList.AutoGenerateColumns = false;
            dgvList.AllowUserToAddRows = false;
            dgvList.ReadOnly = true;
            dgvList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Every width here is positive, so Visible = Width > 0 makes each column visible at
            // creation.
            foreach (var colConfig in new[]
            {
                new { Name = "RowNumber", Header = Caption.Row, Width = 50, Type = "int" },
                new { Name = "Code", Header = Caption.Code, Width = 60, Type = "string" },
                new { Name = "Name", Header = Caption.ProvinceName, Width = 150, Type = "string" },
                new { Name = "Description", Header = Caption.Description, Width = 350, Type = "string" },
                new { Name = "IsActive", Header = Caption.IsActive, Width = 50, Type = "bool" },
                new { Name = "Id", Header = Caption.Id, Width = 50, Type = "long" }
            })
            {
                // IsActive is the only column shown as a checkbox; the rest are text columns.
                if (colConfig.Name == "IsActive")
                {
                    DataGridViewCheckBoxColumn col = new()
                    {
                        Name = colConfig.Name,
                        HeaderText = colConfig.Header,
                        Width = colConfig.Width,
                        DataPropertyName = colConfig.Name,
                        Visible = colConfig.Width > 0
                    };
                    dgvList.Columns.Add(col);
                }
                else
                {
                    DataGridViewTextBoxColumn col = new()
                    {
                        Name = colConfig.Name,
                        HeaderText = colConfig.Header,
                        Width = colConfig.Width,
                        DataPropertyName = colConfig.Name,
                        Visible = colConfig.Width > 0
                    };
                    if (colConfig.Type == "int" || colConfig.Type == "long")
                    {
                        // Whole-number columns are formatted with G29 under the invariant culture,
                        // so the numbers do not depend on the user's locale.
                        col.DefaultCellStyle.Format = "G29";
                        col.DefaultCellStyle.FormatProvider = System.Globalization.CultureInfo.InvariantCulture;
                    }

                    dgvList.Columns.Add(col);
                }
            }

        }

        /// <summary>
        /// Opens the province form for editing and refreshes the list if saved successfully.
        /// </summary>
        private async Task EditProvinceAsync(DBContext db, Provinces province)
        {
            using var form = new FrmProvince(province, _contextFactory);

            if (await FormDialogHelper.ShowDialogAsync(form, this) == DialogResult.OK)
            {
                try
                {
                    // Saves changes the dialog made to the entity tracked by db; nothing reloads
                    // from the database if the dialog is cancelled.
                    await db.SaveChangesAsync();

                    if (!IsDisposed)
                    {
                        await LoadDataAsync();
                    }
                }
                catch (Exception ex)
                {
                    AppLogger.LogError(ex);
                    if (!IsDisposed)
                    {
                        CustomMessageBox.Show($"خطا در بروزرسانی:{ex.Message}",
                            Caption.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }
        #endregion
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // Cancels pending loads and debounce waits so their continuations stop after the
                // form closes; any error here is ignored so closing always proceeds.
                _searchCts?.Cancel();
                _searchCts?.Dispose();
                _searchCts = null;
                _keyboardCts?.Cancel();
                _keyboardCts?.Dispose();
                _keyboardCts = null;
            }
            catch { }
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            // components holds designer-created parts; the grid and toolbar are released by the
            // base class through Controls.
            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            dgvList = new DataGridViewTotals();
            toolbar = new BaseToolbar();
            ((System.ComponentModel.ISupportInitialize)dgvList).BeginInit();
            SuspendLayout();
            // 
            // dgvDrug
            // 
            dgvList.AllowUserToAddRows = false;
            dgvList.AllowUserToOrderColumns = true;
            dgvList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgvList.BackgroundColor = Color.FromArgb(127, 179, 201);
            dgvList.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle1.Font = new Font("Vazirmatn FD", 10F, FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = Color.White;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dgvList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dgvList.ColumnHeadersHeight = 32;
            dgvList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new Font("Vazirmatn", 9.2F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = Color.White;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            dgvList.DefaultCellStyle = dataGridViewCellStyle2;
            dgvList.EnableHeadersVisualStyles = false;
            dgvList.Font = new Font("Vazirmatn", 9.2F);
            dgvList.Location = new Point(0, 32);
            dgvList.Name = "dgvDrug";
            dgvList.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new Font("Vazirmatn", 9.2F);
            dataGridViewCellStyle3.ForeColor = Color.White;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            dgvList.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dgvList.RowHeadersWidth = 20;
            dgvList.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgvList.Size = new Size(884, 430);
            dgvList.TabIndex = 13;
            dgvList.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            dgvList.TotalRowFont = new Font("Vazirmatn", 9.2F);
            dgvList.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            dgvList.TotalRowHeight = 25;
            // 
            // toolbar
            // 
            toolbar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            toolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            toolbar.BackColor = Color.FromArgb(232, 240, 242);
            toolbar.Font = new Font("Vazirmatn", 9.2F);
            toolbar.ForeColor = Color.FromArgb(26, 46, 53);
            toolbar.Location = new Point(0, -1);
            toolbar.Margin = new Padding(0);
            toolbar.MinimumSize = new Size(500, 30);
            toolbar.Name = "btn";
            toolbar.RightToLeft = RightToLeft.Yes;
            toolbar.Size = new Size(884, 30);
            toolbar.TabIndex = 14;
            // 
            // FrmProvinceList
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(884, 461);
            Controls.Add(toolbar);
            Controls.Add(dgvList);
            MinimumFormSize = new Size(900, 500);
            MinimumSize = new Size(900, 500);
            Name = "FrmProvinceList";
            Text = "لیست استان";
            ((System.ComponentModel.ISupportInitialize)dgvList).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
