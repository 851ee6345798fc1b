/*
 * Saves the form's check record and settles it against the related invoice inside one database
 * transaction. The check is prepared and saved through the check service on the same context. The
 * invoice is then looked up within the session's company, branch and fiscal year. The amount still
 * open on both the invoice and the check is computed, and the smaller of the two is settled. That
 * updates the invoice's totals and status and adds a settlement row. Every failure path rolls
 * back, shows a message on the UI thread and returns (false, 0).
 */
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Ops;
using Microsoft.EntityFrameworkCore;

#nullable enable

namespace Belvivex.App.Forms.chk.CheckRec
{
    public partial class FrmCheckRec : BaseForm
    {
        /// <summary>
        /// Çek kaydetme ve fatura bağlantısı
        /// </summary>
        public async Task<(bool Success, long CheckRecId)> SaveAndLinkWithInvoice()
        {
            // The context lives only for this call and is handed to the check service, so the
            // service's writes can join the transaction opened next.
            await using var dbContext = await _dbContextFactory.CreateDbContextAsync();
            await using var transaction = await dbContext.Database.BeginTransactionAsync();

            try
            {
                // Runs inside the try, so any exception it throws also rolls back the transaction.
                await PrepareCheckRecAsync();

                // 1. Çeki kaydet
                var (saveSuccess, checkRecId, checkNo) = await _checkRecService.SaveCheckRecAsync(_checkRecs, !_isNew, dbContext);
                // The update flag passed to the service is the inverse of _isNew.
                if (!saveSuccess)
                {
                    await transaction.RollbackAsync();
                    this.InvokeSafe(() => ShowError("messages.transactionFailed"));
                    return (false, 0);
                }

                // 2. Fatura ile mahsup ilişkisi oluştur
                // Faturayı bul
                var invoice = await dbContext.Invoices
                    .FirstOrDefaultAsync(i => i.Id == _relatedInvoiceId
                                           && i.CompanyId == Session.Current.CompanyId
                                           && i.BranchId == Session.Current.BranchId
                                           && i.FiscalYearId == Session.Current.FiscalYearId);
                // Null also covers an invoice that exists but belongs to another company, branch
                // or fiscal year.
                if (invoice == null)
                {
                    await transaction.RollbackAsync();
                    this.InvokeSafe(() => ShowError("messages.invoiceNotFound"));
                    return (false, 0);
                }

                // Bu faturaya yapılmış mahsuplaşmaların toplamı
                var existingCheckSettlement = await dbContext.InvoiceSettlements
                    .Where(s => s.InvoiceId == invoice.Id)
                    .SumAsync(s => s.SettlementAmount);

                // Example: payable 1000 with 600 already settled leaves 400 open.
                var remainingAmount = invoice.PayableAmount - existingCheckSettlement;
                // Zero or negative means nothing is left to settle, so the check save is undone as
                // well.
                if (remainingAmount <= 0)
                {
                    // Fatura zaten tamamen mahsuplaşmış
                    await transaction.RollbackAsync();
                    this.InvokeSafe(() => ShowError("messages.checkAlreadyLinked"));
                    return (false, 0);
                }

                // Bu çekten daha önce yapılmış mahsuplaşmaların toplamı (SourceId=check, SourceTypeId=4)
                var alreadyLinked = await dbContext.InvoiceSettlements
                    .Where(s => s.SourceTypeId == 4L
                             && s.SourceId == checkRecId)
                    .SumAsync(s => s.SettlementAmount);

                // The sum covers this check's settlements against any invoice, with no session
                // filter. Example: a 500 check with nothing linked leaves 500, and Math.Min(400,
                // 500) settles 400.
                var checkRemaining = _checkRecs.Amount - alreadyLinked;
                if (checkRemaining <= 0)
                {
                    await transaction.RollbackAsync();
                    this.InvokeSafe(() => ShowError("messages.checkAlreadyLinked"));
                    return (false, 0);
                }

                // Çek tutarı ve fatura kalanından az olanı kadar mahsuplaşma yap
                var settlementAmount = Math.Min(remainingAmount, checkRemaining);

                // Faturaya mahsup bilgisini ekle
                invoice.SettlementAmount = existingCheckSettlement + settlementAmount;
                // Status becomes 3 only on exact equality. Continuing the example, 600 + 400 =
                // 1000 gives 3, while any smaller total gives 2.
                invoice.SettlementStatusId = invoice.PayableAmount == invoice.SettlementAmount ? 3 : 2; // 2: Partial, 3: Settled

                // The update timestamp comes from the database server, while the settlement's
                // DocDate below uses the local clock.
                invoice.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(dbContext);
                invoice.UpdatedBy = Session.Current.UserId;

                // InvoiceSettlement kaydı oluştur
                var settlement = new InvoiceSettlements
                {
                    CompanyId = Session.Current.CompanyId,
                    BranchId = Session.Current.BranchId,
                    FiscalYearId = Session.Current.FiscalYearId,
                    InvoiceId = _relatedInvoiceId,
                    SourceTypeId = 4L,
                    SourceId = checkRecId,
                    SettlementAmount = settlementAmount,
                    DocNo = await SerialNumberGenerator.GetNextNumberAsync(dbContext, Belvivex.Core.Constants.AppEnums.EntityType.InvoiceSettlements),
                    DocDate = DateTime.Now,
                    EffectiveDate = _checkRecs.DueDate,
                    DocReason = $"{CheckRecResources.FaturaNo} {invoice.DocNo} - {CheckRecResources.CekMahsuplasmasi}",
                    Description = $"{_checkRecs.BankName} | {_checkRecs.BranchInfo} | {_checkRecs.SerialNumber}",
                    InsertedBy = Session.Current.UserId,
                    UpdateVersion = 1,
                    UniqueId = Guid.NewGuid()
                };
                // Only the new settlement is added explicitly; the invoice changes above are
                // picked up because the loaded entity is tracked.
                await dbContext.InvoiceSettlements.AddAsync(settlement);
                // A single save writes the invoice update and the settlement row together.
                await dbContext.SaveChangesAsync();

                // Transaction'ı commit et
                await transaction.CommitAsync();
                // Success is reported only after the commit has completed.
                this.InvokeSafe(() => ShowSuccess("messages.transactionSuccess"));
                return (true, checkRecId);
            }
            catch (DbUpdateException ex)
            {
                await transaction.RollbackAsync();
                // The inner exception is preferred because it usually carries the provider's
                // database error text.
                this.InvokeSafe(() => ShowWarning(ex.InnerException?.Message ?? ex.Message));
                return (false, 0);
            }
            catch (InvalidOperationException ex)
            {
                await transaction.RollbackAsync();
                this.InvokeSafe(() => ShowWarning(ex.Message));
                return (false, 0);
            }
            catch (Exception ex)
            {
                // A catch-all, so any other exception also rolls back and yields (false, 0)
                // instead of propagating to the caller.
                await transaction.RollbackAsync();
                this.InvokeSafe(() => ShowWarning(ex.Message));
                return (false, 0);
            }
        }
    }
}
