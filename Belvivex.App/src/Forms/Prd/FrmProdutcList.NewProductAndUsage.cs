/*
 * Supports the product list form: building a new product from the current session's company,
 * branch and user, editing it in a product dialog and reloading the grid when it is saved,
 * clearing the live search before a reload, and checking whether a product appears in order,
 * invoice, stock, inventory or accounting details. AddNewProduct opens its own context from the
 * factory, while the usage check runs on a context the caller supplies.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Forms.Prd
{
    public partial class FrmProdutcList : BaseForm
    {
        private async Task AddNewProduct()
        {
            await using var db = await _dbContextFactory.CreateDbContextAsync();

            Products products = new()
            {
                Code = ela.jfo.Y(),
                Name = ela.jfo.bro(),
                IsActive = true,
                CompanyId = Session.Current.CompanyId,

                BranchId = Session.Current.BranchId,
                InsertedBy = Session.Current.UserId,
                DocDate = DateTime.Now,
                UpdateVersion = 1,
            };

            // Max is only taken when rows exist, so an empty table starts at 1. If the highest
            // SortIndex is 7, the new product gets 8.
            var anyProducts = await db.Products.AnyAsync();
            if (anyProducts)
                products.SortIndex = await db.Products.MaxAsync(a => a.SortIndex) + 1;
            else
                products.SortIndex = 1;

            using var frm = new FrmProduct(products, _dbContextFactory, _customFieldsService, true, false);
            // The grid is refreshed only when the dialog returns OK and this form was not disposed
            // while the dialog was open.
            if (await frm.ShowDialogAsync(this) == DialogResult.OK)
            {
                // Refresh Grid
                if (this.IsDisposed is false)
                    await FillDataGridView();
            }
        }

        private async Task TxtLiveSearch_UserTextChangedAsync()
        {
            _isReloadingGrid = true;
            // The finally block clears the flag even if setting the text throws, so later edits
            // still trigger searches.
            try
            {
                // This suppresses the event on the control
                bottomToolbar.TxtLiveSearch.Text = string.Empty;
            }
            finally
            {
                _isReloadingGrid = false;
            }
            // Now reload the grid
            await FillDataGridView();
        }

        private async Task<(bool isUsed, bool hasAnything)> ProductUsedInAnyAction(Belvivex.Core.Data.DBContext db, long _pid, long? _pheaderid)
        {
            bool hasAnything = false;
            // Each table is queried only while no earlier one matched, so the lookups stop at the
            // first hit.
            bool isUsed = await db.OrderDetails.AnyAsync(a => a.ProductId == _pid);
            if (isUsed is false)
                isUsed = await db.InvoiceDetails.AnyAsync(a => a.ProductId == _pid);
            if (isUsed is false)
                isUsed = await db.StockDocDetails.AnyAsync(a => a.ProductId == _pid);
            if (isUsed is false)
                isUsed = await db.InventoryShiftDetails.AnyAsync(a => a.ProductId == _pid);
            if (isUsed is false)
                isUsed = await db.InventoryCountDetails.AnyAsync(a => a.ProductId == _pid);

            if (isUsed) hasAnything = true;

            // The flag is reset here so that it reflects only the accounting-detail check below.
            // That check runs only for a positive header id.
            isUsed = false;
            if (_pheaderid != null && _pheaderid > 0)
            {
                isUsed = await db.AccDocDetails.AnyAsync(a => a.FloatAccountId == _pheaderid.Value);
                if (isUsed) hasAnything = true;
            }

            // The first returned value is true if any check matched. The second reflects only the
            // accounting-detail check.
            return (hasAnything, isUsed);
        }
    }
}
