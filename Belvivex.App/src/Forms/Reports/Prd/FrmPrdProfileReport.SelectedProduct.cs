/*
 * Looks up the selected product's name and code by id in a fresh database context, stores them in
 * form fields, shows them in the toolbar, enables the buttons and then loads the first grid. Any
 * failure is logged and, if the form is still open, reported in an error box.
 */
#pragma warning disable CA1416

using Belvivex.App;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Reports.Prd
{
    public partial class FrmPrdProfileReport : BaseForm
    {
        private async Task LoadSelectedProductAsync()
        {
            // An id of zero or below means no product is selected, so nothing is queried or
            // changed.
            if (_productId <= 0)
            {
                return;
            }
            try
            {
                await using var comp = await _dbContextFactory.CreateDbContextAsync();
                // Only name and code are fetched; an unknown id gives null and leaves the form
                // unchanged.
                var x = await comp.Products.Where(z => z.Id == _productId)
                    .Select(z => new { z.Name, z.Code }).FirstOrDefaultAsync();
                if (x != null)
                {
                    _productName = x.Name;
                    _productCode = x.Code;
                    // The form may close during the awaited query, so controls are touched only
                    // while it still exists.
                    if (!IsDisposed)
                    {
                        string te = ela.jfo.aAj() + x.Name;
                        baseToolbar.TxtSelectedProductName.Text = te;
                        baseToolbar.LblStatus.Text = ela.jfo.bna() + _productName;
                        SetButtonsEnabled(true);
                        // The grid loads last, after the product fields and toolbar are updated.
                        await LoadGrid1Async();
                    }
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, ela.jfo.boI());
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(ela.jfo.boi() + ex.Message, ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
