/*
 * A Windows Forms report that lists active project accounts with their debit and credit totals for
 * a date range and a closing balance that adds the balance carried in from before that range. The
 * constructor starts InitializeAsync, which wires the toolbar, fills the date boxes from the
 * session fiscal year and applies permissions; the Load handler then builds the grid columns and
 * starts LoadDataAsync. LoadDataAsync runs three Entity Framework Core queries, merges them per
 * project into ProjectBalanceViewModel rows, binds them and writes a summary into the status
 * label. Live search filters the loaded rows in memory, and the shared _cts field lets search,
 * reloads and closing tell whether a load is running.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Reports.ProjectDefinitions
{
    public partial class FrmProjectBalance : BaseForm
    {
        /// <summary>
        /// Used both as the form caption and as the PDF export title.
        /// </summary>
        private const string REPORT_TITLE = "مانده حساب پروژه‌ها";
        /// <summary>
        /// Suffix placed after the current date in the Excel file name, such as
        /// "a_b_c_ProjectBalance.xlsx" for a date text "a/b/c".
        /// </summary>
        private const string REPORT_CORE_FILENAME = "_ProjectBalance";
        /// <summary>
        /// One font family shared by the grid, its total row, the toolbar and the form.
        /// </summary>
        private const string DATAGRIDVIEW_TOTALS_FONTFAMILYNAME = "Tahoma";
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IReportService _reportService;

        /// <summary>
        /// Full, unfiltered result of the latest completed load. Live search builds new filtered
        /// lists from it and never changes it, and each load replaces it with a new instance rather
        /// than editing it.
        /// </summary>
        private SortableBindingList<ProjectBalanceViewModel> _reportData;
        /// <summary>
        /// The grid's only data source. It points at _reportData, at a filtered copy made by live
        /// search, or at null while a load is running.
        /// </summary>
        private BindingSource _bindingSource;
        /// <summary>
        /// Non-null from the start of a load until that same load's finally block.
        /// ApplyQuickSearchAsync, LoadDataAsync and OnFormClosing all read it, and the finally
        /// block compares it by reference.
        /// </summary>
        private CancellationTokenSource? _cts;

        private System.ComponentModel.IContainer? components;
        private DataGridViewTotals _DGTotals;
        private BaseToolbar _toolbarMain;

        /// <summary>
        /// The grid is added to Controls before the toolbar; WinForms docks from the end of the
        /// Controls collection first, so the Top toolbar takes its strip and the Fill grid gets the
        /// remaining area.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            _DGTotals = new DataGridViewTotals();
            _toolbarMain = new BaseToolbar();
            ((System.ComponentModel.ISupportInitialize)_DGTotals).BeginInit();
            SuspendLayout();
            // 
            // _DGTotals
            // 
            _DGTotals.AllowUserToOrderColumns = true;
            _DGTotals.BackgroundColor = Color.FromArgb(127, 179, 201);
            _DGTotals.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle1.Font = new Font("B Yekan", 10F, FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = Color.White;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            _DGTotals.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            _DGTotals.ColumnHeadersHeight = 32;
            _DGTotals.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new Font(DATAGRIDVIEW_TOTALS_FONTFAMILYNAME, 9.2F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = Color.White;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            _DGTotals.DefaultCellStyle = dataGridViewCellStyle2;
            _DGTotals.Dock = DockStyle.Fill;
            _DGTotals.EnableHeadersVisualStyles = false;
            _DGTotals.Font = new Font(DATAGRIDVIEW_TOTALS_FONTFAMILYNAME, 9.2F);
            _DGTotals.Location = new Point(0, 28);
            _DGTotals.Name = "_DGTotals";
            _DGTotals.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new Font(DATAGRIDVIEW_TOTALS_FONTFAMILYNAME, 9.2F);
            dataGridViewCellStyle3.ForeColor = Color.White;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            _DGTotals.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            _DGTotals.RowHeadersWidth = 20;
            _DGTotals.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            _DGTotals.Size = new Size(884, 433);
            _DGTotals.TabIndex = 33;
            _DGTotals.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            _DGTotals.TotalRowFont = new Font(DATAGRIDVIEW_TOTALS_FONTFAMILYNAME, 9.2F);
            _DGTotals.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            _DGTotals.TotalRowHeight = 25;
            // 
            // _toolbarMain
            // 
            _toolbarMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _toolbarMain.BackColor = Color.FromArgb(232, 240, 242);
            _toolbarMain.Dock = DockStyle.Top;
            _toolbarMain.Font = new Font(DATAGRIDVIEW_TOTALS_FONTFAMILYNAME, 9.2F);
            _toolbarMain.ForeColor = Color.FromArgb(26, 46, 53);
            _toolbarMain.Location = new Point(0, 0);
            _toolbarMain.Margin = new Padding(0);
            _toolbarMain.MinimumSize = new Size(310, 24);
            _toolbarMain.Name = "_toolbarMain";
            _toolbarMain.Size = new Size(884, 28);
            _toolbarMain.TabIndex = 34;
            // 
            // FrmProjectBalance
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(884, 461);
            Controls.Add(_DGTotals);
            Controls.Add(_toolbarMain);
            Font = new Font(DATAGRIDVIEW_TOTALS_FONTFAMILYNAME, 9F, FontStyle.Regular, GraphicsUnit.Point, 178);
            MinimumFormSize = new Size(900, 500);
            MinimumSize = new Size(900, 500);
            Name = "FrmProjectBalance";
            Text = REPORT_TITLE;
            ((System.ComponentModel.ISupportInitialize)_DGTotals).EndInit();
            ResumeLayout(false);
        }
        #region Nested Models

        /// <summary>
        /// One grid row per project. The stored amounts come from LoadDataAsync; BalanceType and
        /// BalanceAbsolute are computed from Balance each time they are read.
        /// </summary>
        public class ProjectBalanceViewModel
        {
            [DisplayName("شناسه پروژه")]
            public long ProjectId { get; set; }
            [DisplayName("کد پروژه")]
            public string? Code { get; set; }
            [DisplayName("نام پروژه")]
            public string? Name { get; set; }
            [DisplayName("نوع پروژه")]
            public string? ProjectType { get; set; }
            [DisplayName("تکمیل شده")]
            public bool IsCompleted { get; set; }

            /// <summary>
            /// The two-section format prints negatives in parentheses without a minus sign, so
            /// 1234567.891 shows as 1,234,567.89 and -1234.5 as (1,234.5); the grid columns repeat
            /// the same format string in their own cell styles.
            /// </summary>
            [DisplayName("جمع بدهکار")]
            [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
            public decimal TotalDebit { get; set; }

            [DisplayName("جمع بستانکار")]
            [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
            public decimal TotalCredit { get; set; }

            [DisplayName("مانده")]
            [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
            public decimal Balance { get; set; }

            [DisplayName("نوع مانده")]
            public string BalanceType
            {
                // Positive means debit exceeds credit. For example, Balance 300 reads as Debtor,
                // -300 as Creditor, and exactly 0 as Zero.
                get
                {
                    if (Balance > 0) return FormTextService.Instance.Debtor;
                    if (Balance < 0) return FormTextService.Instance.Creditor;
                    return FormTextService.Instance.Zero;
                }
            }

            /// <summary>
            /// Derived on read, so Balance -200 gives 200; SetupDataGridView adds no column for it.
            /// </summary>
            [DisplayName("مانده (مطلق)")]
            [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
            public decimal BalanceAbsolute => Math.Abs(Balance);
        }

        #endregion

        /// <summary>
        /// InitializeComponent must run first so the toolbar and grid exist before anything touches
        /// them, and the binding source must exist before the Load handler attaches it to the grid.
        /// </summary>
        public FrmProjectBalance(IDbContextFactory<DBContext> dbContextFactory, IReportService reportService)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            _reportService = reportService;

            _reportData = new SortableBindingList<ProjectBalanceViewModel>();
            _bindingSource = new BindingSource { DataSource = _reportData };

            // InitializeAsync fills the date boxes that LoadDataAsync later parses; if a box is
            // still empty or unparsable when a load runs, that load simply applies no bound on
            // that side.
            this.RunWithHiddenLoading(InitializeAsync, "Initialize");
            this.Load += FrmProjectBalance_Load;
        }

        /// <summary>
        /// The catch here covers synchronous failures while building the grid or starting the load;
        /// LoadDataAsync reports its own errors inside its try blocks.
        /// </summary>
        private void FrmProjectBalance_Load(object? sender, EventArgs e)
        {
            try
            {
                SetupDataGridView();
                // Columns must be in place before data is bound, which is why SetupDataGridView
                // runs first.
                EventHandlerExtensions.RunSafe(LoadDataAsync, "LoadData");
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!this.IsDisposed)
                {
                    CustomMessageBox.Show(FormTextService.Instance.ErrorOccurred + ex.Message, FormTextService.Instance.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Permissions are applied last, after the toolbar is wired and auto-hiding has run, so the
        /// PDF and Excel visibility set there is the final value for those two buttons in this
        /// code.
        /// </summary>
        private async Task InitializeAsync()
        {
            Text = REPORT_TITLE;
            await InitializeFormAsync();
            ConfigurePermissions();
        }

        /// <summary>
        /// Each export button is shown only when the current user holds the matching permission;
        /// hidden buttons leave their handlers attached but unreachable.
        /// </summary>
        private void ConfigurePermissions()
        {
            _toolbarMain.BtnToPDF.Visible = PermissionService.Check(CommonPermissions.PDF_PrintProjectBalance);
            _toolbarMain.BtnToExcel.Visible = PermissionService.Check(CommonPermissions.EXCEL_PrintProjectBalance);
        }

        /// <summary>
        /// Every handler is attached once here, so calling this method again would run each action
        /// twice per click. Async actions go through RunSafe, while GeneratePDF and ExportToExcel
        /// catch their own errors.
        /// </summary>
        private async Task InitializeFormAsync()
        {
            _toolbarMain.FromDateClicked += (s, e) => ShowFromDatePicker();
            _toolbarMain.ToDateClicked += (s, e) => ShowToDatePicker();
            _toolbarMain.LiveSearchChanged += (s, e) => EventHandlerExtensions.RunSafe(ApplyQuickSearchAsync, "LiveSearch");
            _toolbarMain.RefreshClicked += (s, e) => EventHandlerExtensions.RunSafe(RefreshAsync, "Refresh");
            _toolbarMain.AccountTurnoverClicked += (s, e) => EventHandlerExtensions.RunSafe(OpenTurnoverFormAsync, "AccountTurnover");
            _toolbarMain.ToPDFClicked += (s, e) => GeneratePDF();
            _toolbarMain.ToExcelClicked += (s, e) => ExportToExcel();
            _toolbarMain.ExitClicked += (s, e) => Close();
            _toolbarMain.QuickPrintClicked += (s, e) => EventHandlerExtensions.RunSafe(QuickPrintAsync, "QuickPrint");
            _toolbarMain.PrintInTemplateClicked += (s, e) => EventHandlerExtensions.RunSafe(PrintInTemplateAsync, "PrintInTemplate");

            // This report is not filtered by person or float account, so those toolbar inputs are
            // hidden.
            _toolbarMain.BtnSelectPerson.Visible = false;
            _toolbarMain.TxtSelectedFloatAccountName.Visible = false;

            await _toolbarMain.AutoHideUnusedButtonsAsync();

            // The fiscal year start and end become Persian date text here; LoadDataAsync parses
            // the same text back to Gregorian for its queries.
            _toolbarMain.TxtFromDate.Text = DateTimeHelper.ToPersianDate(Belvivex.App.Dtos.Session.Current.FiscalYearStartDate);
            _toolbarMain.TxtToDate.Text = DateTimeHelper.ToPersianDate(Belvivex.App.Dtos.Session.Current.FiscalYearEndDate);
            _toolbarMain.LblStatus.Text = string.Empty;
        }

        #region Setup Controls

        /// <summary>
        /// Called once from the Load handler; a second call would add the three summed column names
        /// to ColumnsToSum again.
        /// </summary>
        private void SetupDataGridView()
        {
            _DGTotals.ShowTotals = true;
            // These names match the Name values of the columns added below, which is how the
            // totals row finds the columns to add up.
            _DGTotals.ColumnsToSum.AddRange(new string[] { nameof(ProjectBalanceViewModel.TotalDebit), nameof(ProjectBalanceViewModel.TotalCredit), nameof(ProjectBalanceViewModel.Balance) });
            _DGTotals.Columns.Clear();

            // Turned off before DataSource is set so binding does not generate columns from the
            // view model; the columns below bind by DataPropertyName instead.
            _DGTotals.AutoGenerateColumns = false;
            _DGTotals.AllowUserToAddRows = false;
            _DGTotals.ReadOnly = true;
            _DGTotals.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _DGTotals.DataSource = _bindingSource;

            // The ProjectId column uses its own header text here, not the DisplayName on the view
            // model, because columns are built by hand.
            _DGTotals.Columns.Add(new DataGridViewTextBoxColumn { Name = nameof(ProjectBalanceViewModel.ProjectId), DataPropertyName = nameof(ProjectBalanceViewModel.ProjectId), HeaderText = "ردیف", Width = 60, SortMode = DataGridViewColumnSortMode.Automatic });
            _DGTotals.Columns.Add(new DataGridViewTextBoxColumn { Name = nameof(ProjectBalanceViewModel.Code), DataPropertyName = nameof(ProjectBalanceViewModel.Code), HeaderText = "کد پروژه", Width = 100, SortMode = DataGridViewColumnSortMode.Automatic });
            _DGTotals.Columns.Add(new DataGridViewTextBoxColumn { Name = nameof(ProjectBalanceViewModel.Name), DataPropertyName = nameof(ProjectBalanceViewModel.Name), HeaderText = "نام پروژه", MinimumWidth = 200, SortMode = DataGridViewColumnSortMode.Automatic });
            _DGTotals.Columns.Add(new DataGridViewTextBoxColumn { Name = nameof(ProjectBalanceViewModel.ProjectType), DataPropertyName = nameof(ProjectBalanceViewModel.ProjectType), HeaderText = "نوع پروژه", Width = 120, SortMode = DataGridViewColumnSortMode.Automatic });
            _DGTotals.Columns.Add(new DataGridViewTextBoxColumn { Name = nameof(ProjectBalanceViewModel.IsCompleted), DataPropertyName = nameof(ProjectBalanceViewModel.IsCompleted), HeaderText = "تکمیل شده", Width = 80, SortMode = DataGridViewColumnSortMode.Automatic });
            _DGTotals.Columns.Add(new DataGridViewTextBoxColumn { Name = nameof(ProjectBalanceViewModel.TotalDebit), DataPropertyName = nameof(ProjectBalanceViewModel.TotalDebit), HeaderText = "جمع بدهکار", Width = 120, DefaultCellStyle = new DataGridViewCellStyle { Format = "#,##0.##;(#,##0.##)", Alignment = DataGridViewContentAlignment.MiddleLeft }, SortMode = DataGridViewColumnSortMode.Automatic });
            _DGTotals.Columns.Add(new DataGridViewTextBoxColumn { Name = nameof(ProjectBalanceViewModel.TotalCredit), DataPropertyName = nameof(ProjectBalanceViewModel.TotalCredit), HeaderText = "جمع بستانکار", Width = 120, DefaultCellStyle = new DataGridViewCellStyle { Format = "#,##0.##;(#,##0.##)", Alignment = DataGridViewContentAlignment.MiddleLeft }, SortMode = DataGridViewColumnSortMode.Automatic });
            _DGTotals.Columns.Add(new DataGridViewTextBoxColumn { Name = nameof(ProjectBalanceViewModel.Balance), DataPropertyName = nameof(ProjectBalanceViewModel.Balance), HeaderText = "مانده", Width = 120, DefaultCellStyle = new DataGridViewCellStyle { Format = "#,##0.##;(#,##0.##)", Alignment = DataGridViewContentAlignment.MiddleLeft }, SortMode = DataGridViewColumnSortMode.Automatic });
            _DGTotals.Columns.Add(new DataGridViewTextBoxColumn { Name = nameof(ProjectBalanceViewModel.BalanceType), DataPropertyName = nameof(ProjectBalanceViewModel.BalanceType), HeaderText = "نوع مانده", Width = 80, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleLeft }, SortMode = DataGridViewColumnSortMode.Automatic });
        }

        #endregion
        #region ۱. الگوریتم جستجوی زنده (Debounce)

        /// <summary>
        /// Each change in the search box starts its own run, which waits 300 ms and then reads
        /// whatever text is current. Matching uses case-insensitive comparison for code, name and
        /// type, skipping null values, and a plain case-sensitive comparison for the balance type
        /// text.
        /// </summary>
        private async Task ApplyQuickSearchAsync()
        {
            // While a load holds an uncancelled _cts, searching is skipped, because _reportData is
            // about to be replaced.
            if (_cts != null && !_cts.IsCancellationRequested)
                return;

            // منتظر ماندن برای پایان رویداد تایپ (اینترویال ۳۰۰ میلی‌ثانیه)
            await Task.Delay(300);

            // Read after the delay, so the filter uses the latest text rather than the text
            // present when this run started.
            var filterText = _toolbarMain.TxtLiveSearch.Text.Trim();
            if (string.IsNullOrWhiteSpace(filterText))
            {
                if (!this.IsDisposed)
                {
                    // بازگرداندن DataSource از ViewModel برای حفظ قابلیت مرتب سازی
                    _bindingSource.DataSource = _reportData;
                    // Rebinding the full list to clear the filter keeps the sort support that
                    // SortableBindingList provides.
                    _bindingSource.ResetBindings(false);
                }
                return;
            }

            // فیلتر کردن داده‌ها در حافظه به صورت همگام
            var filteredData = _reportData.Where(item =>
                (item.Code?.Contains(filterText, StringComparison.OrdinalIgnoreCase) ?? false) ||
                (item.Name?.Contains(filterText, StringComparison.OrdinalIgnoreCase) ?? false) ||
                (item.ProjectType?.Contains(filterText, StringComparison.OrdinalIgnoreCase) ?? false) ||
                 item.BalanceType.Contains(filterText)).ToList();

            // The form may have closed during the 300 ms wait, so the binding source is touched
            // only if it still exists.
            if (!this.IsDisposed)
            {
                // A new sortable list wraps the matches so that column sorting still works on the
                // filtered view, while _reportData keeps every row.
                var sortableBindingList = new SortableBindingList<ProjectBalanceViewModel>(filteredData);
                _bindingSource.DataSource = sortableBindingList;
                _bindingSource.ResetBindings(false);
            }
        }

        #endregion

        #region ۲. LoadDataAsync

        // بارگذاری و محاسبه مانده پروژه‌ها
        private async Task LoadDataAsync()
        {
            // ۱. لغو عملیات قبلی در صورت اجرای همزمان چند عملیات
            _cts?.Cancel();
            // The local cts is kept separately from _cts so the finally block can tell whether a
            // newer load has replaced this one.
            var cts = new CancellationTokenSource();
            _cts = cts;
            var ct = cts.Token;

            // ۲. غیرفعال‌سازی واسط کاربری هنگام بارگذاری و پاکسازی موقت فعال در دیتاسورس
            if (!IsDisposed)
            {
                // The grid is disabled and unbound so no stale rows can be clicked or exported
                // while the queries run.
                _DGTotals.Enabled = false;
                _bindingSource.DataSource = null;
            }

            // ۳. فعال‌سازی نوار وضعیت
            FrmMain.ShowMarqueeProgress(true, FormTextService.Instance.LoadingData);

            // بازگرداندن جریان به رابط کاربری ویندوز برای نمایش فوری نوار وضعیت قبل از پردازش‌های سنگین پایگاه داده و منطقی
            await Task.Yield();

            try
            {
                try
                {
                    // The context is created per load and disposed when the try block ends,
                    // including on cancellation or error.
                    await using var db = await _dbContextFactory.CreateDbContextAsync(ct);

                    // تعیین بازه زمانی فعال انتخاب شده تنظیمات کاربری
                    DateTime? fromDateMiladi = null;
                    DateTime? toDateMiladi = null;

                    // A date that does not parse leaves its bound null, and null means no limit on
                    // that side in the queries below.
                    if (DateTimeHelper.TryParsePersianDateToGregorian(_toolbarMain.TxtFromDate.Text, out var fromDate))
                        fromDateMiladi = fromDate;

                    if (DateTimeHelper.TryParsePersianDateToGregorian(_toolbarMain.TxtToDate.Text, out var toDate))
                        toDateMiladi = toDate;

                    // ۴. مرحله اول — واکشی تمامی پروژه‌های فعال
                    ct.ThrowIfCancellationRequested();

                    // Only active projects are listed, ordered by code; only the five columns
                    // needed for the rows are loaded.
                    var projectsDataList = await db.ProjectAccounts
                        .AsNoTracking()
                        .Where(x => x.IsActive)
                        .Select(x => new
                        {
                            x.Id,
                            x.Code,
                            x.Name,
                            x.ProjectType,
                            x.IsCompleted
                        })
                        .OrderBy(x => x.Code)
                        .ToListAsync(ct);

                    // With no active projects, an empty list is bound and the method returns
                    // early; the finally block still re-enables the grid and stops the progress
                    // bar.
                    if (projectsDataList.Count == 0)
                    {
                        _reportData = new SortableBindingList<ProjectBalanceViewModel>();

                        if (!IsDisposed)
                        {
                            _bindingSource.DataSource = _reportData;
                            _toolbarMain.LblStatus.Text = FormTextService.Instance.NoProjectsFound;
                        }
                        return;
                    }

                    ct.ThrowIfCancellationRequested();

                    // ۵. مرحله دوم — جمع بدهکار و بستانکار پروژه‌ها در بازه زمانی انتخاب شده
                    FrmMain.SetProgressStatus(FormTextService.Instance.ProjectLedgerAccounts);

                    // Only document lines linked to a project are counted; lines with a null
                    // ProjectAccountId are left out.
                    var turnoverQuery = db.AccDocDetails
                        .AsNoTracking()
                        .Where(x => x.ProjectAccountId != null);

                    // Both bounds are inclusive, so a document dated exactly on the from or to
                    // date counts in the period.
                    if (fromDateMiladi.HasValue)
                        turnoverQuery = turnoverQuery.Where(x => x.AccDoc.DocDate >= fromDateMiladi.Value);

                    if (toDateMiladi.HasValue)
                        turnoverQuery = turnoverQuery.Where(x => x.AccDoc.DocDate <= toDateMiladi.Value);

                    // Grouping by project id makes each key unique, so the dictionary build cannot
                    // meet a duplicate key; projects with no lines in the period are absent and
                    // default to zero below.
                    var periodTurnoverDict = await turnoverQuery
                        .GroupBy(x => x.ProjectAccountId!.Value)
                        .Select(g => new
                        {
                            ProjectId = g.Key,
                            Debit = g.Sum(x => x.Debit),
                            Credit = g.Sum(x => x.Credit)
                        })
                        .ToDictionaryAsync(x => x.ProjectId, x => (x.Debit, x.Credit), ct);

                    ct.ThrowIfCancellationRequested();

                    // Stays empty when there is no from date; the period then covers everything up
                    // to the to date, so the closing balance is already cumulative.
                    var openingBalanceDict = new Dictionary<long, decimal>();

                    if (fromDateMiladi.HasValue)
                    {
                        // گروه‌بندی بدهکار و بستانکار در قبل از بازه زمانی جاری برای محاسبه مانده قبلی
                        FrmMain.SetProgressStatus(FormTextService.Instance.ProjectTurnoverAmounts);

                        // Strictly before the from date, so no line counts in both the opening
                        // balance and the period totals.
                        var openingBalanceList = await db.AccDocDetails
                            .AsNoTracking()
                            .Where(x => x.ProjectAccountId != null && x.AccDoc.DocDate < fromDateMiladi.Value)
                            .GroupBy(x => x.ProjectAccountId!.Value)
                            .Select(g => new
                            {
                                ProjectId = g.Key,
                                Balance = g.Sum(x => x.Debit - x.Credit)
                            })
                            .ToListAsync(ct);

                        openingBalanceDict = openingBalanceList.ToDictionary(x => x.ProjectId, x => x.Balance);
                    }

                    ct.ThrowIfCancellationRequested();

                    // ۶. مرحله سوم — ساخت مدل‌های گزارشی
                    FrmMain.SetProgressStatus(FormTextService.Instance.GeneratingBalanceViews);

                    var reportDataList = new List<ProjectBalanceViewModel>();

                    // Iteration follows the ordering by code, so rows appear in code order until
                    // the user sorts a column.
                    foreach (var prj in projectsDataList)
                    {
                        ct.ThrowIfCancellationRequested();

                        decimal totalDebit = 0;
                        decimal totalCredit = 0;

                        if (periodTurnoverDict.TryGetValue(prj.Id, out var periodSums))
                        {
                            totalDebit = periodSums.Debit;
                            totalCredit = periodSums.Credit;
                        }

                        decimal previousSaldo = 0;
                        if (openingBalanceDict.TryGetValue(prj.Id, out var openingBalance))
                            previousSaldo = openingBalance;
                        // For example, opening 500, period debit 200 and period credit 900 give
                        // 500 + (200 - 900) = -200, shown as Creditor.
                        var closingBalance = previousSaldo + (totalDebit - totalCredit);

                        // A project is listed when it has a nonzero closing balance or any
                        // positive period amount; a project with opening 300 and no period lines
                        // still appears with balance 300, while one with zero opening and no lines
                        // is dropped.
                        if (closingBalance != 0 || totalDebit > 0 || totalCredit > 0)
                        {
                            reportDataList.Add(new ProjectBalanceViewModel
                            {
                                ProjectId = prj.Id,
                                Code = prj.Code,
                                Name = prj.Name,
                                ProjectType = prj.ProjectType,
                                IsCompleted = prj.IsCompleted,
                                TotalDebit = totalDebit,
                                TotalCredit = totalCredit,
                                Balance = closingBalance
                            });
                        }
                    }

                    ct.ThrowIfCancellationRequested();
                    FrmMain.SetProgressStatus(FormTextService.Instance.BindingResultsToScreen);

                    // Assigned before binding so that later live searches filter this new result.
                    _reportData = new SortableBindingList<ProjectBalanceViewModel>(reportDataList);

                    if (!this.IsDisposed)
                    {
                        // ResetBindings makes the grid reread the new list and its totals, since
                        // the DataSource had been set to null.
                        _bindingSource.DataSource = _reportData;
                        _bindingSource.ResetBindings(false);

                        // Alternating row colors are applied after binding because they depend on
                        // the rows now in the grid.
                        ThemeManager.SetupAlternatingRows(_DGTotals, CurrentTheme);
                        _DGTotals.ClearSelection();
                    }

                    ct.ThrowIfCancellationRequested();

                    // These sums come from the full result, not from any filtered view, so the
                    // status line always describes every loaded row.
                    decimal totalDebitsSum = reportDataList.Sum(x => x.TotalDebit);
                    decimal totalCreditsSum = reportDataList.Sum(x => x.TotalCredit);
                    decimal overallBalanceSum = reportDataList.Sum(x => x.Balance);

                    // Used when neither date parsed, meaning every active project with no date
                    // limit.
                    string dateRangeDesc = "کل پروژه‌های فعال";
                    if (fromDateMiladi.HasValue && toDateMiladi.HasValue)
                        dateRangeDesc = $"از تاریخ: {DateTimeHelper.ToPersianDate(fromDateMiladi.Value)} تا {DateTimeHelper.ToPersianDate(toDateMiladi.Value)}";
                    else if (fromDateMiladi.HasValue)
                        dateRangeDesc = $"از تاریخ: {DateTimeHelper.ToPersianDate(fromDateMiladi.Value)}";
                    else if (toDateMiladi.HasValue)
                        dateRangeDesc = $"تا تاریخ: {DateTimeHelper.ToPersianDate(toDateMiladi.Value)}";

                    if (!IsDisposed)
                    {
                        // The overall balance is shown as a Debtor, Creditor or Zero label plus
                        // its absolute value, following the same sign rule as BalanceType.
                        _toolbarMain.LblStatus.Text = string.Format(FormTextService.Instance.RowsSuccess, reportDataList.Count) + " | " + string.Format(FormTextService.Instance.TotalDebitWithAmount, totalDebitsSum.ToString(FormTextService.Instance.NumberFormat)) + " | " + string.Format(FormTextService.Instance.TotalCreditWithAmount, totalCreditsSum.ToString(FormTextService.Instance.NumberFormat)) + " | " + string.Format(FormTextService.Instance.TotalStatusWithBalance,
                            overallBalanceSum > 0 ? FormTextService.Instance.Debtor : overallBalanceSum < 0 ? FormTextService.Instance.Creditor : FormTextService.Instance.Zero, Math.Abs(overallBalanceSum).ToString(FormTextService.Instance.NumberFormat)) + " | " + dateRangeDesc;
                    }
                }
                catch (OperationCanceledException)
                {
                    // عملیات توسط کاربر لغو شده است
                }
                catch (Exception ex)
                {
                    // The form may have been closed while the queries ran, so the message box is
                    // shown only if it still exists; the error is logged either way.
                    if (!this.IsDisposed)
                    {
                        CustomMessageBox.Show(FormTextService.Instance.ReportDataRetrievalError + ex.Message, FormTextService.Instance.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    AppLogger.LogError(ex);
                }
            }
            finally
            {
                // فعال‌سازی مجدد واسط کاربری و خاموش کردن نوار وضعیت سراسری
                if (_cts == cts)
                {
                    // Only the load that is still current restores the UI; a load replaced by a
                    // newer one leaves the grid disabled and the progress bar running for that
                    // newer load.
                    _cts = null;
                    if (!IsDisposed)
                    {
                        _DGTotals.Enabled = true;
                    }
                    FrmMain.ShowMarqueeProgress(false);
                }

                // Disposed in every case; once _cts no longer refers to it, nothing else uses this
                // instance.
                cts.Dispose();
            }
        }

        #endregion

        #region ۸. چاپ و ابزارهای مشترک

        /// <summary>
        /// A load binds the full list, so the search box is cleared first to match what the grid
        /// will show.
        /// </summary>
        private async Task RefreshAsync()
        {
            _toolbarMain.TxtLiveSearch.Clear();
            await LoadDataAsync();
        }

        // باز کردن مستقیم گردش حساب پروژه منتخب
        private async Task OpenTurnoverFormAsync()
        {
            // Uses the row the user has focused; ProjectId 0 is treated as having no project to
            // open.
            if (_DGTotals.CurrentRow != null)
            {
                var selectedItem = _DGTotals.CurrentRow.DataBoundItem as ProjectBalanceViewModel;
                if (selectedItem != null && selectedItem.ProjectId != 0)
                {
                    // The turnover form is shown modeless, so this report stays open and usable
                    // beside it.
                    var frm = FormFactory.CreateProjectTurnoverForm(selectedItem.ProjectId);
                    frm.Show();
                }
            }
        }

        private void ExportToExcel()
        {
            try
            {
                // The row count reflects the current view, so a filter that matches nothing also
                // counts as no data.
                if (_DGTotals.Rows.Count == 0)
                {
                    CustomMessageBox.Show(FormTextService.Instance.NoDataToExport, FormTextService.Instance.Attention, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Slashes are replaced because they cannot appear in a file name; the same base
                // name is also passed as the sheet title argument.
                var persianDate = DateTimeHelper.GetCurrentPersianDate().Replace("/", "_").Trim();
                var baseFileName = persianDate + REPORT_CORE_FILENAME;
                ExcelExportHelper.ExportToExcel(_DGTotals, baseFileName + ".xlsx", baseFileName);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show(FormTextService.Instance.ExcelExportError + ex.Message, FormTextService.Instance.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void GeneratePDF()
        {
            try
            {
                // The license type is set on every export, just before QuestPDF renders the grid.
                QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Professional;
                QuestPdfExportHelper.ExportToPdf(_DGTotals, REPORT_TITLE, true);
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(FormTextService.Instance.PDFExportError + ex.Message);
            }
        }

        private async Task QuickPrintAsync()
        {
            await Task.CompletedTask;
        }

        private async Task PrintInTemplateAsync()
        {
            await Task.CompletedTask;
        }

        #endregion

        #region ۹. مدیریت تقویم و پاکسازی

        // فراخوانی تقویم برای بازه ابتدای دوره
        private void ShowFromDatePicker()
        {
            // The current text is passed as the initial date so the picker opens on the date
            // already chosen.
            string currentValue = _toolbarMain.TxtFromDate.Text;
            FrmPersianDatePicker.ShowDatePicker(_toolbarMain.TxtFromDate, OnFromDateSelected, parentForm: this, belowControl: true, padding: 10, initialDate: currentValue);
        }

        // فراخوانی تقویم برای بازه انتهای دوره
        private void ShowToDatePicker()
        {
            string currentValue = _toolbarMain.TxtToDate.Text;
            FrmPersianDatePicker.ShowDatePicker(_toolbarMain.TxtToDate, OnToDateSelected, parentForm: this, belowControl: true, padding: 10, initialDate: currentValue);
        }

        /// <summary>
        /// Each date choice reloads the report, and that reload cancels any load still running.
        /// </summary>
        private void OnFromDateSelected(string selectedDate)
        {
            _toolbarMain.TxtFromDate.Text = selectedDate;
            EventHandlerExtensions.RunSafe(LoadDataAsync, "DateChanged");
        }

        private void OnToDateSelected(string selectedDate)
        {
            _toolbarMain.TxtToDate.Text = selectedDate;
            EventHandlerExtensions.RunSafe(LoadDataAsync, "DateChanged");
        }

        /// <summary>
        /// Cancelling makes a running load stop at its next checkpoint. _cts stays set, so that
        /// load's finally block still sees it is current and ends the progress bar.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // Any exception from Cancel, such as one from a registered callback, is ignored so
                // base.OnFormClosing still runs.
                _cts?.Cancel();
            }
            catch { }
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Owned components are released only on an explicit Dispose, not when called from
                // a finalizer.
                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
