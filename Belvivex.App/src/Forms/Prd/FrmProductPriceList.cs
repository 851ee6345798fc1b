/*
 * Shows and edits product prices in a grid with one row for each product, active price type and
 * unit, where the unit is the product's base unit or one of its unit conversions. LoadAsync
 * queries products with their active prices and conversions, flattens them into a DataTable,
 * filters that table by the toolbar's live search text when there is any, and binds it. The
 * product selector, the price-type selector and the search box all reload through LoadAsync and
 * share the two selected-id fields. Editing a base-unit price fills in the conversion rows from
 * their rates. SaveAsync upserts every priced row by product, price type and unit, and DeleteAsync
 * removes the stored price records behind the selected rows.
 */
using System.ComponentModel;
using System.Data;
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Prd;

/// <summary>
/// Each operation creates and disposes its own short-lived DBContext from the injected factory; no
/// context is held for the form's lifetime.
/// </summary>
public class FrmProductPriceList : BaseForm
{
    /// <summary>
    /// Each value is used as the DataTable column name, the grid column Name and its
    /// DataPropertyName at once, so binding depends on these three uses staying identical.
    /// </summary>
    private const string ColOrdinal = "Ordinal";
    private const string ColInsertionDate = "InsertionDate";
    private const string ColPriceTypeName = "PriceTypeName";
    private const string ColPriceTypeId = "PriceTypeId";
    private const string ColProductName = "ProductName";
    private const string ColUnitName = "UnitName";
    private const string ColCode = "Code";
    private const string ColConversionRate = "UnitPriceConversion";
    private const string ColPrice = "PriceTypeConversion";
    private const string ColStartDate = "StartDate";
    private const string ColEndDate = "EndDate";
    private const string ColIsActive = "IsActive";
    /// <summary>
    /// The four id columns are never shown. PriceId and PriceRecordId both hold the same
    /// ProductPrices id. ProductId ties a row to its sibling rows. ConversionId is DBNull on
    /// base-unit rows and holds the ProductUnitConversions id on the others.
    /// </summary>
    private const string ColPriceId = "PriceId";
    private const string ColProductId = "ProductId";
    private const string ColConversionId = "conversionId";
    private const string ColPriceRecordId = "PriceRecordId";

    /// <summary>
    /// These are the current product and price-type filters, and null means no filter. Every reload
    /// path passes them to LoadAsync so that the search box and both selectors combine.
    /// </summary>
    private long? _selectedProductId;
    private long? _selectedPriceTypeId;

    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    /// <summary>
    /// _loadCts belongs to the LoadAsync call in flight, and _debounceCts to the pending search
    /// delay. Both are cancelled and nulled when the form closes.
    /// </summary>
    private CancellationTokenSource? _loadCts;
    private CancellationTokenSource? _debounceCts;
    /// <summary>
    /// _suspendTextChanged is set while code clears the search box, so DebounceSearchAsync ignores
    /// that change. _allChecked is the state the IsActive header click last wrote to every row, and
    /// it starts false.
    /// </summary>
    private bool _suspendTextChanged;
    private bool _allChecked;

    private IContainer? components;
    private DataGridViewTotals DataGridView = null!;
    private Panel pnlSelectors = null!;
    private TextBox productSelector = null!;
    private Button btnSelectProduct = null!;
    private Button btnClearProduct = null!;
    private ToolTip toolTip = null!;
    private Panel pnlTop = null!;
    private BaseToolbar toolbar = null!;
    private Button btnClearPriceType = null!;
    private TextBox priceTypeSelector = null!;
    private Button btnSelectPriceType = null!;

    #region ===== Initialization =====

    public FrmProductPriceList(IDbContextFactory<DBContext> dbContextFactory)
    {
        InitializeComponent();

        _dbContextFactory = dbContextFactory; 

        // CellEndEdit is detached again in OnFormClosing. The header-click handler is attached in
        // ConfigureGrid instead.
        DataGridView.CellEndEdit += DataGridView_CellEndEdit;

        // Toolbar events, permissions and the date-header painting are set up through
        // RunWithHiddenLoading. The grid columns and the first data load wait for the Load event.
        ControlExtensions.RunWithHiddenLoading(this, () => InitializeAsync(), "خطا در آماده‌سازی فرم");
        Load += FrmProductPriceList_Load;
    }

    private void FrmProductPriceList_Load(object? sender, EventArgs e)
    {
        try
        {
            // Columns are built before the first load because AutoGenerateColumns is turned off
            // there, so the DataTable binds only through each column's DataPropertyName.
            ConfigureGrid();
            EventHandlerExtensions.RunSafe(() => LoadAsync(), "خطا در بارگذاری قیمت‌ها");
        }
        catch (Exception ex)
        {
            // This catch covers errors from building the grid. LoadAsync catches its own errors
            // inside its try block.
            AppLogger.LogError(ex);
            if (!IsDisposed)
                CustomMessageBox.Show("خطا در بارگذاری فرم:\n" + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private async Task InitializeAsync()
    {
        // The toolbar is awaited first, so ApplyPermissions runs after AutoHideUnusedButtonsAsync
        // and its visibility settings for the four guarded buttons are the last ones written.
        await SetupToolbarAsync();
        ApplyPermissions();
        ConfigureDateHeaders();
    }

    private async Task SetupToolbarAsync()
    {
        // Async actions go through RunSafe with a caption for its error message. The exports and
        // exit are plain synchronous calls, and the two exports catch their own errors.
        toolbar.DeleteClicked += (s, e) => EventHandlerExtensions.RunSafe(() => DeleteAsync(), "خطا در حذف قیمت‌ها");
        toolbar.SaveClicked += (s, e) => EventHandlerExtensions.RunSafe(() => SaveWithLockAsync(), "خطا در ذخیره قیمت‌ها");
        toolbar.RefreshClicked += (s, e) => EventHandlerExtensions.RunSafe(() => RefreshAsync(), "خطا در بروزرسانی لیست");
        toolbar.ToPDFClicked += (s, e) => ExportToPdf();
        toolbar.ToExcelClicked += (s, e) => ExportToExcel();
        // Every change in the live search box goes to DebounceSearchAsync, which collapses a burst
        // of changes into one reload.
        toolbar.LiveSearchChanged += (s, e) => EventHandlerExtensions.RunSafe(() => DebounceSearchAsync(), "خطا در جستجو");
        toolbar.CancelSearchClicked += (s, e) => EventHandlerExtensions.RunSafe(() => CancelSearchAsync(), "خطا در لغو جستجو");
        toolbar.ExitClicked += (s, e) => CloseForm();

        await toolbar.AutoHideUnusedButtonsAsync();
    }

    #endregion

    #region ===== Loading & Permissions =====

    /// <summary>
    /// A button whose permission check fails is hidden, not disabled. Refresh, search and exit are
    /// not guarded here.
    /// </summary>
    private void ApplyPermissions()
    {
        toolbar.BtnDelete.Visible = PermissionService.Check("ProductPriceList.Delete");
        toolbar.BtnSave.Visible = PermissionService.Check("ProductPriceList.Edit");
        toolbar.BtnToExcel.Visible = PermissionService.Check("ProductPriceList.ExportExcel");
        toolbar.BtnToPDF.Visible = PermissionService.Check("ProductPriceList.ExportPdf");
    }

    private void ConfigureGrid()
    {
        // The id columns are registered as permanently hidden on the grid control and also get
        // zero width below. PriceTypeId is hidden only through its zero width.
        DataGridView.PermanentlyHiddenColumns.AddRange(new[] { ColPriceId, ColProductId, ColConversionId, ColPriceRecordId });
        DataGridView.ShowTotals = false;
        // Clearing first makes the tuple list below the whole column set, with its order as the
        // display order.
        DataGridView.Columns.Clear();
        DataGridView.AutoGenerateColumns = false;
        DataGridView.AllowUserToAddRows = false;
        DataGridView.ReadOnly = false;
        DataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

        // Each tuple gives name, header, width, format, alignment and read-only flag, and a width
        // of 0 makes the column invisible. Only the price, the two dates and IsActive are
        // editable. The loop discards the alignment element; centering comes from the name check
        // further down.
        var columns = new (string Name, string Header, int Width, string Format, string Alignment, bool ReadOnly)[]
        {
            (ColOrdinal, "ترتیب", 50, "G", "", true),
            (ColInsertionDate, "تاریخ درج", 90, "d", "", true),
            (ColPriceTypeName, "نوع قیمت", 90, "d", "", true),
            (ColPriceTypeId, "", 0, "0", "", true),
            (ColCode, "کد محصول", 120, "d", "", true),
            (ColProductName, "محصول", 200, "d", "", true),
            (ColUnitName, "نام واحد", 120, "d", "", true),
            (ColConversionRate, "ضریب تبدیل", 90, "N0", "Center", true),
            (ColPrice, "قیمت محاسباتی", 100, "N0", "Center", false),
            (ColStartDate, "تاریخ شروع", 90, "d", "", false),
            (ColEndDate, "تاریخ پایان", 90, "d", "", false),
            (ColIsActive, "فعال", 60, "chk", "", false),
            (ColPriceId, ColPriceId, 0, "0", "", true),
            (ColProductId, ColProductId, 0, "0", "", true),
            (ColConversionId, ColConversionId, 0, "0", "", true),
            (ColPriceRecordId, ColPriceRecordId, 0, "0", "", true),
        };

        foreach (var (Name, Header, Width, Format, _, ReadOnly) in columns)
        {
            // IsActive is the only column built as a check box, and that branch never applies the
            // Format value.
            if (Name == ColIsActive)
            {
                var chkCol = new DataGridViewCheckBoxColumn
                {
                    Name = Name,
                    HeaderText = Header,
                    Width = Width,
                    DataPropertyName = Name,
                    Visible = Width > 0,
                    ReadOnly = ReadOnly
                };
                DataGridView.Columns.Add(chkCol);
            }
            else
            {
                var textCol = new DataGridViewTextBoxColumn
                {
                    Name = Name,
                    HeaderText = Header,
                    Width = Math.Max(Width, 5), // a hidden (0) column at the grid's minimum width
                    DataPropertyName = Name,
                    Visible = Width > 0,
                    ReadOnly = ReadOnly
                };
                
                if (!string.IsNullOrEmpty(Format))
                    textCol.DefaultCellStyle = new DataGridViewCellStyle { Format = Format };

                // Ordinal, insertion date, code and conversion rate are centered. The other text
                // columns keep the grid's default cell alignment.
                if (Name == ColOrdinal || Name == ColInsertionDate || Name == ColCode || Name == ColConversionRate)
                    textCol.DefaultCellStyle!.Alignment = DataGridViewContentAlignment.MiddleCenter;

                DataGridView.Columns.Add(textCol);
            }
        }

        // Digit grouping is applied to the price column only; the conversion rate relies on its N0
        // format.
        DataGridViewThreeDigitFormatter.EnableThreeDigitGrouping(DataGridView, new[] { ColPrice });

        // The IsActive header is used as the check-all toggle, so sorting on it is turned off to
        // stop a header click from also reordering rows.
        var autoCol = DataGridView.Columns[ColIsActive];
        if (autoCol != null) autoCol.SortMode = DataGridViewColumnSortMode.NotSortable;

        DataGridView.ColumnHeaderMouseClick += DataGridView_ColumnHeaderMouseClick;
    }

    #endregion

    #region ===== Form Event Overrides & Selectors =====

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        try
        {
            // Handlers are detached and both token sources cancelled, so a running load or a
            // pending search stops at its next token check. Any failure here is swallowed so that
            // base.OnFormClosing always runs.
            DataGridView.CellEndEdit -= DataGridView_CellEndEdit;
            DataGridView.ColumnHeaderMouseClick -= DataGridView_ColumnHeaderMouseClick;

            _loadCts?.Cancel(); 
            _loadCts?.Dispose(); 
            // Once _loadCts is null, the running LoadAsync no longer owns it, and its finally
            // block skips re-enabling the grid.
            _loadCts = null;

            _debounceCts?.Cancel(); 
            _debounceCts?.Dispose(); 
            _debounceCts = null;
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

    #endregion

    #region ===== Data Loading =====
    /// <summary>
    /// Builds the whole price table in memory and binds it. A null searchText falls back to the
    /// live search box, and a null productId or priceTypeId means no filter. Cancellation is
    /// cooperative: each stage and each loop iteration checks the token, and a cancelled run ends
    /// silently in the OperationCanceledException catch.
    /// </summary>
    private async Task LoadAsync(string? searchText = null, long? productId = null, long? priceTypeId = null)
    {
        // Cancel any previously running load operation
        _loadCts?.Cancel();
        // Each call creates its own source and publishes it in _loadCts. Example: load A is
        // running when the user types, so load B cancels A's token and replaces _loadCts. A throws
        // at its next check, and its finally sees that it no longer owns _loadCts, so only B
        // re-enables the grid and hides the progress bar.
        var cts = new CancellationTokenSource();
        _loadCts = cts;
        var token = cts.Token;

        // Capture live search text if not explicitly provided
        searchText ??= toolbar.TxtLiveSearch.Text;

        // Safely disable grid
        if (!IsDisposed) 
        { 
            // Unbinding during the load keeps the user from editing rows that are about to be
            // replaced. Meanwhile SaveAsync finds no DataTable and returns, and the exports see a
            // disabled grid and return.
            DataGridView.Enabled = false; 
            DataGridView.DataSource = null; 
        }
        FrmMain.ShowMarqueeProgress(true, "در حال بارگذاری دیتا از سرور...");
        await Task.Yield(); // Unfreeze UI thread to paint progress instantly

        try
        {
            token.ThrowIfCancellationRequested();

            await using var db = await _dbContextFactory.CreateDbContextAsync(token);

            FrmMain.SetProgressStatus("در حال واکشی اطلاعات محصولات و واحد شمارش...");

            // One query brings each product with its base unit name, its active prices for any
            // price type and unit, and its unit conversions with their unit names. The productId
            // filter runs in the database, and the price-type filter is applied in the separate
            // query below.
            var productsData = await db.Products
                .Where(p => !productId.HasValue || p.Id == productId.Value)
                .Select(p => new
                {
                    p.Id,
                    p.Code,
                    p.Name,
                    p.InsertServerDateTime,
                    p.SortIndex,
                    p.UnitId,
                    UnitName = p.Unit.Name,
                    ProductPrices = db.ProductPrices.Where(pp => pp.ProductId == p.Id && pp.IsActive).Select(pp => new
                    {
                        pp.PriceTypeId,
                        pp.UnitId,
                        pp.Price,
                        pp.StartDate,
                        pp.EndDate,
                        pp.IsActive,
                        pp.Id
                    }).ToList(),
                    Conversions = p.ProductUnitConversions.Select(puc => new
                    {
                        puc.Id,
                        puc.UnitId,
                        puc.ConversionRate,
                        UnitName = puc.Unit.Name
                    }).ToList()
                })
                .AsNoTracking()
                .ToListAsync(token);

            token.ThrowIfCancellationRequested();

            // Awaited steps can finish after the form has closed, so IsDisposed is checked before
            // controls are touched.
            if (IsDisposed) return;

            FrmMain.SetProgressStatus("در حال مرتب‌سازی محصولات...");

            // Products are ordered on the client by Code using DashSeparatedNumberComparer; the
            // query itself applies no order.
            var sortedProducts = productsData
                .OrderBy(p => p.Code, new DashSeparatedNumberComparer())
                .ToList();

            token.ThrowIfCancellationRequested();

            FrmMain.SetProgressStatus("در حال آنالیز عناوین قیمت‌گذاری...");

            // Only active price types are listed, or only the selected one. Each price type
            // becomes a block of rows for every product even where no price exists yet, so a
            // missing price shows as an empty cell to fill in.
            var priceTypes = await db.PriceTypes
                .Where(pt => pt.IsActive && (!priceTypeId.HasValue || pt.Id == priceTypeId.Value))
                .Select(pt => new
                {
                    pt.Id,
                    pt.Name
                })
                .AsNoTracking()
                .ToListAsync(token);

            token.ThrowIfCancellationRequested();

            if (IsDisposed) return;

            // When no active price type matches, the grid stays empty, and the finally block still
            // re-enables it.
            if (!priceTypes.Any()) 
            { 
                DataGridView.DataSource = null; 
                return; 
            }

            FrmMain.SetProgressStatus("در حال ترسیم جدول قیمت‌های عمودی...");

            // The column order here must match the argument order of the Rows.Add calls below,
            // because those calls pass their values by position.
            var dt = new DataTable();
            dt.Columns.Add(ColOrdinal, typeof(int));
            dt.Columns.Add(ColInsertionDate, typeof(string));
            dt.Columns.Add(ColPriceTypeName, typeof(string));
            dt.Columns.Add(ColPriceTypeId, typeof(long));
            dt.Columns.Add(ColProductName, typeof(string));
            dt.Columns.Add(ColUnitName, typeof(string));
            dt.Columns.Add(ColCode, typeof(string));
            dt.Columns.Add(ColConversionRate, typeof(decimal));
            dt.Columns.Add(ColPrice, typeof(decimal));
            dt.Columns.Add(ColStartDate, typeof(string));
            dt.Columns.Add(ColEndDate, typeof(string));
            dt.Columns.Add(ColIsActive, typeof(bool));
            dt.Columns.Add(ColPriceId, typeof(long));
            dt.Columns.Add(ColProductId, typeof(long));
            dt.Columns.Add(ColConversionId, typeof(long));
            dt.Columns.Add(ColPriceRecordId, typeof(long));

            // Rows are produced product by product, then price type by price type, with the
            // base-unit row first and one row per conversion after it. Example: 2 price types, one
            // product with 2 conversions and one product with none give 2×3 + 2×1 = 8 rows,
            // numbered 1 to 8.
            var rowNumber = 1;

            foreach (var p in sortedProducts)
            {
                token.ThrowIfCancellationRequested();

                foreach (var pt in priceTypes)
                {
                    token.ThrowIfCancellationRequested();

                    // The base-unit row takes the first active price whose price type and unit
                    // match the product's own unit. When none exists, the price, ids and dates
                    // stay empty and IsActive shows false.
                    var priceRecord = p.ProductPrices.FirstOrDefault(pp => pp.PriceTypeId == pt.Id && pp.UnitId == p.UnitId);

                    // ConversionId stays DBNull on this row, which is how CellEndEdit and
                    // GetUnitIdForPriceRowAsync recognise a base-unit row. A date equal to
                    // DateTime.MinValue is shown as blank.
                    dt.Rows.Add(
                        rowNumber++,
                        DateTimeHelper.ToPersianDate(p.InsertServerDateTime),
                        pt.Name,
                        pt.Id,
                        p.Name,
                        p.UnitName,
                        p.Code,
                        1m, // Base Unit Multiplier is always 1
                        (object?)priceRecord?.Price ?? DBNull.Value,
                        priceRecord?.StartDate is { } startDt && startDt > DateTime.MinValue
                            ? DateTimeHelper.ToPersianDate(startDt)
                            : "",
                        priceRecord?.EndDate is { } endDt && endDt > DateTime.MinValue
                            ? DateTimeHelper.ToPersianDate(endDt)
                            : "",
                        priceRecord?.IsActive ?? false,
                        (object?)priceRecord?.Id ?? DBNull.Value,
                        p.Id,
                        DBNull.Value,
                        (object?)priceRecord?.Id ?? DBNull.Value
                    );

                    // Conversion rows reuse the product's name, code and insertion date. They
                    // carry the conversion's unit name, rate and id, and look up the price stored
                    // for that conversion's unit.
                    foreach (var conv in p.Conversions)
                    {
                        token.ThrowIfCancellationRequested();
                        var convPriceRecord = p.ProductPrices.FirstOrDefault(pp => pp.PriceTypeId == pt.Id && pp.UnitId == conv.UnitId);

                        dt.Rows.Add(
                            rowNumber++,
                            DateTimeHelper.ToPersianDate(p.InsertServerDateTime),
                            pt.Name,
                            pt.Id,
                            p.Name,
                            conv.UnitName,
                            p.Code,
                            conv.ConversionRate,
                            (object?)convPriceRecord?.Price ?? DBNull.Value,
                            convPriceRecord?.StartDate is { } startDt2 && startDt2 > DateTime.MinValue
                                ? DateTimeHelper.ToPersianDate(startDt2)
                                : "",
                            convPriceRecord?.EndDate is { } endDt2 && endDt2 > DateTime.MinValue
                                ? DateTimeHelper.ToPersianDate(endDt2)
                                : "",
                            convPriceRecord?.IsActive ?? false,
                            (object?)convPriceRecord?.Id ?? DBNull.Value,
                            p.Id,
                            conv.Id,
                            (object?)convPriceRecord?.Id ?? DBNull.Value
                        );
                    }
                }
            }

            token.ThrowIfCancellationRequested();

            // Search runs on the finished table, not in the database. A row stays if the text
            // appears, ignoring case, in its product name, code, unit name or price type name.
            // Because a product's rows share name and code, a match on either keeps that product's
            // whole block.
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                FrmMain.SetProgressStatus("در حال فیلتر کردن نتایج جستجوی قیمت‌ها...");

                var filteredRows = dt.AsEnumerable().Where(r =>
                    (r.Field<string>(ColProductName)?.Contains(searchText!, StringComparison.OrdinalIgnoreCase) ?? false) ||
                    (r.Field<string>(ColCode)?.Contains(searchText!, StringComparison.OrdinalIgnoreCase) ?? false) ||
                    (r.Field<string>(ColUnitName)?.Contains(searchText!, StringComparison.OrdinalIgnoreCase) ?? false) ||
                    (r.Field<string>(ColPriceTypeName)?.Contains(searchText!, StringComparison.OrdinalIgnoreCase) ?? false)
                );

                // Clone copies only the schema, and the matching rows are then imported into the
                // empty copy.
                var filteredTable = dt.Clone();

                foreach (var row in filteredRows)
                {
                    token.ThrowIfCancellationRequested();
                    filteredTable.ImportRow(row);
                }

                // Re-align the Ordinal sequence numbers cleanly after filtering 
                for (int i = 0; i < filteredTable.Rows.Count; i++)
                {
                    // The token is checked every 100 rows instead of on every row.
                    if (i % 100 == 0) token.ThrowIfCancellationRequested();
                    filteredTable.Rows[i][ColOrdinal] = i + 1;
                }

                // After rebinding to the filtered copy, SaveAsync and DeleteAsync work only on the
                // visible rows.
                dt = filteredTable;
            }

            token.ThrowIfCancellationRequested();

            if (!IsDisposed)
            {
                FrmMain.SetProgressStatus("در حال نهایی‌سازی چیدمان جدول...");
                DataGridView.DataSource = dt;
                // Alternating row colors are applied after binding. ClearSelection leaves nothing
                // selected, so DeleteAsync first asks the user to select a row.
                ThemeManager.SetupAlternatingRows(DataGridView, CurrentTheme);
                DataGridView.ClearSelection();
            }
        }
        catch (OperationCanceledException) { } // Ignored smoothly on slice changes or user interrupt
        catch (Exception ex)
        {
            // Errors other than cancellation are always logged, and shown only while the form
            // still exists.
            if (!IsDisposed)
                CustomMessageBox.Show($"{"F9qJRoqn"}{ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            AppLogger.LogError(ex);
        }
        finally
        {
            // Release the UI only if this call still owns the active token source
            if (ReferenceEquals(_loadCts, cts))
            {
                _loadCts = null;
                if (!IsDisposed) 
                {
                    DataGridView.Enabled = true;
                }
                FrmMain.ShowMarqueeProgress(false, string.Empty); 
            }
            
            // The call that created the source disposes it, whether or not it still owns _loadCts.
            cts.Dispose();
        }
    }
    #endregion

    #region Settings 
    /// <summary>
    /// Custom-paint event to render a calendar icon inside date column headers; clicking such a header picks a date for the whole column.
    /// </summary>
    private void ConfigureDateHeaders()
    {
        string[] columnsToStyle = { ColStartDate, ColEndDate };

        // The header text, the right alignment and the 24x24 image in the header Tag are applied
        // only to columns that exist when this loop runs. The handlers below look columns up by
        // name when each event fires.
        foreach (DataGridViewColumn col in DataGridView.Columns)
        {
            if (col.Name == ColStartDate)
                col.HeaderText = "تاریخ شروع";
            else if (col.Name == ColEndDate)
                col.HeaderText = "تاریخ انقضا";

            if (columnsToStyle.Contains(col.Name))
            {
                // Right-aligning the header text puts it at the opposite edge from the icon drawn
                // at the left.
                col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                col.HeaderCell.Tag = Belvivex.App.Properties.Resources.Calendar24x24;
            }
        }

        // Only the header cells (row -1) of the two date columns are custom drawn: background and
        // text first, then a 16x16 icon 4 pixels from the left edge. Example: a 32-pixel header
        // puts the icon at Top + (32 − 16) / 2 = Top + 8. Setting Handled to true stops the grid
        // from painting over it.
        DataGridView.CellPainting += (s, e) =>
        {
            if (e.RowIndex == -1 && e.ColumnIndex >= 0)
            {
                string colName = DataGridView.Columns[e.ColumnIndex].Name;
                if (columnsToStyle.Contains(colName))
                {
                    // Paint base header standard background & text
                    e.PaintBackground(e.CellBounds, true);
                    e.PaintContent(e.CellBounds);

                    // Paint the calendar icon at the left edge, vertically centered
                    int iconX = e.CellBounds.Left + 4;
                    int iconY = e.CellBounds.Top + (e.CellBounds.Height - 16) / 2;
                    e.Graphics?.DrawImage(Belvivex.App.Properties.Resources.Calendar16x16, iconX, iconY, 16, 16);
                    
                    e.Handled = true;
                }
            }
        };
        // Any mouse click on a date column header opens the date picker. The chosen string is
        // written as it is into that column for every row, replacing each row's own date.
        DataGridView.MouseClick += (s, e) => {
            var hitTest = DataGridView.HitTest(e.X, e.Y);
            if (hitTest.Type != DataGridViewHitTestType.ColumnHeader) return;
            if (hitTest.ColumnIndex < 0 || hitTest.ColumnIndex >= DataGridView.Columns.Count) return;

            var column = DataGridView.Columns[hitTest.ColumnIndex];
            if (column == null || !columnsToStyle.Contains(column.Name)) return;

            using var picker = new FrmPersianDatePicker();
            if (picker.ShowDialog() != DialogResult.OK) return;

            string selectedDate = picker.SelectedDate;
            // Cancelling the dialog or getting a blank date leaves the column untouched.
            if (string.IsNullOrWhiteSpace(selectedDate)) return;

            // Assign the chosen shamsi date to the entire column, skipping the blank add row
            foreach (DataGridViewRow row in DataGridView.Rows)
            {
                if (!row.IsNewRow)
                {
                    // Writing through the cells updates the bound DataTable, so SaveAsync later
                    // converts these strings with ToGregorianDate.
                    row.Cells[column.Name].Value = selectedDate;
                }
            }
        };
    }

    #endregion 

    /// <summary>
    /// Synchronizes linked unit price conversions immediately as a user modifies the base unit price (اصل قیمت واحد).
    /// </summary>
    private void DataGridView_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
    {
        try
        {
            // Only a finished edit in the price column is handled. The new value is parsed from
            // its text, and an empty or unparsable value leaves the other rows unchanged.
            if (e.ColumnIndex < 0 || e.RowIndex < 0) return;
            if (DataGridView.Columns[e.ColumnIndex].Name != ColPrice) return;

            var row = DataGridView.Rows[e.RowIndex];
            if (!DataGridView.Columns.Contains(ColPrice)) return;
            if (!DataGridView.Columns.Contains(ColProductId)) return;
            if (!DataGridView.Columns.Contains(ColPriceTypeId)) return;
            if (!DataGridView.Columns.Contains(ColConversionId)) return;
            if (!DataGridView.Columns.Contains(ColConversionRate)) return;

            var newPriceObj = row.Cells[ColPrice].Value;
            if (newPriceObj == null || newPriceObj == DBNull.Value) return;

            if (!decimal.TryParse(newPriceObj.ToString(), out decimal basePrice)) return;

            // Propagation starts only from a base-unit row, where ConversionId is empty; editing a
            // conversion row changes that row alone. Sibling rows are matched by comparing product
            // and price-type ids as strings, and each one gets the base price × its rate. Example:
            // a base price of 10000 and a rate of 12 set that row to 120000, replacing any price
            // typed there before.
            var rowUnitId = row.Cells[ColConversionId].Value;
            if (rowUnitId == DBNull.Value || rowUnitId == null) 
            {
                var rowProductId = row.Cells[ColProductId].Value;
                var rowPriceTypeId = row.Cells[ColPriceTypeId].Value;

                foreach (DataGridViewRow r in DataGridView.Rows)
                {
                    if (r.IsNewRow) continue;
                    if (r.Cells[ColProductId].Value?.ToString() == (rowProductId?.ToString()) && 
                        r.Cells[ColPriceTypeId].Value?.ToString() == (rowPriceTypeId?.ToString()) && 
                        r.Cells[ColConversionId].Value != DBNull.Value && 
                        r.Cells[ColConversionId].Value != null)
                    {
                        var ratioObj = r.Cells[ColConversionRate].Value;
                        if (ratioObj != null && ratioObj != DBNull.Value && decimal.TryParse(ratioObj.ToString(), out decimal ratio))
                        {
                            r.Cells[ColPrice].Value = basePrice * ratio;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Failures are only logged, and the edited value stays in the grid.
            AppLogger.LogError(ex, "خطا در همگام‌سازی خودکار تبدیل قیمت‌ها در سلول");
        }
    }

    private async Task SaveWithLockAsync()
    {
        await ButtonHelper.RunFullLockAsync(toolbar.BtnSave, async () =>
        {
            await SaveAsync();
            return true;
        });
    }

    /// <summary>
    /// Upserts every row of the bound table that has a price; a row with an empty price is skipped
    /// and never clears a stored price. All changes go out in the single SaveChangesAsync at the
    /// end, so nothing is written if a row fails before that point.
    /// </summary>
    private async Task SaveAsync()
    {
        var dt = DataGridView.DataSource as DataTable;
        if (dt == null || dt.Rows.Count == 0) return;

        await using var db = await _dbContextFactory.CreateDbContextAsync();

        var currentUserId = Current.UserId;

        foreach (DataRow row in dt.Rows)
        {
            decimal? priceValue = row[ColPrice] != DBNull.Value ? Convert.ToDecimal(row[ColPrice]) : null;
            if (!priceValue.HasValue) continue;

            long productId = Convert.ToInt64(row[ColProductId]);
            long priceTypeId = Convert.ToInt64(row[ColPriceTypeId]);
            // The unit is looked up in the database for each row: the conversion's unit, or else
            // the product's base unit.
            long unitId = await GetUnitIdForPriceRowAsync(db, row);

            // The grid ordinal becomes SortIndex, so it depends on the current order and filter.
            // For example, a row numbered 3 in a filtered view is stored with SortIndex 3.
            var sortIndex = 0;
            if (row[ColOrdinal] != DBNull.Value)
                sortIndex = Convert.ToInt32(row[ColOrdinal]);

            // A blank date cell gives null. A non-blank cell holds a Persian date and is converted
            // with DateTimeHelper.ToGregorianDate.
            DateTime? startDate = null;
            if (row[ColStartDate] != DBNull.Value)
            {
                var val = row[ColStartDate]?.ToString();
                if (!string.IsNullOrWhiteSpace(val))
                    startDate = DateTimeHelper.ToGregorianDate(val);
            }

            DateTime? endDate = null;
            if (row[ColEndDate] != DBNull.Value)
            {
                var val = row[ColEndDate]?.ToString();
                if (!string.IsNullOrWhiteSpace(val))
                    endDate = DateTimeHelper.ToGregorianDate(val);
            }

            // The match uses product, price type and unit only, not IsActive, so an inactive
            // stored record with the same key is updated rather than a new one being added.
            var existing = await db.ProductPrices.FirstOrDefaultAsync(pp =>
                pp.ProductId == productId &&
                pp.PriceTypeId == priceTypeId &&
                pp.UnitId == unitId);

            if (existing != null)
            {
                // An existing record keeps its start date when the cell is blank, but a blank end
                // date clears the stored one.
                existing.Price = priceValue.Value;
                existing.SortIndex = sortIndex;
                existing.StartDate = startDate ?? existing.StartDate;
                existing.EndDate = endDate;
                existing.IsActive = Convert.ToBoolean(row[ColIsActive]);
                existing.UpdatedBy = currentUserId;
            }
            else
            {
                // A new record starts now when no start date is given, and gets a fresh UniqueId.
                // The grid is not reloaded afterwards, so these rows keep an empty PriceRecordId
                // and DeleteAsync skips them until the next load.
                db.ProductPrices.Add(new ProductPrices
                {
                    ProductId = productId,
                    PriceTypeId = priceTypeId,
                    UnitId = unitId,
                    Price = priceValue.Value,
                    SortIndex = sortIndex,
                    IsActive = Convert.ToBoolean(row[ColIsActive]),
                    StartDate = startDate ?? DateTime.Now,
                    EndDate = endDate,
                    InsertedBy = currentUserId,
                    UniqueId = Guid.NewGuid()
                });
            }
        }

        await db.SaveChangesAsync();

        if (!IsDisposed)
            CustomMessageBox.Show("ذخیره قیمت‌ها با موفقیت انجام شد.", "موفقیت", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Returns the unit that a row prices. That is the UnitId of its ProductUnitConversions record
    /// when ConversionId is set and the record is found. Otherwise it is the product's base UnitId,
    /// or 0 when the product no longer exists.
    /// </summary>
    private async Task<long> GetUnitIdForPriceRowAsync(DBContext db, DataRow row)
    {
        long? conversionId = row[ColConversionId] != DBNull.Value ? Convert.ToInt64(row[ColConversionId]) : null;

        if (conversionId.HasValue)
        {
            var conversion = await db.ProductUnitConversions.FindAsync(conversionId.Value);
            if (conversion != null)
                return conversion.UnitId;
        }

        var product = await db.Products.FindAsync(Convert.ToInt64(row[ColProductId]));
        return product?.UnitId ?? 0L;
    }


    #region ===== Export Operations =====

    private void ExportToExcel()
    {
        // The export is ignored while a load has the grid disabled.
        if (!DataGridView.Enabled) return;
        try
        {
            if (DataGridView.Rows.Count == 0) { CustomMessageBox.Show("اطلاعاتی جهت نمایش یافت نشد", "اطلاعات", MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }

            // The file is named after the current Persian date with its slashes turned into
            // underscores, so a y/m/d date gives y_m_d.xlsx. The same text is passed again as the
            // helper's third argument.
            var dateNow = DateTimeHelper.GetCurrentPersianDate().Replace('/', '_').Trim() + "";
            ExcelExportHelper.ExportToExcel(DataGridView, $"{dateNow}.xlsx", dateNow);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            if (!IsDisposed) CustomMessageBox.Show($"{"mAV9wsXP"}{ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

    }

    private void ExportToPdf()
    {
        if (!DataGridView.Enabled) return;
        try 
        { 
            // QuestPDF needs a license type before it generates a document, so one is assigned on
            // every export.
            QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Professional;
            QuestPdfExportHelper.ExportToPdf(DataGridView, "لیست قیمت‌های محصول", true); 
        }
        catch (Exception ex) 
        { 
            // Unlike the Excel export, errors here are shown but not logged.
            if (!IsDisposed) CustomMessageBox.Show($"xz606L1f{ex.Message}"); 
        }
    }

    #endregion

    #region ===== Event Handlers & Chains =====

    private void productSelector_Selected(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => SelectProductAsync(), "خطا در انتخاب محصول");
    }

    /// <summary>
    /// Loads every product for the selector and shows each as code and name. Choosing one sets the
    /// product filter and reloads; cancelling the dialog clears the filter and also reloads. The
    /// text box is filled only after the reload finishes.
    /// </summary>
    private async Task SelectProductAsync()
    {
        await using var db = await _dbContextFactory.CreateDbContextAsync();

        var products = await db.Products.ToListAsync();
        var selector = new FrmSelector<Products>(
            products,
            "textBox1",
            x => x.Code + " | " + x.Name,
            x => x.Id.ToString());

        if (await FormDialogHelper.ShowDialogAsync(selector, this) == DialogResult.OK && selector.SelectedItem is not null)
        {
            Products product = selector.SelectedItem!;
            _selectedProductId = product.Id;
            await LoadAsync(toolbar.TxtLiveSearch.Text, _selectedProductId, _selectedPriceTypeId);
            productSelector.Text = product.Name;
        }
        else
        {
            _selectedProductId = null;
            productSelector.Text = string.Empty;
            await LoadAsync(toolbar.TxtLiveSearch.Text, null, _selectedPriceTypeId);
        }
    }

    /// <summary>
    /// Clearing the product keeps the price-type filter and the search text.
    /// </summary>
    private void ClearProduct_Click(object? sender, EventArgs e)
    {
        productSelector.Text = string.Empty;
        _selectedProductId = null;
        EventHandlerExtensions.RunSafe(() => LoadAsync(toolbar.TxtLiveSearch.Text, null, _selectedPriceTypeId), "خطا در بارگذاری مجدد قیمت‌ها");
    }

    private void priceTypeSelector_Selected(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => SelectPriceTypeAsync(), "خطا در انتخاب نوع قیمت");
    }

    /// <summary>
    /// Follows the same flow as SelectProductAsync for price types, offering only active ones in
    /// SortIndex order.
    /// </summary>
    private async Task SelectPriceTypeAsync()
    {
        await using var db = await _dbContextFactory.CreateDbContextAsync();
        var priceTypes = await db.PriceTypes.Where(pt => pt.IsActive).OrderBy(pt => pt.SortIndex).ToListAsync();
        var selector = new FrmSelector<PriceTypes>(
            priceTypes,
            "textBox12",
            x => x.Name ?? string.Empty,
            x => x.Id.ToString());

        if (await FormDialogHelper.ShowDialogAsync(selector, this) == DialogResult.OK && selector.SelectedItem is not null)
        {
            PriceTypes priceType = selector.SelectedItem;
            _selectedPriceTypeId = priceType.Id;
            await LoadAsync(toolbar.TxtLiveSearch.Text, _selectedProductId, _selectedPriceTypeId);
            priceTypeSelector.Text = priceType.Name;
        }
        else
        {
            _selectedPriceTypeId = null;
            priceTypeSelector.Text = string.Empty;
            await LoadAsync(toolbar.TxtLiveSearch.Text, _selectedProductId, null);
        }
    }

    private void ClearPriceType_Click(object? sender, EventArgs e)
    {
        priceTypeSelector.Text = string.Empty;
        _selectedPriceTypeId = null;
        EventHandlerExtensions.RunSafe(() => LoadAsync(toolbar.TxtLiveSearch.Text, _selectedProductId, null), "خطا در بارگذاری مجدد قیمت‌ها");
    }

    /// <summary>
    /// Each call cancels and replaces the previous pending delay, so only the last of a quick
    /// series of changes reloads. Example: keystrokes 100 ms apart cancel each other's 300 ms wait,
    /// and the load starts 300 ms after the last keystroke. The catch swallows a cancelled delay.
    /// </summary>
    private async Task DebounceSearchAsync()
    {
        if (_suspendTextChanged) return;

        _debounceCts?.Cancel();
        _debounceCts?.Dispose();
        _debounceCts = new CancellationTokenSource();
        var token = _debounceCts.Token;

        try
        {
            await Task.Delay(300, token);
            token.ThrowIfCancellationRequested();
            await LoadAsync(toolbar.TxtLiveSearch.Text, _selectedProductId, _selectedPriceTypeId);
        }
        catch (OperationCanceledException) { }
    }

    private async Task CancelSearchAsync()
    {
        // The flag is set while the box is cleared, so a LiveSearchChanged raised during that
        // assignment returns early in DebounceSearchAsync instead of queueing a second load. Both
        // selector filters are kept.
        _suspendTextChanged = true;
        try
        {
            toolbar.TxtLiveSearch.Text = string.Empty;
        }
        finally
        {
            _suspendTextChanged = false;
        }

        await LoadAsync(toolbar.TxtLiveSearch.Text, _selectedProductId, _selectedPriceTypeId);
    }

    private async Task RefreshAsync()
    {
        // Refresh resets the search text and both selectors, then reloads once for all products
        // and all active price types.
        _suspendTextChanged = true;
        try
        {
            toolbar.TxtLiveSearch.Text = string.Empty;
            _selectedProductId = null;
            productSelector.Text = string.Empty;
            _selectedPriceTypeId = null;
            priceTypeSelector.Text = string.Empty;
        }
        finally
        {
            _suspendTextChanged = false;
        }

        await LoadAsync(toolbar.TxtLiveSearch.Text, _selectedProductId, _selectedPriceTypeId);
    }

    private void CloseForm()
    {
        Close();
    }

    /// <summary>
    /// Each click on the IsActive header flips _allChecked and writes it to every row. The first
    /// click activates all rows, the next deactivates them, and the header text then names the
    /// opposite action. AcceptChanges only resets the table's row states; SaveAsync reads every row
    /// whatever its state, so the new flags are still saved.
    /// </summary>
    private void DataGridView_ColumnHeaderMouseClick(object? sender, DataGridViewCellMouseEventArgs e)
    {
        if (e.ColumnIndex >= 0 && DataGridView.Columns[e.ColumnIndex].Name == ColIsActive)
        {
            _allChecked = !_allChecked;
            DataGridView.Columns[ColIsActive].HeaderText = _allChecked ? "غیر فعال کردن همه" : "فعال کردن همه";

            foreach (DataGridViewRow row in DataGridView.Rows)
            {
                if (!row.IsNewRow) row.Cells[ColIsActive].Value = _allChecked;
            }
            DataGridView.Refresh();

            if (DataGridView.DataSource is DataTable dt)
            {
                dt.AcceptChanges();
            }
        }
    }

    #endregion

    #region ===== Operations Handlers =====

    /// <summary>
    /// Works on the selected rows, or on the rows that own selected cells when no full row is
    /// selected; Distinct keeps a row with several selected cells only once. The confirmation
    /// counts all these rows, but only rows with a stored price record are deleted and counted
    /// afterwards.
    /// </summary>
    private async Task DeleteAsync()
    {
        if (DataGridView.SelectedRows.Count == 0 && DataGridView.SelectedCells.Count == 0)
        {
            CustomMessageBox.Show("لطفاً حداقل یک ردیف از جدول را برای حذف قیمت انتخاب کنید.", "اطلاعات", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        var rowsToDelete = new List<DataGridViewRow>();

        if (DataGridView.SelectedRows.Count > 0)
        {
            rowsToDelete.AddRange(DataGridView.SelectedRows.Cast<DataGridViewRow>());
        }
        else
        {
            var activeRows = DataGridView.SelectedCells.Cast<DataGridViewCell>()
                .Where(c => c.OwningRow is not null)
                .Select(c => c.OwningRow!)
                .Distinct();
            rowsToDelete.AddRange(activeRows);
        }

        // The No button is the default, so pressing Enter cancels.
        if (CustomMessageBox.Show($"آیا از حذف {rowsToDelete.Count} ردیف انتخاب شده اطمینان دارید؟", "تأیید حذف",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            return;

        await using var context = await _dbContextFactory.CreateDbContextAsync();

        var deletedCount = 0;
        var pricesToRemove = new List<ProductPrices>();

        foreach (var row in rowsToDelete)
        {
            if (row.IsNewRow) continue;

            var idValue = row.Cells[ColPriceRecordId].Value;
            // A row without a PriceRecordId has nothing stored and is skipped.
            if (idValue == null || idValue == DBNull.Value || Convert.ToInt64(idValue) <= 0) continue;

            var price = await context.ProductPrices.FindAsync(Convert.ToInt64(idValue));
            if (price != null)
            {
                pricesToRemove.Add(price);
                deletedCount++;
            }
        }

        if (pricesToRemove.Any())
        {
            context.ProductPrices.RemoveRange(pricesToRemove);
            await context.SaveChangesAsync();
        }

        // The local table is updated instead of being reloaded: each deleted record's DataRow is
        // removed by PriceRecordId and the remaining rows are renumbered from 1. The current
        // filter and any unsaved edits in other rows stay as they are.
        if (DataGridView.DataSource is DataTable dt)
        {
            foreach (var row in rowsToDelete)
            {
                if (row.IsNewRow) continue;
                var idValue = row.Cells[ColPriceRecordId].Value;
                if (idValue != null && idValue != DBNull.Value && Convert.ToInt64(idValue) > 0)
                {
                    var priceId = Convert.ToInt64(idValue);
                    var targetRow = dt.Rows.Cast<DataRow>().FirstOrDefault(r => r[ColPriceRecordId] != DBNull.Value && Convert.ToInt64(r[ColPriceRecordId]) == priceId);
                    if (targetRow != null) dt.Rows.Remove(targetRow);
                }
            }

            int ordinal = 1;
            foreach (DataRow r in dt.Rows) r[ColOrdinal] = ordinal++;
        }

        if (!IsDisposed)
            CustomMessageBox.Show($"{deletedCount} قیمت‌های انتخاب شده با موفقیت حذف شدند.", "موفقیت", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    #endregion

    #region ===== Designer =====

    /// <summary>
    /// Lays out a 32-pixel top panel holding the toolbar on the left and a right-anchored selector
    /// panel, with the grid filling the rest of the form in right-to-left mode. The product and the
    /// price type each get a pick button, a read-only text box and a clear button. Those buttons'
    /// Click events are wired to the selector handlers here.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle rowHeadersStyle = new DataGridViewCellStyle();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmProductPriceList));
        DataGridView = new DataGridViewTotals();
        pnlSelectors = new Panel();
        btnClearPriceType = new Button();
        priceTypeSelector = new TextBox();
        btnSelectPriceType = new Button();
        btnClearProduct = new Button();
        productSelector = new TextBox();
        btnSelectProduct = new Button();
        toolTip = new ToolTip(components);
        pnlTop = new Panel();
        toolbar = new BaseToolbar();
        ((ISupportInitialize)DataGridView).BeginInit();
        pnlSelectors.SuspendLayout();
        pnlTop.SuspendLayout();
        SuspendLayout();
        // 
        // DataGridView
        // 
        DataGridView.AllowUserToAddRows = false;
        DataGridView.AllowUserToOrderColumns = true;
        DataGridView.BackgroundColor = Color.FromArgb(127, 179, 201);
        DataGridView.BorderStyle = BorderStyle.None;
        columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        columnHeadersStyle.BackColor = Color.FromArgb(32, 81, 90);
        columnHeadersStyle.Font = new Font("Tahoma", 10F, FontStyle.Bold);
        columnHeadersStyle.ForeColor = Color.White;
        columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
        columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
        columnHeadersStyle.WrapMode = DataGridViewTriState.True;
        DataGridView.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
        DataGridView.ColumnHeadersHeight = 32;
        DataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        defaultCellStyle.BackColor = Color.FromArgb(232, 240, 242);
        defaultCellStyle.Font = new Font("Segoe UI", 9.2F);
        defaultCellStyle.ForeColor = Color.FromArgb(26, 46, 53);
        defaultCellStyle.SelectionBackColor = Color.SteelBlue;
        defaultCellStyle.SelectionForeColor = Color.White;
        defaultCellStyle.WrapMode = DataGridViewTriState.False;
        DataGridView.DefaultCellStyle = defaultCellStyle;
        DataGridView.Dock = DockStyle.Fill;
        DataGridView.EnableHeadersVisualStyles = false;
        DataGridView.Font = new Font("Segoe UI", 9.2F);
        DataGridView.Location = new Point(0, 32);
        DataGridView.Margin = new Padding(4, 3, 4, 3);
        DataGridView.Name = "DataGridView";
        DataGridView.RightToLeft = RightToLeft.Yes;
        rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        rowHeadersStyle.BackColor = Color.FromArgb(32, 81, 90);
        rowHeadersStyle.Font = new Font("Segoe UI", 9.2F);
        rowHeadersStyle.ForeColor = Color.White;
        rowHeadersStyle.SelectionBackColor = SystemColors.Highlight;
        rowHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
        rowHeadersStyle.WrapMode = DataGridViewTriState.True;
        DataGridView.RowHeadersDefaultCellStyle = rowHeadersStyle;
        DataGridView.RowHeadersWidth = 20;
        DataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        DataGridView.Size = new Size(884, 429);
        DataGridView.TabIndex = 15;
        DataGridView.TotalRowBackColor = Color.FromArgb(106, 168, 177);
        DataGridView.TotalRowFont = new Font("Segoe UI", 9.2F);
        DataGridView.TotalRowForeColor = Color.FromArgb(26, 46, 53);
        DataGridView.TotalRowHeight = 25;
        // 
        // pnlSelectors
        // 
        pnlSelectors.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        pnlSelectors.BackColor = Color.FromArgb(232, 240, 242);
        pnlSelectors.Controls.Add(btnClearPriceType);
        pnlSelectors.Controls.Add(priceTypeSelector);
        pnlSelectors.Controls.Add(btnSelectPriceType);
        pnlSelectors.Controls.Add(btnClearProduct);
        pnlSelectors.Controls.Add(productSelector);
        pnlSelectors.Controls.Add(btnSelectProduct);
        pnlSelectors.Font = new Font("Segoe UI", 9.2F);
        pnlSelectors.ForeColor = Color.FromArgb(26, 46, 53);
        pnlSelectors.Location = new Point(413, 3);
        pnlSelectors.Name = "pnlSelectors";
        pnlSelectors.Size = new Size(467, 27);
        pnlSelectors.TabIndex = 14;
        // 
        // btnClearPriceType
        // 
        btnClearPriceType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnClearPriceType.BackColor = Color.Transparent;
        btnClearPriceType.BackgroundImage = Belvivex.App.Properties.Resources.Cancel16x16;
        btnClearPriceType.BackgroundImageLayout = ImageLayout.None;
        btnClearPriceType.FlatAppearance.BorderSize = 0;
        btnClearPriceType.FlatStyle = FlatStyle.Flat;
        btnClearPriceType.Font = new Font("Segoe UI", 9.2F);
        btnClearPriceType.ForeColor = Color.FromArgb(26, 46, 53);
        btnClearPriceType.ImageAlign = ContentAlignment.TopCenter;
        btnClearPriceType.Location = new Point(14, 4);
        btnClearPriceType.Margin = new Padding(0);
        btnClearPriceType.Name = "btnClearPriceType";
        btnClearPriceType.Size = new Size(18, 18);
        btnClearPriceType.TabIndex = 27;
        btnClearPriceType.UseVisualStyleBackColor = false;
        btnClearPriceType.Click += ClearPriceType_Click;
        // 
        // priceTypeSelector
        // 
        priceTypeSelector.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        priceTypeSelector.BackColor = SystemColors.Control;
        priceTypeSelector.BorderStyle = BorderStyle.None;
        priceTypeSelector.Font = new Font("Segoe UI", 9.2F);
        priceTypeSelector.ForeColor = Color.FromArgb(26, 46, 53);
        priceTypeSelector.Location = new Point(35, 3);
        priceTypeSelector.Margin = new Padding(4, 3, 4, 3);
        priceTypeSelector.Name = "priceTypeSelector";
        priceTypeSelector.ReadOnly = true;
        priceTypeSelector.Size = new Size(95, 20);
        priceTypeSelector.TabIndex = 26;
        // 
        // btnSelectPriceType
        // 
        btnSelectPriceType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnSelectPriceType.BackColor = Color.Transparent;
        btnSelectPriceType.BackgroundImage = (Image?)resources.GetObject("btnSelectPriceType.BackgroundImage");
        btnSelectPriceType.BackgroundImageLayout = ImageLayout.None;
        btnSelectPriceType.FlatAppearance.BorderSize = 0;
        btnSelectPriceType.FlatStyle = FlatStyle.Flat;
        btnSelectPriceType.Font = new Font("Segoe UI", 9.2F);
        btnSelectPriceType.ForeColor = Color.FromArgb(26, 46, 53);
        btnSelectPriceType.Location = new Point(133, 2);
        btnSelectPriceType.Margin = new Padding(3, 0, 3, 0);
        btnSelectPriceType.Name = "btnSelectPriceType";
        btnSelectPriceType.RightToLeft = RightToLeft.No;
        btnSelectPriceType.Size = new Size(90, 26);
        btnSelectPriceType.TabIndex = 25;
        btnSelectPriceType.Text = "نوع قیمت";
        btnSelectPriceType.TextAlign = ContentAlignment.MiddleRight;
        btnSelectPriceType.UseVisualStyleBackColor = false;
        btnSelectPriceType.Click += priceTypeSelector_Selected;
        // 
        // btnClearProduct
        // 
        btnClearProduct.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnClearProduct.BackColor = Color.Transparent;
        btnClearProduct.BackgroundImage = Belvivex.App.Properties.Resources.Cancel16x16;
        btnClearProduct.BackgroundImageLayout = ImageLayout.None;
        btnClearProduct.FlatAppearance.BorderSize = 0;
        btnClearProduct.FlatStyle = FlatStyle.Flat;
        btnClearProduct.Font = new Font("Segoe UI", 9.2F);
        btnClearProduct.ForeColor = Color.FromArgb(26, 46, 53);
        btnClearProduct.ImageAlign = ContentAlignment.TopCenter;
        btnClearProduct.Location = new Point(240, 4);
        btnClearProduct.Margin = new Padding(0);
        btnClearProduct.Name = "btnClearProduct";
        btnClearProduct.Size = new Size(18, 18);
        btnClearProduct.TabIndex = 23;
        btnClearProduct.UseVisualStyleBackColor = false;
        btnClearProduct.Click += ClearProduct_Click;
        // 
        // productSelector
        // 
        productSelector.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        productSelector.BackColor = SystemColors.Control;
        productSelector.BorderStyle = BorderStyle.None;
        productSelector.Font = new Font("Segoe UI", 9.2F);
        productSelector.ForeColor = Color.FromArgb(26, 46, 53);
        productSelector.Location = new Point(261, 3);
        productSelector.Margin = new Padding(4, 3, 4, 3);
        productSelector.Name = "productSelector";
        productSelector.ReadOnly = true;
        productSelector.Size = new Size(119, 20);
        productSelector.TabIndex = 22;
        // 
        // btnSelectProduct
        // 
        btnSelectProduct.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnSelectProduct.BackColor = Color.Transparent;
        btnSelectProduct.BackgroundImage = (Image?)resources.GetObject("btnSelectProduct.BackgroundImage");
        btnSelectProduct.BackgroundImageLayout = ImageLayout.None;
        btnSelectProduct.FlatAppearance.BorderSize = 0;
        btnSelectProduct.FlatStyle = FlatStyle.Flat;
        btnSelectProduct.Font = new Font("Segoe UI", 9.2F);
        btnSelectProduct.ForeColor = Color.FromArgb(26, 46, 53);
        btnSelectProduct.Location = new Point(383, 2);
        btnSelectProduct.Margin = new Padding(3, 0, 3, 0);
        btnSelectProduct.Name = "btnSelectProduct";
        btnSelectProduct.RightToLeft = RightToLeft.No;
        btnSelectProduct.Size = new Size(80, 26);
        btnSelectProduct.TabIndex = 21;
        btnSelectProduct.Text = "محصول";
        btnSelectProduct.TextAlign = ContentAlignment.MiddleRight;
        btnSelectProduct.UseVisualStyleBackColor = false;
        btnSelectProduct.Click += productSelector_Selected;
        // 
        // pnlTop
        // 
        pnlTop.BackColor = Color.FromArgb(232, 240, 242);
        pnlTop.Controls.Add(toolbar);
        pnlTop.Controls.Add(pnlSelectors);
        pnlTop.Dock = DockStyle.Top;
        pnlTop.Font = new Font("Segoe UI", 9.2F);
        pnlTop.ForeColor = Color.FromArgb(26, 46, 53);
        pnlTop.Location = new Point(0, 0);
        pnlTop.Name = "pnlTop";
        pnlTop.Size = new Size(884, 32);
        pnlTop.TabIndex = 17;
        // 
        // toolbar
        // 
        toolbar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        toolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        toolbar.BackColor = Color.FromArgb(232, 240, 242);
        toolbar.Font = new Font("Segoe UI", 9.2F);
        toolbar.ForeColor = Color.FromArgb(26, 46, 53);
        toolbar.Location = new Point(3, 3);
        toolbar.Margin = new Padding(0);
        toolbar.MinimumSize = new Size(200, 24);
        toolbar.Name = "toolbar";
        toolbar.RightToLeft = RightToLeft.Yes;
        toolbar.Size = new Size(407, 24);
        toolbar.TabIndex = 15;
        // 
        // FrmProductPriceList
        // 
        AutoScaleDimensions = new SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;
        ClientSize = new Size(884, 461);
        Controls.Add(DataGridView);
        Controls.Add(pnlTop);
        MinimumFormSize = new Size(900, 500);
        MinimumSize = new Size(900, 500);
        Name = "FrmProductPriceList";
        Text = "لیست قیمت محصولات";
        ((ISupportInitialize)DataGridView).EndInit();
        pnlSelectors.ResumeLayout(false);
        pnlSelectors.PerformLayout();
        pnlTop.ResumeLayout(false);
        ResumeLayout(false);
    }

    #endregion

}
