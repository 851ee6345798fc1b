/*
 * Loads and saves a product's data for the product form. LoadSubstitutesAsync fills the shared
 * _substituteRows list with the product's substitute links, joined to each substitute's code and
 * name and ordered by priority. SaveChangesAsync validates the form and then, in one database
 * transaction, stores a float account for a new product, the substitutes and the product itself.
 * The image and the barcode are written after the commit, outside that transaction. The form
 * closes with OK once the barcode write returns true or the question that follows a failed write
 * returns false.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Prd;

public partial class FrmProduct : BaseForm
{
    #region Substitute products grid


    #endregion

    private async Task LoadSubstitutesAsync()
    {
        // A null product or an Id of zero or below means nothing is stored yet, so the list is
        // emptied, the grid is unbound and no query runs.
        if (_product is not { Id: > 0 })
        {
            _substituteRows.Clear();
            grSubstituteProducts.DataSource = null;
            return;
        }

        using var ctx = _dbContextFactory.CreateDbContext();
        // This is an inner join, so a substitute link whose product row no longer exists is left
        // out. The rows are read without tracking.
        var rows = await ctx.ProductSubstitutes.AsNoTracking()
            .Where(s => s.ProductId == _product.Id)
            .Join(ctx.Products.AsNoTracking(),
                  s => s.SubstituteProductId,
                  p => p.Id,
                  (s, p) => new SubstituteProductRow
                  {
                      Id = s.Id,
                      SubstituteProductId = s.SubstituteProductId,
                      ProductCode = p.Code,
                      ProductName = p.Name,
                      Description = s.Description,
                      Priority = s.Priority
                  })
            .OrderBy(r => r.Priority)
            .ToListAsync();

        _substituteRows.Clear();
        _substituteRows.AddRange(rows);
        RefreshSubstitutePicker(null);
    }

    private async Task SaveChangesAsync()
    {
        if (!ValidateMainFields()) return;

        // Disabling the button stops a second save while this one awaits. The finally block turns
        // it back on for every path, including early returns and exceptions.
        btnSave.Enabled = false;
        try
        {
            using var ctx = _dbContextFactory.CreateDbContext();
            await using var tx  = await ctx.Database.BeginTransactionAsync();

            try
            {
                // Float account first so it exists before the product references it.
                if (_isNewProduct)
                {
                    var floatAccountId = await SaveFloatAccountIfNeededAsync(ctx);
                    // A zero account id counts as failure: the transaction is rolled back, an
                    // error is shown and the form stays open.
                    if (floatAccountId == 0)
                    {
                        await tx.RollbackAsync();
                        CustomMessageBox.Show(ela.jfo.bRS(), ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    _product.FloatAccountId = floatAccountId;
                }

                // The same context is passed in, so anything staged there is written by the single
                // SaveChangesAsync below and committed or rolled back together with the product.
                await SaveSubstituteProductsAsync(ctx);

                if (_isNewProduct)
                    ctx.Products.Add(_product);
                else
                    ctx.Products.Update(_product);

                await ctx.SaveChangesAsync();
                await tx.CommitAsync();
            }
            catch
            {
                // Any failure undoes the whole transaction before the exception is rethrown.
                await tx.RollbackAsync();
                throw;
            }

            // This runs after the commit in its own context, so a failed image save does not undo
            // the product save.
            if (_pendingImage != null && _product.Id > 0)
                await SaveImageFileAsync(_product.Id);

            // The || short-circuits, so the question appears only when the barcode write returns
            // false.
            if (await WriteProductBarcodeAsync(_product.Id) || !DialogHelper.ShowQuestion(ela.jfo.bRs(), ela.jfo.sj()))
            {
                CustomMessageBox.Show(ela.jfo.bRT(), ela.jfo.aha(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                DialogResult = DialogResult.OK;
                Close();
            }
        }
        finally
        {
            btnSave.Enabled = true;
        }
    }

    private async Task SaveImageFileAsync(long productId)
    {
        try
        {
            using var ctx = _dbContextFactory.CreateDbContext();
            // This context gets a two-minute command timeout.
            ctx.Database.SetCommandTimeout(TimeSpan.FromMinutes(2));
            await ctx.ProductImages
                .AnyAsync(pi => pi.ProductId == productId);

            await _productImageService.AddImageAsync(productId, _pendingImage, _pendingImageFileName, isPrimary: true);

            // Pending image state is cleared only after AddImageAsync returns, so a failed upload
            // leaves the image pending.
            _pendingImage = null;
            _pendingImageFileName = null;
            _selectedImageId = null;
        }
        catch (Exception ex)
        {
            // The error is logged and shown as a warning instead of rethrown, so the caller goes
            // on to the barcode step.
            AppLogger.LogError(ex);
            CustomMessageBox.Show(ela.jfo.bRt(), ela.jfo.sj(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
