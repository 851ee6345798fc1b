/*
 * Part of the person worksheet form: it builds the controls, wires their events, and loads one
 * combined timeline. RefreshGridFullAsync rebuilds a checked toggle chip for each account in
 * _accountChips and then calls RefreshGridAsync. That method cancels any earlier load and reads
 * the toolbar dates. It then gathers the worksheet activities and the accounting lines of the
 * checked accounts, fills in creator names, sorts the result newest first into _allTimeline, and
 * renders it through the in-memory filters. FilterItemByState and ResolveAccDocActivityType decide
 * each line's kind and whether it shows. DeleteSelectedAsync soft-deletes only hand-recorded rows
 * and then reloads everything.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.CRM;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Crm
{
    /// <summary>
    /// Members FrmPersonWorksheet.cs and its pieces call and no piece of the form defines: the
    /// controls, the first load, the timeline load (the person's worksheet activities and the
    /// posted lines of the person's accounts), the account chips, the filters by kind, delete,
    /// exports and the invoice and receipt figures of the summary.
    /// </summary>
    public partial class FrmPersonWorksheet
    {
        private const string RLang2 = "خطا در بارگذاری کاربرگ";
        private const string WarningMessage = "هشدار";
        private const string InformationMessage = "اطلاع";

        private CancellationTokenSource? _summaryCts;

        /// <summary>
        /// Docking is laid out from the last control added back to the first. The toolbar sits on
        /// top, then the summary row, the account chips and the filter row, and the grid fills the
        /// rest. The context menu belongs to components, so it is disposed with the form.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ObjBaseToolbar1 = new BaseToolbar { Name = "ObjBaseToolbar1", Dock = DockStyle.Top, RightToLeft = RightToLeft.Yes };
            DataGridView1 = new DataGridViewTotals { Name = "DataGridView1", Dock = DockStyle.Fill, RightToLeft = RightToLeft.Yes };
            flpAccountFilters = new FlowLayoutPanel { Name = "flpAccountFilters", Dock = DockStyle.Top, AutoSize = true, RightToLeft = RightToLeft.Yes };
            var flpSummary = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, RightToLeft = RightToLeft.Yes };
            label1 = new Label { Name = "label1", AutoSize = true, Margin = new Padding(8, 6, 8, 6) };
            label2 = new Label { Name = "label2", AutoSize = true, Margin = new Padding(8, 6, 8, 6) };
            label3 = new Label { Name = "label3", AutoSize = true, Margin = new Padding(8, 6, 8, 6) };
            label4 = new Label { Name = "label4", AutoSize = true, Margin = new Padding(8, 6, 8, 6) };
            label5 = new Label { Name = "label5", AutoSize = true, Margin = new Padding(8, 6, 8, 6) };
            LblTotalUndone = new Label { Name = "LblTotalUndone", AutoSize = true, Margin = new Padding(8, 6, 8, 6) };
            BtnViewRelatedDocument = new Button { Name = "BtnViewRelatedDocument", Text = "مشاهده سند", AutoSize = true, Visible = false };
            BtnNavigateTo = new Button { Name = "BtnNavigateTo", Text = "پیام به شخص", AutoSize = true };
            flpSummary.Controls.AddRange(new Control[] { label4, label1, label2, label3, label5, LblTotalUndone, BtnViewRelatedDocument, BtnNavigateTo });

            flpFilters = new FlowLayoutPanel { Name = "flpFilters", Dock = DockStyle.Top, AutoSize = true, RightToLeft = RightToLeft.Yes };
            chkCheque = new CheckBox { Name = "chkCheque", Text = "چک‌ها", AutoSize = true };
            chkTasks = new CheckBox { Name = "chkTasks", Text = "کارهای باز", AutoSize = true };
            chkAll = new CheckBox { Name = "chkAll", Text = "همه", AutoSize = true, Visible = false };
            chkTransaction = new CheckBox { Name = "chkTransaction", Text = "دریافت و پرداخت", AutoSize = true, Visible = false };
            chkLoans = new CheckBox { Name = "chkLoans", Text = "وام‌ها", AutoSize = true, Visible = false };
            chkSales = new CheckBox { Name = "chkSales", Text = "فاکتورها", AutoSize = true, Visible = false };
            chkFloat = new CheckBox { Name = "chkFloat", Text = "سایر اسناد", AutoSize = true, Visible = false };
            btnToggleFilters = new Button { Name = "btnToggleFilters", Text = "نمایش فیلترها", AutoSize = true };
            flpFilters.Controls.AddRange(new Control[] { chkCheque, chkTasks, chkAll, chkTransaction, chkLoans, chkSales, chkFloat, btnToggleFilters });

            contextMenuGrid = new ContextMenuStrip(components) { Name = "contextMenuGrid", RightToLeft = RightToLeft.Yes };
            mnuAdd = new ToolStripMenuItem("افزودن فعالیت");
            mnuEdit = new ToolStripMenuItem("ویرایش فعالیت");
            mnuDelete = new ToolStripMenuItem("حذف فعالیت");
            toolStripSeparator1 = new ToolStripSeparator();
            mnuViewRelatedDocument = new ToolStripMenuItem("مشاهده سند مرتبط");
            toolStripSeparator2 = new ToolStripSeparator();
            mnuExportExcel = new ToolStripMenuItem("خروجی اکسل");
            contextMenuGrid.Items.AddRange(new ToolStripItem[] { mnuAdd, mnuEdit, mnuDelete, toolStripSeparator1, mnuViewRelatedDocument, toolStripSeparator2, mnuExportExcel });
            DataGridView1.ContextMenuStrip = contextMenuGrid;

            Controls.Add(DataGridView1);
            Controls.Add(flpFilters);
            Controls.Add(flpAccountFilters);
            Controls.Add(flpSummary);
            Controls.Add(ObjBaseToolbar1);
            ClientSize = new Size(1000, 560);
            RightToLeft = RightToLeft.Yes;
            Name = "FrmPersonWorksheet";

            chkAll.CheckedChanged += ApplyInMemoryFilters_CheckedChanged;
            foreach (var box in new[] { chkCheque, chkTransaction, chkLoans, chkSales, chkTasks, chkFloat })
                box.CheckedChanged += ApplyInMemoryFilters_Changed;
            btnToggleFilters.Click += BtnToggleFilters_Click;
            BtnNavigateTo.Click += (_, _) => BtnNavigateTo_Click();
            BtnViewRelatedDocument.Click += (_, _) => BtnViewRelatedDocument_Click();
            mnuAdd.Click += MnuAdd_Click;
            mnuEdit.Click += MnuEdit_Click;
            mnuDelete.Click += MnuDelete_Click;
            mnuViewRelatedDocument.Click += MnuViewRelatedDocument_Click;
            mnuExportExcel.Click += ToExcel;
            DataGridView1.CellDoubleClick += DataGridView1_CellDoubleClick;
        }

        /// <summary>
        /// Disposes the container that holds the context menu and the live-search timer before the
        /// base form disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                _liveSearchTimer?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>The grid, the permissions and the default filters; wiring the toolbar starts the first load.</summary>
        private Task SetupInitialData()
        {
            SetupGrid();
            SetToolsVisibilityByPermission();
            SelectDefaultAccounts();
            WireToolbarEvents();
            return Task.CompletedTask;
        }

        /// <summary>The account chips, the timeline and the summary, read again.</summary>
        private async Task RefreshGridFullAsync()
        {
            // The form may have been closed while the chips were loading, so this check stops
            // before any control is touched.
            await LoadAccountChipsAsync();
            if (IsDisposed) return;
            flpAccountFilters.Controls.Clear();
            // The chips are recreated on every full refresh, and every new chip starts checked.
            // Accounts the user had unchecked are therefore turned back on.
            foreach (var chip in _accountChips)
            {
                var box = new CheckBox { Text = chip.Code + " - " + chip.Name, Tag = chip.Id, Checked = true, AutoSize = true, Appearance = Appearance.Button };
                // Toggling a chip reloads the timeline from the database rather than filtering the
                // list already loaded.
                box.CheckedChanged += (_, _) => EventHandlerExtensions.RunSafe(RefreshGridAsync, RLang2);
                flpAccountFilters.Controls.Add(box);
            }
            await RefreshGridAsync();
            await LoadSummaryAsync();
        }

        /// <summary>
        /// The timeline between the toolbar's dates: the person's worksheet activities and the posted
        /// lines of the accounts whose chip is on, newest first; then filtered and shown.
        /// </summary>
        private async Task RefreshGridAsync()
        {
            // Cancelling the older source cancels its token. A load that started earlier but
            // finishes later then stops at the check below, before it can overwrite _allTimeline,
            // so only the newest call's result is kept.
            _loadCts?.Cancel();
            var cts = new CancellationTokenSource();
            _loadCts = cts;
            // A date box whose text is not a valid Persian date gives null.
            _fromDate = ValidDateOrNull(ObjBaseToolbar1.TxtFromDate.Text);
            _toDate = ValidDateOrNull(ObjBaseToolbar1.TxtToDate.Text);

            // Each chip's Tag holds the account id set when the chip was built. With no chip
            // checked, the list is empty.
            var accountIds = flpAccountFilters.Controls.OfType<CheckBox>().Where(c => c.Checked).Select(c => (long)c.Tag).ToList();
            var items = await LoadTimelineAsync(cts.Token);
            items.AddRange(await LoadAccountingTimelineAsync(accountIds, cts.Token));

            await using (var db = await _dbContextFactory.CreateDbContextAsync(cts.Token))
            {
                // Creator names come from one query over the distinct user ids. An id with no
                // matching user gets a null name.
                var userIds = items.Where(x => x.CreatedByUserId.HasValue).Select(x => x.CreatedByUserId!.Value).Distinct().ToList();
                var names = await db.AccessUser.AsNoTracking().Where(u => userIds.Contains(u.Id)).ToDictionaryAsync(u => u.Id, u => u.Name, cts.Token);
                foreach (var item in items.Where(x => x.CreatedByUserId.HasValue))
                    item.CreatedByName = names.TryGetValue(item.CreatedByUserId!.Value, out var name) ? name : null;
            }

            // This check runs after all the awaits, so the result is dropped if a newer refresh
            // has started or the form has closed.
            if (cts.IsCancellationRequested || IsDisposed) return;
            _allTimeline = items.OrderByDescending(x => x.ActivityDate).ToList();
            ApplyInMemoryFiltersAndRender();
        }

        /// <summary>A valid Persian date of a toolbar box, else none.</summary>
        private static string? ValidDateOrNull(string text) =>
            Belvivex.Core.Helpers.PersianDateValidator.IsValidPersianDate(text) ? text : null;

        /// <summary>
        /// With "open tasks" on, only the reminders still to do are shown. Otherwise cheques,
        /// receipts and payments, invoices and other posted lines follow their boxes (no kind of
        /// this program's is a loan), and the activities recorded by hand (calls, meetings, notes...)
        /// are always shown.
        /// </summary>
        private static bool FilterItemByState(WorksheetTimelineItemViewModel item, bool showCheque, bool showTransaction, bool showLoans, bool showSales, bool showTasks, bool showFloat)
        {
            // Open-tasks mode overrides every other box. Any item with a next contact date that
            // has not been dismissed shows, whatever its kind.
            if (showTasks)
                return item.NextContactDate.HasValue && !item.IsReminderDismissed;
            // The cheque arm depends on the cheque kinds being consecutive in the enum, from
            // ChequeReceived to ChequePaymentReturned. An item that matches no arm and is
            // automatic follows showFloat. One that is not automatic, such as a call recorded by
            // hand, always shows.
            return (AppEnums.WorksheetActivityType)item.ActivityType switch
            {
                >= AppEnums.WorksheetActivityType.ChequeReceived and <= AppEnums.WorksheetActivityType.ChequePaymentReturned => showCheque,
                AppEnums.WorksheetActivityType.PaymentReceived or AppEnums.WorksheetActivityType.PaymentPaid => showTransaction,
                AppEnums.WorksheetActivityType.InvoiceIssued or AppEnums.WorksheetActivityType.InvoiceReturned => showSales,
                _ when item.IsAutomatic => showFloat,
                _ => true
            };
        }

        /// <summary>
        /// The worksheet kind of a posted line of the person's account, by its document type:
        /// invoices and returns, the cheque steps, receipts and payments; any other document is
        /// "other".
        /// </summary>
        private static int ResolveAccDocActivityType(long accDocTypeId, decimal debit, decimal credit)
        {
            // An unknown type id, or a code that does not match a SystemDocType name exactly
            // (case-sensitive, since ignoreCase is false), falls back to Other.
            var info = AccDocTypeCache.GetById(accDocTypeId);
            if (info == null || !Enum.TryParse(info.Code, false, out AppEnums.SystemDocType type))
                return (int)AppEnums.WorksheetActivityType.Other;
            // Receipt and payment documents are split by the sides of the line. A larger credit
            // counts as received, so debit 0 and credit 500 gives PaymentReceived. Equal sides
            // give PaymentPaid.
            return (int)(type switch
            {
                AppEnums.SystemDocType.SalesInvoice or AppEnums.SystemDocType.PurchaseInvoice => AppEnums.WorksheetActivityType.InvoiceIssued,
                AppEnums.SystemDocType.SalesReturnInvoice or AppEnums.SystemDocType.PurchaseReturnInvoice => AppEnums.WorksheetActivityType.InvoiceReturned,
                AppEnums.SystemDocType.CheckRecReceived => AppEnums.WorksheetActivityType.ChequeReceived,
                AppEnums.SystemDocType.CheckRecManualCollected or AppEnums.SystemDocType.CheckRecBankCollected => AppEnums.WorksheetActivityType.ChequeCashed,
                AppEnums.SystemDocType.CheckRecManualReturned or AppEnums.SystemDocType.CheckRecBankReturned or AppEnums.SystemDocType.CheckRecSpentReturned => AppEnums.WorksheetActivityType.ChequeReturned,
                AppEnums.SystemDocType.CheckRecSpend => AppEnums.WorksheetActivityType.ChequeSpent,
                AppEnums.SystemDocType.CheckPayIssued => AppEnums.WorksheetActivityType.ChequeIssued,
                AppEnums.SystemDocType.CheckPayPassed => AppEnums.WorksheetActivityType.ChequePaid,
                AppEnums.SystemDocType.CheckPayReturned => AppEnums.WorksheetActivityType.ChequePaymentReturned,
                AppEnums.SystemDocType.BankReceive or AppEnums.SystemDocType.CashReceive or AppEnums.SystemDocType.BankPay or AppEnums.SystemDocType.CashPay
                    or AppEnums.SystemDocType.InvoiceCashSettle or AppEnums.SystemDocType.InvoiceBankSettle or AppEnums.SystemDocType.InvoicePosSettle
                    or AppEnums.SystemDocType.InvoiceReceipt or AppEnums.SystemDocType.InvoicePayment
                    or AppEnums.SystemDocType.InvoiceSettlementReceipt or AppEnums.SystemDocType.InvoiceSettlementPayment or AppEnums.SystemDocType.InvoiceSettlementRefund
                    => credit > debit ? AppEnums.WorksheetActivityType.PaymentReceived : AppEnums.WorksheetActivityType.PaymentPaid,
                _ => AppEnums.WorksheetActivityType.Other
            });
        }

        /// <summary>Reminders past their date and not dismissed show in the danger colour.</summary>
        private void DataGridView1_CellFormatting(object? sender, DataGridViewCellFormattingEventArgs e)
        {
            // Header rows have index -1, and rows without a timeline item keep the default style.
            if (e.RowIndex < 0 || DataGridView1.Rows[e.RowIndex].DataBoundItem is not WorksheetTimelineItemViewModel item) return;
            // A null NextContactDate makes the comparison false, so rows without a reminder are
            // never coloured. A reminder dated today is not yet overdue.
            if (item.NextContactDate?.Date < DateTime.Today && !item.IsReminderDismissed)
                e.CellStyle.BackColor = Session.CurrentTheme.DangerBackColor;
        }

        private void DataGridView1_DoubleClick(object? sender, EventArgs e) => BtnViewRelatedDocument_Click();

        private void BtnDelete_Click() => EventHandlerExtensions.RunSafe(DeleteSelectedAsync, "حذف");

        private void BtnExit_Click(object? sender, EventArgs e) => Close();

        private void BtnProfileView_Click(object? sender, EventArgs e) =>
            TabManager.OpenTab("پروفایل " + _personName, OpenPersonProfileReport, true);

        /// <summary>A hand-recorded activity of the selected row is deleted (kept as deleted) after the user agrees.</summary>
        private async Task DeleteSelectedAsync()
        {
            // The permission is checked first, before anything else, including whether a row is
            // selected.
            if (!Session.PermissionService.Check("crm.worksheet.delete"))
            {
                DialogHelper.ShowErrorAuto("شما مجوز لازم برای حذف محتوای کاربرگ را ندارید.");
                return;
            }
            if (DataGridView1.CurrentRow?.DataBoundItem is not WorksheetTimelineItemViewModel item) return;
            // Rows flagged automatic, such as posted accounting lines, are refused with a warning.
            if (item.IsAutomatic)
            {
                CustomMessageBox.Show("آیتم‌های خودکار و سیستمی قابل حذف در این بخش نیستند.", WarningMessage, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (CustomMessageBox.Show("فعالیت انتخاب شده حذف شود؟", WarningMessage, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

            await using var db = await _dbContextFactory.CreateDbContextAsync();
            // The row must match both the id and this person and must not already be deleted. If
            // it was removed in the meantime, nothing happens and no message is shown.
            var row = await db.PersonsWorksheet.FirstOrDefaultAsync(w => w.Id == item.Id && w.PersonId == _personId && !w.IsDeleted);
            if (row == null) return;
            // The row stays in the table with IsDeleted set, and the deleting user and time are
            // stamped on it.
            row.IsDeleted = true;
            row.UpdatedBy = Session.Current.UserId;
            row.UpdateServerDateTime = DateTime.Now;
            await db.SaveChangesAsync();
            // A full refresh also rebuilds the chips, so the account filters are reset to all
            // checked.
            await RefreshGridFullAsync();
        }

        private Task ExportExcelAsync() => ExcelExportHelper.ExportToExcelAsync(DataGridView1, Text);

        private Task ExportPdfAsync()
        {
            // QuestPDF needs a license type set before it generates a document, and this sets it
            // on every export.
            QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Community;
            QuestPdfExportHelper.ExportToPdf(DataGridView1, Text, true);
            return Task.CompletedTask;
        }

        private Task OpenNewActivityAsync()
        {
            BtnAdd_Click();
            return Task.CompletedTask;
        }

        private Task ViewDetailsAsync()
        {
            BtnViewRelatedDocument_Click();
            return Task.CompletedTask;
        }

        private Task OpenCardexReportAsync()
        {
            BtnProfileView_Click(null, EventArgs.Empty);
            return Task.CompletedTask;
        }

        /// <summary>Back from the message form: the worksheet shows the new message.</summary>
        private void NavigateBackToWorksheet()
        {
            // The message form can call back after this worksheet has been closed, and in that
            // case nothing is reloaded.
            if (IsDisposed) return;
            EventHandlerExtensions.RunSafe(RefreshGridFullAsync, RLang2);
        }

        /// <summary>
        /// The sale invoices of the person's accounts (count and payable total) and the settlements
        /// received on them (count and amount), in the current company and branch.
        /// </summary>
        private async Task<(int InvoiceCount, decimal InvoiceTotal, int ReceiptCount, decimal ReceiptTotal)> GetInvoiceAndReceiptStatsAsync(DBContext db, List<long> accountIds, CancellationToken token)
        {
            // With no accounts the result is all zeros and no query runs.
            if (accountIds.Count == 0) return (0, 0m, 0, 0m);
            var companyId = Session.Current.CompanyId;
            var branchId = Session.Current.BranchId;
            // Only the company and branch filter the invoices. There is no fiscal-year condition,
            // so the figures cover every year.
            var invoices = db.Invoices.AsNoTracking().Where(i => accountIds.Contains(i.PersonFloatAccountId) && i.CompanyId == companyId && i.BranchId == branchId
                                                                 && i.InvoiceTypeId == (long)AppEnums.InvoiceType.Sale);
            var invoiceCount = await invoices.CountAsync(token);
            // Casting to decimal? makes the sum over no rows come back as null, which ?? turns
            // into 0, instead of failing.
            var invoiceTotal = await invoices.SumAsync(i => (decimal?)i.PayableAmount, token) ?? 0m;
            // The invoice query is nested as a subquery, so settlements are matched by invoice id
            // in the database without loading the invoices. Every matching settlement row counts,
            // whatever its kind.
            var receipts = db.InvoiceSettlements.AsNoTracking().Where(s => s.InvoiceId != null && invoices.Select(i => i.Id).Contains(s.InvoiceId.Value));
            var receiptCount = await receipts.CountAsync(token);
            var receiptTotal = await receipts.SumAsync(s => (decimal?)s.SettlementAmount, token) ?? 0m;
            return (invoiceCount, invoiceTotal, receiptCount, receiptTotal);
        }
    }
}
