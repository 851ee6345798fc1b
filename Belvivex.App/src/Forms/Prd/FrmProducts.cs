/*
 * Keeps a product's substitute list, units and float account type in step with the edits made on
 * this product form. SaveSubstitutesAsync compares the in-memory _SubstituteProductList with the
 * stored ProductSubstitutes rows for one product, then removes, updates and inserts rows in a
 * single save. The unit and float-account handlers open a picker and copy the chosen Id onto the
 * shared _Product and its name into the matching text box. Each method creates its own short-lived
 * context from _DbContextFactory.
 */
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Services.acc;
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Microsoft.EntityFrameworkCore;

#pragma warning disable CS8601, CS8602, CS8604, CS0169, UDL_101_007

namespace Belvivex.App.Forms.Prd;

public partial class FrmProduct : BaseForm
{
    /// <summary>
    /// Returns true once the stored rows match the UI list. On any exception it logs, shows a
    /// warning and returns false, so callers can decide whether to go on.
    /// </summary>
    private async Task<bool> SaveSubstitutesAsync(long productId)
    {
        try
        {
            using var context = _DbContextFactory.CreateDbContext();
            context.Database.SetCommandTimeout(TimeSpan.FromMinutes(2));

            var existing = await context.ProductSubstitutes
                .Where(x => x.ProductId == productId)
                .ToListAsync();
            // If two stored rows share a SubstituteProductId, ToDictionary throws, and the catch
            // turns that into a false result.
            var existingBySkid = existing.ToDictionary(x => x.SubstituteProductId);
            var uiSubstituteIds = _SubstituteProductList.Select(x => x.SubstituteProductId).ToHashSet();

            // Stored substitutes no longer in the UI list are deleted.
            var toRemove = existing.Where(x => !uiSubstituteIds.Contains(x.SubstituteProductId)).ToList();
            if (toRemove.Count > 0)
                context.ProductSubstitutes.RemoveRange(toRemove);

            // Read once from the server so every inserted row gets the same timestamp.
            var now = DateTimeHelper.GetServerDateTime(context);

            for (int i = 0; i < _SubstituteProductList.Count; i++)
            {
                var row = _SubstituteProductList[i];
                // Priority is the 1-based position in the UI list, so the third row gets 3 and
                // reordering the list rewrites priorities.
                int priority = i + 1;

                if (existingBySkid.TryGetValue(row.SubstituteProductId, out var existingRow))
                {
                    // Only rows whose priority or description changed are marked modified.
                    // Unchanged rows cause no update.
                    if (existingRow.Priority != priority || existingRow.Description != row.Description)
                    {
                        existingRow.Priority = priority;
                        existingRow.Description = row.Description;
                        context.ProductSubstitutes.Update(existingRow);
                    }
                }
                else
                {
                    var newRow = new ProductSubstitutes
                    {
                        CompanyId = Session.Current.CompanyId,
                        BranchId = Session.Current.BranchId,
                        ProductId = productId,
                        SubstituteProductId = row.SubstituteProductId,
                        Priority = priority,
                        Description = row.Description,
                        InsertedBy = Session.Current.UserId,
                        InsertServerDateTime = now,
                        UniqueId = Guid.NewGuid()
                    };
                    context.ProductSubstitutes.Add(newRow);
                }
            }

            // Removals, updates and inserts are sent together in one SaveChangesAsync call.
            await context.SaveChangesAsync();
            return true;
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            CustomMessageBox.Show("خطا در ذخیره جایگزین‌ها: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }
    }

    private async Task btnDefaultUnit_ClickAsync()
    {
        await using var context = await _DbContextFactory.CreateDbContextAsync();
        var selected = await SelectorService.ShowSelectorAsync(
            context.Units.AsNoTracking(),
            "انتخاب واحد",
            x => x.Name,
            x => x.Id.ToString(),
            null,
            false,
            null,
            new Size(300, 400),
            null
        );

        // A cancelled picker returns null. With no loaded product, nothing is assigned.
        if (selected is not null && _Product is not null)
        {
            _Product.DefaultUnitId = selected.Id;
            txtDefaultUnit.Text = selected.Name;
        }
    }

    private async Task CmbDebitFloatAccount_DoubleClickHandler()
    {
        try
        {
            // Disabling the button blocks a second picker from opening while one is pending. The
            // finally block re-enables it even if the service throws.
            btnFloatAccountType.Enabled = false;

            // The dialog title depends on whether the product type is Goods. Every other type gets
            // the second title.
            string typeTitle = _Product.ProductTypeId == (long)Belvivex.Core.Constants.AppEnums.ProductType.Goods
                ? "کالاهای مصرفی خریداری شده"
                : "مجموع خریدهای مرتبط با خدمات داخلی";

            var accService = new FloatAccountService(_DbContextFactory);
            var (accountType, accountTitle) = await accService.SelectAndGenerateCodeAsync(
                title: typeTitle,
                rootCode: "0304"
            );

            // A null account type means nothing was chosen, so the product keeps its current
            // value.
            if (accountType is not null)
            {
                _Product.FloatAccountTypeId = accountType.Id;
                txtFloatAccountType.Text = accountType.Name;
            }
        }
        finally
        {
            btnFloatAccountType.Enabled = true;
        }
    }

    private async Task btnUnit_ClickAsync()
    {
        await using var context = await _DbContextFactory.CreateDbContextAsync();
        var selected = await SelectorService.ShowSelectorAsync(
            context.Units.AsNoTracking(),
            "انتخاب واحد",
            x => x.Name,
            x => x.Id.ToString(),
            null,
            false,
            null,
            new Size(300, 400),
            null
        );

        if (selected is not null && _Product is not null)
        {
            _Product.UnitId = selected.Id;
            txtUnit.Text = selected.Name;
            // The chosen unit's name is also shown on the consumption label.
            lblUnitConsuming.Text = selected.Name;
        }
    }
}
