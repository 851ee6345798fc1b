/*
 * Handles the product form's QR and delete actions. The QR button opens PrintQrForm as a modal
 * dialog. DeleteAsync asks for confirmation, deletes the current product through _productService
 * and reports success or the exception message.
 */
using System.Drawing.Imaging;
using System.Threading.Tasks;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Helpers;
using Belvivex.Core.Services;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Prd;

public partial class FrmProduct
{
    private void btnQr_Click(object? sender, EventArgs e)
    {
        PrintQrForm? printQrForm = new PrintQrForm();
        printQrForm?.ShowDialog();
    }
    public async Task DeleteAsync()
    {
        // Stops only when _product or its Id is null; an Id of 0 passes this check.
        if (_product?.Id == null)
        {
            CustomMessageBox.Show(ProductText.ProductNotSelected(), ProductText.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        if (!DialogHelper.ShowQuestion(FrmLoginHelpers.OptionProductDelete(), FrmLoginHelpers.ProductDelete()))
            return;

        try
        {
            // Attempt deletion
            await _productService.DeleteAsync(_product.Id);
            // After a successful delete the form keeps its fields and _product unchanged.
            CustomMessageBox.Show(FrmLoginHelpers.OptionProductDeleteSuccsses(), FrmLoginHelpers.ProductDeleteSuccsses(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        catch (Exception ex)
        {
            // The error message ends with the exception's message.
            CustomMessageBox.Show(FrmLoginHelpers.OptionProductDeleteError() + ex.Message, ProductText.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
