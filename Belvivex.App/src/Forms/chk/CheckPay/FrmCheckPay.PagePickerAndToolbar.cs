/*
 * Lets the user pick an unused check page from the current check book and a float account, and
 * wires the toolbar events. Picking a page fills TxtSerialNo, CurrentIns and, if present,
 * CurrentCheckBook. Picking a float account fills cboFloatAccount, TxtFieldCode and
 * CurrentFloatAccount.
 */
using System.Linq.Expressions;
using Belvivex.App.Services.prs;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.chk.CheckPay;

public partial class FrmCheckPay : BaseForm
{
    private async Task LoadCheckBookAsync()
    {
        // Zero means nothing is chosen yet. Otherwise the value is matched against CheckBookId, so
        // only pages of that book are listed.
        if (CurrentBusinessPartner == 0)
        {
            CustomMessageBox.Show("لطفاً ابتدا صندوق را انتخاب کنید.",
                "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Information);
            await ResetCheckSelectionAsync();
            return;
        }

        // The context must stay alive while the selector runs, because the filter uses
        // context.CheckPays in a subquery.
        using var context = FactoryDbContext.CreateDbContext();

        // Leaves out voided pages and any page already linked to a CheckPays row, so one page
        // cannot be paid twice.
        Expression<Func<CheckPages, bool>> filter = c => c.IsVoid == false
                     && c.CheckBookId == CurrentBusinessPartner
                     && !context.CheckPays.Any(c1 => c1.CheckPageId == c.Id);

        var extraPropertyList = new List<ExtraProperty<CheckPages>>(1)
        {
            new()
            {
                ColumnName = "شماره حساب",
                Expression = c => c.Description ?? "-"
            }
        };

        var detail = await SelectorService.ShowSelectorAsync(
            context,
            "انتخاب چک",
            filter,
            c => "چک جاری" + c.PageSerialNo,
            c => c.Id.ToString(),
            c => c.PageSerialNo,
            searchForLong: false,
            extraPropertyList: extraPropertyList
        );


        // If this is null, the previous selection stays as it was.
        if (detail != null)
        {
            TxtSerialNo.Text = $"انتخاب {detail.PageSerialNo}";
            CurrentIns=  detail.Id;
            // When CurrentCheckBook is null, only the text box and CurrentIns change.
            if (CurrentCheckBook is not null)
            {
                CurrentCheckBook.SerialNumber = detail.PageSerialNo.ToString();
                CurrentCheckBook.CheckBookId = detail.CheckBookId;
                CurrentCheckBook.CheckPageId = detail.Id;
            }
        }
    }
    private async Task LoadFloatAccountAsync()
    {
        try
        {
            // غیرفعال کردن دکمه هنگام لودینگ برای جلوگیری از کلیک‌های چندبار
            BtnFloatAccount.Enabled = false;

            var service = new PersonService(FactoryDbContext);
            var ps=await service.SelectPersonFloatAccountAsync();
            if (ps != null)
            {
                cboFloatAccount.Text = ps.Name;
                TxtFieldCode.Text = ps.Code ?? string.Empty;
                CurrentFloatAccount = ps.Id;
            }
        }
        finally
        {
            // Runs in finally, so the button comes back even if the service throws.
            BtnFloatAccount.Enabled = true;
        }
    }
    /// <summary>
    /// Each call adds the handlers again, so a second call would make every click run its handler
    /// twice.
    /// </summary>
    private async Task inisilizetoolbarAsync()
    {
        // اتصال به رویدادها
        toolbar.AddClicked += Toolbar_AddClicked;
        toolbar.EditClicked += Toolbar_EditClicked;
        toolbar.SaveClicked += Toolbar_SaveClicked;
        toolbar.QuickPrintClicked += Toolbar_QuickPrintClicked;
        toolbar.PrintInTemplateClicked += Toolbar_PrintInTemplateClicked;
        toolbar.ExitClicked += Toolbar_ExitClicked;

        await toolbar.AutoHideUnusedButtonsAsync();
    }
}
