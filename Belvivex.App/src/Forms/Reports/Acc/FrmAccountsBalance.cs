/*
 * Builds and shows an account-balance report over the chart of accounts for a date range, either
 * as one balance or split into date periods, and offers drill-down, live filtering and PDF and
 * Excel export. The toolbar's date fields and combo boxes feed LoadData, which loads accounts and
 * posted document lines, works out an opening balance per account and fills an account tree once
 * per period bucket. Each bucket's rows are flattened into _items, which the grid shows through
 * _bindingSource. Live search rebinds to a filtered copy and leaves _items intact. _searchCts is
 * shared by successive loads and by form closing, so a new load or closing cancels the one already
 * running.
 */
using ClosedXML.Excel;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using QuestPDF.Infrastructure;
using System.ComponentModel;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Reports.Acc;

public class FrmAccountsBalance : BaseForm
{
    private readonly IDbContextFactory<DBContext> _contextFactory;
    private readonly IReportService _reportService;
    /// <summary>
    /// Holds the full, unfiltered result of the last load; live search binds to filtered copies so
    /// that clearing the search can restore this list.
    /// </summary>
    private SortableBindingList<AccountBalanceViewModel> _items;
    /// <summary>
    /// The grid is bound to this source rather than to a list, so LoadData and live search can swap
    /// the underlying list without rebinding the grid.
    /// </summary>
    private BindingSource _bindingSource;
    /// <summary>
    /// Token source of the load in progress, replaced on every LoadData call and cancelled when the
    /// form closes.
    /// </summary>
    private CancellationTokenSource? _searchCts;



    private IContainer components;

    private Belvivex.App.Controls.DataGridViewTotals _dgv;
    private Belvivex.App.Controls.BaseToolbar _toolbar;

    // ── سازنده ──
    public FrmAccountsBalance(
        IDbContextFactory<DBContext> dbContextFactory,
        IReportService reportService)
    {
        InitializeComponent();

        _contextFactory = dbContextFactory;
        _reportService = reportService;
        _items = new SortableBindingList<AccountBalanceViewModel>();
        _bindingSource = new BindingSource { DataSource = _items };

        // Toolbar wiring, permissions and combo contents are set up here, before Load fires and
        // the grid is configured.
        this.RunWithHiddenLoading(InitializeFormAsync);
        Load += FrmAccountsBalance_Load;
    }

    private void FrmAccountsBalance_Load(object? sender, EventArgs e)
    {
        try
        {
            SetupDataGridView();

            // The load is started without awaiting, so the Load handler returns at once; RunSafe
            // wraps the task.
            _ = EventHandlerExtensions.RunSafe(LoadData);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            if (!IsDisposed)
            {
                CustomMessageBox.Show(SR.Err_Msg_Load_Data + ex.Message, SR.Error_MSG_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    // ── Initialize ──
    private async Task InitializeFormAsync()
    {
        Text = SR.FrmAccountsBalance_Title;
        await InitializeToolbarAsync();
        SetupPermissions();
        SetupLevelComboBox();
        SetupDatePeriodComboBox();
    }

    private void SetupPermissions()
    {
        // The PDF button's permission key is the print prefix plus this form's class name; the
        // Excel button's key is the export menu ID plus ".GridExcel".
        _toolbar.BtnToPDF.Visible = PermissionService.Check(SR.PrintPrefix + nameof(FrmAccountsBalance));
        _toolbar.BtnToExcel.Visible = PermissionService.Check(SR.ID_Acc_ExportMenu + ".GridExcel");
    }

    private async Task InitializeToolbarAsync()
    {
        _toolbar.FromDateClicked += (s, e) => ShowFromDatePicker();
        _toolbar.ToDateClicked += (s, e) => ShowToDatePicker();

        // Each toolbar event that reloads or searches runs through RunSafe as a discarded task, so
        // the handler doesn't block the UI thread.
        _toolbar.LiveSearchChanged += (s, e) => _ = EventHandlerExtensions.RunSafe(OnLiveSearchChangedAsync);
        _toolbar.RefreshClicked += (s, e) => _ = EventHandlerExtensions.RunSafe(OnClickBtnRefreshAsync);
        _toolbar.AccountTurnoverClicked += (s, e) => _ = EventHandlerExtensions.RunSafe(OnAccountTurnoverClickAsync);
        _toolbar.ToPDFClicked += (s, e) => OnClickBtnExportPdf();
        _toolbar.ToExcelClicked += (s, e) => OnClickBtnExportExcel();
        _toolbar.ExitClicked += (s, e) => Close();
        _toolbar.CmbLevelIndexChanged += (s, e) => _ = EventHandlerExtensions.RunSafe(OnCmbLevelIndexChangedAsync);
        _toolbar.CmbLevel.Width = 130; // عرض کمتر برای نمایش درست

        _toolbar.CmbDatePeriodIndexChanged += (s, e) => _ = EventHandlerExtensions.RunSafe(OnCmbDatePeriodIndexChangedAsync);

        // Person and floating-account selection are hidden because this report takes no person or
        // floating-account filter.
        _toolbar.BtnSelectPerson.Visible = false;
        _toolbar.TxtSelectedFloatAccountName.Visible = false;


        await _toolbar.AutoHideUnusedButtonsAsync();
        // The default range is the session's fiscal year, written as Persian dates that
        // GetSelectedDates parses back.
        _toolbar.TxtFromDate.Text = DateTimeHelper.ToPersianDate(Belvivex.App.Dtos.Session.Current.FiscalYearStartDate);
        _toolbar.TxtToDate.Text = DateTimeHelper.ToPersianDate(Belvivex.App.Dtos.Session.Current.FiscalYearEndDate);
        _toolbar.LblStatus.Text = string.Empty;
    }

    private void ShowFromDatePicker()
    {
        string currentFromDate = _toolbar.TxtFromDate.Text;
        // Choosing a date writes it into the text box and reloads at once; the current text is
        // passed as the picker's starting date.
        FrmPersianDatePicker.ShowDatePicker(_toolbar.TxtFromDate, (pd) =>
        {
            _toolbar.TxtFromDate.Text = pd;
            _ = EventHandlerExtensions.RunSafe(LoadData);
        }, this, belowControl: true,
        padding: 10, initialDate: currentFromDate, mode: FrmPersianDatePicker.DatePickerMode.Default);
    }

    private void ShowToDatePicker()
    {
        string currentToDate = _toolbar.TxtToDate.Text;
        FrmPersianDatePicker.ShowDatePicker(_toolbar.TxtToDate, (pd) =>
        {
            _toolbar.TxtToDate.Text = pd;
            _ = EventHandlerExtensions.RunSafe(LoadData);
        }, this, belowControl: true,
        padding: 10, initialDate: currentToDate, mode: FrmPersianDatePicker.DatePickerMode.Default);
    }

    private async Task OnCmbDatePeriodIndexChangedAsync()
    {
        await LoadData();
    }

    private async Task OnCmbLevelIndexChangedAsync()
    {
        await LoadData();
    }

    /// <summary>
    /// Opens the turnover form for the selected grid row with the range currently in the date
    /// boxes; nothing opens if no row is selected or the row's AccountId is 0.
    /// </summary>
    private async Task OnAccountTurnoverClickAsync()
    {
        var currentRow = _dgv.CurrentRow;
        if (currentRow != null)
        {
            var item = currentRow.DataBoundItem as AccountBalanceViewModel;
            if (item != null && item.AccountId != 0)
            {
                // گرفتن بازه زمانی فعلی از UI
                var (fromDate, toDate) = GetSelectedDates();
                var frm = FormFactory.CreateAccountTurnoverForm(item.AccountId, fromDate, toDate);
                frm.Show();
            }
        }
    }

    private void SetupLevelComboBox()
    {
        try
        {
            // Items are rebuilt as one "all accounts" entry followed by one "value - name" entry
            // per level, and GetSelectedLevel relies on that format.
            _toolbar.CmbLevel.Items.Clear();

            // اضافه کردن گزینه "همه سطوح"
            _toolbar.CmbLevel.Items.Add(SR.Label_All_Accounts);

            foreach (var levelItem in AppEnumHelper.GetEnumItems<AppEnums.AccountLevel>())
            {
                int levelValue = (int)levelItem.Value;
                string name = $"{levelValue.ToString()} - {levelItem.Name}";
                _toolbar.CmbLevel.Items.Add(name);
            }

            if (_toolbar.CmbLevel.Items.Count > 0)
            {
                // The default is the first item whose text starts with the center-level label; if
                // none matches, index 0, "all accounts", stays selected.
                int centerLevelIndex = 0;
                for (int i = 0; i < _toolbar.CmbLevel.Items.Count; i++)
                {
                    string? itemText = _toolbar.CmbLevel.Items[i]?.ToString();
                    if (!string.IsNullOrEmpty(itemText) && itemText.StartsWith(SR.Level_CenterLevel))
                    {
                        centerLevelIndex = i;
                        break;
                    }
                }
                _toolbar.CmbLevel.SelectedIndex = centerLevelIndex;
            }
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
        }
    }

    private void SetupDatePeriodComboBox()
    {
        try
        {
            // The item order matters only through the texts, which GetSelectedPeriod matches to
            // period types; index 0, the plain balance, is the default.
            _toolbar.CmbDatePeriod.Items.Clear();
            _toolbar.CmbDatePeriod.Items.Add(SR.Label_Balance);
            _toolbar.CmbDatePeriod.Items.Add(SR.Label_Daily);
            _toolbar.CmbDatePeriod.Items.Add(SR.Label_Monthly);
            _toolbar.CmbDatePeriod.Items.Add(SR.Label_Yearly);
            _toolbar.CmbDatePeriod.SelectedIndex = 0;
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
        }
    }

    // ── تنظیمات جدول ──
    private void SetupDataGridView()
    {
        // تنظیمات جدول
        _dgv.ShowTotals = true;
        // The totals row sums only debit and credit; Balance is not summed there.
        _dgv.ColumnsToSum.AddRange(new[] { nameof(AccountBalanceViewModel.TotalDebit), nameof(AccountBalanceViewModel.TotalCredit) });

        // Columns are built by hand with AutoGenerateColumns off, so only these eight properties
        // appear. The Name column is the third added, which DgvAccountsBalance_CellFormatting
        // depends on.
        _dgv.Columns.Clear();
        _dgv.AutoGenerateColumns = false;
        _dgv.AllowUserToAddRows = false;
        _dgv.ReadOnly = true;
        _dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        _dgv.DataSource = _bindingSource;

        AddColumn(nameof(AccountBalanceViewModel.PeriodLabel), SR.Label_Period, 100);
        AddColumn(nameof(AccountBalanceViewModel.Code), SR.Label_nCode, 120);
        AddColumn(nameof(AccountBalanceViewModel.Name), SR.Label_AccountName, 250);
        AddColumn(nameof(AccountBalanceViewModel.Level), SR.Label_LevelLabel, 50);
        AddMoneyColumn(nameof(AccountBalanceViewModel.TotalDebit), SR.Label_Debit, 130);
        AddMoneyColumn(nameof(AccountBalanceViewModel.TotalCredit), SR.Label_Credit, 130);
        AddMoneyColumn(nameof(AccountBalanceViewModel.Balance), SR.Label_Balance, 130);
        AddColumn(nameof(AccountBalanceViewModel.BalanceType), SR.Label_BalanceType, 80);

        _dgv.CellFormatting += DgvAccountsBalance_CellFormatting;
    }

    private void AddColumn(string name, string header, int width)
    {
        _dgv.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = name,
            DataPropertyName = name,
            HeaderText = header,
            Width = width,
            SortMode = DataGridViewColumnSortMode.Automatic
        });
    }

    /// <summary>
    /// Money columns are formatted with thousands separators and no decimals, so 1234567.8 shows as
    /// "1,234,568".
    /// </summary>
    private void AddMoneyColumn(string name, string header, int width)
    {
        _dgv.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = name,
            DataPropertyName = name,
            HeaderText = header,
            Width = width,
            DefaultCellStyle = new DataGridViewCellStyle
            {
                Format = "#,##0",
                Alignment = DataGridViewContentAlignment.MiddleLeft
            },
            SortMode = DataGridViewColumnSortMode.Automatic
        });
    }


    // ── بارگذاری دوره‌ای / بالانس — بهینه شده با Batch Query ──
    private async Task LoadData()
    {
        // A new load cancels and replaces the previous token source; the earlier load then stops
        // at its next cancellation check or awaited query.
        _searchCts?.Cancel();
        _searchCts?.Dispose();
        _searchCts = new CancellationTokenSource();
        var ct = _searchCts.Token;

        if (!IsDisposed)
        {
            _dgv.Enabled = false;
            // Unbinding empties the grid while loading, and disabling it makes live search return
            // early.
            _bindingSource.DataSource = null;
        }

        try
        {
            var (fromDate, toDate) = GetSelectedDates();
            int? level = GetSelectedLevel();
            var period = GetSelectedPeriod();

            FrmMain.ShowMarqueeProgress(true, SR.Label_LoadingAccountsBalance);

            await using var db = await _contextFactory.CreateDbContextAsync(ct);

            FrmMain.SetProgressStatus(SR.Label_LoadingAccounts);
            ct.ThrowIfCancellationRequested();

            // Only the tree fields are projected, and null codes and names become empty strings so
            // later sorting and searching get no null.
            var accounts = await db.ChartOfAccounts
                .AsNoTracking()
                .Select(a => new AccountTreeNode
                {
                    Id = a.Id,
                    ParentId = a.ParentId,
                    Code = a.Code ?? string.Empty,
                    Name = a.Name ?? string.Empty,
                    Level = a.Level,
                    IsActive = a.IsActive
                })
                .ToListAsync(ct);

            // With no accounts, an empty list is bound and the method returns; the finally block
            // still re-enables the grid.
            if (accounts.Count == 0)
            {
                _items = new SortableBindingList<AccountBalanceViewModel>();
                if (!IsDisposed) _bindingSource.DataSource = _items;
                FrmMain.ShowMarqueeProgress(false, SR.Toast_No_Record_Found);
                return;
            }

            FrmMain.UpdateProgress(10, $"{accounts.Count} {SR.Label_Accounts}");

            var roots = AccountTreeBuilder.Build(accounts);
            var lookup = accounts.ToDictionary(n => n.Id);

            // With no period type, one bucket covers the whole range, and a missing bound becomes
            // DateTime.MinValue or MaxValue, so every loaded line falls into it.
            var periodBuckets = period == AppEnums.DatePeriodType.None
                ? [new PeriodBucket { Label = string.Empty, StartDate = fromDate ?? DateTime.MinValue, EndDate = toDate ?? DateTime.MaxValue, SortOrder = 0 }]
                : BuildPeriodBuckets(fromDate, toDate, period);

            FrmMain.UpdateProgress(20, $"{periodBuckets.Count} {SR.Label_PeriodCount}");

            ct.ThrowIfCancellationRequested();
            FrmMain.SetProgressStatus(SR.Msg_LoadingDocsFloat);
            ct.ThrowIfCancellationRequested();

            // Both date bounds are inclusive and apply only when present, so an unparsed date box
            // means no limit on that side.
            var allDetails = await db.AccDocDetails
                .AsNoTracking()
                .Where(d => (!fromDate.HasValue || d.AccDoc!.DocDate >= fromDate.Value) &&
                            (!toDate.HasValue || d.AccDoc!.DocDate <= toDate.Value))
                .Select(d => new
                {
                    d.ChartOfAccountId,
                    d.Debit,
                    d.Credit,
                    DocDate = d.AccDoc!.DocDate
                })
                .ToListAsync(ct);

            FrmMain.UpdateProgress(60, $"{allDetails.Count} {SR.Label_Records}");
            ct.ThrowIfCancellationRequested();

            // The opening balance is the net debit minus credit of all lines dated strictly before
            // fromDate. Without fromDate the dictionary stays empty and every account opens at
            // zero.
            var openingByAccount = new Dictionary<long, decimal>();
            if (fromDate.HasValue)
            {
                var openingData = await db.AccDocDetails
                    .AsNoTracking()
                    .Where(d => d.AccDoc!.DocDate < fromDate.Value)
                    .GroupBy(d => d.ChartOfAccountId)
                    .Select(g => new { AccountId = g.Key, Balance = g.Sum(d => d.Debit - d.Credit) })
                    .ToListAsync(ct);
                openingByAccount = openingData.ToDictionary(x => x.AccountId, x => x.Balance);
            }

            FrmMain.UpdateProgress(70, SR.Label_ClassifyingRecords);
            ct.ThrowIfCancellationRequested();

            // Lines are grouped by the bucket's SortOrder, and each bucket gets an empty list
            // first so that later lookups by SortOrder always find a list.
            var detailsByPeriod = new Dictionary<long, List<(long AccountId, decimal Debit, decimal Credit)>>();
            foreach (var b in periodBuckets)
                detailsByPeriod[b.SortOrder] = new List<(long, decimal, decimal)>();

            var sortedBuckets = periodBuckets.OrderBy(b => b.StartDate).ToList();
            foreach (var detail in allDetails)
            {
                // A line goes to the first bucket, in StartDate order, whose inclusive range
                // contains its date; a line that matches no bucket is left out of every period.
                var bucket = sortedBuckets.FirstOrDefault(b => detail.DocDate >= b.StartDate && detail.DocDate <= b.EndDate);
                if (bucket != null)
                    detailsByPeriod[bucket.SortOrder].Add((detail.ChartOfAccountId, detail.Debit, detail.Credit));
            }

            var allRows = new List<AccountBalanceViewModel>();
            int totalPeriods = periodBuckets.Count;
            int completedPeriods = 0;

            // This running copy carries each account's balance from one bucket to the next,
            // starting from the pre-range opening balances.
            var runningOpening = new Dictionary<long, decimal>(openingByAccount);

            foreach (var bucket in periodBuckets.OrderBy(b => b.SortOrder))
            {
                ct.ThrowIfCancellationRequested();
                completedPeriods++;

                // Building rows takes the progress bar from 70 to 95 percent; with 4 buckets it
                // reports 76, 82, 88 and 95 using integer division, and Math.Max keeps a zero
                // count from dividing by zero.
                int percent = 70 + (completedPeriods * 25 / Math.Max(totalPeriods, 1));
                string bucketMsg = !string.IsNullOrEmpty(bucket.Label)
                    ? $"{SR.Msg_BuildingReports} {completedPeriods}/{totalPeriods}: {bucket.Label}"
                    : SR.Msg_BuildingReport;
                FrmMain.UpdateProgress(percent, bucketMsg);

                // The tree is reused for every bucket, so its values are cleared before this
                // bucket's opening balances and amounts are loaded.
                AccountTreeBuilder.ResetValues(roots);

                // Opening balances for IDs that aren't in the chart are skipped through the
                // lookup.
                foreach (var kvp in runningOpening)
                    if (lookup.TryGetValue(kvp.Key, out var accNode))
                        accNode.DirectOpeningBalance = kvp.Value;

                var details = detailsByPeriod[bucket.SortOrder];
                foreach (var (accountId, debit, credit) in details)
                {
                    if (lookup.TryGetValue(accountId, out var accNode))
                    {
                        accNode.DirectDebit += debit;
                        accNode.DirectCredit += credit;
                    }
                }

                // Aggregate runs only after every account's own figures for the bucket are set;
                // Flatten then emits rows tagged with the bucket's label and order, limited by the
                // selected level.
                AccountTreeBuilder.Aggregate(roots);

                var flatItems = AccountTreeBuilder.Flatten(roots, bucket.Label, bucket.SortOrder, level);
                allRows.AddRange(flatItems);

                // The bucket's net is rolled into the running balance only after its rows are
                // built. For example, an opening of 100 with debit 50 and credit 20 here gives the
                // next bucket an opening of 130.
                foreach (var (accountId, debit, credit) in details)
                {
                    if (!runningOpening.ContainsKey(accountId))
                        runningOpening[accountId] = 0;
                    runningOpening[accountId] += debit - credit;
                }
            }

            ct.ThrowIfCancellationRequested();
            FrmMain.SetProgressStatus(SR.Label_SortingBalances);

            // Rows are grouped by period and then ordered by code as plain strings, ignoring case,
            // so code "10" sorts before "2".
            var sortedClasses = allRows
                .OrderBy(x => x.PeriodSortOrder)
                .ThenBy(x => x.Code, StringComparer.OrdinalIgnoreCase)
                .ToList();

            _items = new SortableBindingList<AccountBalanceViewModel>(sortedClasses);
            if (!IsDisposed)
            {
                _bindingSource.DataSource = _items;
                _bindingSource.ResetBindings(false);
                // Alternating row colors are applied again after each rebind.
                ThemeManager.SetupAlternatingRows(_dgv, CurrentTheme);
                _dgv.ClearSelection();
            }
            UpdateStatusMessage(sortedClasses, fromDate, toDate, level, period);

            bool searchVisible = false;
            FrmMain.ShowMarqueeProgress(searchVisible, string.Format(SR.Msg_AllRecordsAccounts, sortedClasses.Count));
        }
        catch (OperationCanceledException)
        {
            // A cancelled load only updates the progress status; the load that cancelled it binds
            // its own results.
            FrmMain.ShowMarqueeProgress(false, SR.Cancelled_Title);
        }
        catch (Exception ex)
        {
            FrmMain.ShowMarqueeProgress(false,SR.Msg_ErrorBalance);
            AppLogger.LogError(ex);
            if (!IsDisposed)
            {
                CustomMessageBox.Show(SR.Msg_ErrorLoadBalance + ex.Message, SR.Error_MSG_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        finally
        {
            if (!IsDisposed) _dgv.Enabled = true;
        }
    }

    /// <summary>
    /// Builds the range part of the status text from whichever bounds are present; with neither
    /// bound it adds nothing.
    /// </summary>
    private string BuildRangeText(DateTime? fromDate, DateTime? toDate)
    {
        if (fromDate.HasValue && toDate.HasValue)
            return $" {SR.Label_RangeLabel}{DateTimeHelper.ToPersianDate(fromDate.Value)}{SR.Label_RangeUntil}{DateTimeHelper.ToPersianDate(toDate.Value)}";
        if (fromDate.HasValue)
            return $" {SR.Label_RangeLabel}{DateTimeHelper.ToPersianDate(fromDate.Value)}";
        if (toDate.HasValue)
            return $" {SR.Label_RangeUntil}{DateTimeHelper.ToPersianDate(toDate.Value)}";
        return string.Empty;
    }

    /// <summary>
    /// In a period view the period name is shown instead of the level; with no level, or level 0,
    /// the "all levels" label is used.
    /// </summary>
    private string BuildLevelText(int? level, AppEnums.DatePeriodType period)
    {
        if (period != AppEnums.DatePeriodType.None)
        {
            return $" · {GetPeriodDisplayName(period)}{SR.Label_BasedView}";
        }

        if (level.HasValue && level.Value > 0)
            return $" · {GetLevelDisplayName(level.Value)}";

        return SR.Label_AllLevels;
    }

    // ── گرفتن بازه — رشته‌محور ──
    private (DateTime? fromDate, DateTime? toDate) GetSelectedDates()
    {
        DateTime? fromDate = null;
        if (_toolbar.TxtFromDate.Text.TryParsePersianDateToGregorian(out var parsedFromDate)) fromDate = parsedFromDate;

        DateTime? toDate = null;
        if (_toolbar.TxtToDate.Text.TryParsePersianDateToGregorian(out var parsedToDate)) toDate = parsedToDate;
        return (fromDate, toDate);
    }

    // ── سطح — رشته‌محور ──
    private int? GetSelectedLevel()
    {
        // Reads the level back from the combo text. "All accounts" gives null, meaning no level
        // filter, and "3 - name" gives 3 from its leading digits.
        if (_toolbar.CmbLevel.SelectedItem == null) return null;
        var name = _toolbar.CmbLevel.SelectedItem.ToString();
        if (name == SR.Label_All_Accounts) return null;

        var match = Regex.Match(name, @"^(\d+)");
        if (match.Success && int.TryParse(match.Groups[1].Value, out var levelNum))
            return levelNum;

        return null;
    }

    // ── نوع دوره ──
    private AppEnums.DatePeriodType GetSelectedPeriod()
    {
        if (_toolbar.CmbDatePeriod.SelectedItem == null) return AppEnums.DatePeriodType.None;
        var text = _toolbar.CmbDatePeriod.SelectedItem.ToString();
        // Maps the period combo text to a period type; any text that doesn't match, including the
        // balance label, gives None, meaning one bucket. GetPeriodDisplayName turns these types
        // back into the same labels.
        return text switch
        {
            var t when t == SR.Label_Daily => AppEnums.DatePeriodType.Month,
            var t when t == SR.Label_Monthly => AppEnums.DatePeriodType.Season,
            var t when t == SR.Label_Yearly => AppEnums.DatePeriodType.Year,
            _ => AppEnums.DatePeriodType.None
        };
    }

    /// <summary>
    /// Gives the status label's name for levels 1 to 4; any other level shows as empty text.
    /// </summary>
    private string GetLevelDisplayName(int level) => level switch
    {
        1 => SR.Level_MasterLedger,
        2 => SR.Level_GeneralLedger,
        3 => SR.Level_SubsidiaryLedger,
        4 => SR.Level_DetailedLedger,
        _ => string.Empty
    };

    private static string GetPeriodDisplayName(AppEnums.DatePeriodType period) => period switch
    {
        AppEnums.DatePeriodType.Month => SR.Label_Daily,
        AppEnums.DatePeriodType.Season => SR.Label_Monthly,
        AppEnums.DatePeriodType.Year => SR.Label_Yearly,
        _ => SR.Label_Period
    };

    private static List<PeriodBucket> BuildPeriodBuckets(DateTime? from, DateTime? to, AppEnums.DatePeriodType period)
    {
        // A missing bound becomes MinValue or MaxValue, and the check below then falls back to one
        // bucket rather than walking an unbounded range.
        var start = from ?? DateTime.MinValue;
        var end = to ?? DateTime.MaxValue;

        if (start == DateTime.MinValue || end == DateTime.MaxValue)
            return [new PeriodBucket { Label = string.Empty, StartDate = start, EndDate = end, SortOrder = 0 }];

        var buckets = new List<PeriodBucket>();
        var cursor = start;

        // PeriodBucketFactory.Create gives the period that contains cursor. A bucket with the same
        // label as the last one added is skipped, and an added bucket is clipped to the range; for
        // example, a period of days 1 to 31 with the range starting on day 10 becomes days 10 to
        // 31.
        while (cursor <= end)
        {
            var bucket = PeriodBucketFactory.Create(cursor, period);
            if (buckets.Count == 0 || buckets[^1].Label != bucket.Label)
            {
                bucket.StartDate = bucket.StartDate < start ? start : bucket.StartDate;
                bucket.EndDate = bucket.EndDate > end ? end : bucket.EndDate;
                buckets.Add(bucket);
            }
            // The walk goes on from the day after the bucket's end, and it stops if the cursor
            // doesn't move forward, so a bucket that doesn't advance can't loop forever.
            cursor = bucket.EndDate.AddDays(1);
            if (cursor <= bucket.EndDate) break;
        }
        return buckets;
    }

    // ── آمار ──
    private void UpdateStatusMessage(List<AccountBalanceViewModel> items, DateTime? fromDate, DateTime? toDate, int? level, AppEnums.DatePeriodType period)
    {
        // Totals use level-1 rows when any are present and otherwise all rows, for example when
        // the level filter leaves no level-1 rows. In period views, the level-1 rows of every
        // period are added together.
        var topLevelItems = items.Where(x => x.Level == 1).ToList();
        var source = topLevelItems.Count > 0 ? topLevelItems : items;
        var totalDebit = source.Sum(x => x.TotalDebit);
        var totalCredit = source.Sum(x => x.TotalCredit);
        var totalBalance = source.Sum(x => x.Balance);
        var rangeText = BuildRangeText(fromDate, toDate);
        var levelText = BuildLevelText(level, period);

        // The balance is shown as debtor when positive, creditor when negative and zero otherwise,
        // with its absolute value, so -1500 reads as creditor 1,500.
        _toolbar.LblStatus.Text = $"{SR.Label_Rows} {items.Count} {SR.Label_Record_Row} | " +
            $"{SR.Label_Debit}: {totalDebit:#,##0} | {SR.Label_Credit}: {totalCredit:#,##0} | " +
            $"{SR.Label_BalanceLabel}: {(totalBalance > 0 ? SR.Label_Debtor : totalBalance < 0 ? SR.Label_Creditor : SR.Label_Zero_Balance)} {Math.Abs(totalBalance):#,##0} " +
            $"{rangeText}{levelText}";
    }

    // ── جستجوی زنده ──
    private async Task OnLiveSearchChangedAsync()
    {
        // A disabled grid means a load is running; the search is skipped then because _items is
        // about to be replaced.
        if (!_dgv.Enabled) return;

        // Each text change waits 300 ms and reads the text only then, so every pending run filters
        // with the latest text.
        await Task.Delay(300);

        string search = _toolbar.TxtLiveSearch.Text.Trim();
        if (string.IsNullOrWhiteSpace(search))
        {
            if (!IsDisposed)
            {
                _bindingSource.DataSource = _items;
                _bindingSource.ResetBindings(false);
            }
            return;
        }

        // Matches the text, ignoring case, against code, name, balance type and period label. The
        // result is bound as a new list, so _items keeps the full data.
        var filtered = _items
            .Where(x => (x.Code?.Contains(search, StringComparison.OrdinalIgnoreCase) ?? false) ||
                        (x.Name?.Contains(search, StringComparison.OrdinalIgnoreCase) ?? false) ||
                        x.BalanceType.Contains(search, StringComparison.OrdinalIgnoreCase) ||
                        (x.PeriodLabel?.Contains(search, StringComparison.OrdinalIgnoreCase) ?? false))
            .ToList();

        if (!IsDisposed)
        {
            _bindingSource.DataSource = new SortableBindingList<AccountBalanceViewModel>(filtered);
            _bindingSource.ResetBindings(false);
        }
    }

    private async Task OnClickBtnRefreshAsync()
    {
        // The search box is cleared first so that the reloaded data isn't shown through an old
        // filter.
        _toolbar.TxtLiveSearch.Clear();
        await LoadData();
    }

    // ── PDF ──
    private void OnClickBtnExportPdf()
    {
        try
        {
            // QuestPDF needs a license type set before it generates a document, so it is set on
            // every export.
            QuestPDF.Settings.License = LicenseType.Community;
            QuestPdfExportHelper.ExportToPdf(_dgv, SR.FrmAccountsBalance_Title);
        }
        catch (Exception ex)
        {
            CustomMessageBox.Show(SR.Err_Msg_Cant_Export + ex.Message);
        }
    }

    // ── Excel ──
    private void OnClickBtnExportExcel()
    {
        try
        {
            // Export stops with a warning when the grid has no rows.
            if (_dgv.Rows.Count == 0)
            {
                CustomMessageBox.Show(
                    SR.Err_Msg_No_Data_Cant_Export,
                    SR.Permission_Denied_Title,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            // Slashes in the Persian date are replaced because the date goes into the file name.
            string date = DateTimeHelper.GetCurrentPersianDate()
                .Replace(SR.Char_Slash, SR.Char_Dash).Trim();

            string reportTitle = $"{date}_{SR.Level_LedgerBalance}";

            ExcelExportHelper.ExportToExcel(_dgv, reportTitle + ".xlsx", reportTitle);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            CustomMessageBox.Show(
                SR.Err_Msg_Cant_Export + ex.Message,
                SR.Error_MSG_Title,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error
            );
        }
    }

    // ── CellFormatting ──
    private void DgvAccountsBalance_CellFormatting(object? sender, DataGridViewCellFormattingEventArgs e)
    {
        // Column index 2 is Name by the order of SetupDataGridView. User reordering changes only
        // DisplayIndex, so this index still matches. The count check skips rows that no longer
        // exist while the list is being swapped.
        if (e.ColumnIndex != 2 || e.RowIndex < 0) return;
        if (e.RowIndex >= _bindingSource.Count) return;

        var item = _dgv.Rows[e.RowIndex].DataBoundItem as AccountBalanceViewModel;
        // Indents by four spaces per level, so a name at IndentLevel 2 gets eight leading spaces;
        // only the displayed value changes.
        if (item != null && item.IndentLevel > 0)
            e.Value = new string(' ', item.IndentLevel * 4) + item.Name;
    }

    // ── پاک‌سازی هنگام بستن ──
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        try
        {
            // Cancelling here stops a load in progress, so its queries end when the form closes;
            // an exception from an already disposed token source is caught and ignored.
            _searchCts?.Cancel();
            _searchCts?.Dispose();
            _searchCts = null;
        }
        catch
        {
            // SearchCts already disposed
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
    /// The toolbar is added after the grid, so it is docked first at the top and the filled grid
    /// takes the rest of the client area below it.
    /// </summary>
    private void InitializeComponent()
    {
        DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
        _dgv = new Belvivex.App.Controls.DataGridViewTotals();
        _toolbar = new Belvivex.App.Controls.BaseToolbar();
        ((ISupportInitialize)_dgv).BeginInit();
        SuspendLayout();
        _dgv.AllowUserToOrderColumns = true;
        _dgv.BackgroundColor = Color.FromArgb(127, 179, 201);
        _dgv.BorderStyle = BorderStyle.None;
        dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
        dataGridViewCellStyle1.Font = new Font("Sahel-Fd", 10F, FontStyle.Bold);
        dataGridViewCellStyle1.ForeColor = Color.White;
        dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
        _dgv.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        _dgv.ColumnHeadersHeight = 32;
        _dgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
        dataGridViewCellStyle2.Font = new Font("Sahel-Fd", 9.2F);
        dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
        dataGridViewCellStyle2.SelectionForeColor = Color.White;
        dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
        _dgv.DefaultCellStyle = dataGridViewCellStyle2;
        _dgv.Dock = DockStyle.Fill;
        _dgv.EnableHeadersVisualStyles = false;
        _dgv.Font = new Font("Sahel-Fd", 9.2F);
        _dgv.Location = new Point(0, 28);
        _dgv.Name = "_dgv";
        _dgv.RightToLeft = RightToLeft.Yes;
        dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
        dataGridViewCellStyle3.Font = new Font("Sahel-Fd", 9.5F);
        dataGridViewCellStyle3.ForeColor = Color.White;
        dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
        _dgv.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
        _dgv.RowHeadersWidth = 20;
        _dgv.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        _dgv.Size = new Size(900, 472);
        _dgv.TabIndex = 33;
        _dgv.TotalRowBackColor = Color.FromArgb(106, 168, 177);
        _dgv.TotalRowFont = new Font("Sahel-Fd", 9.5F);
        _dgv.TotalRowForeColor = Color.FromArgb(26, 46, 53);
        _dgv.TotalRowHeight = 25;
        _toolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _toolbar.BackColor = Color.FromArgb(232, 240, 242);
        _toolbar.Dock = DockStyle.Top;
        _toolbar.Font = new Font("Sahel-Fd", 9.2F);
        _toolbar.ForeColor = Color.FromArgb(26, 46, 53);
        _toolbar.Location = new Point(0, 0);
        _toolbar.Margin = new Padding(0);
        _toolbar.MinimumSize = new Size(310, 24);
        _toolbar.Name = "_toolbar";
        _toolbar.Size = new Size(900, 28);
        _toolbar.TabIndex = 34;
        AutoScaleDimensions = new SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;
        ClientSize = new Size(900, 500);
        Controls.Add(_dgv);
        Controls.Add(_toolbar);
        Font = new Font("Sahel-Fd", 9F, FontStyle.Regular, GraphicsUnit.Point, 178);
        MinimumFormSize = new Size(900, 500);
        MinimumSize = new Size(900, 500);
        Name = "FrmAccountsBalance";
        Text = SR.FrmAccountsBalance_Title;
        ((ISupportInitialize)_dgv).EndInit();
        ResumeLayout(false);
    }
}
