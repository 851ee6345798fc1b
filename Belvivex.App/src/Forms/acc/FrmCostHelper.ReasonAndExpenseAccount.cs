/*
 * Provides two cost-helper form actions: picking a document reason from the distinct non-empty
 * reasons already stored for the current document type, and choosing an expense account. The
 * chosen account is copied onto the form and onto the first helper row whose AccId is 0. Both
 * actions return early in View mode and catch exceptions, showing them in a message box instead of
 * rethrowing. Account selection opens the selector in one context, then re-reads the chosen
 * account in a fresh context and repeats the selector's filter checks before anything is changed.
 */
using Belvivex.App.Forms.acc.AccountigSelector;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Crm;
using Belvivex.App.Services;
using Belvivex.App.Services.acc;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.acc
{
    public partial class FrmCostHelper : Common.BaseForm
    {
        private async Task ShowExistingDocReasonsAsync()
        {
            if (_formMode == FormMode.View)
                return;

            try
            {
                await using var ctx = await _dbFactory.CreateDbContextAsync();
                {
                    var existingReasons = await ctx.AccHelperDocs
                        .Where(d =>
                            d.AccDocTypeId == _docTypeId &&
                            !string.IsNullOrEmpty(d.DocReason))
                        .Select(d => d.DocReason!)
                        .Distinct()
                        .ToListAsync();

                    ExistingValuePicker.Show(txtDocReason, existingReasons, StringTable.ExistingReasonsTitle());

                    // The form is marked dirty once the picker call returns, without checking
                    // whether txtDocReason actually changed.
                    _isDirty = true;
                }
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show("خطا در دریافت لیست شرح‌های موجود:\n" + ex.Message,
                    StringTable.MessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private async Task<bool> SelectExpenseAccountLevel5Async()
        {
            if (_formMode == FormMode.View)
                return false;

            try
            {
                long accountId;
                await using (var ctx = await _dbFactory.CreateDbContextAsync())
                {
                    // The selector is given levels 2 and 3 and a predicate that keeps only
                    // accounts whose FullPath starts with "100000" and excludes Id 6. The same
                    // rules are checked again below on the reloaded account.
                    using var exAccount = new FrmChartOfAccountSelector(ctx, new List<int> { 2, 3 }, c =>
                    c.FullPath != null && c.FullPath.StartsWith("100000") && c.Id != 6);
                    if (await exAccount.ShowDialogAsync(this) != DialogResult.OK)
                        return false;
                    else
                        accountId = exAccount.SelectedId;
                }



                // A SelectedId of zero after OK is treated as no selection.
                if (accountId == 0)
                {
                    CustomMessageBox.Show(StringTable.NoAccountSelected());
                    return false;
                }
                await using var ctx2 = await _dbFactory.CreateDbContextAsync();
                // The account is reloaded in a new context and matched only if IsActive, so an
                // inactive account produces the not-found message.
                var accOfL5 = await ctx2.ChartOfAccounts.FirstOrDefaultAsync(c => c.Id == accountId && c.IsActive);

                if (accOfL5 == null)
                {
                    CustomMessageBox.Show(StringTable.AccountNotFound());
                    return false;
                }
                // Example: an account at Level 4 fails here, a FullPath starting "200000" fails
                // the next check, and Id 6 fails the last one.
                if (accOfL5.Level != 2 && accOfL5.Level != 3)
                {
                    CustomMessageBox.Show(StringTable.InvalidAccountLevel());

                    return false;
                }
                if (string.IsNullOrEmpty(accOfL5.FullPath) || !accOfL5.FullPath.StartsWith("100000"))
                {
                    CustomMessageBox.Show(StringTable.AccountNotInExpenseBranch());

                    return false;
                }
                if (accOfL5.Id == 6)
                    {
                        CustomMessageBox.Show(StringTable.AccountNotAllowed());

                        return false;
                    }

                {
                    txtExpenseAccountName.Text = accOfL5.Name;
                    txtExpenseAccountCode.Text = accOfL5.Code;

                    _expenseAccountId = accOfL5.Id;

                    // Only the first helper with AccId 0 receives the account; every other row
                    // keeps its existing expense account.
                    var firstHelper = _helpers.FirstOrDefault(r => r.AccId == 0);
                    if (firstHelper != null)
                    {
                        firstHelper.ExpenseAccountId = accOfL5.Id;
                        firstHelper.ExpenseAccountName = accOfL5.Name;
                        firstHelper.ExpenseAccountCode = accOfL5.Code;
                    }

                    lblStatus.Text = StringTable.ExpenseAccountSelected();
                    _isDirty = true;
                    // Returning true tells the caller that the text boxes and _expenseAccountId
                    // were updated.
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including database errors, ends with false, the same result as a
                // cancelled selection.
                CustomMessageBox.Show(
                    StringTable.AccountSelectionError() + ex.Message,
                     StringTable.MessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
