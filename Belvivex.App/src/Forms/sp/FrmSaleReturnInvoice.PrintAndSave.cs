/*
 * Handles the sale-return invoice form's party lookup, saving, and shortcut-bar actions for
 * printing, exporting and opening person views. A code typed into txtplid resolves to a float
 * account, whose id goes on the invoice and then drives the address fills. Saving copies the
 * controls into the shared invoice object, hands it to the invoice service and stores the returned
 * id on it. The print, export, profile and worksheet handlers all read invoice.Id or
 * invoice.PersonFloatAccountId, so they work on whatever was last saved or loaded.
 * InitializeShortcutsHandler must run before any of these buttons respond.
 */
using System.Data;
using System.Diagnostics;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Forms;
using Belvivex.App.Modules.PrintModule.Utilities;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.sp;

public partial class FrmSaleReturnInvoice : BaseForm
{
    private async Task FillPlTxtById()
    {
        using var db = _contextFactory.CreateDbContext();
        // ConfigureAwait(false) lets the code after this query resume off the UI thread, so every
        // later control update goes through InvokeSafe.
        var searchedIncomeFloatAccount = await db.FloatAccounts
            .Where(fla => fla.Code == txtplid.Text)
            .Select(fla => new { fla.Id, fla.Name  })
            .FirstOrDefaultAsync()
            .ConfigureAwait(false);

        if (searchedIncomeFloatAccount != null)
        {
            // Both ids are set before the address fills run, because those fills follow from the
            // chosen party and float account.
            _incomeFloatId = searchedIncomeFloatAccount.Id;
            invoice.PersonFloatAccountId = _incomeFloatId;
            
            this.InvokeSafe(() => lbpl.Text = searchedIncomeFloatAccount.Name);

            // بعد از تکمیل اطلاعات طرف حساب و حساب شناور، ادرس ارسال فاکتور نیز تکمیل می‌شود
            await FillCbAddress();
            await FillTxtAddressDetail();
        }
        else
        {
            // A code with no match leaves the ids unchanged and only shows a not-found message in
            // inverted colors on the label.
            this.InvokeSafe(() =>
            {
                lbpl.Text = ResourcesStrings.NotFound();
                lbpl.BackColor = Color.Black;
                lbpl.ForeColor = Color.White;
            });
        }
    }
    
    private async Task BtnSave_ClickAsync()
    {
        // If the user declines the confirmation, nothing is saved and the button is not locked.
        if (!DialogHelper.ShowQuestion(ResourcesStrings.SaveInvoiceConfirmationMessage(), ResourcesStrings.Confirmation())) return;

        // The save button stays locked until SaveAsync finishes. Only its Success flag is passed
        // to the lock helper.
        await ButtonHelper.RunFullLockAsync(ucShortcuts.BtnSave, async () => (await SaveAsync()).Success);
    }

    private async Task<(bool Success, long InvoiceId)> SaveAsync()
    {
        try
        {
            // Control values are copied onto the invoice before the items are prepared, so the
            // item step sees the current header.
            ApplyControlsToInvoice();
            await PrepareInvoiceItemsAsync();

            // isJustSave is the inverse of _sendWithSavedInvoice. For example, when
            // _sendWithSavedInvoice is true, the service is called with isJustSave false.
            var (saveOk, invoiceId, errorMessage) = await _invoiceService.SaveInvoiceAsync(invoice, AppEnums.InvoiceType.SaleReturn, isJustSave: !_sendWithSavedInvoice);
        
            if (saveOk)
            {
                this.InvokeSafe(() => DialogHelper.ShowSuccess(ResourcesStrings.InsertSuccessfully(), ResourcesStrings.Success()));
                // Storing the new id lets the print, export and profile handlers target this
                // invoice right after saving.
                invoice.Id = invoiceId;
                return (true, invoiceId);
            }

            this.InvokeSafe(() => DialogHelper.ShowError(errorMessage, ResourcesStrings.Error()));
            return (false, 0);
        }
        catch (Exception ex)
        {
            // Exceptions are caught here, so callers only ever get a (false, 0) result. The log
            // entry includes the invoice number.
            this.InvokeSafe(() => DialogHelper.ShowError(ResourcesStrings.ErrorInsertAlert() + ex.Message, ResourcesStrings.Error()));
            AppLogger.LogError(ex, ResourcesStrings.ErrorInsertInvoiceAlert() + txtInvoiceNumber.Text);
            return (false, 0);
        }
    }
    
    private async Task InitializeShortcutsHandler()
    {
        ucShortcuts.AddClicked += BtnInsertEvenet;
        ucShortcuts.DeleteClicked += BtnDelete_ClickAsync;
        ucShortcuts.EditClicked += BtnEdit_ClickAsync;
        // These async lambdas are fire-and-forget event handlers, so each called method handles
        // its own errors.
        ucShortcuts.SaveClicked += async (s, e) => await BtnSave_ClickAsync();
        ucShortcuts.QuickPrintClicked += async (s, e) => await QuickPrintReportEvent(s, e);
        ucShortcuts.PrintInTemplateClicked += async (s, e) => await PrintInTemplateReportEvent(s, e);
        ucShortcuts.ProfileViewClicked += async (s, e) => await ReportEvent_ProfileViewClicked(s, e);
        ucShortcuts.PersonWorkSheetClicked += async (s, e) => await ReportEvent_PersonWorkSheetClicked(s, e);
        ucShortcuts.ToExcelClicked += async (s, e) => await ReportEvent_ToExcelClicked(s, e);
        ucShortcuts.ToPDFClicked += async (s, e) => await ReportEvent_ToPDFClicked(s, e);
        ucShortcuts.HelpClicked += (s, e) => Process.Start(new ProcessStartInfo { FileName = "https://support.example/modules/KnowledgeBase", UseShellExecute = true });
        ucShortcuts.ExitClicked += (s, e) => this.InvokeSafe(Close);

        // Runs after every handler is attached.
        await ucShortcuts.AutoHideUnusedButtonsAsync();
    }
    
    private async Task ReportEvent_ToPDFClicked(object? sender, EventArgs e)
    {
        // The form's Name is the report key, and invoice.Id picks the record to export.
        await ReportPrinter.ShowAsync(() =>
            _printDispatcher.ExportToPdfAsync(Name, invoice.Id), ResourcesStrings.PrintLabel());
    }
    
    private async Task ReportEvent_ToExcelClicked(object? sender, EventArgs e)
    {
        await ReportPrinter.ShowAsync(() =>
            _printDispatcher.ExportToExcelAsync(reportKey:Name, id:invoice.Id), ResourcesStrings.PrintLabel());
    }
    
    private async Task ReportEvent_PersonWorkSheetClicked(object? sender, EventArgs e)
    {
        // Nothing happens for a disposed form or an invoice with no float account, for example an
        // id of 0.
        if (IsDisposed || invoice.PersonFloatAccountId <= 0) return;

        try
        {
            await using var context = await _contextFactory.CreateDbContextAsync();
            var searchedIncomeFloatAccount = await context.FloatAccounts.AsNoTracking()
                .Where(fla => fla.Id == invoice.PersonFloatAccountId)
                .Select(fla => fla.PersonId)
                .FirstOrDefaultAsync();

            // The pattern rejects both a null PersonId and a value of zero or less before the cast
            // to long.
            if (searchedIncomeFloatAccount is > 0)
            {
                FormFactory.CreatePersonWorkSheetForm((long)searchedIncomeFloatAccount).Show();
            }
            else
            {
                DialogHelper.ShowError(ResourcesStrings.GuaranteeNotFoundInformation(),
                    ResourcesStrings.Error());
            }
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, ResourcesStrings.ErrorOpenPersonWorkSheet());
            DialogHelper.ShowError(ResourcesStrings.ErrorAlert() + ex.Message, ResourcesStrings.Error());
        }
    }
    
    private async Task ReportEvent_ProfileViewClicked(object? sender, EventArgs e)
    {
        // Contains no await, so it runs synchronously and opens the profile for the current float
        // account and invoice.
        FormFactory.CreatePersonProfile(new PersonProfileParams
        {
            PersonFloatAccountId = invoice.PersonFloatAccountId,
            InvoiceId = invoice.Id
        });
    }
    
    private async Task PrintInTemplateReportEvent(object? sender, EventArgs e)
    {
        var reportResult = await _printDispatcher.GetReportDataAsync(reportKey: Name, id: invoice.Id);
        // When the report data is null, the selector dialog is not opened.
        if (reportResult == null)
        {
            CustomMessageBox.Show(ResourcesStrings.NotFoundReportInformation());
            return;
        }

        // The selector is shown as a dialog owned by this form, and it receives the report data
        // already fetched.
        await FormDialogHelper.ShowDialogAsync(
            new FrmPrintSelector(_printDispatcher,
                _contextFactory, Name, ResourcesStrings.SaleReturnInvoicePrintForm(), reportResult, invoice.Id), this);
    }
    
    private async Task QuickPrintReportEvent(object? sender, EventArgs e)
    {
        // Uses the same report key and id as the template print, but with fastQuickPrint set.
        await ReportPrinter.ShowAsync(() => _printDispatcher.GetReportAsync(reportKey: Name, id: invoice.Id, fastQuickPrint: true), ResourcesStrings.Print());
    }
}
