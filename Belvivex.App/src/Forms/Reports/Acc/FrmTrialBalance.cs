/*
 * Builds a trial-balance report in a Windows Forms window: it reads active chart-of-accounts rows
 * and accounting document lines through Entity Framework, sums debits and credits per account into
 * four buckets by document type, and rolls each account's sums up into its ancestors.
 * GetTrialBalanceDataAsync produces one row per account, GetFilteredData applies the three
 * show-item flags and computes each net balance, and LoadDataAsync binds the result to the grid
 * and writes summary totals into the toolbar status label. Toolbar events (dates, level, check
 * boxes, refresh) all restart LoadDataAsync, which cancels any load still running. The live search
 * filters the last loaded list in memory, and the export and account-turnover actions work on
 * whatever the grid currently shows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Data;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Logger;
using static Belvivex.App.Dtos.Session;
using Session = Belvivex.App.Dtos.Session;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities;
using Belvivex.App.Controls;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Utilities.Theming;
using System.Text.RegularExpressions;

namespace Belvivex.App.Forms.Reports.Acc
{
    /// <summary>
    /// Trial-balance window. Toolbar actions feed date, level and show-item settings into a reload,
    /// and the grid is bound to the resulting rows through _bindingSource.
    /// </summary>
    public class FrmTrialBalance : BaseForm
    {
        /// <summary>
        /// Each load creates and disposes its own context from this factory, so no context outlives
        /// a single load.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _contextFactory;
        private readonly IReportService _reportService;
        /// <summary>
        /// Full result of the last completed load. The live search filters this list and restores
        /// it when the search box is emptied. It is replaced inside _searchLock.
        /// </summary>
        private SortableBindingList<TrialBalanceViewModel> _allData;
        /// <summary>
        /// The grid always binds to this one source. Loads and searches swap its DataSource rather
        /// than rebinding the grid.
        /// </summary>
        private BindingSource _bindingSource;
        /// <summary>
        /// Token source of the load currently running, or null when none is running. A new load
        /// cancels the previous one through it, and PerformLiveSearchAsync skips filtering while it
        /// is non-null and not cancelled.
        /// </summary>
        private CancellationTokenSource _liveSearchCts;
        private readonly object _searchLock = new();
        /// <summary>
        /// When true, the opening-bucket amounts (document type 2) enter the balance and their
        /// columns are shown. showItem2 does the same for the closing bucket (type 3), and
        /// showItem3 for the final bucket (type 4).
        /// </summary>
        private bool showItem = true;
        private bool showItem2 = true;
        private bool showItem3 = true;
        private System.ComponentModel.IContainer components = null;
        private DataGridViewTotals dataGridView1;
        private BaseToolbar baseToolbar1;

        /// <summary>
        /// Keeps the injected services and creates an empty list and binding source so the grid has
        /// a source before any data arrives. Toolbar wiring runs through RunWithHiddenLoading. Grid
        /// setup and the first data load wait for the Load event.
        /// </summary>
        public FrmTrialBalance(IDbContextFactory<DBContext> dbContextFactory, IReportService reportService)
        {
            InitializeComponent();

            // Double buffering with user painting cuts flicker when the wide grid redraws during
            // loads and resizes.
            SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            UpdateStyles();
            _contextFactory = dbContextFactory;
            _reportService = reportService;
            _allData = new SortableBindingList<TrialBalanceViewModel>();
            _bindingSource = new BindingSource { DataSource = _allData };
            this.RunWithHiddenLoading(LoadData);
            Load += OnFormLoad;
        }

        /// <summary>
        /// Configures the grid columns before starting the first load, so the bound data meets the
        /// explicit columns rather than generated ones. The load is started through RunSafe and is
        /// not awaited here.
        /// </summary>
        private void OnFormLoad(object? sender, EventArgs e)
        {
            try
            {
                LoadDataGridSetting();
                EventHandlerExtensions.RunSafe(LoadDataAsync, "FrmTrialBalance_LoadAsync");
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (IsDisposed == false)
                    CustomMessageBox.Show("خطا:" + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sets up the toolbar: it wires the handlers and default dates first, then applies
        /// permissions, then fills the level list. The three show-item boxes end checked, which
        /// matches the initial true values of the flags.
        /// </summary>
        private async Task LoadData()
        {
            Text = "تراز آزمایشی";
            await InitializeAsync();
            UpdatePermissions();
            LoadLevelItems();
            baseToolbar1.ChkShowItem.Checked = true;
            baseToolbar1.ChkShowItem2.Checked = true;
            baseToolbar1.ChkShowItem3.Checked = true;
        }

        /// <summary>
        /// PDF and Excel buttons are shown only when the session holds the accounting-documents
        /// menu permission. Both buttons check the same permission.
        /// </summary>
        private void UpdatePermissions()
        {
            baseToolbar1.BtnToPDF.Visible = PermissionService.Check(Permissions.AccDocsMenu);
            baseToolbar1.BtnToExcel.Visible = PermissionService.Check(Permissions.AccDocsMenu);
        }

        /// <summary>
        /// Attaches every toolbar event to its handler and labels the three show-item boxes. Each
        /// box is paired with one flag: ChkShowItem with showItem, ChkShowItem2 with showItem2,
        /// ChkShowItem3 with showItem3. The date boxes default to the session's fiscal-year start
        /// and end, written as Persian dates, and GetDateFilters parses them back on every load.
        /// </summary>
        private async Task InitializeAsync()
        {
            baseToolbar1.FromDateClicked += OnFromDateClicked;
            baseToolbar1.ToDateClicked += OnToDateClicked;
            baseToolbar1.LiveSearchChanged += OnLiveSearchChanged;
            baseToolbar1.RefreshClicked += OnRefreshClicked;
            baseToolbar1.AccountTurnoverClicked += OnAccountTurnoverClicked;
            baseToolbar1.ToPDFClicked += OnToPDFClicked;
            baseToolbar1.ToExcelClicked += OnToExcelClicked;
            baseToolbar1.ExitClicked += OnExitClicked;
            baseToolbar1.CmbLevelIndexChanged += OnLevelChanged;
            baseToolbar1.CmbLevel.Width = 130;
            baseToolbar1.ShowItemChanged += Item2CheckedChanged;
            baseToolbar1.ChkShowItem.Text = "اقلام گردشی بسته";
            baseToolbar1.ShowItem2Changed += Item3CheckedChanged;
            baseToolbar1.ChkShowItem2.Text = "اقلام تفصیلی بسته";
            baseToolbar1.ShowItem3Changed += Item4CheckedChanged;
            baseToolbar1.ChkShowItem3.Text = "اقلام هزینه ای افتتاحیه";
            await baseToolbar1.AutoHideUnusedButtonsAsync();
            // تاریخ‌های پیش‌فرض سال مالی
            baseToolbar1.TxtFromDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearStartDate);
            baseToolbar1.TxtToDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate);

            baseToolbar1.LblStatus.Text = string.Empty;
        }

        /// <summary>
        /// Rebuilds the level combo. The first entry is the "all" word, and each enum member
        /// follows as "&lt;number&gt; - &lt;name&gt;", for example "2 - Name". GetSelectedMaxLevel
        /// depends on exactly this text to read the level back. Any failure is logged, and the
        /// combo may then be left partly filled.
        /// </summary>
        private void LoadLevelItems()
        {
            try
            {
                baseToolbar1.CmbLevel.Items.Clear();

                // آیتم "همه" را اضافه کن
                baseToolbar1.CmbLevel.Items.Add("همه");

                // سطوح را از Enum بگیر و اضافه کن
                var items = AppEnumHelper.GetEnumItems<AppEnums.AccountLevel>();

                // The enum's integer value leads each entry, so the number in the text is the
                // level compared against account Level during filtering.
                foreach (var item in items)
                {
                    string displayText = $"{(int)item.Value} - {item.Name}";
                    baseToolbar1.CmbLevel.Items.Add(displayText);
                }

                // انتخاب پیش‌فرض "همه"
                if (baseToolbar1.CmbLevel.Items.Count > 0)
                {
                    // Index 0 is the "all" entry, so the default is no level limit.
                    baseToolbar1.CmbLevel.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
            }
        }

        /// <summary>
        /// Defines the grid once: explicit read-only columns bound by property name, the summed
        /// columns for the totals row, the cell-formatting hook and the theme's alternating row
        /// colors.
        /// </summary>
        private void LoadDataGridSetting()
        {
            // DoubleBuffered is a protected property of DataGridView, so reflection is the only
            // way to turn it on from outside the control.
            typeof(DataGridView).InvokeMember(
                "DoubleBuffered",
                System.Reflection.BindingFlags.SetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
                null, this.dataGridView1, new object[] { true });
            dataGridView1.AutoSave = false;
            dataGridView1.ShowTotals = true;
            // These names must match the Name of the currency columns added below, or the totals
            // row cannot find them.
            dataGridView1.ColumnsToSum.AddRange(new string[]
            {
                "OpeningDebit","OpeningCredit","CurrentDebit","CurrentCredit",
                "ClosingDebit","ClosingCredit","FinalDebit","FinalCredit",
                "Balance","BalanceDebit","BalanceCredit"
            });

            // Removing any existing columns and disabling auto-generation means only the columns
            // added below appear, in this order. The indent formatting depends on Name being at
            // index 1.
            dataGridView1.Columns.Clear();
            dataGridView1.AutoGenerateColumns = false;
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.ReadOnly = true;
            dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView1.DataSource = _bindingSource;

            AddColumn("Code", "کد حساب", 70);
            AddColumn("Name", "شرح حساب", 250);
            AddColumn("Level", "سطح", 50);
            AddCurrencyColumn("OpeningDebit", "افتتاحیه بدهکار", 120);
            AddCurrencyColumn("OpeningCredit", "افتتاحیه بستانکار", 120);
            AddCurrencyColumn("CurrentDebit", "گردش بدهکار", 120);
            AddCurrencyColumn("CurrentCredit", "گردش بستانکار", 120);
            AddCurrencyColumn("ClosingDebit", "اختتامیه بدهکار", 120);
            AddCurrencyColumn("ClosingCredit", "اختتامیه بستانکار", 120);
            AddCurrencyColumn("FinalDebit", "نهایی بدهکار", 120);
            AddCurrencyColumn("FinalCredit", "نهایی بستانکار", 120);
            AddCurrencyColumn("Balance", "خالص", 120);
            AddCurrencyColumn("BalanceDebit", "خالص بدهکار", 120);
            AddCurrencyColumn("BalanceCredit", "خالص بستانکار", 120);
            AddColumn("BalanceType", "نوع مانده", 70);

            dataGridView1.CellFormatting += DataGridView1_CellFormatting;

            ThemeManager.SetupAlternatingRows(dataGridView1, CurrentTheme);
        }

        /// <summary>
        /// Adds a plain text column whose Name and DataPropertyName are both the view-model
        /// property name. Sorting on it uses the binding list's sort.
        /// </summary>
        private void AddColumn(string name, string header, int width)
        {
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = name,
                DataPropertyName = name,
                HeaderText = header,
                Width = width,
                SortMode = DataGridViewColumnSortMode.Automatic,
                ReadOnly = true,
            });
        }

        /// <summary>
        /// Same as AddColumn, but the cells use the N0 format: thousands separators and no
        /// decimals, so 1234567.6 displays as 1,234,568 under a culture with comma grouping.
        /// </summary>
        private void AddCurrencyColumn(string name, string header, int width)
        {
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = name,
                DataPropertyName = name,
                HeaderText = header,
                Width = width,
                DefaultCellStyle = new DataGridViewCellStyle { Format = "N0", Alignment = DataGridViewContentAlignment.MiddleLeft },
                SortMode = DataGridViewColumnSortMode.Automatic,
                ReadOnly = true
            });
        }
        /// <summary>
        /// Runs a full reload: it cancels the previous load, fetches and rolls up the data, applies
        /// the show-item flags, rebinds, then updates column visibility and totals. A load replaced
        /// by a newer one ends through OperationCanceledException, and only the newest load
        /// restores the grid and progress UI in finally.
        /// </summary>
        private async Task LoadDataAsync()
        {
            // Cancelling first and then storing the new source makes this call the current load.
            // Older loads then fail their token checks and never bind stale rows.
            _liveSearchCts?.Cancel();
            var cts = new CancellationTokenSource();
            _liveSearchCts = cts;
            var token = cts.Token;

            FrmMain.ShowMarqueeProgress(true, "در حال بارگذاری تراز آزمایشی...");

            if (!IsDisposed)
            {
                dataGridView1.Enabled = false;
                // Unbinding while the query runs leaves the grid empty instead of showing rows
                // that no longer match the filters.
                _bindingSource.DataSource = null;
                baseToolbar1.LblStatus.Text = "در حال بارگذاری…";
            }

            try
            {
                // Yielding lets the disabled grid and status text paint before the database work
                // begins.
                await Task.Yield();

                await using var context = await _contextFactory.CreateDbContextAsync(token);
                // 300-second command timeout, because the document-line query is unbounded when no
                // date filter parses.
                context.Database.SetCommandTimeout(300);

                var (fromDate, toDate) = GetDateFilters();
                var maxLevel = GetSelectedMaxLevel();

                token.ThrowIfCancellationRequested();

                var data = await GetTrialBalanceDataAsync(
                    context, fromDate, toDate, maxLevel, token);

                // GetTrialBalanceDataAsync returns an empty list when cancelled instead of
                // throwing. This check turns that case into the cancellation path, so an empty
                // list is never bound for a superseded load.
                token.ThrowIfCancellationRequested();

                if (!IsDisposed)
                {
                    FrmMain.SetProgressStatus("در حال پردازش داده‌ها...");
                    var filteredData = GetFilteredData(data);
                    token.ThrowIfCancellationRequested();

                    if (!IsDisposed)
                    {
                        // _allData is swapped under the same lock the live search takes while
                        // filtering it, so a search never reads a half-replaced reference.
                        lock (_searchLock)
                        {
                            _allData = new SortableBindingList<TrialBalanceViewModel>(filteredData);
                            if (!IsDisposed)
                            {
                                _bindingSource.DataSource = _allData;
                                _bindingSource.ResetBindings(false);
                            }
                        }

                        if (!IsDisposed)
                        {
                            ApplyColumnVisibility();
                            dataGridView1.ClearSelection();
                        }

                        // UpdateTotals receives the filtered rows, so the status totals reflect
                        // the same show-item flags as the grid.
                        UpdateTotals(filteredData, fromDate, toDate, maxLevel);
                        FrmMain.SetProgressStatus($"✔ گزارش ایجاد شد - {filteredData.Count} ردیف");
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // بارگذاری لغو شد
            }
            catch (Exception ex)
            {
                // The inner exception usually carries the provider's message for database
                // failures, so it is shown in preference to the wrapper's message.
                var innerMessage = ex.InnerException?.Message ?? ex.Message;
                AppLogger.LogError(ex, "خطای بارگذاری گزارش تراز آزمایشی");

                if (!IsDisposed)
                {
                    CustomMessageBox.Show($"خطا در بارگذاری گزارش:\n{innerMessage}",
                        "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    baseToolbar1.LblStatus.Text = "خطا در بارگذاری داده‌ها";
                }
            }
            finally
            {
                // Only the load that is still current resets shared state. A superseded load skips
                // this so it does not re-enable the grid or hide the progress bar while the newer
                // load is still running. Every load disposes its own source either way.
                if (ReferenceEquals(_liveSearchCts, cts))
                {
                    _liveSearchCts = null;

                    if (!IsDisposed)
                        dataGridView1.Enabled = true;

                    FrmMain.ShowMarqueeProgress(false);
                }

                cts.Dispose();
            }
        }

        /// <summary>
        /// Builds one row per active account, ordered by code. Each row holds the account's own
        /// sums plus those of all active descendants, split into opening (type 2), closing (type
        /// 3), final (type 4) and current (any other type) debit and credit. Rows are then kept
        /// according to maxLevel. When cancellation is observed it returns an empty list, and any
        /// other error is logged and rethrown.
        /// </summary>
        private async Task<List<TrialBalanceViewModel>> GetTrialBalanceDataAsync(
            DBContext context,
            DateTime? fromDate,
            DateTime? toDate,
            int? maxLevel,
            CancellationToken cancellationToken)
        {
            try
            {
                // 1. حسابها را بگیر
                var accounts = await context.ChartOfAccounts
                    .AsNoTracking()
                    .Where(c => c.IsActive)
                    .OrderBy(c => c.FullPath)
                    .Select(c => new
                    {
                        c.Id,
                        c.Code,
                        c.Name,
                        c.Level,
                        c.ParentId,
                        c.FullPath,
                        c.BalanceSheetType,
                        c.IncomeStatementType,
                        HasChildren = context.ChartOfAccounts.Any(ch => ch.ParentId == c.Id && ch.IsActive)
                    })
                    .ToListAsync(cancellationToken);

                // Returning early here also covers a chart with no active accounts, where there is
                // nothing to sum.
                if (cancellationToken.IsCancellationRequested) return new List<TrialBalanceViewModel>();
                if (accounts.Count == 0) return new List<TrialBalanceViewModel>();

                // The id list becomes an IN filter on the document lines, so lines posted to
                // inactive accounts are left out entirely.
                var accountIds = accounts.Select(a => a.Id).ToList();

                // 2. ردیف‌های اسناد حسابداری
                var openingQuery = context.AccDocDetails
                    .AsNoTracking()
                    .Where(ad => accountIds.Contains(ad.ChartOfAccountId))
                    .Select(ad => new
                    {
                        ChartOfAccountId = ad.ChartOfAccountId,
                        Debit = ad.Debit,
                        Credit = ad.Credit,
                        DocDate = ad.AccDoc.DocDate,
                        DocTypeId = ad.AccDoc.AccDocTypeId
                    });

                // Both dates are inclusive bounds on the document date. A missing date leaves that
                // side open, so with neither date every line of the active accounts is loaded.
                if (fromDate.HasValue)
                    openingQuery = openingQuery.Where(x => x.DocDate >= fromDate!.Value);
                if (toDate.HasValue)
                    openingQuery = openingQuery.Where(x => x.DocDate <= toDate.Value);

                // All matching lines are materialized once, and the four buckets below are grouped
                // in memory from this one list.
                var openingData = await openingQuery.ToListAsync(cancellationToken);

                if (cancellationToken.IsCancellationRequested) return new List<TrialBalanceViewModel>();

                // مانده افتتاحیه (DocTypeId = 2)
                var openingTotals = openingData
                    .Where(x => x.DocTypeId == 2)
                    .GroupBy(x => x.ChartOfAccountId)
                    .ToDictionary(g => g.Key, g => new
                    {
                        TotalDebit = g.Sum(x => x.Debit),
                        TotalCredit = g.Sum(x => x.Credit)
                    });

                // 3. مانده اختتامیه (DocTypeId = 3)
                var closingTotals = openingData
                    .Where(x => x.DocTypeId == 3)
                    .GroupBy(x => x.ChartOfAccountId)
                    .ToDictionary(g => g.Key, g => new
                    {
                        TotalDebit = g.Sum(x => x.Debit),
                        TotalCredit = g.Sum(x => x.Credit)
                    });

                // 4. نهایی (DocTypeId = 4)
                var finalTotals = openingData
                    .Where(x => x.DocTypeId == 4)
                    .GroupBy(x => x.ChartOfAccountId)
                    .ToDictionary(g => g.Key, g => new
                    {
                        TotalDebit = g.Sum(x => x.Debit),
                        TotalCredit = g.Sum(x => x.Credit)
                    });

                // 5. گردش عادی
                var currentTotals = openingData
                    .Where(x => x.DocTypeId != 2
                             && x.DocTypeId != 3
                             && x.DocTypeId != 4)
                    .GroupBy(x => x.ChartOfAccountId)
                    .ToDictionary(g => g.Key, g => new
                    {
                        TotalDebit = g.Sum(x => x.Debit),
                        TotalCredit = g.Sum(x => x.Credit)
                    });

                // Up to here each bucket holds only lines posted directly to an account. The steps
                // below add every descendant's sums into its ancestors.
                if (cancellationToken.IsCancellationRequested) return new List<TrialBalanceViewModel>();

                // 6. جمع هر حساب و ادغام آن در حساب‌های والد
                var accountIdSet = accounts.Select(a => a.Id).ToHashSet();

                // Parent id to direct child ids. Only active accounts appear because the list came
                // from the active query.
                var childrenMap = accounts
                    .Where(a => a.ParentId.HasValue)
                    .GroupBy(a => a.ParentId!.Value)
                    .ToDictionary(g => g.Key, g => g.Select(a => a.Id).ToList());

                // Per-account tuple of own sums, with zeros for buckets that have no lines: O for
                // opening, C for current, E for closing, F for final, then D or C for debit or
                // credit.
                var totalsDict = new Dictionary<long, (decimal OD, decimal OC, decimal CD, decimal CC, decimal ED, decimal EC, decimal FD, decimal FC)>();

                foreach (var acc in accounts)
                {
                    decimal openingDebit = 0, openingCredit = 0;
                    decimal currentDebit = 0, currentCredit = 0;
                    decimal closingDebit = 0, closingCredit = 0;
                    decimal finalDebit = 0, finalCredit = 0;

                    if (openingTotals.TryGetValue(acc.Id, out var oData))
                    {
                        openingDebit = oData.TotalDebit;
                        openingCredit = oData.TotalCredit;
                    }

                    if (currentTotals.TryGetValue(acc.Id, out var cData))
                    {
                        currentDebit = cData.TotalDebit;
                        currentCredit = cData.TotalCredit;
                    }

                    if (closingTotals.TryGetValue(acc.Id, out var clData))
                    {
                        closingDebit = clData.TotalDebit;
                        closingCredit = clData.TotalCredit;
                    }

                    if (finalTotals.TryGetValue(acc.Id, out var fData))
                    {
                        finalDebit = fData.TotalDebit;
                        finalCredit = fData.TotalCredit;
                    }

                    // Every active account gets an entry, even one with no lines, so RollupAccount
                    // can always index totalsDict.
                    totalsDict[acc.Id] = (openingDebit, openingCredit, currentDebit,
                        currentCredit, closingDebit, closingCredit,
                        finalDebit, finalCredit);
                }

                // Own sums plus the rolled sums of every child, filled depth-first by
                // RollupAccount.
                var rolledTotals = new Dictionary<long, (decimal OD, decimal OC, decimal CD, decimal CC, decimal ED, decimal EC, decimal FD, decimal FC)>();

                // تابع بازگشتی
                void RollupAccount(long accountId)
                {
                    // مقادیر خود حساب
                    var (aOD, aOC, aCD, aCC, aED, aEC, aFD, aFC) = totalsDict[accountId];

                    // جمع مقادیر فرزندان پس از ادغام خودشان
                    if (childrenMap.TryGetValue(accountId, out var childIds))
                    {
                        // Each child is rolled before its values are read, so the parent receives
                        // whole subtrees. Example: children with current debit 100 and 150 under a
                        // parent with none give the parent 250.
                        foreach (var childId in childIds)
                        {
                            RollupAccount(childId);
                            var (chOD, chOC, chCD, chCC, chED, chEC, chFD, chFC) = rolledTotals[childId];
                            aOD += chOD; aOC += chOC;
                            aCD += chCD; aCC += chCC;
                            aED += chED; aEC += chEC;
                            aFD += chFD; aFC += chFC;
                        }
                    }

                    // Each account is written only after all its children, so rolledTotals holds
                    // complete subtree sums once the root loop ends.
                    rolledTotals[accountId] = (aOD, aOC, aCD, aCC, aED, aEC, aFD, aFC);
                }

                // ادغام بازگشتی از حساب‌های ریشه
                var rootIds = accounts
                    .Where(a => !a.ParentId.HasValue || !accountIdSet.Contains(a.ParentId.Value))
                    .Select(a => a.Id)
                    .ToList();

                // Accounts with no parent, or whose parent is not active, act as roots. Every
                // account reached from a root gets a rolledTotals entry, which the lookup in step
                // 7 relies on.
                foreach (var rootId in rootIds)
                {
                    if (cancellationToken.IsCancellationRequested) return new List<TrialBalanceViewModel>();

                    RollupAccount(rootId);
                }

                // 7. ایجاد ViewModel
                var result = new List<TrialBalanceViewModel>();
                foreach (var acc in accounts)
                {
                    if (cancellationToken.IsCancellationRequested) return new List<TrialBalanceViewModel>();

                    // With no level, or a level of zero or less, every account is kept. Otherwise
                    // an account is kept when its Level equals maxLevel, or when it is shallower
                    // and some other account whose FullPath begins with its FullPath sits at
                    // maxLevel. Example with maxLevel 2: a level-1 account with a level-2
                    // descendant stays, a level-1 account without one is dropped, and level-3
                    // accounts are dropped.
                    bool include = !maxLevel.HasValue || maxLevel.Value <= 0
                        || acc.Level <= maxLevel.Value
                           && (acc.Level >= maxLevel.Value
                               || accounts.Any(x => x.FullPath.StartsWith(acc.FullPath)
                                                    && x.Level == maxLevel.Value
                                                    && x.Id != acc.Id));
                    if (!include)
                        continue;

                    // Rows carry rolled sums, so a parent's amounts already include its children.
                    // Summing parents and children together would count the children twice.
                    var totals = rolledTotals[acc.Id];

                    result.Add(new TrialBalanceViewModel
                    {
                        AccountId = acc.Id,
                        Code = acc.Code ?? string.Empty,
                        Name = acc.Name ?? string.Empty,
                        Level = acc.Level,
                        FullPath = acc.FullPath,
                        HasChildren = acc.HasChildren,
                        BalanceSheetType = acc.BalanceSheetType,
                        IncomeStatementType = acc.IncomeStatementType,
                        OpeningDebit = totals.OD,
                        OpeningCredit = totals.OC,
                        CurrentDebit = totals.CD,
                        CurrentCredit = totals.CC,
                        ClosingDebit = totals.ED,
                        ClosingCredit = totals.EC,
                        FinalDebit = totals.FD,
                        FinalCredit = totals.FC,
                    });
                }

                // The codes are ordered with DashSeparatedNumberComparer rather than plain string
                // order.
                return result.OrderBy(x => x.Code, new DashSeparatedNumberComparer()).ToList();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// Builds the displayed rows from the rolled data. Current amounts are always kept, while
        /// opening, closing and final amounts are added only when showItem, showItem2 and showItem3
        /// are set. Each kept row gets a net Balance, and the zeroed buckets are copied as zero so
        /// grid totals match what is shown.
        /// </summary>
        private List<TrialBalanceViewModel> GetFilteredData(List<TrialBalanceViewModel> data)
        {
            var filtered = new List<TrialBalanceViewModel>();

            foreach (var item in data)
            {
                decimal balanceDebit = 0, balanceCredit = 0;

                if (showItem)
                {
                    balanceDebit += item.OpeningDebit;
                    balanceCredit += item.OpeningCredit;
                }

                balanceDebit += item.CurrentDebit;
                balanceCredit += item.CurrentCredit;

                if (showItem2)
                {
                    balanceDebit += item.ClosingDebit;
                    balanceCredit += item.ClosingCredit;
                }

                if (showItem3)
                {
                    balanceDebit += item.FinalDebit;
                    balanceCredit += item.FinalCredit;
                }

                // Sign follows IsAsset. Example: debit 500 and credit 200 give 300 for an
                // asset-side account and -300 otherwise.
                decimal netBalance = IsAsset(item) ? balanceDebit - balanceCredit : balanceCredit - balanceDebit;

                bool hasValue = balanceDebit != 0 || balanceCredit != 0;

                // A leaf with nothing in the included buckets is dropped.
                if (!hasValue && !item.HasChildren)
                {
                    continue;
                }

                // A parent whose included buckets are empty is kept only when some deeper row
                // under its FullPath prefix has a non-zero amount in any bucket. That check reads
                // all eight raw values, not only the included ones.
                if (hasValue || !item.HasChildren ||
                    data.Any(i => i.AccountId != item.AccountId
                        && i.FullPath != null && item.FullPath != null
                        && i.FullPath.StartsWith(item.FullPath)
                        && i.Level > item.Level
                        && (i.OpeningDebit != 0 || i.OpeningCredit != 0
                            || i.CurrentDebit != 0 || i.CurrentCredit != 0
                            || i.ClosingDebit != 0 || i.ClosingCredit != 0
                            || i.FinalDebit != 0 || i.FinalCredit != 0)))
                {
                    filtered.Add(new TrialBalanceViewModel
                    {
                        AccountId = item.AccountId,
                        Code = item.Code,
                        Name = item.Name,
                        Level = item.Level,
                        FullPath = item.FullPath,
                        HasChildren = item.HasChildren,
                        BalanceSheetType = item.BalanceSheetType,
                        IncomeStatementType = item.IncomeStatementType,
                        OpeningDebit = showItem ? item.OpeningDebit : 0,
                        OpeningCredit = showItem ? item.OpeningCredit : 0,
                        CurrentDebit = item.CurrentDebit,
                        CurrentCredit = item.CurrentCredit,
                        ClosingDebit = showItem2 ? item.ClosingDebit : 0,
                        ClosingCredit = showItem2 ? item.ClosingCredit : 0,
                        FinalDebit = showItem3 ? item.FinalDebit : 0,
                        FinalCredit = showItem3 ? item.FinalCredit : 0,
                        Balance = netBalance
                    });
                }
            }

            return filtered;
        }

        /// <summary>
        /// موجودی حساب بر اساس Enum AccountIncomeStatementType
        /// Asset → بدهکار است
        /// Liability → بستانکار است
        /// </summary>
        private bool IsAsset(TrialBalanceViewModel item)
        {
            // صورت‌های مالی - 1 = دارایی، 2 = بدهی
            if (item.BalanceSheetType == 1 || item.IncomeStatementType == 3)
                return true;
            // BalanceSheetType 1 or IncomeStatementType 3 returns true first, so an account with
            // BalanceSheetType 1 and IncomeStatementType 1 counts as asset-side. Types 2 or 3, or
            // IncomeStatementType 1, return false, and anything else falls back to true.
            if (item.BalanceSheetType == 2 || item.BalanceSheetType == 3 || item.IncomeStatementType == 1)
                return false;

            return true;
        }

        /// <summary>
        /// Hides the opening, closing or final column pairs whose flag is off, so the zeroed
        /// buckets from GetFilteredData are not shown as columns. The Contains checks make this a
        /// no-op before the columns exist.
        /// </summary>
        private void ApplyColumnVisibility()
        {
            if (dataGridView1.Columns.Contains("OpeningDebit"))
                dataGridView1.Columns["OpeningDebit"].Visible = showItem;
            if (dataGridView1.Columns.Contains("OpeningCredit"))
                dataGridView1.Columns["OpeningCredit"].Visible = showItem;

            if (dataGridView1.Columns.Contains("ClosingDebit"))
                dataGridView1.Columns["ClosingDebit"].Visible = showItem2;
            if (dataGridView1.Columns.Contains("ClosingCredit"))
                dataGridView1.Columns["ClosingCredit"].Visible = showItem2;

            if (dataGridView1.Columns.Contains("FinalDebit"))
                dataGridView1.Columns["FinalDebit"].Visible = showItem3;
            if (dataGridView1.Columns.Contains("FinalCredit"))
                dataGridView1.Columns["FinalCredit"].Visible = showItem3;
        }

        /// <summary>
        /// Text that fails to parse as a Persian date yields null for that bound, and a null bound
        /// makes the load unbounded on that side.
        /// </summary>
        private (DateTime? FromDate, DateTime? ToDate) GetDateFilters()
        {
            DateTime? fromDate = null, toDate = null;

            if (DateTimeHelper.TryParsePersianDateToGregorian(baseToolbar1.TxtFromDate.Text, out var fd))
                fromDate = fd;

            if (DateTimeHelper.TryParsePersianDateToGregorian(baseToolbar1.TxtToDate.Text, out var td))
                toDate = td;

            return (fromDate, toDate);
        }

        /// <summary>
        /// Returns null for no selection or the "all" entry. Otherwise it reads the leading integer
        /// from the "&lt;number&gt; - &lt;name&gt;" text that LoadLevelItems builds, for example "3
        /// - Name" gives 3. Text without that prefix also gives null, which means no level filter.
        /// </summary>
        private int? GetSelectedMaxLevel()
        {
            if (baseToolbar1.CmbLevel.SelectedItem == null)
                return null;

            string? selectedText = baseToolbar1.CmbLevel.SelectedItem.ToString();
            if (selectedText == "همه")
                return null;

            // مثلاً "1 - کل" → 1 می‌گیریم
            var match = Regex.Match(selectedText ?? string.Empty, @"^(\d+)\s*-");
            if (match.Success && int.TryParse(match.Groups[1].Value, out int level))
                return level;

            return null;

        }

        /// <summary>
        /// Writes counts, bucket totals, the net balance and the active filters into the status
        /// label. An empty list only shows the no-data text.
        /// </summary>
        private void UpdateTotals(List<TrialBalanceViewModel> data, DateTime? fromDate, DateTime? toDate, int? maxLevel)
        {
            if (data == null || data.Count == 0)
            {
                baseToolbar1.LblStatus.Text = "داده‌ای یافت نشد";
                return;
            }

            // Rows already hold rolled-up amounts, so only rows with no shown ancestor are summed.
            var topRows = data.Where(x => !data.Any(p => p.AccountId != x.AccountId
                    && p.FullPath != null && x.FullPath != null
                    && p.Level < x.Level
                    && x.FullPath.StartsWith(p.FullPath))).ToList();

            decimal totalOpeningDebit = topRows.Sum(x => x.OpeningDebit);
            decimal totalOpeningCredit = topRows.Sum(x => x.OpeningCredit);
            decimal totalCurrentDebit = topRows.Sum(x => x.CurrentDebit);
            decimal totalCurrentCredit = topRows.Sum(x => x.CurrentCredit);
            decimal totalClosingDebit = topRows.Sum(x => x.ClosingDebit);
            decimal totalClosingCredit = topRows.Sum(x => x.ClosingCredit);
            decimal totalFinalDebit = topRows.Sum(x => x.FinalDebit);
            decimal totalFinalCredit = topRows.Sum(x => x.FinalCredit);
            decimal totalBalance = topRows.Sum(x => x.Balance);
            // Splits each top row's Balance by side. An asset-side row with Balance 300 adds 300
            // to debit, and one with -50 adds 50 to credit. For other rows a positive Balance
            // counts as credit and a negative one as debit.
            decimal totalBalanceDebit = topRows.Sum(x => IsAsset(x) ? Math.Max(x.Balance, 0) : Math.Max(-x.Balance, 0));
            decimal totalBalanceCredit = topRows.Sum(x => IsAsset(x) ? Math.Max(-x.Balance, 0) : Math.Max(x.Balance, 0));

            int totalAccounts = data.Count;
            // The "parent" count is rows with active children. Every other shown row is counted as
            // a leaf.
            int parentAccounts = data.Count(x => x.HasChildren);
            int leafAccounts = totalAccounts - parentAccounts;

            // The period text reflects only the bounds that parsed. With neither bound it states
            // that no date filter applies.
            string periodText = "بدون فیلتر تاریخ";
            if (fromDate.HasValue && toDate.HasValue)
                periodText = $"از {DateTimeHelper.ToPersianDate(fromDate.Value)} تا {DateTimeHelper.ToPersianDate(toDate.Value)}";
            else if (fromDate.HasValue)
                periodText = $"از {DateTimeHelper.ToPersianDate(fromDate.Value)}";
            else if (toDate.HasValue)
                periodText = $"تا {DateTimeHelper.ToPersianDate(toDate.Value)}";

            string levelText = maxLevel.HasValue && maxLevel.Value > 0
                ? $"تا سطح {maxLevel.Value}"
                : "تمام سطوح";

            // Names each bucket left out by an unchecked show-item box. With all boxes checked the
            // text stays empty.
            string showItemsText = "";
            if (!showItem) showItemsText += "بدون افتتاحیه ";
            if (!showItem2) showItemsText += "بدون تفصیلی ";
            if (!showItem3) showItemsText += "بدون بستن موقت ";

            baseToolbar1.LblStatus.Text = $"تعداد حساب‌ها: {totalAccounts} (سطح بالا: {parentAccounts} | جزئی: {leafAccounts})   " +
                                 $"جمع افتتاحیه: بدهکار {totalOpeningDebit:N0} - بستانکار {totalOpeningCredit:N0}   " +
                                 $"جمع گردش: بدهکار {totalCurrentDebit:N0} - بستانکار {totalCurrentCredit:N0}   " +
                                 $"جمع اختتامیه: بدهکار {totalClosingDebit:N0} - بستانکار {totalClosingCredit:N0}   " +
                                 $"جمع نهایی: بدهکار {totalFinalDebit:N0} - بستانکار {totalFinalCredit:N0}   " +
                                 $"جمع مانده: بدهکار {totalBalanceDebit:N0} - بستانکار {totalBalanceCredit:N0}   " +
                                 $"مانده کل: {(totalBalance > 0 ? "بدهکار" : totalBalance < 0 ? "بستانکار" : "صفر")} {Math.Abs(totalBalance):N0} " +
                                 $"{periodText}{levelText}{showItemsText}"
                                 ;
        }

        /// <summary>
        /// Exports the grid as it is currently displayed, including any live-search filter, through
        /// QuestPdfExportHelper after setting the library's license type. Errors are shown to the
        /// user but not logged.
        /// </summary>
        private void ExportToPdf()
        {
            try
            {
                // ⚠️ تنظیم لایسنس برای کتابخانه QuestPDF
                QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Professional;

                // استفاده از کلاس QuestPdfExportHelper
                QuestPdfExportHelper.ExportToPdf(
                    dataGridView1,
                    "گزارش تراز آزمایشی",
                    true  // نمایش با نماش پردازش
                );
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show($"خطا در صدور PDF:\n{ex.Message}");
            }
        }

        /// <summary>
        /// Refuses to export an empty grid. Otherwise it exports the visible rows under a name made
        /// of today's Persian date and the report title.
        /// </summary>
        private void ExportToExcel()
        {
            try
            {
                // ⚠️ بررسی اینکه DataGridView داده دارد
                if (dataGridView1.Rows.Count == 0)
                {
                    CustomMessageBox.Show(
                        "❌ داده‌ای برای صدور وجود ندارد",
                        "هشدار",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                // ایجاد نام فایل
                var persianDate = DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim();
                var defaultFileName = persianDate + "گزارش تراز آزمایشی";

                ExcelExportHelper.ExportToExcel(
                    dataGridView1,
                    defaultFileName + ".xlsx",
                    defaultFileName
                );
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show($"❌ خطا در صدور به Excel:\n{ex.Message}",
                    "خطا",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the turnover window for the selected row's account, using the same date bounds as
        /// this report. It does nothing when no row is selected or the row has AccountId 0. The new
        /// window is shown without blocking this one.
        /// </summary>
        private async Task OpenAccountTurnoverAsync()
        {
            // نمایش گردش حساب انتخاب شده
            if (dataGridView1.CurrentRow?.DataBoundItem is TrialBalanceViewModel transaction
                && transaction.AccountId != 0)
            {
                var (fromDate, toDate) = GetDateFilters();
                var accountId = transaction.AccountId;

                Form accountReport = FormFactory.CreateAccountTurnoverForm(accountId, fromDate, toDate);
                accountReport.Show();
            }
        }

        /// <summary>
        /// Indents the account name by three spaces per IndentLevel, so IndentLevel 2 adds six
        /// spaces. Only the displayed value changes, not the bound data.
        /// </summary>
        private void DataGridView1_CellFormatting(object? sender, DataGridViewCellFormattingEventArgs e)
        {
            // The row index is checked before indexing Rows, and header cells (index -1) are
            // skipped.
            if (e.RowIndex < 0 || e.RowIndex >= dataGridView1.Rows.Count)
                return;

            if (dataGridView1.Rows[e.RowIndex].DataBoundItem is not TrialBalanceViewModel item)
                return;

            // فقط ستون نام
            if (e.ColumnIndex == 1 && item.IndentLevel > 0)
            {
                e.Value = new string(' ', item.IndentLevel * 3) + item.Name;
            }
        }

        /// <summary>
        /// Opens the date picker seeded with the current text. The chosen date goes to
        /// OnFromDateSelected, which reloads.
        /// </summary>
        private void OnFromDateClicked(object? sender, EventArgs e)
        {
            FrmPersianDatePicker.ShowDatePicker(baseToolbar1.TxtFromDate, OnFromDateSelected, this, true, 10, baseToolbar1.TxtFromDate.Text);
        }

        private void OnToDateClicked(object? sender, EventArgs e)
        {
            FrmPersianDatePicker.ShowDatePicker(baseToolbar1.TxtToDate, OnToDateSelected, this, true, 10, baseToolbar1.TxtToDate.Text);
        }

        /// <summary>
        /// Writes the chosen date and reloads, so the next GetDateFilters sees it.
        /// </summary>
        private void OnFromDateSelected(string date)
        {
            baseToolbar1.TxtFromDate.Text = date;
            EventHandlerExtensions.RunSafe(LoadDataAsync, "FromDate_Changed");
        }

        private void OnToDateSelected(string date)
        {
            baseToolbar1.TxtToDate.Text = date;
            EventHandlerExtensions.RunSafe(LoadDataAsync, "ToDate_Changed");
        }

        private void OnToPDFClicked(object? sender, EventArgs e)
            => ExportToPdf();

        private void OnToExcelClicked(object? sender, EventArgs e)
            => ExportToExcel();

        private void OnLiveSearchChanged(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(PerformLiveSearchAsync, "LiveSearch");
        }

        /// <summary>
        /// Filters the last loaded rows by code, name or balance type, ignoring case. It is skipped
        /// while a load is in progress, so it never works on a list about to be replaced. The 300
        /// ms pause lets typing settle before the text is read.
        /// </summary>
        private async Task PerformLiveSearchAsync()
        {
            if (_liveSearchCts != null && !_liveSearchCts.IsCancellationRequested)
                return;

            await Task.Delay(300);

            var searchText = baseToolbar1.TxtLiveSearch.Text.Trim();

            // An empty box restores the full list from the last load.
            if (string.IsNullOrWhiteSpace(searchText))
            {
                if (!IsDisposed)
                {
                    _bindingSource.DataSource = _allData;
                    _bindingSource.ResetBindings(false);
                }
                return;
            }

            // The lock keeps _allData from being swapped by a finishing load while this filter
            // enumerates it. The filtered copy is bound without changing _allData.
            lock (_searchLock)
            {
                var filtered = _allData
                    .Where(x => (x.Code?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false)
                             || (x.Name?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false)
                             || x.BalanceType.Contains(searchText, StringComparison.OrdinalIgnoreCase))
                    .ToList();

                if (!IsDisposed)
                {
                    _bindingSource.DataSource = new SortableBindingList<TrialBalanceViewModel>(filtered);
                    _bindingSource.ResetBindings(false);
                }
            }
        }

        private void OnRefreshClicked(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(RefreshAsync, "Refresh");

        /// <summary>
        /// The search box is cleared before reloading so the fresh rows are not hidden by an old
        /// filter.
        /// </summary>
        private async Task RefreshAsync()
        {
            baseToolbar1.TxtLiveSearch.Clear();
            await LoadDataAsync();
        }

        private void OnAccountTurnoverClicked(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(OpenAccountTurnoverAsync, "AccountTurnover");

        /// <summary>
        /// Any level change reloads, because the level filter is applied while the rows are built.
        /// </summary>
        private async void OnLevelChanged(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(LoadDataAsync, "LevelChanged");

        private async void OnExitClicked(object? sender, EventArgs e)
            => Close();

        /// <summary>
        /// Cancels a running load so its continuation exits through the cancellation path instead
        /// of touching the closing form. Any exception from Cancel is ignored so closing always
        /// proceeds.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                _liveSearchCts?.Cancel();
            }
            catch { }

            base.OnFormClosing(e);
        }

        private void Item2CheckedChanged(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(ShowItemChangedAsync, "ShowItemChanged");

        /// <summary>
        /// The flag is read from the check box before reloading, because GetFilteredData and
        /// ApplyColumnVisibility read the field, not the box.
        /// </summary>
        private async Task ShowItemChangedAsync()
        {
            showItem = baseToolbar1.ChkShowItem.Checked;
            await LoadDataAsync();
        }

        private void Item3CheckedChanged(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(ShowItem2ChangedAsync, "ShowItem2Changed");

        /// <summary>
        /// Same pattern for the closing bucket, with showItem2 bound to ChkShowItem2.
        /// </summary>
        private async Task ShowItem2ChangedAsync()
        {
            showItem2 = baseToolbar1.ChkShowItem2.Checked;
            await LoadDataAsync();
        }

        private void Item4CheckedChanged(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(ShowItem3ChangedAsync, "ShowItem3Changed");

        /// <summary>
        /// Same pattern for the final bucket, with showItem3 bound to ChkShowItem3.
        /// </summary>
        private async Task ShowItem3ChangedAsync()
        {
            showItem3 = baseToolbar1.ChkShowItem3.Checked;
            await LoadDataAsync();
        }

        /// <summary>
        /// Disposes the designer component container, then lets the base form dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the grid and toolbar and sets their styles. The grid is added before the
        /// toolbar, so the toolbar docks to the top first and the grid fills the remaining space.
        /// BeginInit and EndInit bracket the grid's property setup.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            dataGridView1 = new DataGridViewTotals();
            baseToolbar1 = new BaseToolbar();
            ((System.ComponentModel.ISupportInitialize)dataGridView1).BeginInit();
            SuspendLayout();
            // 
            // dataGridView1
            // 
            dataGridView1.AllowUserToOrderColumns = true;
            dataGridView1.BackgroundColor = Color.FromArgb(127, 179, 201);
            dataGridView1.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle1.Font = new Font("B Kamran", 10F, FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = Color.White;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dataGridView1.ColumnHeadersHeight = 32;
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new Font("B Kamran", 9.2F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = Color.White;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            dataGridView1.Dock = DockStyle.Fill;
            dataGridView1.EnableHeadersVisualStyles = false;
            dataGridView1.Font = new Font("B Kamran", 9.2F);
            dataGridView1.Location = new Point(0, 28);
            dataGridView1.Name = "dataGridView1";
            dataGridView1.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new Font("B Kamran", 9.2F);
            dataGridViewCellStyle3.ForeColor = Color.White;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dataGridView1.RowHeadersWidth = 20;
            dataGridView1.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridView1.Size = new Size(884, 433);
            dataGridView1.TabIndex = 33;
            dataGridView1.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            dataGridView1.TotalRowFont = new Font("B Kamran", 9.2F);
            dataGridView1.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            dataGridView1.TotalRowHeight = 25;
            // 
            // baseToolbar1
            // 
            baseToolbar1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            baseToolbar1.BackColor = Color.FromArgb(232, 240, 242);
            baseToolbar1.Dock = DockStyle.Top;
            baseToolbar1.Font = new Font("B Kamran", 9.2F);
            baseToolbar1.ForeColor = Color.FromArgb(26, 46, 53);
            baseToolbar1.Location = new Point(0, 0);
            baseToolbar1.Margin = new Padding(0);
            baseToolbar1.MinimumSize = new Size(310, 24);
            baseToolbar1.Name = "baseToolbar1";
            baseToolbar1.Size = new Size(884, 28);
            baseToolbar1.TabIndex = 34;
            // 
            // FrmTrialBalance
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(884, 461);
            Controls.Add(dataGridView1);
            Controls.Add(baseToolbar1);
            Font = new Font("B Kamran", 9F, FontStyle.Regular, GraphicsUnit.Point, 0xb2);
            MinimumFormSize = new Size(900, 500);
            MinimumSize = new Size(900, 500);
            Name = "FrmTrialBalance";
            Text = "تراز آزمایشی";
            ((System.ComponentModel.ISupportInitialize)dataGridView1).EndInit();
            ResumeLayout(false);
        }
    }
}
