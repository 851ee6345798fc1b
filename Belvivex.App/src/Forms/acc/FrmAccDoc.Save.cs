/*
 * Saves the accounting document shown in the form, header and detail rows, in one database
 * transaction on a fresh context from the factory. SaveAsync validates first and resolves the
 * document type from the state combo box. It then inserts a new header or updates the loaded one,
 * and replaces every stored detail row with the rows in _allDetails before committing. The form's
 * _currentDocument is the shared state: it is created here on first save and kept for later saves,
 * and _search.Token is passed to each database call. Constraint failures are mapped to messages
 * and controls, other failures are logged and shown, and both paths roll back.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Ops;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Storage;
using helper = Belvivex.App.Utilities.Helpers;

namespace Belvivex.App.Forms.acc
{
    public partial class FrmAccDoc
    {
        /// <summary>
        /// Returns true only after the commit succeeds. It returns false when validation fails or
        /// any step throws, and then nothing from this call stays in the database.
        /// </summary>
        private async Task<bool> SaveAsync()
        {
            // Validation runs before a context or transaction is opened, so a rejected document
            // costs no database work.
            if (!await ValidateDocumentAsync())
                return false;

            // Declared outside the try so the DbUpdateException handler can put the resolved type
            // into its log text; it stays 0 if the failure comes before the type is resolved.
            long typeId = 0;
            // A document inserted by this call is rolled back on failure, so the catch blocks
            // forget it and the next save inserts it again instead of looking for it.
            bool isNewDocument = _currentDocument == null;

            // Also kept outside the try for the log text; both stay 0 if the failure happens
            // before they are summed.
            decimal doctotalDebit = 0;
            decimal doctotalCredit = 0;

            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // The context and transaction are disposed by await using when the method ends, after
            // any explicit rollback in the catch blocks.
            await using var transaction = await context.Database.BeginTransactionAsync(_search.Token);

            try
            {
                // The type comes from the selected value when it parses as a positive long, so a
                // value of 5 gives typeId 5. Otherwise the selected item is checked, and last the
                // cached id of the DirectEntry system type is used.
                if (_comboBoxDocState.SelectedValue != null &&
                    long.TryParse(_comboBoxDocState.SelectedValue.ToString(), out long dbTypeId) &&
                    dbTypeId > 0)
                {
                    typeId = dbTypeId;
                }
                else if (_comboBoxDocState.SelectedItem is AccDocTypes selectedDocType &&
                         selectedDocType.Id > 0)
                {
                    typeId = selectedDocType.Id;
                }
                else
                {
                    typeId = AccDocTypeCache.TryGetId(AppEnums.SystemDocType.DirectEntry);
                }

                // Totals are summed from the grid rows, so debits of 100 and 250 give 350, and an
                // empty _allDetails gives 0 for both. The detail rows written below come from the
                // same list, so the header totals match them.
                doctotalDebit = _allDetails.Sum(a => a.Debit);
                doctotalCredit = _allDetails.Sum(a => a.Credit);
                // The date text is converted once and used for both the insert and the update
                // branch.
                var docDate = helper.DateTimeHelper.ToGregorianDate(_maskedTextDate.Text);

                if (_currentDocument == null)
                {
                    // A blank code takes the next serial number through the same context. A typed
                    // code is used as entered. A duplicate code surfaces as a DbUpdateException
                    // that is mapped to _tbDocNumCode below.
                    string docNo = string.IsNullOrWhiteSpace(_tbDocNumCode.Text)
                        ? await SerialNumberGenerator.GetNextNumberAsync(context, AppEnums.EntityType.AccDocs)
                        : _tbDocNumCode.Text;

                    // New headers take company, branch and fiscal year from the session. The
                    // detail rows later copy these from the header, so every row carries the same
                    // values. UpdateVersion starts at 1 and each update adds one.
                    _currentDocument = new AccDocs
                    {
                        CompanyId = Session.Current.CompanyId,
                        BranchId = Session.Current.BranchId,
                        FiscalYearId = Session.Current.FiscalYearId,
                        SourceId = 0,
                        RecordStatusTypeId = 1,
                        AccDocTypeId = typeId,
                        DocNo = docNo,
                        DocDate = docDate,
                        Description = _tbDescription.Text,
                        IsAutoIssued = false,
                        InsertedBy = Session.Current.UserId,
                        InsertServerDateTime = helper.DateTimeHelper.GetServerDateTime(context),
                        UpdateVersion = 1,
                        UniqueId = Guid.NewGuid(),
                        TotalDebit = doctotalDebit,
                        TotalCredit = doctotalCredit
                    };

                    await context.AccDocs.AddAsync(_currentDocument, _search.Token);
                    // Saving here fills _currentDocument.Id, which the detail rows below use as AccDocId.
                    // It is still inside the transaction, so a later failure rolls this insert
                    // back.
                    await context.SaveChangesAsync(_search.Token);
                }
                else
                {
                    // The header is reloaded by id in this new context, so the assignments below
                    // change a tracked entity.
                    var doc = await context.AccDocs
                        .FirstOrDefaultAsync(a => a.Id == _currentDocument.Id, _search.Token);

                    // A header that is missing from the database lands in the general catch, which
                    // shows this message and rolls back.
                    if (doc == null)
                        throw new Exception("سند مورد نظر یافت نشد.");

                    doc.AccDocTypeId = typeId;
                    doc.Description = _tbDescription.Text;
                    doc.DocDate = docDate;
                    doc.DocNo = _tbDocNumCode.Text;
                    doc.IsAutoIssued = _cbNeedFixing.Checked;
                    doc.TotalDebit = doctotalDebit;
                    doc.TotalCredit = doctotalCredit;
                    doc.UpdatedBy = Session.Current.UserId;
                    doc.UpdateServerDateTime = helper.DateTimeHelper.GetServerDateTime(context);
                    // Each save raises the version by one, so 3 becomes 4, and the new value is
                    // copied back to _currentDocument after the save.
                    doc.UpdateVersion++;

                    // Marking AccDocTypeId as modified includes it in the UPDATE even when the new
                    // value equals the loaded one.
                    context.Entry(doc).Property(a => a.AccDocTypeId).IsModified = true;

                    await context.SaveChangesAsync(_search.Token);

                    // Only the type and version are copied back to the form's instance; its other
                    // fields keep what they held before.
                    _currentDocument.AccDocTypeId = typeId;
                    _currentDocument.UpdateVersion = doc.UpdateVersion;
                }

                // Remove all existing details, then re-add from grid.
                var existingDetails = await context.AccDocDetails
                    .Where(a => a.AccDocId == _currentDocument.Id)
                    .ToListAsync(_search.Token);

                // RemoveRange only marks the rows. The deletion and the inserts below reach the
                // database together in the last SaveChangesAsync.
                if (existingDetails.Any())
                    context.AccDocDetails.RemoveRange(existingDetails);

                // Each grid row becomes a new detail keyed to the header, so rows are never
                // updated in place; SortIndex carries the grid order.
                foreach (var row in _allDetails)
                {
                    var detail = new AccDocDetails
                    {
                        AccDocId = _currentDocument.Id,
                        CompanyId = _currentDocument.CompanyId,
                        BranchId = _currentDocument.BranchId,
                        FiscalYearId = _currentDocument.FiscalYearId,
                        SortIndex = row.SortIndex,
                        ChartOfAccountId = row.ChartOfAccountId,
                        FloatAccountId = row.FloatAccountId,
                        DepartmentAccountId = row.DepartmentAccountId,
                        ProjectAccountId = row.ProjectAccountId,
                        Debit = row.Debit,
                        Credit = row.Credit,
                        Description = row.Description,
                    };

                    await context.AccDocDetails.AddAsync(detail, _search.Token);
                }

                // This save writes the deletions and inserts. If it throws, the header change is
                // still uncommitted and the catch rolls it back.
                await context.SaveChangesAsync(_search.Token);
                await transaction.CommitAsync(_search.Token);

                // The form may be disposed while the save is awaited; the save still counts as
                // done, but no message or close is attempted.
                if (this.IsDisposed)
                    return true;

                CustomMessageBox.Show(
                    msg.AppMsg.RecordSaveSuccessfully(),
                    msg.AppMsg.Informing,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information,
                    3000);
                // DialogResult tells the caller that the save succeeded, and Close follows only
                // while the form is still alive.
                this.DialogResult = DialogResult.OK;
                if (!this.IsDisposed)
                    this.Close();

                return true;
            }
            catch (DbUpdateException bexf)
            {
                // The rollback also undoes a header inserted earlier in this call, which is why a
                // new document is forgotten below.
                await transaction.RollbackAsync(_search.Token);

                // Each rule pairs a table with a constraint and the message to show. The first two
                // also name a control: the number box for a duplicate number and the state combo
                // box for a missing type.
                var rules = new[]
                {
                    DbConstraintRuleBuilder.For(
                        msg.DBException.AccountingDoc,
                        msg.DBException.NumOfAccountingDoc,
                        msg.DBException.DuplicateNumOfAccountingDoc,
                        _tbDocNumCode,
                        MessageBoxIcon.Warning),

                    DbConstraintRuleBuilder.For(
                        msg.DBException.AccountingDoc,
                        msg.DBException.TypeOfAccountingDoc,
                        msg.DBException.NotFoundTypeOfAccountingDoc,
                        _comboBoxDocState),

                    DbConstraintRuleBuilder.For(
                        msg.DBException.AccountingDocDetail,
                        msg.DBException.AccountingHeadDetails,
                        msg.DBException.CancelIndicator),

                    DbConstraintRuleBuilder.For(
                        msg.DBException.AccountingDocDetail,
                        msg.DBException.FloatAccountingDetail,
                        msg.DBException.CancelIndicator),

                    DbConstraintRuleBuilder.For(
                        msg.DBException.FloatAccountingType,
                        msg.DBException.FloatAccountingTypeDetail,
                        msg.DBException.CancelIndicator),

                    DbConstraintRuleBuilder.For(
                        msg.DBException.Branch,
                        msg.DBException.Branch + " ",
                        msg.DBException.BranchNotFund),

                    DbConstraintRuleBuilder.For(
                        msg.DBException.FiscalYear,
                        msg.DBException.FiscalYear + " ",
                        msg.DBException.FiscalYearNotFund),

                    DbConstraintRuleBuilder.For(
                        msg.DBException.Company,
                        msg.DBException.Company + " ",
                        msg.DBException.CompanyNotFund)
                };

                // The handler gets the exception, the rules and a log text built from the form's
                // current values and the computed totals; defaultMessage is passed as null.
                DbExceptionHelper.Handle(
                    dbEx: bexf,
                    rules: rules,
                    defaultMessage: null,
                    logContext:
                        $"نوع ایجاد سند: {_tbDocNumCode.Text} " +
                        $"شماره سند: {typeId} " +
                        $"تاریخ سند: {_maskedTextDate.Text} " +
                        $"تعداد شماره حساب ها: {_allDetails.Count} " +
                        $"میزان بدهکار: {doctotalDebit} " +
                        $"میزان بستانکار: {doctotalCredit} " +
                        $"نوع عملیات: {_currentMode} " +
                        $"شماره ردیف سند تفصیلی که تغییر شده: {_currentDocument?.Id}");

                if (isNewDocument)
                    _currentDocument = null;
                return false;
            }
            catch (Exception exc)
            {
                // Any other failure, including the missing-header exception above, ends here after
                // the rollback.
                await transaction.RollbackAsync(_search.Token);

                // The log entry names the document number text, and the user's message adds
                // exc.Message.
                AppLogger.LogError(exc, msg.DBException.AccountingDoc + _tbDocNumCode.Text);

                // The message is skipped for a disposed form, but the rollback before it and the
                // reset after it still run.
                if (!this.IsDisposed)
                {
                    CustomMessageBox.Show(
                        msg.DBException.OccurErrorInSaveAccountingDoc + exc.Message,
                        msg.AppMsg.Error,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }

                if (isNewDocument)
                    _currentDocument = null;
                return false;
            }
        }
    }
}
