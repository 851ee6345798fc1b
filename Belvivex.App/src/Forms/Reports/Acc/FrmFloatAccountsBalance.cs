/*
 * Shows, for a chosen date range and float account type, each float account's debit and credit
 * turnover in that range and its closing balance, in a totals grid that can be filtered live and
 * exported to PDF or Excel. The constructor builds the form and starts LoadDataAsync, which fills
 * the toolbar and the type list. The Load event then builds the grid columns and runs
 * LoadBalancesAsync. A change of type or date, and the refresh button, rerun LoadBalancesAsync,
 * which replaces _allBalances; live search only filters that loaded list in memory into
 * _currentBalances. The grid always reads through _balancesBindingSource, whose DataSource is
 * swapped between these lists.
 */
using ClosedXML.Excel;
using FastReport;
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Localization;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using QuestPDF.Infrastructure;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Belvivex.App.Forms.Reports.Acc
{
    /// <summary>
    /// Report form built on BaseForm; all of its state lives in the fields below and is changed
    /// only on the UI thread by the toolbar handlers.
    /// </summary>
    public class FrmFloatAccountsBalance : BaseForm
    {
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IReportService _reportService;

        /// <summary>
        /// Full result of the last successful LoadBalancesAsync; live search always filters this
        /// list, never the filtered one, so each new search text starts from every loaded row.
        /// </summary>
        private SortableBindingList<FloatAccountBalanceViewModel> _allBalances;
        /// <summary>
        /// List currently bound to the grid: the same instance as _allBalances after a load or an
        /// empty search, or a new filtered copy after a non-empty search.
        /// </summary>
        private SortableBindingList<FloatAccountBalanceViewModel> _currentBalances;
        /// <summary>
        /// Single binding source shared by the grid for the form's lifetime; only its DataSource is
        /// replaced, so the grid's columns and settings from InitializeGrid stay in place.
        /// </summary>
        private BindingSource _balancesBindingSource;
        /// <summary>
        /// Shared by LoadBalancesAsync and the live search: each replaces it, so starting a load
        /// cancels a live search still waiting out its delay, and a new keystroke cancels the
        /// previous one.
        /// </summary>
        private CancellationTokenSource? _searchCts;

        private IContainer? components = null;
        private DataGridViewTotals AqoDataGridViewTotals;
        private BaseToolbar aqoBaseToolbar;

        /// <summary>
        /// Both services come from the caller; only the context factory is used in the shown code,
        /// and each query creates and disposes its own context.
        /// </summary>
        public FrmFloatAccountsBalance(IDbContextFactory<DBContext> dbContextFactory, IReportService reportService)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            _reportService = reportService;

            _allBalances = [];
            _currentBalances = [];
            _balancesBindingSource = new BindingSource { DataSource = _allBalances };

            // Runs the toolbar and type-list setup behind the loading indicator; Frm_Load is
            // attached afterwards and fires when the form is first shown.
            this.RunWithHiddenLoading(LoadDataAsync, AppLanguage.LoadForm);
            this.Load += Frm_Load;
        }

        private void Frm_Load(object? sender, EventArgs e)
        {
            try
            {
                InitializeGrid();
                // Fire-and-forget: RunSafe handles faults of the load, so this try only catches
                // errors from InitializeGrid and from starting the call.
                _ = this.RunSafe(LoadBalancesAsync, AppLanguage.LoadForm);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(AppLanguage.ErrorLoadingFormData + ex.Message, AppLanguage.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Order matters: InitializeControls sets the default dates and hooks the handlers before
        /// the type list is bound, so the selection made while binding the combo can start a load
        /// with valid dates.
        /// </summary>
        private async Task LoadDataAsync()
        {
            Text = AppLanguage.FloatAccountsBalanceFilterTitle;
            await InitializeControls();
            SetControlsVisibility();
            await LoadFloatAccountTypesAsync();
        }

        /// <summary>
        /// Applied after AutoHideUnusedButtonsAsync in InitializeControls, so the permission check
        /// decides the final visibility of the PDF and Excel buttons.
        /// </summary>
        private void SetControlsVisibility()
        {
            aqoBaseToolbar.BtnToPDF.Visible = PermissionService.Check(PermissionKeyEnum.InquiryPrint);
            aqoBaseToolbar.BtnToExcel.Visible = PermissionService.Check(PermissionKeyEnum.InquiryExport);
        }

        private async Task InitializeControls()
        {
            // Each toolbar event is wrapped in a lambda; async handlers go through RunSafe and are
            // discarded, so their errors are handled there rather than by the event source.
            aqoBaseToolbar.FromDateClicked += (s, m) => AqoBaseToolbar_FromDateClicked();
            aqoBaseToolbar.ToDateClicked += (s, m) => AqoBaseToolbar_ToDateClicked();
            aqoBaseToolbar.CmbSelectTypeIndexChanged += (s, m) => _ = this.RunSafe(AqoBaseToolbar_CmbSelectTypeIndexChangedAsync, AppLanguage.FloatAccountsBalanceFilterTitle);
            aqoBaseToolbar.LblSelectType.Text = AppLanguage.FloatAccountsBalanceSelectType;
            aqoBaseToolbar.LiveSearchChanged += (s, m) => _ = this.RunSafe(AqoBaseToolbar_LiveSearchChangedAsync, AppLanguage.FloatAccountsBalanceFilterTitle);
            aqoBaseToolbar.RefreshClicked += (s, m) => _ = this.RunSafe(AqoBaseToolbar_RefreshClickedAsync, AppLanguage.LoadForm);
            aqoBaseToolbar.AccountTurnoverClicked += (s, m) => _ = this.RunSafe(AqoBaseToolbar_AccountTurnoverClickedAsync, AppLanguage.AccountTurnover);
            aqoBaseToolbar.ToPDFClicked += (s, m) => ToPDF();
            aqoBaseToolbar.ToExcelClicked += (s, m) => AqoBaseToolbar_ToExcelClicked();
            aqoBaseToolbar.ExitClicked += (s, m) => Close();
            // The person picker and selected-account text belong to other reports and are hidden
            // here because this form filters only by type and date.
            aqoBaseToolbar.BtnSelectPerson.Visible = false;
            aqoBaseToolbar.TxtSelectedFloatAccountName.Visible = false;
            // The default range is the current fiscal year, shown as Persian dates and converted
            // back with ToGregorianDate on every load and on the turnover action. It is set before
            // the first await: the form's Load starts the first balance load while this still runs.
            aqoBaseToolbar.TxtFromDate.Text = DateTimeHelper.ToPersianDate(Current.FiscalYearStartDate);
            aqoBaseToolbar.TxtToDate.Text = DateTimeHelper.ToPersianDate(Current.FiscalYearEndDate);
            await aqoBaseToolbar.AutoHideUnusedButtonsAsync();
            aqoBaseToolbar.LblStatus.Text = string.Empty;
        }

        /// <summary>
        /// Must run before data is bound: it clears any columns, turns off auto-generation and adds
        /// exactly the columns below, whose Name values match the nameof entries given to
        /// PermanentlyHiddenColumns and ColumnsToSum.
        /// </summary>
        private void InitializeGrid()
        {
            // The id column is still added below so AccountTurnover can read the id from the bound
            // item, but the totals grid keeps it hidden.
            AqoDataGridViewTotals.PermanentlyHiddenColumns = [nameof(FloatAccountBalanceViewModel.FloatAccountId)];
            AqoDataGridViewTotals.ShowTotals = true;
            // Only debit and credit are summed in the totals row; Balance is not, because it also
            // includes the opening balance of each account.
            AqoDataGridViewTotals.ColumnsToSum.AddRange(new[] { nameof(FloatAccountBalanceViewModel.TotalDebit), nameof(FloatAccountBalanceViewModel.TotalCredit) });
            AqoDataGridViewTotals.Columns.Clear();
            AqoDataGridViewTotals.AutoGenerateColumns = false;
            AqoDataGridViewTotals.AllowUserToAddRows = false;
            AqoDataGridViewTotals.ReadOnly = true;
            AqoDataGridViewTotals.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            AqoDataGridViewTotals.DataSource = _balancesBindingSource;

            AqoDataGridViewTotals.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(FloatAccountBalanceViewModel.FloatAccountId),
                DataPropertyName = nameof(FloatAccountBalanceViewModel.FloatAccountId),
                HeaderText = AppLanguage.FloatAccountId,
                Width = 60,
                SortMode = DataGridViewColumnSortMode.Automatic
            });
            AqoDataGridViewTotals.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(FloatAccountBalanceViewModel.Code),
                DataPropertyName = nameof(FloatAccountBalanceViewModel.Code),
                HeaderText = AppLanguage.AccountCode,
                Width = 100,
                SortMode = DataGridViewColumnSortMode.Automatic
            });
            AqoDataGridViewTotals.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(FloatAccountBalanceViewModel.Name),
                DataPropertyName = nameof(FloatAccountBalanceViewModel.Name),
                HeaderText = AppLanguage.AccountName,
                MinimumWidth = 200,
                SortMode = DataGridViewColumnSortMode.Automatic
            });
            AqoDataGridViewTotals.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(FloatAccountBalanceViewModel.AccountType),
                DataPropertyName = nameof(FloatAccountBalanceViewModel.AccountType),
                HeaderText = AppLanguage.AccountType,
                Width = 120,
                SortMode = DataGridViewColumnSortMode.Automatic
            });
            AqoDataGridViewTotals.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(FloatAccountBalanceViewModel.PersonName),
                DataPropertyName = nameof(FloatAccountBalanceViewModel.PersonName),
                HeaderText = AppLanguage.PersonName,
                Width = 150,
                SortMode = DataGridViewColumnSortMode.Automatic
            });
            AqoDataGridViewTotals.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(FloatAccountBalanceViewModel.TotalDebit),
                DataPropertyName = nameof(FloatAccountBalanceViewModel.TotalDebit),
                HeaderText = AppLanguage.TotalDebit,
                Width = 120,
                DefaultCellStyle = new DataGridViewCellStyle { Format = AppLanguage.NumberFormat, Alignment = DataGridViewContentAlignment.MiddleLeft },
                SortMode = DataGridViewColumnSortMode.Automatic
            });
            AqoDataGridViewTotals.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(FloatAccountBalanceViewModel.TotalCredit),
                DataPropertyName = nameof(FloatAccountBalanceViewModel.TotalCredit),
                HeaderText = AppLanguage.TotalCredit,
                Width = 120,
                DefaultCellStyle = new DataGridViewCellStyle { Format = AppLanguage.NumberFormat, Alignment = DataGridViewContentAlignment.MiddleLeft },
                SortMode = DataGridViewColumnSortMode.Automatic
            });
            AqoDataGridViewTotals.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(FloatAccountBalanceViewModel.Balance),
                DataPropertyName = nameof(FloatAccountBalanceViewModel.Balance),
                HeaderText = AppLanguage.Balance,
                Width = 120,
                DefaultCellStyle = new DataGridViewCellStyle { Format = AppLanguage.NumberFormat, Alignment = DataGridViewContentAlignment.MiddleLeft },
                SortMode = DataGridViewColumnSortMode.Automatic
            });
            // BalanceType is a computed property on the view model, so this column is filled from
            // the sign of Balance rather than from the database.
            AqoDataGridViewTotals.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(FloatAccountBalanceViewModel.BalanceType),
                DataPropertyName = nameof(FloatAccountBalanceViewModel.BalanceType),
                HeaderText = AppLanguage.BalanceType,
                Width = 80,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleLeft },
                SortMode = DataGridViewColumnSortMode.Automatic
            });
        }

        /// <summary>
        /// Opens the turnover form for the selected row using the dates currently typed in the
        /// toolbar; it does nothing when no row is selected, the row is not a balance item, or its
        /// id is 0.
        /// </summary>
        private async Task AqoBaseToolbar_AccountTurnoverClickedAsync()
        {
            if (AqoDataGridViewTotals.CurrentRow is null) return;

            if (AqoDataGridViewTotals.CurrentRow.DataBoundItem is not FloatAccountBalanceViewModel selectedAccount)
                return;

            if (selectedAccount.FloatAccountId == 0)
                return;

            var fromDate = aqoBaseToolbar.TxtFromDate.Text.ToGregorianDate();
            var toDate = aqoBaseToolbar.TxtToDate.Text.ToGregorianDate();
            // The turnover form is shown modeless, so this report stays usable while it is open.
            FormFactory.CreateFloatAccountTurnoverForm(selectedAccount.FloatAccountId, fromDate, toDate).Show();
        }

        /// <summary>
        /// Fills the type combo with active level-1 types sorted by name, behind an "All" entry
        /// whose null key means no type filter. On failure the error is logged and shown and the
        /// combo stays unbound.
        /// </summary>
        private async Task LoadFloatAccountTypesAsync()
        {
            try
            {
                using var context = await _dbContextFactory.CreateDbContextAsync();

                // Only Id and Name are fetched, so no full entity rows are loaded for the combo.
                var allTypes = await context.FloatAccountTypes
                    .Where(t => t.IsActive == true && t.Level == 1)
                    .OrderBy(t => t.Name)
                    .Select(t => new { t.Id, t.Name })
                    .ToListAsync();

                // The "All" entry is first, so SelectedIndex 0 below means an unfiltered load.
                List<KeyValuePair<long?, string>> types =
                [
                    new(null, AppLanguage.FloatAccountsBalanceSelectTypeAll),
                ];

                foreach (var type in allTypes)
                {
                    types.Add(new KeyValuePair<long?, string>(type.Id, type.Name));
                }

                // These must name the Key and Value members of KeyValuePair, so that SelectedValue
                // yields the type id as a long?. They are set before the list: binding it selects
                // the first entry, and the load that selection starts reads SelectedValue.
                aqoBaseToolbar.CmbSelectType.DisplayMember = AppLanguage.Name;
                aqoBaseToolbar.CmbSelectType.ValueMember = AppLanguage.Id;
                aqoBaseToolbar.CmbSelectType.DataSource = types;
                aqoBaseToolbar.CmbSelectType.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show(AppLanguage.ErrorLoadingData + ex.Message, AppLanguage.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Rebuilds the whole balance list from the database for the toolbar's dates and type. It
        /// reads items in the range, opening sums before the range, and the matching accounts, then
        /// joins them in memory. An invalid range shows an error and leaves the grid unchanged.
        /// </summary>
        private async Task LoadBalancesAsync()
        {
            // Cancels whatever operation holds the shared source, which stops a pending
            // live-search delay before the grid is replaced.
            _searchCts?.Cancel();
            _searchCts = new CancellationTokenSource();
            var cancellationToken = _searchCts.Token;
            try
            {
                aqoBaseToolbar.LblStatus.Text = AppLanguage.LoadingData;

                var fromDatestr = aqoBaseToolbar.TxtFromDate.Text;
                var toDatestr = aqoBaseToolbar.TxtToDate.Text;
                // An index of -1 (nothing selected) and the "All" entry's null key both give null,
                // so either way no type filter is applied.
                long? selectedFloatAccountTypeId = (long?)aqoBaseToolbar.CmbSelectType.SelectedIndex == -1 ? null : (long?)aqoBaseToolbar.CmbSelectType.SelectedValue;

                // تبدیل تاریخ به میلادی
                var fromDate = fromDatestr.ToGregorianDate();
                var toDate = toDatestr.ToGregorianDate();

                // Equal dates are allowed, giving a single-day range; only a start after the end
                // is rejected.
                if (fromDate > toDate)
                {
                    CustomMessageBox.Show(AppLanguage.InvalidDateRange, AppLanguage.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                using var context = await _dbContextFactory.CreateDbContextAsync();

                // The code read the voucher items from a database view (VAccVoucherItems), the opening balances from a
                // FloatAccountOpeningBalances table and the listed account types from PrintHeaderSetting; none of the
                // three exists in the data model (003). The same numbers are computed here from the saved documents:
                // items are AccDocDetails rows of documents dated inside the range (both ends inclusive) that carry a
                // float account, and the opening balance of an account is its debit minus credit on documents dated
                // before the range start. The "All" choice lists every float account type.
                var voucherItemQuery = context.AccDocDetails
                    .Where(x => x.AccDoc.DocDate >= fromDate && x.AccDoc.DocDate <= toDate
                                && x.FloatAccountId != null);

                // Apply filters
                if (selectedFloatAccountTypeId.HasValue)
                {
                    // Filters through the navigation to the account's type, so only items of
                    // accounts of the chosen type are fetched.
                    voucherItemQuery = voucherItemQuery.Where(x => x.FloatAccount.FloatAccountTypeId == selectedFloatAccountTypeId.Value);
                }

                // Debit and credit are cast to decimal? in the projection; the sums below treat a
                // null amount as 0.
                var voucherItems = await voucherItemQuery
                    .Select(g => new
                    {
                        g.FloatAccountId,
                        DebitAmount = (decimal?)g.Debit,
                        CreditAmount = (decimal?)g.Credit
                    })
                    .ToListAsync();

                // Key!.Value cannot throw, because rows with a null FloatAccountId were excluded
                // in the query. Items (debit 1,000), (credit 300) and (credit 200) give
                // TotalDebit 1,000 and TotalCredit 500.
                var turnoverData = voucherItems
                    .GroupBy(x => x.FloatAccountId)
                    .Select(g => new
                    {
                        FloatAccountId = g.Key!.Value,
                        TotalDebit = g.Sum(x => x.DebitAmount ?? 0),
                        TotalCredit = g.Sum(x => x.CreditAmount ?? 0)
                    })
                    .ToDictionary(x => x.FloatAccountId);

                // Only accounts with at least one item in the range get a row; an account with an
                // opening balance but no activity in the range is left out.
                var uniqueAccounts = new HashSet<long>(turnoverData.Keys);

                // Opening balance: debit minus credit on documents dated before the range start.
                var openingRows = await context.AccDocDetails
                    .Where(x => x.FloatAccountId != null && x.AccDoc.DocDate < fromDate)
                    .Select(x => new { FloatAccountId = x.FloatAccountId!.Value, x.Debit, x.Credit })
                    .ToListAsync();
                // Example: an account with debit 800 and credit 300 before the range start gets an
                // opening balance of 500.
                var openingBalances = openingRows
                    .GroupBy(x => x.FloatAccountId)
                    .ToDictionary(g => g.Key, g => g.Sum(x => x.Debit - x.Credit));

                // Apply account type filter (specific type or all)
                IQueryable<FloatAccounts> accountsQuery = context.FloatAccounts;

                if (selectedFloatAccountTypeId.HasValue)
                {
                    accountsQuery = accountsQuery.Where(x => x.FloatAccountTypeId == selectedFloatAccountTypeId.Value);
                }

                // Ordered by code in SQL; the in-memory Where and Select below keep that order, so
                // the grid starts sorted by account code.
                var allAccounts = await accountsQuery
                    .OrderBy(x => x.Code)
                    .Select(x => new
                    {
                        x.Id,
                        x.Code,
                        x.Name,
                        AccountTypeName = x.FloatAccountType.Name,
                        PersonName = x.Person != null ? x.Person.Name : null,
                        TypeId = x.FloatAccountTypeId
                    })
                    .ToListAsync();

                // Joins accounts to their turnover and opening balance. With an opening balance of
                // 500, debit 1,000 and credit 500 in the range, Balance is 500 + 1,000 - 500 =
                // 1,000, shown as a debit balance.
                var data = allAccounts
                    .Where(x => uniqueAccounts.Contains(x.Id))
                    .Select(x =>
                    {
                        // turnover stays null when no entry exists; the null checks below then
                        // give 0.
                        turnoverData.TryGetValue(x.Id, out var turnover);
                        decimal openingBalance = openingBalances.TryGetValue(x.Id, out var bal) ? bal : 0m;
                        return new FloatAccountBalanceViewModel
                        {
                            FloatAccountId = x.Id,
                            Code = x.Code,
                            Name = x.Name,
                            AccountType = x.AccountTypeName,
                            PersonName = x.PersonName,
                            TotalDebit = turnover?.TotalDebit ?? 0m,
                            TotalCredit = turnover?.TotalCredit ?? 0m,
                            Balance = openingBalance + (turnover?.TotalDebit ?? 0m) - (turnover?.TotalCredit ?? 0m)
                        };
                    })
                    .Where(x => x.TotalDebit != 0 || x.TotalCredit != 0 || x.Balance != 0)
                    .ToList();
                _allBalances = new SortableBindingList<FloatAccountBalanceViewModel>(data);
                // After a load the bound list is the full list, so any earlier live-search filter
                // is no longer shown.
                _currentBalances = _allBalances;
                // The form may have closed while the queries ran; the binding source is then left
                // untouched.
                if (!IsDisposed)
                {
                    _balancesBindingSource.DataSource = _currentBalances;
                    _balancesBindingSource.ResetBindings(false);
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show(AppLanguage.ErrorLoadingData + ex.Message, AppLanguage.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Clears the search box first so that the text shown matches the unfiltered list the
        /// reload binds.
        /// </summary>
        private async Task AqoBaseToolbar_RefreshClickedAsync()
        {
            aqoBaseToolbar.TxtLiveSearch.Clear();
            await LoadBalancesAsync();
        }

        // event handler برای TextBox Live Search

        private async Task AqoBaseToolbar_LiveSearchChangedAsync()
        {
            try
            {
                // لغو تایمر قبلی
                _searchCts?.Cancel();
                _searchCts = new CancellationTokenSource();
                var token = _searchCts.Token;
                // تاخیر 300 میلی‌ثانیه
                await Task.Delay(300, token);
                // The delay can outlast the form; filtering after disposal would touch a disposed
                // binding source.
                if (IsDisposed) return;
                // اعمال فیلتر
                ApplyLiveSearch();
            }
            catch (TaskCanceledException) { }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
            }
        }

        /// <summary>
        /// Every type change reloads from the database, including the change made when the combo is
        /// first bound.
        /// </summary>
        private async Task AqoBaseToolbar_CmbSelectTypeIndexChangedAsync()
        {
            await LoadBalancesAsync();
        }

        /// <summary>
        /// Filters the loaded list in memory with a case-insensitive substring match over the text
        /// fields and the balance type. Numbers are matched on their plain ToString text without
        /// the grid's formatting, so typing 500 matches a debit of 1500000. An empty or blank text
        /// restores the full list.
        /// </summary>
        private void ApplyLiveSearch()
        {
            var searchText = aqoBaseToolbar.TxtLiveSearch.Text.Trim();

            // Trim has already run, so text made only of spaces counts as empty here.
            if (string.IsNullOrWhiteSpace(searchText))
            {
                if (!IsDisposed)
                {
                    _balancesBindingSource.DataSource = _allBalances;
                    _balancesBindingSource.ResetBindings(false);
                }
                return;
            }

            // فیلتر در Memory
            var filteredList = _allBalances
                .Where(x =>
                    (x.Code?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false) ||
                    (x.Name?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false) ||
                    (x.AccountType?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false) ||
                    (x.PersonName?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false) ||
                    (x.BalanceType.Contains(searchText, StringComparison.OrdinalIgnoreCase)) ||
                    (x.TotalDebit.ToString().Contains(searchText)) ||
                    (x.TotalCredit.ToString().Contains(searchText)) ||
                    (x.Balance.ToString().Contains(searchText)) ||
                    (x.BalanceAbsolute.ToString().Contains(searchText))


                )
                .ToList();

            // A new list is built for each search, so _allBalances is never changed by filtering.
            _currentBalances = new SortableBindingList<FloatAccountBalanceViewModel>(filteredList);

            if (!IsDisposed)
            {
                _balancesBindingSource.DataSource = _currentBalances;
                _balancesBindingSource.ResetBindings(false);
            }
        }

        /// <summary>
        /// Opens the Persian date picker seeded with the current text; the chosen date comes back
        /// through OnFromDateSelected.
        /// </summary>
        private void AqoBaseToolbar_FromDateClicked()
        {
            var fromCurrentDate = aqoBaseToolbar.TxtFromDate.Text;
            FrmPersianDatePicker.ShowDatePicker(aqoBaseToolbar.TxtFromDate, OnFromDateSelected, this, true, mode: FrmPersianDatePicker.DatePickerMode.Default, initialDate: fromCurrentDate);
        }

        /// <summary>
        /// Selecting a date writes it to the box and reloads at once; typing in the box alone does
        /// not reload.
        /// </summary>
        private void OnFromDateSelected(string selectedDate)
        {
            aqoBaseToolbar.TxtFromDate.Text = selectedDate;

            _ = this.RunSafe(LoadBalancesAsync, AppLanguage.LoadForm);
        }

        /// <summary>
        /// Same flow as the start date, for the end of the range.
        /// </summary>
        private void AqoBaseToolbar_ToDateClicked()
        {
            var toCurrentDate = aqoBaseToolbar.TxtToDate.Text;
            FrmPersianDatePicker.ShowDatePicker(aqoBaseToolbar.TxtToDate, OnToDateSelected, this, true, mode: FrmPersianDatePicker.DatePickerMode.Default, initialDate: toCurrentDate);
        }

        private void OnToDateSelected(string selectedDate)
        {
            aqoBaseToolbar.TxtToDate.Text = selectedDate;
            _ = this.RunSafe(LoadBalancesAsync, AppLanguage.LoadForm);
        }

        // event handler برای دکمه Pdf
        private void ToPDF()
        {
            try
            {
                // QuestPDF.Settings.License is process-wide, so this also affects any other PDF
                // export in the application.
                QuestPDF.Settings.License = LicenseType.Professional;
                QuestPdfExportHelper.ExportToPdf(AqoDataGridViewTotals, AppLanguage.FloatAccountsBalanceFormTitle, true);
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(AppLanguage.ErrorExportingToPdf + ex.Message);
            }
        }

        // event handler برای دکمه excel
        private void AqoBaseToolbar_ToExcelClicked()
        {
            try
            {
                // Counts grid rows, so a search that matches nothing is also reported as having no
                // data.
                if (AqoDataGridViewTotals.Rows.Count == 0)
                {
                    CustomMessageBox.Show(AppLanguage.ExcelExportNoData, AppLanguage.Notification, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // The file name is today's Persian date with its separators replaced by dashes,
                // followed by the report title, so exports from one day share a name.
                string baseFileName = DateTimeHelper.GetCurrentPersianDate().Replace(AppLanguage.SlashSeparatorChar, AppLanguage.Dash).Trim()
                                    + AppLanguage.FloatAccountsBalanceFormTitle;

                ExcelExportHelper.ExportToExcel(AqoDataGridViewTotals, baseFileName + AppLanguage.ExcelFileExtension, baseFileName);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show(AppLanguage.ExcelExportError + ex.Message, AppLanguage.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Cancels a pending live-search delay so no filter runs after the form starts closing;
        /// errors during cancel or dispose are ignored so closing always continues.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                _searchCts?.Cancel();
                _searchCts?.Dispose();
                _searchCts = null;
            }
            catch { }
            base.OnFormClosing(e);
        }
        /// <summary>
        /// Standard designer disposal of the components container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout: the grid is added before the toolbar, so the toolbar is docked to the
        /// top first and the grid fills the space left below it.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            AqoDataGridViewTotals = new DataGridViewTotals();
            aqoBaseToolbar = new BaseToolbar();
            ((ISupportInitialize)AqoDataGridViewTotals).BeginInit();
            SuspendLayout();
            // 
            // AqoDataGridViewTotals
            // 
            AqoDataGridViewTotals.AllowUserToOrderColumns = true;
            AqoDataGridViewTotals.BackgroundColor = Color.FromArgb(127, 179, 201);
            AqoDataGridViewTotals.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle1.Font = new Font(AppLanguage.HeaderFontName, 10F, FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = Color.White;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            AqoDataGridViewTotals.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            AqoDataGridViewTotals.ColumnHeadersHeight = 32;
            AqoDataGridViewTotals.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new Font(AppLanguage.DefaultFontName, 9.2F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = Color.White;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            AqoDataGridViewTotals.DefaultCellStyle = dataGridViewCellStyle2;
            AqoDataGridViewTotals.Dock = DockStyle.Fill;
            AqoDataGridViewTotals.EnableHeadersVisualStyles = false;
            AqoDataGridViewTotals.Font = new Font(AppLanguage.DefaultFontName, 9.2F);
            AqoDataGridViewTotals.Location = new Point(0, 28);
            AqoDataGridViewTotals.Name = nameof(AqoDataGridViewTotals);
            AqoDataGridViewTotals.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new Font(AppLanguage.DefaultFontName, 9.5F);
            dataGridViewCellStyle3.ForeColor = Color.White;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            AqoDataGridViewTotals.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            AqoDataGridViewTotals.RowHeadersWidth = 20;
            AqoDataGridViewTotals.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            AqoDataGridViewTotals.Size = new Size(884, 433);
            AqoDataGridViewTotals.TabIndex = 33;
            AqoDataGridViewTotals.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            AqoDataGridViewTotals.TotalRowFont = new Font(AppLanguage.DefaultFontName, 9.5F);
            AqoDataGridViewTotals.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            AqoDataGridViewTotals.TotalRowHeight = 25;
            // 
            // aqoBaseToolbar
            // 
            aqoBaseToolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            aqoBaseToolbar.BackColor = Color.FromArgb(232, 240, 242);
            aqoBaseToolbar.Dock = DockStyle.Top;
            aqoBaseToolbar.Font = new Font(AppLanguage.DefaultFontName, 9.2F);
            aqoBaseToolbar.ForeColor = Color.FromArgb(26, 46, 53);
            aqoBaseToolbar.Location = new Point(0, 0);
            aqoBaseToolbar.Margin = new Padding(0);
            aqoBaseToolbar.MinimumSize = new Size(310, 24);
            aqoBaseToolbar.Name = nameof(aqoBaseToolbar);
            aqoBaseToolbar.Size = new Size(884, 28);
            aqoBaseToolbar.TabIndex = 34;
            // 
            // FrmFloatAccountsBalance
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(884, 461);
            Controls.Add(AqoDataGridViewTotals);
            Controls.Add(aqoBaseToolbar);
            Font = new Font(AppLanguage.DefaultFontName, 9F, FontStyle.Regular, GraphicsUnit.Point, 178);
            MinimumFormSize = new Size(900, 500);
            MinimumSize = new Size(900, 500);
            Name = nameof(FrmFloatAccountsBalance);
            Text = AppLanguage.FloatAccountsBalanceFilterTitle;
            ((ISupportInitialize)AqoDataGridViewTotals).EndInit();
            ResumeLayout(false);
        }

        #endregion

        #region ViewModel

        /// <summary>
        /// Row model bound to the grid and used by live search; TotalDebit, TotalCredit and Balance
        /// are set by LoadBalancesAsync, and the last two properties are derived from Balance.
        /// </summary>
        public class FloatAccountBalanceViewModel
        {
            [DisplayName("شناسه حساب")]
            public long FloatAccountId { get; set; }

            [DisplayName("کد حساب")]
            public string? Code { get; set; }

            [DisplayName("نام حساب")]
            public string? Name { get; set; }

            [DisplayName("نوع حساب")]
            public string? AccountType { get; set; }

            [DisplayName("نام شخص")]
            public string? PersonName { get; set; }

            [DisplayName("جمع بدهکار")]
            [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
            public decimal TotalDebit { get; set; }

            [DisplayName("جمع بستانکار")]
            [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
            public decimal TotalCredit { get; set; }

            /// <summary>
            /// Opening balance plus debit minus credit for the range, so a positive value means
            /// debit exceeds credit.
            /// </summary>
            [DisplayName("مانده")]
            [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
            public decimal Balance { get; set; }

            [DisplayName("نوع مانده")]
            public string BalanceType
            {
                get
                {
                    if (Balance > 0) return AppLanguage.Debit;
                    if (Balance < 0) return AppLanguage.Credit;
                    return AppLanguage.Balanced;
                }
            }

            /// <summary>
            /// Has no grid column but is still searched by live search, so typing 1000 matches a
            /// balance of -1000.
            /// </summary>
            [DisplayName("مانده (مطلق)")]
            [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
            public decimal BalanceAbsolute => Math.Abs(Balance);
        }

        #endregion
    }
}
