/*
 * Builds a report of active departments showing debit and credit totals for a date range, plus a
 * balance that also carries everything posted before the range. The constructor wires the toolbar
 * through RunWithHiddenLoading. The Load event then builds the grid columns and starts
 * LoadDataAsync, which runs its queries on a fresh EF Core context and binds the result to the
 * grid. Loads share the cts field: each new load cancels the one before it, and only the newest
 * load restores the UI. _bindingList holds the full result of the last load, live search filters a
 * copy of it in memory, and the PDF and Excel exports take the grid exactly as it is shown.
 */
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Session = Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using Models = Belvivex.Core.Data.Models;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Belvivex.App.Forms.Reports.DepartmentDefinitions
{
    /// <summary>
    /// The grid, toolbar and per-load cancellation all live in this one form; the nested view model
    /// defines what each row holds.
    /// </summary>
    public class FrmDepartmentBalance : BaseForm
    {
        /// <summary>
        /// LoadDataAsync creates a new context from this factory on each call and disposes it when
        /// that call ends, so no context outlives a single load.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IReportService _reportService;

        /// <summary>
        /// Always the complete, unfiltered result of the latest load. It is replaced, never changed
        /// in place, so live search can filter it while a filtered copy is on screen.
        /// </summary>
        private SortableBindingList<DepartmentBalanceViewModel> _bindingList;
        /// <summary>
        /// The grid's data source. It points either at _bindingList or at a filtered copy, and
        /// LoadDataAsync sets it to null while a load is running.
        /// </summary>
        private BindingSource _bindingSource;

        // ✅ Cancellation per operation
        private CancellationTokenSource? cts;

        private IContainer? components = null;
        private DataGridViewTotals dgvReport;
        private BaseToolbar baseToolbar;

        /// <summary>
        /// InitializeComponent must run first, because the toolbar and grid it creates are used by
        /// the handlers wired below.
        /// </summary>
        public FrmDepartmentBalance(IDbContextFactory<DBContext> dbContextFactory, IReportService reportService)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            _reportService = reportService;

            // Both are created here, before anything binds, so _bindingSource is never null when
            // LoadDataAsync or the search code sets its DataSource.
            _bindingList = new SortableBindingList<DepartmentBalanceViewModel>();
            _bindingSource = new BindingSource { DataSource = _bindingList };

            // The toolbar wiring and permission checks are handed to RunWithHiddenLoading; the
            // data load itself starts later, from the Load event.
            this.RunWithHiddenLoading(InitializeDataGridViewAsync);
            this.Load += FrmDepartmentBalance_Load;
        }

        /// <summary>
        /// Columns are built before the first load so the data arrives into a grid that already has
        /// its bound columns. Errors from setup are logged, and shown only if the form still
        /// exists.
        /// </summary>
        private void FrmDepartmentBalance_Load(object? sender, EventArgs e)
        {
            try
            {
                InitializeDataGridView();
                // The load is passed to RunSafe rather than awaited, since this handler is
                // synchronous.
                EventHandlerExtensions.RunSafe(LoadDataAsync);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                {
                    CustomMessageBox.Show("خطا در بارگزاری فرم: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Permissions are applied after InitCommandAsync, so the permission check is the last
        /// write to the PDF and Excel buttons' visibility, after the automatic hiding of unused
        /// buttons.
        /// </summary>
        private async Task InitializeDataGridViewAsync()
        {
            Text = "خلاصه وضعیت حسابهای تفصیلی در سطح مدیریت";
            await InitCommandAsync();
            UpdateButtonVisibility();
        }

        private void UpdateButtonVisibility()
        {
            // Each export button stays visible only when the current user holds the matching
            // permission key.
            baseToolbar.BtnToPDF.Visible = PermissionService.Check("Permissions.DepartmentBalance.ToPDF");
            baseToolbar.BtnToExcel.Visible = PermissionService.Check("Permissions.DepartmentBalance.ToExcel");
        }

        /// <summary>
        /// Every call adds another subscription to each toolbar event, so this must run only once,
        /// or each click would fire its handler several times.
        /// </summary>
        private async Task InitCommandAsync()
        {
            // اتصال رویدادهای دکمه‌ها
            baseToolbar.FromDateClicked += FromDateClicked;
            baseToolbar.ToDateClicked += ToDateClicked;
            baseToolbar.LiveSearchChanged += LiveSearchChanged;
            baseToolbar.RefreshClicked += RefreshClicked;
            baseToolbar.AccountTurnoverClicked += AccountTurnoverClicked;
            baseToolbar.ToPDFClicked += ToPDFClicked;
            baseToolbar.ToExcelClicked += ToExcelClicked;
            // Closing the form goes through OnFormClosing, which cancels any load still running.
            baseToolbar.ExitClicked += (s, e) => Close();

            // مخفی کردن دکمه‌های غیرضروری
            baseToolbar.BtnSelectPerson.Visible = false;
            baseToolbar.TxtSelectedFloatAccountName.Visible = false;
            // The two controls are hidden before the automatic hiding pass runs.
            await baseToolbar.AutoHideUnusedButtonsAsync();

            // LoadDataAsync parses these two texts, so by default the range is the session's
            // fiscal year, until the user picks other dates.
            baseToolbar.TxtFromDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearStartDate);
            baseToolbar.TxtToDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate);
            baseToolbar.LblStatus.Text = string.Empty;
        }


        /// <summary>
        /// Columns are added by hand with AutoGenerateColumns off, so only these eight appear and
        /// BalanceAbsolute gets no column. The money columns use the format "#,##0.## ;(#,##0.##
        /// )": 1234.5 shows as "1,234.5 " and -1234.5 as "(1,234.5 )". The column named
        /// DepartmentCode actually shows DepartmentId.
        /// </summary>
        private void InitializeDataGridView()
        {

            dgvReport.ShowTotals = true;
            // These strings equal the Name values given to the debit, credit and balance columns
            // below, which is how those three columns are chosen for the totals row.
            dgvReport.ColumnsToSum.AddRange(new[] { nameof(DepartmentBalanceViewModel.TotalDebit), nameof(DepartmentBalanceViewModel.TotalCredit), nameof(DepartmentBalanceViewModel.Balance) });
            dgvReport.Columns.Clear();
            dgvReport.AutoGenerateColumns = false;
            dgvReport.AllowUserToAddRows = false;
            dgvReport.ReadOnly = true;
            dgvReport.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // The binding source is attached before the columns exist; each column finds its value
            // through its DataPropertyName.
            dgvReport.DataSource = _bindingSource;

            // ✅ ستون کد مدیریت
            dgvReport.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(DepartmentBalanceViewModel.Code),
                DataPropertyName = nameof(DepartmentBalanceViewModel.Code),
                HeaderText = "کد",
                Width = 60,
                SortMode = DataGridViewColumnSortMode.Automatic
            });

            // ✅ ستون شماره مدیریت
            dgvReport.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "DepartmentCode",
                DataPropertyName = nameof(DepartmentBalanceViewModel.DepartmentId),
                HeaderText = "شماره مدیریت",
                Width = 100,
                SortMode = DataGridViewColumnSortMode.Automatic
            });

            // ✅ ستون نام مدیریت
            dgvReport.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(DepartmentBalanceViewModel.Name),
                DataPropertyName = nameof(DepartmentBalanceViewModel.Name),
                HeaderText = "نام مدیریت",
                MinimumWidth = 200,
                SortMode = DataGridViewColumnSortMode.Automatic
            });

            // ✅ ستون نام انگلیسی
            dgvReport.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(DepartmentBalanceViewModel.NameEnglish),
                DataPropertyName = nameof(DepartmentBalanceViewModel.NameEnglish),
                HeaderText = "نام انگلیسی",
                Width = 150,
                SortMode = DataGridViewColumnSortMode.Automatic
            });

            // ✅ ستون جمع بدهکار
            dgvReport.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(DepartmentBalanceViewModel.TotalDebit),
                DataPropertyName = nameof(DepartmentBalanceViewModel.TotalDebit),
                HeaderText = "جمع بدهکار",
                Width = 120,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Format = "#,##0.## ;(#,##0.## )",
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                },
                SortMode = DataGridViewColumnSortMode.Automatic
            });

            // ✅ ستون جمع بستانکار
            dgvReport.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(DepartmentBalanceViewModel.TotalCredit),
                DataPropertyName = nameof(DepartmentBalanceViewModel.TotalCredit),
                HeaderText = "جمع بستانکار",
                Width = 120,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Format = "#,##0.## ;(#,##0.## )",
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                },
                SortMode = DataGridViewColumnSortMode.Automatic
            });

            // ✅ ستون مانده
            dgvReport.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(DepartmentBalanceViewModel.Balance),
                DataPropertyName = nameof(DepartmentBalanceViewModel.Balance),
                HeaderText = "مانده",
                Width = 120,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Format = "#,##0.## ;(#,##0.## )",
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                },
                SortMode = DataGridViewColumnSortMode.Automatic

            });

            // ✅ ستون نوع مانده
            dgvReport.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(DepartmentBalanceViewModel.BalanceType),
                DataPropertyName = nameof(DepartmentBalanceViewModel.BalanceType),
                HeaderText = "نوع مانده",
                Width = 80,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                },
                SortMode = DataGridViewColumnSortMode.Automatic
            });
        }

        /// <summary>
        /// Runs in stages: read the date range, fetch the active departments, sum debit and credit
        /// per department inside the range, and sum Debit minus Credit for everything before the
        /// From date. It then combines these per department and binds the rows. Token checks
        /// between stages let a newer load or the closing form stop this one early, and the finally
        /// block decides whether this load may restore the UI.
        /// </summary>
        private async Task LoadDataAsync()
        {
            // لغو عملیات قبلی (در صورت وجود)
            cts?.Cancel();
            // Each call keeps its own local token source. The finally block compares the field
            // against this local to tell whether a newer call has replaced it.
            var currentCts = new CancellationTokenSource();
            cts = currentCts;
            var token = currentCts.Token;

            // غیرفعال کردن رابط کاربری
            if (!IsDisposed)
            {
                dgvReport.Enabled = false;
                // Unbinding clears the old rows from view while the new ones are being fetched.
                _bindingSource.DataSource = null;
            }

            FrmMain.ShowMarqueeProgress(true, "در حال بارگزاری اطلاعات ...");

            // Awaiting the yield hands control back to the message loop, so the disabled grid and
            // the progress bar can paint before the rest of the method continues on the UI
            // context.
            await Task.Yield(); // ← بدون این خط، UI freeze می‌شود

            try
            {
                DateTime? fromDate = null;
                DateTime? toDate = null;

                // Text that is empty or won't parse leaves that bound null, which removes it from
                // the filter. With no From date there is also no opening-balance query, so every
                // posting up to the To date counts as movement.
                if (DateTimeHelper.TryParsePersianDateToGregorian(baseToolbar.TxtFromDate.Text, out DateTime fd))
                    fromDate = fd;

                if (DateTimeHelper.TryParsePersianDateToGregorian(baseToolbar.TxtToDate.Text, out DateTime td))
                    toDate = td;

                token.ThrowIfCancellationRequested();

                // await using disposes the context when the method leaves, whether it returns,
                // throws or is cancelled.
                await using var context = await _dbContextFactory.CreateDbContextAsync(token);

                // ✅ مرحله 1: دریافت لیست مدیریت‌های هزینه
                var departments = await context.DepartmentAccounts
                    .AsNoTracking()
                    .Where(DepartmentAccounts => DepartmentAccounts.IsActive)
                    .Select(DepartmentAccounts => new
                    {
                        DepartmentAccounts.Id,
                        DepartmentAccounts.Code,
                        DepartmentAccounts.Name,
                        DepartmentAccounts.NameEnglish
                    })
                    .OrderBy(DepartmentAccounts => DepartmentAccounts.Code)
                    .ToListAsync(token);

                // With no active departments, an empty list is bound and the method returns early.
                // The finally block still runs, so the grid is enabled again and the progress bar
                // hidden.
                if (departments.Count == 0)
                {
                    _bindingList = new SortableBindingList<DepartmentBalanceViewModel>();
                    if (!IsDisposed)
                    {
                        _bindingSource.DataSource = _bindingList;
                        baseToolbar.LblStatus.Text = "هیچ مدیریت هزینه‌ای جهت نمایش وجود ندارد";
                    }
                    return;
                }

                // The department list came back, so this is the point to stop if a newer load has
                // started meanwhile.
                token.ThrowIfCancellationRequested();
                FrmMain.SetProgressStatus("درحال دریافت اطلاعات...");

                // ✅ مرحله 2: دریافت جمع اسناد هر مدیریت از AccDocDetails
                var query = context.AccDocDetails
                    .AsNoTracking()
                    .Where(AccDocDetails => AccDocDetails.DepartmentAccountId != null);

                // Both bounds are inclusive, and each is added only when it parsed.
                if (fromDate.HasValue)
                    query = query.Where(AccDocDetails => AccDocDetails.AccDoc.DocDate >= fromDate.Value);

                if (toDate.HasValue)
                    query = query.Where(AccDocDetails => AccDocDetails.AccDoc.DocDate <= toDate.Value);

                // دریافت جمع بدهکار و بستانکار برای هر مدیریت
                var debitSums = await query
                    .GroupBy(AccDocDetails => AccDocDetails.DepartmentAccountId!.Value)
                    .Select(g => new
                    {
                        DepartmentId = g.Key,
                        Debit = g.Sum(AccDocDetails => AccDocDetails.Debit),
                        Credit = g.Sum(AccDocDetails => AccDocDetails.Credit)
                    })
                    .ToDictionaryAsync(x => x.DepartmentId, x => (Debit: x.Debit, Credit: x.Credit), token);

                // ✅ مرحله 3: محاسبه مانده اول دوره (قبل از بازه)
                var beforePeriodBalance = new Dictionary<long, decimal>();
                // The opening balance covers every posting dated strictly before the From date,
                // with no lower bound. So a department with 800 debit and 300 credit before the
                // range starts it at 500.
                if (fromDate.HasValue)
                {
                    FrmMain.SetProgressStatus("درحال محاسبه مانده اول دوره...");

                    var beforePeriodQuery = context.AccDocDetails
                        .AsNoTracking()
                        .Where(AccDocDetails => AccDocDetails.DepartmentAccountId != null &&
                                   AccDocDetails.AccDoc.DocDate < fromDate.Value);

                    var beforeSums = await beforePeriodQuery
                        .GroupBy(AccDocDetails => AccDocDetails.DepartmentAccountId!.Value)
                        .Select(g => new
                        {
                            DepartmentId = g.Key,
                            Balance = g.Sum(AccDocDetails => AccDocDetails.Debit - AccDocDetails.Credit)
                        })
                        .ToListAsync(token);

                    // GroupBy produced one row per department id, so ToDictionary cannot meet a
                    // duplicate key.
                    beforePeriodBalance = beforeSums.ToDictionary(x => x.DepartmentId, x => x.Balance);
                }

                token.ThrowIfCancellationRequested();
                FrmMain.SetProgressStatus("درحال پردازش داده‌ها...");

                var resultModel = new List<DepartmentBalanceViewModel>();

                // Iterates only the active departments. Sums recorded for ids outside that list
                // are ignored.
                foreach (var dept in departments)
                {
                    token.ThrowIfCancellationRequested();

                    // جمع بدهکار و بستانکار در بازه
                    decimal totalDebit = 0;
                    decimal totalCredit = 0;
                    // A department with no postings in the range is absent from the dictionary and
                    // keeps debit and credit at zero.
                    if (debitSums.TryGetValue(dept.Id, out var sums))
                    {
                        totalDebit = sums.Debit;
                        totalCredit = sums.Credit;
                    }

                    // ✅ محاسبه مانده اول دوره = مانده قبل از بازه
                    decimal closingBalance = 0;
                    // closingBalance holds the balance before the range. It stays 0 when there is
                    // no From date or no earlier postings.
                    if (beforePeriodBalance.TryGetValue(dept.Id, out var prevBalance))
                        closingBalance = prevBalance;

                    // Example: an earlier balance of 500, with 1200 debit and 300 credit in the
                    // range, gives 500 + 900 = 1400, a debit balance.
                    decimal balance = closingBalance + (totalDebit - totalCredit);

                    // فقط مدیریت‌هایی که داده در بازه دارند یا مانده اول دوره غیر صفر است
                    if (balance != 0 || totalDebit > 0 || totalCredit > 0)
                    {
                        // A department is added only if its balance is non-zero or it had any
                        // debit or credit in the range. One with 500 debit and 500 credit and no
                        // earlier balance is kept with a zero balance; one with no postings at all
                        // is dropped.
                        resultModel.Add(new DepartmentBalanceViewModel
                        {
                            DepartmentId = dept.Id,
                            Code = dept.Code,
                            Name = dept.Name,
                            NameEnglish = dept.NameEnglish,
                            TotalDebit = totalDebit,
                            TotalCredit = totalCredit,
                            Balance = balance
                        });
                    }
                }

                token.ThrowIfCancellationRequested();
                FrmMain.SetProgressStatus("درحال نمایش...");

                // ✅ مرحله 4: بروزرسانی DataGridView
                _bindingList = new SortableBindingList<DepartmentBalanceViewModel>(resultModel);

                // _bindingList was replaced just above, so the live search after this load filters
                // the new rows.
                if (!IsDisposed)
                {
                    _bindingSource.DataSource = _bindingList;
                    // Passing false tells the grid that only the items changed, not the property
                    // layout, so the columns stay as built.
                    _bindingSource.ResetBindings(false);
                    // Alternating row colours are applied again after each rebind.
                    ThemeManager.SetupAlternatingRows(dgvReport, CurrentTheme);
                    dgvReport.ClearSelection();
                }

                token.ThrowIfCancellationRequested();

                // ✅ محاسبه خلاصه
                decimal totalDebitSum = resultModel.Sum(x => x.TotalDebit);
                // Totals are taken over the rows kept by the filter above, so the dropped
                // departments add nothing.
                decimal totalCreditSum = resultModel.Sum(x => x.TotalCredit);
                // The sign picks the label: for example, a net of -2500 is shown as the credit
                // word followed by 2,500. The N0 format rounds the figures to whole numbers.
                decimal netBalance = resultModel.Sum(x => x.Balance);

                // The period suffix names only the bounds that actually parsed.
                var periodText = "";
                if (fromDate.HasValue && toDate.HasValue)
                    periodText = $" | از تاریخ: {DateTimeHelper.ToPersianDate(fromDate.Value)} تا تاریخ: {DateTimeHelper.ToPersianDate(toDate.Value)}";
                else if (fromDate.HasValue)
                    periodText = $" | از تاریخ: {DateTimeHelper.ToPersianDate(fromDate.Value)}";
                else if (toDate.HasValue)
                    periodText = $" | تا تاریخ: {DateTimeHelper.ToPersianDate(toDate.Value)}";

                // Written only while the form is alive, since a load can finish after the user has
                // closed it.
                if (!IsDisposed)
                    baseToolbar.LblStatus.Text = $"تعداد مدیریت‌ها: {resultModel.Count} رکورد | جمع بدهکار: {totalDebitSum:N0} | جمع بستانکار: {totalCreditSum:N0} | مانده کل: {(netBalance > 0 ? "بدهکار" : netBalance < 0 ? "بستانکار" : "صفر")}: {Math.Abs(netBalance):N0}{periodText}";
            }
            catch (OperationCanceledException)
            {
                // عملیات لغو شده - ممکن است در هنگام بستن فرم یا شروع عملیات جدید انجام شود
                return;
            }
            catch (Exception ex)
            {
                // Cancellation was caught above, so only real failures reach here; they are shown
                // while the form exists and always logged.
                if (!IsDisposed)
                    CustomMessageBox.Show("خطا در بارگزاری اطلاعات: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                AppLogger.LogError(ex);
            }
            finally
            {
                // بازرسی فقط در صورتی اجرا می‌شود که همان cts جاری باشد
                if (cts == currentCts)
                {
                    // A superseded load that ends late must not re-enable the grid or hide the
                    // progress bar, because the newer load still owns them. Only the newest load
                    // clears the field and restores the UI.
                    cts = null;
                    if (!IsDisposed)
                        dgvReport.Enabled = true;
                    FrmMain.ShowMarqueeProgress(false, "");
                }
                // The local token source is disposed whether or not it was still current. By this
                // point the field no longer refers to it.
                currentCts.Dispose();
            }
        }

        /// <summary>
        /// The reload itself is handed to RunSafe, as with every async handler in this form.
        /// </summary>
        private void RefreshClicked(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(RefreshAsync);
        }

        /// <summary>
        /// The search box is cleared first so its text matches the unfiltered list that the reload
        /// binds.
        /// </summary>
        private async Task RefreshAsync()
        {
            baseToolbar.TxtLiveSearch.Clear();
            await LoadDataAsync();
        }

        private void AccountTurnoverClicked(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(AccountTurnoverAsync);
        }

        /// <summary>
        /// باز کردن فرم گردش مدیریت برای ردیف انتخاب شده
        /// </summary>
        private async Task AccountTurnoverAsync()
        {
            if (dgvReport.CurrentRow != null)
            {
                object record = dgvReport.CurrentRow.DataBoundItem;
                // Filtered lists hold the same view model objects as _bindingList, so
                // DataBoundItem gives the real row. An id of 0 is skipped.
                if (record is DepartmentBalanceViewModel floatAccount && floatAccount.DepartmentId != 0)
                {
                    var accountTurnoverForm = FormFactory.CreateDepartmentTurnoverForm(floatAccount.DepartmentId);
                    // The turnover form is shown non-modally, so this report stays usable behind
                    // it.
                    accountTurnoverForm.Show();
                }
            }
        }

        private void LiveSearchChanged(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(LiveSearchAsync);
        }

        /// <summary>
        /// Returns at once while a load is running, meaning the field is set and not cancelled.
        /// Otherwise it waits 300 ms and filters with whatever the text is at that moment. Each
        /// keystroke runs its own delay, so quick typing filters several times with the latest
        /// text.
        /// </summary>
        private async Task LiveSearchAsync()
        {
            if (cts != null && !cts.IsCancellationRequested)
                return;

            await Task.Delay(300);

            var keyword = baseToolbar.TxtLiveSearch.Text.Trim();

            // An empty or blank keyword puts the full result back.
            if (string.IsNullOrWhiteSpace(keyword))
            {
                if (!IsDisposed)
                {
                    _bindingSource.DataSource = _bindingList;
                    _bindingSource.ResetBindings(false);
                }
                return;
            }

            // Matches the keyword, ignoring case, against code, both names and the balance-type
            // word. DepartmentId is not searched, and rows with null fields simply fail that test.
            var filtered = _bindingList
                .Where(x => (x.Code?.Contains(keyword, StringComparison.OrdinalIgnoreCase) ?? false) ||
                           (x.Name?.Contains(keyword, StringComparison.OrdinalIgnoreCase) ?? false) ||
                           (x.NameEnglish?.Contains(keyword, StringComparison.OrdinalIgnoreCase) ?? false) ||
                           (x.BalanceType?.Contains(keyword, StringComparison.OrdinalIgnoreCase) ?? false))
                .ToList();

            if (!IsDisposed)
            {
                // A new list holds the matches, so _bindingList stays complete for the next
                // search.
                _bindingSource.DataSource = new SortableBindingList<DepartmentBalanceViewModel>(filtered);
                _bindingSource.ResetBindings(false);
            }
        }
        
        /// <summary>
        /// The picker opens below the From box, starts at the box's current text, and reloads once
        /// a date is chosen.
        /// </summary>
        private void FromDateClicked(object? sender, EventArgs e)
        {
            string currentDate = baseToolbar.TxtFromDate.Text;
            FrmPersianDatePicker.ShowDatePicker(
                baseToolbar.TxtFromDate,
                date => FromDatePersianTextBox_DateSelected(date),
                parentForm: this,
                belowControl: true,
                padding: 10,
                initialDate: currentDate,
                mode: FrmPersianDatePicker.DatePickerMode.Default
            );
        }

        /// <summary>
        /// Same as the From picker, but for the To box.
        /// </summary>
        private void ToDateClicked(object? sender, EventArgs e)
        {
            string currentDate = baseToolbar.TxtToDate.Text;
            FrmPersianDatePicker.ShowDatePicker(
                baseToolbar.TxtToDate,
                date => ToDatePersianTextBox_DateSelected(date),
                parentForm: this,
                belowControl: true,
                padding: 10,
                initialDate: currentDate,
                mode: FrmPersianDatePicker.DatePickerMode.Default
            );
        }

        /// <summary>
        /// Each date choice starts a reload. If a previous load is still running, it is cancelled
        /// by the new one.
        /// </summary>
        private void FromDatePersianTextBox_DateSelected(string date)
        {
            baseToolbar.TxtFromDate.Text = date;
            EventHandlerExtensions.RunSafe(LoadDataAsync);
        }

        private void ToDatePersianTextBox_DateSelected(string date)
        {
            baseToolbar.TxtToDate.Text = date;
            EventHandlerExtensions.RunSafe(LoadDataAsync);
        }

        /// <summary>
        /// The licence type is set before every export. The export takes the grid as displayed,
        /// including any search filter.
        /// </summary>
        private void ToPDFClicked(object? sender, EventArgs e)
        {
            try
            {
                QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Community;
                QuestPdfExportHelper.ExportToPdf(dgvReport, title: "خلاصه مدیریت هزینه"); // autoOpen: the helper does not open the file
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show("خطا در تهیه خروجی PDF: " + ex.Message);
            }
        }

        private void ToExcelClicked(object? sender, EventArgs e)
        {
            try
            {
                // AllowUserToAddRows is off, so no blank editing row is counted here.
                if (dgvReport.Rows.Count == 0)
                {
                    CustomMessageBox.Show("داده‌ای جهت استخراج وجود ندارد", "اطلاع", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Any slash in the current date becomes an underscore, since a file name cannot
                // contain one. The same text is used as the file name and as the sheet title.
                var title = DateTimeHelper.GetCurrentPersianDate().Replace("/", "_").Trim() + "_خلاصه مدیریت هزینه";

                // ✅ استفاده از ExcelExportHelper
                ExcelExportHelper.ExportToExcel(dgvReport, title + ".xlsx", title);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show("خطا در تهیه خروجی اکسل: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Cancelling lets a running load stop at its next token check. Any exception from Cancel
        /// is ignored, so closing always reaches the base handler.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                cts?.Cancel();
            }
            catch
            {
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
        /// The grid is added before the toolbar, so the toolbar takes the top strip first and the
        /// fill-docked grid takes the rest of the form.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            dgvReport = new DataGridViewTotals();
            baseToolbar = new BaseToolbar();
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
            dgvReport.Location = new Point(0, 29);
            dgvReport.Name = "dgvReport";
            dgvReport.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new Font("Tahoma", 9.2F);
            dataGridViewCellStyle3.ForeColor = Color.White;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            dgvReport.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dgvReport.RowHeadersWidth = 20;
            dgvReport.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgvReport.Size = new Size(900, 471);
            dgvReport.TabIndex = 33;
            dgvReport.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            dgvReport.TotalRowFont = new Font("Tahoma", 9.2F);
            dgvReport.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            dgvReport.TotalRowHeight = 25;
            // 
            // baseToolbar
            // 
            baseToolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            baseToolbar.BackColor = Color.FromArgb(232, 240, 242);
            baseToolbar.Dock = DockStyle.Top;
            baseToolbar.Font = new Font("Tahoma", 9.2F);
            baseToolbar.ForeColor = Color.FromArgb(26, 46, 53);
            baseToolbar.Location = new Point(0, 0);
            baseToolbar.Margin = new Padding(0);
            baseToolbar.MinimumSize = new Size(310, 24);
            baseToolbar.Name = "baseToolbar";
            baseToolbar.Size = new Size(900, 29);
            baseToolbar.TabIndex = 34;
            // 
            // FrmDepartmentBalance
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(900, 500);
            Controls.Add(dgvReport);
            Controls.Add(baseToolbar);
            Font = new Font("Tahoma", 9.2F, FontStyle.Regular, GraphicsUnit.Point, 178);
            MinimumFormSize = new Size(900, 500);
            MinimumSize = new Size(900, 500);
            Name = "FrmDepartmentBalance";
            Text = "خلاصه وضعیت حسابهای تفصیلی در سطح مدیریت";
            ((ISupportInitialize)dgvReport).EndInit();
            ResumeLayout(false);
        }

        // ===========================================
        // ✅ ViewModel
        // ===========================================
        public class DepartmentBalanceViewModel
        {
            /// <summary>
            /// The attributes hold Persian display names; the grid's own headers are set separately
            /// when the columns are built.
            /// </summary>
            [DisplayName("شناسه مدیریت")]
            public long DepartmentId { get; set; }

            [DisplayName("کد مدیریت")]
            public string? Code { get; set; }

            [DisplayName("نام مدیریت")]
            public string? Name { get; set; }

            [DisplayName("نام انگلیسی")]
            public string? NameEnglish { get; set; }

            [DisplayName("جمع بدهکار")]
            [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
            public decimal TotalDebit { get; set; }

            [DisplayName("جمع بستانکار")]
            [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
            public decimal TotalCredit { get; set; }

            /// <summary>
            /// Positive means a debit balance and negative a credit balance; BalanceType and the
            /// status line follow this sign.
            /// </summary>
            [DisplayName("مانده")]
            [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
            public decimal Balance { get; set; }

            /// <summary>
            /// Read-only and derived from the sign of Balance, so it always agrees with the value
            /// shown beside it and can be matched by live search.
            /// </summary>
            [DisplayName("نوع مانده")]
            public string BalanceType
            {
                get
                {
                    if (Balance > 0) return "بدهکار";
                    if (Balance < 0) return "بستانکار";
                    return "صفر";
                }
            }

            /// <summary>
            /// Has no column in the grid, since columns are added by hand.
            /// </summary>
            [DisplayName("مانده (مطلق)")]
            [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
            public decimal BalanceAbsolute => Math.Abs(Balance);
        }
    }
}
