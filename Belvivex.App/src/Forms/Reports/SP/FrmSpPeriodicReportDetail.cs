/*
 * Builds a Windows Forms report that sums invoice line items per product over Persian-calendar
 * periods (day, week, month, quarter or year), filtered by invoice type, warehouse, product, date
 * range, chosen years, a period value and a search text. The constructor passes
 * LoadReportDetailAsync to RunWithHiddenLoading, which wires the toolbar and binds the filter
 * combos, and Form_Load then builds the grid columns and starts the first load. Each filter
 * handler writes its choice into a form field and calls LoadReportDataAsync, which reads all those
 * fields, so the filter state is shared between the handlers and the load. Loads supersede one
 * another through the cts field: a new load cancels the running one, and only the newest restores
 * the grid and the progress bar. The toolbar can also export the grid to PDF or Excel, open a
 * chart of it, and open a product profile tab for the selected row.
 */
using Belvivex.Core.Helpers;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Reports.SP
{
    public class FrmSpPeriodicReportDetail : BaseForm
    {
        /// <summary>
        /// Every query creates its own short-lived context from this factory and disposes it, so no
        /// context is held between loads or shared between the combo loaders and the report load.
        /// </summary>
        private readonly IDbContextFactory<DBContext> dbContextFactory;

        /// <summary>
        /// Read once at construction. A form left open past the Persian new year keeps the old year
        /// as its default.
        /// </summary>
        private readonly int _persianYear = int.Parse(DateTimeHelper.GetCurrentPersianDate().Substring(0, 4));

        /// <summary>
        /// Each of these ids uses 0 for All. LoadReportDataAsync skips the warehouse and invoice
        /// type filters and keeps every product when the matching id is 0.
        /// </summary>
        private long operationTypeId = 0, warehouseId = 0, productId = 0;

        /// <summary>
        /// Persian date strings from the date pickers, null until a date is picked. A null or empty
        /// value leaves that end of the range open, and LoadReportDataAsync converts a set value
        /// with DateTimeHelper.ToGregorianDate each time it runs.
        /// </summary>
        private string fromDate, toDate;

        /// <summary>
        /// The grouping key taken from cboGroupingType's ValueMember. It is passed to
        /// GetPeriodValue and GetPeriodRange and compared with ResourceEnum.YearMode to decide how
        /// _tempPeriodValue is read.
        /// </summary>
        private string reportType = ResourceEnum.MonthModeMode;

        /// <summary>
        /// A value of 0 means All. In Year mode it holds a year, otherwise an index into
        /// cmbPeriodType.
        /// </summary>
        private int _tempPeriodValue = 0;
        
        /// <summary>
        /// Persian years picked in the year dialog. While empty, the load reports only the current
        /// Persian year. After the dialog has been used it is never empty, because
        /// SelectYearsToDisplay adds the current year when nothing is checked.
        /// </summary>
        private List<int> yearFilters = [];

        /// <summary>
        /// cts belongs to the load in progress and is null when none is running. loadCts belongs to
        /// the live-search delay.
        /// </summary>
        private CancellationTokenSource? cts;
        private CancellationTokenSource? loadCts;

        /// <summary>
        /// InitializeComponent runs first so the controls and their designer-wired
        /// SelectedIndexChanged handlers exist before LoadReportDetailAsync binds data to the
        /// combos.
        /// </summary>
        public FrmSpPeriodicReportDetail(IDbContextFactory<DBContext> dbContextFactory)
        {
            InitializeComponent();
            this.dbContextFactory = dbContextFactory;

            this.RunWithHiddenLoading(LoadReportDetailAsync, "LoadReportDetailAsync");
            // Form_Load runs when the form is first shown, which is where the grid columns are
            // built and the first explicit load starts.
            this.Load += Form_Load;
        }

        private void Form_Load(object? sender, EventArgs e)
        {
            try
            {
                // Columns are built before the first load binds rows, because ApplyColumnFilters
                // turns off AutoGenerateColumns.
                ApplyColumnFilters();

                // LoadReportDataAsync catches its own failures inside its try block, so this catch
                // mainly covers exceptions thrown by ApplyColumnFilters.
                EventHandlerExtensions.RunSafe(LoadReportDataAsync, "Loading report data");
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                // The message box is skipped for a form that has already been disposed.
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(ResourceCommon.Error + ex.Message, ResourceEnum.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// رویدادها
        /// </summary>
        private async Task SetupEventsAsync()
        {
            // Called once, from LoadReportDetailAsync. Calling it again would attach every handler
            // a second time and each toolbar click would run twice.
            toolbar.FromDateClicked += FromDate_Click;
            toolbar.ToDateClicked += ToDate_Click;
            toolbar.RefreshClicked += Refresh_Click;
            toolbar.ToPDFClicked += ToPDF_Click;
            toolbar.ToExcelClicked += ToExcel_Click;
            toolbar.ToChartClicked += ToChart_Click;
            toolbar.LiveSearchChanged += LiveSearch_TextChanged;
            toolbar.CancelSearchClicked += CancelSearch_Click;
            toolbar.ProfileViewClicked += ProfileView_Click;
            toolbar.ExitClicked += Exit_Click;

            await toolbar.AutoHideUnusedButtonsAsync();
        }

        private void ApplyPermission()
        {
            // Each of these buttons is shown only when its permission check passes. This runs last
            // in LoadReportDetailAsync, after AutoHideUnusedButtonsAsync, so for these four
            // buttons the permission result is the visibility that remains.
            toolbar.BtnToExcel.Visible = PermissionService.Check(PermissionEnum.ReportExportExcel);
            toolbar.BtnToPDF.Visible = PermissionService.Check(PermissionEnum.ReportExportPdf);
            toolbar.BtnProfileView.Visible = PermissionService.Check(PermissionEnum.ReportViewProfile);
            // The chart button needs only one of the two permission keys.
            toolbar.BtnToChart.Visible = PermissionService.Check("Btn_Preview_Chart") || PermissionService.Check("Btn_ExtPreview_Chart");
        }

        /// <summary>
        /// بر اساس نوع گزارش
        /// </summary>
        /// <param name="operationTypeId"></param>
        private bool PermissionReportType(long operationTypeId)
        {
            // Ids outside 1 to 4 are never permitted.
            return operationTypeId switch
            {
                1 => !PermissionService.Deny("Rdb_YearlyReport"),
                2 => !PermissionService.Deny("Rdb_MonthlyReport"),
                3 => !PermissionService.Deny("Rdb_SeasonByReport"),
                4 => !PermissionService.Deny("Rdb_PriodectReport"),
                _ => false,
            };
        }

        #region "Toolbar"
        private void FromDate_Click(object? sender, EventArgs e) => ShowFromDatePicker();
        private void ToDate_Click(object? sender, EventArgs e) => ShowToDatePicker();
        private void Refresh_Click(object? sender, EventArgs e)
        {
            // Resets the filters and reloads through RefreshGridAsync.
            EventHandlerExtensions.RunSafe(RefreshGridAsync, "Preview by filter");
        }

        private async Task RefreshGridAsync()
        {
            // Stops the running load before the filters change under it.
            cts?.Cancel();

            // The fields are reset before the combos change because a combo whose index is already
            // 0 raises no SelectedIndexChanged, and then its handler would not reset the field.
            warehouseId = 0;
            productId = 0;
            reportType = ResourceEnum.MonthModeMode;
            _tempPeriodValue = 0;

            // Each assignment below that changes a selection raises its handler, and that handler
            // starts its own load. Every new load cancels the previous one, so the final await is
            // the load that stands. Clearing the search text also raises LiveSearchChanged. The
            // date range, the chosen years and the invoice type are not reset.
            if (!IsDisposed)
            {
                cmbWarehouse.SelectedIndex = 0;
                cmbProduct.SelectedIndex = 0;
                // Setting month mode raises CmbPeriodType_SelectedIndexChanged, which rebuilds
                // cmbPeriodType and puts _tempPeriodValue back to 0.
                cboGroupingType.SelectedValue = ResourceEnum.MonthModeMode;
                // If the rebuild above already left index 0 selected, this assignment raises no
                // event.
                cmbPeriodType.SelectedIndex = 0;
                toolbar.TxtLiveSearch.Text = string.Empty;
            }

            // This load runs with every reset field in place and cancels any load started by the
            // handlers above.
            await LoadReportDataAsync();
        }
        
        private void ToPDF_Click(object? sender, EventArgs e) => ExportToPdf();

        private void ToExcel_Click(object? sender, EventArgs e) => ExportToExcel();

        private void ToChart_Click(object? sender, EventArgs e) => ChartGenerate();

        private void LiveSearch_TextChanged(object? sender, EventArgs e) => ApplyLiveSearch();

        private void ApplyLiveSearch()
        {
            // Every text change goes through the delayed search below instead of loading at once.
            EventHandlerExtensions.RunSafe(LiveSearchAsync, "Live Search");
        }

        private async Task LiveSearchAsync()
        {
            // Each keystroke cancels the previous 300 ms wait, so only a pause in typing reaches
            // the load. If a load is already running, the new load cancels it and takes its place.
            loadCts?.Cancel();
            // The old source is disposed only after it is cancelled, so a pending Task.Delay on it
            // ends with OperationCanceledException in its own call.
            loadCts?.Dispose();
            loadCts = new CancellationTokenSource();
            var token = loadCts.Token;

            try
            {
                // A cancel during the wait throws OperationCanceledException, which the empty
                // catch below swallows.
                await Task.Delay(300, token);

                // بارگذاری جدید، بارگذاری در حال اجرا را لغو می‌کند
                if (token.IsCancellationRequested)
                    return;

                // The load reads toolbar.TxtLiveSearch.Text itself, so it uses the text as it is
                // when the pause ends, not as it was at the keystroke that started this call.
                await LoadReportDataAsync();
            }
            catch (OperationCanceledException) { }
        }

        /// <summary>
        /// Clearing the text raises LiveSearchChanged, so the report reloads without a search
        /// filter after the usual delay.
        /// </summary>
        private void CancelSearch_Click(object? sender, EventArgs e) => toolbar.TxtLiveSearch.Text = string.Empty;

        private void ProfileView_Click(object? sender, EventArgs e) => OpenProduct();

        private void Exit_Click(object? sender, EventArgs e) => Close();

        #endregion

        #region "data filterings"

        /// <summary>
        /// Gives the title part used in the PDF title and in the Excel file and sheet names, chosen
        /// by the current invoice type id.
        /// </summary>
        private string GetReportTypeName()
        {
            // Unknown ids fall back to the monthly title.
            return operationTypeId switch
            {
                1 => ResourceEnum.ReportType_Yearly,
                2 => ResourceEnum.ReportType_Monthly,
                3 => ResourceEnum.ReportType_Seasonal,
                4 => ResourceEnum.ReportType_Period,
                _ => ResourceEnum.ReportType_Monthly,
            };
        }

        private void GetOperationTypeItems()
        {
            // The order of this list sets the default. Monthly (id 2) comes first when permitted;
            // if monthly is denied, period (id 4) becomes the default, and so on.
            var operationTypeList = new List<OperationTypeDto>
            {
                new () {Id = 2, Name = ResourceEnum.ReportType_Monthly },
                new () {Id = 4, Name = ResourceEnum.ReportType_Period },
                new () {Id = 1, Name = ResourceEnum.ReportType_Yearly },
                new () {Id = 3, Name = ResourceEnum.ReportType_Seasonal }
            };

            // Only the report types the user is permitted are offered. With none, operationTypeId
            // stays 0.
            operationTypeList = [.. operationTypeList.Where(x => PermissionReportType(x.Id))];

            // Binding a non-empty list selects its first item, which raises
            // CmOperationType_SelectedIndexChanged and starts a load.
            cmbOperationType.DataSource = operationTypeList;
            cmbOperationType.DisplayMember = "Name";
            cmbOperationType.ValueMember = "Id";

            if (operationTypeList.Count > 0)
            {
                cmbOperationType.SelectedIndex = 0;
                // The field is also set directly, so it holds the first id even when no selection
                // event fires.
                operationTypeId = operationTypeList[0].Id;
            }
        }

        private void CmOperationType_SelectedIndexChanged(object? sender, EventArgs e)
        {
            var item = cmbOperationType.SelectedItem as OperationTypeDto;

            // No selection maps to 0, which applies no invoice type filter.
            operationTypeId = item?.Id ?? 0;
            // The new load cancels any load still running, so the grid reflects the latest invoice
            // type.
            EventHandlerExtensions.RunSafe(LoadReportDataAsync, "Preview by filter");
        }

        /// <summary>
        /// Runs synchronously on the UI thread while LoadReportDetailAsync binds the combos.
        /// Warehouses are listed by id after the All entry.
        /// </summary>
        private void LoadWarehouseItems()
        {
            using var dbContext = dbContextFactory.CreateDbContext();

            var items = dbContext.Warehouses
                          .Select(m => new WarehouseDto { Id = m.Id, Name = m.Name })
                          .OrderBy(e => e.Id)
                          .ToList();

            // Id 0 is the All entry, and the query skips the warehouse filter for 0.
            items.Insert(0, new WarehouseDto { Id = 0, Name = ResourceEnum.AllWarehouses });

            cmbWarehouse.DataSource = items;
            cmbWarehouse.DisplayMember = "Name";
            cmbWarehouse.ValueMember = "Id";

            // Selecting index 0 keeps the combo on All, and the field is set to match in case no
            // event fires.
            cmbWarehouse.SelectedIndex = 0;
            warehouseId = 0;
        }

        private void CmWarehouse_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // With no selected item, warehouseId keeps its last value and no load starts.
            if (cmbWarehouse.SelectedItem == null)
                return;

            var selectedItem = cmbWarehouse.SelectedItem as WarehouseDto;
            warehouseId = selectedItem?.Id ?? 0;

            EventHandlerExtensions.RunSafe(LoadReportDataAsync, "Preview by filter");
        }

        /// <summary>
        /// Runs synchronously on the UI thread. Products are sorted by name, with the All entry
        /// placed above them.
        /// </summary>
        private void LoadProductItems()
        {
            using var dbContext = dbContextFactory.CreateDbContext();

            var items = dbContext.Products.Select(m => new ProductDto
            {
                Id = m.Id,
                Name = m.Name
            }).OrderBy(e => e.Name).ToList();

            // Id 0 is the All entry, and the query keeps every product for 0.
            items.Insert(0, new ProductDto { Id = 0, Name = ResourceCommon.AllItems });

            cmbProduct.DataSource = items;
            cmbProduct.DisplayMember = "Name";
            cmbProduct.ValueMember = "Id";

            // The inserted All entry makes the list non-empty, so this branch always runs.
            if (items.Count > 0)
            {
                cmbProduct.SelectedIndex = 0;
                productId = 0;
            }
        }

        private void CmbProduct_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // With no selected item, productId keeps its last value and no load starts.
            if (cmbProduct.SelectedItem == null)
                return;

            // Get the selected product ID
            var selectedItem = cmbProduct.SelectedItem as ProductDto;

            // The id is kept in the field, and the load compares each detail row's ProductId with
            // it.
            productId = selectedItem?.Id ?? 0;

            EventHandlerExtensions.RunSafe(LoadReportDataAsync, "Preview by filter");
        }

        /// <summary>
        /// به صورت دلخواه سال بتواند انتخاب گردد
        /// </summary>
        private List<int> SelectYearsToDisplay()
        {
            // Builds a modal dialog listing every Persian year found in the invoices and returns
            // the years checked. The returned list always holds at least one year.
            var tempForm = new BaseForm
            {
                Text = ResourceEnum.SelectYear,
                Width = 200,
                Height = 300,
                StartPosition = FormStartPosition.CenterScreen,
                RightToLeft = RightToLeft.Yes,
                RightToLeftLayout = true,
                MaximizeBox = false,
                MinimizeBox = false,
                Font = new Font(Session.CurrentFont.FontFamily, Session.CurrentFont.Size)
            };

            try
            {
                // اضافه کردن چک لیست با سال‌های موجود در دیتابیس (Invoices)
                var chkList = new CheckedListBox
                {
                    Dock = DockStyle.Fill,
                    CheckOnClick = true
                };

                var btnOk = new Button
                {
                    Text = ResourceEnum.Ok,
                    Dock = DockStyle.Bottom,
                    Font = new Font(Session.CurrentFont.FontFamily, Session.CurrentFont.Size),
                    Height = 34
                };

                // The context stays open while the dialog is shown, because ShowDialog runs inside
                // this using block, and it is disposed when the method returns.
                using (var db = dbContextFactory.CreateDbContext())
                {
                    // Years come from every invoice and are converted to Persian dates in memory,
                    // so all invoices are read to build this list.
                    var years = db.Invoices.AsEnumerable().Select(i => int.Parse((DateTimeHelper.ToPersianDate(i.DocDate)).Substring(0, 4)))
                        .Distinct()
                        .OrderBy(x => x)
                        .ToList();

                    // Years are added as boxed ints, which is why OfType<int>() below reads them
                    // back from CheckedItems.
                    foreach (int y in years)
                        chkList.Items.Add(y);

                    tempForm.Controls.Add(chkList);
                    tempForm.Controls.Add(btnOk);

                    // متغیر موقت که انتخاب‌ها در آن ذخیره می‌شود
                    List<int> selectedYears = [];

                    btnOk.Click += (s, e) =>
                    {
                        // CheckedItems follows list order, so the selected years come back
                        // ascending, for example 1400 and 1402 when both are checked.
                        selectedYears = [.. chkList.CheckedItems.OfType<int>()];
                        tempForm.DialogResult = DialogResult.OK;
                    };

                    // The OK button sets DialogResult, which closes the modal dialog. Closing it
                    // any other way leaves selectedYears empty.
                    tempForm.ShowDialog();

                    // بعد از بسته شدن فرم:
                    if (selectedYears.Count == 0)
                    {
                        // With no selection the current Persian year is used, the same default
                        // that LoadReportDataAsync applies.
                        selectedYears.Add(_persianYear);
                    }

                    // The caller replaces yearFilters with this list as a whole.
                    return selectedYears;
                }
            }
            finally
            {
                // A form shown with ShowDialog is not disposed when it closes, so it is disposed
                // here.
                tempForm?.Dispose();
            }
        }

        private void CmbYear_Click(object? sender, EventArgs e)
        {
            // The period combo is not rebuilt here, so in Year mode its list keeps the years it
            // was built with until the grouping type changes again; _tempPeriodValue also keeps
            // its value.
            yearFilters = SelectYearsToDisplay();

            // The reload uses the new years for both the year filter and the period ranges.
            EventHandlerExtensions.RunSafe(LoadReportDataAsync, "Preview by filter");
        }

        private void LoadPeriodTypeItems()
        {
            // The designer already subscribes this handler. Removing it while binding keeps the
            // DataSource and SelectedValue assignments from rebuilding the period list and
            // starting loads. Adding it back leaves exactly one subscription.
            cboGroupingType.SelectedIndexChanged -= CmbPeriodType_SelectedIndexChanged;

            var periodTypeList = new List<PeriodTypeDto>
            {
                 new () { Key = ResourceEnum.DayMode, Value = ResourceEnum.DayModeFa},
                 new() {Key = ResourceEnum.WeekModeMode, Value = ResourceEnum.WeekModeModeFa},
                 new () {Key = ResourceEnum.MonthModeMode, Value = ResourceEnum.MonthModeModeFa},
                 new () {Key = ResourceEnum.QuarterMode, Value = ResourceEnum.QuarterModeFa},
                 new () {Key = ResourceEnum.YearMode, Value = ResourceEnum.YearModeFa},
            };

            cboGroupingType.DataSource = periodTypeList;
            cboGroupingType.DisplayMember = "Value";
            cboGroupingType.ValueMember = "Key";
            // Month mode is selected while the handler is detached, so no load starts here.
            cboGroupingType.SelectedValue = ResourceEnum.MonthModeMode;

            // Set directly because the detached handler cannot set it.
            reportType = ResourceEnum.MonthModeMode;

            cboGroupingType.SelectedIndexChanged += CmbPeriodType_SelectedIndexChanged;
        }

        private void CmbPeriodType_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (cboGroupingType.SelectedValue != null)
            {
                reportType = cboGroupingType.SelectedValue.ToString() ?? ResourceEnum.MonthModeMode;
                // The current Persian year is passed as the default shown in Year mode when no
                // years have been picked.
                LoadPeriodValuesForReportType(this.reportType, this._persianYear);

                // The period list was rebuilt just above, so this load runs with _tempPeriodValue
                // at 0, which applies no period filter.
                EventHandlerExtensions.RunSafe(LoadReportDataAsync, "Preview by filter");
            }
        }

        /// <summary>
        /// Fills cmbPeriodType for the grouping mode. Index 0 is always All; in the other modes
        /// index n stands for the n-th week, month or season, while Year mode lists the year
        /// numbers themselves.
        /// </summary>
        private void LoadPeriodValuesForReportType(string reportType, int persianYear)
        {
            var periodValues = new List<string>();

            // Keys are lower-cased before matching, so a case matches only when its ResourceEnum
            // key is itself lower-case.
            switch (reportType.ToLower())
            {
                // بر اساس روز
                case var str when str == ResourceEnum.DayMode:
                    // Day mode offers only All, so _tempPeriodValue stays 0 and no period range is
                    // applied.
                    periodValues.Add(ResourceEnum.All);

                    break;

                // بررسی بر اساس هفته
                case var str when str == ResourceEnum.WeekModeMode:
                    periodValues.Add(ResourceEnum.All);

                    // The chosen index, from 1 to 53, is passed to GetPeriodRange as the period
                    // number.
                    for (int i = 1; i <= 53; i++)
                    {
                        periodValues.Add($"{ResourceEnum.Week} {i}");
                    }

                    break;

                // برای بررسی بر اساس ماه
                case var str when str == ResourceEnum.MonthModeMode:
                    periodValues.Add(ResourceEnum.All);

                    // Index i is the month number, so choosing the third month sets
                    // _tempPeriodValue to 3.
                    for (int i = 1; i <= 12; i++)
                    {
                        periodValues.Add(DateTimeHelper.GetPersianMonthName(i));
                    }
                    break;

                // گزارشگیری بر اساس فصل
                case var str when str == ResourceEnum.QuarterMode:
                    periodValues.Add(ResourceEnum.All);

                    // Seasons follow All, so the first season is index 1 and the period number
                    // passed to GetPeriodRange.
                    foreach (var season in DateTimeHelper.PersianSeasons)
                    {
                        periodValues.Add(season);
                    }
                    break;

                // گزارشگیری سال
                case var str when str == ResourceEnum.YearMode:
                    periodValues.Add(ResourceEnum.All);

                    // برای گزارشات سال از سال‌های انتخاب شده استفاده می‌شود اگر کاربر تیک زده باشد
                    if (yearFilters != null && yearFilters.Count > 0)
                        periodValues.AddRange(yearFilters.Select(y => y.ToString()));
                    else
                        periodValues.Add(persianYear.ToString()); // پیش‌فرض سال جاری
                    break;
            }

            // در نهایت اعمال روی ComboBox
            cmbPeriodType.SelectedIndexChanged -= CmbPeriodValue_SelectedIndexChanged;

            // The period combo's handler is off during rebinding, so filling it starts no load.
            // Index 0 is always All, and _tempPeriodValue goes back to 0.
            cmbPeriodType.DataSource = periodValues;
            // Setting index 0 while the handler is detached means no load starts from the rebuild
            // itself.
            cmbPeriodType.SelectedIndex = 0;

            // The handler is added back so that later user choices start loads.
            cmbPeriodType.SelectedIndexChanged += CmbPeriodValue_SelectedIndexChanged;

            // تنظیم مقدار پیش‌فرض
            _tempPeriodValue = cmbPeriodType.SelectedIndex;
        }

        private void CmbPeriodValue_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // In Year mode the value is the year parsed from the item text. If parsing fails, the
            // previous value is kept.
            if (reportType.Equals(ResourceEnum.YearMode, StringComparison.OrdinalIgnoreCase))
            {
                // Index 0 is All in Year mode as well, and maps to 0 like the other modes.
                if (cmbPeriodType.SelectedIndex == 0)
                {
                    // "All" در حالت سال
                    _tempPeriodValue = 0;
                }
                else
                {
                    // متن کامبو را به عدد سال تبدیل می‌کنیم
                    if (int.TryParse(cmbPeriodType.SelectedItem.ToString(), out var yearVal))
                        _tempPeriodValue = yearVal;
                }
            }
            else
            {
                // default - توی تعداد خاص (همان ایندکس پشتیبان)
                _tempPeriodValue = cmbPeriodType.SelectedIndex;
            }

            // The period value is now either 0, a list index or a year, and the load reads it
            // together with reportType.
            EventHandlerExtensions.RunSafe(LoadReportDataAsync, "Preview by filter");
        }

        /// <summary>
        /// Sets up the totals grid and builds its columns by hand. Each column binds through
        /// DataPropertyName to the same-named property on the rows LoadReportDataAsync produces, so
        /// a column shows data only when its ResourceEnum name matches one of those property names.
        /// </summary>
        private void ApplyColumnFilters()
        {
            // حذف ستون‌های اضافی در هر نوع گزارش
            dgvProductTransactionProfile.PermanentlyHiddenColumns.Add(ResourceEnum.ProductId);

            // اضافه کردن قسمت جمع در گزارش‌گیری
            dgvProductTransactionProfile.ShowTotals = true;
            // The totals row sums columns by name. These are the same names given to the columns
            // built below.
            dgvProductTransactionProfile.ColumnsToSum.AddRange([
                 ResourceEnum.MainQuantity,
                 ResourceEnum.Amount,
                 ResourceEnum.DiscountAmount,
                 ResourceEnum.AfterDiscountAmount,
                 ResourceEnum.TaxAmount,
                 ResourceEnum.TotalAmount
            ]);

            // ساخت ستون‌ها
            dgvProductTransactionProfile.Columns.Clear();
            // With AutoGenerateColumns off, binding the anonymous rows adds no columns of its own,
            // so only the columns defined below appear.
            dgvProductTransactionProfile.AutoGenerateColumns = false;
            dgvProductTransactionProfile.AllowUserToAddRows = false;
            dgvProductTransactionProfile.ReadOnly = true;
            dgvProductTransactionProfile.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // لیست ستون‌ها
            var columnDefs = new[]
            {
                (ResourceEnum.Row, ResourceCaption.DisplayRow, 50, ResourceEnum.StringType),
                (ResourceEnum.Interval, ResourceCaption.DisplayTimeInterval, 120, ResourceEnum.StringType),
                (ResourceEnum.ProductName, ResourceCaption.DisplayProductName, 200, ResourceEnum.StringType),
                (ResourceEnum.MeasurementUnit, ResourceCaption.DisplayMeasureUnit, 80, ResourceEnum.StringType),
                (ResourceEnum.MainQuantity, ResourceCaption.DisplayMainQuantity, 80, ResourceEnum.IntegerType),
                (ResourceEnum.Amount, ResourceCaption.DisplayAmount, 120, ResourceEnum.DecimalType),
                (ResourceEnum.DiscountAmount, ResourceCaption.DisplayDiscountAmount, 120, ResourceEnum.DecimalType),
                (ResourceEnum.AfterDiscountAmount, ResourceCaption.DisplayAfterDiscountAmount, 120, ResourceEnum.DecimalType),
                (ResourceEnum.TaxAmount, ResourceCaption.DisplayTaxAmount, 120, ResourceEnum.DecimalType),
                (ResourceEnum.TotalAmount, ResourceCaption.DisplayTotalAmount, 120, ResourceEnum.DecimalType),
            };

            // ساخت و اضافه کردن تمام ستون‌ها
            foreach (var col in columnDefs)
            {
                // Column name and DataPropertyName are the same string, which also links the
                // totals list above to these columns.
                var column = new DataGridViewTextBoxColumn
                {
                    Name = col.Item1,
                    HeaderText = col.Item2,
                    Width = col.Item3,
                    DataPropertyName = col.Item1,
                    Visible = col.Item3 > 0 // اگر عرض صفر است، مخفی شود
                };

                // تنظیم فرمت برای اعداد
                if (col.Item4 == (ResourceEnum.IntegerType) || col.Item4 == (ResourceEnum.DecimalType))
                {
                    // N0 with the invariant culture shows comma thousands separators and no
                    // decimals, so 1234567.8 shows as "1,234,568".
                    column.DefaultCellStyle.Format = "N0";
                    column.DefaultCellStyle.FormatProvider = System.Globalization.CultureInfo.InvariantCulture;
                }

                // Columns are added in list order, which sets their display order from Row to
                // TotalAmount.
                dgvProductTransactionProfile.Columns.Add(column);
            }
        }

        //فرم ساز عملیات دیتابیسی
        private async Task LoadReportDataAsync()
        {
            // Each load cancels the one before it and takes over cts. Only the load still held in
            // cts may re-enable the grid, hide the progress bar or show an error, so a superseded
            // load that finishes late leaves the UI to the newer one.
            cts?.Cancel();

            // A local reference is kept because this.cts can be swapped by a newer load while this
            // one awaits, and the checks in catch and finally compare against it.
            var localCts = new CancellationTokenSource();
            cts = localCts;
            var token = localCts.Token;

            if (!IsDisposed)
            {
                // Clearing the data source empties the grid while the load runs, which is also how
                // ChartGenerate detects that no data is ready.
                dgvProductTransactionProfile.Enabled = false;
                dgvProductTransactionProfile.DataSource = null;
            }

            // The progress bar stays on until the newest load ends in the finally block.
            FrmMain.ShowMarqueeProgress(true, "Loading report data...");

            // Lets the cleared grid and the progress bar paint before the work starts, because the
            // rest of the method continues on the UI thread.
            await Task.Yield();

            try
            {
                // Throws at once if another load started during the yield.
                token.ThrowIfCancellationRequested();

                // ایجاد نمونه از دیتابیس
                await using var context = await dbContextFactory.CreateDbContextAsync(token);

                // کوئری پایه
                var query = context.Invoices
                    .AsNoTracking()
                    .Where(r => r.DocDate != DateTime.MinValue); //تاریخ سند همیشه مقدار داره
                //فیلتر شماره انبار
                if (warehouseId > 0)
                {
                    // The filters are added only when set, so an unfiltered load reads every
                    // invoice with a document date.
                    query = query.Where(r => r.WarehouseId == this.warehouseId);
                }

                // فیلتر بر اساس بازه زمانی
                if (!string.IsNullOrEmpty(this.fromDate))
                {
                    // The local shadows the field, so the query captures a converted DateTime
                    // instead of the Persian string.
                    DateTime fromDate = DateTimeHelper.ToGregorianDate(this.fromDate);
                    query = query.Where(r => r.DocDate >= fromDate);
                }

                if (!string.IsNullOrEmpty(this.toDate))
                {
                    DateTime toDate = DateTimeHelper.ToGregorianDate(this.toDate);
                    // Both bounds are inclusive. If toDate is earlier than fromDate, no invoice
                    // satisfies both and the grid comes up empty.
                    query = query.Where(r => r.DocDate <= toDate);
                }

                // An operationTypeId of 0 applies no invoice type filter. This is also the case
                // when the user is permitted no report type.
                if (this.operationTypeId > 0)
                {
                    query = query.Where(r => r.InvoiceTypeId == this.operationTypeId);
                }

                // در صورت انتخاب سال در تاریخ
                List<int> yearsFilter;

                // With no years picked, only the current Persian year is reported, even when the
                // date range spans several years.
                if (this.yearFilters.Count == 0)
                {
                    // The current Persian year read at construction, for example 1403, is then the
                    // only year kept.
                    yearsFilter = [_persianYear];
                }
                else
                {
                    yearsFilter = this.yearFilters;
                }

                // تبدیل سال‌های شمسی به رشته‌های قابل مقایسه
                List<string> yearStrings = [.. yearsFilter.Select(y => y.ToString())];

                // متن جستجوی زنده
                string searchText = toolbar.TxtLiveSearch.Text?.Trim() ?? string.Empty;

                token.ThrowIfCancellationRequested();

                // The query below flattens each invoice into one row per detail line, replaces
                // null discount, after-discount and tax amounts with 0, and applies the product
                // filter before the rows are fetched.
                FrmMain.SetProgressStatus("Fetching data...");

                // لود کردن Flat اطلاعات
                var flatData = await query
                    .SelectMany(
                        inv => inv.InvoiceDetails,
                        (inv, det) => new
                        {
                            inv.DocDate,
                            det.ProductId,
                            ProductName = det.Product.Name,
                            MainMeasureUnit = det.Product.Unit.Name,
                            MainQuantity = det.CalculatedQuantity,
                            det.Amount,
                            DiscountAmount = det.DiscountAmount ?? 0,
                            AfterDiscountAmount = det.AfterDiscountAmount ?? 0,
                            TaxAmount = det.TaxAmount ?? 0,
                            det.TotalAmount
                        }
                    )
                    .Where(r =>
                        this.productId == 0 ||
                        r.ProductId == this.productId
                    )
                    .ToListAsync(token);

                // Checks again after the database call, because a newer load may have started
                // while it ran.
                token.ThrowIfCancellationRequested();

                // The form may have been closed while the query ran.
                if (IsDisposed)
                    return;

                // Year filtering happens in memory because the Persian date is produced by
                // DateTimeHelper.ToPersianDate on each fetched row.
                FrmMain.SetProgressStatus("Filtering data...");

                // دراینجا داده‌های بالا در حافظه پردازش می‌شوند
                var filteredData = flatData
                    .Select(r => new
                    {
                        PersianDate = DateTimeHelper.ToPersianDate(r.DocDate), // تبدیل به تاریخ شمسی
                        r.ProductId,
                        r.ProductName,
                        r.MainMeasureUnit,
                        r.MainQuantity,
                        r.Amount,
                        r.DiscountAmount,
                        r.AfterDiscountAmount,
                        r.TaxAmount,
                        r.TotalAmount
                    })
                    .Where(r =>
                        yearStrings.Contains(r.PersianDate.Substring(0, 4))
                    )
                    .ToList();

                // A newer load cancels this token. Checking between stages abandons the in-memory
                // work early.
                token.ThrowIfCancellationRequested();

                //فیلتر کردن بر اساس بازه زمانی انتخاب شده 
                if (this._tempPeriodValue > 0)
                {
                    // In Year mode _tempPeriodValue is a year, so only rows from that year remain.
                    // Picking 1402 while the years are 1401 and 1402 keeps the 1402 rows.
                    if (this.reportType.Equals(ResourceEnum.YearMode, StringComparison.OrdinalIgnoreCase))
                    {
                        string selectedYear = this._tempPeriodValue.ToString();

                        filteredData = filteredData.Where(r => r.PersianDate.Substring(0, 4) == selectedYear).ToList();
                    }
                    else // باقی گزارشات بر اساس ماه ، هفته یا فصل ارایه می‌شوند به همین دلیل این قسمت تشکیل شده تا بازه زمانی آن استخراج شود
                    {
                        // Ranges are Persian date strings compared ordinally, which orders dates
                        // correctly only when the row dates and the range bounds share one
                        // fixed-width format.
                        var validDateRanges = new List<(string start, string end)>();

                        // There is one range per chosen year. With years 1401 and 1402 and the
                        // third month selected, rows from that month in either year are kept.
                        foreach (int yr in yearsFilter)
                        {
                            token.ThrowIfCancellationRequested();

                            (string start, string end) range = DateTimeHelper.GetPeriodRange(yr, this._tempPeriodValue, this.reportType);
                            validDateRanges.Add((range.start, range.end));
                        }

                        // A row is kept when it falls inside any of the ranges, with both ends
                        // included.
                        filteredData = [.. filteredData.Where(r =>
                            validDateRanges.Any(range =>
                                string.CompareOrdinal(r.PersianDate, range.start) >= 0 &&
                                string.CompareOrdinal(r.PersianDate, range.end) <= 0
                            )
                        )];
                    }
                }

                token.ThrowIfCancellationRequested();

                // The rows below get a period label from GetPeriodValue, are matched against the
                // search text in the label or the product name (a case-sensitive Contains),
                // grouped by period, product and unit, and summed. Two lines of one product in the
                // same month with quantities 3 and 5 become one row with 8; rows are then sorted
                // by period label and product name as strings.
                FrmMain.SetProgressStatus("Grouping data...");

                // اینجا داده‌ها در حافظه گروه‌بندی می‌شوند
                // - فقط داده های فیلتر شده در بالا در حافظه نگه داشته می‌شوند
                // - عملیات گروه بندی سمت کلاینت انجام می‌گردد
                var grouped = filteredData
                    .Select(r => new
                    {
                        Period = DateTimeHelper.GetPeriodValue(r.PersianDate, this.reportType),
                        r.ProductId,
                        r.ProductName,
                        r.MainMeasureUnit,
                        r.MainQuantity,
                        r.Amount,
                        r.DiscountAmount,
                        r.AfterDiscountAmount,
                        r.TaxAmount,
                        r.TotalAmount
                    })
                    .Where(r =>
                        string.IsNullOrWhiteSpace(searchText) ||
                        r.Period.Contains(searchText) ||
                        (r.ProductName != null && r.ProductName.Contains(searchText))
                    )
                    .GroupBy(r => new
                    {
                        r.Period,
                        r.ProductId,
                        r.ProductName,
                        r.MainMeasureUnit
                    })
                    .Select(g => new
                    {
                        Period = g.Key.Period,
                        g.Key.ProductId,
                        g.Key.ProductName,
                        g.Key.MainMeasureUnit,
                        TotalMainQuantity = g.Sum(r => r.MainQuantity),
                        QuantityInUnitPrice = g.Sum(r => r.Amount),
                        TotalDiscountAmount = g.Sum(r => r.DiscountAmount),
                        TotalAfterDiscountAmount = g.Sum(r => r.AfterDiscountAmount),
                        TotalTaxAmount = g.Sum(r => r.TaxAmount),
                        TotalAmount = g.Sum(r => r.TotalAmount)
                    })
                    .OrderBy(r => r.Period)
                    .ThenBy(r => r.ProductName)
                    .ToList();

                token.ThrowIfCancellationRequested();

                // Row numbers start at 1 and follow the sorted order, so the third grouped row
                // gets Row 3.
                FrmMain.SetProgressStatus("Preparing report...");

                // این قسمت هم در حافظه اتفاق می‌افتد
                var finalResult = grouped.Select((r, index) => new
                {
                    Row = index + 1,
                    r.Period,
                    r.ProductName,
                    r.MainMeasureUnit,
                    r.TotalMainQuantity,
                    r.QuantityInUnitPrice,
                    r.TotalDiscountAmount,
                    r.TotalAfterDiscountAmount,
                    r.TotalTaxAmount,
                    r.TotalAmount,
                    r.ProductId
                }).ToList();

                token.ThrowIfCancellationRequested();

                // ارسال داده‌ها به DataGridView
                if (!IsDisposed) // بررسی اینکه آیا فرم همچنان معتبر است
                {
                    // ProductId is kept in each row even though its column is hidden, because
                    // OpenProduct reads it from the bound item.
                    dgvProductTransactionProfile.DataSource = new SortableBindingList<object>(finalResult);
                    ThemeManager.SetupAlternatingRows(dgvProductTransactionProfile, this.CurrentTheme);
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                // An error from a load that has since been replaced is logged but not shown.
                if (!IsDisposed && this.cts == localCts)
                {
                    // Only the load still held in cts shows the error, so a superseded load that
                    // fails does not show a message.
                    CustomMessageBox.Show(ResourceCommon.ErrorInProcessing + ex.Message, ResourceEnum.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // The error is logged whether or not it was shown.
                AppLogger.LogError(ex, ResourceEnum.LoadReportDataAsyncMethod);
            }
            finally
            {
                // This is true only while no newer load has replaced cts. A cancelled or
                // superseded load skips the UI reset and only disposes its own source.
                if (this.cts == localCts)
                {
                    // Clearing cts before its source is disposed means cts never refers to a
                    // disposed source, so the cts?.Cancel() calls elsewhere work on a live source
                    // or on null.
                    cts = null;

                    if (!IsDisposed)
                        dgvProductTransactionProfile.Enabled = true;

                    // The newest load is the one that turns the progress bar off.
                    FrmMain.ShowMarqueeProgress(false, string.Empty);
                }

                // Every load disposes only the source it created, whether it finished, failed or
                // was cancelled.
                localCts.Dispose();
            }
        }

        private async Task LoadReportDetailAsync()
        {
            // Events are wired before any combo is bound, so the toolbar is ready when the first
            // loads start.
            await SetupEventsAsync();

            // Binding each combo below raises its SelectedIndexChanged handler wired in the
            // designer, and each handler starts a load. Every new load cancels the last.
            GetOperationTypeItems();

            LoadWarehouseItems();

            LoadProductItems();

            // reportType is set inside LoadPeriodTypeItems, and the period values are built from
            // it on the next line.
            LoadPeriodTypeItems(); // بعد از ثبت مقدار پیش‌فرض
            // LoadPeriodTypeItems detaches its own handler while binding, so the period values are
            // built here instead of by that handler.
            LoadPeriodValuesForReportType(this.reportType, this._persianYear);

            // Runs last, so these visibility settings are the ones that remain.
            ApplyPermission();
        }
        #endregion

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // Cancels any running load and any pending search delay. cts stays set, so the
                // cancelled load's finally block still ends the progress bar.
                cts?.Cancel();

                // The pending LiveSearchAsync ends through its own catch when its delay is
                // cancelled.
                loadCts?.Cancel();
                loadCts?.Dispose();
                loadCts = null;
            }
            catch { }

            // The base class still runs after any exception from the cancel calls, which the empty
            // catch swallows.
            base.OnFormClosing(e);
        }

        #region "View Profile By Selected Product"
        private void OpenProduct()
        {
            // Each grid row is an anonymous object, so the product id is read by reflection below.
            if (IsDisposed)
                return;

            // بررسی اینکه آیا سطر فعلی وجود دارد و مقدار دارد
            if (dgvProductTransactionProfile.CurrentRow == null || dgvProductTransactionProfile.CurrentRow.IsNewRow)
            {
                CustomMessageBox.Show(ResourceEnum.NoRowIsSelected, ResourceEnum.AttentionCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // گرفتن آبجکت دیتاسورس
            var boundItem = dgvProductTransactionProfile.CurrentRow.DataBoundItem;
            if (boundItem == null)
                return;

            // گرفتن مقدار ProductId از آبجکت دیتاسورس
            var productIdProperty = boundItem.GetType().GetProperty(ResourceEnum.ProductId);

            if (productIdProperty == null)
                return;

            // گرفتن مقدار ProductId
            var value = productIdProperty.GetValue(boundItem);

            // Zero or negative ids are rejected.
            if (value == null || !long.TryParse(value.ToString(), out var id) || id <= 0)
            {
                CustomMessageBox.Show(ResourceEnum.ProductIsNotValid, ResourceEnum.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The lambda builds the product profile form with the same context factory and the
            // product id.
            TabManager.OpenTab(ResourceCaption.FrmProductProfileReportDetailCaption,
                () => new Reports.Prd.FrmPrdProfileReport(dbContextFactory, (int)id), true);
        }
        #endregion

        #region "Pdf Output"
        private void ExportToPdf()
        {
            // The title follows the invoice type selected when the export starts.
            var title = this.GetReportTypeName();

            try
            {
                // The license is set before QuestPDF generates a document.
                QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Professional;

                // The whole grid, with its visible columns and rows, is handed to the export
                // helper, with right-to-left layout.
                QuestPdfExportHelper.ExportToPdf(dgvProductTransactionProfile, title: ResourceEnum.ReportOfLifeFinishedProduct + title, isRtl: true);
            }
            catch (Exception ex)
            {
                // The exception message is added to the error text shown.
                CustomMessageBox.Show(ResourceCommon.ErrorInDataOutputToPdf + ex.Message);
            }
        }

        #endregion

        #region "Export To Excel"
        private void ExportToExcel()
        {
            try
            {
                // An empty grid is refused before any file name is built.
                if (dgvProductTransactionProfile.Rows.Count == 0)
                {
                    CustomMessageBox.Show(ResourceEnum.InformationNotIssued, ResourceEnum.AttentionCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // گرفتن عنوان فعلی گزارش
                var reportTypeName = GetReportTypeName();
                // The file name starts with today's Persian date with its ResourceEnum.Slash
                // characters replaced by ResourceEnum.Minus, then the report title, then
                // ResourceCaption.HtmlExportFileExtension.
                var fileName = DateTimeHelper.GetCurrentPersianDate()
                    .Replace(ResourceEnum.Slash, ResourceEnum.Minus).Trim() + ResourceEnum.ReportOfLifeFinishedProduct + reportTypeName + ResourceCaption.HtmlExportFileExtension;

                // The sheet name uses the same title without the date.
                ExcelExportHelper.ExportToExcel(
                    dataGridView: dgvProductTransactionProfile,
                    fileName: fileName,
                    sheetName: ResourceEnum.ReportOfLifeFinishedProduct + reportTypeName
                );
            }
            catch (Exception ex)
            {
                // Export failures are both logged and shown.
                AppLogger.LogError(ex);
                CustomMessageBox.Show(ResourceCommon.ErrorInDataOutputToExcel + ex.Message, ResourceEnum.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region "Chart & Diagram Generate"
        private void ChartGenerate()
        {
            // DataSource is null before the first load finishes and while a load runs, because
            // each load clears it first.
            if (this.dgvProductTransactionProfile.DataSource != null)
            {
                // إرسال البيانات إلى ChartForm
                var dataSource = dgvProductTransactionProfile;
                // The grid control itself is handed to ChartForm, not a copy of its rows.
                ChartForm chartForm = new(dataSource);
                chartForm.Show();
            }
            else
            {
                // This uses MessageBox directly, unlike the other messages in this form.
                MessageBox.Show(ResourceCommon.IncompleteInformationForPreview);
            }
        }

        #endregion

        #region "Table view settings"
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; each load disposes its own
            // cancellation source, and OnFormClosing disposes the search delay source.
            if (disposing && components is not null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Forms Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            this.dgvProductTransactionProfile = new DataGridViewTotals();
            this.toolbar = new BaseToolbar();
            this.cboGroupingType = new CustomComboBox();
            this.lblGroupingType = new Label();
            this.sortPanel = new TableLayoutPanel();
            this.cashPanel = new FlowLayoutPanel();
            this.btnPeriodFilter = new Button();
            this.productPanel = new FlowLayoutPanel();
            this.lblProduct = new Label();
            this.cmbProduct = new CustomComboBox();
            this.reportTypePanel = new FlowLayoutPanel();
            this.periodPanel = new FlowLayoutPanel();
            this.lblYear = new Label();
            this.cmbPeriodType = new CustomComboBox();
            this.warehousePanel = new FlowLayoutPanel();
            this.lblWarehouse = new Label();
            this.cmbWarehouse = new CustomComboBox();
            this.opTypePanel = new FlowLayoutPanel();
            this.lblOperationType = new Label();
            this.cmbOperationType = new CustomComboBox();
            ((ISupportInitialize)(this.dgvProductTransactionProfile)).BeginInit();
            this.sortPanel.SuspendLayout();
            this.cashPanel.SuspendLayout();
            this.productPanel.SuspendLayout();
            this.reportTypePanel.SuspendLayout();
            this.periodPanel.SuspendLayout();
            this.warehousePanel.SuspendLayout();
            this.opTypePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvProductTransactionProfile
            // 
            this.dgvProductTransactionProfile.AllowUserToAddRows = false;
            this.dgvProductTransactionProfile.AllowUserToOrderColumns = true;
            this.dgvProductTransactionProfile.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvProductTransactionProfile.BackgroundColor = System.Drawing.Color.FromArgb(127, 179, 201);
            this.dgvProductTransactionProfile.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle4.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
            this.dgvProductTransactionProfile.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvProductTransactionProfile.ColumnHeadersHeight = 32;
            this.dgvProductTransactionProfile.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle5.Font = new Font("Segoe UI", 9.5F); // Best readability
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.SteelBlue;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle5.WrapMode = DataGridViewTriState.False;
            this.dgvProductTransactionProfile.DefaultCellStyle = dataGridViewCellStyle5;
            this.dgvProductTransactionProfile.EnableHeadersVisualStyles = false;
            this.dgvProductTransactionProfile.Font = new Font("Segoe UI", 9.5F);
            this.dgvProductTransactionProfile.Location = new System.Drawing.Point(0, 73);
            this.dgvProductTransactionProfile.Name = "dgvProductTransactionProfile";
            this.dgvProductTransactionProfile.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle6.Font = new Font("Segoe UI", 9.5F);
            dataGridViewCellStyle6.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.True;
            this.dgvProductTransactionProfile.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.dgvProductTransactionProfile.RowHeadersWidth = 20;
            this.dgvProductTransactionProfile.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvProductTransactionProfile.Size = new System.Drawing.Size(1184, 376);
            this.dgvProductTransactionProfile.TabIndex = 13;
            this.dgvProductTransactionProfile.TotalRowBackColor = System.Drawing.Color.FromArgb(106, 168, 177);
            this.dgvProductTransactionProfile.TotalRowFont = new Font("Segoe UI", 9.5F);
            this.dgvProductTransactionProfile.TotalRowForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.dgvProductTransactionProfile.TotalRowHeight = 25;
            // 
            // toolbar
            // 
            this.toolbar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.toolbar.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.toolbar.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            this.toolbar.Font = new Font("Segoe UI", 9.5F);
            this.toolbar.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolbar.Location = new System.Drawing.Point(247, 2);
            this.toolbar.Margin = new System.Windows.Forms.Padding(0);
            this.toolbar.MinimumSize = new System.Drawing.Size(500, 25);
            this.toolbar.Name = "toolbar";
            this.toolbar.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.toolbar.Size = new System.Drawing.Size(937, 26);
            this.toolbar.TabIndex = 15;
            // 
            // cboGroupingType
            // 
            this.cboGroupingType.BackColor = System.Drawing.Color.FromArgb(127, 179, 201);
            this.cboGroupingType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboGroupingType.FlatStyle = FlatStyle.Flat;
            this.cboGroupingType.Font = new Font("Segoe UI", 9.5F);
            this.cboGroupingType.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.cboGroupingType.FormattingEnabled = true;
            this.cboGroupingType.Location = new System.Drawing.Point(14, 3);
            this.cboGroupingType.Margin = new Padding(0);
            this.cboGroupingType.Name = "cboGroupingType";
            this.cboGroupingType.Size = new System.Drawing.Size(110, 24);
            this.cboGroupingType.TabIndex = 30;
            this.cboGroupingType.SelectedIndexChanged += this.CmbPeriodType_SelectedIndexChanged;
            // 
            // lblGroupingType
            // 
            this.lblGroupingType.AutoSize = true;
            this.lblGroupingType.BackColor = System.Drawing.Color.Transparent;
            this.lblGroupingType.Font = new Font("Segoe UI", 9.5F);
            this.lblGroupingType.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.lblGroupingType.Location = new System.Drawing.Point(127, 6);
            this.lblGroupingType.Margin = new System.Windows.Forms.Padding(3);
            this.lblGroupingType.Name = "lblGroupingType";
            this.lblGroupingType.Size = new System.Drawing.Size(88, 16);
            this.lblGroupingType.TabIndex = 29;
            this.lblGroupingType.Text = "نوع گزارش گیری:";
            // 
            // sortPanel
            // 
            this.sortPanel.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            this.sortPanel.ColumnCount = 5;
            this.sortPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 125F));
            this.sortPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 230F));
            this.sortPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 250F));
            this.sortPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 210F));
            this.sortPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.sortPanel.Controls.Add(this.cashPanel, 0, 0);
            this.sortPanel.Controls.Add(this.productPanel, 4, 0);
            this.sortPanel.Controls.Add(this.reportTypePanel, 1, 0);
            this.sortPanel.Controls.Add(this.periodPanel, 2, 0);
            this.sortPanel.Controls.Add(this.warehousePanel, 3, 0);
            this.sortPanel.Font = new Font("Segoe UI", 9.5F); // Best readability
            this.sortPanel.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.sortPanel.Location = new System.Drawing.Point(0, 35);
            this.sortPanel.Name = "sortPanel";
            this.sortPanel.RowCount = 1;
            this.sortPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.sortPanel.Size = new System.Drawing.Size(1184, 35);
            this.sortPanel.TabIndex = 31;
            // 
            // cashPanel
            // 
            this.cashPanel.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            this.cashPanel.Controls.Add(this.btnPeriodFilter);
            this.cashPanel.Dock = DockStyle.Fill;
            this.cashPanel.Font = new Font("Segoe UI", 9.5F);
            this.cashPanel.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.cashPanel.Location = new System.Drawing.Point(1062, 3);
            this.cashPanel.Name = "cashPanel";
            this.cashPanel.Padding = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.cashPanel.Size = new System.Drawing.Size(119, 29);
            this.cashPanel.TabIndex = 5;
            // 
            // btnPeriodFilter
            // 
            this.btnPeriodFilter.BackColor = System.Drawing.Color.Transparent;
            this.btnPeriodFilter.BackgroundImage = Properties.Resources.Wizard24x24;
            this.btnPeriodFilter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnPeriodFilter.FlatAppearance.BorderSize = 0;
            this.btnPeriodFilter.FlatStyle = FlatStyle.Flat;
            this.btnPeriodFilter.Font = new Font("Segoe UI", 9.5F);
            this.btnPeriodFilter.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnPeriodFilter.Location = new System.Drawing.Point(7, 1);
            this.btnPeriodFilter.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.btnPeriodFilter.Name = "btnPeriodFilter";
            this.btnPeriodFilter.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnPeriodFilter.Size = new System.Drawing.Size(103, 27);
            this.btnPeriodFilter.TabIndex = 28;
            this.btnPeriodFilter.Text = "فیلتر دوره";
            this.btnPeriodFilter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPeriodFilter.UseVisualStyleBackColor = false;
            this.btnPeriodFilter.Click += this.CmbYear_Click;
            // 
            // productPanel
            // 
            this.productPanel.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            this.productPanel.Controls.Add(this.lblProduct);
            this.productPanel.Controls.Add(this.cmbProduct);
            this.productPanel.Dock = DockStyle.Fill;
            this.productPanel.Font = new Font("Segoe UI", 9.5F);
            this.productPanel.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.productPanel.Location = new System.Drawing.Point(3, 3);
            this.productPanel.Name = "productPanel";
            this.productPanel.Padding = new System.Windows.Forms.Padding(3);
            this.productPanel.Size = new System.Drawing.Size(363, 29);
            this.productPanel.TabIndex = 3;
            // 
            // lblProduct
            // 
            this.lblProduct.AutoSize = true;
            this.lblProduct.BackColor = System.Drawing.Color.Transparent;
            this.lblProduct.Font = new Font("Segoe UI", 9.5F);
            this.lblProduct.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.lblProduct.Location = new System.Drawing.Point(289, 6);
            this.lblProduct.Margin = new System.Windows.Forms.Padding(3);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new System.Drawing.Size(65, 16);
            this.lblProduct.TabIndex = 23;
            this.lblProduct.Text = "کالای انتخابی:";
            // 
            // cmbProduct
            // 
            this.cmbProduct.BackColor = System.Drawing.Color.FromArgb(127, 179, 201);
            this.cmbProduct.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbProduct.FlatStyle = FlatStyle.Flat;
            this.cmbProduct.Font = new Font("Segoe UI", 9.5F);
            this.cmbProduct.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.cmbProduct.FormattingEnabled = true;
            this.cmbProduct.Location = new System.Drawing.Point(138, 3);
            this.cmbProduct.Margin = new Padding(0);
            this.cmbProduct.Name = "cmbProduct";
            this.cmbProduct.Size = new System.Drawing.Size(148, 24);
            this.cmbProduct.TabIndex = 24;
            this.cmbProduct.SelectedIndexChanged += this.CmbProduct_SelectedIndexChanged;
            // 
            // reportTypePanel
            // 
            this.reportTypePanel.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            this.reportTypePanel.Controls.Add(this.lblGroupingType);
            this.reportTypePanel.Controls.Add(this.cboGroupingType);
            this.reportTypePanel.Dock = DockStyle.Fill;
            this.reportTypePanel.Font = new Font("Segoe UI", 9.5F);
            this.reportTypePanel.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.reportTypePanel.Location = new System.Drawing.Point(832, 3);
            this.reportTypePanel.Name = "reportTypePanel";
            this.reportTypePanel.Padding = new System.Windows.Forms.Padding(3);
            this.reportTypePanel.Size = new System.Drawing.Size(224, 29);
            this.reportTypePanel.TabIndex = 0;
            // 
            // periodPanel
            // 
            this.periodPanel.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            this.periodPanel.Controls.Add(this.lblYear);
            this.periodPanel.Controls.Add(this.cmbPeriodType);
            this.periodPanel.Dock = DockStyle.Fill;
            this.periodPanel.Font = new Font("Segoe UI", 9.5F);
            this.periodPanel.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.periodPanel.Location = new System.Drawing.Point(582, 3);
            this.periodPanel.Name = "periodPanel";
            this.periodPanel.Padding = new System.Windows.Forms.Padding(3);
            this.periodPanel.Size = new System.Drawing.Size(244, 29);
            this.periodPanel.TabIndex = 6;
            // 
            // lblYear
            // 
            this.lblYear.AutoSize = true;
            this.lblYear.BackColor = System.Drawing.Color.Transparent;
            this.lblYear.Font = new Font("Segoe UI", 9.5F);
            this.lblYear.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.lblYear.Location = new System.Drawing.Point(129, 6);
            this.lblYear.Margin = new System.Windows.Forms.Padding(3);
            this.lblYear.Name = "lblYear";
            this.lblYear.Size = new System.Drawing.Size(106, 16);
            this.lblYear.TabIndex = 27;
            this.lblYear.Text = "سال/فصل/ماه:";
            // 
            // cmbPeriodType
            // 
            this.cmbPeriodType.BackColor = System.Drawing.Color.FromArgb(127, 179, 201);
            this.cmbPeriodType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbPeriodType.FlatStyle = FlatStyle.Flat;
            this.cmbPeriodType.Font = new Font("Segoe UI", 9.5F);
            this.cmbPeriodType.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.cmbPeriodType.FormattingEnabled = true;
            this.cmbPeriodType.Location = new System.Drawing.Point(14, 3);
            this.cmbPeriodType.Margin = new Padding(0);
            this.cmbPeriodType.Name = "cmbPeriodType";
            this.cmbPeriodType.Size = new System.Drawing.Size(112, 24);
            this.cmbPeriodType.TabIndex = 28;
            this.cmbPeriodType.SelectedIndexChanged += this.CmbPeriodValue_SelectedIndexChanged;
            // 
            // warehousePanel
            // 
            this.warehousePanel.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            this.warehousePanel.Controls.Add(this.lblWarehouse);
            this.warehousePanel.Controls.Add(this.cmbWarehouse);
            this.warehousePanel.Dock = DockStyle.Fill;
            this.warehousePanel.Font = new Font("Segoe UI", 9.5F);
            this.warehousePanel.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.warehousePanel.Location = new System.Drawing.Point(372, 3);
            this.warehousePanel.Name = "warehousePanel";
            this.warehousePanel.Padding = new System.Windows.Forms.Padding(3);
            this.warehousePanel.Size = new System.Drawing.Size(204, 29);
            this.warehousePanel.TabIndex = 5;
            // 
            // lblWarehouse
            // 
            this.lblWarehouse.AutoSize = true;
            this.lblWarehouse.BackColor = System.Drawing.Color.Transparent;
            this.lblWarehouse.Font = new Font("Segoe UI", 9.5F);
            this.lblWarehouse.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.lblWarehouse.Location = new System.Drawing.Point(127, 6);
            this.lblWarehouse.Margin = new System.Windows.Forms.Padding(3);
            this.lblWarehouse.Name = "lblWarehouse";
            this.lblWarehouse.Size = new System.Drawing.Size(68, 16);
            this.lblWarehouse.TabIndex = 27;
            this.lblWarehouse.Text = "انبار انتخابی:";
            // 
            // cmbWarehouse
            // 
            this.cmbWarehouse.BackColor = System.Drawing.Color.FromArgb(127, 179, 201);
            this.cmbWarehouse.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbWarehouse.FlatStyle = FlatStyle.Flat;
            this.cmbWarehouse.Font = new Font("Segoe UI", 9.5F);
            this.cmbWarehouse.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.cmbWarehouse.FormattingEnabled = true;
            this.cmbWarehouse.Location = new System.Drawing.Point(14, 3);
            this.cmbWarehouse.Margin = new Padding(0);
            this.cmbWarehouse.Name = "cmbWarehouse";
            this.cmbWarehouse.Size = new System.Drawing.Size(110, 24);
            this.cmbWarehouse.TabIndex = 28;
            this.cmbWarehouse.SelectedIndexChanged += this.CmWarehouse_SelectedIndexChanged;
            // 
            // opTypePanel
            // 
            this.opTypePanel.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            this.opTypePanel.Controls.Add(this.lblOperationType);
            this.opTypePanel.Controls.Add(this.cmbOperationType);
            this.opTypePanel.Font = new Font("Segoe UI", 9.5F);
            this.opTypePanel.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.opTypePanel.Location = new System.Drawing.Point(5, 2);
            this.opTypePanel.Margin = new System.Windows.Forms.Padding(0);
            this.opTypePanel.Name = "opTypePanel";
            this.opTypePanel.Padding = new System.Windows.Forms.Padding(3);
            this.opTypePanel.Size = new System.Drawing.Size(242, 29);
            this.opTypePanel.TabIndex = 6;
            // 
            // lblOperationType
            // 
            this.lblOperationType.AutoSize = true;
            this.lblOperationType.BackColor = System.Drawing.Color.Transparent;
            this.lblOperationType.Font = new Font("Segoe UI", 9.5F);
            this.lblOperationType.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.lblOperationType.Location = new System.Drawing.Point(163, 6);
            this.lblOperationType.Margin = new System.Windows.Forms.Padding(3);
            this.lblOperationType.Name = "lblOperationType";
            this.lblOperationType.Size = new System.Drawing.Size(70, 16);
            this.lblOperationType.TabIndex = 27;
            this.lblOperationType.Text = "نوع عملیات:";
            // 
            // cmbOperationType
            // 
            this.cmbOperationType.BackColor = System.Drawing.Color.FromArgb(127, 179, 201);
            this.cmbOperationType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbOperationType.FlatStyle = FlatStyle.Flat;
            this.cmbOperationType.Font = new Font("Segoe UI", 9.5F);
            this.cmbOperationType.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.cmbOperationType.FormattingEnabled = true;
            this.cmbOperationType.Location = new System.Drawing.Point(14, 3);
            this.cmbOperationType.Margin = new Padding(0);
            this.cmbOperationType.Name = "cmbOperationType";
            this.cmbOperationType.Size = new System.Drawing.Size(146, 24);
            this.cmbOperationType.TabIndex = 28;
            this.cmbOperationType.SelectedIndexChanged += this.CmOperationType_SelectedIndexChanged;
            // 
            // FrmSpPeriodicReportDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1184, 451);
            this.Controls.Add(this.opTypePanel);
            this.Controls.Add(this.sortPanel);
            this.Controls.Add(this.toolbar);
            this.Controls.Add(this.dgvProductTransactionProfile);
            this.MinimumFormSize = new Size(816, 489);
            this.MinimumSize = new System.Drawing.Size(816, 489);
            this.Name = "FrmSpPeriodicReportDetail";
            this.Text = "گزارش دوره ای";
            ((ISupportInitialize)(this.dgvProductTransactionProfile)).EndInit();
            this.sortPanel.ResumeLayout(false);
            this.cashPanel.ResumeLayout(false);
            this.productPanel.ResumeLayout(false);
            this.productPanel.PerformLayout();
            this.reportTypePanel.ResumeLayout(false);
            this.reportTypePanel.PerformLayout();
            this.periodPanel.ResumeLayout(false);
            this.periodPanel.PerformLayout();
            this.warehousePanel.ResumeLayout(false);
            this.warehousePanel.PerformLayout();
            this.opTypePanel.ResumeLayout(false);
            this.opTypePanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private IContainer? components = null;
        /// <summary>
        /// DataGridViewTotals supplies the totals row and the column lists that ApplyColumnFilters
        /// fills.
        /// </summary>
        private DataGridViewTotals dgvProductTransactionProfile;
        private BaseToolbar toolbar;
        /// <summary>
        /// Holds the grouping mode (day, week, month, quarter or year) whose key becomes
        /// reportType.
        /// </summary>
        private ComboBox cboGroupingType;
        private Label lblGroupingType;
        private TableLayoutPanel sortPanel;
        private FlowLayoutPanel reportTypePanel;
        private FlowLayoutPanel productPanel;
        private Label lblProduct;
        private ComboBox cmbProduct;
        private FlowLayoutPanel cashPanel;
        private FlowLayoutPanel periodPanel;
        private Label lblYear;
        /// <summary>
        /// Holds the period values built by LoadPeriodValuesForReportType for the current grouping
        /// mode: All followed by weeks, months, seasons or years.
        /// </summary>
        private ComboBox cmbPeriodType;
        private FlowLayoutPanel opTypePanel;
        private Label lblOperationType;
        /// <summary>
        /// Holds the permitted invoice types; its selection becomes operationTypeId.
        /// </summary>
        private ComboBox cmbOperationType;
        private FlowLayoutPanel warehousePanel;
        private Label lblWarehouse;
        private ComboBox cmbWarehouse;
        /// <summary>
        /// Opens the year dialog through CmbYear_Click, which the designer wires to its Click
        /// event.
        /// </summary>
        private Button btnPeriodFilter;

        #endregion

        #region "Pesrian Datepicker"
        private void ShowFromDatePicker()
        {
            // The picker receives the current text as its starting value and OnFromDateSelected as
            // the callback for the chosen date.
            FrmPersianDatePicker.ShowDatePicker(
                 toolbar.TxtFromDate,
                 OnFromDateSelected,
                 this, true, 10, toolbar.TxtFromDate.Text, FrmPersianDatePicker.DatePickerMode.Default);
        }

        private void ShowToDatePicker()
        {
            // Same as the from date, with OnToDateSelected as the callback.
            FrmPersianDatePicker.ShowDatePicker(
               toolbar.TxtToDate,
               OnToDateSelected,
               this, true, 10, toolbar.TxtToDate.Text, FrmPersianDatePicker.DatePickerMode.Default);
        }
        private void OnFromDateSelected(string selectedDate)
        {
            // An invalid date shows the validator's message and leaves both the text box and the
            // field unchanged.
            if (PersianDateValidator.IsValidPersianDate(selectedDate, out string message))
            {
                toolbar.TxtFromDate.Text = selectedDate;
                // The field is what the load reads; the text box only shows the choice.
                fromDate = selectedDate;

                EventHandlerExtensions.RunSafe(LoadReportDataAsync, "Preview by filter");
            }
            else
            {
                CustomMessageBox.Show(message, ResourceEnum.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void OnToDateSelected(string selectedDate)
        {
            if (PersianDateValidator.IsValidPersianDate(selectedDate, out string message))
            {
                toolbar.TxtToDate.Text = selectedDate;
                // No check against fromDate is made, so a to date earlier than the from date
                // yields an empty report.
                toDate = selectedDate;
                // Each accepted date starts a load that cancels any load still running.
                EventHandlerExtensions.RunSafe(LoadReportDataAsync, "Preview by filter");
            }
            else
            {
                CustomMessageBox.Show(message, ResourceEnum.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
    }
}
