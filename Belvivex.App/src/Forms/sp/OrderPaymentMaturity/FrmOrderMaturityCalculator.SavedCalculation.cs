/*
 * Reloads a stored maturity calculation into the form and saves the form's calculation back in one
 * database transaction. Saving inserts or updates depending on isAddMode, then writes the maturity
 * details, and commits only after all writes succeed. Settling the order runs several checks
 * first: no save already in progress, at least one detail row, and a signature chosen. Only then
 * does it hand the save to the button helper. A successful save closes the form with an OK result.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.sp.OrderPaymentMaturity;

public partial class FrmOrderMaturityCalculator : BaseForm
{
    #region Instance Methods - CALCULATOR

    /// <summary>
    /// The record is found by the Id of originalOrderMaturityCalculation in a fresh context. If no
    /// row matches, the form is left unchanged.
    /// </summary>
    private async Task ReloadSavedCalculationAsync()
    {
        using (Core.Data.DBContext dbContext = dbServices.CreateDbContext())
        {
            OrderMaturityCalculations orderMaturityCalculations = await dbContext.OrderMaturityCalculations
                .FirstOrDefaultAsync(o => o.Id == originalOrderMaturityCalculation.Id);
            if (orderMaturityCalculations != null)
            {
                await LoadCalculationDetailsAsync(orderMaturityCalculations);
                orderUsedCustomerBalance = orderMaturityCalculations.UsedCustomerBalance;
                orderMaturityEffectiveFromDate = orderMaturityCalculations.EffectiveFromDate;
                lastOrderMaturityDate = orderMaturityCalculations.LastInvoiceDate;
                // The flag is true only when the balance held before reloading differs from the
                // saved one. For example, an old balance of -50 against a saved -50 gives false.
                isUsedCustomerBalanceComboSelected = oldUsedCustomerBalance != orderMaturityCalculations.UsedCustomerBalance;

                BindCalculationToControls(orderMaturityCalculations);

                // The open context is passed in, so the summary is refreshed before the using
                // block disposes it.
                RefreshSummary(dbContext);
            }
        }
    }

    /// <summary>
    /// Returns true only after the commit succeeds. Every failure path rolls back and ends with
    /// false.
    /// </summary>
    private async Task<bool> SaveCalculationAsync()
    {
        await using (Core.Data.DBContext dbContext = dbServices.CreateDbContext())
        {
            // The insert or update, the detail rows and SaveChanges share this transaction, so
            // they are committed together or not at all.
            await using Microsoft.EntityFrameworkCore.Storage.IDbContextTransaction transaction = await dbContext.Database.BeginTransactionAsync();
            try
            {
                if (isAddMode)
                    await InsertCalculationAsync(dbContext);
                else
                    await UpdateCalculationAsync(dbContext);
                await SaveMaturityDetailsAsync(dbContext);
                // SaveChanges runs before the commit so its writes fall inside the transaction.
                await dbContext.SaveChangesAsync();
                await transaction.CommitAsync();
                CustomMessageBox.Show(isAddMode ? Resources.p_Create_New_Success : Resources.p_Update_New_Success, Resources.Success);
                DialogResult = DialogResult.OK;
                Close();
                return true;
            }
            catch (DbUpdateException dbEx)
            {
                await transaction.RollbackAsync();
                // Passes the error, a list of constraint rules and a context string to the helper.
                // Each rule pairs a constraint resource with a title, a message and an error icon.
                // The context string holds the record ids, the mode and the collected-amount and
                // bounce-charge texts.
                DbExceptionHelper.Handle(
                    dbEx,
                    new DbConstraintRule[]
                    {
                        DbConstraintRuleBuilder.For(Resources.p_uix_payAction_Id, Resources.p_uix_payAction_Title, Resources.DuplicateOrderDupErrorMessage, null, MessageBoxIcon.Error),
                        DbConstraintRuleBuilder.For(Resources.p_uix_sequenceAction_Id, Resources.p_uix_sequenceAction_SequancIssue_Title, Resources.p_uix_sequenceAction_SequancIssue_Message, null, MessageBoxIcon.Error),
                        DbConstraintRuleBuilder.For(Resources.p_uix_locationCode_Id, Resources.Location_CodeBlank, Resources.Location_CodeTooLong, null, MessageBoxIcon.Error),
                        DbConstraintRuleBuilder.For(Resources.p_uix_locationArabic_Id, Resources.Location_MissingArabic, Resources.Location_MissingArabic_Message, null, MessageBoxIcon.Error),
                        DbConstraintRuleBuilder.For(Resources.p_uix_locationEnglish_Id, Resources.Location_MissingEnglish, Resources.Location_MissingArabic, null, MessageBoxIcon.Error),
                        DbConstraintRuleBuilder.For(Resources.p_uix_taskGuid_Id, Resources.Task_GUID_Missing, Resources.Location_MissingArabic, null, MessageBoxIcon.Error),
                    },
                    null,
                    $"{Resources.p_OromcalId}{orderMaturityCalculationRecord.Id}{Resources.LogSeparator}{Resources.p_OromcalIsAdd}{isAddMode}"
                    + $"{Resources.PrimaryKeyIsAdd}{originalOrderMaturityCalculation?.Id}{Resources.LogSeparator}"
                    + $"{Resources.p_OromcaltxtCollectedAmount}{txtCollectedAmount.Text}"
                    + $"{Resources.p_OromcaltxtBounceCharge}{txtBounceCharge.Text}");
            }
            catch (Exception ex)
            {
                // Any other exception is logged with the record id and mode, and its message is
                // shown to the user.
                await transaction.RollbackAsync();
                AppLogger.LogError(ex, $"{Resources.p_OromcalId}{orderMaturityCalculationRecord.Id}{Resources.p_OromcalIsAdd1}{isAddMode}");
                CustomMessageBox.Show($"{Resources.HeaderSaveFailure}{ex.Message}", Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        // Reached after a DbUpdateException is handled, since that catch block does not return.
        return false;
    }

    #endregion
    #region Event Handlers

    private async Task MarkOrderAsSettledAsync()
    {
        // A save already in progress makes repeated requests return without doing anything.
        if (isSaving)
            return;

        if (!maturityDetails.Any())
        {
            CustomMessageBox.Show(Resources.SaveableCheck_NoRecord, Resources.p_General_Warning);
            return;
        }

        // Pending edits are applied before the signature check and the save, so the save sees
        // them.
        ApplyPendingEdits();

        // An empty signature, or one still set to the Select placeholder, counts as missing.
        if (string.IsNullOrEmpty(txtUserSignature.Text) || txtUserSignature.Text == Resources.Select)
        {
            CustomMessageBox.Show(Resources.txtUserSignature_RequiredFieldEmpty, Properties.Resources.Error);
            return;
        }

        // The save's boolean result is not used here.
        await ButtonHelper.RunFullLockAsync(btnMarkOrderAsSettled, SaveCalculationAsync);
    }

    #endregion
}
