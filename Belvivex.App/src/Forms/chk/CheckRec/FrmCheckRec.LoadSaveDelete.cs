/*
 * Loads, assembles, deletes and navigates a received check record held in CheckRecInput, using a
 * fresh database context from dbFactory for each handler. The loading handler resolves the float
 * account name and the target bank account text and writes them to the form, then calls FillInput
 * only for an existing check. The save handler copies session ids, parsed dates and control values
 * into CheckRecInput and replaces its detail rows with a single row built from fromHeadId. The
 * delete handler asks for confirmation and passes CheckRecInput.Id to checkRecRepo.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.chk.CheckRec
{
    public partial class FrmCheckRec : BaseForm
    {
        #region Async Events

        private async Task FrmCheckRec_Loading(object? sender, EventArgs e)
        {
            using var db = await dbFactory.CreateDbContextAsync();

            var checkType = AppEnumHelper.GetName<AppEnums.CheckType>(CheckRecInput.CheckTypeId);
            string? checkFormat = AppEnumHelper.GetName<AppEnums.CheckFormat>(CheckRecInput.CheckFormatId);
            string floatAccountName = Ict.z();

            // Only the first detail row is read; it is null when the list is empty.
            CheckRecDetails? headItem = CheckRecInput.CheckRecDetails.FirstOrDefault();

            // fromHeadId is the default, and it is replaced only when editing with a first row
            // whose FloatAccountId is above zero. For example, fromHeadId 5 and a row with 12 give
            // 12, while a new check keeps 5.
            long floatAccountId = fromHeadId;

            if (!newCheck && headItem != null
                && headItem.FloatAccountId > 0)
            {
                floatAccountId = headItem.FloatAccountId.Value;
            }

            if (floatAccountId > 0)
            {
                var floatLoadHead = await db.FloatAccounts
                                           .FindAsync(floatAccountId);

                // FindAsync returns null for an unknown id, so the name falls back to Ict.z().
                floatAccountName = floatLoadHead?.Name ?? Ict.z();
            }

            string bankAccountDetail = Ict.z();

            if (CheckRecInput.TargetBankAccountId > 0)
            {
                var acLoadHead = await db.BankAccounts
                    .FindAsync(CheckRecInput.TargetBankAccountId);

                if (acLoadHead != null)
                {
                    string acName = acLoadHead.Name ?? Ict.z();
                    string branchName = acLoadHead.BranchName ?? Ict.z();
                    string acNumber = acLoadHead.AccountNumber ?? Ict.z();
                    string acOwnerName = acLoadHead.AccountOwnerName ?? Ict.z();

                    // Joins the four bank account fields with Ict.q(), and each null field is
                    // replaced by Ict.z(). The text stays Ict.z() when the id is zero or no
                    // account is found.
                    bankAccountDetail = $"{acName}{Ict.q()}{branchName}{Ict.q()}{acNumber}{Ict.q()}{acOwnerName}";
                }
            }

            // Control updates go through InvokeSafe, because this handler writes to the form after
            // its awaits.
            this.InvokeSafe(() =>
            {
                txtCheckType.Text = checkType + Ict.r() + checkFormat;
            });

            this.InvokeSafe(() =>
            {
                txtBankAccount.Text = bankAccountDetail;
            });

            if (!newCheck)
            {
                await FillInput();
            }
        }

        private async Task BtnSave_Click(object? sender, EventArgs e)
        {
            var db = await dbFactory.CreateDbContextAsync();

            CheckRecInput.CompanyId = Session.Current.CompanyId;
            CheckRecInput.BranchId = Session.Current.BranchId;
            CheckRecInput.FiscalYearId = Session.Current.FiscalYearId;

            // Both status ids are set to 1 on every save, for new and existing checks alike.
            CheckRecInput.CheckRecStatusTypeId = 1;
            CheckRecInput.RecordStatusTypeId = 1;

            if (!string.IsNullOrWhiteSpace(txtDocNo.Text))
            {
                CheckRecInput.DocNo = txtDocNo.Text;
            }

            // A date that fails to parse leaves the earlier DocDate unchanged, and the same holds
            // for DueDate below.
            if (DateTimeHelper.TryParsePersianDateToGregorian(txtDocDate.Text, out var docDate))
            {
                CheckRecInput.DocDate = docDate;
            }

            if (DateTimeHelper.TryParsePersianDateToGregorian(txtDueDate.Text, out var dueDate))
            {
                CheckRecInput.DueDate = dueDate;
            }

            if (selectedFloatAccountId > 0)
            {
                CheckRecInput.FloatAccountId = selectedFloatAccountId;
            }

            CheckRecInput.Issuer = txtIssuerName.Text.Trim();
            // Convert.ToDecimal throws FormatException when the text is not a number in the
            // current culture, and this happens before any other check.
            CheckRecInput.Amount = Convert.ToDecimal(txtAmount.Text);
            CheckRecInput.DocReason = txtDocReason.Text.Trim();
            CheckRecInput.BankName = txtBankName.Text.Trim();
            CheckRecInput.BranchInfo = txtBranch.Text.Trim();
            CheckRecInput.BankAccountNumber = txtBankAccountNumber.Text.Trim();
            CheckRecInput.SerialNumber = txtCheckSerial.Text.Trim();
            // Unlike the trimmed fields around it, the text is not trimmed; every occurrence of
            // Ict.s() is replaced with Ict.z().
            CheckRecInput.SayyadiId = txtSayyadiId.Text.Replace(Ict.s(), Ict.z());
            CheckRecInput.Description = txtDescription.Text.Trim();
            CheckRecInput.ShowInSettlement = chkToBeSettled.Checked;

            CheckRecInput.CustomField1 = txtCustomField1.Text.Trim();
            CheckRecInput.CustomField2 = txtCustomField2.Text.Trim();
            CheckRecInput.CustomField3 = txtCustomField3.Text.Trim();

            if (fromHeadId > 0)
            {
                    // Any detail rows already on CheckRecInput are discarded. The single new row
                    // copies the header's company, branch, fiscal year and DocDate, so DocDate
                    // must be assigned above before this runs.
                    CheckRecInput.CheckRecDetails =
                    [
                        new()
                    {
                        CompanyId = CheckRecInput.CompanyId,
                        BranchId = CheckRecInput.BranchId,
                        FiscalYearId = CheckRecInput.FiscalYearId,
                        DocDate = CheckRecInput.DocDate,
                        CheckRecStatusTypeId = 1,
                        FloatAccountId = fromHeadId,
                        Description = Ict.bVs() + CheckRecInput.SerialNumber,
                        InsertedBy = Session.Current.UserId,
                        InsertServerDateTime =  DateTimeHelper.GetServerDateTime(db)
                    }
                ];
            }

            else
            {
                // With no positive fromHeadId the handler throws, after CheckRecInput has already
                // been filled from the controls.
                throw new Exception(Ict.bVT());
            }

            if (newCheck)
            {
                CheckRecInput.InsertedBy = Session.Current.UserId;
                CheckRecInput.InsertServerDateTime = DateTimeHelper.GetServerDateTime(db);
                // A new record starts at version 1, while an edit raises the loaded version by
                // one, for example from 3 to 4.
                CheckRecInput.UpdateVersion = 1;
                CheckRecInput.UniqueId = Guid.NewGuid();
            }

            else
            {
                CheckRecInput.UpdatedBy = Session.Current.UserId;
                CheckRecInput.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(db);
                CheckRecInput.UpdateVersion++;

            }
        }

        /// <summary>
        /// Turns on digit grouping for the amount and Sayyadi id boxes, then awaits each setup step
        /// in turn, so each step finishes before the next one starts.
        /// </summary>
        private async Task UpdateFromInput()
        {
            ThreeDigitFormatter.EnableThreeDigitGrouping(txtAmount);
            FourDigitFormatter.EnableFourDigitGrouping(txtSayyadiId);

            await LoadComboBoxesAsync();
            BuildValidationRules();
            ConfigureControls();
            ApplyFormMode();
            await LoadCustomFieldsAsync();
        }

        private async Task BtnDelete_Click(object? sender, EventArgs e)
        {
            // Button2 is the default, so pressing Enter answers No and deletes nothing.
            if (CustomMessageBox.Show(Ict.bVr(), Ict.BfN(),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                // The button stays disabled while the delete is awaited, which blocks repeated
                // clicks; the finally block turns it back on after success, failure or an
                // exception.
                actionBar.BtnDelete.Enabled = false;

                try
                {
                    // The repository reports failure through the returned flag and message, and
                    // those are shown to the user. Thrown exceptions are shown by the catch block
                    // instead.
                    var (result, message) = await checkRecRepo.DeleteCheckRecAsync(CheckRecInput.Id);

                    if (result)
                    {
                        CustomMessageBox.Show(Ict.bVS(), Ict.mj(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // Setting DialogResult to OK before Close lets the caller tell a completed
                        // delete apart from a cancelled one.
                        DialogResult = DialogResult.OK;

                        Close();
                    }

                    else
                    {
                        CustomMessageBox.Show(message, Ict.bgY(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                catch (Exception ex)
                {
                    CustomMessageBox.Show(Ict.baq() + ex.Message, Ict.Fu(),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                finally
                {
                    actionBar.BtnDelete.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Moves focus to the serial box only when a float account is selected and its row still
        /// exists; in every other case nothing happens.
        /// </summary>
        private async Task ButtonFloatAccount_Click(object? sender, EventArgs e)
        {
            if (selectedFloatAccountId > 0)
            {
                using var db = await dbFactory.CreateDbContextAsync();

                var floatAccount = await db.FloatAccounts
                    .FirstOrDefaultAsync(c => c.Id == selectedFloatAccountId);

                if (floatAccount != null)
                {
                    this.InvokeSafe(() =>
                    {
                        ActiveControl = txtCheckSerial;
                    });
                }
            }
        }
        #endregion

        #region Event Handlers

        #endregion

        #region UI Methods

        #endregion

        #region Logic

        #endregion

        #region DataBase

        #endregion
    }
}
