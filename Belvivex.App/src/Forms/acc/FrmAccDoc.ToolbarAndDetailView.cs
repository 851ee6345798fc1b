/*
 * Wires the detail toolbar of the accounting document form and builds display rows for document
 * detail lines. The toolbar setup subscribes a handler to each toolbar event, gives three custom
 * buttons images, clears several tooltips and then lets the toolbar hide buttons. The view-model
 * builder copies a detail's fields and resolves the display name of each linked account through a
 * short-lived database context.
 */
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
    /// <summary>
    /// Each call adds another subscription to every event, so running this twice would make every
    /// click run its handler twice.
    /// </summary>
    private async Task InitializeToolbarAsync()
    {
        _toolbarDocDetails.CopyClicked += OnCopyClicked;
        _toolbarDocDetails.PasteClicked += OnPasteClicked;
        _toolbarDocDetails.AddClicked += OnAddClicked;
        _toolbarDocDetails.SetToolTip(_toolbarDocDetails.BtnAdd, "");
        _toolbarDocDetails.DeleteClicked += OnDeleteClicked;
        _toolbarDocDetails.SetToolTip(_toolbarDocDetails.BtnDelete, "");
        _toolbarDocDetails.EditClicked += OnEditClicked;
        _toolbarDocDetails.SetToolTip(_toolbarDocDetails.BtnEdit, "");

        // The generic custom slots 2 to 4 are repurposed here, each with its own handler, resource
        // image and empty tooltip.
        _toolbarDocDetails.Custom2Clicked += OnApplyTemplateClicked;
        _toolbarDocDetails.BtnCustom2.BackgroundImage = Properties.Resources.FileApply24x24;
        _toolbarDocDetails.SetToolTip(_toolbarDocDetails.BtnCustom2, "");

        _toolbarDocDetails.Custom3Clicked += OnBookmarkClicked;
        _toolbarDocDetails.BtnCustom3.BackgroundImage = Properties.Resources.Bookmark24x24;
        _toolbarDocDetails.SetToolTip(_toolbarDocDetails.BtnCustom3, "");

        _toolbarDocDetails.Custom4Clicked += OnSaveAsTemplateClicked;
        _toolbarDocDetails.BtnCustom4.BackgroundImage = Properties.Resources.SaveAs24x24;
        _toolbarDocDetails.SetToolTip(_toolbarDocDetails.BtnCustom4, "");

        _toolbarDocDetails.FromExcelClicked += OnFromExcelClicked;
        _toolbarDocDetails.ToExcelClicked += OnToExcelClicked;
        _toolbarDocDetails.ToPDFClicked += OnToPdfClicked;
        _toolbarDocDetails.ToChartClicked += OnToChartClicked;
        _toolbarDocDetails.LiveSearchChanged += OnLiveSearchChanged;
        _toolbarDocDetails.CancelSearchClicked += OnCancelSearchClicked;

        // Hiding runs only after every handler and image above has been assigned.
        await _toolbarDocDetails.AutoHideUnusedButtonsAsync();
    }

    /// <summary>
    /// Opens its own context, disposed when the method returns, and issues up to four separate name
    /// queries, one for each linked account.
    /// </summary>
    private async Task<AccDocDetailViewModel> CreateDetailViewModelAsync(AccDocDetails detail)
    {
        await using var db = await _dbContextFactory.CreateDbContextAsync();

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

        // An id of zero or less skips the query and leaves the name property as the initializer
        // left it.
        if (detail.ChartOfAccountId > 0)
        {
            var name = await db.ChartOfAccounts
                .Where(c => c.Id == detail.ChartOfAccountId)
                .Select(c => c.Name)
                .FirstOrDefaultAsync();
            // An id with no matching row yields an empty name rather than null; for example, an id
            // of 7 with no account 7 gives "".
            viewModel.ChartOfAccountName = name ?? "";
        }

        // The optional accounts need both a value and a positive id before they are looked up, so
        // null and zero are treated alike.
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
