/*
 * Voids a check payment chosen in the list grid. It checks the selection and the check's state,
 * asks for a description and a confirmation, and then opens one database transaction. Inside it,
 * it removes the linked accounting document, moves the check payment to عودت_به_حساب, marks its
 * check page void and adds a history detail row. If anything throws, the transaction is rolled
 * back, the error is logged and the user sees it.
 */
using FastReport;
using FastReport.Data;
using FastReport.Export.Pdf;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.ViewModels.Acc;
using Belvivex.App.ViewModels.Chk;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.chk.CheckPay
{
    public partial class FrmCheckPayList : BaseForm
    {
        /// <summary>
        /// Each guard returns early, so nothing is written unless several conditions all hold: the
        /// row binds a CheckPayListItemViewModel with a positive Id, the check is in status صادره,
        /// its page is not already void, and a description was entered and confirmed.
        /// </summary>
        private async Task btnCheckPayVoid_Click(object sender, EventArgs e)
        {
            if (dgvCheckPays.CurrentRow == null)
            { CustomMessageBox.Show("چک انتخاب نشده است.", "خطا", icon: MessageBoxIcon.Warning); return; }
            // A row bound to some other type returns silently, without the warning shown for a
            // missing row.
            if (dgvCheckPays.CurrentRow?.DataBoundItem is not CheckPayListItemViewModel selected) return;

            long selectedCheckPayId = selected.Id;
            if (selectedCheckPayId <= 0) return;

            // The same context loads the entity and later writes it, so the checkPay object stays
            // tracked and is changed in place.
            await using var context = await _dbFactory.CreateDbContextAsync();

            // The page is included because it is checked and then edited, and the float account
            // because its name appears in the confirmation text.
            var checkPay = await context.CheckPays
                .Include(x => x.CheckPayDetails)
                .Include(x => x.CheckPage)
                .Include(x => x.FloatAccount)
                .FirstOrDefaultAsync(x => x.Id == selectedCheckPayId);

            if (checkPay == null)
            { CustomMessageBox.Show("چک مورد نظر یافت نشد.", "خطا", icon: MessageBoxIcon.Error); return; }
            // Only status صادره can be voided; a check already in عودت_به_حساب, for example, shows
            // its current status name and stops.
            if ((CheckPayStatusEnum)checkPay.CheckPayStatusTypeId != CheckPayStatusEnum.صادره)
            { CustomMessageBox.Show("این چک باطل قابل باطل کردن نیست.\nوضعیت فعلی: " + AppEnumHelper.GetName((CheckPayStatusEnum)checkPay.CheckPayStatusTypeId), "خطا", icon: MessageBoxIcon.Warning); return; }

            if (checkPay.CheckPage != null && checkPay.CheckPage.IsVoid)
            { CustomMessageBox.Show("این چک متعلق به چک باطل است و قابل باطل کردن نیست.", "خطا", icon: MessageBoxIcon.Warning); return; }

            string description = GetDescriptionForVoidAction("باطل کردن چک پرداخت \nسند",
                $"باطل چک پرداخت با شماره سریال {checkPay.CheckPage?.PageSerialNo}", this);
            // An empty or whitespace description cancels the action before anything is changed.
            if (string.IsNullOrWhiteSpace(description))
            { CustomMessageBox.Show("به دلیل عدم وارد کردن شرح، عملیات باطل کردن چک پرداخت لغو شد.", "توجه", icon: MessageBoxIcon.Warning); return; }

            decimal checkpayAmount = checkPay.Amount;
            string checkpayAmountStr = checkpayAmount.ToString(AppStaticData.DefaultPriceFormat);

            string confirmMessage =$"آیا اطمینان دارید که می‌خواهید چک پرداخت به شماره سریال '{checkPay.CheckPage?.PageSerialNo}'\n" +
                $"به مبلغ {checkpayAmountStr} {AppSettingsHolder.GetCurrencyName()}\nبه حساب '{checkPay.FloatAccount?.Name ?? "نامشخص"}'مسترد شود؟\n" +
                $"شرح مستردی: {description}";
            var confirmResult = CustomMessageBox.Show(confirmMessage + $"\n\nبرای تایید روی دکمه بله کلیک کنید.", "تایید باطل مستردی چک پرداخت", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

            if (confirmResult != DialogResult.Yes) return;
            // The outer finally resets the cursor, whether the commit succeeds or an error is
            // reported.
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // The inner catch rolls back and rethrows, so the outer catch is the one place
                // that logs and shows the error.
                await using var transaction = await context.Database.BeginTransactionAsync();
                try
                {
                    // The document is found by the check-payment document type id together with
                    // this check payment's Id.
                    var deleteResult = await _accDocRepo.DeleteDocumentAsync(context, AccDocTypeCache.TryGetId(SystemDocType.AccDocType_CheckPayment), checkPay.Id);

                    // A failed delete does not throw; it only shows a warning, and the void goes
                    // on in the same transaction.
                    if (!deleteResult.Success && !IsDisposed)
                    { CustomMessageBox.Show($"هشدار: سند حسابداری مربوط به چک پرداخت با کد {checkPay.Id} یافت نشد یا نتوانست حذف شود.\nپیام سیستم: {deleteResult.Message}"); }

                    // One server time is read from the database and used for the update stamp, the
                    // detail DocDate and the insert time.
                    var now = DateTimeHelper.GetServerDateTime(context);

                    checkPay.CheckPayStatusTypeId = (long)CheckPayStatusEnum.عودت_به_حساب;
                    checkPay.UpdateVersion = checkPay.UpdateVersion + 1;
                    checkPay.UpdateServerDateTime = now;
                    context.CheckPays.Update(checkPay);
                    await context.SaveChangesAsync();

                    // The page description gets the current Persian date in front of the user's
                    // text.
                    if (checkPay.CheckPage != null)
                    {
                        checkPay.CheckPage.IsVoid = true;
                        checkPay.CheckPage.Description = "باطل شده در تاریخ " + DateTimeHelper.GetCurrentPersianDate() + " - " + description;

                        context.CheckPages.Update(checkPay.CheckPage);
                        await context.SaveChangesAsync();
                    }

                    // The new detail row records the status change as history, stamped with the
                    // session's company, branch, fiscal year and user.
                    var newDetail = new CheckPayDetails()
                    {
                        CompanyId = Session.Current.CompanyId,
                        BranchId = Session.Current.BranchId,
                        FiscalYearId = Session.Current.FiscalYearId,
                        CheckPayId = checkPay.Id,
                        CheckPayStatusTypeId = (long)CheckPayStatusEnum.عودت_به_حساب,
                        DocDate = now,
                        FloatAccountId = checkPay.FloatAccountId,
                        Description = "باطل شده - " + description,
                        InsertedBy = Session.Current.UserId,
                        InsertServerDateTime = now
                    };
                    context.CheckPayDetails.Add(newDetail);
                    await context.SaveChangesAsync();

                    // All three saves run inside the transaction, so an exception before this
                    // point undoes every one of them.
                    await transaction.CommitAsync();

                    // The IsDisposed checks skip messages and the grid refresh if the form closed
                    // during the awaits.
                    if (!IsDisposed)
                    {
                        CustomMessageBox.Show($"چک پرداخت با شماره کاربری '{checkPay.CheckPage?.PageSerialNo}' باطل و مستردی شد.", "موفقیت", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        await RefreshDgvHandeler();
                    }
                }
                catch (Exception)
                {
                    await transaction.RollbackAsync();
                    throw;
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                { CustomMessageBox.Show("خطا در باطل کردن چک پرداخت: " + ex.Message, "خطا", icon: MessageBoxIcon.Error); }
            }
            finally { Cursor.Current = Cursors.Default; }
        }
    }
}
