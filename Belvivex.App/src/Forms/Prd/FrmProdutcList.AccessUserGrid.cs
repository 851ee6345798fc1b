/*
 * Lists products in the main grid and runs the workflows started from it. Loading wires the grid
 * events, sets up columns and binds the data, and a debounced, cancellable search re-filters it.
 * Double-clicking a product or attribute row opens an edit dialog backed by a fresh DbContext from
 * the factory, and reloads the matching grid when the dialog returns OK. Import and export run
 * behind a marquee progress indicator on the main form, show their errors in a dialog and log
 * them.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.ImportModule.Forms;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Microsoft.EntityFrameworkCore;
using System.Data;
namespace Belvivex.App.Forms.Prd;
public partial class FrmProdutcList : BaseForm
{


    /// <summary>
    /// Shared by successive search calls: each call cancels and replaces it, so only the newest
    /// pending search gets past the delay.
    /// </summary>
    private CancellationTokenSource? _searchCancellationTokenSource;


    public FrmProdutcList()
    {
        InitializeComponent();
    }
    private void FrmAccessUsersList_Load(object sender, EventArgs e)
    {
        // Started without awaiting, so the load event returns at once while setup continues
        // asynchronously.
        _ = LoadFormDataAsync();
    }
    private async Task LoadFormDataAsync()
    {
        SetupGridHandlers();
        splitContainer1.Panel2Collapsed = true;
        dgvMainData.SelectionChanged += dgvAccessUser_SelectionChanged;
        dgvMainData.CellClick += dgvAccessUser_CellClick;
        dgvMainData.CellDoubleClick += dgvAccessUser_CellDoubleClick;
        // Numeric formatting is applied only after the grid has been connected to its data, so it
        // acts on the bound columns.
        await ConfigureGridAppearanceAsync();
        await ConnectGridWithDataAsync();
        ApplyNumericColumnFormatting();
    }
    private async Task SearchTimerHandler()
    {
        // Searches are suppressed while the filter flag is set.
        if (_isUpdatingFormFiltering)
        {
            return;
        }

        // The previous token source is cancelled before it is disposed, which ends any earlier
        // call still waiting on the delay.
        _searchCancellationTokenSource?.Cancel();
        _searchCancellationTokenSource?.Dispose();
        _searchCancellationTokenSource = new CancellationTokenSource();

        var token = _searchCancellationTokenSource.Token;

        try
        {
            
            // Debounce: with keystrokes 100 ms apart, each one restarts the 300 ms wait, so only
            // the last keystroke reaches ApplySearchAsync.
            await Task.Delay(300, token);
            // Covers a cancellation that arrives just after the delay has completed.
            token.ThrowIfCancellationRequested();

            // Cancellation is swallowed silently because it only means a newer search has taken
            // over.
            await ApplySearchAsync(searchPanel.TxtLiveSearch.Text, token);

        }
        catch (OperationCanceledException)
        {
        }
    }
    private void dgvAccessUser_CellClick(object? sender, DataGridViewCellEventArgs e)
    {

        // Clicking a cell and changing the selection both rebind the same details view.
        BindViewUserRights();
    }
    private void dgvAccessUser_SelectionChanged(object? sender, EventArgs e)
    {
        BindViewUserRights();
    }
    private void dgvAccessUser_CellDoubleClick(object? sender, DataGridViewCellEventArgs e)
    {
        _ = OpenSelectedProductAsync();
    }
    private async Task OpenSelectedProductAsync()
    {
        // Does nothing when no row is current or the row has no bound item.
        if (dgvMainData.CurrentRow == null) return;
        var selectedItem = dgvMainData.CurrentRow.DataBoundItem;
        if (selectedItem == null) return;

        // Reads the id property by reflection; the unboxing cast requires that property to hold a
        // long.
        long productId = (long)selectedItem.GetType().GetProperty(FrmSystemSetting.ColId)!.GetValue(selectedItem)!;
        if (productId <= 0) return;

        // A fresh context is created for each dialog and disposed in the finally block, even if
        // the dialog throws.
        var dbContextX = await _contextFactory.CreateDbContextAsync();

        try
        {
            // The inserted-by and updated-by navigations are loaded together with the product.
            var productData = await dbContextX.Products
                .Include(ProductNavigation => ProductNavigation.InsertedByNavigation)
                .Include(ProductNavigation => ProductNavigation.UpdatedByNavigation)
                .FirstOrDefaultAsync(e => e.Id == productId);

            if (productData != null)
            {
                using var frmState = new FrmProduct(productData, _contextFactory, UserName, false, false);
                // The form may be disposed while the dialog is open, so the grid is refreshed only
                // if the form is still alive.
                if (await FormDialogHelper.ShowDialogAsync(frmState, this) == DialogResult.OK && !IsDisposed)
                {
                    // Passing a null search text and a default token reapplies the search without
                    // cancellation.
                    await ApplySearchAsync(null, default);
                }
            }
        }
        finally
        {
            if (dbContextX != null) await dbContextX.DisposeAsync();
        }
    }
    private void dgvProductsAttribute_CellDoubleClick(object? sender, DataGridViewCellEventArgs e)
    {
        _ = OpenSelectedAttributeAsync();
    }
    private async Task OpenSelectedAttributeAsync()
    {
        // Returns early for the placeholder new row.
        if (dgvProductsAttribute.CurrentRow == null || dgvProductsAttribute.CurrentRow.IsNewRow) return;
        int productId = Convert.ToInt32(dgvProductsAttribute.CurrentRow.Cells[FrmSystemSetting.ColProductAttributeMappingId].Value);
        int productAttributeMappingId = Convert.ToInt32(dgvProductsAttribute.CurrentRow.Cells[FrmSystemSetting.ColId].Value);

        var dbContextX = await _contextFactory.CreateDbContextAsync();

        try
        {
            var productAttributeMappigdata = await dbContextX.ProductAttributes
                .FirstOrDefaultAsync(e => e.Id == productAttributeMappingId);

            if (productAttributeMappigdata != null)
            {
                using var frmState = new FrmProductAttributes(productId, productAttributeMappigdata, _contextFactory, false, false);
                if (await FormDialogHelper.ShowDialogAsync(frmState, this) == DialogResult.OK && !IsDisposed)
                {
                    // Only the attribute grid is reloaded after an OK result; the product grid is
                    // left as it is.
                    await LoadAttributesForSelectedProductAsync();
                }
            }
        }
        finally
        {
            if (dbContextX != null) await dbContextX.DisposeAsync();

        }
    }
    private void dgvProductsAttribute_CellClick(object? sender, DataGridViewCellEventArgs e)
    {
        // Header clicks report a row index of -1 and are ignored.
        if (e.RowIndex >= 0)
        {
            _workflowmanager.HandleAttributeGridClick(dgvProductsAttribute, _currentProductId,  e.ColumnIndex, e.RowIndex);
        }
    }
    private async void BtnRefreshFilters_Click(object? sender, EventArgs e)
    {
        try
        {
            IsUpdatingFormFiltering = true;
            SearchTimerHandler();
            IsUpdatingFormFiltering = false;
        }
        finally
        {
            IsUpdatingFormFiltering = false;
        }
    }
    #region Workflows
    private void BtnPreview_Click(object? sender, EventArgs e)
    {
        _ = ImportProductsAsync();
    }
    private async Task ImportProductsAsync()
    {
        try
        {
            using var frmState = new frmImportPreview(_contextFactory, null, FrmSystemSetting.FeatureCode);
            if (await FormDialogHelper.ShowDialogAsync(frmState, this) == DialogResult.OK)
            {
                var importedItems = frmState.ImportedItems;

                // A null or empty import list shows a warning instead of saving.
                if (importedItems != null && importedItems.Any())
                {
                    FrmMain.ShowMarqueeProgress(true, string.Format(FrmSystemSetting.IwlrpMsg, importedItems.Count));

                    await SaveImportedProductsAsync(importedItems);
                }
                else
                {
                    DialogHelper.ShowWarning(FrmSystemSetting.RiaiclzmMsg, Label.ImportEmpty);
                }

                // Whichever branch ran, the grid refresh and the success message follow whenever
                // the form is still open.
                if (!IsDisposed)
                {
                    await ApplySearchAsync(null, default);

                    DialogHelper.ShowSuccess(string.Format(FrmSystemSetting.Ccitsm, frmState.ImportedCount), Label.Success);
                }

                FrmMain.ShowMarqueeProgress(false, Label.Empty);
            }
        }
        catch (Exception ex)
        {
            // Hides the marquee so it does not keep running after a failure.
            FrmMain.ShowMarqueeProgress(false, Label.Empty);

            if (!IsDisposed)
            {
                DialogHelper.ShowError(FrmSystemSetting.GDAAEEm + ex.Message, FrmSystemSetting.Uea);
            }

            AppLogger.LogError(ex);
        }
    }
    private async void BtnExport_Click(object sender, EventArgs e)
    {
        try
        {
            FrmMain.ShowMarqueeProgress(true, FrmSystemSetting.AWTEOMsg);
            // Runs the export with the list's report code; the marquee is hidden again on both
            // success and failure.
            await Export(FrmSystemSetting.FastReportCodeAccessUsersList);
            FrmMain.ShowMarqueeProgress(false, Label.Empty);

        }
        catch (Exception ex)
        {
            FrmMain.ShowMarqueeProgress(false, Label.Empty);

            if (!IsDisposed)
            {
                DialogHelper.ShowError(FrmSystemSetting.GDAAEEm + ex.Message, FrmSystemSetting.Uea);
            }

            AppLogger.LogError(ex);
        }
    }
    #endregion

}
