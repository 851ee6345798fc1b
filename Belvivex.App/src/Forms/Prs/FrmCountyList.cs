/*
 * Shows counties with their province names in a read-only grid and lets the user add, view, edit,
 * delete, search and export them through the toolbar. The constructor wires toolbar events and
 * permissions, and the Load handler builds the grid columns before the first LoadDataAsync. Every
 * reload runs through LoadDataAsync, which uses a fresh DbContext from the factory and a
 * cancellation source that replaces the previous one, so only the newest load fills the grid. Live
 * search is debounced by ApplyFilterAsync, and the add, edit and delete paths each reload the grid
 * after a successful save.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models; 
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Dtos;
using QuestPDF.Infrastructure;

namespace Belvivex.App.Forms.Prs
{
    /// <summary>
    /// List form for counties; each action opens its own DbContext from the injected factory
    /// instead of sharing one across the form.
    /// </summary>
    public class FrmCountyList : Common.BaseForm
    {
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// Owned by LoadDataAsync: each call cancels and replaces it, so an older load still
        /// running stops at its next cancellation check.
        /// </summary>
        private CancellationTokenSource _searchCts;
        /// <summary>
        /// Owned by ApplyFilterAsync for the live-search debounce; it is cancelled on every
        /// keystroke and when the form closes.
        /// </summary>
        private CancellationTokenSource _filterCts;
        /// <summary>
        /// Set only while RefreshGridAsync or CancelSearchAsync clears the search box; while it is
        /// true, ApplyFilterAsync returns at once.
        /// </summary>
        private bool _isFormClosing = false;
        private System.ComponentModel.IContainer components = null;
        private DataGridViewTotals dataGridView;
        private BaseToolbar dtpData;

        public FrmCountyList(IDbContextFactory<DBContext> dbContextFactory)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            // SetupDataProcessing wires the toolbar handlers and then applies the permission
            // checks; the Load event is hooked after this.
            this.RunWithHiddenLoading(SetupDataProcessing);
            this.Load += FrmMain_Load;
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            try
            {
                // The columns must exist before the first load, because AutoGenerateColumns is off
                // and rows bind only through each column's DataPropertyName.
                SetupDataGridViewColumns();
                // LoadDataAsync catches and reports its own errors, so this catch only sees
                // failures from building the columns.
                EventHandlerExtensions.RunSafe(() => LoadDataAsync());
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!this.IsDisposed)
                {
                    CustomMessageBox.Show("خطای بارگذاری: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        private async Task SetupDataProcessing()
        {
            // Button auto-hiding runs first, so the visibility that ApplyPermissions sets on the
            // five permission-checked buttons is the last one this code writes.
            await AutoToolsAction();
            ApplyPermissions();
        }
        private async Task AutoToolsAction()
        {
            dtpData.AddClicked += dtpData_AddClicked;
            dtpData.DeleteClicked += dtpData_DeleteClicked;
            dtpData.ViewClicked += dtpData_ViewClicked;
            dtpData.EditClicked += dtpData_EditClicked;
            dtpData.RefreshClicked += dtpData_RefreshClicked;
            dtpData.ToPDFClicked += dtpData_ToPDFClicked;
            dtpData.ToExcelClicked += dtpData_ToExcelClicked;
            dtpData.LiveSearchChanged += dtpData_LiveSearchChanged;
            dtpData.CancelSearchClicked += dtpData_CancelSearchClicked;
            dtpData.ExitClicked += dtpData_ExitClicked;
            await dtpData.AutoHideUnusedButtonsAsync();
        }

        private void ApplyPermissions()
        {
            // Each button's visibility comes from its own permission key; the refresh, PDF, search
            // and exit buttons are not checked here.
            dtpData.BtnAdd.Visible = Session.PermissionService.Check("CountyAdd");
            dtpData.BtnDelete.Visible = Session.PermissionService.Check("CountyDelete");
            dtpData.BtnView.Visible = Session.PermissionService.Check("CountyView");
            dtpData.BtnEdit.Visible = Session.PermissionService.Check("CountyEdit");
            dtpData.BtnToExcel.Visible = Session.PermissionService.Check("CountyExcel");
        }

        private void dtpData_AddClicked(object sender, EventArgs e) =>
            EventHandlerExtensions.RunSafe(dtpDataAddClickedAsync);

        private async Task dtpDataAddClickedAsync()
        {
            await AddCountyAsync().ConfigureAwait(false);
        }

        private void dtpData_DeleteClicked(object sender, EventArgs e) =>
            EventHandlerExtensions.RunSafe(dtpDataDeleteClickedAsync);

        private async Task dtpDataDeleteClickedAsync()
        {
            await DeleteCountyAsync().ConfigureAwait(false);
        }

        private void dtpData_ViewClicked(object sender, EventArgs e) =>
            EventHandlerExtensions.RunSafe(dtpDataViewClickedAsync);

        private async Task dtpDataViewClickedAsync()
        {
            await ViewCountyAsync().ConfigureAwait(false);
        }

        private void dtpData_EditClicked(object sender, EventArgs e) =>
            EventHandlerExtensions.RunSafe(dtpDataEditClickedAsync);

        private async Task dtpDataEditClickedAsync()
        {
            await EditCountyAsync().ConfigureAwait(false);
        }

        private void dtpData_RefreshClicked(object sender, EventArgs e) =>
            EventHandlerExtensions.RunSafe(dtpDataRefreshClickedAsync);

        private async Task dtpDataRefreshClickedAsync()
        {
            await RefreshGridAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// The PDF and Excel exports run synchronously and handle their own errors, so they skip
        /// RunSafe.
        /// </summary>
        private void dtpData_ToPDFClicked(object sender, EventArgs e) =>
            ExportToPdf();

        private void dtpData_ToExcelClicked(object sender, EventArgs e) =>
            ExportToExcel();

        private void dtpData_LiveSearchChanged(object sender, EventArgs e) =>
            EventHandlerExtensions.RunSafe(dtpDataLiveSearchChangedAsync);

        private async Task dtpDataLiveSearchChangedAsync()
        {
            await ApplyFilterAsync().ConfigureAwait(false);
        }

        private void dtpData_CancelSearchClicked(object sender, EventArgs e) =>
         EventHandlerExtensions.RunSafe(dtpDataCancelSearchClickedAsync);

        private async Task dtpDataCancelSearchClickedAsync()
        {
            await CancelSearchAsync().ConfigureAwait(false);
        }
        private void dtpData_ExitClicked(object sender, EventArgs e) => Close();

        private void ExportToPdf()
        {
            // The grid is disabled while LoadDataAsync runs, so an export asked for mid-load
            // returns without doing anything.
            if (!dataGridView.Enabled) return;
            try
            {
                // The QuestPDF license must be set before the first document is generated.
                QuestPDF.Settings.License = LicenseType.Community;
                QuestPdfExportHelper.ExportToPdf(dataGridView, "گزارش شهرستان‌ها", true);
            }
            catch (Exception ex)
            {
                if (!this.IsDisposed)
                    CustomMessageBox.Show("خطا در ایجاد فایل PDF: " + ex.Message);
            }
        }

        private void ExportToExcel()
        {
            if (!dataGridView.Enabled) return;
            try
            {
                if (dataGridView.Rows.Count == 0)
                {
                    CustomMessageBox.Show("داده‌ای برای خروجی وجود ندارد.", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Slashes in the Persian date are turned into dashes so the date can be part of a
                // file name; the same text is used as the file name and as the second argument.
                string fileName = DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim() + "_لیست_شهرستان‌ها";
                ExcelExportHelper.ExportToExcel(dataGridView, fileName + ".xlsx", fileName);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!this.IsDisposed)
                    CustomMessageBox.Show("خطا در ایجاد فایل اکسل: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private async Task DeleteCountyAsync()
        {
            // The grid rows are anonymous objects built in LoadDataAsync, so the Id is read by
            // reflection; a missing row, a missing Id or an Id that is not a positive long ends
            // the delete silently.
            if (dataGridView.CurrentRow?.DataBoundItem is not { } row) return;

            var idValue = row.GetType().GetProperty("Id")?.GetValue(row);
            if (!(idValue is long currentId && currentId > 0)) return;

            await using var db = await _dbContextFactory.CreateDbContextAsync();

            var county = await db.Counties
                .FirstOrDefaultAsync(c => c.Id == currentId);

            if (county == null) return;

            // The context created here is passed on, and the delete check and removal run on it
            // before it is disposed.
            await ConfirmAndDeleteCountyAsync(db, county);
        }

        private async Task ConfirmAndDeleteCountyAsync(DBContext db, Counties selectedCounty)
        {
            if (!DialogHelper.ShowQuestion("آیا از حذف شهرستان «" + selectedCounty.Name + "» اطمینان دارید؟", "تایید حذف"))
                return;

            try
            {
                // The county is fetched again by Id after the confirmation, so a row deleted
                // elsewhere while the dialog was open gets the not-found message.
                var county = await db.Counties
                    .FirstOrDefaultAsync(c => c.Id == selectedCounty.Id);

                if (county == null)
                {
                    if (!this.IsDisposed)
                        CustomMessageBox.Show("شهرستان موردنظر یافت نشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // A county that any person references is refused before removal; other references
                // that the database enforces surface as the DbUpdateException below.
                bool hasPersons = await db.Persons
                    .AnyAsync(p => p.CountyId == county.Id);

                if (hasPersons)
                {
                    if (!this.IsDisposed)
                        CustomMessageBox.Show("امکان حذف این شهرستان وجود ندارد، زیرا برای آن هنوز شخصی ثبت شده است.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Id 1 is refused with the default-record message; this check comes after the
                // persons check, so a referenced Id 1 shows the persons message instead.
                if (county.Id == 1)
                {
                    if (!this.IsDisposed)
                        CustomMessageBox.Show("رکورد پیش‌فرض «(خالی)» را نمی‌توان حذف کرد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                db.Counties.Remove(county);
                await db.SaveChangesAsync();

                if (!this.IsDisposed)
                {
                    // The grid is reloaded before the success message appears, so the deleted row
                    // is already gone when the user sees it.
                    await LoadDataAsync();
                    CustomMessageBox.Show("شهرستان با موفقیت حذف شد.", "عملیات موفق", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (DbUpdateException ex)
            {
                if (!this.IsDisposed)
                    CustomMessageBox.Show("این شهرستان به دلیل ثبت اطلاعاتی در بخش‌های دیگر برنامه، قابل حذف نمی باشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                AppLogger.LogError(ex);
            }
            catch (Exception ex)
            {
                if (!this.IsDisposed)
                    CustomMessageBox.Show("خطا در حذف شهرستان: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                AppLogger.LogError(ex);
            }
        }

        private async Task EditCountyAsync()
        {
            if (dataGridView.CurrentRow?.DataBoundItem is not { } row) return;
            // Same selection and Id rules as DeleteCountyAsync: no row or a non-positive Id ends
            // the edit silently.
            var idValue = row.GetType().GetProperty("Id")?.GetValue(row);
            if (!(idValue is long currentId && currentId > 0)) return;

            await using var db = await _dbContextFactory.CreateDbContextAsync();

            // Province is included because its Id is read next; without the Include,
            // county.Province would not be loaded.
            var county = await db.Counties
                .Include(c => c.Province)
                .FirstOrDefaultAsync(c => c.Id == currentId);

            if (county == null) return;

            // ذخیره مقدار ProvinceId فعلی قبل از باز کردن فرم
            long currentProvinceId = county.Province.Id;

            // The context stays alive through the dialog so that EditCountyCoreAsync can save the
            // tracked county on it.
            await EditCountyCoreAsync(db, county, currentProvinceId);
        }

        private async Task EditCountyCoreAsync(DBContext db, Counties county, long provinceId)
        {
            using var frm = new FrmCounty(county, _dbContextFactory, false, false, provinceId);
            // Only an OK result saves: SaveChangesAsync writes whatever changes this context
            // tracks on the county loaded by EditCountyAsync, and any other result discards them
            // with the context.
            if (await frm.ShowDialogAsync(this) == DialogResult.OK)
            {
                try
                {
                    await db.SaveChangesAsync();
                    if (!this.IsDisposed) await LoadDataAsync();
                }
                catch (Exception ex)
                {
                    if (!this.IsDisposed)
                        CustomMessageBox.Show("خطا در ذخیره اطلاعات: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    AppLogger.LogError(ex);
                }
            }
        }

        private async Task ViewCountyAsync()
        {
            if (dataGridView.CurrentRow?.DataBoundItem is not { } row) return;
            var idValue = row.GetType().GetProperty("Id")?.GetValue(row);
            if (!(idValue is long currentId && currentId > 0)) return;

            await using var db = await _dbContextFactory.CreateDbContextAsync();

            var county = await db.Counties
                .Include(c => c.Province)
                .FirstOrDefaultAsync(c => c.Id == currentId);

            // Viewing also stops if the form was disposed during the query, since the dialog needs
            // this form as its owner.
            if (county == null || this.IsDisposed) return;

            // ذخیره مقدار ProvinceId فعلی قبل از باز کردن فرم
            long currentProvinceId = county.Province.Id;

            // The fourth argument is true here, while the edit and add paths pass false.
            using var frm = new FrmCounty(county, _dbContextFactory, false, true, currentProvinceId);
            await frm.ShowAsync(this);
        }

        private async Task AddCountyAsync()
        {
            // A selected row's county's province becomes the province passed to the new-county
            // form. With an empty grid or no selection, the form opens with no province and its
            // province button sets it.
            long provinceId = 0;
            // This context both looks up the selected county and later saves the new one, so it
            // stays open through the dialog.
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            if (dataGridView.CurrentRow?.DataBoundItem is { } row && row.GetType().GetProperty("Id")?.GetValue(row) is long currentId && currentId > 0)
            {
                var selectedCounty = await db.Counties
                    .Include(c => c.Province)
                    .FirstOrDefaultAsync(c => c.Id == currentId);

                // A selected row whose county no longer exists ends the add without opening the
                // form.
                if (selectedCounty == null) return;

                provinceId = selectedCounty.Province.Id;
            }

            // Id 0 leaves the key to the database when the entity is added.
            var newCounty = new Counties
            {
                Name = "",
                IsActive = true,
                Description = "",
                Id = 0
            };

            using var frm = new FrmCounty(newCounty, _dbContextFactory, true, false, provinceId);
            if (await frm.ShowDialogAsync(this) == DialogResult.OK)
            {
                try
                {
                    // Counties.Code is required and unique, and the county form has no code box: the new county takes the next number.
                    newCounty.Code = ((await db.Counties.Select(c => c.Code).ToListAsync()).Select(c => long.TryParse(c, out var n) ? n : 0).DefaultIfEmpty(0).Max() + 1).ToString();
                    db.Counties.Add(newCounty);
                    await db.SaveChangesAsync();
                    if (!this.IsDisposed) await LoadDataAsync();
                }
                catch (Exception ex)
                {
                    // SaveChanges failures often wrap the database error, so the inner message is
                    // shown when there is one.
                    var message = ex.InnerException?.Message ?? ex.Message;
                    if (!this.IsDisposed)
                        CustomMessageBox.Show("خطا در ذخیره اطلاعات: " + message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    AppLogger.LogError(ex);
                }
            }
        }

        private void SetupDataGridViewColumns()
        {
            // Id is kept out of view permanently but still bound, because delete, edit and view
            // read it from the row.
            dataGridView.PermanentlyHiddenColumns.Add("Id");
            dataGridView.ShowTotals = false;
            dataGridView.Columns.Clear();
            dataGridView.AutoGenerateColumns = false;
            dataGridView.AllowUserToAddRows = false;
            dataGridView.ReadOnly = true;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Each tuple is the bound property, the header, the width and a type tag; a width of 0
            // produces a hidden column.
            var columns = new[]
            {
           ("Code", "کد", 50, "Number"),
           ("ProvinceName", "استان", 60, "Text"),
           ("Name", "شهرستان", 150, "Text"),
           ("Description", "توضیحات", 150, "Text"),
           ("Area", "مساحت", 350, "Text"),
           ("IsActive", "وضعیت", 50, "Check"),
           ("Id", "شماره شناسایی", 0, "Hidden") // ستون Id با عرض صفر
           };

            foreach (var (name, header, width, type) in columns)
            {
                // IsActive gets a checkbox column so the bool shows as a tick; every other entry
                // becomes a text column.
                if (name == "IsActive")
                {
                    dataGridView.Columns.Add(new DataGridViewCheckBoxColumn
                    {
                        Name = name,
                        HeaderText = header,
                        Width = width,
                        DataPropertyName = name,
                        Visible = width > 0 // ستون با عرض صفر Visible=false می‌شود
                    });
                }
                else
                {
                    var column = new DataGridViewTextBoxColumn
                    {
                        Name = name,
                        HeaderText = header,
                        Width = Math.Max(width, 5), // a hidden (0) column at the grid's minimum width
                        DataPropertyName = name,
                        Visible = width > 0 // ستون با عرض صفر Visible=false می‌شود
                    };
                    // Only the "Numeric" and "Currency" tags get thousands formatting with the
                    // invariant culture.
                    if (type == "Numeric" || type == "Currency")
                    {
                        column.DefaultCellStyle.Format = "N0";
                        column.DefaultCellStyle.FormatProvider = CultureInfo.InvariantCulture;
                    }

                    dataGridView.Columns.Add(column);
                }
            }
        }

        private async Task LoadDataAsync(string? searchText = null)
        {

            try
            {
                // The previous load's source is cancelled before it is replaced, so a slower
                // earlier query cannot overwrite the grid after a newer one starts.
                _searchCts?.Cancel();
                _searchCts?.Dispose();
                _searchCts = new CancellationTokenSource();
                var cancellationToken = _searchCts.Token;

                // With no argument, the current search box text is used, so every reload,
                // including those after add, edit and delete, keeps the active filter.
                searchText ??= dtpData.TxtLiveSearch.Text;
                // Disabling and unbinding the grid blocks exports and row actions until the
                // finally block enables it again.
                if (!this.IsDisposed) { dataGridView.Enabled = false; dataGridView.DataSource = null; }

                await using var db = await _dbContextFactory.CreateDbContextAsync(cancellationToken);
                IQueryable<Counties> query = db.Counties
                    .Include(c => c.Province);

                // Whitespace-only search text counts as empty and returns every county.
                if (!string.IsNullOrWhiteSpace(searchText))
                    query = query.Where(c => c.Name.Contains(searchText) || c.Description.Contains(searchText));

                cancellationToken.ThrowIfCancellationRequested();

                // Sorting by province name and then by county name fixes the row order that Radif
                // numbers.
                query = query
                    .OrderBy(c => c.Province.Name)
                    .ThenBy(c => c.Name);

                var countylist = await query.ToListAsync(cancellationToken);
                cancellationToken.ThrowIfCancellationRequested();

                if (!this.IsDisposed)
                {
                    // Radif numbers the sorted rows from 1; with three counties the rows get 1, 2
                    // and 3.
                    var data = new SortableBindingList<object>(
                        countylist.Select((c, index) => new
                        {
                            Radif = index + 1,
                            Code = c.Code,
                            Name = c.Name,
                            ProvinceName = c.Province.Name,
                            Description = c.Description,
                            IsActive = c.IsActive,
                            Id = c.Id
                        }).ToList()
                    );

                    // The form can be disposed while the list is being built, so the check is
                    // repeated right before binding.
                    if (!this.IsDisposed)
                    {
                        dataGridView.DataSource = data;
                        ThemeManager.SetupAlternatingRows(dataGridView, CurrentTheme);
                        dataGridView.ClearSelection();
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // This is an expected exception when a search is cancelled.
            }
            catch (Exception ex)
            {
                if (!this.IsDisposed)
                    CustomMessageBox.Show("خطا در بارگیری شهرستان‌ها: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                AppLogger.LogError(ex);
            }
            finally
            {
                // This also runs after a cancellation, so a grid disabled by a superseded load is
                // not left disabled.
                if (!this.IsDisposed) dataGridView.Enabled = true;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // Both sources are cancelled so that any pending load or debounce stops; setting
                // them to null makes later Cancel calls do nothing.
                _searchCts?.Cancel();
                _searchCts?.Dispose();
                _searchCts = null;
                _filterCts?.Cancel();
                _filterCts?.Dispose();
                _filterCts = null;
            }
            catch { }
            base.OnFormClosing(e);
        }

        private async Task ApplyFilterAsync()
        {
            if (_isFormClosing) return;
            // Each call cancels the previous delay, so only the last change in a burst reaches
            // LoadDataAsync; three keystrokes 100 ms apart start one load, 300 ms after the last
            // one.
            _filterCts?.Cancel();
            _filterCts?.Dispose();
            _filterCts = new CancellationTokenSource();
            var cancellationToken = _filterCts.Token;
            try
            {
                await Task.Delay(300, cancellationToken);
                cancellationToken.ThrowIfCancellationRequested();

                // No text is passed, so LoadDataAsync reads the search box as it is when the delay
                // ends.
                await LoadDataAsync();
            }
            catch (OperationCanceledException)
            {
                // Expected exception for cancelled operations
            }
        }

        private async Task RefreshGridAsync()
        {
            // The flag is set only around the clear and reset in finally, so a live-search change
            // raised during the clear starts no debounced load; the direct load below then runs
            // with the empty text.
            _isFormClosing = true;
            try { dtpData.TxtLiveSearch.Text = string.Empty; } finally { _isFormClosing = false; }
            await LoadDataAsync();
        }

        private async Task CancelSearchAsync()
        {
            // Same clear-and-reload steps as RefreshGridAsync, so cancelling a search shows the
            // unfiltered list at once.
            _isFormClosing = true;
            try { dtpData.TxtLiveSearch.Text = string.Empty; } finally { _isFormClosing = false; }
            await LoadDataAsync();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid and the toolbar with fixed fonts, colors and right-to-left layout; the
        /// grid sits at y 32 below the 30-pixel-high toolbar, and both are anchored to stretch with
        /// the form.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            dataGridView = new DataGridViewTotals();
            dtpData = new BaseToolbar();
            ((System.ComponentModel.ISupportInitialize)dataGridView).BeginInit();
            SuspendLayout();
            // 
            // dataGridView
            // 
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToOrderColumns = true;
            dataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGridView.BackgroundColor = System.Drawing.Color.FromArgb(127, 179, 201);
            dataGridView.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("B Koodak", 10F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dataGridView.ColumnHeadersHeight = 32;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("B Mitra", 9.2F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            dataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            dataGridView.EnableHeadersVisualStyles = false;
            dataGridView.Font = new System.Drawing.Font("B Mitra", 9.2F);
            dataGridView.Location = new System.Drawing.Point(0, 32);
            dataGridView.Name = "dataGridView";
            dataGridView.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("B Mitra", 9.2F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            dataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dataGridView.RowHeadersWidth = 20;
            dataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridView.Size = new System.Drawing.Size(884, 430);
            dataGridView.TabIndex = 13;
            dataGridView.TotalRowBackColor = System.Drawing.Color.FromArgb(106, 168, 177);
            dataGridView.TotalRowFont = new System.Drawing.Font("B Mitra", 9.2F);
            dataGridView.TotalRowForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridView.TotalRowHeight = 25;
            // 
            // dtpData
            // 
            dtpData.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            dtpData.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dtpData.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            dtpData.Font = new System.Drawing.Font("B Mitra", 9.2F);
            dtpData.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dtpData.Location = new System.Drawing.Point(0, -1);
            dtpData.Margin = new Padding(0);
            dtpData.MinimumSize = new System.Drawing.Size(500, 30);
            dtpData.Name = "toolbar";
            dtpData.RightToLeft = RightToLeft.Yes;
            dtpData.Size = new System.Drawing.Size(884, 30);
            dtpData.TabIndex = 14;
            // 
            // FrmCountyList
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(884, 461);
            Controls.Add(dtpData);
            Controls.Add(dataGridView);
            MinimumFormSize = new System.Drawing.Size(900, 500);
            MinimumSize = new System.Drawing.Size(900, 500);
            Name = "FrmCountyList";
            Text = "لیست شهرستان‌ها";
            ((System.ComponentModel.ISupportInitialize)dataGridView).EndInit();
            ResumeLayout(false);
        }
    }
}
