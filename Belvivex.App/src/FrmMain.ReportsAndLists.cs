/*
 * Opens accounting reports, list forms and a product-settlement panel from the main form, and
 * reacts to calendar change events. Each report or list handler asks FormFactory for a form and
 * passes it to either Explain or Show. The settlement handler lets the user pick an invoice that
 * is not fully settled from a database-backed selector, then opens a settlement panel for that
 * invoice. The calendar handler refreshes an open calendar window, completes a reminder when the
 * event carries a completed one, and reloads open reminders for the event's year and month.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data.Models;
using Belvivex.App.Services.ops.Calendar;
using Microsoft.EntityFrameworkCore;
using System.Data;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Forms.Ops.Calendar;
using Newtonsoft.Json.Linq;
using Belvivex.App.Utilities.Theming;

namespace Belvivex.App
{
    public partial class FrmMain : BaseForm
    {
        private async Task BtnProductSettlement_Click(object sender, EventArgs e)
        {
            // The context stays open through the awaited selector, which receives the query before
            // it runs. The Where leaves out status 3. In the status column, 1 and 2 get their own
            // labels, and any other id falls to the last label.
            using var context = _dbContextFactory.CreateDbContext();
            // The Include loads PersonFloatAccount because the display text reads its Name. The
            // third column shows SettlementAmount, with null counted as zero. For example, payable
            // 1,000,000 with settlement 250,000 shows 250,000, and with no settlement it shows 0.
            var invoice = await SelectorService.ShowSelectorAsync(
                query: context.Invoices
                    .Include(x => x.PersonFloatAccount)
                    .Where(x => x.SettlementStatusId != 3),
                title: "ثبت تسویه جنسی",
                displayMember: x => "فاکتور - " + x.DocNo + " - " + x.PersonFloatAccount.Name,
                valueMember: x => x.Id.ToString(),
                additionalProperties:
                [
                    new() { ColumnName="تاریخ", Expression=(x => x.DocDate.ToPersianDate()) },
                  new() { ColumnName="خالص قابل پرداخت", Expression=(x => x.PayableAmount.ToString("n0")) },
                  new() { ColumnName="تسویه شده", Expression=(x => ((x.SettlementAmount ?? 0).ToString("n0"))) },
                    // وضعیت تسویه
                    new() {
                        ColumnName = "وضعیت تسویه",
                        Expression = (x => x.SettlementStatusId == 1 ? "تسویه نشده" :  // در وضعیت تسویه نشده
                                                (x.SettlementStatusId == 2 ? "تسویه شده با مانده" :  // در وضعیت تسویه شده با مانده
                                                    "تسویه شده"  // در وضعیت تسویه شده
                                        ))
                    },
                ]
            );

            // A null result means no invoice came back from the selector, so a message is shown
            // and nothing else opens.
            if (invoice == null)
            {
                CustomMessageBox.Show("فاکتوری انتخاب یا حواله صادر نشده است");
                return;
            }

            // Only the invoice id and its float account id are passed on. Show opens the panel
            // modelessly, so this handler returns and disposes its context while the panel stays
            // open.
            var settlementPanel = FormFactory.CreateInvoiceSettlementPanel(invoice.Id, invoice.PersonFloatAccountId);
            settlementPanel.Show();
        }

        // Accounting › Reports
        private void OnAccountTurnover() => Explain(FormFactory.CreateAccountTurnoverForm());
        private void OnAccountBalance() => Explain(FormFactory.CreateAccountsBalanceForm());
        private void OnAccountExplorer() => Explain(FormFactory.CreateAccountExplorerForm());
        private void OnTrialBalance() => Explain(FormFactory.CreateTrialBalanceForm());
        /// <summary>
        /// The trading report opens the float account turnover form with no arguments, unlike
        /// OnFloatAccountLedger, which presets an account id and a date range.
        /// </summary>
        private void OnTradingReport() => Show(FormFactory.CreateFloatAccountTurnoverForm());
        private void OnFloatAccountBalance() => Show(FormFactory.CreateFloatAccountsBalanceForm());
        private void OnProjectTurnover() => Show(FormFactory.CreateProjectTurnoverForm());
        private void OnProjectBalance() => Show(FormFactory.CreateProjectBalanceForm());
        private void OnDepartmentTurnover() => Show(FormFactory.CreateDepartmentTurnoverForm());
        private void OnDepartmentBalance() => Show(FormFactory.CreateDepartmentBalanceForm());
        private void OnIncomeStatement() => Explain(FormFactory.CreateIncomeStatementForm());
        private void OnBalanceSheet() => Explain(FormFactory.CreateBalanceSheetForm());
        /// <summary>
        /// This builds the same income statement form as OnIncomeStatement, so both menu entries
        /// open that one report through Explain.
        /// </summary>
        private void OnProfitLoss() => Explain(FormFactory.CreateIncomeStatementForm());

        /// <summary>
        /// Every permission and list form from here down goes through Show, and none goes through
        /// Explain.
        /// </summary>
        private void OnDefineUserFloatAccountPermission() => Show(FormFactory.CreateUserFloatAccountPermissionForm());
        private void OnShowSaleOrderList() => Show(FormFactory.CreateSaleOrderListForm());
        private void OnShowSaleInvoiceList() => Show(FormFactory.CreateSaleInvoiceListForm());
        private void OnShowPurchaseInvoiceList() => Show(FormFactory.CreatePurchaseInvoiceListForm());
        private void OnShowCheckRecList() => Show(FormFactory.CreateCheckRecListForm());
        private void OnShowCheckPayList() => Show(FormFactory.CreateCheckPayListForm());
        private void OnShowStockDocList() => Show(FormFactory.CreateStockDocListForm());
        private void OnCostPriceManagement() => Show(FormFactory.CreateCostPriceManagementForm());
        private void OnShowInventoryCountList() => Show(FormFactory.CreateInventoryCountListForm());
        private void OnShowInventoryShiftList() => Show(FormFactory.CreateInventoryShiftListForm());
        private void OnShowAccDocList() => Show(FormFactory.CreateAccDocListForm());
        private void OnGeneralJournal() => Show(FormFactory.CreateGeneralJournalForm());


        private void OnShowTaxInvoiceList() => Show(FormFactory.CreateTaxInvoiceListForm());

        /// <summary>
        /// واکنش به موجودیت فهرست
        /// </summary>
        private async Task HandleCalendarData(EntityChangeEventArgs e)
        {
            // An exception from the refresh, the reminder completion or the reload is caught and
            // only logged, so it does not reach the caller.
            try
            {
                // Events with any other entity type or action are ignored entirely, and the
                // reminders are not reloaded for them.
                if (e.EntityType == "list" && e.Action == "update")
                {
                    // رفرش لیست r‌ها در صورت باز بودن فرم‌ بدون ثبت در دیتابیس
                    ActiveChildForm<FrmCalendar>()?.RefreshData();

                    // تکمیل یادآوری
                    if (e.Data is ReminderActionItem item)
                    {
                        // Only a Completed status triggers the service call. Any other status, or
                        // data that is not a ReminderActionItem, still falls through to the reload
                        // below.
                        if (item.Status == ReminderStatus.Completed)
                        {
                            await _reminderService.CompleteReminderAsync(item.NoteId);
                        }
                    }

                    // رفرش لیست از دیتابیس چون ویرایش و تغییر در داده انجام گرفته
                    await LoadOpenCalendarRemindersAsync(eventYear: e.EventYear, eventMonth: e.EventMonth);
                }
            }
            catch (Exception ex)
            {
                // Only ex.Message is logged, appended straight after the text, so the stack trace
                // and inner exceptions are not recorded.
                AppLogger.LogSafe("در پردازش موجودیت تقویم خطا رخ داده است" + ex.Message);
            }
        }

        /// <summary>
        /// Account id 0 is passed as is. The range ends at the current moment and starts at
        /// whatever GetStartOfMonth returns for now with the argument 6.
        /// </summary>
        private void OnFloatAccountLedger() => Show(FormFactory.CreateFloatAccountTurnoverForm
            (
                accountId: 0,
                fromDate: DateTimeHelper.GetStartOfMonth(DateTime.Now, 6),
                toDate: DateTime.Now
            ));


        private void OnIssueInvoices()
        {
        }
    }
}
