/*
 * Builds a line-level purchase and sales report. Each invoice detail row is projected with its
 * invoice, person, product and unit names and filtered by warehouse, operation type, product and
 * date range in the database. It is then narrowed in memory by Persian year, period and
 * live-search text before it is bound to the totals grid. Filter controls and toolbar actions only
 * update private filter fields and then call LoadReportAsync, which reads all of those fields on
 * every run. Each new load cancels the one before it through _refreshCts, and live search first
 * waits out a 300 ms delay held in _loadCts. Combo boxes are filled once from
 * LoadInitialDataAsync, and grid columns are built on Load.
 */
using Belvivex.Core.Helpers;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Reports.Prd;
using Belvivex.App.Forms.Reports.Prs;
using Belvivex.App.Properties;
using Belvivex.App.Services;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using QuestPDF.Infrastructure;
using Belvivex.App.ViewModels.Reports;

namespace Belvivex.App.Forms.Reports.SP;

public partial class FrmSpReportDetail : BaseForm
{
    #region Constructor
    /// <summary>
    /// Keys of the period-type combo box. UpdateComboBoxesForPeriod matches them after lowercasing,
    /// and the same key string is passed to DateTimeHelper as the period format.
    /// </summary>
    private const string PeriodDaily = "daily";
    private const string PeriodWeekly = "weekly";
    private const string PeriodMonthly = "monthly";
    private const string PeriodSeasonal = "seasonal";
    private const string PeriodYearly = "yearly";

    /// <summary>
    /// Display names shared by the operation-type combo box and GetTitle, which maps type ids 1 to
    /// 4 to these four constants in the order they are declared.
    /// </summary>
    private const string SaleTitle = "فروش";
    private const string PurchaseTitle = "خرید";
    private const string SaleReturnTitle = "برگشت از فروش";
    private const string PurchaseReturnTitle = "برگشت از خرید";

    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    /// <summary>
    /// Year taken from the first four characters of the current Persian date string. It is used as
    /// the only year whenever no years have been chosen.
    /// </summary>
    private readonly int _currentPersianYear = int.Parse(DateTimeHelper.GetCurrentPersianDate().Substring(0,4));

    /// <summary>
    /// A value of 0 in warehouseId or productId means LoadReportAsync applies no filter for it. For
    /// selectedTypeId, 0 means no type filter, provided at least one type is permitted.
    /// </summary>
    private long warehouseId = 0;
    private long selectedTypeId = 0;
    private long productId = 0;
    /// <summary>
    /// Its meaning depends on selectedFormat. For yearly it is a Persian year number, with 0 for
    /// all years. Otherwise it is the cboPeriod index: 0 is the 'all' entry and 3 selects the third
    /// month, week or season.
    /// </summary>
    private int selectedYear;
    private string selectedFormat = PeriodMonthly;
    /// <summary>
    /// Persian date strings set by the date pickers. A null or empty value leaves that end of the
    /// date range open.
    /// </summary>
    private string fromDate;
    private string toDate;
    /// <summary>
    /// Years chosen in the multi-year dialog. An empty list means only _currentPersianYear is
    /// reported.
    /// </summary>
    private List<int> selectedYears = [];
    /// <summary>
    /// _loadCts holds the live-search debounce delay. _refreshCts belongs to the load that is
    /// currently running and is null when no load is running.
    /// </summary>
    private CancellationTokenSource? _loadCts;
    private CancellationTokenSource? _refreshCts;

    public FrmSpReportDetail(IDbContextFactory<DBContext> dbContextFactory)
    {
        InitializeComponent();
        _dbContextFactory = dbContextFactory;
        // Combo box and toolbar setup runs through RunWithHiddenLoading. The Load handler attached
        // next builds the grid and starts the first report.
        this.RunWithHiddenLoading(LoadInitialDataAsync);
        Load += FrmSpReportDetail_Load;
    }

    private void FrmSpReportDetail_Load(object? sender, EventArgs e)
    {
        try
        {
            // Columns must exist before any binding, because SetupDataGridView turns
            // AutoGenerateColumns off.
            SetupDataGridView();
            // LoadReportAsync catches its own errors, so the catch below mainly covers
            // SetupDataGridView.
            EventHandlerExtensions.RunSafe(LoadReportAsync);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            if (!IsDisposed)
                CustomMessageBox.Show($@"خطا در بارگذاری فرم: {ex.Message}", @"خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private async Task LoadInitialDataAsync()
    {
        try
        {
            // Toolbar handlers are attached, and unused buttons are auto-hidden, before the combo
            // boxes are filled.
            await SetupToolbarEventsAsync();

            // The operation type is set up first so that selectedTypeId holds the first permitted
            // type before any report query reads it.
            SetupOperationTypeComboBox();
            SetupWarehouseComboBox();
            SetupProductComboBox();
            SetupPeriodTypeComboBox();


            // Fills cboPeriod for the monthly default that was just set, which leaves selectedYear
            // at 0 (all months).
            UpdateComboBoxesForPeriod(selectedFormat, _currentPersianYear);

            // Runs last, so the permission-based visibility of the export, print, profile and
            // chart buttons is applied after AutoHideUnusedButtonsAsync has run.
            SetupToolbarPermissions();
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, $@"{Properties.Resources.GlobalErrorTitle}");
            if (!IsDisposed && IsHandleCreated)
                CustomMessageBox.Show($"خطا در بارگذاری داده‌ها: {ex.Message}",
                    @"خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Debounces live search. Each call cancels and replaces the previous delay, so three
    /// keystrokes within 300 ms start only one load, for the last keystroke. After the delay, a
    /// load starts only when none is running or the running one has already been cancelled;
    /// otherwise this search text is not applied until the next trigger.
    /// </summary>
    private async Task DebouncedRefreshAsync()
    {
        _loadCts?.Cancel();
        // Disposed right after Cancel. The earlier call's cancelled delay then ends in the empty
        // catch below.
        _loadCts?.Dispose();
        _loadCts = new CancellationTokenSource();
        var token = _loadCts.Token;

        try
        {
            await Task.Delay(300, token);
            if (_refreshCts is null || _refreshCts.IsCancellationRequested)
                await LoadReportAsync();
        }
        catch (OperationCanceledException)
        {
        }
    }

    /// <summary>
    /// The central reload used by every filter change. Each call cancels the load before it and
    /// takes over _refreshCts, and a cancelled run stops at its next token check or token-aware
    /// await and returns quietly. The database query applies the warehouse, type, date and product
    /// filters. The year, period and search filters run in memory on Persian date strings.
    /// </summary>
    private async Task LoadReportAsync()
    {
        // The previous source is only cancelled here. The call that created it disposes it in its
        // own finally block.
        _refreshCts?.Cancel();
        var cts = new CancellationTokenSource();
        _refreshCts = cts;
        var token = cts.Token;

        if (!IsDisposed)
        {
            // Clearing DataSource before the query means ViewChart reports that nothing is loaded
            // until the new result is bound.
            dgvReport.Enabled = false;
            dgvReport.DataSource = null;
        }

        FrmMain.ShowMarqueeProgress(true, Properties.Resources.ReportPleaseWait);
        // Returns to the message loop so the marquee and the cleared grid can repaint before the
        // query work continues.
        await Task.Yield();

        try
        {
            token.ThrowIfCancellationRequested();
            await using var dbContext = await _dbContextFactory.CreateDbContextAsync(token);

            FrmMain.SetProgressStatus("در حال اجرای کوئری...");
            // Invoices whose DocDate equals DateTime.MinValue are left out. Each remaining invoice
            // gives one row per detail line. Missing person, product or unit names become empty
            // strings, and missing discount, after-discount and tax amounts become 0.
            var query = dbContext.Invoices.AsNoTracking()
                .Where(x => x.DocDate != DateTime.MinValue)
                .SelectMany(i => i.InvoiceDetails, (i, d) => new SpReportDetailViewModel
                {
                    InvoiceId = i.Id,
                    PersonFloatAccountId = i.PersonFloatAccountId,
                    ProductId = d.ProductId,
                    DocDate = i.DocDate,
                    DocNo = i.DocNo,
                    InvoiceTypeId = i.InvoiceTypeId,
                    PersonCode = i.PersonFloatAccount != null ? i.PersonFloatAccount.Code : string.Empty,
                    PersonName = i.PersonFloatAccount != null ? i.PersonFloatAccount.Name : string.Empty,
                    ProductCode = d.Product != null ? d.Product.Code : string.Empty,
                    ProductName = d.Product != null ? d.Product.Name : string.Empty,
                    MeasureUnitName = d.Unit != null ? d.Unit.Name : string.Empty,
                    Quantity = d.Quantity,
                    MainMeasureUnitName = d.Product != null && d.Product.Unit != null
                        ? d.Product.Unit.Name
                        : string.Empty,
                    MainQuantity = d.CalculatedQuantity,
                    Amount = d.Amount,
                    DiscountAmount = d.DiscountAmount ?? 0,
                    AfterDiscountAmount = d.AfterDiscountAmount ?? 0,
                    TaxAmount = d.TaxAmount ?? 0,
                    TotalAmount = d.TotalAmount,
                    WarehouseId = i.WarehouseId
                });

            if (warehouseId > 0)
                query = query.Where(x => x.WarehouseId == warehouseId);

            // With a type chosen, only that type is returned. With none chosen, all types are
            // returned if at least one of ids 1 to 4 is permitted; otherwise the result is empty.
            if (selectedTypeId > 0)
                query = query.Where(x => x.InvoiceTypeId == selectedTypeId);
            else if (!new long[] { 1, 2, 3, 4 }.Any(IsOperationTypeAllowed))
                query = query.Where(x => false);

            if (!string.IsNullOrEmpty(fromDate))
            {
                // The picker's Persian text is converted to Gregorian so the comparison can run
                // against DocDate in the database.
                var gFromDate = DateTimeHelper.ToGregorianDate(fromDate);
                query = query.Where(x => x.DocDate >= gFromDate);
            }

            if (!string.IsNullOrEmpty(toDate))
            {
                var gToDate = DateTimeHelper.ToGregorianDate(toDate);
                query = query.Where(x => x.DocDate <= gToDate);
            }

            if (productId > 0)
                query = query.Where(x => x.ProductId == productId);

            token.ThrowIfCancellationRequested();
            FrmMain.SetProgressStatus("در حال اجرای کوئری...");

            // Up to this point the query is only composed. ToListAsync runs it once, with all the
            // database-side filters.
            var result = await query.ToListAsync(token);
            token.ThrowIfCancellationRequested();

            if (!IsDisposed)
            {
                FrmMain.SetProgressStatus("در حال نمایش گزارش...");

                // Each row's Persian date is computed once and reused for the year, period and
                // Fdate steps below.
                var reports = result
                    .Select(x => new
                    {
                        Data = x,
                        PersianDate = DateTimeHelper.ToPersianDate(x.DocDate)
                    })
                    .ToList();

                // With no chosen years, only rows from the current Persian year remain, so a
                // freshly opened form never shows earlier years.
                List<int> periodYears = selectedYears.Count == 0
                    ? [_currentPersianYear]
                    : selectedYears;
                var selectedPeriods = periodYears.Select(y => y.ToString()).ToList();

                // Compares the first four characters of each Persian date with each year's text.
                // With years Y1 and Y2 chosen, a row from any other year is dropped here even if
                // the date range allowed it.
                var filteredReports = reports
                    .Where(x => selectedPeriods.Contains(x.PersianDate[..4]))
                    .ToList();

                token.ThrowIfCancellationRequested();

                // A selectedYear of 0 means the 'all' entry, so no period narrowing happens.
                if (selectedYear > 0)
                    if (selectedFormat.Equals(PeriodYearly, StringComparison.OrdinalIgnoreCase))
                    {
                        // In yearly mode selectedYear is the year itself, so only that year's rows
                        // remain.
                        var yearPrefix = selectedYear.ToString();
                        filteredReports = filteredReports
                            .Where(x => x.PersianDate[..4] == yearPrefix)
                            .ToList();
                    }
                    else
                    {
                        // In the other modes selectedYear is a period index, and
                        // DateTimeHelper.GetPeriodRange builds one range per chosen year. For
                        // example, two chosen years with index 3 give two ranges for the third
                        // period, one in each year.
                        var selectedPeriodRanges = new List<(string, string)>();
                        foreach (var year in periodYears)
                        {
                            token.ThrowIfCancellationRequested();
                            var (from, to) = DateTimeHelper.GetPeriodRange(
                                year,
                                selectedYear,
                                selectedFormat
                            );
                            selectedPeriodRanges.Add((from, to));
                        }

                        // Range bounds are Persian date strings compared ordinally, so this relies
                        // on every date having one zero-padded format in which text order matches
                        // date order. A row is kept if it falls inside any range, with both ends
                        // included.
                        filteredReports = filteredReports
                            .Where(x => selectedPeriodRanges.Any(r =>
                                string.CompareOrdinal(x.PersianDate, r.Item1) >= 0 &&
                                string.CompareOrdinal(x.PersianDate, r.Item2) <= 0))
                            .ToList();
                    }

                token.ThrowIfCancellationRequested();

                FrmMain.SetProgressStatus("در حال فیلتر و آماده‌سازی داده‌ها...");

                // The search text is read from the toolbar when the load runs, so any reload also
                // applies the current search.
                var searchText = neoToolbar.TxtLiveSearch.Text?.Trim() ?? string.Empty;

                // The period label comes from the Persian date and the current format. Period,
                // PersonName, PersonCode and ProductName are searched with case-sensitive ordinal
                // Contains, and an empty or blank search keeps every row.
                var filteredTransactions = filteredReports.Select(x => new SpReportDetailViewModel
                {
                    Period = DateTimeHelper.GetPeriodValue(x.PersianDate, selectedFormat),
                    Fdate = x.PersianDate,
                    DocNo = x.Data.DocNo,
                    PersonCode = x.Data.PersonCode,
                    PersonName = x.Data.PersonName,
                    ProductCode = x.Data.ProductCode,
                    ProductName = x.Data.ProductName,
                    Quantity = x.Data.Quantity,
                    MeasureUnitName = x.Data.MeasureUnitName,
                    MainQuantity = x.Data.MainQuantity,
                    MainMeasureUnitName = x.Data.MainMeasureUnitName,
                    Amount = x.Data.Amount,
                    DiscountAmount = x.Data.DiscountAmount,
                    AfterDiscountAmount = x.Data.AfterDiscountAmount,
                    TaxAmount = x.Data.TaxAmount,
                    TotalAmount = x.Data.TotalAmount,
                    InvoiceId = x.Data.InvoiceId,
                    PersonFloatAccountId = x.Data.PersonFloatAccountId,
                    ProductId = x.Data.ProductId
                })
                .Where(x =>
                    string.IsNullOrWhiteSpace(searchText) ||
                    (x.Period?.Contains(searchText) ?? false) ||
                    (x.PersonName?.Contains(searchText) ?? false) ||
                    (x.PersonCode?.Contains(searchText) ?? false) ||
                    (x.ProductName?.Contains(searchText) ?? false)
                )
                .Select((x, index) =>
                {
                    // Row numbers are assigned after the search filter, so five matching rows are
                    // numbered 1 to 5 with no gaps.
                    x.RowNumber = index + 1;
                    return x;
                })
                .ToList();

                token.ThrowIfCancellationRequested();

                if (!IsDisposed)
                {
                    // SortableBindingList lets column-header sorting work on the bound list.
                    // Alternating row colors are reapplied for the current theme after each bind.
                    dgvReport.DataSource = new SortableBindingList<SpReportDetailViewModel>(filteredTransactions);
                    dgvReport.SetupAlternatingRows(CurrentTheme);
                }
            }
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, Properties.Resources.GlobalErrorTitle);
            // Only the load that is still current shows the error. A load replaced by a newer one
            // only logs it.
            if (!IsDisposed && _refreshCts == cts)
                CustomMessageBox.Show($@"خطا در دریافت گزارش: {ex.Message}", @"خطا",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
            // Only the current load re-enables the grid and hides the progress bar. Without this
            // check, a replaced load would re-enable the grid and hide the marquee while the newer
            // load is still running.
            if (_refreshCts == cts)
            {
                _refreshCts = null;
                if (!IsDisposed)
                    dgvReport.Enabled = true;
                FrmMain.ShowMarqueeProgress(false, string.Empty);
            }

            // Each call disposes only the source it created.
            cts.Dispose();
        }
    }

    /// <summary>
    /// Resets the warehouse, product, period type, period and search text. The operation type, the
    /// from and to dates and the chosen years keep their values. The combo assignments may raise
    /// change handlers that each start a load; the final awaited LoadReportAsync cancels those
    /// loads and produces the result that stays.
    /// </summary>
    private async Task ResetFiltersAsync()
    {
        _refreshCts?.Cancel();
        warehouseId = 0;
        productId = 0;
        // Fields are reset directly because a SelectedIndex assignment that leaves a combo box
        // unchanged raises no change event.
        selectedFormat = PeriodMonthly;
        selectedYear = 0;
        if (!IsDisposed)
        {
            cboWarehouse.SelectedIndex = 0;
            cboProductName.SelectedIndex = 0;
            cboPeriodType.SelectedValue = PeriodMonthly;
            cboPeriod.SelectedIndex = 0;
            neoToolbar.TxtLiveSearch.Text = string.Empty;
        }

        await LoadReportAsync();
    }

    #endregion

    #region Toolbar General

    /// <summary>
    /// Rebuilds the grid columns from scratch. Column names equal SpReportDetailViewModel property
    /// names, and the hidden and summed lists refer to columns by these names. ProfileView also
    /// compares the current column name with property names, so renaming a column breaks those
    /// lookups.
    /// </summary>
    private void SetupDataGridView()
    {
        dgvReport.Columns.Clear();
        dgvReport.PermanentlyHiddenColumns.Clear();
        dgvReport.ColumnsToSum.Clear();

        dgvReport.PermanentlyHiddenColumns.Add("InvoiceId");
        dgvReport.PermanentlyHiddenColumns.Add("PersonFloatAccountId");
        dgvReport.PermanentlyHiddenColumns.Add("ProductId");

        // The totals row sums the quantity and amount columns, which are the same columns
        // formatted with thousands separators below.
        dgvReport.ShowTotals = true;
        dgvReport.ColumnsToSum.Add("Quantity");
        dgvReport.ColumnsToSum.Add("MainQuantity");
        dgvReport.ColumnsToSum.Add("Amount");
        dgvReport.ColumnsToSum.Add("DiscountAmount");
        dgvReport.ColumnsToSum.Add("AfterDiscountAmount");
        dgvReport.ColumnsToSum.Add("TaxAmount");
        dgvReport.ColumnsToSum.Add("TotalAmount");

        // With AutoGenerateColumns off, only the columns added here appear, even though the bound
        // view model has more properties.
        dgvReport.AutoGenerateColumns = false;
        dgvReport.AllowUserToAddRows = false;
        dgvReport.ReadOnly = true;
        dgvReport.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        dgvReport.MultiSelect = false;

        AddTextColumn("RowNumber", "ردیف", 50);
        AddTextColumn("Period", "دوره", 120);
        AddTextColumn("Fdate", "تاریخ", 90);
        AddTextColumn("DocNo", "شماره فاکتور", 80);
        AddTextColumn("PersonCode", "کد شخص", 80);
        AddTextColumn("PersonName", "نام شخص", 200);
        AddTextColumn("ProductCode", "کد کالا", 100);
        AddTextColumn("ProductName", "نام کالا", 200);
        AddTextColumn("Quantity", "مقدار", 80, true);
        AddTextColumn("MeasureUnitName", "واحد", 80);
        AddTextColumn("MainQuantity", "مقدار اصلی", 80, true);
        AddTextColumn("MainMeasureUnitName", "واحد اصلی", 80);
        AddTextColumn("Amount", "مبلغ", 120, true);
        AddTextColumn("DiscountAmount", "مبلغ تخفیف", 120, true);
        AddTextColumn("AfterDiscountAmount", "مبلغ پس از تخفیف", 120, true);
        AddTextColumn("TaxAmount", "مبلغ مالیات و عوارض", 120, true);
        AddTextColumn("TotalAmount", "مبلغ کل", 120, true);
    }

    /// <summary>
    /// Binds a text column to the property of the same name, and a width of 0 gives a hidden
    /// column. Summed columns use the #,##0 format under the invariant culture, so 1234567.6 is
    /// shown as 1,234,568 with comma separators whatever the user's locale.
    /// </summary>
    private void AddTextColumn(string name, string header, int width, bool sum = false)
    {
        var column = new DataGridViewTextBoxColumn
        {
            Name = name,
            HeaderText = header,
            Width = width,
            DataPropertyName = name,
            Visible = width > 0
        };
        if (sum)
        {
            column.DefaultCellStyle.Format = "#,##0";
            column.DefaultCellStyle.FormatProvider = System.Globalization.CultureInfo.InvariantCulture;
        }

        dgvReport.Columns.Add(column);
    }

    /// <summary>
    /// The title used for PDF and Excel output follows the operation-type filter. An id of 0, or
    /// any id other than 1 to 4, gives the combined purchase-and-sales label.
    /// </summary>
    private string GetTitle()
    {
        return selectedTypeId switch
        {
            1 => SaleTitle,
            2 => PurchaseTitle,
            3 => SaleReturnTitle,
            4 => PurchaseReturnTitle,
            _ => "خرید و فروش"
        };
    }

    private void SetupPeriodTypeComboBox()
    {
        // The handler is detached while binding because assigning DataSource and SelectedValue
        // changes the selection. That would otherwise rebuild cboPeriod and start a load during
        // initial setup.
        cboPeriodType.SelectedIndexChanged -= PeriodTypeChanged;
        var comboItems = new List<PeriodTypeDto>
        {
            new() { Key = PeriodDaily, Value = "روزانه" },
            new() { Key = PeriodWeekly, Value = "هفتگی" },
            new() { Key = PeriodMonthly, Value = "ماهانه" },
            new() { Key = PeriodSeasonal, Value = "فصلی" },
            new() { Key = PeriodYearly, Value = "سالانه" }
        };
        cboPeriodType.DataSource = comboItems;
        cboPeriodType.DisplayMember = nameof(PeriodTypeDto.Value);
        cboPeriodType.ValueMember = nameof(PeriodTypeDto.Key);
        cboPeriodType.SelectedValue = PeriodMonthly;
        selectedFormat = PeriodMonthly;
        cboPeriodType.SelectedIndexChanged += PeriodTypeChanged;
    }

    private void PeriodTypeChanged(object? s, EventArgs e)
    {
        // SelectedValue can be null while the list is being rebound.
        if (cboPeriodType.SelectedValue is null) return;

        selectedFormat = cboPeriodType.SelectedValue.ToString() ?? PeriodMonthly;
        // Rebuilding the period list resets selectedYear to 0, so switching the period type always
        // starts at the 'all' entry.
        UpdateComboBoxesForPeriod(selectedFormat, _currentPersianYear);
        EventHandlerExtensions.RunSafe(LoadReportAsync);
    }

    /// <summary>
    /// Fills cboPeriod for a period type, always with an 'all' entry first so that every other
    /// item's index is its period number. Daily has only the 'all' entry, weekly adds 53 weeks,
    /// monthly 12 Persian month names, seasonal the helper's season list, and yearly the chosen
    /// years or else growthPeriodYear. The selection handler is detached while rebinding, so this
    /// method never starts a load; callers start one when needed.
    /// </summary>
    private void UpdateComboBoxesForPeriod(string periodFormat, int growthPeriodYear)
    {
        var types = new List<string>();
        // Lowercased so that a key differing only in case still matches the constants.
        var format = periodFormat.ToLower();

        switch (format)
        {
            case PeriodDaily:
                types.Add("همه روزها");
                break;

            case PeriodWeekly:
                types.Add("همه هفته‌ها");
                for (var i = 1; i <= 53; i++) types.Add($"هفته {i}");
                break;

            case PeriodMonthly:
                types.Add("همه ماه‌ها");
                for (var i = 1; i <= 12; i++)
                    types.Add(DateTimeHelper.GetPersianMonthName(i));
                break;

            case PeriodSeasonal:
                types.Add("همه فصل‌ها");
                foreach (var season in DateTimeHelper.PersianSeasons)
                    types.Add(season);
                break;

            case PeriodYearly:
                types.Add("همه سال‌ها");
                // PeriodChanged parses these year items back into numbers, so they must remain
                // plain integer text.
                if (selectedYears is { Count: > 0 })
                    types.AddRange(selectedYears.Select(year => year.ToString()));
                else
                    types.Add(growthPeriodYear.ToString());
                break;
        }

        cboPeriod.SelectedIndexChanged -= PeriodChanged;
        cboPeriod.DataSource = types;
        cboPeriod.SelectedIndex = 0;
        cboPeriod.SelectedIndexChanged += PeriodChanged;

        // Index 0 after rebinding, which every mode reads as 'all'.
        selectedYear = cboPeriod.SelectedIndex;
    }

    /// <summary>
    /// Turns the selection into selectedYear: the parsed year in yearly mode, otherwise the raw
    /// index. Index 0 means 'all' in both cases. If the year text fails to parse, selectedYear
    /// keeps its previous value.
    /// </summary>
    private void PeriodChanged(object? sender, EventArgs e)
    {
        if (selectedFormat.Equals(PeriodYearly, StringComparison.OrdinalIgnoreCase))
        {
            if (cboPeriod.SelectedIndex == 0)
            {
                selectedYear = 0;
            }
            else
            {
                var selectedYearString = cboPeriod.SelectedItem.ToString();
                if (int.TryParse(selectedYearString, out var parsedYear))
                    selectedYear = parsedYear;
            }
        }
        else
        {
            selectedYear = cboPeriod.SelectedIndex;
        }

        EventHandlerExtensions.RunSafe(LoadReportAsync);
    }

    #endregion

    #region OperationTypeComboBox

    /// <summary>
    /// Offers only the types the user is not denied, purchase first, and the first remaining type
    /// becomes the initial filter. If none remain, selectedTypeId stays 0 and LoadReportAsync
    /// returns no rows. The change handler stays attached here, so selection changes raised while
    /// binding reach OperationTypeChanged.
    /// </summary>
    private void SetupOperationTypeComboBox()
    {
        var operationTypes = new List<OperationTypeDto>
        {
            new() { Id = 2, Name = PurchaseTitle },
            new() { Id = 4, Name = PurchaseReturnTitle },
            new() { Id = 1, Name = SaleTitle },
            new() { Id = 3, Name = SaleReturnTitle }
        };
        operationTypes = operationTypes.Where(x => IsOperationTypeAllowed(x.Id)).ToList();

        cboOperationType.DataSource = operationTypes;
        cboOperationType.DisplayMember = nameof(OperationTypeDto.Name);
        cboOperationType.ValueMember = nameof(OperationTypeDto.Id);
        if (operationTypes.Count > 0)
        {
            cboOperationType.SelectedIndex = 0;
            selectedTypeId = operationTypes[0].Id;
        }
    }

    private void OperationTypeChanged(object? s, EventArgs e)
    {
        var selectedItem = cboOperationType.SelectedItem as OperationTypeDto;
        // A selection that is not an OperationTypeDto falls back to 0, which LoadReportAsync
        // treats as no type filter as long as any type is permitted.
        selectedTypeId = selectedItem?.Id ?? 0;
        EventHandlerExtensions.RunSafe(LoadReportAsync);
    }

    #endregion

    #region WarehouseComboBox

    /// <summary>
    /// Reads the warehouses synchronously on the calling thread, sorted by Id, and puts an entry
    /// with Id 0 first to stand for every warehouse.
    /// </summary>
    private void SetupWarehouseComboBox()
    {
        using var dbContext = _dbContextFactory.CreateDbContext();
        var sourceQuery = from w in dbContext.Warehouses
            select new WarehouseDto
            {
                Id = w.Id,
                Name = w.Name
            };

        var warehouses = sourceQuery.OrderBy(x => x.Id).ToList();
        warehouses.Insert(0, new WarehouseDto
        {
            Id = 0,
            Name = Properties.Resources.ReportSelectAll
        });

        cboWarehouse.DataSource = warehouses;
        cboWarehouse.DisplayMember = nameof(WarehouseDto.Name);
        cboWarehouse.ValueMember = nameof(WarehouseDto.Id);
        cboWarehouse.SelectedIndex = 0;
        warehouseId = 0;
    }

    private void WarehouseChanged(object? s, EventArgs e)
    {
        // SelectedItem is null while the data source is being replaced, and the previous filter
        // value is kept.
        if (cboWarehouse.SelectedItem == null) return;

        var selectedItem = cboWarehouse.SelectedItem as WarehouseDto;
        warehouseId = selectedItem?.Id ?? 0;
        EventHandlerExtensions.RunSafe(LoadReportAsync);
    }

    #endregion

    #region ProductComboBox

    /// <summary>
    /// Follows the warehouse list pattern, but sorted by name, with Id 0 as the entry for all
    /// products.
    /// </summary>
    private void SetupProductComboBox()
    {
        using var dbContext = _dbContextFactory.CreateDbContext();
        var sourceQuery = from p in dbContext.Products
            select new ProductDto
            {
                Id = p.Id,
                Name = p.Name
            };

        var products = sourceQuery.OrderBy(x => x.Name).ToList();
        products.Insert(0, new ProductDto
        {
            Id = 0,
            Name = Properties.Resources.ReportSelectAll
        });

        cboProductName.DataSource = products;
        cboProductName.DisplayMember = nameof(ProductDto.Name);
        cboProductName.ValueMember = nameof(ProductDto.Id);
        cboProductName.SelectedIndex = 0;
        productId = 0;
    }

    private void ProductChanged(object? s, EventArgs e)
    {
        if (cboProductName.SelectedItem == null) return;

        var selectedItem = cboProductName.SelectedItem as ProductDto;
        productId = selectedItem?.Id ?? 0;
        EventHandlerExtensions.RunSafe(LoadReportAsync);
    }

    /// <summary>
    /// Shows a modal checklist of every Persian year that has an invoice and returns the checked
    /// years. AsEnumerable loads all invoices so that each DocDate is converted to a Persian year
    /// in memory. Closing the dialog without pressing the button, or pressing it with nothing
    /// checked, returns only the current Persian year, so the result is never empty.
    /// </summary>
    private List<int> ShowMultiYearSelectionForm()
    {
        var selectForm = new BaseForm
        {
            Text = @"انتخاب دوره‌های (سال)",
            Width = 200,
            Height = 300,
            StartPosition = FormStartPosition.CenterScreen,
            RightToLeft = RightToLeft.Yes,
            RightToLeftLayout = true,
            MaximizeBox = false,
            MinimizeBox = false,
            Font = new Font(Session.CurrentFont.FontFamily, Session.CurrentFont.Size)
        };

        try
        {
            var clbYears = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            var btnOk = new Button
            {
                Text = @"تایید",
                Dock = DockStyle.Bottom,
                Font = new Font(Session.CurrentFont.FontFamily, Session.CurrentFont.Size),
                Height = 34
            };

            using var dbContext = _dbContextFactory.CreateDbContext();

            var invoiceYears = dbContext.Invoices
                .AsEnumerable()
                .Select(x => int.Parse(DateTimeHelper.ToPersianDate(x.DocDate).Substring(0, 4)))
                .Distinct()
                .OrderBy(x => x)
                .ToList();

            foreach (var year in invoiceYears) clbYears.Items.Add(year);

            selectForm.Controls.Add(clbYears);
            selectForm.Controls.Add(btnOk);
            var chosenYears = new List<int>();

            btnOk.Click += (s, e) =>
            {
                // chosenYears is replaced only on this click, so closing the dialog any other way
                // leaves the list empty.
                chosenYears = clbYears.CheckedItems.OfType<int>().ToList();
                selectForm.DialogResult = DialogResult.OK;
            };

            selectForm.ShowDialog();

            if (chosenYears.Count == 0) chosenYears.Add(_currentPersianYear);

            return chosenYears;
        }
        finally
        {
            // Disposing the dialog also disposes the list box and the button added to its
            // Controls.
            selectForm?.Dispose();
        }
    }

    private void btnUpdateComboBoxesForPeriod_Click(object? sender, EventArgs e)
    {
        // Only yearly mode lists the chosen years in cboPeriod, so the other modes just reload
        // with the new set of years.
        selectedYears = ShowMultiYearSelectionForm();
        if (selectedFormat.Equals(PeriodYearly, StringComparison.OrdinalIgnoreCase))
            UpdateComboBoxesForPeriod(selectedFormat, _currentPersianYear);
        EventHandlerExtensions.RunSafe(LoadReportAsync);
    }

    #endregion

    #region Datagridview And Toolbar Events

    private void DocDate_FromDate()
    {
        // The picker writes its result back through MD_From, which validates the date before using
        // it.
        FrmPersianDatePicker.ShowDatePicker(neoToolbar.TxtFromDate, MD_From, this, true, 10,
            neoToolbar.TxtFromDate.Text, FrmPersianDatePicker.DatePickerMode.Default, null);
    }

    private void DocDate_ToDate()
    {
        FrmPersianDatePicker.ShowDatePicker(neoToolbar.TxtToDate, MD_To, this, true, 10,
            neoToolbar.TxtToDate.Text, FrmPersianDatePicker.DatePickerMode.Default, null);
    }

    /// <summary>
    /// Opens the invoice behind the current row. The invoice form is chosen by the operation-type
    /// filter, not by the row, so when selectedTypeId is 0 nothing opens.
    /// </summary>
    private void ViewDoc()
    {
        if (IsDisposed) return;

        if (dgvReport.CurrentRow == null || dgvReport.CurrentRow.IsNewRow)
        {
            CustomMessageBox.Show(@"فاکتوری برای مشاهده انتخاب نشده است", @"اطلاعات", MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
            return;
        }

        // DataBoundItem gives the view-model row, including InvoiceId, even though no id column is
        // shown.
        var rowData = dgvReport.CurrentRow.DataBoundItem as SpReportDetailViewModel;

        if (rowData is null || rowData.InvoiceId <= 0)
        {
            CustomMessageBox.Show(@"اطلاعات فاکتور نامعتبر می باشد", @"خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        var invoiceId = rowData.InvoiceId;
        Form? formToOpen = selectedTypeId switch
        {
            1 => FormFactory.CreateSaleInvoiceForm(invoiceId, false, true),
            2 => FormFactory.CreatePurchaseInvoiceForm(invoiceId, false, true),
            3 => FormFactory.CreateSaleReturnInvoiceForm(invoiceId, false, true),
            4 => FormFactory.CreatePurchaseReturnInvoiceForm(invoiceId, false, true),
            _ => null
        };

        if (formToOpen != null) OpenForm(formToOpen);
    }

    /// <summary>
    /// An invalid date only shows the validator's message. fromDate and the text box keep their
    /// previous values, and no load starts.
    /// </summary>
    private void MD_From(string selectedDate)
    {
        if (PersianDateValidator.IsValidPersianDate(selectedDate, out var errorMessage))
        {
            neoToolbar.TxtFromDate.Text = selectedDate;
            fromDate = selectedDate;
            EventHandlerExtensions.RunSafe(LoadReportAsync);
        }
        else
        {
            CustomMessageBox.Show(errorMessage, "خطا",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Works like MD_From but sets the upper bound of the date range.
    /// </summary>
    private void MD_To(string selectedDate)
    {
        if (PersianDateValidator.IsValidPersianDate(selectedDate, out var errorMessage))
        {
            neoToolbar.TxtToDate.Text = selectedDate;
            toDate = selectedDate;
            EventHandlerExtensions.RunSafe(LoadReportAsync);
        }
        else
        {
            CustomMessageBox.Show(errorMessage, "خطا",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void OpenForm(Form form)
    {
        form.Show(this);
    }

    #region Toolbar Extensions

    /// <summary>
    /// Attaches every toolbar action. It must run only once, because each call adds another set of
    /// handlers. AutoHideUnusedButtonsAsync runs after all the handlers are attached.
    /// </summary>
    private async Task SetupToolbarEventsAsync()
    {
        neoToolbar.FromDateClicked += (_, _) => DocDate_FromDate();
        neoToolbar.ToDateClicked += (_, _) => DocDate_ToDate();
        neoToolbar.ViewClicked += (_, _) => ViewDoc();
        // Refresh resets the filters as well as reloading.
        neoToolbar.RefreshClicked += (_, _) => EventHandlerExtensions.RunSafe(ResetFiltersAsync);
        neoToolbar.ToPDFClicked += (_, _) => ViewPreparedText();
        neoToolbar.ToExcelClicked += (_, _) => DocDate_Export();
        neoToolbar.ToChartClicked += (_, _) => ViewChart();
        neoToolbar.LiveSearchChanged += (_, _) => LiveSearch();
        neoToolbar.CancelSearchClicked += (_, _) => CancelSearch();
        neoToolbar.ProfileViewClicked += (_, _) => ProfileView();
        neoToolbar.ExitClicked += (_, _) =>
        {
            if (!IsDisposed) Close();
        };

        await neoToolbar.AutoHideUnusedButtonsAsync();
    }

    /// <summary>
    /// The chart button's visibility depends on person-profile report permissions. The profile
    /// button appears if either profile report page is permitted.
    /// </summary>
    private void SetupToolbarPermissions()
    {
        neoToolbar.BtnToExcel.Visible = PermissionService.Check(PageRegistry.SpReportDetailExport);
        neoToolbar.BtnToPDF.Visible = PermissionService.Check(PageRegistry.SpReportDetailPrint);
        neoToolbar.BtnProfileView.Visible = PermissionService.Check(PageRegistry.PersonProfileReportPage)
                                            || PermissionService.Check(PageRegistry.ProductProfileReportPage);
        neoToolbar.BtnToChart.Visible = PermissionService.Check(PageRegistry.PersonProfileReportExport)
                                        || PermissionService.Check(PageRegistry.PersonProfileReportDisplay);
    }

    /// <summary>
    /// A type is allowed unless it is explicitly denied, and ids outside 1 to 4 are never allowed.
    /// The result is used both to fill the operation-type list and to decide whether an unfiltered
    /// query may return rows.
    /// </summary>
    private bool IsOperationTypeAllowed(long typeId)
    {
        return typeId switch
        {
            1 => !PermissionService.Deny(PageRegistry.SpRptSaleInvoicePage),
            2 => !PermissionService.Deny(PageRegistry.SpRptPurInvPage),
            3 => !PermissionService.Deny(PageRegistry.SpRptSaleRetPage),
            4 => !PermissionService.Deny(PageRegistry.SpRpPurRetPage),
            _ => false
        };
    }

    private void ViewPreparedText()
    {
        try
        {
            var reportTitle = GetTitle();
            // The QuestPDF license type is set before each export call.
            QuestPDF.Settings.License = LicenseType.Community;
            QuestPdfExportHelper.ExportToPdf(dgvReport, "گزارش ریز " + reportTitle, true);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "FrmHighestProductSales.ViewPreparedText");
            if (!IsDisposed)
                CustomMessageBox.Show($@"خطا در تهیه متن گزارش: {ex.Message}", @"خطا",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void DocDate_Export()
    {
        try
        {
            if(dgvReport.Rows.Count == 0)
            {
                CustomMessageBox.Show(@"جدول گزارش خالی است", @"اطلاعات", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            var reportTitle = GetTitle();
            // The file name is the current Persian date with slashes replaced by hyphens, followed
            // by the report title and .xlsx.
            var filename =
                DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim() + @"-" + reportTitle + @".xlsx";
            ExcelExportHelper.ExportToExcel(dgvReport, filename, "گزارش ریز " + reportTitle);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "FrmHighestProductSales.DocDate_Export");
            if (!IsDisposed)
                CustomMessageBox.Show($@"خطا در خروجی گرفتن گزارش: {ex.Message}", @"خطا",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void ViewChart()
    {
        // DataSource is null before the first load finishes and during any reload, because
        // LoadReportAsync clears it first.
        if (dgvReport.DataSource == null)
        {
            CustomMessageBox.Show(@"ابتدا گزارش را دریافت کنید", @"اطلاعات", MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
            return;
        }

        ShowChart();
    }

    private void ShowChart()
    {
        var chart = new ChartForm(dgvReport);
        // Shown as a window owned by this form.
        chart.Show(this);
    }

    private void LiveSearch()
    {
        // Each change restarts the 300 ms debounce instead of loading at once.
        EventHandlerExtensions.RunSafe(DebouncedRefreshAsync);
    }

    private void CancelSearch()
    {
        neoToolbar.TxtLiveSearch.Text = string.Empty;
    }

    /// <summary>
    /// Opens a profile tab for the current row's person or product, chosen by the current cell's
    /// column. The person name and code columns open the person report, and the product name and
    /// code columns open the product report. An id of 0 or less shows a message instead.
    /// </summary>
    private void ProfileView()
    {
        if (IsDisposed) return;

        if (dgvReport.CurrentRow?.DataBoundItem is not SpReportDetailViewModel rowData)
        {
            CustomMessageBox.Show(@"ردیف معتبر انتخاب نشده است", @"اطلاعات", MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
            return;
        }

        var currentCell = dgvReport.CurrentCell;
        if (currentCell?.OwningColumn == null) return;

        var columnName = currentCell.OwningColumn.Name;
        if (columnName == nameof(rowData.PersonName) || columnName == nameof(rowData.PersonCode))
        {
            if (rowData.PersonFloatAccountId > 0)
                TabManager.OpenTab(@"گزارش جامع مشتری/تأمین کننده", () =>
                        new FrmPersonProfileReport(_dbContextFactory, rowData.PersonFloatAccountId), true);
            else
                CustomMessageBox.Show(@"شماره حساب شناور شخص وارد نشده است", @"اطلاعات", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
        }
        else if (columnName == nameof(rowData.ProductName) || columnName == nameof(rowData.ProductCode))
        {
            if (rowData.ProductId > 0)
                TabManager.OpenTab(@"گزارش جامع کالا", () => new FrmPrdProfileReport(_dbContextFactory, rowData.ProductId), true);
            else
                CustomMessageBox.Show(@"شماره کالا وارد نشده است", @"اطلاعات", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
        }
        else
        {
            CustomMessageBox.Show(@"لطفا ستون کد یا نام شخص و یا کد و نام کالا را انتخاب کنید", @"هشدار!",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    #endregion

    #endregion

    #region Cleanup

    /// <summary>
    /// Cancels a running load and any pending search delay. _refreshCts stays set, so the
    /// running load's finally block still ends the progress bar.
    /// </summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        try
        {
            _refreshCts?.Cancel();
            // Cancelling the debounce stops a pending search delay from starting a load after the
            // form has closed.
            _loadCts?.Cancel();
            _loadCts?.Dispose();
            _loadCts = null;
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "FormClosing Cleanup");
        }

        base.OnFormClosing(e);
    }

    protected override void Dispose(bool disposing)
    {
        // components holds designer-created components and is disposed only on an explicit
        // dispose.
        if (disposing && components != null) components.Dispose();

        base.Dispose(disposing);
    }

    #endregion
}
