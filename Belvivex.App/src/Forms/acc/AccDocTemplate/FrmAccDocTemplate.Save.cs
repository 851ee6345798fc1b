/*
 * Saves an accounting document template header and its detail rows from the form in one database
 * transaction. SaveAsync validates first, then inserts a new header or updates the stored one
 * found by Id. It then replaces every detail row with the rows in _details, renumbered from 1, and
 * commits. On success it shows a message, sets DialogResult to OK and closes the form; on failure
 * it rolls back, reports the error and clears _template if this call created it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.ViewModels.Acc;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

namespace Belvivex.App.Forms.Acc.AccDocTemplate
{
    public partial class FrmAccDocTemplate : BaseForm
    {
        /// <summary>
        /// Returns true only after the commit; returns false when validation fails or any exception
        /// is caught.
        /// </summary>
        private async Task<bool> SaveAsync()
        {
            if (!await ValidateFormAsync())
            {
                return false;
            }

            await using DBContext dbContext = await _dbContextFactory.CreateDbContextAsync();
            // Header and details share this transaction, so a failure while writing details also
            // undoes the header insert or update.
            await using IDbContextTransaction transaction = await dbContext.Database.BeginTransactionAsync(_cts.Token);
            // Captured before _template is assigned below, so the catch blocks know whether this
            // call created it.
            bool isNewTemplate = _template == null;
            try
            {
                // Uses SelectedValue when it parses to a positive number, otherwise the Id of a
                // selected AccDocTypes item; if neither applies, the type id stays 0.
                long accDocTypeId = 0L;
                if (cmbAccDocType.SelectedValue != null && long.TryParse(cmbAccDocType.SelectedValue.ToString(), out long selectedId) && selectedId > 0L)
                {
                    accDocTypeId = selectedId;
                }
                else
                {
                    if (cmbAccDocType.SelectedItem is AccDocTypes accDocTypes && accDocTypes.Id > 0L)
                    {
                        accDocTypeId = accDocTypes.Id;
                    }
                }

                if (_template == null)
                {
                    _template = new AccDocTemplates
                    {
                        CompanyId = Session.Current.CompanyId,
                        BranchId = Session.Current.BranchId,
                        AccDocTypeId = accDocTypeId,
                        Name = txtName.Text.Trim(),
                        Description = txtDescription.Text?.Trim(),
                        IsActive = chkIsActive.Checked,
                        SortIndex = 0L,
                        InsertedBy = Session.Current.UserId,
                        InsertServerDateTime = DateTimeHelper.GetServerDateTime(dbContext),
                        UpdateVersion = 1,
                        UniqueId = Guid.NewGuid()
                    };
                    await dbContext.AccDocTemplates.AddAsync(_template, _cts.Token);
                    // Saved at once so the new header's Id is available as TemplateId for the
                    // detail rows written below.
                    await dbContext.SaveChangesAsync(_cts.Token);
                }
                else
                {
                    // Reloads the row in this context instead of attaching _template; the new
                    // version is copied back afterwards so the form's copy stays in step.
                    AccDocTemplates existing = await dbContext.AccDocTemplates.FirstOrDefaultAsync(e => e.Id == _template.Id, _cts.Token);
                    if (existing == null)
                    {
                        throw new Exception("Template not found.");
                    }
                    existing.AccDocTypeId = accDocTypeId;
                    existing.Name = txtName.Text.Trim();
                    existing.Description = txtDescription.Text?.Trim();
                    existing.IsActive = chkIsActive.Checked;
                    existing.UpdatedBy = Session.Current.UserId;
                    existing.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(dbContext);
                    // For example, a stored version of 3 becomes 4, and 4 is copied back into
                    // _template.
                    existing.UpdateVersion++;
                    await dbContext.SaveChangesAsync(_cts.Token);
                    _template.UpdateVersion = existing.UpdateVersion;
                }

                // Details are replaced wholesale: every stored row for this template is deleted
                // and re-added from the grid, so no row is updated in place.
                var oldDetails = await dbContext.AccDocTemplateDetails.Where(e => e.TemplateId == _template.Id)
                    .ToListAsync(_cts.Token);
                if (oldDetails.Any())
                {
                    dbContext.AccDocTemplateDetails.RemoveRange(oldDetails);
                }

                // SortIndex is rewritten as 1..n in grid order; grid indexes 5, 2 and 9 become
                // 2→1, 5→2 and 9→3.
                int sortIndex = 1;
                foreach (AccDocTemplateDetailEditViewModel current in _details.OrderBy(i => i.SortIndex))
                {
                    AccDocTemplateDetails accDocTemplateDetails = new AccDocTemplateDetails
                    {
                        TemplateId = _template.Id,
                        SortIndex = sortIndex++,
                        ChartOfAccountId = current.ChartOfAccountId,
                        FloatAccountId = current.FloatAccountId,
                        DepartmentAccountId = current.DepartmentAccountId,
                        ProjectAccountId = current.ProjectAccountId,
                        Description = current.Description
                    };
                    await dbContext.AccDocTemplateDetails.AddAsync(accDocTemplateDetails, _cts.Token);
                }

                // One SaveChanges applies the deletes and inserts together before the commit.
                await dbContext.SaveChangesAsync(_cts.Token);
                await transaction.CommitAsync(_cts.Token);

                // The form may have been disposed during the awaits; the result is then returned
                // without touching the UI.
                if (IsDisposed)
                {
                    return true;
                }

                CustomMessageBox.Show("Saved successfully.", "Save", MessageBoxButtons.OK, MessageBoxIcon.Information, 3000);
                DialogResult = DialogResult.OK;
                if (!IsDisposed)
                {
                    Close();
                }
                return true;
            }
            catch (DbUpdateException ex)
            {
                await transaction.RollbackAsync(_cts.Token);

                // Each rule pairs a database constraint name with a message, a title, an optional
                // control and an icon; the helper receives them with the exception and a
                // diagnostic text.
                DbConstraintRule[] array = new DbConstraintRule[]
                {
                    DbConstraintRuleBuilder.For("UQ__AccDocTe__737584F613762DBA", "اين نام سند حسابداری در تعريف ثابت ديگري وجود دارد", "نام سند حسابداری تکراری است!", txtName, MessageBoxIcon.Warning),
                    DbConstraintRuleBuilder.For("FK__AccDocTem__AccDo__07F6335A", "اين نوع سند حسابداری غير معتبر است", "نوع سند حسابداری نامشخص است!", cmbAccDocType, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For("FK__AccDocTem__ChartO__7C8480AE", "حساب کل در جدول دسترسی حساب انتخاب شده وجود ندارد", "حساب کل نامشخص است!", null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For("FK__AccDocTem__FloatI__7D78A4E7", "حساب معين در جدول دسترسی حساب انتخاب شده وجود ندارد", "حساب معين نامشخص است!", null, MessageBoxIcon.Error)
                };
                // The diagnostic text carries the name, document type id, detail count, form mode
                // and row id.
                string details = $"خطا در ذخیره سازی در جدول {txtName.Text}\r\nنوع سند حسابداری : {_template?.AccDocTypeId ?? 0L}\r\nتعدادش در گرید پائین : {_details.Count}\r\nحالت فرم در هنگام دخیره سازی : {_formMode}\r\nشماره رديف : {_template?.Id}";
                DbExceptionHelper.Handle(ex, array, null, details);
                // Only a template created by this call is cleared, so a retry inserts again; an
                // edited template keeps its reference.
                if (isNewTemplate)
                {
                    _template = null;
                }
                return false;
            }
            catch (Exception ex)
            {
                await transaction.RollbackAsync(_cts.Token);

                AppLogger.LogError(ex, "خطا در ذخیره سازی در جدول " + txtName.Text);
                if (isNewTemplate)
                {
                    _template = null;
                }
                // The error is always logged, but the message box is shown only while the form
                // still exists.
                if (!IsDisposed)
                {
                    CustomMessageBox.Show("Error while saving: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
        }
    }
}
