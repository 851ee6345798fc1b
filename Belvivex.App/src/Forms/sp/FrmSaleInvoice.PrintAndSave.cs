/*
 * Code for the sale invoice form that opens the person worksheet linked to the invoice's float
 * account, handles button actions run under a single or full lock (two of them only after a yes/no
 * question), saves the invoice, and shows report selection or preview. Saving writes the returned
 * id back onto the invoice object and refreshes the sale order list. The print selector then looks
 * up report data by that same id, so it follows whatever the last successful save stored.
 */
#region Using Directives

using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.sp;
using Belvivex.App.Modules.PrintModule.Forms;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.PrintModule.Utilities;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Helpers;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;

#endregion Using Directives

namespace Belvivex.App.Forms.sp
{
    /// <summary>
    /// فرم فاكتور فروش
    /// </summary>
    public partial class FrmSaleInvoice : BaseForm
    {
        #region متدهای بارگذاری داده

        /// <summary>
        /// باز کردن کاربرگ شخص مرتبط با حساب شناور فاكتور
        /// </summary>
        private async Task OpenPersonWorksheetAsync()
        {
            // Nothing happens once the form is disposed or when the invoice has no positive float
            // account id.
            if (IsDisposed || afJ.PersonFloatAccountId <= 0)
                return;

            try
            {
                await using var context = await afk.CreateDbContextAsync();

                // Despite its name, this variable holds only the PersonId of the matching float
                // account, or null when no row matches.
                var floatAccount = await context.FloatAccounts
                    .AsNoTracking()
                    .Where(fa => fa.Id == this.afJ.PersonFloatAccountId)
                    .Select(fa => fa.PersonId)
                    .FirstOrDefaultAsync();

                // Both a missing float account (null) and a non-positive person id are reported as
                // an error instead of opening a worksheet.
                if (floatAccount == null || floatAccount <= 0)
                {
                    DialogHelper.ShowError(DeveloperMessages.ErrCannotOpenWorksheet, AppMessages.AppTitle);
                }
                else
                {
                    // Value is read only after null was ruled out above; the worksheet opens
                    // modeless, so this method returns right away.
                    FormFactory.CreatePersonWorkSheetForm(floatAccount.Value).Show();
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, DeveloperMessages.ErrCannotOpenWorksheet);
                // The exception text is appended to the message shown to the user, after the error
                // is logged.
                DialogHelper.ShowError($"{AppMessages.NotifAccountCartexLedgeCloseFormMsg}{ex.Message}", AppMessages.AppTitle);
            }
        }

        #endregion متدهای بارگذاری داده

        #region Event Handlers

        /// <summary>
        /// اجرای عملیات دکمه با قفل تکی در حالت غیر نمایشی
        /// </summary>
        private async Task RunSingleLockActionAsync()
        {
            // While afN is set the action is skipped entirely.
            if (afN)
                return;

            await ButtonHelper.RunSingleLockAsync(aGi, aC);
        }

        /// <summary>
        /// رویداد ذخیره پیش‌نویس فاكتور
        /// </summary>
        private async Task SaveDraftAsync()
        {
            // The full lock on the save button only runs after the user answers yes.
            if (DialogHelper.ShowQuestion(DevDataMessages.SaveInvoiceDraftConfirm, DataMessages.SaveInvoiceDraftConfirmTitle))
            {
                await ButtonHelper.RunFullLockAsync(afS.BtnSave, aD);
            }
        }

        /// <summary>
        /// اجرای عملیات دکمه پس از تأیید کاربر
        /// </summary>
        private async Task ConfirmAndRunAsync()
        {
            // The question text differs from the draft confirmation, but the dialog title is
            // shared with it.
            if (DialogHelper.ShowQuestion(DevDataMessages.SaveInvoiceConfirm, DataMessages.SaveInvoiceDraftConfirmTitle))
            {
                await ButtonHelper.RunFullLockAsync(aft, aI);
            }
        }

        /// <summary>
        /// اجرای عملیات دکمه با قفل كامل
        /// </summary>
        private async Task RunFullLockActionAsync()
        {
            await ButtonHelper.RunFullLockAsync(afs, aJ);
        }

        #endregion Event Handlers

        #region ذخیره‌سازی داده‌ها

        /// <summary>
        /// ذخیره فاكتور فروش در دیتابیس و به‌روزرسانی لیست سفارش‌ها
        /// </summary>
        private async Task<(bool isSuccess, long invoiceId)> SaveInvoiceAsync()
        {
            try
            {
                h();
                await I();

                // The third argument passes the inverse of afm.
                var (success, invoiceId, message) = await afL.SaveInvoiceAsync(afJ, AppEnums.InvoiceType.Sale, !afm);

                if (success)
                {
                    this.InvokeSafe(() => DialogHelper.ShowSuccess(AppMessages.InfoSaveSuccess, AppMessages.AppTitle));
                    // Null-conditional: the order list refresh is a no-op when no callback is set.
                    FrmSaleOrderList.RefreshData?.Invoke();
                    // The new id is stored on the invoice so later report lookups use it.
                    afJ.Id = invoiceId;
                    return (true, invoiceId);
                }

                // The save's own message is appended to the warning; a failed save returns id 0.
                this.InvokeSafe(() => DialogHelper.ShowWarning(string.Concat(DeveloperMessages.WarnDBSaveIncomplete, message), AppMessages.ErrTitle));
                return (false, 0);
            }
            catch (Exception ex)
            {
                this.InvokeSafe(() => DialogHelper.ShowError($"{AppMessages.NotifInvoiceViewError}: {ex.Message}", AppMessages.AppTitle));
                // The log entry ends with aGa's text.
                AppLogger.LogError(ex, string.Concat(DeveloperMessages.ErrSaveInvoice, aGa.Text));
                return (false, 0);
            }
        }

        #endregion ذخیره‌سازی داده‌ها

        #region گزارشات فاكتور

        /// <summary>
        /// نمایش پنل انتخاب قالب گزارش فاكتور
        /// </summary>
        private async Task ShowPrintSelectorAsync()
        {
            // Report data is looked up by this form's Name and the invoice id; null means no
            // template was found, so the selector never opens.
            var rData = await afl.GetReportDataAsync(this.Name, afJ.Id);

            if (rData == null)
            {
                CustomMessageBox.Show(DeveloperMessages.InfoAutoReportTemplateNotFound);
                return;
            }

            // نمایش پنل انتخاب قالب گزارش
            await FormDialogHelper.ShowDialogAsync(new FrmPrintSelector(afl, afk, this.Name, UiElementNames.ModuleSaleInvoice, rData, afJ.Id), this);
        }

        /// <summary>
        /// پیش‌نمایش گزارش پیشفرض
        /// </summary>
        private async Task PreviewReportAsync()
        {
            await ReportPrinter.ShowAsync(ad, AppMessages.ReportPreviewCaption);
        }

        #endregion گزارشات فاكتور
    }
}
