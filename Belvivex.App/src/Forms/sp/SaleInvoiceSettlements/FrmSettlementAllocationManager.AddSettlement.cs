/*
 * Records one settlement against an invoice in a single transaction. It loads the invoice, picks
 * an effective date, and inserts an InvoiceSettlements row stamped with the session's company,
 * branch and fiscal year and a generated document number. It then recomputes the invoice's settled
 * total and status from all of its settlement rows. Both saves commit together or roll back
 * together. Database update errors go through constraint-specific handling before a generic
 * exception is raised, and any other failure is logged and rethrown wrapped with its message.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Ops;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements
{
    public partial class FrmSettlementAllocationManager : BaseForm
    {
        private async Task AddSettlementAsync(long invoiceId, long sourceId, long sourceTypeId, decimal amount, string description)
        {
            // Each call gets its own context. The transaction is disposed before the context, in
            // reverse order of declaration.
            await using var db = await dbContextFactory.CreateDbContextAsync();
            await using var tx = await db.Database.BeginTransactionAsync();

            try
            {
                // A missing invoice throws here, so the general catch rolls back and wraps the
                // exception before anything is written.
                var invoice = await db.Invoices.FirstOrDefaultAsync(x => x.Id == invoiceId)
                ?? throw new Exception("Fatura sistemde yoktur.");

                DateTime effectiveDate = DateTime.Now;
                // For a received cheque the effective date is taken from the DueDate of the CheckRecs
                // row with this sourceId, not from the current time.
                if (sourceTypeId == (long)AppEnums.InvoiceSettlementType.CheckReceipt)
                {
                    var dueDate = await db.CheckRecs.Where(x => x.Id == sourceId).Select(x => x.DueDate).FirstOrDefaultAsync();

                    // With no matching cheque row, FirstOrDefaultAsync returns default(DateTime),
                    // which is DateTime.MinValue, so the current time is kept.
                    if (dueDate != DateTime.MinValue)
                        effectiveDate = dueDate;
                }

                var settlement = new InvoiceSettlements
                {
                    CompanyId = Session.Current.CompanyId,
                    BranchId = Session.Current.BranchId,
                    FiscalYearId = Session.Current.FiscalYearId,

                    InvoiceId = invoiceId,
                    SourceTypeId = sourceTypeId,
                    SourceId = sourceId,
                    SettlementAmount = amount,
                    DocDate = DateTime.Now,
                    EffectiveDate = effectiveDate,
                    DocNo = await SerialNumberGenerator.GetNextNumberAsync(db, AppEnums.EntityType.InvoiceSettlements, null),

                    DocReason = GetDocReason(sourceTypeId, invoice.DocNo),

                    Description = description,

                    InsertedBy = Session.Current.UserId,
                    InsertServerDateTime = DateTime.Now,
                    UpdateVersion = 1,
                    UniqueId = Guid.NewGuid()
                };

                db.InvoiceSettlements.Add(settlement);
                // Saving first means the sum below, which runs in the database, includes the new
                // row.
                await db.SaveChangesAsync();

                // For example, with 400 already settled and an amount of 250, totalSettled is 650.
                // This sum is compared with PayableAmount to get the status.
                var totalSettled = await db.InvoiceSettlements.Where(x => x.InvoiceId == invoiceId).SumAsync(x => x.SettlementAmount);

                invoice.SettlementAmount = totalSettled;
                invoice.SettlementStatusId = GetSettlementStatusId(invoice.PayableAmount, totalSettled);
                invoice.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(db);
                invoice.UpdatedBy = Session.Current.UserId;

                db.Invoices.Update(invoice);
                await db.SaveChangesAsync();

                // Commit happens only after both saves succeed. An exception before this point
                // leaves neither the settlement nor the invoice update in place.
                await tx.CommitAsync();
            }

            catch (DbUpdateException dbEx)
            {
                await tx.RollbackAsync();

                // Each rule pairs a constraint name with a message and an icon. The rules go to
                // DbExceptionHelper.Handle along with a context string built from the call's
                // arguments.
                var rules = new[]
                {
                    DbConstraintRuleBuilder.For("UQ_FKL31","tks","",null,MessageBoxIcon.Warning),
                    DbConstraintRuleBuilder.For("FK_FKL28","Cari Hareket Bağlantı Kaydı için","",null,MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For("FK_FKL29","Kasa Hareketleri Bağlantı Kaydı için","",null,MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For("FK_FKL30","Çek/Senet Hareket Bağlantı Kaydı için","",null,MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For("FK_FKL31_","Banka Hareket Bağlantı Kaydı için","",null,MessageBoxIcon.Error)

                };

                DbExceptionHelper.Handle(
                    dbEx,
                    rules,
                    null,
                    $"Ürün Faturasının Tahsilat-Ödeme Hareket Kayıtı {invoiceId} Ödeme/Tahsilat ID {sourceId} Tip {sourceTypeId} Miktar{amount}"
                );

                // An exception thrown inside a catch block is not caught by the sibling catch
                // below, so this one reaches the caller without being logged or wrapped.
                throw new Exception("Dikkat! Bağlı Kayıtlar Bulunasıyış.");
            }

            catch(Exception ex)
            {
                await tx.RollbackAsync();

                AppLogger.LogError(ex,
                    $"Ürün Faturasının Tahsilat-Ödeme Hareket Kayıtı {invoiceId} Ödeme/Tahsilat ID {sourceId} Miktar{amount}");

                throw new Exception($"Kayıt Kaydetme Sırasında Bir Hata Oluştu.\n{ex.Message}",ex); 
            }
        }
    }
}
