/*
 * Event handlers for the product form's two grids. Clicks in the image grid (dataGridView1) are
 * routed by column name to delete, set-default or set-first actions. Each action calls
 * _productService with the row's image id and _product.Id and then reloads the default picture and
 * the grid. A value change in the substitute grid (dataGridView2) toggles the relation and rebinds
 * that grid. Failures are either shown in a message box or only logged.
 */
using System.Drawing.Imaging;
using System.Threading.Tasks;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Helpers;
using Belvivex.Core.Services;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Prd;

public partial class FrmProduct
{
    private void DataGridView1_DataError(object? sender, DataGridViewDataErrorEventArgs e)
    {
        // Setting Cancel to true suppresses every data error in the image grid without any
        // message.
        e.Cancel = true;
    }

    private void DataGridView1_DefaultValuesNeeded(object? sender, DataGridViewRowEventArgs e)
    {
    }

    private async void dataGridView1_CellClick(object? sender, DataGridViewCellEventArgs e)
    {
        // Header clicks (row -1) and rows without an Id are ignored.
        if (e.RowIndex < 0) return;
        if (dataGridView1.Rows[e.RowIndex].Cells["Id"].Value == null) return;

        long id = Convert.ToInt64(dataGridView1.Rows[e.RowIndex].Cells["Id"].Value);
        string columnName = dataGridView1.Columns[e.ColumnIndex].Name;

        switch (columnName)
        {
            // Deletion goes ahead only when IsDefault is present and false, so the default image
            // cannot be deleted from the grid.
            case "Delete":
                if (dataGridView1.Rows[e.RowIndex].Cells["IsDefault"].Value != null &&
                    !Convert.ToBoolean(dataGridView1.Rows[e.RowIndex].Cells["IsDefault"].Value))
                {
                    // This overload deletes the clicked row's id, unlike the parameterless one,
                    // which uses _currentImageId.
                    await DeleteImageAsync(id);
                }
                break;
            case "SetDefault":
                await SetDefault(id);
                break;
            case "SetFirstImage":
                await SetFirst(id);
                break;
        }
    }
    private async Task DeleteImageAsync(long imageId)
    {
        if (_product == null || _product.Id == 0)
        {
            CustomMessageBox.Show(FrmLoginHelpers.OptionProduct(), ProductText.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        if (!DialogHelper.ShowQuestion(FrmLoginHelpers.OptionProductImageDeletePhoto(), FrmLoginHelpers.ProductImageDeletePhoto()))
            return;

        try
        {
            if (await _productService.DeleteImageAsync(imageId, _product.Id))
            {
                // The grid reloads before the default picture, so both show the state after the
                // delete.
                await LoadProductImageAsync();
                await LoadProductDefaultImageAsync();
                CustomMessageBox.Show(FrmLoginHelpers.OptionProductImageDeleteSuccssesPhoto(),
                    FrmLoginHelpers.ProductImageDeleteSuccssesPhoto(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        catch (Exception ex)
        {
            CustomMessageBox.Show(FrmLoginHelpers.OptionProductDeleteError() + ex.Message,
                ProductText.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
    private async Task SetDefault(long imageId)
    {
        try
        {
            // Any failure in the service call or in the reloads is only logged, and the user sees
            // nothing.
            await _productService.SetDefaultAsync(imageId, _product.Id);
            await LoadProductDefaultImageAsync();
            await LoadProductImageAsync();
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
        }
    }
    private async Task SetFirst(long imageId)
    {
        try
        {
            // Works the same way as SetDefault but calls SetFirstAsync.
            await _productService.SetFirstAsync(imageId, _product.Id);
            await LoadProductDefaultImageAsync();
            await LoadProductImageAsync();
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
        }
    }

    private async void dataGridView2_CellValueChanged(object? sender, DataGridViewCellEventArgs e)
    {
        // Handles only the RelationStatusButton column; if that column is missing, the comparison
        // with null is true and the handler returns.
        if (e.RowIndex < 0 || e.ColumnIndex != dataGridView2.Columns["RelationStatusButton"]?.Index)
            return;

        long substituteId = Convert.ToInt64(dataGridView2.Rows[e.RowIndex].Cells["Id"].Value);

        try
        {
            // The toggle's result is discarded; the rebind redraws the icons from RelationStatus.
            _ = await _productService.ToggleSubstituteProductAsync(_product.Id, substituteId);
            await LoadSubstituteProductsAsync();
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
        }
    }
}
