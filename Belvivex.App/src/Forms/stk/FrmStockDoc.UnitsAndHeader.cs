/*
 * Backs a stock-document form: lets a grid row switch product unit via a picker dialog, recomputes
 * a row after an edit, fills a new document's header from the session, looks up stock and product
 * names, and runs the load sequence. Both row handlers follow a unit or edit change with the same
 * steps in order: price refresh, entry totals, then grid redraw. Each database helper opens and
 * disposes its own context from _contextFactory.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.UnitSelector;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Ops;
using Belvivex.App.ViewModels.Stk;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.stk;

public partial class FrmStockDoc : BaseForm
{
    #region Combined Entry Form Handlers

    /// <summary>
    /// Acts only on the UnitName cell of a bound StockDetailViewModel row while the form is
    /// editable. The bounds check drops header clicks, which report index -1.
    /// </summary>
    private async Task ProcGridCellDoubleClick(object? sender, DataGridViewCellEventArgs e)
    {
        if (_isLocked || _isReadOnly)
            return;
        if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= _grd.Rows.Count || e.ColumnIndex >= _grd.Columns.Count)
            return;

        var columnName = _grd.Columns[e.ColumnIndex].Name;
        if (columnName != nameof(StockDetailViewModel.UnitName))
            return;

        if (_grd.Rows[e.RowIndex].DataBoundItem is not StockDetailViewModel row)
            return;

        // Load units if not loaded
        if (row.AvailableUnits == null || row.AvailableUnits.Count == 0)
        {
            // Units are fetched once per row with the default price type from app settings, then
            // cached on the row for later double-clicks.
            row.AvailableUnits = await _productService.GetProductUnitsAsync(row.ProductId, AppSettingsHolder.CurrentSettings.DefaultPriceTypeId);
        }

        // With one unit (or none) there is nothing to choose, so an info message is shown and the
        // row is left unchanged.
        if (row.AvailableUnits.Count <= 1)
        {
            DialogHelper.ShowInfo("Product has only one unit.", "Unit Selection");
            return;
        }

        // The current UnitId is passed so the dialog knows the existing choice; a null result
        // means no unit was picked and nothing changes.
        var selectedUnit = UnitSelectorForm.Show(row.AvailableUnits.Select(u => new OrderUnitItem
        {
            UnitId = u.UnitId,
            UnitName = u.UnitName,
            ConversionRate = u.ConversionRate,
            Barcode = u.Barcode,
            FetchPurchaseCost = u.FetchPurchaseCost,
            FetchSalesPrice = u.FetchSalesPrice
        }).ToList(), row.UnitId, row.ProductName);

        if (selectedUnit != null)
        {
            // The flag is raised only around the three property writes and is cleared in finally,
            // even if a setter throws.
            _isUpdatingFromEntry = true;
            try
            {
                row.UnitId = selectedUnit.UnitId;
                row.UnitName = selectedUnit.UnitName;
                row.ConversionRate = selectedUnit.ConversionRate;
            }
            finally
            {
                _isUpdatingFromEntry = false;
            }

            // Urutan: refresh dulu agar SubTotal, TotalDiscount1, DppAmount, TotalPayment terhitung ulang.
            // Urutan salah (UpdateEntryTotals lebih dulu) menyebabkan ringkasan BOL/FP memakai nilai lama.
            await RefreshPricesAfterUnitChange(e.RowIndex);
            await UpdateEntryTotals();
            RefreshGrid();
        }
    }

    /// <summary>
    /// Assumes the event's row and column indices are valid for both _items and _grd, since nothing
    /// here checks them. Only ColumnA and ColumnB edits recompute the row first, and the flag stays
    /// raised across all the awaits below.
    /// </summary>
    private async Task ProcRefreshRowAfterEdit(DataGridViewCellEventArgs e)
    {
        _isUpdatingFromEntry = true;
        try
        {
            var item = _items[e.RowIndex];
            var columnName = _grd.Columns[e.ColumnIndex].Name;

            if (columnName == "ColumnA" || columnName == "ColumnB")
            {
                item.RefreshCalculations();
            }

            await RefreshPricesAfterUnitChange(e.RowIndex);
            await UpdateEntryTotals();
            RefreshGrid();
        }
        finally
        {
            _isUpdatingFromEntry = false;
        }
    }

    #endregion Combined Entry Form Handlers

    #region Process Save

    /// <summary>
    /// DocDate takes the local clock while InsertServerDateTime is read from the database server
    /// through the same context as the serial number.
    /// </summary>
    private async Task ProcFillDocumentHeader(StockDocs doc, long warehouseId, long stockFlowTypeId)
    {
        await using var context = await _contextFactory.CreateDbContextAsync();

        doc.CompanyId = Session.Current.CompanyId;
        doc.BranchId = Session.Current.BranchId;
        doc.FiscalYearId = Session.Current.FiscalYearId;
        doc.WarehouseId = warehouseId;
        doc.StockFlowTypeId = stockFlowTypeId;
        doc.DocDate = DateTime.Now;
        doc.DocNo = await SerialNumberGenerator.GetNextNumberAsync(context, AppEnums.EntityType.RcvdInv, stockFlowTypeId.ToString());
        doc.InsertedBy = Session.Current.UserId;
        doc.InsertServerDateTime = DateTimeHelper.GetServerDateTime(context);
        // A new record starts at version 1 with record status 1.
        doc.UpdateVersion = 1;
        doc.RecordStatusTypeId = 1;
    }

    #endregion Process Save

    #region Validation

    /// <summary>
    /// Returns 0 when the warehouse has no inventory row for the product; only the first matching
    /// row is read.
    /// </summary>
    private async Task<decimal> GetQuantumAvailableAsync(long productId, long warehouseId)
    {
        await using var context = await _contextFactory.CreateDbContextAsync();

        var inventory = await context.Inventory
            .FirstOrDefaultAsync(i => i.WarehouseId == warehouseId && i.ProductId == productId);

        return inventory?.Quantity ?? 0m;
    }

    /// <summary>
    /// Returns an empty string when no product has the id.
    /// </summary>
    private async Task<string> GetProductNameAsync(long productId)
    {
        using var context = _contextFactory.CreateDbContext();

        return await context.Products
            .Where(p => p.Id == productId)
            .Select(p => p.Name)
            .FirstOrDefaultAsync() ?? string.Empty;
    }

    #endregion Validation

    #region Form Load

    /// <summary>
    /// Permissions are applied before grid setup and lookup data load, with styling last. Any
    /// exception skips the remaining steps and is shown as an error dialog instead of closing the
    /// form.
    /// </summary>
    private async Task InitializeFormAsync()
    {
        try
        {
            // Apply permissions first
            await ApplyPermissionsAsync();

            // Initialize grid controls
            ProcInitializeGridControls();
            InitializePackageColumnForGrid();
            ConfigureTabOrder();
            PopulateGridSchemaFromModel();

            // Load data
            await LoadLookupDataAsync();
            ApplyGridStyle();
        }
        catch (Exception ex)
        {
            DialogHelper.ShowError($"Error loading form: {ex.Message}", "Stock Document");
        }
    }

    #endregion Form Load
}
