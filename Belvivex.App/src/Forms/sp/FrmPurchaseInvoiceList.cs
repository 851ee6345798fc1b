/*
 * Lists purchase or purchase-return invoices for the session's company and fiscal year within a
 * date range, with a debounced live text search, in a read-only grid that has a totals row. The
 * toolbar buttons open add, view and edit forms, delete an invoice, print, export, chart the grid,
 * and open party profile or worksheet tabs. The constructor builds the binding source and starts
 * toolbar setup, and the Load event then builds the grid columns and starts the first load. Every
 * reload goes through LoadPurchaseInvoicesAsync, which queries with a fresh context, projects the
 * rows into a private view model and replaces the bound list. The type combo, date pickers, search
 * box, refresh and closed child forms all call it. _invoiceType drives the query, the child form
 * chosen and the delete call, while _isInitializing mutes change handlers while the code sets
 * controls itself.
 */
using Belvivex.Core.Constants;
using static Belvivex.Core.Constants.AppEnums;
using Belvivex.Core.Data;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Reports.Prs;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.PrintModule.Utilities;
using Belvivex.App.Services.sp;
using Belvivex.App.Services.ops;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Microsoft.EntityFrameworkCore;
using static Belvivex.App.Controls.TabManager;
using static Belvivex.App.Dtos.Session;
using FastReport;

namespace Belvivex.App.Forms.sp;

/// <summary>
/// Form for displaying Purchase Invoice list with filtering and search
/// Enhanced with BindingSource for data binding and SortableBindingList for sorting
/// </summary>
public class FrmPurchaseInvoiceList : BaseForm
{
    /// <summary>
    /// Used only by DeleteRecordAsync, which passes the selected id together with the current type.
    /// </summary>
    private readonly IInvoiceService _invoiceService;
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    private readonly IReportService _reportService;
    private readonly ICustomFieldsService _customFieldsService;
    /// <summary>
    /// Search text used by the query. It is assigned only after the debounce delay ends, and
    /// refresh and cancel-search clear it; empty means no text filter.
    /// </summary>
    private string _liveSearchFilter = string.Empty;
    /// <summary>
    /// Current invoice type as the long value of InvoiceType. It starts as Purchase to match combo
    /// index 0 and is changed only by the combo handler. Loading, add, view, edit, delete and the
    /// export file names all read it.
    /// </summary>
    private long _invoiceType = (long)InvoiceType.Purchase;

    #region Private Fields - Data Binding

    /// <summary>
    /// BindingSource for data binding (Enhanced)
    /// </summary>
    private readonly BindingSource _bindingSource;

    /// <summary>
    /// Purchase Invoice list data source (SortableBindingList for sorting support)
    /// </summary>
    private SortableBindingList<PurchaseInvoiceListViewModel> _purchaseInvoiceList;

    #endregion

    /// <summary>
    /// Source of the running load. Each load cancels the previous one and stores its own, and only
    /// the load that still owns this field resets it in its finally block.
    /// </summary>
    private CancellationTokenSource? _loadOperationCts;
    /// <summary>
    /// Source of the pending live-search delay. Each text change cancels and replaces it, so only
    /// the last change within 300 ms reaches a load.
    /// </summary>
    private CancellationTokenSource? _debounceCts;
    /// <summary>
    /// True while the code itself changes the type combo or the search box, so their change
    /// handlers return without loading.
    /// </summary>
    private bool _isInitializing;

    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Grid with a totals row. SetupGridColumnsAsync fills its lists of hidden and summed columns.
    /// </summary>
    private DataGridViewTotals dataGridView;
    private ToolTip toolTip;
    private BaseToolbar _baseToolbar;

    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    public FrmPurchaseInvoiceList(IDbContextFactory<DBContext> dbContextFactory, IInvoiceService invoiceService, IReportService reportService, ICustomFieldsService customFieldsService)
    {
        // The designer controls must exist before the toolbar and grid are used below and in
        // InitializeFormAsync.
        InitializeComponent();

        _dbContextFactory = dbContextFactory;
        _reportService = reportService;
        _invoiceService = invoiceService;
        _customFieldsService = customFieldsService;

        // Initialize BindingSource
        _bindingSource = new BindingSource();
        // Starts empty so the binding source holds a list before the first load.
        // SetupGridColumnsAsync binds the grid to this source once its columns exist.
        _purchaseInvoiceList = new SortableBindingList<PurchaseInvoiceListViewModel>();
        _bindingSource.DataSource = _purchaseInvoiceList;

        // Show loading indicator without blocking initialization
        this.RunWithHiddenLoading(() => InitializeFormAsync(), "در حال بارگذاری فاکتورهای خرید...");

        // Both column setup and the first load are started through RunSafe. Each load detaches the
        // list and later attaches a new one, while the grid stays bound to the same BindingSource.
        this.Load += (s, e) =>
        {
            try
            {
                EventHandlerExtensions.RunSafe(() => SetupGridColumnsAsync(), nameof(SetupGridColumnsAsync));
                EventHandlerExtensions.RunSafe(() => LoadPurchaseInvoicesAsync(), nameof(LoadPurchaseInvoicesAsync));
            }
            catch (Exception ex)
            {
                // Only exceptions thrown synchronously while starting the two calls reach this
                // handler.
                AppLogger.LogError(ex);
                if (!IsDisposed)
                    CustomMessageBox.Show($"خطا در بارگذاری فرم: {ex.Message}", "خطا",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        };
    }

    /// <summary>
    /// Initialize form asynchronously
    /// </summary>
    private async Task InitializeFormAsync()
    {
        // The From date becomes the first day of the current Persian month. The first eight
        // characters are kept and "01" is appended, so a value shaped yyyy/MM/dd keeps yyyy/MM/
        // and ends in 01.
        var persianToday = DateTimeHelper.ToPersianDate(DateTime.Now);
        _baseToolbar.TxtFromDate.Text = persianToday.Substring(0, 8) + "01";
        // The To date defaults to the session's fiscal year end, so the default range runs from
        // the start of the month through the end of the fiscal year.
        _baseToolbar.TxtToDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate);

        // Handlers are wired before SetupAuthorization runs, and the auto-hide step finishes
        // inside this call. The permission checks that follow therefore set the final visibility
        // of those buttons.
        await SetupToolbarAsync();

        SetupAuthorization();

        // Set initial selection
        _isInitializing = true;
        // Selecting index 0 again under the flag keeps the type handler from starting a load. The
        // first load comes from the Load event instead.
        try
        {
            if (_baseToolbar.CmbSelectType.Items.Count > 0)
                _baseToolbar.CmbSelectType.SelectedIndex = 0;
        }
        finally
        {
            _isInitializing = false;
        }

        // Subscribed once here and removed in OnFormClosing.
        dataGridView.CellDoubleClick += DataGridView_CellDoubleClick;
    }

    /// <summary>
    /// Setup toolbar event handlers
    /// </summary>
    private async Task SetupToolbarAsync()
    {
        _baseToolbar.FromDateClicked += (s, e) => ShowFromDatePicker();
        _baseToolbar.ToDateClicked += (s, e) => ShowToDatePicker();
        // Changing the type reloads the list with the new type. Like the other async handlers, it
        // runs through RunSafe under the method's name.
        _baseToolbar.CmbSelectTypeIndexChanged += (s, e) => EventHandlerExtensions.RunSafe(() => OnCmbSelectTypeIndexChangedAsync(), nameof(OnCmbSelectTypeIndexChangedAsync));

        InitializeCmbSelectTypeItems();
        _baseToolbar.AddClicked += (s, e) => EventHandlerExtensions.RunSafe(() => AddNewRecordAsync(), nameof(AddNewRecordAsync));
        _baseToolbar.DeleteClicked += (s, e) => EventHandlerExtensions.RunSafe(() => DeleteRecordAsync(), nameof(DeleteRecordAsync));
        _baseToolbar.ViewClicked += (s, e) => EventHandlerExtensions.RunSafe(() => ViewRecordAsync(), nameof(ViewRecordAsync));
        _baseToolbar.EditClicked += (s, e) => EventHandlerExtensions.RunSafe(() => EditRecordAsync(), nameof(EditRecordAsync));
        _baseToolbar.RefreshClicked += (s, e) => EventHandlerExtensions.RunSafe(() => RefreshAsync(), nameof(RefreshAsync));
        _baseToolbar.QuickPrintClicked += (s, e) => EventHandlerExtensions.RunSafe(() => QuickPrintRecordAsync(), nameof(QuickPrintRecordAsync));
        _baseToolbar.PrintInTemplateClicked += (s, e) => EventHandlerExtensions.RunSafe(() => PrintInTemplateRecordAsync(), nameof(PrintInTemplateRecordAsync));
        _baseToolbar.ProfileViewClicked += (s, e) => ShowPartyProfile();
        _baseToolbar.PersonWorkSheetClicked += (s, e) => EventHandlerExtensions.RunSafe(() => ShowPersonWorkSheetAsync(), nameof(ShowPersonWorkSheetAsync));
        _baseToolbar.ToPDFClicked += (s, e) => ExportToPdf();
        _baseToolbar.ToExcelClicked += (s, e) => ExportToExcel();
        _baseToolbar.ToChartClicked += (s, e) => ShowChart();
        _baseToolbar.LiveSearchChanged += (s, e) => EventHandlerExtensions.RunSafe(() => OnLiveSearchChangedAsync(), nameof(OnLiveSearchChangedAsync));
        _baseToolbar.CancelSearchClicked += (s, e) => EventHandlerExtensions.RunSafe(() => CancelSearchAsync(), nameof(CancelSearchAsync));
        // Exit closes the form, which runs OnFormClosing to cancel pending work.
        _baseToolbar.ExitClicked += (s, e) => { if (!IsDisposed) this.Close(); };

        // Automatically hide unused buttons based on permissions
        await _baseToolbar.AutoHideUnusedButtonsAsync();
    }

    /// <summary>
    /// Setup toolbar permissions
    /// </summary>
    private void SetupAuthorization()
    {
        // Add and Edit visibility depend on access to the invoice entry form. Delete, View, Excel
        // and Chart check actions on this list form, and Profile and Worksheet check their own
        // target forms.
        _baseToolbar.BtnAdd.Visible = PermissionService.Check(AppFormNames.FrmPurchaseInvoice);
        _baseToolbar.BtnDelete.Visible = PermissionService.HasPermission(AppFormNames.FrmPurchaseInvoiceList, FormActions.Delete);
        _baseToolbar.BtnView.Visible = PermissionService.HasPermission(AppFormNames.FrmPurchaseInvoiceList, FormActions.Read);
        _baseToolbar.BtnEdit.Visible = PermissionService.Check(AppFormNames.FrmPurchaseInvoice);
        _baseToolbar.BtnToExcel.Visible = PermissionService.HasPermission(AppFormNames.FrmPurchaseInvoiceList, FormActions.ToExcel);
        _baseToolbar.BtnToChart.Visible = PermissionService.HasPermission(AppFormNames.FrmPurchaseInvoiceList, FormActions.ToChart);
        _baseToolbar.BtnProfileView.Visible = PermissionService.Check(AppFormNames.FrmParties);
        _baseToolbar.BtnPersonWorkSheet.Visible = PermissionService.Check(AppFormNames.FloatAccountWorksheet);
    }

    /// <summary>
    /// Initialize ComboBox types for invoice selection (Purchase, PurchaseReturn, etc.)
    /// </summary>
    private void InitializeCmbSelectTypeItems()
    {
        _baseToolbar.LblSelectType.Text = "شکاسه;نوع فاکتور";
        // Item order is the mapping: OnCmbSelectTypeIndexChangedAsync turns index 0 into Purchase
        // and index 1 into PurchaseReturn. Adding or reordering items needs that switch changed as
        // well.
        _baseToolbar.CmbSelectType.Items.Clear();
        _baseToolbar.CmbSelectType.Items.Add("خرید");
        _baseToolbar.CmbSelectType.Items.Add("برگشت خرید");
        _baseToolbar.CmbSelectType.SelectedIndex = 0;
    }

    /// <summary>
    /// Handle selection change - switch between invoice types
    /// </summary>
    private async Task OnCmbSelectTypeIndexChangedAsync()
    {
        // Returns while code sets the combo, so no load runs during initialization.
        if (_isInitializing) return;

        // Map ComboBox selection to InvoiceType
        _invoiceType = _baseToolbar.CmbSelectType.SelectedIndex switch
        {
            0 => (long)InvoiceType.Purchase,        // خرید
            1 => (long)InvoiceType.PurchaseReturn,  // برگشت خرید
            _ => (long)InvoiceType.Purchase
        };

        await LoadPurchaseInvoicesAsync();
    }

    /// <summary>
    /// Get current selected Purchase Invoice
    /// </summary>
    private PurchaseInvoiceListViewModel? GetCurrentInvoice()
    {
        // Current follows the grid's current row through the binding source. It is null when the
        // list is empty or the source's DataSource is null during a load.
        return _bindingSource.Current as PurchaseInvoiceListViewModel;
    }

    #endregion

    #region Data Loading and Filtering

    /// <summary>
    /// Load purchase invoices async
    /// </summary>
    private async Task LoadPurchaseInvoicesAsync()
    {
        // Cancel any previous load operation
        _loadOperationCts?.Cancel();
        // The new source stays in a local so the finally block can tell whether a newer load has
        // since replaced the field.
        var loadCts = new CancellationTokenSource();
        _loadOperationCts = loadCts;
        var loadCt = loadCts.Token;

        // A disabled grid marks a load in progress. ShowChart and both exports return early while
        // it lasts.
        if (!IsDisposed)
            dataGridView.Enabled = false;

        // Detaching the list leaves the grid empty until the new rows are attached.
        if (!IsDisposed)
            _bindingSource.DataSource = null;

        FrmMain.ShowMarqueeProgress(true, "در حال بارگذاری فاکتورهای خرید...");
        // Yielding lets the UI repaint the progress display before the query work begins.
        await Task.Yield();

        try
        {
            // The Persian text dates are converted for comparison with DocDate. Both bounds are
            // inclusive in the filter below.
            var fromDateGregorian = DateTimeHelper.ToGregorianDate(_baseToolbar.TxtFromDate.Text);
            var toDateGregorian = DateTimeHelper.ToGregorianDate(_baseToolbar.TxtToDate.Text);
            // Whitespace-only input trims to "", and the check below then skips the text filter.
            // For example, "  " loads the unfiltered range.
            var searchTerm = string.IsNullOrEmpty(_liveSearchFilter) ? null : _liveSearchFilter.Trim();

            FrmMain.SetProgressStatus("در حال آماده‌سازی پرس‌وجو...");

            // A fresh context per load, disposed when the method ends. It is created with the load
            // token, so a superseding load can cancel even its creation.
            await using var context = await _dbContextFactory.CreateDbContextAsync(loadCt);
            
            // Read-only query without change tracking. Rows must match the session company,
            // session fiscal year, the selected type and the date range.
            var query = context.Invoices
                .AsNoTracking()
                .AsSplitQuery()
                .Where(p => 
                    p.CompanyId == Session.Current.CompanyId &&
                    p.FiscalYearId == Session.Current.FiscalYearId &&
                    p.InvoiceTypeId == _invoiceType &&
                    p.DocDate >= fromDateGregorian &&
                    p.DocDate <= toDateGregorian);

            // Apply search filter
            if (!string.IsNullOrEmpty(searchTerm))
            {
                // The term is matched as a substring of the document number's text, the
                // description, the party code and name, the warehouse name and the three custom
                // fields. Each nullable navigation or field is tested for null before its
                // Contains.
                query = query.Where(p =>
                    p.DocNo.ToString().Contains(searchTerm) ||
                    (p.Description != null && p.Description.Contains(searchTerm)) ||
                    (p.PersonFloatAccount != null && p.PersonFloatAccount.Code.Contains(searchTerm)) ||
                    (p.PersonFloatAccount != null && p.PersonFloatAccount.Name.Contains(searchTerm)) ||
                    (p.Warehouse != null && p.Warehouse.Name.Contains(searchTerm)) ||
                    (p.CustomField1 != null && p.CustomField1.Contains(searchTerm)) ||
                    (p.CustomField2 != null && p.CustomField2.Contains(searchTerm)) ||
                    (p.CustomField3 != null && p.CustomField3.Contains(searchTerm))
                );
            }

            // Checkpoints between stages let a superseded or closed load stop before doing more
            // work or touching controls.
            loadCt.ThrowIfCancellationRequested();

            FrmMain.SetProgressStatus("در حال شمارش فاکتورها...");
            // Counts the filtered rows before ordering and projection. The count is shown in the
            // status label.
            var totalCount = await query.CountAsync(loadCt);

            loadCt.ThrowIfCancellationRequested();

            FrmMain.SetProgressStatus("در حال دریافت داده‌های فاکتورهای خرید...");
            // Newest documents come first, and ties are ordered by document number descending. The
            // projection fetches only the listed columns and uses "-" for a missing party,
            // warehouse or user name and 0 for a missing warehouse id.
            var query2 = query
                .OrderByDescending(x => x.DocDate)
                .ThenByDescending(x => x.DocNo)
                .Select(x => new
                {
                    x.Id,
                    x.DocNo,
                    x.DocDate,
                    x.Amount,
                    x.DiscountAmount,
                    x.TaxAmount,
                    x.PurchaseCostAmount,
                    x.PurchaseCostTaxAmount,
                    x.PayableAmount,
                    x.Description,
                    x.PersonFloatAccountId,
                    WarehouseId = x.Warehouse != null ? x.Warehouse.Id : 0L,
                    x.CustomField1,
                    x.CustomField2,
                    x.CustomField3,
                    PersonFloatAccountCode = x.PersonFloatAccount != null ? x.PersonFloatAccount.Code : "-",
                    PersonFloatAccountName = x.PersonFloatAccount != null ? x.PersonFloatAccount.Name : "-",
                    WarehouseName = x.Warehouse != null ? x.Warehouse.Name : "-",
                    InsertedByName = x.InsertedByNavigation != null ? x.InsertedByNavigation.Name : "-",
                    UpdatedByName = x.UpdatedByNavigation != null ? x.UpdatedByNavigation.Name : "-"
                });

            // Execute query
            var invoices = await query2.ToListAsync(loadCt);

            loadCt.ThrowIfCancellationRequested();

            // The form may have closed during the await. Returning here skips all control updates
            // while the finally block still runs.
            if (IsDisposed) return;

            FrmMain.SetProgressStatus("در حال آماده‌سازی داده‌ها...");
            // Row numbers start at 1 in query order, so they keep showing load order after the
            // user sorts by another column.
            var viewModels = new List<PurchaseInvoiceListViewModel>(invoices.Count);
            var rowNumber = 1;
            foreach (var x in invoices)
            {
                loadCt.ThrowIfCancellationRequested();
                // Nullable amounts become 0, so the summed columns and the N0 format always get
                // numbers.
                viewModels.Add(new PurchaseInvoiceListViewModel
                {
                    RowNumber = rowNumber++,
                    Id = x.Id,
                    DocNo = x.DocNo,
                    Fdate = DateTimeHelper.ToPersianDate(x.DocDate),
                    PersonFloatAccountCode = x.PersonFloatAccountCode,
                    PersonFloatAccountName = x.PersonFloatAccountName,
                    Amount = x.Amount,
                    DiscountAmount = x.DiscountAmount ?? 0,
                    TaxAmount = x.TaxAmount ?? 0,
                    PurchaseCostAmount = x.PurchaseCostAmount ?? 0,
                    PurchaseCostTaxAmount = x.PurchaseCostTaxAmount ?? 0,
                    PayableAmount = x.PayableAmount,
                    Description = x.Description,
                    WarehouseName = x.WarehouseName,
                    InsertedBy = x.InsertedByName,
                    UpdatedBy = x.UpdatedByName,
                    WarehouseId = x.WarehouseId,
                    PersonFloatAccountId = x.PersonFloatAccountId,
                    CustomField1 = x.CustomField1,
                    CustomField2 = x.CustomField2,
                    CustomField3 = x.CustomField3
                });
            }

            loadCt.ThrowIfCancellationRequested();

            // A new list is built on every load and replaces both the field and the DataSource
            // instead of being changed in place.
            var sortableList = new SortableBindingList<PurchaseInvoiceListViewModel>(viewModels);

            if (IsDisposed) return;

            FrmMain.SetProgressStatus("در حال نمایش داده‌ها...");
            // Update UI on UI thread
            _purchaseInvoiceList = sortableList;
            _bindingSource.DataSource = _purchaseInvoiceList;

            // Update status label
            if (_baseToolbar.LblStatus != null)
                _baseToolbar.LblStatus.Text = $"تعداد: {totalCount:N0}";

            // Apply theme after data is loaded
            ThemeManager.SetupAlternatingRows(dataGridView, CurrentTheme);
            // Clears the grid's highlight after the rows are attached.
            dataGridView.ClearSelection();
        }
        catch (OperationCanceledException)
        {
            // Operation was cancelled, ignore
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "خطا در بارگذاری فاکتورهای خرید از پایگاه داده");
            if (!IsDisposed)
                CustomMessageBox.Show($"خطا در بارگذاری داده‌ها:\n{ex.Message}", "خطا",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
            // Clear CancellationTokenSource reference if it's still the same (prevents race condition)
            if (_loadOperationCts == loadCts)
            {
                // Only the load that still owns the field re-enables the grid and hides the
                // progress display. A superseded load leaves both to the newer load, so the grid
                // stays disabled until the latest load ends.
                _loadOperationCts = null;
                if (!IsDisposed) dataGridView.Enabled = true;
                FrmMain.ShowMarqueeProgress(false, "-");
            }
            // Disposes the local source whether the load finished, was cancelled or failed.
            loadCts.Dispose();
        }
    }

    /// <summary>
    /// Clear live search and reload data
    /// </summary>
    private async Task RefreshAsync()
    {
        // The flag stops clearing the text box from starting a debounced search. The filter is
        // cleared directly and exactly one load follows.
        _isInitializing = true;
        try
        {
            _baseToolbar.TxtLiveSearch.Text = string.Empty;
            _liveSearchFilter = string.Empty;
        }
        finally
        {
            _isInitializing = false;
        }

        await LoadPurchaseInvoicesAsync();
    }

    /// <summary>
    /// Live search with debounce
    /// </summary>
    private async Task OnLiveSearchChangedAsync()
    {
        // Returns when refresh or cancel-search is clearing the box.
        if (_isInitializing) return;

        // Cancelling the previous source ends its pending Task.Delay with
        // OperationCanceledException, which that call swallows.
        _debounceCts?.Cancel();
        _debounceCts?.Dispose();
        _debounceCts = new CancellationTokenSource();
        var token = _debounceCts.Token;

        try
        {
            // 300 ms debounce. For three keystrokes 100 ms apart, the first two delays are
            // cancelled and a single load runs about 300 ms after the last keystroke.
            await Task.Delay(300, token);
            token.ThrowIfCancellationRequested();

            // The text is read after the delay, so it is the latest value in the box.
            _liveSearchFilter = _baseToolbar.TxtLiveSearch.Text;
            await LoadPurchaseInvoicesAsync();
        }
        catch (OperationCanceledException)
        {
        }
    }

    /// <summary>
    /// Cancel live search and reload data
    /// </summary>
    private async Task CancelSearchAsync()
    {
        // Same effect as RefreshAsync: the box is cleared under the flag, then the filter is reset
        // and the list reloads.
        _isInitializing = true;
        try
        {
            _baseToolbar.TxtLiveSearch.Text = string.Empty;
        }
        finally
        {
            _isInitializing = false;
        }

        _liveSearchFilter = string.Empty;
        await LoadPurchaseInvoicesAsync();
    }

    #endregion

    #region Report Generation

    /// <summary>
    /// Show chart based on current grid data
    /// </summary>
    private void ShowChart()
    {
        // A disabled grid means a load is running, so the chart is not opened.
        if (!dataGridView.Enabled) return;

        try
        {
            // Also treats a first row that is the new-row placeholder as no data.
            if (dataGridView.Rows.Count == 0 || dataGridView.Rows[0].IsNewRow)
            {
                CustomMessageBox.Show("داده‌ای برای نمایش نمودار وجود ندارد.", "هشدار",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Open Generic ChartForm, passing the DataGridView to handle Export Data
            var chartForm = new ChartForm(dataGridView);
            chartForm.Show(this);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            if (!IsDisposed)
                CustomMessageBox.Show($"خطا در باز کردن نمودار: {ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
    #endregion

    #region Event Handlers

    private void DataGridView_CellDoubleClick(object? sender, DataGridViewCellEventArgs e)
    {
        // Header clicks arrive with row index -1.
        if (e.RowIndex < 0) return; // Ignore header clicks
        EventHandlerExtensions.RunSafe(() => ViewRecordAsync(), nameof(ViewRecordAsync));
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        try
        {
            // Unsubscribe from events
            dataGridView.CellDoubleClick -= DataGridView_CellDoubleClick;
            // Cancel any pending operations
            _loadOperationCts?.Cancel();
            _loadOperationCts?.Dispose();
            _loadOperationCts = null;

            // Cancel any pending debounce
            _debounceCts?.Cancel();
            _debounceCts?.Dispose();
            _debounceCts = null;
        }
        catch { }

        base.OnFormClosing(e);
    }

    /// <summary>
    /// Clean up resources
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // The components container owns the tooltip.
        if (disposing) components?.Dispose();
        base.Dispose(disposing);
    }

    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
        dataGridView = new DataGridViewTotals();
        toolTip = new ToolTip(components);
        _baseToolbar = new BaseToolbar();
        ((System.ComponentModel.ISupportInitialize)dataGridView).BeginInit();
        SuspendLayout();
        // 
        // dataGridView
        // 
        dataGridView.AllowUserToAddRows = false;
        dataGridView.AllowUserToDeleteRows = false;
        dataGridView.AllowUserToOrderColumns = true;
        dataGridView.BackgroundColor = Color.FromArgb(127, 179, 201);
        dataGridView.BorderStyle = BorderStyle.None;
        dataGridView.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
        dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
        dataGridViewCellStyle1.Font = new Font("B Nazanin,B Farnaz,Vazirmatn", 10F, FontStyle.Bold);
        dataGridViewCellStyle1.ForeColor = Color.White;
        dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
        dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        dataGridView.ColumnHeadersHeight = 32;
        dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
        dataGridViewCellStyle2.Font = new Font("B Nazanin,B Farnaz,Vazirmatn", 9.2F);
        dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
        dataGridViewCellStyle2.SelectionForeColor = Color.White;
        dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
        dataGridView.DefaultCellStyle = dataGridViewCellStyle2;
        dataGridView.Dock = DockStyle.Fill;
        dataGridView.EnableHeadersVisualStyles = false;
        dataGridView.Font = new Font("B Nazanin,B Farnaz,Vazirmatn", 9.2F);
        dataGridView.Location = new Point(0, 30);
        dataGridView.Margin = new Padding(2, 0, 2, 0);
        dataGridView.MultiSelect = false;
        dataGridView.Name = "dataGridView";
        dataGridView.ReadOnly = true;
        dataGridView.RightToLeft = RightToLeft.Yes;
        dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
        dataGridViewCellStyle3.Font = new Font("B Nazanin,B Farnaz,Vazirmatn", 9.2F);
        dataGridViewCellStyle3.ForeColor = Color.White;
        dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
        dataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
        dataGridView.RowHeadersWidth = 20;
        dataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        dataGridView.RowTemplate.DefaultCellStyle.Font = new Font("B Nazanin,B Farnaz,Vazirmatn", 9.2F, FontStyle.Regular, GraphicsUnit.Point, 178);
        dataGridView.RowTemplate.DefaultCellStyle.NullValue = null;
        dataGridView.RowTemplate.Height = 24;
        dataGridView.Size = new Size(1084, 431);
        dataGridView.TabIndex = 1;
        dataGridView.TotalRowBackColor = Color.FromArgb(106, 168, 177);
        dataGridView.TotalRowFont = new Font("B Nazanin,B Farnaz,Vazirmatn", 9.2F);
        dataGridView.TotalRowForeColor = Color.FromArgb(26, 46, 53);
        dataGridView.TotalRowHeight = 25;
        // 
        // _baseToolbar
        // 
        _baseToolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _baseToolbar.Dock = DockStyle.Top;
        _baseToolbar.Location = new Point(0, 0);
        _baseToolbar.Margin = new Padding(0);
        _baseToolbar.MinimumSize = new Size(310, 24);
        _baseToolbar.Name = "_baseToolbar";
        _baseToolbar.Size = new Size(1084, 30);
        _baseToolbar.TabIndex = 2;
        // 
        // FrmPurchaseInvoiceList
        // 
        AutoScaleDimensions = new SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;
        ClientSize = new Size(1084, 461);
        Controls.Add(dataGridView);
        Controls.Add(_baseToolbar);
        Font = new Font("B Nazanin,B Farnaz,Vazirmatn", 9.2F, FontStyle.Regular, GraphicsUnit.Point, 178);
        Margin = new Padding(4, 3, 4, 3);
        MinimumFormSize = new Size(1100, 500);
        MinimumSize = new Size(1100, 500);
        Name = "FrmPurchaseInvoiceList";
        Text = "لیست فاکتورهای خرید";
        WindowState = FormWindowState.Maximized;
        ((System.ComponentModel.ISupportInitialize)dataGridView).EndInit();
        ResumeLayout(false);
    }

    #endregion

    #region Private Helper Methods

    /// <summary>
    /// Opens an empty form (id 0) for the current type. Its FormClosed handler reloads the list,
    /// and the using block disposes the form after the awaited ShowAsync returns.
    /// </summary>
    private async Task AddNewRecordAsync()
    {
        if (IsDisposed) return;

        switch (_invoiceType)
        {
            case (long)InvoiceType.Purchase:
                using (var frmPurchaseInvoice = FormFactory.CreatePurchaseInvoiceForm(0, true, false))
                {
                    frmPurchaseInvoice.FormClosed += (s, e) =>
                        EventHandlerExtensions.RunSafe(() => LoadPurchaseInvoicesAsync(), nameof(LoadPurchaseInvoicesAsync));

                    await frmPurchaseInvoice.ShowAsync(this);
                }
                break;
            case (long)InvoiceType.PurchaseReturn:
                using (var frmPurchaseReturnInvoice = FormFactory.CreatePurchaseReturnInvoiceForm(0, true, false))
                {
                    frmPurchaseReturnInvoice.FormClosed += (s, e) =>
                        EventHandlerExtensions.RunSafe(() => LoadPurchaseInvoicesAsync(), nameof(LoadPurchaseInvoicesAsync));

                    await frmPurchaseReturnInvoice.ShowAsync(this);
                }
                break;
            default:
                CustomMessageBox.Show($"نوع فاکتور پشتیبانی نمی شود", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                break;
        }
        
        await Task.CompletedTask;
    }

    /// <summary>
    /// Checks, in order: a row is selected, the user confirms, and the id is not 0. Only then does
    /// it delete through the service, which receives the current type.
    /// </summary>
    private async Task DeleteRecordAsync()
    {
        if (IsDisposed) return;

        var invoice = GetCurrentInvoice();
        if (invoice == null)
        {
            CustomMessageBox.Show("لطفاً یک فاکتور خرید انتخاب کنید.", "هشدار",
                MessageBoxButtons.OK, MessageBoxIcon.None);
            return;
        }

        var result = DialogHelper.ShowQuestion("آیا از حذف فاکتور خرید انتخاب شده اطمینان دارید؟",
            "تأیید حذف");
        if (!result) return;

        try
        {
            // An id of 0 is refused before the service is called.
            if (invoice.Id == 0)
            {
                CustomMessageBox.Show("شناسه فاکتور خرید نامعتبر است.", "هشدار",
                    MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }

            // Use service DeleteInvoiceAsync - properly reverses warehouse and float account balances
            var (success, message) = await _invoiceService
                .DeleteInvoiceAsync(invoice.Id, (InvoiceType)_invoiceType);

            if (success)
            {
                if (IsDisposed) return;
                // The success text uses the description of the current InvoiceType. The list then
                // reloads, so the deleted row disappears.
                CustomMessageBox.Show($"{AppEnumHelper.GetDescription<InvoiceType>(_invoiceType)} با موفقیت حذف شد.", 
                    "موفقیت", MessageBoxButtons.OK, MessageBoxIcon.Information);
                
                await LoadPurchaseInvoicesAsync();

            }
            else
            {
                // On failure the service's message is shown and the list is not reloaded.
                if (!IsDisposed)
                    CustomMessageBox.Show($"حذف فاکتور خرید با مشکل مواجه شد.\n{message}", "خطا",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        catch (Exception ex)
        {
            if (!IsDisposed)
                AppLogger.LogError(ex, "حذف فاکتور خرید با مشکل مواجه شد.");
            if (!IsDisposed)
                CustomMessageBox.Show($"حذف فاکتور خرید با مشکل مواجه شد.\n{ex.Message}", "خطا",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Opens the selected invoice in the form for the current type. Unlike add and edit, no reload
    /// on close is attached here.
    /// </summary>
    private async Task ViewRecordAsync()
    {
        if (IsDisposed) return;

        var invoice = GetCurrentInvoice();
        if (invoice == null)
        {
            CustomMessageBox.Show("لطفاً یک فاکتور خرید انتخاب کنید.", "هشدار",
                MessageBoxButtons.OK, MessageBoxIcon.None);
            return;
        }

        if (invoice.Id == 0)
        {
            CustomMessageBox.Show("شناسه فاکتور خرید نامعتبر است.", "هشدار",
                MessageBoxButtons.OK, MessageBoxIcon.None);
            return;
        }

        switch (_invoiceType)
        {
            case (long)InvoiceType.Purchase:
                // This form is not wrapped in a using block, unlike the ones in add and edit.
                await FormFactory.CreatePurchaseInvoiceForm(invoice.Id, false, true).ShowAsync(this);
                break;
            case (long)InvoiceType.PurchaseReturn:
                await FormFactory.CreatePurchaseReturnInvoiceForm(invoice.Id, false, true).ShowAsync(this);
                break;
            default:
                CustomMessageBox.Show($"نوع فاکتور پشتیبانی نمی شود", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                break;
        }
    }

    /// <summary>
    /// Same checks as view. The form opens with the selected id, and closing it reloads the list.
    /// </summary>
    private async Task EditRecordAsync()
    {
        if (IsDisposed) return;

        var invoice = GetCurrentInvoice();
        if (invoice == null)
        {
            CustomMessageBox.Show("لطفاً یک فاکتور خرید انتخاب کنید.", "هشدار",
                MessageBoxButtons.OK, MessageBoxIcon.None);
            return;
        }

        if (invoice.Id == 0)
        {
            CustomMessageBox.Show("شناسه فاکتور خرید نامعتبر است.", "هشدار",
                MessageBoxButtons.OK, MessageBoxIcon.None);
            return;
        }


        switch (_invoiceType)
        {
            case (long)InvoiceType.Purchase:
                using (var frmPurchaseInvoice = FormFactory.CreatePurchaseInvoiceForm(invoice.Id, false, false))
                {
                    frmPurchaseInvoice.FormClosed += (s, e) => EventHandlerExtensions.RunSafe(() => LoadPurchaseInvoicesAsync(), nameof(LoadPurchaseInvoicesAsync));

                    await frmPurchaseInvoice.ShowAsync(this);
                }
                break;
            case (long)InvoiceType.PurchaseReturn:
                using (var frmPurchaseReturnInvoice = FormFactory.CreatePurchaseReturnInvoiceForm(invoice.Id, false, false))
                {
                    frmPurchaseReturnInvoice.FormClosed += (s, e) => EventHandlerExtensions.RunSafe(() => LoadPurchaseInvoicesAsync(), nameof(LoadPurchaseInvoicesAsync));

                    await frmPurchaseReturnInvoice.ShowAsync(this);
                }
                break;
            default:
                CustomMessageBox.Show($"نوع فاکتور پشتیبانی نمی شود", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                break;
        }

        await Task.CompletedTask;
    }

    /// <summary>
    /// Show party profile in a new tab
    /// </summary>
    private void ShowPartyProfile()
    {
        if (IsDisposed) return;

        // The button is disabled during the work and re-enabled in finally, which also runs on the
        // early return.
        _baseToolbar.BtnProfileView.Enabled = false;
        try
        {
            var selectedInvoice = GetCurrentInvoice();
            if (selectedInvoice is null)
            {
                CustomMessageBox.Show("لطفاً یک فاکتور خرید انتخاب کنید.", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }

            // Invoices without a party have an id of 0 or less and get a message instead of a tab.
            if (selectedInvoice.PersonFloatAccountId > 0)
            {
                // OpenTab receives a tab key and a factory delegate. The delegate captures the
                // selected row, so it uses that row's party id.
                OpenTab("پروفایل_طرف_حساب", () => new FrmPersonProfileReport(_dbContextFactory, selectedInvoice.PersonFloatAccountId), true);
            }
            else
                CustomMessageBox.Show("داده با موفقیت انتخاب نشده است.", "خطا");
        }
        finally
        {
            if (!IsDisposed) _baseToolbar.BtnProfileView.Enabled = true;
        }
    }

    /// <summary>
    /// Show the worksheet of the person linked to the selected invoice's party in a new tab
    /// </summary>
    private async Task ShowPersonWorkSheetAsync()
    {
        // Returns silently with no message when the grid has no current row.
        if (IsDisposed || dataGridView.CurrentRow == null) return;

        var selectedInvoice = GetCurrentInvoice();
        if (selectedInvoice == null)
        {
            CustomMessageBox.Show("لطفاً یک فاکتور خرید انتخاب کنید.", "هشدار",
                MessageBoxButtons.OK, MessageBoxIcon.None);
            return;
        }

        if (selectedInvoice.PersonFloatAccountId <= 0)
        {
            CustomMessageBox.Show("طرف حساب برای این فاکتور مشخص نشده است.", "هشدار",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        try
        {
            await using var context = await _dbContextFactory.CreateDbContextAsync();

            // Reads only the PersonId of the invoice's float account. FirstOrDefaultAsync yields
            // null when the account is missing or its PersonId is null.
            var personId = await context.FloatAccounts
                .AsNoTracking()
                .Where(f => f.Id == selectedInvoice.PersonFloatAccountId)
                .Select(f => f.PersonId)
                .FirstOrDefaultAsync();

            // Both a null and a non-positive person id mean no linked person, so no tab opens.
            if (!personId.HasValue || personId.Value <= 0)
            {
                CustomMessageBox.Show("شخص مرتبط با این طرف حساب یافت نشد.", "هشدار",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (IsDisposed) return;

            // The factory supplies both the tab key and the form creator for that person.
            var (tabName, createForm) = FormFactory.CreatePersonWorkSheetFormInTab(personId.Value);
            OpenTab(tabName, createForm, true);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "نمایش کاربرگ شخص با مشکل مواجه شد.");
            if (!IsDisposed)
                CustomMessageBox.Show($"خطا در نمایش کاربرگ شخص:\n{ex.Message}", "خطا",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Export current grid data to PDF
    /// </summary>
    private void ExportToPdf()
    {
        // Does nothing while a load has the grid disabled.
        if (!dataGridView.Enabled) return;

        try
        {
            // The QuestPDF license type is set before every export, ahead of the helper's call.
            QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Community;
            var invoiceTypeName = AppEnumHelper.GetDescription<InvoiceType>(_invoiceType);
            // The file name is a fixed prefix plus the description of the current invoice type.
            var defaultFileName = "لیست " + invoiceTypeName;
            QuestPdfExportHelper.ExportToPdf(dataGridView, defaultFileName, openAfterExport: true);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            if (!IsDisposed)
                CustomMessageBox.Show($"خطا در صادر کردن به PDF: {ex.Message}");
        }
    }

    /// <summary>
    /// Export current grid data to Excel
    /// </summary>
    private void ExportToExcel()
    {
        if (!dataGridView.Enabled) return;

        try
        {
            // An empty grid shows a warning instead of writing an empty file.
            if (dataGridView.Rows.Count == 0)
            {
                CustomMessageBox.Show("داده‌ای برای صادر کردن وجود ندارد.", "هشدار",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Generate default file name with current date and report name
            var currentPersianDate = DateTimeHelper.GetCurrentPersianDate();
            var invoiceTypeName = AppEnumHelper.GetDescription<InvoiceType>(_invoiceType);
            // Slashes are removed from today's Persian date. A date shaped yyyy/MM/dd gives
            // "yyyyMMdd - <type description>", and ".xlsx" is appended for the file name.
            var defaultFileName = $"{currentPersianDate.Replace("/", string.Empty).Trim()} - {invoiceTypeName}";
            ExcelExportHelper.ExportToExcel(dataGridView, defaultFileName + ".xlsx", defaultFileName);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            if (!IsDisposed)
                CustomMessageBox.Show($"خطا در صادر کردن به اکسل: {ex.Message}", "خطا",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Show from date picker
    /// </summary>
    private void ShowFromDatePicker()
    {
        // The picker opens at the current text. Picking a date writes it to the box and reloads
        // with the new range.
        var initialDate = _baseToolbar.TxtFromDate.Text;
        FrmPersianDatePicker.ShowDatePicker(_baseToolbar.TxtFromDate, x =>
        {
            _baseToolbar.TxtFromDate.Text = x;
            EventHandlerExtensions.RunSafe(() => LoadPurchaseInvoicesAsync(), nameof(LoadPurchaseInvoicesAsync));
        }, this, mode: FrmPersianDatePicker.DatePickerMode.Default, initialDate: initialDate);
    }

    /// <summary>
    /// Show to date picker
    /// </summary>
    private void ShowToDatePicker()
    {
        // Mirrors ShowFromDatePicker for the To date.
        var initialDate = _baseToolbar.TxtToDate.Text;
        FrmPersianDatePicker.ShowDatePicker(_baseToolbar.TxtToDate, x =>
        {
            _baseToolbar.TxtToDate.Text = x;
            EventHandlerExtensions.RunSafe(() => LoadPurchaseInvoicesAsync(), nameof(LoadPurchaseInvoicesAsync));
        }, this, mode: FrmPersianDatePicker.DatePickerMode.Default, initialDate: initialDate);
    }

    /// <summary>
    /// Quick print selected purchase invoice
    /// </summary>
    private async Task QuickPrintRecordAsync()
    {
        if (IsDisposed) return;

        try
        {
            var invoice = GetCurrentInvoice();
            // Returns silently when no row is selected.
            if (invoice == null) return;
            // The report is looked up by the form's Name, which the designer sets to
            // "FrmPurchaseInvoiceList", and by the invoice id. ReportPrinter receives a delegate
            // and runs the lookup itself.
            await ReportPrinter.ShowAsync(() => _reportService.GetReportAsync(Name, invoice.Id), "فاکتور خرید");
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "پرینت سریع فاکتور خرید با مشکل مواجه شد.");
            if (!IsDisposed)
                CustomMessageBox.Show($"پرینت سریع فاکتور خرید با مشکل مواجه شد.\n{ex.Message}", "خطا",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Print invoice in template using report selector
    /// </summary>
    private async Task PrintInTemplateRecordAsync()
    {
        if (IsDisposed) return;

        try
        {
            var invoice = GetCurrentInvoice();
            if (invoice == null) return;

            // Report data is looked up by the form name and invoice id. A null result shows a
            // message instead of opening the selector.
            var reportResult = await _reportService.GetReportDataAsync(Name, invoice.Id);
            if (reportResult is null)
            {
                if (!IsDisposed)
                    CustomMessageBox.Show("به تعداد قالب گزارش انتخاب شده داده بنظر نمی رسد.");
                return;
            }
            if (IsDisposed) return;
            // The selector receives the service, the context factory, the form name, a title, the
            // loaded data and the invoice id. It is disposed when the dialog's await completes.
            using var frmSelector = new Belvivex.App.Modules.PrintModule.Forms.FrmPrintSelector(
                _reportService,
                _dbContextFactory,
                Name,
                "پیش نمایش فاکتور خرید",
                reportResult,
                invoice.Id);
            await FormDialogHelper.ShowDialogAsync(frmSelector, this);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "پرینت فاکتور خرید با مشکل مواجه شد.");
            if (!IsDisposed)
                CustomMessageBox.Show($"پرینت فاکتور خرید با مشکل مواجه شد.\n{ex.Message}", "خطا",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
    #endregion
    
    #region Grid Columns

    /// <summary>
    /// Setup grid columns, totals and active custom field columns
    /// </summary>
    private async Task SetupGridColumnsAsync()
    {
        // These names must match the Name values of the columns added below. The three id columns
        // stay hidden, and the six amount columns are summed in the totals row.
        dataGridView.PermanentlyHiddenColumns.AddRange(new[] { "Id", "WarehouseId", "PersonFloatAccountId" });
        dataGridView.ShowTotals = true;
        dataGridView.ColumnsToSum.AddRange(new[] { "Amount", "DiscountAmount", "TaxAmount", "PurchaseCostAmount", "PurchaseCostTaxAmount", "PayableAmount" });

        // Columns are built by hand, with auto-generation off. Each DataPropertyName must match a
        // property name of PurchaseInvoiceListViewModel for its cells to show data.
        dataGridView.Columns.Clear();
        dataGridView.AutoGenerateColumns = false;
        dataGridView.AllowUserToAddRows = false;
        dataGridView.ReadOnly = true;
        dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

        dataGridView.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = "RowNumber",
            HeaderText = "ردیف",
            Width = 45,
            DataPropertyName = "RowNumber",
            ReadOnly = true,
            DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
        });
        dataGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "DocNo", HeaderText = "شماره", Width = 70, DataPropertyName = "DocNo", ReadOnly = true });
        dataGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "Fdate", HeaderText = "تاریخ", Width = 80, DataPropertyName = "Fdate", ReadOnly = true });
        dataGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "PersonFloatAccountCode", HeaderText = "کد طرف حساب", Width = 70, DataPropertyName = "PersonFloatAccountCode", ReadOnly = true });
        dataGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "PersonFloatAccountName", HeaderText = "نام طرف حساب", Width = 230, DataPropertyName = "PersonFloatAccountName", ReadOnly = true });

        // All six amount columns share the N0 format and left alignment. Their names double as the
        // property names and the summed-column names.
        var amountColumns = new (string Name, string Header, int Width)[]
        {
            ("Amount", "مبلغ", 110),
            ("DiscountAmount", "تخفیف", 100),
            ("TaxAmount", "مالیات", 100),
            ("PurchaseCostAmount", "هزینه خرید", 110),
            ("PurchaseCostTaxAmount", "مالیات هزینه خرید", 110),
            ("PayableAmount", "مبلغ قابل پرداخت", 110)
        };
        foreach (var (name, header, width) in amountColumns)
        {
            dataGridView.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = name,
                HeaderText = header,
                Width = width,
                DataPropertyName = name,
                ReadOnly = true,
                DefaultCellStyle = new DataGridViewCellStyle { Format = "N0", Alignment = DataGridViewContentAlignment.MiddleLeft }
            });
        }

        dataGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "Description", HeaderText = "توضیحات", Width = 130, DataPropertyName = "Description", ReadOnly = true });
        dataGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "WarehouseName", HeaderText = "انبار", Width = 90, DataPropertyName = "WarehouseName", ReadOnly = true });
        // The user columns exist but start hidden.
        dataGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "InsertedBy", HeaderText = "ثبت کننده", Width = 110, DataPropertyName = "InsertedBy", Visible = false, ReadOnly = true });
        dataGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "UpdatedBy", HeaderText = "ویرایش کننده", Width = 110, DataPropertyName = "UpdatedBy", Visible = false, ReadOnly = true });
        dataGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "Id", HeaderText = "شناسه", Width = 50, DataPropertyName = "Id", Visible = false, ReadOnly = true });
        dataGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "WarehouseId", HeaderText = "شناسه انبار", Width = 50, DataPropertyName = "WarehouseId", Visible = false, ReadOnly = true });
        dataGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "PersonFloatAccountId", HeaderText = "شناسه طرف حساب", Width = 50, DataPropertyName = "PersonFloatAccountId", Visible = false, ReadOnly = true });

        // Add active custom fields to the grid columns after loading them from the database
        var activeCustomFields = await _customFieldsService.GetActiveCustomFieldsAsync(nameof(FrmPurchaseInvoice), Session.Current.CompanyId, Session.Current.BranchId);
        foreach (var customField in activeCustomFields)
        {
            dataGridView.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = customField.FieldName,
                HeaderText = customField.LabelText ?? customField.FieldName,
                Width = 150,
                DataPropertyName = customField.FieldName,
                ReadOnly = true
            });
        }

        // The grid binds to the BindingSource once, after its columns exist and with a list in the source
        // (a load may have set it to null): Mono's grid leaves blank the columns it finds no list property
        // for when it binds. Later loads only replace the source's DataSource.
        _bindingSource.DataSource = _purchaseInvoiceList;
        dataGridView.DataSource = _bindingSource;
    }
    #endregion

    /// <summary>
    /// Flat row type the grid binds to. Its property names are the binding keys that the columns
    /// and the totals lists refer to.
    /// </summary>
    private class PurchaseInvoiceListViewModel
    {
        /// <summary>
        /// 1-based position in load order, assigned while mapping the query results.
        /// </summary>
        public int RowNumber { get; set; }
        public long Id { get; set; }
        public string DocNo { get; set; }
        /// <summary>
        /// DocDate converted to a Persian date string.
        /// </summary>
        public string Fdate { get; set; }
        /// <summary>
        /// "-" when the invoice has no party, like PersonFloatAccountName.
        /// </summary>
        public string PersonFloatAccountCode { get; set; }
        public string PersonFloatAccountName { get; set; }
        /// <summary>
        /// The amount properties are non-nullable; nullable database amounts are stored as 0.
        /// </summary>
        public decimal Amount { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal PurchaseCostAmount { get; set; }
        public decimal PurchaseCostTaxAmount { get; set; }
        public decimal PayableAmount { get; set; }
        public string? Description { get; set; }
        public string? WarehouseName { get; set; }
        public string InsertedBy { get; set; }
        public string UpdatedBy { get; set; }
        /// <summary>
        /// 0 when the invoice has no warehouse.
        /// </summary>
        public long WarehouseId { get; set; }
        /// <summary>
        /// The party's float account id. Profile and worksheet act on it only when it is greater
        /// than 0.
        /// </summary>
        public long PersonFloatAccountId { get; set; }
        public string? CustomField1 { get; set; }
        public string? CustomField2 { get; set; }
        public string? CustomField3 { get; set; }
    }
}
