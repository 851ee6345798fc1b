/*
 * Handles the substitute-product and float-account parts of the product form, plus deleting all
 * images of a saved product. AddSubstituteProductAsync opens a selector of active products,
 * excluding the product itself and those already listed. It asks for a description and appends a
 * row to the in-memory substitute list, then redraws the grid. CreateFloatAccountAsync builds an
 * account from the product's float account type and the form's name and description fields. It
 * saves the account through the caller's context and returns the new id, or 0 on error.
 */
using System.Drawing;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services.acc;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Dtos;

namespace Belvivex.App.Forms.Prd;

public partial class FrmProduct : BaseForm
{
    public class ProductCategoryItem
    {
        public long Id { get; set; }
        public string Name { get; set; } = string.Empty;
    }

    /// <summary>
    /// New rows added by this form get Id 0; Priority sets the order of substitutes.
    /// </summary>
    public class SubstituteProductRow
    {
        public long Id { get; set; }
        public long SubstituteProductId { get; set; }
        public string ProductCode { get; set; } = string.Empty;
        public string ProductName { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public int Priority { get; set; }
    }

    private async Task AddSubstituteProductAsync()
    {
        // Substitutes can only be attached to a saved product, so an Id of 0 or less stops here
        // with a warning.
        if (this._Product == null || this._Product.Id <= 0)
        {
            CustomMessageBox.Show("Abu zuwa za a iya sakawa.", "Kuskure", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        // The button stays disabled while the selector is open; the finally block re-enables it on
        // every exit, including the early returns.
        this.btnSubstituteProduct.Enabled = false;
        try
        {
            await using DBContext dbContext = await this._DbContextFactory.CreateDbContextAsync();
            // The exclusion set holds the chosen substitutes plus the product itself, so the
            // selector offers neither.
            HashSet<long> hashSet = this._SubstituteProductList.Select(s => s.SubstituteProductId).ToHashSet();
            hashSet.Add(this._Product.Id);
            IQueryable<Products> query = dbContext.Products.AsNoTracking().Where(s => s.IsActive && !hashSet.Contains(s.Id));
            Products selectedEntity = await Belvivex.App.Forms.Common.Selector.SelectorService.ShowSelectorAsync<Products>(query, "Select Product", (Products s) => s.Code + " - " + s.Name, (Products s) => s.Id.ToString(), null, false, null, new Size(300, 400), null);
            if (selectedEntity == null)
            {
                return;
            }
            // Duplicates are checked again against the list; a match shows a warning and adds
            // nothing.
            if (this._SubstituteProductList.Any((SubstituteProductRow s) => s.SubstituteProductId == selectedEntity.Id))
            {
                Belvivex.App.Utilities.Helpers.DialogHelper.ShowWarning("An zabi wannan product tuni.", "Kuskure");
                return;
            }
            string description = this.AskSubstituteDescription("");
            // A null description ends the add without changing the list.
            if (description == null)
            {
                return;
            }
            // Priority is one above the current maximum, e.g. existing priorities 1, 2 and 5 give
            // 6; an empty list starts at 1.
            SubstituteProductRow substituteProductRow = new SubstituteProductRow
            {
                Id = 0L,
                SubstituteProductId = selectedEntity.Id,
                ProductCode = selectedEntity.Code,
                ProductName = selectedEntity.Name,
                Description = description,
                Priority = ((this._SubstituteProductList.Count == 0) ? 1 : (this._SubstituteProductList.Max((SubstituteProductRow s) => s.Priority) + 1))
            };
            // Only the in-memory list changes here; nothing is written to the database.
            this._SubstituteProductList.Add(substituteProductRow);
            this.RefreshSubstituteGrid(null);
        }
        finally
        {
            this.btnSubstituteProduct.Enabled = true;
        }
    }

    private async Task DeleteAllProductImagesAsync()
    {
        // Runs only for a product with a non-zero Id and after the user confirms the question.
        if (this._Product != null && this._Product.Id != 0 && Belvivex.App.Utilities.Helpers.DialogHelper.ShowQuestion("Ana son share wannan product?", "Tabbata"))
        {
            await this._ProductImagesService.DeleteAllImagesAsync(this._Product.Id);
            this.ClearImagePreview();
            await this.LoadProductImagesAsync();
        }
    }

    /// <summary>
    /// The code is generated by a service built from the factory, while the insert uses the context
    /// passed in by the caller.
    /// </summary>
    private async Task<long> CreateFloatAccountAsync(DBContext dbContext)
    {
        try
        {
            FloatAccountService floatAccountService = new FloatAccountService(this._DbContextFactory);
            string code = await floatAccountService.GenerateFloatAccountCodeAsync(this._Product.FloatAccountTypeId);
            FloatAccounts floatAccount = new FloatAccounts
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                FloatAccountTypeId = this._Product.FloatAccountTypeId,
                Code = code,
                Name = this.txtName.Text,
                Description = this.txtDescription.Text,
                IsActive = true,
                InsertedBy = Session.Current.UserId,
                InsertServerDateTime = DateTimeHelper.GetServerDateTime(dbContext),
                UpdateVersion = 1,
                UniqueId = Guid.NewGuid()
            };
            dbContext.FloatAccounts.Add(floatAccount);
            await dbContext.SaveChangesAsync();
            // The Id is read after SaveChangesAsync, once the saved row's key is on the entity.
            return floatAccount.Id;
        }
        catch (Exception ex)
        {
            CustomMessageBox.Show("Kuskure wajen cire adadin: " + ex.Message, "Kuskure", MessageBoxButtons.OK, MessageBoxIcon.Error);
            // A return of 0 tells the caller the account was not created; the error has already
            // been shown.
            return 0L;
        }
    }
}
