/*
 * Wires the check-receipt form's button and activation events to their async work, and fills its
 * text boxes and labels from the loaded _checkoutsDto. Async click handlers hand a Task-returning
 * wrapper to EventHandlerExtensions.RunSafe along with a message service, and each wrapper awaits
 * the real operation defined elsewhere in the class. The save helpers call SaveCheckRecAsync, show
 * a timed success message and close the form, and one of them first opens a new form for the next
 * entry. The display methods read _checkoutsDto and the IsReferenceCheck and IsLockedCheck flags,
 * so the DTO must be populated before they run.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Belvivex.App.Dtos;

namespace Belvivex.App.Forms.chk.CheckRec
{
    public partial class FrmCheckRec : BaseForm
    {
        #region "Form Events"

        private async Task FrmCheckRec_LoadAsync()
        {
            await InitializeAsync();
        }

        /// <summary>
        /// A caller cannot await an async void handler, so the work goes into a Task-returning
        /// method that is passed to RunSafe together with MessageService.
        /// </summary>
        private async void BtnBcBCheckFloatAccount_Click(object sender, EventArgs e)
        {
            await EventHandlerExtensions.RunSafe(
                BtnBcBCheckFloatAccount_ClickAsync, MessageService
            );
        }

        private async Task BtnBcBCheckFloatAccount_ClickAsync()
        {
            await BcBCheckFloatAccount_Click();
        }

        private void BtnExit_Click(object sender, EventArgs e)
        {
            FrmCheckRec_ClosingAsync();
        }

        private async void FrmCheckRec_Activated(object sender, EventArgs e)
        {
            await EventHandlerExtensions.RunSafe(
                FrmCheckRec_ActivatedAsync, MessageService
            );
        }

        private async Task FrmCheckRec_ActivatedAsync()
        {
            await FrmCheckRec_Activate();
        }

        private async void BtnSelectCheckFile_Click(object sender, EventArgs e)
        {
            await EventHandlerExtensions
                .RunSafe(BtnSelectCheckFile_ClickAsync, _messageService);
        }

        private async Task BtnSelectCheckFile_ClickAsync()
        {
            await BtnCheckFile_Click();
        }

        /// <summary>
        /// Closes the form directly through base.Close, unlike BtnExit_Click, which goes through
        /// FrmCheckRec_ClosingAsync.
        /// </summary>
        private void BtnInBack_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        #endregion "Form Events"

        /// <summary>
        /// Writes an already formatted date string into Bct, and SetDueDateText does the same for
        /// BcT. SetLabelDescriptionData fills these two controls from the DTO dates.
        /// </summary>
        private void SetDocDateText(string date)
        {
            Bct.Text = date;
        }

        private void SetDueDateText(string date)
        {
            BcT.Text = date;
        }

        private async Task RefreshFormAsync()
        {
            await RefreshAsync();
        }

        /// <summary>
        /// Each ExecuteOperationNAsync awaits the matching OperationNAsync and adds no logic of its
        /// own.
        /// </summary>
        private async Task ExecuteOperation1Async()
        {
            await Operation1Async();
        }

        private async Task ExecuteOperation2Async()
        {
            await Operation2Async();
        }

        private async Task ExecuteOperation3Async()
        {
            await Operation3Async();
        }

        private async Task ExecuteOperation4Async()
        {
            await Operation4Async();
        }

        private async Task ExecuteOperation5Async()
        {
            await Operation5Async();
        }

        private async Task ExecuteOperation6Async()
        {
            await Operation6Async();
        }

        private async Task ExecuteOperation7Async()
        {
            await Operation7Async();
        }

        private async Task ExecuteOperation8Async()
        {
            await Operation8Async();
        }

        private async Task<bool> SaveAndCloseAsync()
        {
            (bool, long) result = await SaveCheckRecAsync();

            // Only Item1 of the tuple from SaveCheckRecAsync is checked, and the long in Item2 is
            // not used here. When Item1 is false, the form stays open and the method returns
            // false.
            if (result.Item1)
            {
                CustomMessageBox.Show("ثبت با موفقیت انجام شد.", "INF-003", MessageBoxButtons.OK,
                    MessageBoxIcon.Information, 3000);
                Close();
                return true;
            }

            return false;
        }

        private async Task<bool> SaveAndNewAsync()
        {
            (bool, long) result = await SaveCheckRecAsync();

            if (result.Item1)
            {
                CustomMessageBox.Show("ثبت با موفقیت انجام شد.", "INF-003", MessageBoxButtons.OK,
                    MessageBoxIcon.Information, 3000);
                // The new form is created and shown before this one closes. It gets 0L, the
                // current _checkRecCode, IsLockedCheck and _floatAccountId, so those values carry
                // over to the next entry.
                FormFactory.CreateCheckRecForm(0L, true, false, _checkRecCode, IsLockedCheck, _floatAccountId).Show();
                Close();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Both overloads update only the two float-account labels and leave them unchanged when
        /// the argument is null. A null Code or Name is shown as empty text, and the invoice
        /// overload reads both from invoice.PersonFloatAccount.
        /// </summary>
        private async Task ShowCompeletedAccountData(Belvivex.Core.Data.Models.FloatAccounts? floatAccount)
        {
            if (floatAccount != null)
            {
                lblFloatAccountCode.Text = floatAccount.Code ?? string.Empty;

                lblFloatAccountName.Text = floatAccount.Name ?? string.Empty;
            }
        }

        private async Task ShowCompeletedAccountData(Invoices? invoice)
        {
            if (invoice != null)
            {
                lblFloatAccountCode.Text = invoice.PersonFloatAccount.Code ?? string.Empty;

                lblFloatAccountName.Text = invoice.PersonFloatAccount.Name ?? string.Empty;
            }
        }

        private async Task InitializeCheckStatusDefault()
        {
            // A reference check shows fixed text here. Any other check shows the
            // CheckRecStatusEnum name of CheckRecStatusTypeId.
            txtCheckStatus.Text =
                IsReferenceCheck
                    ? "کارتابل" :
                    AppEnumHelper.GetName<AppEnums.CheckRecStatusEnum>(
                        _checkoutsDto.CheckRecStatusTypeId);

            if (IsReferenceCheck)
            {
                // For a reference check, _checkRecCode 5 gives Checked true and Enabled false, and
                // 0 gives Checked false and Enabled true. A negative code gives Checked false and
                // Enabled false.
                chkIsShowInSettlement.Checked = _checkRecCode > 0;
                chkIsShowInSettlement.Enabled = _checkRecCode == 0;
            }
            else
            {
                chkIsShowInSettlement.Checked = _checkoutsDto.ShowInSettlement;
            }
        }

        private void SetLabelDescriptionData(string _typeString, string typeString0, string typeString, string bankBranchName)
        {
            lblDescription.Text = _typeString;
            lblDescriptionEdit.Text = typeString0;
            lblDescriptionEdit1.Text = typeString;

            // default(DateTime) marks an unset date, so these boxes keep their current text
            // instead of showing the minimum date.
            if (_checkoutsDto.DocDate != default(DateTime))
            {
                Bct.Text =
                    DateTimeHelper.ToPersianDate(
                        _checkoutsDto.DocDate);
            }

            if (_checkoutsDto.DueDate != default(DateTime))
            {
                BcT.Text =
                    DateTimeHelper.ToPersianDate(
                        _checkoutsDto.DueDate);
            }

            // A locked check disables the float-account button and makes the due date and amount
            // read-only. Nothing in this method re-enables them when the check is not locked.
            if (IsLockedCheck)
            {
                BtnBcBCheckFloatAccount1.Enabled = false;
                BcT.ReadOnly = true;
                ChkAmount.ReadOnly = true;
            }

            // IsRegistered selects the Registered or Unregistered member, and the status box shows
            // that member's name from AppEnumHelper.
            AppEnums.CheckRecRegistrationStatusEnum checkRecStatusEnum = _checkoutsDto.IsRegistered
                ? AppEnums.CheckRecRegistrationStatusEnum.Registered
                : AppEnums.CheckRecRegistrationStatusEnum.Unregistered;

            txtCheckRegistrationStatus.Text = AppEnumHelper.GetName((Enum)checkRecStatusEnum);

            Txt_docNo.Text = _checkoutsDto.DocNo;
            txtIssuer.Text = _checkoutsDto.Issuer;
            TxtBankName.Text = _checkoutsDto.BankName ?? string.Empty;
            TxtBranchCity.Text = bankBranchName;
            TxtBranchInfo.Text = _checkoutsDto.BranchInfo ?? string.Empty;
            txtBankAccountNumber.Text = _checkoutsDto.BankAccountNumber ?? string.Empty;
            txtSerialNumber.Text = _checkoutsDto.SerialNumber ?? string.Empty;
            txtSayyadiId.Text = _checkoutsDto.SayyadiId ?? string.Empty;
            // Amount is written with a plain ToString and no format.
            ChkAmount.Text =
                _checkoutsDto.Amount.ToString();
            txtDocReason.Text = _checkoutsDto.DocReason ?? string.Empty;
            txtDescription.Text = _checkoutsDto.Description ?? string.Empty;

            // DocNo, Issuer and the three custom fields are assigned without the ?? string.Empty
            // fallback that the other fields use.
            txtDescriptionTemplate1.Text = _checkoutsDto.CustomField1;
            txtDescriptionTemplate2.Text = _checkoutsDto.CustomField2;
            txtDescriptionTemplate3.Text = _checkoutsDto.CustomField3;
        }

        private void SetLabelTransactionData()
        {
            // For a reference check, the insert user and insert time come from the current session
            // and clock, and the update date and time show the placeholder. Other checks show the
            // stored values, and a missing navigation user falls back to the same placeholder.
            TxtInsertUserName.Text =
                IsReferenceCheck ?
                    Session.Current.UserName :
                    _checkoutsDto.InsertedByNavigation?.Name ??
                    "نامشخص";

            TxtUpdateUserName.Text =
                _checkoutsDto.UpdatedByNavigation?.Name ??
                "نامشخص";

            TxtInsertDt.Text =
                IsReferenceCheck
                    ? DateTimeHelper.ToPersianDate(DateTime.Now)
                    : DateTimeHelper.ToPersianDate(
                        _checkoutsDto.InsertServerDateTime);

            // The "HH:mm:ss" format gives 24-hour time, so 2:05:09 PM is shown as 14:05:09.
            TxtInsertTm.Text =
                IsReferenceCheck
                    ? DateTime.Now.ToString("HH:mm:ss")
                    : Convert.ToDateTime(
                            _checkoutsDto.InsertServerDateTime)
                        .ToString("HH:mm:ss");

            TxtUpdateDt.Text = IsReferenceCheck ? "نامشخص" : DateTimeHelper.ToPersianDate(
                _checkoutsDto.UpdateServerDateTime);

            TxtUpdateTm.Text = IsReferenceCheck
                ? "نامشخص"
                : Convert.ToDateTime(
                        _checkoutsDto.UpdateServerDateTime)
                    .ToString("HH:mm:ss");

            // UpdateVersion is shown whether or not the check is a reference check.
            TxtUpdateVersion.Text =
                _checkoutsDto.UpdateVersion.ToString();
        }
    }
}
