/*
 * Handles the cancel-settlement button for the invoice shown in this panel. After a permission
 * check and a confirmation prompt, it loads the invoice within the current session's company,
 * branch and fiscal year, recomputes its settlement status from the settled and payable amounts,
 * stamps the updater and saves. Database update failures go to DbExceptionHelper with
 * index-specific messages, and other errors are logged and shown. Unless the form has been
 * disposed, every outcome ends with the button re-enabled and the panel reloaded.
 */
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.sp.SaleInvoiceSettlements;
using Belvivex.App.Services.sp;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;

namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements
{
    public partial class FrmInvoiceSettlementPanel : BaseForm
    {
        private async Task bteCancelSale_Click(object sender, EventArgs e)
        {
            if (!PermissionService.Check("sp.sp.sale.settlements.cancel")) { CustomMessageBox.Show("شما مجوز لغو تصفیه را ندارید.", "توجه", MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }

            if (!DialogHelper.ShowQuestion("آیا از لغو تصفیه این سند اطمینان دارید؟", "تایید لغو")) { return; }
            // Disabled before the first await so repeated clicks cannot start overlapping saves;
            // the finally block re-enables it, including after the early return when the invoice
            // is not found.
            bteCancelSale.Enabled = false;

            try
            {
                await using var context = await _dbContextFactory.CreateDbContextAsync();

                // The session filters mean an invoice id outside the current company, branch or
                // fiscal year yields null instead of being modified.
                var invoice = await context.Invoices
                    .FirstOrDefaultAsync(x => x.Id == this.invoiceId &&
                        x.CompanyId == Session.Current.CompanyId &&
                        x.BranchId == Session.Current.BranchId &&
                        x.FiscalYearId == Session.Current.FiscalYearId);

                if (invoice == null)
                {
                    CustomMessageBox.Show("فاکتور مورد نظر پیدا نشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // For example, with payable 1000, a settled amount of 1000 gives 3, 400 gives 2
                // and 0 gives 1; a payable of 0 with nothing settled gives 3, since 0 >= 0.
                if (invoice.SettlementAmount >= invoice.PayableAmount)
                    invoice.SettlementStatusId = 3;
                else if (invoice.SettlementAmount > 0)
                    invoice.SettlementStatusId = 2;
                else
                    invoice.SettlementStatusId = 1;
                // The timestamp comes through the context rather than the local clock.
                invoice.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
                invoice.UpdatedBy = Session.Current.UserId;

                await context.SaveChangesAsync();

                if (!this.IsDisposed) CustomMessageBox.Show("تصفیه فاکتور با موفقیت لغو شد", "ثبت", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (DbUpdateException ex)
            {
                // Each rule pairs a database index name with the message to show when a save
                // violates that index.
                var businessRules = new[]
                {
                    DbConstraintRuleBuilder.For("IX_InvoiceSettlements_Invoice_CachedBalance_Active", "تصفیه مانده برای این فاکتور ثبت شده و نمی‌توان دوباره تصفیه کرد."),
                    DbConstraintRuleBuilder.For("IX_InvoiceSettlements_Invoice_CachedBalance_Draft", "پیش نویس تصفیه مانده برای این فاکتور ثبت شده و نمی‌توان دوباره تصفیه کرد."),
                    DbConstraintRuleBuilder.For("IX_InvoiceSettlements_Invoice_CashPayment_Active", "تصفیه نقدی برای این فاکتور ثبت شده و نمی‌توان دوباره تصفیه کرد."),
                };

                DbExceptionHelper.Handle(
                    ex,
                    businessRules,
                    title: null,
                    fallbackMessage: $"خطا در ثبت تصفیه برای فاکتور {this.invoiceId}");
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, $"خطا در لغو تصفیه برای فاکتور {this.invoiceId}");
                if (!this.IsDisposed) CustomMessageBox.Show($"خطا در لغو تصفیه فاکتور: {ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The form may close while awaits are pending, so UI updates are skipped once it
                // is disposed.
                if (!this.IsDisposed)
                {
                    bteCancelSale.Enabled = true;
                    // Reloading shows the status just saved, or the unchanged data after a
                    // failure.
                    await LoadSettlementPanel();
                }
            }
        }
    }
}
