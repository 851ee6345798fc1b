/*
 * Keeps issued checks, meaning CheckPays headers with their CheckPayDetails status history, in
 * step with their accounting documents. Each write runs inside one database transaction on a
 * context the caller passes in. Status rows and header fields are written first, then the
 * accounting document service deletes or creates the matching vouchers, and a failure rolls all of
 * it back. Save and delete report problems in message boxes and return false; encash and return
 * log and rethrow; cancel does either, depending on the failure. The header's CheckPayStatusTypeId
 * follows its newest detail row, so callers must load CheckPayDetails before encash, return or
 * cancel.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services.acc;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Services.chk;

/// <summary>
/// Manages the lifecycle of CheckPays: create, modify, delete,
/// encash, return, cancel-last-operation.
/// </summary>
public class CheckPayService : ICheckPayService
{
    /// <summary>
    /// Only CanModifyCheckPayAsync uses this, to open a short-lived context of its own; every other
    /// public method works on the context the caller supplies.
    /// </summary>
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    private readonly IAccountingDocumentService _accountingDocumentService;
    private readonly IAccDocDetailGenerator _accDocDetailGenerator;

    public CheckPayService(IDbContextFactory<DBContext> dbContextFactory, IAccountingDocumentService accountingDocumentService, IAccDocDetailGenerator accDocDetailGenerator)
    {
        _dbContextFactory = dbContextFactory;
        _accountingDocumentService = accountingDocumentService;
        _accDocDetailGenerator = accDocDetailGenerator;
    }

    /// <summary>
    /// Saves a CheckPay. New records get a registration status; existing records
    /// have their accounting document removed and regenerated.
    /// </summary>
    public async Task<bool> SaveCheckPayAsync(DBContext context, CheckPays checkPay, bool isNew)
    {
        // Validation runs before the transaction opens, so a rejected check touches nothing in the
        // database.
        if (!await ValidateDocumentEligibilityAsync(context, checkPay, isNew, checkPay.DocDate))
            return false;

        // This call sits outside the try block, so if opening the transaction fails the exception
        // reaches the caller instead of a message box.
        await using IDbContextTransaction transaction = await context.Database.BeginTransactionAsync();
        try
        {
            if (isNew)
            {
                // A new check always starts with exactly one status row, Issued, so any details
                // the caller attached are discarded.
                if (checkPay.CheckPayDetails == null)
                    checkPay.CheckPayDetails = new List<CheckPayDetails>();
                else
                    checkPay.CheckPayDetails.Clear();

                // The initial detail copies company, branch, fiscal year and date from the header.
                // When Description is null, the default registration text is used.
                CheckPayDetails newDetails = new()
                {
                    CompanyId = checkPay.CompanyId,
                    BranchId = checkPay.BranchId,
                    FiscalYearId = checkPay.FiscalYearId,
                    CheckPayStatusTypeId = (long)AppEnums.CheckPayStatusEnum.Issued,
                    DocDate = checkPay.DocDate,
                    Description = checkPay.Description ?? ResourceText.DefaultPayStatusRegistration,
                    InsertedBy = Session.Current.UserId,
                    InsertServerDateTime = DateTimeHelper.GetServerDateTime(context)
                };
                checkPay.CheckPayDetails.Add(newDetails);

                // Id is reset to zero so the insert gets a key from the database, even if the
                // object was filled in from an earlier record.
                checkPay.Id = 0;
                // Adding the header also inserts the detail from its navigation collection, and
                // the single SaveChanges writes both.
                context.CheckPays.Add(checkPay);
                await context.SaveChangesAsync();
            }
            else
            {
                // On edit, the old registration voucher for this check id is removed first, so
                // that the call after this branch can create a fresh one from the updated amounts
                // and accounts.
                var (deleteSuccess, deleteMessage) = await _accountingDocumentService.DeleteDocumentAsync(
                    context, 
                    AccDocTypeCache.TryGetId(AppEnums.SystemDocType.CheckPayIssued), 
                    checkPay.Id);

                // The voucher delete runs inside this transaction, so rolling back here keeps the
                // old voucher as it was.
                if (!deleteSuccess)
                {
                    await transaction.RollbackAsync();
                    CustomMessageBox.Show(ResourceText.DeleteAccDocFailedCannotModify + deleteMessage, ResourceText.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // Marking the entry Modified makes SaveChanges issue an update for the header's
                // columns even if the object arrived untracked.
                context.Entry(checkPay).State = EntityState.Modified;
                await context.SaveChangesAsync();
            }

            // Both the new and the edit paths end here: the registration voucher is built from the
            // saved header and its DocDate.
            var (success, accDoc, errorMessage) = await _accountingDocumentService.CreateCheckPayDocumentAsync(context, checkPay, checkPay.DocDate);

            if (!success)
            {
                await transaction.RollbackAsync();
                CustomMessageBox.Show(ResourceText.CreateAccDocFailed + errorMessage, ResourceText.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Commit happens only after the header and the voucher have both succeeded; every
            // earlier return rolls back.
            await transaction.CommitAsync();
            return true;
        }
        catch (Exception ex)
        {
            await transaction.RollbackAsync();

            string errorDetails = ex.Message;
            if (ex.InnerException != null)
            {
                // The resource labels are appended without separators, so the message reads as one
                // run of text.
                errorDetails += ResourceText.InnerException + ex.InnerException.Message;

                if (ex.InnerException is SqlException sqlEx)
                {
                    errorDetails += $"{ResourceText.SqlErrorNumber}{sqlEx.Number}";
                    errorDetails += $"{ResourceText.SqlErrorState}{sqlEx.State}";
                }

                // Only the inner exception is tested here. A DbUpdateException thrown directly as
                // ex adds just its Message, without entity entries.
                if (ex.InnerException is DbUpdateException dbEx)
                {
                    foreach (var entry in dbEx.Entries)
                    {
                        errorDetails += ResourceText.Type + entry.Entity.GetType().Name;
                        errorDetails += $"{ResourceText.State}{entry.State}";
                    }
                }
            }

            CustomMessageBox.Show(ResourceText.CheckPaySaveError + errorDetails, 
                ResourceText.Error, 
                MessageBoxButtons.OK, 
                MessageBoxIcon.Error);
            
            return false;
        }
    }

    /// <summary>
    /// Validates the check's fiscal year, company, branch, counterparty account,
    /// status and document date before saving.
    /// </summary>
    private Task<bool> ValidateDocumentEligibilityAsync(DBContext context, CheckPays checkPay, bool isNew, DateTime docDate)
    {
        // Checks run in this order and stop at the first failure, which shows a warning. An id of
        // zero or a negative id counts as not specified.
        if (checkPay.FiscalYearId <= 0)
        {
            CustomMessageBox.Show(ResourceText.FiscalYearNotSpecifiedCheckPay, ResourceText.OperationFailed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return Task.FromResult(false);
        }
        if (checkPay.CompanyId <= 0)
        {
            CustomMessageBox.Show(ResourceText.CompanyNotSpecifiedCheckPay, ResourceText.OperationFailed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return Task.FromResult(false);
        }
        if (checkPay.BranchId <= 0)
        {
            CustomMessageBox.Show(ResourceText.BranchNotSpecifiedCheckPay, ResourceText.OperationFailed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return Task.FromResult(false);
        }
        if (checkPay.FloatAccountId <= 0)
        {
            CustomMessageBox.Show(ResourceText.BankCounterpartyNotSpecifiedCheckPay, ResourceText.OperationFailed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return Task.FromResult(false);
        }
        // Only a check still in registration status can be modified.
        if (!isNew && checkPay.CheckPayStatusTypeId != (long)AppEnums.CheckPayStatusEnum.Issued)
        {
            CustomMessageBox.Show(ResourceText.CheckPayLockedAfterIssue, ResourceText.OperationFailed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return Task.FromResult(false);
        }
        // The range is inclusive at both ends: a date equal to FiscalYearEndDate passes, one tick
        // later fails. If the end date carries no time of day, a docDate later on that same day
        // compares greater and is rejected.
        if ((docDate < Session.Current!.FiscalYearStartDate) || (docDate > Session.Current!.FiscalYearEndDate))
        {
            // The allowed range is shown to the user in Persian calendar form.
            CustomMessageBox.Show($"{ResourceText.DateOutsideActiveFiscalYear}\n" +
                $"{ResourceText.AllowedDateRange}{DateTimeHelper.ToPersianDate(Session.Current!.FiscalYearStartDate)} {ResourceText.Until} {DateTimeHelper.ToPersianDate(Session.Current!.FiscalYearEndDate)}.",
                ResourceText.InvalidDateOutsideFiscalYear, MessageBoxButtons.OK);

            return Task.FromResult(false);
        }
        return Task.FromResult(true);
    }

    /// <summary>
    /// Physically removes the CheckPays header, details, and related accounting document.
    /// </summary>
    public async Task<bool> DeleteCheckPayAsync(DBContext context, long checkPayId)
    {
        using IDbContextTransaction transaction = await context.Database.BeginTransactionAsync();

        try
        {
            // Details are loaded with the header because both the status test and the row removal
            // below need them.
            CheckPays? entity = await context.CheckPays
                .Include(c => c.CheckPayDetails)
                .FirstOrDefaultAsync(c => c.Id == checkPayId);

            if (entity == null)
            {
                await transaction.RollbackAsync();
                CustomMessageBox.Show(ResourceText.CheckPayNotFoundForDelete, ResourceText.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Any row other than Issued blocks the delete; a check with no detail rows passes this
            // test.
            if (entity.CheckPayDetails.Any(cpd => cpd.CheckPayStatusTypeId != (long)AppEnums.CheckPayStatusEnum.Issued))
            {
                await transaction.RollbackAsync();
                CustomMessageBox.Show(ResourceText.CheckPayStatusChangedUpdateList, ResourceText.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            (bool success, string message) = await _accountingDocumentService.DeleteDocumentAsync(
                context,
                AccDocTypeCache.TryGetId(AppEnums.SystemDocType.CheckPayIssued),
                checkPayId);

            // A voucher delete that fails leaves the transaction open, so it is rolled back here
            // before returning.
            if (!success)
            {
                await transaction.RollbackAsync();
                CustomMessageBox.Show(ResourceText.DeleteAccDocFailed + message, ResourceText.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Detail rows are saved away before the header so that no row still points at a
            // deleted CheckPays record.
            context.CheckPayDetails.RemoveRange(entity.CheckPayDetails);
            await context.SaveChangesAsync();

            context.CheckPays.Remove(entity);
            await context.SaveChangesAsync();

            await transaction.CommitAsync();

            return true;
        }
        catch (DbUpdateException ex)
        {
            // Database update failures get the database error title; all other exceptions fall to
            // the general handler below.
            await transaction.RollbackAsync();
            CustomMessageBox.Show(ResourceText.DeleteCheckPayFailed + ex.Message, ResourceText.DatabaseError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
        catch (Exception ex)
        {
            await transaction.RollbackAsync();
            CustomMessageBox.Show(ResourceText.UnexpectedDeleteError + ex.Message, ResourceText.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
    }

    /// <summary>
    /// Checks whether the last status allows modification / deletion.
    /// </summary>
    public async Task<bool> CanModifyCheckPayAsync(long checkPayId)
    {
        // This method opens and disposes its own context, so it sees the committed header status
        // rather than any unsaved changes in a caller's context.
        await using var dbContext = await _dbContextFactory.CreateDbContextAsync();
        var entity = await dbContext.CheckPays.FirstOrDefaultAsync(c => c.Id == checkPayId);

        if (entity == null)
        {
            CustomMessageBox.Show(string.Format(ResourceText.CheckPayNotFoundForValidation, checkPayId), ResourceText.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        // Only the header status is consulted here, unlike DeleteCheckPayAsync, which inspects
        // every detail row.
        var status = (AppEnums.CheckPayStatusEnum)entity.CheckPayStatusTypeId;
        if (status != AppEnums.CheckPayStatusEnum.Issued)
        {
            string statusName = AppEnumHelper.GetName(status);

            // The amount is formatted with N0, which gives group separators and no decimals,
            // followed by the configured currency name.
            CustomMessageBox.Show($"{ResourceText.CheckSerialLabel}{entity.SerialNumber ?? ResourceText.NotProvided} {ResourceText.HasAmountLabel}{entity.Amount.ToString("N0")} {AppSettingsHolder.GetCurrencyName()} {ResourceText.CurrentStatusIs}{statusName} {ResourceText.OperationNotPermitted}",
                ResourceText.CheckPayOperationRestricted, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Encashes a check — adds an encash status and creates the passed-check accounting document.
    /// </summary>
    public async Task<bool> EncashCheckAsync(DBContext context, CheckPays checkPay, long bankFloatAccountId, string? description, DateTime encashDate)
    {
        using IDbContextTransaction transaction = await context.Database.BeginTransactionAsync();

        try
        {
            // These guards read the in-memory detail collection, so it must be loaded; a null
            // collection makes Any throw, and the catch then rolls back and rethrows. Encash does
            // not look for a Returned row.
            if (!checkPay.CheckPayDetails.Any(cpd => cpd.CheckPayStatusTypeId == (long)AppEnums.CheckPayStatusEnum.Issued))
                throw new Exception(ResourceText.CheckPayNoRegistrationStatus);
            
            if (checkPay.CheckPayDetails.Any(c => c.CheckPayStatusTypeId == (long)AppEnums.CheckPayStatusEnum.Passed))
                throw new Exception(ResourceText.CheckPayAlreadyEncashed);

            // The Passed row records the bank float account that the check cleared through.
            CheckPayDetails newCheckPayDetails = new()
            {
                CompanyId = checkPay.CompanyId,
                BranchId = checkPay.BranchId,
                FiscalYearId = checkPay.FiscalYearId,
                DocDate = encashDate,
                Description = description ?? string.Format(ResourceText.CheckPayEncashedSerialFormat, checkPay.CheckPage?.PageSerialNo),
                CheckPayId = checkPay.Id,
                CheckPayStatusTypeId = (long)AppEnums.CheckPayStatusEnum.Passed,
                FloatAccountId = bankFloatAccountId,
                InsertedBy = Session.Current.UserId,
                InsertServerDateTime = DateTimeHelper.GetServerDateTime(context)
            };
            context.CheckPayDetails.Add(newCheckPayDetails);
            // The detail row is saved here; the header changes below are written by the later
            // SaveChanges, after the voucher is created.
            await context.SaveChangesAsync();

            checkPay.CheckPayStatusTypeId = (long)AppEnums.CheckPayStatusEnum.Passed;
            checkPay.UpdatedBy = Session.Current.UserId;
            checkPay.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
            // UpdateVersion rises by one on each status change.
            checkPay.UpdateVersion++;

            (bool success, AccDocs? accDoc, string errorMessage) = await _accountingDocumentService.CreateCheckPayPassedDocumentAsync(context, checkPay, bankFloatAccountId, encashDate);
            if (!success)
                throw new Exception(ResourceText.CreateAccDocFailed + errorMessage);
            await context.SaveChangesAsync();
            await transaction.CommitAsync();

            return true;
        }
        catch (Exception ex)
        {
            // Errors are logged and rethrown, so callers must catch them; no message box is shown
            // from this method.
            await transaction.RollbackAsync();
            AppLogger.LogError(ex);
            throw;
        }
    }

    /// <summary>
    /// Returns a check — changes the status to "Returned".
    /// </summary>
    public async Task<bool> ReturnCheckAsync(DBContext context, CheckPays checkPay, string? returnReason, DateTime returnDate)
    {
        using IDbContextTransaction transaction = await context.Database.BeginTransactionAsync();

        try
        {
            // A check must have its Issued row and must be neither returned nor encashed. Example:
            // details Issued and Passed fail at the third test.
            if (!checkPay.CheckPayDetails.Any(cpd => cpd.CheckPayStatusTypeId == (long)AppEnums.CheckPayStatusEnum.Issued))
                throw new Exception(ResourceText.CheckPayNoRegistrationStatus);
            if (checkPay.CheckPayDetails.Any(c => c.CheckPayStatusTypeId == (long)AppEnums.CheckPayStatusEnum.Returned))
                throw new Exception(ResourceText.CheckPayAlreadyReturned);
            if (checkPay.CheckPayDetails.Any(c => c.CheckPayStatusTypeId == (long)AppEnums.CheckPayStatusEnum.Passed))
                throw new Exception(ResourceText.CheckPayCannotReturnEncashed);

            // Unlike the Passed row, the Returned row sets no FloatAccountId.
            CheckPayDetails newCheckPayDetails = new()
            {
                CompanyId = checkPay.CompanyId,
                BranchId = checkPay.BranchId,
                FiscalYearId = checkPay.FiscalYearId,
                DocDate = returnDate,
                Description = returnReason ?? string.Format(ResourceText.CheckPayReturnedSerialFormat, checkPay.CheckPage?.PageSerialNo),
                CheckPayId = checkPay.Id,
                CheckPayStatusTypeId = (long)AppEnums.CheckPayStatusEnum.Returned,
                InsertedBy = Session.Current.UserId,
                InsertServerDateTime = DateTimeHelper.GetServerDateTime(context)
            };
            context.CheckPayDetails.Add(newCheckPayDetails);
            await context.SaveChangesAsync();

            checkPay.CheckPayStatusTypeId = (long)AppEnums.CheckPayStatusEnum.Returned;
            checkPay.UpdatedBy = Session.Current.UserId;
            checkPay.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
            checkPay.UpdateVersion++;

            (bool success, AccDocs? accDoc, string errorMessage) = await _accountingDocumentService.CreateCheckPayReturnedDocumentAsync(context, checkPay, returnDate);
            if (!success)
                throw new Exception(ResourceText.CreateAccDocFailed + errorMessage);
            await context.SaveChangesAsync();

            await transaction.CommitAsync();

            return true;
        }
        catch (Exception ex)
        {
            await transaction.RollbackAsync();
            AppLogger.LogError(ex);
            throw;
        }
    }

    /// <summary>
    /// Reverses the last status change of a check and recreates its registration document.
    /// </summary>
    public async Task<bool> CancelCheckPayLastOperationAsync(DBContext context, CheckPays checkPay)
    {
        await using IDbContextTransaction transaction = await context.Database.BeginTransactionAsync();

        try
        {
            // The last operation is taken from the header status, which the encash and return
            // methods set.
            var lastStatus = (AppEnums.CheckPayStatusEnum)checkPay.CheckPayStatusTypeId;

            // The first status has nothing before it to fall back to, so only later operations can
            // be cancelled.
            if (lastStatus == AppEnums.CheckPayStatusEnum.Issued)
            {
                await transaction.RollbackAsync();
                CustomMessageBox.Show(ResourceText.CannotCancelRegistration, ResourceText.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // If a status repeats, the row with the highest Id is treated as the newest.
            var lastDetails = checkPay.CheckPayDetails
                .Where(c => c.CheckPayStatusTypeId == (long)lastStatus)
                .OrderByDescending(c => c.Id)
                .FirstOrDefault();

            // The check's BankPaymentCheck voucher and the cancelled operation's own (passed or
            // returned) voucher are deleted by check id before the detail row is dropped. If a
            // delete fails, all stay as they were.
            var (success, message) = await _accountingDocumentService.DeleteDocumentAsync(
                context,
                AccDocTypeCache.TryGetId(AppEnums.SystemDocType.CheckPayIssued),
                checkPay.Id);
            // The second delete runs only if the first succeeded; the voucher type follows the
            // status: Passed picks the passed type, any other status the returned type.
            if (success)
                (success, message) = await _accountingDocumentService.DeleteDocumentAsync(context,
                    AccDocTypeCache.TryGetId(lastStatus == AppEnums.CheckPayStatusEnum.Passed ? AppEnums.SystemDocType.CheckPayPassed : AppEnums.SystemDocType.CheckPayReturned), checkPay.Id);

            // The removal stays pending until the SaveChanges below, which also writes the header
            // changes.
            if (success)
                context.CheckPayDetails.Remove(lastDetails!);
            else
            {
                await transaction.RollbackAsync();
                CustomMessageBox.Show(ResourceText.DeleteAccDocFailed + message, ResourceText.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // The header mirrors the newest remaining detail, as EncashCheckAsync keeps it.
            checkPay.CheckPayStatusTypeId = checkPay.CheckPayDetails.Where(c => c != lastDetails).OrderByDescending(c => c.Id).First().CheckPayStatusTypeId;
            checkPay.UpdatedBy = Session.Current.UserId;
            checkPay.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
            checkPay.UpdateVersion++;
            await context.SaveChangesAsync();

            (success, AccDocs? accDoc, var errorMessage) = await _accountingDocumentService.CreateCheckPayDocumentAsync(context, checkPay, checkPay.DocDate);

            if (!success)
            {
                await transaction.RollbackAsync();
                CustomMessageBox.Show(ResourceText.CreateAccDocFailed + errorMessage, ResourceText.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            await transaction.CommitAsync();

            return true;
        }
        catch (Exception ex)
        {
            // Exceptions are logged and rethrown after rollback, while the expected failures above
            // return false with a warning.
            await transaction.RollbackAsync();
            AppLogger.LogError(ex);
            throw;
        }
    }
}
