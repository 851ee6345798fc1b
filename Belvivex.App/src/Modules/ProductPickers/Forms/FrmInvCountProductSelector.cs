/*
 * Lets the user pick products stocked in one warehouse and enter counted quantities for an
 * inventory count, returning one result per counted product. The constructor runs BuildUIAsync,
 * which builds both grids, wires events, hands the upper grid to ProductPickerHelper and then
 * calls LoadDataAsync to query the warehouse's products once into _availableProducts. Checking a
 * row in the upper grid adds a row to the lower grid. Each edit of unit, quantity or cost reruns
 * RecalculateRow, which compares the counted main-unit quantity with stock to derive input and
 * output. _productSelectionState is shared by both grids so checkboxes survive filtering and
 * removal, and OnAcceptClicked turns the lower grid's rows into SelectionResults.
 */
using System.ComponentModel;
using System.Drawing;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Dtos;
using Belvivex.App.Localization;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.ProductPickers.Helpers;
using Belvivex.App.Modules.ProductPickers.ViewModels;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;

namespace Belvivex.App.Modules.ProductPickers.Forms;

/// <summary>
/// The constructor calls InitializeComponent before any other setup, so every control field below
/// is non-null by the time BuildUIAsync and the handlers use it.
/// </summary>
public class FrmInvCountProductSelector : BaseForm
{
    /// <summary>
    /// Used only by LoadDataAsync; it is passed in by the caller and this form never disposes it.
    /// </summary>
    private readonly DBContext _context;
    /// <summary>
    /// Every inventory lookup in LoadDataAsync filters on this id, so only products with an
    /// inventory row in this warehouse appear.
    /// </summary>
    private readonly long _warehouseId;
    /// <summary>
    /// Replaced wholesale by each load, already sorted and numbered. Every lookup by product id
    /// (adding, recalculating, accepting) goes through this list, so a lower-grid row whose product
    /// is missing here is skipped.
    /// </summary>
    private List<ProductsViewModel> _availableProducts = new();
    /// <summary>
    /// Kept parallel to the rows of tblSelectedProducts: AddProductToSelected adds to both, and
    /// both removal paths remove from both. The duplicate check on add keeps each product id in it
    /// at most once.
    /// </summary>
    private readonly List<SelectedProductsViewModel> _selectedProducts = new();
    /// <summary>
    /// Maps product id to whether the product is in the lower grid. The upper grid's checkbox is
    /// rebuilt from this map whenever its rows are redrawn, so the map, not the checkbox cell, is
    /// the state that lasts.
    /// </summary>
    private readonly Dictionary<long, bool> _productSelectionState = new();
    private readonly Dictionary<long, bool> _productUserCheckState = new();
    private bool _allowNegativeStockQuantity;
    /// <summary>
    /// Debounce handle for the search box; each keystroke cancels the previous one so only the last
    /// typed text gets filtered.
    /// </summary>
    private CancellationTokenSource? _searchCts;
    /// <summary>
    /// Lets a newer load, or closing the form, cancel the database queries of a load still in
    /// progress.
    /// </summary>
    private CancellationTokenSource? _loadCts;
    private List<InvCountProductSelectionResult> _selectionResults = new();

    private IContainer components = null!;
    private ToolTip toolTip1 = null!;
    private DataGridView tblAvailableProducts = null!;
    private ToolTip toolTip2 = null!;
    private TextBox tbProductFilter = null!;
    private Button btnAccept = null!;
    private Button btnCancel = null!;
    private Panel pnlSearch = null!;
    private SplitContainer splitContainer = null!;
    private DataGridView tblSelectedProducts = null!;
    private Panel pnlButtons = null!;
    private Panel pnlStatus = null!;
    private Label NoOfSelectedProducts = null!;

    /// <summary>
    /// Shown in the designer's property grid but not written into designer code, because of the
    /// Hidden serialization setting.
    /// </summary>
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool AllowNegativeStockQuantity
    {
        get => _allowNegativeStockQuantity;
        set => _allowNegativeStockQuantity = value;
    }
    /// <summary>
    /// Rebuilt on every Accept attempt. The form only sets DialogResult.OK once this list holds at
    /// least one row and no row had a quantity of zero or less.
    /// </summary>
    public List<InvCountProductSelectionResult> SelectionResults
    {
        get => _selectionResults;
        private set => _selectionResults = value;
    }

    /// <summary>
    /// The grid columns, event wiring and data load are deferred into BuildUIAsync, which is passed
    /// to RunWithHiddenLoading. InitializeComponent must run first because that method uses the
    /// designer controls.
    /// </summary>
    public FrmInvCountProductSelector(long warehouseId, DBContext dBContext)
    {
        InitializeComponent();

        _context = dBContext;
        _warehouseId = warehouseId;
        EnableEnterKeyNavigation = false;
        EnableArrowKeyNavigation = false;

        ControlExtensions.RunWithHiddenLoading(this, async () =>
        {
            await BuildUIAsync();
        }, LoadingType.Default);
    }

    /// <summary>
    /// Order matters here: both grids get their columns before ProductPickerHelper is attached with
    /// the upper grid's column keys, and data is loaded last so LoadAvailableProducts has columns
    /// to fill. The lower panel starts collapsed and opens on the first added product. The helper
    /// receives the search box, the upper grid, the keys of its name, checkbox and id columns, and
    /// three callbacks: OnProductSelectionChanged, a reset that refills the grid with every
    /// product, and the Accept handler called with a null sender.
    /// </summary>
    private async Task BuildUIAsync()
    {
        Text = AppLanguage.I18n("frm_countproductselector.title", "Select Products");

        // Configure layout
        StartPosition = FormStartPosition.CenterScreen;
        FormBorderStyle = FormBorderStyle.Sizable;
        MaximizeBox = false;
        MinimizeBox = false;
        splitContainer.Panel2Collapsed = true;

        // Initialize validation label
        NoOfSelectedProducts.Text = AppLanguage.I18n("nproducts.selected", "No of selected Products is 0");
        NoOfSelectedProducts.ForeColor = Session.CurrentTheme!.SuccessBackColor;
        NoOfSelectedProducts.Visible = true;

        // Wire up events
        tbProductFilter.TextChanged += OnSearchTextChanged;
        btnAccept.Click += OnAcceptClicked;
        btnCancel.Click += OnCancelClicked;

        // Set up grids
        SetupAvailableProductsGrid();
        SetupSelectedProductsGrid();
        
        // Attach product picker helper
        ProductPickerHelper.Attach(
            this, 
            tbProductFilter, 
            tblAvailableProducts, 
            AppLanguage.I18n("00fk.name", "0000fk.name"), 
            AppLanguage.I18n("00ff.chosen", "0000ff.chosen"), 
            AppLanguage.I18n("00fg.product_id", "0000fg.product_id"),
            OnProductSelectionChanged,
            () => FilterProducts(string.Empty),
            () => OnAcceptClicked(null, EventArgs.Empty));
        
        // Load products
        await LoadDataAsync();
    }

    /// <summary>
    /// The checkbox column is added first, then eight read-only text columns from the tuple table
    /// (column key, header, width, format). Columns are named by the same I18n keys that
    /// LoadAvailableProducts, FilterProducts and the click handler use to address cells, so a key
    /// changed in one place must change in all of them.
    /// </summary>
    private void SetupAvailableProductsGrid()
    {
        // Checkbox column
        tblAvailableProducts.Columns.Add(new DataGridViewCheckBoxColumn
        {
            Name = AppLanguage.I18n("00ff.chosen", "0000ff.chosen"),
            HeaderText = AppLanguage.I18n("chosen", "Chosen"),
            Width = 60,
            ReadOnly = false
        });

        // Product columns
        var columns = new[]
        {
            (AppLanguage.I18n("00fg.product_id", "0000fg.product_id"), AppLanguage.I18n("00fg.product_id", "0000fg.product_id"), 0, AppLanguage.I18n("00ic.string", "0000ic.string")),
            (AppLanguage.I18n("00fh.sorted_index", "0000fh.sorted_index"), AppLanguage.I18n("totalB", "S.No"), 50, AppLanguage.I18n("00ic.string", "0000ic.string")),
            (AppLanguage.I18n("00fi.warehouse_name", "0000fi.warehouse_name"), AppLanguage.I18n("warehouse", "Warehouse"), 80, AppLanguage.I18n("00ic.string", "0000ic.string")),
            (AppLanguage.I18n("00fj.prcode", "0000fj.prcode"), AppLanguage.I18n("prcode", "PrCode"), 110, AppLanguage.I18n("00ic.string", "0000ic.string")),
            (AppLanguage.I18n("00fk.name", "0000fk.name"), AppLanguage.I18n("productName", "Product Name"), 220, AppLanguage.I18n("00ic.string", "0000ic.string")),
            (AppLanguage.I18n("00fl.stock_quantity", "0000fl.stock_quantity"), AppLanguage.I18n("stock", "Stock"), 80, AppLanguage.I18n("00id.decimal1", "0000id.decimal1")),
            (AppLanguage.I18n("00fm.mcode", "0000fm.mcode"), AppLanguage.I18n("mainunit", "Main Unit"), 100, AppLanguage.I18n("00ic.string", "0000ic.string")),
            (AppLanguage.I18n("00fn.ecost", "0000fn.ecost"), AppLanguage.I18n("ecost", "ECost"), 110, AppLanguage.I18n("00id.decimal1", "0000id.decimal1")),
        };

        // The width-0 entry is the product id column. It stays out of sight but still holds the id
        // that TblAvailableProducts_CellClick reads, while a width such as 110 is used as given.
        foreach (var (name, header, width, format) in columns)
        {
            tblAvailableProducts.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = name,
                HeaderText = header,
                Width = Math.Max(width, 5), // a hidden (0) column at the grid's minimum width
                ReadOnly = true,
                DefaultCellStyle = { Format = format },
                Visible = width > 0
            });
        }

        // This runs while _availableProducts is still empty, so it only leaves the grid without
        // rows; the real fill happens after LoadDataAsync.
        LoadAvailableProducts();
        tblAvailableProducts.CellClick += TblAvailableProducts_CellClick;
    }

    /// <summary>
    /// Redraws the upper grid with every product in _availableProducts, ignoring the search box
    /// text, and takes each checkbox from _productSelectionState; a product missing from the map
    /// shows unchecked. An average cost of 0 is shown as an empty cell, and other costs as
    /// two-decimal text with group separators, e.g. 1234.5 becomes "1,234.50" under an English
    /// culture.
    /// </summary>
    private void LoadAvailableProducts()
    {
        // Guards against calls arriving after the form has closed, such as a load that finishes
        // late.
        if (IsDisposed) return;

        // Layout is suspended while rows are added one by one, and the finally block resumes it
        // even if a cell assignment throws.
        tblAvailableProducts.SuspendLayout();
        try
        {
            tblAvailableProducts.Rows.Clear();

            foreach (var product in _availableProducts)
            {
                var rowIndex = tblAvailableProducts.Rows.Add();
                var row = tblAvailableProducts.Rows[rowIndex];

                var isSelected = _productSelectionState.TryGetValue(product.ProductId, out var selected) && selected;
                row.Cells[AppLanguage.I18n("00ff.chosen", "0000ff.chosen")].Value = isSelected;
                row.Cells[AppLanguage.I18n("00fg.product_id", "0000fg.product_id")].Value = product.ProductId;
                row.Cells[AppLanguage.I18n("00fh.sorted_index", "0000fh.sorted_index")].Value = product.SortIndex;
                row.Cells[AppLanguage.I18n("00fi.warehouse_name", "0000fi.warehouse_name")].Value = product.WarehouseName ?? string.Empty;
                row.Cells[AppLanguage.I18n("00fj.prcode", "0000fj.prcode")].Value = product.ProductCode;
                row.Cells[AppLanguage.I18n("00fk.name", "0000fk.name")].Value = product.ProductName;
                row.Cells[AppLanguage.I18n("00fl.stock_quantity", "0000fl.stock_quantity")].Value = product.StockQuantity;
                row.Cells[AppLanguage.I18n("00fm.mcode", "0000fm.mcode")].Value = product.MainUnitName;
                row.Cells[AppLanguage.I18n("00fn.ecost", "0000fn.ecost")].Value = product.AverageCost == 0 ? string.Empty : product.AverageCost.ToString("N2");
            }

            // Re-applies the theme's alternating row colours after the rows are rebuilt.
            ThemeManager.SetupAlternatingRows(tblAvailableProducts, CurrentTheme);
        }
        finally
        {
            tblAvailableProducts.ResumeLayout();
        }
    }

    /// <summary>
    /// Because the grid is read-only, the checkbox cannot be edited directly, so a click on any
    /// cell of a data row toggles it in code; a null value counts as unchecked. The handler then
    /// updates the shared map and adds or removes the lower-grid row. Header clicks, with row index
    /// -1, are ignored.
    /// </summary>
    private void TblAvailableProducts_CellClick(object? sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex < 0) return;

        var chk = (DataGridViewCheckBoxCell)tblAvailableProducts.Rows[e.RowIndex].Cells[AppLanguage.I18n("00ff.chosen", "0000ff.chosen")];
        var newChecked = !(chk.Value != null && (bool)chk.Value);
        chk.Value = newChecked;

        // The id comes from the id column rather than from the row index, since filtering changes
        // which product sits at each index.
        var productId = Convert.ToInt64(tblAvailableProducts.Rows[e.RowIndex].Cells[AppLanguage.I18n("00fg.product_id", "0000fg.product_id")].Value);
        _productSelectionState[productId] = newChecked;

        tblAvailableProducts.EndEdit();
        
        if (newChecked)
        {
            AddProductToSelected(productId);
        }
        else
        {
            RemoveProductFromSelected(productId);
        }
    }

    /// <summary>
    /// Debounces typing by 300 ms. Each change cancels the previous timer and starts a new one on
    /// the thread pool, and when it runs out the filter is applied on the UI thread with the box's
    /// text as it is at that moment. Typing "a" and then "ab" within 300 ms cancels the "a" timer,
    /// so only "ab" is filtered. Clearing the box skips the wait and shows all products at once.
    /// </summary>
    private void OnSearchTextChanged(object? sender, EventArgs e)
    {
        var searchText = tbProductFilter.Text;

        if (string.IsNullOrEmpty(searchText))
        {
            // Cancels a pending filter so it cannot overwrite the full list that is shown next.
            _searchCts?.Cancel();
            FilterProducts(string.Empty);
            return;
        }

        _searchCts?.Cancel();
        _searchCts?.Dispose();
        _searchCts = new CancellationTokenSource();
        var token = _searchCts.Token;

        Task.Run(async () =>
        {
            try { await Task.Delay(300, token); }
            catch (OperationCanceledException) { return; }
            // Checked again after the delay in case cancellation came just as the delay finished.
            if (token.IsCancellationRequested) return;
            // Grid controls may only be touched on the UI thread, so the filter is marshalled with
            // BeginInvoke. The token and disposal are checked again there, because a newer
            // keystroke or the form closing may arrive while the call is queued.
            BeginInvoke(() =>
            {
                if (IsDisposed || token.IsCancellationRequested) return;
                FilterProducts(tbProductFilter.Text);
            });
        });
    }
    
    /// <summary>
    /// Empty text redraws the full list. Otherwise only products whose name or code contains the
    /// text, ignoring case, are shown, and a null name or code never matches. Checkbox states come
    /// from _productSelectionState, so a product checked before filtering is still checked when it
    /// reappears.
    /// </summary>
    private void FilterProducts(string searchText)
    {
        if (IsDisposed) return;

        // When the text is empty, LoadAvailableProducts suspends and resumes layout again inside
        // this pair, and the finally here still resumes the outer suspension.
        tblAvailableProducts.SuspendLayout();
        try
        {
            if (string.IsNullOrEmpty(searchText))
            {
                // Show all products
                LoadAvailableProducts();
                return;
            }
            
            // Filter products by name or prcode
            var filteredProducts = _availableProducts
                .Where(p => 
                    (p.ProductName?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false) ||
                    (p.ProductCode?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false))
                .ToList();

            tblAvailableProducts.Rows.Clear();

            foreach (var product in filteredProducts)
            {
                var rowIndex = tblAvailableProducts.Rows.Add();
                var row = tblAvailableProducts.Rows[rowIndex];

                // Set checkbox state based on selection state
                var isSelected = _productSelectionState.TryGetValue(product.ProductId, out var selected) && selected;
                row.Cells[AppLanguage.I18n("00ff.chosen", "0000ff.chosen")].Value = isSelected;

                row.Cells[AppLanguage.I18n("00fg.product_id", "0000fg.product_id")].Value = product.ProductId;
                row.Cells[AppLanguage.I18n("00fh.sorted_index", "0000fh.sorted_index")].Value = product.SortIndex;
                row.Cells[AppLanguage.I18n("00fi.warehouse_name", "0000fi.warehouse_name")].Value = product.WarehouseName ?? string.Empty;
                row.Cells[AppLanguage.I18n("00fj.prcode", "0000fj.prcode")].Value = product.ProductCode;
                row.Cells[AppLanguage.I18n("00fk.name", "0000fk.name")].Value = product.ProductName;
                row.Cells[AppLanguage.I18n("00fl.stock_quantity", "0000fl.stock_quantity")].Value = product.StockQuantity;
                row.Cells[AppLanguage.I18n("00fm.mcode", "0000fm.mcode")].Value = product.MainUnitName;
                row.Cells[AppLanguage.I18n("00fn.ecost", "0000fn.ecost")].Value = product.AverageCost == 0 ? string.Empty : product.AverageCost.ToString("N2");
            }
        }
        finally
        {
            tblAvailableProducts.ResumeLayout();
        }
    }

    /// <summary>
    /// Columns are added in this order: remove button, serial number, hidden id, name, stock, unit
    /// dropdown, then counted quantity and the derived columns. Only the unit dropdown and quantity
    /// columns are set editable; the other visible text columns are read-only and are filled by
    /// AddSelectedProductRow or RecalculateRow. Cells are addressed by the same I18n keys used here
    /// as column names.
    /// </summary>
    private void SetupSelectedProductsGrid()
    {
        // Button column
        var buttonColumn = new DataGridViewButtonColumn
        {
            Name = AppLanguage.I18n("00fo.remove", "0000fo.remove"),
            HeaderText = AppLanguage.I18n("delete", "Delete"),
            Text = AppLanguage.I18n("delete_short", "X"),
            UseColumnTextForButtonValue = true,
            Width = 60,
            FlatStyle = FlatStyle.Flat
        };
        tblSelectedProducts.Columns.Add(buttonColumn);
        // Styled after Add. UseColumnTextForButtonValue makes every row's button show the column
        // Text instead of a cell value.
        buttonColumn.DefaultCellStyle!.ForeColor = Color.Maroon;

        // S.No column - moved to second position
        tblSelectedProducts.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = AppLanguage.I18n("00fh.sorted_index", "0000fh.sorted_index"),
            HeaderText = AppLanguage.I18n("totalB", "S.No"),
            Width = 50,
            ReadOnly = true,
        });

        // Hidden product ID column
        tblSelectedProducts.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = AppLanguage.I18n("00fg.product_id", "0000fg.product_id"),
            HeaderText = AppLanguage.I18n("00fg.product_id", "0000fg.product_id"),
            Visible = false,
        });

        // Product name column
        tblSelectedProducts.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = AppLanguage.I18n("00fk.name", "0000fk.name"),
            HeaderText = AppLanguage.I18n("productName", "Product Name"),
            Width = 180,
            ReadOnly = true
        });

        // Available quantity column (read-only stock info)
        tblSelectedProducts.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = AppLanguage.I18n("00fl.stock_quantity", "0000fl.stock_quantity"),
            HeaderText = AppLanguage.I18n("stock_quantity", "Stock"),
            Width = 80,
            ReadOnly = true,
            DefaultCellStyle = { Format = AppLanguage.I18n("00id.decimal1", "0000id.decimal1") }
        });

        // Unit type dropdown column
        var unitIdColumn = new DataGridViewComboBoxColumn
        {
            Name = AppLanguage.I18n("00fp.unit_id", "0000fp.unit_id"),
            HeaderText = AppLanguage.I18n("unit", "Unit"),
            Width = 100,
            DisplayMember = AppLanguage.I18n("00fq.unit_name", "0000fq.unit_name"),
            ValueMember = nameof(UnitViewModel.UnitId),
            FlatStyle = FlatStyle.Flat,
            ReadOnly = false
        };
        // The column's settings act only as defaults. AddSelectedProductRow replaces each row's
        // cell with one bound to that product's units, so every row offers only its own units.
        tblSelectedProducts.Columns.Add(unitIdColumn);

        // Dropdown arrow is painted manually in a custom CellPainting handler
        tblSelectedProducts.CellPainting += TblSelectedProducts_CellPainting;

        // Quantity input
        tblSelectedProducts.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = AppLanguage.I18n("00fr.quantity", "0000fr.quantity"),
            HeaderText = AppLanguage.I18n("quantity", "Qty"),
            Width = 80,
            ReadOnly = false,
            DefaultCellStyle = { Format = AppLanguage.I18n("00id.decimal1", "0000id.decimal1") }
        });
        // Main quantity
        tblSelectedProducts.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = AppLanguage.I18n("00fu.main_qty", "0000fu.main_qty"),
            HeaderText = AppLanguage.I18n("mainQuantity", "Main Qty"),
            Width = 85,
            ReadOnly = true,
            DefaultCellStyle = { Format = AppLanguage.I18n("00id.decimal1", "0000id.decimal1") }
        });
        // Input quantity
        tblSelectedProducts.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = AppLanguage.I18n("00fv.input_quantity", "0000fv.input_quantity"),
            HeaderText = AppLanguage.I18n("input", "Input"),
            Width = 70,
            ReadOnly = true,
            DefaultCellStyle = { Format = AppLanguage.I18n("00id.decimal1", "0000id.decimal1") }
        });
        // Output quantity
        tblSelectedProducts.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = AppLanguage.I18n("00fw.output_quantity", "0000fw.output_quantity"),
            HeaderText = AppLanguage.I18n("output", "Output"),
            Width = 70,
            ReadOnly = true,
            DefaultCellStyle = { Format = AppLanguage.I18n("00id.decimal1", "0000id.decimal1") }
        });
        // Unit cost
        tblSelectedProducts.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = AppLanguage.I18n("00fs.unit_cost", "0000fs.unit_cost"),
            HeaderText = AppLanguage.I18n("ecost", "ECost"),
            Width = 90,
            ReadOnly = true,
            DefaultCellStyle = { Format = AppLanguage.I18n("00id.decimal1", "0000id.decimal1") }
        });
        // Input value
        tblSelectedProducts.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = AppLanguage.I18n("00fx.input_value", "0000fx.input_value"),
            HeaderText = AppLanguage.I18n("inputvalue", "InputValue"),
            Width = 105,
            ReadOnly = true,
            DefaultCellStyle = { Format = AppLanguage.I18n("00id.decimal1", "0000id.decimal1") }
        });
        
        // Output value
        tblSelectedProducts.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = AppLanguage.I18n("00fy.output_value", "0000fy.output_value"),
            HeaderText = AppLanguage.I18n("outputvalue", "OutputValue"),
            Width = 105,
            ReadOnly = true,
            DefaultCellStyle = { Format = AppLanguage.I18n("00id.decimal1", "0000id.decimal1") }
        });
        
        // Commits the current cell's pending value whenever it turns dirty, so a unit picked from
        // the dropdown reaches CellValueChanged and RecalculateRow without the user leaving the
        // cell.
        tblSelectedProducts.CurrentCellDirtyStateChanged += TblSelectedProducts_CurrentCellDirtyStateChanged;

        // Grouped numeric columns: Qty, Main Qty, ECost, Input value, Output value
        DataGridViewThreeDigitFormatter.EnableThreeDigitGrouping(tblSelectedProducts,
            AppLanguage.I18n("00fr.quantity", "0000fr.quantity"), AppLanguage.I18n("00fu.main_qty", "0000fu.main_qty"),
            AppLanguage.I18n("00fs.unit_cost", "0000fs.unit_cost"), AppLanguage.I18n("00fx.input_value", "0000fx.input_value"),
            AppLanguage.I18n("00fy.output_value", "0000fy.output_value"));

        // Wire up events
        tblSelectedProducts.CellClick += TblSelectedProducts_CellClick;
        // There are two recalculation hooks: CellValueChanged reacts to committed changes in unit,
        // quantity or cost, and CellEndEdit recalculates the row after any edit ends.
        tblSelectedProducts.CellValueChanged += TblSelectedProducts_CellValueChanged;
        tblSelectedProducts.CellEndEdit += (sender, e) => HandleSelectedProductsGridDataEditModification(sender, e);
    }

    // Toggle product selection from grid click or Enter key
    private void OnProductSelectionChanged(long productId, bool isSelected)
    {
        // Called by ProductPickerHelper. Unlike TblAvailableProducts_CellClick, it writes no
        // checkbox cell itself; it only records the state and moves the product into or out of the
        // lower grid.
        _productSelectionState[productId] = isSelected;

        if (isSelected)
        {
            AddProductToSelected(productId);
        }
        else
        {
            RemoveProductFromSelected(productId);
        }
    }

    /// <summary>
    /// Unknown ids, and products already in the lower grid, return without any change, which keeps
    /// one row per product even when both the click handler and the helper report the same
    /// selection. A new row starts at quantity 1 in the product's first unit, which LoadDataAsync
    /// always makes the main unit with rate 1, and takes the warehouse average cost as its unit
    /// cost.
    /// </summary>
    private void AddProductToSelected(long productId)
    {
        var product = _availableProducts.FirstOrDefault(p => p.ProductId == productId);
        if (product == null) return;

        if (_selectedProducts.Any(p => p.ProductId == productId))
        {
            return;
        }

        // Expands the lower panel on the first added product; nothing in this form collapses it
        // again.
        if (splitContainer.Panel2Collapsed)
        {
            splitContainer.Panel2Collapsed = false;
        }

        var mainUnit = product.Units.FirstOrDefault() ?? product.Units.First();

        // With three rows already in the grid, the new product gets serial number 4;
        // UpdateSelectedCount then renumbers all rows anyway.
        var selectedProduct = new SelectedProductsViewModel
        {
            SortIndex = tblSelectedProducts.Rows.Count + 1,
            ProductId = product.ProductId,
            ProductName = product.ProductName,
            MainUnitId = product.MainUnitId,
            StockQuantity = product.StockQuantity,
            UnitId = mainUnit.UnitId,
            UnitName = mainUnit.UnitName,
            Quantity = 1, // Default quantity
            UnitCost = product.AverageCost,
            SubUnits = product.Units
        };

        _selectedProducts.Add(selectedProduct);
        AddSelectedProductRow(selectedProduct);
        UpdateSelectedCount();

        // Mark in checkbox state
        _productSelectionState[productId] = true;
    }

    /// <summary>
    /// Removes the list entry and its grid row by product id, then renumbers the remaining rows. An
    /// id that is not in the lower grid is ignored.
    /// </summary>
    private void RemoveProductFromSelected(long productId)
    {
        var product = _selectedProducts.FirstOrDefault(p => p.ProductId == productId);
        if (product == null) return;

        _selectedProducts.Remove(product);

        // Find and remove the row directly - avoid RemoveSelectedProducts which toggles state
        foreach (DataGridViewRow row in tblSelectedProducts.Rows)
        {
            // The loop stops at the first match, since each product has at most one row in the
            // lower grid.
            if (!row.IsNewRow && Convert.ToInt64(row.Cells[AppLanguage.I18n("00fg.product_id", "0000fg.product_id")].Value) == productId)
            {
                tblSelectedProducts.Rows.Remove(row);
                break;
            }
        }

        UpdateSelectedCount();

        // Update visual state
        _productSelectionState[productId] = false;
    }

    /// <summary>
    /// Fills a new lower-grid row from the view model and swaps in a dropdown cell bound to the
    /// product's own units. It selects the view model's unit if that list has it, otherwise the
    /// first unit, and then computes the derived columns. Any exception is reported in a message
    /// box instead of propagating to the caller.
    /// </summary>
    private void AddSelectedProductRow(SelectedProductsViewModel product)
    {
        try
        {
            var rowIndex = tblSelectedProducts.Rows.Add();
            var row = tblSelectedProducts.Rows[rowIndex];

            row.Cells[AppLanguage.I18n("00fh.sorted_index", "0000fh.sorted_index")].Value = product.SortIndex;
            row.Cells[AppLanguage.I18n("00fg.product_id", "0000fg.product_id")].Value = product.ProductId;
            row.Cells[AppLanguage.I18n("00fk.name", "0000fk.name")].Value = product.ProductName;
            row.Cells[AppLanguage.I18n("00fl.stock_quantity", "0000fl.stock_quantity")].Value = product.StockQuantity;
           
            row.Cells[AppLanguage.I18n("00fr.quantity", "0000fr.quantity")].Value = product.Quantity;
            row.Cells[AppLanguage.I18n("00fs.unit_cost", "0000fs.unit_cost")].Value = product.UnitCost;


            // Create unit dropdown
            var unitCombo = new DataGridViewComboBoxCell
            {
                DataSource = product.SubUnits?.ToList() ?? new List<UnitViewModel>(),
                DisplayMember = AppLanguage.I18n("00fq.unit_name", "0000fq.unit_name"),
                ValueMember = nameof(UnitViewModel.UnitId),
            };
            // Assigning a new cell object replaces the column's template cell for this row only.
            // The ToList result becomes the list this dropdown shows.
            row.Cells[AppLanguage.I18n("00fp.unit_id", "0000fp.unit_id")] = unitCombo;
            
            // The value must be one of the DataSource's UnitIds, so it is set only after checking.
            // With no units at all, the cell stays empty and RecalculateRow returns early.
            if (product.SubUnits != null && product.SubUnits.Any(u => u.UnitId == product.UnitId))
            {
                row.Cells[AppLanguage.I18n("00fp.unit_id", "0000fp.unit_id")].Value = product.UnitId;
            }
            else if (product.SubUnits != null && product.SubUnits.Count > 0)
            {
                row.Cells[AppLanguage.I18n("00fp.unit_id", "0000fp.unit_id")].Value = product.SubUnits.First().UnitId;
            }
            // Initialize calculated columns
            RecalculateRow(row);
        }
        catch (Exception ex)
        {
            CustomMessageBox.Show(AppLanguage.I18n("errorAddingProduct.message", "Error adding product: ") + ex.Message);
        }
    }

    /// <summary>
    /// Renumbers the serial column 1, 2, 3 and so on in current grid order, so after removing the
    /// second of three rows the remaining rows read 1 and 2. It writes only the grid cells, not
    /// SortIndex in _selectedProducts.
    /// </summary>
    private void UpdateSelectedCount()
    {
        for (int i = 0; i < tblSelectedProducts.Rows.Count; i++)
        {
            if (!tblSelectedProducts.Rows[i].IsNewRow)
            {
                tblSelectedProducts.Rows[i].Cells[AppLanguage.I18n("00fh.sorted_index", "0000fh.sorted_index")].Value = i + 1;
            }
        }
    }

    /// <summary>
    /// A single click in the unit column enters edit mode and drops the list down at once. A click
    /// in the remove column deletes that row through RemoveSelectedProducts, which also clears the
    /// product's checkbox in the upper grid.
    /// </summary>
    private void TblSelectedProducts_CellClick(object? sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex < 0) return;

        // Mode/unit combo button
        if (tblSelectedProducts.Columns[e.ColumnIndex].Name == AppLanguage.I18n("00fp.unit_id", "0000fp.unit_id"))
        {
            tblSelectedProducts.BeginEdit(true);
            if (tblSelectedProducts.EditingControl is ComboBox combo)
            {
                combo.DroppedDown = true;
            }
        }

        if (e.ColumnIndex == tblSelectedProducts.Columns[AppLanguage.I18n("00fo.remove", "0000fo.remove")].Index && e.RowIndex >= 0)
        {
            RemoveSelectedProducts(e.RowIndex);
        }
    }

    /// <summary>
    /// Only unit, quantity and unit cost feed RecalculateRow. The cells it writes raise this event
    /// again but match none of the three names, so the recalculation does not loop. While
    /// AddSelectedProductRow fills a row, the quantity and cost writes arrive before any unit is
    /// set, so RecalculateRow returns early and the final explicit call computes the row.
    /// </summary>
    private void TblSelectedProducts_CellValueChanged(object? sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex < 0) return;

        var row = tblSelectedProducts.Rows[e.RowIndex];
        var columnName = tblSelectedProducts.Columns[e.ColumnIndex].Name;

        // Recalculate only when values that matter are changed
        if (columnName == AppLanguage.I18n("00fp.unit_id", "0000fp.unit_id") ||
            columnName == AppLanguage.I18n("00fr.quantity", "0000fr.quantity") ||
            columnName == AppLanguage.I18n("00fs.unit_cost", "0000fs.unit_cost"))
        {
            RecalculateRow(row);
        }
    }

    /// <summary>
    /// Runs after every edit ends, whatever the column, so a typed quantity is recalculated even
    /// when no dirty-state commit raised CellValueChanged.
    /// </summary>
    private void HandleSelectedProductsGridDataEditModification(object? sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex >= 0)
        {
            RecalculateRow(tblSelectedProducts.Rows[e.RowIndex]);
        }
    }

    /// <summary>
    /// CommitEdit pushes the editing control's value into the cell; without it, a dropdown change
    /// would stay pending until the cell lost focus.
    /// </summary>
    private void TblSelectedProducts_CurrentCellDirtyStateChanged(object? sender, EventArgs e)
    {
        if (tblSelectedProducts.IsCurrentCellDirty)
        {
            tblSelectedProducts.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
    }

    /// <summary>
    /// Draws the unit column's data cells by hand: the background, the unit name right-aligned with
    /// an ellipsis when it does not fit, a small triangle at the left edge and the bottom grid
    /// line. It then sets Handled so the grid skips its own drawing of the cell. Other columns and
    /// header cells return before anything is painted.
    /// </summary>
    private void TblSelectedProducts_CellPainting(object? sender, DataGridViewCellPaintingEventArgs e)
    {
        if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
        if (e.Graphics == null) return;
        if (tblSelectedProducts.Columns[e.ColumnIndex].Name != AppLanguage.I18n("00fp.unit_id", "0000fp.unit_id")) return;

        // The themed fill below then covers the default background the grid has just painted.
        e.PaintBackground(e.CellBounds, true);

        var theme = Session.CurrentTheme ?? ThemeManager.Default;
        var cell = tblSelectedProducts.Rows[e.RowIndex].Cells[e.ColumnIndex];

        // Color.Empty means no colour is set in the inherited style, so the grid default is used;
        // a selected cell uses the selection colour instead.
        var backColor = cell.InheritedStyle.BackColor;
        if (backColor == Color.Empty)
        {
            backColor = tblSelectedProducts.DefaultCellStyle.BackColor;
        }

        var isSelected = (e.State & DataGridViewElementStates.Selected) != 0;
        if (isSelected && tblSelectedProducts.SelectedCells.Count > 0)
        {
            backColor = tblSelectedProducts.DefaultCellStyle.SelectionBackColor;
        }

        using (var backBrush = new SolidBrush(backColor))
        {
            e.Graphics.FillRectangle(backBrush, e.CellBounds);
        }

        var text = cell.FormattedValue?.ToString() ?? AppLanguage.I18n("00ic.string", "0000ic.string");
        var textColor = isSelected ? tblSelectedProducts.DefaultCellStyle.SelectionForeColor : theme.TextPrimaryColor;
        TextRenderer.DrawText(e.Graphics, text, cell.InheritedStyle.Font ?? tblSelectedProducts.Font, e.CellBounds, textColor,
            TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);

        // Dropdown arrow on the left side of the cell
        var arrowRect = new Rectangle(e.CellBounds.Left + 2, e.CellBounds.Top + (e.CellBounds.Height - 6) / 2, 8, 6);
        // The arrow box is 8 by 6 pixels, 2 pixels in from the left and centred vertically. In a
        // cell 24 pixels high with Top 100 it spans y 109 to 115, and the triangle points down
        // from the top edge to the bottom midpoint.
        using (var arrowBrush = new SolidBrush(textColor))
        {
            var points = new[]
            {
                new Point(arrowRect.Left, arrowRect.Top),
                new Point(arrowRect.Right, arrowRect.Top),
                new Point(arrowRect.Left + arrowRect.Width / 2, arrowRect.Bottom)
            };
            e.Graphics.FillPolygon(arrowBrush, points);
        }

        using (var gridPen = new Pen(tblSelectedProducts.GridColor))
        {
            // Because Handled suppresses the grid's own painting of this cell, the bottom
            // separator is drawn here.
            e.Graphics.DrawLine(gridPen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right, e.CellBounds.Bottom - 1);
        }

        e.Handled = true;
    }

    /// <summary>
    /// Collects the rows to delete: either the single given row or, with the default -1, the
    /// selected rows, falling back to the rows of selected cells when no whole row is selected. It
    /// drops those products from _selectedProducts, marks them unselected, deletes their rows from
    /// the highest index down, renumbers, and redraws the upper grid so their checkboxes clear.
    /// Nothing happens when no row qualifies.
    /// </summary>
    private void RemoveSelectedProducts(int rowIndex = -1)
    {
        // Ends any open edit before rows are removed beneath it.
        tblSelectedProducts.EndEdit();
        var selectedIndices = new HashSet<int>();
        var selectedProductIds = new List<long>();

        if (rowIndex >= 0)
        {
            // Remove specific row
            if (!tblSelectedProducts.Rows[rowIndex].IsNewRow)
            {
                selectedIndices.Add(rowIndex);
                var productId = Convert.ToInt64(tblSelectedProducts.Rows[rowIndex].Cells[AppLanguage.I18n("00fg.product_id", "0000fg.product_id")].Value);
                selectedProductIds.Add(productId);
            }
        }
        else
        {
            // Remove all selected rows
            foreach (DataGridViewRow row in tblSelectedProducts.SelectedRows)
            {
                if (!row.IsNewRow)
                {
                    selectedIndices.Add(row.Index);
                    var productId = Convert.ToInt64(row.Cells[AppLanguage.I18n("00fg.product_id", "0000fg.product_id")].Value);
                    selectedProductIds.Add(productId);
                }
            }

            if (selectedIndices.Count == 0 && tblSelectedProducts.SelectedCells.Count > 0)
            {
                foreach (DataGridViewCell cell in tblSelectedProducts.SelectedCells)
                {
                    // HashSet.Add returns false for a row already collected, so a row with several
                    // selected cells is counted only once.
                    if (!tblSelectedProducts.Rows[cell.RowIndex].IsNewRow && selectedIndices.Add(cell.RowIndex))
                    {
                        var productId = Convert.ToInt64(tblSelectedProducts.Rows[cell.RowIndex].Cells[AppLanguage.I18n("00fg.product_id", "0000fg.product_id")].Value);
                        selectedProductIds.Add(productId);
                    }
                }
            }
        }

        if (selectedIndices.Count == 0) return;

        // Remove from selected products list
        _selectedProducts.RemoveAll(p => selectedProductIds.Contains(p.ProductId));

        // Update checkbox states
        foreach (var productId in selectedProductIds)
        {
            _productSelectionState[productId] = false;
            _productUserCheckState[productId] = false;
        }

        // Remove rows in reverse order
        foreach (var index in selectedIndices.OrderByDescending(x => x))
        {
            // Deleting from the highest index keeps the lower indices valid: removing rows 5 then
            // 2 deletes both intended rows, whereas removing 2 first would shift row 5 to index 4.
            tblSelectedProducts.Rows.RemoveAt(index);
        }

        // Update S.No and refresh available products
        UpdateSelectedCount();
        // Redraws every product from _productSelectionState, whatever the search text, so the
        // removed products show unchecked.
        LoadAvailableProducts();
    }

    /// <summary>
    /// Converts the counted quantity to the main unit and compares it with stock: a surplus becomes
    /// the input quantity and a shortfall the output quantity, each priced at the row's unit cost.
    /// For example, 3 boxes at conversion rate 12 make 36 in the main unit; with stock 40 the
    /// difference is -4, so input is 0, output is 4, and at unit cost 2.50 the output value is
    /// 10.00. Rows without a unit or quantity, or whose product or unit is no longer found, are
    /// left untouched.
    /// </summary>
    private void RecalculateRow(DataGridViewRow row)
    {
        try
        {
            if (row.Cells[AppLanguage.I18n("00fp.unit_id", "0000fp.unit_id")].Value == null ||
                row.Cells[AppLanguage.I18n("00fr.quantity", "0000fr.quantity")].Value == null)
                return;

            var productId = Convert.ToInt64(row.Cells[AppLanguage.I18n("00fg.product_id", "0000fg.product_id")].Value);
            var product = _availableProducts.FirstOrDefault(p => p.ProductId == productId);
            if (product == null) return;

            var unitId = Convert.ToInt64(row.Cells[AppLanguage.I18n("00fp.unit_id", "0000fp.unit_id")].Value);
            var unit = product.Units.FirstOrDefault(u => u.UnitId == unitId);
            if (unit == null) return;

            
            // Convert.ToDecimal accepts both the numbers set in code and the text typed into the
            // quantity cell. Text that does not parse as a number throws and is caught below,
            // leaving the derived cells as they were.
            var stockQuantity = Convert.ToDecimal(row.Cells[AppLanguage.I18n("00fl.stock_quantity", "0000fl.stock_quantity")].Value ?? 0);
            var quantity = Convert.ToDecimal(row.Cells[AppLanguage.I18n("00fr.quantity", "0000fr.quantity")].Value ?? 0);
            var unitCost = Convert.ToDecimal(row.Cells[AppLanguage.I18n("00fs.unit_cost", "0000fs.unit_cost")].Value ?? 0);

            // Calculate main quantity = input quantity * conversion rate
            var mainQuantity = quantity * unit.ConversionRate;

            // Compare with stock and determine input/output
            var difference = mainQuantity - stockQuantity;
            // At most one of input and output can be non-zero, and equal counts give zero for
            // both.
            var inputQuantity = difference > 0 ? difference : 0;
            var outputQuantity = difference < 0 ? Math.Abs(difference) : 0;

            // Calculate values
            var inputValue = inputQuantity * unitCost;
            var outputValue = outputQuantity * unitCost;

            
            row.Cells[AppLanguage.I18n("00fu.main_qty", "0000fu.main_qty")].Value = mainQuantity;
            row.Cells[AppLanguage.I18n("00fv.input_quantity", "0000fv.input_quantity")].Value = inputQuantity;
            row.Cells[AppLanguage.I18n("00fw.output_quantity", "0000fw.output_quantity")].Value = outputQuantity;
            row.Cells[AppLanguage.I18n("00fx.input_value", "0000fx.input_value")].Value = inputValue;
            row.Cells[AppLanguage.I18n("00fy.output_value", "0000fy.output_value")].Value = outputValue;

            // Highlight non-zero input quantity in green
            if (inputQuantity > 0) {
                row.Cells[AppLanguage.I18n("00fv.input_quantity", "0000fv.input_quantity")].Style.ForeColor = Color.Green;
                row.Cells[AppLanguage.I18n("00fv.input_quantity", "0000fv.input_quantity")].Style.BackColor = Color.LightGreen;
            } else {
                // Resets to black on white when the surplus returns to zero, so an earlier
                // highlight does not linger.
                row.Cells[AppLanguage.I18n("00fv.input_quantity", "0000fv.input_quantity")].Style.ForeColor = Color.Black;
                row.Cells[AppLanguage.I18n("00fv.input_quantity", "0000fv.input_quantity")].Style.BackColor = Color.White;
            }

            // Highlight non-zero output quantity in red
            if (outputQuantity > 0) {
                row.Cells[AppLanguage.I18n("00fw.output_quantity", "0000fw.output_quantity")].Style.ForeColor = Color.Red;
                row.Cells[AppLanguage.I18n("00fw.output_quantity", "0000fw.output_quantity")].Style.BackColor = Color.LightPink;
            } else {
                row.Cells[AppLanguage.I18n("00fw.output_quantity", "0000fw.output_quantity")].Style.ForeColor = Color.Black;
                row.Cells[AppLanguage.I18n("00fw.output_quantity", "0000fw.output_quantity")].Style.BackColor = Color.White;
            }
        }
        catch (Exception ex)
        {
            // Errors go only to the console; the dialog stays usable and the row keeps its
            // previous derived values.
            Console.WriteLine(AppLanguage.I18n("errorRecalculating.message", "Error recalculating: ") + ex.Message);
        }
    }

    

    /// <summary>
    /// Cancels any earlier load, disables both grids and reads the warehouse name. It then runs one
    /// query for the products that have an inventory row in this warehouse, with their main unit,
    /// unit conversions, and that row's quantity and average cost. The results become view models
    /// ordered by product code with DashSeparatedNumberComparer and numbered from 1; every
    /// product's selection state is reset to unselected and the upper grid is redrawn. Cancellation
    /// ends silently, other errors are shown and logged, and the grids are re-enabled in every case
    /// unless the form is gone.
    /// </summary>
    private async Task LoadDataAsync()
    {
        _loadCts?.Cancel();
        _loadCts?.Dispose();
        _loadCts = new CancellationTokenSource();
        var loadToken = _loadCts.Token;

        if (!IsDisposed) { tblAvailableProducts.Enabled = false; tblSelectedProducts.Enabled = false; }

        try
        {
            // Get warehouse details for display
            var warehouseName = await _context.Warehouses
                .Where(w => w.Id == _warehouseId)
                .Select(w => w.Name)
                .FirstOrDefaultAsync(loadToken);
                
            // Store this for later display in grid
            var warehouseNameForDisplay = warehouseName ?? AppLanguage.I18n("unknownWarhouse.information", "Unknown Warehouse");

            // Stops between the two queries if a newer load or the form closing has cancelled this
            // one.
            loadToken.ThrowIfCancellationRequested();

            // Single query: Products + stock quantity + average cost + Unit + Warehouse + Conversions
            // Uses AsNoTracking for read-only picker data (no change tracking overhead)
            var productEcosts = await _context.Products
                .AsNoTracking()
                .Include(p => p.Unit)
                .Include(p => p.ProductUnitConversions)
                    .ThenInclude(c => c.Unit)
                .Include(p => p.Inventory)
                    .ThenInclude(i => i.Warehouse)
                .Where(p => p.Inventory.Any(i => i.WarehouseId == _warehouseId))
                .Select(p => new
                {
                    Product = p,
                    StockQuantity = p.Inventory.Where(i => i.WarehouseId == _warehouseId).Select(i => i.Quantity).FirstOrDefault(),
                    AverageCost = p.Inventory.Where(i => i.WarehouseId == _warehouseId).Select(i => i.AverageCostPrice).FirstOrDefault()
                })
                .ToListAsync(loadToken);

            loadToken.ThrowIfCancellationRequested();
            // The form may have closed while the query ran, and nothing below may touch its
            // controls then.
            if (IsDisposed) return;

            // Each product's unit list starts with its main unit at rate 1, followed by one entry
            // per conversion with that conversion's rate, so the first unit is always the main
            // unit.
            _availableProducts = productEcosts
                .Select(p => new ProductsViewModel
                {
                    ProductId = p.Product.Id,
                    ProductCode = p.Product.Code,
                    WarehouseName = warehouseNameForDisplay,
                    ProductName = p.Product.Name,
                    StockQuantity = p.StockQuantity,
                    AverageCost = p.AverageCost,
                    MainUnitId = p.Product.Unit.Id,
                    MainUnitName = p.Product.Unit.Name,
                    Units = new List<UnitViewModel>
                    {
                        new()
                        {
                            UnitId = p.Product.Unit.Id,
                            UnitName = p.Product.Unit.Name,
                            ConversionRate = 1
                        }
                    }.Concat(p.Product.ProductUnitConversions.Select(c => new UnitViewModel
                    {
                        UnitId = c.Unit.Id,
                        UnitName = c.Unit.Name,
                        ConversionRate = c.ConversionRate
                    })).ToList()
                })
                .OrderBy(p => p.ProductCode, new DashSeparatedNumberComparer()).Select((p, i) => { p.SortIndex = i + 1; return p; }).ToList();

            // Every product starts unselected after a load, so a reload drops earlier checks in
            // the upper grid.
            _productSelectionState.Clear();
            _productUserCheckState.Clear();

            foreach (var product in _availableProducts)
            {
                _productSelectionState[product.ProductId] = false;
                _productUserCheckState[product.ProductId] = false;
            }

            LoadAvailableProducts();
        }
        catch (OperationCanceledException) { }
        catch (Exception ex) 
        { 
            // Once the form is disposed, a failure produces neither a message nor a log entry.
            if (!IsDisposed)
            {
                CustomMessageBox.Show(AppLanguage.I18n("errorLoadingProducts.message", "Error loading products: ") + ex.Message, AppLanguage.I18n("error", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                AppLogger.LogError(ex, AppLanguage.I18n("butFormCouldntLoadProducts.information", "But form couldn't load products for warehouse: ") + _warehouseId);
            }
        }
        finally
        {
            // Runs on success, error and cancellation alike.
            if (!IsDisposed) { tblAvailableProducts.Enabled = true; tblSelectedProducts.Enabled = true; }
        }
    }

    

    /// <summary>
    /// Commits any pending edit, then turns each lower-grid row into a result. Rows whose product
    /// or unit cannot be found are skipped, and rows with quantity zero or less are reported as
    /// errors. The remaining rows carry the counted quantity, its main-unit equivalent, and the
    /// input, output and cost cells computed by RecalculateRow. The dialog closes with OK only when
    /// there are no errors and at least one result; otherwise DialogResult is reset to None, which
    /// keeps the modal dialog open even though the Accept button carries DialogResult.OK.
    /// </summary>
    private void OnAcceptClicked(object? sender, EventArgs e)
    {
        try
        {
            // A value still being typed is committed so the quantity read below matches what the
            // user sees.
            if (tblSelectedProducts.IsCurrentCellDirty)
            {
                tblSelectedProducts.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
            tblSelectedProducts.EndEdit();

            // Cleared first so a later Accept after a rejected attempt does not keep earlier
            // results.
            SelectionResults.Clear();
            var errors = new List<string>();

            foreach (DataGridViewRow row in tblSelectedProducts.Rows)
            {
                if (row.IsNewRow) continue;

                var productId = Convert.ToInt64(row.Cells[AppLanguage.I18n("00fg.product_id", "0000fg.product_id")].Value);
                var product = _availableProducts.FirstOrDefault(p => p.ProductId == productId);
                if (product == null) continue;

                var quantity = Convert.ToDecimal(row.Cells[AppLanguage.I18n("00fr.quantity", "0000fr.quantity")].Value ?? 0);
                if (quantity <= 0)
                {
                    errors.Add(AppLanguage.I18n("invalidQuantityFor.message", "Invalid quantity for product: ") + product.ProductName + AppLanguage.I18n("quantityMustBePositive.message", " (quantity must be greater than zero)"));
                    continue;
                }

                var unitId = Convert.ToInt64(row.Cells[AppLanguage.I18n("00fp.unit_id", "0000fp.unit_id")].Value);
                var unitCost = Convert.ToDecimal(row.Cells[AppLanguage.I18n("00fs.unit_cost", "0000fs.unit_cost")].Value ?? 0);
                var inputQuantity = Convert.ToDecimal(row.Cells[AppLanguage.I18n("00fv.input_quantity", "0000fv.input_quantity")].Value ?? 0);
                var outputQuantity = Convert.ToDecimal(row.Cells[AppLanguage.I18n("00fw.output_quantity", "0000fw.output_quantity")].Value ?? 0);

                var unit = product.Units.FirstOrDefault(u => u.UnitId == unitId);
                if (unit == null) continue;

                // CalculatedQuantity repeats the main-unit conversion from the counted quantity,
                // e.g. 2 in a unit of rate 6 gives 12.
                SelectionResults.Add(new InvCountProductSelectionResult
                {
                    ProductId = productId,
                    ProductName = product.ProductName ?? AppLanguage.I18n("00ic.string", "0000ic.string"),
                    UnitId = unitId,
                    UnitName = unit.UnitName ?? AppLanguage.I18n("00ic.string", "0000ic.string"),
                    MainUnitId = product.MainUnitId,
                    CurrentInventory = product.StockQuantity,
                    CountedQuantity = quantity,
                    ConversionRate = unit.ConversionRate,
                    CalculatedQuantity = quantity * unit.ConversionRate,
                    CalculatedInputQuantity = inputQuantity,
                    CalculatedOutputQuantity = outputQuantity,
                    UnitCost = unitCost
                });
            }

            if (errors.Count > 0)
            {
                // At most five errors are listed; with 7 errors the message shows five and then a
                // line saying 2 more.
                var message = AppLanguage.I18n("pleaseFixErrors.message", "Please fix the following errors:") + Environment.NewLine + string.Join(Environment.NewLine, errors.Take(5));
                if (errors.Count > 5)
                {
                    message += AppLanguage.I18n("andMore.message", Environment.NewLine + "... and ") + (errors.Count - 5) + AppLanguage.I18n("moreErrors.message", " more");
                }
                CustomMessageBox.Show(message, AppLanguage.I18n("error", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                DialogResult = DialogResult.None;
                return;
            }

            // Reached with no errors but no results, for example when the lower grid is empty or
            // every row was skipped because its unit is no longer found.
            if (SelectionResults.Count == 0)
            {
                CustomMessageBox.Show(AppLanguage.I18n("noProductsSelected.message", "No products selected."), AppLanguage.I18n("error", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                DialogResult = DialogResult.None;
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception ex)
        {
            CustomMessageBox.Show(AppLanguage.I18n("errorAcceptingSelection.message", "Error accepting selection: ") + ex.Message, AppLanguage.I18n("error", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            DialogResult = DialogResult.None;
        }
    }

    /// <summary>
    /// Closes with Cancel and leaves SelectionResults as it stood after the last Accept attempt.
    /// </summary>
    private void OnCancelClicked(object? sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    #region Window State Management

    /// <summary>
    /// Centres the form in the working area of the screen it is on, which excludes the taskbar, and
    /// replaces the earlier start-position settings with this location. A form 1000 wide on a
    /// working area 1920 wide starting at 0 gets Left 460. A form that starts maximized or
    /// minimized is not moved.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // Manually center after load, respecting screen boundaries
        if (WindowState == FormWindowState.Normal)
        {
            StartPosition = FormStartPosition.Manual;
            var screenRect = Screen.FromControl(this).WorkingArea;
            Location = new Point(
                screenRect.Left + (screenRect.Width - Width) / 2,
                screenRect.Top + (screenRect.Height - Height) / 2
            );
        }
    }

    /// <summary>
    /// Cancels a pending search filter and a running load before the base class handles closing.
    /// The queued callbacks check their tokens and IsDisposed, so they return without touching the
    /// grids.
    /// </summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        try
        {
            _searchCts?.Cancel();
            _searchCts?.Dispose();
            _searchCts = null;
            _loadCts?.Cancel();
            _loadCts?.Dispose();
            _loadCts = null;
        }
        catch { /* background task may still reference these handles */ }

        base.OnFormClosing(e);
    }

    #endregion

    /// <summary>
    /// The components container owns the two tooltips created in InitializeComponent, so disposing
    /// it releases them; the base class releases the child controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Designer

    /// <summary>
    /// Builds the designer layout: a search box docked at the top, a horizontal split with the
    /// available-products grid above and the selected-products grid below, and a bottom bar holding
    /// Cancel, Accept and the status label. Both grids are right-to-left and do not let the user
    /// add or delete rows. The upper grid selects whole rows and is read-only, while the lower one
    /// selects single cells. AcceptButton makes Enter press Accept unless a control handles the key
    /// first.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        var dataGridViewCellStyle1 = new DataGridViewCellStyle();
        var dataGridViewCellStyle2 = new DataGridViewCellStyle();
        var dataGridViewCellStyle3 = new DataGridViewCellStyle();
        var dataGridViewCellStyle4 = new DataGridViewCellStyle();
        var dataGridViewCellStyle5 = new DataGridViewCellStyle();
        var dataGridViewCellStyle6 = new DataGridViewCellStyle();
        toolTip1 = new ToolTip(components);
        tblAvailableProducts = new DataGridView();
        toolTip2 = new ToolTip(components);
        tbProductFilter = new TextBox();
        btnAccept = new Button();
        btnCancel = new Button();
        pnlSearch = new Panel();
        splitContainer = new SplitContainer();
        tblSelectedProducts = new DataGridView();
        pnlButtons = new Panel();
        pnlStatus = new Panel();
        NoOfSelectedProducts = new Label();
        ((ISupportInitialize)tblAvailableProducts).BeginInit();
        pnlSearch.SuspendLayout();
        ((ISupportInitialize)splitContainer).BeginInit();
        splitContainer.Panel1.SuspendLayout();
        splitContainer.Panel2.SuspendLayout();
        splitContainer.SuspendLayout();
        ((ISupportInitialize)tblSelectedProducts).BeginInit();
        pnlButtons.SuspendLayout();
        pnlStatus.SuspendLayout();
        SuspendLayout();
        // 
        // tblAvailableProducts
        // 
        tblAvailableProducts.AllowUserToAddRows = false;
        tblAvailableProducts.AllowUserToDeleteRows = false;
        tblAvailableProducts.AllowUserToOrderColumns = true;
        tblAvailableProducts.AllowUserToResizeRows = false;
        tblAvailableProducts.BackgroundColor = Color.FromArgb(168, 203, 216);
        tblAvailableProducts.BorderStyle = BorderStyle.None;
        dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle1.BackColor = Color.FromArgb(143, 184, 200);
        dataGridViewCellStyle1.Font = new Font("Segoe UI", 8.28F, FontStyle.Bold);
        dataGridViewCellStyle1.ForeColor = Color.Black;
        dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
        tblAvailableProducts.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        tblAvailableProducts.ColumnHeadersHeight = 32;
        tblAvailableProducts.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
        dataGridViewCellStyle2.Font = new Font("Segoe UI", 9.2F);
        dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle2.SelectionBackColor = Color.FromArgb(115, 206, 225);
        dataGridViewCellStyle2.SelectionForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
        tblAvailableProducts.DefaultCellStyle = dataGridViewCellStyle2;
        tblAvailableProducts.Dock = DockStyle.Fill;
        tblAvailableProducts.EnableHeadersVisualStyles = false;
        tblAvailableProducts.Font = new Font("Segoe UI", 9.2F);
        tblAvailableProducts.Location = new Point(0, 0);
        tblAvailableProducts.MultiSelect = false;
        tblAvailableProducts.Name = "tblAvailableProducts";
        tblAvailableProducts.ReadOnly = true;
        tblAvailableProducts.RightToLeft = RightToLeft.Yes;
        dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle3.BackColor = Color.FromArgb(143, 184, 200);
        dataGridViewCellStyle3.Font = new Font("Segoe UI", 9.2F);
        dataGridViewCellStyle3.ForeColor = Color.Black;
        dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
        tblAvailableProducts.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
        tblAvailableProducts.RowHeadersVisible = false;
        tblAvailableProducts.RowHeadersWidth = 15;
        tblAvailableProducts.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        tblAvailableProducts.Size = new Size(946, 250);
        tblAvailableProducts.TabIndex = 2;
        // 
        // tbProductFilter
        // 
        tbProductFilter.BackColor = Color.FromArgb(255, 255, 255);
        tbProductFilter.BorderStyle = BorderStyle.None;
        tbProductFilter.Font = new Font("Segoe UI", 9.2F);
        tbProductFilter.ForeColor = Color.FromArgb(26, 46, 53);
        tbProductFilter.Location = new Point(25, 6);
        tbProductFilter.Name = "tbProductFilter";
        tbProductFilter.RightToLeft = RightToLeft.Yes;
        tbProductFilter.Size = new Size(810, 22);
        tbProductFilter.TabIndex = 0;
        toolTip2.SetToolTip(tbProductFilter, "Search by product name or code");
        // 
        // btnAccept
        // 
        btnAccept.BackColor = Color.FromArgb(168, 203, 216);
        btnAccept.DialogResult = DialogResult.OK;
        btnAccept.FlatAppearance.BorderSize = 0;
        btnAccept.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnAccept.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnAccept.FlatStyle = FlatStyle.Flat;
        btnAccept.Font = new Font("Segoe UI", 9.2F);
        btnAccept.ForeColor = Color.FromArgb(26, 46, 53);
        btnAccept.Location = new Point(144, 8);
        btnAccept.Name = "btnAccept";
        btnAccept.Size = new Size(120, 27);
        btnAccept.TabIndex = 0;
        btnAccept.Text = "Accept";
        btnAccept.TextImageRelation = TextImageRelation.ImageBeforeText;
        toolTip2.SetToolTip(btnAccept, "Accept the selected products");
        btnAccept.UseVisualStyleBackColor = false;
        // 
        // btnCancel
        // 
        btnCancel.BackColor = Color.FromArgb(168, 203, 216);
        btnCancel.DialogResult = DialogResult.Cancel;
        btnCancel.FlatAppearance.BorderSize = 0;
        btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnCancel.FlatStyle = FlatStyle.Flat;
        btnCancel.Font = new Font("Segoe UI", 9.2F);
        btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
        btnCancel.Location = new Point(12, 8);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(120, 27);
        btnCancel.TabIndex = 1;
        btnCancel.Text = "Cancel";
        btnCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
        toolTip2.SetToolTip(btnCancel, "Close without selecting");
        btnCancel.UseVisualStyleBackColor = false;
        // 
        // pnlSearch
        // 
        pnlSearch.BackColor = Color.FromArgb(235, 242, 244);
        pnlSearch.Controls.Add(tbProductFilter);
        pnlSearch.Dock = DockStyle.Top;
        pnlSearch.Font = new Font("Segoe UI", 9.2F);
        pnlSearch.ForeColor = Color.FromArgb(26, 46, 53);
        pnlSearch.Location = new Point(0, 0);
        pnlSearch.Name = "pnlSearch";
        pnlSearch.Size = new Size(954, 34);
        pnlSearch.TabIndex = 5;
        // 
        // splitContainer
        // 
        splitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        splitContainer.BackColor = Color.FromArgb(235, 242, 244);
        splitContainer.Font = new Font("Segoe UI", 9.2F);
        splitContainer.ForeColor = Color.FromArgb(26, 46, 53);
        splitContainer.Location = new Point(3, 35);
        splitContainer.Name = "splitContainer";
        splitContainer.Orientation = Orientation.Horizontal;
        // 
        // splitContainer.Panel1
        // 
        splitContainer.Panel1.BackColor = Color.FromArgb(235, 242, 244);
        splitContainer.Panel1.Controls.Add(tblAvailableProducts);
        splitContainer.Panel1.Font = new Font("Segoe UI", 9.2F);
        splitContainer.Panel1.ForeColor = Color.FromArgb(26, 46, 53);
        splitContainer.Panel1.RightToLeft = RightToLeft.Yes;
        // 
        // splitContainer.Panel2
        // 
        splitContainer.Panel2.BackColor = Color.FromArgb(235, 242, 244);
        splitContainer.Panel2.Controls.Add(tblSelectedProducts);
        splitContainer.Panel2.Font = new Font("Segoe UI", 9.2F);
        splitContainer.Panel2.ForeColor = Color.FromArgb(26, 46, 53);
        splitContainer.Panel2.RightToLeft = RightToLeft.Yes;
        splitContainer.Size = new Size(946, 476);
        splitContainer.SplitterDistance = 250;
        splitContainer.SplitterWidth = 15;
        splitContainer.TabIndex = 6;
        // 
        // tblSelectedProducts
        // 
        tblSelectedProducts.AllowUserToAddRows = false;
        tblSelectedProducts.AllowUserToDeleteRows = false;
        tblSelectedProducts.AllowUserToOrderColumns = true;
        tblSelectedProducts.BackgroundColor = Color.FromArgb(168, 203, 216);
        tblSelectedProducts.BorderStyle = BorderStyle.None;
        dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle4.BackColor = Color.FromArgb(143, 184, 200);
        dataGridViewCellStyle4.Font = new Font("Segoe UI", 8.28F, FontStyle.Bold);
        dataGridViewCellStyle4.ForeColor = Color.Black;
        dataGridViewCellStyle4.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle4.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
        tblSelectedProducts.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
        tblSelectedProducts.ColumnHeadersHeight = 32;
        tblSelectedProducts.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle5.BackColor = Color.FromArgb(232, 240, 242);
        dataGridViewCellStyle5.Font = new Font("Segoe UI", 9.2F);
        dataGridViewCellStyle5.ForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle5.SelectionBackColor = Color.FromArgb(115, 206, 225);
        dataGridViewCellStyle5.SelectionForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle5.WrapMode = DataGridViewTriState.False;
        tblSelectedProducts.DefaultCellStyle = dataGridViewCellStyle5;
        tblSelectedProducts.Dock = DockStyle.Fill;
        tblSelectedProducts.EnableHeadersVisualStyles = false;
        tblSelectedProducts.Font = new Font("Segoe UI", 9.2F);
        tblSelectedProducts.Location = new Point(0, 0);
        tblSelectedProducts.MultiSelect = false;
        tblSelectedProducts.Name = "tblSelectedProducts";
        tblSelectedProducts.RightToLeft = RightToLeft.Yes;
        dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle6.BackColor = Color.FromArgb(143, 184, 200);
        dataGridViewCellStyle6.Font = new Font("Segoe UI", 9.2F);
        dataGridViewCellStyle6.ForeColor = Color.Black;
        dataGridViewCellStyle6.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle6.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle6.WrapMode = DataGridViewTriState.True;
        tblSelectedProducts.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
        tblSelectedProducts.RowHeadersVisible = false;
        tblSelectedProducts.RowHeadersWidth = 15;
        tblSelectedProducts.SelectionMode = DataGridViewSelectionMode.CellSelect;
        tblSelectedProducts.Size = new Size(946, 211);
        tblSelectedProducts.TabIndex = 3;
        // 
        // pnlButtons
        // 
        pnlButtons.BackColor = Color.FromArgb(235, 242, 244);
        pnlButtons.Controls.Add(pnlStatus);
        pnlButtons.Controls.Add(btnAccept);
        pnlButtons.Controls.Add(btnCancel);
        pnlButtons.Dock = DockStyle.Bottom;
        pnlButtons.Font = new Font("Segoe UI", 9.2F);
        pnlButtons.ForeColor = Color.FromArgb(26, 46, 53);
        pnlButtons.Location = new Point(0, 516);
        pnlButtons.Name = "pnlButtons";
        pnlButtons.Size = new Size(954, 45);
        pnlButtons.TabIndex = 7;
        // 
        // pnlStatus
        // 
        pnlStatus.BackColor = Color.FromArgb(235, 242, 244);
        pnlStatus.Controls.Add(NoOfSelectedProducts);
        pnlStatus.Font = new Font("Segoe UI", 9.2F);
        pnlStatus.ForeColor = Color.FromArgb(26, 46, 53);
        pnlStatus.Location = new Point(501, 9);
        pnlStatus.Name = "pnlStatus";
        pnlStatus.Size = new Size(450, 24);
        pnlStatus.TabIndex = 5;
        // 
        // NoOfSelectedProducts
        // 
        NoOfSelectedProducts.AutoSize = true;
        NoOfSelectedProducts.BackColor = Color.Transparent;
        NoOfSelectedProducts.Dock = DockStyle.Fill;
        NoOfSelectedProducts.Font = new Font("Segoe UI", 9.2F);
        NoOfSelectedProducts.ForeColor = Color.FromArgb(26, 46, 53);
        NoOfSelectedProducts.Location = new Point(0, 0);
        NoOfSelectedProducts.Name = "NoOfSelectedProducts";
        NoOfSelectedProducts.Size = new Size(25, 22);
        NoOfSelectedProducts.TabIndex = 3;
        NoOfSelectedProducts.Text = "0";
        // 
        // FrmInvCountProductSelector
        // 
        AcceptButton = btnAccept;
        AutoScaleDimensions = new SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;
        BackColor = Color.White;
        ClientSize = new Size(954, 561);
        Controls.Add(pnlSearch);
        Controls.Add(splitContainer);
        Controls.Add(pnlButtons);
        Font = new Font("Segoe UI", 9.75F);
        MaximizeBox = false;
        MinimizeBox = false;
        MinimumFormSize = new Size(900, 500);
        MinimumSize = new Size(900, 500);
        Name = "FrmInvCountProductSelector";
        StartPosition = FormStartPosition.CenterParent;
        Text = "Select Products";
        ((ISupportInitialize)tblAvailableProducts).EndInit();
        pnlSearch.ResumeLayout(false);
        splitContainer.Panel1.ResumeLayout(false);
        splitContainer.Panel2.ResumeLayout(false);
        ((ISupportInitialize)splitContainer).EndInit();
        splitContainer.ResumeLayout(false);
        ((ISupportInitialize)tblSelectedProducts).EndInit();
        pnlButtons.ResumeLayout(false);
        pnlStatus.ResumeLayout(false);
        pnlStatus.PerformLayout();
        ResumeLayout(false);
    }

    #endregion
}
