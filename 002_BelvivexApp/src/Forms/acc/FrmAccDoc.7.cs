using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Forms.Acc.AccDocTemplate;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Data;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.acc
{
    public partial class FrmAccDoc : BaseForm
    {
        private async Task LoadDocumentAsync(long documentId)
        {
            try
            {
                using var dbContext = await BGl.CreateDbContextAsync();

                // The filtered Include sets the detail order by SortIndex. The repeated unfiltered
                // Includes of AccDocDetails only add each lookup navigation and keep that order.
                IQueryable<AccDocs> query = dbContext.AccDocs
                    .Include(x => x.AccDocType)
                    .Include(x => x.AccDocDetails.OrderBy(d => d.SortIndex))
                    .ThenInclude(d => d.ChartOfAccount)
                    .Include(x => x.AccDocDetails)
                    .ThenInclude(d => d.FloatAccount)
                    .Include(x => x.AccDocDetails)
                    .ThenInclude(d => d.DepartmentAccount)
                    .Include(x => x.AccDocDetails)
                    .ThenInclude(d => d.ProjectAccount);

                if (BGL == AppEnums.FormMode.View)
                {
                    query = query.AsNoTracking();
                }

                // Cancelling BGo.Token ends here with OperationCanceledException, which is
                // swallowed below without a message.
                var document = await query
                    .FirstOrDefaultAsync(x => x.Id == documentId, BGo.Token);

                // A missing Id throws, so the catch below logs and shows it.
                BGm = document ?? throw new Exception(ela.jfo.Bvi());

                // The form may have closed during the awaits. Stop before touching any control.
                if (IsDisposed) return;

                BGQ.Text = DateTimeHelper.ToPersianDate(BGm.DocDate);
                BGv.Text = BGm.DocNo?.ToString();
                BGr.Text = BGm.Description;
                BGY.Checked = BGm.IsAutoIssued;

                // The type is looked up by Id in the combo's own list, so the selected item is one
                // of its elements. If there is no match, the current selection stays.
                if (BGm.AccDocTypeId > 0)
                {
                    var docType = (Bga.DataSource as List<AccDocTypes>)?.FirstOrDefault(x => x.Id == BGm.AccDocTypeId);

                    if (docType != null)
                    {
                        Bga.SelectedItem = docType;
                    }
                }

                BGV.Text = BGm.AccDocType?.Name ?? ela.jfo.BK();
                // Both collections are cleared first so that a reload does not duplicate lines.
                // Each line's view model is shared by both.
                BGn.Clear();
                BGN.Clear();

                var details = BGm.AccDocDetails ?? new List<AccDocDetails>();

                foreach (var detail in details)
                {
                    var detailViewModel = await A(detail);
                    BGn.Add(detailViewModel);
                    BGN.Add(detailViewModel);
                }

                ThemeManager.SetupAlternatingRows(BGx, CurrentTheme);
                j();
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, ela.jfo.bxi());
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(ela.jfo.bxJ() + ex.Message, ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private async Task ApplyTemplateAsync()
        {
            try
            {
                if (IsDisposed || !Visible) return;
                using FrmAccDocTemplateSelector frmAccDocTemplateSelector = new FrmAccDocTemplateSelector();
                // Any result other than OK leaves the grid unchanged.
                if (await frmAccDocTemplateSelector.C4O() != DialogResult.OK) return;

                using var dbContext = await BGl.CreateDbContextAsync();

                var details = await dbContext.AccDocTemplateDetails
                    .Include(x => x.ChartOfAccount)
                    .Include(x => x.FloatAccount)
                    .Include(x => x.CostCenterAccount)
                    .Include(x => x.ProjectAccount)
                    .Where(x => x.AccDocTemplateId == frmAccDocTemplateSelector.BDL)
                    .OrderBy(x => x.SortIndex)
                    .AsNoTracking()
                    .ToListAsync();

                foreach (var detail in details)
                {
                    // Debit and Credit come from the account's IsDebit and IsCredit, or 0 when
                    // there is no account. The template's CostCenterAccount maps to
                    // DepartmentAccount. SortIndex is copied as is, not renumbered.
                    AccDocDetailViewModel accDocDetailViewModel = await A(new AccDocDetails
                    {
                        Debit = ((detail.ChartOfAccount != null) ? detail.ChartOfAccount.IsDebit : 0),
                        Credit = ((detail.ChartOfAccount != null) ? detail.ChartOfAccount.IsCredit : 0),
                        ChartOfAccount = detail.ChartOfAccount,
                        ChartOfAccountId = detail.ChartOfAccountId,
                        FloatAccount = detail.FloatAccount,
                        FloatAccountId = detail.FloatAccountId,
                        DepartmentAccount = detail.CostCenterAccount,
                        DepartmentAccountId = detail.CostCenterAccountId,
                        ProjectAccount = detail.ProjectAccount,
                        ProjectAccountId = detail.ProjectAccountId,
                        Description = detail.Description,
                        Reference = detail.Reference,
                        SortIndex = detail.SortIndex
                    });
                    // Template lines are appended after the existing lines. Nothing is cleared.
                    BGn.Add(accDocDetailViewModel);
                    BGN.Add(accDocDetailViewModel);
                }

                ThemeManager.SetupAlternatingRows(BGx, CurrentTheme);
                j();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                {
                    CustomMessageBox.Show("خطا: " + ex.Message, "خطا");
                }
            }
        }
    }
}
