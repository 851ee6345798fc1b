/*
 * Loads the inventory rows of one product and shows them in a grid with a total-quantity label.
 * The rows can be narrowed to one warehouse, to the session's company and branch, and to a
 * live-search keyword. Callers set the product and warehouse filters before the form loads. OnLoad
 * and RefreshReport start LoadReportAsync without awaiting it, and each new load cancels the
 * previous one through the shared cancellation source. LoadColumnLayoutAsync builds the columns
 * once and applies saved grid settings. Both loaders do nothing unless a product id above zero has
 * been set.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Reports.Prd;

/// <summary>
/// Product Profile Report — shows current stock quantities per warehouse.
/// </summary>
public partial class FrmPrdProfileReport : BaseForm
{
    /// <summary>
    /// Zero, the default, applies no warehouse filter, and only a positive id narrows the query.
    /// </summary>
    private long _warehouseId;
    /// <summary>
    /// Appears only in the summary label written after a successful load.
    /// </summary>
    private string _productName = string.Empty;

    public FrmPrdProfileReport()
    {
        InitializeCustomComponent();
        RegisterForThemeUpdates();
    }


    // ── SET FILTERS (called from caller before ShowDialog) ──

    /// <summary>
    /// Set warehouse filter. Pass 0 for all warehouses (cross-warehouse view).
    /// </summary>
    public void SetWarehouseFilter(long warehouseId)
    {
        // Only stored here, so it takes effect on the next load, which after OnLoad means a
        // RefreshReport call.
        _warehouseId = warehouseId;
    }

    /// <summary>
    /// Set product filter.
    /// </summary>
    public void SetProductFilter(long productId)
    {
        // A value of zero or less makes both loaders return at once without touching the grid.
        _productId = productId;
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // Skips theming and database access while the form is hosted in the designer.
        if (DesignMode) return;
        ApplyThemeToForm(this);
        SetupStyledPanel(true);

        WireUpViewButtons();
        WireUpExportButton();
        SetStatusReady();

        // The discarded task cannot fault unobserved from its query, since LoadReportAsync
        // catches, logs and reports its own errors.
        _ = LoadReportAsync();
    }

    // ── BUILD COLUMNS ──

    protected void BuildColumns()
    {
        DataGridView.Columns.Clear();

        AddCol(GridFormatHelper.IdColumnName, t.Translate("Common_ID"), "ID", 70, Align: DataGridViewContentAlignment.MiddleCenter, Visible: false);
        AddCol(GridFormatHelper.ProductIdColumnName, t.Translate("Common_Id"), "ProductId", 70, Visible: false);
        AddCol(GridFormatHelper.ProductCodeColumnName, t.Translate("Common_Code"), "ProductCode", 100, Align: DataGridViewContentAlignment.MiddleCenter);
        AddCol(GridFormatHelper.ProductNameColumnName, t.Translate("Prd_ProductName"), "ProductName", 200);
        AddCol(GridFormatHelper.WarehouseNameColumnName, t.Translate("Prd_Warehouse"), "WarehouseName", 120);
        AddCol(GridFormatHelper.QuantityColumnName, t.Translate("Inv_AvailableQuantity"), "Quantity", 120, Align: DataGridViewContentAlignment.MiddleRight, Format: GridFormatHelper.DecimalFormat);
        AddCol(GridFormatHelper.MeasureUnitColumnName, t.Translate("Prd_MeasureUnit"), "MeasureUnit", 100, Align: DataGridViewContentAlignment.MiddleCenter);

        DataGridView.ShowColumnIndexNumber();
        DataGridView.AutoResizeAll();
    }

    // ── APPLY STYLING ──

    protected void ApplyCustomStyling(DataGridView dgv)
    {
        ApplyGridColorTheme(dgv);

        // The guard lets styling run before BuildColumns without the indexer throwing.
        if (DataGridView.Columns.Contains(GridFormatHelper.QuantityColumnName))
            DataGridView.Columns[GridFormatHelper.QuantityColumnName]!.FormatCurrency();
           
    }

    protected void RefreshReport()
    {
        SetupStyledPanel(true);
        _ = LoadReportAsync();
    }

    // ── LOAD ──

    private async Task LoadReportAsync()
    {
        if (_productId > 0)
        {
            // Cancelling the earlier token makes a load still in flight throw at its next check
            // and return silently, so stale rows cannot overwrite newer ones.
            _loadCts?.Cancel();
            _loadCts?.Dispose();
            _loadCts = new CancellationTokenSource();
            var ct = _loadCts.Token;

            // Each grid access is guarded because the form may be closed while an await is
            // pending.
            if (!IsDisposed)
            {
                gridView.Enabled = false;
                gridView.DataSource = null;
            }

            try
            {
                Cursor = Cursors.WaitCursor;
                // The context is disposed when the try block ends, including on cancellation or
                // error.
                await using var context = await DbContextFactory.CreateDbContextAsync(ct);

                // The Where calls below combine with AND into a single database query.
                IQueryable<Inventory> query = context.Inventory;

                // Filter by specific product
                query = query.Where(i => i.ProductId == _productId);

                // Optional warehouse filter — 0 means all warehouses
                if (_warehouseId > 0)
                    query = query.Where(i => i.WarehouseId == _warehouseId);

                // A session company or branch id of zero leaves that dimension unfiltered.
                if (Session.Current.CompanyId > 0)
                    query = query.Where(i => i.CompanyId == Session.Current.CompanyId);

                if (Session.Current.BranchId > 0)
                    query = query.Where(i => i.BranchId == Session.Current.BranchId);

                // Trimming means a keyword of only spaces adds no filter, and "  ab " searches for
                // "ab".
                var searchKeyword = searchBar.TxtLiveSearch.Text.Trim();

                if (!string.IsNullOrEmpty(searchKeyword))
                {
                    // A row matches if the keyword appears in the product name, the product code
                    // or the warehouse name.
                    query = query.Where(i =>
                        i.Product!.Name!.Contains(searchKeyword) ||
                        i.Product.Code!.Contains(searchKeyword) ||
                        i.Warehouse!.Name!.Contains(searchKeyword));
                }

                // Rows are sorted by warehouse and then by product before numbering, so row
                // numbers follow that order.
                var rawData = await query
                    .Select(i => new
                    {
                        Id = i.Id,
                        ProductId = i.ProductId,
                        ProductName = i.Product!.Name,
                        ProductCode = i.Product.Code,
                        WarehouseName = i.Warehouse!.Name,
                        Quantity = i.Quantity,
                        MeasureUnit = i.Product.Unit!.Name
                    })
                    .OrderBy(x => x.WarehouseName)
                    .ThenBy(x => x.ProductName)
                    .ToListAsync(ct);

                // Checked right after the query so a superseded load stops before building the
                // table.
                ct.ThrowIfCancellationRequested();

                if (IsDisposed) return;

                // RowNumber is one-based, so the third sorted row gets 3.
                var rows = rawData.Select((item, index) => new
                {
                    RowNumber = index + 1,
                    item.Id,
                    item.ProductId,
                    item.ProductName,
                    item.ProductCode,
                    item.WarehouseName,
                    item.Quantity,
                    item.MeasureUnit
                }).ToList();

                DataTable dt = CreateDataTableFromList(rows);

                ProcessDataTable(dt);

                ct.ThrowIfCancellationRequested();

                if (!IsDisposed)
                {
                    gridView.DataSource = dt;
                    ThemeManager.SetupAlternatingRows(gridView, CurrentTheme);
                    gridView.Enabled = true;
                }

                FormatGrid(gridView);
                AlignHeader(gridView);

                // With no rows the label is not updated and keeps its previous text.
                if (dt.Rows.Count > 0)
                {
                    // Total available qty
                    var totalQty = dt.AsEnumerable().Sum(r => r.Field<decimal>("Quantity"));
                    // The rows map one to one onto rawData, so its count is the row count, and
                    // quantities 2.5 and 4 show as 6.500 with the N3 format.
                    lblVersion.Text = $"Product: {_productName} | Rows: {rawData.Count} | Available quantity: {totalQty:N3}";

                    lblVersion.Visible = true;
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                // Cancellation is swallowed above, and only other failures are logged and shown to
                // the user.
                AppLogger.LogError(ex, "Error loading product profile report.");
                if (!IsDisposed)
                    CustomMessageBox.Show("Error loading report: " + ex.Message,
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (!IsDisposed)
                {
                    Cursor = Cursors.Default;
                    gridView.Enabled = true;
                }
            }
        }
    }

    protected async Task LoadColumnLayoutAsync()
    {
        if (_productId > 0)
        {
            // Layout is suspended while columns and settings change so the panel lays out once,
            // and the finally resumes it even if loading settings throws.
            pnlMain.SuspendLayout();
            SuspendLayout();

            try
            {
                // Columns are built only on the first call, so saved settings apply to columns
                // that already exist.
                if (DataGridView.Columns.Count == 0) BuildColumns();

                await LoadGridSettingsAsync();
                FormatGrid(DataGridView);
                AlignHeader(DataGridView);
            }
            finally
            {
                pnlMain.ResumeLayout();
                ResumeLayout();

                // Repaints only if the form survived the awaited settings load.
                if (!IsDisposed)
                    pnlMain.Refresh();
            }
        }
    }
}
