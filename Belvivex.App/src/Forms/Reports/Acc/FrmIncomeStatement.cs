/*
 * Builds an income statement grid from the active income-statement accounts and their posted
 * document lines, adding per-section summary rows, a gross-result row and a final-result row. The
 * constructor starts LoadDataAsync, which wires the toolbar events, fills the dates and level
 * choices, and finally clears _isInitializing. The Load handler then builds the grid columns and
 * runs the first RefreshAsync. RefreshAsync queries accounts with their subtree totals, calls each
 * row's CalculateBalance, keeps the rows in _rawData, expands them into a tree with summaries in
 * _allRecords, and shows that list through UpdateViewSafe. Checkbox changes rebuild from _rawData
 * without a query, live search filters _allRecords in memory, and date, level or refresh actions
 * query again.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using QuestPDF.Infrastructure;
using System.ComponentModel;
using System.Windows.Forms;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.Reports.Acc
{
    public partial class FrmIncomeStatement : BaseForm
    {
        /// <summary>
        /// Each RefreshAsync creates its own context from this factory and disposes it when the
        /// method ends, so no context outlives a single refresh.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IReportService _reportService;

        // لیست کامل نمایش داده شده در گرید (برای فیلترها و لغو فیلتر)
        private List<IncomeStatementViewModel> _allRecords = new();

        // لیست داده خام از دیتابیس (همراه با جمع دوره)
        private List<IncomeStatementViewModel> _rawData = new();

        // منبع داده‌بایند
        private BindingList<IncomeStatementViewModel> _bindingList;
        /// <summary>
        /// The grid is bound to this source, which wraps _bindingList; UpdateViewSafe refills that
        /// same list in place instead of rebinding the grid.
        /// </summary>
        private BindingSource _bindingSource;
        /// <summary>
        /// Belongs to the most recent RefreshAsync; each new call cancels and replaces it, and
        /// OnFormClosing cancels it, so an older run stops at its next cancellation check.
        /// </summary>
        private CancellationTokenSource? _debounceTokenSource;
        /// <summary>
        /// True while RefreshAsync runs; live search returns early while it is set, so it never
        /// filters a list that is being rebuilt.
        /// </summary>
        private bool _isBusy = false;
        /// <summary>
        /// These three flags are passed to every row's CalculateBalance, and each one that is false
        /// adds a note to the status label.
        /// </summary>
        private bool _showAssets = true;
        private bool _showLiabilities = true;
        private bool _showEquity = true;
        /// <summary>
        /// Stays true until LoadDataAsync finishes; the checkbox handlers, live search and
        /// RecalculateAndRefresh all return early while it is set.
        /// </summary>
        private bool _isInitializing = true;


        public FrmIncomeStatement(IDbContextFactory<DBContext> dbContextFactory, IReportService reportService)
        {
            InitializeComponent();

            _dbContextFactory = dbContextFactory;
            _reportService = reportService;

            // The list and its source must exist before SetupView runs from Load, because
            // SetupView binds the grid to _bindingSource.
            _bindingList = new BindingList<IncomeStatementViewModel>();
            _bindingSource = new BindingSource { DataSource = _bindingList };

            // LoadDataAsync starts here, before Load is subscribed; the events it wires are live
            // by the time Load runs SetupView and the first refresh.
            this.RunWithHiddenLoading(async () => await LoadDataAsync());
            this.Load += FrmIncomeStatement_Load;
        }
        private void FrmIncomeStatement_Load(object? sender, EventArgs e)
        {
            try
            {
                // Columns and grid handlers must exist before the first RefreshAsync fills the
                // bound list, otherwise the rows would have no columns to show.
                SetupView();

                // بارگذاری برای بار اول
                EventHandlerExtensions.RunSafe(RefreshAsync, nameof(FrmIncomeStatement_Load));
            }
            catch (Exception ex)
            {
                // Errors from SetupView are logged first; the message box is shown only if the
                // form still exists.
                AppLogger.LogError(ex);
                if (!this.IsDisposed)
                {
                    CustomMessageBox.Show("خطا در بارگذاری:\n" + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Wires the toolbar, sets permissions, levels and checkbox defaults; the finally block
        /// ends the initialization phase even if a step throws.
        /// </summary>
        private async Task LoadDataAsync()
        {
            try
            {
                // Replaces the title that InitializeComponent set.
                Text = ProjectTitles.FiInReIs;

                // اتصال رویدادها
                await SetupViewAsync();

                ApplyPermissions();
                SetupLevels();

                // پیش‌فرض‌های چک‌باکس‌های سطح اول
                btnFilter.ChkShowItem.Checked = true;  // دارایی
                btnFilter.ChkShowItem2.Checked = true; // بدهی
                btnFilter.ChkShowItem3.Checked = true; // سرمایه
                // Setting Checked above can raise the checkbox events, but their handlers return
                // while _isInitializing is true, so the flags are set directly here.
                _showAssets = true;
                _showLiabilities = true;
                _showEquity = true;
            }
            finally
            {
                // Cleared in finally so a failure during setup does not leave the checkbox
                // handlers and live search blocked for the life of the form.
                _isInitializing = false;
            }
        }
        /// <summary>
        /// Each export button is shown only when its permission key passes the session permission
        /// check.
        /// </summary>
        private void ApplyPermissions()
        {
            btnFilter.BtnToPDF.Visible = Belvivex.App.Dtos.Session.PermissionService.Check("Accounting.Reports.IncomeStatement.ExportPdf");
            btnFilter.BtnToExcel.Visible = Belvivex.App.Dtos.Session.PermissionService.Check("Accounting.Reports.IncomeStatement.ExportExcel");
        }
        /// <summary>
        /// Each toolbar event is mapped to one handler; the async handlers go through
        /// EventHandlerExtensions.RunSafe, while the date, export and exit handlers are called
        /// directly.
        /// </summary>
        private async Task SetupViewAsync()
        {

            btnFilter.FromDateClicked += (s, e) => btnFilterFromDateClick();
            btnFilter.ToDateClicked += (s, e) => btnFilterToDateClick();
            btnFilter.LiveSearchChanged += (s, e) => EventHandlerExtensions.RunSafe(btnFilterLiveSearchChangedHandler, nameof(btnFilterLiveSearchChangedHandler));
            btnFilter.RefreshClicked += (s, e) => EventHandlerExtensions.RunSafe(btnFilterRefreshClick, nameof(btnFilterRefreshClick));
            btnFilter.AccountTurnoverClicked += (s, e) => EventHandlerExtensions.RunSafe(AccountTurnover, nameof(AccountTurnover));
            btnFilter.ToPDFClicked += (s, e) => ExportToPdf();
            btnFilter.ToExcelClicked += (s, e) => ExportToExcel();
            btnFilter.ExitClicked += (s, e) => Close();
            btnFilter.CmbLevelIndexChanged += (s, e) => EventHandlerExtensions.RunSafe(btnFilterCmbLevelIndexChanged, nameof(btnFilterCmbLevelIndexChanged));
            btnFilter.ShowItemChanged += (s, e) => EventHandlerExtensions.RunSafe(btnFilterShowItemChanged, nameof(btnFilterShowItemChanged));
            btnFilter.ShowItem2Changed += (s, e) => EventHandlerExtensions.RunSafe(btnFilterShowItem2Changed, nameof(btnFilterShowItem2Changed));
            btnFilter.ShowItem3Changed += (s, e) => EventHandlerExtensions.RunSafe(btnFilterShowItem3Changed, nameof(btnFilterShowItem3Changed));

            // The checkbox captions are relabelled for this report after the event wiring.
            btnFilter.CmbLevel.Width = 130;
            btnFilter.ChkShowItem.Text = ProjectTitles.Asset;   // دارایی
            btnFilter.ChkShowItem2.Text = ProjectTitles.Liability; // بدهی
            btnFilter.ChkShowItem3.Text = ProjectTitles.Equity;    // سرمایه
            await btnFilter.AutoHideUnusedButtonsAsync();
            // Invalidate(true) marks the toolbar and all its children for repaint, and Update
            // paints them now instead of waiting for the message loop.
            btnFilter.Invalidate(true); // true یعنی کل ناحیه marked as dirty شود
            btnFilter.Update();         // اجبار به تأثیر فوری
            // The date range defaults to the current fiscal year; GetDateRange later parses these
            // texts back into the query bounds.
            btnFilter.TxtFromDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearStartDate);
            btnFilter.TxtToDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate);
            btnFilter.LblStatus.Text = string.Empty;
  
        }

        /// <summary>
        /// پر کردن لیست سطوح حساب
        /// </summary>
        private void SetupLevels()
        {
            // Rebuilds the level list from scratch, so calling it again does not duplicate
            // entries; errors are only logged.
            try
            {
                btnFilter.CmbLevel.Items.Clear();
                btnFilter.CmbLevel.Items.Add(ProjectTitles.AllLevels);
                foreach (var item in AppEnumHelper.GetEnumItems<AccountLevel>())
                {
                    // Each entry is the enum value padded to two digits, then the enum name; a
                    // value of 3 named X becomes "03 - X". GetSelectedLevel reads this text back.
                    string text = ((int)item.Value).ToString("00") + " - " + item.Name;
                    btnFilter.CmbLevel.Items.Add(text);
                }

                // Index 0 is always the AllLevels entry added above, so the default is no level
                // filter.
                if (btnFilter.CmbLevel.Items.Count > 0)
                    btnFilter.CmbLevel.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
            }
        }

        /// <summary>
        /// Changing a flag only recomputes balances and summaries from the cached rows; no database
        /// query is needed unless _rawData is empty.
        /// </summary>
        private async Task btnFilterShowItemChanged()
        {
            if (_isInitializing) return;
            _showAssets = btnFilter.ChkShowItem.Checked;
            await RecalculateAndRefresh();
        }

        private async Task btnFilterShowItem2Changed()
        {
            if (_isInitializing) return;
            _showLiabilities = btnFilter.ChkShowItem2.Checked;
            await RecalculateAndRefresh();
        }

        private async Task btnFilterShowItem3Changed()
        {
            if (_isInitializing) return;
            _showEquity = btnFilter.ChkShowItem3.Checked;
            await RecalculateAndRefresh();
        }

        /// <summary>
        /// Unlike the checkbox handlers this one has no _isInitializing guard, and it runs a full
        /// query because the level filter is applied inside QueryIncomeStatementDataAsync.
        /// </summary>
        private async Task btnFilterCmbLevelIndexChanged()
        {
            await RefreshAsync();
        }
        /// <summary>
        /// آماده سازی نمای بصری صفحه
        /// </summary>
        private void SetupView()
        {

            // تنظیمات پایه
            // Each account row already holds its subtree's amount beside its sub-accounts' rows, and the
            // summary, gross and final rows hold the results, so no sum of the rows means anything: the
            // totals strip stays off (the statement's own summary and final rows give its totals).
            dataGridView.ShowTotals = false;
            dataGridView.ColumnsToSum.AddRange(["Balance"]);
            // Columns are cleared before they are added so a repeated call does not duplicate
            // them; with AutoGenerateColumns off only the six columns below appear, even though
            // the view model has more properties.
            dataGridView.Columns.Clear();
            dataGridView.AutoGenerateColumns = false;
            dataGridView.AllowUserToAddRows = false;
            dataGridView.ReadOnly = true;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Binding happens before the columns are added, and their DataPropertyName values link
            // them to the view model properties.
            dataGridView.DataSource = _bindingSource; // اتصال به بایند ست



            // AddColumn uses the name as DataPropertyName too, so each name must match an
            // IncomeStatementViewModel property for its cells to fill.
            AddColumn(ProjectTitles.StatementType, ProjectTitles.Type, 100);
            AddColumn(ProjectTitles.Code, ProjectTitles.Code, 80);
            AddColumn(ProjectTitles.Name, ProjectTitles.Name, 300);
            AddColumn("RowType", ProjectTitles.RowType, 60);
            // Only the amount column gets the number format, through AddRIColumn.
            AddRIColumn("Balance", ProjectTitles.Amount, 150);

            AddColumn("BalanceType", ProjectTitles.ChargeToAccount, 110);

            // Colours whole rows by section: Revenue uses the theme's success colour, Expense and
            // CostOfSales the warning colour, and rows with no statement type, such as separators
            // and the gross and final rows, keep the default.
            dataGridView.RowPrePaint += (sender, e) =>
            {
                // Skips header painting and indexes past the row count, and ignores rows not bound
                // to a view model.
                if (e.RowIndex < 0) return;

                var grid = sender as System.Windows.Forms.DataGridView;
                if (grid == null) return;

                if (e.RowIndex >= grid.Rows.Count) return;

                if (grid.Rows[e.RowIndex].DataBoundItem is not IncomeStatementViewModel rec) return;

                switch (rec.StatementType)
                {
                    case IncomeStatementType.Revenue:
                        grid.Rows[e.RowIndex].DefaultCellStyle.BackColor = Session.CurrentTheme.SuccessBackColor;
                        break;
                    case IncomeStatementType.Expense:
                    case IncomeStatementType.CostOfSales:
                        grid.Rows[e.RowIndex].DefaultCellStyle.BackColor = Session.CurrentTheme.WarningBackColor;
                        break;
                    default:
                        break;
                }
            };

            // CellFormatting supplies the section name and the indented account name at display
            // time without changing the bound data.
            dataGridView.CellFormatting += DataGridView_CellFormatting;
        }

        /// <summary>
        /// Every column is unsortable, so the order built by RefreshAsync, with summaries placed
        /// after their sections, cannot be rearranged by a header click.
        /// </summary>
        private void AddColumn(string name, string header, int width)
        {
            dataGridView.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = name,
                DataPropertyName = name,
                HeaderText = header,
                Width = width,
                SortMode = DataGridViewColumnSortMode.NotSortable
            });
        }
        /// <summary>
        /// Same as AddColumn but formats numbers with the thousands pattern from ProjectTitles and
        /// aligns them to the middle-left.
        /// </summary>
        private void AddRIColumn(string name, string header, int width)
        {
            dataGridView.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = name,
                DataPropertyName = name,
                HeaderText = header,
                Width = width,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Format = ProjectTitles.NumberWithThousands,
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                },
                SortMode = DataGridViewColumnSortMode.NotSortable
            });
        }
        /// <summary>
        /// به روز رسانی اطلاعات گرید بصورت ایمن
        /// </summary>
        private void UpdateViewSafe(IEnumerable<IncomeStatementViewModel> records)
        {
            // Returns early after disposal, because a refresh may still be finishing after the
            // form closes.
            if (IsDisposed) return;

            // List-change events are muted while the list is refilled, so the grid refreshes once
            // through ResetBindings instead of once per added row.
            _bindingList.RaiseListChangedEvents = false;
            try
            {
                _bindingList.Clear();
                foreach (var item in records)
                    _bindingList.Add(item);
            }
            finally
            {
                _bindingList.RaiseListChangedEvents = true;
                // Runs in finally so events are turned back on and the grid refreshed even if
                // enumerating the records throws part way.
                _bindingList.ResetBindings();
            }

            // Reattaches the list only if DataSource was changed elsewhere; normally it is already
            // _bindingList and nothing happens.
            if (_bindingSource.DataSource != _bindingList)
                _bindingSource.DataSource = _bindingList;
        }

        /// <summary>
        /// رفرش اطلاعات
        /// </summary>
        private async Task RefreshAsync()
        {
            // Cancelling the previous source makes any older refresh still in progress throw at
            // its next cancellation check; that exception is swallowed below, so only the newest
            // run fills the grid.
            _debounceTokenSource?.Cancel();
            _debounceTokenSource?.Dispose();
            _debounceTokenSource = new CancellationTokenSource();

            var token = _debounceTokenSource.Token;

            // The grid is disabled while loading and _isBusy stops live search; both are reset in
            // finally.
            _isBusy = true;
            if (!IsDisposed) dataGridView.Enabled = false;

            try
            {
                // The token also cancels context creation; the context is disposed when the method
                // leaves, after the query results have been materialized.
                using var db = await _dbContextFactory.CreateDbContextAsync(token);

                // ۱. گرفتن تاریخ‌ها
                var (start, end) = GetDateRange();

                // ۲. گرفتن فیلتر سطح
                int? selectedLevel = GetSelectedLevel();

                // Checked before the query and again after it and before display, so a superseded
                // refresh does not overwrite newer data.
                token.ThrowIfCancellationRequested();



                // ۳. واکشی داده
                var result = await QueryIncomeStatementDataAsync(db, start, end, selectedLevel);

                // The rows are then sorted by statement type value, rows without a type last, then
                // by code with the dash-separated number comparer, CalculateBalance is run for
                // each with the current flags, and the list is cached in _rawData for
                // RecalculateAndRefresh.
                token.ThrowIfCancellationRequested();

                // ۴. سورت اولیه
                result = result
                    .OrderBy(x => x.StatementType.HasValue ? (int)x.StatementType.Value : int.MaxValue)
                    .ThenBy(x => x.Code, new DashSeparatedNumberComparer())
                    .ToList();

                // ۵. محاسبه مانده برای هر ردیف
                foreach (var r in result)
                    r.CalculateBalance(_showAssets, _showLiabilities, _showEquity);

                // ۶. ذخیره لیست خام (برای فیلتر خاص)
                _rawData = result;

                // ۷. اختصاص خلاصه‌ها
                var withSummaries = ApplySummariesAndDisplayList(result);
                // _allRecords is the full tree with summaries; live search filters it and restores
                // it when the search box is cleared.
                _allRecords = withSummaries;

                // The status label is built from the same list that is shown, so its counts and
                // totals match the grid.
                token.ThrowIfCancellationRequested();

                // ۸. نمایش
                UpdateViewSafe(withSummaries);

                // ۹. به‌روزرسانی لیبل وضعیت
                UpdateResultLabel(withSummaries, start, end, selectedLevel);
            }
            catch (OperationCanceledException)
            {
                // نادیده
            }
            catch (Exception ex)
            {
                // Any other failure is shown to the user only if the form still exists, and is
                // always logged.
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(
                        ProjectTitles.ErrorDisplayingData + ex.Message,
                        ProjectTitles.Error,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                AppLogger.LogError(ex);
            }
            finally
            {
                // Runs after cancellation too, so a superseded or failed refresh never leaves the
                // grid disabled.
                _isBusy = false;
                if (!IsDisposed)
                    dataGridView.Enabled = true;
            }
        }

        /// <summary>
        /// اختصاص کد و نام مربوط به ردیف های بالایی صورتحساب
        /// </summary>
        private List<IncomeStatementViewModel> ApplySummariesAndDisplayList(List<IncomeStatementViewModel> incomeStatementData)
        {
            // Empty input returns an empty list, so no summary, gross or final rows appear when no
            // account has any movement.
            var display = new List<IncomeStatementViewModel>();
            if (!incomeStatementData.Any())
                return display;

            // The tree rows come first; the summary and result rows are inserted around them
            // afterwards, so their positions depend on this order.
            foreach (var group in BuildIncomeStatement(incomeStatementData))
                display.Add(group);

            // Section summaries must exist before AddIncomeStatementFinalTotal runs, because it
            // reads their balances and inserts the gross row after the cost summary.
            AddIncomeStatementSummariesToDisplay(display, incomeStatementData);
            AddIncomeStatementFinalTotal(display);

            return display;
        }
        /// <summary>
        /// سرفصلهای سطح اول برای بالای جدول اینکمیت استیتمنت
        /// </summary>
        private void AddIncomeStatementSummariesToDisplay(List<IncomeStatementViewModel> display, List<IncomeStatementViewModel> rawData)
        {

            // Section totals are taken from the top-level rows only, because each account row
            // already carries its whole subtree's amount.
            var comparer = new DashSeparatedNumberComparer();

            var allNodes = rawData
                .Where(x => x.Level == 1)
                .OrderBy(x => x.Code, comparer)
                .ToList();

            // If no row is at level 1, such as when a deeper level is filtered, the shallowest
            // level present is used instead.
            if (!allNodes.Any())
            {
                int minLevel = rawData.Min(x => x.Level);
                allNodes = rawData
                    .Where(x => x.Level == minLevel)
                    .OrderBy(x => x.Code, comparer)
                    .ToList();
            }

            // Rows are split by statement type; each top-level node's amount comes from
            // GetTotalBalanceForNode.
            var income = allNodes.Where(x => x.StatementType == IncomeStatementType.Revenue).ToList();

            var cost = allNodes.Where(x => x.StatementType == IncomeStatementType.CostOfSales).ToList();

            var expense = allNodes.Where(x => x.StatementType == IncomeStatementType.Expense).ToList();


            // For example, two top-level revenue rows of 1000 and 500 with no child rows found
            // give totalIncome 1500.
            decimal totalIncome = 0;
            foreach (var item in income)
                totalIncome += GetTotalBalanceForNode(item, rawData);

            decimal totalCost = 0;
            foreach (var item in cost)
                totalCost += GetTotalBalanceForNode(item, rawData);

            decimal totalExpense = 0;
            foreach (var item in expense)
                totalExpense += GetTotalBalanceForNode(item, rawData);

            // اضافه کردن ردیف‌های خلاصه

            int lastIncomeIndex = display.FindLastIndex(x => x.StatementType == IncomeStatementType.Revenue && x.RowType == RowType.Normal);
            // FindLastIndex runs on the list as it stands, so the later searches for cost and
            // expense see indexes already shifted by this insertion.
            if (lastIncomeIndex >= 0)
            {
                // The row shows the absolute total, formatted with N0, in its name and in Balance;
                // a non-negative income total is marked Debit, so -200 becomes 200 Credit.
                display.Insert(lastIncomeIndex + 1, CreateSummaryRow(
                    $"{ProjectTitles.IincomeTotal}{Math.Abs(totalIncome):N0}",
                    Math.Abs(totalIncome),
                    totalIncome >= decimal.Zero ? ProjectTitles.Debit : ProjectTitles.Credit,
                    IncomeStatementType.Revenue));
                // A separator row follows each summary; it has no statement type, so the row
                // painter leaves it uncoloured.
                display.Insert(lastIncomeIndex + 2, CreateSpaceRow());

            }

            // Cost uses the opposite marking to income: a non-negative total is marked Credit and
            // a negative one Debit.
            int lastCostIndex = display.FindLastIndex(x => x.StatementType == IncomeStatementType.CostOfSales && x.RowType == RowType.Normal);
            if (lastCostIndex >= 0)
            {
                // Inserted right after the last normal cost row, with the cost section's type so
                // RowPrePaint colours it with that section.
                display.Insert(lastCostIndex + 1, CreateSummaryRow(
                    $"{ProjectTitles.CostTotal}{Math.Abs(totalCost):N0}",
                    Math.Abs(totalCost),
                    totalCost >= decimal.Zero ? ProjectTitles.Credit : ProjectTitles.Debit,
                    IncomeStatementType.CostOfSales));
                display.Insert(lastCostIndex + 2, CreateSpaceRow());
            }


            // Expenses follow the same pattern as costs; a section with no normal rows gets no
            // summary and no separator.
            int lastExpenseIndex = display.FindLastIndex(x => x.StatementType == IncomeStatementType.Expense && x.RowType == RowType.Normal);
            if (lastExpenseIndex >= 0)
            {
                display.Insert(lastExpenseIndex + 1, CreateSummaryRow(
                    $"{ProjectTitles.ExpensesTotal}{Math.Abs(totalExpense):N0}",
                    Math.Abs(totalExpense),
                    totalExpense >= decimal.Zero ? ProjectTitles.Credit : ProjectTitles.Debit,
                    IncomeStatementType.Expense));
                display.Insert(lastExpenseIndex + 2, CreateSpaceRow());
            }
        }

        /// <summary>
        /// ایجاد ردیف سود ناخالص و ردیف نتیجه نهایی صورت عملکرد
        /// </summary>
        private void AddIncomeStatementFinalTotal(List<IncomeStatementViewModel> display)
        {
            // ردیف‌های جمع هر بخش
            var netIncome = display.FirstOrDefault(x => x.RowType == RowType.Summary && x.StatementType == IncomeStatementType.Revenue);
            // Reads the three section summary rows; a missing section contributes 0.
            var totalCost = display.FirstOrDefault(x => x.RowType == RowType.Summary && x.StatementType == IncomeStatementType.CostOfSales);
            var totalExpense = display.FirstOrDefault(x => x.RowType == RowType.Summary && x.StatementType == IncomeStatementType.Expense);

            // These Balance values are the absolute values stored by
            // AddIncomeStatementSummariesToDisplay, not signed totals.
            var netbalance = netIncome?.Balance ?? 0;
            var costTotal = totalCost?.Balance ?? 0;
            var expenseTotal = totalExpense?.Balance ?? 0;

            // With income 1000, cost 400 and expense 250, the gross result is 600 and the final
            // result 350, both marked Debit; with cost 1200 the gross is -200, shown as 200
            // Credit, and the final -450, shown as 450 Credit.
            var finalIncomeStatement = netbalance - costTotal;
            var finalBalance = finalIncomeStatement - expenseTotal;

            // حذف سطرهای قبلی سود و زیان
            display.RemoveAll(x => x.RowType == RowType.FinalBalance ||
                                   (x.RowType == RowType.Summary && (x.Name?.Contains(ProjectTitles.IncomeStatementTotal) ?? false)));

            // پیدا کردن موقعیت جمع بهای تمام شده
            var costIndex = display.FindIndex(x => x.RowType == RowType.Summary && x.StatementType == IncomeStatementType.CostOfSales);

            // Before this, any final-balance row and any summary row whose name contains the
            // IncomeStatementTotal title were removed; the gross row is inserted only when a cost
            // summary exists, directly after it.
            if (costIndex >= 0)
            {
                // The gross row has no statement type, so it is left uncoloured, and it is
                // displayed at Level 1.
                var netIncomeRow = new IncomeStatementViewModel
                {
                    Code = ProjectTitles.IncomeStatementTotal,
                    Name = $"{ProjectTitles.SubsetsIncomeStatement}{Math.Abs(finalIncomeStatement):N0}",
                    Balance = Math.Abs(finalIncomeStatement),
                    BalanceType = finalIncomeStatement >= decimal.Zero ? ProjectTitles.Debit : ProjectTitles.Credit,
                    StatementType = null,
                    Level = 1,
                    RowType = RowType.Summary
                };

                display.Insert(costIndex + 1, netIncomeRow);
            }

            // The final row is always appended at the end when the display list has rows, even
            // without a cost section, and uses RowType.FinalBalance.
            var finalRow = new IncomeStatementViewModel
            {
                Code = ProjectTitles.IncomeStatementTotal,
                Name = $"{ProjectTitles.IncomeStatementTotalRemark}{Math.Abs(finalBalance):N0}",
                Balance = Math.Abs(finalBalance),
                BalanceType = finalBalance >= decimal.Zero ? ProjectTitles.Debit : ProjectTitles.Credit,
                StatementType = null,
                Level = 0,
                RowType = RowType.FinalBalance
            };
            // Added last, after the removal step, so it is not removed by it.
            display.Add(finalRow);
        }

        /// <summary>
        /// آماده سازی صورت حساب بصری
        /// </summary>
        private List<IncomeStatementViewModel> BuildIncomeStatement(
    List<IncomeStatementViewModel> incomeStatementData)
        {
            // Walks the account tree depth-first, so each account is followed directly by its
            // sub-accounts, all sorted by code with the dash-separated comparer.
            var comparer = new DashSeparatedNumberComparer();
            var result = new List<IncomeStatementViewModel>();
            // Roots are the rows at the shallowest level present; with a level filter every row is
            // at that level, so every row is a root with no children.
            int minLevel = incomeStatementData.Min(x => x.Level);

            var rootNodes = incomeStatementData
                .Where(x => x.Level == minLevel)
                .OrderBy(x => x.Code, comparer)
                .ToList();

            // Falls back to level-1 rows when no row is found at the minimum level.
            if (!rootNodes.Any())
            {
                rootNodes = incomeStatementData
                    .Where(x => x.Level == 1)
                    .OrderBy(x => x.Code, comparer)
                    .ToList();
            }

            // A row is reached only through a root or through a chain of parents one level apart;
            // a row whose parent was dropped for having no movement does not appear.
            foreach (var node in rootNodes)
                AddNodeWithChildren(node);

            return result;

            // گره و زیرمجموعه‌های آن را با ایندنت مناسب به خروجی اضافه می کند
            void AddNodeWithChildren(IncomeStatementViewModel parentNode)
            {
                // Level 1 gets indent 0 and level 3 gets indent 2; DataGridView_CellFormatting
                // turns each indent step into four spaces.
                parentNode.IndentLevel = parentNode.Level - 1;
                result.Add(parentNode);

                // Children are rows one level deeper whose FullPath starts with the parent's path
                // and a dot, so a parent at path 1 takes 1.2 but not 10 or 1.2.3.
                var children = incomeStatementData
                    .Where(x => x.FullPath != null &&
                                x.FullPath.StartsWith(parentNode.FullPath + ".") &&
                                x.Level == parentNode.Level + 1)
                    .OrderBy(x => x.Code, comparer)
                    .ToList();

                // Recursion depth equals the depth of the account tree shown.
                foreach (var child in children)
                    AddNodeWithChildren(child);
            }
        }

        /// <summary>
        /// Summary rows use the IncomeStatementTotal title as their code, take the given section
        /// type for colouring, and carry no AccountId, so AccountTurnover ignores them.
        /// </summary>
        private IncomeStatementViewModel CreateSummaryRow(
        string title,
        decimal balance,
        string balanceType,
        IncomeStatementType? incomeStatementType)
        {
            return new IncomeStatementViewModel
            {
                Code = ProjectTitles.IncomeStatementTotal,
                Name = title,
                Balance = balance,
                BalanceType = balanceType,
                StatementType = incomeStatementType,
                Level = 1,
                RowType = RowType.Summary
            };
        }
        /// <summary>
        /// A blank spacer row with zero balance and no statement type; like summaries it is not a
        /// Normal row, so live search always keeps it.
        /// </summary>
        private IncomeStatementViewModel CreateSpaceRow()
        {
            return new IncomeStatementViewModel
            {
                Code = ProjectTitles.Empty,
                Name = ProjectTitles.DataGridViewLineSpace,
                Balance = 0,
                BalanceType = ProjectTitles.Empty,
                StatementType = null,
                Level = 1,
                RowType = RowType.Separator
            };
        }


        /// <summary>
        /// تابع محاسبه مجموع مانده یک گره و فرزندانش (برای سرفصل‌ها)
        /// </summary>
        internal static decimal GetTotalBalanceForNode(IncomeStatementViewModel node, List<IncomeStatementViewModel> allRows)
        {
            // Child rows are those one level deeper whose FullPath starts with the node's path and
            // a slash.
            var children = allRows
                .Where(x => x.FullPath != null && x.FullPath.StartsWith(node.FullPath + "/") && x.Level == node.Level + 1)
                .ToList();

            // A node with no such children returns its own Balance; otherwise the result is the
            // sum of its children's recursive totals, not its own Balance.
            if (!children.Any())
                return node.Balance;

            decimal total = 0;
            foreach (var child in children)
                total += GetTotalBalanceForNode(child, allRows);

            return total;
        }

        #region Event Methods

        /// <summary>
        /// The picker opens with the current text; on selection the callback writes the new date
        /// into the box and starts a fresh RefreshAsync.
        /// </summary>
        private void btnFilterFromDateClick()
        {
            string fromDate = btnFilter.TxtFromDate.Text;
            FrmPersianDatePicker.ShowDatePicker(btnFilter.TxtFromDate, (selectedDateGregorian) =>
            {
                btnFilter.TxtFromDate.Text = selectedDateGregorian;
                EventHandlerExtensions.RunSafe(RefreshAsync, nameof(RefreshAsync));
            }, this, true, 10, fromDate);
        }

        /// <summary>
        /// Mirrors the from-date handler for the end of the range.
        /// </summary>
        private void btnFilterToDateClick()
        {
            string toDate = btnFilter.TxtToDate.Text;
            FrmPersianDatePicker.ShowDatePicker(btnFilter.TxtToDate, (selectedDateGregorian) =>
            {
                btnFilter.TxtToDate.Text = selectedDateGregorian;
                EventHandlerExtensions.RunSafe(RefreshAsync, nameof(RefreshAsync));
            }, this, true, 10, toDate);
        }
        /// <summary>
        /// Opens a turnover form for the selected account over the same date range as the report.
        /// </summary>
        private async Task AccountTurnover()
        {

            // Returns early when no row is selected or the row is not bound to a view model.
            if (dataGridView.CurrentRow == null)
                return;

            if (dataGridView.CurrentRow.DataBoundItem is not IncomeStatementViewModel record) return;
            // Summary, separator and result rows are built without an AccountId, so they keep 0
            // and open nothing.
            if (record.AccountId == 0) return;

            var (fromDate, toDate) = GetDateRange();
            // The form is shown non-modally, so several can stay open beside the report.
            Form frm = FormFactory.CreateAccountTurnoverForm(record.AccountId, fromDate, toDate);
            frm.Show();
        }

        /// <summary>
        /// صادر کردن فرم به فرمت پی دی اف بصورت ایندنت دار و دارای زیر مجموعه
        /// </summary>
        private void ExportToPdf()
        {
            try
            {
                // The QuestPDF license type is set before every export; the helper then exports
                // the grid contents under the report title.
                QuestPDF.Settings.License = LicenseType.Community;
                QuestPdfExportHelper.ExportToPdf(dataGridView, ProjectTitles.IncomeStatement, false);
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(ProjectTitles.OutputError + ex.Message);
            }
        }


        /// <summary>
        /// صادر کردن فرم به اکسل
        /// </summary>
        private void ExportToExcel()
        {
            try
            {
                // Slashes in the Persian date are replaced with dashes because a slash cannot
                // appear in a file name; the date and report title form the file name.
                var date = DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim();
                string saveFileName = date.ToString() + ProjectTitles.IncomeStatement;
                ExcelExportHelper.ExportToExcel(dataGridView, saveFileName + ProjectTitles.XLSX, saveFileName);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show(ProjectTitles.OutputError + ex.Message,
                    ProjectTitles.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private async Task btnFilterRefreshClick()
        {
            // Clearing the search box first means the refreshed list is shown unfiltered.
            btnFilter.TxtLiveSearch.Clear();
            await RefreshAsync();
        }

        #endregion

        /// <summary>
        /// Runs for every cell shown; rows not bound to a view model are left untouched.
        /// </summary>
        private void DataGridView_CellFormatting(object? sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0) return;

            if (e.RowIndex >= dataGridView.Rows.Count) return;

            if (dataGridView.Rows[e.RowIndex].DataBoundItem is not IncomeStatementViewModel rec) return;

            // Column indexes follow the order columns were added in SetupView, and ColumnIndex is
            // unaffected when the user drags columns, since dragging changes only the display
            // order.
            if (e.ColumnIndex == 0) // ستون نوع گزارش
            {
                if (rec.StatementType.HasValue)
                    e.Value = AppEnumHelper.GetName(rec.StatementType);
            }

            if (e.ColumnIndex == 2) // ستون نام حساب
            {
                // IndentLevel 2 gives eight leading spaces; rows at indent 0 or below show the
                // bare name.
                if (rec.IndentLevel > 0)
                    e.Value = new string(' ', rec.IndentLevel * 4) + rec.Name;
                else
                    e.Value = rec.Name;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // Cancels any refresh still in progress; an exception from cancelling or disposing
                // is ignored so base closing still runs.
                _debounceTokenSource?.Cancel();
                _debounceTokenSource?.Dispose();
                _debounceTokenSource = null;
            }
            catch { }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Disposes the designer's component container, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region فیلتر کنترل
        private async Task btnFilterLiveSearchChangedHandler()
        {
            // Ignored while a refresh runs or during initialization, when _allRecords is being
            // rebuilt or still empty.
            if (_isBusy || _isInitializing) return;

            // Debounce: صبر می‌کنیم کاربر تایپش تمام شود (300ms)
            await Task.Delay(300);

            // The text is read after the delay, so a pass sees what the user has typed by then.
            string term = btnFilter.TxtLiveSearch.Text.Trim();
            // An empty or whitespace term restores the full tree with summaries.
            if (string.IsNullOrWhiteSpace(term))
            {
                // نمایش همه با خلاصه‌ها
                UpdateViewSafe(_allRecords);
                return;
            }

            // ردیف‌های خلاصه و فاصله همیشه نمایش داده می‌شوند
            var filtered = _allRecords
                .Where(c => c.RowType != RowType.Normal ||
                            (c.Code?.Contains(term, StringComparison.OrdinalIgnoreCase) ?? false) ||
                            (c.Name?.Contains(term, StringComparison.OrdinalIgnoreCase) ?? false))
                .ToList();

            // Normal rows match when Code or Name contains the term, ignoring case; a null Code or
            // Name never matches. Summary rows stay even when their section has no matching row.
            UpdateViewSafe(filtered);
        }
        #endregion

        #region فیلتر داده
        /// <summary>
        /// دریافت بازه زمانی 
        /// </summary>
        private (DateTime? From, DateTime? To) GetDateRange()
        {
            // A date box that fails to parse leaves its bound null, and the query then applies no
            // limit on that side.
            DateTime? from = null;
            DateTime? to = null;

            // The boxes hold Persian dates and are converted to Gregorian here before they reach
            // the query.
            if (DateTimeHelper.TryParsePersianDateToGregorian(btnFilter.TxtFromDate.Text, out var f))
                from = f;

            if (DateTimeHelper.TryParsePersianDateToGregorian(btnFilter.TxtToDate.Text, out var t))
                to = t;

            return (from, to);
        }
        /// <summary>
        /// دریافت سطر جستجو مود نظر
        /// </summary>
        private int? GetSelectedLevel()
        {
            // Returns null, meaning all levels, when nothing is selected or the AllLevels entry is
            // chosen.
            if (btnFilter.CmbLevel.SelectedItem == null) return null;

            string text = btnFilter.CmbLevel.SelectedItem.ToString();
            // The text is compared with the same AllLevels title that SetupLevels added.
            if (text == ProjectTitles.AllLevels) return null;

            // Otherwise the first capture group of ProjectTitles.RegexPattern must parse as an
            // integer; if there is no match or it does not parse, no level filter is applied.
            var match = System.Text.RegularExpressions.Regex.Match(text, ProjectTitles.RegexPattern);
            if (match.Success && int.TryParse(match.Groups[1].Value, out int level))
                return level;

            return null;
        }

        private async Task<List<IncomeStatementViewModel>> QueryIncomeStatementDataAsync(
    DBContext db, DateTime? fromDate, DateTime? toDate, int? selectedLevel)
        {
            // Loads every active account flagged for the income statement; HasChildren counts only
            // active child accounts and is computed in the database.
            var filtered = await db.ChartOfAccounts
                .Where(c => c.IsActive && c.IsIncomeStatement)
                .OrderBy(c => c.FullPath)
                .Select(c => new
                {
                    c.Id,
                    c.Code,
                    c.Name,
                    c.Level,
                    c.ParentId,
                    c.FullPath,
                    c.IncomeStatementType,
                    HasChildren = db.ChartOfAccounts.Any(ch => ch.ParentId == c.Id && ch.IsActive)
                })
                .ToListAsync();

            // No such accounts gives an empty list, and the display then gets no summary rows.
            if (!filtered.Any())
                return new List<IncomeStatementViewModel>();

            // All loaded account ids, parents included, are used to restrict the document lines.
            var leafIds = filtered.Select(c => c.Id).ToList();

            // Only lines on these accounts are selected, along with their document's date and
            // type; the optional date bounds are added below before loading.
            var txQuery = db.AccDocDetails
                .Where(d => leafIds.Contains(d.ChartOfAccountId))
                .Select(d => new
                {
                    d.ChartOfAccountId,
                    d.Debit,
                    d.Credit,
                    d.AccDoc.DocDate,
                    DocTypeId = d.AccDoc.AccDocTypeId
                });

            // The bounds are inclusive on both sides; a null bound adds no condition.
            if (fromDate.HasValue)
                txQuery = txQuery.Where(d => d.DocDate >= fromDate.Value);

            if (toDate.HasValue)
                txQuery = txQuery.Where(d => d.DocDate <= toDate.Value);

            // All matching lines are loaded into memory, and the grouping below is done there
            // rather than in the database.
            var transactionsList = await txQuery.ToListAsync();


            // Type 2 lines are totalled per account into openingSums.
            var openingSums = transactionsList
                .Where(d => d.DocTypeId == 2)
                .GroupBy(d => d.ChartOfAccountId)
                .Select(g => new { AccountId = g.Key, TotalDebit = g.Sum(x => x.Debit), TotalCredit = g.Sum(x => x.Credit) })
                .ToDictionary(x => x.AccountId, x => new { x.TotalDebit, x.TotalCredit });

            // Type 3 lines are totalled per account into closingSums.
            var closingSums = transactionsList
                      .Where(d => d.DocTypeId == 3)
                      .GroupBy(d => d.ChartOfAccountId)
                      .Select(g => new { AccountId = g.Key, TotalDebit = g.Sum(x => x.Debit), TotalCredit = g.Sum(x => x.Credit) })
                      .ToDictionary(x => x.AccountId, x => new { x.TotalDebit, x.TotalCredit });

            // Every line whose type is not 2, 3 or 4 goes into currentSums, so each line lands in
            // exactly one of the four dictionaries.
            var currentSums = transactionsList
                .Where(d => d.DocTypeId != 2 && d.DocTypeId != 3 && d.DocTypeId != 4)
                .GroupBy(d => d.ChartOfAccountId)
                .Select(g => new { AccountId = g.Key, TotalDebit = g.Sum(x => x.Debit), TotalCredit = g.Sum(x => x.Credit) })
                .ToDictionary(x => x.AccountId, x => new { x.TotalDebit, x.TotalCredit });

            // Type 4 lines are totalled per account into finalSums.
            var finalSums = transactionsList
                .Where(d => d.DocTypeId == 4)
                .GroupBy(d => d.ChartOfAccountId)
                .Select(g => new { AccountId = g.Key, TotalDebit = g.Sum(x => x.Debit), TotalCredit = g.Sum(x => x.Credit) })
                .ToDictionary(x => x.AccountId, x => new { x.TotalDebit, x.TotalCredit });

            var data = new List<IncomeStatementViewModel>();

            // Each account's totals cover its own id plus every account whose FullPath starts with
            // its path and a dot (FrmChartOfAccount joins a path's parts with Strings.Dot), so a
            // sibling whose path only begins with the same text, such as 10 beside 1, stays out.
            // A parent row therefore already carries its subtree's movement, and a parent and its
            // children each appear with overlapping amounts.
            foreach (var acc in filtered)
            {
                // حساب و همه زیرمجموعه‌های آن
                var accountIds = filtered
                    .Where(c => c.FullPath.StartsWith(acc.FullPath + ".") || c.Id == acc.Id)
                    .Select(c => c.Id)
                    .ToList();

                // The eight totals collect the four sums for the account and all of its
                // descendants; accounts with no lines in a group add nothing.
                decimal totalClosingDebit = 0, totalClosingCredit = 0, totalOpDebit = 0, totalOpCredit = 0, totalFinalDebit = 0, totalFinalCredit = 0, totalCurDebit = 0, totalCurCredit = 0;
                foreach (var id in accountIds)
                {
                    if (openingSums.TryGetValue(id, out var s4))
                    {
                        totalOpDebit += s4.TotalDebit;
                        totalOpCredit += s4.TotalCredit;
                    }
                    if (currentSums.TryGetValue(id, out var s2))
                    {
                       totalCurDebit += s2.TotalDebit;
                       totalCurCredit += s2.TotalCredit;
                    }
                    if (closingSums.TryGetValue(id, out var s))
                    {
                       totalClosingDebit += s.TotalDebit;
                       totalClosingCredit += s.TotalCredit;
                    }
                    if (finalSums.TryGetValue(id, out var s3))
                    {
                        totalFinalDebit += s3.TotalDebit;
                        totalFinalCredit += s3.TotalCredit;
                    }
                }

                // An account whose subtree has no movement in any group is left out entirely, as
                // are its children, since all their amounts are zero as well.
                if (totalOpDebit == 0 && totalOpCredit == 0 &&
                    totalCurDebit == 0 && totalCurCredit == 0 &&
                    totalFinalDebit == 0 && totalFinalCredit == 0 &&
                    totalClosingDebit == 0 && totalClosingCredit == 0)
                    continue;

                // The level filter runs after totals are computed, so a row at the chosen level
                // still includes the movement of its deeper sub-accounts.
                if (selectedLevel.HasValue && selectedLevel.Value > 0 && acc.Level != selectedLevel.Value)
                    continue;

                // The stored type number is translated to the report section through
                // MapIncomeStatementType.
                var incomeStatementType = MapIncomeStatementType(acc.IncomeStatementType);

                data.Add(new IncomeStatementViewModel
                {
                    AccountId = acc.Id,
                    Code = acc.Code ?? string.Empty,
                    Name = acc.Name ?? string.Empty,
                    Level = acc.Level,
                    FullPath = acc.FullPath,
                    HasChildren = acc.HasChildren,
                    StatementType = incomeStatementType,
                    OpeningDebit = totalOpDebit,
                    OpeningCredit = totalOpCredit,
                    CurrentDebit = totalCurDebit,
                    CurrentCredit = totalCurCredit,
                    ClosingDebit = totalClosingDebit,
                    ClosingCredit = totalClosingCredit,
                    FinalDebit = totalFinalDebit,
                    FinalCredit = totalFinalCredit
                });
            }

            // Sorts by section enum value, rows without a type last, then by code with the
            // dash-separated comparer.
            return data
                .OrderBy(x => x.StatementType.HasValue ? (int)x.StatementType.Value : int.MaxValue)
                .ThenBy(x => x.Code, new DashSeparatedNumberComparer())
                .ToList();
        }

        /// <summary>
        /// تبدیل نوع صورت عملکرد ثبت شده در حساب به نوع گزارش
        /// </summary>
        private IncomeStatementType MapIncomeStatementType(int? type)
        {
            // Stored 1, 2 and 3 map to the three sections; any other value, and null, falls into
            // Revenue.
            return type switch
            {
                1 => IncomeStatementType.Revenue,
                2 => IncomeStatementType.CostOfSales,
                3 => IncomeStatementType.Expense,
                _ => IncomeStatementType.Revenue
            };
        }

        /// <summary>
        /// Recomputes balances and summaries from the cached rows without a query, so checkbox
        /// changes respond without waiting on the database.
        /// </summary>
        private async Task RecalculateAndRefresh()
        {
            if (_isInitializing) return;

            // With nothing cached yet, a full RefreshAsync is run instead.
            if (_rawData == null || _rawData.Count == 0)
            {
                await RefreshAsync();
                return;
            }

            try
            {
                // The cached rows are updated in place with the current flags, so _rawData always
                // reflects the latest checkbox state.
                foreach (var r in _rawData)
                    r.CalculateBalance(_showAssets, _showLiabilities, _showEquity);

                // A copy of the list is passed, so _rawData itself is not reordered, although the
                // row objects are shared and get new IndentLevel values.
                var withSummaries = ApplySummariesAndDisplayList(_rawData.ToList());
                _allRecords = withSummaries;

                if (!IsDisposed)
                {
                    // The grid is disabled around the refill and re-enabled in finally; errors are
                    // only logged, without a message.
                    dataGridView.Enabled = false;
                    UpdateViewSafe(withSummaries);
                }

                var (start, end) = GetDateRange();
                int? selectedLevel = GetSelectedLevel();
                UpdateResultLabel(withSummaries, start, end, selectedLevel);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
            }
            finally
            {
                if (!IsDisposed)
                    dataGridView.Enabled = true;
            }
        }
        /// <summary>
        /// بروزرسانی
        /// </summary>
        private void UpdateResultLabel(List<IncomeStatementViewModel> displayRecords, DateTime? start, DateTime? end, int? selectedLevel)
        {
            // Summary, separator and result rows are excluded, so the record count and totals come
            // only from account rows.
            var normalRows = displayRecords.Where(x => x.RowType == RowType.Normal).ToList();
            // Each row's balance already holds its whole subtree, so only the shallowest level shown is
            // added up, as the summary rows do; with all levels a sub-account is then counted once.
            int topLevel = normalRows.Count > 0 ? normalRows.Min(x => x.Level) : 0;

            // With levels 1 and 2 shown and revenue level-1 rows of 1000 and 500, totalIncome is
            // 1500 and the level-2 rows are not added.
            decimal totalIncome = normalRows.Where(x => x.Level == topLevel && x.StatementType == IncomeStatementType.Revenue).Sum(x => x.Balance);
            decimal totalCost = normalRows.Where(x => x.Level == topLevel && x.StatementType == IncomeStatementType.CostOfSales).Sum(x => x.Balance);
            decimal totalExpense = normalRows.Where(x => x.Level == topLevel && x.StatementType == IncomeStatementType.Expense).Sum(x => x.Balance);

            // Gross result is income minus cost, and the final result subtracts expenses; both are
            // shown below as absolute values.
            decimal grossResult = totalIncome - totalCost;
            decimal finalResult = grossResult - totalExpense;

            // Both dates give a from-until text, one date gives a one-sided text, and no valid
            // dates leave it empty.
            string dateText = ProjectTitles.Empty;
            if (start.HasValue && end.HasValue)
                dateText = ProjectTitles.FromTheDateOf + DateTimeHelper.ToPersianDate(start.Value) + ProjectTitles.UntilTheDateOf + DateTimeHelper.ToPersianDate(end.Value);
            else if (start.HasValue)
                dateText = ProjectTitles.FromTheDateOf + DateTimeHelper.ToPersianDate(start.Value);
            else if (end.HasValue)
                dateText = ProjectTitles.WithOutDateUntil + DateTimeHelper.ToPersianDate(end.Value);

            // A level note is added only for a positive selected level, described through the
            // AccountLevel enum.
            string levelText = selectedLevel.HasValue && selectedLevel.Value > 0
                ? ProjectTitles.SelectionLevel + AppEnumHelper.GetDescription<AccountLevel>(selectedLevel.Value)
                : ProjectTitles.Empty;

            // Each unchecked flag appends its own note, so all three can appear together.
            string filterText = ProjectTitles.Empty;
            if (!_showAssets)
                filterText += ProjectTitles.NoAssets;
            if (!_showLiabilities)
                filterText += ProjectTitles.NoLiabilities;
            if (!_showEquity)
                filterText += ProjectTitles.NoEquity;

            // The label text joins the record count, income, cost, expense, gross and final
            // results, followed by the date, level and flag notes.
            btnFilter.LblStatus.Text =
                $"{ProjectTitles.TotalRecords}{normalRows.Count}" +
                $"{ProjectTitles.LineSpace}{ProjectTitles.Income}{totalIncome:N0}" +
                $"{ProjectTitles.LineSpace}{ProjectTitles.Cost}{totalCost:N0}" +
                $"{ProjectTitles.LineSpace}{ProjectTitles.Expense}{totalExpense:N0}" +
                $"{ProjectTitles.LineSpace}{ProjectTitles.PerformanceResult}{(grossResult >= 0 ? grossResult : -grossResult):N0}" +
                $"{ProjectTitles.LineSpace}{ProjectTitles.IncomeTaxEstimate}{(finalResult >= 0 ? finalResult : -finalResult):N0}" +
                $" {dateText}{levelText}{filterText}";
        }
        #endregion
    }
}
