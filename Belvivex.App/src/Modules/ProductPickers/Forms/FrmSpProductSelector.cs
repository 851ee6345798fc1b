/*
 * Dialog that lets the user pick products from one warehouse for an invoice, choose a unit and
 * quantity for each, and hand the result back through SelectionResults. The constructor starts
 * InitializeAsync, which wires events, builds both grids, reads the default price type and then
 * loads every active product with its stock, reservations, units and prices into _products.
 * Clicking a row in the upper grid flips its entry in _checkedStates and goes through
 * ToggleProductSelection, which keeps _selectedProducts and the lower grid in step. Unit and
 * quantity edits in the lower grid reprice the row and recompute the quantity left in stock.
 * Confirming checks every selected row, rejects zero quantities and, unless the invoice type adds
 * stock, rejects shortages, then fills SelectionResults and closes with OK.
 */
using System.ComponentModel;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Modules.ProductPickers.Helpers;
using Belvivex.App.Modules.ProductPickers.ViewModels;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Modules.ProductPickers.Forms;

public class FrmSpProductSelector : BaseForm
{
    /// <summary>
    /// Warehouse whose name, inventory row and open order reservations LoadProductsAsync reads; it
    /// is fixed for the life of the dialog.
    /// </summary>
    private readonly long _warehouseId;
    /// <summary>
    /// Full product list from the last load, replaced on each reload; filtering, substitute lookup,
    /// repricing and validation all look products up here by id.
    /// </summary>
    private List<SpProductsViewModel> _products = new();
    /// <summary>
    /// Price type whose active prices are loaded; it starts from the app settings and changes only
    /// through SelectPriceTypeAsync, which then reloads products.
    /// </summary>
    private long _priceTypeId;
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    private readonly AppEnums.InvoiceType _invoiceType;
    /// <summary>
    /// View models that track the rows of dgvSelected; ToggleProductSelection checks for the
    /// product id before adding, so it holds at most one entry per product.
    /// </summary>
    private readonly List<SpSelectedProductsViewModel> _selectedProducts = new();
    /// <summary>
    /// Check flag per product id, kept apart from the grid so a row rebuilt by filtering shows the
    /// right box; LoadProductsAsync resets every loaded product to false.
    /// </summary>
    private readonly Dictionary<long, bool> _checkedStates = new();
    private Button _btnTogglePanels;
    private bool _isStockIncreasing;
    /// <summary>
    /// Re-entrancy guard: the CellValueChanged handler writes the price and amount cells, which
    /// raise CellValueChanged again, and this flag makes those nested calls return at once.
    /// </summary>
    private bool _isUpdatingRow;
    /// <summary>
    /// Cancels a product load that is still running; LoadProductsAsync replaces it on each call and
    /// OnFormClosing disposes it.
    /// </summary>
    private CancellationTokenSource _loadCts;
    /// <summary>
    /// Debounce token for the search box: each new keystroke cancels the filter still waiting from
    /// the previous one.
    /// </summary>
    private CancellationTokenSource _searchCts;
    private IContainer components;
    private ToolTip toolTip;
    private Panel pnlTop;
    private TextBox txtSearch;
    private SplitContainer splitContainer;
    private DataGridView dgvProducts;
    private DataGridView dgvSelected;
    private Panel pnlBottom;
    private Button btnOk;
    private Button btnCancel;
    private TextBox txtPriceType;
    private Button btnPriceType;
    private Panel pnlInfo;
    private Label lblInfo;
    /// <summary>
    /// True for invoice types that add stock; when set, the remaining quantity is shown without
    /// subtracting the chosen quantity and shortages are neither marked nor reported.
    /// </summary>
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    private bool IsStockIncreasing
    {
        get => _isStockIncreasing;
        set => _isStockIncreasing = value;
    }
    /// <summary>
    /// Filled only by BtnOk_Click and cleared at the start of each attempt, so after a failed
    /// attempt or a cancel it may hold partial rows; callers should read it only after
    /// DialogResult.OK.
    /// </summary>
    public List<SpProductSelectionResult> SelectionResults { get; private set; } = new();

    public FrmSpProductSelector(IDbContextFactory<DBContext> dbContextFactory, long warehouseId, AppEnums.InvoiceType invoiceType)
    {
        InitializeComponent();
        _dbContextFactory = dbContextFactory;
        _warehouseId = warehouseId;
        _invoiceType = invoiceType;
        EnableEnterKeyNavigation = false;
        EnableArrowKeyNavigation = false;
        // Purchase and SaleReturn add goods to the warehouse, so only those two skip the stock
        // check; for example a Sale gives false and shortages block confirmation.
        IsStockIncreasing = invoiceType == AppEnums.InvoiceType.Purchase || invoiceType == AppEnums.InvoiceType.SaleReturn;
        // Everything beyond the designer controls happens in InitializeAsync, run here behind a
        // loading message, so grid columns and event handlers exist only once it has run.
        ControlExtensions.RunWithHiddenLoading(this, InitializeAsync, UiStrings.LoadingMessage());
    }
    /// <summary>
    /// Order matters here: both grids get their columns before Attach receives the column names,
    /// and the price type is read before products because LoadProductsAsync filters prices by
    /// _priceTypeId.
    /// </summary>
    private async Task InitializeAsync()
    {
        // Any invoice type other than the four listed gets the default title.
        Text = _invoiceType switch
        {
            AppEnums.InvoiceType.Sale => UiStrings.TitleSale(),
            AppEnums.InvoiceType.Purchase => UiStrings.TitlePurchase(),
            AppEnums.InvoiceType.SaleReturn => UiStrings.TitleSaleReturn(),
            AppEnums.InvoiceType.PurchaseReturn => UiStrings.TitlePurchaseReturn(),
            _ => UiStrings.TitleDefault()
        };
        StartPosition = FormStartPosition.CenterScreen;
        // The selected-products panel stays hidden until the first product is picked;
        // AddSelectedRow opens it again.
        splitContainer.Panel2Collapsed = true;
        PreserveControlStyle.PreserveColor(lblInfo, true);
        // The info label's text and color tell the user whether stock will be checked for this
        // invoice type.
        if (IsStockIncreasing)
        {
            lblInfo.Text = UiStrings.StockIgnoredInfo();
            lblInfo.BackColor = Session.CurrentTheme.SuccessBackColor;
        }
        else
        {
            lblInfo.Text = UiStrings.StockCheckedInfo();
            lblInfo.BackColor = Session.CurrentTheme.WarningBackColor;
        }
        CreateTogglePanelsButton();
        txtSearch.TextChanged += TxtSearch_TextChanged;
        btnOk.Click += BtnOk_Click;
        btnCancel.Click += BtnCancel_Click;
        // At this point _products is still empty, so the product grid gets its columns but no rows
        // until LoadProductsAsync fills it.
        SetupProductsGrid();
        SetupSelectedGrid();
        // Attach receives the search box, the product grid, the name, select and id column names,
        // and three callbacks: OnProductChecked, ClearFilter and Confirm.
        ProductPickerHelper.Attach(this, txtSearch, dgvProducts, UiStrings.ColProductName(), UiStrings.ColSelect(), UiStrings.ColProductId(), OnProductChecked, ClearFilter, Confirm);
        await LoadDefaultPriceTypeAsync();
        await LoadProductsAsync();
    }
    /// <summary>
    /// Builds the product grid: a checkbox column first, then read-only text columns from the tuple
    /// table; the grid is then filled from _products and row clicks are wired.
    /// </summary>
    private void SetupProductsGrid()
    {
        dgvProducts.Columns.Add(new DataGridViewCheckBoxColumn
        {
            Name = UiStrings.ColSelect(),
            HeaderText = UiStrings.ColSelectHeader(),
            Width = 60,
            ReadOnly = false
        });
        // Each tuple gives name, header, width and format; a width of zero marks a hidden column,
        // used for the product id that the click handlers read back from each row.
        var columns = new[]
        {
            (Name: UiStrings.ColProductId(), Header: UiStrings.ColProductId(), Width: 0, Format: UiStrings.DefaultText()),
            (Name: UiStrings.ColRowNumber(), Header: UiStrings.ColRowNumberHeader(), Width: 50, Format: UiStrings.DefaultText()),
            (Name: UiStrings.ColWarehouse(), Header: UiStrings.ColWarehouseHeader(), Width: 80, Format: UiStrings.DefaultText()),
            (Name: UiStrings.ColProductCode(), Header: UiStrings.ColProductCodeHeader(), Width: 70, Format: UiStrings.DefaultText()),
            (Name: UiStrings.ColProductName(), Header: UiStrings.ColProductNameHeader(), Width: 200, Format: UiStrings.DefaultText()),
            (Name: UiStrings.ColStock(), Header: UiStrings.ColStockHeader(), Width: 80, Format: UiStrings.QuantityFormat()),
            (Name: UiStrings.ColReserved(), Header: UiStrings.ColReservedHeader(), Width: 80, Format: UiStrings.QuantityFormat()),
            (Name: UiStrings.ColSaleable(), Header: UiStrings.ColSaleableHeader(), Width: 80, Format: UiStrings.QuantityFormat()),
            (Name: UiStrings.ColMainUnit(), Header: UiStrings.ColMainUnitHeader(), Width: 100, Format: UiStrings.DefaultText()),
            (Name: UiStrings.ColUnitPrice(), Header: UiStrings.ColUnitPriceHeader(), Width: 110, Format: UiStrings.QuantityFormat())
        };

        foreach (var c in columns)
        {
            dgvProducts.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = c.Name,
                HeaderText = c.Header,
                Width = Math.Max(c.Width, 5), // a hidden (0) column at the grid's minimum width
                ReadOnly = true,
                DefaultCellStyle = { Format = c.Format },
                Visible = c.Width > 0
            });
        }
        PopulateProductsGrid();
        dgvProducts.CellClick += DgvProducts_CellClick;
    }

    /// <summary>
    /// Rebuilds every row from _products in load order, restoring each checkbox from
    /// _checkedStates; a product missing from the dictionary shows unchecked.
    /// </summary>
    private void PopulateProductsGrid()
    {
        // Guards calls that arrive after the form is gone, such as a debounced search callback.
        if (IsDisposed) return;
        dgvProducts.SuspendLayout();
        try
        {
            dgvProducts.Rows.Clear();
            foreach (var p in _products)
            {
                var rowIndex = dgvProducts.Rows.Add();
                var row = dgvProducts.Rows[rowIndex];
                var isSelected = _checkedStates.ContainsKey(p.ProductId) && _checkedStates[p.ProductId];
                row.Cells[UiStrings.ColSelect()].Value = isSelected;
                row.Cells[UiStrings.ColProductId()].Value = p.ProductId;
                row.Cells[UiStrings.ColRowNumber()].Value = p.RowNumber;
                row.Cells[UiStrings.ColWarehouse()].Value = p.WarehouseName ?? UiStrings.MissingValue();
                row.Cells[UiStrings.ColProductCode()].Value = p.ProductCode ?? UiStrings.MissingValue();
                row.Cells[UiStrings.ColProductName()].Value = p.ProductName;
                row.Cells[UiStrings.ColStock()].Value = p.StockQuantity;
                row.Cells[UiStrings.ColReserved()].Value = p.ReservedQty;
                row.Cells[UiStrings.ColSaleable()].Value = p.SaleableQty;
                row.Cells[UiStrings.ColMainUnit()].Value = p.MainUnitName;
                // A zero price shows the missing-value marker rather than 0, so a product without
                // a price for the chosen type and one priced at zero look the same; 12500 is shown
                // with PriceFormat.
                row.Cells[UiStrings.ColUnitPrice()].Value = p.UnitPrice == 0 ? UiStrings.MissingValue() : p.UnitPrice.ToString(UiStrings.PriceFormat());
            }
            // Alternating row colors are applied again because the rows were just rebuilt.
            ThemeManager.SetupAlternatingRows(dgvProducts, CurrentTheme);
        }
        finally
        {
            dgvProducts.ResumeLayout();
        }
    }

    /// <summary>
    /// The grid is read-only, so a click anywhere in a data row flips the checkbox here instead; a
    /// null value counts as unchecked, so null becomes true and true becomes false.
    /// </summary>
    private void DgvProducts_CellClick(object sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex >= 0)
        {
            var checkCell = (DataGridViewCheckBoxCell)dgvProducts.Rows[e.RowIndex].Cells[UiStrings.ColSelect()];
            var isChecked = !(checkCell.Value != null && (bool)checkCell.Value);
            checkCell.Value = isChecked;
            // The product id comes from the hidden id column, not from the row index, because
            // filtering changes which product sits at each index.
            var productId = Convert.ToInt64(dgvProducts.Rows[e.RowIndex].Cells[UiStrings.ColProductId()].Value);
            _checkedStates[productId] = isChecked;
            dgvProducts.EndEdit();
            // ToggleProductSelection adds or removes the lower-grid row; its own SetProductChecked
            // call finds the state already set and changes nothing visible.
            ToggleProductSelection(productId, isChecked);
        }
    }

    /// <summary>
    /// Records the state and updates the first visible row with this id; if the product is filtered
    /// out, only the dictionary changes and the row picks it up when rebuilt.
    /// </summary>
    private void SetProductChecked(long productId, bool isChecked)
    {
        _checkedStates[productId] = isChecked;
        foreach (DataGridViewRow row in dgvProducts.Rows)
        {
            if (row.Cells[UiStrings.ColProductId()].Value != null &&
                Convert.ToInt64(row.Cells[UiStrings.ColProductId()].Value) == productId)
            {
                row.Cells[UiStrings.ColSelect()].Value = isChecked;
                return;
            }
        }
    }

    /// <summary>
    /// Empty text restores the full list at once; any other text is filtered 300 ms after the last
    /// keystroke. Typing "a" then "b" quickly cancels the "a" wait, so only one filter runs, using
    /// the box text at that moment.
    /// </summary>
    private void TxtSearch_TextChanged(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(txtSearch.Text))
        {
            // Cancels a pending filter so it cannot overwrite the restored full list; the token is
            // disposed on the next non-empty keystroke.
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
            try
            {
                // A cancelled delay throws OperationCanceledException, which the catch below
                // swallows.
                await Task.Delay(300, token);
                if (token.IsCancellationRequested) return;
                // The filter has to run on the UI thread; disposal and cancellation are checked
                // again because a keystroke or close can come between the delay and the callback.
                await InvokeAsync(() =>
                {
                    if (!IsDisposed && !token.IsCancellationRequested)
                        FilterProducts(txtSearch.Text);
                });
            }
            catch (OperationCanceledException) { }
        });
    }

    /// <summary>
    /// With empty text it falls back to PopulateProductsGrid; otherwise it shows only products
    /// whose name or code contains the text, ignoring case, with checkboxes restored from
    /// _checkedStates.
    /// </summary>
    private void FilterProducts(string searchText)
    {
        if (IsDisposed) return;
        dgvProducts.SuspendLayout();
        try
        {
            if (string.IsNullOrEmpty(searchText))
            {
                // PopulateProductsGrid suspends layout again; layout suspension nests, so the grid
                // lays out only after both matching ResumeLayout calls.
                PopulateProductsGrid();
                return;
            }

            // A null name or code compares as null, not true, so it never matches; searching "ab"
            // keeps code "AB-12" and also the name "Cable".
            var filtered = _products.Where(p =>
                p.ProductName?.Contains(searchText, StringComparison.OrdinalIgnoreCase) == true ||
                p.ProductCode?.Contains(searchText, StringComparison.OrdinalIgnoreCase) == true)
                .ToList();

            dgvProducts.Rows.Clear();

            foreach (var p in filtered)
            {
                var rowIndex = dgvProducts.Rows.Add();
                var row = dgvProducts.Rows[rowIndex];
                var isSelected = _checkedStates.ContainsKey(p.ProductId) ? _checkedStates[p.ProductId] : false;

                row.Cells[UiStrings.ColSelect()].Value = isSelected;
                row.Cells[UiStrings.ColProductId()].Value = p.ProductId;
                row.Cells[UiStrings.ColRowNumber()].Value = p.RowNumber;
                row.Cells[UiStrings.ColWarehouse()].Value = p.WarehouseName ?? UiStrings.MissingValue();
                row.Cells[UiStrings.ColProductCode()].Value = p.ProductCode ?? UiStrings.MissingValue();
                row.Cells[UiStrings.ColProductName()].Value = p.ProductName;
                row.Cells[UiStrings.ColStock()].Value = p.StockQuantity;
                row.Cells[UiStrings.ColReserved()].Value = p.ReservedQty;
                row.Cells[UiStrings.ColSaleable()].Value = p.SaleableQty;
                row.Cells[UiStrings.ColMainUnit()].Value = p.MainUnitName;
                row.Cells[UiStrings.ColUnitPrice()].Value = p.UnitPrice == 0 ? UiStrings.MissingValue() : p.UnitPrice.ToString(UiStrings.PriceFormat());
            }
        }
        finally
        {
            dgvProducts.ResumeLayout();
        }
    }

    /// <summary>
    /// Builds the selected-products grid: remove and substitute image columns act as buttons in
    /// DgvSelected_CellClick, the product id column is hidden, and only unit and quantity can be
    /// edited.
    /// </summary>
    private void SetupSelectedGrid()
    {
        var removeColumn = new DataGridViewImageColumn
        {
            Name = UiStrings.ColRemove(),
            HeaderText = UiStrings.ColRemoveHeader(),
            Image = Properties.Resources.Trash24x24,
            ImageLayout = DataGridViewImageCellLayout.Normal,
            Width = 50
        };
        dgvSelected.Columns.Add(removeColumn);

        var swapColumn = new DataGridViewImageColumn
        {
            Name = UiStrings.ColSubstitute(),
            HeaderText = UiStrings.ColSubstituteHeader(),
            Image = Properties.Resources.Substitute24x24,
            ImageLayout = DataGridViewImageCellLayout.Normal,
            Width = 50
        };
        dgvSelected.Columns.Add(swapColumn);

        dgvSelected.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = UiStrings.ColRowNumber(),
            HeaderText = UiStrings.ColRowNumberHeader(),
            Width = 50,
            ReadOnly = true
        });

        dgvSelected.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = UiStrings.ColProductId(),
            HeaderText = UiStrings.ColProductId(),
            Visible = false
        });

        dgvSelected.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = UiStrings.ColProductName(),
            HeaderText = UiStrings.ColProductNameHeader(),
            Width = 190,
            ReadOnly = true
        });

        // The column itself has no data source; AddSelectedRow and ShowSubstitutesAsync give each
        // row its own combo cell listing that product's units.
        dgvSelected.Columns.Add(new DataGridViewComboBoxColumn
        {
            Name = UiStrings.ColUnit(),
            HeaderText = UiStrings.ColUnitHeader(),
            Width = 100,
            DisplayMember = UiStrings.UnitDisplayMember(),
            ValueMember = UiStrings.UnitValueMember(),
            FlatStyle = FlatStyle.Flat,
            ReadOnly = false
        });

        // The unit column is painted by DgvSelected_CellPainting instead of the default combo box
        // drawing.
        dgvSelected.CellPainting += DgvSelected_CellPainting;

        dgvSelected.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = UiStrings.ColPrice(),
            HeaderText = UiStrings.ColPriceHeader(),
            Width = 120,
            ReadOnly = true,
            DefaultCellStyle = { Format = UiStrings.QuantityFormat() }
        });
        dgvSelected.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = UiStrings.ColQuantity(),
            HeaderText = UiStrings.ColQuantityHeader(),
            Width = 80,
            ReadOnly = false,
            DefaultCellStyle = { Format = UiStrings.QuantityFormat() }
        });
        // This column reuses the products grid's saleable name but is headed as remaining;
        // UpdateRemainingQuantity writes it and BtnOk_Click reads it for the shortage check.
        dgvSelected.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = UiStrings.ColSaleable(),
            HeaderText = UiStrings.ColRemainingHeader(),
            Width = 100,
            ReadOnly = true,
            DefaultCellStyle = { Format = UiStrings.QuantityFormat() }
        });
        dgvSelected.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = UiStrings.ColAmount(),
            HeaderText = UiStrings.ColAmountHeader(),
            Width = 130,
            ReadOnly = true,
            DefaultCellStyle = { Format = UiStrings.QuantityFormat() }
        });

        // Quantity, price and amount get three-digit grouping through the shared formatter helper.
        DataGridViewThreeDigitFormatter.EnableThreeDigitGrouping(dgvSelected, new[]
        {
            UiStrings.ColQuantity(),
            UiStrings.ColPrice(),
            UiStrings.ColAmount()
        });

        // Committing on the dirty state makes a combo choice take effect at once, so
        // CellValueChanged reprices the row without the user leaving the cell.
        dgvSelected.CurrentCellDirtyStateChanged += DgvSelected_CurrentCellDirtyStateChanged;
        dgvSelected.CellEndEdit += DgvSelected_CellEndEdit;
        dgvSelected.CellClick += DgvSelected_CellClick;
        dgvSelected.CellValueChanged += DgvSelected_CellValueChanged;
    }

    /// <summary>
    /// Adds one grid row for a selected view model and opens the lower panel if it is hidden; any
    /// failure is logged and shown to the user instead of being thrown.
    /// </summary>
    private void AddSelectedRow(SpSelectedProductsViewModel item)
    {
        if (splitContainer.Panel2Collapsed)
        {
            splitContainer.Panel2Collapsed = false;
        }

        try
        {
            var rowIndex = dgvSelected.Rows.Add();
            var row = dgvSelected.Rows[rowIndex];
            // SubUnits comes from a loaded product, whose unit list LoadProductsAsync always
            // starts with the main unit, so First has an element to return when no unit is marked
            // default.
            var defaultUnit = item.SubUnits.FirstOrDefault(u => u.IsDefault) ?? item.SubUnits.First();
            row.Cells[UiStrings.ColRowNumber()].Value = item.RowNumber;
            row.Cells[UiStrings.ColProductId()].Value = item.ProductId;
            row.Cells[UiStrings.ColProductName()].Value = item.ProductName;
            row.Cells[UiStrings.ColPrice()].Value = defaultUnit.Price ?? decimal.Zero;
            row.Cells[UiStrings.ColQuantity()].Value = item.Quantity;
            row.Cells[UiStrings.ColAmount()].Value = item.Amount;
            // Each row gets its own combo cell because the list of units differs from product to
            // product.
            var units = new DataGridViewComboBoxCell();
            units.DataSource = item.SubUnits?.ToList() ?? new List<SpUnitViewModel>();
            units.DisplayMember = UiStrings.UnitDisplayMember();
            units.ValueMember = UiStrings.UnitValueMember();
            row.Cells[UiStrings.ColUnit()] = units;
            // Setting the unit value raises CellValueChanged, whose handler takes the price from
            // that unit and recomputes the amount, replacing the amount written just above.
            if (item.SubUnits != null && item.SubUnits.Any(u => u.UnitId == item.UnitId))
            {
                row.Cells[UiStrings.ColUnit()].Value = item.UnitId;
            }
            else if (item.SubUnits != null && item.SubUnits.Any())
            {
                row.Cells[UiStrings.ColUnit()].Value = item.SubUnits.First().UnitId;
            }
            // Remaining quantity is set here as well so a new row shows its stock state at once.
            UpdateRemainingQuantity(row);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, UiStrings.AddRowErrorLog());
            CustomMessageBox.Show(UiStrings.AddRowErrorMessage() + ex.Message);
        }
    }
    /// <summary>
    /// Rewrites the row numbers as 1, 2, 3 in grid order after any add, remove or replace; the
    /// new-row placeholder is skipped.
    /// </summary>
    private void RenumberSelectedRows()
    {
        for (int i = 0; i < dgvSelected.Rows.Count; i++)
        {
            if (!dgvSelected.Rows[i].IsNewRow)
            {
                dgvSelected.Rows[i].Cells[UiStrings.ColRowNumber()].Value = i + 1;
            }
        }
    }
    /// <summary>
    /// Handles the three active columns: a unit click opens its dropdown in one click, remove
    /// deletes that row, and substitute opens the substitutes dialog.
    /// </summary>
    private void DgvSelected_CellClick(object sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex < 0) return;
        if (e.RowIndex >= 0 && dgvSelected.Columns[e.ColumnIndex].Name == UiStrings.ColUnit())
        {
            dgvSelected.BeginEdit(true);
            if (dgvSelected.EditingControl is ComboBox combo)
                combo.DroppedDown = true;
        }
        if (e.ColumnIndex == dgvSelected.Columns[UiStrings.ColRemove()].Index && e.RowIndex >= 0)
        {
            RemoveSelectedRows(e.RowIndex);
        }
        if (dgvSelected.Columns[e.ColumnIndex].Name == UiStrings.ColSubstitute())
        {
            // The task is not awaited; ShowSubstitutesAsync catches and shows its own errors from
            // the database query onward.
            _ = ShowSubstitutesAsync(e.RowIndex);
        }
    }

    /// <summary>
    /// Reacts only to unit and quantity changes. A new unit takes its price from the loaded
    /// product's unit list; a unit not found there keeps the old price. Choosing a unit with price
    /// 60000 at quantity 2 gives an amount of 120000.
    /// </summary>
    private void DgvSelected_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex < 0 || _isUpdatingRow) return;

        var row = dgvSelected.Rows[e.RowIndex];
        var col = dgvSelected.Columns[e.ColumnIndex].Name;

        if (col != UiStrings.ColUnit() && col != UiStrings.ColQuantity()) return;

        _isUpdatingRow = true;
        try
        {
            if (col == UiStrings.ColUnit() && row.Cells[UiStrings.ColUnit()].Value != null)
            {
                var unitId = Convert.ToInt32(row.Cells[UiStrings.ColUnit()].Value);
                var productId = Convert.ToInt32(row.Cells[UiStrings.ColProductId()].Value);
                var product = _products.FirstOrDefault(p => p.ProductId == productId);
                var unit = product?.Units.FirstOrDefault(u => u.UnitId == unitId);
                if (unit != null)
                {
                    row.Cells[UiStrings.ColPrice()].Value = unit.Price ?? decimal.Zero;
                }
            }

            RecalculateAmount(row);
        }
        finally
        {
            _isUpdatingRow = false;
        }
    }

    /// <summary>
    /// Amount is price times quantity, for example 2.5 × 4000 = 10000, after which the remaining
    /// quantity is refreshed; a null cell leaves the row as is, and a value that fails to convert
    /// is only logged.
    /// </summary>
    private void RecalculateAmount(DataGridViewRow row)
    {
        try
        {
            if (row.Cells[UiStrings.ColPrice()].Value == null || row.Cells[UiStrings.ColQuantity()].Value == null) return;
            var price = Convert.ToDecimal(row.Cells[UiStrings.ColPrice()].Value);
            var quantity = Convert.ToDecimal(row.Cells[UiStrings.ColQuantity()].Value);
            row.Cells[UiStrings.ColAmount()].Value = price * quantity;
            UpdateRemainingQuantity(row);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, UiStrings.AmountErrorLog());
        }
    }

    /// <summary>
    /// Remaining quantity in main units is saleable stock minus quantity × the unit's conversion
    /// rate: with 30 saleable and 2 units of rate 12 it is 30 − 24 = 6, while 3 units give −6 and
    /// the cell is marked.
    /// </summary>
    private void UpdateRemainingQuantity(DataGridViewRow row)
    {
        try
        {
            if (row.Cells[UiStrings.ColProductId()].Value == null ||
                row.Cells[UiStrings.ColUnit()].Value == null ||
                row.Cells[UiStrings.ColQuantity()].Value == null) return;
            var productId = Convert.ToInt32(row.Cells[UiStrings.ColProductId()].Value);
            var unitId = Convert.ToInt32(row.Cells[UiStrings.ColUnit()].Value);
            var quantity = Convert.ToDecimal(row.Cells[UiStrings.ColQuantity()].Value);
            var product = _products.FirstOrDefault(p => p.ProductId == productId);
            // A product or unit not found in the loaded data leaves the remaining cell unchanged.
            if (product == null) return;
            var unit = product.Units.FirstOrDefault(u => u.UnitId == unitId);
            if (unit == null) return;
            var subtractValue = quantity * unit.ConversionRate;
            // For stock-increasing invoices the cell shows saleable stock unchanged and any
            // earlier negative mark is removed.
            if (IsStockIncreasing)
            {
                row.Cells[UiStrings.ColSaleable()].Value = product.SaleableQty;
                ClearNegativeStock(row);
                return;
            }
            var remainQty = product.SaleableQty - subtractValue;
            row.Cells[UiStrings.ColSaleable()].Value = remainQty;
            if (remainQty < 0)
            {
                MarkNegativeStock(row);
            }
            else
            {
                ClearNegativeStock(row);
            }
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, UiStrings.RemainingErrorLog());
        }
    }

    /// <summary>
    /// Marks a shortage with the danger color and a bold font one point larger, and tags the cell
    /// so ClearNegativeStock resets only cells this method changed.
    /// </summary>
    private void MarkNegativeStock(DataGridViewRow row)
    {
        var cell = row.Cells[UiStrings.ColSaleable()];
        cell.Style.BackColor = Session.CurrentTheme.DangerBackColor;
        cell.Style.Font = new Font(Session.CurrentFont.FontFamily, Session.CurrentFont.Size + 1, FontStyle.Bold);
        cell.Tag = UiStrings.NegativeStockTag();
    }

    /// <summary>
    /// Restores the inherited back color and the grid's default font, but only on cells carrying
    /// the shortage tag, so other cell styling is left alone.
    /// </summary>
    private void ClearNegativeStock(DataGridViewRow row)
    {
        var cell = row.Cells[UiStrings.ColSaleable()];
        if (cell.Tag as string == UiStrings.NegativeStockTag())
        {
            cell.Style.BackColor = System.Drawing.Color.Empty;
            cell.Style.Font = dgvSelected.DefaultCellStyle.Font;
            cell.Tag = null;
        }
    }

    /// <summary>
    /// Adds or removes one product in both _selectedProducts and dgvSelected; it returns early when
    /// the product is not loaded or is already in the requested state, so repeated calls with the
    /// same arguments change nothing.
    /// </summary>
    private void ToggleProductSelection(long productId, bool isSelected)
    {
        var info = _products.FirstOrDefault(p => p.ProductId == productId);
        if (info == null) return;
        var alreadySelected = _selectedProducts.Any(p => p.ProductId == productId);
        if (isSelected == alreadySelected) return;
        if (isSelected)
        {
            if (!_selectedProducts.Any(p => p.ProductId == productId))
            {
                // The starting unit is the product's default unit, or the first unit (the main
                // unit) when none matches; the quantity starts at 1 and the row number is
                // corrected by RenumberSelectedRows.
                var first = info.Units.FirstOrDefault(u => u.UnitId == info.DefaultUnitId) ?? info.Units.First();
                var item = new SpSelectedProductsViewModel
                {
                    RowNumber = dgvSelected.Rows.Count + 1,
                    ProductId = info.ProductId,
                    ProductName = info.ProductName,
                    MainUnitId = info.MainUnitId,
                    Price = first.Price ?? 0,
                    UnitId = first.UnitId,
                    UnitName = first.UnitName,
                    Quantity = 1,
                    SubUnits = info.Units
                };
                _selectedProducts.Add(item);
                AddSelectedRow(item);
                RenumberSelectedRows();
                // Keeps the upper grid's checkbox and _checkedStates in step when this is reached
                // through the Attach callback rather than a row click.
                SetProductChecked(productId, true);
            }
        }
        else
        {
            var item = _selectedProducts.FirstOrDefault(p => p.ProductId == productId);
            if (item != null)
            {
                _selectedProducts.Remove(item);
                // Only the first grid row with this product id is removed; the checks before
                // adding keep it to one such row.
                foreach (DataGridViewRow row in dgvSelected.Rows)
                {
                    if (!row.IsNewRow && Convert.ToInt64(row.Cells[UiStrings.ColProductId()].Value) == productId)
                    {
                        dgvSelected.Rows.Remove(row);
                        break;
                    }
                }
                RenumberSelectedRows();
                SetProductChecked(productId, false);
            }
        }
    }
    /// <summary>
    /// Removes one row when given an index, otherwise the selected rows, and, since the grid
    /// selects cells, the rows of the selected cells when no whole row is selected; the set keeps
    /// several cells in one row from counting twice.
    /// </summary>
    private void RemoveSelectedRows(int rowIndex = -1)
    {
        // Ends any open edit first so an edited cell is not left pending on a row that is about to
        // be removed.
        dgvSelected.EndEdit();
        var indicesToRemove = new HashSet<int>();
        var productIdsToDeselect = new List<long>();
        if (rowIndex >= 0)
        {
            if (!dgvSelected.Rows[rowIndex].IsNewRow)
            {
                indicesToRemove.Add(rowIndex);
                var productId = Convert.ToInt64(dgvSelected.Rows[rowIndex].Cells[UiStrings.ColProductId()].Value);
                productIdsToDeselect.Add(productId);
            }
        }
        else
        {
            foreach (DataGridViewRow row in dgvSelected.SelectedRows)
            {
                if (!row.IsNewRow)
                {
                    indicesToRemove.Add(row.Index);
                    var productId = Convert.ToInt64(row.Cells[UiStrings.ColProductId()].Value);
                    productIdsToDeselect.Add(productId);
                }
            }
            if (indicesToRemove.Count == 0 && dgvSelected.SelectedCells.Count > 0)
            {
                foreach (DataGridViewCell cell in dgvSelected.SelectedCells)
                {
                    if (!dgvSelected.Rows[cell.RowIndex].IsNewRow && indicesToRemove.Add(cell.RowIndex))
                    {
                        var productId = Convert.ToInt64(dgvSelected.Rows[cell.RowIndex].Cells[UiStrings.ColProductId()].Value);
                        productIdsToDeselect.Add(productId);
                    }
                }
            }
        }
        // With nothing to remove, the view models and checkboxes stay as they are.
        if (indicesToRemove.Count == 0) return;
        _selectedProducts.RemoveAll(p => productIdsToDeselect.Contains(p.ProductId));
        foreach (var productId in productIdsToDeselect)
        {
            SetProductChecked(productId, false);
        }
        // Rows go highest index first so earlier removals don't shift later ones; with rows 1 and
        // 3, 3 goes before 1.
        foreach (var index in indicesToRemove.OrderByDescending(i => i))
        {
            dgvSelected.Rows.RemoveAt(index);
        }
        RenumberSelectedRows();
    }
    /// <summary>
    /// Confirms the selection: it commits any pending edit, builds one result per valid row,
    /// collects errors for bad quantities and shortages, and closes with OK only when no error was
    /// found.
    /// </summary>
    private void BtnOk_Click(object sender, EventArgs e)
    {
        try
        {
            if (dgvSelected.IsCurrentCellDirty)
            {
                dgvSelected.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
            dgvSelected.EndEdit();
            SelectionResults.Clear();
            var validationErrors = new List<string>();
            foreach (DataGridViewRow row in dgvSelected.Rows)
            {
                // Rows whose product is no longer among the loaded products are skipped without an
                // error.
                if (row.IsNewRow) continue;
                var productId = Convert.ToInt64(row.Cells[UiStrings.ColProductId()].Value);
                var product = _products.FirstOrDefault(p => p.ProductId == productId);
                if (product == null) continue;
                // An empty quantity cell counts as 0 and is reported as invalid together with the
                // product name.
                var quantity = Convert.ToDecimal(row.Cells[UiStrings.ColQuantity()].Value ?? 0);
                if (quantity <= decimal.Zero)
                {
                    validationErrors.Add(UiStrings.ProductPrefix() + product.ProductName + UiStrings.InvalidQuantitySuffix());
                    continue;
                }
                // A null unit cell converts to 0; a row whose unit id is not among the product's
                // units is skipped without an error.
                var unitId = Convert.ToInt64(row.Cells[UiStrings.ColUnit()].Value);
                var unitPrice = Convert.ToDecimal(row.Cells[UiStrings.ColPrice()].Value ?? 0);
                var amount = Convert.ToDecimal(row.Cells[UiStrings.ColAmount()].Value ?? 0);
                var unit = product.Units.FirstOrDefault(u => u.UnitId == unitId);
                if (unit == null) continue;
                // Used only in the shortage message; for example 3 units at rate 12 read as 36 in
                // the main unit.
                var quantityInMainUnit = quantity * unit.ConversionRate;
                if (!IsStockIncreasing)
                {
                    // Relies on the remaining value UpdateRemainingQuantity last wrote into the
                    // row; the row is still added to the results, but any error stops the dialog
                    // from closing.
                    var remainQty = Convert.ToDecimal(row.Cells[UiStrings.ColSaleable()].Value ?? 0);
                    if (remainQty < decimal.Zero)
                    {
                        validationErrors.Add(UiStrings.ProductPrefix() + product.ProductName +
                                             UiStrings.ShortagePart1() + UiStrings.ShortagePart2() + quantity +
                                             UiStrings.UnitSeparator() + unit.UnitName +
                                             UiStrings.ShortagePart3() + quantityInMainUnit +
                                             UiStrings.UnitSeparator() + product.MainUnitName +
                                             UiStrings.ShortageSuffix());
                    }
                }
                // AvailableUnits copies every unit of the product, with a missing price given as
                // zero.
                SelectionResults.Add(new SpProductSelectionResult
                {
                    ProductId = productId,
                    ProductTitle = product.ProductName,
                    UnitId = unitId,
                    UnitName = unit.UnitName ?? UiStrings.DefaultText(),
                    MainUnitId = product.MainUnitId,
                    Quantity = quantity,
                    ConversionRate = unit.ConversionRate,
                    UnitPrice = unitPrice,
                    Amount = amount,
                    AvailableUnits = product.Units.Select(u => new SpUnitItem
                    {
                        UnitId = u.UnitId,
                        UnitName = u.UnitName ?? UiStrings.DefaultText(),
                        ConversionRate = u.ConversionRate,
                        Price = u.Price ?? decimal.Zero
                    }).ToList()
                });
            }
            if (validationErrors.Any())
            {
                // At most five errors are listed; with 7 errors the message shows five and then a
                // count of 2 more.
                var message = UiStrings.ValidationHeader() + string.Join(UiStrings.LineSeparator(), validationErrors.Take(5));
                if (validationErrors.Count > 5)
                    message += UiStrings.MoreErrorsPrefix() + (validationErrors.Count - 5) + UiStrings.MoreErrorsSuffix();
                CustomMessageBox.Show(message, UiStrings.MessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // The designer gives btnOk DialogResult.OK, which the button sets on the form
                // before this handler runs, so resetting it to None is what keeps the dialog open.
                DialogResult = DialogResult.None;
                return;
            }
            // Close is called here as well, because Confirm reaches this method without any button
            // click.
            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, UiStrings.ConfirmErrorLog());
            CustomMessageBox.Show(UiStrings.ConfirmErrorMessage() + ex.Message, UiStrings.MessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            DialogResult = DialogResult.None;
        }
    }

    /// <summary>
    /// Closes without touching SelectionResults, so callers should go by the Cancel result.
    /// </summary>
    private void BtnCancel_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }
    /// <summary>
    /// Replaces a selected row's product with one of its substitutes: the links are read in
    /// priority order, narrowed to loaded products, and shown in a selector; a different product
    /// not already in the grid takes the row's place and keeps its quantity.
    /// </summary>
    private async Task ShowSubstitutesAsync(int rowIndex)
    {
        // Any product load still running is cancelled before the substitute lookup starts.
        _loadCts?.Cancel();
        if (rowIndex < 0 || rowIndex >= dgvSelected.Rows.Count) return;
        var row = dgvSelected.Rows[rowIndex];
        if (row.IsNewRow || row.Cells[UiStrings.ColProductId()].Value == null) return;
        var productId = Convert.ToInt64(row.Cells[UiStrings.ColProductId()].Value);
        var product = _products.FirstOrDefault(p => p.ProductId == productId);
        if (product == null) return;

        try
        {
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            var activeSubstitutes = await db.ProductSubstitutes
                .AsNoTracking()
                .Where(s => s.ProductId == productId)
                .OrderBy(s => s.Priority)
                .Select(s => new
                {
                    s.SubstituteProductId,
                    s.Description,
                    s.Priority
                })
                .ToListAsync();
            // No substitute links at all gets a different message from links whose products are
            // not among the loaded products.
            if (activeSubstitutes.Count == 0)
            {
                CustomMessageBox.Show(UiStrings.NoSubstitutesPrefix() + product.ProductName + UiStrings.NoSubstitutesSuffix(), UiStrings.InfoTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Only substitutes present in _products are offered, so products the last load did not
            // bring in are left out.
            var substituteIds = activeSubstitutes.Select(s => s.SubstituteProductId).ToHashSet();
            var filteredProducts = _products
                .Where(p => substituteIds.Contains(p.ProductId))
                .ToList();
            if (filteredProducts.Count == 0)
            {
                CustomMessageBox.Show(UiStrings.NoAvailableSubstitutesPrefix() + product.ProductName + UiStrings.NoAvailableSubstitutesSuffix(), UiStrings.InfoTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            var substituteDescriptions = activeSubstitutes.ToDictionary(s => s.SubstituteProductId, s => s.Description ?? UiStrings.DefaultText());
            foreach (var substitute in filteredProducts)
            {
                // The description is written onto the shared view models in _products so the
                // selector's extra column can read it.
                substitute.SubstituteDescription = substituteDescriptions.TryGetValue(substitute.ProductId, out var desc) ? desc : UiStrings.DefaultText();
            }
            var extraColumns = new List<ExtraProperty<SpProductsViewModel>>
            {
                new()
                {
                    ColumnName = UiStrings.SubstituteDescriptionColumn(),
                    Expression = p => p.SubstituteDescription ?? UiStrings.DefaultText(),
                    ColumnWidth = 350
                }
            };
            var selector = new FrmSelector<SpProductsViewModel>(
                filteredProducts,
                UiStrings.SubstituteSelectorTitlePrefix() + product.ProductName + UiStrings.SubstituteSelectorTitleSuffix(),
                p => p.ProductCode + UiStrings.CodeNameSeparator() + p.ProductName,
                p => p.ProductId.ToString(),
                null,
                false,
                extraColumns,
                null
            );
            if (await FormDialogHelper.ShowDialogAsync(selector, this) == DialogResult.OK && selector.SelectedItem != null)
            {
                var selectedProduct = selector.SelectedItem;
                // Picking the row's own product changes nothing.
                if (selectedProduct.ProductId != productId)
                {
                    // A substitute already present in another row is refused, so each product
                    // still appears only once in the grid.
                    foreach (DataGridViewRow other in dgvSelected.Rows)
                    {
                        if (!other.IsNewRow && other.Index != rowIndex &&
                            other.Cells[UiStrings.ColProductId()].Value != null &&
                            Convert.ToInt64(other.Cells[UiStrings.ColProductId()].Value) == selectedProduct.ProductId)
                        {
                            CustomMessageBox.Show(UiStrings.DuplicateProductPrefix() + selectedProduct.ProductName + UiStrings.DuplicateProductSuffix(), UiStrings.WarningTitle(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                    // The current quantity carries over to the substitute, or 1 when the cell is
                    // empty.
                    var currentQuantity = row.Cells[UiStrings.ColQuantity()].Value != null
                        ? Convert.ToDecimal(row.Cells[UiStrings.ColQuantity()].Value)
                        : decimal.One;
                    var oldSubstitute = _selectedProducts.FirstOrDefault(p => p.ProductId == productId);
                    if (oldSubstitute != null) _selectedProducts.Remove(oldSubstitute);
                    var unitToUse = selectedProduct.Units.FirstOrDefault(u => u.UnitId == selectedProduct.DefaultUnitId)
                                    ?? selectedProduct.Units.FirstOrDefault()
                                    ?? new SpUnitViewModel
                                    {
                                        UnitId = selectedProduct.MainUnitId,
                                        UnitName = selectedProduct.MainUnitName,
                                        ConversionRate = decimal.One
                                    };
                    var item = new SpSelectedProductsViewModel
                    {
                        RowNumber = rowIndex + 1,
                        ProductId = selectedProduct.ProductId,
                        ProductName = selectedProduct.ProductName,
                        MainUnitId = selectedProduct.MainUnitId,
                        UnitId = unitToUse.UnitId,
                        UnitName = unitToUse.UnitName,
                        Price = unitToUse.Price ?? decimal.Zero,
                        Quantity = currentQuantity,
                        SubUnits = selectedProduct.Units
                    };
                    _selectedProducts.Add(item);
                    // Writing these cells raises CellValueChanged, but the explicit
                    // RecalculateAmount below settles price, amount and remaining for the new
                    // product's stock.
                    row.Cells[UiStrings.ColProductId()].Value = selectedProduct.ProductId;
                    row.Cells[UiStrings.ColProductName()].Value = selectedProduct.ProductName;
                    row.Cells[UiStrings.ColPrice()].Value = unitToUse.Price ?? decimal.Zero;
                    row.Cells[UiStrings.ColQuantity()].Value = currentQuantity;
                    var unitsCell = new DataGridViewComboBoxCell
                    {
                        DataSource = selectedProduct.Units.ToList(),
                        DisplayMember = UiStrings.UnitDisplayMember(),
                        ValueMember = UiStrings.UnitValueMember()
                    };
                    // A new combo cell replaces the old one because the substitute's units differ
                    // from the original product's.
                    row.Cells[UiStrings.ColUnit()] = unitsCell;
                    if (selectedProduct.Units.Any(u => u.UnitId == unitToUse.UnitId))
                        row.Cells[UiStrings.ColUnit()].Value = unitToUse.UnitId;
                    else if (selectedProduct.Units.Any())
                        row.Cells[UiStrings.ColUnit()].Value = selectedProduct.Units.First().UnitId;
                    RecalculateAmount(row);
                    // The upper grid unchecks the old product and checks the substitute, matching
                    // _selectedProducts.
                    SetProductChecked(productId, false);
                    SetProductChecked(selectedProduct.ProductId, true);
                    RenumberSelectedRows();
                }
            }
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, UiStrings.SubstituteErrorLog());
            CustomMessageBox.Show(UiStrings.SubstituteErrorMessage() + ex.Message, UiStrings.MessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
    /// <summary>
    /// Reads the default price type id from the settings and shows its name; if no price type has
    /// that id, the box shows the default name while _priceTypeId keeps the settings value.
    /// </summary>
    private async Task LoadDefaultPriceTypeAsync()
    {
        _priceTypeId = AppSettingsHolder.CurrentSettings.DefaultPriceTypeId;
        using var db = await _dbContextFactory.CreateDbContextAsync();
        var priceType = await db.PriceTypes.FindAsync(_priceTypeId);
        txtPriceType.Text = priceType?.Name ?? UiStrings.DefaultPriceTypeName();
    }
    /// <summary>
    /// Loads active products with stock, reservations, units and prices for the current price type,
    /// sorts and numbers them, resets the check states and fills the grid; both grids are disabled
    /// meanwhile, and a cancelled load returns quietly.
    /// </summary>
    private async Task LoadProductsAsync()
    {
        // A newer load cancels the older one, so only the last started load fills _products.
        _loadCts?.Cancel();
        _loadCts?.Dispose();
        _loadCts = new CancellationTokenSource();
        var token = _loadCts.Token;
        if (!IsDisposed)
        {
            dgvProducts.Enabled = false;
            dgvSelected.Enabled = false;
        }
        try
        {
            await using var db = await _dbContextFactory.CreateDbContextAsync(token);
            var warehouse = await db.Warehouses
                .Where(w => w.Id == _warehouseId && w.IsActive)
                .Select(w => new { w.Id, w.Name })
                .FirstOrDefaultAsync(token);
            // An inactive or missing warehouse shows the unknown-warehouse name on every row.
            var warehouseName = warehouse?.Name ?? UiStrings.UnknownWarehouse();
            // Prices keyed by product and unit, only active prices of the current type; a pair
            // with no entry has no price.
            var priceDict = await db.ProductPrices
                .Where(pp => pp.IsActive && pp.PriceTypeId == _priceTypeId)
                .ToDictionaryAsync(pp => (pp.ProductId, pp.UnitId), pp => (decimal?)pp.Price, token);
            token.ThrowIfCancellationRequested();
            var rawProducts = await db.Products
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
                    ReservedQty = db.OrderDetails
                        .Where(od => od.Order.WarehouseId == _warehouseId &&
                                     od.ProductId == p.Id &&
                                     !db.Invoices.Any(inv => inv.OrderId == od.OrderId))
                        .Sum(od => (decimal?)od.CalculatedQuantity) ?? decimal.Zero,
                    Units = p.ProductUnitConversions
                        .Select(c => new
                        {
                            c.Unit.Id,
                            c.Unit.Name,
                            c.ConversionRate
                        }).ToList()
                })
                .ToListAsync(token);
            token.ThrowIfCancellationRequested();
            if (!IsDisposed)
            {
                var mapped = rawProducts
                    .Select(p =>
                    {
                        // Saleable stock never goes below zero: 50 in stock with 20 reserved gives
                        // 30, while 10 in stock with 15 reserved gives 0 rather than −5.
                        var saleableQty = Math.Max(decimal.Zero, p.StockQuantity - p.ReservedQty);
                        decimal? mainPrice = priceDict.ContainsKey((p.Id, p.MainUnitId)) ? priceDict[(p.Id, p.MainUnitId)] : null;
                        // The main unit always comes first with rate 1, followed by each
                        // conversion unit; IsDefault marks whichever unit matches the product's
                        // default unit.
                        var units = new List<SpUnitViewModel>
                        {
                            new()
                            {
                                UnitId = p.MainUnitId,
                                UnitName = p.MainUnitName,
                                ConversionRate = decimal.One,
                                Price = mainPrice,
                                IsDefault = p.DefaultUnitId == p.MainUnitId
                            }
                        };
                        foreach (var u in p.Units)
                        {
                            decimal? unitPrice = priceDict.ContainsKey((p.Id, u.Id)) ? priceDict[(p.Id, u.Id)] : null;
                            units.Add(new SpUnitViewModel
                            {
                                UnitId = u.Id,
                                UnitName = u.Name,
                                ConversionRate = u.ConversionRate,
                                Price = unitPrice,
                                IsDefault = p.DefaultUnitId == u.Id
                            });
                        }
                        return new SpProductsViewModel
                        {
                            ProductId = p.Id,
                            ProductCode = p.Code ?? UiStrings.DefaultText(),
                            ProductName = p.Name,
                            WarehouseName = warehouseName,
                            StockQuantity = p.StockQuantity,
                            ReservedQty = p.ReservedQty,
                            SaleableQty = saleableQty,
                            MainUnitId = p.MainUnitId,
                            MainUnitName = p.MainUnitName,
                            UnitPrice = mainPrice ?? decimal.Zero,
                            DefaultUnitId = p.DefaultUnitId,
                            Units = units
                        };
                    })
                    .ToList();
                // Sorted by code with DashSeparatedNumberComparer, then numbered 1, 2, 3 in that
                // order; the Select sets RowNumber on the shared view model objects.
                _products = mapped
                    .OrderBy(p => p.ProductCode ?? UiStrings.DefaultText(), new DashSeparatedNumberComparer())
                    .Select((p, index) =>
                    {
                        p.RowNumber = index + 1;
                        return p;
                    })
                    .ToList();
                // Every loaded product starts unchecked after a load.
                _checkedStates.Clear();
                foreach (var p in _products)
                {
                    _checkedStates[p.ProductId] = false;
                }

                PopulateProductsGrid();
            }
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            if (!IsDisposed)
            {
                AppLogger.LogError(ex, UiStrings.LoadProductsErrorLog());
                CustomMessageBox.Show(UiStrings.LoadProductsErrorMessage() + ex.Message);
            }
        }
        finally
        {
            // The grids are enabled again even when the load was cancelled or failed, as long as
            // the form still exists.
            if (!IsDisposed)
            {
                dgvProducts.Enabled = true;
                dgvSelected.Enabled = true;
            }
        }
    }
    /// <summary>
    /// Adds a small button at the form's bottom-left, anchored there so it follows resizing, and
    /// brings it to the front so the other controls don't cover it.
    /// </summary>
    private void CreateTogglePanelsButton()
    {
        _btnTogglePanels = new Button
        {
            Text = UiStrings.ToggleBothText(),
            Size = new Size(30, 20),
            BackColor = Session.CurrentTheme.PrimaryDarkColor
        };
        _btnTogglePanels.Location = new Point(-3, Height - _btnTogglePanels.Height - 61);
        _btnTogglePanels.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        _btnTogglePanels.Click += BtnTogglePanels_Click;
        Controls.Add(_btnTogglePanels);
        _btnTogglePanels.BringToFront();
    }
    /// <summary>
    /// Cycles the split panels: both shown → products hidden → selected hidden → both shown. While
    /// the lower panel is still collapsed at start, the first click just shows both.
    /// </summary>
    private void BtnTogglePanels_Click(object sender, EventArgs e)
    {
        if (_btnTogglePanels == null) return;
        if (!splitContainer.Panel1Collapsed && !splitContainer.Panel2Collapsed)
        {
            splitContainer.Panel1Collapsed = true;
            _btnTogglePanels.Text = UiStrings.ToggleSelectedOnlyText();
            return;
        }
        if (splitContainer.Panel1Collapsed)
        {
            splitContainer.Panel1Collapsed = false;
            splitContainer.Panel2Collapsed = true;
            _btnTogglePanels.Text = UiStrings.ToggleProductsOnlyText();
            return;
        }
        splitContainer.Panel2Collapsed = false;
        _btnTogglePanels.Text = UiStrings.ToggleBothText();
    }
    /// <summary>
    /// The price type selection runs through RunSafe with a context string for its error handling.
    /// </summary>
    private void BtnPriceType_Click(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(SelectPriceTypeAsync, UiStrings.PriceTypeErrorContext());
    }
    /// <summary>
    /// Shows active price types in their sort order; picking one stores its id and name and reloads
    /// products so the grid shows that type's prices.
    /// </summary>
    private async Task SelectPriceTypeAsync()
    {
        _loadCts?.Cancel();
        await using var db = await _dbContextFactory.CreateDbContextAsync();
        var priceTypes = await db.PriceTypes
            .Where(pt => pt.IsActive)
            .OrderBy(pt => pt.SortIndex)
            .ToListAsync();
        var selector = new FrmSelector<PriceTypes>(
            priceTypes,
            UiStrings.PriceTypeSelectorTitle(),
            pt => pt.Name ?? UiStrings.DefaultText(),
            pt => pt.Id.ToString(),
            null,
            false,
            null,
            null
        );
        if (await FormDialogHelper.ShowDialogAsync(selector, this) == DialogResult.OK && selector.SelectedItem != null)
        {
            var selected = selector.SelectedItem;
            _priceTypeId = selected.Id;
            txtPriceType.Text = selected.Name;
            await LoadProductsAsync();
        }
    }
    /// <summary>
    /// In a normal window state the form is centered on the working area of its current screen: a
    /// 1920×1040 area at 0,0 with a 954×561 form puts it at 483, 239.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (WindowState != FormWindowState.Normal) return;
        StartPosition = FormStartPosition.Manual;
        var area = Screen.FromControl(this).WorkingArea;
        Location = new Point(area.Left + (area.Width - Width) / 2, area.Top + (area.Height - Height) / 2);
    }
    /// <summary>
    /// Cancels and disposes both token sources so a running load or pending search stops; any
    /// exception here is swallowed so closing always goes on to the base class.
    /// </summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        try
        {
            _loadCts?.Cancel();
            _loadCts?.Dispose();
            _loadCts = null;
            _searchCts?.Cancel();
            _searchCts?.Dispose();
            _searchCts = null;
        }
        catch
        {
        }
        base.OnFormClosing(e);
    }
    /// <summary>
    /// Disposes the designer container, which owns the tooltip, before the base form's own cleanup.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    /// <summary>
    /// Designer-style layout: a top panel with search and price type, a horizontal split with
    /// products above and selected items below, and a bottom panel with the buttons and info label;
    /// btnOk is the AcceptButton, so Enter outside an editor confirms.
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
        btnOk = new Button();
        btnCancel = new Button();
        pnlTop = new Panel();
        txtPriceType = new TextBox();
        btnPriceType = new Button();
        splitContainer = new SplitContainer();
        dgvProducts = new DataGridView();
        dgvSelected = new DataGridView();
        pnlBottom = new Panel();
        pnlInfo = new Panel();
        lblInfo = new Label();
        pnlTop.SuspendLayout();
        ((ISupportInitialize)splitContainer).BeginInit();
        splitContainer.Panel1.SuspendLayout();
        splitContainer.Panel2.SuspendLayout();
        splitContainer.SuspendLayout();
        ((ISupportInitialize)dgvProducts).BeginInit();
        ((ISupportInitialize)dgvSelected).BeginInit();
        pnlBottom.SuspendLayout();
        pnlInfo.SuspendLayout();
        SuspendLayout();
        // txtSearch
        txtSearch.BackColor = Color.FromArgb(255, 255, 255);
        txtSearch.BorderStyle = BorderStyle.None;
        txtSearch.Font = new Font(UiStrings.FontName(), 9.2f);
        txtSearch.ForeColor = Color.FromArgb(26, 46, 53);
        txtSearch.Location = new Point(12, 5);
        txtSearch.Margin = new Padding(2, 0, 2, 0);
        txtSearch.Name = UiStrings.SearchBoxName();
        txtSearch.RightToLeft = RightToLeft.Yes;
        txtSearch.Size = new Size(554, 22);
        txtSearch.TabIndex = 0;
        toolTip.SetToolTip(txtSearch, UiStrings.SearchBoxTip());
        // btnOk
        btnOk.BackColor = Color.FromArgb(168, 203, 216);
        btnOk.DialogResult = DialogResult.OK;
        btnOk.FlatAppearance.BorderSize = 0;
        btnOk.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnOk.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnOk.FlatStyle = FlatStyle.Flat;
        btnOk.Font = new Font(UiStrings.FontName(), 9.2f);
        btnOk.ForeColor = Color.FromArgb(26, 46, 53);
        btnOk.Location = new Point(144, 6);
        btnOk.Name = UiStrings.OkButtonName();
        btnOk.Size = new Size(120, 27);
        btnOk.TabIndex = 0;
        btnOk.Text = UiStrings.OkButtonText();
        btnOk.TextImageRelation = TextImageRelation.ImageBeforeText;
        toolTip.SetToolTip(btnOk, UiStrings.OkButtonTip());
        btnOk.UseVisualStyleBackColor = false;
        // btnCancel
        btnCancel.BackColor = Color.FromArgb(168, 203, 216);
        btnCancel.DialogResult = DialogResult.Cancel;
        btnCancel.FlatAppearance.BorderSize = 0;
        btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnCancel.FlatStyle = FlatStyle.Flat;
        btnCancel.Font = new Font(UiStrings.FontName(), 9.2f);
        btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
        btnCancel.Location = new Point(12, 6);
        btnCancel.Name = UiStrings.CancelButtonName();
        btnCancel.Size = new Size(120, 27);
        btnCancel.TabIndex = 1;
        btnCancel.Text = UiStrings.CancelButtonText();
        btnCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
        toolTip.SetToolTip(btnCancel, UiStrings.CancelButtonTip());
        btnCancel.UseVisualStyleBackColor = false;
        // pnlTop
        pnlTop.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        pnlTop.BackColor = Color.FromArgb(235, 242, 244);
        pnlTop.Controls.Add(txtPriceType);
        pnlTop.Controls.Add(btnPriceType);
        pnlTop.Controls.Add(txtSearch);
        pnlTop.Font = new Font(UiStrings.FontName(), 9.2f);
        pnlTop.ForeColor = Color.FromArgb(26, 46, 53);
        pnlTop.Location = new Point(0, 0);
        pnlTop.Name = UiStrings.TopPanelName();
        pnlTop.Size = new Size(954, 32);
        pnlTop.TabIndex = 1;
        // txtPriceType
        txtPriceType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtPriceType.BackColor = Color.FromArgb(240, 245, 247);
        txtPriceType.BorderStyle = BorderStyle.None;
        txtPriceType.Font = new Font(UiStrings.FontName(), 9.2f);
        txtPriceType.ForeColor = Color.FromArgb(74, 93, 102);
        txtPriceType.Location = new Point(692, 6);
        txtPriceType.Margin = new Padding(4, 3, 4, 3);
        txtPriceType.Name = UiStrings.PriceTypeBoxName();
        txtPriceType.ReadOnly = true;
        txtPriceType.Size = new Size(156, 22);
        txtPriceType.TabIndex = 28;
        txtPriceType.TabStop = false;
        // btnPriceType
        btnPriceType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnPriceType.BackColor = Color.Transparent;
        btnPriceType.BackgroundImage = Properties.Resources.Wizard24x24;
        btnPriceType.BackgroundImageLayout = ImageLayout.None;
        btnPriceType.FlatAppearance.BorderSize = 0;
        btnPriceType.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnPriceType.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnPriceType.FlatStyle = FlatStyle.Flat;
        btnPriceType.Font = new Font(UiStrings.FontName(), 9.2f);
        btnPriceType.ForeColor = Color.FromArgb(26, 46, 53);
        btnPriceType.Location = new Point(852, 3);
        btnPriceType.Margin = new Padding(3, 0, 3, 0);
        btnPriceType.Name = UiStrings.PriceTypeButtonName();
        btnPriceType.RightToLeft = RightToLeft.No;
        btnPriceType.Size = new Size(90, 27);
        btnPriceType.TabIndex = 27;
        btnPriceType.TabStop = false;
        btnPriceType.Text = UiStrings.PriceTypeButtonText();
        btnPriceType.TextAlign = ContentAlignment.MiddleRight;
        btnPriceType.UseVisualStyleBackColor = false;
        btnPriceType.Click += BtnPriceType_Click;
        // splitContainer
        splitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        splitContainer.BackColor = Color.FromArgb(235, 242, 244);
        splitContainer.Font = new Font(UiStrings.FontName(), 9.2f);
        splitContainer.ForeColor = Color.FromArgb(26, 46, 53);
        splitContainer.Location = new Point(5, 38);
        splitContainer.Name = UiStrings.SplitContainerName();
        splitContainer.Orientation = Orientation.Horizontal;
        splitContainer.Panel1.BackColor = Color.FromArgb(235, 242, 244);
        splitContainer.Panel1.Controls.Add(dgvProducts);
        splitContainer.Panel1.Font = new Font(UiStrings.FontName(), 9.2f);
        splitContainer.Panel1.ForeColor = Color.FromArgb(26, 46, 53);
        splitContainer.Panel1.RightToLeft = RightToLeft.Yes;
        splitContainer.Panel2.BackColor = Color.FromArgb(235, 242, 244);
        splitContainer.Panel2.Controls.Add(dgvSelected);
        splitContainer.Panel2.Font = new Font(UiStrings.FontName(), 9.2f);
        splitContainer.Panel2.ForeColor = Color.FromArgb(26, 46, 53);
        splitContainer.Panel2.RightToLeft = RightToLeft.Yes;
        splitContainer.Size = new Size(946, 475);
        splitContainer.SplitterDistance = 279;
        splitContainer.SplitterWidth = 14;
        splitContainer.TabIndex = 2;
        // dgvProducts
        dgvProducts.AllowUserToAddRows = false;
        dgvProducts.AllowUserToDeleteRows = false;
        dgvProducts.AllowUserToOrderColumns = true;
        dgvProducts.AllowUserToResizeRows = false;
        dgvProducts.BackgroundColor = Color.FromArgb(168, 203, 216);
        dgvProducts.BorderStyle = BorderStyle.None;
        productsHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        productsHeaderStyle.BackColor = Color.FromArgb(143, 184, 200);
        productsHeaderStyle.Font = new Font(UiStrings.FontName(), 8.28f, FontStyle.Bold);
        productsHeaderStyle.ForeColor = Color.Black;
        productsHeaderStyle.SelectionBackColor = SystemColors.Highlight;
        productsHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
        productsHeaderStyle.WrapMode = DataGridViewTriState.True;
        dgvProducts.ColumnHeadersDefaultCellStyle = productsHeaderStyle;
        dgvProducts.ColumnHeadersHeight = 32;
        dgvProducts.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        productsCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        productsCellStyle.BackColor = Color.FromArgb(232, 240, 242);
        productsCellStyle.Font = new Font(UiStrings.FontName(), 9.2f);
        productsCellStyle.ForeColor = Color.FromArgb(26, 46, 53);
        productsCellStyle.SelectionBackColor = Color.FromArgb(115, 206, 225);
        productsCellStyle.SelectionForeColor = Color.FromArgb(26, 46, 53);
        productsCellStyle.WrapMode = DataGridViewTriState.False;
        dgvProducts.DefaultCellStyle = productsCellStyle;
        dgvProducts.Dock = DockStyle.Fill;
        dgvProducts.EnableHeadersVisualStyles = false;
        dgvProducts.Font = new Font(UiStrings.FontName(), 9.2f);
        dgvProducts.Location = new Point(0, 0);
        dgvProducts.MultiSelect = false;
        dgvProducts.Name = UiStrings.ProductsGridName();
        dgvProducts.ReadOnly = true;
        dgvProducts.RightToLeft = RightToLeft.Yes;
        productsRowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        productsRowHeaderStyle.BackColor = Color.FromArgb(143, 184, 200);
        productsRowHeaderStyle.Font = new Font(UiStrings.FontName(), 9.2f);
        productsRowHeaderStyle.ForeColor = Color.Black;
        productsRowHeaderStyle.SelectionBackColor = SystemColors.Highlight;
        productsRowHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
        productsRowHeaderStyle.WrapMode = DataGridViewTriState.True;
        dgvProducts.RowHeadersDefaultCellStyle = productsRowHeaderStyle;
        dgvProducts.RowHeadersVisible = false;
        dgvProducts.RowHeadersWidth = 15;
        dgvProducts.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        dgvProducts.Size = new Size(946, 279);
        dgvProducts.TabIndex = 2;
        // dgvSelected
        dgvSelected.AllowUserToAddRows = false;
        dgvSelected.AllowUserToDeleteRows = false;
        dgvSelected.AllowUserToOrderColumns = true;
        dgvSelected.BackgroundColor = Color.FromArgb(168, 203, 216);
        dgvSelected.BorderStyle = BorderStyle.None;
        selectedHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        selectedHeaderStyle.BackColor = Color.FromArgb(143, 184, 200);
        selectedHeaderStyle.Font = new Font(UiStrings.FontName(), 8.28f, FontStyle.Bold);
        selectedHeaderStyle.ForeColor = Color.Black;
        selectedHeaderStyle.SelectionBackColor = SystemColors.Highlight;
        selectedHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
        selectedHeaderStyle.WrapMode = DataGridViewTriState.True;
        dgvSelected.ColumnHeadersDefaultCellStyle = selectedHeaderStyle;
        dgvSelected.ColumnHeadersHeight = 32;
        dgvSelected.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        selectedCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        selectedCellStyle.BackColor = Color.FromArgb(232, 240, 242);
        selectedCellStyle.Font = new Font(UiStrings.FontName(), 9.2f);
        selectedCellStyle.ForeColor = Color.FromArgb(26, 46, 53);
        selectedCellStyle.SelectionBackColor = Color.FromArgb(115, 206, 225);
        selectedCellStyle.SelectionForeColor = Color.FromArgb(26, 46, 53);
        selectedCellStyle.WrapMode = DataGridViewTriState.False;
        dgvSelected.DefaultCellStyle = selectedCellStyle;
        dgvSelected.Dock = DockStyle.Fill;
        dgvSelected.EnableHeadersVisualStyles = false;
        dgvSelected.Font = new Font(UiStrings.FontName(), 9.2f);
        dgvSelected.Location = new Point(0, 0);
        dgvSelected.MultiSelect = false;
        dgvSelected.Name = UiStrings.SelectedGridName();
        dgvSelected.RightToLeft = RightToLeft.Yes;
        selectedRowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        selectedRowHeaderStyle.BackColor = Color.FromArgb(143, 184, 200);
        selectedRowHeaderStyle.Font = new Font(UiStrings.FontName(), 9.2f);
        selectedRowHeaderStyle.ForeColor = Color.Black;
        selectedRowHeaderStyle.SelectionBackColor = SystemColors.Highlight;
        selectedRowHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
        selectedRowHeaderStyle.WrapMode = DataGridViewTriState.True;
        dgvSelected.RowHeadersDefaultCellStyle = selectedRowHeaderStyle;
        dgvSelected.RowHeadersVisible = false;
        dgvSelected.RowHeadersWidth = 15;
        dgvSelected.SelectionMode = DataGridViewSelectionMode.CellSelect;
        dgvSelected.Size = new Size(946, 182);
        dgvSelected.TabIndex = 3;
        // pnlBottom
        pnlBottom.BackColor = Color.FromArgb(235, 242, 244);
        pnlBottom.Controls.Add(pnlInfo);
        pnlBottom.Controls.Add(btnOk);
        pnlBottom.Controls.Add(btnCancel);
        pnlBottom.Dock = DockStyle.Bottom;
        pnlBottom.Font = new Font(UiStrings.FontName(), 9.2f);
        pnlBottom.ForeColor = Color.FromArgb(26, 46, 53);
        pnlBottom.Location = new Point(0, 519);
        pnlBottom.Name = UiStrings.BottomPanelName();
        pnlBottom.Size = new Size(954, 42);
        pnlBottom.TabIndex = 4;
        // pnlInfo
        pnlInfo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        pnlInfo.BackColor = Color.FromArgb(235, 242, 244);
        pnlInfo.Controls.Add(lblInfo);
        pnlInfo.Font = new Font(UiStrings.FontName(), 9.2f);
        pnlInfo.ForeColor = Color.FromArgb(26, 46, 53);
        pnlInfo.Location = new Point(432, 0);
        pnlInfo.Name = UiStrings.InfoPanelName();
        pnlInfo.Size = new Size(473, 31);
        pnlInfo.TabIndex = 6;
        // lblInfo
        lblInfo.BackColor = Color.Transparent;
        lblInfo.Font = new Font(UiStrings.FontName(), 9.2f);
        lblInfo.ForeColor = Color.FromArgb(26, 46, 53);
        lblInfo.Location = new Point(16, 3);
        lblInfo.Name = UiStrings.InfoLabelName();
        lblInfo.Size = new Size(454, 19);
        lblInfo.TabIndex = 3;
        lblInfo.Text = UiStrings.InfoLabelText();
        // form
        AcceptButton = btnOk;
        AutoScaleDimensions = new SizeF(96f, 96f);
        AutoScaleMode = AutoScaleMode.Dpi;
        BackColor = Color.White;
        ClientSize = new Size(954, 561);
        Controls.Add(pnlBottom);
        Controls.Add(splitContainer);
        Controls.Add(pnlTop);
        MinimumFormSize = new Size(900, 500);
        MinimumSize = new Size(900, 500);
        Name = UiStrings.FormName();
        StartPosition = FormStartPosition.CenterParent;
        Text = UiStrings.FormTitle();
        pnlTop.ResumeLayout(false);
        splitContainer.Panel1.ResumeLayout(false);
        splitContainer.Panel2.ResumeLayout(false);
        ((ISupportInitialize)splitContainer).EndInit();
        splitContainer.ResumeLayout(false);
        ((ISupportInitialize)dgvProducts).EndInit();
        ((ISupportInitialize)dgvSelected).EndInit();
        pnlBottom.ResumeLayout(false);
        pnlInfo.ResumeLayout(false);
        ResumeLayout(false);
    }
    /// <summary>
    /// Callback passed to Attach: it records the check state and then adds or removes the product
    /// exactly as a row click does.
    /// </summary>
    private void OnProductChecked(long productId, bool isChecked)
    {
        _checkedStates[productId] = isChecked;
        ToggleProductSelection(productId, isChecked);
    }
    /// <summary>
    /// Callback passed to Attach: restores the full product list without clearing the search box
    /// text.
    /// </summary>
    private void ClearFilter()
    {
        FilterProducts(string.Empty);
    }
    /// <summary>
    /// Callback passed to Attach: runs the same validation and close path as the OK button.
    /// </summary>
    private void Confirm()
    {
        BtnOk_Click(null, EventArgs.Empty);
    }
    /// <summary>
    /// Paints unit cells itself: background, right-aligned unit text with ellipsis, a small
    /// triangle at the left edge and the bottom grid line; setting Handled stops the default combo
    /// box drawing.
    /// </summary>
    private void DgvSelected_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
    {
        if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
        if (e.Graphics == null) return;
        if (dgvSelected.Columns[e.ColumnIndex].Name != UiStrings.ColUnit()) return;
        e.PaintBackground(e.CellBounds, true);
        var theme = Session.CurrentTheme ?? ThemeManager.Default;
        var cell = dgvSelected.Rows[e.RowIndex].Cells[e.ColumnIndex];
        var backColor = cell.InheritedStyle.BackColor;
        if (backColor == Color.Empty)
        {
            backColor = dgvSelected.DefaultCellStyle.BackColor;
        }
        // Only a selected unit cell gets the selection colors, so other cells keep their inherited
        // back color.
        var isSelected = (e.State & DataGridViewElementStates.Selected) != 0;
        if (isSelected && dgvSelected.SelectedCells.Count > 0)
        {
            backColor = dgvSelected.DefaultCellStyle.SelectionBackColor;
        }
        using (var backBrush = new SolidBrush(backColor))
        {
            e.Graphics.FillRectangle(backBrush, e.CellBounds);
        }
        var text = cell.FormattedValue?.ToString() ?? UiStrings.DefaultText();
        var foreColor = isSelected ? dgvSelected.DefaultCellStyle.SelectionForeColor : theme.TextPrimaryColor;
        TextRenderer.DrawText(e.Graphics, text, cell.InheritedStyle.Font ?? dgvSelected.Font, e.CellBounds, foreColor,
            TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        // The triangle is 8 by 6 pixels, two pixels in from the left and vertically centered; in a
        // 24-pixel cell its top sits 9 pixels below the cell top.
        var arrowBounds = new Rectangle(e.CellBounds.Left + 2, e.CellBounds.Top + (e.CellBounds.Height - 6) / 2, 8, 6);
        using (var arrowBrush = new SolidBrush(foreColor))
        {
            var points = new[]
            {
                new Point(arrowBounds.Left, arrowBounds.Top),
                new Point(arrowBounds.Right, arrowBounds.Top),
                new Point(arrowBounds.Left + arrowBounds.Width / 2, arrowBounds.Bottom)
            };
            e.Graphics.FillPolygon(arrowBrush, points);
        }
        using (var pen = new Pen(dgvSelected.GridColor))
        {
            e.Graphics.DrawLine(pen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right, e.CellBounds.Bottom - 1);
        }
        e.Handled = true;
    }
    /// <summary>
    /// Commits the edit as soon as the cell turns dirty, which for the unit combo means the choice
    /// is applied the moment it is made.
    /// </summary>
    private void DgvSelected_CurrentCellDirtyStateChanged(object sender, EventArgs e)
    {
        if (dgvSelected.IsCurrentCellDirty)
        {
            dgvSelected.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
    }
    /// <summary>
    /// After a quantity edit ends, amount and remaining quantity are computed again from the
    /// committed value.
    /// </summary>
    private void DgvSelected_CellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex >= 0 && dgvSelected.Columns[e.ColumnIndex].Name == UiStrings.ColQuantity())
        {
            var row = dgvSelected.Rows[e.RowIndex];
            RecalculateAmount(row);
        }
    }
}
