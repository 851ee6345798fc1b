/*
 * Handles the invoice list's per-row actions: preview, direct print, return, send to the tax
 * system and SMS sharing, plus the debounced search that refills the grid. Each action first takes
 * the selected row from GetSelectedItem and stops with a warning when nothing is selected.
 * Services are resolved at call time from AppEnvironment.ActiveServiceProvider rather than held in
 * fields. The return and send actions check permissions and invoice state before any I/O, then run
 * their awaits under a token from CreateAndLinkCancellationToken and end by calling ResetBtnState.
 * The search shares one CancellationTokenSource field, so each new call cancels the previous run.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Forms;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.PrintModule.Utilities;
using Belvivex.App.Modules.TaxModule.Enums;
using Belvivex.App.Modules.TaxModule.Services;
using Belvivex.App.Modules.TaxModule.ViewModels;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Modules.TaxModule.Forms;

public partial class FrmTaxInvoiceList : BaseForm
{
    // ------------------------------------------------------------------ //
    // Preview (WYSIWYG)
    // ------------------------------------------------------------------ //

    private async Task BtnPreview_ClickAsync()
    {
        var selected = GetSelectedItem();
        if (selected == null)
        {
            DialogHelper.ShowWarning("لطفاً یک فاکتور را انتخاب کنید.", "اخطار");
            return;
        }
        
        // The property pattern `is not { } provider` both rejects null and binds a non-null local,
        // so each following lookup runs only after the previous one succeeded.
        if (AppEnvironment.ActiveServiceProvider is not { } provider)
        {
            DialogHelper.ShowError("سرویس برنامه در دسترس نیست.", "خطا");
            return;
        }
        
        if (provider.GetService<IReportService>() is not { } reportService)
        {
            DialogHelper.ShowError("سرویس گزارش در دسترس نیست.", "خطا");
            return;
        }
        
        if (provider.GetService<IDbContextFactory<DBContext>>() is not { } dbContextFactory)
        {
            DialogHelper.ShowError("سرویس دسترسی به دیتابیس در دسترس نیست.", "خطا");
            return;
        }
        
        // The form's Name is the report key, and the selected row's Id picks the record the report
        // data is loaded for.
        var reportResult = await reportService.GetReportDataAsync(Name, recordId: selected.Id);
        if (reportResult is null)
        {
            CustomMessageBox.Show("گزارش یافت یا خوانده نشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        
        // The viewer receives the already-loaded report data together with the services, so it can
        // work further with the report and database on its own.
        var viewer = new FrmPrintSelector(reportService, dbContextFactory, Name, @"tax", reportResult, selected.Id);
        await FormDialogHelper.ShowDialogAsync(viewer, this);
    }
    
    private async Task BtnPrintDirect_ClickAsync()
    {
        var selected = GetSelectedItem();
        if (selected == null)
        {
            DialogHelper.ShowWarning("لطفاً یک فاکتور را انتخاب کنید.", "اخطار");
            return;
        }
        var reportService = AppEnvironment.ActiveServiceProvider?.GetRequiredService<IReportService>();
        if (reportService == null)
        {
            DialogHelper.ShowError("سرویس گزارش در دسترس نیست.", "خطا");
            return;
        }
        
        // A delegate is passed instead of a fetched report, so the fetch runs inside ShowAsync
        // while the loading message is shown.
        await ReportPrinter.ShowAsync(
            () => reportService.GetReportAsync(Name, selected.Id),
            "در حال بارگذاری گزارش...");
    }
    
    /// <summary>
    /// Shared by every DebouncedSearchAsync call, and each call replaces it with a new source.
    /// </summary>
    private CancellationTokenSource? _searchCancellationTokenSource = new();

    /// <summary>
    /// Cancelling the previous source before creating a new one makes a pending run stop. For
    /// example, with the default 2000 ms and keystrokes 500 ms apart, each earlier run is cancelled
    /// during its delay, and only the last one queries, 2 s after the final keystroke. A delay of 0
    /// or less skips the wait.
    /// </summary>
    private async Task DebouncedSearchAsync(int delay = 2000)
    {
        _searchCancellationTokenSource?.CancelAsync();
        _searchCancellationTokenSource = new CancellationTokenSource();
        var token = _searchCancellationTokenSource.Token;

        try
        {
            if (delay > 0)
                await Task.Delay(delay, token);

            // Task.Delay throws when cancelled, but this check also covers a cancel that lands
            // just as the delay completes.
            if (token.IsCancellationRequested) return;

            // Show searching indicator
            lblRecordCount.Text = @"در حال جستجو...";
            Cursor = Cursors.WaitCursor;

            var viewModels = await _tiService.GetFilteredInvoicesAsync(GetCurrentFilter(), token);

            // A run cancelled while the query was in flight must not overwrite the grid with
            // results that a newer search has replaced.
            if (token.IsCancellationRequested) return;

            // The collection is cleared and refilled in place rather than replaced, so whatever is
            // bound to _viewModels keeps the same instance.
            _viewModels.Clear();
            foreach (var vm in viewModels)
                _viewModels.Add(vm);

            lblRecordCount.Text = $@"تعداد رکورد: {viewModels.Count}";
        }
        catch (OperationCanceledException)
        {
            // Expected — a newer keystroke cancelled this run
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            CustomMessageBox.Show("خطا در جستجو: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
            // A cancelled run leaves the cursor alone, because the newer run that cancelled it now
            // owns the wait cursor and resets it when it finishes.
            if (!token.IsCancellationRequested)
                Cursor = Cursors.Default;
        }
    }

    // ------------------------------------------------------------------ //
    // Return invoice                                                      //
    // ------------------------------------------------------------------ //

    private async Task BtnReturn_ClickAsync()
    {
        if (!HasPermission("TaxInvoice.Return", "برگشت فاکتور")) return;

        var selected = GetSelectedItem();
        if (selected == null) { DialogHelper.ShowWarning("لطفاً یک فاکتور را انتخاب کنید.", "اخطار"); return; }

        // Guard: only CONFIRMED invoices can be returned
        if (string.IsNullOrWhiteSpace(selected.taxid))
            { DialogHelper.ShowWarning("فقط فاکتورهای دارای شماره مالیاتی قابل برگشت هستند.", "خطا"); return; }
        // A return needs a tax id, must not be revoked, and only ins values 1 and 2 pass.
        if (selected.isRevoked)
            { DialogHelper.ShowWarning("این فاکتور ابطال شده و قابل برگشت نیست.", "خطا"); return; }
        if (selected.ins != 1 && selected.ins != 2)
            { DialogHelper.ShowWarning("برگشت فقط برای فاکتورهای فروش مجاز است.", "خطا"); return; }

        // Guard: approval status must allow return
        var allowedStatuses = new[]
        {
            TaxEnums.ApprovalStatus.APPROVED.ToString(),
            TaxEnums.ApprovalStatus.SYSTEMIC_APPROVED.ToString(),
            TaxEnums.ApprovalStatus.NO_NEED_REACTION.ToString(),
        };
        // A null approval status counts as NOT_CHECKED, which is not in the allowed list, so
        // invoices never checked against the tax system are rejected.
        var status = selected.ApprovalStatus ?? TaxEnums.ApprovalStatus.NOT_CHECKED.ToString();
        if (!allowedStatuses.Contains(status))
        {
            // NOT_FOUND gets its own message asking the user to check again after registration.
            // All other rejected statuses show their label through GetApprovalStatusLabel.
            if (status == TaxEnums.ApprovalStatus.NOT_FOUND.ToString())
                { DialogHelper.ShowWarning("فاکتور مورد نظر در سامانه رسمی مالیاتی پیدا نشد.\nپس از ثبت در سامانه، ابتدا بررسی کنید.", "عدم امکان برگشت"); return; }
            var statusLabel = GetApprovalStatusLabel(status);
            DialogHelper.ShowWarning($"برگشت تنها برای فاکتورهای تأیید شده مجاز است.\nوضعیت فعلی: {statusLabel}", "خطا");
            return;
        }

        // btnStateReset records whether the busy state from the latest token has already been
        // cleared, so the finally blocks call ResetBtnState only when it has not.
        var checkToken = CreateAndLinkCancellationToken("در حال بررسی...", resetInProgress: true);
        var btnStateReset = false;

        try
        {
            // Guard: no active return or cancellation may already reference this one
            var hasActiveReturn = await _tiService.HasActiveReferenceInvoiceAsync(selected.SourceInvoiceId, returnsOnly: true);
            // Checked after the await so a cancel requested during the lookup is caught before any
            // dialog is shown.
            checkToken.ThrowIfCancellationRequested();
            if (hasActiveReturn)
                { DialogHelper.ShowWarning("فاکتور برگشتی فعال از این فاکتور وجود دارد. ابتدا آن را ابطال کنید.", "خطا"); return; }

            // The busy state is cleared before the modal confirmation, so the form is not left in
            // its busy state while waiting for the user's answer.
            ResetBtnState();
            btnStateReset = true;

            if (!DialogHelper.ShowQuestion($"آیا برای فاکتور شماره {selected.InvoiceNumber} فاکتور برگشتی صادر شود؟\nشماره مالیاتی: {selected.taxid}", "تأیید برگشت"))
                return;

            // A second busy phase starts for loading, so the flag goes back to false until that
            // phase is reset.
            var loadToken = CreateAndLinkCancellationToken("در حال بارگذاری...", resetInProgress: true);
            btnStateReset = false;

            try
            {
                // The full invoice is reloaded by Id instead of using the grid row, and null means
                // the record no longer exists.
                var invoice = await _tiService.GetInvoiceByIdAsync(selected.Id);
                loadToken.ThrowIfCancellationRequested();
                if (invoice == null)
                    { DialogHelper.ShowError("فاکتور یافت نشد. اطلاعات ممکن است تغییر کرده باشد.", "خطا"); return; }

                ResetBtnState();
                btnStateReset = true;

                var returnForm = AppEnvironment.ActiveServiceProvider!.GetRequiredService<FrmTaxInvoiceReturn>();
                returnForm.SetInvoice(invoice);

                // The list is refreshed only when the return form closes with OK.
                if (await returnForm.ShowDialogAsync(this) == DialogResult.OK)
                    await RefreshListAsync(true);
            }
            finally
            {
                if (!btnStateReset) ResetBtnState();
            }
        }
        catch (OperationCanceledException)
        {
            // Reached when a token check throws after the user cancels during the check or load
            // phase.
            DialogHelper.ShowInfo("عملیات لغو شد.", "اطلاعات");
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            DialogHelper.ShowError("خطا در باز کردن فرم برگشت: " + ex.Message, "خطا");
        }
        finally
        {
            if (!btnStateReset) ResetBtnState();
        }
    }

    // ------------------------------------------------------------------ //
    // Send invoice                                                        //
    // ------------------------------------------------------------------ //

    private async Task BtnSend_ClickAsync()
    {
        if (!HasPermission("TaxInvoice.Send", "ارسال فاکتور")) return;

        var selected = GetSelectedItem();
        if (selected == null) { DialogHelper.ShowWarning("لطفاً یک فاکتور را انتخاب کنید.", "اخطار"); return; }

        // Only SendStatusId 1 and 4 may be sent. The other values get a message built from the
        // enum description; for example, 3 adds a line saying the invoice was already sent, 2 says
        // to wait for the pending result, and any unlisted value falls to the generic message.
        if (!new[] { 1, 4 }.Contains(selected.SendStatusId))
        {
            var statusDescription = AppEnumHelper.GetDescription<TaxEnums.SendStatus>((long)selected.SendStatusId);
            var message = selected.SendStatusId switch
            {
                2 => "وضعیت ارسال فاکتور: " + statusDescription + "\nتا مشخص شدن نتیجه، ارسال مجدد ممکن نیست.",
                3 => "وضعیت ارسال فاکتور: " + statusDescription + "\nاین فاکتور قبلاً ارسال شده است.",
                5 => "وضعیت ارسال فاکتور: " + statusDescription + "\nاین فاکتور قابل ارسال نیست.",
                _ => "وضعیت ارسال فاکتور: " + statusDescription + "\nامکان ارسال این فاکتور وجود ندارد.",
            };
            DialogHelper.ShowWarning(message, "خطا");
            return;
        }

        string question;
        // An existing tax id means the invoice has been sent before, so the question is worded as
        // a resend and names that id.
        if (!string.IsNullOrWhiteSpace(selected.taxid))
            question = "فاکتور با شماره مالیاتی " + selected.taxid + " مجدداً ارسال شود؟";
        else
            question = $"فاکتور شماره {selected.InvoiceNumber} به سامانه مالیاتی ارسال شود؟";

        if (!DialogHelper.ShowQuestion(question, "تأیید ارسال")) return;

        var sendToken = CreateAndLinkCancellationToken("در حال ارسال...", resetInProgress: true);

        try
        {
            // The invoice is reloaded so the send uses the stored record rather than the grid's
            // row data.
            var invoice = await _tiService.GetInvoiceByIdAsync(selected.Id);
            if (invoice == null)
                { DialogHelper.ShowError("فاکتور یافت نشد. اطلاعات ممکن است تغییر کرده باشد.", "خطا"); return; }

            sendToken.ThrowIfCancellationRequested();
            var result = await _taxSendService.SendInvoiceAsync(invoice);
            sendToken.ThrowIfCancellationRequested();

            // The refresh runs before the result is shown, so the grid shows the new send status
            // whether the send succeeded or failed.
            await RefreshListAsync(false);

            if (result.Success)
                DialogHelper.ShowSuccess("فاکتور با موفقیت ارسال شد.", "موفقیت");
            else
                DialogHelper.ShowWarning("ارسال فاکتور ناموفق بود: " + result.Message, "خطا");
        }
        catch (OperationCanceledException)
        {
            DialogHelper.ShowInfo("ارسال لغو شد.", "اطلاعات");
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            DialogHelper.ShowError("خطا در ارسال فاکتور: " + ex.Message, "خطا");
        }
        finally
        {
            // Runs on every path after the token was created, including the early return when the
            // invoice is missing.
            ResetBtnState();
        }
    }
    
    /// <summary>
    /// An async void event handler, so the catch keeps any failure in lookup, fetch or sharing
    /// inside the handler and reports it in a dialog.
    /// </summary>
    private async void btnShareReport_Click(object? sender, EventArgs e)
    {
        try
        {
            var selected = GetSelectedItem();
            if (selected == null)
            {
                DialogHelper.ShowWarning("لطفاً یک فاکتور را انتخاب کنید.", "اخطار");
                return;
            }
            
            // GetRequiredService throws when the service is missing, and the catch below turns
            // that into the error dialog.
            var report = await AppEnvironment.ActiveServiceProvider!.GetRequiredService<IReportService>().GetReportAsync(Name, selected.Id);
            if (report == null)
            {
                DialogHelper.ShowWarning("گزارش یافت یا خوانده نشد.", @"اخطار");
                return;
            }

            // The whole report object is handed to the share helper, which turns it into an SMS.
            await InvoiceShareHelper.ShareReportAsSmsAsync(report);
        }
        catch (Exception ex)
        {
            DialogHelper.ShowError($"خطا در آماده‌سازی اشتراک گزارش: {ex.Message}", "خطا");
        }
    }
}
