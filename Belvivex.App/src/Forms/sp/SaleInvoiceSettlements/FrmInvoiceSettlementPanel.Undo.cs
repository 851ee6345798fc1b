/*
 * Handles the undo action on the settlement panel. It checks the undo permission, asks for
 * confirmation, and disables the button. It then loads the current invoice within the session's
 * company, branch and fiscal year, sets its settlement status to 3 with the server time and
 * current user, and saves. Database update failures are mapped through foreign-key rules, and
 * other errors are logged and shown. The finally block re-enables the button and reloads the grid
 * only while the form is still open.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using System.Runtime.ExceptionServices;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Resources;

namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements
{
    public partial class FrmInvoiceSettlementPanel : BaseForm
    {
        private async Task Undo_Click(object? sender, System.EventArgs e)
        {
            // Without the undo permission the handler stops before asking anything or touching the
            // database.
            if (!PermissionService.Check(FormActions.is_undo))
            {
                CustomMessageBox.Show(MsgInvoiceNo.msg_not_permition, DisplayResources.deek, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Declining the question leaves the button enabled, since nothing has been disabled
            // yet.
            if (!DialogHelper.ShowQuestion(MessageResources.uuhk, MessageResources.uuh))
                return;

            ((ToolStripItem)btnUnDo).Enabled = false;
            try
            {
                // A fresh context per click is disposed when the try block ends, before the
                // finally block reloads the grid.
                await using var context = await _dbContextFactory.CreateDbContextAsync();
                // An invoice with a matching id but another company, branch or fiscal year counts
                // as not found.
                var data = await context.Invoices.FirstOrDefaultAsync(i =>
    i.Id == _id &&
    i.CompanyId == Session.Current.CompanyId &&
    i.BranchId == Session.Current.BranchId &&
    i.FiscalYearId == Session.Current.FiscalYearId);

                if (data == null)
                {
                    CustomMessageBox.Show(MsgInvoiceNo.msg_not_found_for_undo, DisplayResources.dfg, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Returning here still runs the finally block, so the button comes back and
                    // the grid reloads.
                    return;
                }

                // The current status is not checked, so undoing an invoice twice just writes 3
                // again and refreshes the update stamp.
                data.SettlementStatusId = 3;
                // The timestamp comes through the same context rather than the local clock.
                data.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
                data.UpdatedBy = Belvivex.App.Dtos.Session.Current.UserId;

                await context.SaveChangesAsync();

                // The form may have been closed while the save was awaited, so no message is shown
                // on a disposed form.
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(MsgInvoiceNo.msg_show_un_done, DisplayResources.ffd, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (DbUpdateException dbEx)
            {
                // The three rules give friendly names for the listed invoice foreign keys; other
                // update failures are left to the helper.
                DbExceptionHelper.Handle(dbEx,
                    new DbConstraintRule[]
                    {
                        DbConstraintRuleBuilder.For(
                            constraintName: "FK_Invoices_InvoiceLines_InvoiceId",
                            tableName: "InvoiceLines",
                            friendlyName: MessageResources.hhh,
                            errorCode: null,
                            icon: MessageBoxIcon.Error
                        ),
                        DbConstraintRuleBuilder.For(
                            constraintName: "FK_Invoices_DocumentPrintTypes_DefaultPrintTypeId",
                            tableName: "DocumentPrintTypes",
                            friendlyName: MessageResources.ljk,
                            errorCode: null,
                            icon: MessageBoxIcon.Error
                        ),
                        DbConstraintRuleBuilder.For(
                            constraintName: "FK_Invoices_Cashboxes_CashboxId",
                            tableName: "Cashboxes",
                            friendlyName: MessageResources.gfh,
                            errorCode: null,
                            icon: MessageBoxIcon.Error
                        )
                    },
                    null,
                    $"Database Error in FrmInvAccDoc_Settlement_Add_Edit.Load(Invoice:{_id}"
                );
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, $"Error in FrmInvAccDoc_Settlement_Add_Edit(ID: {_id}");
                if (!IsDisposed)
                    CustomMessageBox.Show($"{MsgInvoiceNo.msg_show_flter_fill}{ex.Message}", MessageResources.deek, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // This runs after success, not-found and error alike, but is skipped if the form
                // has closed.
                if (!IsDisposed)
                {
                    ((ToolStripItem)btnUnDo).Enabled = true;
                    await LoadDataGridAsync();
                }
            }

        }
    }
}
