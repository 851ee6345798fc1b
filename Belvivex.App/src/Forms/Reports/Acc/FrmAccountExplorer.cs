/*
 * Shows a drill-down report over the chart of accounts. Each grid row is one account at the
 * current level, with debit and credit totals summed over that account and all its active
 * descendants within the toolbar's date range. The constructor wires the toolbar and applies
 * permissions. The Load handler builds the grid columns and then starts GenerateDataAsync, which
 * queries the level, maps each shown account to its subtree with GetParentChildMapAsync,
 * aggregates document lines and binds the result. Drilling down and going up move _parentFilterId
 * and the _parentPath breadcrumb and then reload. Loading, going up and live search share
 * _loadCts, so starting any of them cancels whatever is running.
 */
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Properties;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Belvivex.App.Forms.Reports.Acc;

public class FrmAccountExplorer : BaseForm
{
    /// <summary>
    /// Intermediate projection of one chart-of-accounts row, produced by the level query before
    /// totals are attached; HasChildren counts only active children.
    /// </summary>
    public class AccountExplorerRow
    {
        public long Id { get; set; } = 0;
        public long? ParentId { get; set; } = null;
        public string Code { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public int Level { get; set; } = 0;
        public bool HasChildren { get; set; } = false;
    }

    /// <summary>
    /// One grid row: the account plus debit, credit and balance summed over the account and all its
    /// active descendants in the selected period.
    /// </summary>
    public class AccountExplorerViewModel
    {
        [DisplayName("شناسه حساب")] public long AccountId { get; set; } = 0;
        [DisplayName("کد حساب")] public string Code { get; set; } = string.Empty;
        [DisplayName("نام حساب")] public string Name { get; set; } = string.Empty;
        [DisplayName("سطح")] public int Level { get; set; } = 0;
        [DisplayName("دارای زیرمجموعه")] public bool HasChildren { get; set; } = false;

        /// <summary>
        /// These formats show negatives in parentheses with up to two decimals, e.g. -1234.5 as
        /// (1,234.5).
        /// </summary>
        [DisplayName("جمع بدهکار")]
        [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")] public decimal TotalDebit { get; set; } = 0;
        [DisplayName("جمع بستانکار")]
        [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")] public decimal TotalCredit { get; set; } = 0;
        [DisplayName("مانده")]
        [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")] public decimal Balance { get; set; } = 0;

        /// <summary>
        /// The sign decides the label: a Balance of 60 gives Debit, -300 gives Credit and 0 gives
        /// Zero. It is computed on every read, so it follows Balance, and live search also matches
        /// against it.
        /// </summary>
        [DisplayName("نوع مانده")] public string BalanceType => Balance > 0 ? Localization.LocalizationStrings.Debit : Balance < 0 ? Localization.LocalizationStrings.Credit : Localization.LocalizationStrings.Zero;
        /// <summary>
        /// Magnitude only, so -300 shows as 300 while BalanceType carries the side.
        /// </summary>
        [DisplayName("مانده (مطلق)")]
        [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")] public decimal BalanceAbsolute => Math.Abs(Balance);
    }

    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    private readonly IReportService _reportService;
    /// <summary>
    /// Full row set of the current level. Live search filters from this list rather than from what
    /// the grid shows, and UpdateStatusInfo totals it.
    /// </summary>
    private SortableBindingList<AccountExplorerViewModel> _records;
    /// <summary>
    /// The one binding source between the grid and the data. Its DataSource is switched between
    /// _records, a filtered copy, or null while a load runs.
    /// </summary>
    private BindingSource _bindingSource;
    /// <summary>
    /// Account whose direct children are listed; null means the root view of level-1 accounts.
    /// </summary>
    private long? _parentFilterId = null;
    /// <summary>
    /// Cancellation source of the current load, go-up or search. Each new operation cancels and
    /// replaces it, and GenerateDataAsync clears it only while it is still its own.
    /// </summary>
    private CancellationTokenSource? _loadCts;
    private IContainer? components;
    private DataGridViewTotals dgvReport;
    private BaseToolbar tsFromDate;
    /// <summary>
    /// Breadcrumb shown in the status bar. Drilling down appends the separator plus code and name,
    /// and going up drops the last segment.
    /// </summary>
    private string _parentPath = Localization.LocalizationStrings.Root;


    public FrmAccountExplorer(IDbContextFactory<DBContext> dbContextFactory, IReportService reportService)
    {
        // The controls must exist before the toolbar setup below touches them.
        InitializeComponent();
        _dbContextFactory = dbContextFactory;
        _reportService = reportService;
        _records = [];
        _bindingSource = new() { DataSource = _records };

        // Toolbar wiring and permissions run now, while grid columns and the first load wait for
        // the Load event.
        this.RunWithHiddenLoading(InitializeSettings, Localization.LocalizationStrings.InitializingForm);
        Load += FrmAccountExplorer_Load;
    }

    private void FrmAccountExplorer_Load(object? sender, EventArgs e)
    {
        try
        {
            // Columns and the binding must be in place before the first load binds any rows, so
            // the data load starts only after this call.
            SetupDataGridView();
            EventHandlerExtensions.RunSafe(GenerateDataAsync, nameof(GenerateDataAsync));
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            if (!IsDisposed)
            {
                CustomMessageBox.Show(Localization.LocalizationStrings.FormLoadError + ex.Message, Localization.LocalizationStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    private async Task InitializeSettings()
    {
        Text = Localization.LocalizationStrings.AccountExplorerReport;
        try
        {
            await SetupToolbar();
            ApplyPermissions();
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, Localization.LocalizationStrings.ErrorInInitializeSettingsForFrmAccountExplorer);
            // This runs from the constructor, when the form may not have a window handle yet, so
            // the message box is shown only once a handle exists.
            if (!IsDisposed && IsHandleCreated)
            {
                CustomMessageBox.Show(Localization.LocalizationStrings.ErrorInitializingForm + ex.Message, Localization.LocalizationStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    private void ApplyPermissions()
    {
        // PDF and Excel export share one permission check, and the export handlers below don't
        // check it again.
        tsFromDate.BtnToPDF.Visible = PermissionService.Check(Localization.LocalizationStrings.ReportsPrint);
        tsFromDate.BtnToExcel.Visible = PermissionService.Check(Localization.LocalizationStrings.ReportsPrint);
    }


    private async Task SetupToolbar()
    {
        // اتصال رویدادها
        tsFromDate.FromDateClicked += (s, e) => TsFromDate_Clicked();
        tsFromDate.ToDateClicked += (s, e) => TsToDate_Clicked();
        // Refresh, go-up, turnover and search are async and go through RunSafe; the date, export
        // and exit handlers are synchronous.
        tsFromDate.RefreshClicked += (s, e) => EventHandlerExtensions.RunSafe(TsRefresh_Clicked, nameof(TsRefresh_Clicked));
        tsFromDate.ToPDFClicked += (s, e) => TsToPDF_Clicked();
        tsFromDate.ToExcelClicked += (s, e) => TsToExcel_Clicked();
        tsFromDate.ExitClicked += (s, e) => TsExit_Clicked();
        // BtnCustom1 serves as the go-up button, configured just below.
        tsFromDate.BtnCustom1Clicked += (s, e) => EventHandlerExtensions.RunSafe(TsGoToParent_Clicked, nameof(TsGoToParent_Clicked));

        // پیکربندی دکمه "برو به سطح بالاتر"
        tsFromDate.BtnCustom1.Width = 80;
        tsFromDate.BtnCustom1.Text = Localization.LocalizationStrings.GoUp;
        tsFromDate.BtnCustom1.Margin = new Padding(5, 0, 5, 0);
        tsFromDate.BtnCustom1.BackgroundImage = Properties.Resources.Up24x24;
        tsFromDate.SetToolTip(tsFromDate.BtnCustom1, Localization.LocalizationStrings.DownTooltip);

        tsFromDate.AccountTurnoverClicked += (s, e) => EventHandlerExtensions.RunSafe(TsAccountTurnover_Clicked, nameof(TsAccountTurnover_Clicked));

        // اتصال رویداد جستجو
        tsFromDate.LiveSearchChanged += (s, e) => EventHandlerExtensions.RunSafe(TsLiveSearch_Clicked, nameof(TsLiveSearch_Clicked));

        // مخفی کردن دکمه‌های غیراستفاده
        tsFromDate.BtnSelectPerson.Visible = false;
        tsFromDate.TxtSelectedFloatAccountName.Visible = false;
        tsFromDate.CmbLevel.Visible = false;
        tsFromDate.CmbDatePeriod.Visible = false;
        await tsFromDate.AutoHideUnusedButtonsAsync();

        // The default range is the session's fiscal year, written as Persian dates; GetDateFilters
        // parses these texts back on every load.
        tsFromDate.TxtFromDate.Text = DateTimeHelper.ToPersianDate(Current.FiscalYearStartDate);
        tsFromDate.TxtToDate.Text = DateTimeHelper.ToPersianDate(Current.FiscalYearEndDate);
        // پاک‌سازی متن وضعیت در ابتدای کار
        tsFromDate.LblStatus.Text = string.Empty;

    }

    private void SetupDataGridView()
    {
        // The totals row sums only debit and credit; the balance column is not summed by the grid.
        dgvReport.ShowTotals = true;
        dgvReport.ColumnsToSum.AddRange(new[] { nameof(AccountExplorerViewModel.TotalDebit), nameof(AccountExplorerViewModel.TotalCredit) });

        // پاک کردن ستون‌های قبلی
        dgvReport.Columns.Clear();
        // Columns are defined by hand, so only the listed properties appear, in this order. With
        // AllowUserToAddRows off, no new-row placeholder is counted in Rows.Count, which the Excel
        // check uses.
        dgvReport.AutoGenerateColumns = false;
        dgvReport.AllowUserToAddRows = false;
        dgvReport.ReadOnly = true;
        dgvReport.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        dgvReport.MultiSelect = false;
        dgvReport.DataSource = _bindingSource;

        // ستون دکمه
        DataGridViewImageColumn btnDetail = new()
        {
            Name = Localization.LocalizationStrings.ActionsColumn,
            HeaderText = Localization.LocalizationStrings.Go_To_Next_Level,
            Image = Properties.Resources.Down16x16,
            ImageLayout = DataGridViewImageCellLayout.Normal,
            Width = 35,
            SortMode = DataGridViewColumnSortMode.NotSortable
        };
        // The column's Name is the localized ActionsColumn text, which both grid handlers compare
        // against to find this column. Down16x16 is only the default image and is replaced per row
        // in DgvReport_CellFormatting.
        dgvReport.Columns.Add(btnDetail);

        // ستون‌های مورد نظر
        AddColumn(nameof(AccountExplorerViewModel.Code), Localization.LocalizationStrings.AccountCodes, 120);
        AddColumn(nameof(AccountExplorerViewModel.Name), Localization.LocalizationStrings.AccountNames, 250);
        AddColumn(nameof(AccountExplorerViewModel.Level), Localization.LocalizationStrings.Level, 50);

        // ستون‌های مبالغ
        AddMoneyColumn(nameof(AccountExplorerViewModel.TotalDebit), Localization.LocalizationStrings.TotalDebits, 130);
        AddMoneyColumn(nameof(AccountExplorerViewModel.TotalCredit), Localization.LocalizationStrings.TotalCredits, 130);
        AddMoneyColumn(nameof(AccountExplorerViewModel.Balance), Localization.LocalizationStrings.Balance, 130);
        // BalanceType is a computed, read-only property shown as text; BalanceAbsolute gets no
        // column.
        AddColumn(nameof(AccountExplorerViewModel.BalanceType), Localization.LocalizationStrings.BalanceType, 80);

        // اتصال رویدادها
        dgvReport.CellFormatting += DgvReport_CellFormatting;
        // Both handlers are attached here once, since SetupDataGridView is called only from the
        // Load handler.
        dgvReport.CellContentClick += DgvReport_CellContentClick;

        // DataPropertyName equals the column name, so each column binds to the view-model property
        // of that name, and sorting goes through the SortableBindingList.
        void AddColumn(string name, string header, int width)
        {
            dgvReport.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = name,
                DataPropertyName = name,
                HeaderText = header,
                Width = width,
                SortMode = DataGridViewColumnSortMode.Automatic
            });
        }

        // Same as AddColumn, plus the localized money format and left alignment.
        void AddMoneyColumn(string name, string header, int width)
        {
            dgvReport.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = name,
                DataPropertyName = name,
                HeaderText = header,
                Width = width,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Format = Localization.LocalizationStrings.FormatMoneyWithNegative,
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                },
                SortMode = DataGridViewColumnSortMode.Automatic
            });
        }
    }

    private async Task TsRefresh_Clicked()
    {
        // Search is cleared first so the reloaded level is shown unfiltered.
        tsFromDate.TxtLiveSearch.Clear();
        await GenerateDataAsync();
    }

    private void DgvReport_CellContentClick(object? sender, DataGridViewCellEventArgs e)
    {
        // Header clicks arrive with row index -1 and are ignored.
        if (IsDisposed || e.RowIndex < 0)
        {
            return;
        }

        // بررسی اینکه آیا کلیک روی دکمه بوده است
        if (dgvReport.Columns[e.ColumnIndex].Name != Localization.LocalizationStrings.ActionsColumn)
        {
            return;
        }

        // پیدا کردن ردیف
        if (dgvReport.Rows[e.RowIndex].DataBoundItem is not AccountExplorerViewModel currentRow)
        {
            return;
        }

        // A parent drills one level down: the filter moves to this account and the breadcrumb
        // grows, e.g. from Root to Root, separator, "1 Assets". A leaf instead opens the turnover
        // form for the toolbar's date range.
        if (currentRow.HasChildren)
        {
            _parentFilterId = currentRow.AccountId;
            _parentPath = $"{_parentPath}{Localization.LocalizationStrings.ReportPathSeparator}{currentRow.Code} {currentRow.Name}";
            EventHandlerExtensions.RunSafe(GenerateDataAsync, nameof(DgvReport_CellContentClick));
        }
        else
        {
            (DateTime? fromDate, DateTime? toDate) = GetDateFilters();
            FormFactory.CreateAccountTurnoverForm(currentRow.AccountId, fromDate, toDate).Show();
        }
    }

    private async Task TsGoToParent_Clicked()
    {
        // At the root there is no level above, so nothing happens.
        if (!_parentFilterId.HasValue)
        {
            return;
        }

        // لغو بارگذاری جاری پیش از رفتن به سطح بالاتر
        _loadCts?.Cancel();
        // Gives the cancelled load a moment to unwind; the GenerateDataAsync call below cancels
        // _loadCts again in any case.
        await Task.Delay(100);

        try
        {
            await using DBContext context = await _dbContextFactory.CreateDbContextAsync();

            // Looks up the parent of the account whose children are listed. If that row no longer
            // exists, FirstOrDefaultAsync yields null and the view falls back to the root.
            long? parentId = await context.ChartOfAccounts
                .AsNoTracking()
                .Where(a => a.Id == _parentFilterId)
                .Select(a => a.ParentId)
                .FirstOrDefaultAsync();

            _parentFilterId = parentId;

            // A level-1 account has no parent, so going up from its children lands on the root
            // view and resets the breadcrumb.
            if (!parentId.HasValue)
            {
                _parentPath = Localization.LocalizationStrings.Root;
            }
            else
            {
                // Drops the last breadcrumb segment, so the parts Root, 1 Assets, 11 Cash become
                // Root, 1 Assets. A single remaining part is kept so the path never becomes empty.
                List<string> pathParts = [.. _parentPath.Split(Localization.LocalizationStrings.ReportPathSeparator, StringSplitOptions.None)];
                if (pathParts.Count > 1)
                {
                    pathParts.RemoveAt(pathParts.Count - 1);
                }

                _parentPath = string.Join(Localization.LocalizationStrings.ReportPathSeparator, pathParts);
            }

            await GenerateDataAsync();
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, Localization.LocalizationStrings.ErrorGoingToParentForFrmAccountExplorer);
            if (!IsDisposed)
            {
                CustomMessageBox.Show(Localization.LocalizationStrings.ErrorGoingToParent + ex.Message, Localization.LocalizationStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    private void Select_FromDate(string date)
    {
        // Date picker callback: stores the chosen start date and reloads at once.
        tsFromDate.TxtFromDate.Text = date;
        EventHandlerExtensions.RunSafe(GenerateDataAsync, nameof(Select_FromDate));
    }

    private void Select_ToDate(string date)
    {
        // Same as Select_FromDate, for the end date.
        tsFromDate.TxtToDate.Text = date;
        EventHandlerExtensions.RunSafe(GenerateDataAsync, nameof(Select_ToDate));
    }

    /// <summary>
    /// پاک کردن دستی زمان‌سنج هنگام بسته شدن فرم
    /// </summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        // Errors during cleanup are swallowed, so closing always reaches base.OnFormClosing.
        try
        {
            // لغو هرگونه عملیات در حال انجام
            _loadCts?.Cancel();
            // Cancelling first lets a running load end at its next token check. The progress
            // indicator belongs to FrmMain, so it is reset here or it would keep showing after
            // this form closes.
            _loadCts?.Dispose();
            _loadCts = null;

            // مخفی کردن پنل و ریست کردن زمان‌سنج
            FrmMain.ShowMarqueeProgress(false, Localization.LocalizationStrings.Ready);
        }
        catch
        {
            // ignored
        }

        base.OnFormClosing(e);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Disposes the designer components; the cancellation sources are handled in
            // OnFormClosing and GenerateDataAsync.
            components?.Dispose();
        }

        base.Dispose(disposing);
    }

    #region UI Events

    private void TsFromDate_Clicked()
    {
        // The current text seeds the picker, and Select_FromDate receives the chosen date and
        // reloads.
        string initialPersianDate = tsFromDate.TxtFromDate.Text;

        // ارسال تمام پارامترهای مورد نظر به متد استاتیک
        FrmPersianDatePicker.ShowDatePicker(
            tsFromDate.TxtFromDate,      // کنترل مقصد
            Select_FromDate,             // متد فراخوان برای دریافت تاریخ
            this,                        // فرم والد
            true,                        // این کنترل یک MaskedTextBox است
            10,                          // طول تاریخ شمسی (1404/01/30)
            initialPersianDate,          // تاریخ اولیه برای انتخاب در تقویم
            FrmPersianDatePicker.DatePickerMode.Default);
    }

    private void TsToDate_Clicked()
    {
        var initialPersianDate = tsFromDate.TxtToDate.Text;

        // ارسال تمام پارامترهای مورد نظر به متد استاتیک
        FrmPersianDatePicker.ShowDatePicker(
            tsFromDate.TxtToDate,        // کنترل مقصد
            Select_ToDate,               // متد فراخوان برای دریافت تاریخ
            this,                        // فرم والد
            true,                        // این کنترل یک MaskedTextBox است
            10,                          // طول تاریخ شمسی (1404/01/30)
            initialPersianDate,          // تاریخ اولیه برای انتخاب در تقویم
            FrmPersianDatePicker.DatePickerMode.Default);
    }

    private void DgvReport_CellFormatting(object? sender, DataGridViewCellFormattingEventArgs e)
    {
        // Header cells and the row-header column have negative indexes and are skipped.
        if (e.RowIndex < 0 || e.ColumnIndex < 0)
        {
            return;
        }

        if (dgvReport.Columns[e.ColumnIndex].Name != Localization.LocalizationStrings.ActionsColumn)
        {
            return;
        }

        // A null item keeps the column's default image, while a bound item of another type shows
        // no image.
        if (dgvReport.Rows[e.RowIndex].DataBoundItem is null)
        {
            return;
        }

        if (dgvReport.Rows[e.RowIndex].DataBoundItem is not AccountExplorerViewModel row)
        {
            e.Value = null;
            return;
        }

        // Parents show a forward arrow for drill-down and leaves a list icon for the turnover
        // form, matching what DgvReport_CellContentClick does for each kind.
        e.Value = row.HasChildren ? Properties.Resources.GoForward16x16 : Properties.Resources.List16x16;
    }

    private void TsToPDF_Clicked()
    {
        try
        {
            // QuestPDF needs a license type set before it generates documents, so it is set on
            // each export.
            QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Community;
            QuestPdfExportHelper.ExportToPdf(dgvReport, Localization.LocalizationStrings.AccountExplorerReport, true);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, Localization.LocalizationStrings.PdfExportFailed);
            if (!IsDisposed)
            {
                CustomMessageBox.Show(Localization.LocalizationStrings.ErrorExportingPdf + ex.Message, Localization.LocalizationStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    private void TsToExcel_Clicked()
    {
        try
        {
            // This checks the grid, not _records, so a search that matches nothing also counts as
            // nothing to export.
            if (dgvReport.Rows.Count == 0)
            {
                CustomMessageBox.Show(Localization.LocalizationStrings.NothingToExport, Localization.LocalizationStrings.Info, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The file name is today's Persian date with slashes turned into hyphens, plus a fixed
            // suffix. It is passed both with the Excel extension and without it.
            var fileName = DateTimeHelper.GetCurrentPersianDate().Replace(Localization.LocalizationStrings.ForwardSlash, Localization.LocalizationStrings.HyphenMinus).Trim() + Localization.LocalizationStrings.AccountExplorerExcel;
            ExcelExportHelper.ExportToExcel(dgvReport, fileName + Localization.LocalizationStrings.ExcelExtension, fileName);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, Localization.LocalizationStrings.ExportingAccountExplorerToExcelFailed);
            if (!IsDisposed)
            {
                CustomMessageBox.Show(Localization.LocalizationStrings.ErrorExportingExcel + ex.Message, Localization.LocalizationStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    private void TsExit_Clicked()
    {
        // Close runs OnFormClosing, which cancels any running load.
        if (!IsDisposed)
        {
            Close();
        }
    }

    #endregion

    #region Data Loading

    private async Task GenerateDataAsync()
    {
        // لغو عملیات قبلی اگر در حال اجرا باشد
        _loadCts?.Cancel();
        _loadCts?.Dispose();

        _loadCts = new CancellationTokenSource();
        // A local copy is kept for the finally block, which must dispose this source even after
        // _loadCts has been replaced.
        var uiCts = _loadCts;
        CancellationToken pureUiToken = uiCts.Token;

        // غیرفعال کردن جدول
        if (!IsDisposed)
        {
            dgvReport.Enabled = false;
            // Unbinding keeps the grid from showing the previous level's rows while this level
            // loads.
            _bindingSource.DataSource = null;
        }

        // نمایش زمان‌سنج با دکمه توقف
        CancellationToken stopToken = FrmMain.StartCancellableProgress(Localization.LocalizationStrings.LoadingData);
        using CancellationTokenSource linkedCts = CancellationTokenSource.CreateLinkedTokenSource(pureUiToken, stopToken);

        // The linked token fires when a newer operation cancels _loadCts or when the user presses
        // stop on the main form's progress bar; linkedCts is disposed when the method returns.
        CancellationToken token = linkedCts.Token;
        try
        {
            await using DBContext context = await _dbContextFactory.CreateDbContextAsync(token);

            // Dates are read once at the start, so edits made during the load affect only the next
            // one.
            var (fromDate, toDate) = GetDateFilters();

            FrmMain.SetProgressStatus(Localization.LocalizationStrings.PreparingData);

            token.ThrowIfCancellationRequested();

            // اگر در حال مشاهده سطح اصلی هستیم، فقط حساب‌های سطح 1
            IQueryable<AccountExplorerRow> query;
            // The root view lists active level-1 accounts; otherwise the active direct children of
            // _parentFilterId are listed. HasChildren is a correlated subquery that ignores
            // inactive children, so an account whose children are all inactive shows as a leaf.
            if (!_parentFilterId.HasValue)
            {
                // نمایش حساب‌های سطح اصلی
                query = context.ChartOfAccounts
                    .AsNoTracking()
                    .Where(a => a.IsActive && a.Level == 1)
                    .Select(a => new AccountExplorerRow()
                    {
                        Id = a.Id,
                        ParentId = a.ParentId,
                        Code = a.Code ?? string.Empty,
                        Name = a.Name ?? string.Empty,
                        Level = a.Level,
                        HasChildren = context.ChartOfAccounts.Any(c => c.ParentId == a.Id && c.IsActive),
                    });
            }
            else
            {
                // نمایش زیر‌حساب‌های حساب جاری
                query = context.ChartOfAccounts
                    .AsNoTracking()
                    .Where(a => a.IsActive && a.ParentId == _parentFilterId)
                    .Select(a => new AccountExplorerRow()
                    {
                        Id = a.Id,
                        ParentId = a.ParentId,
                        Code = a.Code ?? string.Empty,
                        Name = a.Name ?? string.Empty,
                        Level = a.Level,
                        HasChildren = context.ChartOfAccounts.Any(c => c.ParentId == a.Id && c.IsActive),
                    });
            }

            List<AccountExplorerRow> accounts = await query.ToListAsync(token);

            token.ThrowIfCancellationRequested();

            // An empty level binds an empty list and still updates the status bar, so the totals
            // read zero and the breadcrumb stays current.
            if (accounts.Count is 0)
            {
                _records = [];
                if (!IsDisposed)
                {
                    _bindingSource.DataSource = _records;
                }

                FrmMain.ShowMarqueeProgress(false, Localization.LocalizationStrings.NoData);
                UpdateStatusInfo();
                return;
            }

            // Progress moves through 20, 60 and 90 across the stages before the final status
            // message.
            FrmMain.UpdateProgress(20, IndicatorSection.FormatForProgress(accounts.Count, Localization.LocalizationStrings.Recordsfound));
            FrmMain.SetProgressStatus(Localization.LocalizationStrings.ProcessingLedgerDetails);

            token.ThrowIfCancellationRequested();

            // دریافت تمام ID های مورد نیاز
            var accountIds = accounts.Select(a => a.Id).ToList();

            // نگاشت هر حساب به خودش و تمام زیرحساب‌هایش
            var parentChildMap = await GetParentChildMapAsync(context, accountIds, token);

            token.ThrowIfCancellationRequested();

            // لیست تمام اعضای درگیر
            List<long> allChildIds = [.. parentChildMap.Values.SelectMany(x => x).Distinct()];

            // allChildIds holds every shown account and all its active descendants, each once.
            // Contains turns it into a membership test inside the query.
            var detailsQuery = context.AccDocDetails
                                      .AsNoTracking()
                                      .Where(e => allChildIds.Contains(e.ChartOfAccountId));

            // فیلترهای تاریخی
            if (fromDate.HasValue)
            {
                // Both bounds are inclusive, and each applies only when its text parsed; a box
                // that doesn't parse leaves that side open.
                detailsQuery = detailsQuery.Where(e => e.AccDoc!.DocDate >= fromDate.Value);
            }

            if (toDate.HasValue)
            {
                detailsQuery = detailsQuery.Where(e => e.AccDoc!.DocDate <= toDate.Value);
            }

            // دریافت داده‌های تجمیع شده
            var aggregatedData = await detailsQuery
                .GroupBy(e => e.ChartOfAccountId)
                .Select(g => new
                {
                    AccountId = g.Key,
                    TotalDebit = g.Sum(e => e.Debit),
                    TotalCredit = g.Sum(e => e.Credit)
                })
                .ToDictionaryAsync(x => x.AccountId, x => (x.TotalDebit, x.TotalCredit), token);

            // aggregatedData maps each account id that has lines in the period to its own debit
            // and credit sums. Accounts without lines are absent and count as zero below.
            token.ThrowIfCancellationRequested();
            FrmMain.UpdateProgress(60, Localization.LocalizationStrings.PreparingDisplayedList);

            var processedList = new List<AccountExplorerViewModel>();

            // Rows are ordered by code with DashSeparatedNumberComparer. Each shown account sums
            // its own id and every descendant from aggregatedData; e.g. account 1 with subtree 1,
            // 2, 4 and sums 2: 100/0 and 4: 0/40 gets debit 100, credit 40 and balance 60.
            foreach (AccountExplorerRow account in accounts.OrderBy(a => a.Code, DashSeparatedNumberComparer.Instance))
            {
                token.ThrowIfCancellationRequested();

                decimal rootTotalDebit = 0;
                decimal rootTotalCredit = 0;

                // پیدا کردن شناسه‌های فرزندان از Dictionary
                if (parentChildMap.TryGetValue(account.Id, out List<long>? childIds))
                {
                    foreach (var childId in childIds)
                    {
                        if (aggregatedData.TryGetValue(childId, out (decimal TotalDebit, decimal TotalCredit) value))
                        {
                            rootTotalDebit += value.TotalDebit;
                            rootTotalCredit += value.TotalCredit;
                        }
                    }
                }

                processedList.Add(new AccountExplorerViewModel
                {
                    AccountId = account.Id,
                    Code = account.Code,
                    Name = account.Name,
                    Level = account.Level,
                    HasChildren = account.HasChildren,
                    TotalDebit = rootTotalDebit,
                    TotalCredit = rootTotalCredit,
                    Balance = rootTotalDebit - rootTotalCredit
                });
            }

            token.ThrowIfCancellationRequested();
            FrmMain.UpdateProgress(90, Localization.LocalizationStrings.FillingTable);
            // The new list replaces _records, which live search and UpdateStatusInfo then read.
            _records = new SortableBindingList<AccountExplorerViewModel>(processedList);
            if (!IsDisposed)
            {
                _bindingSource.DataSource = _records;
                // Alternating row colours are applied again after each rebind.
                ThemeManager.SetupAlternatingRows(dgvReport, CurrentTheme);
                dgvReport.ClearSelection();
            }

            // The status is built from _records after binding, so it covers the whole level.
            UpdateStatusInfo();
            FrmMain.ShowMarqueeProgress(false, IndicatorSection.FormatForProgress(processedList.Count, Localization.LocalizationStrings.Recordsfound));
        }
        catch (OperationCanceledException)
        {
            // بدون پیام خاص - کاربر خودش خواسته
            FrmMain.ShowMarqueeProgress(false, Localization.LocalizationStrings.OperationCancelled);
        }
        catch (Exception ex)
        {
            FrmMain.ShowMarqueeProgress(false, Localization.LocalizationStrings.ErrorLoadingData);
            AppLogger.LogError(ex, Localization.LocalizationStrings.ErrorGeneratingDataForFrmAccountExplorer);
            if (!IsDisposed)
            {
                CustomMessageBox.Show(Localization.LocalizationStrings.ErrorGeneratingData + ex.Message, Localization.LocalizationStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        finally
        {
            if (!IsDisposed)
            {
                // The grid is re-enabled on every exit path, including cancellation and the early
                // return for an empty level.
                dgvReport.Enabled = true;
            }

            // فقط در صورتی پاک می‌کنیم که همچنان همون CTS خودمون باشه (نه منسوخ‌شده)
            if (ReferenceEquals(_loadCts, uiCts))
            {
                // A newer operation may already have replaced _loadCts, and clearing only this
                // call's own source keeps the newer one usable.
                _loadCts?.Dispose();
                _loadCts = null;
            }

            // uiCts is disposed in every case. When it was still current it was just disposed
            // above, and disposing a CancellationTokenSource twice is allowed.
            uiCts.Dispose();
        }
    }


    /// <summary>
    /// Returns, for each requested id, that id followed by all its active descendants in
    /// breadth-first order. It loads each active account's id and parent once, groups them into a
    /// parent-to-children map, then walks each root with a queue. E.g. rows 2→1, 3→1 and 4→2 give
    /// the map 1: [2,3], 2: [4], and root 1 yields [1, 2, 3, 4]. Children of an inactive account
    /// are never reached, because that account is never enqueued.
    /// </summary>
    private static async Task<Dictionary<long, List<long>>> GetParentChildMapAsync(
        DBContext context,
        List<long> accountIds,
        CancellationToken cancellationToken)
    {
        // With no roots, no query is run.
        if (accountIds.Count == 0)
        {
            return [];
        }

        // دریافت تمام حساب‌های مرتبط
        var allAccounts = await context.ChartOfAccounts
            .AsNoTracking()
            .Where(a => a.IsActive)
            .Select(a => new { a.Id, a.ParentId })
            .ToListAsync(cancellationToken);

        cancellationToken.ThrowIfCancellationRequested();

        // ساخت گراف والد-فرزند
        var parentChildMap = allAccounts
            .Where(a => a.ParentId.HasValue)
            .GroupBy(a => a.ParentId!.Value) // استفاده از ! چون در where چک شده
            .ToDictionary(g => g.Key, g => g.Select(a => a.Id).ToList());

        var result = new Dictionary<long, List<long>>();

        foreach (var rootAccountId in accountIds)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // The root itself is included so its own document lines count toward its totals.
            var descendants = new List<long> { rootAccountId }; // شامل خود حساب ریشه
            var queue = new Queue<long>();
            queue.Enqueue(rootAccountId);

            while (queue.Count > 0)
            {
                var currentId = queue.Dequeue();

                if (parentChildMap.TryGetValue(currentId, out var children))
                {
                    foreach (var childId in children)
                    {
                        descendants.Add(childId);
                        queue.Enqueue(childId);
                    }
                }
            }

            result[rootAccountId] = descendants;
        }

        return result;
    }

    private (DateTime? fromDate, DateTime? toDate) GetDateFilters()
    {
        // Each bound stays null when its text doesn't parse as a Persian date, which removes that
        // side of the filter.
        DateTime? fromDate = null;
        DateTime? toDate = null;

        if (DateTimeHelper.TryParsePersianDateToGregorian(tsFromDate.TxtFromDate.Text, out DateTime fromG))
        {
            fromDate = fromG;
        }

        if (DateTimeHelper.TryParsePersianDateToGregorian(tsFromDate.TxtToDate.Text, out DateTime toG))
        {
            toDate = toG;
        }

        return (fromDate, toDate);
    }

    private async Task TsAccountTurnover_Clicked()
    {
        // Uses the grid's current row, so it opens the turnover form for parents too, unlike the
        // row button, which drills into parents.
        if(dgvReport.CurrentRow is null)
        {
            return;
        }

        if(dgvReport.CurrentRow.DataBoundItem is not AccountExplorerViewModel row)
        {
            return;
        }

        (DateTime? fromDate, DateTime? toDate) = GetDateFilters();
        FormFactory.CreateAccountTurnoverForm(row.AccountId, fromDate, toDate).Show();
    }

    private async Task TsLiveSearch_Clicked()
    {
        // Shares _loadCts with loading, so each keystroke cancels the previous pending search and
        // also any load still running.
        _loadCts?.Cancel();
        _loadCts?.Dispose();
        _loadCts = new CancellationTokenSource();

        try
        {
            // Debounce (جلوگیری از سرچ مداوم در هر حرف)
            await Task.Delay(300, _loadCts.Token);

            // Only a search that lasts 300 ms without a newer keystroke reaches this point; a
            // cancelled delay throws TaskCanceledException, which is caught below.
            var searchText = tsFromDate.TxtLiveSearch.Text.Trim();

            // Empty text restores the full level.
            if (string.IsNullOrWhiteSpace(searchText))
            {
                if (!IsDisposed)
                {
                    _bindingSource.DataSource = _records;
                }

                return;
            }

            // فیلتر کردن لیست در حافظه
            var filtered = _records.Where(x =>
                (x.Code?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false) ||
                (x.Name?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false) ||
                (x.BalanceType.Contains(searchText, StringComparison.OrdinalIgnoreCase))
            ).ToList();

            // Matches code, name or the balance-side label, ignoring case, against the whole level
            // in _records rather than the previous result.
            if (!IsDisposed)
            {
                // چون filtered یک List ساده است، آن را به SortableBindingList تبدیل می‌کنیم
                _bindingSource.DataSource = new SortableBindingList<AccountExplorerViewModel>(filtered);
            }
        }
        catch (TaskCanceledException)
        {
            // نادیده گرفتن لغو (طبیعی است)
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, Localization.LocalizationStrings.ErrorLiveSearchingForFrmAccountExplorer);
        }
    }


    /// <summary>
    /// Totals cover all of _records, so an active search doesn't change them. The balance side uses
    /// the same sign rule as BalanceType, and amounts are rounded to whole units, e.g. 1234567.8
    /// prints as 1,234,568.
    /// </summary>
    private void UpdateStatusInfo()
    {
        (DateTime? fromDate, DateTime? toDate) = GetDateFilters();
        var totalCount = _records.Count;
        var totalDebit = _records.Sum(r => r.TotalDebit);
        var totalCredit = _records.Sum(r => r.TotalCredit);
        var totalBalance = totalDebit - totalCredit;

        string dateRange = GetDateRangeText(fromDate, toDate);

        tsFromDate.LblStatus.Text =
            $"{Localization.LocalizationStrings.Path}: {_parentPath} | " +
            $"{Localization.LocalizationStrings.RecordsCount}: {totalCount} | " +
            $"{Localization.LocalizationStrings.TotalDebits}: {totalDebit:#,0} | " +
            $"{Localization.LocalizationStrings.TotalCredits}: {totalCredit:#,0} | " +
            $"{Localization.LocalizationStrings.Balance}: {(totalBalance > 0 ? Localization.LocalizationStrings.Debit : totalBalance < 0 ? Localization.LocalizationStrings.Credit : Localization.LocalizationStrings.Zero)} {Math.Abs(totalBalance):#,0} | " +
            $"{dateRange}";

        tsFromDate.SetToolTip(tsFromDate.LblStatus, tsFromDate.LblStatus.Text);
    }

    /// <summary>
    /// Both dates give a from–to range, a start alone gives the start date, an end alone gives the
    /// end date under the ToDate label, and neither gives an empty string.
    /// </summary>
    private string GetDateRangeText(DateTime? fromDate, DateTime? toDate)
    {
        if (fromDate.HasValue && toDate.HasValue)
        {
            return $"{Localization.LocalizationStrings.Period}: {DateTimeHelper.ToPersianDate(fromDate.Value)} تا {DateTimeHelper.ToPersianDate(toDate.Value)}";
        }
        else if (fromDate.HasValue)
        {
            return $"{Localization.LocalizationStrings.Period}: {DateTimeHelper.ToPersianDate(fromDate.Value)}";
        }
        else if (toDate.HasValue)
        {
            return $"{Localization.LocalizationStrings.ToDate}: {DateTimeHelper.ToPersianDate(toDate.Value)}";
        }

        return string.Empty;
    }

    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Designer layout: the grid fills the form and the toolbar docks at the top. The toolbar is
    /// added last, so it is docked first and the grid fills the space below it.
    /// </summary>
    private void InitializeComponent()
    {
        DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
        dgvReport = new DataGridViewTotals();
        tsFromDate = new BaseToolbar();
        ((ISupportInitialize)dgvReport).BeginInit();
        SuspendLayout();
        // 
        // dgvReport
        // 
        dgvReport.AllowUserToOrderColumns = true;
        dgvReport.BackgroundColor = Color.FromArgb(127, 179, 201);
        dgvReport.BorderStyle = BorderStyle.None;
        dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
        dataGridViewCellStyle1.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
        dataGridViewCellStyle1.ForeColor = Color.White;
        dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
        dgvReport.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        dgvReport.ColumnHeadersHeight = 32;
        dgvReport.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
        dataGridViewCellStyle2.Font = new Font("Tahoma", 9.2F);
        dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
        dataGridViewCellStyle2.SelectionForeColor = Color.White;
        dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
        dgvReport.DefaultCellStyle = dataGridViewCellStyle2;
        dgvReport.Dock = DockStyle.Fill;
        dgvReport.EnableHeadersVisualStyles = false;
        dgvReport.Font = new Font("Tahoma", 9.2F);
        dgvReport.Location = new Point(0, 28);
        dgvReport.Name = "dgvReport";
        dgvReport.RightToLeft = RightToLeft.Yes;
        dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
        dataGridViewCellStyle3.Font = new Font("Tahoma", 9.5F);
        dataGridViewCellStyle3.ForeColor = Color.White;
        dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
        dgvReport.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
        dgvReport.RowHeadersWidth = 20;
        dgvReport.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        dgvReport.Size = new Size(900, 472);
        dgvReport.TabIndex = 33;
        dgvReport.TotalRowBackColor = Color.FromArgb(106, 168, 177);
        dgvReport.TotalRowFont = new Font("Tahoma", 9.5F);
        dgvReport.TotalRowForeColor = Color.FromArgb(26, 46, 53);
        dgvReport.TotalRowHeight = 25;
        // 
        // tsFromDate
        // 
        tsFromDate.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        tsFromDate.BackColor = Color.FromArgb(232, 240, 242);
        tsFromDate.Dock = DockStyle.Top;
        tsFromDate.Font = new Font("Tahoma", 9.2F);
        tsFromDate.ForeColor = Color.FromArgb(26, 46, 53);
        tsFromDate.Location = new Point(0, 0);
        tsFromDate.Margin = new Padding(0);
        tsFromDate.MinimumSize = new Size(310, 24);
        tsFromDate.Name = "tsFromDate";
        tsFromDate.Size = new Size(900, 28);
        tsFromDate.TabIndex = 34;
        // 
        // FrmAccountExplorer
        // 
        AutoScaleDimensions = new SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;
        ClientSize = new Size(900, 500);
        Controls.Add(dgvReport);
        Controls.Add(tsFromDate);
        Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 178);
        MinimumFormSize = new Size(900, 500);
        MinimumSize = new Size(900, 500);
        Name = "FrmAccountExplorer";
        Text = Localization.LocalizationStrings.AccountExplorerReport;
        ((ISupportInitialize)dgvReport).EndInit();
        ResumeLayout(false);
    }

    #endregion
}
