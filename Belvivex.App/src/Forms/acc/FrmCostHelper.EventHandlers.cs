/*
 * Event handlers for an editing form: text and check-box edits set the Bha flag, and two pairs of
 * check boxes are kept mutually exclusive while Bhb and BhC record which box of each pair is
 * checked. Two save paths both await H() first, build an AccHelperDocs from h(), and pass it with
 * BhD, Bhb and BhC to BHX.SaveDocumentAsync. On success, one path closes the form with
 * DialogResult.OK and the other stays open and awaits g(). A department picker opens a selector
 * over active DepartmentAccounts, copies the pick into the form and switches the first pair to
 * Bhp. Failures are shown in a CustomMessageBox rather than rethrown.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Lang;
using Belvivex.App.Services.acc;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;

namespace Belvivex.App.Forms.acc
{
    public partial class FrmCostHelper : BaseForm
    {
        #region Methods

        #region Events

        private void TxtCode_TextChanged(object? sender, EventArgs e) => Bha = true;

        /// <summary>
        /// Leaving the field sets Bha and then calls i(), so i() runs on every leave whether or not
        /// the text changed.
        /// </summary>
        private void TxtCode_LostFocus(object? sender, EventArgs e)
        {
            Bha = true;
            i();
        }

        private void TxtName_TextChanged(object? sender, EventArgs e) => Bha = true;

        private void TxtName_LostFocus(object? sender, EventArgs e)
        {
            Bha = true;
            i();
        }

        /// <summary>
        /// Only a box becoming checked acts, and unchecking changes nothing. Bhb therefore keeps
        /// the value set by whichever of Bhp or BhQ was last checked, and is true exactly when Bhp
        /// was that box.
        /// </summary>
        private void ChkExpense_CheckedChanged(object? sender, EventArgs e)
        {
            if (Bhp.Checked)
            {
                BhQ.Checked = false;
                Bhb = true;
                Bha = true;
            }
        }

        private void ChkVat_CheckedChanged(object? sender, EventArgs e)
        {
            if (BhQ.Checked)
            {
                Bhp.Checked = false;
                Bhb = false;
                Bha = true;
            }
        }

        /// <summary>
        /// The second pair follows the same scheme: checking BhR clears Bhq and sets BhC true,
        /// while checking Bhq sets BhC false.
        /// </summary>
        private void ChkDebit_CheckedChanged(object? sender, EventArgs e)
        {
            if (BhR.Checked)
            {
                Bhq.Checked = false;
                BhC = true;
                Bha = true;
            }
        }

        private void ChkCredit_CheckedChanged(object? sender, EventArgs e)
        {
            if (Bhq.Checked)
            {
                BhR.Checked = false;
                BhC = false;
                Bha = true;
            }
        }

        private Task _BtnSave_Click() => D();

        private Task<bool> _BtnSaveAndClose_Click() => ButtonHelper.RunSingleLockAsync(Bhs, _SaveDataAndCloseAsync);

        private Task<bool> _SaveDataAndCloseAsync() => d();

        private Task _ChildForm_VisibleChanged() => E();

        private Task _ChildForm_FormClosed() => e();

        private void _SetCodeText(string code)
        {
            BhK.Text = code;
            Bha = true;
        }

        private Task _BtnRefresh_Click() => F();

        private Task _BtnReset_Click() => f();

        private async Task<bool> _SaveAndCloseFormAsync()
        {
            // A false result from H() stops the method before any document is built or saved.
            if (!await H()) return false;

            try
            {
                AccHelperDocs document = h();
                // Item1 of the returned tuple reports success, and Item2 holds the message shown
                // in either case.
                var result = await BHX.SaveDocumentAsync(document, BhD, Bhb, BhC);

                if (result.Item1)
                {
                    CustomMessageBox.Show(result.Item2, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information, 3000);
                    // BHY is switched to View and Bha cleared before Close, so both already hold
                    // their saved values while the form closes.
                    BHY = AppEnums.FormMode.View;
                    Bha = false;
                    I();
                    DialogResult = DialogResult.OK;
                    Close();
                    return true;
                }

                CustomMessageBox.Show(result.Item2, AppLang.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (Exception ex)
            {
                // The message includes at most two levels of inner exception and then the stack
                // trace; deeper inner exceptions are not shown.
                string message = AppLang.Actions_Load_Failed + ex.Message;
                if (ex.InnerException != null)
                {
                    message += "\nInner: " + ex.InnerException.Message;
                    if (ex.InnerException.InnerException != null)
                    {
                        message += "\nDetail: " + ex.InnerException.InnerException.Message;
                    }
                }
                message += "\nStack: " + ex.StackTrace;
                CustomMessageBox.Show(message, AppLang.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        private Task _BtnReload_Click() => G();

        private async Task<bool> _SaveAndRefreshAsync()
        {
            if (!await H()) return false;

            try
            {
                AccHelperDocs document = h();
                var result = await BHX.SaveDocumentAsync(document, BhD, Bhb, BhC);

                if (result.Item1)
                {
                    CustomMessageBox.Show(result.Item2, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information, 3000);
                    // Unlike the close path, success here keeps the form open and leaves BHY and
                    // Bha as they were in this method before awaiting g().
                    await g();
                    return true;
                }

                CustomMessageBox.Show(result.Item2, AppLang.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (Exception ex)
            {
                string message = AppLang.Actions_Load_Failed + ex.Message;
                if (ex.InnerException != null)
                {
                    message += "\nInner: " + ex.InnerException.Message;
                    if (ex.InnerException.InnerException != null)
                    {
                        message += "\nDetail: " + ex.InnerException.InnerException.Message;
                    }
                }
                message += "\nStack: " + ex.StackTrace;
                CustomMessageBox.Show(message, AppLang.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        #endregion Events

        #region Grid and Data

        private async Task _LoadDepartmentByNameAsync()
        {
            // In View mode the picker never opens.
            if (BHY == AppEnums.FormMode.View) return;

            try
            {
                // The context is disposed when the method exits, whether or not a department was
                // picked.
                await using DBContext context = await BHx.CreateDbContextAsync();

                DepartmentAccounts? _Department = await SelectorService.ShowSelectorAsync<DepartmentAccounts>(
                    context,
                    AppLang.All_AccountSelectionTitle,
                    a => a.IsActive,
                    a => a.Code + AppLang.Actions_Separator + a.Name,
                    a => a.Id.ToString(),
                    a => a.Code,
                    false,
                    null,
                    new Size(450, 550));

                // A cancelled selector returns null and leaves every field unchanged.
                if (_Department != null)
                {
                    Bhn.Text = _Department.Name;
                    Bho.Text = _Department.Code;
                    BHz = _Department.Id;
                    // Forcing Bhp on, BhQ off and Bhb true gives the same state that checking Bhp
                    // produces in its own handler.
                    Bhp.Checked = true;
                    BhQ.Checked = false;
                    Bhb = true;
                    Bha = true;
                }
            }
            catch (Exception ex) { CustomMessageBox.Show(AppLang.Actions_Load_Failed + ex.Message, AppLang.Error, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        #endregion Grid and Data
        #endregion Methods
    }
}
