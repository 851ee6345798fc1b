/*
 * Shows a stock ledger for one product in one warehouse, with one row per stock-document line over
 * a Persian date range, plus an opening balance row and a running balance. Every toolbar action
 * (warehouse combo, product selector, date pickers, debounced live search, refresh) leads to
 * LoadDataAsync with the current warehouseId, productId, date texts and search text. LoadDataAsync
 * queries through a fresh DbContext, computes the balance in memory and binds a list of CardexRow
 * to the totals grid. Overlapping loads are coordinated through searchCancellationToken: each call
 * cancels the previous one, and only the call still owning the token restores the grid and the
 * progress marquee. Construction wires the toolbar and fills the warehouse combo, and the Load
 * event creates the grid columns before the first load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ClosedXML.Excel;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using QuestPDF.Infrastructure;

namespace Belvivex.App.Forms.Reports.Stk
{
	/// <summary>
	/// Form hosting the toolbar and the ledger grid; it keeps the selected product and warehouse
	/// ids between loads and passes them to every reload.
	/// </summary>
	public class FrmWarehouseCardex : BaseForm
    {
        /// <summary>
        /// Factory used to create a short-lived DBContext for each query, so overlapping loads
        /// never share a context.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _context;
        /// <summary>
        /// Selected product; 0 means none, and LoadDataAsync then clears the grid instead of
        /// querying.
        /// </summary>
        private long productId;
        /// <summary>
        /// Selected warehouse; 0 means none, including the placeholder entry of the combo.
        /// </summary>
        private long warehouseId;
        /// <summary>
        /// Source of the most recent LoadDataAsync call; a call compares it with its own source to
        /// know whether it still owns the UI state, and sets it back to null when done.
        /// </summary>
        private CancellationTokenSource? searchCancellationToken;
        /// <summary>
        /// Source for the 300 ms live-search wait; each text change cancels and replaces it, so
        /// only the last pause in typing triggers a load.
        /// </summary>
        private System.Threading.CancellationTokenSource? dateChangeCancellationToken;

        private IContainer? components = null;
        private BaseToolbar baseToolbar;
        private DataGridViewTotals dgvMain;

        #region Constructor

        /// <summary>
        /// A non-zero productId or warehouseId preselects the ledger when the form is opened from
        /// elsewhere; 0 leaves it unselected.
        /// </summary>
        public FrmWarehouseCardex(IDbContextFactory<DBContext> dbContextFactory, long productId = 0, long warehouseId = 0)
			: base()
		{
			InitializeComponent();
			this._context = dbContextFactory;
			this.productId = productId;
			this.warehouseId = warehouseId;
			// Toolbar wiring, the warehouse combo, permission-based buttons and the default
			// fiscal-year dates are prepared by LoadFormDataAsync, run through the base form's
			// RunWithHiddenLoading.
			this.RunWithHiddenLoading(LoadFormDataAsync);

			// Grid columns are created on Load, before the first load binds rows to them; the
			// try/catch reports synchronous failures from this setup.
			this.Load += (_, _) =>
			{
				try
				{
					SetupDataGridView();

					// Fields and toolbar texts are read when the lambda runs, so values set during
					// form preparation, such as the fiscal-year dates, are used.
					EventHandlerExtensions.RunSafe(() => LoadDataAsync(this.warehouseId, this.productId, baseToolbar.TxtFromDate.Text, baseToolbar.TxtToDate.Text, baseToolbar.TxtLiveSearch.Text), "FrmWarehouseCardex.Load");
				}
				catch (Exception ex)
				{
					AppLogger.LogError(ex);
					if (!IsDisposed)
					{
						CustomMessageBox.Show("خطا در بارگذاری: " + ex.Message,
							"خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			};
		}

		/// <summary>
		/// Order matters: handlers are attached before the combo is filled, filling the combo
		/// settles warehouseId, and the date boxes get their fiscal-year defaults last.
		/// </summary>
		private async Task LoadFormDataAsync()
        {
            await InitializeToolbarAsync();
            LoadWarehouses(warehouseId);
            ApplyVisibleButtons();
            await LoadInitialDataAsync();
        }

        #endregion

        #region Initial Setup

        /// <summary>
        /// Routes each toolbar action to a handler; async handlers go through
        /// EventHandlerExtensions.RunSafe with a name for logging, while the export, chart and exit
        /// handlers run synchronously.
        /// </summary>
        private async Task InitializeToolbarAsync()
        {
            baseToolbar.FromDateClicked += TxtFromDate_Click;
            baseToolbar.ToDateClicked += TxtToDate_Click;
            baseToolbar.CmbSelectTypeIndexChanged += CmbSelectType_IndexChanged;
            baseToolbar.LblSelectType.Text = "انبار";
            baseToolbar.SelectProductClicked += (_, _) => EventHandlerExtensions.RunSafe(SelectProductAndFilter, "FrmWarehouseCardex.SelectProductAndFilter");
            baseToolbar.RefreshClicked += (_, _) => EventHandlerExtensions.RunSafe(BtnRefresh_Click, "FrmWarehouseCardex.BtnRefresh_Click");
            baseToolbar.ToPDFClicked += (_, _) => BtnToPDF_Click();
            baseToolbar.ToExcelClicked += (_, _) => BtnToExcel_Click();
            baseToolbar.ToChartClicked += (_, _) => BtnToChart_Click();
            baseToolbar.LiveSearchChanged += (_, _) => TxtLiveSearch_TextChanged(baseToolbar.TxtLiveSearch.Text);
            baseToolbar.CancelSearchClicked += (_, _) => TxtLiveCancelSearch_Click();
            baseToolbar.ExitClicked += FrmWarehouseCardex_ExitClicked;

            await baseToolbar.AutoHideUnusedButtonsAsync();
        }

        /// <summary>
        /// Export and chart buttons are shown only when PermissionService grants the key made of
        /// the form and button name.
        /// </summary>
        private void ApplyVisibleButtons()
        {
            baseToolbar.BtnToExcel.Visible = PermissionService.Check("FrmWarehouseCardex.BtnToExcel");
            baseToolbar.BtnToPDF.Visible = PermissionService.Check("FrmWarehouseCardex.BtnToPDF");
            baseToolbar.BtnToChart.Visible = PermissionService.Check("FrmWarehouseCardex.BtnToChart");
        }

        /// <summary>
        /// Builds fixed, read-only, non-sortable text columns whose DataPropertyName equals a
        /// CardexRow property name, so the bound list fills them by name.
        /// </summary>
        private void SetupDataGridView()
        {
            // The Id column stays hidden, and totals cover only the four movement quantity
            // columns; StockQuantity is a running balance and is not summed.
            dgvMain.PermanentlyHiddenColumns.Add("Id");
            dgvMain.ShowTotals = true;
            dgvMain.ColumnsToSum.AddRange(new[] { "InputQuantity", "OutputQuantity", "CalculatedInputQuantity", "CalculatedOutputQuantity" });

            // Clearing the columns and turning off AutoGenerateColumns stops binding from adding
            // its own columns for CardexRow; these settings also override the designer's
            // AllowUserToOrderColumns value.
            dgvMain.Columns.Clear();
            dgvMain.AutoGenerateColumns = false;
            dgvMain.AllowUserToAddRows = false;
            dgvMain.ReadOnly = true;
            dgvMain.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvMain.AllowUserToOrderColumns = false;

            var columns = new[]
            {
                new { Name = "RowNumber", Header = "ردیف", Width = 50, Type = "System.String" },
                new { Name = "Fdate", Header = "تاریخ", Width = 100, Type = "System.String" },
                new { Name = "DocNo", Header = "شماره سند", Width = 80, Type = "System.String" },
                new { Name = "StockFlowType", Header = "نوع تراز", Width = 150, Type = "System.String" },
                new { Name = "StockOpType", Header = "نوع انبارگردانی", Width = 150, Type = "System.String" },
                new { Name = "MeasureUnit", Header = "واحد سند", Width = 120, Type = "System.String" },
                new { Name = "InputQuantity", Header = "مقدار ورودی", Width = 90, Type = "Double" },
                new { Name = "OutputQuantity", Header = "مقدار خروجی", Width = 90, Type = "Double" },
                new { Name = "MainMeasureUnit", Header = "واحد اصلی", Width = 110, Type = "System.String" },
                new { Name = "CalculatedInputQuantity", Header = "ورودی محاسبه شده", Width = 110, Type = "Double" },
                new { Name = "CalculatedOutputQuantity", Header = "خروجی محاسبه شده", Width = 110, Type = "Double" },
                new { Name = "StockQuantity", Header = "موجودی محاسبه شده در واحد اصلی", Width = 100, Type = "Double" },
                new { Name = "Id", Header = "Id", Width = 0, Type = "Int" }
            };

            foreach (var col in columns)
            {
                var tc = new DataGridViewTextBoxColumn()
                {
                    Name = col.Name,
                    HeaderText = col.Header,
                    Width = Math.Max(col.Width, 5), // a hidden (0) column at the grid's minimum width
                    DataPropertyName = col.Name,
                    Visible = col.Width > 0,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                };

                // Columns tagged "Double" hold decimal quantities shown with "N0", grouped and
                // rounded to whole numbers, e.g. 1234.6 displays as 1,235 under a comma-grouping
                // culture.
                if (col.Type == "Double")
                {
                    tc.DefaultCellStyle.Format = "N0";
                }
                dgvMain.Columns.Add(tc);
            }


        }

        /// <summary>
        /// Fills the warehouse combo from the database ordered by Id, puts a placeholder of Id 0 in
        /// front, and selects the warehouse matching selectedWarehouseId while keeping warehouseId
        /// in step.
        /// </summary>
        private void LoadWarehouses(long selectedWarehouseId = 1)
        {
            using var context = _context.CreateDbContext();

            var warehouses = context.Warehouses
                .Select(w => new WarehouseDto { Id = w.Id, Name = w.Name })
                .OrderBy(w => w.Id)
                .ToList();

            // The placeholder at index 0 stands for no warehouse; selecting it leaves warehouseId
            // at 0, which makes LoadDataAsync clear the grid.
            warehouses.Insert(0, new WarehouseDto { Id = 0, Name = "انبار" });

            // With ValueMember "Id", SelectedValue yields the warehouse Id, which
            // CmbSelectType_IndexChanged parses.
            baseToolbar.CmbSelectType.DataSource = warehouses;
            baseToolbar.CmbSelectType.DisplayMember = "Name";
            baseToolbar.CmbSelectType.ValueMember = "Id";

            // Example: with warehouses 1, 2 and 3 and selectedWarehouseId 2, entry 2 is selected
            // and warehouseId stays 2; with 7 or 0 the placeholder is selected and warehouseId
            // becomes 0.
            if (selectedWarehouseId > 0)
            {
                var selected = warehouses.FirstOrDefault(w => w.Id == selectedWarehouseId);
                if (selected != null)
                {
                    baseToolbar.CmbSelectType.SelectedItem = selected;
                    warehouseId = selectedWarehouseId;
                    return;
                }

                baseToolbar.CmbSelectType.SelectedIndex = 0;
                warehouseId = 0;
                return;
            }

            baseToolbar.CmbSelectType.SelectedIndex = 0;
            warehouseId = 0;
        }

        #endregion

        #region Data Loading

        /// <summary>
        /// Loads the ledger for one warehouse and product. The dates are Persian date texts, and
        /// searchText narrows which rows are shown but not which movements count in the balance.
        /// </summary>
        public async Task LoadDataAsync(long warehouseId = 0, long productId = 0, string fromFdate = "", string toFdate = "", string searchText = "")
        {
            // Cancelling the previous source makes an earlier load stop at its next check, and
            // this call becomes the owner of the UI state.
            searchCancellationToken?.Cancel();
            var cts = new CancellationTokenSource();
            searchCancellationToken = cts;
            var ct = cts.Token;

            // Without both a product and a warehouse there is nothing to show, so the grid is
            // emptied and re-enabled, the marquee hidden and the source released.
            if (productId == 0 || warehouseId == 0)
            {
                if (searchCancellationToken == cts)
                {
                    searchCancellationToken = null;
                    if (!IsDisposed)
                    {
                        dgvMain.DataSource = null;
                        dgvMain.Enabled = true;
                    }
                    FrmMain.ShowMarqueeProgress(false);
                }
                cts.Dispose();
                return;
            }

            // The grid stays disabled and empty during the load, so rows from an earlier selection
            // are not seen next to the new progress text.
            if (!IsDisposed)
            {
                dgvMain.Enabled = false;
                dgvMain.DataSource = null;
            }
            FrmMain.ShowMarqueeProgress(true, "در حال بارگذاری کاردکس...");

            await Task.Yield(); // let UI process progress marquee + grid disable first

            try
            {
                ct.ThrowIfCancellationRequested();

                // The context is created with the token and disposed when the try block ends,
                // whatever the outcome.
                await using var context = await _context.CreateDbContextAsync(ct);

                // Surrounding spaces are removed before the text is used in Contains checks and
                // LIKE patterns.
                searchText = searchText?.Trim() ?? string.Empty;

                // A date text that doesn't parse leaves that end of the range open: no lower bound
                // and a zero opening balance for the start, or no upper bound for the end.
                bool fromDateParsed = DateTimeHelper.TryParsePersianDateToGregorian(fromFdate, out var fDate);
                bool toDateParsed = DateTimeHelper.TryParsePersianDateToGregorian(toFdate, out var tDate);

                FrmMain.SetProgressStatus("در حال محاسبه موجودی اولیه...");
                // The opening balance is calculated input minus calculated output over every line
                // for this product in this warehouse's documents dated strictly before the start
                // date; e.g. earlier lines with inputs 10 and 4 and an output of 3 give 11.
                decimal openingBalance = 0;
                if (fromDateParsed)
                {
                    var openingQuery = context.StockDocs
                        .AsNoTracking()
                        .Where(d => d.WarehouseId == warehouseId && d.DocDate < fDate);

                    // Company and branch filters apply only when the session holds a positive id;
                    // 0 means no restriction.
                    if (Session.Current.CompanyId > 0)
                        openingQuery = openingQuery.Where(d => d.CompanyId == Session.Current.CompanyId);

                    if (Session.Current.BranchId > 0)
                        openingQuery = openingQuery.Where(d => d.BranchId == Session.Current.BranchId);

                    // Only the input/output pairs are fetched, and they are summed in memory after
                    // the fetch.
                    var openingMovements = await openingQuery
                        .SelectMany(d => d.StockDocDetails)
                        .Where(sd => sd.ProductId == productId)
                        .Select(sd => new { Input = sd.CalculatedInputQuantity, Output = sd.CalculatedOutputQuantity })
                        .ToListAsync(ct);

                    ct.ThrowIfCancellationRequested();

                    openingBalance = openingMovements.Sum(x => x.Input - x.Output);
                }

                ct.ThrowIfCancellationRequested();

                FrmMain.SetProgressStatus("در حال بارگذاری حرکات...");

                // Documents of this warehouse with at least one line for the product, limited to
                // the session's company and branch and to the parsed range, which is inclusive at
                // both ends.
                var baseQuery = context.StockDocs
                    .AsNoTracking()
                    .Where(d => d.WarehouseId == warehouseId)
                    .Where(d => d.StockDocDetails.Any(sd => sd.ProductId == productId));

                if (Session.Current.CompanyId > 0)
                    baseQuery = baseQuery.Where(d => d.CompanyId == Session.Current.CompanyId);

                if (Session.Current.BranchId > 0)
                    baseQuery = baseQuery.Where(d => d.BranchId == Session.Current.BranchId);

                if (fromDateParsed)
                    baseQuery = baseQuery.Where(d => d.DocDate >= fDate);

                if (toDateParsed)
                    baseQuery = baseQuery.Where(d => d.DocDate <= tDate);

                // Movements for the running balance come from the query before the search filter,
                // so every document in the range contributes to the balance.
                var movementsQuery = baseQuery;

                // Enum items matching the search are turned into id lists, which EF translates
                // into IN conditions on the document type columns.
                var exactStockOpTypeIds = new List<long>();
                var exactStockFlowTypeIds = new List<long>();

                if (!string.IsNullOrWhiteSpace(searchText))
                {
                    // The text is wrapped for LIKE as a substring match, so "box" becomes "%box%".
                    var searchPattern = $"%{searchText}%";

                    // An enum item matches when its name, code or description contains the search
                    // text, ignoring case.
                    exactStockOpTypeIds = AppEnumHelper.GetEnumItems<AppEnums.StockOpType>()
                .Where(e => e.Name.Contains(searchText, StringComparison.OrdinalIgnoreCase) ||
                            e.Code.Contains(searchText, StringComparison.OrdinalIgnoreCase) ||
                            (e.Description != null && e.Description.Contains(searchText, StringComparison.OrdinalIgnoreCase)))
                .Select(e => e.Id)
                .ToList();

                    exactStockFlowTypeIds = AppEnumHelper.GetEnumItems<AppEnums.StockFlowType>()
                .Where(e => e.Name.Contains(searchText, StringComparison.OrdinalIgnoreCase) ||
                            e.Code.Contains(searchText, StringComparison.OrdinalIgnoreCase) ||
                            (e.Description != null && e.Description.Contains(searchText, StringComparison.OrdinalIgnoreCase)))
                .Select(e => e.Id)
                .ToList();

                    // A document matches when its number contains the text, its operation or flow
                    // type is in the matched lists, or one of its lines for this product has a
                    // unit or product name like the pattern.
                    baseQuery = baseQuery.Where(d =>
                        d.DocNo.Contains(searchText) ||
                        exactStockOpTypeIds.Contains(d.StockOpTypeId) ||
                        exactStockFlowTypeIds.Contains(d.StockFlowTypeId) ||
                        d.StockDocDetails.Any(sd =>
                            sd.ProductId == productId &&
                            (EF.Functions.Like(sd.Unit.Name, searchPattern) ||
                             EF.Functions.Like(sd.Product.Name, searchPattern))));
                }

                ct.ThrowIfCancellationRequested();

                FrmMain.SetProgressStatus("در حال دریافت جزئیات...");

                // Ids of documents matching the search; only these are shown as rows.
                HashSet<long>? matchingIds = null;
                // The set of matching ids is built only when there is a search; null means every
                // movement row is shown.
                if (!string.IsNullOrWhiteSpace(searchText))
                    matchingIds = (await baseQuery.Select(d => d.Id).ToListAsync(ct)).ToHashSet();

                // One result per document line for the product, ordered by date and then document
                // id so the running balance follows posting order; a document with two lines for
                // the product yields two rows.
                var details = await movementsQuery
                    .SelectMany(d => d.StockDocDetails, (d, sd) => new { d, sd })
                    .Where(x => x.sd.ProductId == productId)
                    .OrderBy(x => x.d.DocDate)
                    .ThenBy(x => x.d.Id)
                    .Select(x => new
                    {
                        x.d.BranchId,
                        x.d.DocDate,
                        x.d.DocNo,
                        x.d.StockOpTypeId,
                        x.d.StockFlowTypeId,
                        MeasureUnit = x.sd.Unit.Name,
                        x.sd.InputQuantity,
                        x.sd.OutputQuantity,
                        MainMeasureUnit = x.sd.Product.Unit.Name,
                        x.sd.CalculatedInputQuantity,
                        x.sd.CalculatedOutputQuantity,
                        x.d.Id
                    })
                    .ToListAsync(ct);

                ct.ThrowIfCancellationRequested();

                // The form may have closed during the query; then nothing is bound.
                if (IsDisposed) return;

                FrmMain.SetProgressStatus("در حال محاسبه مقادیر کاردکس...");

                // Capacity covers every line plus the opening row.
                var allRows = new List<CardexRow>(details.Count + 1);

                // The opening row takes its units from the first movement; with no movements both
                // show the empty-value text.
                var firstRow = details.FirstOrDefault();

                // Opening balance row
                allRows.Add(new CardexRow
                {
                    RowNumber = 1,
                    Fdate = AppFixedTexts.EmptyValue,
                    DocNo = AppFixedTexts.EmptyValue,
                    StockFlowType = "موجودی اولیه",
                    StockOpType = AppFixedTexts.EmptyValue,
                    MeasureUnit = firstRow?.MeasureUnit ?? AppFixedTexts.EmptyValue,
                    InputQuantity = 0,
                    OutputQuantity = 0,
                    MainMeasureUnit = firstRow?.MainMeasureUnit ?? AppFixedTexts.EmptyValue,
                    CalculatedInputQuantity = 0,
                    CalculatedOutputQuantity = 0,
                    StockQuantity = openingBalance,
                    Id = 0
                });

                // Movement rows are numbered from 2 because the opening row is 1.
                decimal runningStockQuantity = openingBalance;
                int rowNumber = 2;

                foreach (var item in details)
                {
                    ct.ThrowIfCancellationRequested();

                    // The balance is updated before the search filter, so hidden rows still count;
                    // e.g. opening 10, then +5 (hidden) and −3 (shown), gives a shown balance of
                    // 12.
                    runningStockQuantity += item.CalculatedInputQuantity - item.CalculatedOutputQuantity;

                    // A skipped row doesn't use up a row number, so the shown rows stay numbered
                    // one after another.
                    if (matchingIds != null && !matchingIds.Contains(item.Id))
                        continue;

                    allRows.Add(new CardexRow
                    {
                        RowNumber = rowNumber++,
                        Fdate = DateTimeHelper.ToPersianDate(item.DocDate),
                        DocNo = item.DocNo.ToString(),
                        StockFlowType = AppEnumHelper.GetName<AppEnums.StockFlowType>(item.StockFlowTypeId),
                        StockOpType = AppEnumHelper.GetName<AppEnums.StockOpType>(item.StockOpTypeId),
                        MeasureUnit = item.MeasureUnit,
                        InputQuantity = item.InputQuantity,
                        OutputQuantity = item.OutputQuantity,
                        MainMeasureUnit = item.MainMeasureUnit ?? AppFixedTexts.EmptyValue,
                        CalculatedInputQuantity = item.CalculatedInputQuantity,
                        CalculatedOutputQuantity = item.CalculatedOutputQuantity,
                        StockQuantity = runningStockQuantity,
                        Id = item.Id
                    });
                }

                ct.ThrowIfCancellationRequested();

                if (IsDisposed) return;

                FrmMain.SetProgressStatus("در حال بارگذاری در صفحه...");
                // The whole list is bound at once, and each property lands in the column whose
                // DataPropertyName has its name.
                dgvMain.DataSource = allRows;

                ThemeManager.SetupAlternatingRows(dgvMain, CurrentTheme);
            }
            catch (OperationCanceledException)
            {
                // Search superseded by a newer call — this is intentional, suppress silently.
            }
            catch (Exception ex)
            {
                // An error is shown only while this call still owns the token; a call replaced by
                // a newer one only logs it.
                if (!IsDisposed && searchCancellationToken == cts)
                {
                    CustomMessageBox.Show("خطا در بارگذاری داده‌ها: " + ex.Message,
                        "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                AppLogger.LogError(ex, "LoadDataAsync failed");
            }
            finally
            {
                // If this call was superseded, a newer call already owns searchCancellationToken.
                // Only the most-recent Load owns UI state.
                if (searchCancellationToken == cts)
                {
                    searchCancellationToken = null;
                    if (!IsDisposed)
                    {
                        dgvMain.Enabled = true;
                    }
                    FrmMain.ShowMarqueeProgress(false);
                }
                // The source is disposed on every path, whether this call finished, failed or was
                // replaced.
                cts.Dispose();
            }
        }

        #endregion

        #region Data Classes

        /// <summary>
        /// One ledger row; property names must stay equal to the column names and DataPropertyName
        /// values in SetupDataGridView, including the four summed quantity columns.
        /// </summary>
        public class CardexRow
        {
            public int RowNumber { get; set; }
            public string Fdate { get; set; }
            public string DocNo { get; set; }
            public string StockFlowType { get; set; }
            public string StockOpType { get; set; }
            public string MeasureUnit { get; set; }
            /// <summary>
            /// InputQuantity and OutputQuantity go with MeasureUnit, the line's unit, while the
            /// Calculated pair goes with MainMeasureUnit, the product's unit, and is the pair the
            /// balance uses.
            /// </summary>
            public decimal InputQuantity { get; set; }
            public decimal OutputQuantity { get; set; }
            public string MainMeasureUnit { get; set; }
            public decimal CalculatedInputQuantity { get; set; }
            public decimal CalculatedOutputQuantity { get; set; }
            public decimal StockQuantity { get; set; }
            /// <summary>
            /// Document id of the movement; the opening row uses 0.
            /// </summary>
            public long Id { get; set; }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Sets the date range to the session's fiscal year and, when the form was opened with a
        /// product, shows that product's name in the toolbar.
        /// </summary>
        private async Task LoadInitialDataAsync()
        {
            baseToolbar.TxtFromDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearStartDate);
            baseToolbar.TxtToDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate);

            if (productId > 0)
            {
                await using var context = await _context.CreateDbContextAsync();
                var pName = baseToolbar.TxtSelectedProductName;
                var prod = await context.Products.Where(p => p.Id == productId).Select(p => p.Name).FirstOrDefaultAsync();
                pName.Text = prod; 
            }
        }

        /// <summary>
        /// Opens the date picker at the current text; a picked date goes through FromDate, which
        /// writes it and reloads.
        /// </summary>
        private void TxtFromDate_Click(object? sender, EventArgs e)
        {
            string date = baseToolbar.TxtFromDate.Text;
            FrmPersianDatePicker.ShowDatePicker(baseToolbar.TxtFromDate, (string? d) =>
            FromDate(d), this, initialDate: date);
        }

		private void TxtToDate_Click(object? sender, EventArgs e)
		{
            string date = baseToolbar.TxtToDate.Text;
			FrmPersianDatePicker.ShowDatePicker(baseToolbar.TxtToDate, (string? d) =>
			ToDate(d), this, initialDate: date);
        }

        /// <summary>
        /// Handles the warehouse combo: the selected value is read as a WarehouseDto, as id text,
        /// or else as 1, and the ledger reloads for that warehouse.
        /// </summary>
        private void CmbSelectType_IndexChanged(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(LoadCmbSelectType, "FrmWarehouseCardex.CmbSelectType_IndexChanged");

			async Task LoadCmbSelectType()
            {
                // SelectedValue is null while the combo has no selection; nothing is loaded then.
                if (baseToolbar.CmbSelectType.SelectedValue != null)
                {
                    searchCancellationToken?.Cancel();

                    if (baseToolbar.CmbSelectType.SelectedValue is WarehouseDto warehouseDto)
                    {
                        warehouseId = warehouseDto.Id;
                    }
                    else if (long.TryParse(baseToolbar.CmbSelectType.SelectedValue.ToString(), out var id))
                    {
                        warehouseId = id;
                    }
                    else
                    {
                        warehouseId = 1; // Fallback to default warehouse
                    }

                    await LoadDataAsync(warehouseId, productId, baseToolbar.TxtFromDate.Text, baseToolbar.TxtToDate.Text, baseToolbar.TxtLiveSearch.Text);
                }
            }
        }

		/// <summary>
		/// Lets the user pick an active product and then reloads; the reload in finally runs even
		/// when the selector returns nothing or fails, using whatever productId is current.
		/// </summary>
		private async Task SelectProductAndFilter()
		{
			searchCancellationToken?.Cancel();
			// The product name box stays disabled while the selector is open and is enabled again
			// in finally, unless the form is gone.
			baseToolbar.TxtSelectedProductName.Enabled = false;

			try
			{
				using var db = _context.CreateDbContext();

				var selectedProduct = await SelectorService.ShowSelectorAsync<Core.Data.Models.Products>(
				context: db,
				title: "انتخاب کالا/خدمت",
				filter: p => p.IsActive,
				customDisplay: p => p.Name,
				customCode: p => p.Code,
				additionalProperties: new List<ExtraProperty<Core.Data.Models.Products>>
				{
				new ExtraProperty<Core.Data.Models.Products>
				{
					ColumnName = "کد کالا",
					Expression = p => p.Code ?? ""
				},
				new ExtraProperty<Core.Data.Models.Products>
				{
					ColumnName = "نام مستعار",
					Expression = p => p.NameAlias ?? ""
				}
				});

				// A null result keeps the previously selected product.
				if (selectedProduct != null)
				{
					productId = selectedProduct.Id;
					baseToolbar.TxtSelectedProductName.Text = $" {selectedProduct.Name} ";
				}
			}
			catch (Exception ex)
			{
				if (!IsDisposed)
				{
					CustomMessageBox.Show($"خطا در انتخاب محصول: {ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				AppLogger.LogError(ex, "SelectProductAndFilter failed");
			}
            finally
            {
				if (!IsDisposed)
					baseToolbar.TxtSelectedProductName.Enabled = true;

				// Load data with filtered product
				await LoadDataAsync(warehouseId, productId, baseToolbar.TxtFromDate.Text, baseToolbar.TxtToDate.Text, baseToolbar.TxtLiveSearch.Text);
			}
		}

		/// <summary>
		/// Clears the search and resets the dates to the fiscal year, then reloads for the current
		/// warehouse and product.
		/// </summary>
		private async Task BtnRefresh_Click()
        {
            searchCancellationToken?.Cancel();

            if (!IsDisposed)
            {
                baseToolbar.TxtLiveSearch.Text = string.Empty;
                baseToolbar.TxtFromDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearStartDate);
                baseToolbar.TxtToDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate);
            }

            await LoadDataAsync(warehouseId, productId, baseToolbar.TxtFromDate.Text, baseToolbar.TxtToDate.Text, baseToolbar.TxtLiveSearch.Text);

        }

        /// <summary>
        /// Exports the grid as shown to PDF under QuestPDF's Community license, titled with the
        /// product name and the combo's current text.
        /// </summary>
        private void BtnToPDF_Click()
        {
            try
            {
                // Configure QuestPDF for community license
                QuestPDF.Settings.License = LicenseType.Community;

                // Export PDF directly from DataGridViewTotals
                Belvivex.App.Utilities.DataGridViewExport.QuestPdfExportHelper.ExportToPdf(dgvMain, "کاردکس انبار - کالا/خدمت: " + baseToolbar.TxtSelectedProductName.Text +
                    " — نوع انبارگردانی: " + baseToolbar.CmbSelectType.Text, true);
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show("خطا PDF: " + ex.Message);
            }
        }

        private void BtnToExcel_Click()
        {
            try
            {
                // Nothing is exported when the grid has no rows.
                if (dgvMain.Rows.Count == 0)
                {
                    CustomMessageBox.Show("لیست خالی است.", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Build a suggested file name from the current Persian date
                string persianToday = DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim();

                string suggestedName = $"{persianToday}-<<تراز کالا>>";

                // Export DataGridViewTotals directly to keep rich totals model
                Belvivex.App.Utilities.DataGridViewExport.ExcelExportHelper.ExportToExcel(dgvMain, suggestedName + ".xlsx", suggestedName);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show("خطا: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The chart form is given the grid itself and opens only after a load has bound data.
        /// </summary>
        private void BtnToChart_Click()
        {
            if (dgvMain.DataSource != null)
            {
                var chartForm = new ChartForm(dgvMain);
                chartForm.Show();
            }
            else
            {
                MessageBox.Show("لطفاً ابتدا داده‌هایی را بارگذاری کنید.");
            }
        }

        /// <summary>
        /// Debounces live search: each change restarts a 300 ms wait, and only the text from the
        /// change whose wait completes is loaded; typing "ab" within 300 ms cancels the wait for
        /// "a", so only "ab" is searched.
        /// </summary>
        private void TxtLiveSearch_TextChanged(string s)
		{
            EventHandlerExtensions.RunSafe(() => LoadData(s), "FrmWarehouseCardex.TxtLiveSearch_TextChanged");

			async Task LoadData(string searchText)
            {
                // The previous wait is cancelled and its source disposed before it is replaced.
                dateChangeCancellationToken?.Cancel();
                dateChangeCancellationToken?.Dispose();
                dateChangeCancellationToken = new CancellationTokenSource();
                var ct = dateChangeCancellationToken.Token;

                try
                {
                    // A cancelled wait throws OperationCanceledException, caught below;
                    // LoadDataAsync handles its own cancellations.
                    await Task.Delay(300, ct);

                    // While another load still owns searchCancellationToken and has not been
                    // cancelled, it is cancelled so this search replaces it. LoadDataAsync clears
                    // the token in its finally block.
                    if (searchCancellationToken != null && !searchCancellationToken.IsCancellationRequested)
                    {
                        searchCancellationToken.Cancel();
                    }

                    await LoadDataAsync(warehouseId, productId, baseToolbar.TxtFromDate.Text, baseToolbar.TxtToDate.Text, searchText);
                }
                catch (OperationCanceledException)
                {
                    // Since this is a debounce search, cancellation is expected when the user keeps typing
                }
            }
        }

		/// <summary>
		/// Only empties the search text; no load is started here.
		/// </summary>
		private void TxtLiveCancelSearch_Click()
		{
			baseToolbar.TxtLiveSearch.Text = string.Empty;
		}

		/// <summary>
		/// Closes the form; OnFormClosing then cancels pending work.
		/// </summary>
		private void FrmWarehouseCardex_ExitClicked(object? sender, EventArgs e)
		{
			Close();
        }

        /// <summary>
        /// Callback from the start date picker; the text is written first so the reload reads the
        /// new range.
        /// </summary>
        private void FromDate(string? date)
        {
            baseToolbar.TxtFromDate.Text = date;
            EventHandlerExtensions.RunSafe(() => LoadDataAsync(warehouseId, productId, baseToolbar.TxtFromDate.Text, baseToolbar.TxtToDate.Text, baseToolbar.TxtLiveSearch.Text), null!);
        }

        /// <summary>
        /// Callback from the end date picker; the text is written first so the reload reads the new
        /// range.
        /// </summary>
        private void ToDate(string? date)
        {
            baseToolbar.TxtToDate.Text = date;
            EventHandlerExtensions.RunSafe(() => LoadDataAsync(warehouseId, productId, baseToolbar.TxtFromDate.Text, baseToolbar.TxtToDate.Text, baseToolbar.TxtLiveSearch.Text), null!);
        }

        #endregion

        #region Resource Management

        /// <summary>
        /// In-flight loads and a pending search wait are cancelled and their sources dropped; with
        /// searchCancellationToken null, a load still finishing no longer owns the UI and leaves
        /// the grid and marquee alone. Exceptions here are swallowed so base closing always runs.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                searchCancellationToken?.Cancel();
                searchCancellationToken?.Dispose();
                searchCancellationToken = null;
                dateChangeCancellationToken?.Cancel();
                dateChangeCancellationToken?.Dispose();
                dateChangeCancellationToken = null;
            }
            catch { }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Disposes the components container; the grid and toolbar are child controls and are
        /// disposed with the form by base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer

        /// <summary>
        /// Designer layout: the toolbar, added last, is docked first and takes the top strip, and
        /// the grid fills the rest. Some grid settings here, such as AllowUserToOrderColumns, are
        /// overwritten by SetupDataGridView on Load.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeadersStyle = new DataGridViewCellStyle();
            dgvMain = new DataGridViewTotals();
            baseToolbar = new BaseToolbar();
            ((ISupportInitialize)dgvMain).BeginInit();
            SuspendLayout();
            // 
            // dgvMain
            // 
            dgvMain.AllowUserToAddRows = false;
            dgvMain.AllowUserToOrderColumns = true;
            dgvMain.BackgroundColor = Color.FromArgb(127, 179, 201);
            dgvMain.BorderStyle = BorderStyle.None;
            columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            columnHeadersStyle.BackColor = Color.FromArgb(32, 81, 90);
            columnHeadersStyle.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            columnHeadersStyle.ForeColor = Color.White;
            columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = DataGridViewTriState.True;
            dgvMain.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            dgvMain.ColumnHeadersHeight = 32;
            dgvMain.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = Color.FromArgb(232, 240, 242);
            defaultCellStyle.Font = new Font("Tahoma", 9.5F);
            defaultCellStyle.ForeColor = Color.FromArgb(26, 46, 53);
            defaultCellStyle.SelectionBackColor = Color.SteelBlue;
            defaultCellStyle.SelectionForeColor = Color.White;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            dgvMain.DefaultCellStyle = defaultCellStyle;
            dgvMain.Dock = DockStyle.Fill;
            dgvMain.EnableHeadersVisualStyles = false;
            dgvMain.Font = new Font("Tahoma", 9.5F);
            dgvMain.Location = new Point(0, 31);
            dgvMain.Name = "dgvMain";
            dgvMain.RightToLeft = RightToLeft.Yes;
            rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeadersStyle.BackColor = Color.FromArgb(32, 81, 90);
            rowHeadersStyle.Font = new Font("Tahoma", 9.5F);
            rowHeadersStyle.ForeColor = Color.White;
            rowHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeadersStyle.WrapMode = DataGridViewTriState.True;
            dgvMain.RowHeadersDefaultCellStyle = rowHeadersStyle;
            dgvMain.RowHeadersWidth = 20;
            dgvMain.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgvMain.Size = new Size(884, 430);
            dgvMain.TabIndex = 13;
            dgvMain.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            dgvMain.TotalRowFont = new Font("Tahoma", 9.5F);
            dgvMain.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            dgvMain.TotalRowHeight = 25;
            // 
            // baseToolbar
            // 
            baseToolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            baseToolbar.BackColor = Color.FromArgb(232, 240, 242);
            baseToolbar.Dock = DockStyle.Top;
            baseToolbar.Font = new Font("Tahoma", 9.5F);
            baseToolbar.ForeColor = Color.FromArgb(26, 46, 53);
            baseToolbar.Location = new Point(0, 0);
            baseToolbar.Margin = new Padding(0);
            baseToolbar.MinimumSize = new Size(300, 24);
            baseToolbar.Name = "baseToolbar";
            baseToolbar.RightToLeft = RightToLeft.Yes;
            baseToolbar.Size = new Size(884, 31);
            baseToolbar.TabIndex = 15;
            // 
            // FrmWarehouseCardex
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(884, 461);
            Controls.Add(dgvMain);
            Controls.Add(baseToolbar);
            MinimumFormSize = new Size(900, 500);
            MinimumSize = new Size(900, 500);
            Name = "FrmWarehouseCardex";
            Text = "کاردکس انبار";
            ((ISupportInitialize)dgvMain).EndInit();
            ResumeLayout(false);
        }

        #endregion
	}
}
