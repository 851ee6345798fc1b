/*
 * Backs a cost-entry helper form: it finds and shows the configured float account, resets the form
 * to a blank new document while keeping the chosen cash desk, and fills in a document number. The
 * float account lookup sets the shared `floatAccountId` field, and the reset works on the form's
 * `mode`, id fields and loading flags. The number generator uses the cash desk id that the reset
 * keeps.
 */
using System.Drawing;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Ops;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.acc
{
    public partial class FrmCostHelper : BaseForm
    {
        private async Task LoadFloatAccountInfoAsync()
        {
            try
            {
                await using var db = await factory.CreateDbContextAsync();
                // Among active "CostHelper" rows for the company, each row scores one point for a
                // matching branch and one for a matching fiscal year. A row matching both (score
                // 2) beats one matching only the branch (score 1). If no row matches, the default
                // id is returned.
                var accountId = await db.DefaultFloatAccounts.Where(x => x.AccConfigFloatAccountName == "CostHelper" && x.CompanyId == Session.Current.CompanyId && x.IsActive).OrderByDescending(x => (x.BranchId == Session.Current.BranchId ? 1 : 0) + (x.FiscalYearId == Session.Current.FiscalYearId ? 1 : 0)).Select(x => x.FloatAccountId).FirstOrDefaultAsync();

                floatAccountId = accountId;
                lblFloatAccountCaption.Visible = true;
                txtReferenceNumber.Visible = true;

                // A missing id and a zero id both count as unconfigured and get the
                // danger-coloured message.
                if (floatAccountId.HasValue && floatAccountId.Value > 0)
                {
                    var account = await db.FloatAccounts.Where(x => x.Id == floatAccountId.Value).Select(x => new {
                        x.Name,
                        x.Code
                    }).FirstOrDefaultAsync();
                    
                    // An id can be configured while its account row is missing, so this case gets
                    // the same warning as no id at all.
                    if (account != null)
                    {
                        // For example, code "101" and name "Cash" display as "(101) Cash".
                        lblFloatAccount.Text = "(" + account.Code + ") " + account.Name;
                        lblFloatAccount.BackColor = Session.CurrentTheme.SuccessBackColor;
                    }
                    else
                    {
                        lblFloatAccount.Text = "حساب تنظیم نشده";
                        lblFloatAccount.BackColor = Session.CurrentTheme.DangerBackColor;
                    }
                }
                else
                {
                    lblFloatAccount.Text = "حساب تنظیم نشده";
                    lblFloatAccount.BackColor = Session.CurrentTheme.DangerBackColor;
                }
                
                lblFloatAccount.Visible = true;
            }
            catch (Exception ex)
            {
                // Failures are shown to the user and not rethrown, so callers keep running with
                // whatever label state was already set.
                CustomMessageBox.Show("خطا در دریافت اطلاعات حساب: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        private async Task NewDocumentAsync()
        {
            // The cash desk is saved before the fields are cleared and restored afterwards, so a
            // new document stays on the same desk.
            var savedCashDeskId = cashDeskId;
            var savedCashDeskText = txtCashDesk.Text;
            currentDocument = null;
            mode = Core.Constants.AppEnums.FormMode.New;
            documentId = 0;
            headerId = 0;
            detailId = 0;
            // Both flags are set before the radio buttons and check boxes below are changed.
            isLoading = true;
            ignoreChecked = true;
            txtDocumentNumber.Text = "(جدید)";
            txtDocumentDateP.Text = Utilities.Helpers.DateTimeHelper.GetCurrentPersianDate();
            txtVersion.Text = "(جدید)";
            txtReferenceNumber.Text = "(جدید)";
            txtNotes.Text = "";
            txtReferenceDateP.Text = "(جدید)";
            txtTitle.Text = "(جدید)";
            txtCreatedBy.Text = "(جدید)";
            txtUpdatedBy.Text = "(جدید)";
            txtVoidedBy.Text = "(جدید)";
            txtAttatchmentCount.Text = "(جدید)";
            txtPrintCount.Text = "(جدید)";
            txtCreatedDate.Text = "(جدید)";
            txtUpdatedDate.Text = "(جدید)";
            txtVoidedDate.Text = "(جدید)";
            rdoReceive.Checked = true;
            chkCashDesk.Checked = false;
            rdoPayment.Checked = true;
            chkSafe.Checked = false;
            lblCashDeskDate.Visible = false;
            lblSafeDate.Visible = false;
            lblFloatAccountCaption.Visible = false;
            lblCashDeskInfo.Visible = false;
            lblSafeInfo.Visible = false;
            lblDocumentStatus.Visible = false;
            cashDeskId = savedCashDeskId;
            txtCashDesk.Text = savedCashDeskText;
            // Cash desk details are reloaded for the restored id after the info labels were hidden
            // above.
            await LoadCashDeskInfoAsync(cashDeskId);
            lblDocumentStatus.Text = savedCashDeskText;
            lblDocumentStatus.Font = new Font(Session.CurrentFont.FontFamily, Session.CurrentFont.Size + 2, FontStyle.Bold);
            lblDocumentStatus.BackColor = Session.CurrentTheme.WarningBackColor;
            lblDocumentStatus.Visible = true;
            // Runs after `mode` is set to New, so control enabling reflects the new-document
            // state.
            await EnableDisableControlsAsync();
            this.Text = "راهنمای ثبت هزینه";
            txtVersion.Focus();
        }
        
        private async Task GenerateNewDocumentNumber()
        {
            // The date resets to today each time a number is generated.
            txtDocumentDateP.Text = Utilities.Helpers.DateTimeHelper.GetCurrentPersianDate();
            await using var db = await factory.CreateDbContextAsync();
            // The next Cost serial number is scoped by the cash desk id passed as text, so each
            // desk has its own numbering.
            txtDocumentNumber.Text = await SerialNumberGenerator.GetNextNumberAsync(db, AppEnums.EntityType.Cost, cashDeskId.ToString());
        }
    }
}
