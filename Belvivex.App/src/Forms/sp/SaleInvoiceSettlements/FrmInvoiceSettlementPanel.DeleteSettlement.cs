/*
 * Deletes one settlement of the current invoice, picked by its grid row. Values are read from the
 * row, and the settlement must pass a lock check, a user confirmation and a permission check.
 * After that, one transaction removes the linked accounting document unless the type is
 * WithAccDoc, removes the settlement, and recomputes the invoice's settled total and status. Once
 * the transaction commits, the grid is reloaded; database update failures are mapped to messages
 * through constraint rules, and other errors are logged and shown.
 */
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using System.Net.Http.Headers;
using static Belvivex.App.Utilities.Helpers.MessageGroup;
using static Belvivex.Core.Constants.AppEnums;
using static System.Windows.Forms.DataFormats;
using static TaxCollectData.Library.TaxcollectHelper;
using TaxCollectData.Library;

namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements
{
    public partial class FrmInvoiceSettlementPanel : BaseForm
    {
        private async Task DeleteSettlementAsync(int rowIndex)
        {
            try
            {
                // Any cell value that cannot be converted throws here and is handled by the
                // general catch at the end.
                int settlementId = Convert.ToInt32(dgvSettlements.Rows[rowIndex].Cells[IdKala].Value);
                long settlementTypeValue = Convert.ToInt64(dgvSettlements.Rows[rowIndex].Cells[SettlementTypeId].Value);
                var settlementType = (InvoiceSettlementType)settlementTypeValue;
                // The display name is used only in the confirmation text and falls back to Na when
                // the cell is null.
                string settlementTypeName = dgvSettlements.Rows[rowIndex].Cells[SettlementTypeName].Value?.ToString() ?? Na;
                decimal amount = Convert.ToDecimal(dgvSettlements.Rows[rowIndex].Cells[Amount].Value);

                await using DBContext context = await _dbContextFactory.CreateDbContextAsync();

                // The lock check runs before the question, so a locked settlement ends here
                // without asking the user.
                if (await IsSettlementLockedAsync(context, settlementId, "حذف تسویه"))
                    return;

                if (!DialogHelper.ShowQuestion($"آیا از حذف تسویه «{settlementTypeName}» به مبلغ {amount:N0} اطمینان دارید؟", "تأیید حذف"))
                    return;

                // The permission is checked only after the user has confirmed, so a denied user
                // still sees the question first.
                if (PermissionService.Deny("InvoiceSettlements.Delete"))
                {
                    CustomMessageBox.Show("شما مجوز حذف تسویه را ندارید.");
                    return;
                }

                // Both SaveChanges calls share this transaction, so the removal and the invoice
                // recalculation commit or roll back together.
                await using IDbContextTransaction transaction = await context.Database.BeginTransactionAsync();
                try
                {
                    // The filter on _invoiceId keeps a settlement that belongs to another invoice
                    // from being deleted. Returning here without a commit leaves the transaction
                    // to be rolled back when it is disposed.
                    InvoiceSettlements? settlement = await context.InvoiceSettlements.FirstOrDefaultAsync(d => d.Id == settlementId && d.InvoiceId == (_invoiceId));
                    if (settlement == null)
                    {
                        CustomMessageBox.Show(Nru);
                        return;
                    }

                    // For types other than WithAccDoc, the accounting document is found by
                    // SourceId equal to the settlement id and by the document type that
                    // GetAccDocTypeId maps from the settlement type.
                    if (settlementType != InvoiceSettlementType.WithAccDoc)
                    {
                        var accDocTypeId = GetAccDocTypeId(settlementType);
                        var accDoc = await context.AccDocs.FirstOrDefaultAsync(d => (d.SourceId) == (long)(settlementId) && d.AccDocTypeId == accDocTypeId);
                        if (accDoc != null)
                        {
                            // Detail rows are removed together with their header document in the
                            // same save.
                            var accDocDetails = await context.AccDocDetails.Where(detail => detail.AccDocId == accDoc.Id).ToListAsync();
                            if (accDocDetails.Any())
                                context.AccDocDetails.RemoveRange(accDocDetails);
                            context.AccDocs.Remove(accDoc);
                        }
                    }

                    context.InvoiceSettlements.Remove(settlement);
                    // This save must run first, because SumAsync below queries the database rather
                    // than tracked changes, and the deleted row must already be gone.
                    await context.SaveChangesAsync();

                    Invoices? invoice = await context.Invoices.FirstOrDefaultAsync(d => d.Id == _invoiceId);
                    if (invoice == null)
                        throw new Exception("فاکتور مربوطه پیدا نشد");

                    // For example, with PayableAmount 1,000,000 and remaining settlements of
                    // 300,000 and 200,000, the invoice gets 500,000. When no settlements remain,
                    // the sum is 0.
                    decimal settledAmount = await context.InvoiceSettlements.Where(d => d.InvoiceId == _invoiceId).SumAsync(d => d.SettlementAmount);
                    invoice.SettlementAmount = settledAmount;
                    invoice.SettlementStatusId = GetSettlementStatusId(invoice.PayableAmount, settledAmount);
                    invoice.UpdateServerDateTime = DateTime.Now;

                    await context.SaveChangesAsync();

                    await transaction.CommitAsync();

                    // The form may have been closed during the awaits, so both UI steps are
                    // skipped once it is disposed.
                    if (!this.IsDisposed)
                        CustomMessageBox.Show(Uyk, Lf, MessageBoxButtons.OK, MessageBoxIcon.Information);

                    if (!this.IsDisposed)
                        await LoadSettlementsAsync();
                }
                catch (Exception)
                {
                    // The exception is rethrown after the rollback so the outer catch blocks can
                    // report it.
                    await transaction.RollbackAsync();
                    throw;
                }
            }
            catch (DbUpdateException ex)
            {
                // Each rule pairs a foreign key constraint name with the title, text and icon
                // shown when that constraint blocks the delete.
                DbConstraintRule[] rules = new DbConstraintRule[]
                {
                    DbConstraintRuleBuilder.For("FK_AccDocDetails_AccDocs", "خطای حذف", "سند حسابداری این تسویه دارای وابستگی است و حذف نشد.", null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For("FK_AccDocs_InvoiceSettlements", "خطای حذف", "تسویه به سند حسابداری وابسته است و حذف نشد.", null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For("FK_InvoiceSettlements_Invoices", "خطای حذف", "تسویه به فاکتور وابسته است و حذف نشد.", null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For("FK_InvoiceSettlements_Reference", "خطای حذف", "این تسویه در بخش دیگری استفاده شده و حذف نشد.", null, MessageBoxIcon.Error)
                };
                DbExceptionHelper.Handle(ex, rules, null, $"خطای پایگاه داده در حذف تسویه. InvoiceId={_invoiceId}, Row={rowIndex}");
            }
            catch (Exception ex)
            {
                // The log entry carries the invoice id and row index so the failed deletion can be
                // traced.
                AppLogger.LogError(ex, $"خطا در حذف تسویه فاکتور. InvoiceId={_invoiceId}, Row={rowIndex}");
                if (!this.IsDisposed)
                    CustomMessageBox.Show("خطا در حذف تسویه: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
