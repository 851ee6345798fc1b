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
            var itemsSource = AppEnumHelper.GetEnumItems<AppEnums.ProductType>().ToList();

            var selected = await SelectorService.ShowSelectorAsync(
                items: itemsSource,
                title: ResPrd.ProductType_Select,
                keySelector: r => r.Id.ToString(),
                displaySelector: r => r.Name,
                extraFieldSelector: r => r.Id,
                showExtraColumn: false,
                size: new Size(300, 400));

            if (selected is not null && m_Entity is not null)
            {
                // The float account type is cleared only when the product type actually changes,
                // so picking the same type again keeps it. Zero marks it as unset.
                if (selected.Id != m_Entity.ProductTypeId)
                {
                    m_Entity.FloatAccountTypeId = 0;
                    txtFloatAccountType.Text = string.Empty;
                }
                m_Entity.ProductTypeId = selected.Id;
                txtProductType.Text = selected.Name;
            }
        }

        // رویداد کلیک انتخاب گروه محصول
        private async Task SelectProductCategoryAsync()
        {
            await using var context = await m_DbContextFactory.CreateDbContextAsync();

            var itemsSource = await context.ProductCategories.AsNoTracking().Select(r => new ProductCategoryItem { Id = r.Id, Name = r.Name }).ToListAsync();

            var selected = await SelectorService.ShowSelectorAsync(
                items: itemsSource,
                title: ResPrd.ProductCategories,
                keySelector: r => r.Id.ToString(),
                displaySelector: r => r.Name,
                extraFieldSelector: (Func<ProductCategoryItem, object>?)null,
                showExtraColumn: false,
                size: new Size(300, 400));

            if (selected is not null && m_Entity is not null)
            {
                m_Entity.ProductCategoryId = selected.Id;
                txtProductCategory.Text = selected.Name;
            }
        }

        // رویداد کلیک انتخاب گروه مالیاتی
        private async Task SelectTaxGroupAsync()
        {
            await using var context = await m_DbContextFactory.CreateDbContextAsync();

            // The selector receives the live query, so the context must stay open until the dialog
            // returns. The await using disposes it only after this method ends.
            var selected = await SelectorService.ShowSelectorAsync(
                items: context.TaxGroups.AsNoTracking(),
                title: ResPrd.TaxGroup_Select,
                keySelector: r => r.Name,
                displaySelector: r => r.Id.ToString(),
                extraFieldSelector: (Expression<Func<TaxGroups, object>>?)null,
                showExtraColumn: false,
                size: new Size(300, 400));

            if (selected is not null && m_Entity is not null)
            {
                m_Entity.TaxGroupId = selected.Id;
                txtTaxGroup.Text = selected.Name;
            }
        }

        private async Task SetDefaultImageAsync(long docTypeId)
        {
            // A record not yet saved has Id zero and no stored images, so this returns without a
            // message.
            if (m_Entity is null || m_Entity.Id == 0)
                return;

            try
            {
                var isSuccess = await m_ProductImageManager.SetAsDefaultAsync(docTypeId, m_Entity.Id);
                // A false result shows nothing to the user. Only exceptions are reported.
                if (isSuccess)
                {
                    // Both image views are reloaded so the list and the default preview show the
                    // same default.
                    await ReloadImagesAsync();
                    await ReloadDefaultImagesAsync();

                    CustomMessageBox.Show(Res.Saved_Successfully, Res.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show($"خطا در ثبت: {ex.Message}", Res.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // آماده کردن Product برای ذخیره
        private async Task PrepareEntityForSaveAsync(DBContext context)
        {
            m_Entity.Code = txtCode.Text;
            m_Entity.Name = txtName.Text;
            m_Entity.NameEnglish = txtNameEnglish.Text;
            m_Entity.NameAlias = txtNameAlias.Text;
            m_Entity.Barcode = txtBarcode.Text;
            m_Entity.ModelName = txtModelName.Text;
            m_Entity.Brand = txtBrand.Text;
            // Text that does not parse as a number is saved as an order point of zero.
            m_Entity.OrderPoint = decimal.TryParse(txtOrderPoint.Text, out var value) ? value : 0;
            m_Entity.Description = txtDescription.Text;
            m_Entity.DocDate = DateTimeHelper.ToGregorianDate(txtDocDate.Text);
            m_Entity.CodeInTaxSystem = txtCodeInTaxSystem.Text;
            m_Entity.IsActive = chkIsActive.Checked;
            // Server time keeps audit times consistent across clients. Local time is used only
            // when no context is given.
            var serverDateTime = context is not null ? DateTimeHelper.GetServerDateTime(context) : DateTime.Now;
            if (m_IsCreateMode)
            {
                m_Entity.InsertServerDateTime = serverDateTime;
                m_Entity.InsertedBy = Session.Current.UserId;
                // New records start at version 1. Each edit then adds one, for example 1 to 2.
                m_Entity.UpdateVersion = 1;
                m_Entity.SortIndex = GetNextSortIndex();
                m_Entity.UniqueId = Guid.NewGuid();
            }
            else
            {
                // On edit the sort index comes from the text box, and text that does not parse is
                // saved as zero.
                m_Entity.SortIndex = long.TryParse(txtSortIndex.Text, out var sortIndex) ? sortIndex : 0;
                m_Entity.UpdateServerDateTime = serverDateTime;
                m_Entity.UpdatedBy = Session.Current.UserId;
                // Each call adds one to the version, so this must run only once per save.
                m_Entity.UpdateVersion++;
            }
        }
    }
}
