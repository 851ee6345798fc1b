using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Dtos;
using Microsoft.Extensions.Options;

namespace Belvivex.App.Forms.chk.CheckPay
{
    public partial class FrmCheckPay : BaseForm
    {
        #region Properties

        /// <summary>
        /// The string members carry null! initialisers, so whoever creates an instance must assign
        /// them.
        /// </summary>
        public class CheckPayDetailViewModel
        {
            public long Id { get; set; }
            public string Fdate { get; set; } = null!;
            public string Description { get; set; } = null!;
            public string StatusName { get; set; } = null!;
        }

        #endregion

        #region Events Handlers

        private void FrmCheckPay_Load(object? sender, EventArgs e)
        {
            h();
        }

        private void btnCustomerCode_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => I(), "");
        }

        private void btnBank_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => i(), "");
        }

        private void btnCheckBooks_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => J(), "");
        }

        private void E1_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => j(), "");
        }

        private void BFF_Click(object? sender, EventArgs e)
        {
            K();
        }

        #endregion

        #region Methods

        /// <summary>
        /// DialogResult is set before Close so a caller using ShowDialog receives OK.
        /// </summary>
        private async Task<bool> SaveAndCloseAsync()
        {
            if (await F())
            {
                this.DialogResult = DialogResult.OK;
                CustomMessageBox.Show("", "", MessageBoxButtons.OK, MessageBoxIcon.Information, 3000);
                this.Close();
                return true;
            }

            return false;
        }

        /// <summary>
        /// When saving fails, H is not called, so the entered values stay for correction.
        /// </summary>
        private async Task<bool> SaveAndContinueAsync()
        {
            if (!await F())
                return false;

            CustomMessageBox.Show("", "", MessageBoxButtons.OK, MessageBoxIcon.Information, 3000);
            await H();
            return true;
        }

        /// <summary>
        /// Unlike SaveAndCloseAsync, this shows no success message and catches exceptions instead
        /// of letting them reach the caller.
        /// </summary>
        private async Task<bool> TrySaveAndCloseAsync()
        {
            try
            {
                if (await F())
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                // The error text joins the message, up to two levels of inner exception messages
                // and the stack trace; deeper inner exceptions are dropped.
                string message = "" + ex.Message;
                if (ex.InnerException != null)
                {
                    message = message + "" + ex.InnerException.Message;
                    if (ex.InnerException.InnerException != null)
                        message = message + "" + ex.InnerException.InnerException.Message;
                }
                message = message + "" + ex.StackTrace;

                CustomMessageBox.Show(message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        private void SetDocDateText(string text)
        {
            BFf.Text = text;
        }

        private void SetDueDateText(string text)
        {
            Bez.Text = text;
        }

        private async Task BindSheetDataWithFloatBodyAsync()
        {
            // Returns early while Bej is set or no cheque is loaded, so every field below keeps
            // whatever it showed before.
            if (Bej || _currentCheckPay == null) return;

            BFO.Text = _currentCheckPay.DocNo;
            BFf.Text = DateTimeHelper.ToPersianDate(_currentCheckPay.DocDate);
            Bez.Text = DateTimeHelper.ToPersianDate(_currentCheckPay.DueDate);
            BFi.Text = _currentCheckPay.FloatAccount?.Code ?? string.Empty;
            BFJ.Text = _currentCheckPay.FloatAccount?.Name ?? string.Empty;
            Bel = _currentCheckPay.FloatAccountId;
            // The bank account and cheque book ids fall back to 0 when the page, book or account
            // navigation is not loaded.
            BeM = _currentCheckPay.CheckPage?.CheckBook?.BankAccount?.Id ?? 0;
            BFa.Text = _currentCheckPay.CheckPage?.CheckBook?.BankAccount?.Name ?? string.Empty;
            BFA.Text = _currentCheckPay.CheckPage?.CheckBook?.BankAccount?.Code ?? string.Empty;
            Bem = _currentCheckPay.CheckPage?.CheckBook?.Id ?? 0;
            BFG.Text = _currentCheckPay.CheckPage?.CheckBook?.Name ?? string.Empty;
            Ben = _currentCheckPay.CheckPage?.CheckBook;
            BeN = _currentCheckPay.CheckPageId;
            // If CheckPage is null, the concatenation yields only the ControlText.Currency prefix,
            // because a null string joins as empty.
            BFk.Text = ControlText.Currency + _currentCheckPay.CheckPage?.PageSerialNo;
            BFB.Text = _currentCheckPay.Amount.ToString();
            BFE.Text = _currentCheckPay.SayyadiId ?? string.Empty;
            BFD.Text = _currentCheckPay.DocReason ?? string.Empty;
            BFc.Text = _currentCheckPay.Description ?? string.Empty;
            Bes.Text = !Bej ? _currentCheckPay.InsertedByNavigation?.Name ?? "کاربر سامانه" : Session.Current.UserName;
            BeS.Text = _currentCheckPay.UpdatedByNavigation?.Name ?? "کاربر سامانه";
            BeY.Text = _currentCheckPay.UpdateVersion.ToString();
            BeW.Text = DateTimeHelper.ToPersianDate(_currentCheckPay.InsertServerDateTime);
            // A missing timestamp shows the same fallback text as the user name fields, not an
            // empty box.
            BeV.Text = _currentCheckPay.InsertServerDateTime?.ToString("yyyy-MM-dd HH:mm:ss") ?? "کاربر سامانه";
            BeU.Text = DateTimeHelper.ToPersianDate(_currentCheckPay.UpdateServerDateTime);
            BeT.Text = _currentCheckPay.UpdateServerDateTime?.ToString("yyyy-MM-dd HH:mm:ss") ?? "کاربر سامانه";

            await E();
        }

        /// <summary>
        /// Returns without any message when the service refuses modification.
        /// </summary>
        public async Task ChangeCheckPayAsync()
        {
            if (!await _CheckPayService.CanModifyCheckPayAsync(CheckPayKey))
                return;

            if (DialogHelper.ShowQuestion(StringHelper.MessageEdit, TitleEdit))
            {
                // A new form opens only for a positive key, but this form closes after
                // confirmation either way.
                if (CheckPayKey > 0)
                    FormFactory.CreateCheckPayForm(CheckPayKey, false, false).Show();

                Close();
            }
        }

        private async Task InitControls()
        {
            await a();
            B();
            b();
            ThreeDigitFormatter.EnableThreeDigitGrouping(BFB);
            FourDigitFormatter.EnableFourDigitGrouping(BFE);

            // Only one of C or D runs, depending on Bej; d always runs after it.
            if (Bej)
                await C();
            else
                await D();

            await d();
        }

        #endregion
    }
}
