/*
 * Adds one settlement allocation that links the invoice selected in lgLogicalProcess to the source
 * selected in lgManualResults, and wires the SettlementActionsControl panel to this form. The
 * click handler checks permission, both selections and both remaining amounts. It then reloads the
 * invoice and the source entity in a short-lived context and asks FrmSettlementAllocationManager's
 * amount dialog for a figure. If that dialog returns OK, it passes the ids, type, amount and
 * description to DoAllocation and rebuilds the grids and summaries. LoadData connects each panel
 * event to its handler, labels the panel controls and then refreshes the main data.
 */
namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

using System;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using ClosedXML.Excel;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Data;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;

using static Belvivex.App.Dtos.Session;
using QuestPDF.Fluent;

/// <summary>
/// مدیریت تخصیص تسویه فاکتور
/// </summary>
public partial class FrmSettlementAllocationManager : BaseForm
{
   
    /// <summary>
    /// مدیریت تخصیص تسویه فاکتور
    /// </summary>
    private async Task AddAllocationBtn_Click()
    {
        // The permission check sits outside the try block, so a denied user gets only the warning
        // and nothing is logged.
        if (!(PermissionService.Check(Permissions.SaleInvoice)))
        {
            CustomMessageBox.Show("شما به این بخش دسترسی ندارید !", "محدودیت دسترسی", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        try
        {
            // Only the first selected row is used, so a multi-row selection still yields a single
            // allocation.
            if (lgLogicalProcess.SelectedRows.Count == 0)
            {
                CustomMessageBox.Show("لطفاً یک فاکتور را انتخاب کنید!", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var untData = lgLogicalProcess.SelectedRows[0].DataBoundItem;

            // A row whose bound item is not an UnsettledInvoiceViewModel gives null here rather
            // than throwing, and the handler stops with an error message.
            var unsettledInvoice = untData as UnsettledInvoiceViewModel;

            if (unsettledInvoice == null)
            {
                CustomMessageBox.Show("خطا در انتخاب فاکتور.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Zero and negative shortfalls are both rejected, so an invoice whose RemainingAmount
            // is 0 never reaches the dialog. The same rule is applied to the selected source a few
            // lines below.
            if (unsettledInvoice.RemainingAmount <= 0)
            {
                CustomMessageBox.Show("مبلغ کسری این فاکتور صفر است. امکان ثبت تخصیص جدید وجود ندارد.", "توجه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (lgManualResults.SelectedRows.Count == 0)
            {
                CustomMessageBox.Show("لطفاً یک منبع تسویه (چک یا حساب بانکی) را انتخاب کنید!", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var srcData = lgManualResults.SelectedRows[0].DataBoundItem;

            var selectedSource = srcData as UnusedSourceViewModel;

            if (selectedSource == null)
            {
                CustomMessageBox.Show("خطا در انتخاب منبع تسویه.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (selectedSource.RemainingAmount <= 0)
            {
                CustomMessageBox.Show("مبلغ باقیمانده این منبع تسویه صفر است. امکان ثبت تخصیص جدید وجود ندارد.", "توجه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The id is copied into a local before the grids are reloaded, so LoadUnusedSourceData
            // later still gets this invoice's id after the rows are rebound.
            long currentInvoiceId = unsettledInvoice.InvoiceId;

            // ایجاد یک کانتکست دیتابیس موقت برای انجام عملیات‌های خواندن و تنظیم داده‌ها (Scoped)
            await using var scopedContext = await _dbContextFactory.CreateDbContextAsync();

            // The invoice is read again from the database instead of relying on the grid row. If
            // the record no longer exists, the lookup returns null and the handler stops.
            var invoiceData = await scopedContext.Invoices
                .FirstOrDefaultAsync(f => f.Id == unsettledInvoice.InvoiceId);

            if (invoiceData == null)
            {
                CustomMessageBox.Show("اطلاعات فاکتور یافت نشد.", "خطا");
                return;
            }

            // sourceData is typed as object because, depending on the source type, it holds a
            // check record, a bank account or a cash desk entity.
            string sourceInfo = string.Empty;
            object? sourceData = null;

            switch (selectedSource.SourceTypeId)
            {
                // For type 4, SourceId is matched against the check record's own Id.
                case 4:
                    var check = await scopedContext.CheckRecs
                        .FirstOrDefaultAsync(c => c.Id == selectedSource.SourceId);
                    if (check == null)
                    {
                        CustomMessageBox.Show("اطلاعات چک مورد نظر یافت نشد.", "خطا");
                        return;
                    }
                    sourceData = check;
                    sourceInfo = $"چک: {check.BankName ?? "بدون نام"} - سری: {check.SerialNumber ?? "بدون نام"}";
                    break;

                case 2:
                    // For type 2, and for type 1 below, SourceId is matched against the linked
                    // FloatAccount's Id rather than the entity's Id. Include loads that navigation
                    // so the dialog receives it together with the entity.
                    var bankAcc = await scopedContext.BankAccounts
                        .Include(b => b.FloatAccount)
                        .FirstOrDefaultAsync(b => b.FloatAccount.Id == selectedSource.SourceId);
                    if (bankAcc == null)
                    {
                        CustomMessageBox.Show("اطلاعات حساب بانکی مورد نظر یافت نشد.", "خطا");
                        return;
                    }
                    sourceData = bankAcc;
                    sourceInfo = $"حساب بانکی: {bankAcc.Name ?? "بدون نام"}";
                    break;

                case 1:
                    var cashDesk = await scopedContext.CashDesks
                        .Include(c => c.FloatAccount)
                        .FirstOrDefaultAsync(c => c.FloatAccount.Id == selectedSource.SourceId);
                    if (cashDesk == null)
                    {
                        CustomMessageBox.Show("اطلاعات صندوق مورد نظر یافت نشد.", "خطا");
                        return;
                    }
                    sourceData = cashDesk;
                    sourceInfo = $"صندوق: {cashDesk.Name ?? "بدون نام"}";
                    break;

                // Any other SourceTypeId stops the handler with an error, before any dialog is
                // shown.
                default:
                    CustomMessageBox.Show("نوع پس‌زمینه تسویه نامشخص است!", "خطا");
                    return;
            }

            // The dialog receives both remaining amounts. Its SettlementAmount and Description are
            // read inside this using scope, before the form is disposed when the method ends.
            using var allocationForm = new FrmSettlementAllocationAmount(
                invoiceData,
                sourceData,
                sourceInfo,
                unsettledInvoice.RemainingAmount,
                selectedSource.RemainingAmount
            );

            // Only an OK result leads to saving; any other result ends the handler with no
            // changes.
            if (await Belvivex.App.Utilities.Helpers.FormDialogHelper.ShowDialogAsync(allocationForm, this) == DialogResult.OK)
            {
                // Each await can outlast the form, so IsDisposed is checked after the dialog and
                // after each group of awaits, before any control is touched.
                if (this.IsDisposed) return; // بررسی خروج کاربر در حین پنل دیالوگ

                // انجام عملیات ثبت و ذخیره در دیتابیس
                await DoAllocation(
                    invoiceId: unsettledInvoice.InvoiceId,
                    sourceId: selectedSource.SourceId,
                    sourceTypeId: selectedSource.SourceTypeId,
                    allocationAmount: allocationForm.SettlementAmount,
                    description: allocationForm.Description
                );

                if (this.IsDisposed) return;

                // The invoice data and the allocated information are reloaded first, and the two
                // grids are refreshed only after the second IsDisposed check.
                await LoadInvoiceAsync();

                await LoadAllocatedInvoiceInfoAndUpdateGUI();

                if (this.IsDisposed) return;

                RefreshInvoiceGrid();

                RefreshSourceGrid();

                // The unused sources are reloaded for the invoice captured before saving, not for
                // whatever row the refreshed grid now has selected.
                LoadUnusedSourceData(currentInvoiceId);

                // انتخاب خودکار اولین منبع جدید

                if (unusedSourceList.Any())
                {
                    // If the list has items, the summary for the first item's SourceId is loaded.
                    // Otherwise the grid selection is cleared and selectedSourceId is reset to 0,
                    // and InvoiceSelected then runs in both cases.
                    LoadAllocatedSummary(unusedSourceList.First().SourceId);
                }
                else
                {
                    lgManualResults.ClearSelection();
                    selectedSourceId = 0;
                }

                InvoiceSelected();
            }
        }
        catch (Exception ex)
        {
            // The log message uses the selectedInvoiceId and selectedSourceId fields, not the
            // locals read from the grids. The message box is skipped if the form has already been
            // disposed.
            AppLogger.LogError(ex, $"Failed to add allocation for invoiceId={selectedInvoiceId}, sourceId={selectedSourceId}");
            if (!this.IsDisposed)
            {
                CustomMessageBox.Show($"خطا در افزودن تخصیص: {ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    /// <summary>
    /// بارگیری اولیه داده‌ها و پیکربندی فیلترها و رویدادهای فعالیت المان‌های کاربری پنل کنترلی SettlementActionsControl
    /// </summary>
    private async Task LoadData()
    {
        // تنظیم پیکربندی فیلترها و رویدادهای فعالیت المان‌های کاربری پنل کنترلی

        settlementActionsControl.FromDateClicked += FromDateBtn_Click;
        // Each panel event is routed to this form's existing click, search and export handlers, so
        // the panel raises events and the form does the work.
        settlementActionsControl.FromDateClearClicked += FromDateClearBtn_Click;
        settlementActionsControl.ToDateClicked += ToDateBtn_Click;
        settlementActionsControl.ToDateClearClicked += ToDateClearBtn_Click;
        settlementActionsControl.RefreshClicked += RefreshBtn_Click;
        settlementActionsControl.InvoiceSettlementClicked += InvoiceSettlementBtn_Click;
        settlementActionsControl.ToPDFClicked += PdfemptyReports_Click;
        settlementActionsControl.ToExcelClicked += ExcelreportBtn_Click;
        settlementActionsControl.ToChartClicked += ToChart_Click;
        settlementActionsControl.LiveSearchChanged += searchTextbox_TextChanged;
        settlementActionsControl.CancelSearchClicked += CancelSearchBtn_Click;

        settlementActionsControl.ExitClicked += CloseBtn_Click;

        settlementActionsControl.CmbSelectTypeIndexChanged += cbtypegridemptyReports_SelectedIndexChanged;

        (settlementActionsControl.LblSelectType as Label).Text = "انتخاب نوع";

        settlementActionsControl.ShowItemChanged += showItem1_CheckedChanged;
        // Each of the three checkboxes has its handler attached first and is then set to unchecked
        // before its caption is set.
        settlementActionsControl.ChkShowItem.Checked = false;

        (settlementActionsControl.ChkShowItem as CheckBox).Text = "نمایش جزئیات";
        settlementActionsControl.ShowItem2Changed += showItem2_CheckedChanged;
        settlementActionsControl.ChkShowItem2.Checked = false;

        (settlementActionsControl.ChkShowItem2 as CheckBox).Text = "نمایش مانده حساب";
        settlementActionsControl.ShowItem3Changed += showItem3_CheckedChanged;
        settlementActionsControl.ChkShowItem3.Checked = false;

        (settlementActionsControl.ChkShowItem3 as CheckBox).Text = "نمایش همه فاکتورها";
        // Unused buttons are hidden only after every event has been wired. RefreshMainData runs
        // last, once the panel is fully configured.
        await settlementActionsControl.AutoHideUnusedButtonsAsync();

        RefreshMainData();
    }
}
