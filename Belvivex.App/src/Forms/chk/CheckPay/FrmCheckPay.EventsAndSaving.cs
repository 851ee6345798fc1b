/*
 * Code-behind for the cheque payment form: it wires the buttons, saves a cheque payment and then
 * either closes the form or resets it, and fills the fields from a loaded cheque. InitControls
 * sets the order of work: LoadCheckPayAsync runs first, and only then can
 * BindSheetDataWithFloatBodyAsync read _viewModel. Binding copies the selected float account, bank
 * account, cheque book and cheque page ids into the form's fields. The two save flows differ in
 * what follows a successful SaveCheckPayAsync, and TrySaveAndCloseAsync also turns a thrown
 * exception into an error dialog.
 */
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
        /// Row shape with an id, a date kept as text, a description and a status name.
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
            // Permissions are applied once, when the form loads.
            ApplyActionPermissions();
        }

        private void btnCustomerCode_Click(object? sender, EventArgs e)
        {
            // Each selection button passes its async opener to EventHandlerExtensions.RunSafe
            // instead of awaiting it in the handler.
            EventHandlerExtensions.RunSafe(() => OpenFloatAccountSelectionFormAsync(), "");
        }

        private void btnBank_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => OpenBankAccountSelectionFormAsync(), "");
        }

        private void btnCheckBooks_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => OpenCheckBookSelectionFormAsync(), "");
        }

        private void BTNEdit_Click(object? sender, EventArgs e)
        {
            // The edit button saves and then starts a new entry instead of closing the form.
            EventHandlerExtensions.RunSafe(() => SaveAndContinueAsync(), "");
        }

        private void ClearSelectedCheckBook_Click(object? sender, EventArgs e)
        {
            ClearSelectedCheckBook();
        }

        #endregion

        #region Methods

        /// <summary>
        /// The result is true only when SaveCheckPayAsync returns true; in that case DialogResult
        /// is set to OK before Close, so the caller can read it.
        /// </summary>
        private async Task<bool> SaveAndCloseAsync()
        {
            if (await SaveCheckPayAsync())
            {
                this.DialogResult = DialogResult.OK;
                CustomMessageBox.Show("", "", MessageBoxButtons.OK, MessageBoxIcon.Information, 3000);
                this.Close();
                return true;
            }

            return false;
        }

        /// <summary>
        /// On a failed save it returns false before NewCheckPayAsync runs, so the user's input
        /// stays on the form.
        /// </summary>
        private async Task<bool> SaveAndContinueAsync()
        {
            if (!await SaveCheckPayAsync())
                return false;

            CustomMessageBox.Show("", "", MessageBoxButtons.OK, MessageBoxIcon.Information, 3000);
            await NewCheckPayAsync();
            return true;
        }

        /// <summary>
        /// Same close path as SaveAndCloseAsync, but with no success message, and any exception is
        /// caught and reported instead of thrown.
        /// </summary>
        private async Task<bool> TrySaveAndCloseAsync()
        {
            try
            {
                if (await SaveCheckPayAsync())
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                // The message joins the exception's text with up to two nested inner exception
                // messages and then the stack trace.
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
            TXTDocDate.Text = text;
        }

        private void SetDueDateText(string text)
        {
            txtDueDate.Text = text;
        }

        private async Task BindSheetDataWithFloatBodyAsync()
        {
            // Returns early while _isNewMode is set or no cheque is loaded, so every field below keeps
            // whatever it showed before.
            if (_isNewMode || _viewModel == null) return;

            txtDocNo.Text = _viewModel.DocNo;
            TXTDocDate.Text = DateTimeHelper.ToPersianDate(_viewModel.DocDate);
            txtDueDate.Text = DateTimeHelper.ToPersianDate(_viewModel.DueDate);
            // Each navigation chain falls back to an empty string, or 0 for ids, when any link in
            // it is null.
            txtFloatAccountId.Text = _viewModel.FloatAccount?.Code ?? string.Empty;
            txtFloatAccountName.Text = _viewModel.FloatAccount?.Name ?? string.Empty;
            _selectedFloatAccountId = _viewModel.FloatAccountId;
            _selectedCompanyBankAccountId = _viewModel.CheckPage?.CheckBook?.BankAccount?.Id ?? 0;
            txtBankName.Text = _viewModel.CheckPage?.CheckBook?.BankAccount?.Name ?? string.Empty;
            txtbank.Text = _viewModel.CheckPage?.CheckBook?.BankAccount?.Code ?? string.Empty;
            _selectedCheckBookId = _viewModel.CheckPage?.CheckBook?.Id ?? 0;
            txtCheckBookNo.Text = _viewModel.CheckPage?.CheckBook?.Name ?? string.Empty;
            _selectedCheckBook = _viewModel.CheckPage?.CheckBook;
            _selectedCheckPageId = _viewModel.CheckPageId;
            // When CheckPage is null, only the ControlText.Currency prefix is shown.
            txtCheckPageNo.Text = ControlText.Currency + _viewModel.CheckPage?.PageSerialNo;
            txtAmount.Text = _viewModel.Amount.ToString();
            txtSayyadNumber.Text = _viewModel.SayyadiId ?? string.Empty;
            txtDocReason.Text = _viewModel.DocReason ?? string.Empty;
            txtDescription.Text = _viewModel.Description ?? string.Empty;
            txtSourceModule.Text = !_isNewMode ? _viewModel.InsertedByNavigation?.Name ?? "کاربر سامانه" : Session.Current.UserName;
            txtSourceDoc.Text = _viewModel.UpdatedByNavigation?.Name ?? "کاربر سامانه";
            txtDepositId.Text = _viewModel.UpdateVersion.ToString();
            // Insert and update times appear twice, as a Persian date and as yyyy-MM-dd HH:mm:ss,
            // with fixed fallback text when the time is null.
            txtiBanCode.Text = DateTimeHelper.ToPersianDate(_viewModel.InsertServerDateTime);
            txtCompanyId.Text = _viewModel.InsertServerDateTime?.ToString("yyyy-MM-dd HH:mm:ss") ?? "کاربر سامانه";
            txtBranchId.Text = DateTimeHelper.ToPersianDate(_viewModel.UpdateServerDateTime);
            txtSourceId.Text = _viewModel.UpdateServerDateTime?.ToString("yyyy-MM-dd HH:mm:ss") ?? "کاربر سامانه";

            // The grid is bound only after all header fields and selected ids are set.
            await BindCheckGridAsync();
        }

        public async Task ChangeCheckPayAsync()
        {
            // Nothing happens unless the service allows changes to this cheque payment.
            if (!await _checkPayService.CanModifyCheckPayAsync(_checkPayId))
                return;

            if (DialogHelper.ShowQuestion(StringHelper.MessageEdit, TitleEdit))
            {
                // After the user confirms, a new form opens for the same id, but only when the id
                // is positive; this form closes in either case.
                if (_checkPayId > 0)
                    FormFactory.CreateCheckPayForm(_checkPayId, false, false).Show();

                Close();
            }
        }

        private async Task InitControls()
        {
            // Loading must come first, because the binding below returns early while _viewModel is
            // null.
            await LoadCheckPayAsync();
            InterestingGrid();
            SetupReadOnlyMode();
            ThreeDigitFormatter.EnableThreeDigitGrouping(txtAmount);
            FourDigitFormatter.EnableFourDigitGrouping(txtSayyadNumber);

            // Only one of C or D runs, depending on _isNewMode; d always runs after it.
            if (_isNewMode)
                await NewCheckPayAsync();
            else
                await BindSheetDataWithFloatBodyAsync();

            // Runs on both paths, after the date fields have been filled.
            await TxtShamsi_TextChanged();
        }

        #endregion
    }
}
