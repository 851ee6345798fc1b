/*
 * Manages received cheques: it proposes the next document number, validates and saves them,
 * deletes them, and steps their status back. It keeps each cheque in step with its accounting
 * document through IAccountingDocumentService. Every public operation opens its own DBContext from
 * the factory, except SaveCheckRecAsync when the caller passes in a context to share. Saves and
 * deletes first remove the accounting document tied to the cheque by document type and cheque id,
 * then change the cheque and its detail rows, and on save create a fresh document, all under one
 * transaction so that a failed step rolls the others back. The two ValidateCheckFor methods report
 * whether the cheque is still in the Received status and whether invoice settlements reference it.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Lang;
using Belvivex.App.Services.acc;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using static Belvivex.Core.Constants.AppEnums;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

namespace Belvivex.App.Services.chk;

public class CheckRecService : ICheckRecService
{
    /// <summary>
    /// Methods create and dispose a short-lived context from this factory on each call, so the
    /// service keeps no context between calls unless SaveCheckRecAsync is handed one.
    /// </summary>
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    /// <summary>
    /// Creates and deletes the accounting documents that are linked to a cheque by document type id
    /// and cheque id.
    /// </summary>
    private readonly IAccountingDocumentService _accountingDocumentService;

    public CheckRecService(IDbContextFactory<DBContext> dbContextFactory, IAccountingDocumentService accountingDocumentService)
    {
        _dbContextFactory = dbContextFactory;
        _accountingDocumentService = accountingDocumentService;
    }

    /// <summary>
    /// Only GetLastCheckRecRow fills this value, and the save path neither reads it nor assigns
    /// DocNo from it.
    /// </summary>
    public string CheckRecNo { get; private set; } = string.Empty;

    /// <summary>
    /// The next number is one more than the largest numeric DocNo of the session's company, branch and
    /// fiscal year (1 for the first cheque).
    /// </summary>
    public void GetLastCheckRecRow()
    {
        using var context = _dbContextFactory.CreateDbContext();
        // Every DocNo of the session's company, branch and fiscal year is loaded into memory,
        // because the text values have to be parsed in C# before the maximum can be found.
        var docNos = context.CheckRecs.AsNoTracking()
            .Where(c => c.CompanyId == Session.Current.CompanyId && c.BranchId == Session.Current.BranchId && c.FiscalYearId == Session.Current.FiscalYearId)
            .Select(c => c.DocNo)
            .ToList();
        // A DocNo that does not parse counts as 0. For example, DocNos "7", "12" and "A3" become
        // 7, 12 and 0, so the maximum is 12 and the result is "13". An empty list falls back
        // through DefaultIfEmpty to 0, which gives "1".
        CheckRecNo = (docNos.Select(d => long.TryParse(d, out var n) ? n : 0).DefaultIfEmpty(0).Max() + 1).ToString();
    }

    /// <summary>
    /// Returns the saved cheque id on success and 0 with a message on failure. When externalContext
    /// is given, this method starts no transaction, does not dispose the context, and in edit mode
    /// leaves the changes unsaved, so the caller must save and commit.
    /// </summary>
    public async Task<(bool Success, long CheckRecId, string ErrorMessage)> SaveCheckRecAsync(CheckRecs checkRec, bool isEditMode = false, DBContext? externalContext = null)
    {
        // Validation runs before any context or transaction is opened, so an invalid cheque costs
        // at most the duplicate-serial lookup.
        var validationResult = await ValidateCheckRecAsync(checkRec, isEditMode);
        if (!validationResult.IsValid)
        {
            return (false, 0, validationResult.ErrorMessage);
        }

        var useExternalContext = externalContext != null;
        var context = externalContext ?? await _dbContextFactory.CreateDbContextAsync();
        IDbContextTransaction? transaction = null;

        // A transaction is started only on a context this method owns. A caller's context is left
        // to the caller's own transaction.
        if (externalContext == null)
        {
            transaction = await context.Database.BeginTransactionAsync();
        }

        try
        {
            if (isEditMode)
            {
                // The details are included so that the old rows are tracked and can be removed
                // below.
                var existingCheckRec = await context.CheckRecs
                    .Include(cr => cr.CheckRecDetails)
                    .FirstOrDefaultAsync(cr => cr.Id == checkRec.Id);

                if (existingCheckRec == null)
                {
                    return (false, 0, AppLang.CheckNotFound);
                }

                // The old accounting document is deleted before the cheque changes, so that the
                // document rebuilt below is the only one left for this cheque and doc type.
                var deleteResult = await _accountingDocumentService.DeleteDocumentAsync(context, AccDocTypeCache.TryGetId(SystemDocType.CheckRecReceived), checkRec.Id);
                if (!deleteResult.Success)
                {
                    if (!useExternalContext && transaction != null)
                        await transaction.RollbackAsync();
                    return (false, 0, $"{AppLang.ErrorInDeletingCheck}{deleteResult.ErrorMessage}");
                }

                // SetValues copies only scalar properties onto the tracked entity. The detail
                // collection is replaced by hand in the next steps.
                context.Entry(existingCheckRec).CurrentValues.SetValues(checkRec);

                if (existingCheckRec.CheckRecDetails != null)
                {
                    context.CheckRecDetails.RemoveRange(existingCheckRec.CheckRecDetails);
                }

                if (checkRec.CheckRecDetails != null && checkRec.CheckRecDetails.Any())
                {
                    foreach (var detail in checkRec.CheckRecDetails)
                    {
                        // The Id is reset to 0 so that each incoming detail is inserted as a new
                        // row instead of clashing with the rows just removed.
                        detail.Id = 0;
                        detail.CheckRecId = existingCheckRec.Id;
                        context.CheckRecDetails.Add(detail);
                    }
                }

                // The document is built from existingCheckRec, which now carries the edited values
                // and the new details.
                var createDocResult = await _accountingDocumentService.CreateCheckRecDocumentAsync(context, existingCheckRec);
                if (!createDocResult.Success)
                {
                    if (!useExternalContext && transaction != null)
                        await transaction.RollbackAsync();
                    return (false, 0, $"{AppLang.ErrorInRegisteringAccountingDocument}{createDocResult.ErrorMessage}");
                }

                checkRec.Id = existingCheckRec.Id;
            }
            else
            {
                await context.CheckRecs.AddAsync(checkRec);
                // This save runs before the document is created so that the database assigns
                // checkRec.Id, which the accounting document refers to.
                await context.SaveChangesAsync();

                var createDocResult = await _accountingDocumentService.CreateCheckRecDocumentAsync(context, checkRec);
                if (!createDocResult.Success)
                {
                    if (!useExternalContext && transaction != null)
                        await transaction.RollbackAsync();
                    return (false, 0, $"{AppLang.ErrorInRegisteringAccountingDocument}{createDocResult.ErrorMessage}");
                }
            }

            // Pending edits are saved and committed only on an owned context. With a caller's
            // context they stay pending until the caller saves.
            if (!useExternalContext && transaction != null)
            {
                await context.SaveChangesAsync();
                await transaction.CommitAsync();
            }

            return (true, checkRec.Id, string.Empty);
        }
        catch (Exception ex)
        {
            if (!useExternalContext && transaction != null)
                await transaction.RollbackAsync();
            return (false, 0, $"{AppLang.ErrorInSave}{ex.Message}");
        }
        finally
        {
            // Only a context created here is disposed. A caller's context stays open for the
            // caller.
            if (!useExternalContext)
            {
                await context.DisposeAsync();
            }
        }
    }

    /// <summary>
    /// Runs the checks in order and returns the first failure. Serial number and amount are checked
    /// before the database lookup, so a blank serial never queries.
    /// </summary>
    private async Task<(bool IsValid, string ErrorMessage)> ValidateCheckRecAsync(CheckRecs checkRec, bool isEditMode = false)
    {
        if (checkRec.Amount <= 0)
        {
            return (false, AppLang.CheckAmountShouldBeMoreThanZero);
        }

        if (string.IsNullOrWhiteSpace(checkRec.SerialNumber))
        {
            return (false, AppLang.CheckSerialNumberCanNotBeEmpty);
        }

        if (checkRec.SerialNumber.Length < 3)
        {
            return (false, AppLang.CheckSerialNumberLessThanThreeCharacters);
        }

        // Duplicates are matched on serial number and bank name alone, with no company, branch or
        // fiscal-year filter. The check is skipped in edit mode, so the cheque does not match
        // itself.
        if (!isEditMode)
        {
            await using var checkContext = await _dbContextFactory.CreateDbContextAsync();
            var checkExists = await checkContext.CheckRecs
                .AnyAsync(c => c.SerialNumber == checkRec.SerialNumber
                            && c.BankName == checkRec.BankName);

            if (checkExists)
            {
                return (false, AppLang.CheckSerialNumberExists);
            }
        }

        // A document date in the future is rejected. The due date only has to be set and may lie
        // on either side of today.
        if (checkRec.DocDate == default || checkRec.DocDate > DateTime.Now)
        {
            return (false, AppLang.CheckDateIsNotValid);
        }

        if (checkRec.DueDate == default)
        {
            return (false, AppLang.CheckDueDateIsNotValid);
        }

        if (checkRec.FloatAccountId <= 0)
        {
            return (false, AppLang.CheckFloatAccountShouldBeSelected);
        }

        if (string.IsNullOrWhiteSpace(checkRec.BankName))
        {
            return (false, AppLang.CheckBankNameShouldNotBeEmpty);
        }

        if (string.IsNullOrWhiteSpace(checkRec.BankAccountNumber))
        {
            return (false, AppLang.CheckAccountNumberShouldNotBeEmpty);
        }

        if (checkRec.CheckTypeId <= 0)
        {
            return (false, AppLang.PlsSelectCheckType);
        }

        if (checkRec.CheckFormatId <= 0)
        {
            return (false, AppLang.PlsSelectCheckFormat);
        }

        if (!string.IsNullOrWhiteSpace(checkRec.SayyadiId))
        {
            // Only digits are kept, so "1234-5678-9012-3456" gives 16 digits and passes, while a
            // value with no digits at all gives length 0 and also passes.
            var sayyadiDigits = new string(checkRec.SayyadiId.Where(char.IsDigit).ToArray());
            if (sayyadiDigits.Length != 16 && sayyadiDigits.Length != 0)
            {
                return (false, AppLang.SayyadiIdLengthMustBe16);
            }
        }

        // Both fiscal-year bounds are inclusive. The message shows them converted by
        // DateTimeHelper.ToPersianDate.
        if (checkRec.DocDate < Session.Current.FiscalYearStartDate ||
            checkRec.DocDate > Session.Current.FiscalYearEndDate)
        {
            var errorMessage = $"{AppLang.OutOfFiscalYear}" +
                               $" {DateTimeHelper.ToPersianDate(Session.Current.FiscalYearStartDate)}" +
                               $" {AppLang.To}" +
                               $" {DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate)}" +
                               $" {AppLang.Time2}";
            return (false, errorMessage);
        }

        // In edit mode an Id is required so that the save can find the stored cheque.
        if (isEditMode && checkRec.Id <= 0)
        {
            return (false, AppLang.IdForUpdateNotSent);
        }

        return (true, string.Empty);
    }

    public async Task<(bool Success, string ErrorMessage)> DeleteCheckRecAsync(long checkRecId)
    {
        await using var context = await _dbContextFactory.CreateDbContextAsync();
        await using var transaction = await context.Database.BeginTransactionAsync();
        try
        {
            // Validation opens its own context, so its status and settlement reads happen outside
            // this transaction.
            var validationResult = await ValidateCheckForDeleteAsync(checkRecId);
            if (!validationResult.CanDelete)
            {
                return (false, validationResult.ErrorMessage);
            }

            var checkRec = await context.CheckRecs
                .Include(c => c.CheckRecDetails)
                .FirstOrDefaultAsync(c => c.Id == checkRecId);
            if (checkRec == null)
            {
                return (false, AppLang.CheckDoesNotExists);
            }

            // The accounting document goes first. If deleting it fails, the transaction is rolled
            // back before any cheque row has been touched.
            var deleteAccDocResult = await _accountingDocumentService.DeleteDocumentAsync(context, AccDocTypeCache.TryGetId(SystemDocType.CheckRecReceived), checkRecId);
            if (!deleteAccDocResult.Success)
            {
                await transaction.RollbackAsync();
                return (false, $"{AppLang.ErrorInDeletingAccountingDocument}{deleteAccDocResult.ErrorMessage}");
            }

            // Details are removed and saved before the header row, so no detail is left pointing
            // at a deleted cheque.
            var details = await context.CheckRecDetails
                .Where(rcd => rcd.CheckRecId == checkRecId)
                .ToListAsync();

            if (details.Any())
            {
                context.CheckRecDetails.RemoveRange(details);
                await context.SaveChangesAsync();
            }

            context.CheckRecs.Remove(checkRec);
            await context.SaveChangesAsync();

            await transaction.CommitAsync();
            return (true, string.Empty);
        }
        catch (DbUpdateException ex)
        {
            await transaction.RollbackAsync();
            var innerMessage = ex.InnerException?.Message ?? ex.Message;
            return (false, $"{AppLang.ErrorInDeletingCheck}{innerMessage}");
        }
        catch (Exception ex)
        {
            await transaction.RollbackAsync();
            return (false, $"{AppLang.ErrorInDeletingCheck}{ex.Message}");
        }
    }

    /// <summary>
    /// Returns true on success. Every failure, including a missing cheque or one with nothing to
    /// undo, is thrown as an exception whose message begins with the cancel-error prefix.
    /// </summary>
    public async Task<bool> CancelLastOperationAsync(long checkId)
    {
        await using var context = await _dbContextFactory.CreateDbContextAsync();
        await using var transaction = await context.Database.BeginTransactionAsync();
        try
        {
            var check = await context.CheckRecs
                .Include(cr => cr.CheckRecDetails)
                .FirstOrDefaultAsync(cr => cr.Id == checkId);

            if (check == null)
                throw new Exception(AppLang.CheckNotFound);

            // A cheque in the Received status has no later operation to undo.
            if (check.CheckRecStatusTypeId == (long)CheckRecStatusEnum.Received)
                throw new Exception(AppLang.NoOperationToCancel);

            var currentStatusId = check.CheckRecStatusTypeId;
            // A result of 0 means the status has no mapped document type, so no accounting
            // document is deleted for it.
            var docTypeId = GetStatusTypeId(currentStatusId);
            if (docTypeId > 0)
            {
                var deleteResult = await _accountingDocumentService.DeleteDocumentAsync(context, docTypeId, check.Id);
                if (!deleteResult.Success)
                {
                    await transaction.RollbackAsync();
                    throw new Exception($"{AppLang.ErrorInDeletingAccountingDocument}{deleteResult.ErrorMessage}");
                }
            }

            // The last loaded detail with the current status is taken as the operation being
            // undone. If none is found, only the status and audit fields change.
            var lastDetail = check.CheckRecDetails
                .LastOrDefault(crd => crd.CheckRecStatusTypeId == currentStatusId);

            if (lastDetail != null)
                context.CheckRecDetails.Remove(lastDetail);

            // The previous status comes from GetStatusId. The update fields and UpdateVersion
            // record the change.
            check.CheckRecStatusTypeId = GetStatusId(currentStatusId);
            check.UpdatedBy = Session.Current.UserId;
            check.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
            check.UpdateVersion++;

            await context.SaveChangesAsync();
            await transaction.CommitAsync();

            return true;
        }
        catch (Exception ex)
        {
            await transaction.RollbackAsync();
            throw new Exception($"{AppLang.ErrorInCancelingLastOperation}{ex.Message}");
        }
    }

    /// <summary>
    /// Maps a cheque status to the accounting document type that its operation created, and returns
    /// 0 for any status not listed.
    /// </summary>
    private long GetStatusTypeId(long statusId)
    {
        return statusId switch
        {
            (long)CheckRecStatusEnum.ManualReturned => AccDocTypeCache.TryGetId(SystemDocType.CheckRecManualReturned),
            (long)CheckRecStatusEnum.ManualCollected => AccDocTypeCache.TryGetId(SystemDocType.CheckRecManualCollected),
            (long)CheckRecStatusEnum.Spent => AccDocTypeCache.TryGetId(SystemDocType.CheckRecSpend),
            (long)CheckRecStatusEnum.BankCollected => AccDocTypeCache.TryGetId(SystemDocType.CheckRecBankCollected),
            (long)CheckRecStatusEnum.BankReturned => AccDocTypeCache.TryGetId(SystemDocType.CheckRecBankReturned),
            (long)CheckRecStatusEnum.BankDeposited => AccDocTypeCache.TryGetId(SystemDocType.CheckRecBankDeposited),
            (long)CheckRecStatusEnum.SpentReturned => AccDocTypeCache.TryGetId(SystemDocType.CheckRecSpentReturned),
            _ => 0
        };
    }

    /// <summary>
    /// Maps a status to the status id it reverts to. Any status not listed reverts to 1.
    /// </summary>
    private long GetStatusId(long statusId)
    {
        return statusId switch
        {
            (long)CheckRecStatusEnum.ManualReturned => 1,
            (long)CheckRecStatusEnum.ManualCollected => 1,
            (long)CheckRecStatusEnum.Spent => 1,
            (long)CheckRecStatusEnum.BankCollected => 4,
            (long)CheckRecStatusEnum.BankReturned => 4,
            (long)CheckRecStatusEnum.BankDeposited => 1,
            (long)CheckRecStatusEnum.SpentReturned => 7,
            _ => 1
        };
    }

    /// <summary>
    /// A cheque is editable only in the Received status. When settlements reference it, CanEdit
    /// stays true but HasSettlements is set and the message lists each settlement, so the caller
    /// can ask the user whether to continue.
    /// </summary>
    public async Task<(bool CanEdit, string ErrorMessage, bool HasSettlements)> ValidateCheckForEditAsync(long checkRecId)
    {
        await using var context = await _dbContextFactory.CreateDbContextAsync();

        var check = await context.CheckRecs.FirstOrDefaultAsync(c => c.Id == checkRecId);
        if (check == null)
        {
            return (false, AppLang.CheckDoesNotExists, false);
        }

        if (check.CheckRecStatusTypeId != (long)CheckRecStatusEnum.Received)
        {
            // The stored status id is cast to the enum only to get its display name for the
            // message.
            var statusName = AppEnumHelper.GetName((CheckRecStatusEnum)check.CheckRecStatusTypeId);
            var errorMsg = $"{AppLang.CheckNotInCorrectStateToEdit}\n" +
                           $"{AppLang.DocNumber}: {check.SerialNumber ?? AppLang.NoDoc}\n" +
                           $"{AppLang.Amount}: {check.Amount.ToString(FromToFormats.NoDecimalSeparatorFormat)} {AppSettingsHolder.GetCurrencyName()}\n" +
                           $"{AppLang.DocType}: {AppLang.Check}\n" +
                           $"{AppLang.Status}: {statusName}\n" +
                           $"{AppLang.TheStateHasChanged}";
            return (false, errorMsg, false);
        }

        // The settlement rows are loaded in full because their DocNo, amount and date are listed
        // in the warning.
        var settlementAllocationsList = await context.InvoiceSettlements
            .Where(s => s.SourceTypeId == 4 && s.SourceId == check.Id)
            .ToListAsync();

        if (settlementAllocationsList.Any())
        {
            var allocationDetails = string.Join("\n", settlementAllocationsList.Select(s =>
                $"{AppLang.SettlementDocument}: {s.DocNo} - {AppLang.AmountToSettle}: {s.SettlementAmount.ToString(FromToFormats.NoDecimalSeparatorFormat)} {AppLang.Toman} - {AppLang.DocsDate}: {DateTimeHelper.ToPersianDate(s.DocDate)}"));
            var errorMsg = $"{AppLang.CheckUsedInSettlements}\n" +
                           $"{AppLang.DocNumber}: {check.SerialNumber ?? AppLang.NoDoc}\n" +
                           $"{AppLang.Amount}: {check.Amount.ToString(FromToFormats.NoDecimalSeparatorFormat)} {AppSettingsHolder.GetCurrencyName()}\n" +
                           $"{AppLang.DocType}: {AppLang.Check}\n\n" +
                           $"{allocationDetails}\n\n" +
                           $"{AppLang.WantToContinue}";
            return (true, errorMsg, true);
        }

        return (true, string.Empty, false);
    }

    public async Task<(bool CanDelete, string ErrorMessage)> ValidateCheckForDeleteAsync(long checkRecId)
    {
        await using var context = await _dbContextFactory.CreateDbContextAsync();

        var check = await context.CheckRecs.FirstOrDefaultAsync(c => c.Id == checkRecId);
        if (check == null)
        {
            return (false, AppLang.CheckDoesNotExists);
        }

        if (check.CheckRecStatusTypeId != (long)CheckRecStatusEnum.Received)
        {
            var statusName = AppEnumHelper.GetName((CheckRecStatusEnum)check.CheckRecStatusTypeId);
            var errorMsg = $"{AppLang.CheckNotInCorrectStateToDelete}\n" +
                           $"{AppLang.DocNumber}: {check.SerialNumber ?? AppLang.NoDoc}\n" +
                           $"{AppLang.Amount}: {check.Amount.ToString(FromToFormats.NoDecimalSeparatorFormat)} {AppSettingsHolder.GetCurrencyName()}\n" +
                           $"{AppLang.DocType}: {AppLang.Check}\n" +
                           $"{AppLang.Status}: {statusName}\n" +
                           $"{AppLang.TheStateHasChanged}";
            return (false, errorMsg);
        }

        // Unlike the edit check, only existence is queried here, and any matching settlement makes
        // CanDelete false even though the message ends with the continue prompt.
        var hasSettlements = await context.InvoiceSettlements
            .AnyAsync(s => s.SourceTypeId == 4 && s.SourceId == check.Id);

        if (hasSettlements)
        {
            var errorMsg = $"{AppLang.CheckUsedInSettlements}\n" +
                           $"{AppLang.DocNumber}: {check.SerialNumber ?? AppLang.NoDoc}\n" +
                           $"{AppLang.Amount}: {check.Amount.ToString(FromToFormats.NoDecimalSeparatorFormat)} {AppSettingsHolder.GetCurrencyName()}\n" +
                           $"{AppLang.DocType}: {AppLang.Check}\n\n" +
                           $"{AppLang.WantToContinue}";
            return (false, errorMsg);
        }

        return (true, string.Empty);
    }
}
