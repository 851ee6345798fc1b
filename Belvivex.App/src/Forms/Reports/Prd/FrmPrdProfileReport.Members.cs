/*
 * Drives the product report form: LoadInitialDataAsync sets the period to the fiscal year, fills
 * the warehouse list and hooks the toolbar, SelectProductAsync stores the chosen product in
 * _productId, and each report button shows its grid and runs its query through a new DbContext
 * from _dbContextFactory. The filtered reports read period and search through BeginLoad, which
 * cancels the previous load through the shared _loadCts so only the latest one binds. Reports 3 to
 * 9 bind anonymous rows through BindRows; reports 1 and 2 build a DataTable.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Data;

namespace Belvivex.App.Forms.Reports.Prd
{
    /// <summary>
    /// What the report's pieces call and none of them holds: the form's controls (the main piece's
    /// fields), its start-up, the product picker, the date pickers and the nine reports of the
    /// chosen product (1 its profile, 2 its stock movements, 3-6 its sale, purchase and return
    /// invoice lines, 7 its sale orders, 8 its price history, 9 its attributes).
    /// </summary>
    public partial class FrmPrdProfileReport : BaseForm
    {
        private const string GridName1 = "dgvProfile";
        private const string GridName2 = "dgvReport2";
        private const string GridName3 = "dgvReport3";
        private const string GridName4 = "dgvReport4";
        private const string GridName5 = "dgvReport5";
        private const string GridName6 = "dgvReport6";
        private const string GridName7 = "dgvReport7";
        private const string GridName8 = "dgvReport8";
        private const string NoVisibleGridMessage = "ابتدا یکی از گزارش‌ها را انتخاب کنید.";
        private const string InfoCaption = "پیام";
        private const string ErrorCaption = "خطا";
        private const string RefreshErrorLogMessage = "FrmPrdProfileReport.ReloadReportAsync";
        private const string RefreshErrorMessagePrefix = "خطا در بارگذاری گزارش: ";

        private CancellationTokenSource _refreshCts;
        /// <summary>
        /// Empty until a product is loaded; GetReportTitle appends the name, so before that a title
        /// ends with " - " and nothing after it.
        /// </summary>
        private string _productName = string.Empty;
        private string _productCode = string.Empty;

        private async Task LoadInitialDataAsync()
        {
            ApplyPermissions();
            WireButtonEvents();
            InitializeRecordCountLabel();
            SetupProfileGrid();
            baseToolbar.LblSelectType3.Text = "انبار";
            // The period starts as the session's fiscal year, shown as Persian dates; BeginLoad
            // later reads these text boxes, not _fromDate and _toDate.
            baseToolbar.TxtFromDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearStartDate);
            baseToolbar.TxtToDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate);
            _fromDate = baseToolbar.TxtFromDate.Text;
            _toDate = baseToolbar.TxtToDate.Text;
            LoadWarehouses();
            // The selected warehouse's Id, or 0 when nothing is selected or the item is not a
            // WarehouseDto; every warehouse-filtered query treats 0 or less as all warehouses.
            _recordId = (baseToolbar.CmbSelectType3.SelectedItem as WarehouseDto)?.Id ?? 0;
            // Attached only after LoadWarehouses has filled the list and _recordId is read, so
            // filling the combo does not run the handler.
            baseToolbar.CmbSelectType3IndexChanged += CmbWarehouse_SelectedIndexChanged;
            baseToolbar.FromDateClicked += (_, _) => ShowFromDatePicker();
            baseToolbar.ToDateClicked += (_, _) => ShowToDatePicker();
            // Product selection gives RunSafe its own message text, while refresh and live search
            // call it without one.
            baseToolbar.SelectProductClicked += (_, _) => EventHandlerExtensions.RunSafe(SelectProductAsync, "خطا در انتخاب کالا");
            baseToolbar.RefreshClicked += (_, _) => EventHandlerExtensions.RunSafe(ReloadReportAsync);
            baseToolbar.LiveSearchChanged += (_, _) => EventHandlerExtensions.RunSafe(ReloadReportAsync);
            baseToolbar.CancelSearchClicked += (_, _) => ClearLiveSearch();
            baseToolbar.ToPDFClicked += (_, _) => ExportToPdf();
            baseToolbar.ToExcelClicked += (_, _) => ExportToExcel();
            baseToolbar.ToChartClicked += (_, _) => ShowChart();
            baseToolbar.ExitClicked += (_, _) => Close();
            await baseToolbar.AutoHideUnusedButtonsAsync();
            // The toolbar shows only the buttons with a handler; the permissions then hide the
            // export and chart buttons the user may not use.
            ApplyPermissions();
        }

        /// <summary>The product's name and code, its reports enabled and its profile shown.</summary>
        private Task LoadProductProfileAsync() => LoadSelectedProductAsync();

        private async Task SelectProductAsync()
        {
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            // Lists only active products, showing each by name and code; the context stays open
            // until the method ends.
            var selected = await SelectorService.ShowSelectorAsync<Products>(
                context: db,
                title: "انتخاب کالا/خدمت",
                filter: p => p.IsActive,
                customDisplay: p => p.Name,
                customCode: p => p.Code);
            // Null means the picker closed with no choice; the form may also have closed while the
            // picker was open, and in either case _productId keeps its old value.
            if (selected == null || IsDisposed)
                return;

            _productId = selected.Id;
            await LoadProductProfileAsync();
        }

        /// <summary>
        /// True only with a product chosen (_productId above 0), a toolbar given and the form not
        /// disposed.
        /// </summary>
        private bool CanRefresh(BaseToolbar filter) => _productId > 0 && filter != null && !IsDisposed;

        private void FrmPrdProfileReport_Shown(object sender, EventArgs e)
        {
            if (GetVisibleGrid() is { } grid)
                UpdateRecordCount(grid);
        }

        private void OnFromDateSelected(string date)
        {
            // The text box must be set before the reload because BeginLoad parses the period from
            // it; _fromDate keeps the same text.
            baseToolbar.TxtFromDate.Text = date;
            _fromDate = date;
            EventHandlerExtensions.RunSafe(ReloadReportAsync);
        }

        private void OnToDateSelected(string date)
        {
            baseToolbar.TxtToDate.Text = date;
            _toDate = date;
            EventHandlerExtensions.RunSafe(ReloadReportAsync);
        }

        private string GetReportTitle(DataGridView grid)
        {
            // grids and buttons are parallel, so a grid's index picks its button: dgvReport3 is
            // index 2, giving btnReport3's text, " - " and the product name; a grid outside the
            // nine gives index -1 and the array access throws.
            var grids = new DataGridView[] { dgvProfile, dgvReport2, dgvReport3, dgvReport4, dgvReport5, dgvReport6, dgvReport7, dgvReport8, dgvReport9 };
            var buttons = new[] { btnReport1, btnReport2, btnReport3, btnReport4, btnReport5, btnReport6, btnReport7, btnReport8, btnReport9 };
            return $"{buttons[Array.IndexOf(grids, grid)].Text} - {_productName}";
        }

        private void BtnReport1_Click(object sender, EventArgs e) => EventHandlerExtensions.RunSafe(LoadGrid1Async, RefreshErrorMessagePrefix);
        private void BtnReport2_Click(object sender, EventArgs e) => EventHandlerExtensions.RunSafe(LoadGrid2Async, RefreshErrorMessagePrefix);
        private void BtnReport3_Click(object sender, EventArgs e) => EventHandlerExtensions.RunSafe(LoadGrid3Async, RefreshErrorMessagePrefix);
        private void BtnReport4_Click(object sender, EventArgs e) => EventHandlerExtensions.RunSafe(LoadGrid4Async, RefreshErrorMessagePrefix);
        private void BtnReport5_Click(object sender, EventArgs e) => EventHandlerExtensions.RunSafe(LoadGrid5Async, RefreshErrorMessagePrefix);
        private void BtnReport6_Click(object sender, EventArgs e) => EventHandlerExtensions.RunSafe(LoadGrid6Async, RefreshErrorMessagePrefix);
        private void BtnReport7_Click(object sender, EventArgs e) => EventHandlerExtensions.RunSafe(LoadGrid7Async, RefreshErrorMessagePrefix);
        private void BtnReport8_Click(object sender, EventArgs e) => EventHandlerExtensions.RunSafe(LoadGrid8Async, RefreshErrorMessagePrefix);
        private void BtnReport9_Click(object sender, EventArgs e) => EventHandlerExtensions.RunSafe(LoadAttributesAsync, RefreshErrorMessagePrefix);

        /// <summary>Report 1: the product's definition, units, current prices and stock in each warehouse.</summary>
        private async Task LoadGrid1Async()
        {
            // The grid is shown before the product check, so a click with no product still
            // switches to this grid, left as it was.
            ShowGrid(dgvProfile);
            if (_productId <= 0)
                return;

            await using var db = await _dbContextFactory.CreateDbContextAsync();
            // The id is copied to a local so every query of this load uses one value even if
            // another product is chosen during the awaits.
            var id = _productId;
            var p = await db.Products.AsNoTracking()
                .Include(x => x.ProductCategory).Include(x => x.Unit).Include(x => x.DefaultUnit)
                .Include(x => x.TaxGroup).Include(x => x.FloatAccountType).Include(x => x.FloatAccount)
                .FirstOrDefaultAsync(x => x.Id == id);
            if (p == null || IsDisposed)
                return;
            var conversions = await db.ProductUnitConversions.AsNoTracking().Where(c => c.ProductId == id && c.IsActive)
                .OrderBy(c => c.SortIndex).Select(c => new { c.Unit.Name, c.ConversionRate }).ToListAsync();
            // Current prices only: active and with no EndDate; report 8 lists the whole history.
            var prices = await db.ProductPrices.AsNoTracking().Where(x => x.ProductId == id && x.IsActive && x.EndDate == null)
                .Select(x => new { PriceType = x.PriceType.Name, Unit = x.Unit.Name, x.Price }).ToListAsync();
            // Signed quantity per line, input minus output; the sum per warehouse is made in
            // memory below.
            var movements = await db.StockDocDetails.AsNoTracking().Where(d => d.ProductId == id)
                .Select(d => new { Warehouse = d.StockDoc.Warehouse.Name, Quantity = d.CalculatedInputQuantity - d.CalculatedOutputQuantity }).ToListAsync();
            if (IsDisposed)
                return;

            // Two columns: the first takes each row's title and the second its value, as Add
            // passes them in that order; blank or null values show as "-".
            var table = new DataTable();
            table.Columns.Add(ela.jfo.LF());
            table.Columns.Add(ela.jfo.aUt());
            void Add(string title, string value) => table.Rows.Add(title, string.IsNullOrWhiteSpace(value) ? "-" : value);
            Add("کد کالا", p.Code);
            Add("نام کالا", p.Name);
            Add("نام لاتین", p.NameEnglish);
            Add("نام مستعار", p.NameAlias);
            // Type name only for a positive ProductTypeId; 0 or less leaves null, shown as "-".
            Add("نوع کالا", p.ProductTypeId > 0 ? AppEnumHelper.GetName<AppEnums.ProductType>(p.ProductTypeId) : null);
            Add("گروه کالا", p.ProductCategory?.Name);
            Add("واحد اصلی", p.Unit?.Name);
            Add("واحد پیش‌فرض", p.DefaultUnit?.Name);
            // One row per conversion, the rate with up to six decimals and no trailing zeros: 12.5
            // shows as 12.5 followed by the base unit's name.
            foreach (var c in conversions)
                Add("ضریب تبدیل " + c.Name, $"{c.ConversionRate:0.######} {p.Unit?.Name}");
            foreach (var x in prices)
                Add($"قیمت {x.PriceType} ({x.Unit})", x.Price.ToString("N0"));
            // Lines are grouped by warehouse name: lines of +10, +3 and -4 in one warehouse give a
            // stock of 9, shown with up to four decimals and the base unit.
            foreach (var w in movements.GroupBy(m => m.Warehouse))
                Add("موجودی " + w.Key, $"{w.Sum(m => m.Quantity):0.####} {p.Unit?.Name}");
            Add("بارکد", p.Barcode);
            Add("کد در سامانه مالیاتی", p.CodeInTaxSystem);
            Add("برند", p.Brand);
            Add("مدل", p.ModelName);
            Add("گروه مالیاتی", p.TaxGroup?.Name);
            Add("نوع حساب", p.FloatAccountType?.Name);
            Add("حساب تفصیلی", p.FloatAccount == null ? null : $"{p.FloatAccount.Code} - {p.FloatAccount.Name}");
            // OrderPoint is nullable; null leaves the row as "-", otherwise it shows up to two
            // decimals.
            Add("نقطه سفارش", p.OrderPoint?.ToString("0.##"));
            Add("وضعیت", p.IsActive ? "فعال" : "غیرفعال");
            Add("توضیحات", p.Description);

            dgvProfile.DataSource = table;
            UpdateRecordCount(dgvProfile);
        }

        /// <summary>Report 2: the product's stock movements in the chosen warehouse (all when none) and period.</summary>
        private async Task LoadGrid2Async()
        {
            ShowGrid(dgvReport2);
            if (_productId <= 0)
                return;

            // Cancels any load still running and takes the period, the search text and a token for
            // this one; the query and the cancellation check below both use that token.
            var (from, to, search, token) = BeginLoad();
            await using var db = await _dbContextFactory.CreateDbContextAsync(token);
            var id = _productId;
            var warehouseId = _recordId;
            // Each filter drops out when unset: warehouseId 0 or less keeps all warehouses, a null
            // from or to leaves that end open, and an empty search matches all; otherwise the
            // search matches document number or warehouse name. Rows sort by date, then document
            // id.
            var rows = await db.StockDocDetails.AsNoTracking()
                .Where(d => d.ProductId == id && (warehouseId <= 0 || d.StockDoc.WarehouseId == warehouseId)
                            && (from == null || d.StockDoc.DocDate >= from) && (to == null || d.StockDoc.DocDate <= to)
                            && (search == "" || d.StockDoc.DocNo.Contains(search) || d.StockDoc.Warehouse.Name.Contains(search)))
                .OrderBy(d => d.StockDoc.DocDate).ThenBy(d => d.StockDocId)
                .Select(d => new { Warehouse = d.StockDoc.Warehouse.Name, d.StockDoc.DocDate, d.StockDoc.StockOpTypeId, d.StockDoc.DocNo, Quantity = d.CalculatedInputQuantity - d.CalculatedOutputQuantity })
                .ToListAsync(token);
            // If a newer load began while the query ran, this one throws here and never binds its
            // older rows over the newer ones.
            token.ThrowIfCancellationRequested();
            if (IsDisposed)
                return;

            var table = new DataTable();
            // Values are added in column order: number, warehouse, date, operation type, quantity
            // (positive in, negative out), document number; the two typed columns hold int and
            // decimal, the rest strings.
            table.Columns.Add(ela.jfo.BJ(), typeof(int));
            table.Columns.Add(ela.jfo.ZJ());
            table.Columns.Add(ela.jfo.ZI());
            table.Columns.Add(ela.jfo.ZH());
            table.Columns.Add(ela.jfo.ay(), typeof(decimal));
            table.Columns.Add(ela.jfo.ark());
            for (int i = 0; i < rows.Count; i++)
                table.Rows.Add(i + 1, rows[i].Warehouse, rows[i].DocDate.ToPersianDate(), AppEnumHelper.GetName<AppEnums.StockOpType>(rows[i].StockOpTypeId), rows[i].Quantity, rows[i].DocNo);
            BindReport2Grid(table);
            UpdateRecordCount(dgvReport2);
        }

        private Task LoadGrid3Async() => LoadInvoiceLinesAsync(dgvReport3, AppEnums.InvoiceType.Sale);
        private Task LoadGrid4Async() => LoadInvoiceLinesAsync(dgvReport4, AppEnums.InvoiceType.Purchase);
        private Task LoadGrid5Async() => LoadInvoiceLinesAsync(dgvReport5, AppEnums.InvoiceType.SaleReturn);
        private Task LoadGrid6Async() => LoadInvoiceLinesAsync(dgvReport6, AppEnums.InvoiceType.PurchaseReturn);

        /// <summary>Reports 3-6: the product's lines on invoices of one kind, in the period, warehouse and search.</summary>
        private async Task LoadInvoiceLinesAsync(DataGridViewTotals grid, AppEnums.InvoiceType invoiceType)
        {
            ShowGrid(grid);
            if (_productId <= 0)
                return;

            var (from, to, search, token) = BeginLoad();
            await using var db = await _dbContextFactory.CreateDbContextAsync(token);
            var id = _productId;
            var warehouseId = _recordId;
            var typeId = (long)invoiceType;
            var rows = await db.InvoiceDetails.AsNoTracking()
                .Where(d => d.ProductId == id && d.Invoice.InvoiceTypeId == typeId && (warehouseId <= 0 || d.Invoice.WarehouseId == warehouseId)
                            && (from == null || d.Invoice.DocDate >= from) && (to == null || d.Invoice.DocDate <= to)
                            && (search == "" || d.Invoice.DocNo.Contains(search) || d.Invoice.PersonFloatAccount.Name.Contains(search)))
                .OrderBy(d => d.Invoice.DocDate).ThenBy(d => d.InvoiceId)
                .Select(d => new { d.Invoice.DocDate, d.Invoice.DocNo, Person = d.Invoice.PersonFloatAccount.Name, d.Quantity, Unit = d.Unit.Name, d.UnitPrice, d.FinalAmount })
                .ToListAsync(token);
            token.ThrowIfCancellationRequested();
            // The anonymous property names become the headers through BindRows, so طرف_حساب shows
            // as طرف حساب; FinalAmount fills the amount column here.
            BindRows(grid, rows.Select((r, i) => new { ردیف = i + 1, تاریخ = r.DocDate.ToPersianDate(), شماره = r.DocNo, طرف_حساب = r.Person, مقدار = r.Quantity, واحد = r.Unit, فی = r.UnitPrice, مبلغ = r.FinalAmount }).ToList());
        }

        /// <summary>Report 7: the product's lines on sale orders in the period, warehouse and search.</summary>
        private async Task LoadGrid7Async()
        {
            ShowGrid(dgvReport7);
            if (_productId <= 0)
                return;

            var (from, to, search, token) = BeginLoad();
            await using var db = await _dbContextFactory.CreateDbContextAsync(token);
            var id = _productId;
            var warehouseId = _recordId;
            var rows = await db.OrderDetails.AsNoTracking()
                .Where(d => d.ProductId == id && (warehouseId <= 0 || d.Order.WarehouseId == warehouseId)
                            && (from == null || d.Order.DocDate >= from) && (to == null || d.Order.DocDate <= to)
                            && (search == "" || d.Order.DocNo.Contains(search) || d.Order.PersonFloatAccount.Name.Contains(search)))
                .OrderBy(d => d.Order.DocDate).ThenBy(d => d.OrderId)
                .Select(d => new { d.Order.DocDate, d.Order.DocNo, Person = d.Order.PersonFloatAccount.Name, d.Quantity, Unit = d.Unit.Name, d.UnitPrice, d.TotalAmount })
                .ToListAsync(token);
            token.ThrowIfCancellationRequested();
            BindRows(dgvReport7, rows.Select((r, i) => new { ردیف = i + 1, تاریخ = r.DocDate.ToPersianDate(), شماره = r.DocNo, طرف_حساب = r.Person, مقدار = r.Quantity, واحد = r.Unit, فی = r.UnitPrice, مبلغ = r.TotalAmount }).ToList());
        }

        /// <summary>Report 8: the product's prices by type and unit, each with the period it held.</summary>
        private async Task LoadGrid8Async()
        {
            ShowGrid(dgvReport8);
            if (_productId <= 0)
                return;

            // Only the token is used: the price history ignores the period, warehouse and search,
            // but a newer load still cancels it.
            var (_, _, _, token) = BeginLoad();
            await using var db = await _dbContextFactory.CreateDbContextAsync(token);
            var id = _productId;
            var rows = await db.ProductPrices.AsNoTracking().Where(x => x.ProductId == id)
                .OrderBy(x => x.PriceType.Name).ThenByDescending(x => x.StartDate)
                .Select(x => new { PriceType = x.PriceType.Name, Unit = x.Unit.Name, x.Price, x.StartDate, x.EndDate, x.IsActive })
                .ToListAsync(token);
            token.ThrowIfCancellationRequested();
            BindRows(dgvReport8, rows.Select((r, i) => new { ردیف = i + 1, نوع_قیمت = r.PriceType, واحد = r.Unit, قیمت = r.Price, از_تاریخ = r.StartDate.ToPersianDate(), تا_تاریخ = r.EndDate.ToPersianDate(), فعال = r.IsActive }).ToList());
        }

        /// <summary>Report 9: the product's attributes.</summary>
        private async Task LoadAttributesAsync()
        {
            ShowGrid(dgvReport9);
            if (_productId <= 0)
                return;

            // Runs without BeginLoad, so it neither cancels a running load nor can be cancelled by
            // a later one, and it ignores the period, warehouse and search.
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            var id = _productId;
            var rows = await db.ProductAttributes.AsNoTracking().Where(a => a.ProductId == id).OrderBy(a => a.SortIndex)
                .Select(a => new { a.Name, a.Value, a.Description, a.IsActive }).ToListAsync();
            BindRows(dgvReport9, rows.Select((r, i) => new { ردیف = i + 1, ویژگی = r.Name, مقدار = r.Value, توضیحات = r.Description, فعال = r.IsActive }).ToList());
        }

        /// <summary>Cancels the load still running and reads the period and search of the toolbar.</summary>
        private (DateTime? From, DateTime? To, string Search, CancellationToken Token) BeginLoad()
        {
            // Cancelling the previous source trips the token its query is still using; the new
            // source then belongs to this load.
            _loadCts?.Cancel();
            _loadCts = new CancellationTokenSource();
            // Text that does not parse as a Persian date gives null, which the queries treat as an
            // open end of the period.
            DateTime? from = DateTimeHelper.TryParsePersianDateToGregorian(baseToolbar.TxtFromDate.Text, out var f) ? f : null;
            DateTime? to = DateTimeHelper.TryParsePersianDateToGregorian(baseToolbar.TxtToDate.Text, out var t) ? t : null;
            // Search is trimmed, and null text becomes an empty string, which the queries treat as
            // no search.
            return (from, to, baseToolbar.TxtLiveSearch.Text?.Trim() ?? "", _loadCts.Token);
        }

        private void BindRows<T>(DataGridViewTotals grid, List<T> rows)
        {
            if (IsDisposed)
                return;
            // Columns are generated from T's public properties, so the anonymous type's property
            // order sets the column order.
            grid.AutoGenerateColumns = true;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.DataSource = rows;
            foreach (DataGridViewColumn column in grid.Columns)
                column.HeaderText = column.Name.Replace('_', ' ');
            ThemeManager.SetupAlternatingRows(grid, CurrentTheme);
            UpdateRecordCount(grid);
        }

        /// <summary>
        /// Builds the layout in code: the nine buttons, nine grids and nine captions are parallel
        /// arrays, so button i belongs to grid i and caption i. All grids start hidden so that
        /// ShowGrid can reveal one at a time. The button column is fixed at 180 pixels and the
        /// grids take the rest. tlpMain, docked to fill, is added before pnlTop, docked to the top,
        /// so the top strip is laid out first.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            tlpMain = new TableLayoutPanel();
            flpButtons = new FlowLayoutPanel();
            pnlTop = new Panel();
            baseToolbar = new BaseToolbar();
            pnlGrids = new Panel();
            var buttons = new[] { btnReport1 = new Button(), btnReport2 = new Button(), btnReport3 = new Button(), btnReport4 = new Button(), btnReport5 = new Button(), btnReport6 = new Button(), btnReport7 = new Button(), btnReport8 = new Button(), btnReport9 = new Button() };
            var grids = new[] { dgvProfile = new DataGridViewTotals(), dgvReport2 = new DataGridViewTotals(), dgvReport3 = new DataGridViewTotals(), dgvReport4 = new DataGridViewTotals(), dgvReport5 = new DataGridViewTotals(), dgvReport6 = new DataGridViewTotals(), dgvReport7 = new DataGridViewTotals(), dgvReport8 = new DataGridViewTotals(), dgvReport9 = new DataGridViewTotals() };
            var texts = new[] { "مشخصات کالا", "گردش انبار", "فاکتورهای فروش", "فاکتورهای خرید", "برگشت از فروش", "برگشت از خرید", "سفارش‌های فروش", "سوابق قیمت", "ویژگی‌ها" };
            SuspendLayout();

            pnlTop.Dock = DockStyle.Top;
            pnlTop.Height = 34;
            pnlTop.Controls.Add(baseToolbar);
            baseToolbar.Dock = DockStyle.Fill;
            baseToolbar.Name = "baseToolbar";
            baseToolbar.RightToLeft = RightToLeft.Yes;

            flpButtons.Dock = DockStyle.Fill;
            flpButtons.FlowDirection = FlowDirection.TopDown;
            flpButtons.WrapContents = false;
            flpButtons.AutoScroll = true;
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Name = "btnReport" + (i + 1);
                buttons[i].Text = texts[i];
                buttons[i].Size = new Size(160, 35);
                flpButtons.Controls.Add(buttons[i]);
            }

            pnlGrids.Dock = DockStyle.Fill;
            for (int i = 0; i < grids.Length; i++)
            {
                ((System.ComponentModel.ISupportInitialize)grids[i]).BeginInit();
                grids[i].Name = i == 0 ? GridName1 : "dgvReport" + (i + 1);
                grids[i].Dock = DockStyle.Fill;
                grids[i].ReadOnly = true;
                grids[i].AllowUserToAddRows = false;
                grids[i].RightToLeft = RightToLeft.Yes;
                grids[i].Visible = false;
                pnlGrids.Controls.Add(grids[i]);
                ((System.ComponentModel.ISupportInitialize)grids[i]).EndInit();
            }

            tlpMain.Dock = DockStyle.Fill;
            tlpMain.ColumnCount = 2;
            tlpMain.RowCount = 1;
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 180));
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            tlpMain.Controls.Add(flpButtons, 0, 0);
            tlpMain.Controls.Add(pnlGrids, 1, 0);

            Controls.Add(tlpMain);
            Controls.Add(pnlTop);
            ClientSize = new Size(1000, 560);
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            Name = "FrmPrdProfileReport";
            Text = "گزارش جامع کالا";
            ResumeLayout(false);
        }
    }
}
