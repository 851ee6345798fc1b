/*
 * Lets the user pick a product's type, category and tax group from selector dialogs, marks a
 * product image as the default, and copies the form's inputs into `_Product` before saving. Each
 * picker only changes anything when the user makes a selection and `_Product` exists. When it
 * does, it writes the chosen Id into `_Product` and the chosen name into the matching text box.
 * The category picker first loads the categories into a list, while the tax-group picker hands the
 * selector an untracked query. `PrepareEntityForSaveAsync` takes the save context so that audit
 * timestamps can use the server's clock.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Prd
{
    public partial class FrmProduct : BaseForm
    {
        // رویداد کلیک انتخاب نوع کالا
        private async Task SelectProductTypeAsync()
        {
            // The product types come from the enum rather than the database, and the selector
            // sorts them by Id in ascending order.
            var itemsSource = AppEnumHelper.GetEnumItems<AppEnums.ProductType>().ToList();

            var selected = await SelectorService.ShowSelectorAsync(
                items: itemsSource,
                title: ResPrd.ProductType_Select,
                valueMember: r => r.Id.ToString(),
                displayMember: r => r.Name,
                orderBy: r => r.Id,
                descending: false,
                formSize: new Size(300, 400));

            if (selected is not null && _Product is not null)
            {
                // The float account type is reset to 0 and its box cleared only when the type
                // actually changes, so picking the same type again keeps the current float account
                // type.
                if (selected.Id != _Product.ProductTypeId)
                {
                    _Product.FloatAccountTypeId = 0;
                    txtFloatAccountType.Text = string.Empty;
                }
                _Product.ProductTypeId = selected.Id;
                txtProductType.Text = selected.Name;
            }
        }

        // رویداد کلیک انتخاب گروه محصول
        private async Task SelectProductCategoryAsync()
        {
            await using var context = await _DbContextFactory.CreateDbContextAsync();

            // Only Id and Name are projected into a list before the dialog opens, and no sort
            // order is passed, so the items keep the order the database returns.
            var itemsSource = await context.ProductCategories.AsNoTracking().Select(r => new ProductCategoryItem { Id = r.Id, Name = r.Name }).ToListAsync();

            var selected = await SelectorService.ShowSelectorAsync(
                items: itemsSource,
                title: ResPrd.ProductCategories,
                valueMember: r => r.Id.ToString(),
                displayMember: r => r.Name,
                orderBy: (Func<ProductCategoryItem, object>?)null,
                descending: false,
                formSize: new Size(300, 400));

            if (selected is not null && _Product is not null)
            {
                _Product.ProductCategoryId = selected.Id;
                txtProductCategory.Text = selected.Name;
            }
        }

        // رویداد کلیک انتخاب گروه مالیاتی
        private async Task SelectTaxGroupAsync()
        {
            await using var context = await _DbContextFactory.CreateDbContextAsync();

            // The untracked query itself is passed instead of a loaded list, and the context lives
            // until the method ends, which covers the whole time the dialog is open.
            var selected = await SelectorService.ShowSelectorAsync(
                query: context.TaxGroups.AsNoTracking(),
                title: ResPrd.TaxGroup_Select,
                valueMember: r => r.Id.ToString(),
                displayMember: r => r.Name,
                orderBy: (Expression<Func<TaxGroups, object>>?)null,
                descending: false,
                formSize: new Size(300, 400));

            if (selected is not null && _Product is not null)
            {
                _Product.TaxGroupId = selected.Id;
                txtTaxGroup.Text = selected.Name;
            }
        }

        private async Task SetDefaultImageAsync(long docTypeId)
        {
            // A product that has not been saved yet has Id 0, so the method returns without
            // calling the service or showing any message.
            if (_Product is null || _Product.Id == 0)
                return;

            try
            {
                var isSuccess = await _ProductImagesService.SetAsDefaultAsync(docTypeId, _Product.Id);
                // If the service returns false, nothing is reloaded and no message is shown.
                if (isSuccess)
                {
                    await LoadProductImagesAsync();
                    await LoadProductImagesAsync();

                    CustomMessageBox.Show(Res.Saved_Successfully, Res.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // The exception is shown to the user and not rethrown, so the caller carries on
                // normally.
                CustomMessageBox.Show($"خطا در ثبت: {ex.Message}", Res.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // آماده کردن Product برای ذخیره
        private async Task PrepareEntityForSaveAsync(DBContext context)
        {
            _Product.Code = txtCode.Text;
            _Product.Name = txtName.Text;
            _Product.NameEnglish = txtNameEnglish.Text;
            _Product.NameAlias = txtNameAlias.Text;
            _Product.Barcode = txtBarcode.Text;
            _Product.ModelName = txtModelName.Text;
            _Product.Brand = txtBrand.Text;
            // An empty or non-numeric order point is stored as 0; for example, "abc" becomes 0.
            _Product.OrderPoint = decimal.TryParse(txtOrderPoint.Text, out var value) ? value : 0;
            _Product.Description = txtDescription.Text;
            _Product.DocDate = DateTimeHelper.ToGregorianDate(txtDocDate.Text);
            _Product.CodeInTaxSystem = txtCodeInTaxSystem.Text;
            _Product.IsActive = chkIsActive.Checked;
            // With a context, the timestamp comes from the server; without one, the local
            // machine's clock is used.
            var serverDateTime = context is not null ? DateTimeHelper.GetServerDateTime(context) : DateTime.Now;
            // A new product gets insert audit fields, version 1 and a fresh GUID. An existing
            // product gets update audit fields and its version is incremented, for example from 3
            // to 4.
            if (_IsNew)
            {
                _Product.InsertServerDateTime = serverDateTime;
                _Product.InsertedBy = Session.Current.UserId;
                _Product.UpdateVersion = 1;
                _Product.SortIndex = GetNextProductSortIndex();
                _Product.UniqueId = Guid.NewGuid();
            }
            else
            {
                // On edit, the sort index is read back from its box, and an invalid entry becomes
                // 0.
                _Product.SortIndex = long.TryParse(txtSortIndex.Text, out var sortIndex) ? sortIndex : 0;
                _Product.UpdateServerDateTime = serverDateTime;
                _Product.UpdatedBy = Session.Current.UserId;
                _Product.UpdateVersion++;
            }
        }
    }
}
