/*
 * Builds a periodic sales and purchase report. Invoice lines are filtered by warehouse, date
 * bounds, invoice type and product, their dates are turned into Persian dates and cut down to the
 * chosen years and interval, and the rows are grouped by period key with their amounts summed into
 * a grid that has a totals row. The constructor fills the filter combos through
 * InitializeDataAsync, and the Load handler builds the grid columns and starts the first load.
 * Each filter handler writes one private field and calls LoadReportDataAsync. That method cancels
 * the previous run through the shared _reportCancellationTokenSource, so a superseded run stops at
 * its next check and does not fill the grid. Live search is debounced through
 * RefreshReportOnlyAsync with its own token source, and closing the form cancels both sources.
 */
using Belvivex.Core.Helpers;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Localization;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;

namespace Belvivex.App.Forms.Reports.SP
{
    public partial class FrmSalePurchasePeriodicReport : BaseForm
    {
        #region Private Variables

        /// <summary>
        /// Each method creates its own short-lived context from this factory, so overlapping report
        /// loads never share a DbContext.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbFactory;
        /// <summary>
        /// 0 means no invoice-type filter: LoadReportDataAsync only filters when the value is above
        /// 0. The value is set from cmbIsSale.
        /// </summary>
        private long _invoiceTypeId = 0;
        /// <summary>
        /// 0 means every warehouse, which matches the "show all" entry that LoadWarehouses inserts
        /// at index 0.
        /// </summary>
        private long _warehouseId = 0;
        /// <summary>
        /// 0 means every product, which matches the entry that LoadProducts inserts at index 0; the
        /// product filter in the query tests for 0 directly.
        /// </summary>
        private long _productId = 0;
        /// <summary>
        /// 0 means no interval filter. In "year" mode this holds the year number parsed from the
        /// interval text. In the other modes it holds the combo index, so 1 is the first week,
        /// month or season.
        /// </summary>
        private int _selectedInterval = 0;
        /// <summary>
        /// An empty list makes LoadReportDataAsync use only _currentYear. ShowYearSelector never
        /// returns an empty list.
        /// </summary>
        private List<int> _selectedYears = new();
        /// <summary>
        /// Persian date strings taken from the date pickers. Null or empty means the range has no
        /// lower bound (_fromDate) or no upper bound (_toDate).
        /// </summary>
        private string _fromDate;
        private string _toDate;
        /// <summary>
        /// Holds the Key of the selected PeriodTypeDto and is passed to the DateTimeHelper period
        /// methods. It is compared without regard to case.
        /// </summary>
        private string _periodType = "month";
        /// <summary>
        /// Reads the year as the first four characters of the current Persian date, so it assumes
        /// the date string starts with a four-digit year.
        /// </summary>
        private readonly int _currentYear = int.Parse(DateTimeHelper.GetCurrentPersianDate().Substring(0, 4));
        /// <summary>
        /// Token source of the report load now in flight. A new load cancels it and replaces it,
        /// and a run clears it in finally only while it is still the current one.
        /// </summary>
        private CancellationTokenSource? _reportCancellationTokenSource;
        /// <summary>
        /// Debounce token for live search. Each keystroke cancels and disposes the previous source
        /// before it creates a new one.
        /// </summary>
        private CancellationTokenSource? _settingsCancellationTokenSource;

        #endregion


        #region Constructor


        public FrmSalePurchasePeriodicReport(IDbContextFactory<DBContext> dbContextFactory)
        {
            // Must run first, because InitializeDataAsync fills the combos that are created here.
            InitializeComponent();
            _dbFactory = dbContextFactory;

            // Combo and toolbar setup is handed to RunWithHiddenLoading with a wait message rather
            // than being awaited in the constructor.
            this.RunWithHiddenLoading(InitializeDataAsync, LocalizationHelper.PleaseWait);
            // Load is subscribed after setup is started; its handler builds the grid columns and
            // runs the first report.
            this.Load += FrmSalePurchasePeriodicReport_Load;
        }

        #endregion


        #region Event Handlers


        private void FrmSalePurchasePeriodicReport_Load(object sender, EventArgs e)
        {
            try
            {
                // The columns must exist before any data is bound, because SetupDataGridView turns
                // off AutoGenerateColumns and binding then fills only the columns it created.
                SetupDataGridView();
                // Errors inside LoadReportDataAsync are caught and shown by that method itself;
                // this catch only covers the synchronous setup.
                EventHandlerExtensions.RunSafe(LoadReportDataAsync, LocalizationHelper.LoadingData);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);

                // The error is always logged but is shown only while the form still exists.
                if (!IsDisposed)
                {
                    CustomMessageBox.Show($"{LocalizationHelper.UnexpectedError}: {ex.Message}",
                                        LocalizationHelper.Error,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                }
            }
        }


        /// <summary>
        /// بارگذاری داده‌ها و تنظیم اجزای فرم
        /// </summary>
        private async Task InitializeDataAsync()
        {
            // The toolbar is wired first. LoadPeriodTypes must come before PrepareIntervalList,
            // because it resets _periodType to "month", which the interval list is built from.
            await InitializeToolbarAsync();
            LoadOperationTypes();
            LoadWarehouses();
            LoadProducts();
            LoadPeriodTypes();
            PrepareIntervalList(_periodType, _currentYear);
            // Called directly once, with this form as sender, to apply the permission-based
            // visibility of the export buttons.
            BaseToolbar_ContentChanged(this, new EventArgs());
        }


        /// <summary>
        /// اتصال رخدادهای toolbar
        /// </summary>
        private async Task InitializeToolbarAsync()
        {
            // Toolbar events are routed to this form's handlers; the date, refresh and search
            // events all end in a report load.
            baseToolbar.FromDateClicked += BtnFromDate_Click;
            baseToolbar.ToDateClicked += BtnToDate_Click;
            baseToolbar.RefreshClicked += BtnRefresh_Click;
            baseToolbar.ToPDFClicked += BaseToolbar_ToPDFClicked;
            baseToolbar.ToExcelClicked += BaseToolbar_ToExcelClicked;
            baseToolbar.ToChartClicked += BaseToolbar_ToChartClicked;
            baseToolbar.LiveSearchChanged += BaseToolbar_LiveSearchChanged;
            baseToolbar.CancelSearchClicked += BaseToolbar_CancelSearchClicked;
            baseToolbar.ExitClicked += BaseToolbar_ExitClicked;

            await baseToolbar.AutoHideUnusedButtonsAsync();
        }


        /// <summary>
        /// نمایش دکمه‌های خروجی بر اساس دسترسی
        /// </summary>
        private void BaseToolbar_ContentChanged(object sender, EventArgs e)
        {
            // Export permissions
            baseToolbar.BtnToExcel.Visible = PermissionService.Check((int)PermissionCode.Report_View + 1);
            // Each export button is shown only when its permission check passes.
            baseToolbar.BtnToPDF.Visible = PermissionService.Check((int)PermissionCode.Report_View - 1);
            // The chart button is visible when either of the two permissions passes.
            baseToolbar.BtnToChart.Visible = PermissionService.Check((int)PermissionCode.Article_Search_Chart) || PermissionService.Check((int)PermissionCode.AddEdit_Chart);
        }


        /// <summary>
        /// بررسی وجود دسترسی گزارش نوع عملیات
        /// </summary>
        private bool CheckPermissionId(long id)
        {
            // Maps each operation-type id to a Deny check. An id outside 1 to 4 returns false, so
            // LoadOperationTypes drops it from the list.
            return id switch
            {
                1 => !PermissionService.Deny((int)(PermissionCode.Report_Export_Pdf)),
                2 => !PermissionService.Deny((int)PermissionCode.Accounting_General_EditBalance),
                3 => !PermissionService.Deny((int)PermissionCode.Report_Barcode_Present),
                4 => !PermissionService.Deny((int)PermissionCode.Sale_Return_SuspendBatch),
                _ => false
            };
        }


        private void BtnFromDate_Click(object sender, EventArgs e)
        {
            // Opens the Persian date picker, using the current toolbar text as its starting date.
            FrmPersianDatePicker.ShowDatePicker(
                                    control: baseToolbar.TxtFromDate,
                                    onDateSelected: (persianDate) =>
                                    {
                                        // A valid date updates both the text box and _fromDate and
                                        // starts a reload. An invalid date only shows the
                                        // validator's message and leaves the filter unchanged.
                                        if (PersianDateValidator.IsValidPersianDate(persianDate, out var errorMessage))
                                        {
                                            baseToolbar.TxtFromDate.Text = persianDate;
                                            // LoadReportDataAsync reads this field, not the text
                                            // box, when it builds the lower date bound.
                                            _fromDate = persianDate;
                                            EventHandlerExtensions.RunSafe(LoadReportDataAsync, LocalizationHelper.LoadingData);
                                            return;
                                        }

                                        CustomMessageBox.Show(errorMessage,
                                                            LocalizationHelper.Error,
                                                            MessageBoxButtons.OK,
                                                            MessageBoxIcon.Error);
                                    },
                                    parentForm: this,
                                    initialDate: baseToolbar.TxtFromDate.Text);
        }


        private void BtnToDate_Click(object sender, EventArgs e)
        {
            // Same flow as the from-date picker, but it sets the upper bound _toDate.
            FrmPersianDatePicker.ShowDatePicker(
                                    control: baseToolbar.TxtToDate,
                                    onDateSelected: (persianDate) =>
                                    {
                                        if (PersianDateValidator.IsValidPersianDate(persianDate, out var errorMessage))
                                        {
                                            baseToolbar.TxtToDate.Text = persianDate;
                                            _toDate = persianDate;
                                            EventHandlerExtensions.RunSafe(LoadReportDataAsync, LocalizationHelper.LoadingData);
                                            return;
                                        }

                                        CustomMessageBox.Show(errorMessage,
                                                            LocalizationHelper.Error,
                                                            MessageBoxButtons.OK,
                                                            MessageBoxIcon.Error);
                                    },
                                    parentForm: this,
                                    initialDate: baseToolbar.TxtToDate.Text);
        }


        private void BtnRefresh_Click(object sender, EventArgs e)
        {
            // Refresh goes through RefreshDataOnlyAsync, which resets most filters before it
            // reloads.
            EventHandlerExtensions.RunSafe(RefreshDataOnlyAsync, LocalizationHelper.LoadingData);
        }


        /// <summary>
        /// خروجی PDF
        /// </summary>
        private void BaseToolbar_ToPDFClicked(object sender, EventArgs e)
        {
            // The title suffix follows _invoiceTypeId; any id outside 1 to 4, including 0, gives
            // the "All" text.
            var description = GetInvoiceTypeDescription();

            try
            {
                // QuestPDF needs a license type set before it generates a document, so it is set
                // on every export.
                QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Professional;

                QuestPdfExportHelper.ExportToPdf(
                                        dgvReport,
                                        $"{LocalizationHelper.PeriodicReport} {description}",
                                        true
                                    );
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show($"{LocalizationHelper.ErrorExportingToPDF}: {ex.Message}");
            }
        }


        /// <summary>
        /// خروجی Excel
        /// </summary>
        private void BaseToolbar_ToExcelClicked(object sender, EventArgs e)
        {
            try
            {
                // An empty grid stops the export with a warning, and no file is offered.
                if (dgvReport.Rows.Count == 0)
                {
                    CustomMessageBox.Show(LocalizationHelper.ReportDataIsEmpty,
                                        LocalizationHelper.Confirmation,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
                    return;
                }

                var description = GetInvoiceTypeDescription();
                // The '|' character is not allowed in Windows file names, so it is replaced with
                // '-' before the date becomes part of the default name.
                var currentDate = DateTimeHelper.GetCurrentPersianDate().Replace("|", "-").Trim();
                var defaultFileName = $"{currentDate} {LocalizationHelper.PeriodicReport} {description}.xlsx";

                ExcelExportHelper.ExportToExcel(dgvReport, defaultFileName, $"{LocalizationHelper.PeriodicReport} {description}");
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show($"{LocalizationHelper.ErrorWhileExporting}: {ex.Message}",
                                    LocalizationHelper.Error,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// نمودار گزارش
        /// </summary>
        private void BaseToolbar_ToChartClicked(object? sender, EventArgs e)
        {
            // LoadReportDataAsync sets DataSource to null while it runs, so a chart can only be
            // opened after a load has bound data.
            if (dgvReport.DataSource != null)
            {
                var chartForm = new ChartForm(dgvReport);
                chartForm.Show();
            }
            else
            {
                MessageBox.Show(LocalizationHelper.ThereIsNoDataForDisplay);
            }
        }


        /// <summary>
        /// جستجوی زنده با تاخیر
        /// </summary>
        private void BaseToolbar_LiveSearchChanged(object sender, EventArgs e)
        {
            // Each search change goes through the debounced refresh, which keeps the current
            // filters.
            EventHandlerExtensions.RunSafe(RefreshReportOnlyAsync, LocalizationHelper.LoadingData);
        }


        /// <summary>
        /// پاک کردن متن جستجوی زنده
        /// </summary>
        private void BaseToolbar_CancelSearchClicked(object sender, EventArgs e)
        {
            // Only the text is cleared here; any reload depends on the toolbar raising
            // LiveSearchChanged.
            baseToolbar.TxtLiveSearch.Text = string.Empty;
        }


        /// <summary>
        /// دکمه خروج
        /// </summary>
        private void BaseToolbar_ExitClicked(object sender, EventArgs e)
        {
            this.Close();
        }


        private void CmbPeriodType_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // SelectedValue can be null while the combo is being rebound, and then nothing is
            // changed.
            if (cmbPeriodType.SelectedValue != null)
            {
                _periodType = cmbPeriodType.SelectedValue.ToString() ?? "month";
                // The interval list is rebuilt before the load, because an index means something
                // different under each period type. PrepareIntervalList also resets
                // _selectedInterval to 0.
                PrepareIntervalList(_periodType, _currentYear);
                EventHandlerExtensions.RunSafe(LoadReportDataAsync, LocalizationHelper.LoadingData);
            }
        }


        /// <summary>
        /// اجرای فوری تابع بدون فشار دکمه
        /// </summary>
        private void CmbIsSale_SelectedIndexChanged(object? sender, EventArgs e)
        {
            var selectedOperationType = cmbIsSale.SelectedItem as OperationTypeDto;
            // A missing or non-OperationTypeDto item gives 0, which removes the invoice-type
            // filter.
            _invoiceTypeId = selectedOperationType?.Id ?? 0;
            EventHandlerExtensions.RunSafe(LoadReportDataAsync, LocalizationHelper.LoadingData);
        }


        private void CmbInterval_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // In year mode, index 0 is "All" and becomes 0, and any other item is parsed as the
            // year itself. If parsing fails, the previous value is kept.
            if (_periodType.Equals("year", StringComparison.OrdinalIgnoreCase))
            {
                if (cmbInterval.SelectedIndex == 0)
                {
                    _selectedInterval = 0;
                }
                else if (int.TryParse(cmbInterval.SelectedItem.ToString(), out var parsedInterval))
                {
                    _selectedInterval = parsedInterval;
                }
            }
            else
            {
                // For day, week, month and season the index is used directly. For example, index 3
                // in month mode asks GetPeriodRange for the third month.
                _selectedInterval = cmbInterval.SelectedIndex;
            }

            EventHandlerExtensions.RunSafe(LoadReportDataAsync, LocalizationHelper.LoadingData);
        }


        /// <summary>
        /// بارگذاری نوع‌های عملیات در ComboBox
        /// </summary>
        private void LoadOperationTypes()
        {
            // These ids match GetInvoiceTypeDescription: 2 is sale, 4 is purchase, 1 is sales
            // return and 3 is purchase return. The list order is the display order.
            var list = new List<OperationTypeDto>
            {
                new() { Id = 2, Name = "فروش" },
                new() { Id = 4, Name = "خرید" },
                new() { Id = 1, Name = "برگشت فروش" },
                new() { Id = 3, Name = "برگشت خرید" }
            };

            // Drops every operation type whose permission is denied.
            list = [.. list.Where(o => CheckPermissionId(o.Id))];

            cmbIsSale.DataSource = list;
            cmbIsSale.DisplayMember = "Name";
            cmbIsSale.ValueMember = "Id";

            // If the list is empty, nothing is selected and _invoiceTypeId keeps its current
            // value.
            if (list.Count > 0)
            {
                cmbIsSale.SelectedIndex = 0;
                _invoiceTypeId = list[0].Id;
            }
        }


        private void LoadWarehouses()
        {
            using var context = _dbFactory.CreateDbContext();
            // Only Id and Name are projected in the database query, and the rows are sorted by Id.
            var warehouses = context.Warehouses.Select
                (
                    w => new WarehouseDto
                    {
                        Id = w.Id,
                        Name = w.Name
                    }
                )
                .OrderBy(w => w.Id).ToList();

            // A sentinel with Id 0 at index 0 stands for all warehouses, which matches how
            // _warehouseId 0 is treated in the query.
            warehouses.Insert(0, new WarehouseDto { Id = 0, Name = LocalizationHelper.ShowAll });

            cmbWarehouse.DataSource = warehouses;
            cmbWarehouse.DisplayMember = "Name";
            cmbWarehouse.ValueMember = "Id";
            cmbWarehouse.SelectedIndex = 0;

            _warehouseId = 0; // Default to warehouse 0
        }


        private void CmbWarehouse_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null while the combo is rebound, and the handler skips that case.
            if (cmbWarehouse.SelectedItem == null)
                return;

            var selectedWarehouse = cmbWarehouse.SelectedItem as WarehouseDto;
            _warehouseId = selectedWarehouse?.Id ?? 0;
            EventHandlerExtensions.RunSafe(LoadReportDataAsync, LocalizationHelper.LoadingData);
        }


        private void LoadProducts()
        {
            using var context = _dbFactory.CreateDbContext();
            // Products are sorted by name, unlike warehouses, which are sorted by Id.
            var products = context.Products.Select
                (
                    p => new ProductDto
                    {
                        Id = p.Id,
                        Name = p.Name
                    }
                )
                .OrderBy(p => p.Name).ToList();

            // A sentinel with Id 0 at index 0 stands for all products.
            products.Insert(0, new ProductDto { Id = 0, Name = LocalizationHelper.AllProducts });

            cmbProduct.DataSource = products;
            cmbProduct.DisplayMember = "Name";
            cmbProduct.ValueMember = "Id";
            cmbProduct.SelectedIndex = 0;

            _productId = 0; // Default to 0
        }


        private void CmbProduct_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (cmbProduct.SelectedItem == null)
                return;

            var selectedProduct = cmbProduct.SelectedItem as ProductDto;
            _productId = selectedProduct?.Id ?? 0;
            EventHandlerExtensions.RunSafe(LoadReportDataAsync, LocalizationHelper.LoadingData);
        }


        /// <summary>
        /// نمایش چک لیست انتخاب چند سال
        /// </summary>
        private List<int> ShowYearSelector()
        {
            // Builds a small modal picker on the fly, with a checked list of years and a confirm
            // button.
            using var frmYearSelector = new BaseForm
            {
                Text = LocalizationHelper.SelectYears,
                Width = 200,
                Height = 300,
                StartPosition = FormStartPosition.CenterScreen,
                RightToLeft = RightToLeft.Yes,
                RightToLeftLayout = true,
                MaximizeBox = false,
                MinimizeBox = false,
                Font = new Font(Session.CurrentFont.FontFamily, Session.CurrentFont.Size)
            };

            var clbYears = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

            var btnConfirm = new Button
            {
                Text = LocalizationHelper.Confirmation,
                Dock = DockStyle.Bottom,
                Font = new Font(Session.CurrentFont.FontFamily, Session.CurrentFont.Size),
                Height = 34
            };

            using var context = _dbFactory.CreateDbContext();
            // AsEnumerable moves evaluation into memory, so every invoice row is read and its
            // DocDate is converted to a Persian date in .NET. The year is the first four
            // characters of that date, and the years are made distinct and sorted ascending.
            var availableYears = context.Invoices
                                    .AsEnumerable()
                                    .Select(inv =>
                                    {
                                        var persianDate = DateTimeHelper.ToPersianDate(inv.DocDate);
                                        return int.Parse(persianDate.Substring(0, 4));
                                    })
                                    .Distinct()
                                    .OrderBy(r => r)
                                    .ToList();

            foreach (var year in availableYears)
            {
                clbYears.Items.Add(year);
            }

            frmYearSelector.Controls.Add(clbYears);
            frmYearSelector.Controls.Add(btnConfirm);

            var selectedYearsList = new List<int>();
            // Only the confirm button copies the checked years. Closing the window any other way
            // leaves the list empty.
            btnConfirm.Click += (s, args) =>
            {
                selectedYearsList = [.. clbYears.CheckedItems.OfType<int>()];
                // Setting DialogResult on a modal form closes it, and ShowDialog then returns.
                frmYearSelector.DialogResult = DialogResult.OK;
            };

            frmYearSelector.ShowDialog();

            // An empty selection falls back to the current year, so callers always get at least
            // one year.
            if (selectedYearsList.Count == 0)
            {
                // If no years are selected, select the current year
                selectedYearsList.Add(_currentYear);
            }

            return selectedYearsList;
        }


        /// <summary>
        /// نمایش چک لیست سال‌ها
        /// </summary>
        private void BtnSelectYears_Click(object sender, EventArgs e)
        {
            // The new selection replaces the old one completely.
            _selectedYears = ShowYearSelector();
            // Only year mode lists the chosen years as intervals. The other modes list the same
            // periods for every year, so they need no rebuild.
            if (_periodType.Equals("year", StringComparison.OrdinalIgnoreCase))
                PrepareIntervalList(_periodType, _currentYear);
            EventHandlerExtensions.RunSafe(LoadReportDataAsync, LocalizationHelper.LoadingData);
        }


        /// <summary>
        /// بارگذاری نوع تقسیم بندی بازه
        /// </summary>
        private void LoadPeriodTypes()
        {
            // Unsubscribed while the list is filled, so binding and preselecting do not rebuild
            // the intervals or start a load. The handler is resubscribed afterward.
            cmbPeriodType.SelectedIndexChanged -= CmbPeriodType_SelectedIndexChanged;

            var periodTypes = new List<PeriodTypeDto>
            {
                new() { Key = "day", Value = LocalizationHelper.PeriodTypeDay },
                new() { Key = "week", Value = LocalizationHelper.PeriodTypeWeek },
                new() { Key = "month", Value = LocalizationHelper.PeriodTypeMonth },
                new() { Key = "season", Value = LocalizationHelper.PeriodTypeSeason },
                new() { Key = "year", Value = LocalizationHelper.PeriodTypeYear }
            };

            cmbPeriodType.DataSource = periodTypes;
            cmbPeriodType.DisplayMember = "Value";
            cmbPeriodType.ValueMember = "Key";
            // Preselects "month" to match the default _periodType set on the next line.
            cmbPeriodType.SelectedValue = "month";
            _periodType = "month";

            cmbPeriodType.SelectedIndexChanged += CmbPeriodType_SelectedIndexChanged;
        }


        /// <summary>
        /// نمایش نوع تقسیم بندی بازه
        /// </summary>
        private void PrepareIntervalList(string period, int year)
        {
            // Index 0 is always "All"; the later indexes are 1-based periods that
            // CmbInterval_SelectedIndexChanged turns into _selectedInterval.
            var items = new List<string>();

            switch (period.ToLower())
            {
                case "day":
                    // Day mode offers only "All", so _selectedInterval stays 0 and there is no day
                    // filter.
                    items.Add(LocalizationHelper.All);
                    break;

                case "week":
                    items.Add(LocalizationHelper.All);
                    // Lists 53 weeks, from week 1 to week 53.
                    for (int w = 1; w <= 53; w++) items.Add($"{LocalizationHelper.Week} {w}");
                    break;

                case "month":
                    items.Add(LocalizationHelper.All);
                    for (int m = 1; m <= 12; m++) items.Add(DateTimeHelper.GetPersianMonthName(m));
                    break;

                case "season":
                    items.Add(LocalizationHelper.All);
                    foreach (var s in DateTimeHelper.PersianSeasons) items.Add(s);
                    break;

                case "year":
                    items.Add(LocalizationHelper.All);
                    // Year mode lists the selected years. The year parameter is used only when no
                    // years are selected.
                    if (_selectedYears != null && _selectedYears.Count > 0)
                        items.AddRange(_selectedYears.Select(r => r.ToString()));
                    else
                        items.Add(year.ToString());
                    break;
            }

            // Unsubscribed so that rebinding and resetting to index 0 do not start a load of their
            // own.
            cmbInterval.SelectedIndexChanged -= CmbInterval_SelectedIndexChanged;

            cmbInterval.DataSource = items;
            cmbInterval.SelectedIndex = 0;

            cmbInterval.SelectedIndexChanged += CmbInterval_SelectedIndexChanged;

            // Always 0 after a rebuild, so a new list starts with no interval filter.
            _selectedInterval = cmbInterval.SelectedIndex;
        }

        #endregion


        #region Data Operations


        /// <summary>
        /// ========================== بارگذاری داده‌های گزارش ==========================
        /// </summary>
        private async Task LoadReportDataAsync()
        {
            // Cancels the run already in flight. That run then stops at its next check and, in
            // finally, skips the UI reset because it is no longer current.
            _reportCancellationTokenSource?.Cancel();
            var currentTokenSource = new CancellationTokenSource();
            // This run's source is stored so that later code can tell whether this run is still
            // the current one by comparing references.
            _reportCancellationTokenSource = currentTokenSource;
            var cancellationToken = currentTokenSource.Token;

            if (!IsDisposed)
            {
                dgvReport.Enabled = false;
                // Clearing the grid also blocks the chart button until new data is bound.
                dgvReport.DataSource = null!;
            }

            FrmMain.ShowMarqueeProgress(true, LocalizationHelper.PleaseWait);

            // Yields so that the caller returns and the disabled grid and progress bar can be
            // drawn before the query starts.
            await Task.Yield();

            try
            {
                cancellationToken.ThrowIfCancellationRequested();

                // فیلتر و کوئری داده‌ها در context async محلی اجرا می‌شوند
                await using var context = await _dbFactory.CreateDbContextAsync(cancellationToken);
                // Rows whose DocDate is DateTime.MinValue are excluded. The filters below are
                // added to the IQueryable and run in the database.
                IQueryable<Invoices> query = context.Invoices.AsNoTracking().Where(i => i.DocDate != DateTime.MinValue);
                if (_warehouseId > 0)
                    query = query.Where(i => i.WarehouseId == _warehouseId);
                if (!string.IsNullOrEmpty(_fromDate))
                {
                    // The Persian bound is converted to a Gregorian DateTime, because DocDate is
                    // stored as a Gregorian value.
                    var fromGregorianDate = DateTimeHelper.ToGregorianDate(_fromDate);
                    query = query.Where(i => i.DocDate >= fromGregorianDate);
                }
                if (!string.IsNullOrEmpty(_toDate))
                {
                    var toGregorianDate = DateTimeHelper.ToGregorianDate(_toDate);
                    query = query.Where(i => i.DocDate <= toGregorianDate);
                }

                // Only a positive id filters; 0 returns every invoice type.
                if (_invoiceTypeId > 0)
                    query = query.Where(i => i.InvoiceTypeId == _invoiceTypeId);

                // An empty year selection means the current year only, the same fallback that
                // ShowYearSelector uses.
                List<int> useSelectedYears = _selectedYears.Count == 0 ? [_currentYear] : _selectedYears;
                // Years are turned into text because rows are matched by the first four characters
                // of their Persian date.
                var selectedYearTexts = useSelectedYears.Select(y => y.ToString()).ToList();
                var searchText = baseToolbar.TxtLiveSearch.Text?.Trim() ?? string.Empty;

                cancellationToken.ThrowIfCancellationRequested();
                FrmMain.SetProgressStatus(LocalizationHelper.IsConnectingToDataSource);

                // Flattens every invoice into its detail lines, with null discount, after-discount
                // and tax amounts read as 0. The product filter treats 0 as all products, and the
                // query runs in the database.
                var flatData = await query.SelectMany(
                        i => i.InvoiceDetails,
                        (i, d) => new
                        {
                            i.DocDate,
                            i.InvoiceTypeId,
                            ProductId = d.ProductId,
                            MainQuantity = d.CalculatedQuantity,
                            d.Amount,
                            DiscountAmount = d.DiscountAmount ?? 0,
                            AfterDiscountAmount = d.AfterDiscountAmount ?? 0,
                            TaxAmount = d.TaxAmount ?? 0,
                            d.TotalAmount
                        }
                    )
                    .Where(p => _productId == 0 || p.ProductId == _productId)
                    .ToListAsync(cancellationToken);

                // حذف سال عدم انتخاب
                cancellationToken.ThrowIfCancellationRequested();
                // If the form is gone, the method returns without touching the grid; finally still
                // runs and disposes the token source.
                if (IsDisposed)
                    return;

                FrmMain.SetProgressStatus(LocalizationHelper.InProgressAnalyze);

                // Dates are converted in memory, and only rows whose Persian year is one of the
                // chosen years are kept.
                var withPersians = flatData.Select(d => new
                {
                    PersianDate = DateTimeHelper.ToPersianDate(d.DocDate),
                    d.ProductId,
                    d.MainQuantity,
                    d.Amount,
                    d.DiscountAmount,
                    d.AfterDiscountAmount,
                    d.TaxAmount,
                    d.TotalAmount
                })
                .ToList()
                .Where(x => selectedYearTexts.Contains(x.PersianDate.Substring(0, 4)))
                .ToList();

                // فیلتر بازه انتخاب‌شده
                cancellationToken.ThrowIfCancellationRequested();
                // Year mode keeps one year only. The other modes build one range per chosen year
                // from GetPeriodRange and keep a row if its date falls in any range. For example,
                // two chosen years with month 3 give two ranges, and a row inside either one is
                // kept.
                if (_selectedInterval > 0)
                {
                    if (_periodType.Equals("year", StringComparison.OrdinalIgnoreCase))
                    {
                        var yearText = _selectedInterval.ToString();
                        withPersians = [.. withPersians.Where(x => x.PersianDate.Substring(0, 4) == yearText)];
                    }
                    else
                    {
                        // فیلتر بازه‌های معمول (day, week, month, season)
                        var ranges = new List<(string From, string To)>();
                        foreach (var year in useSelectedYears)
                        {
                            cancellationToken.ThrowIfCancellationRequested();

                            (string From, string To) range = DateTimeHelper
                                                             .GetPeriodRange(year, _selectedInterval, _periodType);
                            ranges.Add(range);
                        }
                        // Ordinal string comparison orders dates correctly only if the range
                        // strings use the same fixed-width Persian date format as PersianDate.
                        withPersians = [.. withPersians.Where(x => ranges.Any(r =>
                            string.CompareOrdinal(x.PersianDate, r.From) >= 0 &&
                            string.CompareOrdinal(x.PersianDate, r.To) <= 0
                        ))];
                    }
                }

                cancellationToken.ThrowIfCancellationRequested();
                FrmMain.SetProgressStatus(LocalizationHelper.InProgressAnalyzeCompletion);

                // Each row is given its period key by GetPeriodValue. The search text is matched
                // against that key with a case-sensitive Contains, then rows are grouped by key,
                // summed, and ordered by the key as a string.
                var aggregation = withPersians
                    .Select(x => new
                    {
                        Period = DateTimeHelper.GetPeriodValue(x.PersianDate, _periodType),
                        x.ProductId,
                        x.MainQuantity,
                        x.Amount,
                        x.DiscountAmount,
                        x.AfterDiscountAmount,
                        x.TaxAmount,
                        x.TotalAmount
                    })
                    .Where(x => string.IsNullOrWhiteSpace(searchText) || x.Period.Contains(searchText))
                    .GroupBy(x => x.Period)
                    .Select(g => new
                    {
                        Key = g.Key,
                        TotalMainQuantity = g.Sum(x => x.MainQuantity),
                        QuantityInUnitPrice = g.Sum(x => x.Amount),
                        TotalDiscountAmount = g.Sum(x => x.DiscountAmount),
                        TotalAfterDiscountAmount = g.Sum(x => x.AfterDiscountAmount),
                        TotalTaxAmount = g.Sum(x => x.TaxAmount),
                        TotalAmount = g.Sum(x => x.TotalAmount)
                    })
                    .OrderBy(x => x.Key)
                    .ToList();

                cancellationToken.ThrowIfCancellationRequested();
                // Row numbers follow the sorted order, starting at 1. The displayed PersianDate
                // passes the key through GetPeriodValue a second time.
                FrmMain.SetProgressStatus(LocalizationHelper.CreateReport);

                // بازسازی سطرها با ردیف
                var finalData = aggregation.Select((r, idx) => new
                {
                    RowNumber = idx + 1,
                    PersianDate = DateTimeHelper.GetPeriodValue(r.Key, _periodType),
                    MainQuantity = r.TotalMainQuantity,
                    r.QuantityInUnitPrice,
                    DiscountAmount = r.TotalDiscountAmount,
                    AfterDiscountAmount = r.TotalAfterDiscountAmount,
                    TaxAmount = r.TotalTaxAmount,
                    r.TotalAmount
                }).ToList();

                // حداقل دسترسی به UI باشد
                cancellationToken.ThrowIfCancellationRequested();

                if (!IsDisposed)
                {
                    // The property names of finalData must match the DataPropertyName values set
                    // in SetupDataGridView, or those columns stay empty.
                    dgvReport.DataSource = new SortableBindingList<object>(finalData);

                    // Alternating row colours are applied again after each bind.
                    ThemeManager.SetupAlternatingRows(dgvReport, CurrentTheme);
                }
            }
            catch (OperationCanceledException)
            {
                // کاربر لغو کرده یا یک درخواست جدید راه‌اندازی شده
            }
            catch (Exception ex)
            {
                // خطا در بارگذاری گزارش
                if (IsDisposed == false && _reportCancellationTokenSource == currentTokenSource)
                    CustomMessageBox.Show($"{LocalizationHelper.ErrorLoadingData}: {ex.Message}",
                        LocalizationHelper.Error,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error
                    );
                // Every failure is logged. It is shown to the user only if this run is still
                // current and the form is still open.
                AppLogger.LogError(ex, LocalizationHelper.ErrorInLoadingPeriodicReport);
            }
            finally
            {
                // Only the current run re-enables the grid and hides the progress bar, so a
                // cancelled run does not hide the progress of the newer run. Each run disposes its
                // own source.
                if (_reportCancellationTokenSource == currentTokenSource)
                {
                    _reportCancellationTokenSource = null;
                    if (!IsDisposed)
                        dgvReport.Enabled = true;
                    FrmMain.ShowMarqueeProgress(false);
                }
                currentTokenSource.Dispose();
            }
        }


        private async Task RefreshDataOnlyAsync()
        {
            // Cancels the current load early, because the resets below can start loads of their
            // own.
            _reportCancellationTokenSource?.Cancel();

            // Fields are reset before the combos, so handlers raised by the combo changes read the
            // default values. Invoice type, selected years and the date bounds are kept.
            _warehouseId = 0;
            _productId = 0;
            _periodType = "month";
            _selectedInterval = 0;

            if (!IsDisposed)
            {
                // These assignments can raise the designer-wired SelectedIndexChanged handlers.
                // Each load they start is cancelled by the next one, and finally by the load on
                // the last line.
                cmbWarehouse.SelectedIndex = 0;
                cmbProduct.SelectedIndex = 0;
                cmbPeriodType.SelectedValue = "month";
                cmbInterval.SelectedIndex = 0;
                baseToolbar.TxtLiveSearch.Text = string.Empty;
            }

            await LoadReportDataAsync();
        }


        /// <summary>
        /// بارگذاری داده‌های گزارش بدون پاک‌سازی فیلتر‌ها
        /// </summary>
        private async Task RefreshReportOnlyAsync()
        {
            // Each keystroke cancels and replaces the pending delay, so only a pause of 300 ms
            // lets a load start.
            _settingsCancellationTokenSource?.Cancel();
            _settingsCancellationTokenSource?.Dispose();
            _settingsCancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = _settingsCancellationTokenSource.Token;

            try
            {
                await Task.Delay(300, cancellationToken);

                // A report load still running is cancelled by the new one. The 300 ms delay above is
                // restarted by every keystroke, so only the last keystroke of a quick burst gets here.
                await LoadReportDataAsync();
            }
            catch (OperationCanceledException)
            {
                // درخواست لغو شده
                return;
            }
        }


        /// <summary>
        /// تنظیمات DataGridView
        /// </summary>
        private void SetupDataGridView()
        {
            // The RowNumber column is never shown, and the grid totals apply to the six amount
            // columns listed next.
            dgvReport.PermanentlyHiddenColumns.Add("RowNumber");
            dgvReport.ShowTotals = true;
            dgvReport.ColumnsToSum.AddRange(new[] { "MainQuantity", "QuantityInUnitPrice", "DiscountAmount", "AfterDiscountAmount", "TaxAmount", "TotalAmount" });

            dgvReport.Columns.Clear();
            // Turned off so that only the columns built below appear. Each column's name and
            // DataPropertyName must match a property of the bound rows.
            dgvReport.AutoGenerateColumns = false;
            dgvReport.AllowUserToAddRows = false;
            dgvReport.ReadOnly = true;
            dgvReport.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            var columns = new (string Name, string Header, int Width, string Type)[]
            {
                (LocalizationHelper.RowNumber, LocalizationHelper.ColumnRowNumber, 50, LocalizationHelper.TypeString),
                ("PersianDate", LocalizationHelper.DateRange, 120, LocalizationHelper.TypeString),
                ("MainQuantity", LocalizationHelper.Quantity, 80, LocalizationHelper.TypeDecimal),
                ("QuantityInUnitPrice", LocalizationHelper.AmountBeforeDiscount, 120, LocalizationHelper.TypeDecimal),
                ("DiscountAmount", LocalizationHelper.TotalDiscount, 120, LocalizationHelper.TypeDecimal),
                ("AfterDiscountAmount", LocalizationHelper.AmountAfterDiscount, 120, LocalizationHelper.TypeDecimal),
                ("TaxAmount", LocalizationHelper.TotalTax, 120, LocalizationHelper.TypeDecimal),
                ("TotalAmount", LocalizationHelper.FinalAmount, 120, LocalizationHelper.TypeDecimal)
            };

            // Visible depends on Width > 0, and every width in the table is positive.
            foreach (var (Name, Header, Width, Type) in columns)
            {
                var column = new DataGridViewTextBoxColumn
                {
                    Name = Name,
                    HeaderText = Header,
                    Width = Width,
                    DataPropertyName = Name,
                    Visible = Width > 0
                };

                // Numeric columns use "N0": no decimal places, with invariant-culture comma
                // grouping, so 1234567.8 shows as 1,234,568.
                if (Type == LocalizationHelper.TypeDecimal || Type == LocalizationHelper.TypeNumeric)
                {
                    column.DefaultCellStyle.Format = "N0";
                    column.DefaultCellStyle.FormatProvider = System.Globalization.CultureInfo.InvariantCulture;
                }

                dgvReport.Columns.Add(column);
            }
        }


        #endregion


        #region Helper Methods


        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // لغو کردن تسک در حال اجرا قبل از بستن فرم
            try
            {
                // Cancels both the report load and the debounce before closing. The report source
                // is left for its own run's finally to dispose.
                _reportCancellationTokenSource?.Cancel();

                _settingsCancellationTokenSource?.Cancel();
                _settingsCancellationTokenSource?.Dispose();
                _settingsCancellationTokenSource = null;
            }
            catch { }

            base.OnFormClosing(e);
        }


        /// <summary>
        /// برگرداندن عنوان نوع فاکتور بر اساس شناسه
        /// </summary>
        private string GetInvoiceTypeDescription()
        {
            // Gives the title used in PDF and Excel exports. Ids 1 to 4 match LoadOperationTypes,
            // and 0 or any other id gives the "All" text.
            return _invoiceTypeId switch
            {
                1 => LocalizationHelper.SalesReturn, // 1 = برگشت فروش
                2 => LocalizationHelper.Sale, // 2 = فروش
                3 => LocalizationHelper.PurchaseReturn, // 3 = برگشت خرید
                4 => LocalizationHelper.Purchase, // 4 = خرید
                _ => LocalizationHelper.All,
            };
        }


        #endregion
    }
}
