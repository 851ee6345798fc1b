/*
 * Provides a modal picker for choosing products held in one source warehouse, with a quantity,
 * unit and unit cost for each, and produces a list of ShiftProductSelectionResult rows. On
 * construction it uses the EF Core context to load every product with positive stock in that
 * warehouse into an in-memory list, which feeds the upper grid through a debounced search box.
 * Checking a product there adds an editable row to the lower grid, where unit, quantity and cost
 * edits drive per-row converted-quantity, remaining-stock and total-cost figures. Two dictionaries
 * keyed by product id keep check state and cost-override flags across grid rebuilds. Saving
 * validates every row, fills SelectionResults and closes with OK; otherwise the form stays open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Drawing;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.ProductPickers.Helpers;
using Belvivex.App.Modules.ProductPickers.ViewModels;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Modules.ProductPickers.Forms;

public class FrmInvShiftProductSelector : BaseForm
{
    /// <summary>
    /// Used only by LoadProductsAsync for the warehouse-name and product queries, both run with the
    /// load's cancellation token.
    /// </summary>
    private readonly DBContext _dBContext;
    /// <summary>
    /// Warehouse whose inventory rows decide which products load and supply each product's stock
    /// quantity and average cost.
    /// </summary>
    private readonly long _sourceWarehouseId;
    /// <summary>
    /// Cancels an in-flight product load when a new load starts or the form closes.
    /// </summary>
    private CancellationTokenSource? _cancellationTokenSource;
    /// <summary>
    /// Cancels the pending 300 ms search delay whenever the text changes again, so only the last
    /// keystroke in a quick burst triggers filtering.
    /// </summary>
    private CancellationTokenSource? _filterCancellationTokenSource;
    /// <summary>
    /// Full product list for the source warehouse, replaced on each load; both grids and all
    /// calculations look products up here by id, so a product missing from it is skipped without a
    /// message.
    /// </summary>
    private List<ProductsViewModel> _lstProducts = new List<ProductsViewModel>();
    /// <summary>
    /// Products currently shown in the lower grid; AddApItem checks it so the same product cannot
    /// be added twice.
    /// </summary>
    private readonly List<SelectedProductsViewModel> _lstSelectedProducts = new List<SelectedProductsViewModel>();
    /// <summary>
    /// Check state per product id, reapplied whenever the upper grid rows are rebuilt, so
    /// selections survive a search. Example: checking product 7, searching for text that hides it,
    /// then clearing the search shows product 7 checked again.
    /// </summary>
    private readonly Dictionary<long, bool> _productIsSelectedById = new Dictionary<long, bool>();
    /// <summary>
    /// Set to true once the product's UnitCost cell in the lower grid changes; while true, choosing
    /// another unit no longer resets the cost to the average cost. DeleteSelectedRow and a reload
    /// set it back to false.
    /// </summary>
    private readonly Dictionary<long, bool> _unitCostOverrideByProductId = new Dictionary<long, bool>();

    private IContainer? components = null;
    private ToolTip toolTip1;
    private DataGridView gvProducts;
    private ToolTip toolTip2;
    private TextBox txtSearch;
    private Button btnSave;
    private Button btnClose;
    private Panel pnlTop;
    private SplitContainer splitContainer1;
    private DataGridView gvSelectedProducts;
    private Panel pnlBottom;
    private Label lblProgress;
    private Panel pnlProgress;

    private bool _allowNegativeStockQuantity = false;
    /// <summary>
    /// When false, BtnOk_Click refuses to close if any row would take more than the stock on hand;
    /// when true, such rows are accepted.
    /// </summary>
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool AllowNegativeStockQuantity
    {
        get { return _allowNegativeStockQuantity; }
        set { _allowNegativeStockQuantity = value; }
    }

    /// <summary>
    /// Cleared and refilled by BtnOk_Click on every save attempt. Callers should read it after an
    /// OK result, because after a blocked attempt it can still hold the rows built before the
    /// warning was raised.
    /// </summary>
    public List<ShiftProductSelectionResult> SelectionResults { get; private set; } = new List<ShiftProductSelectionResult>();

    /// <summary>
    /// Builds the controls first, then stores the context and warehouse id before starting the
    /// load, because LoadAsync reads both.
    /// </summary>
    public FrmInvShiftProductSelector(long sourceWarehouseId, DBContext dBContext)
    {
        InitializeComponents();
        _dBContext = dBContext;
        _sourceWarehouseId = sourceWarehouseId;
        EnableEnterKeyNavigation = false;
        EnableArrowKeyNavigation = false;
        // The grid setup, event wiring and product query all happen inside LoadAsync, started here
        // through the base form's loading helper.
        this.RunWithHiddenLoading(InitializeUI);
    }

    private Task InitializeUI()
    {
        return LoadAsync();
    }

    /// <summary>
    /// Centres the form on the working area of the screen it is on, skipping this when the form
    /// opens maximized or minimized. Example: a 1920×1040 working area at (0,0) and a 970×561 form
    /// give Location (475, 239), since integer division drops the half pixel.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (WindowState != FormWindowState.Normal) return;
        StartPosition = FormStartPosition.Manual;
        Rectangle workingArea = Screen.FromControl(this).WorkingArea;
        Location = new Point(workingArea.Left + (workingArea.Width - Width) / 2, workingArea.Top + (workingArea.Height - Height) / 2);
    }

    /// <summary>
    /// Sets the window chrome, the progress text, the event handlers and both grids' columns, then
    /// awaits the product load. Columns must exist before ProductPickerHelper.Attach and before any
    /// rows are added, because both refer to columns by name.
    /// </summary>
    private async Task LoadAsync()
    {
        Text = "تسوية / نقل المخزون";
        StartPosition = FormStartPosition.CenterScreen;
        FormBorderStyle = FormBorderStyle.Sizable;
        MaximizeBox = false;
        MinimizeBox = false;
        // The lower grid stays hidden until AddApItem adds the first product.
        splitContainer1.Panel2Collapsed = true;

        lblProgress.Text = @"جاري تحميل المنتجات المتاحة في مخزن المصدر…";
        lblProgress.ForeColor = Session.CurrentTheme!.WarningBackColor;
        lblProgress.Visible = true;

        txtSearch.TextChanged += TxtSearch_TextChanged;
        // BtnOk_Click handles saving; btnSave also carries DialogResult.OK from the designer,
        // which BtnOk_Click undoes whenever validation fails.
        btnSave.Click += BtnOk_Click;
        btnClose.Click += BtnCancel_Click;

        SetupProductsGrid();
        SetupSelectedProductsGrid();

        // Hands the search box and product grid to the shared picker helper, with the column names
        // it needs and callbacks for toggling a product, clearing the filter and confirming; the
        // names must match the columns created in SetupProductsGrid.
        ProductPickerHelper.Attach(
            form: this,
            txtSearch: txtSearch,
            grid: gvProducts,
            productNameColumn: $"Column{nameof(ProductsViewModel.ProductName)}",
            selectColumn: $"Column{nameof(ProductsViewModel.IsSelected)}",
            productIdColumn: $"Column{nameof(ProductsViewModel.ProductId)}",
            onToggleSelection: OnProductSelectionChanged,
            onClearFilter: ClearProductsFilter,
            onConfirm: ConfirmSelection);

        await LoadProductsAsync();
    }

    /// <summary>
    /// Adds a checkbox column, then read-only text columns described as (name, header, width,
    /// format) tuples, fills the rows, and wires click-to-toggle.
    /// </summary>
    private void SetupProductsGrid()
    {
        gvProducts.Columns.Add(new DataGridViewCheckBoxColumn
        {
            Name = $"Column{nameof(ProductsViewModel.IsSelected)}",
            HeaderText = LangCulture.IsSelected,
            Width = 60,
            ReadOnly = false
        });

        // Width 0 marks a hidden column, as for ProductId here; the id is still stored in each row
        // so clicks can find their product.
        var columns = new[]
        {
            ($"Column{nameof(ProductsViewModel.ProductId)}", $"Column{nameof(ProductsViewModel.ProductId)}", 0, string.Empty),
            ($"Column{nameof(ProductsViewModel.SortIndex)}", LangCulture.SortedIndex, 50, string.Empty),
            ($"Column{nameof(ProductsViewModel.WarehouseName)}", LangCulture.WarehouseName, 80, string.Empty),
            ($"Column{nameof(ProductsViewModel.ProductCode)}", LangCulture.ProductCode, 110, string.Empty),
            ($"Column{nameof(ProductsViewModel.ProductName)}", LangCulture.ProductName, 220, string.Empty),
            ($"Column{nameof(ProductsViewModel.StockQuantity)}", LangCulture.StockQuantity, 90, "N3"),
            ($"Column{nameof(ProductsViewModel.AverageCost)}", LangCulture.AverageCost, 110, "N3"),
            ($"Column{nameof(ProductsViewModel.MainUnitName)}", LangCulture.MainUnit, 90, string.Empty)
        };

        foreach (var col in columns)
        {
            gvProducts.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = col.Item1,
                HeaderText = col.Item2,
                Width = Math.Max(col.Item3, 5), // a hidden (0) column at the grid's minimum width
                ReadOnly = true,
                DefaultCellStyle = { Format = col.Item4 },
                Visible = col.Item3 > 0
            });
        }

        // Fills the grid from _lstProducts, which is still empty at first setup; LoadProductsAsync
        // fills it again after the query.
        ClearGridRows();

        // A click on any cell of a row, not just the checkbox, toggles that product. The new state
        // is the opposite of the stored cell value, with null counted as unchecked, and it is
        // mirrored into the dictionary and the lower grid.
        gvProducts.CellClick += (_, e) =>
        {
            // Header clicks arrive with row index -1.
            if (e.RowIndex < 0) return;
            var chk = (DataGridViewCheckBoxCell)gvProducts.Rows[e.RowIndex].Cells[$"Column{nameof(ProductsViewModel.IsSelected)}"];
            bool isSelected = chk.Value == null || !(bool)chk.Value;
            chk.Value = isSelected;
            var productId = Convert.ToInt64(gvProducts.Rows[e.RowIndex].Cells[$"Column{nameof(ProductsViewModel.ProductId)}"].Value);
            _productIsSelectedById[productId] = isSelected;
            gvProducts.EndEdit();
            if (isSelected)
            {
                AddApItem(productId);
            }
            else
            {
                RemoveApItem(productId);
            }
        };
    }

    /// <summary>
    /// Debounces filtering: each change cancels the previous pending delay and starts a new 300 ms
    /// wait on a thread-pool task. Example: typing three characters quickly starts three waits; the
    /// first two are cancelled and only the third filters, once. Clearing the box cancels any wait
    /// and shows all products immediately.
    /// </summary>
    private void TxtSearch_TextChanged(object? sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(txtSearch.Text))
        {
            _filterCancellationTokenSource?.Cancel();
            FilterProducts(string.Empty);
        }
        else
        {
            _filterCancellationTokenSource?.Cancel();
            _filterCancellationTokenSource?.Dispose();
            _filterCancellationTokenSource = new CancellationTokenSource();
            var token = _filterCancellationTokenSource.Token;
            // The delay runs off the UI thread, and BeginInvoke marshals filtering back to it. The
            // token and IsDisposed are checked again there because the text may change, or the
            // form may close, in between.
            Task.Run(async () =>
            {
                try
                {
                    await Task.Delay(300, token);
                    if (!token.IsCancellationRequested)
                    {
                        BeginInvoke(new Action(() =>
                        {
                            if (!IsDisposed && !token.IsCancellationRequested)
                            {
                                FilterProducts(txtSearch.Text);
                            }
                        }));
                    }
                }
                catch (OperationCanceledException)
                {
                }
            });
        }
    }

    /// <summary>
    /// Rebuilds the upper grid with the products whose name or code contains the text, ignoring
    /// case; a null name or code never matches. Empty text shows the full list instead. Layout is
    /// suspended during the rebuild and resumed in finally even if filling fails.
    /// </summary>
    private void FilterProducts(string searchText)
    {
        if (IsDisposed) return;
        gvProducts.SuspendLayout();
        try
        {
            if (string.IsNullOrEmpty(searchText))
            {
                ClearGridRows();
                return;
            }

            var filtered = _lstProducts.Where(p =>
                (p.ProductName?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false) ||
                (p.ProductCode?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false)).ToList();

            gvProducts.Rows.Clear();
            foreach (var p in filtered)
            {
                int rowIndex = gvProducts.Rows.Add();
                var row = gvProducts.Rows[rowIndex];
                // Check marks come from the dictionary rather than from the cleared rows, so each
                // product keeps its state across filters.
                bool isSelected = _productIsSelectedById.TryGetValue(p.ProductId, out bool selected) && selected;
                row.Cells[$"Column{nameof(ProductsViewModel.IsSelected)}"].Value = isSelected;
                row.Cells[$"Column{nameof(ProductsViewModel.ProductId)}"].Value = p.ProductId;
                row.Cells[$"Column{nameof(ProductsViewModel.SortIndex)}"].Value = p.SortIndex;
                row.Cells[$"Column{nameof(ProductsViewModel.WarehouseName)}"].Value = p.WarehouseName ?? LangCulture.EmptyCell;
                row.Cells[$"Column{nameof(ProductsViewModel.ProductCode)}"].Value = p.ProductCode;
                row.Cells[$"Column{nameof(ProductsViewModel.ProductName)}"].Value = p.ProductName;
                row.Cells[$"Column{nameof(ProductsViewModel.StockQuantity)}"].Value = p.StockQuantity;
                // A zero average cost shows the placeholder text instead of 0.000; other values
                // are stored as preformatted strings.
                row.Cells[$"Column{nameof(ProductsViewModel.AverageCost)}"].Value = p.AverageCost == 0m ? LangCulture.EmptyCell : p.AverageCost.ToString("N3");
                row.Cells[$"Column{nameof(ProductsViewModel.MainUnitName)}"].Value = p.MainUnitName;
            }
        }
        finally
        {
            gvProducts.ResumeLayout();
        }
    }

    /// <summary>
    /// Defines the lower grid's columns: delete button, index, hidden id, name, stock, unit combo
    /// box, editable quantity, converted quantity, remaining stock, editable unit cost and total
    /// cost. It then hooks the edit and paint events. Unit choices are set per cell in
    /// InsertGridRow, so the combo column itself has no DataSource.
    /// </summary>
    private void SetupSelectedProductsGrid()
    {
        var deleteCol = new DataGridViewButtonColumn
        {
            Name = $"Column{nameof(SelectedProductsViewModel.IsDelete)}",
            HeaderText = LangCulture.Delete,
            Text = "حذف",
            UseColumnTextForButtonValue = true,
            Width = 60,
            FlatStyle = FlatStyle.Flat
        };
        gvSelectedProducts.Columns.Add(deleteCol);
        {
            deleteCol.DefaultCellStyle.ForeColor = Color.Maroon;
            gvSelectedProducts.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = $"Column{nameof(SelectedProductsViewModel.SortIndex)}",
                HeaderText = LangCulture.SortedIndex,
                Width = 50,
                ReadOnly = true
            });
            gvSelectedProducts.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = $"Column{nameof(SelectedProductsViewModel.ProductId)}",
                HeaderText = $"Column{nameof(SelectedProductsViewModel.ProductId)}",
                Visible = false
            });
            gvSelectedProducts.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = $"Column{nameof(SelectedProductsViewModel.ProductName)}",
                HeaderText = LangCulture.ProductName,
                Width = 180,
                ReadOnly = true
            });
            gvSelectedProducts.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = $"Column{nameof(SelectedProductsViewModel.StockQuantity)}",
                HeaderText = LangCulture.StockQuantity,
                Width = 100,
                ReadOnly = true,
                DefaultCellStyle = { Format = "N3" }
            });

            var unitCol = new DataGridViewComboBoxColumn
            {
                Name = $"Column{nameof(SelectedProductsViewModel.UnitId)}",
                HeaderText = LangCulture.Unit,
                Width = 100,
                DisplayMember = nameof(UnitViewModel.UnitName),
                ValueMember = nameof(UnitViewModel.UnitId),
                FlatStyle = FlatStyle.Flat,
                ReadOnly = false
            };
            gvSelectedProducts.Columns.Add(unitCol);
            // Unit cells are drawn by GvSelectedProducts_CellPainting instead of the default combo
            // rendering.
            gvSelectedProducts.CellPainting += GvSelectedProducts_CellPainting;

            gvSelectedProducts.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = $"Column{nameof(SelectedProductsViewModel.Quantity)}",
                HeaderText = LangCulture.Quantity,
                Width = 80,
                ReadOnly = false,
                DefaultCellStyle = { Format = "N3" }
            });
            gvSelectedProducts.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = $"Column{nameof(SelectedProductsViewModel.ConvertedQuantity)}",
                HeaderText = LangCulture.CalculatedQuantity,
                Width = 90,
                ReadOnly = true,
                DefaultCellStyle = { Format = "N3" }
            });
            gvSelectedProducts.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = $"Column{nameof(SelectedProductsViewModel.RemainingAfter)}",
                HeaderText = LangCulture.RemainingAfterTransfer,
                Width = 110,
                ReadOnly = true,
                DefaultCellStyle = { Format = "N3" }
            });
            gvSelectedProducts.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = $"Column{nameof(SelectedProductsViewModel.UnitCost)}",
                HeaderText = LangCulture.AverageCost,
                Width = 110,
                ReadOnly = false,
                DefaultCellStyle = { Format = "N3" }
            });
            gvSelectedProducts.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = $"Column{nameof(SelectedProductsViewModel.TotalCost)}",
                HeaderText = LangCulture.TotalCost,
                Width = 120,
                ReadOnly = true,
                DefaultCellStyle = { Format = "N3" }
            });

            // Commits edits as soon as a cell becomes dirty, so picking a unit in the combo raises
            // CellValueChanged and recalculates at once rather than when the cell loses focus.
            gvSelectedProducts.CurrentCellDirtyStateChanged += GvSelectedProducts_CurrentCellDirtyStateChanged;
            DataGridViewThreeDigitFormatter.EnableThreeDigitGrouping(gvSelectedProducts, $"Column{nameof(SelectedProductsViewModel.Quantity)}", $"Column{nameof(SelectedProductsViewModel.ConvertedQuantity)}", $"Column{nameof(SelectedProductsViewModel.UnitCost)}", $"Column{nameof(SelectedProductsViewModel.TotalCost)}");

            gvSelectedProducts.CellClick += GvSelectedProducts_CellClick;
            gvSelectedProducts.CellValueChanged += GvSelectedProducts_CellValueChanged;
            gvSelectedProducts.CellEndEdit += GvSelectedProducts_CellEndEdit;
        }
    }

    /// <summary>
    /// Callback the picker helper uses when it toggles a product; it follows the same path as a
    /// cell click, recording the state and then adding or removing the lower-grid row.
    /// </summary>
    private void OnProductSelectionChanged(long productId, bool isSelected)
    {
        _productIsSelectedById[productId] = isSelected;
        if (isSelected)
        {
            AddApItem(productId);
        }
        else
        {
            RemoveApItem(productId);
        }
    }

    /// <summary>
    /// Callback for the helper to reset the filter, which rebuilds the grid with every loaded
    /// product.
    /// </summary>
    private void ClearProductsFilter()
    {
        FilterProducts(string.Empty);
    }

    /// <summary>
    /// Callback for the helper's confirm action; it runs the same validation and close logic as the
    /// save button, with a null sender.
    /// </summary>
    private void ConfirmSelection()
    {
        BtnOk_Click(null, EventArgs.Empty);
    }

    /// <summary>
    /// Adds a product to the lower grid with quantity 1, its first unit (the main unit, which
    /// LoadProductsAsync puts first) and its average cost, then renumbers the rows. It returns
    /// without change if the product is not in the loaded list or is already selected, so repeated
    /// toggles cannot duplicate a row.
    /// </summary>
    private void AddApItem(long productId)
    {
        var product = _lstProducts.FirstOrDefault(p => p.ProductId == productId);
        if (product is null) return;
        if (_lstSelectedProducts.Any(p => p.ProductId == productId)) return;
        // Expands the lower panel on the first addition.
        if (splitContainer1.Panel2Collapsed) splitContainer1.Panel2Collapsed = false;

        var defaultUnit = product.Units.FirstOrDefault() ?? product.Units.First();
        // The SortIndex set here is provisional; ReorderSortIndexes renumbers the grid rows from 1
        // straight after.
        var newItem = new SelectedProductsViewModel
        {
            SortIndex = gvSelectedProducts.Rows.Count + 1,
            ProductId = product.ProductId,
            ProductName = product.ProductName,
            MainUnitId = product.MainUnitId,
            StockQuantity = product.StockQuantity,
            UnitId = defaultUnit.UnitId,
            UnitName = defaultUnit.UnitName,
            Quantity = 1m,
            UnitCost = product.AverageCost,
            SubUnits = product.Units
        };
        _lstSelectedProducts.Add(newItem);
        InsertGridRow(newItem);
        ReorderSortIndexes();
        _productIsSelectedById[productId] = true;
    }

    /// <summary>
    /// Removes the product from the selection list and the first grid row carrying its id, then
    /// renumbers. It does nothing when the product is not selected, and it leaves the product's
    /// cost-override flag as it is.
    /// </summary>
    private void RemoveApItem(long productId)
    {
        var item = _lstSelectedProducts.FirstOrDefault(p => p.ProductId == productId);
        if (item is null) return;
        _lstSelectedProducts.Remove(item);
        foreach (DataGridViewRow row in gvSelectedProducts.Rows)
        {
            // Skips the placeholder new row, whose id cell is empty.
            if (!row.IsNewRow && Convert.ToInt64(row.Cells[$"Column{nameof(SelectedProductsViewModel.ProductId)}"].Value) == productId)
            {
                gvSelectedProducts.Rows.Remove(row);
                break;
            }
        }
        ReorderSortIndexes();
        _productIsSelectedById[productId] = false;
    }

    /// <summary>
    /// Appends a grid row for the item and gives its unit cell a private list of that product's
    /// units, because each product has its own set of units. Errors go to a message box rather than
    /// being thrown, so a row added before the failure stays in the grid.
    /// </summary>
    private void InsertGridRow(SelectedProductsViewModel item)
    {
        try
        {
            int rowIndex = gvSelectedProducts.Rows.Add();
            var row = gvSelectedProducts.Rows[rowIndex];
            row.Cells[$"Column{nameof(SelectedProductsViewModel.SortIndex)}"].Value = item.SortIndex;
            row.Cells[$"Column{nameof(SelectedProductsViewModel.ProductId)}"].Value = item.ProductId;
            row.Cells[$"Column{nameof(SelectedProductsViewModel.ProductName)}"].Value = item.ProductName;
            row.Cells[$"Column{nameof(SelectedProductsViewModel.StockQuantity)}"].Value = item.StockQuantity;
            // Setting these cell values raises CellValueChanged; the recalculation it starts
            // returns early because the unit cell is still empty at this point.
            row.Cells[$"Column{nameof(SelectedProductsViewModel.Quantity)}"].Value = item.Quantity;
            row.Cells[$"Column{nameof(SelectedProductsViewModel.UnitCost)}"].Value = item.UnitCost;

            var unitCell = new DataGridViewComboBoxCell
            {
                DataSource = item.SubUnits?.ToList() ?? new List<UnitViewModel>(),
                DisplayMember = nameof(UnitViewModel.UnitName),
                ValueMember = nameof(UnitViewModel.UnitId)
            };
            row.Cells[$"Column{nameof(SelectedProductsViewModel.UnitId)}"] = unitCell;
            // Selects the item's unit when the product's list contains it, otherwise the first
            // unit. A row with no units keeps an empty unit cell, and UpdateRowCalculations then
            // leaves its derived cells blank.
            if (item.SubUnits != null && item.SubUnits.Any(u => u.UnitId == item.UnitId))
                row.Cells[$"Column{nameof(SelectedProductsViewModel.UnitId)}"].Value = item.UnitId;
            else if (item.SubUnits != null && item.SubUnits.Count > 0)
                row.Cells[$"Column{nameof(SelectedProductsViewModel.UnitId)}"].Value = item.SubUnits.First().UnitId;

            // Fills in the converted quantity, remaining stock and total cost for the new row.
            UpdateRowCalculations(row);
        }
        catch (Exception ex)
        {
            CustomMessageBox.Show($"خطأ في إضافة الصف: {ex.Message}");
        }
    }

    /// <summary>
    /// Numbers the data rows 1, 2, 3… in grid order after any add or delete; only grid cells
    /// change, not the SortIndex stored in _lstSelectedProducts.
    /// </summary>
    private void ReorderSortIndexes()
    {
        for (int i = 0; i < gvSelectedProducts.Rows.Count; i++)
        {
            if (!gvSelectedProducts.Rows[i].IsNewRow)
            {
                gvSelectedProducts.Rows[i].Cells[$"Column{nameof(SelectedProductsViewModel.SortIndex)}"].Value = i + 1;
            }
        }
    }

    /// <summary>
    /// A single click on the unit column enters edit mode and opens the combo list, saving a second
    /// click. A click in the delete button column removes that row.
    /// </summary>
    private void GvSelectedProducts_CellClick(object? sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex >= 0 && gvSelectedProducts.Columns[e.ColumnIndex].Name == $"Column{nameof(SelectedProductsViewModel.UnitId)}")
        {
            gvSelectedProducts.BeginEdit(true);
            if (gvSelectedProducts.EditingControl is ComboBox comboBox)
            {
                comboBox.DroppedDown = true;
            }
        }
        if (e.ColumnIndex == gvSelectedProducts.Columns[$"Column{nameof(SelectedProductsViewModel.IsDelete)}"].Index && e.RowIndex >= 0)
        {
            DeleteSelectedRow(e.RowIndex);
        }
    }

    /// <summary>
    /// Reacts only to the unit, quantity and unit cost columns. A unit change first resets the unit
    /// cost to the product's average cost unless the cost is marked as overridden; the same average
    /// applies to every unit because the total is priced on the converted main-unit quantity. Each
    /// handled change then recomputes the row, and a unit-cost change also marks the product as
    /// overridden.
    /// </summary>
    private void GvSelectedProducts_CellValueChanged(object? sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex < 0) return;
        var row = gvSelectedProducts.Rows[e.RowIndex];
        var columnName = gvSelectedProducts.Columns[e.ColumnIndex].Name;
        if (columnName == $"Column{nameof(SelectedProductsViewModel.UnitId)}" || 
            columnName == $"Column{nameof(SelectedProductsViewModel.Quantity)}" ||
            columnName == $"Column{nameof(SelectedProductsViewModel.UnitCost)}")
        {
            if (columnName == $"Column{nameof(SelectedProductsViewModel.UnitId)}")
            {
                long productId = Convert.ToInt64(row.Cells[$"Column{nameof(SelectedProductsViewModel.ProductId)}"].Value);
                var product = _lstProducts.FirstOrDefault(p => p.ProductId == productId);
                if (product != null)
                {
                    long selectedUnitId = Convert.ToInt64(row.Cells[$"Column{nameof(SelectedProductsViewModel.UnitId)}"].Value);
                    var selectedUnit = product.Units.FirstOrDefault(u => u.UnitId == selectedUnitId);
                    if (selectedUnit != null)
                    {
                        bool costOverridden = _unitCostOverrideByProductId.TryGetValue(productId, out bool wasOverridden) && wasOverridden;
                        if (!costOverridden)
                            row.Cells[$"Column{nameof(SelectedProductsViewModel.UnitCost)}"].Value = product.AverageCost;
                    }
                }
            }
            UpdateRowCalculations(row);
            // The flag is set after recalculating, so the row is already priced with the new cost.
            if (columnName == $"Column{nameof(SelectedProductsViewModel.UnitCost)}")
            {
                long productId = Convert.ToInt64(row.Cells[$"Column{nameof(SelectedProductsViewModel.ProductId)}"].Value);
                _unitCostOverrideByProductId[productId] = true;
            }
        }
    }

    /// <summary>
    /// Recomputes the row whenever an edit ends, as a second path alongside CellValueChanged.
    /// </summary>
    private void GvSelectedProducts_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex >= 0) UpdateRowCalculations(gvSelectedProducts.Rows[e.RowIndex]);
    }

    /// <summary>
    /// Removes either the row at singleIndex or, without an index, the selected rows. Because the
    /// grid uses cell selection, SelectedRows is usually empty, so the rows of the selected cells
    /// are used instead, and the HashSet stops a row from being taken twice when several of its
    /// cells are selected. The selection and override flags are cleared for each removed product.
    /// </summary>
    private void DeleteSelectedRow(int? singleIndex = null)
    {
        // Commits any open edit before rows are removed.
        gvSelectedProducts.EndEdit();
        var indexes = new HashSet<int>();
        var productIds = new List<long>();
        if (singleIndex.HasValue)
        {
            if (!gvSelectedProducts.Rows[singleIndex.Value].IsNewRow)
            {
                indexes.Add(singleIndex.Value);
                long productId = Convert.ToInt64(gvSelectedProducts.Rows[singleIndex.Value].Cells[$"Column{nameof(SelectedProductsViewModel.ProductId)}"].Value);
                productIds.Add(productId);
            }
        }
        else
        {
            foreach (DataGridViewRow row in gvSelectedProducts.SelectedRows)
            {
                if (!row.IsNewRow)
                {
                    indexes.Add(row.Index);
                    long productId = Convert.ToInt64(row.Cells[$"Column{nameof(SelectedProductsViewModel.ProductId)}"].Value);
                    productIds.Add(productId);
                }
            }
            if (indexes.Count == 0 && gvSelectedProducts.SelectedCells.Count > 0)
            {
                foreach (DataGridViewCell cell in gvSelectedProducts.SelectedCells)
                {
                    if (!gvSelectedProducts.Rows[cell.RowIndex].IsNewRow)
                    {
                        if (indexes.Add(cell.RowIndex))
                        {
                            long productId = Convert.ToInt64(gvSelectedProducts.Rows[cell.RowIndex].Cells[$"Column{nameof(SelectedProductsViewModel.ProductId)}"].Value);
                            productIds.Add(productId);
                        }
                    }
                }
            }
        }
        // Nothing to delete, for example when only the new-row placeholder was targeted.
        if (indexes.Count == 0) return;
        _lstSelectedProducts.RemoveAll(p => productIds.Contains(p.ProductId));
        foreach (long productId in productIds)
        {
            _productIsSelectedById[productId] = false;
            _unitCostOverrideByProductId[productId] = false;
        }
        // Removes from the highest index down so that earlier removals do not shift the indexes
        // still waiting. Example: deleting rows 1 and 3 removes 3 first, then 1.
        foreach (var idx in indexes.OrderByDescending(i => i))
        {
            gvSelectedProducts.Rows.RemoveAt(idx);
        }
        ReorderSortIndexes();
        // Rebuilds the upper grid from the full list so the removed products show as unchecked;
        // this also drops any search filter in effect.
        ClearGridRows();
    }

    /// <summary>
    /// Converts the entered quantity to the main unit, then derives the stock left and the cost.
    /// Example: stock 20, quantity 2 of a unit with conversion rate 12 and unit cost 5 give a
    /// converted quantity of 24, a remainder of -4 and a total of 120, and the remaining cell turns
    /// red with a warning. It returns without change when the unit or quantity is empty or the
    /// product or unit cannot be found, and errors go only to the console.
    /// </summary>
    private void UpdateRowCalculations(DataGridViewRow row)
    {
        try
        {
            if (row.Cells[$"Column{nameof(SelectedProductsViewModel.UnitId)}"].Value is null || 
                row.Cells[$"Column{nameof(SelectedProductsViewModel.Quantity)}"].Value is null) return;
            {
                long productId = Convert.ToInt64(row.Cells[$"Column{nameof(SelectedProductsViewModel.ProductId)}"].Value);
                var product = _lstProducts.FirstOrDefault(p => p.ProductId == productId);
                if (product is null) return;

                long selectedUnitId = Convert.ToInt64(row.Cells[$"Column{nameof(SelectedProductsViewModel.UnitId)}"].Value);
                var selectedUnit = product.Units.FirstOrDefault(u => u.UnitId == selectedUnitId);
                if (selectedUnit is null) return;

                // Null cells count as zero.
                decimal stockQty = Convert.ToDecimal(row.Cells[$"Column{nameof(SelectedProductsViewModel.StockQuantity)}"].Value ?? 0m);
                decimal qty = Convert.ToDecimal(row.Cells[$"Column{nameof(SelectedProductsViewModel.Quantity)}"].Value ?? 0m);
                decimal unitCost = Convert.ToDecimal(row.Cells[$"Column{nameof(SelectedProductsViewModel.UnitCost)}"].Value ?? 0m);

                decimal convertedQty = qty * selectedUnit.ConversionRate;
                decimal remainingAfter = stockQty - convertedQty;
                decimal totalCost = convertedQty * unitCost;

                row.Cells[$"Column{nameof(SelectedProductsViewModel.ConvertedQuantity)}"].Value = convertedQty;
                row.Cells[$"Column{nameof(SelectedProductsViewModel.RemainingAfter)}"].Value = remainingAfter;
                row.Cells[$"Column{nameof(SelectedProductsViewModel.TotalCost)}"].Value = totalCost;

                // A negative remainder is shown in bold red on pink with an error tooltip; zero or
                // more is shown in green with the regular font, which clears any earlier warning.
                if (remainingAfter < 0)
                {
                    row.Cells[$"Column{nameof(SelectedProductsViewModel.RemainingAfter)}"].Style.ForeColor = Color.Red;
                    row.Cells[$"Column{nameof(SelectedProductsViewModel.RemainingAfter)}"].Style.BackColor = Color.LightPink;
                    row.Cells[$"Column{nameof(SelectedProductsViewModel.RemainingAfter)}"].Style.Font = new Font(Session.CurrentFont!.FontFamily, Session.CurrentFont!.Size + 1, FontStyle.Bold);
                    row.Cells[$"Column{nameof(SelectedProductsViewModel.RemainingAfter)}"].ErrorText = "تحذير: الرصيد غير كافِ!";
                }
                else
                {
                    row.Cells[$"Column{nameof(SelectedProductsViewModel.RemainingAfter)}"].Style.ForeColor = Color.Green;
                    row.Cells[$"Column{nameof(SelectedProductsViewModel.RemainingAfter)}"].Style.BackColor = Color.LightGreen;
                    row.Cells[$"Column{nameof(SelectedProductsViewModel.RemainingAfter)}"].Style.Font = new Font(Session.CurrentFont!.FontFamily, Session.CurrentFont!.Size, FontStyle.Regular);
                    row.Cells[$"Column{nameof(SelectedProductsViewModel.RemainingAfter)}"].ErrorText = string.Empty;
                }
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine($"خطأ في حساب الصف: {ex.Message}");
        }
    }

    /// <summary>
    /// Commits pending edits, then builds a result for each row with a positive quantity and a
    /// known unit. It collects a message for each row with a zero or negative quantity and, unless
    /// negative stock is allowed, for each row whose converted quantity exceeds stock. Any message
    /// blocks closing; otherwise an empty result list also blocks closing, and a non-empty list
    /// closes the form with OK.
    /// </summary>
    private void BtnOk_Click(object? sender, EventArgs e)
    {
        try
        {
            // Commits the cell still being edited so that its latest value is read below.
            if (gvSelectedProducts.IsCurrentCellDirty)
            {
                gvSelectedProducts.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
            gvSelectedProducts.EndEdit();
            SelectionResults.Clear();
            var negativeSources = new List<string>();
            foreach (DataGridViewRow row in gvSelectedProducts.Rows)
            {
                if (!row.IsNewRow)
                {
                    long productId = Convert.ToInt64(row.Cells[$"Column{nameof(SelectedProductsViewModel.ProductId)}"].Value);
                    var product = _lstProducts.FirstOrDefault(p => p.ProductId == productId);
                    if (product is not null)
                    {
                        decimal quantity = Convert.ToDecimal(row.Cells[$"Column{nameof(SelectedProductsViewModel.Quantity)}"].Value ?? 0m);
                        // Zero or negative quantities are reported and skipped, so they never
                        // reach SelectionResults.
                        if (quantity <= 0m)
                        {
                            negativeSources.Add(LangCulture.Product + product.ProductName + LangCulture.QuantityZero);
                            continue;
                        }
                        long selectedUnitId = Convert.ToInt64(row.Cells[$"Column{nameof(SelectedProductsViewModel.UnitId)}"].Value);
                        decimal unitCost = Convert.ToDecimal(row.Cells[$"Column{nameof(SelectedProductsViewModel.UnitCost)}"].Value ?? 0m);
                        var selectedUnit = product.Units.FirstOrDefault(u => u.UnitId == selectedUnitId);
                        if (selectedUnit is not null)
                        {
                            decimal convertedQty = quantity * selectedUnit.ConversionRate;
                            decimal sourceRemaining = product.StockQuantity - convertedQty;
                            // Compares against the stock loaded from the database, not the grid
                            // cell; the row is still added to the results even when this message
                            // is recorded.
                            if (!AllowNegativeStockQuantity && sourceRemaining < 0m)
                                negativeSources.Add($"{LangCulture.Product}{product.ProductName}{LangCulture.StockLow}{product.StockQuantity:N3} {LangCulture.RequiredQuantity}{convertedQty:N3} {LangCulture.ProductRemaining}{sourceRemaining:N3}");

                            SelectionResults.Add(new ShiftProductSelectionResult
                            {
                                ProductId = productId,
                                ProductName = product.ProductName ?? string.Empty,
                                UnitId = selectedUnitId,
                                UnitName = selectedUnit.UnitName ?? string.Empty,
                                MainUnitId = product.MainUnitId,
                                StockQuantity = product.StockQuantity,
                                Quantity = quantity,
                                ConversionRate = selectedUnit.ConversionRate,
                                CalculatedQuantity = convertedQty,
                                UnitCost = unitCost,
                                Amount = convertedQty * unitCost
                            });
                        }
                    }
                }
            }
            // Shows at most five messages, then a count of the rest. Example: with 7 messages the
            // first 5 are listed, followed by the "and more" text with 2.
            if (negativeSources.Count != 0)
            {
                var errorMsg = LangCulture.SourceStockNotFullyAvailable + string.Join(LangCulture.NewLine, negativeSources.Take(5));
                if (negativeSources.Count > 5)
                    errorMsg += $"{LangCulture.AndMore}{negativeSources.Count - 5}{LangCulture.MoreProducts}";
                CustomMessageBox.Show(errorMsg, LangCulture.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // A button with DialogResult OK sets that result on the form before its Click
                // event runs; resetting it to None keeps the form open.
                DialogResult = DialogResult.None;
                return;
            }

            if (SelectionResults.Count == 0)
            {
                CustomMessageBox.Show(LangCulture.NoProductsSelected, LangCulture.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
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
            // Any unexpected error is shown, and the form stays open.
            CustomMessageBox.Show($"خطأ في حفظ البيانات: {ex.Message}", LangCulture.Warning, MessageBoxButtons.OK, MessageBoxIcon.Error);
            DialogResult = DialogResult.None;
        }
    }

    /// <summary>
    /// Closes with Cancel and leaves SelectionResults untouched.
    /// </summary>
    private void BtnCancel_Click(object? sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    // Helper Methods
    private void ClearGridRows()
    {
        // Refills the grid instead of only clearing it: every loaded product is added back, check
        // marks are restored from _productIsSelectedById, and alternating row colours are
        // reapplied. It returns at once if the form is disposed.
        if (IsDisposed) return;
        gvProducts.SuspendLayout();
        try
        {
            gvProducts.Rows.Clear();
            foreach (var p in _lstProducts)
            {
                int rowIndex = gvProducts.Rows.Add();
                var row = gvProducts.Rows[rowIndex];
                bool isSelected = _productIsSelectedById.TryGetValue(p.ProductId, out bool selected) && selected;
                row.Cells[$"Column{nameof(ProductsViewModel.IsSelected)}"].Value = isSelected;
                row.Cells[$"Column{nameof(ProductsViewModel.ProductId)}"].Value = p.ProductId;
                row.Cells[$"Column{nameof(ProductsViewModel.SortIndex)}"].Value = p.SortIndex;
                row.Cells[$"Column{nameof(ProductsViewModel.WarehouseName)}"].Value = p.WarehouseName ?? LangCulture.EmptyCell;
                row.Cells[$"Column{nameof(ProductsViewModel.ProductCode)}"].Value = p.ProductCode;
                row.Cells[$"Column{nameof(ProductsViewModel.ProductName)}"].Value = p.ProductName;
                row.Cells[$"Column{nameof(ProductsViewModel.StockQuantity)}"].Value = p.StockQuantity;
                row.Cells[$"Column{nameof(ProductsViewModel.AverageCost)}"].Value = p.AverageCost == 0m ? LangCulture.EmptyCell : p.AverageCost.ToString("N3");
                row.Cells[$"Column{nameof(ProductsViewModel.MainUnitName)}"].Value = p.MainUnitName;
            }
            ThemeManager.SetupAlternatingRows(gvProducts, CurrentTheme);
        }
        finally
        {
            gvProducts.ResumeLayout();
        }
    }

    /// <summary>
    /// Draws the unit combo cells itself: the background (the selection colour when selected),
    /// right-aligned text, a small downward triangle at the left edge and the bottom grid line. It
    /// then sets Handled so the default painting is skipped. Headers and all other columns fall
    /// through to default painting.
    /// </summary>
    private void GvSelectedProducts_CellPainting(object? s, DataGridViewCellPaintingEventArgs m)
    {
        if (m.RowIndex < 0 || m.ColumnIndex < 0) return;
        if (m.Graphics == null) return;
        if (gvSelectedProducts.Columns[m.ColumnIndex].Name != $"Column{nameof(SelectedProductsViewModel.UnitId)}") return;

        m.PaintBackground(m.CellBounds, true);
        var activeTheme = Session.CurrentTheme ?? ThemeManager.Default;
        var cell = gvSelectedProducts.Rows[m.RowIndex].Cells[m.ColumnIndex];
        // Falls back to the grid's default back colour when the inherited style has none.
        var backColor = cell.InheritedStyle.BackColor;
        if (backColor == Color.Empty)
            backColor = gvSelectedProducts.DefaultCellStyle.BackColor;

        bool isSelected = m.State.HasFlag(DataGridViewElementStates.Selected);
        if (isSelected && gvSelectedProducts.SelectedCells.Count > 0)
            backColor = gvSelectedProducts.DefaultCellStyle.SelectionBackColor;

        using (var brush = new SolidBrush(backColor))
            m.Graphics.FillRectangle(brush, m.CellBounds);

        // FormattedValue gives the unit name that the combo's DisplayMember maps from the stored
        // unit id.
        string formattedValue = cell.FormattedValue?.ToString() ?? string.Empty;
        Color textColor = isSelected ? gvSelectedProducts.DefaultCellStyle.SelectionForeColor : activeTheme.TextPrimaryColor;
        TextRenderer.DrawText(m.Graphics, formattedValue, cell.InheritedStyle.Font ?? gvSelectedProducts.Font, m.CellBounds, textColor, TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);

        // An 8×6 triangle sits 2 pixels in from the left edge, centred vertically. Example: in a
        // cell 24 pixels high its top is placed 9 pixels below the cell top, from (24 − 6) / 2.
        Rectangle arrowRect = new Rectangle(m.CellBounds.Left + 2, m.CellBounds.Top + (m.CellBounds.Height - 6) / 2, 8, 6);
        using (var arrowBrush = new SolidBrush(textColor))
        {
            Point[] arrowPoints =
            {
                new Point(arrowRect.Left, arrowRect.Top),
                new Point(arrowRect.Right, arrowRect.Top),
                new Point(arrowRect.Left + arrowRect.Width / 2, arrowRect.Bottom)
            };
            m.Graphics.FillPolygon(arrowBrush, arrowPoints);
        }

        using (var gridPen = new Pen(gvSelectedProducts.GridColor))
            m.Graphics.DrawLine(gridPen, m.CellBounds.Left, m.CellBounds.Bottom - 1, m.CellBounds.Right, m.CellBounds.Bottom - 1);

        m.Handled = true;
    }

    /// <summary>
    /// Runs on every dirty-state change; the IsCurrentCellDirty check skips the commit when the
    /// flag has just been cleared.
    /// </summary>
    private void GvSelectedProducts_CurrentCellDirtyStateChanged(object? sender, EventArgs e)
    {
        if (gvSelectedProducts.IsCurrentCellDirty)
        {
            gvSelectedProducts.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
    }

    /// <summary>
    /// Cancels any earlier load, disables both grids, then queries the warehouse name and every
    /// product with a positive quantity in the source warehouse. It maps them to view models sorted
    /// by code, resets the per-product dictionaries and refills the upper grid. Cancellation ends
    /// without a message; other errors are shown and logged. The grids are re-enabled in finally
    /// whatever the outcome.
    /// </summary>
    private async Task LoadProductsAsync()
    {
        _cancellationTokenSource?.Cancel();
        _cancellationTokenSource?.Dispose();
        _cancellationTokenSource = new CancellationTokenSource();
        var cancellationToken = _cancellationTokenSource.Token;
        if (!IsDisposed)
        {
            gvProducts.Enabled = false;
            gvSelectedProducts.Enabled = false;
        }
        try
        {
            // A missing warehouse yields the placeholder name.
            var warehouseName = await _dBContext.Warehouses
                .Where(w => w.Id == _sourceWarehouseId)
                .Select(w => w.Name)
                .FirstOrDefaultAsync(cancellationToken) ?? LangCulture.EmptyCell;

            cancellationToken.ThrowIfCancellationRequested();

            // Loads the main unit and the conversion units with each product so the unit lists can
            // be built in memory, without change tracking because the entities are only read.
            // Stock and cost come from the first inventory row for the source warehouse.
            var products = await _dBContext.Products.AsNoTracking()
                .Include(p => p.Unit)
                .Include(p => p.ProductUnitConversions)
                    .ThenInclude(c => c.Unit)
                .Include(p => p.Inventory)
                .Where(p =>
                        p.Inventory.Any(inv =>
                            inv.WarehouseId == _sourceWarehouseId && inv.Quantity > 0m))
                .Select(p => new
                {
                    Product = p,
                    StockQuantity = p.Inventory
                        .Where(inv => inv.WarehouseId == _sourceWarehouseId)
                        .Select(inv => inv.Quantity).FirstOrDefault(),
                    AverageCost = p.Inventory
                        .Where(inv => inv.WarehouseId == _sourceWarehouseId)
                        .Select(inv => inv.AverageCostPrice).FirstOrDefault()
                })
                .ToListAsync(cancellationToken);

            // Stops if the load was cancelled or the form closed while the query ran, before any
            // control is touched.
            cancellationToken.ThrowIfCancellationRequested();
            if (IsDisposed) return;

            // Each product's unit list starts with its main unit at rate 1, followed by its
            // conversion units and their rates; AddApItem relies on this order to default to the
            // main unit.
            var productsList = products.Select(x => new ProductsViewModel
            {
                ProductId = x.Product.Id,
                ProductCode = x.Product.Code,
                WarehouseName = warehouseName,
                ProductName = x.Product.Name,
                StockQuantity = x.StockQuantity,
                AverageCost = x.AverageCost,
                MainUnitId = x.Product.Unit.Id,
                MainUnitName = x.Product.Unit.Name,
                Units = new List<UnitViewModel>
                {
                    new UnitViewModel
                    {
                        UnitId = x.Product.Unit.Id,
                        UnitName = x.Product.Unit.Name,
                        ConversionRate = 1.0m
                    }
                }.Concat(x.Product.ProductUnitConversions.Select(c => new UnitViewModel
                {
                    UnitId = c.Unit.Id,
                    UnitName = c.Unit.Name,
                    ConversionRate = c.ConversionRate
                })).ToList()
            }).ToList();
           // Sorts by product code with DashSeparatedNumberComparer and numbers the result from 1
           // in that order.
           this._lstProducts = productsList.OrderBy(p => p.ProductCode, new DashSeparatedNumberComparer())
                .Select((p, i) => { p.SortIndex = i + 1; return p; })
                .ToList();

            // Marks every loaded product as unchecked and not overridden, dropping entries left
            // from any earlier load.
            _productIsSelectedById.Clear();
            _unitCostOverrideByProductId.Clear();
            foreach (var p in _lstProducts)
            {
                _productIsSelectedById[p.ProductId] = false;
                _unitCostOverrideByProductId[p.ProductId] = false;
            }
            ClearGridRows();
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            // Errors are reported only while the form is still open.
            if (!IsDisposed)
            {
                CustomMessageBox.Show($"تعذر تحميل المنتجات في مخزن المصدر.{Environment.NewLine}السبب: {ex.Message}", LangCulture.Warning, MessageBoxButtons.OK, MessageBoxIcon.Error);
                AppLogger.LogError(ex, $"Error loading shift products for source warehouse {_sourceWarehouseId}");
            }
        }
        finally
        {
            if (!IsDisposed)
            {
                gvProducts.Enabled = true;
                gvSelectedProducts.Enabled = true;
            }
        }
    }

    /// <summary>
    /// Cancels a running load and a pending search delay, so their continuations find cancelled
    /// tokens, and nulls the fields so the disposed sources are not reused. Exceptions here are
    /// ignored so closing always goes ahead.
    /// </summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        try
        {
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource?.Dispose();
            _cancellationTokenSource = null;
            _filterCancellationTokenSource?.Cancel();
            _filterCancellationTokenSource?.Dispose();
            _filterCancellationTokenSource = null;
        }
        catch { }
        base.OnFormClosing(e);
    }

    /// <summary>
    /// Disposes the designer container, which owns both tooltips.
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
    /// Creates and lays out all controls; layout is suspended while properties are set and resumed
    /// at the end.
    /// </summary>
    private void InitializeComponents()
    {
        components = new System.ComponentModel.Container();
        DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
        toolTip1 = new ToolTip(components);
        gvProducts = new DataGridView();
        toolTip2 = new ToolTip(components);
        txtSearch = new TextBox();
        btnSave = new Button();
        btnClose = new Button();
        pnlTop = new Panel();
        splitContainer1 = new SplitContainer();
        gvSelectedProducts = new DataGridView();
        pnlBottom = new Panel();
        pnlProgress = new Panel();
        lblProgress = new Label();
        ((ISupportInitialize)gvProducts).BeginInit();
        pnlTop.SuspendLayout();
        ((ISupportInitialize)splitContainer1).BeginInit();
        splitContainer1.Panel1.SuspendLayout();
        splitContainer1.Panel2.SuspendLayout();
        splitContainer1.SuspendLayout();
        ((ISupportInitialize)gvSelectedProducts).BeginInit();
        pnlBottom.SuspendLayout();
        pnlProgress.SuspendLayout();
        SuspendLayout();
        // gvProducts
        gvProducts.AllowUserToAddRows = false;
        gvProducts.AllowUserToDeleteRows = false;
        gvProducts.AllowUserToOrderColumns = true;
        gvProducts.AllowUserToResizeRows = false;
        gvProducts.BackgroundColor = Color.FromArgb(168, 203, 216);
        gvProducts.BorderStyle = BorderStyle.None;
        dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle1.BackColor = Color.FromArgb(143, 184, 200);
        dataGridViewCellStyle1.Font = new Font("Segoe UI", 8.28F, FontStyle.Bold);
        dataGridViewCellStyle1.ForeColor = Color.Black;
        dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
        gvProducts.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        gvProducts.ColumnHeadersHeight = 32;
        gvProducts.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
        dataGridViewCellStyle2.Font = new Font("Segoe UI", 9.2F);
        dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle2.SelectionBackColor = Color.FromArgb(115, 206, 225);
        dataGridViewCellStyle2.SelectionForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
        gvProducts.DefaultCellStyle = dataGridViewCellStyle2;
        gvProducts.Dock = DockStyle.Fill;
        gvProducts.EnableHeadersVisualStyles = false;
        gvProducts.Font = new Font("Segoe UI", 9.2F);
        gvProducts.Location = new Point(0, 0);
        gvProducts.MultiSelect = false;
        gvProducts.Name = nameof(gvProducts);
        // The whole grid is read-only, so check marks change only through the CellClick handler,
        // which sets the cell values in code.
        gvProducts.ReadOnly = true;
        gvProducts.RightToLeft = RightToLeft.Yes;
        dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle3.BackColor = Color.FromArgb(143, 184, 200);
        dataGridViewCellStyle3.Font = new Font("Segoe UI", 9.2F);
        dataGridViewCellStyle3.ForeColor = Color.Black;
        dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
        gvProducts.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
        gvProducts.RowHeadersVisible = false;
        gvProducts.RowHeadersWidth = 15;
        gvProducts.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        gvProducts.Size = new Size(946, 250);
        gvProducts.TabIndex = 2;
        // txtSearch
        txtSearch.BackColor = Color.FromArgb(255, 255, 255);
        txtSearch.BorderStyle = BorderStyle.None;
        txtSearch.Font = new Font("Segoe UI", 9.2F);
        txtSearch.ForeColor = Color.FromArgb(26, 46, 53);
        txtSearch.Location = new Point(25, 5);
        txtSearch.Name = nameof(txtSearch);
        txtSearch.RightToLeft = RightToLeft.Yes;
        txtSearch.Size = new Size(810, 22);
        txtSearch.TabIndex = 0;
        toolTip2.SetToolTip(txtSearch, "ابحث باسم المنتج أو الكود");
        // btnSave
        btnSave.BackColor = Color.FromArgb(168, 203, 216);
        btnSave.DialogResult = DialogResult.OK;
        btnSave.FlatAppearance.BorderSize = 0;
        btnSave.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnSave.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnSave.FlatStyle = FlatStyle.Flat;
        btnSave.Font = new Font("Segoe UI", 9.2F);
        btnSave.ForeColor = Color.FromArgb(26, 46, 53);
        btnSave.Location = new Point(144, 5);
        btnSave.Name = nameof(btnSave);
        btnSave.Size = new Size(120, 27);
        btnSave.TabIndex = 0;
        btnSave.Text = "حفظ";
        btnSave.TextImageRelation = TextImageRelation.ImageBeforeText;
        toolTip2.SetToolTip(btnSave, "حفظ المنتجات المحددة");
        btnSave.UseVisualStyleBackColor = false;
        // btnClose
        btnClose.BackColor = Color.FromArgb(168, 203, 216);
        btnClose.DialogResult = DialogResult.Cancel;
        btnClose.FlatAppearance.BorderSize = 0;
        btnClose.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnClose.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnClose.FlatStyle = FlatStyle.Flat;
        btnClose.Font = new Font("Segoe UI", 9.2F);
        btnClose.ForeColor = Color.FromArgb(26, 46, 53);
        btnClose.Location = new Point(12, 5);
        btnClose.Name = nameof(btnClose);
        btnClose.Size = new Size(120, 27);
        btnClose.TabIndex = 1;
        btnClose.Text = "إغلاق";
        btnClose.TextImageRelation = TextImageRelation.ImageBeforeText;
        toolTip2.SetToolTip(btnClose, "إغلاق النافذة");
        btnClose.UseVisualStyleBackColor = false;
        // pnlTop
        pnlTop.BackColor = Color.FromArgb(235, 242, 244);
        pnlTop.Controls.Add(txtSearch);
        pnlTop.Dock = DockStyle.Top;
        pnlTop.Font = new Font("Segoe UI", 9.2F);
        pnlTop.ForeColor = Color.FromArgb(26, 46, 53);
        pnlTop.Location = new Point(0, 0);
        pnlTop.Name = nameof(pnlTop);
        pnlTop.Size = new Size(954, 34);
        pnlTop.TabIndex = 5;
        // splitContainer1
        splitContainer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        splitContainer1.BackColor = Color.FromArgb(235, 242, 244);
        splitContainer1.Font = new Font("Segoe UI", 9.2F);
        splitContainer1.ForeColor = Color.FromArgb(26, 46, 53);
        splitContainer1.Location = new Point(3, 35);
        splitContainer1.Name = nameof(splitContainer1);
        splitContainer1.Orientation = Orientation.Horizontal;
        splitContainer1.Panel1.BackColor = Color.FromArgb(235, 242, 244);
        splitContainer1.Panel1.Controls.Add(gvProducts);
        splitContainer1.Panel1.Font = new Font("Segoe UI", 9.2F);
        splitContainer1.Panel1.ForeColor = Color.FromArgb(26, 46, 53);
        splitContainer1.Panel1.RightToLeft = RightToLeft.Yes;
        splitContainer1.Panel2.BackColor = Color.FromArgb(235, 242, 244);
        splitContainer1.Panel2.Controls.Add(gvSelectedProducts);
        splitContainer1.Panel2.Font = new Font("Segoe UI", 9.2F);
        splitContainer1.Panel2.ForeColor = Color.FromArgb(26, 46, 53);
        splitContainer1.Panel2.RightToLeft = RightToLeft.Yes;
        splitContainer1.Size = new Size(946, 475);
        splitContainer1.SplitterDistance = 250;
        splitContainer1.SplitterWidth = 15;
        splitContainer1.TabIndex = 6;
        // gvSelectedProducts
        gvSelectedProducts.AllowUserToAddRows = false;
        gvSelectedProducts.AllowUserToDeleteRows = false;
        gvSelectedProducts.AllowUserToOrderColumns = true;
        gvSelectedProducts.BackgroundColor = Color.FromArgb(168, 203, 216);
        gvSelectedProducts.BorderStyle = BorderStyle.None;
        dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle4.BackColor = Color.FromArgb(143, 184, 200);
        dataGridViewCellStyle4.Font = new Font("Segoe UI", 8.28F, FontStyle.Bold);
        dataGridViewCellStyle4.ForeColor = Color.Black;
        dataGridViewCellStyle4.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle4.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
        gvSelectedProducts.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
        gvSelectedProducts.ColumnHeadersHeight = 32;
        gvSelectedProducts.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle5.BackColor = Color.FromArgb(232, 240, 242);
        dataGridViewCellStyle5.Font = new Font("Segoe UI", 9.2F);
        dataGridViewCellStyle5.ForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle5.SelectionBackColor = Color.FromArgb(115, 206, 225);
        dataGridViewCellStyle5.SelectionForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle5.WrapMode = DataGridViewTriState.False;
        gvSelectedProducts.DefaultCellStyle = dataGridViewCellStyle5;
        gvSelectedProducts.Dock = DockStyle.Fill;
        gvSelectedProducts.EnableHeadersVisualStyles = false;
        gvSelectedProducts.Font = new Font("Segoe UI", 9.2F);
        gvSelectedProducts.Location = new Point(0, 0);
        gvSelectedProducts.MultiSelect = false;
        gvSelectedProducts.Name = nameof(gvSelectedProducts);
        gvSelectedProducts.RightToLeft = RightToLeft.Yes;
        dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle6.BackColor = Color.FromArgb(143, 184, 200);
        dataGridViewCellStyle6.Font = new Font("Segoe UI", 9.2F);
        dataGridViewCellStyle6.ForeColor = Color.Black;
        dataGridViewCellStyle6.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle6.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle6.WrapMode = DataGridViewTriState.True;
        gvSelectedProducts.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
        gvSelectedProducts.RowHeadersVisible = false;
        gvSelectedProducts.RowHeadersWidth = 15;
        // Cell selection with MultiSelect off selects one cell at a time; DeleteSelectedRow
        // therefore falls back to SelectedCells when no rows are selected.
        gvSelectedProducts.SelectionMode = DataGridViewSelectionMode.CellSelect;
        gvSelectedProducts.Size = new Size(946, 210);
        gvSelectedProducts.TabIndex = 3;
        // pnlBottom
        pnlBottom.BackColor = Color.FromArgb(235, 242, 244);
        pnlBottom.Controls.Add(pnlProgress);
        pnlBottom.Controls.Add(btnSave);
        pnlBottom.Controls.Add(btnClose);
        pnlBottom.Dock = DockStyle.Bottom;
        pnlBottom.Font = new Font("Segoe UI", 9.2F);
        pnlBottom.ForeColor = Color.FromArgb(26, 46, 53);
        pnlBottom.Location = new Point(0, 516);
        pnlBottom.Name = nameof(pnlBottom);
        pnlBottom.Size = new Size(954, 45);
        pnlBottom.TabIndex = 7;
        // pnlProgress
        pnlProgress.BackColor = Color.FromArgb(235, 242, 244);
        pnlProgress.Controls.Add(lblProgress);
        pnlProgress.Font = new Font("Segoe UI", 9.2F);
        pnlProgress.ForeColor = Color.FromArgb(26, 46, 53);
        pnlProgress.Location = new Point(500, 5);
        pnlProgress.Name = nameof(pnlProgress);
        pnlProgress.Size = new Size(450, 24);
        pnlProgress.TabIndex = 4;
        // lblProgress
        lblProgress.AutoSize = true;
        lblProgress.BackColor = Color.Transparent;
        lblProgress.Dock = DockStyle.Fill;
        lblProgress.Font = new Font("Segoe UI", 9.2F);
        lblProgress.ForeColor = Color.FromArgb(26, 46, 53);
        lblProgress.Location = new Point(0, 0);
        lblProgress.Name = nameof(lblProgress);
        lblProgress.Size = new Size(25, 22);
        lblProgress.TabIndex = 3;
        lblProgress.Text = "...";
        // FrmInvShiftProductSelector
        AcceptButton = btnSave;
        AutoScaleDimensions = new SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;
        BackColor = Color.White;
        ClientSize = new Size(954, 561);
        Controls.Add(pnlTop);
        Controls.Add(splitContainer1);
        Controls.Add(pnlBottom);
        Font = new Font("Segoe UI", 9.75F);
        MaximizeBox = false;
        MinimizeBox = false;
        MinimumFormSize = new Size(970, 500);
        MinimumSize = new Size(970, 500);
        Name = nameof(FrmInvShiftProductSelector);
        // OnLoad replaces this placement with manual centring when the window state is Normal.
        StartPosition = FormStartPosition.CenterParent;
        Text = "اختيار المنتجات";
        ((ISupportInitialize)gvProducts).EndInit();
        pnlTop.ResumeLayout(false);
        splitContainer1.Panel1.ResumeLayout(false);
        splitContainer1.Panel2.ResumeLayout(false);
        ((ISupportInitialize)splitContainer1).EndInit();
        splitContainer1.ResumeLayout(false);
        ((ISupportInitialize)gvSelectedProducts).EndInit();
        pnlBottom.ResumeLayout(false);
        pnlProgress.ResumeLayout(false);
        pnlProgress.PerformLayout();
        ResumeLayout(false);
    }
}
