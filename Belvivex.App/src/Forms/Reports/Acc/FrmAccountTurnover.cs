/*
 * Shows the running turnover of one chart-of-accounts entry and all accounts below it in the
 * ParentId tree, as a read-only grid with a debit and credit totals row, loaded in pages of 200
 * rows. LoadDataAsync resets the shared state (the _displayedData list, page and row counters,
 * opening balance and total count) and loads the first page. Scrolling, the mouse wheel and
 * navigation keys call LoadNextPage, which appends more pages through LoadPageAsync using the same
 * filter and ordering. Each row's Remain carries the running balance on from the row before it,
 * starting from the balance before the from-date. The toolbar supplies the dates, the account
 * choice, an in-memory text filter, the exports and opening the selected voucher, and closing that
 * voucher reloads the report.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.acc;
using Belvivex.App.Forms.acc.AccountigSelector;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Services;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Helpers;
using Microsoft.EntityFrameworkCore;
using QuestPDF.Infrastructure;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Reports.Acc
{
    /// <summary>
    /// Report form that keeps every loaded row in _displayedData and binds the grid to it, or to a
    /// filtered copy, through _bindingSource.
    /// </summary>
    public class FrmAccountTurnover : BaseForm
    {
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IReportService _reportService;
        /// <summary>
        /// Root account of the report. A value of 0 or less means no account is chosen, and
        /// LoadDataAsync then shows an empty grid.
        /// </summary>
        private long _selectedAccountId;
        /// <summary>
        /// _fromDate and _toDate only fill the toolbar date boxes in SetupToolbar. Every query
        /// reads its dates back from the toolbar text through GetDateValuesFromToolbar.
        /// </summary>
        private DateTime _fromDate;
        private DateTime? _toDate;
        private BindingSource _bindingSource;
        /// <summary>
        /// Number of detail rows that match the current filter, not counting the synthetic
        /// opening-balance row. Paging stops once _currentPageNumber * _pageSize reaches this
        /// value.
        /// </summary>
        private int _totalRecords;
        /// <summary>
        /// Count of pages already appended. It is reset to 0 by LoadDataAsync and advanced only
        /// after a page loads without error.
        /// </summary>
        private int _currentPageNumber;
        /// <summary>
        /// Guard that keeps concurrent scroll events from starting a second LoadNextPage while one
        /// is running.
        /// </summary>
        private bool _isLoadingNextPage;
        /// <summary>
        /// Set for the whole of LoadDataAsync. It blocks re-entry, scroll paging and live filtering
        /// while the list is being rebuilt.
        /// </summary>
        private bool _isLoadingData = false;
        /// <summary>
        /// Token source for the current LoadDataAsync queries. It is replaced on each load and
        /// cancelled when the form closes.
        /// </summary>
        private CancellationTokenSource? _liveSearchCancellation;
        /// <summary>
        /// Token source for the 300 ms live-search delay. Each keystroke cancels the previous one.
        /// </summary>
        private CancellationTokenSource? _liveSearchDebounce;
        /// <summary>
        /// Sum of Debit minus Credit before the from-date, used as the starting point of the
        /// running Remain column.
        /// </summary>
        private decimal _openingBalance;
        private bool _hasOpeningBalance;
        /// <summary>
        /// Row counter that continues across pages, so page two starts at 201 when page one held
        /// 200 rows.
        /// </summary>
        private int _currentRowNumber;
        private readonly int _pageSize = 200;
        /// <summary>
        /// Every row loaded so far, in ledger order. The live filter works over this list and never
        /// queries the database.
        /// </summary>
        private List<AccountTurnoverViewModel> _displayedData = new();
        public FrmAccountTurnover(
            IDbContextFactory<DBContext> dbContextFactory,
            IReportService reportService,
            long accountId = 0,
            DateTime? fromDate = null,
            DateTime? toDate = null)
        {
            // The binding source is attached to the list here, but the grid only receives it in
            // CreateColumns during Load.
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            _reportService = reportService;
            _selectedAccountId = accountId;
            // Missing dates fall back to the fiscal year of the current session.
            _fromDate = fromDate ?? Session.Current.FiscalYearStartDate;
            _toDate = toDate ?? Session.Current.FiscalYearEndDate;
            _bindingSource = new BindingSource();
            _bindingSource.DataSource = _displayedData;
            WindowState = FormWindowState.Maximized;
            // Toolbar wiring runs inside RunWithHiddenLoading, separately from the Load handler
            // attached on the next line, which builds the grid columns.
            this.RunWithHiddenLoading(async () => await LoadForm(), "در حال بارگذاری گزارش گردش حساب...");
            this.Load += FrmAccountTurnover_Load;
        }
        /// <summary>
        /// Builds the columns first, because LoadFloatAccount ends in LoadDataAsync, which binds
        /// rows to those columns.
        /// </summary>
        private void FrmAccountTurnover_Load(object sender, EventArgs e)
        {
            try
            {
                CreateColumns();
                // A preset account id opens the form already filled in. Without one, the user must
                // pick an account through the select button.
                if (_selectedAccountId > 0)
                {
                    EventHandlerExtensions.RunSafe(() => LoadFloatAccount(), nameof(LoadFloatAccount));
                }
            }
            catch (Exception ex)
            {
                // A failure here is logged and shown, and the form stays open with whatever was
                // built so far.
                AppLogger.LogError(ex);
                if (!IsDisposed)
                    CustomMessageBox.Show($"خطا در باز کردن پنجره:\n{ex.Message}", "خطا", icon: MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Attaches the toolbar events, fills the toolbar texts and hides the export buttons when
        /// the permission is missing. Any error is logged and shown only if the form still has a
        /// live handle.
        /// </summary>
        private async Task LoadForm()
        {
            try
            {
                await SetupToolbarEventsAsync();
                SetupToolbar();
                AuthorizeButtons();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, nameof(LoadForm));
                if (!IsDisposed && IsHandleCreated)
                    CustomMessageBox.Show($"خطا در بارگذاری فرم:\n{ex.Message}", "خطا", icon: MessageBoxIcon.Error);
            }
        }
        private void SetupToolbar()
        {
            this.Text = "گردش حساب";
            // Shows the initial dates in Persian form. These texts then become the source of the
            // report's date filter.
            toolbar1.TxtFromDate.Text = DateTimeHelper.ToPersianDate(_fromDate);
            toolbar1.TxtToDate.Text = DateTimeHelper.ToPersianDate(_toDate);
            toolbar1.LblStatus.Text = string.Empty;
        }

        private void AuthorizeButtons()
        {
            // The PDF and Excel buttons share one permission code, so both are shown or both are
            // hidden.
            toolbar1.BtnToPDF.Visible = Session.PermissionService.Check(PermissionCodes.FinancialReportExport);
            toolbar1.BtnToExcel.Visible = Session.PermissionService.Check(PermissionCodes.FinancialReportExport);
        }
        private async Task SetupToolbarEventsAsync()
        {
            toolbar1.FromDateClicked += toolbar1_FromDateClicked;
            toolbar1.ToDateClicked += toolbar1_ToDateClicked;
            toolbar1.LiveSearchChanged += toolbar1_LiveSearchChanged;
            toolbar1.RefreshClicked += toolbar1_RefreshClicked;
            toolbar1.ViewClicked += toolbar1_ViewClicked;
            toolbar1.SetToolTip(toolbar1.BtnView, "نمایش سند انتخاب شده");
            toolbar1.BtnView.Margin = new Padding(10, 0, 0, 0);
            toolbar1.ToPDFClicked += toolbar1_ToPDFClicked;
            toolbar1.ToExcelClicked += toolbar1_ToExcelClicked;
            toolbar1.ExitClicked += toolbar1_ExitClicked;
            toolbar1.SelectPersonClicked += toolbar1_SelectPersonClicked;
            // Called after all handlers are attached, so the toolbar can tell which buttons are in
            // use.
            await toolbar1.AutoHideUnusedButtonsAsync();
        }
        private void CreateColumns()
        {
            // Clears columns, hidden columns and summed columns so the grid definition is built
            // from nothing.
            dataGridTotals1.Columns.Clear();
            dataGridTotals1.PermanentlyHiddenColumns.Clear();
            dataGridTotals1.ColumnsToSum.Clear();

            // RowNumber gets a column but stays permanently hidden, so it exists for binding and
            // export without being visible.
            dataGridTotals1.PermanentlyHiddenColumns.Add(nameof(AccountTurnoverViewModel.RowNumber));
            dataGridTotals1.ShowTotals = true;
            // The totals row sums only debit and credit. A running balance has no meaningful
            // total.
            dataGridTotals1.ColumnsToSum.AddRange(new[] { nameof(AccountTurnoverViewModel.TotalDebit), nameof(AccountTurnoverViewModel.TotalCredit) });

            // Manual columns mean RemainAbsolute and the other view-model members without a column
            // here never appear in the grid.
            dataGridTotals1.AutoGenerateColumns = false;
            dataGridTotals1.AllowUserToAddRows = false;
            dataGridTotals1.ReadOnly = true;
            dataGridTotals1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridTotals1.MultiSelect = false;
            // DocumentId is the voucher id that double-click and View use to open the voucher. The
            // opening row uses 0 so it cannot be opened.
            dataGridTotals1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(AccountTurnoverViewModel.DocumentId),
                DataPropertyName = nameof(AccountTurnoverViewModel.DocumentId),
                HeaderText = "شماره",
                Width = 50,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter },
                SortMode = DataGridViewColumnSortMode.Automatic
            });
            dataGridTotals1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(AccountTurnoverViewModel.RowNumber),
                DataPropertyName = nameof(AccountTurnoverViewModel.RowNumber),
                HeaderText = "ردیف",
                Width = 60,
                SortMode = DataGridViewColumnSortMode.Automatic
            });
            dataGridTotals1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(AccountTurnoverViewModel.DocumentType),
                DataPropertyName = nameof(AccountTurnoverViewModel.DocumentType),
                HeaderText = "نوع سند",
                Width = 180,
                SortMode = DataGridViewColumnSortMode.Automatic
            });
            dataGridTotals1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(AccountTurnoverViewModel.DocumentNumber),
                DataPropertyName = nameof(AccountTurnoverViewModel.DocumentNumber),
                HeaderText = "شماره سند",
                Width = 100,
                SortMode = DataGridViewColumnSortMode.Automatic
            });
            dataGridTotals1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(AccountTurnoverViewModel.DocumentDate),
                DataPropertyName = nameof(AccountTurnoverViewModel.DocumentDate),
                HeaderText = "تاریخ",
                Width = 90,
                SortMode = DataGridViewColumnSortMode.Automatic
            });
            dataGridTotals1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(AccountTurnoverViewModel.Description),
                DataPropertyName = nameof(AccountTurnoverViewModel.Description),
                HeaderText = "شرح سند",
                MinimumWidth = 250,
                SortMode = DataGridViewColumnSortMode.Automatic
            });
            // Amount columns use CommonHelpers.DecimalFormat and left alignment inside the
            // right-to-left grid.
            dataGridTotals1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(AccountTurnoverViewModel.TotalDebit),
                DataPropertyName = nameof(AccountTurnoverViewModel.TotalDebit),
                HeaderText = "جمع بدهکار",
                Width = 120,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Format = CommonHelpers.DecimalFormat,
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                },
                SortMode = DataGridViewColumnSortMode.Automatic
            });

            dataGridTotals1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(AccountTurnoverViewModel.TotalCredit),
                DataPropertyName = nameof(AccountTurnoverViewModel.TotalCredit),
                HeaderText = "جمع بستانکار",
                Width = 120,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Format = CommonHelpers.DecimalFormat,
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                },
                SortMode = DataGridViewColumnSortMode.Automatic
            });

            dataGridTotals1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(AccountTurnoverViewModel.Remain),
                DataPropertyName = nameof(AccountTurnoverViewModel.Remain),
                HeaderText = "مانده",
                Width = 120,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Format = CommonHelpers.DecimalFormat,
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                },
                SortMode = DataGridViewColumnSortMode.Automatic
            });

            // RemainType has an empty header and sits beside Remain, showing which side the
            // balance is on.
            dataGridTotals1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = nameof(AccountTurnoverViewModel.RemainType),
                DataPropertyName = nameof(AccountTurnoverViewModel.RemainType),
                HeaderText = "",
                Width = 80,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Alignment = DataGridViewContentAlignment.MiddleLeft
                },
                SortMode = DataGridViewColumnSortMode.Automatic
            });


            // Binding happens only after the columns exist, so the DataPropertyName mapping
            // applies to the first rows shown.
            dataGridTotals1.DataSource = _bindingSource;
            // Scroll, wheel and key events all feed OnScrollLoadMoreAsync, which decides whether
            // another page is needed.
            dataGridTotals1.Scroll += DataGridView_Scroll;
            dataGridTotals1.MouseWheel += DataGridView_MouseWheel;
            dataGridTotals1.KeyDown += DataGridView_KeyDown;
            // Double-Click → Open
            dataGridTotals1.CellDoubleClick += DataGridView_CellDoubleClick;
        }

        /// <summary>
        /// Appends the next page to _displayedData and rebinds the grid without losing the scroll
        /// position. It stops at once if a page is already loading or all pages are in.
        /// </summary>
        private async Task LoadNextPage()
        {
            // Example: 450 matching rows with pages of 200 means pages 0, 1 and 2 load, and after
            // the third page 3 * 200 = 600 ≥ 450 ends paging.
            if (_isLoadingNextPage || (_currentPageNumber * _pageSize >= _totalRecords))
            {
                return;
            }
            _isLoadingNextPage = true;
            try
            {
                // Each page opens its own short-lived context, since the context from
                // LoadDataAsync has already been disposed.
                await using var dbContext = await _dbContextFactory.CreateDbContextAsync();
                // The descendant account set is rebuilt for each page so that it matches the set
                // LoadDataAsync counted against.
                var floatAccountIds = new HashSet<long>(await GetFloatAccountIdsAsync(dbContext, _selectedAccountId, CancellationToken.None));
                // Dates are read from the toolbar again. If the user edited them without
                // reloading, this page would use different bounds than the earlier pages.
                var (fromDate, toDate) = GetDateValuesFromToolbar();
                // _openingBalance is only a fallback here. LoadPageAsync continues from the last
                // loaded row's Remain whenever the list is not empty.
                await LoadPageAsync(dbContext, floatAccountIds, fromDate, toDate, _openingBalance, CancellationToken.None);
                if (!IsDisposed)
                {
                    // Rebinding resets the scroll position, so the first visible row is saved now
                    // and restored afterwards.
                    int currentRow = GetCurrentVisibleRow();
                    dataGridTotals1.Enabled = false;
                    // Setting DataSource to null and back to the same list forces the grid to pick
                    // up rows added to that list.
                    _bindingSource.DataSource = null;
                    _bindingSource.DataSource = _displayedData;
                    // The grid is disabled during the rebind to limit events while the rows are
                    // replaced.
                    _bindingSource.ResetBindings(false);
                    ThemeManager.SetupAlternatingRows(dataGridTotals1, CurrentTheme);
                    dataGridTotals1.Enabled = true;
                    // The saved row is restored only if it is still within range.
                    RestoreCurrentVisibleRow(currentRow);
                }
                // Splits the toolbar text "code ـ name", as written by OnSelectPersonNew and
                // LoadFloatAccount. If the separator is missing or no account is chosen, a
                // placeholder is passed to UpdateHeaderInfo.
                UpdateHeaderInfo(_selectedAccountId > 0 && toolbar1.TxtSelectedFloatAccountName.Text.Contains(" ـ ") 
                    ? toolbar1.TxtSelectedFloatAccountName.Text.Split(" ـ ")[0] : "جمع کل", _selectedAccountId > 0 && toolbar1.TxtSelectedFloatAccountName.Text.Contains(" ـ ")
            ? toolbar1.TxtSelectedFloatAccountName.Text.Split(" ـ ")[1] : "جمع کل");
            }
            catch (Exception ex)
            {
                // Errors are only logged. The finally block below still clears the guard and
                // re-enables the grid.
                AppLogger.LogError(ex, "LoadNextPage");
            }
            finally
            {
                // Clearing the guard in finally means a failed page does not block later scroll
                // attempts.
                _isLoadingNextPage = false;
                if (!IsDisposed)
                    dataGridTotals1.Enabled = true;
            }
        }
        /// <summary>
        /// Cancels the pending debounce delay and any running report queries before the form
        /// closes. Awaiting code then ends through its OperationCanceledException handlers.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                _liveSearchDebounce?.Cancel();
                _liveSearchDebounce?.Dispose();
                _liveSearchDebounce = null;
                _liveSearchCancellation?.Cancel();
                _liveSearchCancellation?.Dispose();
                _liveSearchCancellation = null;
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, nameof(OnFormClosing));
            }
            base.OnFormClosing(e);
        }
        /// <summary>
        /// Disposes designer components, then lets the base form dispose the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout: a toolbar docked at the top and the totals grid filling the remaining
        /// space, both in the theme's colours.
        /// </summary>
        private void InitializeComponent()
        {
            dataGridTotals1 = new DataGridViewTotals();
            toolbar1 = new BaseToolbar();
            ((ISupportInitialize)dataGridTotals1).BeginInit();
            SuspendLayout();
            // 
            // dataGridTotals1
            // 
            dataGridTotals1.AllowUserToOrderColumns = true;
            dataGridTotals1.BackgroundColor = Color.FromArgb(127, 179, 201);
            dataGridTotals1.BorderStyle = BorderStyle.None;
            dataGridTotals1.ColumnHeadersDefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleCenter,
                BackColor = Color.FromArgb(32, 81, 90),
                Font = new Font("Segoe UI", 10F, FontStyle.Bold),
                ForeColor = Color.White,
                SelectionBackColor = SystemColors.Highlight,
                SelectionForeColor = SystemColors.HighlightText,
                WrapMode = DataGridViewTriState.True
            };
            dataGridTotals1.ColumnHeadersHeight = 32;
            dataGridTotals1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridTotals1.DefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleLeft,
                BackColor = Color.FromArgb(232, 240, 242),
                Font = new Font("Segoe UI", 9.2F),
                ForeColor = Color.FromArgb(26, 46, 53),
                SelectionBackColor = Color.SteelBlue,
                SelectionForeColor = Color.White,
                WrapMode = DataGridViewTriState.False
            };
            dataGridTotals1.Dock = DockStyle.Fill;
            dataGridTotals1.EnableHeadersVisualStyles = false;
            dataGridTotals1.Font = new Font("Segoe UI", 9.2F);
            dataGridTotals1.Location = new Point(0, 30);
            dataGridTotals1.Name = "dataGridTotals1";
            dataGridTotals1.RightToLeft = RightToLeft.Yes;
            dataGridTotals1.RowHeadersDefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleLeft,
                BackColor = Color.FromArgb(32, 81, 90),
                Font = new Font("Segoe UI", 9.2F),
                ForeColor = Color.White,
                SelectionBackColor = SystemColors.Highlight,
                SelectionForeColor = SystemColors.HighlightText,
                WrapMode = DataGridViewTriState.True
            };
            dataGridTotals1.RowHeadersWidth = 20;
            dataGridTotals1.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridTotals1.Size = new Size(900, 470);
            dataGridTotals1.TabIndex = 33;
            dataGridTotals1.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            dataGridTotals1.TotalRowFont = new Font("Segoe UI", 9.2F);
            dataGridTotals1.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            dataGridTotals1.TotalRowHeight = 25;
            // 
            // toolbar1
            // 
            toolbar1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            toolbar1.BackColor = Color.FromArgb(232, 240, 242);
            toolbar1.Dock = DockStyle.Top;
            toolbar1.Font = new Font("Segoe UI", 9.2F);
            toolbar1.ForeColor = Color.FromArgb(26, 46, 53);
            toolbar1.Location = new Point(0, 0);
            toolbar1.Margin = new Padding(0);
            toolbar1.MinimumSize = new Size(310, 24);
            toolbar1.Name = "Toolbar1";
            toolbar1.Size = new Size(900, 30);
            toolbar1.TabIndex = 34;
            // 
            // FrmAccountTurnover
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(900, 500);
            Controls.Add(dataGridTotals1);
            Controls.Add(toolbar1);
            Font = new Font("Segoe UI", 9.2F, FontStyle.Regular, GraphicsUnit.Point, 178);
            MinimumFormSize = new Size(900, 500);
            MinimumSize = new Size(900, 500);
            Name = "FrmAccountTurnover";
            Text = "FrmAccountTurnover";
            ((ISupportInitialize)dataGridTotals1).EndInit();
            ResumeLayout(false);
        }
        #region Event Methods
        /// <summary>
        /// Opens the Persian date picker with the current text. NewFromDateSelected runs once a
        /// date is chosen.
        /// </summary>
        private void toolbar1_FromDateClicked(object sender, EventArgs e)
        {
            var text = toolbar1.TxtFromDate.Text;
            FrmPersianDatePicker.ShowDatePicker(toolbar1.TxtFromDate, NewFromDateSelected, this, true, 10, text);
        }
        // وقتی کاربر تاریخ را جدید جدیدی را از دیتا پیکر انتخاب کرد
        void NewFromDateSelected(string persianDate)
        {
            // Writing the text first matters, because LoadDataAsync reads the date back from this
            // box.
            toolbar1.TxtFromDate.Text = persianDate;
            EventHandlerExtensions.RunSafe(() => LoadDataAsync(), nameof(NewFromDateSelected));
        }
        private void toolbar1_ToDateClicked(object sender, EventArgs e)
        {
            var text = toolbar1.TxtToDate.Text;
            FrmPersianDatePicker.ShowDatePicker(toolbar1.TxtToDate, NewToDateSelected, this, true, 10, text);
        }
        // وقتی کاربر تاریخ را جدید جدیدی را از دیتا پیکر انتخاب کرد
        void NewToDateSelected(string persianDate)
        {
            // Like the from-date, the new to-date must be in the box before the reload reads it.
            toolbar1.TxtToDate.Text = persianDate;
            EventHandlerExtensions.RunSafe(() => LoadDataAsync(), nameof(NewToDateSelected));
        }
        private void toolbar1_SelectPersonClicked(object sender, EventArgs e)
        {
            // Account selection runs through ToolbarSelectPersonAsync, which routes it through
            // ButtonHelper.RunSingleLockAsync with the select button.
            EventHandlerExtensions.RunSafe<bool>(() => ToolbarSelectPersonAsync(), nameof(ToolbarSelectPersonAsync));
        }
        /// <summary>
        /// View opens the voucher of the current row, with the same rule as double-click.
        /// </summary>
        private void toolbar1_ViewClicked(object sender, EventArgs e)
        {
            GridOpenDocument();
        }
        private void toolbar1_ExitClicked(object sender, EventArgs e)
        {
            if (!IsDisposed)
                Close();
        }
        /// <summary>
        /// Exports the grid as displayed to PDF, including a live-search filter if one is applied.
        /// </summary>
        private void toolbar1_ToPDFClicked(object sender, EventArgs e)
        {
            try
            {
                // QuestPDF requires the license type to be set before a document is generated.
                QuestPDF.Settings.License = LicenseType.Professional;
                QuestPdfExportHelper.ExportToPdf(dataGridTotals1, "گردش حساب", true);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "ConvertReportToPdf");
                if (!IsDisposed)
                    CustomMessageBox.Show(" خطا در ایجاد فایل pdf\n" + ex.Message, "خطا", icon: MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Exports the grid to Excel under a file name built from today's Persian date and the
        /// account name.
        /// </summary>
        private void toolbar1_ToExcelClicked(object sender, EventArgs e)
        {
            try
            {
                // The date's slashes become dashes below because a file name cannot contain "/".
                // For example, yyyy/mm/dd becomes yyyy-mm-dd.
                string dateText = DateTimeHelper.GetCurrentPersianDate();
                // Placeholder name kept when no account row matches, for example when no account
                // is chosen and the id is 0.
                string accountName = "جمع کل";
                using (var dbContext = _dbContextFactory.CreateDbContext())
                {
                    // Uses a synchronous context and query because this is a click handler that
                    // does not await.
                    var result = dbContext.ChartOfAccounts.Where(x => x.Id == _selectedAccountId).Select(x => x.Name).FirstOrDefault();
                    if (!string.IsNullOrEmpty(result))
                    {
                        accountName = result;
                    }
                }
                string title = $"{dateText.Replace("/", "-").Trim()} گردش-{accountName}";
                ExcelExportHelper.ExportToExcel(dataGridTotals1,
                    $"{title}.xlsx", title);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "ConvertReportToExcel");
                if (!IsDisposed)
                    CustomMessageBox.Show("خطا در ایجاد فایل اکسل \n" + ex.Message, "خطا", icon: MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Every text change starts a debounced in-memory filter. Only the last change within 300
        /// ms is applied.
        /// </summary>
        private void toolbar1_LiveSearchChanged(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => RefreshGridAsync(), nameof(RefreshGridAsync));
        }
        void toolbar1_RefreshClicked(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => RefreshReportAsync(), nameof(RefreshReportAsync));
        }
        /// <summary>
        /// Clears the live filter text and reloads from the first page with the current toolbar
        /// dates and account.
        /// </summary>
        private async Task RefreshReportAsync()
        {
            toolbar1.TxtLiveSearch.Clear();
            await LoadDataAsync();
        }
        private void DataGridView_Scroll(object? sender, ScrollEventArgs e)
        {
            // Only the end of a scroll or thumb dragging triggers paging, not every small scroll
            // step.
            if (e.Type == ScrollEventType.EndScroll || e.Type == ScrollEventType.ThumbTrack)
            {
                EventHandlerExtensions.RunSafe(() => OnScrollLoadMoreAsync(), nameof(DataGridView_Scroll));
            }
        }
        private void DataGridView_MouseWheel(object? sender, MouseEventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => OnScrollLoadMoreAsync(), nameof(DataGridView_MouseWheel));
        }
        /// <summary>
        /// Navigation keys can move past the loaded rows, so they also check whether another page
        /// is needed.
        /// </summary>
        private void DataGridView_KeyDown(object? sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.PageDown || e.KeyCode == Keys.PageUp ||
                e.KeyCode == Keys.Home || e.KeyCode == Keys.End ||
                e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
            {
                EventHandlerExtensions.RunSafe(() => OnScrollLoadMoreAsync(), nameof(DataGridView_KeyDown));
            }
        }

        /// <summary>
        /// Loads the next page when the visible window comes within 30 rows of the end of the
        /// loaded list.
        /// </summary>
        private async Task OnScrollLoadMoreAsync()
        {
            try
            {
                // Skips the check while a full load or a page load is running, or once all rows
                // are loaded.
                if (_isLoadingNextPage || _isLoadingData || (_currentPageNumber * _pageSize >= _totalRecords))
                    return;
                // A value below 0 means the grid shows no rows yet, so there is nothing to
                // measure.
                int firstRow = dataGridTotals1.FirstDisplayedScrollingRowIndex;
                if (firstRow < 0)
                    return;
                int visibleRows = dataGridTotals1.DisplayedRowCount(false);
                // Example: with 200 rows loaded, first visible row 160 and 15 visible rows, 175 ≥
                // 170, so the next page loads.
                if (firstRow + visibleRows >= _displayedData.Count - 30)
                    await LoadNextPage();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, nameof(OnScrollLoadMoreAsync));
            }
        }
        /// <summary>
        /// Returns -1 instead of throwing if the grid cannot report its first visible row.
        /// </summary>
        private int GetCurrentVisibleRow()
        {
            try
            {
                return dataGridTotals1.FirstDisplayedScrollingRowIndex;
            }
            catch { return -1; }
        }

        /// <summary>
        /// Ignores an index outside the current rows and any error from setting the scroll
        /// position.
        /// </summary>
        private void RestoreCurrentVisibleRow(int currentRow)
        {
            try
            {
                if (currentRow >= 0 && currentRow < dataGridTotals1.Rows.Count)
                    dataGridTotals1.FirstDisplayedScrollingRowIndex = currentRow;
            }
            catch { }
        }
        #endregion
        #region Utility Methods
        /// <summary>
        /// Shows the account selector on a fresh context with a fixed list of values. On OK it
        /// stores the id, writes "code ـ title" into the toolbar and reloads the report.
        /// </summary>
        private async Task<bool> OnSelectPersonNew()
        {
            await using (var db = await _dbContextFactory.CreateDbContextAsync())
            using (FrmChartOfAccountSelector frm = new(db, new List<int>() { 1, 2, 3, 4 }))
            {
                try
                {
                    if (await FormDialogHelper.ShowDialogAsync(frm, this) == DialogResult.OK)
                    {
                        _selectedAccountId = frm.SelectedId;
                        // This separator format is the one LoadNextPage splits to rebuild the
                        // header text.
                        toolbar1.TxtSelectedFloatAccountName.Text = $"{frm.SelectedCode} ـ {frm.SelectedTitle}";
                        await LoadDataAsync();
                    }
                }
                catch (Exception ex)
                {
                    AppLogger.LogError(ex);
                }
            }
            // Returns true whether the dialog was accepted, cancelled or failed. Errors inside the
            // dialog are only logged.
            return true;
        }
        private Task<bool> ToolbarSelectPersonAsync()
        {
            return ButtonHelper.RunSingleLockAsync(toolbar1.BtnSelectPerson, OnSelectPersonNew);
        }

        /// <summary>
        /// Used when the form opens with a preset account. It fills the toolbar account text, then
        /// loads the report.
        /// </summary>
        private async Task LoadFloatAccount()
        {
            try
            {
                await using var db = await _dbContextFactory.CreateDbContextAsync();
                var account = await db.ChartOfAccounts.AsNoTracking().Where(x => x.Id == _selectedAccountId)
                    .Select(x => new { x.Code, x.Name }).FirstOrDefaultAsync();
                if (account != null && !IsDisposed)
                    toolbar1.TxtSelectedFloatAccountName.Text = $"{account.Code} ـ {account.Name}";
                // The report loads even if the account row is not found. LoadDataAsync then
                // reports the missing account itself.
                await LoadDataAsync();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, nameof(LoadFloatAccount));
                if (!IsDisposed)
                    CustomMessageBox.Show("خطا در بارگذاری حساب:\n" + ex.Message, "خطا", icon: MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Filters the loaded rows by the live-search text after a 300 ms pause. It does nothing
        /// while a full load is running.
        /// </summary>
        private async Task RefreshGridAsync()
        {
            if (_isLoadingData) return;
            // لغو درخواست قبلی
            _liveSearchDebounce?.Cancel();
            _liveSearchDebounce?.Dispose();
            // A fresh token per keystroke, so a newer keystroke cancels the older delay.
            _liveSearchDebounce = new CancellationTokenSource();
            var token = _liveSearchDebounce.Token;

            try
            {
                // A cancelled delay throws OperationCanceledException, which is caught below and
                // ends this call quietly.
                await Task.Delay(300, token);
                if (token.IsCancellationRequested) return;
                string filterText = toolbar1.TxtLiveSearch.Text.Trim();
                // An empty filter rebinds the full list of loaded rows.
                if (string.IsNullOrWhiteSpace(filterText))
                {
                    if (!IsDisposed)
                    {
                        _bindingSource.DataSource = _displayedData;
                        _bindingSource.ResetBindings(false);
                    }
                    return;
                }
                // Searches only the rows loaded so far. Id and date matches are case-sensitive,
                // while type, number and description ignore case.
                var filtered = _displayedData.Where(x =>
                    x.DocumentId.ToString().Contains(filterText) ||
                    (x.DocumentType?.Contains(filterText, StringComparison.OrdinalIgnoreCase) == true) ||
                    (x.DocumentNumber?.Contains(filterText, StringComparison.OrdinalIgnoreCase) == true) ||
                    (x.Description?.Contains(filterText, StringComparison.OrdinalIgnoreCase) == true) ||
                    (x.DocumentDate?.Contains(filterText) == true))
                    .ToList();
                if (!IsDisposed)
                {
                    _bindingSource.DataSource = filtered;
                    _bindingSource.ResetBindings(false);
                }
            }
            catch (OperationCanceledException)
            {
                // عملیات لغو شده است
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
            }
        }

        /// <summary>
        /// One grid row. Remain holds the running balance after this row. The opening row has
        /// RowNumber 0 and DocumentId 0.
        /// </summary>
        public class AccountTurnoverViewModel
        {
            [DisplayName("ردیف")]
            public int RowNumber { get; set; }

            [DisplayName("شناسه سند")]
            public long DocumentId { get; set; }

            [DisplayName("نوع سند")]
            public string? DocumentType { get; set; }

            [DisplayName("شماره سند")]
            public string? DocumentNumber { get; set; }

            [DisplayName("تاریخ سند")]
            public string? DocumentDate { get; set; }

            [DisplayName("شرح سند")]
            public string? Description { get; set; }


            /// <summary>
            /// The format shows negatives in parentheses, so -1234.5 renders as (1,234.5).
            /// </summary>
            [DisplayName("جمع بدهکار")]
            [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
            public decimal TotalDebit { get; set; }

            [DisplayName("جمع بستانکار")]
            [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
            public decimal TotalCredit { get; set; }

            [DisplayName("مانده")]
            [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
            public decimal Remain { get; set; }

            /// <summary>
            /// Computed from Remain: one label for a positive balance, one for a negative balance
            /// and one for zero.
            /// </summary>
            [DisplayName("نوع مانده")]
            public string? RemainType
            {
                get
                {
                    if (Remain > 0) return "بد";
                    if (Remain < 0) return "بس";
                    return "بدون";
                }
            }

            /// <summary>
            /// Magnitude of Remain. For example, a Remain of -250 gives 250 here, with RemainType
            /// giving the side.
            /// </summary>
            [DisplayName("مانده حساب")]
            [DisplayFormat(DataFormatString = "#,##0.##;(#,##0.##)")]
            public decimal RemainAbsolute => Math.Abs(Remain);
        }
        /// <summary>
        /// Rebuilds the report from the first page: finds the account and its descendants, computes
        /// the opening balance, counts matching rows, adds an opening row when needed and loads
        /// page one. It reports progress through FrmMain.
        /// </summary>
        private async Task LoadDataAsync()
        {
            // With no account chosen it clears the list, rebinds and shows a prompt, without
            // touching the database.
            if (_selectedAccountId <= 0)
            {
                _displayedData.Clear();
                if (!IsDisposed)
                {
                    _bindingSource.DataSource = null;
                    _bindingSource.DataSource = _displayedData;
                }
                toolbar1.LblStatus.Text = "لطفاً یک حساب را انتخاب کنید";
                return;
            }
            // A call made while another load runs returns here. Whichever load finishes first
            // decides what is shown.
            if (_isLoadingData)
                return;
            _isLoadingData = true;
            // The new token is passed to every query below, so closing the form cancels this load.
            _liveSearchCancellation?.Cancel();
            _liveSearchCancellation?.Dispose();
            _liveSearchCancellation = new CancellationTokenSource();
            var token = _liveSearchCancellation.Token;
            // Unbinding during the load keeps the grid from drawing a list that is being cleared
            // and refilled.
            if (!IsDisposed)
            {
                dataGridTotals1.Enabled = false;
                _bindingSource.DataSource = null;
            }

            try
            {
                FrmMain.ShowMarqueeProgress(true, "در حال بارگذاری گردش حساب...");
                // Each yield lets the UI message loop run, so progress text updates between the
                // database steps.
                await Task.Yield();
                await using var dbContext = await _dbContextFactory.CreateDbContextAsync(token);
                var account = await dbContext.ChartOfAccounts.AsNoTracking().Where(x => x.Id == _selectedAccountId)
                    .Select(x => new { x.Id, x.Code, x.Name }).FirstOrDefaultAsync(token);
                // A missing account ends the load with the grid unbound. The finally block still
                // re-enables it.
                if (account == null)
                {
                    FrmMain.ShowMarqueeProgress(false, string.Empty);
                    CustomMessageBox.Show("حساب انتخاب شده یافت نشد", "خطا", icon: MessageBoxIcon.Error);
                    return;
                }
                // A date box that fails to parse gives null, which removes that bound from every
                // query below.
                var (fromDate, toDate) = GetDateValuesFromToolbar();
                bool hasDateFilter = fromDate.HasValue || toDate.HasValue;
                FrmMain.SetProgressStatus("در حال دریافت زیرحساب‌ها...");
                await Task.Yield();
                // The root id plus all its descendants, so postings on child accounts count toward
                // the selected parent.
                var accountIds = await GetFloatAccountIdsAsync(dbContext, _selectedAccountId, token);
                var floatAccountIds = new HashSet<long>(accountIds);
                FrmMain.UpdateProgress(20, $"{accountIds.Count} حساب شناسایی شد");
                await Task.Yield();
                FrmMain.SetProgressStatus("در حال محاسبه مانده ابتدای دوره...");
                await Task.Yield();
                // The opening balance is reset for each load and is only computed when a from-date
                // exists. With no from-date, every posting falls inside the period.
                _openingBalance = 0;
                if (fromDate.HasValue)
                {
                    // The cast to decimal? makes SumAsync return null on no rows instead of
                    // failing, and GetValueOrDefault turns that null into 0.
                    var opening = await dbContext.AccDocDetails.AsNoTracking()
                        .Where(x => floatAccountIds.Contains(x.ChartOfAccountId) && x.AccDoc.DocDate < fromDate.Value)
                        .SumAsync(x => (decimal?)(x.Debit - x.Credit), token);
                    _openingBalance = opening.GetValueOrDefault();
                }
                // An opening row is added only for a non-zero balance, so a period starting at
                // zero begins directly with postings.
                _hasOpeningBalance = _openingBalance != 0;
                FrmMain.SetProgressStatus("در حال شمارش اسناد...");
                await Task.Yield();
                // This filter must match the one in LoadPageAsync exactly, or the count would stop
                // paging too early or too late.
                var query = dbContext.AccDocDetails.AsNoTracking()
                    .Where(x => floatAccountIds.Contains(x.ChartOfAccountId));
                if (fromDate.HasValue)
                    query = query.Where(x => x.AccDoc.DocDate >= fromDate.Value);
                if (toDate.HasValue)
                    query = query.Where(x => x.AccDoc.DocDate <= toDate.Value);
                _totalRecords = await query.CountAsync(token);
                FrmMain.UpdateProgress(40, $"{_totalRecords} ردیف یافت شد");
                await Task.Yield();
                // Resets all paging state before page one, so LoadPageAsync starts at skip 0 and
                // at row number 1.
                _displayedData.Clear();
                _currentPageNumber = 0;
                _isLoadingNextPage = false;
                _currentRowNumber = 0;
                if (_hasOpeningBalance)
                {
                    // Synthetic first row carrying the balance before the period. LoadPageAsync
                    // then continues its running balance from this row's Remain.
                    _displayedData.Add(new AccountTurnoverViewModel
                    {
                        RowNumber = 0,
                        DocumentId = 0,
                        DocumentType = "مانده از قبل",
                        DocumentNumber = "-",
                        DocumentDate = hasDateFilter && fromDate.HasValue ? DateTimeHelper.ToPersianDate(fromDate.Value) : "-",
                        Description = "مانده ابتدای دوره حساب " + account.Code + " ",
                        TotalDebit = 0,
                        TotalCredit = 0,
                        Remain = _openingBalance
                    });
                }
                // Loads only the first 200 rows. Later pages come from LoadNextPage as the user
                // scrolls.
                await LoadPageAsync(dbContext, floatAccountIds, fromDate, toDate, _openingBalance, token);
                // Rebinding happens only if the form is still open after the awaits.
                if (!IsDisposed)
                {
                    _bindingSource.DataSource = _displayedData;
                    _bindingSource.ResetBindings(false);
                    ThemeManager.SetupAlternatingRows(dataGridTotals1, CurrentTheme);
                    dataGridTotals1.ClearSelection();
                }
                UpdateHeaderInfo(account.Code, account.Name);
                // The row total adds 1 for the opening row, so the status line compares like with
                // like.
                FrmMain.ShowMarqueeProgress(false, $"نمایش {_displayedData.Count} سطر/{_totalRecords + (_hasOpeningBalance ? 1 : 0)} ردیف");
            }
            catch (OperationCanceledException)
            {
                // A cancelled load, for example from closing the form, only updates the progress
                // text.
                FrmMain.ShowMarqueeProgress(false, "عملیات لغو شد");
            }
            catch (Exception ex)
            {
                FrmMain.ShowMarqueeProgress(false, "خطا در بارگذاری");
                AppLogger.LogError(ex, nameof(LoadDataAsync));
                if (!IsDisposed)
                    CustomMessageBox.Show("خطا در بارگذاری گردش حساب:\n" + ex.Message, "خطا", icon: MessageBoxIcon.Error);
            }
            finally
            {
                if (!IsDisposed)
                {
                    dataGridTotals1.Enabled = true;
                }
                // Cleared in finally so a failed or cancelled load does not block later loads.
                _isLoadingData = false;
            }
        }
        /// <summary>
        /// Converts both toolbar date texts from Persian to Gregorian. A text that fails to parse
        /// yields null, meaning no bound on that side.
        /// </summary>
        private (DateTime? fromDate, DateTime? toDate) GetDateValuesFromToolbar()
        {
            DateTime? fromDate = null;
            DateTime? toDate = null;
            if (DateTimeHelper.TryParsePersianDateToGregorian(toolbar1.TxtFromDate.Text, out var parsedFromDate))
                fromDate = parsedFromDate;
            if (DateTimeHelper.TryParsePersianDateToGregorian(toolbar1.TxtToDate.Text, out var parsedToDate))
                toDate = parsedToDate;
            return (fromDate, toDate);
        }
        /// <summary>
        /// Writes the status line with the account and the last loaded row's running balance. It
        /// also shows loaded rows against total rows.
        /// </summary>
        private void UpdateHeaderInfo(string? accountCode, string? floatAccountName)
        {
            // A blank code replaces both the code and the name with the placeholder, as
            // LoadNextPage does when no account text is present.
            if (string.IsNullOrWhiteSpace(accountCode))
            {
                accountCode = "جمع کل";
                floatAccountName = "جمع کل";
            }
            // With no rows there is no balance to report, so only the account is shown.
            if (_displayedData.Count == 0)
            {
                toolbar1.LblStatus.Text = $"نمایش گردش حساب ({accountCode} ـ {floatAccountName})";
                return;
            }
            // This is the running balance at the last loaded row, so it equals the period's
            // closing balance only once every page is loaded.
            decimal remain = _displayedData.Last().Remain;
            var text = $"نمایش گردش حساب ({accountCode} ـ {floatAccountName}) و مانده پایانی حساب ";
            // A zero balance gets its own wording. Otherwise the absolute amount is formatted and
            // the sign picks one word for positive and another for negative.
            var accountText = remain == 0 ? "در تراز " : $"برابر {Math.Abs(remain).ToString(CommonHelpers.DecimalFormat)} " + (remain > 0 ? "بدهکار" : "بستانکار");
            text += accountText;

            text += $" ـ {_displayedData.Count} سطر/{_totalRecords + (_hasOpeningBalance ? 1 : 0)}";
            toolbar1.LblStatus.Text = text;
            toolbar1.SetToolTip(toolbar1.LblStatus, text);
        }

        /// <summary>
        /// Static so it can be shared by LoadDataAsync and LoadNextPage with whatever context each
        /// one opens. All accounts are read once and the tree is walked in memory.
        /// </summary>
        static async Task<List<long>> GetFloatAccountIdsAsync(DBContext dbContext, long selectedAccountId, CancellationToken cancellationToken = default)
        {
            // The selected account and all accounts below it, followed through ParentId.
            var accounts = await dbContext.ChartOfAccounts.AsNoTracking().Select(x => new { x.Id, x.ParentId }).ToListAsync(cancellationToken);
            var ids = new List<long> { selectedAccountId };
            // The loop bound is re-read each pass, so children appended to ids are visited too.
            // Example: root 10 with children 11 and 12, where 11 has child 20, gives [10, 11, 12,
            // 20].
            for (int i = 0; i < ids.Count; i++)
                ids.AddRange(accounts.Where(x => x.ParentId == ids[i]).Select(x => x.Id));
            return ids;
        }

        /// <summary>
        /// Appends one page of detail rows to _displayedData and extends the running balance. It
        /// returns early once all rows are loaded.
        /// </summary>
        private async Task LoadPageAsync(DBContext dbContext, HashSet<long> floatAccountIds, DateTime? fromDate, DateTime? toDate, decimal openingBalance, CancellationToken cancellationToken)
        {
            if (_currentPageNumber * _pageSize >= _totalRecords)
                return;
            try
            {
                // Example: page 2 skips 400 rows and takes the next 200.
                var skip = _currentPageNumber * _pageSize;
                var query = dbContext.AccDocDetails.AsNoTracking()
                    .Where(x => floatAccountIds.Contains(x.ChartOfAccountId));
                if (fromDate.HasValue)
                    query = query.Where(x => x.AccDoc.DocDate >= fromDate.Value);
                if (toDate.HasValue)
                    query = query.Where(x => x.AccDoc.DocDate <= toDate.Value);
                // Ordering ends on detail Id, giving a fixed order, so Skip/Take pages neither
                // overlap nor skip rows between calls.
                var pagedData = await query
                    .OrderBy(x => x.AccDoc.DocDate)
                    .ThenBy(x => x.AccDoc.DocNo)
                    .ThenBy(x => x.AccDocId)
                    .ThenBy(x => x.Id)
                    .Skip(skip).Take(_pageSize)
                    .Select(d => new { DocumentId = d.AccDocId, AccDocDate = d.AccDoc.DocDate, DocumentNumber = d.AccDoc.DocNo, DocumentType = d.AccDoc.AccDocType.Name,
                        AccDocDescription = string.IsNullOrWhiteSpace(d.AccDoc.Description) ? "سند" + d.AccDoc.AccDocType.Name : d.AccDoc.Description, d.Debit, d.Credit })
                    .ToListAsync(cancellationToken);
                // Stops before touching the list if the load was cancelled while the query ran.
                cancellationToken.ThrowIfCancellationRequested();
                // Continues from the last row's Remain so page two follows page one. The opening
                // balance is used only when the list is empty.
                decimal cumulativeBalance = _displayedData.Count > 0 ? _displayedData.Last().Remain : openingBalance;
                foreach (var d in pagedData)
                {
                    // Example: an opening balance of 1000, then a 500 debit, gives 1500, and a
                    // following 300 credit gives 1200.
                    cumulativeBalance += d.Debit - d.Credit;
                    _currentRowNumber++;
                    _displayedData.Add(new AccountTurnoverViewModel
                    {
                        RowNumber = _currentRowNumber,
                        DocumentId = d.DocumentId,
                        DocumentType = d.DocumentType,
                        DocumentNumber = d.DocumentNumber,
                        DocumentDate = DateTimeHelper.ToPersianDate(d.AccDocDate),
                        Description = d.AccDocDescription,
                        TotalDebit = d.Debit,
                        TotalCredit = d.Credit,
                        Remain = cumulativeBalance
                    });
                }
                // Advanced only after success. A failed page leaves the counter unchanged, so the
                // next scroll retries the same page.
                _currentPageNumber++;
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so callers go on to rebind whatever rows are
                // present.
                AppLogger.LogError(ex, "LoadPageAsync");
            }
        }
        /// <summary>
        /// Opens the current row's voucher. Rows with DocumentId 0, such as the opening row, are
        /// ignored.
        /// </summary>
        private void GridOpenDocument()
        {
            if (IsDisposed) return;
            if (dataGridTotals1.CurrentRow == null) return;
            var item = dataGridTotals1.CurrentRow.DataBoundItem as AccountTurnoverViewModel;
            if (item == null) return;
            if (item.DocumentId > 0)
                OpenDocument(item.DocumentId);
        }
        private void DataGridView_CellDoubleClick(object? sender, DataGridViewCellEventArgs e)
        {
            if (IsDisposed) return;
            // A negative row index is a header click, which has no bound item.
            if (e.RowIndex < 0) return;
            var item = dataGridTotals1.Rows[e.RowIndex].DataBoundItem as AccountTurnoverViewModel;
            if (item == null) return;
            if (item.DocumentId > 0)
                OpenDocument(item.DocumentId);
        }
        #endregion
        #region Smart Entry
        /// <summary>
        /// Opens the voucher in view mode as an owned, non-modal window and reloads this report
        /// when it closes.
        /// </summary>
        private void OpenDocument(long docId)
        {
            try
            {
                AppEnums.FormMode mode = AppEnums.FormMode.View;
                FrmAccDoc frmAccDoc = new(_dbContextFactory, mode, docId);
                frmAccDoc.FormClosed += FrmAccDoc_FormClosed;
                // Show(this) makes this form the owner and returns at once, without waiting for
                // the voucher window.
                OpenForm(frmAccDoc);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, $"OpenDocId:{docId}");
                if (!IsDisposed)
                    CustomMessageBox.Show("خطا در باز کردن سند:\n" + ex.Message, "خطا", icon: MessageBoxIcon.Error);
            }
        }
        private void OpenForm(Form frmAccDoc)
        {
            frmAccDoc.Show(this);
        }
        /// <summary>
        /// Reloading from the first page resets paging, so rows loaded beyond page one must be
        /// scrolled into view again.
        /// </summary>
        private void FrmAccDoc_FormClosed(object? sender, FormClosedEventArgs e)
        {
            // زمان بستن سند اگر متغییر برای دیتاگرید ویو را بسته باشیم
            // دیتاگرید ویو نیاز به لود دوباره دارد
            EventHandlerExtensions.RunSafe(() => LoadDataAsync(), nameof(FrmAccDoc_FormClosed));
        }
        #endregion

        #region Designer
        /// <summary>
        /// Designer container released in Dispose.
        /// </summary>
        private IContainer? components = null;
        /// <summary>
        /// Grid with a built-in totals row, configured by CreateColumns.
        /// </summary>
        private DataGridViewTotals dataGridTotals1;
        private BaseToolbar toolbar1;

        #endregion
    }
}
