/*
 * Picks a province, a float account type, a person category and a taxpayer kind through selector
 * dialogs. Each picker disables its button, awaits SelectorService and, on a non-null result,
 * stores the picked id and shows its name. It then re-enables the button in finally. The ids go to
 * ProvinceId and FloatAccountTypeId or onto _person, and nothing is saved here.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Services;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Forms.Prs;

public partial class FrmPerson : BaseForm
{
    private async Task SearchProvince()
    {
        try
        {
            // Disabling the button while the selector is awaited stops a second click from opening
            // another selector. The finally block turns it back on even if the selector throws.
            btnSearchProvince.Enabled = false;
            // The province list shows names keyed by the id as a string, with a single search
            // field.
            var res = await SelectorService.ShowSelectorAsync(_db, TextConstants.PleaseSelectOne,
                (r => r.Name)!,
                (q => q.Id.ToString()),
                showBothSearchFields: false,
                size: new Size(300, 400));
            // A null result leaves the current values and text unchanged.
            if (res != null)
            {
                ProvinceId = res.Id;
                txtProvinceName.Text = res.Name;
            }
        }
        finally
        {
            btnSearchProvince.Enabled = true;
        }
    }

    private async Task SearchFloatAccountType()
    {
        try
        {
            btnSearchFloatAccountType.Enabled = false;
            // Only the four float account types with these codes are offered.
            var res = await SelectorService.ShowSelectorAsync(_db, Texts.PleaseSelectOneItem,
                (r => r.Name)!,
                (q => q.Id.ToString()),
                filter: q => q.Code == "FLOAT_TYPE_CODE_1" || q.Code == "FLOAT_TYPE_CODE_2" ||
                             q.Code == "FLOAT_TYPE_CODE_3" || q.Code == "FLOAT_TYPE_CODE_4",
                size: new Size(300, 400));
            if (res != null)
            {
                FloatAccountTypeId = res.Id;
                txtFloatAccountTypeName.Text = res.Name;
                // Picking a new type clears the type id on _person and the type info text; the
                // chosen id is kept in FloatAccountTypeId.
                _person?.FloatAccountTypeId = 0;
                ucFloatAccountTypeInfo1.Text = string.Empty;
            }
        }
        finally
        {
            btnSearchFloatAccountType.Enabled = true;
        }
    }

    private async Task SearchPersonCategory()
    {
        try
        {
            btnSearchPersonCategory.Enabled = false;
            // Only active categories with no child categories can be picked. The full name is
            // shown as an extra column, and the dialog is made wider for it.
            var res = await SelectorService.ShowSelectorAsync(_db, TextConstants.PleaseSelectOne,
                (q => q.Name)!,
                (q => q.Id.ToString()),
                filter: q => q.IsActive && !_db.PersonCategories.Any(m1 => m1.ParentId == q.Id),
                extraProperties:
                [
                    new ExtraProperty<Core.Data.Models.PersonCategories>
                    {
                        // A null full name shows as empty text.
                        ColumnName = TextConstants.CategoryFullName,
                        Expression = q => q.FullName ?? ""
                    }
                ], size: new Size(500, 400));
            if (res != null)
            {
                // When _person is null the id is not stored, but the name is still shown.
                _person?.PersonCategoryId = res.Id;
                txtPersonCategoryName.Text = res.Name;
            }
        }
        finally
        {
            btnSearchPersonCategory.Enabled = true;
        }
    }

    private async Task SearchTaxPayerType()
    {
        try
        {
            btnSearchTaxPayerType.Enabled = false;
            // The taxpayer kinds come from the enum, not the database, and each item's text serves
            // as its key.
            var res = await SelectorService.ShowSelectorAsync(AppEnumHelper.GetEnumItems<AppEnums.TaxPayerType>(),
                Texts.PleaseSelectOneItem, r => r.Name, r => r.ToString(), size: new Size(300, 400));
            if (res != null)
            {
                // The record stores the enum's numeric value, not its name.
                _person?.TaxPayerTypeId = Convert.ToInt32(res.Value);
                txtTaxPayerTypeName.Text = res.Name;
            }
        }
        finally
        {
            btnSearchTaxPayerType.Enabled = true;
        }
    }
}
