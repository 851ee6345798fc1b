/*
 * Shows a modal picker that loads a warehouse's active products with their stock, average cost and
 * units, lets the user tick products into a second grid, and returns the chosen lines in
 * SelectionResults. Loading fills _allProducts once. The search box then filters that in-memory
 * list after a short delay, and a dictionary of tick states keeps ticks across refilters. Ticking
 * goes through ToggleProductSelection, which keeps _selectedProducts and the lower grid in step
 * row by row, and editing quantity or unit there recalculates unit cost, amount and remaining
 * stock. OK checks every row and closes the form only when no line is flagged and at least one
 * result exists.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.ProductPickers.Helpers;
using Belvivex.App.Modules.ProductPickers.ViewModels;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Modules.ProductPickers.Forms;

public class FrmStockProductSelector : BaseForm
{
    /// <summary>
    /// Context used by the warehouse and product queries in LoadProductsAsync; this form neither
    /// creates nor disposes it.
    /// </summary>
    private readonly DBContext _context;
    private readonly long _stockFlowTypeId;
    private readonly long _warehouseId;
    /// <summary>
    /// Every loaded product, in code order. The grid, the filter and all lookups by product id read
    /// from this list, so a product missing here is skipped by ToggleProductSelection,
    /// RecalculateSellAmount and OnOkClick.
    /// </summary>
    private List<ProductsViewModel> _allProducts = [];
    /// <summary>
    /// Replaced on each LoadProductsAsync call after the previous one is cancelled, so a reload
    /// abandons any query still running; OnFormClosing cancels it too.
    /// </summary>
    private CancellationTokenSource? _loadCancellation;
    /// <summary>
    /// Tick state per product id, kept apart from the grid rows because filtering rebuilds the
    /// rows. AddProductsGridRow reads it, so a product ticked before a search is still ticked after
    /// it.
    /// </summary>
    private readonly Dictionary<long, bool> _productCheckStates = [];
    /// <summary>
    /// Products currently in the lower grid, one entry per product id. ToggleProductSelection
    /// refuses duplicates, and each add or removal here is paired with the matching grid row.
    /// </summary>
    private readonly List<SelectedProductsViewModel> _selectedProducts = [];
    /// <summary>
    /// Token source for the pending delayed search; each keystroke cancels it, so only text that
    /// stays unchanged for 300 ms is applied.
    /// </summary>
    private CancellationTokenSource? _searchCancellation;
    private Button? btnTogglePanel;
    /// <summary>
    /// Both header strings are filled in InitializeForm before SetupSelectedrecordsGrid runs.
    /// colQty takes headerQuantity as its header text when the column is created, so setting the
    /// string later would not change the column.
    /// </summary>
    private string headerDescription = string.Empty;
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    private string headerQuantity = string.Empty;

    private IContainer? components;
    private ToolTip toolTip;
    private Panel panelSearch;
    private TextBox txtSearch;
    private SplitContainer splitContainer;
    private DataGridView dataGridViewProducts;
    private DataGridView selectedProductsGrid;
    private Panel panelButtons;
    private Button btnok;
    private Button btncancel;
    private TextBox txtInfo;
    private Button btnSearch;
    private Label lblWarning;

    /// <summary>
    /// Controls the negative-stock check: when false, rows whose remaining stock drops below zero
    /// are highlighted by RecalculateRow and reported by OnOkClick. The constructor sets it to true
    /// only for stock flow type id 1, and both checks read it at the moment they run.
    /// </summary>
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool AllowNegativeStockQuantity { get; set; }
    /// <summary>
    /// Filled only by OnOkClick, which clears it first; the caller reads it after the form closes
    /// with OK.
    /// </summary>
    public List<StockProductSelectionResult> SelectionResults { get; private set; } = [];

    public FrmStockProductSelector(IDbContextFactory<DBContext> dbContextFactory, long warehouseId, DBContext dBContext,
        long stockFlowTypeId)
    {
        // Controls must exist before anything below touches them, and the helper calls in
        // InitializeForm rely on the grids built here.
        InitializeComponent();
        _dbContextFactory = dbContextFactory;
        _context = dBContext;
        _warehouseId = warehouseId;
        _stockFlowTypeId =  stockFlowTypeId;
        // Negative results are allowed by default only for flow type id 1, the same id for which
        // RecalculateSellAmount adds quantities to stock instead of subtracting them.
        AllowNegativeStockQuantity = stockFlowTypeId == 1;
        EnableEnterKeyNavigation = false;
        EnableArrowKeyNavigation = false;
        // InitializeForm is handed to RunWithHiddenLoading with a loading message. It sets up
        // columns and events before awaiting the data load, so the grids have their named columns
        // before any row is added.
        this.RunWithHiddenLoading(InitializeForm, "جاري تحميل المواد...");
    }

    private async Task InitializeForm()
    {
        // The id is cast straight to the enum; any value other than IN takes the second string of
        // each pair below.
        var stockFlowType = (AppEnums.StockFlowType)_stockFlowTypeId;

        headerQuantity = stockFlowType == AppEnums.StockFlowType.IN ? "الواردة" : "الرصيد";
        headerDescription = stockFlowType == AppEnums.StockFlowType.IN ? "الزيادة" : "الصادر";

        Text = "مواد اذن " + headerDescription;

        StartPosition = FormStartPosition.CenterScreen;
        FormBorderStyle = FormBorderStyle.Sizable;
        // The form opens with only the products grid shown; the lower grid appears on the first
        // AddProduct call or through the toggle button.
        splitContainer.Panel2Collapsed = true;

        // The label is always shown; only its text and color depend on whether negative remaining
        // stock is allowed.
        if (AllowNegativeStockQuantity == false)
        {
            lblWarning.Text =  $"كل الحسابات المصفره الغير متاحة لم يتم ادخالها";
            lblWarning.ForeColor = Session.CurrentTheme.WarningBackColor;
            lblWarning.Visible = true;
        }
        else
        {
            lblWarning.Text = $"تم السماح بالادخال : بعض الحسابات تحتاج الى صيانة";
            lblWarning.ForeColor = Session.CurrentTheme.SuccessBackColor;
            lblWarning.Visible = true;
        }

        SetupToggleButton();
        txtSearch.TextChanged += TxtSearch_TextChanged;
        btnok.Click += OnOkClick;
        btncancel.Click += OnCancelClick;
        SetallrecordsgridProducts();
        SetupSelectedrecordsGrid();

        // The column names passed here must match those created in SetallrecordsgridProducts. The
        // three callbacks let the helper tick a product, restore the full list and confirm through
        // the same paths that mouse clicks and the OK button use.
        ProductPickerHelper.Attach(
            this,
            txtSearch,
            dataGridViewProducts,
            "colProductName",
            "colCheckSelectProduct",
            "colProductId",
            UpdateProductCheck,
            ShowAllProducts,
            ConfirmSelection);

        // Loading runs last so that BindProductsGrid finds all its columns already present.
        await LoadProductsAsync();
    }

    /// <summary>
    /// Loads the warehouse name and every active product with its stock and average cost for this
    /// warehouse, builds the view models, numbers them after ordering by code, resets all ticks to
    /// false and refills the grid. Both grids are disabled during the load and re-enabled in
    /// finally. Cancellation ends silently; any other error is shown and logged while the form is
    /// alive.
    /// </summary>
    private async Task LoadProductsAsync()
    {
        // Cancelling before replacing stops a previous load from later overwriting _allProducts
        // with an older result.
        _loadCancellation?.Cancel();
        _loadCancellation?.Dispose();
        _loadCancellation = new CancellationTokenSource();
        var token = _loadCancellation.Token;

        if (!IsDisposed)
        {
            dataGridViewProducts.Enabled = false;
            selectedProductsGrid.Enabled = false;
        }

        try
        {
            var warehouse = await _context.Warehouses
                .Where(w => w.Id == _warehouseId && w.IsActive)
                .Select(w => new { w.Id, w.Name })
                .FirstOrDefaultAsync(token);

            // A warehouse that is missing or inactive gives a placeholder name instead of stopping
            // the load.
            var warehouseName = warehouse?.Name ?? "غير محدد";
            token.ThrowIfCancellationRequested();

            // StockQuantity and AverageCost take the first inventory row for this warehouse and
            // become 0 when the product has none there, so such products show zero stock and a
            // dash for cost.
            var products = await _context.Products
                .AsNoTracking()
                .Where(p => p.IsActive)
                .Select(p => new
                {
                    p.Id,
                    p.Code,
                    p.Name,
                    p.DefaultUnitId,
                    MainUnitId = p.UnitId,
                    MainUnitName = p.Unit.Name,
                    StockQuantity = p.Inventory
                        .Where(i => i.WarehouseId == _warehouseId)
                        .Select(i => i.Quantity)
                        .FirstOrDefault(),
                    AverageCost = p.Inventory
                        .Where(i => i.WarehouseId == _warehouseId)
                        .Select(i => i.AverageCostPrice)
                        .FirstOrDefault(),
                    Units = p.ProductUnitConversions
                        .Select(c => new { c.Unit.Id, c.Unit.Name, c.ConversionRate })
                        .ToList()
                })
                .ToListAsync(token);

            token.ThrowIfCancellationRequested();
            // The form may have closed while the query ran, and its controls are not touched after
            // that.
            if (IsDisposed) return;

            var loadedProducts = products.Select(p =>
            {
                // The main unit comes first, followed by the product's conversion units
                var units = new List<UnitViewModel>
                {
                    new()
                    {
                        // The main unit always heads the list with rate 1, so every product has at
                        // least one unit and the First() calls in ToggleProductSelection and
                        // AddProduct always find one.
                        UnitId = p.MainUnitId,
                        UnitName = p.MainUnitName,
                        ConversionRate = 1,
                        IsDefault = p.DefaultUnitId == p.MainUnitId
                    }
                };

                foreach (var unit in p.Units)
                    units.Add(new UnitViewModel
                    {
                        UnitId = unit.Id,
                        UnitName = unit.Name,
                        ConversionRate = unit.ConversionRate,
                        IsDefault = p.DefaultUnitId == unit.Id
                    });

                return new ProductsViewModel
                {
                    ProductId = p.Id,
                    ProductCode = p.Code,
                    ProductName = p.Name,
                    WarehouseName = warehouseName,
                    StockQuantity = p.StockQuantity,
                    AverageCost = p.AverageCost,
                    MainUnitId = p.MainUnitId,
                    MainUnitName = p.MainUnitName,
                    DefaultUnitId = p.DefaultUnitId,
                    Units = units
                };
            }).ToList();

            // SortIndex is the 1-based position after ordering by code with
            // DashSeparatedNumberComparer, so three products get 1, 2 and 3. It stays fixed when
            // the grid is filtered.
            _allProducts = loadedProducts
                .OrderBy(p => p.ProductCode, new DashSeparatedNumberComparer())
                .Select((p, index) =>
                {
                    p.SortIndex = index + 1;
                    return p;
                })
                .ToList();

            // Reloading clears every tick, while _selectedProducts and the lower grid are left as
            // they are.
            _productCheckStates.Clear();
            foreach (var product in _allProducts) _productCheckStates[product.ProductId] = false;

            BindProductsGrid();
        }
        catch (OperationCanceledException)
        {
            /* loading was cancelled */
        }
        catch (Exception ex)
        {
            if (!IsDisposed)
            {
                CustomMessageBox.Show("حدث خطأ أثناء تحميل المواد: " + ex.Message, "تنبيه", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                AppLogger.LogError(ex,
                    $"Failed to load stock products for warehouse {_warehouseId}, stock flow type {_stockFlowTypeId}");
            }
        }
        finally
        {
            if (!IsDisposed)
            {
                dataGridViewProducts.Enabled = true;
                selectedProductsGrid.Enabled = true;
            }
        }
    }

    /// <summary>
    /// Adds a small button straight onto the form near its bottom-left corner, placed its own
    /// 20-pixel height plus 61 pixels above the bottom edge, and anchors it there so it follows
    /// resizing.
    /// </summary>
    private void SetupToggleButton()
    {
        btnTogglePanel = new Button
        {
            Text = ">",
            Size = new Size(30, 20),
            BackColor = Session.CurrentTheme.PrimaryDarkColor
        };

        // Move to bottom left
        btnTogglePanel.Location = new Point(
            -3,
            Height - btnTogglePanel.Height - 61
        );

        btnTogglePanel.Anchor =
            AnchorStyles.Bottom | AnchorStyles.Left;

        btnTogglePanel.Click += OnToggleClick;

        Controls.Add(btnTogglePanel);
        btnTogglePanel.BringToFront();
    }

    /// <summary>
    /// Cycles the split container through three states: products only (the opening state, label
    /// '&gt;'), both grids ('&gt;'), and selected products only ('&lt;'). From products only a
    /// click shows both grids, from both it hides the products grid, and from selected only it
    /// shows the products grid and hides the selected one.
    /// </summary>
    private void OnToggleClick(object? sender, EventArgs e)
    {
        if (btnTogglePanel == null) return;

        if (!splitContainer.Panel1Collapsed &&
            !splitContainer.Panel2Collapsed)
        {
            // Both panels shown → hide the products panel
            splitContainer.Panel1Collapsed = true;
            btnTogglePanel.Text = "<";
            return;
        }

        if (splitContainer.Panel1Collapsed)
        {
            // Products panel hidden → show it and hide the selected products panel
            splitContainer.Panel1Collapsed = false;
            splitContainer.Panel2Collapsed = true;
            btnTogglePanel.Text = ">";
            return;
        }

        // Selected products panel hidden → show both panels
        splitContainer.Panel2Collapsed = false;
        btnTogglePanel.Text = ">";
    }

    /// <summary>
    /// When the form opens in the normal window state, it is placed by hand at the center of the
    /// working area of its screen. For example, a working area 1920 wide and a form 954 wide give a
    /// left edge of (1920 - 954) / 2 = 483. Maximized or minimized forms keep their own position.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        if (WindowState != FormWindowState.Normal) return;

        StartPosition = FormStartPosition.Manual;

        // Center on the working area of the current screen
        var screen = Screen.FromControl(this).WorkingArea;
        Location = new Point(
            screen.Left + (screen.Width - Width) / 2,
            screen.Top + (screen.Height - Height) / 2
        );
    }

    /// <summary>
    /// Cancels and disposes both token sources before closing, so a pending load or delayed search
    /// sees the cancellation. Setting them to null turns any later cancel call here into a no-op.
    /// </summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        try
        {
            _loadCancellation?.Cancel();
            _loadCancellation?.Dispose();
            _loadCancellation = null;

            _searchCancellation?.Cancel();
            _searchCancellation?.Dispose();
            _searchCancellation = null;
        }
        catch
        {
            /* ignore cancel errors on closing */
        }

        base.OnFormClosing(e);
    }

    protected override void Dispose(bool disposing)
    {
        // Disposes the designer container, which owns the tooltip; the cancellation sources are
        // released in OnFormClosing.
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
    }

    #region UI
    #region Initialize Components

    /// <summary>
    /// Builds and styles the search panel, the split container with the products grid above the
    /// selected grid, and the bottom panel with OK, Cancel and the warning label. OK and Cancel
    /// carry dialog results, and OK is the AcceptButton; grid columns are added later in code.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        var productsHeaderStyle = new DataGridViewCellStyle();
        var productsCellStyle = new DataGridViewCellStyle();
        var productsRowHeaderStyle = new DataGridViewCellStyle();
        var selectedHeaderStyle = new DataGridViewCellStyle();
        var selectedCellStyle = new DataGridViewCellStyle();
        var selectedRowHeaderStyle = new DataGridViewCellStyle();
        toolTip = new ToolTip(components);
        txtSearch = new TextBox();
        btnok = new Button();
        btncancel = new Button();
        panelSearch = new Panel();
        txtInfo = new TextBox();
        btnSearch = new Button();
        splitContainer = new SplitContainer();
        dataGridViewProducts = new DataGridView();
        selectedProductsGrid = new DataGridView();
        panelButtons = new Panel();
        lblWarning = new Label();
        panelSearch.SuspendLayout();
        ((ISupportInitialize)splitContainer).BeginInit();
        splitContainer.Panel1.SuspendLayout();
        splitContainer.Panel2.SuspendLayout();
        splitContainer.SuspendLayout();
        ((ISupportInitialize)dataGridViewProducts).BeginInit();
        ((ISupportInitialize)selectedProductsGrid).BeginInit();
        panelButtons.SuspendLayout();
        SuspendLayout();
        // 
        // txtSearch
        // 
        txtSearch.BackColor = Color.FromArgb(255, 255, 255);
        txtSearch.BorderStyle = BorderStyle.None;
        txtSearch.Font = new Font("Segoe UI", 9.2F);
        txtSearch.ForeColor = Color.FromArgb(26, 46, 53);
        txtSearch.Location = new Point(25, 5);
        txtSearch.Margin = new Padding(2, 0, 2, 0);
        txtSearch.Name = "txtSearch";
        txtSearch.RightToLeft = RightToLeft.Yes;
        txtSearch.Size = new Size(575, 22);
        txtSearch.TabIndex = 0;
        toolTip.SetToolTip(txtSearch, "ابحث باسم المادة أو الكود");
        // 
        // btnok
        // 
        btnok.BackColor = Color.FromArgb(168, 203, 216);
        btnok.DialogResult = DialogResult.OK;
        btnok.FlatAppearance.BorderSize = 0;
        btnok.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnok.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnok.FlatStyle = FlatStyle.Flat;
        btnok.Font = new Font("Segoe UI", 9.2F);
        btnok.ForeColor = Color.FromArgb(26, 46, 53);
        btnok.Location = new Point(144, 6);
        btnok.Name = "btnok";
        btnok.Size = new Size(120, 27);
        btnok.TabIndex = 0;
        btnok.Text = "موافق";
        btnok.TextImageRelation = TextImageRelation.ImageBeforeText;
        toolTip.SetToolTip(btnok, "تأكيد المواد المختارة");
        btnok.UseVisualStyleBackColor = false;
        // 
        // btncancel
        // 
        btncancel.BackColor = Color.FromArgb(168, 203, 216);
        btncancel.DialogResult = DialogResult.Cancel;
        btncancel.FlatAppearance.BorderSize = 0;
        btncancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btncancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btncancel.FlatStyle = FlatStyle.Flat;
        btncancel.Font = new Font("Segoe UI", 9.2F);
        btncancel.ForeColor = Color.FromArgb(26, 46, 53);
        btncancel.Location = new Point(12, 6);
        btncancel.Name = "btncancel";
        btncancel.Size = new Size(120, 27);
        btncancel.TabIndex = 1;
        btncancel.Text = "إلغاء";
        btncancel.TextImageRelation = TextImageRelation.ImageBeforeText;
        toolTip.SetToolTip(btncancel, "إغلاق بدون اختيار");
        btncancel.UseVisualStyleBackColor = false;
        // 
        // panelSearch
        // 
        panelSearch.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        panelSearch.BackColor = Color.FromArgb(235, 242, 244);
        panelSearch.Controls.Add(txtInfo);
        panelSearch.Controls.Add(btnSearch);
        panelSearch.Controls.Add(txtSearch);
        panelSearch.Font = new Font("Segoe UI", 9.2F);
        panelSearch.ForeColor = Color.FromArgb(26, 46, 53);
        panelSearch.Location = new Point(0, 0);
        panelSearch.Name = "panelSearch";
        panelSearch.Size = new Size(954, 32);
        panelSearch.TabIndex = 1;
        // 
        // txtInfo
        // 
        txtInfo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtInfo.BackColor = Color.FromArgb(240, 245, 247);
        txtInfo.BorderStyle = BorderStyle.None;
        txtInfo.Font = new Font("Segoe UI", 9.2F);
        txtInfo.ForeColor = Color.FromArgb(74, 93, 102);
        txtInfo.Location = new Point(707, 5);
        txtInfo.Margin = new Padding(4, 3, 4, 3);
        txtInfo.Name = "txtInfo";
        txtInfo.ReadOnly = true;
        txtInfo.Size = new Size(146, 22);
        txtInfo.TabIndex = 28;
        txtInfo.TabStop = false;
        // 
        // btnSearch
        // 
        btnSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnSearch.BackColor = Color.Transparent;
        btnSearch.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
        btnSearch.BackgroundImageLayout = ImageLayout.None;
        btnSearch.FlatAppearance.BorderSize = 0;
        btnSearch.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnSearch.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnSearch.FlatStyle = FlatStyle.Flat;
        btnSearch.Font = new Font("Segoe UI", 9.2F);
        btnSearch.ForeColor = Color.FromArgb(26, 46, 53);
        btnSearch.Location = new Point(857, 3);
        btnSearch.Margin = new Padding(3, 0, 3, 0);
        btnSearch.Name = "btnSearch";
        btnSearch.RightToLeft = RightToLeft.No;
        btnSearch.Size = new Size(90, 27);
        btnSearch.TabIndex = 27;
        btnSearch.TabStop = false;
        btnSearch.Text = "بحث";
        btnSearch.TextAlign = ContentAlignment.MiddleRight;
        btnSearch.UseVisualStyleBackColor = false;
        // 
        // splitContainer
        // 
        splitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        splitContainer.BackColor = Color.FromArgb(235, 242, 244);
        splitContainer.Font = new Font("Segoe UI", 9.2F);
        splitContainer.ForeColor = Color.FromArgb(26, 46, 53);
        splitContainer.Location = new Point(4, 33);
        splitContainer.Name = "splitContainer";
        splitContainer.Orientation = Orientation.Horizontal;
        // 
        // splitContainer.Panel1
        // 
        splitContainer.Panel1.BackColor = Color.FromArgb(235, 242, 244);
        splitContainer.Panel1.Controls.Add(dataGridViewProducts);
        splitContainer.Panel1.Font = new Font("Segoe UI", 9.2F);
        splitContainer.Panel1.ForeColor = Color.FromArgb(26, 46, 53);
        splitContainer.Panel1.RightToLeft = RightToLeft.Yes;
        // 
        // splitContainer.Panel2
        // 
        splitContainer.Panel2.BackColor = Color.FromArgb(235, 242, 244);
        splitContainer.Panel2.Controls.Add(selectedProductsGrid);
        splitContainer.Panel2.Font = new Font("Segoe UI", 9.2F);
        splitContainer.Panel2.ForeColor = Color.FromArgb(26, 46, 53);
        splitContainer.Panel2.RightToLeft = RightToLeft.Yes;
        splitContainer.Size = new Size(944, 484);
        splitContainer.SplitterDistance = 248;
        splitContainer.SplitterWidth = 14;
        splitContainer.TabIndex = 2;
        // 
        // dataGridViewProducts
        // 
        dataGridViewProducts.AllowUserToAddRows = false;
        dataGridViewProducts.AllowUserToDeleteRows = false;
        dataGridViewProducts.AllowUserToOrderColumns = true;
        dataGridViewProducts.AllowUserToResizeRows = false;
        dataGridViewProducts.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        dataGridViewProducts.BackgroundColor = Color.FromArgb(168, 203, 216);
        dataGridViewProducts.BorderStyle = BorderStyle.None;
        productsHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        productsHeaderStyle.BackColor = Color.FromArgb(143, 184, 200);
        productsHeaderStyle.Font = new Font("Segoe UI", 8.28F, FontStyle.Bold);
        productsHeaderStyle.ForeColor = Color.Black;
        productsHeaderStyle.SelectionBackColor = SystemColors.Highlight;
        productsHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
        productsHeaderStyle.WrapMode = DataGridViewTriState.True;
        dataGridViewProducts.ColumnHeadersDefaultCellStyle = productsHeaderStyle;
        dataGridViewProducts.ColumnHeadersHeight = 32;
        dataGridViewProducts.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        productsCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        productsCellStyle.BackColor = Color.FromArgb(232, 240, 242);
        productsCellStyle.Font = new Font("Segoe UI", 9.2F);
        productsCellStyle.ForeColor = Color.FromArgb(26, 46, 53);
        productsCellStyle.SelectionBackColor = Color.FromArgb(115, 206, 225);
        productsCellStyle.SelectionForeColor = Color.FromArgb(26, 46, 53);
        productsCellStyle.WrapMode = DataGridViewTriState.False;
        dataGridViewProducts.DefaultCellStyle = productsCellStyle;
        dataGridViewProducts.EnableHeadersVisualStyles = false;
        dataGridViewProducts.Font = new Font("Segoe UI", 9.2F);
        dataGridViewProducts.Location = new Point(0, 0);
        dataGridViewProducts.MultiSelect = false;
        dataGridViewProducts.Name = "dataGridViewProducts";
        dataGridViewProducts.ReadOnly = true;
        dataGridViewProducts.RightToLeft = RightToLeft.Yes;
        productsRowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        productsRowHeaderStyle.BackColor = Color.FromArgb(143, 184, 200);
        productsRowHeaderStyle.Font = new Font("Segoe UI", 9.2F);
        productsRowHeaderStyle.ForeColor = Color.Black;
        productsRowHeaderStyle.SelectionBackColor = SystemColors.Highlight;
        productsRowHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
        productsRowHeaderStyle.WrapMode = DataGridViewTriState.True;
        dataGridViewProducts.RowHeadersDefaultCellStyle = productsRowHeaderStyle;
        dataGridViewProducts.RowHeadersVisible = false;
        dataGridViewProducts.RowHeadersWidth = 15;
        dataGridViewProducts.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        dataGridViewProducts.Size = new Size(944, 245);
        dataGridViewProducts.TabIndex = 2;
        // 
        // selectedProductsGrid
        // 
        selectedProductsGrid.AllowUserToAddRows = false;
        selectedProductsGrid.AllowUserToDeleteRows = false;
        selectedProductsGrid.AllowUserToOrderColumns = true;
        selectedProductsGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        selectedProductsGrid.BackgroundColor = Color.FromArgb(168, 203, 216);
        selectedProductsGrid.BorderStyle = BorderStyle.None;
        selectedHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        selectedHeaderStyle.BackColor = Color.FromArgb(143, 184, 200);
        selectedHeaderStyle.Font = new Font("Segoe UI", 8.28F, FontStyle.Bold);
        selectedHeaderStyle.ForeColor = Color.Black;
        selectedHeaderStyle.SelectionBackColor = SystemColors.Highlight;
        selectedHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
        selectedHeaderStyle.WrapMode = DataGridViewTriState.True;
        selectedProductsGrid.ColumnHeadersDefaultCellStyle = selectedHeaderStyle;
        selectedProductsGrid.ColumnHeadersHeight = 32;
        selectedProductsGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        selectedCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        selectedCellStyle.BackColor = Color.FromArgb(232, 240, 242);
        selectedCellStyle.Font = new Font("Segoe UI", 9.2F);
        selectedCellStyle.ForeColor = Color.FromArgb(26, 46, 53);
        selectedCellStyle.SelectionBackColor = Color.FromArgb(115, 206, 225);
        selectedCellStyle.SelectionForeColor = Color.FromArgb(26, 46, 53);
        selectedCellStyle.WrapMode = DataGridViewTriState.False;
        selectedProductsGrid.DefaultCellStyle = selectedCellStyle;
        selectedProductsGrid.EnableHeadersVisualStyles = false;
        selectedProductsGrid.Font = new Font("Segoe UI", 9.2F);
        selectedProductsGrid.Location = new Point(0, 0);
        selectedProductsGrid.MultiSelect = false;
        selectedProductsGrid.Name = "selectedProductsGrid";
        selectedProductsGrid.RightToLeft = RightToLeft.Yes;
        selectedRowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        selectedRowHeaderStyle.BackColor = Color.FromArgb(143, 184, 200);
        selectedRowHeaderStyle.Font = new Font("Segoe UI", 9.2F);
        selectedRowHeaderStyle.ForeColor = Color.Black;
        selectedRowHeaderStyle.SelectionBackColor = SystemColors.Highlight;
        selectedRowHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
        selectedRowHeaderStyle.WrapMode = DataGridViewTriState.True;
        selectedProductsGrid.RowHeadersDefaultCellStyle = selectedRowHeaderStyle;
        selectedProductsGrid.RowHeadersVisible = false;
        selectedProductsGrid.RowHeadersWidth = 15;
        selectedProductsGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
        selectedProductsGrid.Size = new Size(944, 186);
        selectedProductsGrid.TabIndex = 3;
        // 
        // panelButtons
        // 
        panelButtons.BackColor = Color.FromArgb(235, 242, 244);
        panelButtons.Controls.Add(lblWarning);
        panelButtons.Controls.Add(btnok);
        panelButtons.Controls.Add(btncancel);
        panelButtons.Dock = DockStyle.Bottom;
        panelButtons.Font = new Font("Segoe UI", 9.2F);
        panelButtons.ForeColor = Color.FromArgb(26, 46, 53);
        panelButtons.Location = new Point(0, 519);
        panelButtons.Name = "panelButtons";
        panelButtons.Size = new Size(954, 42);
        panelButtons.TabIndex = 4;
        // 
        // lblWarning
        // 
        lblWarning.AutoSize = true;
        lblWarning.BackColor = Color.Transparent;
        lblWarning.Font = new Font("Segoe UI", 9.2F);
        lblWarning.ForeColor = Color.FromArgb(26, 46, 53);
        lblWarning.Location = new Point(408, 13);
        lblWarning.Name = "lblWarning";
        lblWarning.Size = new Size(43, 22);
        lblWarning.TabIndex = 2;
        lblWarning.Text = "تنبيه";
        // 
        // FrmStockProductSelector
        // 
        AcceptButton = btnok;
        AutoScaleDimensions = new SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;
        BackColor = Color.White;
        ClientSize = new Size(954, 561);
        Controls.Add(panelButtons);
        Controls.Add(splitContainer);
        Controls.Add(panelSearch);
        MinimumFormSize = new Size(900, 500);
        MinimumSize = new Size(900, 500);
        Name = "FrmStockProductSelector";
        StartPosition = FormStartPosition.CenterParent;
        Text = "مواد الإذن";
        panelSearch.ResumeLayout(false);
        splitContainer.Panel1.ResumeLayout(false);
        splitContainer.Panel2.ResumeLayout(false);
        ((ISupportInitialize)splitContainer).EndInit();
        splitContainer.ResumeLayout(false);
        ((ISupportInitialize)dataGridViewProducts).EndInit();
        ((ISupportInitialize)selectedProductsGrid).EndInit();
        panelButtons.ResumeLayout(false);
        panelButtons.PerformLayout();
        ResumeLayout(false);
    }

    /// <summary>
    /// Creates the products grid columns under the names that AddProductsGridRow and
    /// ProductPickerHelper use as cell keys; the check box column comes first, then the text
    /// columns in table order.
    /// </summary>
    private void SetallrecordsgridProducts()
    {
        dataGridViewProducts.Columns.Add(new DataGridViewCheckBoxColumn
            { Name = "colCheckSelectProduct", HeaderText = "اختيار", Width = 60, ReadOnly = false });

        foreach (var (name, header, width, format) in new (string, string, int, string)[]
                 {
                     ("colProductId", "colProductId", 0, string.Empty),
                     ("colIndex", "م", 50, string.Empty),
                     ("colWarehouseName", "المخزن", 80, string.Empty),
                     ("colProductCode", "كود المادة", 110, string.Empty),
                     ("colProductName", "اسم المادة", 220, string.Empty),
                     ("colStockQuantity", "الرصيد", 80, "N0"),
                     ("colAverageCost", "تكلفة الوحدة", 110, "N0"),
                     ("colMainUnitName", "الوحدة الرئيسية", 100, string.Empty)
                 })
        {
            // A width of 0 hides the column, which keeps colProductId available for lookups
            // without showing it.
            dataGridViewProducts.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = name,
                HeaderText = header,
                Width = Math.Max(width, 5), // a hidden (0) column at the grid's minimum width
                ReadOnly = true,
                DefaultCellStyle = { Format = format },
                Visible = width > 0
            });
        }

        // Clicks go to DataGridViewProducts_CellClick, which flips the tick in code.
        dataGridViewProducts.CellClick += DataGridViewProducts_CellClick;
    }

    /// <summary>
    /// Rebuilds the grid from all of _allProducts and reapplies alternating row colors; the
    /// filtered path in LoadProducts does not reapply them.
    /// </summary>
    private void BindProductsGrid()
    {
        if (IsDisposed) return;

        dataGridViewProducts.SuspendLayout();
        try
        {
            dataGridViewProducts.Rows.Clear();
            foreach (var product in _allProducts) AddProductsGridRow(product);

            ThemeManager.SetupAlternatingRows(dataGridViewProducts, CurrentTheme);
        }
        finally
        {
            dataGridViewProducts.ResumeLayout();
        }
    }

    /// <summary>
    /// An empty filter shows every product through BindProductsGrid. Otherwise the rows are the
    /// products whose name or code contains the text, ignoring case, so 'ab' matches code 'AB-10'.
    /// A null name or code counts as no match.
    /// </summary>
    private void LoadProducts(string filter)
    {
        if (IsDisposed) return;

        dataGridViewProducts.SuspendLayout();
        try
        {
            if (string.IsNullOrEmpty(filter))
            {
                BindProductsGrid();
                return;
            }

            var filteredProducts = _allProducts
                .Where(p => (p.ProductName?.Contains(filter, StringComparison.OrdinalIgnoreCase) ?? false) ||
                            (p.ProductCode?.Contains(filter, StringComparison.OrdinalIgnoreCase) ?? false))
                .ToList();

            dataGridViewProducts.Rows.Clear();
            foreach (var product in filteredProducts) AddProductsGridRow(product);
        }
        finally
        {
            dataGridViewProducts.ResumeLayout();
        }
    }

    private void AddProductsGridRow(ProductsViewModel product)
    {
        var rowIndex = dataGridViewProducts.Rows.Add();
        var row = dataGridViewProducts.Rows[rowIndex];
        // Ticks come from _productCheckStates and not from the previous rows, so a rebuilt row
        // keeps its state; an id missing from the dictionary shows as unticked.
        var isChecked = _productCheckStates.ContainsKey(product.ProductId) && _productCheckStates[product.ProductId];

        row.Cells["colCheckSelectProduct"].Value = isChecked;
        row.Cells["colProductId"].Value = product.ProductId;
        row.Cells["colIndex"].Value = product.SortIndex;
        row.Cells["colWarehouseName"].Value = product.WarehouseName ?? "-";
        row.Cells["colProductCode"].Value = product.ProductCode;
        row.Cells["colProductName"].Value = product.ProductName;
        row.Cells["colStockQuantity"].Value = product.StockQuantity;
        // A zero average cost is shown as a dash instead of 0.
        row.Cells["colAverageCost"].Value = product.AverageCost == 0 ? "-" : product.AverageCost.ToString("N0");
        row.Cells["colMainUnitName"].Value = product.MainUnitName;
    }

    /// <summary>
    /// Builds the selected-products grid: a remove button column, index, hidden id, name, per-row
    /// unit combo, unit cost, editable quantity, remaining stock and amount. It also wires the
    /// editing events that keep cost, amount and remaining stock current.
    /// </summary>
    private void SetupSelectedrecordsGrid()
    {
        // Main grid columns configuration
        var colHasSub = new DataGridViewButtonColumn
        {
            Name = "colHasSub",
            HeaderText = "ع.ف",
            Text = "فرعي",
            UseColumnTextForButtonValue = true,
            Width = 60,
            FlatStyle = FlatStyle.Flat
        };
        selectedProductsGrid.Columns.Add(colHasSub);
        colHasSub.DefaultCellStyle.ForeColor = Session.CurrentTheme.DangerBackColor;
        selectedProductsGrid.CellClick += SelectedProductsGrid_CellClick;

        selectedProductsGrid.Columns.Add(new DataGridViewTextBoxColumn
            { Name = "colIndex", HeaderText = "م", Width = 50, ReadOnly = true });

        selectedProductsGrid.Columns.Add(new DataGridViewTextBoxColumn
            { Name = "colProductId", HeaderText = "colProductId", Visible = false });

        selectedProductsGrid.Columns.Add(new DataGridViewTextBoxColumn
            { Name = "colProductName", HeaderText = "اسم المادة", Width = 190, ReadOnly = true });

        // The column only sets the display and value members; AddProduct gives each row its own
        // combo cell holding that product's units.
        var comboCol = new DataGridViewComboBoxColumn
        {
            Name = "colUnitDropdown",
            HeaderText = "الوحدة",
            Width = 100,
            DisplayMember = "UnitName",
            ValueMember = "UnitId",
            FlatStyle = FlatStyle.Flat,
            ReadOnly = false
        };
        selectedProductsGrid.Columns.Add(comboCol);

        // Cells of the unit column are drawn by SelectedProductsGrid_CellPainting.
        selectedProductsGrid.CellPainting += SelectedProductsGrid_CellPainting;

        selectedProductsGrid.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = "colUnitCost",
            HeaderText = "تكلفة الوحدة",
            Width = 120,
            ReadOnly = true,
            DefaultCellStyle = { Format = "N0" }
        });

        selectedProductsGrid.Columns.Add(new DataGridViewTextBoxColumn
            { Name = "colQty", HeaderText = headerQuantity, Width = 80, ReadOnly = false, DefaultCellStyle = { Format = "N0" } });

        selectedProductsGrid.Columns.Add(new DataGridViewTextBoxColumn
            { Name = "colRemeningStockQuantity", HeaderText = "الرصيد المتبقي", Width = 140, ReadOnly = true, DefaultCellStyle = { Format = "N0" } });


        selectedProductsGrid.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = "colAmount", HeaderText = "مبلغ الزيادة", Width = 130, ReadOnly = true, DefaultCellStyle = { Format = "N0" }
        });

        // Enable automatic 1 000 separators
        DataGridViewThreeDigitFormatter.EnableThreeDigitGrouping(selectedProductsGrid, "colQty", "colUnitCost",
            "colAmount");
        selectedProductsGrid.CurrentCellDirtyStateChanged += SelectedProductsGrid_CurrentCellDirtyStateChanged;
        selectedProductsGrid.CellEndEdit += SelectedProductsGrid_CellEndEdit;
        selectedProductsGrid.CellValueChanged += SelectedProductsGrid_CellValueChanged;
    }

    /// <summary>
    /// Shows the lower grid if it is hidden and appends one row for the product. Setting cell
    /// values raises CellValueChanged, so once the unit combo gets its value the unit cost is reset
    /// to average cost times that unit's rate, before RecalculateRow fills amount and remaining
    /// stock. Errors are shown in a message box and leave any partly filled row in place.
    /// </summary>
    private void AddProduct(SelectedProductsViewModel product)
    {
        if (splitContainer.Panel2Collapsed) splitContainer.Panel2Collapsed = false;
        try
        {
            var rowIndex = selectedProductsGrid.Rows.Add();
            var row = selectedProductsGrid.Rows[rowIndex];

            // Get the default sub-unit, falling back to the first one
            var firstUnit = product.SubUnits.FirstOrDefault(u => u.IsDefault == true);
            if (firstUnit == null) firstUnit = product.SubUnits.First();

            row.Cells["colIndex"].Value = product.SortIndex;
            row.Cells["colProductId"].Value = product.ProductId;
            row.Cells["colProductName"].Value = product.ProductName;
            row.Cells["colUnitCost"].Value = product.UnitCost;
            row.Cells["colQty"].Value = product.Quantity;
            row.Cells["colAmount"].Value = product.Amount;
            row.Cells["colRemeningStockQuantity"].Value = product.RemainingStock;

            // Setup dropdown cell with data from this row
            var cmb = new DataGridViewComboBoxCell();
            cmb.DataSource = product.SubUnits?.ToList() ?? new List<UnitViewModel>();
            cmb.DisplayMember = "UnitName";
            cmb.ValueMember = "UnitId";
            row.Cells["colUnitDropdown"] = cmb;

            // Select the product's unit when it is one of its sub-units
            if (product.SubUnits != null && product.SubUnits.Any(u => u.UnitId == product.UnitId))
                row.Cells["colUnitDropdown"].Value = product.UnitId;
            else if (product.SubUnits != null && product.SubUnits.Any())
                // Fallback: If UnitId doesn't match any unit, set to first unit
                row.Cells["colUnitDropdown"].Value = product.SubUnits.First().UnitId;

            RecalculateRow(row);
        }
        catch (Exception ex)
        {
            CustomMessageBox.Show("حدث خطأ أثناء الإضافة: " + ex.Message);
        }
    }

    /// <summary>
    /// Writes 1-based positions into colIndex in current row order, overwriting the SortIndex that
    /// AddProduct wrote. After the second of three rows is removed, the remaining rows read 1 and
    /// 2.
    /// </summary>
    private void RenumberRows()
    {
        for (var i = 0; i < selectedProductsGrid.Rows.Count; i++)
            if (!selectedProductsGrid.Rows[i].IsNewRow)
                selectedProductsGrid.Rows[i].Cells["colIndex"].Value = i + 1;
    }
    #endregion
    #region Events
    /// <summary>
    /// Records the tick and updates only the first visible row with that id. If a filter hides the
    /// product, the dictionary alone carries the state until the row is rebuilt.
    /// </summary>
    private void SetProductCheckState(long productId, bool isChecked)
    {
        _productCheckStates[productId] = isChecked;
        foreach (DataGridViewRow row in dataGridViewProducts.Rows)
        {
            if (row.Cells["colProductId"].Value != null && Convert.ToInt64(row.Cells["colProductId"].Value) == productId)
            {
                row.Cells["colCheckSelectProduct"].Value = isChecked;
                break;
            }
        }
    }

    /// <summary>
    /// Callback for ProductPickerHelper: stores the tick, then adds the product to the lower grid
    /// or removes it.
    /// </summary>
    private void UpdateProductCheck(long productId, bool isChecked)
    {
        _productCheckStates[productId] = isChecked;
        ToggleProductSelection(productId, isChecked);
    }

    private void ShowAllProducts()
    {
        LoadProducts(string.Empty);
    }

    /// <summary>
    /// Runs the same checks and closing logic as the OK button.
    /// </summary>
    private void ConfirmSelection()
    {
        OnOkClick(null, EventArgs.Empty);
    }

    /// <summary>
    /// Empty text cancels any pending search and shows all products at once. Other text starts a
    /// 300 ms delay on a worker task; a newer keystroke cancels it, which makes Task.Delay throw
    /// OperationCanceledException and drops that search.
    /// </summary>
    private void TxtSearch_TextChanged(object? sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(txtSearch.Text))
        {
            _searchCancellation?.Cancel();
            LoadProducts(string.Empty);
            return;
        }

        // Debounce typing before filtering
        _searchCancellation?.Cancel();
        _searchCancellation?.Dispose();
        _searchCancellation = new CancellationTokenSource();
        var token = _searchCancellation.Token;

        Task.Run(async () =>
        {
            try
            {
                await Task.Delay(300, token);
                if (token.IsCancellationRequested) return;

                // BeginInvoke moves the filtering back to the UI thread. The filter uses the box's
                // text at that moment, and cancellation is checked again because a keystroke can
                // arrive between the delay and this call.
                BeginInvoke(new Action(() =>
                {
                    if (!IsDisposed && !token.IsCancellationRequested) LoadProducts(txtSearch.Text);
                }));
            }
            catch (OperationCanceledException)
            {
                /* a newer search replaced this one */
            }
        });
    }

    /// <summary>
    /// Paints the unit combo cells by hand: background, right-aligned text with an ellipsis, a
    /// small filled triangle at the left edge and a bottom grid line. Setting Handled stops the
    /// default painting. The triangle is 8 by 6 pixels and centered vertically, so in a
    /// 22-pixel-high cell its top sits (22 - 6) / 2 = 8 pixels below the cell top.
    /// </summary>
    private void SelectedProductsGrid_CellPainting(Object? sender, DataGridViewCellPaintingEventArgs e)
    {
        if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
        if (e.Graphics is null) return;

        var colIndex = e.ColumnIndex;
        if (this.selectedProductsGrid.Columns[colIndex].Name != "colUnitDropdown") return;

        e.PaintBackground(e.CellBounds, true);

        var theme = Session.CurrentTheme ?? ThemeManager.Default;

        var cell = this.selectedProductsGrid.Rows[e.RowIndex].Cells[colIndex];
        var backColor = cell.InheritedStyle.BackColor;

        if (backColor == Color.Empty) backColor = this.selectedProductsGrid.DefaultCellStyle.BackColor;

        var isSelected = (e.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected;

        // Selected cells use the grid's selection colors; other cells use the inherited back
        // color, or the grid default when that is empty.
        if (isSelected && selectedProductsGrid.SelectedCells.Count > 0)
            backColor = this.selectedProductsGrid.DefaultCellStyle.SelectionBackColor;

        using (var backBrush = new SolidBrush(backColor))
        {
            e.Graphics.FillRectangle(backBrush, e.CellBounds);
        }

        var text = cell.FormattedValue?.ToString() ?? string.Empty;
        var foreColor = isSelected ? this.selectedProductsGrid.DefaultCellStyle.SelectionForeColor : theme.TextPrimaryColor;

        TextRenderer.DrawText(
            e.Graphics,
            text,
            cell.InheritedStyle.Font ?? this.selectedProductsGrid.Font,
            e.CellBounds,
            foreColor,
            TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis
        );

        var arrowRect = new Rectangle(e.CellBounds.Left + 2, e.CellBounds.Top + (e.CellBounds.Height - 6) / 2, 8, 6);
        using (var arrowBrush = new SolidBrush(foreColor))
        {
            Point[] points =
            {
                new(arrowRect.Left, arrowRect.Top),
                new(arrowRect.Right, arrowRect.Top),
                new(arrowRect.Left + arrowRect.Width / 2, arrowRect.Bottom)
            };
            e.Graphics.FillPolygon(arrowBrush, points);
        }

        using (var pen = new Pen(this.selectedProductsGrid.GridColor))
        {
            e.Graphics.DrawLine(pen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right, e.CellBounds.Bottom - 1);
        }

        e.Handled = true;
    }

    /// <summary>
    /// The commit is not limited to the combo column: any current cell is committed as soon as it
    /// becomes dirty.
    /// </summary>
    private void SelectedProductsGrid_CurrentCellDirtyStateChanged(object? sender, EventArgs e)
    {
        // This forces the commit of the ComboBox change immediately,
        // triggering CellValueChanged instantly after click.
        if (this.selectedProductsGrid.IsCurrentCellDirty) this.selectedProductsGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
    }

    /// <summary>
    /// Handle: Quantity Entry Event
    /// </summary>
    private void SelectedProductsGrid_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
    {
        // When Quantity is manually typed, trigger recalculation
        if (e.RowIndex >= 0)
            if (selectedProductsGrid.Columns[e.ColumnIndex].Name == "colQty")
            {
                // CellValueChanged may already have recalculated this row; running it again is
                // harmless because RecalculateRow only writes derived cells from the same inputs.
                var row = this.selectedProductsGrid.Rows[e.RowIndex];
                RecalculateRow(row);
            }
    }

    /// <summary>
    /// Reacts to unit and quantity changes, including values set in code by AddProduct. A chosen
    /// unit found among the product's units resets the unit cost to average cost times its rate:
    /// average cost 500 and rate 12 give 6000, and quantity 3 then gives an amount of 18000.
    /// </summary>
    private void SelectedProductsGrid_CellValueChanged(object? sender, DataGridViewCellEventArgs e)
    {
        // Ignore header row
        if (e.RowIndex < 0) return;

        var row = this.selectedProductsGrid.Rows[e.RowIndex];
        var colName = this.selectedProductsGrid.Columns[e.ColumnIndex].Name;

        // Handle unit or quantity change
        if (colName == "colUnitDropdown" || colName == "colQty")
        {
            if (row.Cells["colUnitDropdown"].Value != null)
            {
                var unitId = Convert.ToInt32(row.Cells["colUnitDropdown"].Value);
                var productId = Convert.ToInt32(row.Cells["colProductId"].Value);

                // find product and find selected unit
                var product = _allProducts.FirstOrDefault(p => p.ProductId == productId);
                // The cost is reset to the product's average cost times the unit's rate only when
                // the picked unit belongs to the product.
                if (product?.Units.FirstOrDefault(u => u.UnitId == unitId) is { } selectedUnit)
                    row.Cells["colUnitCost"].Value = product.AverageCost * selectedUnit.ConversionRate;
            }

            RecalculateRow(row);
        }
    }

    /// <summary>
    /// Sets amount to unit cost times quantity, then updates remaining stock through
    /// RecalculateSellAmount. When negative stock is disallowed, a negative remaining value gets
    /// bold text, a pink back color and an error text; otherwise the style is reset. A missing cost
    /// or quantity leaves the row unchanged, and conversion errors are written only to the console.
    /// </summary>
    private void RecalculateRow(DataGridViewRow row)
    {
        try
        {
            // Validate values
            if (row.Cells["colUnitCost"].Value == null || row.Cells["colQty"].Value == null) return;

            decimal cost = Convert.ToDecimal(row.Cells["colUnitCost"].Value);
            decimal qty = Convert.ToDecimal(row.Cells["colQty"].Value);
            row.Cells["colAmount"].Value = cost * qty;

            RecalculateSellAmount(row);

            if (!AllowNegativeStockQuantity)
                if (Convert.ToDecimal(row.Cells["colRemeningStockQuantity"].Value ?? 0) < 0)
                {
                    row.Cells["colRemeningStockQuantity"].Style.ForeColor = Session.CurrentTheme.DangerBackColor;
                    row.Cells["colRemeningStockQuantity"].Style.BackColor = System.Drawing.Color.Pink;
                    // The font is one point larger and bold to flag the row; the else branch
                    // restores the session font size and regular style.
                    row.Cells["colRemeningStockQuantity"].Style.Font = new Font(Session.CurrentFont.FontFamily,
                        Session.CurrentFont.Size + 1,
                        FontStyle.Bold);
                    row.Cells["colRemeningStockQuantity"].ErrorText = "الحساب غير مسموح به ل سالب";
                }
                else
                {
                    row.Cells["colRemeningStockQuantity"].Style.ForeColor = Session.CurrentTheme.SuccessBackColor;
                    row.Cells["colRemeningStockQuantity"].Style.BackColor = Color.LightGreen;
                    row.Cells["colRemeningStockQuantity"].Style.Font = new Font(Session.CurrentFont.FontFamily,
                        Session.CurrentFont.Size,
                        FontStyle.Regular);
                    row.Cells["colRemeningStockQuantity"].ErrorText = string.Empty;
                }
        }
        catch (Exception ex)
        {
            Console.WriteLine("Recalc Error: " + ex.Message);
        }
    }

    /// <summary>
    /// Computes remaining stock in main units. The quantity is scaled by the chosen unit's rate,
    /// then added to stock for flow type id 1 and subtracted otherwise. Stock 100 and 2 units of
    /// rate 12 give 24 base units, so 124 or 76. Rows whose product or unit cannot be found keep
    /// their old value.
    /// </summary>
    private void RecalculateSellAmount(DataGridViewRow row)
    {
        try
        {
            // Check for key calculation columns

            if (row.Cells["colProductId"].Value == null ||
                row.Cells["colUnitDropdown"].Value == null ||
                row.Cells["colQty"].Value == null)
                return;

            var productId = Convert.ToInt32(row.Cells["colProductId"].Value);
            var unitId = Convert.ToInt32(row.Cells["colUnitDropdown"].Value);
            var qty = Convert.ToDecimal(row.Cells["colQty"].Value);

            var product = _allProducts.FirstOrDefault(p => p.ProductId == productId);
            if (product == null) return;

            // Find Conversion Rate for Selected Unit
            var selectedUnit = product.Units.FirstOrDefault(u => u.UnitId == unitId);
            if (selectedUnit == null) return;

            decimal baseQty = qty * selectedUnit.ConversionRate;
            var productQuantity = product.StockQuantity; // Current Stock in Main Unit
            decimal remaining;

            if (_stockFlowTypeId == 1)
                remaining = productQuantity + baseQty;
            else
                remaining = productQuantity - baseQty;

            row.Cells["colRemeningStockQuantity"].Value = remaining;

            // These colors apply whether or not negative stock is allowed; RecalculateRow then
            // overrides them when it is not allowed.
            if (remaining < 0)
            {
                row.Cells["colRemeningStockQuantity"].Style.ForeColor = Session.CurrentTheme.DangerBackColor;
                row.Cells["colRemeningStockQuantity"].Style.BackColor = Color.Pink;
            }
            else
            {
                row.Cells["colRemeningStockQuantity"].Style.ForeColor = Session.CurrentTheme.SuccessBackColor;
                row.Cells["colRemeningStockQuantity"].Style.BackColor = Color.LightGreen;
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine("حدث خطأ اثناء الحساب: " + ex.Message);
        }
    }

    #region Select Products All Records Grid

    /// <summary>
    /// A click on any cell of a data row flips its tick, reading a null value as unticked. The grid
    /// is read-only, so the toggle is done here, and the lower grid is then updated to match.
    /// </summary>
    private void DataGridViewProducts_CellClick(object? sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex < 0) return;

        var checkCell = (DataGridViewCheckBoxCell)dataGridViewProducts.Rows[e.RowIndex].Cells["colCheckSelectProduct"];
        var isChecked = !(checkCell.Value != null && (bool)checkCell.Value);
        checkCell.Value = isChecked;

        var productId = Convert.ToInt64(dataGridViewProducts.Rows[e.RowIndex].Cells["colProductId"].Value);
        _productCheckStates[productId] = isChecked;
        dataGridViewProducts.EndEdit();
        ToggleProductSelection(productId, isChecked);
    }

    /// <summary>
    /// Ticking adds a line with quantity 1 in the product's default unit, or in its first unit if
    /// the default is not in the list, unless the product is already selected. Remaining stock
    /// starts at stock plus or minus that unit's rate: stock 50 and a default unit of rate 6 give
    /// 56 for flow type id 1, else 44. Unticking removes the list entry and the first grid row with
    /// that id.
    /// </summary>
    private void ToggleProductSelection(long productId, bool isChecked)
    {
        var product = _allProducts.FirstOrDefault(p => p.ProductId == productId);
        if (product == null) return;

        if (isChecked)
        {
            if (_selectedProducts.Any(p => p.ProductId == productId)) return;

            var defaultUnit = product.Units.FirstOrDefault(u => u.UnitId == product.DefaultUnitId) ?? product.Units.First();
            var selectedProduct = new SelectedProductsViewModel
            {
                SortIndex = selectedProductsGrid.Rows.Count + 1,
                ProductId = product.ProductId,
                ProductName = product.ProductName,
                MainUnitId = product.MainUnitId,
                UnitCost = product.AverageCost,
                UnitId = defaultUnit.UnitId,
                UnitName = defaultUnit.UnitName,
                Quantity = 1,
                SubUnits = product.Units,
                RemainingStock = product.StockQuantity
            };

            if (_stockFlowTypeId == 1)
                selectedProduct.RemainingStock = product.StockQuantity + 1 * defaultUnit.ConversionRate;
            else
                selectedProduct.RemainingStock = product.StockQuantity - 1 * defaultUnit.ConversionRate;

            _selectedProducts.Add(selectedProduct);
            AddProduct(selectedProduct);
            RenumberRows();
            SetProductCheckState(productId, true);
            return;
        }

        var existing = _selectedProducts.FirstOrDefault(p => p.ProductId == productId);
        if (existing == null) return;

        _selectedProducts.Remove(existing);
        foreach (DataGridViewRow row in selectedProductsGrid.Rows)
        {
            if (!row.IsNewRow && Convert.ToInt64(row.Cells["colProductId"].Value) == productId)
            {
                selectedProductsGrid.Rows.Remove(row);
                break;
            }
        }

        RenumberRows();
        SetProductCheckState(productId, false);
    }

    #endregion
    #endregion
    #region Selected Products Grid Events

    /// <summary>
    /// The remove button column deletes only the clicked row.
    /// </summary>
    private void SelectedProductsGrid_CellClick(object? sender, DataGridViewCellEventArgs e)
    {
        if (e.ColumnIndex == selectedProductsGrid.Columns["colHasSub"]!.Index && e.RowIndex >= 0)
            RemoveSelectedProducts(e.RowIndex);
    }

    /// <summary>
    /// With a row index, removes that row; with the default -1, removes all selected rows. The
    /// matching entries leave _selectedProducts and are unticked in the products grid.
    /// </summary>
    private void RemoveSelectedProducts(int rowIndex = -1)
    {
        selectedProductsGrid.EndEdit();
        var rowsToProcess = new HashSet<int>();
        var productIdsToProcess = new List<long>();

        if (rowIndex >= 0)
        {
            if (!selectedProductsGrid.Rows[rowIndex].IsNewRow)
            {
                rowsToProcess.Add(rowIndex);
                var productId = Convert.ToInt64(selectedProductsGrid.Rows[rowIndex].Cells["colProductId"].Value);
                productIdsToProcess.Add(productId);
            }
        }
        else
        {
            foreach (DataGridViewRow viewRow in selectedProductsGrid.SelectedRows)
            {
                if (viewRow.IsNewRow) continue;
                rowsToProcess.Add(viewRow.Index);
                var productId = Convert.ToInt64(viewRow.Cells["colProductId"].Value);
                productIdsToProcess.Add(productId);
            }
        }

        if (rowsToProcess.Count == 0) return;

        _selectedProducts.RemoveAll(p => productIdsToProcess.Contains(p.ProductId));

        foreach (var productId in productIdsToProcess) SetProductCheckState(productId, false);

        // Rows are removed from the highest index down so each removal leaves the remaining
        // indexes valid; for rows 1 and 3, row 3 goes first.
        foreach (var idx in rowsToProcess.OrderByDescending(i => i)) selectedProductsGrid.Rows.RemoveAt(idx);

        RenumberRows();
    }

    /// <summary>
    /// Commits any pending edit, then rebuilds SelectionResults from the lower grid. Rows with a
    /// quantity of 0 or less, and rows with negative remaining stock when that is disallowed, are
    /// listed as problems; rows whose product or unit is not found are skipped. Amount is unit cost
    /// times quantity in the chosen unit.
    /// </summary>
    private void OnOkClick(object? sender, EventArgs e)
    {
        try
        {
            if (selectedProductsGrid.IsCurrentCellDirty)
            {
                selectedProductsGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
            selectedProductsGrid.EndEdit();

            // Cleared first so repeated OK attempts do not pile up entries.
            SelectionResults.Clear();

            var invalidItemsCluster = new List<string>();

            foreach (DataGridViewRow row in selectedProductsGrid.Rows)
            {
                if (row.IsNewRow) continue;

                var idProduct = Convert.ToInt64(row.Cells["colProductId"].Value);
                var product = _allProducts.FirstOrDefault(p => p.ProductId == idProduct);
                if (product == null) continue;

                decimal qty = Convert.ToDecimal(row.Cells["colQty"].Value ?? 0);
                if (qty <= 0)
                {
                    invalidItemsCluster.Add($"{product.ProductName} - تأكد من الكمية");
                    continue;
                }

                long unitId = Convert.ToInt64(row.Cells["colUnitDropdown"].Value);
                decimal unitCost = Convert.ToDecimal(row.Cells["colUnitCost"].Value ?? 0);

                var conversionUnit = product.Units.FirstOrDefault(u => u.UnitId == unitId);
                if (conversionUnit == null) continue;

                decimal baseQty = qty * conversionUnit.ConversionRate;

                if (!AllowNegativeStockQuantity)
                {
                    decimal remaing = Convert.ToDecimal(row.Cells["colRemeningStockQuantity"].Value ?? 0);
                    if (remaing < decimal.Zero)
                    {
                        // The message shows current stock and the quantity in main units, so 2
                        // units of rate 12 appear as 24.
                        invalidItemsCluster.Add($"{product.ProductName} - يجب ان يكون الرصيد المتبقي بعد اضافة هذا الحساب : {product.StockQuantity:N0} - {baseQty:N0}");
                    }
                }

                SelectionResults.Add(new StockProductSelectionResult
                {
                    ProductId = idProduct,
                    UnitId = unitId,
                    UnitName = conversionUnit.UnitName ?? string.Empty,
                    MainUnitId = product.MainUnitId,
                    Quantity =  qty,
                    ConversionRate = conversionUnit.ConversionRate,
                    UnitCost = unitCost,
                    Amount = unitCost * qty
                });
            }

            // Any problem or an empty result sets DialogResult to None, which keeps the form open
            // even though the OK button carries DialogResult.OK. Up to five problems are listed,
            // so eight problems give five lines and a note of three more.
            if (invalidItemsCluster.Any())
            {
                var firstFew = string.Join("\n", invalidItemsCluster.Take(5));
                var message = $"الأصناف الآتية يرجى مراعاة الكميات الخاصة بها :\n{firstFew}";
                if (invalidItemsCluster.Count > 5) message += $"\n... و {invalidItemsCluster.Count - 5} أخرى";
                CustomMessageBox.Show(message, "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                DialogResult = DialogResult.None;
            }
            else if (!SelectionResults.Any())
            {
                CustomMessageBox.Show("يرجى اختيار أصناف وإدخال الكميات.", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                DialogResult = DialogResult.None;
            }
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
        catch (Exception ex)
        {
            CustomMessageBox.Show($"حدث خطأ: {ex.Message}", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Error);
            DialogResult = DialogResult.None;
        }
    }

    /// <summary>
    /// Closes with a Cancel result without touching SelectionResults.
    /// </summary>
    private void OnCancelClick(object? sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    #endregion
    #endregion
}
