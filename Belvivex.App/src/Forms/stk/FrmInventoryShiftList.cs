/*
 * Lists inventory shift records, each moving stock from a source warehouse to a destination
 * warehouse, in a grid, and opens, edits, deletes, exports, charts and prints them. The
 * constructor builds the controls and starts initialization, which fills the date range, sets the
 * title, wires the toolbar and applies permissions. On Load the grid columns are built and data is
 * loaded. Every route that changes what is shown ends in LoadDataAsync: date picks, refresh,
 * search, cancel search, a closed add or edit form and a delete. _loadCts lets only the newest
 * load restore the grid, and _searchDebounceCts with _suppressLiveSearch throttles the live search
 * box.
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
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Forms;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.PrintModule.Utilities;
using Belvivex.App.Services.ops;
using Belvivex.App.Services.stk;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
namespace Belvivex.App.Forms.stk;

/// <summary>
/// Read-only list screen over inventory shifts; each database access opens its own short-lived
/// DBContext from the factory rather than holding one for the form's lifetime.
/// </summary>
public class FrmInventoryShiftList : BaseForm
{
    /// <summary>
    /// Used to create a fresh DBContext per load or delete; each context is disposed when that
    /// operation ends.
    /// </summary>
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    private readonly IInventoryShiftService _inventoryShiftService;
    private readonly IReportService _reportService;
    private readonly ICustomFieldsService _customFieldsService;

    /// <summary>
    /// Id of the row last right-clicked, parsed from its hidden Id cell in
    /// DataGridView_CellMouseDown; it stays at its previous value when that cell is empty or not
    /// numeric.
    /// </summary>
    private long _contextMenuRecordId;
    /// <summary>
    /// Cancellation source of the newest LoadDataAsync call. A new load cancels the previous one
    /// and replaces this field, and only the call that still owns it clears it in its finally.
    /// </summary>
    private CancellationTokenSource? _loadCts;
    /// <summary>
    /// Cancellation source of the pending 300 ms search wait; each keystroke cancels and replaces
    /// it so only the last wait reaches LoadDataAsync.
    /// </summary>
    private CancellationTokenSource? _searchDebounceCts;
    /// <summary>
    /// Set while code itself changes the search box text, so the TextChanged handler it triggers
    /// does not schedule a debounced reload on top of the explicit one.
    /// </summary>
    private bool _suppressLiveSearch;
    /// <summary>
    /// Filter text that LoadDataAsync applies in memory; empty keeps every row. It changes only
    /// after the debounce or on refresh and cancel, not on each keystroke.
    /// </summary>
    private string _searchText = string.Empty;

    private IContainer components;
    private DataGridViewTotals dataGridView;
    private ContextMenuStrip contextMenuStrip;
    private ToolStripMenuItem viewToolStripMenuItem;
    private ToolTip toolTip;
    private BaseToolbar toolbar;
    private Panel panelToolbar;

    public FrmInventoryShiftList(
        IDbContextFactory<DBContext> dbContextFactory,
        IInventoryShiftService inventoryShiftService,
        IReportService reportService,
        ICustomFieldsService customFieldsService)
    {
        InitializeComponent();
        _dbContextFactory = dbContextFactory;
        _inventoryShiftService = inventoryShiftService;
        _reportService = reportService;
        _customFieldsService = customFieldsService;

        // InitializeFormAsync fills the From and To date boxes, which LoadDataAsync parses on
        // every load.
        this.RunWithHiddenLoading(() => InitializeFormAsync());

        Load += (s, e) =>
        {
            try
            {
                // Both tasks are started through RunSafe without awaiting here, so this catch
                // handles only what is thrown synchronously while starting them. Column setup
                // awaits the custom field lookup and can still be running when the load begins.
                EventHandlerExtensions.RunSafe(() => SetupDataGridViewAsync());
                EventHandlerExtensions.RunSafe(() => LoadDataAsync());
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                {
                    CustomMessageBox.Show("خطا در بارگذاری فرم: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        };
    }

    private async Task InitializeFormAsync()
    {
        try
        {
            var persianNow = DateTimeHelper.ToPersianDate(DateTime.Now);
            // Keeps the first eight characters of a "yyyy/MM/dd" Persian date, which are
            // "yyyy/MM/", and appends "01". The default start is therefore the first day of the
            // current Persian month, and this relies on ToPersianDate returning that fixed-width
            // form.
            toolbar.TxtFromDate.Text = persianNow[..8] + "01";
            // The default end is the fiscal year end, so records dated later in the current month
            // are still included.
            toolbar.TxtToDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate);

            SetTexts();
            await SubscribeToEventsAsync();
            ApplyPermissions();
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "Error in InitializeFormAsync");
            if (!IsDisposed && IsHandleCreated)
            {
                DialogHelper.ShowError("Error initializing form: " + ex.Message, "خطا");
            }
        }
    }
    private void SetTexts()
    {
        Text = Tables.InventoryShift;
    }

    private void ApplyPermissions()
    {
        // Each button is shown only when the session grants the matching action, and the profile
        // view button is always hidden on this form. Hiding a button is the only gate for add,
        // delete and edit here. Double-click and the View menu item check the View permission
        // again themselves.
        toolbar.BtnAdd.Visible = Session.PermissionService.Check(PermissionActionIds.AddNew);
        toolbar.BtnDelete.Visible = Session.PermissionService.Check(PermissionActionIds.Delete);
        toolbar.BtnView.Visible = Session.PermissionService.Check(PermissionActionIds.View);
        toolbar.BtnEdit.Visible = Session.PermissionService.Check(PermissionActionIds.Edit);
        toolbar.BtnToExcel.Visible = Session.PermissionService.Check(PermissionActionIds.ToExcel);
        toolbar.BtnProfileView.Visible = false;
    }

    private async Task SetupDataGridViewAsync()
    {
        // A missing PermissionService makes the comparison false, so price columns are hidden and
        // not summed rather than throwing.
        var permissionViewTotalPrice = Session.PermissionService?.Check(PermissionActionIds.ViewTotalPrice) == true;

        // Columns and the hidden and summed lists are cleared first so that calling this again
        // rebuilds the grid rather than duplicating columns.
        dataGridView.Columns.Clear();
        dataGridView.PermanentlyHiddenColumns.Clear();
        dataGridView.ColumnsToSum.Clear();
        dataGridView.AutoGenerateColumns = false;
        dataGridView.AllowUserToAddRows = false;
        dataGridView.ReadOnly = true;
        dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        dataGridView.MultiSelect = false;

        // These columns stay in the grid but are never shown. Edit, delete, view and print all
        // read the hidden "Id" cell of the current row.
        var hiddenColumns = new List<string>
        {
            "Id",
            "SourceWarehouseId",
            "DestinationWarehouseId",
            "DocDate",
            "RecordStatusTypeName"
        };

        // Without the ViewTotalPrice permission the cost column is hidden, left out of the totals
        // row and not given digit grouping.
        if (!permissionViewTotalPrice)
            hiddenColumns.Add("TotalCostPrice");

        dataGridView.PermanentlyHiddenColumns.AddRange(hiddenColumns.ToArray());

        dataGridView.ShowTotals = true;
        if (permissionViewTotalPrice)
            dataGridView.ColumnsToSum.Add("TotalCostPrice");

        var customFields = await _customFieldsService.GetActiveCustomFieldsAsync(
            FormIds.InventoryShifts,
            Session.Current.CompanyId,
            Session.Current.BranchId);

        // Tuples are (name, header, width, visible, format, readOnly). The name is both the column
        // Name and its DataPropertyName, so it must match a property of the row objects built in
        // LoadDataAsync, or the column stays empty. Numeric formats such as "N0" affect only
        // numeric cells, and string cells show as they are.
        var standardFields = new[]
        {
            ("RowNumber", "ردیف", 45, true, "N0", true),
            ("DocNo", "شماره سند", 80, true, "N0", true),
            ("DocDateShamsi", "تاریخ", 80, true, "N0", true),
            ("DocDate", "تاریخ میلادی", 80, false, "yyyy/MM/dd", true),
            ("SourceWarehouseName", "از انبار", 120, true, "N0", true),
            ("DestinationWarehouseName", "به انبار", 120, true, "N0", true),
            ("TotalCostPrice", "بهای تمام شده کل", 120, true, "N3", true),
            ("Description", "توضیحات", 200, true, "N0", true),
            ("RecordStatusTypeName", "وضعیت ضبط", 80, true, "N0", true),
            ("InsertedByName", "ثبت توسط کاربر", 80, true, "N0", true),
            ("UpdatedByName", "ویرایش توسط کاربر", 80, true, "N0", true),
            ("InsertServerDateTimeShamsi", "زمان ثبت", 80, false, "N0", true),
            ("UpdateServerDateTimeShamsi", "زمان ویرایش", 80, false, "N0", true),
            ("Id", "کد", 50, false, "N0", true),
            ("SourceWarehouseId", "", 50, false, "N0", true),
            ("DestinationWarehouseId", "", 50, false, "N0", true)
        };

        foreach (var (name, header, width, visible, format, readOnly) in standardFields)
        {
            var column = new DataGridViewTextBoxColumn
            {
                Name = name,
                HeaderText = header,
                Width = width,
                DataPropertyName = name,
                Visible = visible,
                ReadOnly = readOnly,
            };
            // Every tuple above carries a non-empty format, so this branch always sets one. The
            // check matters only if an entry with an empty format is added.
            if (!string.IsNullOrEmpty(format))
                column.DefaultCellStyle.Format = format;
            dataGridView.Columns.Add(column);
        }

        // A custom field column binds only when its FieldName matches a row property. The rows
        // expose CustomField1 to CustomField3, and any other name gives a blank column.
        foreach (var field in customFields)
        {
            var column = new DataGridViewTextBoxColumn
            {
                Name = field.FieldName,
                HeaderText = field.LabelText ?? field.FieldName,
                Width = 150,
                Visible = true,
                DataPropertyName = field.FieldName,
                ReadOnly = true
            };
            dataGridView.Columns.Add(column);
        }

        if (permissionViewTotalPrice)
        {
            DataGridViewThreeDigitFormatter.EnableThreeDigitGrouping(dataGridView, new[] { "TotalCostPrice" });
        }
    }

    /// <summary>
    /// Each handler is attached once here. The method is async only to await
    /// AutoHideUnusedButtonsAsync after the toolbar events are in place.
    /// </summary>
    private async Task SubscribeToEventsAsync()
    {
        toolbar.FromDateClicked += OnFromDateClicked;
        toolbar.ToDateClicked += OnToDateClicked;
        toolbar.AddClicked += AddRecordClicked;
        toolbar.ViewClicked += ViewRecordClicked;
        toolbar.DeleteClicked += DeleteRecord;
        toolbar.EditClicked += ModifyRecord;
        toolbar.RefreshClicked += LoadDataEvent;
        toolbar.LiveSearchChanged += LiveSearch_TextChanged;
        toolbar.CancelSearchClicked += CancelSearch_Click;
        toolbar.ToExcelClicked += ToExcelClick;
        toolbar.ToChartClicked += ToChartClick;
        toolbar.QuickPrintClicked += OnQuickPrint;
        toolbar.PrintInTemplateClicked += OnPrintInTemplate;
        toolbar.ExitClicked += BtnExit_Click;

        await toolbar.AutoHideUnusedButtonsAsync();
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        try
        {
            // These grid handlers were attached in InitializeComponent; they are removed so no
            // clicks reach the form while it closes.
            dataGridView.ColumnHeaderMouseClick -= DataGridView_ColumnHeaderMouseClick;
            dataGridView.CellMouseDown -= DataGridView_CellMouseDown;
            dataGridView.CellContentDoubleClick -= DataGridView_CellContentDoubleClick;
            // Cancelling here stops the debounce wait and the running query. _loadCts is left to
            // the running load, whose finally hides the marquee and disposes it.
            _loadCts?.Cancel();
            // The debounce source is owned by this form, so it is cancelled and disposed here,
            // whereas _loadCts is only cancelled.
            _searchDebounceCts?.Cancel();
            _searchDebounceCts?.Dispose();
            _searchDebounceCts = null;
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "Error during cleanup");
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

    private void OnFromDateClicked(object? s, EventArgs e)
    {
        var currentValue = toolbar.TxtFromDate.Text;
        // The picker writes the chosen date into the box and reloads immediately; cancelling the
        // picker leaves the range and the grid unchanged.
        FrmPersianDatePicker.ShowDatePicker(
            toolbar.TxtFromDate,
            persianDate =>
            {
                toolbar.TxtFromDate.Text = persianDate;
                EventHandlerExtensions.RunSafe(() => LoadDataAsync());
            },
            this, true, 10, currentValue);
    }

    private void OnToDateClicked(object? s, EventArgs e)
    {
        var currentValue = toolbar.TxtToDate.Text;
        FrmPersianDatePicker.ShowDatePicker(
            toolbar.TxtToDate,
            persianDate =>
            {
                toolbar.TxtToDate.Text = persianDate;
                EventHandlerExtensions.RunSafe(() => LoadDataAsync());
            },
            this, true, 10, currentValue);
    }

    private void AddRecordClicked(object? s, EventArgs e)
    {
        AddRecord();
    }

    private void ViewRecordClicked(object? s, EventArgs e)
    {
        ViewRecord();
    }

    private void DeleteRecord(object? s, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => DeleteRecordAsync());
    }

    private void ModifyRecord(object? s, EventArgs e)
    {
        ModifyRecord();
    }

    private void LoadDataEvent(object? s, EventArgs e)
    {
        // The box is cleared under _suppressLiveSearch so its TextChanged does not queue a second,
        // debounced load. Then one load runs with an empty filter.
        EventHandlerExtensions.RunSafe(async () =>
        {
            _suppressLiveSearch = true;
            try
            {
                toolbar.TxtLiveSearch.Clear();
                _searchText = string.Empty;
            }
            finally
            {
                _suppressLiveSearch = false;
            }

            await LoadDataAsync();
        });
    }

    private void ToExcelClick(object? s, EventArgs e)
    {
        ExportToExcel();
    }

    private void BtnExit_Click(object? s, EventArgs e)
    {
        if (!IsDisposed)
            Close();
    }

    private void AddRecord()
    {
        // Id 0 opens the form for a new record. The list reloads whenever that form closes,
        // whether or not anything was saved.
        var frm = FormFactory.CreateInventoryShiftForm(0, true, false);
        frm.FormClosed += (_, _) => EventHandlerExtensions.RunSafe(() => LoadDataAsync());
        frm.Show();
    }

    private void ModifyRecord()
    {
        if (dataGridView.CurrentRow == null)
        {
            DialogHelper.ShowWarning("لطفاً یک رکورد را انتخاب کنید.", "پیغام");
            return;
        }

        // An empty, non-numeric or zero Id is rejected before any form opens.
        if (!long.TryParse(dataGridView.CurrentRow.Cells["Id"].Value?.ToString(), out var recordId) || recordId == 0)
        {
            DialogHelper.ShowError("شناسه رکورد نامعتبر است.", "خطا");
            return;
        }

        // Edit passes false as the third argument and reloads on close. ViewRecord passes true and
        // does not reload.
        var frm = FormFactory.CreateInventoryShiftForm(recordId, false, false);
        frm.FormClosed += (_, _) => EventHandlerExtensions.RunSafe(() => LoadDataAsync());
        frm.Show();
    }

    private async Task DeleteRecordAsync()
    {
        if (dataGridView.CurrentRow == null)
        {
            DialogHelper.ShowWarning("لطفاً یک رکورد را انتخاب کنید.", "پیغام");
            return;
        }

        if (!long.TryParse(dataGridView.CurrentRow.Cells["Id"].Value?.ToString(), out var recordId) || recordId == 0)
        {
            DialogHelper.ShowError("شناسه رکورد نامعتبر است.", "خطا");
            return;
        }

        if (!DialogHelper.ShowQuestion("آیا از حذف این رکورد مطمئن هستید؟", "تایید حذف"))
            return;

        // Declared outside the try so the finally can dispose the context after success, a false
        // result or an exception alike.
        DBContext? dbContext = null;
        try
        {
            dbContext = await _dbContextFactory.CreateDbContextAsync();
            var success = await _inventoryShiftService.DeleteInventoryShiftAsync(dbContext, recordId);
            // A false result from the service means nothing was deleted and shows the generic
            // error. Only an exception reaches the detailed messages below.
            if (success)
            {
                if (!IsDisposed)
                {
                    DialogHelper.ShowInfo("رکورد با موفقیت حذف شد.", "موفقیت");
                    // The reload runs only while the form is alive; otherwise the grid it would
                    // fill is already gone.
                    await LoadDataAsync();
                }
            }
            else
            {
                if (!IsDisposed)
                    DialogHelper.ShowError("خطا در حذف رکورد.", "خطا");
            }
        }
        catch (DbUpdateException dbEx)
        {
            AppLogger.LogError(dbEx, $"Failed to delete record with ID {recordId}");
            var errorMessage = dbEx.Message;
            // Joins up to two levels of inner exception with " | ", so an update error wrapping a
            // database error wrapping a constraint error shows "A | B | C". Deeper levels are
            // dropped.
            if (dbEx.InnerException != null)
            {
                errorMessage += $" | {dbEx.InnerException.Message}";
                if (dbEx.InnerException.InnerException != null)
                    errorMessage += $" | {dbEx.InnerException.InnerException.Message}";
            }
            if (!IsDisposed)
                DialogHelper.ShowError($"خطا در حذف رکورد:\n{errorMessage}", "خطا");
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, $"Failed to delete record with ID {recordId}");
            if (!IsDisposed)
                DialogHelper.ShowError($"خطا در حذف رکورد: {ex.Message}", "خطا");
        }
        finally
        {
            if (dbContext != null)
            {
                await dbContext.DisposeAsync();
            }
        }
    }

    private void ExportToExcel()
    {
        // The grid is disabled while LoadDataAsync runs, so an export during a load is ignored
        // rather than exporting a half-bound grid.
        if (!dataGridView.Enabled) return;
        try
        {
            if (dataGridView.Rows.Count == 0)
            {
                DialogHelper.ShowWarning("داده‌ای برای خروجی وجود ندارد.", "پیغام");
                return;
            }

            // Slashes are not allowed in Windows file names, so "yyyy/MM/dd" becomes "yyyy-MM-dd
            // 00-00-00". That string is used both as the file name, with ".xlsx", and as the
            // export's second argument.
            var persianDate = DateTimeHelper.GetCurrentPersianDate()
                .Replace("/", "-").Trim() + " 00-00-00";

            ExcelExportHelper.ExportToExcel(dataGridView,
                $"{persianDate}.xlsx", persianDate);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "Error exporting to Excel");
            if (!IsDisposed)
                DialogHelper.ShowError("خطا در خروجی اکسل: " + ex.Message, "خطا");
        }
    }

    private void ToChartClick(object? s, EventArgs e)
    {
        if (!dataGridView.Enabled) return;
        try
        {
            // Checks for an empty grid, including a grid whose only row is the placeholder new
            // row.
            if (dataGridView.Rows.Count == 0 || dataGridView.Rows[0].IsNewRow)
            {
                DialogHelper.ShowWarning("داده‌ای برای نمایش در نمودار وجود ندارد.", "پیغام");
                return;
            }
            ShowChartForm();
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "Error opening chart form");
            if (!IsDisposed)
                DialogHelper.ShowError("خطا در باز کردن فرم نمودار: " + ex.Message, "خطا");
        }
    }

    private void ShowChartForm()
    {
        var chartForm = new ChartForm(dataGridView);
        chartForm.Show(this);
    }

    private void LiveSearch_TextChanged(object? s, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => DebouncedLiveSearchAsync());
    }

    private async Task DebouncedLiveSearchAsync()
    {
        if (_suppressLiveSearch)
            return;

        // Each keystroke cancels the previous wait. For example, three letters typed 100 ms apart
        // cancel two waits, and a single load starts about 300 ms after the last letter.
        _searchDebounceCts?.Cancel();
        _searchDebounceCts?.Dispose();
        _searchDebounceCts = new CancellationTokenSource();
        var token = _searchDebounceCts.Token;

        try
        {
            await Task.Delay(300, token);
            // Catches a cancellation that arrives after the delay finished but before this
            // continuation ran, so a superseded wait never loads.
            token.ThrowIfCancellationRequested();

            // The box is read now rather than at the keystroke, so the filter is whatever the text
            // is after the pause.
            _searchText = toolbar.TxtLiveSearch.Text;
            await LoadDataAsync();
        }
        catch (OperationCanceledException)
        {
        }
    }

    private void CancelSearch_Click(object? s, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(async () =>
        {
            _suppressLiveSearch = true;
            try
            {
                // Clearing under suppression fires TextChanged without scheduling a debounced
                // load; _searchText is then reset so the explicit load below shows all rows.
                toolbar.TxtLiveSearch.Text = string.Empty;
            }
            finally
            {
                _suppressLiveSearch = false;
            }
            _searchText = string.Empty;

            await LoadDataAsync();
        });
    }

    private void DataGridView_CellMouseDown(object? sender, DataGridViewCellMouseEventArgs e)
    {
        // On a right-click, the clicked cell becomes current. ViewRecord reads CurrentRow, so this
        // makes the context menu act on the clicked row and not on the previously selected one.
        if (e.Button == MouseButtons.Right && e.RowIndex >= 0 && e.ColumnIndex >= 0)
        {
            dataGridView.CurrentCell = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];

            var recordId = dataGridView.CurrentRow?.Cells["Id"].Value;
            if (recordId != null && long.TryParse(recordId.ToString(), out var id))
            {
                _contextMenuRecordId = id;
            }
        }
    }

    private void DataGridView_CellContentDoubleClick(object? sender, DataGridViewCellEventArgs e)
    {
        if (IsDisposed) return;

        // Header cells report row index -1 and are ignored.
        if (e.RowIndex < 0)
            return;

        if (!Session.PermissionService.Check(PermissionActionIds.View))
            return;

        ViewRecord();
    }

    private void ViewRecord()
    {
        if (dataGridView.CurrentRow == null)
        {
            DialogHelper.ShowWarning("لطفاً یک رکورد را انتخاب کنید.", "پیغام");
            return;
        }

        if (!long.TryParse(dataGridView.CurrentRow.Cells["Id"].Value?.ToString(), out var recordId) || recordId == 0)
        {
            DialogHelper.ShowError("شناسه رکورد نامعتبر است.", "خطا");
            return;
        }

        // Opens the same form for the selected Id with true as the third argument; no reload
        // follows because nothing is expected to change.
        var frm = FormFactory.CreateInventoryShiftForm(recordId, false, true);
        frm.Show();
    }
    private void ViewMenuItem_Click(object? s, EventArgs e)
    {
        // The menu item is not hidden by ApplyPermissions, so the View permission is checked here
        // instead.
        if (!Session.PermissionService.Check(PermissionActionIds.View))
            return;

        ViewRecord();
    }

    private void DataGridView_ColumnHeaderMouseClick(object? sender, DataGridViewCellMouseEventArgs e)
    {
        // After a header click, such as a sort, the selection is reset to the first displayed row.
        dataGridView.ClearSelection();

        if (dataGridView.Rows.Count > 0)
        {
            dataGridView.Rows[0].Selected = true;
        }
    }

    private async Task LoadDataAsync()
    {
        // Cancels any load still running and takes ownership of _loadCts. The local cts is kept
        // because a newer call may replace the field before this one finishes.
        _loadCts?.Cancel();
        var cts = new CancellationTokenSource();
        _loadCts = cts;
        var token = cts.Token;

        try
        {
            if (!IsDisposed)
            {
                // Unbinding and disabling the grid blocks export and chart (both check Enabled)
                // and edits on rows that are about to be replaced.
                dataGridView.Enabled = false;
                dataGridView.DataSource = null;
            }

            FrmMain.ShowMarqueeProgress(true, "در حال بارگذاری...");
            // Yields once so the UI can paint the marquee before the parsing and database work
            // starts.
            await Task.Yield();

            try
            {
                var startDate = DateTimeHelper.ToGregorianDate(toolbar.TxtFromDate.Text);
                var endDate = DateTimeHelper.ToGregorianDate(toolbar.TxtToDate.Text);

                FrmMain.SetProgressStatus("در حال ایجاد اتصال به دیتابیس...");
                await using var dbContext = await _dbContextFactory.CreateDbContextAsync(token);

                // The database filters by the session company and fiscal year and by an inclusive
                // DocDate range. Missing warehouses or users become "N/A", and the cost total is
                // summed per shift over its detail lines, with a null detail cost counted as 0.
                var query = dbContext.InventoryShifts
                    .AsNoTracking()
                    .Include(x => x.SourceWarehouse)
                    .Include(x => x.DestinationWarehouse)
                    .Include(x => x.InsertedByNavigation)
                    .Include(x => x.UpdatedByNavigation)
                    .Where(x => x.CompanyId == Session.Current.CompanyId &&
                                x.FiscalYearId == Session.Current.FiscalYearId &&
                                x.DocDate >= startDate && x.DocDate <= endDate)
                    .Select(x => new
                    {
                        x.Id,
                        x.DocNo,
                        x.DocDate,
                        SourceWarehouseName = x.SourceWarehouse != null ? x.SourceWarehouse.Name : "N/A",
                        DestinationWarehouseName = x.DestinationWarehouse != null ? x.DestinationWarehouse.Name : "N/A",
                        TotalCostPrice = x.InventoryShiftDetails.Sum(d => d.TotalCostPrice ?? 0m),
                        x.Description,
                        x.RecordStatusTypeId,
                        InsertedBy = x.InsertedByNavigation != null ? x.InsertedByNavigation.Name : "N/A",
                        UpdatedBy = x.UpdatedByNavigation != null ? x.UpdatedByNavigation.Name : "N/A",
                        x.InsertServerDateTime,
                        x.UpdateServerDateTime,
                        x.SourceWarehouseId,
                        x.DestinationWarehouseId,
                        x.CustomField1,
                        x.CustomField2,
                        x.CustomField3
                    });

                token.ThrowIfCancellationRequested();
                FrmMain.SetProgressStatus("در حال دریافت داده‌ها از دیتابیس...");

                // Newest first: by DocDate descending, then DocNo descending among shifts on the
                // same date.
                var rawData = await query
                    .OrderByDescending(x => x.DocDate)
                    .ThenByDescending(x => x.DocNo)
                    .ToListAsync(token);

                token.ThrowIfCancellationRequested();
                // Returning here still runs the finally below, which releases the progress marquee
                // and disposes cts.
                if (IsDisposed)
                    return;

                FrmMain.SetProgressStatus("در حال تبدیل داده‌ها...");

                // After the query, the status name is resolved in memory from RecordStatusTypeId;
                // all other fields are copied through unchanged.
                var data = rawData.Select(x => new
                {
                    x.Id,
                    x.DocNo,
                    x.DocDate,
                    x.SourceWarehouseName,
                    x.DestinationWarehouseName,
                    x.TotalCostPrice,
                    x.Description,
                    RecordStatusTypeName = AppEnumHelper.GetName<AppEnums.RecordStatus>(x.RecordStatusTypeId),
                    x.InsertedBy,
                    x.UpdatedBy,
                    x.InsertServerDateTime,
                    x.UpdateServerDateTime,
                    x.SourceWarehouseId,
                    x.DestinationWarehouseId,
                    x.CustomField1,
                    x.CustomField2,
                    x.CustomField3
                }).ToList();

                token.ThrowIfCancellationRequested();
                FrmMain.SetProgressStatus("در حال اعمال فیلتر جستجو...");

                // The search runs in memory over rows already limited by date. Warehouse names,
                // description and DocNo match case-insensitively. The Persian date and the custom
                // fields use the default Contains, which is case-sensitive. For example, "12"
                // matches DocNo 1203 and any date whose text contains "12".
                var filteredData = data.Where(r =>
                {
                    if (string.IsNullOrEmpty(_searchText)) return true;
                    return (r.SourceWarehouseName?.Contains(_searchText, StringComparison.OrdinalIgnoreCase) ?? false) ||
                           (r.DestinationWarehouseName?.Contains(_searchText, StringComparison.OrdinalIgnoreCase) ?? false) ||
                           (r.Description?.Contains(_searchText, StringComparison.OrdinalIgnoreCase) ?? false) ||
                           r.DocNo.ToString().Contains(_searchText, StringComparison.OrdinalIgnoreCase) ||
                           DateTimeHelper.ToPersianDate(r.DocDate).Contains(_searchText) ||
                           (r.CustomField1?.Contains(_searchText) ?? false) ||
                           (r.CustomField2?.Contains(_searchText) ?? false) ||
                           (r.CustomField3?.Contains(_searchText) ?? false);
                }).ToList();

                token.ThrowIfCancellationRequested();
                FrmMain.SetProgressStatus("در حال آماده‌سازی نمایش...");

                // Property names here match the column names from SetupDataGridViewAsync.
                // RowNumber counts from 1 in filtered order, and null insert or update times show
                // as "N/A".
                var displayBindingList = new SortableBindingList<object>(
                    filteredData.Select((r, index) => new
                    {
                        RowNumber = index + 1,
                        Id = r.Id,
                        DocNo = r.DocNo,
                        DocDateShamsi = DateTimeHelper.ToPersianDate(r.DocDate),
                        DocDate = r.DocDate,
                        SourceWarehouseName = r.SourceWarehouseName,
                        DestinationWarehouseName = r.DestinationWarehouseName,
                        TotalCostPrice = r.TotalCostPrice,
                        Description = r.Description,
                        RecordStatusTypeName = r.RecordStatusTypeName,
                        InsertedByName = r.InsertedBy,
                        UpdatedByName = r.UpdatedBy,
                        InsertServerDateTimeShamsi = r.InsertServerDateTime.HasValue
                            ? DateTimeHelper.ToPersianDate((DateTime)r.InsertServerDateTime)
                            : "N/A",
                        UpdateServerDateTimeShamsi = r.UpdateServerDateTime.HasValue
                            ? DateTimeHelper.ToPersianDate((DateTime)r.UpdateServerDateTime)
                            : "N/A",
                        SourceWarehouseId = r.SourceWarehouseId,
                        DestinationWarehouseId = r.DestinationWarehouseId,
                        CustomField1 = r.CustomField1,
                        CustomField2 = r.CustomField2,
                        CustomField3 = r.CustomField3
                    }));

                token.ThrowIfCancellationRequested();

                if (!IsDisposed)
                {
                    FrmMain.SetProgressStatus("در حال بارگذاری در لیست...");
                    dataGridView.DataSource = displayBindingList;
                    ThemeManager.SetupAlternatingRows(dataGridView, CurrentTheme);
                    dataGridView.ClearSelection();

                    // Row headers are numbered from the current index, so they follow the rows'
                    // positions in the grid.
                    foreach (DataGridViewRow row in dataGridView.Rows)
                    {
                        if (!row.IsNewRow)
                            row.HeaderCell.Value = (row.Index + 1).ToString();
                    }

                    // The status label shows the filtered count, not the number of rows fetched
                    // for the date range.
                    toolbar.LblStatus.Text = $"{filteredData.Count} سطر";
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "Error in LoadDataAsync");
                if (!IsDisposed)
                    DialogHelper.ShowError($"خطا در بارگذاری داده‌ها: {ex.Message}", "خطا");
            }
        }
        finally
        {
            // Only the load that still owns _loadCts re-enables the grid and hides the marquee. A
            // superseded load leaves both to its successor, so the marquee stays up until the
            // newest load finishes. Each call disposes its own cts either way.
            if (_loadCts == cts)
            {
                _loadCts = null;
                if (!IsDisposed)
                    dataGridView.Enabled = true;
                FrmMain.ShowMarqueeProgress(false);
            }
            cts.Dispose();
        }
    }

    private void OnQuickPrint(object? s, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => QuickPrintAsync());
    }

    private void OnPrintInTemplate(object? s, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => PrintInTemplateAsync());
    }

    private async Task QuickPrintAsync()
    {
        // Printing silently does nothing without a current row or a valid non-zero Id.
        if (IsDisposed || dataGridView.CurrentRow == null)
            return;

        var recordId = dataGridView.CurrentRow.Cells["Id"].Value;
        if (recordId == null || !long.TryParse(recordId.ToString(), out var id) || id == 0)
            return;

        // The form's Name is the report key passed to the report service.
        await ReportPrinter.ShowAsync(() => _reportService.GetReportAsync(Name, id), "Template");
    }

    private async Task PrintInTemplateAsync()
    {
        if (IsDisposed || dataGridView.CurrentRow == null)
            return;

        var recordId = dataGridView.CurrentRow.Cells["Id"].Value;
        if (recordId == null || !long.TryParse(recordId.ToString(), out var id) || id == 0)
            return;

        var reportResult = await _reportService.GetReportDataAsync(Name, id);

        // A null result means no report is set up for this form and record, and the user is warned
        // instead of shown an empty selector.
        if (reportResult == null)
        {
            if (!IsDisposed)
                DialogHelper.ShowWarning("گزارشی برای این رکورد وجود ندارد.", "پیغام");
            return;
        }

        if (!IsDisposed)
        {
            // The using disposes the selector once its dialog has closed.
            using var selector = new FrmPrintSelector(_reportService, _dbContextFactory, Name, "حواله‌ها و انتقالات موجودی", reportResult, id);
            await selector.ShowDialogAsync(this);
        }
    }

    /// <summary>
    /// Builds the controls and wires the grid's mouse handlers, which OnFormClosing later removes.
    /// The grid is added before the toolbar panel, so the panel docks to the top first and the grid
    /// fills the remaining area.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        var columnHeadersCellStyle = new DataGridViewCellStyle();
        var defaultCellStyle = new DataGridViewCellStyle();
        var rowHeadersCellStyle = new DataGridViewCellStyle();
        contextMenuStrip = new ContextMenuStrip(components);
        viewToolStripMenuItem = new ToolStripMenuItem();
        toolTip = new ToolTip(components);
        dataGridView = new DataGridViewTotals();
        toolbar = new BaseToolbar();
        panelToolbar = new Panel();
        contextMenuStrip.SuspendLayout();
        ((ISupportInitialize)dataGridView).BeginInit();
        panelToolbar.SuspendLayout();
        SuspendLayout();

        contextMenuStrip.ImageScalingSize = new Size(20, 20);
        contextMenuStrip.Items.AddRange(new ToolStripItem[] { viewToolStripMenuItem });
        contextMenuStrip.Name = "contextMenuStrip";
        contextMenuStrip.RightToLeft = RightToLeft.Yes;
        contextMenuStrip.ShowCheckMargin = true;
        contextMenuStrip.Size = new Size(203, 48);

        viewToolStripMenuItem.Name = "viewToolStripMenuItem";
        viewToolStripMenuItem.Size = new Size(202, 22);
        viewToolStripMenuItem.Text = "مشاهده";
        viewToolStripMenuItem.Click += ViewMenuItem_Click;

        dataGridView.AllowUserToOrderColumns = true;
        dataGridView.BackgroundColor = Color.FromArgb(127, 179, 201);
        dataGridView.BorderStyle = BorderStyle.None;
        columnHeadersCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        columnHeadersCellStyle.BackColor = Color.FromArgb(32, 81, 90);
        columnHeadersCellStyle.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
        columnHeadersCellStyle.ForeColor = Color.White;
        columnHeadersCellStyle.SelectionBackColor = SystemColors.Highlight;
        columnHeadersCellStyle.SelectionForeColor = SystemColors.HighlightText;
        columnHeadersCellStyle.WrapMode = DataGridViewTriState.True;
        dataGridView.ColumnHeadersDefaultCellStyle = columnHeadersCellStyle;
        dataGridView.ColumnHeadersHeight = 32;
        dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dataGridView.ContextMenuStrip = contextMenuStrip;
        defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        defaultCellStyle.BackColor = Color.FromArgb(232, 240, 242);
        defaultCellStyle.Font = new Font("Tahoma", 9.2F);
        defaultCellStyle.ForeColor = Color.FromArgb(26, 46, 53);
        defaultCellStyle.SelectionBackColor = Color.SteelBlue;
        defaultCellStyle.SelectionForeColor = Color.White;
        defaultCellStyle.WrapMode = DataGridViewTriState.False;
        dataGridView.DefaultCellStyle = defaultCellStyle;
        dataGridView.Dock = DockStyle.Fill;
        dataGridView.EnableHeadersVisualStyles = false;
        dataGridView.Font = new Font("Tahoma", 9.2F);
        dataGridView.Location = new Point(0, 37);
        dataGridView.Name = "dataGridView";
        dataGridView.RightToLeft = RightToLeft.Yes;
        rowHeadersCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        rowHeadersCellStyle.BackColor = Color.FromArgb(32, 81, 90);
        rowHeadersCellStyle.Font = new Font("Tahoma", 9.5F);
        rowHeadersCellStyle.ForeColor = Color.White;
        rowHeadersCellStyle.SelectionBackColor = SystemColors.Highlight;
        rowHeadersCellStyle.SelectionForeColor = SystemColors.HighlightText;
        rowHeadersCellStyle.WrapMode = DataGridViewTriState.True;
        dataGridView.RowHeadersDefaultCellStyle = rowHeadersCellStyle;
        dataGridView.RowHeadersWidth = 20;
        dataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        dataGridView.Size = new Size(884, 424);
        dataGridView.TabIndex = 11;
        dataGridView.TotalRowBackColor = Color.FromArgb(106, 168, 177);
        dataGridView.TotalRowFont = new Font("Tahoma", 9.5F);
        dataGridView.TotalRowForeColor = Color.FromArgb(26, 46, 53);
        dataGridView.TotalRowHeight = 25;
        dataGridView.CellContentDoubleClick += DataGridView_CellContentDoubleClick;
        dataGridView.CellMouseDown += DataGridView_CellMouseDown;
        dataGridView.ColumnHeaderMouseClick += DataGridView_ColumnHeaderMouseClick;

        toolbar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        toolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        toolbar.BackColor = Color.FromArgb(232, 240, 242);
        toolbar.Font = new Font("Tahoma", 9.2F);
        toolbar.ForeColor = Color.FromArgb(26, 46, 53);
        toolbar.Location = new Point(0, 3);
        toolbar.Margin = new Padding(0);
        toolbar.MinimumSize = new Size(310, 25);
        toolbar.Name = "toolbar";
        toolbar.RightToLeft = RightToLeft.Yes;
        toolbar.Size = new Size(884, 28);
        toolbar.TabIndex = 12;

        panelToolbar.BackColor = Color.FromArgb(232, 240, 242);
        panelToolbar.Controls.Add(toolbar);
        panelToolbar.Dock = DockStyle.Top;
        panelToolbar.Font = new Font("Tahoma", 9.2F);
        panelToolbar.ForeColor = Color.FromArgb(26, 46, 53);
        panelToolbar.Location = new Point(0, 0);
        panelToolbar.Name = "panelToolbar";
        panelToolbar.Size = new Size(884, 37);
        panelToolbar.TabIndex = 13;

        AutoScaleDimensions = new SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;
        ClientSize = new Size(884, 461);
        Controls.Add(dataGridView);
        Controls.Add(panelToolbar);
        Font = new Font("Tahoma", 9.2F, FontStyle.Regular, GraphicsUnit.Point, 178);
        Margin = new Padding(4, 3, 4, 3);
        MinimumFormSize = new Size(900, 500);
        MinimumSize = new Size(900, 500);
        Name = "FrmInventoryShiftList";
        Text = "لیست انتقال بین انبارها";
        WindowState = FormWindowState.Maximized;
        contextMenuStrip.ResumeLayout(false);
        ((ISupportInitialize)dataGridView).EndInit();
        panelToolbar.ResumeLayout(false);
        ResumeLayout(false);
    }
}
