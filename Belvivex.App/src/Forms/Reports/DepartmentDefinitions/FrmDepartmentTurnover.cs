/*
 * Shows the ledger turnover of one department account in a grid: each accounting document detail
 * line posted to that department within a date range, with a running balance that starts from the
 * sum of everything posted before the range. Construction wires the toolbar and sets the
 * fiscal-year date defaults and export permissions. Load builds the grid columns and, when a
 * department id was passed in, loads that department's name and refreshes. RefreshDataAsync is the
 * one loader behind the date pickers, account selection and the refresh button, and it cancels any
 * earlier run through the shared `_ct` token source so only the newest result reaches the grid.
 * `_allDocuments` holds the last loaded rows; live search filters that list in memory, and the
 * export handlers hand the grid itself to helper exporters.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ClosedXML.Excel;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Controls;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Services;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Dtos;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using QuestPDF.Infrastructure;

namespace Belvivex.App.Forms.Reports.DepartmentDefinitions
{
    public class FrmDepartmentTurnover : BaseForm
    {
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IReportService _reportService;
        /// <summary>
        /// Department account whose turnover is shown; 0 or less means none is chosen, and
        /// RefreshDataAsync then clears the grid instead of querying.
        /// </summary>
        private long _selectedDepartmentId;
        /// <summary>
        /// Full row list from the last refresh, including any opening-balance row. Live search
        /// builds filtered copies from it and never changes it, so clearing the search box can
        /// restore it.
        /// </summary>
        private SortableBindingList<DepartmentTurnoverViewModel> _allDocuments;
        private BindingSource _bindingSource;
        /// <summary>
        /// Token source of the refresh currently in flight, or null when none is running. A new
        /// refresh cancels it, the owning refresh resets it in its finally block, and closing the
        /// form cancels it.
        /// </summary>
        private CancellationTokenSource _ct;
        private IContainer components;
        private DataGridViewTotals dataGridView1;
        private BaseToolbar baseToolbar1;


        /// <summary>
        /// A departmentId of 0 means no department is preset, so the form waits for the user to
        /// pick one through the select-account button.
        /// </summary>
        public FrmDepartmentTurnover(
            IDbContextFactory<DBContext> dbContextFactory,
            IReportService reportService,
            long departmentId = 0)
        {

            InitializeComponent();

            _dbContextFactory = dbContextFactory;
            _reportService = reportService;
            _selectedDepartmentId = departmentId;

            _allDocuments = new SortableBindingList<DepartmentTurnoverViewModel>();
            _bindingSource = new BindingSource { DataSource = _allDocuments };
            // Toolbar wiring, default dates and permission checks run here, while grid columns are
            // built later in the Load handler.
            this.RunWithHiddenLoading(InitializeAsync);

            this.Load += FrmDepartmentTurnover_Load;
        }

        /// <summary>
        /// Builds the grid columns before any data can arrive, then starts a load only when the
        /// constructor received a department id.
        /// </summary>
        private void FrmDepartmentTurnover_Load(object sender, EventArgs e)
        {
            try
            {
                BindDataGrid();
                if (_selectedDepartmentId > 0)
                {
                    EventHandlerExtensions.RunSafe(LoadSelectedDepartmentAsync);
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!this.IsDisposed)
                {
                    CustomMessageBox.Show($"{AppMessages.FormLoadError}{ex.Message}", AppMessages.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private async Task InitializeAsync()
        {
            await SetupToolbarAsync();
            SetupUi();
            LoadPermissions();
        }

        /// <summary>
        /// Subscribes every toolbar event this form handles before asking the toolbar to hide
        /// unused buttons; the select-person button is relabelled to select an account.
        /// </summary>
        private async Task SetupToolbarAsync()
        {
            baseToolbar1.FromDateClicked += BaseToolbar_FromDateClicked;
            baseToolbar1.ToDateClicked += BaseToolbar_ToDateClicked;
            baseToolbar1.LiveSearchChanged += BaseToolbar_LiveSearchChanged;
            baseToolbar1.RefreshClicked += BaseToolbar_RefreshClicked;
            baseToolbar1.ToPDFClicked += BaseToolbar_ToPDFClicked;
            baseToolbar1.ToExcelClicked += BaseToolbar_ToExcelClicked;
            baseToolbar1.ExitClicked += BaseToolbar_ExitClicked;
            baseToolbar1.SelectPersonClicked += BaseToolbar_SelectPersonClicked;

            await baseToolbar1.AutoHideUnusedButtonsAsync();

            baseToolbar1.BtnSelectPerson.Text = AppMessages.SelectAccount;
            baseToolbar1.SetToolTip(baseToolbar1.BtnSelectPerson, AppMessages.SelectAccount);
        }

        /// <summary>
        /// The default range is the current fiscal year, so the first refresh filters by that year
        /// and the opening balance covers everything posted before its start.
        /// </summary>
        private void SetupUi()
        {
            this.Text = AppMenuCaptions.DepartmentTurnover;
            // مدیریت تاریخ‌های پیش‌فرض
            baseToolbar1.TxtFromDate.Text = DateTimeHelper.ToPersianDate(Dtos.Session.Current.FiscalYearStartDate);
            baseToolbar1.TxtToDate.Text = DateTimeHelper.ToPersianDate(Dtos.Session.Current.FiscalYearEndDate);
            baseToolbar1.LblStatus.Text = string.Empty;
        }

        /// <summary>
        /// Both export buttons depend on the same report-view permission, so a user sees either
        /// both or neither.
        /// </summary>
        private void LoadPermissions()
        {
            baseToolbar1.BtnToPDF.Visible = Dtos.Session.PermissionService.Check(ModuleAccesses.Reports_View);
            baseToolbar1.BtnToExcel.Visible = Dtos.Session.PermissionService.Check(ModuleAccesses.Reports_View);
        }

        /// <summary>
        /// Columns are defined by hand with AutoGenerateColumns off, so only these nine bind to the
        /// view model. The totals row sums debit and credit only, and the opening-balance row
        /// carries 0 in both, so the totals show movements within the period.
        /// </summary>
        private void BindDataGrid()
        {
            // DocumentId is registered as permanently hidden; it is 0 on the opening-balance row.
            dataGridView1.PermanentlyHiddenColumns.Add("DocumentId");
            dataGridView1.ShowTotals = true;
            dataGridView1.ColumnsToSum.AddRange(["TotalDebit", "TotalCredit"]);

            dataGridView1.Columns.Clear();
            dataGridView1.AutoGenerateColumns = false;
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.ReadOnly = true;
            dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;


            dataGridView1.DataSource = _bindingSource;

            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "DocumentId",
                DataPropertyName = "DocumentId",
                HeaderText = AppLabels.DocumentNumber,
                Width = 60,
                SortMode = DataGridViewColumnSortMode.Automatic
            });
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "DocumentType",
                DataPropertyName = "DocumentType",
                HeaderText = AppLabels.DocumentType,
                Width = 180,
                SortMode = DataGridViewColumnSortMode.Automatic
            });
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "DocumentNumber",
                DataPropertyName = "DocumentNumber",
                HeaderText = AppLabels.DocumentNo,
                Width = 100,
                SortMode = DataGridViewColumnSortMode.Automatic
            });
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "DocumentDate",
                DataPropertyName = "DocumentDate",
                HeaderText = AppLabels.DocDate,
                Width = 90,
                SortMode = DataGridViewColumnSortMode.Automatic
            });
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Description",
                DataPropertyName = "Description",
                HeaderText = AppLabels.Description,
                MinimumWidth = 250,
                SortMode = DataGridViewColumnSortMode.Automatic
            });
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "TotalDebit",
                DataPropertyName = "TotalDebit",
                HeaderText = AppLabels.TotalDebit,
                Width = 120,
                DefaultCellStyle = new DataGridViewCellStyle { Format = AppLabels.HelpFormatPrice, Alignment = DataGridViewContentAlignment.MiddleLeft },
                SortMode = DataGridViewColumnSortMode.Automatic
            });
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "TotalCredit",
                DataPropertyName = "TotalCredit",
                HeaderText = AppLabels.TotalCredit,
                Width = 120,
                DefaultCellStyle = new DataGridViewCellStyle { Format = AppLabels.HelpFormatPrice, Alignment = DataGridViewContentAlignment.MiddleLeft },
                SortMode = DataGridViewColumnSortMode.Automatic
            });
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Remain",
                DataPropertyName = "Remain",
                HeaderText = AppLabels.Remain,
                Width = 120,
                DefaultCellStyle = new DataGridViewCellStyle { Format = AppLabels.HelpFormatPrice, Alignment = DataGridViewContentAlignment.MiddleLeft },
                SortMode = DataGridViewColumnSortMode.Automatic
            });
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "RemainType",
                DataPropertyName = "RemainType",
                HeaderText = AppLabels.RemainType,
                Width = 80,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleLeft },
                SortMode = DataGridViewColumnSortMode.Automatic
            });
        }
        /// <summary>
        /// One grid row: either a single detail line of a document or the synthetic opening-balance
        /// row. Remain is the running balance after this row, so RemainType and RemainAbsolute are
        /// derived from it rather than stored. For example, Remain of -300 yields the
        /// negative-balance label and RemainAbsolute of 300.
        /// </summary>
        public class DepartmentTurnoverViewModel
        {
            [DisplayName("شماره سند")]
            public long DocumentId { get; set; }

            [DisplayName("نوع سند")]
            public string DocumentType { get; set; }

            [DisplayName("شماره سند")]
            public string DocumentNumber { get; set; }

            [DisplayName("تاریخ سند")]
            public string DocumentDate { get; set; }

            [DisplayName("شرح سند")]
            public string Description { get; set; }

            [DisplayName("جمع بدهکار")]
            [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
            public decimal TotalDebit { get; set; }

            [DisplayName("جمع بستانکار")]
            [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
            public decimal TotalCredit { get; set; }

            [DisplayName("مانده")]
            [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
            public decimal Remain { get; set; }

            [DisplayName("نوع مانده")]
            public string RemainType => Remain > 0 ? "بدهکار" : Remain < 0 ? "بستانکار" : "-";

            [DisplayName("مانده حساب")]
            [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
            public decimal RemainAbsolute => Math.Abs(Remain);
        }
        /// <summary>
        /// Loads the ledger for the selected department in several steps. It reads the date bounds
        /// from the toolbar, sums the balance before the from-date, and queries the detail lines in
        /// range ordered by date and number. It then builds rows with a running balance and shows
        /// the final balance in the status label. Example: an opening balance of 500, then debit
        /// 200 and credit 1000, gives Remain values 500, 700 and -300, and the status shows 300
        /// with the creditor label.
        /// </summary>
        private async Task RefreshDataAsync()
        {
            if (_selectedDepartmentId <= 0)
            {
                // Without a department, the old rows are replaced by an empty list and the user is
                // prompted to select one; no query runs and no token source is created.
                _allDocuments = new SortableBindingList<DepartmentTurnoverViewModel>();
                if (!this.IsDisposed)
                {
                    // Setting DataSource to null first forces the binding source to rebind even
                    // though it is given a list of the same type.
                    _bindingSource.DataSource = null;
                    _bindingSource.DataSource = _allDocuments;
                    baseToolbar1.LblStatus.Text = AppMessages.SelectDepartment;
                }
                return;
            }

            // Cancelling the previous run makes it stop at its next token check or EF call. Only
            // this newest run then writes rows and status text.
            _ct?.Cancel();
            var tokenSource = new CancellationTokenSource();
            _ct = tokenSource;
            var token = tokenSource.Token;
            if (!this.IsDisposed)
            {
                dataGridView1.Enabled = false;
                // The grid is emptied and disabled while loading, so stale rows cannot be clicked
                // or sorted during the query.
                _bindingSource.DataSource = null;
            }
            FrmMain.ShowMarqueeProgress(true, AppMessages.LoadingData);

            // Yielding lets pending UI messages run, so the disabled grid and progress display can
            // update before the database work starts.
            await Task.Yield();

            try
            {
                try
                {
                    DateTime? fromDate = null;
                    DateTime? toDate = null;

                    await using var context = await _dbContextFactory.CreateDbContextAsync(token);
                    // ============================
                    // 1. محاسبه مانده اولیه قبل از بازه
                    // ============================

                    var selectedAccount = await context.DepartmentAccounts.AsNoTracking().Where(x => x.Id == _selectedDepartmentId).Select(x => new { x.Id, x.Code, x.Name }).FirstOrDefaultAsync(token);

                    // When the department no longer exists, the method returns after the message.
                    // The finally block still re-enables the grid and hides the progress display.
                    if (selectedAccount == null)
                    {
                        if (!this.IsDisposed)
                        {
                            CustomMessageBox.Show(AppMessages.RecordNotFound, AppMessages.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        return;
                    }

                    // Each bound is optional: text that does not parse as a Persian date leaves
                    // that side of the range open. For example, an empty to-date means no upper
                    // limit.
                    bool hasDateFilter = false;
                    if (DateTimeHelper.TryParsePersianDateToGregorian(baseToolbar1.TxtFromDate.Text, out DateTime from))
                    {
                        fromDate = from;
                        hasDateFilter = true;
                    }
                    if (DateTimeHelper.TryParsePersianDateToGregorian(baseToolbar1.TxtToDate.Text, out DateTime to))
                    {
                        toDate = to;
                        hasDateFilter = true;
                    }

                    token.ThrowIfCancellationRequested();

                    decimal openingRemain = 0;

                    // The opening balance is computed only when there is a from-date, as debit
                    // minus credit over all of the department's detail lines dated strictly before
                    // it.
                    if (fromDate.HasValue)
                    {
                        FrmMain.SetProgressStatus(AppMessages.CalculatingRemain);
                        // Casting to decimal? lets the database sum return null when no earlier
                        // lines exist; GetValueOrDefault turns that null into 0 instead of
                        // throwing.
                        openingRemain = (await context.AccDocDetails
                            .AsNoTracking()
                            .Where(x => x.DepartmentAccountId == _selectedDepartmentId && x.AccDoc.DocDate < fromDate.Value)
                            .SumAsync(x => (decimal?)(x.Debit - x.Credit), token)).GetValueOrDefault();
                    }

                    token.ThrowIfCancellationRequested();
                    // ============================
                    // QUERY اصلی
                    // ============================
                    FrmMain.SetProgressStatus(AppMessages.Searching);
                    // One result per detail line, not per document, so a document with two lines
                    // for this department yields two rows. A blank description is replaced by a
                    // fixed prefix followed by the document type name.
                    var query = context.AccDocs
                        .Join(context.AccDocDetails,
                              accDoc => accDoc.Id,
                              accDocDetail => accDocDetail.AccDocId,
                              (accDoc, accDocDetail) => new { accDoc, accDocDetail })
                        .Where(x => x.accDocDetail.DepartmentAccountId == _selectedDepartmentId)
                        .Select(x => new
                        {
                            DocumentId = x.accDoc.Id,
                            DocumentType = x.accDoc.AccDocType.Name,
                            DocumentNumber = x.accDoc.DocNo,
                            AccDocDate = x.accDoc.DocDate,
                            AccDocDescription = string.IsNullOrWhiteSpace(x.accDoc.Description) ?
                                                "بدون شرح سند - " + x.accDoc.AccDocType.Name :
                                                (x.accDoc.Description),
                            Debit = x.accDocDetail.Debit,
                            Credit = x.accDocDetail.Credit
                        });

                    // The from-date bound is inclusive here, matching the strictly-before
                    // condition of the opening-balance sum, so no line is counted in both.
                    if (fromDate.HasValue)
                        query = query.Where(x => x.AccDocDate >= fromDate.Value);

                    if (toDate.HasValue)
                        query = query.Where(x => x.AccDocDate <= toDate.Value);

                    // The live-search text also filters the database query. A refresh with text in
                    // the search box therefore loads, and computes running balances for, only the
                    // matching lines.
                    string? searchTerm = baseToolbar1.TxtLiveSearch.Text.Trim();

                    if (!string.IsNullOrEmpty(searchTerm))
                    {
                        query = query.Where(x =>
                            x.DocumentNumber.Contains(searchTerm) ||
                            (x.AccDocDescription != null && x.AccDocDescription.Contains(searchTerm)) ||
                            x.AccDocDate.ToString().Contains(searchTerm));
                    }

                    // Date order, with document number as the tie-breaker, is the order in which
                    // the running balance is accumulated below.
                    var rawList = await query
                        .OrderBy(x => x.AccDocDate)
                        .ThenBy(x => x.DocumentNumber)
                        .ToListAsync(token);

                    token.ThrowIfCancellationRequested();
                    FrmMain.SetProgressStatus(AppMessages.PrepareData);

                    var finalList = new List<DepartmentTurnoverViewModel>();

                    // ============================
                    // ردیف جاری (مانده اولیه)
                    // ============================

                    if (hasDateFilter && fromDate.HasValue && openingRemain != 0)
                    {
                        finalList.Add(new DepartmentTurnoverViewModel
                        {
                            DocumentId = 0,
                            DocumentType = "-",
                            DocumentNumber = "-",
                            DocumentDate = DateTimeHelper.ToPersianDate(fromDate.Value),
                            Description = "مانده اولیه",
                            TotalDebit = 0,
                            TotalCredit = 0,
                            Remain = openingRemain
                        });
                    }

                    // ============================
                    // محاسبه مانده تجمعی
                    // ============================

                    decimal runningRemain = openingRemain;

                    foreach (var item in rawList)
                    {
                        token.ThrowIfCancellationRequested();

                        // Each row's Remain is the previous Remain plus this line's debit minus
                        // its credit.
                        runningRemain = runningRemain + (item.Debit - item.Credit);
                        finalList.Add(new DepartmentTurnoverViewModel
                        {
                            DocumentId = item.DocumentId,
                            DocumentType = item.DocumentType,
                            DocumentNumber = item.DocumentNumber,
                            DocumentDate = DateTimeHelper.ToPersianDate(item.AccDocDate),
                            Description = item.AccDocDescription,
                            TotalDebit = item.Debit,
                            TotalCredit = item.Credit,
                            Remain = runningRemain
                        });
                    }

                    token.ThrowIfCancellationRequested();
                    FrmMain.SetProgressStatus(AppMessages.PreapreView);

                    // The fresh list replaces `_allDocuments`, so later live searches filter the
                    // newly loaded data.
                    _allDocuments = new SortableBindingList<DepartmentTurnoverViewModel>(finalList);

                    if (!this.IsDisposed)
                    {
                        _bindingSource.DataSource = _allDocuments;
                        _bindingSource.ResetBindings(false);
                        dataGridView1.ClearSelection();
                    }
                    token.ThrowIfCancellationRequested();


                    // ============================
                    // مانده نهایی
                    // ============================

                    if (!this.IsDisposed)
                    {
                        // نمایش مانده نهایی
                        if (finalList.Count > 0)
                        {
                            // The last row's Remain is the closing balance. With no lines in range
                            // but a non-zero opening balance, it is the opening row's value.
                            decimal finalRemain = finalList.Last().Remain;

                            string statusText = $"{AppMessages.Account}: {selectedAccount.Code} - {selectedAccount.Name} | ";

                            if (finalRemain != 0)
                                statusText += $"{AppMessages.FinalRemain}: {Math.Abs(finalRemain).ToString(AppLabels.HelpFormatPrice)} {(finalRemain > 0 ? AppLabels.Debtor : AppLabels.Creditor)}";
                            else
                                statusText += $"{AppMessages.FinalRemain}: {0}";

                            // The row count comes from the queried detail lines, so it excludes
                            // the opening-balance row.
                            statusText += $" | {AppMessages.Rows}: {rawList.Count}";
                            baseToolbar1.LblStatus.Text = statusText;
                        }
                        else
                        {
                            baseToolbar1.LblStatus.Text = $"{AppMessages.Account}: {selectedAccount.Code} - {selectedAccount.Name} | {AppMessages.NoRecord}";
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    // همزمان با جستجوی جدید از response قدیمی کنسل شده‌است.
                    return;
                }
                catch (Exception ex)
                {
                    if (!this.IsDisposed)
                        CustomMessageBox.Show(AppMessages.SearchError + ex.Message, AppMessages.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    AppLogger.LogError(ex);
                }
            }
            finally
            {
                // Only the run that still owns `_ct` resets it, re-enables the grid and hides the
                // progress display. A run superseded by a newer refresh skips this, because the
                // newer run is still loading, and only disposes its own token source.
                if (object.ReferenceEquals(_ct, tokenSource))
                {
                    _ct = null;
                    if (!this.IsDisposed)
                        dataGridView1.Enabled = true;
                    FrmMain.ShowMarqueeProgress(false);
                }

                tokenSource.Dispose();
            }
        }

        /// <summary>
        /// Used when the form opens with a preset department: it shows that department's code and
        /// name in the toolbar, then loads its ledger. When no record is found, the name box is
        /// left as is and the refresh reports the missing record.
        /// </summary>
        private async Task LoadSelectedDepartmentAsync()
        {
            try
            {
                using var context = await _dbContextFactory.CreateDbContextAsync();

                var account = await context.DepartmentAccounts.Where(x => x.Id == _selectedDepartmentId).Select(x => new { x.Code, x.Name }).FirstOrDefaultAsync();

                if (account != null && !this.IsDisposed)
                {
                    baseToolbar1.TxtSelectedFloatAccountName.Text = $"{account.Code} - {account.Name}";
                }
                await RefreshDataAsync();
            }
            catch (Exception ex)
            {
                if (!this.IsDisposed)
                {
                    CustomMessageBox.Show(AppMessages.DepartmentLoadError + ex.Message, AppMessages.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                AppLogger.LogError(ex);
            }
        }

        /// <summary>
        /// Opens the picker at the date currently in the from-date box; the chosen date comes back
        /// through SetFromDate.
        /// </summary>
        private void ShowFromDatePicker()
        {
            string currentFarsiDate = baseToolbar1.TxtFromDate.Text;
            FrmPersianDatePicker.ShowDatePicker(
                baseToolbar1.TxtFromDate,
                SetFromDate,
                this,
                true,
                10,
                currentFarsiDate);
        }

        private void ShowToDatePicker()
        {
            string currentFarsiDate = baseToolbar1.TxtToDate.Text;
            FrmPersianDatePicker.ShowDatePicker(
                baseToolbar1.TxtToDate,
                SetToDate,
                this,
                true,
                10,
                currentFarsiDate);
        }

        /// <summary>
        /// Picker callback: stores the chosen date, then reloads so the range change takes effect
        /// at once.
        /// </summary>
        private void SetFromDate(string date)
        {
            baseToolbar1.TxtFromDate.Text = date;
            EventHandlerExtensions.RunSafe(RefreshDataAsync);
        }

        /// <summary>
        /// Picker callback for the upper bound; like SetFromDate, it writes the text before
        /// refreshing because RefreshDataAsync reads the dates from the toolbar.
        /// </summary>
        private void SetToDate(string date)
        {
            baseToolbar1.TxtToDate.Text = date;
            EventHandlerExtensions.RunSafe(RefreshDataAsync);
        }

        /// <summary>
        /// Runs the selection through ButtonHelper.RunSingleLockAsync with the select button.
        /// </summary>
        private void SelectAccount()
        {
            EventHandlerExtensions.RunSafe(() => ButtonHelper.RunSingleLockAsync(baseToolbar1.BtnSelectPerson, SelectAccountAsync));
        }

        /// <summary>
        /// A department can be chosen only once per form: when one is already set, whether from the
        /// constructor or an earlier pick, the user is told so and false is returned. The selector
        /// lists only active department accounts. Cancelling it still returns true, with nothing
        /// changed.
        /// </summary>
        private async Task<bool> SelectAccountAsync()
        {
            if (_selectedDepartmentId > 0)
            {
                CustomMessageBox.Show(AppMessages.DepartmentAlreadySelected, AppMessages.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            try
            {
                await using var context = await _dbContextFactory.CreateDbContextAsync();

                var selected = await SelectorService.ShowSelectorAsync<DepartmentAccounts>(
                    context,
                    AppMessages.SelectAccountTitle,
                    x => x.IsActive,
                    x => x.Name,
                    x => x.Id.ToString());

                if (selected != null)
                {
                    // The id is stored before refreshing because RefreshDataAsync reads
                    // `_selectedDepartmentId` rather than taking a parameter.
                    _selectedDepartmentId = selected.Id;
                    if (!this.IsDisposed)
                    {
                        baseToolbar1.TxtSelectedFloatAccountName.Text = $"{selected.Code} - {selected.Name}";
                    }
                    await RefreshDataAsync();
                }
                return true;
            }
            catch (Exception ex)
            {
                if (!this.IsDisposed)
                {
                    CustomMessageBox.Show(AppMessages.SelectAccountFailed + ex.Message, AppMessages.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
        }

        /// <summary>
        /// Filters the already loaded rows in memory instead of querying again.
        /// </summary>
        private async Task LiveSearchAsync()
        {
            // While a refresh owns a live token source, the search change is ignored and the
            // loaded rows stay as the refresh produces them.
            if (_ct is not null && !_ct.IsCancellationRequested)
                return;

            // After this 300 ms pause the box is read again, so the filter uses the text as it
            // stands once the pause ends.
            await Task.Delay(300);

            string search = baseToolbar1.TxtLiveSearch.Text.Trim();

            // An empty box restores `_allDocuments` as last loaded; if that refresh ran with
            // search text, this is the database-filtered list.
            if (string.IsNullOrWhiteSpace(search))
            {
                if (!this.IsDisposed)
                {
                    _bindingSource.DataSource = _allDocuments;
                    _bindingSource.ResetBindings(false);
                }
                return;
            }

            // Type, number and description are matched case-insensitively; the id and the Persian
            // date string use a plain Contains. The opening-balance row matches only on its date,
            // its "-" fields or its description.
            var filtered = _allDocuments.Where(x =>
                x.DocumentId.ToString().Contains(search) ||
                (x.DocumentType?.Contains(search, StringComparison.OrdinalIgnoreCase) ?? false) ||
                (x.DocumentNumber?.Contains(search, StringComparison.OrdinalIgnoreCase) ?? false) ||
                (x.Description?.Contains(search, StringComparison.OrdinalIgnoreCase) ?? false) ||
                (x.DocumentDate?.Contains(search) ?? false)).ToList();

            if (!this.IsDisposed)
            {
                _bindingSource.DataSource = new SortableBindingList<DepartmentTurnoverViewModel>(filtered);
                _bindingSource.ResetBindings(false);
            }
        }

        /// <summary>
        /// The search box is cleared before reloading, so the refresh is not limited by the
        /// database-side search filter.
        /// </summary>
        private async Task ClearSearchAndRefreshAsync()
        {
            baseToolbar1.TxtLiveSearch.Clear();
            await RefreshDataAsync();
        }

        private void BaseToolbar_FromDateClicked(object sender, EventArgs e) => ShowFromDatePicker();

        private void BaseToolbar_ToDateClicked(object sender, EventArgs e) => ShowToDatePicker();

        private void BaseToolbar_LiveSearchChanged(object sender, EventArgs e) => EventHandlerExtensions.RunSafe(LiveSearchAsync);

        private void BaseToolbar_RefreshClicked(object sender, EventArgs e) => EventHandlerExtensions.RunSafe(ClearSearchAndRefreshAsync);

        private void BaseToolbar_ToPDFClicked(object sender, EventArgs e) => ExportToPdf();

        private void BaseToolbar_ToExcelClicked(object sender, EventArgs e) => ExportExcel();

        private void BaseToolbar_ExitClicked(object sender, EventArgs e) => Close();

        private void BaseToolbar_SelectPersonClicked(object sender, EventArgs e) => SelectAccount();

        private void ExportToPdf()
        {
            try
            {
                // The QuestPDF community license is set before each export because the library
                // requires a license type before it generates documents.
                QuestPDF.Settings.License = LicenseType.Community;
                QuestPdfExportHelper.ExportToPdf(
                    dataGridView1,
                    AppMessages.AccountTurnover + "_" + baseToolbar1.TxtSelectedFloatAccountName.Text,
                    true);
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(AppMessages.PDFError + ex.Message);
            }
        }

        /// <summary>
        /// The workbook title is today's Persian date, with "." replaced by the app's date
        /// separator, followed by a fixed label and the department name. It falls back to a default
        /// unit name when no department matches, for example when none is selected.
        /// </summary>
        private void ExportExcel()
        {
            try
            {
                // Checking the row count first keeps an empty grid from being exported.
                if (dataGridView1.Rows.Count == 0)
                {
                    CustomMessageBox.Show(AppMessages.NoDataToExport, AppMessages.Notice, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                string currentDate = DateTimeHelper.GetCurrentPersianDate();

                string centerName = AppLabels.UnitDefaultName;
                using (var dbContext = _dbContextFactory.CreateDbContext())
                {
                    var routingUnitName = dbContext.DepartmentAccounts.Where(x => x.Id == _selectedDepartmentId).Select(x => x.Name).FirstOrDefault();
                    if (!string.IsNullOrEmpty(routingUnitName))
                    {
                        centerName = routingUnitName;
                    }
                }
                string reportTitle = currentDate.Replace(".", AppDefaults.DateSeparator).Trim() + AppLabels.StatementFor + centerName;
                ExcelExportHelper.ExportToExcel(dataGridView1, reportTitle + AppLabels.ExcelFileExt, reportTitle);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show(AppMessages.ExcelError + ex.Message, AppMessages.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // Cancelling on close makes an in-flight refresh leave at its next token check.
                _ct?.Cancel();
            }
            catch { }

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
        /// Builds the grid and toolbar with their colors and fonts. The grid runs right-to-left and
        /// has a styled totals row. The toolbar is added after the grid, so its Top docking is laid
        /// out first and the grid fills only the space below it.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            dataGridView1 = new DataGridViewTotals();
            baseToolbar1 = new BaseToolbar();
            ((ISupportInitialize)dataGridView1).BeginInit();
            SuspendLayout();
            // 
            // dataGridView1
            // 
            dataGridView1.AllowUserToOrderColumns = true;
            dataGridView1.BackgroundColor = Color.FromArgb(127, 179, 201);
            dataGridView1.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle1.Font = new Font(AppDefaults.BoldFont, 10F, FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = Color.White;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dataGridView1.ColumnHeadersHeight = 32;
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new Font(AppDefaults.RegularFont, 9.2F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = Color.White;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            dataGridView1.Dock = DockStyle.Fill;
            dataGridView1.EnableHeadersVisualStyles = false;
            dataGridView1.Font = new Font(AppDefaults.RegularFont, 9.2F);
            dataGridView1.Location = new Point(0, 28);
            dataGridView1.Name = "dataGridView1";
            dataGridView1.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new Font(AppDefaults.RegularFont, 9.2F);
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
            dataGridView1.TotalRowFont = new Font(AppDefaults.RegularFont, 9.2F);
            dataGridView1.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            dataGridView1.TotalRowHeight = 25;
            // 
            // baseToolbar1
            // 
            baseToolbar1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            baseToolbar1.BackColor = Color.FromArgb(232, 240, 242);
            baseToolbar1.Dock = DockStyle.Top;
            baseToolbar1.Font = new Font(AppDefaults.RegularFont, 9.2F);
            baseToolbar1.ForeColor = Color.FromArgb(26, 46, 53);
            baseToolbar1.Location = new Point(0, 0);
            baseToolbar1.Margin = new Padding(0);
            baseToolbar1.MinimumSize = new Size(310, 24);
            baseToolbar1.Name = "baseToolbar1";
            baseToolbar1.Size = new Size(884, 28);
            baseToolbar1.TabIndex = 34;
            // 
            // FrmDepartmentTurnover
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(884, 461);
            Controls.Add(dataGridView1);
            Controls.Add(baseToolbar1);
            Font = new Font(AppDefaults.RegularFont, 9.2F, FontStyle.Regular, GraphicsUnit.Point, 178);
            MinimumFormSize = new Size(900, 500);
            MinimumSize = new Size(900, 500);
            Name = "FrmDepartmentTurnover";
            Text = "گردش مرکز هزینه";
            ((ISupportInitialize)dataGridView1).EndInit();
            ResumeLayout(false);
        }
    }
}
