using Belvivex.App.Forms.Common;
using Belvivex.App.ViewModels.Acc;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Acc.AccDocTemplate;

/// <summary>
/// فرم مستر الگوی سند حسابداری
/// </summary>
public partial class FrmAccDocTemplate : BaseForm
{
    /// <summary>
    /// بارگذاری یک ردیف به فرم ویرایش
    /// </summary>
    private async Task<AccDocTemplateDetailEditViewModel> LoadDetailForEditAsync(AccDocTemplateDetails detail)
    {
        // Each load opens its own context, which is disposed when the method returns.
        await using var dbContext = await _dbContextFactory.CreateDbContextAsync();
        var vm = new AccDocTemplateDetailEditViewModel
        {
            Id = detail.Id,
            TemplateId = detail.TemplateId,
            SortIndex = detail.SortIndex,
            ChartOfAccountId = detail.ChartOfAccountId,
            FloatAccountId = detail.FloatAccountId,
            DepartmentAccountId = detail.DepartmentAccountId,
            ProjectAccountId = detail.ProjectAccountId,
            Description = detail.Description,
            OriginalDetail = detail
        };
        // بارگذاری نام‌ها
        if (detail.ChartOfAccountId > 0)
        {
            var coa = await dbContext.ChartOfAccounts
                .Where(x => x.Id == detail.ChartOfAccountId)
                .Select(x => new { x.Code, x.Name })
                .FirstOrDefaultAsync();
            // A missing chart account gives an empty string, while the other three names below are
            // left null. For example, code 1101 and name Cash show as "1101 - Cash".
            vm.ChartOfAccountName = coa != null ? $"{coa.Code} - {coa.Name}" : "";
        }
        // A null or non-positive id skips the lookup, so the name keeps its default.
        if (detail.FloatAccountId.HasValue && detail.FloatAccountId.Value > 0)
        {
            var fa = await dbContext.FloatAccounts
                .Where(x => x.Id == detail.FloatAccountId.Value)
                .Select(x => new { x.Code, x.Name })
                .FirstOrDefaultAsync();
            vm.FloatAccountName = fa != null ? $"{fa.Code} - {fa.Name}" : null;
        }
        if (detail.DepartmentAccountId.HasValue && detail.DepartmentAccountId.Value > 0)
        {
            var da = await dbContext.DepartmentAccounts
                .Where(x => x.Id == detail.DepartmentAccountId.Value)
                .Select(x => new { x.Code, x.Name })
                .FirstOrDefaultAsync();
            vm.DepartmentAccountName = da != null ? $"{da.Code} - {da.Name}" : null;
        }
        if (detail.ProjectAccountId.HasValue && detail.ProjectAccountId.Value > 0)
        {
            var pa = await dbContext.ProjectAccounts
                .Where(x => x.Id == detail.ProjectAccountId.Value)
                .Select(x => new { x.Code, x.Name })
                .FirstOrDefaultAsync();
            vm.ProjectAccountName = pa != null ? $"{pa.Code} - {pa.Name}" : null;
        }
        return vm;
    }

#if DUPLICATE_MEMBER // taken out: validation of another version of this form (txtTitle, cmbAccDocType); the same checks stand in SaveTemplateAsync (FrmAccDocTemplate.cs)
    /// <summary>
    /// اعتبارسنجی فرم
    /// </summary>
    protected override async Task<bool> ValidateFormAsync()
    {
        if (string.IsNullOrWhiteSpace(txtTitle.Text))
        {
            CustomMessageBox.Show(AccDocTemplateResources.ValidationTitleRequired, CommonResources.ValidationError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            txtTitle.Focus();
            return false;
        }

        // The limit applies to the trimmed text, so a 205-character title that includes 10
        // surrounding spaces counts as 195 and passes.
        if (txtTitle.Text.Trim().Length > 200)
        {
            CustomMessageBox.Show(AccDocTemplateResources.ValidationTitleMaxLength, CommonResources.ValidationError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            txtTitle.Focus();
            return false;
        }

        long docTypeId = 0;
        // SelectedValue is tried first. SelectedItem is the fallback when the value is null or not
        // numeric. If neither yields an id, docTypeId stays 0 and the check below rejects it.
        if (cmbAccDocType.SelectedValue != null && long.TryParse(cmbAccDocType.SelectedValue.ToString(), out long parsed))
        {
            docTypeId = parsed;
        }
        else if (cmbAccDocType.SelectedItem is AccDocTypes selectedType)
        {
            docTypeId = selectedType.Id;
        }

        if (docTypeId <= 0)
        {
            CustomMessageBox.Show(AccDocTemplateResources.ValidationDocTypeRequired, CommonResources.ValidationError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            cmbAccDocType.Focus();
            return false;
        }

        // Saving an empty template needs confirmation. Any answer other than Yes cancels the save.
        if (_detailsCache.Count == 0)
        {
            if (CustomMessageBox.Show(AccDocTemplateResources.NoDetailsWarning, CommonResources.WarningTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return false;
            }
        }

        // This keeps the async override signature, since all the checks above run synchronously.
        await Task.CompletedTask;
        return true;
    }
#endif
}
