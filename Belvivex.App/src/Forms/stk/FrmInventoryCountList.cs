/*
 * Shows inventory count documents for the session's company and fiscal year in a read-only grid,
 * filtered by a Persian date range from the toolbar and by a debounced live search. The
 * constructor hands FrmLoadAsync to RunWithHiddenLoading to set default dates, wire toolbar events
 * and apply permissions. The Load event then builds the grid columns and runs the first load.
 * FilteringDataForDataGridAsync is the single path that fills the grid: date changes, searches,
 * refreshes, successful deletes and the closing of add or edit forms all call it, and each call
 * cancels the previous one through _loadDataCts. Row actions read the record id from the hidden Id
 * column of the current row and pass it to the document form, the report service or the delete
 * logic.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Forms;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.PrintModule.Utilities;
using Belvivex.App.Services.ops;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;

namespace Belvivex.App.Forms.stk
{
    /// <summary>
    /// this.Name, set in InitializeComponent, is passed as the table name to the custom fields
    /// service and as the report key to the report service, so changing it changes which custom
    /// fields and reports are found.
    /// </summary>
    public class FrmInventoryCountList : BaseForm
    {
        /// <summary>
        /// Each load and delete creates its own context from this factory and disposes it when the
        /// method ends, so no context outlives a single operation.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IReportService _reportService;
        private readonly ICustomFieldsService _customFieldsService;

        // Filter State
        private string _activeLiveSearchString = string.Empty;
        /// <summary>
        /// Record id of the row last right-clicked, written by dataGridView_CellMouseDown; it keeps
        /// its previous value when the clicked row's Id cell cannot be parsed.
        /// </summary>
        private long _selectedRecordId = 0;

        // Cancellation Token Sources
        private CancellationTokenSource? _loadDataCts;
        /// <summary>
        /// Debounce token for live search: each text change cancels and disposes the previous
        /// source, so only the last pending delay survives.
        /// </summary>
        private CancellationTokenSource? _searchCts;
        /// <summary>
        /// Raised while the code itself clears the search box, so OnLiveSearchTextChangedAsync
        /// ignores the text change that clearing raises and the explicit reload is not doubled.
        /// </summary>
        private bool _isResettingSearch = false;

        /// <summary>
        /// Owns the context menu and tooltip, which are disposed with it in Dispose.
        /// </summary>
        private IContainer components = null!;
        private DataGridViewTotals dataGridView = null!;
        private ContextMenuStrip contextMenu = null!;
        private ToolStripMenuItem viewDetailsMenuItem = null!;
        private ToolTip toolTip = null!;
        private BaseToolbar toolbar = null!;
        private Panel panelTop = null!;

        /// <summary>
        /// The report service and context factory are also handed on to the print selector dialog.
        /// </summary>
        public FrmInventoryCountList(IDbContextFactory<DBContext> dbContextFactory, IReportService reportService, ICustomFieldsService customFieldsService)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            _reportService = reportService;
            _customFieldsService = customFieldsService;

            // FrmLoadAsync is handed to RunWithHiddenLoading during construction, while column
            // setup and the first data load are left to the Load handler subscribed next.
            this.RunWithHiddenLoading(async () => await FrmLoadAsync());
            this.Load += FrmInventoryCountList_Load;
        }

        private void FrmInventoryCountList_Load(object? sender, EventArgs e)
        {
            try
            {
                // Columns come from LoadGridSettingsAsync and rows from
                // FilteringDataForDataGridAsync; with AutoGenerateColumns off the grid binds by
                // DataPropertyName, so rows only show under columns whose names match the
                // projected property names.
                EventHandlerExtensions.RunSafe(async () => await LoadGridSettingsAsync());
                EventHandlerExtensions.RunSafe(async () => await FilteringDataForDataGridAsync());
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                {
                    CustomMessageBox.Show("خطا در فرود" + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private async Task FrmLoadAsync()
        {
            try
            {
                string dateString = DateTimeHelper.ToPersianDate(DateTime.Now);
                // Keeps the first eight characters of today's Persian date and appends "01"; with
                // a four-digit year, a two-digit month and slash separators, that is the first day
                // of the current month. The end date defaults to the session's fiscal year end.
                this.toolbar.TxtFromDate.Text = dateString[..8] + "01";
                this.toolbar.TxtToDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate);
                // Replaces the designer caption with the class name; this.Name, used for custom
                // fields and reports, is left unchanged.
                this.Text = this.GetType().Name;

                // Toolbar events are subscribed here exactly once; a second call would attach
                // every handler twice.
                await FrmLoad_CoreSettingAsync();
                ApplyToolbarPermissions();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "خطا در بارگذاری فرم لیست شمارش انبار");
                if (!this.IsDisposed && this.IsHandleCreated)
                {
                    DialogHelper.ShowError("خطا در بارگذاری فرم: " + ex.Message, "خطا");
                }
            }
        }


        /// <summary>
        /// Each button is shown only when the key built from the list form constant plus the action
        /// constant passes the check; export is gated on the print permission, and the profile view
        /// button is always hidden.
        /// </summary>
        private void ApplyToolbarPermissions()
        {
            this.toolbar.BtnAdd.Visible = Session.PermissionService.Check(GenericForms.ListInventoryCountForm + GenericForms.Add);
            this.toolbar.BtnDelete.Visible = Session.PermissionService.Check(GenericForms.ListInventoryCountForm + GenericForms.Delete);
            this.toolbar.BtnView.Visible = Session.PermissionService.Check(GenericForms.ListInventoryCountForm + GenericForms.View);
            this.toolbar.BtnEdit.Visible = Session.PermissionService.Check(GenericForms.ListInventoryCountForm + GenericForms.Edit);
            this.toolbar.BtnToExcel.Visible = Session.PermissionService.Check(GenericForms.ListInventoryCountForm + GenericForms.Print);
            this.toolbar.BtnProfileView.Visible = false;
        }

        /// <summary>
        /// Reloads the grid from the database, applies the live search and rebinds; the token is
        /// checked between stages, so a newer call stops an older one early.
        /// </summary>
        private async Task FilteringDataForDataGridAsync()
        {
            // Cancelling before replacing means that when a date change is followed by a search,
            // only the later load writes to the grid.
            _loadDataCts?.Cancel();
            var loadCts = new CancellationTokenSource();
            _loadDataCts = loadCts;
            var token = loadCts.Token;

            // The grid stays disabled and unbound for the whole load; the export and chart
            // handlers return early while it is disabled.
            if (!this.IsDisposed) { this.dataGridView.Enabled = false; this.dataGridView.DataSource = null; }
            FrmMain.ShowMarqueeProgress(true, "آماده‌سازی بارگذاری...");

            // Lets the UI thread process pending messages, so the marquee and the cleared grid can
            // paint before the date conversion and query begin.
            await Task.Yield();
            try
            {
                DateTime fromDate = DateTimeHelper.ToGregorianDate(this.toolbar.TxtFromDate.Text);
                DateTime toDate = DateTimeHelper.ToGregorianDate(this.toolbar.TxtToDate.Text);
                FrmMain.SetProgressStatus("در حال اتصال به پایگاه داده...");

                await using var context = await _dbContextFactory.CreateDbContextAsync(token);

                token.ThrowIfCancellationRequested();
                FrmMain.SetProgressStatus("در حال واکشی اطلاعات شمارش‌های انبار از دیتابیس...");
                // Filters by company, fiscal year and the inclusive date range in the database. It
                // projects only the needed columns, with empty strings for a missing warehouse or
                // user. It sorts newest date first, then highest DocNo first within a date.
                var sourceData = await context.InventoryCounts.AsNoTracking()
                    .Include(p => p.Warehouse)
                    .Include(p => p.InsertedByNavigation)
                    .Include(p => p.UpdatedByNavigation)
                    .Where(p => p.CompanyId == Session.Current.CompanyId &&
                               p.FiscalYearId == Session.Current.FiscalYearId &&
                               p.DocDate >= fromDate && p.DocDate <= toDate)
                    .Select(p => new
                    {
                        p.Id, p.DocNo, p.DocDate,
                        WarehouseName = p.Warehouse != null ? p.Warehouse.Name : "",
                        p.CalculatedInputAmount, p.CalculatedOutputAmount, p.Description, p.RecordStatusTypeId,
                        InsertedBy = p.InsertedByNavigation != null ? p.InsertedByNavigation.Name : "",
                        UpdatedBy = p.UpdatedByNavigation != null ? p.UpdatedByNavigation.Name : "",
                        p.InsertServerDateTime, p.UpdateServerDateTime,
                        p.WarehouseId, p.CustomField1, p.CustomField2, p.CustomField3
                    })
                    .OrderByDescending(p => p.DocDate).ThenByDescending(p => p.DocNo).ToListAsync(token);

                token.ThrowIfCancellationRequested();

                if (!this.IsDisposed)
                {
                    FrmMain.SetProgressStatus("در حال پردازش داده‌ها...");
                    // Status names are resolved in memory after the query has run, by mapping
                    // RecordStatusTypeId through the RecordStatus enum helper.
                    var reportData = sourceData.ToList().Select(p => new
                    {
                        p.Id, p.DocNo, p.DocDate,
                        p.WarehouseName, p.CalculatedInputAmount, p.CalculatedOutputAmount, p.Description,
                        RecordStatusTypeName = AppEnumHelper.GetName<AppEnums.RecordStatus>(p.RecordStatusTypeId),
                        p.InsertedBy, p.UpdatedBy,
                        p.InsertServerDateTime, p.UpdateServerDateTime,
                        p.WarehouseId, p.CustomField1, p.CustomField2, p.CustomField3
                    }).ToList();

                    token.ThrowIfCancellationRequested();
                    FrmMain.SetProgressStatus("در حال مرتب‌سازی و فیلتر نهایی...");
                    // The live search runs on the in-memory rows, so every search that survives
                    // the debounce still repeats the full database query above before filtering.
                    var filteredData = reportData.Where(p => FilterPredicate(p)).ToList();

                    token.ThrowIfCancellationRequested();
                    FrmMain.SetProgressStatus("در حال پایان آماده‌سازی داده...");
                    // Row numbers come from the index after filtering, so they run from 1 to n
                    // without gaps; for example, three matches out of ten fetched rows get 1, 2
                    // and 3. DocDate becomes the Persian string for display, while DocDate2 keeps
                    // the DateTime for a hidden column.
                    var displayData = filteredData.Select((p, index) => new
                    {
                        RowNumber = index + 1, p.Id, p.DocNo,
                        DocDate = DateTimeHelper.ToPersianDate(p.DocDate),
                        DocDate2 = p.DocDate,
                        p.WarehouseName, p.CalculatedInputAmount, p.CalculatedOutputAmount, p.Description,
                        RecordStatus = p.RecordStatusTypeName,
                        p.InsertedBy, p.UpdatedBy,
                        InsertDate = p.InsertServerDateTime.HasValue ? DateTimeHelper.ToPersianDate(p.InsertServerDateTime.Value) : "",
                        UpdateDate = p.UpdateServerDateTime.HasValue ? DateTimeHelper.ToPersianDate(p.UpdateServerDateTime.Value) : "",
                        p.WarehouseId, p.CustomField1, p.CustomField2, p.CustomField3
                    }).ToList();

                    token.ThrowIfCancellationRequested();

                    var sortableData = new SortableBindingList<object>(displayData);
                    if (!this.IsDisposed)
                    {
                        FrmMain.SetProgressStatus("آماده‌سازی صفحه...");
                        this.dataGridView.DataSource = sortableData;

                        ThemeManager.SetupAlternatingRows(this.dataGridView, this.CurrentTheme);
                        this.dataGridView.ClearSelection();

                        // Row header numbers are written once from each row's index at bind time.
                        foreach (DataGridViewRow row in this.dataGridView.Rows)
                            if (!row.IsNewRow) row.HeaderCell.Value = (row.Index + 1).ToString();

                        this.toolbar.LblStatus.Text = $"تعداد: {filteredData.Count} رکورد";
                    }
                }
            }
            catch (OperationCanceledException) { /* Ignore */ }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "[FilteringData] خطا در بارگذاری اطلاعات");
                if (!this.IsDisposed) DialogHelper.ShowError("خطا حین بارگذاری: " + ex.Message, "خطا");
            }
            finally
            {
                // Only the load that still owns _loadDataCts clears it, re-enables the grid and
                // hides the marquee. A superseded load skips this, so it does not end the progress
                // display of the load that replaced it. Each source is disposed by the call that
                // created it either way.
                if (_loadDataCts == loadCts)
                {
                    _loadDataCts = null;
                    if (!this.IsDisposed) this.dataGridView.Enabled = true;
                    FrmMain.ShowMarqueeProgress(false);
                }
                loadCts.Dispose();
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // Detaches the grid handlers and cancels any pending load or search debounce
                // before the base closing logic runs; errors here are logged and do not stop the
                // close.
                this.dataGridView.ColumnHeaderMouseClick -= dataGridView_ColumnHeaderMouseClick;
                this.dataGridView.CellMouseDown -= dataGridView_CellMouseDown;
                this.dataGridView.CellContentDoubleClick -= dataGridView_CellContentDoubleClick;

                // A running load sees the cancellation at its next token check and ends in the
                // ignored OperationCanceledException. Because the field is nulled here, that
                // load's finally no longer owns it and skips re-enabling the grid and hiding the
                // marquee.
                _loadDataCts?.Cancel(); _loadDataCts?.Dispose(); _loadDataCts = null;
                _searchCts?.Cancel(); _searchCts?.Dispose(); _searchCts = null;
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "[FormClosing] خطا در بستن منابع استفاده شده و حافظه");
            }
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Event Handlers
        private void BtnFromDate_Click(object? sender, EventArgs e)
        {
            string currentDate = this.toolbar.TxtFromDate.Text;
            // Opens the picker for the from-date box, seeded with its current text; the chosen
            // value arrives in OnFromDateSelected.
            FrmPersianDatePicker.ShowDatePicker(this.toolbar.TxtFromDate, OnFromDateSelected, this, true, 10, currentDate, FrmPersianDatePicker.DatePickerMode.Default, null);
        }

        private void BtnToDate_Click(object? sender, EventArgs e)
        {
            string currentDate = this.toolbar.TxtToDate.Text;
            FrmPersianDatePicker.ShowDatePicker(this.toolbar.TxtToDate, OnToDateSelected, this, true, 10, currentDate, FrmPersianDatePicker.DatePickerMode.Default, null);
        }

        /// <summary>
        /// Writes the picked date and reloads at once; date changes have no debounce.
        /// </summary>
        private void OnFromDateSelected(string date)
        {
            this.toolbar.TxtFromDate.Text = date;
            EventHandlerExtensions.RunSafe(async () => await FilteringDataForDataGridAsync());
        }

        private void OnToDateSelected(string date)
        {
            this.toolbar.TxtToDate.Text = date;
            EventHandlerExtensions.RunSafe(async () => await FilteringDataForDataGridAsync());
        }

        /// <summary>
        /// Opens a new document with id 0 and reloads the list when that form closes, whether or
        /// not anything was saved.
        /// </summary>
        private void BtnAdd_Click(object? sender, EventArgs e) { var f = FormFactory.CreateInventoryCountForm(0, true, false); f.FormClosed += new FormClosedEventHandler((_, _) => { EventHandlerExtensions.RunSafe(async () => await FilteringDataForDataGridAsync()); }); f.Show(); }
        private void BtnDetail_Click(object? sender, EventArgs e) => ShowDocumentDetails();

        private void BtnEdit_Click(object? sender, EventArgs e)
        {
            if (this.dataGridView.CurrentRow == null) { DialogHelper.ShowWarning("ابتدا یک ردیف را انتخاب کنید", "هشدار"); return; }
            // The id comes from the hidden Id column; a null, unparseable or zero value is refused
            // before any form opens.
            var value = this.dataGridView.CurrentRow.Cells["Id"].Value?.ToString();
            if (!long.TryParse(value, out long id) || id == 0) { DialogHelper.ShowError("شناسه معتبر یافت نشد، لطفا مجدد تلاش نمایید", "خطا"); return; }
            var f = FormFactory.CreateInventoryCountForm(id, false, false); f.FormClosed += new FormClosedEventHandler((_, _) => { EventHandlerExtensions.RunSafe(async () => await FilteringDataForDataGridAsync()); }); f.Show();
        }

        private void BtnDelete_Click(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(async () => await DeleteCurrentRowAsync());

        /// <summary>
        /// Asks for confirmation, loads the count with its detail rows, deletes details and header
        /// in one SaveChanges, then reloads the list.
        /// </summary>
        private async Task DeleteCurrentRowAsync()
        {
            if (this.dataGridView.CurrentRow == null) { DialogHelper.ShowWarning("ابتدا یک ردیف را انتخاب کنید", "هشدار"); return; }
            var value = this.dataGridView.CurrentRow.Cells["Id"].Value?.ToString();
            if (!long.TryParse(value, out long id) || id == 0) { DialogHelper.ShowError("شناسه معتبر یافت نشد، لطفا مجدد تلاش نمایید", "خطا"); return; }
            if (!DialogHelper.ShowQuestion("آیا از حذف این رسید اطمینان دارید؟ این عمل غیرقابل بازگشت است.", "تایید حذف")) return;

            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // This query tracks changes, unlike the list load, which Remove and RemoveRange need
            // in order to delete the loaded entities.
            var entity = await context.InventoryCounts.Include(p => p.InventoryCountDetails).FirstOrDefaultAsync(x => x.Id == id);
            if (entity == null) { DialogHelper.ShowError("رکورد یافت نشد", "خطا"); return; }

            try
            {
                // The details are marked for deletion together with the header, so both are
                // deleted by the same SaveChanges call.
                context.InventoryCountDetails.RemoveRange(entity.InventoryCountDetails);
                context.InventoryCounts.Remove(entity);
                await context.SaveChangesAsync();

                // The reload runs only after a successful save; on failure the grid keeps its
                // current rows.
                if (!this.IsDisposed) { DialogHelper.ShowInfo("حذف با موفقیت انجام شد", "موفقیت"); await FilteringDataForDataGridAsync(); }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, $"[BtnDelete] خطا در حذف رسید با شناسه: {id}");
                if (!this.IsDisposed) DialogHelper.ShowError("خطا در حذف رسید: " + ex.Message, "خطا");
            }
        }


        private void BtnExportExcel_Click(object? sender, EventArgs e)
        {
            // Returns without a message while a load is running, since
            // FilteringDataForDataGridAsync keeps the grid disabled until it finishes.
            if (!this.dataGridView.Enabled) return;
            try
            {
                if (this.dataGridView.Rows.Count == 0) { DialogHelper.ShowWarning("داده‌ای برای خروجی وجود ندارد", "هشدار"); return; }
                // The file name is the current Persian date with slashes turned into dashes,
                // followed by a fixed list suffix; the same text is passed as the export helper's
                // second argument.
                string file = DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim() + "-لیست_شمارش_انبار";
                ExcelExportHelper.ExportToExcel(this.dataGridView, file + ".xlsx", file);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "[BtnExportExcel] خطا در خروجی اکسل");
                if (!this.IsDisposed) DialogHelper.ShowError("خطا در خروجی: " + ex.Message, "خطا");
            }
        }

        private void BtnToChart_Click(object? sender, EventArgs e)
        {
            if (!this.dataGridView.Enabled) return;
            try
            {
                // Also treats a grid whose only row is the new-row placeholder as empty.
                if (this.dataGridView.Rows.Count == 0 || this.dataGridView.Rows[0].IsNewRow) { DialogHelper.ShowWarning("داده‌ای برای نمایش گراف وجود ندارد", "هشدار"); return; }
                ShowChart();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "[BtnToChart] خطا در نمایش گراف");
                if (!this.IsDisposed) DialogHelper.ShowError("خطا در نمایش گراف: " + ex.Message, "خطا");
            }
        }
        /// <summary>
        /// Passes the grid itself to the chart form, which is shown owned by this form.
        /// </summary>
        private void ShowChart() => new Common.ChartForm(this.dataGridView).Show(this);
        private void BtnPrintQuick_Click(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(async () => await PrintCurrentRowAsync());
        private void BtnPrintInTemplate_Click(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(async () => await OpenPrintSelectorAsync());
        private void BtnRefresh_Click(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(async () => await RefreshDataAsync());
        private void BtnCancelSearch_Click(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(async () => await ClearLiveSearchAsync());
        private void BtnExit_Click(object? sender, EventArgs e) { if (!this.IsDisposed) this.Close(); }

        private void TxtLiveSearch_TextChanged(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(async () => await OnLiveSearchTextChangedAsync());
        }

        /// <summary>
        /// Ignores double-clicks on the header row (index -1) and does nothing without the view
        /// permission.
        /// </summary>
        private void dataGridView_CellContentDoubleClick(object? sender, DataGridViewCellEventArgs e)
        {
            if (this.IsDisposed) return;
            if (e.RowIndex < 0) return;
            if (!Session.PermissionService.Check(GenericForms.ListInventoryCountForm + GenericForms.View)) return;
            ShowDocumentDetails();
        }

        /// <summary>
        /// After a header click clears the selection, the first row is selected again.
        /// </summary>
        private void dataGridView_ColumnHeaderMouseClick(object? sender, DataGridViewCellMouseEventArgs e) { this.dataGridView.ClearSelection(); if (this.dataGridView.Rows.Count > 0) this.dataGridView.Rows[0].Selected = true; }
        /// <summary>
        /// A right click moves the current cell to the clicked cell before the context menu opens,
        /// so View Details acts on the row under the mouse rather than on the previously selected
        /// row. The row's id is also stored in _selectedRecordId.
        /// </summary>
        private void dataGridView_CellMouseDown(object? sender, DataGridViewCellMouseEventArgs e) { if (e.Button == MouseButtons.Right && e.RowIndex >= 0 && e.ColumnIndex >= 0) { this.dataGridView.CurrentCell = this.dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex]; var val = this.dataGridView.CurrentRow?.Cells["Id"].Value; if (val != null && long.TryParse(val.ToString(), out long id)) _selectedRecordId = id; } }
        private void ContextMenu_ViewDetails_Click(object? sender, EventArgs e) => ShowDocumentDetails();

        /// <summary>
        /// Clears the box with _isResettingSearch raised, so the resulting text change is ignored,
        /// then clears the applied search string and reloads directly.
        /// </summary>
        private async Task ClearLiveSearchAsync() { _isResettingSearch = true; try { this.toolbar.TxtLiveSearch.Text = string.Empty; } finally { _isResettingSearch = false; } _activeLiveSearchString = string.Empty; await FilteringDataForDataGridAsync(); }
        /// <summary>
        /// Same effect as ClearLiveSearchAsync: both end with an empty applied search and a single
        /// reload.
        /// </summary>
        private async Task RefreshDataAsync() { _isResettingSearch = true; try { this.toolbar.TxtLiveSearch.Clear(); _activeLiveSearchString = string.Empty; } finally { _isResettingSearch = false; } await FilteringDataForDataGridAsync(); }

        private void ShowDocumentDetails()
        {
            if (!Session.PermissionService.Check(GenericForms.ListInventoryCountForm + GenericForms.View)) return;
            if (this.dataGridView.CurrentRow == null) { DialogHelper.ShowWarning("ابتدا یک ردیف را انتخاب کنید", "هشدار"); return; }
            var value = this.dataGridView.CurrentRow.Cells["Id"].Value?.ToString();
            if (!long.TryParse(value, out long id) || id == 0) { DialogHelper.ShowError("شناسه معتبر یافت نشد، لطفا مجدد تلاش نمایید", "خطا"); return; }
            // Opens the document form for the current row's id with the third flag true, where
            // edit passes false; no reload is attached to its closing.
            FormFactory.CreateInventoryCountForm(id, false, true).Show();
        }

        private async Task OpenPrintSelectorAsync()
        {
            if (this.IsDisposed || this.dataGridView.CurrentRow == null) return;
            if (!long.TryParse(this.dataGridView.CurrentRow.Cells["Id"].Value?.ToString(), out long recordId) || recordId == 0) return;

            // Report data is keyed by the form Name and the record id; a null result shows a
            // warning and nothing opens.
            var reportResult = await _reportService.GetReportDataAsync(this.Name, recordId);
            if (reportResult == null) { if (!this.IsDisposed) DialogHelper.ShowWarning("داده‌های گزارش یافت نشد", "هشدار"); return; }
            // Checked again because the form may have closed while the report data was awaited.
            if (this.IsDisposed) return;

            // The selector dialog is disposed when this method returns, after the awaited dialog
            // helper completes.
            using var printSelectorDialog = new FrmPrintSelector(_reportService, _dbContextFactory, this.Name, "لیست شمارش انبار", reportResult, recordId);
            await Belvivex.App.Utilities.Helpers.FormDialogHelper.ShowDialogAsync(printSelectorDialog, this);
        }

        private async Task PrintCurrentRowAsync()
        {
            if (this.IsDisposed || this.dataGridView.CurrentRow == null) return;
            if (!long.TryParse(this.dataGridView.CurrentRow.Cells["Id"].Value?.ToString(), out long recordId) || recordId == 0) return;

            // The report is fetched through a delegate, so ReportPrinter decides when the service
            // is called.
            await ReportPrinter.ShowAsync(() => _reportService.GetReportAsync(this.Name, recordId), "گزارش لیست شمارش‌های انبار");
        }

        #endregion

        #region Helper Methods
        /// <summary>
        /// Connects each toolbar event to its handler; these subscriptions are not removed, unlike
        /// the grid handlers detached in OnFormClosing.
        /// </summary>
        private async Task FrmLoad_CoreSettingAsync()
        {
            this.toolbar.FromDateClicked += BtnFromDate_Click;
            this.toolbar.ToDateClicked += BtnToDate_Click;
            this.toolbar.AddClicked += BtnAdd_Click;
            this.toolbar.ViewClicked += BtnDetail_Click;
            this.toolbar.DeleteClicked += BtnDelete_Click;
            this.toolbar.EditClicked += BtnEdit_Click;
            this.toolbar.RefreshClicked += BtnRefresh_Click;
            this.toolbar.LiveSearchChanged += TxtLiveSearch_TextChanged;
            this.toolbar.CancelSearchClicked += BtnCancelSearch_Click;
            this.toolbar.ToExcelClicked += BtnExportExcel_Click;
            this.toolbar.ToChartClicked += BtnToChart_Click;
            this.toolbar.QuickPrintClicked += BtnPrintQuick_Click;
            this.toolbar.PrintInTemplateClicked += BtnPrintInTemplate_Click;
            this.toolbar.ExitClicked += BtnExit_Click;

            await this.toolbar.AutoHideUnusedButtonsAsync();
        }

        /// <summary>
        /// Rebuilds all grid columns from a fixed definition table plus the active custom fields
        /// for this form; the filter permission decides whether the two amount columns can be seen
        /// and totalled.
        /// </summary>
        private async Task LoadGridSettingsAsync()
        {
            // A missing permission service counts as no permission.
            bool hasFilterPermission = Session.PermissionService?.Check(GenericForms.ListInventoryCountForm + GenericForms.Filter) ?? false;
            var permanentHiddenColumns = new List<string> { "Id", "WarehouseId" };

            // Without the filter permission, the input and output amounts join Id and WarehouseId
            // as permanently hidden columns and are left out of the totals.
            if (!hasFilterPermission)
                permanentHiddenColumns.AddRange(new[] { "CalculatedInputAmount", "CalculatedOutputAmount" });

            // Clearing first means a second run rebuilds the columns, hidden list and totals list
            // instead of appending to them.
            this.dataGridView.Columns.Clear();
            this.dataGridView.PermanentlyHiddenColumns.Clear();
            this.dataGridView.PermanentlyHiddenColumns.AddRange(permanentHiddenColumns.ToArray());
            this.dataGridView.ShowTotals = true;
            this.dataGridView.ColumnsToSum.Clear();

            if (hasFilterPermission)
            {
                this.dataGridView.ColumnsToSum.Add("CalculatedInputAmount");
                this.dataGridView.ColumnsToSum.Add("CalculatedOutputAmount");
            }

            this.dataGridView.AutoGenerateColumns = false;
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.ReadOnly = true;
            this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.MultiSelect = false;

            var tableName = this.Name;
            var customFields = await _customFieldsService.GetActiveCustomFieldsAsync(tableName, Session.Current.CompanyId, Session.Current.BranchId);

            // Each Name serves as both the column name and the DataPropertyName, so it must match
            // a property of the rows built in FilteringDataForDataGridAsync. The amount columns
            // use the n0 format, which shows whole numbers with group separators.
            var coreColumnDefinitions = new[]
            {
                new { Name = "RowNumber", Header = "ردیف", Width = 45, Visible = true, Format = "", ReadOnly = true },
                new { Name = "DocNo", Header = "شماره", Width = 80, Visible = true, Format = "", ReadOnly = true },
                new { Name = "DocDate", Header = "تاریخ سند", Width = 80, Visible = true, Format = "", ReadOnly = true },
                new { Name = "DocDate2", Header = "تاریخ میلادی", Width = 80, Visible = false, Format = "", ReadOnly = true },
                new { Name = "WarehouseName", Header = "انبار", Width = 120, Visible = true, Format = "", ReadOnly = true },
                new { Name = "CalculatedInputAmount", Header = "موجودی افزوده", Width = 120, Visible = true, Format = "n0", ReadOnly = true },
                new { Name = "CalculatedOutputAmount", Header = "موجودی کاسته", Width = 120, Visible = true, Format = "n0", ReadOnly = true },
                new { Name = "Description", Header = "توضیحات", Width = 200, Visible = true, Format = "", ReadOnly = true },
                new { Name = "RecordStatus", Header = "وضعیت", Width = 80, Visible = true, Format = "", ReadOnly = true },
                new { Name = "InsertedBy", Header = "ثبت کننده", Width = 80, Visible = true, Format = "", ReadOnly = true },
                new { Name = "UpdatedBy", Header = "ویرایش کننده", Width = 80, Visible = true, Format = "", ReadOnly = true },
                new { Name = "InsertDate", Header = "تاریخ ثبت", Width = 80, Visible = false, Format = "", ReadOnly = true },
                new { Name = "UpdateDate", Header = "تاریخ ویرایش", Width = 80, Visible = false, Format = "", ReadOnly = true },
                new { Name = "Id", Header = "شماره", Width = 50, Visible = false, Format = "", ReadOnly = true },
                new { Name = "WarehouseId", Header = "شماره انبار", Width = 50, Visible = false, Format = "", ReadOnly = true }
            };

            foreach (var colDef in coreColumnDefinitions)
            {
                var column = new DataGridViewTextBoxColumn
                {
                    Name = colDef.Name,
                    HeaderText = colDef.Header,
                    Width = colDef.Width,
                    DataPropertyName = colDef.Name,
                    Visible = colDef.Visible,
                    ReadOnly = colDef.ReadOnly
                };
                if (!string.IsNullOrEmpty(colDef.Format)) column.DefaultCellStyle.Format = colDef.Format;
                this.dataGridView.Columns.Add(column);
            }

            foreach (var customField in customFields)
            {
                // Custom field columns bind by FieldName, so they show values only when the rows
                // have a property of that name, such as CustomField1 to CustomField3; the header
                // falls back to the field name when no label is set.
                var column = new DataGridViewTextBoxColumn { Name = customField.FieldName, HeaderText = customField.LabelText ?? customField.FieldName, Width = 150, Visible = true, DataPropertyName = customField.FieldName, ReadOnly = true };
                this.dataGridView.Columns.Add(column);
            }

            // InitializeComponent already subscribed these handlers, so removing before adding
            // keeps exactly one subscription each, however many times this method runs.
            this.dataGridView.ColumnHeaderMouseClick -= dataGridView_ColumnHeaderMouseClick;
            this.dataGridView.CellMouseDown -= dataGridView_CellMouseDown;
            this.dataGridView.CellContentDoubleClick -= dataGridView_CellContentDoubleClick;
            this.dataGridView.ColumnHeaderMouseClick += dataGridView_ColumnHeaderMouseClick;
            this.dataGridView.CellMouseDown += dataGridView_CellMouseDown;
            this.dataGridView.CellContentDoubleClick += dataGridView_CellContentDoubleClick;
        }

        /// <summary>
        /// Decides whether a row passes the live search; with an empty search every row passes.
        /// Otherwise the row passes when the text appears in the warehouse name, description,
        /// document number, Persian document date or any of the three custom fields. The first
        /// three comparisons ignore case; the others use case-sensitive ordinal Contains. For
        /// example, "12" matches DocNo 1205. Because the row is read through dynamic, property
        /// names are bound at run time, so a renamed projection property fails only when a search
        /// is active.
        /// </summary>
        private bool FilterPredicate<T>(T resultObject) where T : class
        {
            dynamic result = resultObject;
            if (!string.IsNullOrEmpty(_activeLiveSearchString))
            {
                if (!result.WarehouseName.Contains(_activeLiveSearchString, StringComparison.OrdinalIgnoreCase) &&
                    !(result.Description != null && result.Description.Contains(_activeLiveSearchString, StringComparison.OrdinalIgnoreCase)) &&
                    !(result.DocNo.ToString().Contains(_activeLiveSearchString, StringComparison.OrdinalIgnoreCase)) &&
                    !(DateTimeHelper.ToPersianDate(result.DocDate).Contains(_activeLiveSearchString)) &&
                    !(result.CustomField1?.Contains(_activeLiveSearchString) ?? false) && !(result.CustomField2?.Contains(_activeLiveSearchString) ?? false) && !(result.CustomField3?.Contains(_activeLiveSearchString) ?? false))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Debounces the search box: each change cancels the previous wait and starts a 300 ms
        /// delay. Only a change followed by 300 ms without another change copies the box text into
        /// _activeLiveSearchString and reloads. Typing "abc" quickly cancels the waits started by
        /// "a" and "ab", so one load runs for "abc".
        /// </summary>
        private async Task OnLiveSearchTextChangedAsync()
        {
            if (_isResettingSearch) return;
            _searchCts?.Cancel(); _searchCts?.Dispose(); _searchCts = new CancellationTokenSource();
            var token = _searchCts.Token;
            try
            {
                await Task.Delay(300, token);
                token.ThrowIfCancellationRequested();
                _activeLiveSearchString = this.toolbar.TxtLiveSearch.Text;
                await FilteringDataForDataGridAsync();
            }
            catch (OperationCanceledException) { /* Ignore */ }
        }
        #endregion

        #region Designer
        /// <summary>
        /// Builds the controls and subscribes the three grid handlers that LoadGridSettingsAsync
        /// later detaches and reattaches; the grid fills the area below the top panel that holds
        /// the toolbar.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeadersStyle = new DataGridViewCellStyle();
            this.contextMenu = new ContextMenuStrip(this.components);
            this.viewDetailsMenuItem = new ToolStripMenuItem();
            this.toolTip = new ToolTip(this.components);
            this.dataGridView = new DataGridViewTotals();
            this.toolbar = new BaseToolbar();
            this.panelTop = new Panel();
            this.contextMenu.SuspendLayout();
            ((ISupportInitialize)this.dataGridView).BeginInit();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenu
            // 
            this.contextMenu.ImageScalingSize = new Size(20, 20);
            this.contextMenu.Items.AddRange(new ToolStripItem[] { this.viewDetailsMenuItem });
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.RightToLeft = RightToLeft.Yes;
            this.contextMenu.ShowCheckMargin = true;
            this.contextMenu.Size = new Size(203, 48);
            // 
            // viewDetailsMenuItem
            // 
            this.viewDetailsMenuItem.Name = "viewDetailsMenuItem";
            this.viewDetailsMenuItem.Size = new Size(202, 22);
            this.viewDetailsMenuItem.Text = "مشاهده جزئیات";
            this.viewDetailsMenuItem.Click += ContextMenu_ViewDetails_Click;
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToOrderColumns = true;
            this.dataGridView.BackgroundColor = Color.FromArgb(127, 179, 201);
            this.dataGridView.BorderStyle = BorderStyle.None;
            columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            columnHeadersStyle.BackColor = Color.FromArgb(32, 81, 90);
            columnHeadersStyle.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            columnHeadersStyle.ForeColor = Color.White;
            columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = DataGridViewTriState.True;
            this.dataGridView.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            this.dataGridView.ColumnHeadersHeight = 32;
            this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView.ContextMenuStrip = this.contextMenu;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = Color.FromArgb(232, 240, 242);
            defaultCellStyle.Font = new Font("Tahoma", 9.2F);
            defaultCellStyle.ForeColor = Color.FromArgb(26, 46, 53);
            defaultCellStyle.SelectionBackColor = Color.SteelBlue;
            defaultCellStyle.SelectionForeColor = Color.White;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            this.dataGridView.DefaultCellStyle = defaultCellStyle;
            this.dataGridView.Dock = DockStyle.Fill;
            this.dataGridView.EnableHeadersVisualStyles = false;
            this.dataGridView.Font = new Font("Tahoma", 9.2F);
            this.dataGridView.Location = new Point(0, 37);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RightToLeft = RightToLeft.Yes;
            rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeadersStyle.BackColor = Color.FromArgb(32, 81, 90);
            rowHeadersStyle.Font = new Font("Tahoma", 9.5F);
            rowHeadersStyle.ForeColor = Color.White;
            rowHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeadersStyle.WrapMode = DataGridViewTriState.True;
            this.dataGridView.RowHeadersDefaultCellStyle = rowHeadersStyle;
            this.dataGridView.RowHeadersWidth = 20;
            this.dataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridView.Size = new Size(884, 424);
            this.dataGridView.TabIndex = 11;
            this.dataGridView.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            this.dataGridView.TotalRowFont = new Font("Tahoma", 9.5F);
            this.dataGridView.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            this.dataGridView.TotalRowHeight = 25;
            this.dataGridView.CellContentDoubleClick += dataGridView_CellContentDoubleClick;
            this.dataGridView.CellMouseDown += dataGridView_CellMouseDown;
            this.dataGridView.ColumnHeaderMouseClick += dataGridView_ColumnHeaderMouseClick;
            // 
            // toolbar
            // 
            this.toolbar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.toolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.toolbar.BackColor = Color.FromArgb(232, 240, 242);
            this.toolbar.Font = new Font("Tahoma", 9.2F);
            this.toolbar.ForeColor = Color.FromArgb(26, 46, 53);
            this.toolbar.Location = new Point(0, 3);
            this.toolbar.Margin = new Padding(0);
            this.toolbar.MinimumSize = new Size(310, 25);
            this.toolbar.Name = "toolbar";
            this.toolbar.RightToLeft = RightToLeft.Yes;
            this.toolbar.Size = new Size(884, 28);
            this.toolbar.TabIndex = 12;
            // 
            // panelTop
            // 
            this.panelTop.BackColor = Color.FromArgb(232, 240, 242);
            this.panelTop.Controls.Add(this.toolbar);
            this.panelTop.Dock = DockStyle.Top;
            this.panelTop.Font = new Font("Tahoma", 9.2F);
            this.panelTop.ForeColor = Color.FromArgb(26, 46, 53);
            this.panelTop.Location = new Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new Size(884, 37);
            this.panelTop.TabIndex = 13;
            // 
            // FrmInventoryCountList
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(884, 461);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.panelTop);
            this.Font = new Font("Tahoma", 9.2F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.Margin = new Padding(4, 3, 4, 3);
            this.MinimumFormSize = new Size(900, 500);
            this.MinimumSize = new Size(900, 500);
            this.Name = "FrmInventoryCountList";
            this.Text = "لیست شمارش انبار";
            this.WindowState = FormWindowState.Maximized;
            this.contextMenu.ResumeLayout(false);
            ((ISupportInitialize)this.dataGridView).EndInit();
            this.panelTop.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
