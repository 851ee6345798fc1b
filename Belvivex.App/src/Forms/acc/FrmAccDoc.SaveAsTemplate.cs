/*
 * Saves the current accounting document's detail lines as a reusable template, runs the save
 * button's handler through a shared helper, and fills default header fields for a new document.
 * The template save asks for a name in a dialog. It then writes one header row and its ordered
 * detail rows inside one database transaction, so a failure leaves no partial template. Database
 * update errors are rolled back and passed to a shared handler with one constraint rule. Other
 * errors are logged, rolled back and rethrown to the outer catch, which logs them again and shows
 * a message only if the form still exists.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Data;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Ops;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Forms;
using Belvivex.App.Forms.Acc.AccDocTemplate;
using Microsoft.EntityFrameworkCore.Storage;

namespace Belvivex.App.Forms.acc
{
    public partial class FrmAccDoc : BaseForm
    {
        private async Task SaveAsAsync()
        {
            // Saving a template is refused in view mode; every other mode may continue.
            if (_currentMode == AppEnums.FormMode.View)
            {
                CustomMessageBox.Show(ela.jfo.bxP(), ela.jfo.sj(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // With no detail lines there is nothing to store, so the name dialog is never opened.
            if (_allDetails.Count == 0)
            {
                CustomMessageBox.Show(ela.jfo.bxp(), ela.jfo.sj(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                using var dlg = new FrmAccDocTemplateSaveAs(_dbContextFactory);
                if (await FormDialogHelper.ShowDialogAsync(dlg, this) != DialogResult.OK)
                    return;

                string templateName = dlg.TemplateName;
                string? templateDescription = dlg.TemplateDescription;

                // A blank or whitespace-only name ends the save silently, even though the dialog
                // returned OK.
                if (string.IsNullOrWhiteSpace(templateName))
                    return;

                // The context and transaction share _search.Token, so cancelling it can stop the
                // save midway; the transaction is then never committed.
                await using var db = await _dbContextFactory.CreateDbContextAsync(_search.Token);
                await using var transaction = await db.Database.BeginTransactionAsync(_search.Token);

                try
                {
                    // The document type id comes from a SelectedValue that parses as a positive
                    // long, else from a selected AccDocTypes item with a positive Id, else it
                    // stays 0. For example, SelectedValue "7" gives 7, and a null value with a
                    // selected item of Id 3 gives 3.
                    long accDocTypeId = 0;
                    if (_comboBoxDocState.SelectedValue != null &&
                        long.TryParse(_comboBoxDocState.SelectedValue.ToString(), out long selectedValue) &&
                        selectedValue > 0)
                    {
                        accDocTypeId = selectedValue;
                    }
                    else if (_comboBoxDocState.SelectedItem is Belvivex.Core.Data.Models.AccDocTypes selectedDocType && selectedDocType.Id > 0)
                    {
                        accDocTypeId = selectedDocType.Id;
                    }

                    var template = new AccDocTemplates
                    {
                        CompanyId = Session.Current.CompanyId,
                        BranchId = Session.Current.BranchId,
                        AccDocTypeId = accDocTypeId,
                        Name = templateName.Trim(),
                        Description = templateDescription?.Trim(),
                        IsActive = true,
                        SortIndex = 0,
                        InsertedBy = Session.Current.UserId,
                        InsertServerDateTime = DateTimeHelper.GetServerDateTime(db),
                        UpdateVersion = 1,
                        UniqueId = Guid.NewGuid()
                    };

                    await db.AccDocTemplates.AddAsync(template, _search.Token);
                    // The header is saved first so that template.Id is filled in before the detail
                    // rows use it as their TemplateId.
                    await db.SaveChangesAsync(_search.Token);

                    // Details are renumbered from 1 in the order of their on-screen SortIndex, so
                    // values 2, 5 and 9 become 1, 2 and 3.
                    long sortIndex = 1;
                    foreach (AccDocDetailViewModel item in _allDetails.OrderBy(x => x.SortIndex))
                    {
                        var templateDetail = new AccDocTemplateDetails
                        {
                            TemplateId = template.Id,
                            SortIndex = sortIndex++,
                            ChartOfAccountId = item.ChartOfAccountId,
                            FloatAccountId = item.FloatAccountId,
                            DepartmentAccountId = item.DepartmentAccountId,
                            ProjectAccountId = item.ProjectAccountId,
                            Description = item.Description
                        };

                        await db.AccDocTemplateDetails.AddAsync(templateDetail, _search.Token);
                    }

                    // Both saves run in the same transaction; only this commit makes the header
                    // and its details visible together.
                    await db.SaveChangesAsync(_search.Token);
                    await transaction.CommitAsync(_search.Token);

                    _clickedDetailIdByUser = template.Id;
                    DialogHelper.ShowSuccessAuto($"{ela.jfo.bxQ()}{templateName}{ela.jfo.bxq()}{_allDetails.Count.ToString(ela.jfo.fF())}{ela.jfo.bxR()}", ela.jfo.mj(), 2);
                }
                catch (DbUpdateException ex)
                {
                    // Rollback runs before the shared handler, which receives one constraint rule
                    // and a context string built from the name and the detail count.
                    await transaction.RollbackAsync(_search.Token);

                    DbExceptionHelper.Handle(
                        ex,
                        new DbConstraintRule[]
                        {
                            DbConstraintRuleBuilder.For(
                                ela.jfo.bxr(),
                                ela.jfo.bxS(),
                                ela.jfo.bxs(),
                                null,
                                MessageBoxIcon.Warning)
                        },
                        null,
                        $"{ela.jfo.bxT()}{templateName}{ela.jfo.Bxj()}{_allDetails.Count}"
                    );
                }
                catch (Exception ex)
                {
                    AppLogger.LogError(ex, ela.jfo.bxt());
                    await transaction.RollbackAsync(_search.Token);
                    // Rethrowing sends the error to the outer catch, which shows it to the user.
                    throw;
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, ela.jfo.bxt());

                // The form may have been closed during an await, so no message box is shown for a
                // disposed form.
                if (!IsDisposed)
                {
                    CustomMessageBox.Show($"{ela.jfo.bxU()}{ex.Message}", ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Runs btnSave_Click through ButtonHelper.RunFullLockAsync with _btnSave and returns the
        /// bool that helper yields.
        /// </summary>
        private async Task<bool> btnSave_LockAsync()
        {
            return await ButtonHelper.RunFullLockAsync(_btnSave, () => btnSave_Click());
        }

        /// <summary>
        /// Only New mode changes anything: _label6 is hidden, the type name comes from the cache
        /// with a fallback text, and the date and next AccDocs serial number are filled. This
        /// context is created without a cancellation token.
        /// </summary>
        private async Task LoadDefaultDataAsync()
        {
            if (_currentMode == AppEnums.FormMode.New)
            {
                _label6.Visible = false;
                _textBox1.Text = AccDocTypeCache.Get(AppEnums.SystemDocType.DirectEntry)?.Name ?? ela.jfo.Bnf();
                _maskedTextDate.Text = DateTimeHelper.GetCurrentPersianDate();
                await using var db = await _dbContextFactory.CreateDbContextAsync();
                _tbDocNumCode.Text = await SerialNumberGenerator.GetNextNumberAsync(db, AppEnums.EntityType.AccDocs);
            }
        }
    }
}
