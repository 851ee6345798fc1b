/*
 * Builds an inventory valuation report for the grid. Each inventory row of a branch is read and
 * can be narrowed by warehouse and by search text. Each row is then priced two ways: with the
 * active price of the price type picked in the second toolbar combo, and with the product's newest
 * last-cost record. Startup fills the toolbar, permission-gated buttons, warehouse list and
 * price-type list, builds the grid columns and runs GetData once. Warehouse, price-type,
 * live-search and refresh actions all call GetData again, which cancels the run in flight through
 * the shared _loadTokenSource so only the newest request binds rows and clears the progress bar.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Reports.Prd;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using System.ComponentModel;

namespace Belvivex.App.Forms.Reports.Stk
{
    public class FrmInventoryAmountReport : BaseForm
    {
        /// <summary>
        /// Each query method creates its own short-lived context from this factory and disposes it
        /// when done, so no context outlives a single load.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// Warehouse id passed to GetData. 0 means all warehouses, because GetData filters by
        /// warehouse only when the id is greater than 0. LoadWarehouses and refresh reset it to 0,
        /// and the warehouse combo handler sets it.
        /// </summary>
        private short _selectedBranchWarehouseId = 0;

        #region GetData_CancellationToken
        /// <summary>
        /// Token source of the GetData run now in progress. A new run cancels it before replacing
        /// it. A finishing run clears it only while it still holds that run's own source, so an
        /// older run cannot re-enable the grid or hide the progress bar of a newer one.
        /// </summary>
        private CancellationTokenSource? _loadTokenSource;
        #endregion

        #region Search_CancellationToken
        /// <summary>
        /// Debounce token for live search. Each text change cancels and replaces it, so only a
        /// change that outlasts the 300 ms delay reaches GetData.
        /// </summary>
        private CancellationTokenSource? _getDataCts;
        #endregion

        private IContainer? components;
        private BaseToolbar ToolbarToolBase;
        private DataGridViewTotals DgvMain;

        /// <summary>
        /// InitializeComponent must come first because every later step touches the toolbar or
        /// grid. Toolbar and combo setup is handed to RunWithHiddenLoading. The Load handler builds
        /// the columns and starts the first report: no branch id (so the session branch is used),
        /// warehouse 0 (all) and no search text.
        /// </summary>
        public FrmInventoryAmountReport(IDbContextFactory<DBContext> dbContextFactory)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            this.RunWithHiddenLoading(() => AsyncSourceOnLoad(), Belvivex.App.Constants.Literals.شماره_گزارش);
            Load += (_, _) =>
            {
                try
                {
                    // Columns start with a placeholder price-type name; once GetData knows the
                    // real price type, UpdateSumColumnTitles rewrites the two price headers.
                    SetupDynamicPriceColumns("---");
                    EventHandlerExtensions.RunSafe(() => GetData(null, _selectedBranchWarehouseId, string.Empty), Belvivex.App.Constants.Literals.شماره_گزارش);
                }
                catch (Exception ex)
                {
                    AppLogger.LogError(ex);
                    if (!IsDisposed)
                        CustomMessageBox.Show("خطا در بارگذاری:\n" + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };
        }

        /// <summary>
        /// Handlers are attached before the combos get their data. Any selection event raised while
        /// the warehouse and price-type lists are filled therefore already reaches the handlers
        /// that restart GetData. Any failure in the chain is logged and shown only while the form
        /// still has a live window handle.
        /// </summary>
        private async Task AsyncSourceOnLoad()
        {
            try
            {
                await InitializeToolbarAsync();
                SetCustomButtonsVisibility();
                LoadWarehouses();
                await LoadDataAsync();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, nameof(AsyncSourceOnLoad));
                if (!IsDisposed && IsHandleCreated)
                    CustomMessageBox.Show("خطا در بارگذاری اطلاعات:\n" + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handlers that do async work are wrapped in RunSafe, with the handler's name as the label
        /// for its errors. The auto-hide pass is awaited only after every event is wired.
        /// </summary>
        private async Task InitializeToolbarAsync()
        {
            ToolbarToolBase.CmbSelectTypeIndexChanged += (_, _) => EventHandlerExtensions.RunSafe(() => CmbSelectType_SelectedIndexChanged(), nameof(CmbSelectType_SelectedIndexChanged));
            ToolbarToolBase.LiveSearchChanged += (_, _) => EventHandlerExtensions.RunSafe(() => TxtLiveSearch_TextChanged(), nameof(TxtLiveSearch_TextChanged));
            ToolbarToolBase.LblSelectType.Text = "انبار:";
            ToolbarToolBase.CmbSelectType2IndexChanged += (_, _) => EventHandlerExtensions.RunSafe(() => CmbSelectType2_SelectedIndexChanged(), nameof(CmbSelectType2_SelectedIndexChanged));
            ToolbarToolBase.LblSelectType2.Text = "نوع قیمت:";
            ToolbarToolBase.LiveSearchChanged += (_, _) => EventHandlerExtensions.RunSafe(() => TxtLiveSearch_TextChanged(), nameof(TxtLiveSearch_TextChanged));
            ToolbarToolBase.CancelSearchClicked += (_, _) => BtnCancelSearch_Click();
            ToolbarToolBase.RefreshClicked += (_, _) => EventHandlerExtensions.RunSafe(() => BtnRefresh_Click(), nameof(BtnRefresh_Click));
            ToolbarToolBase.ProfileViewClicked += (_, _) => BtnProfileView_Click();
            ToolbarToolBase.ToPDFClicked += (_, _) => BtnToPDF_Click();
            ToolbarToolBase.ToExcelClicked += (_, _) => BtnToExcel_Click();
            ToolbarToolBase.ToChartClicked += (_, _) => BtnToChart_Click();
            ToolbarToolBase.ExitClicked += (_, _) => BtnExit_Click();

            await ToolbarToolBase.AutoHideUnusedButtonsAsync();
        }

        /// <summary>
        /// Runs after AutoHideUnusedButtonsAsync, so for these four buttons the permission checks
        /// below decide the final visibility.
        /// </summary>
        private void SetCustomButtonsVisibility()
        {
            ToolbarToolBase.BtnToExcel.Visible = PermissionService.Check(Belvivex.App.Constants.Literals.گزارش_در_اکسل_موجودی_مبلغی);

            // سطح دسترسی مشاهده گزارش در فایل پی دی اف
            ToolbarToolBase.BtnToPDF.Visible = PermissionService.Check(Belvivex.App.Constants.Literals.گزارش_در_پی_دی_اف_موجودی_مبلغی);

            // سطح دسترسی مشاهده پروفایل محصول
            ToolbarToolBase.BtnProfileView.Visible = PermissionService.Check(Belvivex.App.Constants.Literals.پروفایل_محصول_موجودی_مبلغی);

            // سطح دسترسی مشاهده نمودار
            ToolbarToolBase.BtnToChart.Visible = PermissionService.Check(Belvivex.App.Constants.Literals.نمودار_موجودی_مبلغی);
        }

        /// <summary>
        /// Reads all warehouses synchronously, ordered by Id, and binds them to the first toolbar
        /// combo with Name shown and Id as the value.
        /// </summary>
        private void LoadWarehouses()
        {
            using var context = _dbContextFactory.CreateDbContext();

            var warehouses = context.Warehouses.Select(x => new WarehouseDto
            {
                Id = x.Id,
                Name = x.Name
            }).OrderBy(x => x.Id).ToList();
            // An extra entry with Id 0 is placed first. GetData treats warehouse id 0 as no
            // warehouse filter, so this entry shows every warehouse.
            warehouses.Insert(0, new WarehouseDto { Id = 0, Name = Belvivex.App.Constants.Literals.همه_انبارها });

            ToolbarToolBase.CmbSelectType.DataSource = warehouses;
            ToolbarToolBase.CmbSelectType.DisplayMember = nameof(WarehouseDto.Name);
            ToolbarToolBase.CmbSelectType.ValueMember = nameof(WarehouseDto.Id);

            ToolbarToolBase.CmbSelectType.SelectedIndex = 0;

            // Set explicitly so the field matches the first entry even if selecting index 0 raises
            // no selection event.
            _selectedBranchWarehouseId = 0;
        }

        /// <summary>
        /// Fills the second combo with active price types in SortIndex order. Display and value
        /// members are set before the data source so binding uses them at once.
        /// </summary>
        private async Task LoadDataAsync()
        {
            using var context = _dbContextFactory.CreateDbContext();

            ToolbarToolBase.CmbSelectType2.DisplayMember = nameof(PriceTypeDto.Name);
            ToolbarToolBase.CmbSelectType2.ValueMember = nameof(PriceTypeDto.Id);
            ToolbarToolBase.CmbSelectType2.DataSource = await context.PriceTypes
                .Where(x => x.IsActive == true)
                .OrderBy(x => x.SortIndex)
                .Select(x => new PriceTypeDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    Code = x.Code
                }).ToListAsync(System.Threading.CancellationToken.None);


            // Preselects the price type with Id 1. If no active type has that Id, FirstOrDefault
            // gives null and nothing is selected; GetData then falls back to 1 itself. The cast
            // works because ToListAsync produced a List.
            ToolbarToolBase.CmbSelectType2.SelectedItem = ((List<PriceTypeDto>)ToolbarToolBase.CmbSelectType2.DataSource).FirstOrDefault(x => x.Id == 1);
        }

        /// <summary>
        /// Loads and binds the report. A null branchId means the session branch; every call in this
        /// form passes none. A warehouseId that is null or not above 0 means all warehouses, and a
        /// null searchTerm becomes empty. The steps are: check permission, cancel the previous run,
        /// clear the grid, read inventory, read the price type, read matching prices and last
        /// costs, merge them in memory, then bind. Cancellation is checked between each database
        /// step.
        /// </summary>
        private async Task GetData(int? branchId = null, short? warehouseId = null, string searchTerm = "")
        {
            // Returns before any token or progress bar is touched, so a denied user leaves the
            // grid as it was.
            if (PermissionService.Deny(PermissionKeys.FrmInventoryAmountReport_GetData_Execute))
            {
                CustomMessageBox.Show("شما دسترسی لازم برای مشاهدهٔ این گزارش را ندارید.");
                return;
            }

            // لغو هرگونه درخواست قبلی
            _loadTokenSource?.Cancel();

            // ایجاد توکن جدید برای درخواست فعلی
            var loadTokenSource = new CancellationTokenSource();
            // Stored before the first await so the next call can cancel this run. The local copy
            // lets the catch and finally blocks check whether this run is still the current one.
            _loadTokenSource = loadTokenSource;
            var loadToken = loadTokenSource.Token;

            if (!IsDisposed)
            {
                DgvMain.Enabled = false;
                // Cleared so rows from the previous filter are not shown while the new query runs.
                DgvMain.DataSource = null;
            }

            // نمایش مارکی در نوار وضعیت
            FrmMain.ShowMarqueeProgress(true, "در حال بارگذاری گزارش موجودی...");

            // Hands control back to the message loop once so the cleared grid and the marquee can
            // paint before the database work starts.
            await Task.Yield();

            try
            {
                loadToken.ThrowIfCancellationRequested();
                await using var context = await _dbContextFactory.CreateDbContextAsync(loadToken);

                searchTerm = searchTerm?.Trim() ?? string.Empty;
                // Holds the price-type combo's selected value as a long, or 1 when nothing is
                // selected. Below it is used only as a price type Id: with price type 3 selected,
                // only PriceTypeId 3 prices are read.
                var effectiveBranchId = ToolbarToolBase.CmbSelectType2.SelectedValue != null ? Convert.ToInt64(ToolbarToolBase.CmbSelectType2.SelectedValue) : 1;

                FrmMain.SetProgressStatus("در حال استخراج تراز انبارها...");

                IQueryable<Inventory> baseQuery = context.Inventory.AsNoTracking().AsQueryable();
                var effectiveBranch = branchId ?? Belvivex.App.Dtos.Session.Current.BranchId;
                baseQuery = baseQuery.Where(x => x.BranchId == effectiveBranch);

                // Warehouse 0 from the first combo entry fails this test, so all warehouses of the
                // branch are kept.
                if (warehouseId != null && warehouseId > 0)
                {
                    baseQuery = baseQuery.Where(x => x.WarehouseId == (long)warehouseId.Value);
                }

                // A row matches when the search text appears in the product name, product code,
                // warehouse name or unit name; any one field is enough.
                if (!string.IsNullOrWhiteSpace(searchTerm))
                {
                    baseQuery = baseQuery.Where(x =>
                        (x.Product.Name.Contains(searchTerm)) ||
                        (x.Product.Code!.Contains(searchTerm)) ||
                        (x.Warehouse.Name.Contains(searchTerm)) ||
                        (x.Product.Unit.Name.Contains(searchTerm)));
                }

                loadToken.ThrowIfCancellationRequested();
                FrmMain.SetProgressStatus("در حال استخراج تراز انبارها...");

                // The projection reads only the columns the report needs; the Product, Unit and
                // Warehouse navigations are resolved inside the same query.
                var inventoryRaw = await baseQuery
                    .Select(x => new
                    {
                        Id = x.Id,
                        ProductId = x.ProductId,
                        ProductName = x.Product.Name,
                        ProductCode = x.Product.Code,
                        WarehouseName = x.Warehouse.Name,
                        Quantity = x.Quantity,
                        UnitId = x.Product.UnitId,
                        UnitName = x.Product.Unit.Name
                    })
                    .ToListAsync(loadToken);

                loadToken.ThrowIfCancellationRequested();

                // If the form closed during the query, nothing more is read or bound. The finally
                // block still clears the token and progress state.
                if (IsDisposed)
                    return;

                FrmMain.SetProgressStatus("در حال خواندن نوع قیمت...");
                // Reads the price type matching the combo value. Its name labels the price columns
                // and every row, with "---" when no such type exists.
                var activePriceType = await context.PriceTypes.AsNoTracking()
                    .Where(x => x.Id == effectiveBranchId)
                    .Select(x => new PriceTypeDto
                    {
                        Id = x.Id,
                        Name = x.Name,
                        Code = x.Code
                    })
                    .FirstOrDefaultAsync(loadToken);

                var priceTypeName = activePriceType?.Name ?? "---";

                loadToken.ThrowIfCancellationRequested();

                FrmMain.SetProgressStatus("در حال استخراج قیمت...");

                // Product and unit ids are matched each on its own, so price rows for product/unit
                // pairs not in the inventory may come back. The lookup below uses the exact
                // (ProductId, UnitId) pair, so any extras are ignored.
                var productIds = inventoryRaw.Select(x => x.ProductId).Distinct().ToList();
                var unitIds = inventoryRaw.Select(x => x.UnitId).Distinct().ToList();
                // Local calendar date; a price applies when StartDate is on or before today and
                // EndDate is empty or on or after today, both ends inclusive.
                var today = DateTime.Now.Date;

                var prices = await context.ProductPrices.AsNoTracking()
                    .Where(x => productIds.Contains(x.ProductId) &&
                                unitIds.Contains(x.UnitId) &&
                                x.PriceTypeId == effectiveBranchId &&
                                x.IsActive &&
                                x.StartDate <= today &&
                                (x.EndDate == null || x.EndDate >= today))
                    .Select(x => new { x.ProductId, x.UnitId, x.Price })
                    .ToListAsync(loadToken);

                loadToken.ThrowIfCancellationRequested();

                // Keeps one price per product/unit pair: the first row of each group, in the order
                // the query returned them.
                var priceDict = prices.GroupBy(x => new { x.ProductId, x.UnitId })
                                      .ToDictionary(g => g.Key, g => g.First().Price);

                FrmMain.SetProgressStatus("در حال استخراج تاریخ اخذ آخرین قیمت خرید...");

                // Takes only the newest cost row per product by CalculationDateTime. Groups
                // without a row come back as null and are dropped when the dictionary is built.
                // Keys cannot repeat because the rows were grouped by ProductId. EF Core 3.1 cannot
                // translate the first element of a group, so the rows are read first and grouped in
                // memory.
                var lastCosts = (await context.ProductsLastCostPrices.AsNoTracking()
                    .Where(x => productIds.Contains(x.ProductId))
                    .ToListAsync(loadToken))
                    .GroupBy(x => x.ProductId)
                    .Select(g => g.OrderByDescending(c => c.CalculationDateTime)
                                  .Select(c => new
                                  {
                                      ProductId = c.ProductId,
                                      LastCostPrice = c.LastCostPrice,
                                      CalculationDateTime = c.CalculationDateTime,
                                      CalculationMethod = c.CalculationMethod,
                                      CalculatedBy = c.CalculatedBy
                                  })
                                  .FirstOrDefault())
                    .ToList();

                loadToken.ThrowIfCancellationRequested();

                var costDict = lastCosts.Where(x => x is not null)
                                        .ToDictionary(x => x!.ProductId, x => new { x!.LastCostPrice, x.CalculationDateTime, x.CalculationMethod, x.CalculatedBy });

                if (!IsDisposed)
                {
                    FrmMain.SetProgressStatus(Constants.Literals.در_حال_به_روز_رسانی_نمایش_گزارش);

                    // Rows are ordered by product code with DashSeparatedNumberComparer (null code
                    // as empty), then by name. RowNumber comes from the index after sorting, so
                    // numbering follows display order. Example: price 1,200 and quantity 5 give a
                    // total of 6,000. A row with no price gets 0, is still listed and adds 0 to
                    // the totals.
                    var results = inventoryRaw.OrderBy(x => x.ProductCode ?? string.Empty, new DashSeparatedNumberComparer()).ThenBy(x => x.ProductName).ToList().Select((x, i) =>
                    {
                        var price = priceDict.TryGetValue(new { x.ProductId, x.UnitId }, out var p) ? p : 0m;
                        decimal lastCost = 0;
                        DateTime? lastDate = null;
                        // Without a cost record the row keeps cost 0 and a null date, so its cost
                        // value is 0 and its date cell stays empty.
                        if (costDict.TryGetValue(x.ProductId, out var c))
                        {
                            lastCost = c.LastCostPrice;
                            lastDate = c.CalculationDateTime;
                        }

                        var qty = x.Quantity;

                        return new InventoryReportItem
                        {
                            RowNumber = i + 1,
                            Id = x.Id,
                            ProductId = x.ProductId,
                            ProductName = x.ProductName ?? Constants.Literals.نامشخص,
                            ProductCode = x.ProductCode ?? Constants.Literals.خالی,
                            WarehouseName = x.WarehouseName ?? Constants.Literals.نامشخص,
                            Quantity = x.Quantity,
                            MeasureUnit = x.UnitName ?? Constants.Literals.خالی,
                            SelectedPrice = price,
                            SelectedPriceTotalAmount = price * qty,
                            LastCostPrice = lastCost,
                            LastCostValue = lastCost * qty,
                            LastCostPriceDate = lastDate,
                            PriceTypeName = priceTypeName,
                        };
                    }).ToList();

                    // A cancel here means a newer run has started; the merged rows are dropped
                    // before they reach the grid.
                    loadToken.ThrowIfCancellationRequested();

                    if (!IsDisposed)
                    {
                        FrmMain.SetProgressStatus(Constants.Literals.در_حال_به_روزرسانی_قالب_دسترسی);
                        // AutoGenerateColumns is off, so only the columns from
                        // SetupDynamicPriceColumns appear, each filled through its
                        // DataPropertyName.
                        DgvMain.DataSource = results;
                        DgvMain.Refresh();
                        ThemeManager.SetupAlternatingRows(DgvMain, CurrentTheme);

                        UpdateSumColumnTitles(priceTypeName);

                        // The count is the number of inventory rows bound, one per item in
                        // results.
                        ToolbarToolBase.LblStatus.Text = Constants.Literals.تعداد_رکوردها + results.Count;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // درخواست قبلی لغو شده — بی‌صدا نادیده گرفته شود
            }
            catch (Exception ex)
            {
                // Only the current run shows its error; a run that has been replaced logs it
                // without a dialog.
                if (!IsDisposed && _loadTokenSource == loadTokenSource)
                    CustomMessageBox.Show("خطا در بارگذاری:\n" + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                AppLogger.LogError(ex, Constants.Literals.GetData_خطا);
            }
            finally
            {
                // فقط درخواست فعلی (نه قدیمی‌ترین که لغو شده) پاک‌سازی شود
                if (_loadTokenSource == loadTokenSource)
                {
                    _loadTokenSource = null;
                    if (!IsDisposed)
                        DgvMain.Enabled = true;
                    FrmMain.ShowMarqueeProgress(false);
                }
                // Each run disposes its own source, whether or not it is still the one held in the
                // field.
                loadTokenSource.Dispose();
            }
        }

        /// <summary>
        /// Only the Load handler calls this. It rebuilds the columns, hides Id and ProductId for
        /// good, and marks quantity and the two value columns to be summed in the totals row.
        /// </summary>
        private void SetupDynamicPriceColumns(string priceTypeName = "قیمت")
        {
            DgvMain.Columns.Clear();

            // These two stay as columns but are never shown. The profile action reads ProductId
            // from the bound item, not from this column.
            DgvMain.PermanentlyHiddenColumns.AddRange([nameof(InventoryReportItem.Id), nameof(InventoryReportItem.ProductId)]);

            DgvMain.ShowTotals = true;
            DgvMain.ColumnsToSum.AddRange([
                nameof(InventoryReportItem.Quantity),
                nameof(InventoryReportItem.SelectedPriceTotalAmount),
                nameof(InventoryReportItem.LastCostValue)]);

            DgvMain.AutoGenerateColumns = false;
            DgvMain.AllowUserToAddRows = false;
            DgvMain.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DgvMain.MultiSelect = false;
            DgvMain.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            DgvMain.AllowUserToAddRows = false;
            DgvMain.ReadOnly = true;
            DgvMain.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DgvMain.RowHeadersWidth = 20;

            // Each tuple gives the column name, header, width and optional format. The name is
            // used both as the column Name and as the bound property, which lets
            // UpdateSumColumnTitles find columns by property name. Array order is display order.
            var columns = new (string Name, string Header, int Width, string? Format)[]
            {
                    (nameof(InventoryReportItem.RowNumber), "ردیف", 50, null),
                    (nameof(InventoryReportItem.ProductName), "نام کالا", 150, null),
                    (nameof(InventoryReportItem.ProductCode), "کد کالا", 90, null),
                    (nameof(InventoryReportItem.WarehouseName), "نام انبار", 250, null),
                    (nameof(InventoryReportItem.MeasureUnit), "واحد سنجش", 100, null),
                    (nameof(InventoryReportItem.Quantity), "موجودی", 80, "N0"),
                    (nameof(InventoryReportItem.LastCostPrice), "آخرین قیمت خرید", 120, "N0"),
                    (nameof(InventoryReportItem.LastCostPricePersianDate), "تاریخ آخرین خرید", 100, null),
                    (nameof(InventoryReportItem.LastCostValue), "ارزش آخرین قیمت خرید", 120, "N0"),
                    (nameof(InventoryReportItem.SelectedPrice), "موجودی " + priceTypeName, 110, "N0"),
                    (nameof(InventoryReportItem.SelectedPriceTotalAmount), "کل " + priceTypeName, 120, "N0"),
                    (nameof(InventoryReportItem.Id), nameof(InventoryReportItem.Id), 30, null),
                    (nameof(InventoryReportItem.ProductId), nameof(InventoryReportItem.ProductId), 50, null)
            };

            foreach (var col in columns)
            {
                var dgvTextBoxCol = new DataGridViewTextBoxColumn
                {
                    Name = col.Name,
                    HeaderText = col.Header,
                    Width = col.Width,
                    DataPropertyName = col.Name,
                    Visible = col.Width > 0,
                    ReadOnly = true
                };
                // N0 shows numbers with the culture's group separator and no decimals, so 1234.4
                // is shown as 1,234.
                if (!string.IsNullOrEmpty(col.Format)) dgvTextBoxCol.DefaultCellStyle.Format = col.Format;

                DgvMain.Columns.Add(dgvTextBoxCol);
            }
        }

        /// <summary>
        /// Finds the two price columns by name and relabels them with the active price-type name; a
        /// missing column is skipped.
        /// </summary>
        private void UpdateSumColumnTitles(string priceTypeName)
        {
            var priceTotalColumn = DgvMain.Columns[nameof(InventoryReportItem.SelectedPriceTotalAmount)];
            if (priceTotalColumn != null)
                priceTotalColumn.HeaderText = $"کل {priceTypeName}";

            var priceColumn = DgvMain.Columns[nameof(InventoryReportItem.SelectedPrice)];
            if (priceColumn != null)
                priceColumn.HeaderText = $"موجودی {priceTypeName}";
        }

        /// <summary>
        /// The QuestPDF license type is set before every export, then the grid's current contents
        /// are exported. Errors are shown but not logged.
        /// </summary>
        private void BtnToPDF_Click()
        {
            try
            {
                QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Community;
                QuestPdfExportHelper.ExportToPdf(DgvMain, "گزارش موجودی ارزشی", false);
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show("خطا در استخراج به پی دی اف:\n" + ex.Message);
            }
        }

        /// <summary>
        /// The file name is the current Persian date with slashes replaced by dashes, so a date
        /// like yyyy/mm/dd becomes yyyy-mm-dd, followed by a fixed suffix.
        /// </summary>
        private void BtnToExcel_Click()
        {
            try
            {
                if (DgvMain.Rows.Count == 0)
                {
                    CustomMessageBox.Show("برای استخراج به اکسل داده ای پیدا نشد", "داده وجود ندارد", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // نام فایل اکسل خروجی
                var fileName = DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim() + "-موجودی ارزشی";

                ExcelExportHelper.ExportToExcel(DgvMain, fileName + ".xlsx", fileName);
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show("خطا در استخراج به اکسل: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// While a load is running the grid's DataSource is null, so the chart is refused with a
        /// message. The chart form is shown owned by this form.
        /// </summary>
        private void BtnToChart_Click()
        {
            if (DgvMain.DataSource != null)
            {
                var newForm = new ChartForm(DgvMain);
                newForm.Show(this);
            }
            else
            {
                MessageBox.Show(Belvivex.App.Constants.Literals.داده_ای_جهت_نمایش_در_نمودار_وجود_ندارد);
            }
        }

        /// <summary>
        /// Each change cancels the pending delay and starts a new one. A change within 300 ms ends
        /// the older wait with a cancel, which is swallowed.
        /// </summary>
        private async Task TxtLiveSearch_TextChanged()
        {
            _ = _getDataCts?.CancelAsync();
            _getDataCts?.Dispose();
            _getDataCts = new CancellationTokenSource();
            var searchToken = _getDataCts.Token;

            try
            {
                await Task.Delay(300, searchToken);
                // The debounce token is not passed on; once the delay ends, GetData runs under its
                // own token and is cancelled only by a newer load.
                await GetData(warehouseId: _selectedBranchWarehouseId, searchTerm: ToolbarToolBase.TxtLiveSearch.Text);
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// Only clears the text; any reload comes from the toolbar's live-search event for that
        /// change.
        /// </summary>
        private void BtnCancelSearch_Click()
        {
            ToolbarToolBase.TxtLiveSearch.Text = string.Empty;
        }

        /// <summary>
        /// Resets to all warehouses and no search, then reloads. If reselecting the first entry
        /// raises the warehouse handler, its GetData call is cancelled by this later one.
        /// </summary>
        private async Task BtnRefresh_Click()
        {
            _loadTokenSource?.Cancel();

            _selectedBranchWarehouseId = 0;
            ToolbarToolBase.TxtLiveSearch.Text = string.Empty;

            if (ToolbarToolBase.CmbSelectType.Items.Count > 0)
                ToolbarToolBase.CmbSelectType.SelectedIndex = 0;

            await GetData(warehouseId: _selectedBranchWarehouseId, searchTerm: ToolbarToolBase.TxtLiveSearch.Text);
        }

        /// <summary>
        /// Works from the bound InventoryReportItem of the current row. It opens the product
        /// profile tab, keyed by that form's type name, for a product id above 0.
        /// </summary>
        private void BtnProfileView_Click()
        {
            if (IsDisposed)
                return;

            if (DgvMain.CurrentRow == null || DgvMain.CurrentRow.IsNewRow)
            {
                CustomMessageBox.Show("لطفاً ابتدا یک ردیف را انتخاب کنید.", "داده وجود ندارد", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var item = DgvMain.CurrentRow.DataBoundItem as InventoryReportItem;
            if (item == null || item.ProductId <= 0)
            {
                CustomMessageBox.Show("کالای ردیف انتخاب‌شده معتبر نیست.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            TabManager.OpenTab(nameof(FrmPrdProfileReport), () => new FrmPrdProfileReport(_dbContextFactory, item.ProductId), true);
        }

        /// <summary>
        /// The price type itself is read inside GetData from the combo, so this only restarts the
        /// load with the current warehouse and search text.
        /// </summary>
        private async Task CmbSelectType2_SelectedIndexChanged()
        {
            if (ToolbarToolBase.CmbSelectType2.SelectedValue == null)
                return;
            _loadTokenSource?.Cancel();

            await GetData(warehouseId: _selectedBranchWarehouseId, searchTerm: ToolbarToolBase.TxtLiveSearch.Text);
        }

        /// <summary>
        /// SelectedValue is normally the warehouse Id because ValueMember is Id. The WarehouseDto
        /// branch covers a value that is the item itself; otherwise its text is parsed, and
        /// unparsable text falls back to 0 (all). Example: warehouse Id 4 selected gives the text
        /// "4", then 4, then a filter on WarehouseId 4.
        /// </summary>
        private async Task CmbSelectType_SelectedIndexChanged()
        {
            if (ToolbarToolBase.CmbSelectType.SelectedValue == null)
                return;

            _loadTokenSource?.Cancel();

            if (ToolbarToolBase.CmbSelectType.SelectedValue is WarehouseDto dto)
                _selectedBranchWarehouseId = (short)dto.Id;
            else if (short.TryParse(ToolbarToolBase.CmbSelectType.SelectedValue.ToString(), out short shortId))
                _selectedBranchWarehouseId = shortId;
            else _selectedBranchWarehouseId = 0;

            await GetData(warehouseId: _selectedBranchWarehouseId, searchTerm: ToolbarToolBase.TxtLiveSearch.Text);
        }

        private void BtnExit_Click()
        {
            Close();
        }

        /// <summary>
        /// Stops the running load and any pending debounce before the form goes away; errors here
        /// are logged so closing still proceeds.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                _loadTokenSource?.Cancel();
                _getDataCts?.Cancel();
                _getDataCts?.Dispose();
                _getDataCts = null;
            }
            catch (Exception ex) { AppLogger.LogError(ex); }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Releases only the designer container; token sources are handled in OnFormClosing and in
        /// GetData's finally block.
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
        /// Creates and styles the grid and toolbar, docks the toolbar at the top and lets the grid
        /// fill the rest, right-to-left. The constructor runs it before anything touches these
        /// controls.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DgvMain = new DataGridViewTotals();
            ToolbarToolBase = new BaseToolbar();
            ((ISupportInitialize)DgvMain).BeginInit();
            SuspendLayout();
            // 
            // DgvMain
            // 
            DgvMain.AllowUserToAddRows = false;
            DgvMain.AllowUserToOrderColumns = true;
            DgvMain.BackgroundColor = Color.FromArgb(127, 179, 201);
            DgvMain.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle1.Font = new Font("B Nazanin", 10F, FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = Color.White;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            DgvMain.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            DgvMain.ColumnHeadersHeight = 32;
            DgvMain.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new Font("Segoe UI", 9.2F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = Color.White;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            DgvMain.DefaultCellStyle = dataGridViewCellStyle2;
            DgvMain.Dock = DockStyle.Fill;
            DgvMain.EnableHeadersVisualStyles = false;
            DgvMain.Font = new Font("Segoe UI", 9.2F);
            DgvMain.Location = new Point(0, 28);
            DgvMain.Name = "DgvMain";
            DgvMain.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new Font("Segoe UI", 9.5F);
            dataGridViewCellStyle3.ForeColor = Color.White;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            DgvMain.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            DgvMain.RowHeadersWidth = 20;
            DgvMain.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            DgvMain.Size = new Size(884, 433);
            DgvMain.TabIndex = 13;
            DgvMain.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            DgvMain.TotalRowFont = new Font("Segoe UI", 9.5F);
            DgvMain.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            DgvMain.TotalRowHeight = 25;
            // 
            // ToolbarToolBase
            // 
            ToolbarToolBase.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ToolbarToolBase.BackColor = Color.FromArgb(232, 240, 242);
            ToolbarToolBase.Dock = DockStyle.Top;
            ToolbarToolBase.Font = new Font("Segoe UI", 9.2F);
            ToolbarToolBase.ForeColor = Color.FromArgb(26, 46, 53);
            ToolbarToolBase.Location = new Point(0, 0);
            ToolbarToolBase.Margin = new Padding(0);
            ToolbarToolBase.MinimumSize = new Size(300, 24);
            ToolbarToolBase.Name = "ToolbarToolBase";
            ToolbarToolBase.RightToLeft = RightToLeft.Yes;
            ToolbarToolBase.Size = new Size(884, 28);
            ToolbarToolBase.TabIndex = 15;
            // 
            // FrmInventoryAmountReport
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(884, 461);
            Controls.Add(DgvMain);
            Controls.Add(ToolbarToolBase);
            MinimumFormSize = new Size(900, 500);
            MinimumSize = new Size(900, 500);
            Name = "FrmInventoryAmountReport";
            Text = "گزارش موجودی ارزشی";
            ((ISupportInitialize)DgvMain).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// One report row per inventory record. Grid columns bind to these properties by name, and
        /// ProductId is what the profile action reads.
        /// </summary>
        public class InventoryReportItem
        {
            public int RowNumber { get; set; }
            public long Id { get; set; }
            public long ProductId { get; set; }
            public string ProductName { get; set; }
            public string ProductCode { get; set; }
            public string WarehouseName { get; set; }
            public decimal Quantity { get; set; }
            public string MeasureUnit { get; set; }

            public decimal SelectedPrice { get; set; }
            /// <summary>
            /// SelectedPrice multiplied by Quantity; it is one of the summed columns.
            /// </summary>
            public decimal SelectedPriceTotalAmount { get; set; }

            public decimal LastCostPrice { get; set; }
            /// <summary>
            /// LastCostPrice multiplied by Quantity; 0 when the product has no cost record.
            /// </summary>
            public decimal LastCostValue { get; set; }
            public DateTime? LastCostPriceDate { get; set; }
            /// <summary>
            /// Computed on every read from LastCostPriceDate; null when there is no cost record,
            /// which leaves the date column empty.
            /// </summary>
            public string? LastCostPricePersianDate => LastCostPriceDate.HasValue ? DateTimeHelper.ToPersianDate(LastCostPriceDate.Value) : null;

            /// <summary>
            /// The same value on every row of one load; no grid column is bound to it.
            /// </summary>
            public string PriceTypeName { get; set; }
        }
    }
}
