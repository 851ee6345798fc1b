/*
 * Shows a stock inventory report in a grid, filtered by the session's company and branch, a chosen
 * warehouse and a live search text. The constructor builds the controls, then wires the toolbar
 * and fills the warehouse list, and the form's Load event creates the grid columns and runs the
 * first load. Every reload goes through LoadDataAsync, which cancels any earlier load through the
 * shared _loadCts field so that only the newest request binds its rows. The toolbar can also
 * rebuild the inventory through the stock document service, export the grid to PDF or Excel, chart
 * it, and open a product profile for the selected row.
 */
using System.ComponentModel;
using System.Data;
using ClosedXML.Excel;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Reports.Prd;
using Belvivex.App.Services.stk;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using QuestPDF.Infrastructure;

namespace Belvivex.App.Forms.Reports.Stk
{
    public class FrmInventoryReport : Common.BaseForm
    {
        /// <summary>
        /// Each load and the warehouse list use a fresh, short-lived context from this factory, so
        /// loads that overlap never share one context.
        /// </summary>
        private readonly IDbContextFactory<Core.Data.DBContext> _dbContextFactory;
        private readonly IStockDocService _stockDocService;
        /// <summary>
        /// Warehouse filter for LoadDataAsync; 0 stands for the "all warehouses" entry and adds no
        /// filter.
        /// </summary>
        private short _currentWarehouseId;
        /// <summary>
        /// Product filter passed to every load; 0 (its default) adds no product filter.
        /// </summary>
        private int _currentProductId;
        /// <summary>
        /// Token source of the load now running, or null when none is; LoadDataAsync creates,
        /// clears and disposes it, and other handlers only cancel it.
        /// </summary>
        private CancellationTokenSource? _loadCts = null;
        /// <summary>
        /// Debounce token for live search; each change to the text cancels the wait started by the
        /// change before it.
        /// </summary>
        private CancellationTokenSource? _textSearchCts;
        private IContainer components = null;
        private DataGridViewTotals grdQ;
        private BaseToolbar ToolbarControl;
        public FrmInventoryReport(
         IDbContextFactory<Core.Data.DBContext> dbContextFactory,
         IStockDocService stockDocService)
        {
            // Builds the grid and toolbar first, because the toolbar setup below and the Load
            // handler use these controls.
            Initialize();
            _dbContextFactory = dbContextFactory;
            _stockDocService = stockDocService;
            // Wires the toolbar handlers before the warehouse list is filled.
            this.RunWithHiddenLoading(() => InitializeAsync());
            Load += (s, e) =>
            {
                try
                {
                    // Columns must exist before the first bind, since SetupColumns turns off
                    // column auto-generation.
                    SetupColumns();
                    EventHandlerExtensions.RunSafe(() => LoadDataAsync(_currentWarehouseId, _currentProductId, string.Empty));
                }
                catch (Exception ex)
                {
                    AppLogger.LogError(ex);
                    if (!IsDisposed)
                        CustomMessageBox.Show(LogMessages.Inv_ReportLoadError + ex.Message,
                        AppMessage.Error);
                }
            };
        }

        private async Task InitializeAsync()
        {
            await InitializeToolbarAsync();
            LoadWarehouses();
            // Runs after the toolbar's own auto-hide step, so these permission checks decide the
            // final visibility of the four buttons.
            ApplyToolbarPermissions();
        }

        private async Task InitializeToolbarAsync()
        {
            // Toolbar handlers that start async work go through RunSafe; the export, chart, search
            // and exit handlers are called directly.
            ToolbarControl.CmbSelectTypeIndexChanged += (s, e) => EventHandlerExtensions.RunSafe(() => OnWarehouseChangedAsync());
            ToolbarControl.LblSelectType.Text = AppMessage.SelectWarehouse;
            ToolbarControl.BtnCustom1Clicked += (s, e) => EventHandlerExtensions.RunSafe(() => OnRebuildInventoryClickAsync());
            ToolbarControl.BtnCustom1.Text = AppMessage.RebuildInventory;
            ToolbarControl.BtnCustom1.Width = 125;
            ToolbarControl.RefreshClicked += (s, e) => EventHandlerExtensions.RunSafe(() => RefreshAsync());
            ToolbarControl.ToPDFClicked += (s, e) => ExportToPDF();
            ToolbarControl.ToExcelClicked += (s, e) => ExportToExcel();
            ToolbarControl.ToChartClicked += (s, e) => ShowChart();
            ToolbarControl.LiveSearchChanged += (s, e) => OnTxtLiveSearch(ToolbarControl.TxtLiveSearch.Text);
            ToolbarControl.CancelSearchClicked += (s, e) => ClearSearch();
            ToolbarControl.ProfileViewClicked += (s, e) => ViewProfile();
            ToolbarControl.ExitClicked += (s, e) => ExitForm();
            await ToolbarControl.AutoHideUnusedButtonsAsync();
        }

        private void ApplyToolbarPermissions()
        {
            ToolbarControl.BtnToExcel.Visible = PermissionService.Check(AppPermission.Inv_CanExcelButton);
            ToolbarControl.BtnToPDF.Visible = PermissionService.Check(AppPermission.Inv_CanPDFButton);
            ToolbarControl.BtnProfileView.Visible = PermissionService.Check(AppPermission.Inv_CanProfileView);
            ToolbarControl.BtnToChart.Visible = PermissionService.Check(AppPermission.Inv_CanToChart);
        }

        private void SetupColumns()
        {
            // Id and ProductId stay in the data so ViewProfile can read them, but the grid never
            // shows them.
            grdQ.PermanentlyHiddenColumns.AddRange(new[] { "Id", "ProductId" });
            grdQ.ShowTotals = true;
            // With totals on, only the Quantity column is summed in the grid's totals row.
            grdQ.ColumnsToSum.AddRange(new[] { "Quantity" });
            grdQ.Columns.Clear();
            grdQ.AutoGenerateColumns = false;
            grdQ.AllowUserToAddRows = false;
            grdQ.MultiSelect = false;
            grdQ.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            grdQ.ReadOnly = true;
            grdQ.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Each Name doubles as DataPropertyName, so it must match a property of the anonymous
            // rows built in LoadDataAsync or that column stays empty.
            var columns = new[]
            {
            new { Name = "RowNum", Header = LogMessages.Inv_RowNum, Width = 50, Type = LogMessages.Inv_Number },
            new { Name = "ProductCode", Header = AppMessage.ShowProductCode, Width = 150, Type = LogMessages.Inv_String },
            new { Name = "WarehouseName", Header = LogMessages.Inv_WarehouseName, Width = 120, Type = LogMessages.Inv_String },
            new { Name = "ProductName", Header = AppMessage.ShowProductName, Width = 250, Type = LogMessages.Inv_String },
            new { Name = "Quantity", Header = AppMessage.Quantity, Width = 90, Type = LogMessages.Inv_Decimal },
            new { Name = "MeasureUnit", Header = LogMessages.Inv_MeasureUnit, Width = 110, Type = LogMessages.Inv_String },
            new { Name = "Id", Header = "Id", Width = 0, Type = LogMessages.Inv_Number },
            new { Name = "ProductId", Header = "ProductId", Width = 0, Type = LogMessages.Inv_Number }
        };

            foreach (var colDef in columns)
            {
                var col = new DataGridViewTextBoxColumn
                {
                    Name = colDef.Name,
                    HeaderText = colDef.Header,
                    Width = Math.Max(colDef.Width, 5), // a hidden (0) column at the grid's minimum width
                    DataPropertyName = colDef.Name,
                    Visible = colDef.Width > 0
                };

                // Only decimal columns (Quantity) get the LogMessages.Inv_N3 format, and it uses
                // the invariant culture so the number layout does not follow the user's regional
                // settings.
                if (colDef.Type == LogMessages.Inv_Decimal)
                {
                    col.DefaultCellStyle.Format = LogMessages.Inv_N3;
                    col.DefaultCellStyle.FormatProvider = System.Globalization.CultureInfo.InvariantCulture;
                }
                grdQ.Columns.Add(col);
            }
        }

        private void LoadWarehouses()
        {
            try
            {
                using var db = _dbContextFactory.CreateDbContext();
                // Runs synchronously on the UI thread, ordered by Id so the list order is stable.
                var warehouses = db.Warehouses
                .Select(x => new WarehouseDto
                {
                    Id = x.Id,
                    Name = x.Name
                })
                .OrderBy(x => x.Id)
                .ToList();
                // The extra entry with Id 0 is the "all warehouses" choice; LoadDataAsync skips
                // the warehouse filter for any id that is not above 0.
                warehouses.Insert(0, new WarehouseDto { Id = 0, Name = AppMessage.AllStockWarehouses });
                ToolbarControl.CmbSelectType.DataSource = warehouses;
                ToolbarControl.CmbSelectType.DisplayMember = AppMessage.Name;
                ToolbarControl.CmbSelectType.ValueMember = AppMessage.Id;
                ToolbarControl.CmbSelectType.SelectedIndex = 0;
                // Keeps the field in step with the first entry selected on the line above.
                _currentWarehouseId = 0;
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(LogMessages.Inv_ReportLoadError + ex.Message,
                AppMessage.Error);
            }
        }
        /// <summary>
        /// Cancels the previous load and makes this call's token source the current one, then
        /// filters, sorts and numbers the rows and binds them. A zero id for company, branch,
        /// warehouse or product means no filter on that key. Only the call that still owns _loadCts
        /// re-enables the grid, hides the progress bar and may show an error. A superseded call
        /// only disposes its own token source, so the bar stays up until the newest load ends.
        /// </summary>
        public async Task LoadDataAsync(long warehouseId, long productId, string searchText = "")
        {
            _loadCts?.Cancel();
            var cts = new CancellationTokenSource();
            _loadCts = cts;

            var cancellationToken = cts.Token;

            if (!IsDisposed)
            {
                grdQ.Enabled = false;
                // Clearing the source leaves the grid empty while loading; ShowChart checks for
                // this null.
                grdQ.DataSource = null;
            }

            FrmMain.ShowMarqueeProgress(true, AppMessage.Status_LoadingInventoryReport);

            try
            {
                // Lets the caller return, and the progress bar show, before the query is built and
                // run.
                await Task.Yield();

                await using var db = await _dbContextFactory.CreateDbContextAsync(cancellationToken);
                var query = db.Inventory.AsNoTracking().AsQueryable();
                if (Session.Current.CompanyId > 0)
                    query = query.Where(i => i.Branch.CompanyId == Session.Current.CompanyId);
                if (Session.Current.BranchId > 0)
                    query = query.Where(i => i.BranchId == Session.Current.BranchId);
                if (warehouseId > 0)
                    query = query.Where(i => i.WarehouseId == warehouseId);
                if (productId > 0)
                    query = query.Where(i => i.ProductId == productId);
                if (!string.IsNullOrWhiteSpace(searchText))
                {
                    // Trimming happens only inside this branch, so text made only of spaces never
                    // reaches the query.
                    searchText = searchText?.Trim() ?? string.Empty;
                    // The match runs in the database query over product name, product code,
                    // warehouse name and unit name; any one match keeps the row.
                    query = query.Where(i =>
                    i.Product.Name.Contains(searchText) ||
                    i.Product.Code.Contains(searchText) ||
                    i.Warehouse.Name.Contains(searchText) ||
                    i.Product.Unit.Name.Contains(searchText));
                }

                // Checked before the database call so a load that was already superseded does not
                // run the query.
                cancellationToken.ThrowIfCancellationRequested();
                FrmMain.SetProgressStatus(AppMessage.ProgressStatus_DBQuery);

                var rawData = await query.Select(i => new
                {
                    i.Id,
                    i.ProductId,
                    WarehouseName = i.Warehouse.Name,
                    ProductCode = i.Product.Code,
                    ProductName = i.Product.Name,
                    i.Quantity,
                    MeasureUnit = i.Product.Unit.Name
                }).ToListAsync(cancellationToken);

                // Sorting runs in memory after ToListAsync because it uses a custom comparer; a
                // null code sorts as an empty string, and rows with equal codes are ordered by Id.
                var sortable = rawData.OrderBy(x => x.ProductCode ?? "", new DashSeparatedNumberComparer()).ThenBy(x => x.Id);

                // Checked again before the numbering and binding, so a load that was cancelled
                // while the query ran never binds its rows.
                cancellationToken.ThrowIfCancellationRequested();

                // RowNum is the 1-based position after sorting, so the third row in code order
                // gets 3 whatever its Id is.
                var result = sortable.Select((x, index) => new
                {
                    RowNum = index + 1,
                    x.Id,
                    x.ProductId,
                    x.WarehouseName,
                    x.ProductCode,
                    x.ProductName,
                    x.Quantity,
                    x.MeasureUnit
                }).ToList();

                cancellationToken.ThrowIfCancellationRequested();
                if (!IsDisposed)
                {
                    FrmMain.SetProgressStatus(AppMessage.ProgressStatus_DataMapping);
                    // Anonymous rows are wrapped in a sortable list of object, so code that reads
                    // a row back, such as ViewProfile, has to use reflection.
                    grdQ.DataSource = new SortableBindingList<object>(result);
                    ThemeManager.SetupAlternatingRows(grdQ, CurrentTheme);
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                // An error from a load that has been superseded is only logged, so the user never
                // sees a message about a request that no longer counts.
                if (!IsDisposed && _loadCts == cts)
                {
                    CustomMessageBox.Show(LogMessages.Inv_LoadingReportError + ex.Message,
                    AppMessage.Error);
                }
                AppLogger.LogError(ex, LogSource.InventoryForm);
            }
            finally
            {
                // Only the owning call resets the shared state, so an older call finishing late
                // cannot re-enable the grid while a newer load is running.
                if (_loadCts == cts)
                {
                    _loadCts = null;
                    if (!IsDisposed)
                        grdQ.Enabled = true;

                    FrmMain.ShowMarqueeProgress(false);
                }
                cts.Dispose();
            }
        }

        /// <summary>
        /// Resets the warehouse to "all" and clears the search text, then reloads with the product
        /// filter unchanged.
        /// </summary>
        private async Task RefreshAsync()
        {
            _loadCts?.Cancel();
            ToolbarControl.CmbSelectType.SelectedIndex = 0;
            _currentWarehouseId = 0;
            ToolbarControl.TxtLiveSearch.Text = string.Empty;
            await LoadDataAsync(_currentWarehouseId, _currentProductId, ToolbarControl.TxtLiveSearch.Text);
        }

        private async Task<bool> HandleInventoryRebuildAsync()
        {
            // A null PermissionService makes this condition true as well, so a missing service is
            // treated as a denied rebuild.
            if (PermissionService?.Check(AppPermission.Inv_CanRebuild) != true)
            {
                CustomMessageBox.Show(AppMessage.Permission_DenyRebuildInventory, AppMessage.Error);
                return false;
            }

            // Nothing happens unless the user answers Yes to the warning.
            if (CustomMessageBox.Show(AppMessage.Confirm_RebuildInventory,
            AppMessage.RebuildInventory, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                return false;
            try
            {
                // Returns true only when the rebuild succeeds and the reload after it finishes; a
                // denial, a No answer, a failed result or an exception gives false.
                var result = await _stockDocService.RebuildInventoryAsync();
                if (result.Success)
                {
                    CustomMessageBox.Show(string.Format(AppMessage.Success_RebuildInventory, result.RebuildInventoryAsync),
                    AppMessage.Info, MessageBoxButtons.OK, MessageBoxIcon.Information);

                    // Reloads with the current warehouse, product and search text, so the user
                    // keeps the view they had.
                    await LoadDataAsync(_currentWarehouseId, _currentProductId, ToolbarControl.TxtLiveSearch.Text);
                    return true;
                }
                else
                {
                    CustomMessageBox.Show(AppMessage.Error_RebuildInventory + result.Message,
                    AppMessage.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(AppMessage.Error_Inventory_Report + ex.Message,
                AppMessage.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                AppLogger.LogError(ex);
                return false;
            }
        }

        private void ExportToPDF()
        {
            try
            {
                // QuestPDF needs a license type set before it generates a document, so this runs
                // before every export.
                QuestPDF.Settings.License = LicenseType.Community;
                QuestPdfExportHelper.ExportToPdf(grdQ, title: LogMessages.FromDataGridView_PDFTitle);
            }
            catch (Exception ex)
            {

                CustomMessageBox.Show(AppMessage.Error_Inventory_ReportCreatePDF + ex.Message);
            }

        }
        private void ExportToExcel()
        {
            try
            {
                // An empty grid stops here with a warning, and no file is written.
                if (grdQ.Rows.Count == 0)
                {
                    CustomMessageBox.Show(AppMessage.Info_ValidationDateToPDFTodayDate, AppMessage.Warning,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // The current Persian date, with the Replace and Trim applied and the report
                // suffix added, serves as both the file name and the helper's third argument.
                var date = DateTimeHelper.GetCurrentPersianDate().Replace(AppMessage.Sign_DoubleDot, AppMessage.Sign_Dash).Trim() + LogMessages.Inv_InvRep;

                ExcelExportHelper.ExportToExcel(grdQ, $"{date}.xlsx", date);

            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);

                CustomMessageBox.Show(AppMessage.Error_ExcelExport + ex.Message, AppMessage.Error,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }



        private void ShowChart()
        {
            // DataSource is null before the first bind and during any load, so no chart opens
            // while data is missing or loading.
            if (grdQ.DataSource != null)
            {
                var frm = new ChartForm(grdQ);
                frm.Show();
            }
            else
            {
                MessageBox.Show(AppMessage.Info_DataForChart);
            }
        }



        private void OnTxtLiveSearch(string searchText)
        {
            // Called on every change to the search box; the debounce below decides whether a load
            // actually runs.
            EventHandlerExtensions.RunSafe(() => DebounceSearchAsync(searchText));
        }

        /// <summary>
        /// Each call cancels the wait of the call before it, so a load runs only after 300 ms with
        /// no new change. The load reads the search box text at that moment, not the searchText
        /// argument. A cancelled wait ends quietly through the OperationCanceledException catch.
        /// </summary>
        private async Task DebounceSearchAsync(string searchText)
        {
            _textSearchCts?.Cancel();
            _textSearchCts?.Dispose();
            _textSearchCts = new CancellationTokenSource();
            var cancellationToken = _textSearchCts.Token;
            try
            {
                await Task.Delay(300, cancellationToken);

                // While another load is running and has not been cancelled, the debounced search
                // cancels it and reloads with the current search text.
                if (_loadCts != null && !_loadCts.IsCancellationRequested)
                    _loadCts.Cancel();

                await LoadDataAsync(_currentWarehouseId, _currentProductId, ToolbarControl.TxtLiveSearch.Text);
            }
            catch (OperationCanceledException) { }
        }

        /// <summary>
        /// Only empties the search box; any reload depends on the toolbar raising its live search
        /// event for that change.
        /// </summary>
        private void ClearSearch()
        {
            ToolbarControl.TxtLiveSearch.Text = string.Empty;
        }

        /// <summary>
        /// Reads the product id of the selected row and opens its profile in a tab. A missing row,
        /// row object or property returns without a message, but an id that is not a positive
        /// integer shows an error.
        /// </summary>
        private void ViewProfile()
        {
            if (IsDisposed) return;
            if (grdQ.CurrentRow == null || grdQ.CurrentRow.IsNewRow)
            {
                CustomMessageBox.Show(AppMessage.Validation_ChooseRowGridView,
                AppMessage.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var rowData = grdQ.CurrentRow.DataBoundItem;
            if (rowData == null) return;

            // The bound row is an anonymous type, so the id is read through reflection by the
            // property name in LogMessages.Inv_ProductId.
            var productIdProperty = rowData.GetType().GetProperty(LogMessages.Inv_ProductId);
            if (productIdProperty == null) return;

            var productId = productIdProperty.GetValue(rowData);
            // Going through ToString and int.TryParse accepts any numeric id type; 0 and negative
            // values are rejected.
            if (productId == null || !int.TryParse(productId.ToString(), out int prodId) || prodId <= 0)
            {
                CustomMessageBox.Show(AppMessage.Validation_InvalidProductId,
                AppMessage.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            TabManager.OpenTab(AppMessage.PrdProfile, () => new FrmPrdProfileReport(_dbContextFactory, prodId), true);
        }

        private void ExitForm()
        {
            Close();
        }

        private async Task OnWarehouseChangedAsync()
        {
            // A null selection is ignored, such as before the list is bound.
            if (ToolbarControl.CmbSelectType.SelectedValue == null)
                return;

            _loadCts?.Cancel();
            // With ValueMember set, SelectedValue is normally the warehouse Id; a WarehouseDto is
            // also accepted, and anything that cannot be read gives 0, the "all warehouses" value.
            if (ToolbarControl.CmbSelectType.SelectedValue is WarehouseDto warehouse)
                _currentWarehouseId = (short)warehouse.Id;
            else if (short.TryParse(ToolbarControl.CmbSelectType.SelectedValue.ToString(), out short warehouseId))
                _currentWarehouseId = warehouseId;
            else
                _currentWarehouseId = 0;

            // The search text is kept, so changing the warehouse keeps the current text filter.
            await LoadDataAsync(_currentWarehouseId, _currentProductId, ToolbarControl.TxtLiveSearch.Text);
        }

        private async Task OnRebuildInventoryClickAsync()
        {
            // Hands the rebuild button and the handler to ButtonHelper.RunSingleLockAsync instead
            // of calling the handler directly.
            await ButtonHelper.RunSingleLockAsync(ToolbarControl.BtnCustom1, HandleInventoryRebuildAsync);
        }

        /// <summary>
        /// Stops both the running load and the pending debounce before the form closes. _loadCts is
        /// only cancelled here, because the LoadDataAsync call that owns it disposes it in its
        /// finally block. Any error is logged, and base.OnFormClosing runs in every case.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                _loadCts?.Cancel();

                // The debounce source has no other owner, so it is cancelled, disposed and cleared
                // here.
                _textSearchCts?.Cancel();
                _textSearchCts?.Dispose();
                _textSearchCts = null;
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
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
        /// <summary>
        /// Builds the grid and toolbar in designer style, with BeginInit and SuspendLayout so the
        /// property changes are applied in one batch at EndInit and ResumeLayout.
        /// </summary>
        private void Initialize()
        {
            grdQ = new DataGridViewTotals();
            ToolbarControl = new BaseToolbar();
            ((ISupportInitialize)grdQ).BeginInit();
            SuspendLayout();
            // 
            // grdQ
            // 
            grdQ.AllowUserToAddRows = false;
            grdQ.AllowUserToOrderColumns = true;
            // Fixed header, row and totals colours are set here; ThemeManager.SetupAlternatingRows
            // restyles the rows after each successful load.
            grdQ.BackgroundColor = Color.FromArgb(127, 179, 201);
            grdQ.BorderStyle = BorderStyle.None;
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle1.Font = new Font(AppMessage.FontIranSans, 10F, FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = Color.White;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            grdQ.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            grdQ.ColumnHeadersHeight = 32;
            grdQ.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new Font(AppMessage.FontIranSansDN, 9.5F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = Color.White;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            grdQ.DefaultCellStyle = dataGridViewCellStyle2;
            grdQ.Dock = DockStyle.Fill;
            grdQ.EnableHeadersVisualStyles = false;
            grdQ.Font = new Font(AppMessage.FontIranSansDN, 9.5F);
            grdQ.Location = new Point(0, 28);
            grdQ.Name = LogMessages.General_Informationgrd;
            grdQ.RightToLeft = RightToLeft.Yes;
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new Font(AppMessage.FontIranSansDN, 9.5F);
            dataGridViewCellStyle3.ForeColor = Color.White;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            grdQ.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            grdQ.RowHeadersWidth = 20;
            grdQ.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            grdQ.Size = new Size(884, 433);
            grdQ.TabIndex = 13;
            grdQ.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            grdQ.TotalRowFont = new Font(AppMessage.FontIranSansDN, 9.5F);
            grdQ.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            grdQ.TotalRowHeight = 25;
            // 
            // ToolbarControl
            // 
            ToolbarControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ToolbarControl.BackColor = Color.FromArgb(232, 240, 242);
            ToolbarControl.Dock = DockStyle.Top;
            ToolbarControl.Font = new Font(AppMessage.FontIranSansDN, 9.5F);
            ToolbarControl.ForeColor = Color.FromArgb(26, 46, 53);
            ToolbarControl.Location = new Point(0, 0);
            ToolbarControl.Margin = new Padding(0);
            ToolbarControl.MinimumSize = new Size(300, 24);
            ToolbarControl.Name = LogMessages.General_Informationctrl;
            ToolbarControl.RightToLeft = RightToLeft.Yes;
            ToolbarControl.Size = new Size(884, 28);
            ToolbarControl.TabIndex = 15;
            // 
            // FrmInventoryReport
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(884, 461);
            // The toolbar is added after the grid, so it docks first and takes the top strip, and
            // the fill-docked grid takes the space below it.
            Controls.Add(grdQ);
            Controls.Add(ToolbarControl);
            // Both minimum sizes are set to the same 900 by 500.
            MinimumFormSize = new Size(900, 500);
            MinimumSize = new Size(900, 500);
            Name = LogMessages.Inv_FrmInvRep;
            Text = AppMessage.Inventory_Report;
            ((ISupportInitialize)grdQ).EndInit();
            ResumeLayout(false);
        }
    }
}
