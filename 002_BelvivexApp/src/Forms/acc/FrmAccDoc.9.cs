using System.Data;
using System.Linq.Expressions;
using ClosedXML.Excel;
using Belvivex.App.Forms.Acc.AccDocTemplate;
using Belvivex.App.Forms.Common;
using Belvivex.App.Properties;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;

namespace Belvivex.App.Forms.acc;

public partial class FrmAccDoc : BaseForm
{
    private async Task InitializeToolbarAsync()
    {
        toolbar.CopyClicked += OnCopyClicked;
        toolbar.PasteClicked += OnPasteClicked;
        toolbar.AddClicked += OnAddClicked;
        toolbar.SetToolTip(toolbar.BtnAdd, "");
        toolbar.DeleteClicked += OnDeleteClicked;
        toolbar.SetToolTip(toolbar.BtnDelete, "");
        toolbar.EditClicked += OnEditClicked;
        toolbar.SetToolTip(toolbar.BtnEdit, "");

        toolbar.Custom2Clicked += OnApplyTemplateClicked;
        toolbar.BtnCustom2.BackgroundImage = Resources.FileApply24x24;
        toolbar.SetToolTip(toolbar.BtnCustom2, "");

        toolbar.Custom3Clicked += OnBookmarkClicked;
        toolbar.BtnCustom3.BackgroundImage = Resources.Bookmark24x24;
        toolbar.SetToolTip(toolbar.BtnCustom3, "");

        toolbar.Custom4Clicked += OnSaveAsTemplateClicked;
        toolbar.BtnCustom4.BackgroundImage = Resources.SaveAs24x24;
        toolbar.SetToolTip(toolbar.BtnCustom4, "");

        toolbar.FromExcelClicked += OnFromExcelClicked;
        toolbar.ToExcelClicked += OnToExcelClicked;
        toolbar.ToPDFClicked += OnToPdfClicked;
        toolbar.ToChartClicked += OnToChartClicked;
        toolbar.LiveSearchChanged += OnLiveSearchChanged;
        toolbar.CancelSearchClicked += OnCancelSearchClicked;

        // Awaited only after every handler and icon above has been set.
        await toolbar.AutoHideUnusedButtonsAsync();
    }

    /// <summary>
    /// Builds one voucher line view and looks up the name of each linked account, so a line costs
    /// up to four queries.
    /// </summary>
    private async Task<AccDocDetailViewModel> CreateDetailViewModelAsync(AccDocDetails detail)
    {
        // Each call gets its own context, disposed on return. The lookups run one after another
        // because one context does not allow overlapping queries.
        await using var db = await dbContextFactory.CreateDbContextAsync();

        var viewModel = new AccDocDetailViewModel
        {
            Id = detail.Id,
            SortIndex = detail.SortIndex,
            Debit = detail.Debit,
            Credit = detail.Credit,
            Description = detail.Description,
            ChartOfAccountId = detail.ChartOfAccountId,
            FloatAccountId = detail.FloatAccountId,
            DepartmentAccountId = detail.DepartmentAccountId,
            ProjectAccountId = detail.ProjectAccountId,
            OriginalDetail = detail
        };

        // An id of zero or less counts as no account and runs no query, so the name keeps the view
        // model's starting value.
        if (detail.ChartOfAccountId > 0)
        {
            var name = await db.ChartOfAccounts
                .Where(c => c.Id == detail.ChartOfAccountId)
                .Select(c => c.Name)
                .FirstOrDefaultAsync();
            // An id with no matching row gives an empty name instead of null.
            viewModel.ChartOfAccountName = name ?? "";
        }

        // The optional accounts also skip the query when the id is null.
        if (detail.FloatAccountId.HasValue && detail.FloatAccountId.Value > 0)
        {
            var name = await db.FloatAccounts
                .Where(f => f.Id == detail.FloatAccountId.Value)
                .Select(f => f.Name)
                .FirstOrDefaultAsync();
            viewModel.FloatAccountName = name ?? "";
        }

        if (detail.DepartmentAccountId.HasValue && detail.DepartmentAccountId.Value > 0)
        {
            var name = await db.DepartmentAccounts
                .Where(d => d.Id == detail.DepartmentAccountId.Value)
                .Select(d => d.Name)
                .FirstOrDefaultAsync();
            viewModel.DepartmentAccountName = name ?? "";
        }

        if (detail.ProjectAccountId.HasValue && detail.ProjectAccountId.Value > 0)
        {
            var name = await db.ProjectAccounts
                .Where(p => p.Id == detail.ProjectAccountId.Value)
                .Select(p => p.Name)
                .FirstOrDefaultAsync();
            viewModel.ProjectAccountName = name ?? "";
        }

        return viewModel;
    }
}
