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
                using var dbContext = await _dbContextFactory.CreateDbContextAsync();

                // EF Core 3.1 has no filtered Include, so the details are put in SortIndex order when they are read below. The repeated unfiltered
                // Includes of AccDocDetails only add each lookup navigation and keep that order.
                IQueryable<AccDocs> query = dbContext.AccDocs
                    .Include(x => x.AccDocType)
                    .Include(x => x.AccDocDetails)
                    .ThenInclude(d => d.ChartOfAccount)
                    .Include(x => x.AccDocDetails)
                    .ThenInclude(d => d.FloatAccount)
                    .Include(x => x.AccDocDetails)
                    .ThenInclude(d => d.DepartmentAccount)
                    .Include(x => x.AccDocDetails)
                    .ThenInclude(d => d.ProjectAccount);

                if (_currentMode == AppEnums.FormMode.View)
                {
                    query = query.AsNoTracking();
                }

                // Cancelling _search.Token ends here with OperationCanceledException, which is
                // swallowed below without a message.
                var document = await query
                    .FirstOrDefaultAsync(x => x.Id == documentId, _search.Token);

                // A missing Id throws, so the catch below logs and shows it.
                _currentDocument = document ?? throw new Exception(ela.jfo.Bvi());

                // The form may have closed during the awaits. Stop before touching any control.
                if (IsDisposed) return;

                _maskedTextDate.Text = DateTimeHelper.ToPersianDate(_currentDocument.DocDate);
                _tbDocNumCode.Text = _currentDocument.DocNo?.ToString();
                _tbDescription.Text = _currentDocument.Description;
                _cbNeedFixing.Checked = _currentDocument.IsAutoIssued;

                // The type is looked up by Id in the combo's own list, so the selected item is one
                // of its elements. If there is no match, the current selection stays.
                if (_currentDocument.AccDocTypeId > 0)
                {
                    var docType = (_comboBoxDocState.DataSource as List<AccDocTypes>)?.FirstOrDefault(x => x.Id == _currentDocument.AccDocTypeId);

                    if (docType != null)
                    {
                        _comboBoxDocState.SelectedItem = docType;
                    }
                }

                _textBox1.Text = _currentDocument.AccDocType?.Name ?? ela.jfo.BK();
                // Both collections are cleared first so that a reload does not duplicate lines.
                // Each line's view model is shared by both.
                _allDetails.Clear();
                _makeAccDocDetails.Clear();

                var details = (_currentDocument.AccDocDetails ?? new List<AccDocDetails>()).OrderBy(d => d.SortIndex).ToList();

                foreach (var detail in details)
                {
                    var detailViewModel = await CreateDetailViewModelAsync(detail);
                    _allDetails.Add(detailViewModel);
                    _makeAccDocDetails.Add(detailViewModel);
                }

                ThemeManager.SetupAlternatingRows(_dataGridViewDetails, CurrentTheme);
                DocumentFinancialCalculations();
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

#if DUPLICATE_MEMBER // taken out: same job as LoadTemplateRowsAsync (AccDoc.Actions.cs, kept), written against template fields the model does not have (CostCenterAccount, AccDocTemplateId, Reference)
        private async Task ApplyTemplateAsync()
        {
            try
            {
                if (IsDisposed || !Visible) return;
                using FrmAccDocTemplateSelector frmAccDocTemplateSelector = new FrmAccDocTemplateSelector();
                // Any result other than OK leaves the grid unchanged.
                if (await frmAccDocTemplateSelector.C4O() != DialogResult.OK) return;

                using var dbContext = await _dbContextFactory.CreateDbContextAsync();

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
                    AccDocDetailViewModel accDocDetailViewModel = await CreateDetailViewModelAsync(new AccDocDetails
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
                    _allDetails.Add(accDocDetailViewModel);
                    _makeAccDocDetails.Add(accDocDetailViewModel);
                }

                ThemeManager.SetupAlternatingRows(_dataGridViewDetails, CurrentTheme);
                DocumentFinancialCalculations();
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
#endif
    }
}
