/*
 * Drives the toolbar actions, the date filters and the two invoice actions of the tax invoice
 * list: changing send status and sending a selected invoice. Sending first runs a fixed series of
 * checks and a confirmation. It then creates a new record from the selected invoice, loads that
 * record and sends it through SendService. Both invoice actions end by reloading the grid, so the
 * grid shows their results only through that reload.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.TaxModule.ViewModels;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using static Belvivex.App.Modules.TaxModule.Enums.TaxEnums;

namespace Belvivex.App.Modules.TaxModule.Forms;

public partial class FrmTaxInvoiceList : BaseForm
{
    /// <summary>
    /// Refresh hands its async load to RunSafe without a cancellation token.
    /// </summary>
    private void BtnRefresh_Click(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(() => LoadDataAsync(), CancellationToken.None);
    private void BtnExportToExcel_Click(object? sender, EventArgs e) => ExportToExcel();
    private void BtnSearch_Click(object? sender, EventArgs e) => ApplySearchAndRefresh();
    private void BtnClose_Click(object? sender, EventArgs e) => Close();

    /// <summary>
    /// The text box is written before ApplyFiltersAsync starts, so filtering already sees the new
    /// from-date.
    /// </summary>
    private void SetFromDate(string date)
    {
        ((Control)sA.TxtFromDate).Text = date;
        EventHandlerExtensions.RunSafe(() => ApplyFiltersAsync(0), CancellationToken.None);
    }

    /// <summary>
    /// Same order as SetFromDate: set the to-date text first, then re-run filtering.
    /// </summary>
    private void SetToDate(string date)
    {
        ((Control)sA.TxtToDate).Text = date;
        EventHandlerExtensions.RunSafe(() => ApplyFiltersAsync(0), CancellationToken.None);
    }

    /// <summary>
    /// Collects each selected row bound to a TaxInvoiceListViewModel and skips any other rows. With
    /// no such rows it returns without a message. The grid reloads only when the dialog returns OK,
    /// and it passes true here, unlike the false passed after a send.
    /// </summary>
    private async Task ChangeSelectedInvoiceSendStatusAsync()
    {
        var selectedInvoices = new List<TaxInvoiceListViewModel>();
        foreach (DataGridViewRow row in dgvInvoices.SelectedRows)
        {
            if (row.DataBoundItem is TaxInvoiceListViewModel invoice)
            {
                selectedInvoices.Add(invoice);
            }
        }

        if (selectedInvoices.Count == 0)
            return;

        // Open the status change dialog
        var dialog = new FrmTaxInvoiceSendStatusChange(InvoiceService, selectedInvoices);
        var result = await dialog.ShowDialogAsync(this);

        if (result == DialogResult.OK)
        {
            // Reload data after status change
            await ReloadDataAsync(true);
        }
    }

    /// <summary>
    /// Each check warns and returns in order: no grid data, no selection, empty taxid, revoked with
    /// a cancellation record, ins equal to 3, missing status, or a status outside the resendable
    /// set. An invoice that passes still needs one confirmation before anything is created.
    /// </summary>
    private async Task SendSelectedInvoiceAsync()
    {
        if (!HasGridData())
            return;

        TaxInvoiceListViewModel? selectedInvoice = SelectedInvoice();

        if (selectedInvoice == null)
        {
            DialogHelper.ShowWarning("لطفاً یک فاکتوری برای ارسال انتخاب کنید", "اطلاعات");
            return;
        }

        if (string.IsNullOrWhiteSpace(selectedInvoice.taxid))
        {
            DialogHelper.ShowWarning("فاکتور انتخاب شده کد مالیاتی ندارد", "اطلاعات");
            return;
        }

        // کنترل‌های قبلی: اگر فاکتور نیاز به اصلاح داشته باشد، اجازه ارسال داده نمی‌شود
        if (selectedInvoice.isRevoked)
        {
            // For a revoked invoice, an existing cancellation record blocks sending. Without one,
            // the user must confirm the resend.
            bool hasCancellationRecord = await InvoiceService.HasCancellationRecordAsync(selectedInvoice.Id);
            if (hasCancellationRecord)
            {
                DialogHelper.ShowWarning("فاکتور نیاز به اصلاح دارد و قابل ارسال نیست", "اطلاعات");
                return;
            }
            if (!DialogHelper.ShowQuestion("این فاکتور قبلاً ارسال شده است، آیا می‌خواهید دوباره ارسال کنید؟"))
                return;
        }
        if (selectedInvoice.ins == 3)
        {
            DialogHelper.ShowWarning("فاکتورهای اصالت عملکرد باید از مسیر بروز رسانی عملکرد ارسال شوند", "اطلاعات");
            return;
        }
        // A null ApprovalStatus is treated as NOT_FOUND, so an invoice with no recorded status
        // stops at the next check.
        var approvalStatus = selectedInvoice.ApprovalStatus ?? ApprovalStatus.NOT_FOUND.ToString();
        if (approvalStatus == ApprovalStatus.NOT_FOUND.ToString())
        {
            DialogHelper.ShowWarning("فاکتور مورد نظر در سامانه مودیان یافت نشد، احتمالا عدم صحت مجدد فاکتور در پرداخت وزارت داده است", "اطلاعات");
            return;
        }
        // Only these four statuses pass. Any other value shows its caption and returns.
        if (!new[] { ApprovalStatus.APPROVED.ToString(), ApprovalStatus.SYSTEMIC_APPROVED.ToString(), ApprovalStatus.NO_NEED_REACTION.ToString(), ApprovalStatus.AWAITING_REACTION.ToString() }.Contains(approvalStatus))
        {
            string approvalStatusCaption = GetApprovalStatusCaption(approvalStatus);
            DialogHelper.ShowWarning($"فاکتور مورد نظر به دلیل وضعیت تایید آن ({approvalStatusCaption}) قابل ارسال مجدد نیست.", "اطلاعات");
            return;
        }

        // isApproved only picks the confirmation wording and the success message. Both branches
        // create and send a new record.
        var isApproved = new[] { ApprovalStatus.APPROVED.ToString(), ApprovalStatus.SYSTEMIC_APPROVED.ToString() }.Contains(approvalStatus);
        if (isApproved)
        {
            string approvalStatusCaption = GetApprovalStatusCaption(approvalStatus);
            var result = DialogHelper.ShowQuestion(
                $"فاکتور {selectedInvoice.InvoiceNumber} با کد مالیاتی {selectedInvoice.taxid} در وضعیت '{approvalStatusCaption}' قرار دارد.\n" +
                $"آیا یک فاکتور اصلاحی برای این فاکتور ارسال می‌شود؟");
            if (!result)
                return;
        }
        else
        {
            var result = DialogHelper.ShowQuestion(
                $"آیا از ارسال فاکتور {selectedInvoice.InvoiceNumber} با کد مالیاتی {selectedInvoice.taxid} مطمئن هستید؟");
            if (!result)
                return;
        }

        // The token is created only after every check and confirmation passes, so the returns
        // above never reach EndOperation.
        var token = CreateCancellationToken("btnSend", true);

        try
        {
            // The id returned here, not the selected one, is what gets loaded and sent. A null id
            // ends the send after a reload.
            long? newInvoiceId = await InvoiceService.CreateCancellationRecordAsync(selectedInvoice.Id);
            // Cancellation is checked after each awaited call rather than passed into it, so a
            // running call finishes before cancellation is noticed.
            token.ThrowIfCancellationRequested();
            if (newInvoiceId == null)
            {
                DialogHelper.ShowWarning("خطا در صدور فاکتور اصلاحی", "اطلاعات");
                await ReloadDataAsync(false);
                return;
            }

            var invoice = await InvoiceService.GetInvoiceByIdAsync(newInvoiceId.Value);
            token.ThrowIfCancellationRequested();
            if (invoice == null)
            {
                DialogHelper.ShowError("فاکتور پیدا نشد", "اطلاعات");
                await ReloadDataAsync(false);
                return;
            }

            var response = await SendService.SendInvoiceAsync(invoice);
            token.ThrowIfCancellationRequested();
            // The grid reloads before the result message, whether or not the send succeeded. A
            // cancellation caught just above skips this reload.
            await ReloadDataAsync(false);
            if (response.Success)
            {
                if (isApproved)
                {
                    DialogHelper.ShowSuccess("فاکتور اصلاحی با موفقیت برای ارسال آماده شد و فاکتور اصلی از حالت تایید خارج گردید", "موفقیت");
                }
                else
                {
                    DialogHelper.ShowSuccess("فاکتور با موفقیت ارسال شد", "موفقیت");
                }
            }
            else
            {
                DialogHelper.ShowWarning($"ارسال فاکتور ناموفق: {response.Message}", "اطلاعات");
            }
        }
        catch (OperationCanceledException)
        {
            // Cancellation shows only a notice and does not reload the grid, so any record created
            // before it is not shown until the next load.
            DialogHelper.ShowInfo("عملیات ارسال فاکتور اصلاحی لغو شد", "اطلاع");
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            DialogHelper.ShowError($"خطا در ارسال فاکتور اصلاحی: {ex.Message}", "اطلاعات");
        }
        finally
        {
            // EndOperation runs on every path once the token exists, including the early returns
            // inside the try.
            EndOperation();
        }
    }
}
