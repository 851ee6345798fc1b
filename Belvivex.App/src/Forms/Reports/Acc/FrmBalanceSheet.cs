/*
 * Builds a balance-sheet report in a grid. It loads active balance-sheet accounts and their
 * document lines for a date range and sums debits and credits over each account's subtree. It
 * turns those sums into signed balances, then lays them out as asset, liability and equity
 * sections: indented child rows, a summary row and a separator per section, and a final row
 * comparing assets with liabilities plus equity. Every toolbar action that changes the report
 * (dates, level, the three checkboxes, refresh) ends in LoadDataAsync, which first cancels any
 * earlier run through the shared CancellationTokenSource. The three show flags decide which
 * document-type totals enter each balance. The last full result is kept in _dataList, so live
 * search filters it in memory without querying again.
 */
using System.ComponentModel;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Session = Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using static Belvivex.Core.Constants.AppEnums;
using Belvivex.Core.Data;


namespace Belvivex.App.Forms.Reports.Acc
{
    /// <summary>
    /// Report form whose grid is bound through _bindingSource to a list of BalanceSheetViewModel
    /// rows, with _toolbar supplying the dates, level, filters and actions.
    /// </summary>
    public class FrmBalanceSheet : Belvivex.App.Forms.Common.BaseForm
    {
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        
        private readonly IReportService _reportService;
        /// <summary>
        /// Holds the last complete load. Live search filters this list and rebinds it when the
        /// search box is emptied. Each successful load replaces the instance.
        /// </summary>
        private BindingList<BalanceSheetViewModel> _dataList;
        private BindingSource _bindingSource;
        /// <summary>
        /// These three flags mirror the toolbar checkboxes and start true, matching the checked
        /// state set in InitializeAsync. CalculateBalances reads them only while a load runs.
        /// </summary>
        private bool _showOpening = true;
        private bool _showClosing = true;
        private bool _showFinal = true;

        /// <summary>
        /// Shared by LoadDataAsync, LiveSearchChangedAsync and OnFormClosing. A new load cancels
        /// the previous token, so an older run stops at its next ThrowIfCancellationRequested
        /// checkpoint instead of binding its result.
        /// </summary>
        private System.Threading.CancellationTokenSource _cancellationTokenSource;

        private System.ComponentModel.IContainer components = null;
        private DataGridViewTotals dataGridView1;
        private BaseToolbar _toolbar;

        public FrmBalanceSheet(IDbContextFactory<DBContext> dbContextFactory,IReportService reportService)
        {
            // Must run first because it creates dataGridView1 and _toolbar, which every later step
            // uses.
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            _reportService = reportService; 
            _dataList = new BindingList<BalanceSheetViewModel>();
            _bindingSource = new BindingSource { DataSource =_dataList };
            // Starts the toolbar setup, which wires events, sets permissions, fills the level
            // combo and checks the three boxes.
            this.RunWithHiddenLoading(() => InitializeAsync(), ela.jfo.vd());
            // Grid setup and the first data load happen on Load rather than in the constructor.
            this.Load += FrmBalanceSheet_Load;
        }

        private void FrmBalanceSheet_Load(object? sender, EventArgs e)
        {
            try
            {
                // Columns are built before any data is bound, so rows map to them through
                // DataPropertyName.
                ConfigureDataGridView();
                // This is the initial load. Later loads come from the toolbar events wired in
                // ConfigureToolbarAsync.
                EventHandlerExtensions.RunSafe(LoadDataAsync, ela.jfo.Xl());
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                    CustomMessageBox.Show(ela.jfo.XM() + ex.Message, ela.jfo.Fu(),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private async Task InitializeAsync()
        {
            Text = ela.jfo.axS();
            

            await ConfigureToolbarAsync();
            ConfigureButtons();
            InitializeDropdowns();
            // Checking the boxes keeps the UI in line with the _show flags, which already default
            // to true.
            _toolbar.ChkShowItem.Checked = true; 
            _toolbar.ChkShowItem2.Checked = true; 
            _toolbar.ChkShowItem3.Checked = true;
           
        }
        private void ConfigureButtons()
        {
            // The export buttons stay visible only when the matching permission check returns
            // true.
            _toolbar.BtnToPDF.Visible = PermissionService.Check(ela.jfo.arg());
            _toolbar.BtnToExcel.Visible= PermissionService.Check(ela.jfo.arG());
            
        }
        private async Task ConfigureToolbarAsync()
        {
            _toolbar.FromDateClicked += fromBTN_Click;
            _toolbar.ToDateClicked += toBTN_Click;
            // Each async handler goes through RunSafe with its own key string, and the synchronous
            // handlers are attached directly.
            _toolbar.LiveSearchChanged += (s, e) => EventHandlerExtensions.RunSafe(LiveSearchChangedAsync, ela.jfo.aLy());
            _toolbar.RefreshClicked += (s, e) => EventHandlerExtensions.RunSafe(RefreshClickedAsync, ela.jfo.asz());
            _toolbar.AccountTurnoverClicked += (s, e) => EventHandlerExtensions.RunSafe(AccountTurnoverClickedAsync, ela.jfo.aXl());
            _toolbar.ToPDFClicked += toPDFToolStripMenuItem_Click;
            _toolbar.ToExcelClicked += toExcelToolStripMenuItem_Click;
            _toolbar.ExitClicked += (s, e) => Close();
            _toolbar.CmbLevelIndexChanged += (s, e) => EventHandlerExtensions.RunSafe(LevelChangedAsync, ela.jfo.aXZ());
            _toolbar.CmbLevel.Width = 130;
            _toolbar.ShowItemChanged += (s, e) => EventHandlerExtensions.RunSafe(ShowItemChangedAsync, ela.jfo.axt());
            _toolbar.ChkShowItem.Text = ela.jfo.bpv();
            _toolbar.ShowItem2Changed += (s, e) => EventHandlerExtensions.RunSafe(ShowItem2ChangedAsync, ela.jfo.axU());
            _toolbar.ChkShowItem2.Text = ela.jfo.bpW();
            _toolbar.ShowItem3Changed += (s, e) => EventHandlerExtensions.RunSafe(ShowItem3ChangedAsync, ela.jfo.axu());
            _toolbar.ChkShowItem3.Text = ela.jfo.bpw();

            await _toolbar.AutoHideUnusedButtonsAsync();

            // The default range is the session's fiscal year, shown as Persian dates.
            // GetDateRangeAsGregorian later parses this text back into Gregorian DateTime values
            // for the query.
            _toolbar.TxtFromDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearStartDate);
            _toolbar.TxtToDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate);
            _toolbar.LblStatus.Text = string.Empty;
        }
        private async Task ShowItemChangedAsync()
        {
            // Each checkbox handler copies its state into the flag and reloads, because balances
            // are only recalculated inside LoadDataAsync.
            _showOpening = _toolbar.ChkShowItem.Checked;
            await LoadDataAsync().ConfigureAwait(false);
        }

        private async Task ShowItem2ChangedAsync()
        {
            _showClosing = _toolbar.ChkShowItem2.Checked;
            await LoadDataAsync().ConfigureAwait(false);
        }
        private async Task ShowItem3ChangedAsync()
        {
            _showFinal = _toolbar.ChkShowItem3.Checked;
            await LoadDataAsync().ConfigureAwait(false);
        }

        public void InitializeDropdowns()
        {
            try
            {
                // The first entry is the "all levels" item. GetSelectedLevel compares against the
                // same string and returns null for it.
                _toolbar.CmbLevel.Items.Clear();
                _toolbar.CmbLevel.Items.Add(ela.jfo.aXM());

                foreach (var item in AppEnumHelper.GetEnumItems<AppEnums.AccountLevel>())
                {
                    // Each level entry starts with the enum's numeric value, then a separator,
                    // then the name. GetSelectedLevel recovers the number through regex group 1,
                    // so this format and that pattern must stay in step.
                    string itemText = ((int)item.Value).ToString(ela.jfo.Eu()) + ela.jfo.ep() + item.Name;
                    _toolbar.CmbLevel.Items.Add(itemText);
                }

                if (_toolbar.CmbLevel.Items.Count > 0)
                {
                    // Index 0 is the "all levels" entry, so the report starts unfiltered by level.
                    _toolbar.CmbLevel.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the combo may end up partly filled.
                AppLogger.LogError(ex);
            }
        }

        private void ConfigureDataGridView()
        {
            dataGridView1.ShowTotals = false; 
            // Clearing the columns and turning off auto-generation leaves only the six configured
            // columns on the grid.
            dataGridView1.Columns.Clear();
            dataGridView1.AutoGenerateColumns = false;
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            dataGridView1.ReadOnly = true;
            dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView1.DataSource = _bindingSource;

            // Each Name is also used as DataPropertyName, so it must match a BalanceSheetViewModel
            // property. CellFormatting refers to the first column as index 0 and the third as
            // index 2, so reordering this array changes which cells it rewrites.
            var columnConfigs = new[]
            {
                
                new { Name = ela.jfo.axi(), Header = ela.jfo.axJ(), Width = 170, IsNumeric = false },
                new { Name = ela.jfo.jV(), Header = ela.jfo.aCU(), Width = 100, IsNumeric = false },
                new { Name = ela.jfo.If(), Header = ela.jfo.aXE(), Width = 350, IsNumeric = false },
                new { Name = ela.jfo.aXe(), Header = ela.jfo.aXF(), Width = 50, IsNumeric = false },
                new { Name = ela.jfo.auB(), Header = ela.jfo.aPx(), Width = 150, IsNumeric = true },
                new { Name = ela.jfo.aub(), Header = ela.jfo.aQH(), Width = 80, IsNumeric = false }
            };

            foreach (var config in columnConfigs)
            {
                var column = new DataGridViewTextBoxColumn
                {
                    Name = config.Name,
                    DataPropertyName = config.Name,
                    HeaderText = config.Header,
                    Width = config.Width,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        WrapMode = DataGridViewTriState.True
                    }
                };

                // Only the fifth column is numeric. It alone gets the number format and explicit
                // alignment.
                if (config.IsNumeric)
                {
                    column.DefaultCellStyle.Format = ela.jfo.hj();
                    column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                }

                dataGridView1.Columns.Add(column);
            }

            // Row colours and fonts are set on every paint from the bound row's RowType. Normal
            // rows are coloured by SheetType instead, so a reused grid row always shows the style
            // of its current item.
            dataGridView1.RowPrePaint += (sender, e) =>
            {
                // A negative index is the header row.
                if (e.RowIndex < 0) return;

                var grid = sender as DataGridView;
                if (grid == null) return;

                // Guards against paint calls that arrive while the grid is being rebound.
                if (e.RowIndex >= grid.Rows.Count) return;

                var model = grid.Rows[e.RowIndex].DataBoundItem as BalanceSheetViewModel;
                if (model == null) return;

                switch (model.RowType)
                {
                    case RowType.Separator:
                        grid.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.LightGray;
                        grid.Rows[e.RowIndex].DefaultCellStyle.ForeColor = Color.DarkGray;
                        grid.Rows[e.RowIndex].DefaultCellStyle.Font = Session.FontNormal;
                        break;

                    case RowType.Summary:
                        grid.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.LightBlue;
                        grid.Rows[e.RowIndex].DefaultCellStyle.Font = Session.FontNormalBold;
                        grid.Rows[e.RowIndex].DefaultCellStyle.ForeColor = Color.Black;
                        break;

                    case RowType.FinalBalance:
                        grid.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.LightGreen;
                        grid.Rows[e.RowIndex].DefaultCellStyle.Font = Session.FontNormalBold;
                        grid.Rows[e.RowIndex].DefaultCellStyle.ForeColor = Color.DarkBlue;
                        break;

                    default:
                        // A normal row with no sheet type, or with a type outside the two cases
                        // below, gets no back colour here. Only its fore colour and font are set.
                        if (model.SheetType.HasValue)
                        {
                            switch (model.SheetType.Value)
                            {
                                case AppEnums.BalanceSheetType.Asset:
                                    grid.Rows[e.RowIndex].DefaultCellStyle.BackColor = Session.CurrentTheme.SuccessBackColor;
                                    break;
                                case AppEnums.BalanceSheetType.Liability:
                                case AppEnums.BalanceSheetType.Equity:
                                    grid.Rows[e.RowIndex].DefaultCellStyle.BackColor = Session.CurrentTheme.WarningBackColor;
                                    break;
                                
                            }
                        }
                        grid.Rows[e.RowIndex].DefaultCellStyle.ForeColor = Color.Black;
                        grid.Rows[e.RowIndex].DefaultCellStyle.Font = Session.FontNormal;

                        break;
                }
            };


            
            // CellFormatting changes only the displayed value. The bound model keeps its raw
            // SheetType and Name.
            this.dataGridView1.CellFormatting += (sender,e)=>
            {
                if (e.RowIndex < 0)
                    return;
                if (e.RowIndex >= dataGridView1.Rows.Count)
                    return;

                var row = dataGridView1.Rows[e.RowIndex];
                var model = row.DataBoundItem as BalanceSheetViewModel;
                if (model == null)
                    return;
                // Column 0 shows the display name of the sheet type, or the fallback string when
                // GetName returns null. Rows with no sheet type keep whatever value is bound.
                if (e.ColumnIndex == 0)
                {
                    if (model.SheetType.HasValue)

                        e.Value = AppEnumHelper.GetName(model.SheetType.Value) ?? ela.jfo.Y();
                }
                // Column 2 indents the name by four spaces per IndentLevel. For example,
                // IndentLevel 2 adds 8 spaces before the name.
                if (e.ColumnIndex == 2 && model.IndentLevel > 0)
                {
                    e.Value = new string(' ', model.IndentLevel * 4) + model.Name;
                }
            };
        }
        /// <summary>
        /// Runs the full reload pipeline: read the filters, query twice, turn the sums into
        /// balances, build the hierarchy, bind the result and update the status text.
        /// </summary>
        private async Task LoadDataAsync()
        {
            // The old token is cancelled before it is disposed, so a running load sees the
            // cancellation. A fresh source then serves this run.
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource?.Dispose();
            _cancellationTokenSource = new System.Threading.CancellationTokenSource();
            var cancellationToken = _cancellationTokenSource.Token;

            if (!IsDisposed)
            {
                // The grid is disabled and unbound while loading so no stale rows are shown or
                // clicked. The finally block enables it again.
                dataGridView1.Enabled = false;
                _bindingSource.DataSource = null; 
            }

            try
            {
                // A new context is created for each load and disposed when the method exits.
                using var dbContext = await _dbContextFactory.CreateDbContextAsync(cancellationToken);

                // A date box whose text does not parse yields null, which removes that bound from
                // the transaction filter.
                var (dateFromGreg, dateToGreg) = GetDateRangeAsGregorian();
                var selectedLevel = GetSelectedLevel();
                
                cancellationToken.ThrowIfCancellationRequested();
                // The first query ignores the level and gives the full account set.
                // BuildHierarchicalData uses it for the final-row totals and for lookups.
                var allData = await LoadDataForDateRangeAsync(dbContext, dateFromGreg, dateToGreg);
                
                cancellationToken.ThrowIfCancellationRequested();
                var balanceData = CalculateBalances(allData);
                
                cancellationToken.ThrowIfCancellationRequested();
                // The second query keeps only accounts at the selected level. Its totals still
                // include deeper descendants because the level filter is applied after summing.
                var levelData = await LoadDataForDateRangeAsync(dbContext, dateFromGreg, dateToGreg, selectedLevel);
                
                cancellationToken.ThrowIfCancellationRequested();
                var levelBalanceData = CalculateBalances(levelData);
                
                cancellationToken.ThrowIfCancellationRequested();
                
                // The level-filtered rows drive the displayed sections, and the full set is passed
                // alongside for aggregation.
                var indentedData= BuildHierarchicalData(levelBalanceData, balanceData);
                
                cancellationToken.ThrowIfCancellationRequested();

                // Replacing _dataList means live search filters the newest result.
                _dataList = new BindingList<BalanceSheetViewModel>(indentedData);

                if (!IsDisposed)
                {
                    _bindingSource.DataSource = _dataList;
                    _bindingSource.ResetBindings(false);
                    dataGridView1.ClearSelection();
                }

                // The status text uses the same list, dates and level as the grid.
                UpdateStatusLabel(indentedData, dateFromGreg, dateToGreg, selectedLevel);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                // A message is shown only while the form still exists, and the error is logged
                // either way.
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(ela.jfo.bpV() + ex.Message, ela.jfo.Fu(),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                AppLogger.LogError(ex);
            }
            finally
            {
                if (!IsDisposed)
                {
                    // Runs on every path, including cancellation, so the grid never stays disabled
                    // after a load.
                    dataGridView1.Enabled = true;
                }
            }
        }
        /// <summary>
        /// Returns one row per active balance-sheet account that has any movement in the date
        /// range. Each row holds eight subtree sums split by document type. A null, zero or
        /// negative maxLevel keeps every level.
        /// </summary>
        private async Task<List<BalanceSheetViewModel>> LoadDataForDateRangeAsync(
            DBContext dbContext,
            DateTime? dateFromGreg,
            DateTime? dateToGreg,
            int? maxLevel=null)
        {
            // HasChildren comes from a subquery that checks for an active account whose ParentId
            // points to this one.
            var accountsQuery = await dbContext.ChartOfAccounts
                .Where(a => a.IsActive && a.IsBalanceSheet)
                .Select(a => new
                {
                    AccountId = a.Id,
                    Code = a.Code,
                    Name = a.Name,
                    Level = a.Level,
                    ParentId = a.ParentId,
                    FullPath = a.FullPath,
                    BalanceSheetType = a.BalanceSheetType,
                    HasChildren = dbContext.ChartOfAccounts.Any(x => x.ParentId == a.Id && x.IsActive)
                })
                .ToListAsync();

            // The sort runs in memory because the custom comparer is C# code that EF Core cannot
            // translate to SQL.
            accountsQuery = accountsQuery
                .OrderBy(a => a.Code, new DashSeparatedNumberComparer())
                .ToList();

            // With no accounts there is nothing to sum, so the transaction query is skipped.
            if (!accountsQuery.Any())
                return new List<BalanceSheetViewModel>();

            // This id list becomes the set used by Contains in the transaction filter.
            var accountIds = accountsQuery.Select(a => a.AccountId).ToList();

            // The query is only composed here. The date filters below are added before it runs,
            // and the document date and type come through the AccDoc navigation.
            var transactionsQuery = dbContext.AccDocDetails
                .Where(d => accountIds.Contains(d.ChartOfAccountId))
                .Select(d => new
                {
                    d.ChartOfAccountId,
                    d.Debit,
                    d.Credit,
                    DocDate = d.AccDoc.DocDate,
                    DocTypeId = d.AccDoc.AccDocTypeId
                });

            // Both bounds are inclusive. A missing bound leaves that side open.
            if (dateFromGreg.HasValue)
            {
                transactionsQuery = transactionsQuery.Where(t => t.DocDate >= dateFromGreg.Value);
            }

            if (dateToGreg.HasValue)
            {
                transactionsQuery = transactionsQuery.Where(t => t.DocDate <= dateToGreg.Value);
            }

            // All matching lines are loaded once and then grouped in memory four ways.
            var transactions = await transactionsQuery.ToListAsync();

            // Lines whose document type id is 2 are summed per account into debit and credit
            // totals. The next two dictionaries do the same for ids 3 and 4.
            var staticTransactions = transactions
                .Where(t => t.DocTypeId == 2)
                .GroupBy(t => t.ChartOfAccountId)
                .ToDictionary(g => g.Key, g => new { Debit = g.Sum(x => x.Debit), Credit = g.Sum(x => x.Credit) });

            var temporaryTransactions = transactions
                .Where(t => t.DocTypeId == 3)
                .GroupBy(t => t.ChartOfAccountId)
                .ToDictionary(g => g.Key, g => new { Debit = g.Sum(x => x.Debit), Credit = g.Sum(x => x.Credit) });

            var mixedTransactions = transactions
                .Where(t => t.DocTypeId == 4)
                .GroupBy(t => t.ChartOfAccountId)
                .ToDictionary(g => g.Key, g => new { Debit = g.Sum(x => x.Debit), Credit = g.Sum(x => x.Credit) });

            // Every other document type id falls into this fourth group, so each line is counted
            // in exactly one group.
            var normalTransactions = transactions
                .Where(t => t.DocTypeId != 2 && t.DocTypeId != 3 && t.DocTypeId != 4)
                .GroupBy(t => t.ChartOfAccountId)
                .ToDictionary(g => g.Key, g => new { Debit = g.Sum(x => x.Debit), Credit = g.Sum(x => x.Credit) });

            var dataList = new List<BalanceSheetViewModel>();

            foreach (var account in accountsQuery)
            {
                // An account's subtree is itself plus every account whose FullPath starts with its
                // own path followed by the separator string. For example, if account A has its own
                // lines debit 100, and its child B has debit 50 and credit 20, then A's row gets
                // debit 150 and credit 20.
                var descendantAccountIds = accountsQuery
                    .Where(a => a.FullPath == account.FullPath || a.FullPath.StartsWith(account.FullPath + ela.jfo.EU()) ||
                                a.AccountId == account.AccountId)
                    .Select(a => a.AccountId)
                    .ToList();

                // The sums are rebuilt per account, so a line is counted again at every ancestor.
                // Each parent's figures therefore cover its whole subtree.
                decimal staticDebit = 0, staticCredit = 0;
                decimal temporaryDebit = 0, temporaryCredit = 0;
                decimal normalDebit = 0, normalCredit = 0;
                decimal mixedDebit = 0, mixedCredit = 0;

                foreach (var accountId in descendantAccountIds)
                {
                    if (staticTransactions.TryGetValue(accountId, out var staticTrans))
                    {
                        staticDebit += staticTrans.Debit;
                        staticCredit += staticTrans.Credit;
                    }

                    if (temporaryTransactions.TryGetValue(accountId, out var tempTrans))
                    {
                        temporaryDebit += tempTrans.Debit;
                        temporaryCredit += tempTrans.Credit;
                    }

                    if (normalTransactions.TryGetValue(accountId, out var normTrans))
                    {
                        normalDebit += normTrans.Debit;
                        normalCredit += normTrans.Credit;
                    }

                    if (mixedTransactions.TryGetValue(accountId, out var mixTrans))
                    {
                        mixedDebit += mixTrans.Debit;
                        mixedCredit += mixTrans.Credit;
                    }
                }

                // Accounts whose eight sums are all zero are dropped, whatever their level.
                if (staticDebit == 0 && staticCredit == 0 &&
                    temporaryDebit == 0 && temporaryCredit == 0 &&
                    normalDebit == 0 && normalCredit == 0 &&
                    mixedDebit == 0 && mixedCredit == 0)
                {
                    continue;
                }

                // The level filter comes after summing, so a kept account still carries its deeper
                // children's movement.
                if (maxLevel.HasValue && maxLevel.Value > 0)
                {
                    if (account.Level != maxLevel.Value)
                        continue;
                }

                // The groups map to fields this way: id 2 to Opening, id 3 to Closing, id 4 to
                // Final, and all other ids to Current.
                dataList.Add(new BalanceSheetViewModel
                {
                    AccountId = account.AccountId,
                    Code = account.Code ?? string.Empty,
                    Name = account.Name ?? string.Empty,
                    Level = account.Level,
                    FullPath = account.FullPath,
                    HasChildren = account.HasChildren,
                    SheetType = account.BalanceSheetType.HasValue ? (AppEnums.BalanceSheetType)account.BalanceSheetType.Value : null,
                    OpeningDebit = staticDebit,
                    OpeningCredit = staticCredit,
                    CurrentDebit = normalDebit,
                    CurrentCredit = normalCredit,
                    ClosingDebit = temporaryDebit,
                    ClosingCredit = temporaryCredit,
                    FinalDebit = mixedDebit,
                    FinalCredit = mixedCredit,
                    RowType = RowType.Normal
                });
            }

            return dataList;
        }

        /// <summary>
        /// Turns each row's debit and credit sums into a signed balance and a side label. It
        /// returns new objects, so the input rows are left unchanged.
        /// </summary>
        private List<BalanceSheetViewModel> CalculateBalances(List<BalanceSheetViewModel> items)
        {
            var result = new List<BalanceSheetViewModel>();

            foreach (var item in items)
            {
                decimal totalDebit = 0;
                decimal totalCredit = 0;

                // Opening, Closing and Final totals enter only when their flag is on. Current
                // totals are always included.
                if (_showOpening)
                {
                    totalDebit += item.OpeningDebit;
                    totalCredit += item.OpeningCredit;
                }

                totalDebit += item.CurrentDebit;
                totalCredit += item.CurrentCredit;

                if (_showClosing)
                {
                    totalDebit += item.ClosingDebit;
                    totalCredit += item.ClosingCredit;
                }

                if (_showFinal)
                {
                    totalDebit += item.FinalDebit;
                    totalCredit += item.FinalCredit;
                }

                decimal balance;
                string balanceType;

                // Asset rows use debit minus credit, and every other row, including those with a
                // null sheet type, uses credit minus debit. An asset with debit 500 and credit 200
                // gives 300 labelled ela.jfo.b(). With credit 700 instead, it gives -200 labelled
                // ela.jfo.C(). A zero result drops the row.
                if (item.SheetType == AppEnums.BalanceSheetType.Asset)
                {
                    balance = totalDebit - totalCredit;
                    if (balance > 0)
                        balanceType = ela.jfo.b();
                    else if (balance < 0)
                        balanceType = ela.jfo.C();
                    else
                        continue;
                }
                else
                {
                    balance = totalCredit - totalDebit;
                    if (balance > 0)
                        balanceType = ela.jfo.C();
                    else if (balance < 0)
                        balanceType = ela.jfo.b();
                    else
                        continue;
                }

                // The new row carries only identity fields and the balance. Its debit and credit
                // fields keep their defaults.
                result.Add(new BalanceSheetViewModel
                {
                    AccountId = item.AccountId,
                    Code = item.Code,
                    Name = item.Name,
                    Level = item.Level,
                    FullPath = item.FullPath,
                    HasChildren = item.HasChildren,
                    SheetType = item.SheetType,
                    Balance = balance,
                    BalanceType = balanceType,
                    RowType = RowType.Normal
                });
            }

            return result;
        }

        /// <summary>
        /// data is the level-filtered balance list that becomes the visible rows, and dataBalance
        /// is the unfiltered one. The rows of data are changed in place, so the same objects end up
        /// in the result.
        /// </summary>
        private List<BalanceSheetViewModel> BuildHierarchicalData(List<BalanceSheetViewModel> data,List<BalanceSheetViewModel> dataBalance)
        {
            var ResultData = new List<BalanceSheetViewModel>();
            if (!data.Any()) 
                return ResultData;
            // The roots are the rows at the smallest level present. When a level is selected,
            // every row shares that level, so all of them are roots and none has children in data.
            var distinctLevels = data.Select(d => d.Level).Distinct().OrderBy(x => x).ToList();
            var minLevel = distinctLevels.Min();
            
            var mainAccounts = data
                .Where(d => d.Level == minLevel)
                .OrderBy(d => d.Code, new DashSeparatedNumberComparer())
                .ToList();

            if (!mainAccounts.Any())
            {
                 mainAccounts = data
                    .Where(d => d.Level == 1)
                    .OrderBy(d => d.Code, new DashSeparatedNumberComparer())
                    .ToList();
            }

            // Roots are split by sheet type. A root with a null type lands in no section and is
            // not shown.
            var assetAccounts = mainAccounts.Where(d=>d.SheetType==AppEnums.BalanceSheetType.Asset)
                .ToList();
            var liabilityAccounts = mainAccounts.Where(d=>d.SheetType==AppEnums.BalanceSheetType.Liability)
                .ToList();
            var equityAccounts = mainAccounts.Where(d=>d.SheetType==AppEnums.BalanceSheetType.Equity)
                .ToList();

            // Sections are always added in this order. Each adds its accounts, then a summary row,
            // then a separator, and an empty section adds nothing.
            AddSection(assetAccounts, ela.jfo.axj(), AppEnums.BalanceSheetType.Asset);
            AddSection(liabilityAccounts, ela.jfo.axK(), AppEnums.BalanceSheetType.Liability);
            AddSection(equityAccounts, ela.jfo.axk(), AppEnums.BalanceSheetType.Equity);

            // The final row's totals come from the level-1 accounts of the unfiltered list, so
            // they do not depend on the selected level.
            var strangeAccounts = dataBalance.Where(d => d.Level == 1).ToList();
            foreach (var sa in strangeAccounts)
            {
                // Recomputes each level-1 account's balance from its children in dataBalance,
                // changing those objects in place.
                CalculateAggregatedBalance(sa, dataBalance);
            }

            decimal totalAssets = strangeAccounts.Where(d=>d.SheetType== AppEnums.BalanceSheetType.Asset).Sum(d=>d.Balance);
            decimal totalLiabilities = strangeAccounts.Where(d=>d.SheetType== AppEnums.BalanceSheetType.Liability).Sum(d=>d.Balance);
            decimal totalEquity = strangeAccounts.Where(d=>d.SheetType== AppEnums.BalanceSheetType.Equity).Sum(d=>d.Balance);
            
            decimal totalLiabilitiesAndEquity = totalLiabilities + totalEquity;
            // Totals within 0.01 count as balanced, which chooses the label below.
            var isBalanced = Math.Abs(totalAssets - totalLiabilitiesAndEquity)<0.01m;

            // The final row has Level 0, no sheet type and AccountId left unset. Its Balance is
            // the absolute gap: assets 1000, liabilities 600 and equity 395 give 5, labelled as
            // not balanced.
            ResultData.Add(new BalanceSheetViewModel
            {
                Code = ela.jfo.Z(),
                Name = ela.jfo.axL() +
                       Math.Abs(totalAssets).ToString(ela.jfo.hK()) +
                       ela.jfo.axl() +
                       Math.Abs(totalLiabilitiesAndEquity).ToString(ela.jfo.hK()),
                Balance = Math.Abs(totalAssets - totalLiabilitiesAndEquity)  ,
                BalanceType = isBalanced ? ela.jfo.axm() : ela.jfo.axM(),
                SheetType = null,
                Level = 0,
                RowType = RowType.FinalBalance
            });

            // The local functions below capture data, dataBalance and ResultData.
            return ResultData;
            
            // Appends one section. For each root it sets the balance and its side label, adds the
            // root followed by its subtree depth-first, and adds to a signed running total for the
            // summary row.
            void AddSection(List<BalanceSheetViewModel> accounts, string sectionTitle, AppEnums.BalanceSheetType sheetType)
            {
                if (!accounts.Any()) return;


                decimal sectionTotal = 0;

                foreach (var account in accounts)
                {
                    // A root with children in data takes the sum of its leaf balances. If that sum
                    // is zero, the balance comes from the same path in dataBalance, rolled up from
                    // that list's children. If no such path exists, the root keeps its own
                    // balance.
                    var aggregatedBalance = CalculateChildrenBalance(account);
                    if (aggregatedBalance != 0)
                    {
                        account.Balance = aggregatedBalance;
                    }
                    else
                    {
                        var matchingOpeningAccount = dataBalance.FirstOrDefault(d => d.FullPath == account.FullPath);
                        if (matchingOpeningAccount != null)
                        {
                            CalculateAggregatedBalance(matchingOpeningAccount, dataBalance);
                            account.Balance = matchingOpeningAccount.Balance;
                        }
                    }

                    // The label follows the sign. Zero counts as the normal side: debit-side label
                    // for assets, credit-side label for liabilities and equity.
                    account.BalanceType = account.SheetType switch
                    {
                        AppEnums.BalanceSheetType.Asset => account.Balance >= 0 ? ela.jfo.b() : ela.jfo.C(),
                        AppEnums.BalanceSheetType.Liability => account.Balance >= 0 ? ela.jfo.C() : ela.jfo.b(),
                        AppEnums.BalanceSheetType.Equity => account.Balance >= 0 ? ela.jfo.C() : ela.jfo.b(),
                        _ => ela.jfo.Y()
                    };

                    // The parent is added before its children, which gives depth-first order in
                    // the grid.
                    ResultData.Add(account);
                    AddChildrenRecursive(account);

                    sectionTotal += account.Balance;
                }

                // The summary shows the absolute section total. Its label is chosen from the sign,
                // and Level 1 is set without an IndentLevel.
                ResultData.Add(new BalanceSheetViewModel
                {
                    Code = ela.jfo.aYM(),
                    Name = ela.jfo.bpu() + sectionTitle + ela.jfo.GZ() +
                           Math.Abs(sectionTotal).ToString(ela.jfo.hK()),
                    Balance = Math.Abs(sectionTotal),
                    BalanceType = sheetType switch
                    {
                        AppEnums.BalanceSheetType.Asset => sectionTotal >= 0 ? ela.jfo.b() : ela.jfo.C(),
                        AppEnums.BalanceSheetType.Liability => sectionTotal >= 0 ? ela.jfo.C() : ela.jfo.b(),
                        AppEnums.BalanceSheetType.Equity => sectionTotal >= 0 ? ela.jfo.C() : ela.jfo.b(),
                        _ => ela.jfo.Y()
                    },
                    SheetType = sheetType,
                    Level = 1,
                    RowType = RowType.Summary
                });

                // A separator row follows each non-empty section.
                ResultData.Add(CreateEmptyRow());
            }

            // Returns only direct children found in data: the path must start with the parent's
            // path plus the separator, and the level must be exactly one higher. A parent with an
            // empty path has no children.
            List<BalanceSheetViewModel> GetChildren(BalanceSheetViewModel parent)
            {
                if (string.IsNullOrEmpty(parent.FullPath))
                    return new List<BalanceSheetViewModel>();

                return data
                    .Where(d => d.FullPath != null && d.FullPath.StartsWith(parent.FullPath + ela.jfo.EU()) && d.Level == parent.Level + 1)
                    .OrderBy(d => d.Code, new DashSeparatedNumberComparer())
                    .ToList();
            }

            // Walks the subtree depth-first. Each child's indent is its level minus one, so a
            // level-3 account is drawn with 8 leading spaces. Roots are not touched here.
            void AddChildrenRecursive(BalanceSheetViewModel parent)
            {
                var children = GetChildren(parent);

                foreach (var child in children)
                {
                    child.IndentLevel = child.Level - 1;
                    ResultData.Add(child);

                    AddChildrenRecursive(child);
                }
            }

            // A leaf returns its own balance. Otherwise the result is the sum over its children
            // and the parent's own balance is ignored: a parent at 100 with leaf children at 30
            // and 50 yields 80. Nothing is changed.
            decimal CalculateChildrenBalance(BalanceSheetViewModel account)
            {
                var children = GetChildren(account);

                if (!children.Any())
                    return account.Balance;

                decimal totalBalance = 0;
                foreach (var child in children)
                {
                    totalBalance += CalculateChildrenBalance(child);
                }

                return totalBalance;
            }

            // Works like CalculateChildrenBalance but over the given list, and it writes the
            // rolled-up balance and a new label back onto every inner node it visits.
            decimal CalculateAggregatedBalance(BalanceSheetViewModel account, List<BalanceSheetViewModel> openingData)
            {
                if (string.IsNullOrEmpty(account.FullPath))
                    return account.Balance;

                var children = openingData
                    .Where(d => d.FullPath != null && d.FullPath.StartsWith(account.FullPath + ela.jfo.EU()) && d.Level == account.Level + 1)
                    .OrderBy(d => d.Code, new DashSeparatedNumberComparer())
                    .ToList();

                if (!children.Any())
                    return account.Balance;

                decimal totalBalance = 0;
                foreach (var child in children)
                {
                    var childBalance = CalculateAggregatedBalance(child, openingData);
                    totalBalance += childBalance;
                }

                account.Balance = totalBalance;

                account.BalanceType = account.SheetType switch
                {
                    AppEnums.BalanceSheetType.Asset => totalBalance >= 0 ? ela.jfo.b() : ela.jfo.C(),
                    AppEnums.BalanceSheetType.Liability => totalBalance >= 0 ? ela.jfo.C() : ela.jfo.b(),
                    AppEnums.BalanceSheetType.Equity => totalBalance >= 0 ? ela.jfo.C() : ela.jfo.b(),
                    _ => ela.jfo.Y()
                };

                return totalBalance;
            }
        }

        /// <summary>
        /// Separator rows use Level 1 and the Separator row type, which RowPrePaint paints grey.
        /// </summary>
        private BalanceSheetViewModel CreateEmptyRow()
        {

            return new BalanceSheetViewModel
            {
                Code = ela.jfo.Y(),
                Name = ela.jfo.axN(),
                Balance = 0,
                BalanceType = ela.jfo.Y(),
                SheetType = null,
                Level = 1, 
                RowType = RowType.Separator
            };
        }

        /// <summary>
        /// Each bound is parsed on its own, so one bad box only removes that bound.
        /// </summary>
        private (DateTime? fromGreg, DateTime? toGreg) GetDateRangeAsGregorian()
        {
            DateTime? fromGreg = null;
            DateTime? toGreg = null;

            if (DateTimeHelper.TryParsePersianDateToGregorian(_toolbar.TxtFromDate.Text, out var fromDateTime))
                fromGreg = fromDateTime;

            if (DateTimeHelper.TryParsePersianDateToGregorian(_toolbar.TxtToDate.Text, out var toDateTime))
                toGreg = toDateTime;

            return (fromGreg, toGreg);
        }

        /// <summary>
        /// Returns null when nothing is selected or the "all levels" entry is chosen. Otherwise it
        /// returns the number captured by the regex.
        /// </summary>
        private int? GetSelectedLevel()
        {
            if (_toolbar.CmbLevel.SelectedItem == null)
                return null;

            string selectedText = _toolbar.CmbLevel.SelectedItem.ToString();

            if (selectedText == ela.jfo.aXM())
                return null;

            var match = System.Text.RegularExpressions.Regex.Match(selectedText, ela.jfo.aXp());
            if (match.Success && int.TryParse(match.Groups[1].Value, out int level))
                return level;

            return null;
        }

        /// <summary>
        /// Writes a one-line summary to the status label: row count, the three totals, balance
        /// status, date range, level and hidden components.
        /// </summary>
        private void UpdateStatusLabel(List<BalanceSheetViewModel> data, DateTime? dateFromGreg, DateTime? dateToGreg,int? selectedLevel)
        {
            // Totals come from displayed normal rows with IndentLevel 0, which are the section
            // roots after AddSection's recalculation, not from the unfiltered figures used by the
            // final row.
            decimal totalAssets = data.Where(x=>x.RowType == RowType.Normal && x.IndentLevel == 0 && x.SheetType== AppEnums.BalanceSheetType.Asset).Sum(x  => x.Balance);
            decimal totalLiabilities = data.Where(x=>x.RowType == RowType.Normal && x.IndentLevel == 0 && x.SheetType== AppEnums.BalanceSheetType.Liability).Sum(x  => x.Balance);
            decimal totalEquity = data.Where(x=>x.RowType == RowType.Normal && x.IndentLevel == 0 && x.SheetType== AppEnums.BalanceSheetType.Equity).Sum(x  => x.Balance);
            decimal totalLiabilitiesAndEquity = totalLiabilities + totalEquity;

            // The date text depends on which bounds parsed: both, from-only or to-only, and it
            // stays empty when neither did.
            string dateRangeText = ela.jfo.Y();
            if (dateFromGreg.HasValue && dateToGreg.HasValue)
            {
                dateRangeText =
                    ela.jfo.aXv() + dateFromGreg.ToPersianDate() + ela.jfo.aIE() + dateToGreg.ToPersianDate();
            }
            else if (dateFromGreg.HasValue)
            {
                dateRangeText = ela.jfo.aXv() + dateFromGreg.ToPersianDate();
            }
            else if (dateToGreg.HasValue)
            {
                dateRangeText = ela.jfo.aXW() + dateToGreg.ToPersianDate();
            }

            // A positive level shows that level's description, and anything else shows the
            // all-levels text.
            string levelText = selectedLevel.HasValue && selectedLevel.Value > 0 
                ? ela.jfo.gt() + AppEnumHelper.GetDescription<AppEnums.AccountLevel>(selectedLevel.Value) 
                : ela.jfo.aXX();

            // A note is appended for each component whose checkbox is off.
            string visibilityText = ela.jfo.Y();
            if (!_showOpening) visibilityText += ela.jfo.axn();
            if (!_showClosing) visibilityText += ela.jfo.axO();
            if (!_showFinal) visibilityText += ela.jfo.axo();

            // This comparison is exact, unlike the 0.01 tolerance used for the final row.
            string balanceStatus = totalAssets != totalLiabilitiesAndEquity
                ? ela.jfo.axP() + Math.Abs(totalAssets - totalLiabilitiesAndEquity).ToString(ela.jfo.hK()) + ela.jfo.gE()
                : ela.jfo.axp();

            _toolbar.LblStatus.Text = ela.jfo.aAE() + data.Count +
                             ela.jfo.gt() + ela.jfo.axQ() +
                             totalAssets.ToString(ela.jfo.hK()) +
                             ela.jfo.gt() + ela.jfo.axq() +
                             totalLiabilities.ToString(ela.jfo.hK()) +
                             ela.jfo.gt() + ela.jfo.axR() +
                             totalEquity.ToString(ela.jfo.hK()) +
                             ela.jfo.gt() + ela.jfo.axr()  +
                             balanceStatus +
                             ela.jfo.Z() + dateRangeText  +
                             levelText + visibilityText;
        }
        
        /// <summary>
        /// Changing the level just reloads, and the new level is read inside LoadDataAsync.
        /// </summary>
        private async Task LevelChangedAsync()
        {
            await LoadDataAsync();
        }

        /// <summary>
        /// Cancels any running load, waits 300 ms, then filters _dataList in memory without
        /// touching the database.
        /// </summary>
        private async Task LiveSearchChangedAsync()
        {
            try
            {
                var cts = _cancellationTokenSource;
                if (cts != null && !cts.IsCancellationRequested)
                {
                    try { cts.Cancel(); }
                    catch (ObjectDisposedException) { }
                }

                await Task.Delay(300);

                var searchText = _toolbar.TxtLiveSearch.Text.Trim();

                // Empty search text rebinds the full last-loaded list.
                if (string.IsNullOrWhiteSpace(searchText))
                {
                    if (!IsDisposed)
                    {
                        _bindingSource.DataSource = _dataList;
                        _bindingSource.ResetBindings(false); 
                    }

                    return;
                }

                // Matching is case-insensitive on code, name and balance label, so summary and
                // separator rows can also match.
                var filteredData = _dataList.Where(x =>
                    (x.Code != null && x.Code.Contains(searchText, StringComparison.OrdinalIgnoreCase)) ||
                    (x.Name != null && x.Name.Contains(searchText, StringComparison.OrdinalIgnoreCase)) ||
                    x.BalanceType.Contains(searchText, StringComparison.OrdinalIgnoreCase)
                ).ToList();

                if (!IsDisposed)
                {
                    // The filtered rows are bound through a new BindingList, leaving _dataList
                    // intact for later searches.
                    _bindingSource.DataSource = new BindingList<BalanceSheetViewModel>(filteredData);
                    _bindingSource.ResetBindings(false); 
                }
            }
            catch (Exception ex)
            {
              
            }
        }

        private async Task RefreshClickedAsync()
        {
            // The search text is cleared before reloading, so the new result is shown unfiltered.
            _toolbar.TxtLiveSearch.Clear();
            await LoadDataAsync();
        }

        private async Task AccountTurnoverClickedAsync()
        {
            // Summary, separator and final rows have AccountId 0 and are skipped.
            if (dataGridView1.CurrentRow != null)
            {
                var model = dataGridView1.CurrentRow.DataBoundItem as BalanceSheetViewModel;
                if (model != null && model.AccountId != 0)
                {
                    // تاریخ‌های فعلی فیلتر را دریافت می‌کنیم
                    var (dateFrom, dateTo) = GetDateRangeAsGregorian();

                    // فرم گردش حساب را باز می‌کنیم
                    var form = FormFactory.CreateAccountTurnoverForm(model.AccountId, dateFrom, dateTo);
                    // The turnover form opens non-modally, so this report stays usable.
                    form.Show();
                }
            }
        }

        private void toPDFToolStripMenuItem_Click(object? sender, EventArgs e)
        {
            try
            {
                // QuestPDF requires a license type to be set before it generates a document.
                QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Community;
                QuestPdfExportHelper.ExportToPdf(dataGridView1, ela.jfo.axS()); // hasRtl: false - the helper follows the grid's RightToLeft
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(ela.jfo.Ym() + ex.Message);
            }
        }

        private void toExcelToolStripMenuItem_Click(object? sender, EventArgs e)
        {
            try
            {
                // An empty grid gets a warning instead of an export.
                if (dataGridView1.Rows.Count == 0)
                {
                    CustomMessageBox.Show(ela.jfo.sJ(), ela.jfo.sj(), MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                // The file name is today's Persian date with its separator replaced, plus a
                // suffix. The extension is appended separately for the path argument.
                string fileName =
                    DateTimeHelper.GetCurrentPersianDate().Replace(ela.jfo.EU(), ela.jfo.gb()).Trim() + ela.jfo.axs();

                ExcelExportHelper.ExportToExcel(dataGridView1, fileName + ela.jfo.hX(), fileName);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show(ela.jfo.sh() + ex.Message, ela.jfo.Fu(), MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// After a date is picked, the callback writes it into the box and reloads. The to-date
        /// handler below works the same way.
        /// </summary>
        private void fromBTN_Click(object? s, EventArgs e)
        {
            string text = _toolbar.TxtFromDate.Text;
            FrmPersianDatePicker.ShowDatePicker(
                _toolbar.TxtFromDate, t => { _toolbar.TxtFromDate.Text = t; EventHandlerExtensions.RunSafe(LoadDataAsync, ela.jfo.axV()); }, this, true, 10, text, FrmPersianDatePicker.DatePickerMode.Default);
        }

        private void toBTN_Click(object? s, EventArgs e)
        {
            string text = _toolbar.TxtToDate.Text;

            FrmPersianDatePicker.ShowDatePicker(
                _toolbar.TxtToDate, t => { _toolbar.TxtToDate.Text = t; EventHandlerExtensions.RunSafe(LoadDataAsync, ela.jfo.axV()); }, this, true, 10, text, FrmPersianDatePicker.DatePickerMode.Default);
        }



        /// <summary>
        /// Cancels any load still running and releases the token source. Setting it to null is safe
        /// because LoadDataAsync accesses it with null-conditional calls.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                _cancellationTokenSource?.Cancel();
                _cancellationTokenSource?.Dispose();
                _cancellationTokenSource = null;
            }
            catch
            {
              
            }

            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid and toolbar layout. The Fill-docked grid is added before the Top-docked
        /// toolbar, so the toolbar takes its strip and the grid fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle columnHeadersCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeadersCellStyle = new DataGridViewCellStyle();
            dataGridView1 = new DataGridViewTotals();
            _toolbar = new BaseToolbar();
            ((ISupportInitialize)dataGridView1).BeginInit();
            SuspendLayout();

            dataGridView1.AllowUserToOrderColumns = true;
            dataGridView1.BackgroundColor = Color.FromArgb(127, 179, 201);
            dataGridView1.BorderStyle = BorderStyle.None;
            columnHeadersCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            columnHeadersCellStyle.BackColor = Color.FromArgb(32, 81, 90);
            columnHeadersCellStyle.Font = new Font(ela.jfo.cX(), 10F, FontStyle.Bold);
            columnHeadersCellStyle.ForeColor = Color.White;
            columnHeadersCellStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersCellStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersCellStyle.WrapMode = DataGridViewTriState.True;
            dataGridView1.ColumnHeadersDefaultCellStyle = columnHeadersCellStyle;
            dataGridView1.ColumnHeadersHeight = 32;
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = Color.FromArgb(232, 240, 242);
            defaultCellStyle.Font = new Font(ela.jfo.aq(), 9.2F);
            defaultCellStyle.ForeColor = Color.FromArgb(26, 46, 53);
            defaultCellStyle.SelectionBackColor = Color.SteelBlue;
            defaultCellStyle.SelectionForeColor = Color.White;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            dataGridView1.DefaultCellStyle = defaultCellStyle;
            dataGridView1.Dock = DockStyle.Fill;
            dataGridView1.EnableHeadersVisualStyles = false;
            dataGridView1.Font = new Font(ela.jfo.aq(), 9.2F);
            dataGridView1.Location = new Point(0, 30);
            dataGridView1.Name = ela.jfo.aia();
            dataGridView1.RightToLeft = RightToLeft.Yes;
            rowHeadersCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeadersCellStyle.BackColor = Color.FromArgb(32, 81, 90);
            rowHeadersCellStyle.Font = new Font(ela.jfo.aq(), 9.2F);
            rowHeadersCellStyle.ForeColor = Color.White;
            rowHeadersCellStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeadersCellStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeadersCellStyle.WrapMode = DataGridViewTriState.True;
            dataGridView1.RowHeadersDefaultCellStyle = rowHeadersCellStyle;
            dataGridView1.RowHeadersWidth = 20;
            dataGridView1.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridView1.Size = new Size(900, 470);
            dataGridView1.TabIndex = 33;
            dataGridView1.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            dataGridView1.TotalRowFont = new Font(ela.jfo.aq(), 9.2F);
            dataGridView1.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            dataGridView1.TotalRowHeight = 25;

            _toolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _toolbar.BackColor = Color.FromArgb(232, 240, 242);
            _toolbar.Dock = DockStyle.Top;
            _toolbar.Font = new Font(ela.jfo.aq(), 9.2F);
            _toolbar.ForeColor = Color.FromArgb(26, 46, 53);
            _toolbar.Location = new Point(0, 0);
            _toolbar.Margin = new Padding(0);
            _toolbar.MinimumSize = new Size(310, 24);
            _toolbar.Name = ela.jfo.YO();
            _toolbar.Size = new Size(900, 30);
            _toolbar.TabIndex = 34;

            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(900, 500);
            Controls.Add(dataGridView1);
            Controls.Add(_toolbar);
            Font = new Font(ela.jfo.aq(), 9.2F, FontStyle.Regular, GraphicsUnit.Point, 178);
            MinimumFormSize = new Size(900, 500);
            MinimumSize = new Size(900, 500);
            Name = ela.jfo.axT();
            Text = ela.jfo.axS();
            ((ISupportInitialize)dataGridView1).EndInit();
            ResumeLayout(false);
        }
    }
}
