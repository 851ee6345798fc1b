/*
 * Moves the check-payment form on to the next usable check page after a save, and routes the save,
 * delete and print actions through confirmation prompts and button locks. A successful SaveAsync
 * calls LoadNextCheckPageAsync, which clears the form but keeps the bank, account, check book and
 * page context, then looks up the next free page in that book. SaveWithPrintPromptAsync sets the
 * shared _printOnSave flag only while the save runs, and SaveAsync reads that flag to decide what
 * it passes to the check-pay service. The report methods fetch data by the form's Name and
 * _checkPayId and show an error when nothing is found.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using FastReport;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Forms;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.chk.CheckPay
{
    public partial class FrmCheckPay : BaseForm
    {
        private async Task LoadNextCheckPageAsync()
        {
            // These values are captured before ClearFormAsync and restored after it, so the next
            // check stays in the same bank, account and book.
            long id2 = _bankId;
            long id = _accountId;
            long bookId = _checkBookId;
            string name = TxtAccName.Text;
            string chkBookNo = TxtChkBookNo.Text;
            string chkNumber = TxtChequeNo.Text;
            long pageId = _checkPageId;
            await ClearFormAsync();
            _bankId = id2;
            _accountId = id;
            _checkBookId = bookId;
            _checkPageId = pageId;
            TxtAccName.Text = name;
            TxtChkBookNo.Text = chkBookNo;
            TxtChequeNo.Text = chkNumber;
            TxtChequeDate.Text = string.Empty;
            TxtChkAmt.Text = string.Empty;
            TxtAccNo.Text = string.Empty;
            TxtDescription.Text = string.Empty;
            TxtRecipient.Text = string.Empty;
            await using DBContext context = _dbFactory.CreateDbContext();
            try
            {
                // Picks the lowest page Id above the current one in the same book that is not void
                // and not referenced by any CheckPays row. For example, if the current page is 10,
                // page 11 is void and page 12 is unused, page 12 is chosen.
                CheckPages checkPage = await (from m in context.CheckPages
                    where m.CheckBookId == bookId && m.Id > pageId && !m.IsVoid
                                    && !context.CheckPays.Any((CheckPays m1) => m1.CheckPageId == m.Id)
                    orderby m.Id
                    select m).FirstOrDefaultAsync();
                if (checkPage != null)
                {
                    _checkPageId = checkPage.Id;
                    TxtChkPageNo.Text = $"CheckPage-{checkPage.PageSerialNo}";
                    // When a record object is present, it is repointed at the new page so the next
                    // save writes to that page and serial number.
                    if (_currentCheckPay != null)
                    {
                        _currentCheckPay.CheckPageId = checkPage.Id;
                        _currentCheckPay.SerialNumber = checkPage.PageSerialNo.ToString();
                        _currentCheckPay.CheckBookId = bookId;
                    }
                }
                else
                {
                    CustomMessageBox.Show("Check page not found for the given ID", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Zero marks that no page is selected.
                    _checkPageId = 0L;
                    TxtChkPageNo.Text = MessageHelper.GetMessageForControl("Txt_CheckPageId");
                    TxtBankAccNo.Focus();
                }
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(MessageHelper.GetMessageForControl("Err_Get_Ch") + ex.Message);
            }
            // This runs after every branch, including errors, so focus ends on TxtAccNo even when
            // the not-found branch has just focused TxtBankAccNo.
            TxtAccNo.Focus();
        }

        private async Task ShowPrintSelectorAsync()
        {
            // A null result means no report data or file exists for this form and record.
            ReportResult reportResult = await _reportService.GetReportDataAsync(Name, _checkPayId);
            if (reportResult == null)
            {
                DialogHelper.ShowError(MessageHelper.NoRptFile(), Application.ProductName);
                return;
            }
            FrmPrintSelector frm = new FrmPrintSelector(_reportService, _dbFactory, Name, MessageHelper.GetMessageForControl(Name), reportResult, _checkPayId);
            try
            {
                await frm.ShowDialogAsync();
            }
            finally
            {
                if (frm != null)
                {
                    frm.Dispose();
                }
            }
        }

        private async Task ShowReportAsync()
        {
            Report value = await _reportService.GetReportAsync(Name, _checkPayId);
            if (value == null)
            {
                DialogHelper.ShowError(MessageHelper.NoRptFile(), Application.ProductName);
            }
            else
            {
                await value.ShowAsync();
            }
        }

        private async Task SaveWithPrintPromptAsync()
        {
            if (CustomMessageBox.Show(MessageHelper.GetMessageForControl("BankFrmCheckPayPrint"), "Check Pay Print", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
            {
                return;
            }
            // The flag is reset in finally, so a failed or throwing save never leaves
            // print-on-save switched on.
            _printOnSave = true;
            try
            {
                await ButtonHelper.RunFullLockAsync(BtnSave, SaveAsync);
            }
            finally
            {
                _printOnSave = false;
            }
        }

        /// <summary>
        /// Returns false on failed validation, when no record is selected, or when the service
        /// throws; it reloads the next page only on a successful save.
        /// </summary>
        private async Task<bool> SaveAsync()
        {
            if (!ValidateInputs())
            {
                return false;
            }
            if (_currentCheckPay == null)
            {
                CustomMessageBox.Show(MessageHelper.GetMessageForControl("SelectRecord"), GeneralText.CAPTION_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            try
            {
                DBContext cont = _dbFactory.CreateDbContext();
                // The third argument is true when editing an existing record or when saving with
                // print, and false for a plain new save.
                bool flag = _isEdit || _printOnSave;
                bool saved = await _checkPayService.SaveCheckPayAsync(cont, _currentCheckPay, flag);
                if (saved)
                {
                    await this.LoadNextCheckPageAsync();
                }
                return saved;
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(ex.Message, GeneralText.CAPTION_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }

        private async Task DeleteWithConfirmAsync()
        {
            // The delete runs only on a confirmed answer, with the button locked while it runs.
            if (DialogHelper.ShowQuestion(MessageHelper.GetMessageForControl("Check"), MessageHelper.ConfDeleteOfRtn()))
            {
                await ButtonHelper.RunFullLockAsync(this.BtnDelete, DeleteAsync);
            }
        }

        private async Task PrintWithConfirmAsync()
        {
            // Any answer other than No starts printing.
            if (CustomMessageBox.Show(MessageHelper.GetMessageForControl("BankFrmCheckPayPrint"), "Check Pay Print", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) != DialogResult.No)
            {
                await ButtonHelper.RunFullLockAsync(this.BtnDelete, PrintCheckAsync);
            }
        }
    }
}
