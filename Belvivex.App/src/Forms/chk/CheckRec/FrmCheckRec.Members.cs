/*
 * Runs the cheque-receipt form from start to save. OnHandleCreated wires events once, and OnLoad
 * loads a stored cheque into the shared _checkRecs entity and the boxes. The pickers fill boxes
 * and _selectedFloatAccountId, the payer every save, invoice lookup and auto-fill reads.
 * PrepareCheckRecAsync copies the boxes into _checkRecs. SubmitCheck then either hands it to the
 * cheque service or takes the invoice path when _relatedInvoiceId is set. _isReadOnly blocks
 * saving and the pickers, and _isNew selects the insert or update fields.
 */
using System.Linq.Expressions;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.acc.AccountigSelector;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Forms;
using Belvivex.App.Modules.PrintModule.Utilities;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.chk.CheckRec
{
    /// <summary>
    /// Members FrmCheckRec.cs, its Designer and FrmCheckRec.Logic.cs call and no other piece
    /// defines: the form's start (masks, custom fields, toolbar, the stored cheque), the pickers of the
    /// payer, cash desk, bank, invoice and earlier values, the save (with the invoice settlement when the
    /// cheque is for an invoice), delete and print.
    /// </summary>
    public partial class FrmCheckRec
    {
        /// <summary>
        /// OnHandleCreated runs again whenever WinForms recreates the handle. Without this flag
        /// every handler would be attached again, and one click would run a save or delete twice.
        /// </summary>
        private bool _prepared;
        /// <summary>
        /// 0 means no payer. Saving stores this as the cheque's FloatAccountId, and the invoice
        /// picker and AutoSearch do nothing while it is 0.
        /// </summary>
        private long _selectedFloatAccountId;

        protected override void OnHandleCreated(EventArgs e)
        {
            if (!_prepared)
            {
                _prepared = true;
                TxtIssueDate.DoubleClick += TxtIssueDate_Click;
                TxtPayDate.DoubleClick += TxtPayDate_Click;
                ApplyCustomFields();
                LockRelatedInvoiceFields();
                // Add builds a form through CreateCheckRecForm(0, true) and passes it to
                // ShowAndClose together with this form.
                ToolBar.BtnAdd.Click += (s, x) => FormFactory.ShowAndClose(FormFactory.CreateCheckRecForm(0, true), this);
                ToolBar.BtnEdit.Click += (s, x) => EditCheckRec();
                ToolBar.BtnSave.Click += BtnSubmit_Click;
                ToolBar.BtnDelete.Click += btnDelete_Click;
                ToolBar.BtnQuickPrint.Click += BtnQuickPrint_Click;
                ToolBar.BtnPrintWithTemplate.Click += BtnPrintCheck_Click;
                ToolBar.BtnExit.Click += btnExit_Click;
            }
            // The base call comes after the wiring, so the handlers exist before the
            // handle-created logic of the base runs.
            base.OnHandleCreated(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The task is discarded, so OnLoad returns before the cheque has loaded.
            _ = EventHandlerExtensions.RunSafe(LoadCheckRecAsync, ProjText.Loading);
        }

        #region Load

        /// <summary>The stored cheque (edit and view mode) into _checkRecs and the controls.</summary>
        private async Task LoadCheckRecAsync()
        {
            // A new form or one without a positive id loads nothing stored. It only fills the
            // default payer, and only when one is given (above 0).
            if (_isNew || _checkRecId is not > 0)
            {
                if (_defaultFloatAccountId > 0)
                    await SetPayerAsync(_defaultFloatAccountId);
                return;
            }
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            var check = await context.CheckRecs.AsNoTracking()
                .Include(c => c.FloatAccount)
                .Include(c => c.InsertedByNavigation)
                .Include(c => c.CheckRecDetails)
                .FirstOrDefaultAsync(c => c.Id == _checkRecId);
            if (check == null)
                return;
            // Reflection copies every writable value-type or string property (nullable ones
            // included) onto the existing _checkRecs, so that object stays the one the save uses.
            // Navigation properties are skipped, and the copied Id makes a later save update this
            // same row.
            foreach (var property in typeof(CheckRecs).GetProperties().Where(p => p.CanWrite && (p.PropertyType.IsValueType || p.PropertyType == typeof(string))))
                property.SetValue(_checkRecs, property.GetValue(check));
            // The loaded lines point back at the loaded copy, which the service would try to track again.
            foreach (var detail in check.CheckRecDetails)
            {
                detail.CheckRec = null!;
                _checkRecs.CheckRecDetails.Add(detail);
            }
            TxtCheckRecNo.Text = check.DocNo;
            TxtIssueDate.Text = DateTimeHelper.ToPersianDate(check.DocDate);
            TxtPayDate.Text = DateTimeHelper.ToPersianDate(check.DueDate);
            _selectedFloatAccountId = check.FloatAccountId;
            TxtCurrentAccountCode.Text = check.FloatAccount?.Code;
            TxtCurrentAccountName.Text = check.FloatAccount?.Name;
            TxtCustomerName.Text = check.Issuer;
            TxtReceiverBankName.Text = check.BankName;
            TxtBranchName.Text = check.BranchInfo;
            TxtAccountNumber.Text = check.BankAccountNumber;
            TxtCheckSerie.Text = check.SerialNumber;
            TxtSayadiNumber.Text = check.SayyadiId;
            SetCheckAmount(check.Amount);
            TxtRecGroupName.Text = check.DocReason;
            TxtCheckDescription.Text = check.Description;
            TxtCustomField1.Text = check.CustomField1;
            TxtCustomField2.Text = check.CustomField2;
            TxtCustomField3.Text = check.CustomField3;
            // The cash code box shows the cheque's database Id.
            TxtCashCode.Text = check.Id.ToString();
            TxtRegisterUser.Text = check.InsertedByNavigation?.Name;
        }

        /// <summary>The invoice the cheque pays: its number, id and payer; the amount left on it when none is typed.</summary>
        private async Task TryGetSelectedInvoice(long invoiceId)
        {
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            var invoice = await context.Invoices.AsNoTracking().FirstOrDefaultAsync(i => i.Id == invoiceId);
            if (invoice == null)
                return;
            TxtRelatedInvoiceNo.Text = invoice.DocNo;
            TxtRelatedInvoiceID.Text = invoice.Id.ToString();
            // The invoice's person becomes the payer only when none is chosen; a chosen payer is
            // kept.
            if (_selectedFloatAccountId == 0)
                await SetPayerAsync(invoice.PersonFloatAccountId);
            // The sum over no settlements is 0. With a payable amount of 10,000,000 and
            // settlements of 4,000,000, the box shows 6,000,000.
            var settled = await context.InvoiceSettlements.Where(s => s.InvoiceId == invoiceId).SumAsync(s => s.SettlementAmount);
            TxtRemainingAmount.Text = (invoice.PayableAmount - settled).ToString(Belvivex.App.Lang.FromToFormats.NoDecimalSeparatorFormat);
            // A typed amount is never overwritten; only an empty amount box takes the remainder.
            if (string.IsNullOrWhiteSpace(TxtCheckAmount.Text))
                SetCheckAmount(invoice.PayableAmount - settled);
        }

        private async Task SetPayerAsync(long floatAccountId)
        {
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            var account = await context.FloatAccounts.AsNoTracking().FirstOrDefaultAsync(f => f.Id == floatAccountId);
            // An unknown id resets the payer to 0 and empties both boxes.
            _selectedFloatAccountId = account?.Id ?? 0;
            TxtCurrentAccountCode.Text = account?.Code;
            TxtCurrentAccountName.Text = account?.Name;
        }

        #endregion

        #region Pickers

        private void btnPerson_Click(object? sender, EventArgs e)
        {
            using var selector = new FrmFloatAccountSelector(_dbContextFactory);
            // Cancelling or getting id 0 keeps the current payer.
            if (selector.ShowDialog(this) != DialogResult.OK || selector.SelectedId == 0)
                return;
            _selectedFloatAccountId = selector.SelectedId;
            TxtCurrentAccountCode.Text = selector.SelectedCode;
            TxtCurrentAccountName.Text = selector.SelectedTitle;
        }

        /// <summary>The payer whose float account code is typed.</summary>
        private void txtPersonCode_Leave(object? sender, EventArgs e) => _ = EventHandlerExtensions.RunSafe(async () =>
        {
            var code = TxtCurrentAccountCode.Text.Trim();
            // An empty code keeps the current payer.
            if (code.Length == 0)
                return;
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // The code is matched only within the session's company; FirstOrDefaultAsync gives 0
            // when none is found.
            var id = await context.FloatAccounts.AsNoTracking().Where(f => f.Code == code && f.CompanyId == Session.Current.CompanyId)
                .Select(f => f.Id).FirstOrDefaultAsync();
            // An unknown code leaves the earlier payer in _selectedFloatAccountId even though the
            // code box now shows the typed text.
            if (id > 0)
                await SetPayerAsync(id);
        }, ProjText.Search);

        /// <summary>The cash desk the cheque is received at (a float account).</summary>
        private Task SearchCash()
        {
            // The dialog is modal, so the work is done by the time the completed task is returned.
            using var selector = new FrmFloatAccountSelector(_dbContextFactory);
            if (selector.ShowDialog(this) == DialogResult.OK && selector.SelectedId != 0)
            {
                // Cancelling leaves the earlier cash desk unchanged.
                _defaultCashDeskFloatAccountId = selector.SelectedId;
                TxtCashName.Text = selector.SelectedTitle;
            }
            return Task.CompletedTask;
        }

        /// <summary>The bank of the cheque, from the banks of earlier received cheques.</summary>
        private Task SearchReceiverBank() => PickEarlierAsync(BtnSearchReceiverBank, TxtReceiverBankName, c => c.BankName);

        /// <summary>
        /// Each button opens a menu of earlier values for one field; the first argument is only the
        /// control the menu opens under.
        /// </summary>
        private void btnBranch_Click(object? sender, EventArgs e) => _ = EventHandlerExtensions.RunSafe(() => PickEarlierAsync(BtnNewBank, TxtBranchName, c => c.BranchInfo), ProjText.Search);
        private void btnAccountNumber_Click(object? sender, EventArgs e) => _ = EventHandlerExtensions.RunSafe(() => PickEarlierAsync(BtnNewAccount, TxtAccountNumber, c => c.BankAccountNumber), ProjText.Search);
        private void btnDrawer_Click(object? sender, EventArgs e) => _ = EventHandlerExtensions.RunSafe(() => PickEarlierAsync(BtnCustomerHistory, TxtCustomerName, c => c.Issuer), ProjText.Search);
        private void btnCategory_Click(object? sender, EventArgs e) => _ = EventHandlerExtensions.RunSafe(() => PickEarlierAsync(BtnSearchRecGroup, TxtRecGroupName, c => c.DocReason), ProjText.Search);
        /// <summary>
        /// These three buttons only reapply the custom fields.
        /// </summary>
        private void btnCostCenter_Click(object? sender, EventArgs e) => ApplyCustomFields();
        private void btnProject_Click(object? sender, EventArgs e) => ApplyCustomFields();
        private void btnDocument_Click(object? sender, EventArgs e) => ApplyCustomFields();

        /// <summary>A menu of the values earlier received cheques hold in the field; the chosen one goes to the box.</summary>
        private async Task PickEarlierAsync(Control owner, TextBox target, Expression<Func<CheckRecs, string>> field)
        {
            // A read-only form shows no menu.
            if (_isReadOnly)
                return;
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // The expression is translated into the query, which returns the distinct non-empty
            // values of the session's company, sorted.
            var values = await context.CheckRecs.AsNoTracking().Where(c => c.CompanyId == Session.Current.CompanyId)
                .Select(field).Where(v => v != null && v != "").Distinct().OrderBy(v => v).ToListAsync();
            // A menu closed without a choice gives null, and the box keeps its text.
            var picked = await PickAsync(owner, values);
            if (picked != null)
                target.Text = picked;
        }

        /// <summary>The payer's invoices not yet settled; the chosen one is the cheque's invoice.</summary>
        private void btnEndorser_Click(object? sender, EventArgs e) => _ = EventHandlerExtensions.RunSafe(async () =>
        {
            // Needs an editable form, an enabled invoice button and a payer; otherwise it does
            // nothing.
            if (_isReadOnly || !BtnSearchRelatedInvoice.Enabled || _selectedFloatAccountId == 0)
                return;
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // Takes the payer's invoices in the session's fiscal year that are not fully settled,
            // oldest first, and reads only Id and DocNo.
            var invoices = await context.Invoices.AsNoTracking()
                .Where(i => i.PersonFloatAccountId == _selectedFloatAccountId && i.FiscalYearId == Session.Current.FiscalYearId && i.SettlementStatusId != (long)AppEnums.InvoiceSettlementStatus.FullySettled)
                .OrderBy(i => i.DocDate).Select(i => new { i.Id, i.DocNo }).ToListAsync();
            var picked = await PickAsync(BtnSearchRelatedInvoice, invoices.Select(i => i.DocNo).ToList());
            // The match is by DocNo, so with duplicate numbers the oldest invoice wins. A null
            // pick finds nothing and returns.
            var invoice = invoices.FirstOrDefault(i => i.DocNo == picked);
            if (invoice == null)
                return;
            // A picked invoice is settled like the one the form is opened for.
            _relatedInvoiceId = invoice.Id;
            await TryGetSelectedInvoice(invoice.Id);
        }, ProjText.Search);

        private void btnCity_Click(object? sender, EventArgs e)
        {
            // The invoice the form is opened for stays (LockRelatedInvoiceFields); a picked one is let go.
            if (!BtnSearchRelatedInvoice.Enabled)
                return;
            // With the id back at 0, SubmitCheck takes the plain save path.
            _relatedInvoiceId = 0;
            TxtRelatedInvoiceNo.Text = TxtRelatedInvoiceID.Text = TxtRemainingAmount.Text = string.Empty;
        }

        /// <summary>Days from the issue date to the due date.</summary>
        private void btnAmount_Click(object? sender, EventArgs e)
        {
            // Both dates must parse, or the box stays unchanged. An issue date of 1403/01/01 and a
            // due date of 1403/01/31 give 30, and a due date before the issue date gives a
            // negative count.
            if (DateTimeHelper.TryParsePersianDateToGregorian(TxtIssueDate.Text, out var issue) && DateTimeHelper.TryParsePersianDateToGregorian(TxtPayDate.Text, out var due))
                TxtDelayDays.Text = (due.Date - issue.Date).Days.ToString();
        }

        /// <summary>Shows the values in a menu under the owner; returns the chosen one, or null.</summary>
        private static async Task<string?> PickAsync(Control owner, IEnumerable<string> values)
        {
            // Set only by an item's Click handler; closing the menu any other way leaves it null.
            string? picked = null;
            // The using disposes the menu once the choice is returned.
            using var menu = new ContextMenuStrip { RightToLeft = RightToLeft.Yes };
            foreach (var value in values)
                menu.Items.Add(value).Click += (s, x) => picked = value;
            var closed = new TaskCompletionSource<bool>();
            // TrySetResult keeps a repeated Closed event from throwing.
            menu.Closed += (s, x) => closed.TrySetResult(true);
            menu.Show(owner, new Point(0, owner.Height));
            await closed.Task;
            // Yielding once gives queued UI work, such as the chosen item's Click, a turn to run
            // before picked is read.
            await Task.Yield();
            return picked;
        }

        private Task PayDatePickerClick()
        {
            // Reuses the date box's own click handler, with the button as the sender.
            TxtPayDate_Click(BtnPayDate, EventArgs.Empty);
            return Task.CompletedTask;
        }

        private Task IssueDatePickerClick()
        {
            TxtIssueDate_Click(BtnIssueDate, EventArgs.Empty);
            return Task.CompletedTask;
        }

        private void OnPayDateSelected(string date) => TxtPayDate.Text = date;

        private void OnIssueDateSelected(string date) => TxtIssueDate.Text = date;

        #endregion

        #region Save, delete, print

        /// <summary>The controls into _checkRecs; a new cheque gets the session's company, branch and year.</summary>
        private Task PrepareCheckRecAsync()
        {
            if (_isNew)
            {
                _checkRecs.CompanyId = Session.Current.CompanyId;
                _checkRecs.BranchId = Session.Current.BranchId;
                _checkRecs.FiscalYearId = Session.Current.FiscalYearId;
                _checkRecs.RecordStatusTypeId = 1;
                // A new cheque starts as Received, the only status FrmCashingCheck accepts for
                // cashing.
                _checkRecs.CheckRecStatusTypeId = (long)AppEnums.CheckRecStatusEnum.Received;
                // The form offers no type or format choice: a new cheque is a normal paper cheque.
                _checkRecs.CheckTypeId = (long)AppEnums.CheckType.Normal;
                _checkRecs.CheckFormatId = (long)AppEnums.CheckFormat.Paper;
                _checkRecs.InsertedBy = Session.Current.UserId;
                // A fresh Guid is made only on insert; an edit keeps the stored one.
                _checkRecs.UniqueId = Guid.NewGuid();
            }
            else
            {
                _checkRecs.UpdatedBy = Session.Current.UserId;
                // The version goes up on every call for an existing cheque.
                _checkRecs.UpdateVersion++;
            }
            _checkRecs.DocNo = TxtCheckRecNo.Text.Trim();
            // A date that does not parse becomes default(DateTime) instead of stopping the save
            // here; the due date below works the same way.
            _checkRecs.DocDate = DateTimeHelper.TryParsePersianDateToGregorian(TxtIssueDate.Text, out var docDate) ? docDate : default;
            _checkRecs.DueDate = DateTimeHelper.TryParsePersianDateToGregorian(TxtPayDate.Text, out var dueDate) ? dueDate : default;
            _checkRecs.FloatAccountId = _selectedFloatAccountId;
            _checkRecs.Issuer = TxtCustomerName.Text.Trim();
            _checkRecs.BankName = TxtReceiverBankName.Text.Trim();
            _checkRecs.BranchInfo = TxtBranchName.Text.Trim();
            _checkRecs.BankAccountNumber = TxtAccountNumber.Text.Trim();
            _checkRecs.SerialNumber = TxtCheckSerie.Text.Trim();
            _checkRecs.SayyadiId = TxtSayadiNumber.Text.Trim();
            // decimal.TryParse uses the current culture and accepts group separators, so
            // "1,500,000" parses where the comma is the group separator; any other unparseable
            // text becomes 0.
            _checkRecs.Amount = decimal.TryParse(TxtCheckAmount.Text, out var amount) ? amount : 0;
            _checkRecs.DocReason = TxtRecGroupName.Text.Trim();
            _checkRecs.Description = TxtCheckDescription.Text.Trim();
            // The custom fields are stored untrimmed, unlike the fields above.
            _checkRecs.CustomField1 = TxtCustomField1.Text;
            _checkRecs.CustomField2 = TxtCustomField2.Text;
            _checkRecs.CustomField3 = TxtCustomField3.Text;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Saves the cheque; a cheque for an invoice (opened for it, or picked) is saved and settled against
        /// it in one transaction (SaveAndLinkWithInvoice).
        /// </summary>
        private async Task SubmitCheck()
        {
            if (_isReadOnly)
                return;
            bool success;
            // The invoice path does not call PrepareCheckRecAsync here.
            if (_relatedInvoiceId > 0)
            {
                (success, _) = await SaveAndLinkWithInvoice();
            }
            else
            {
                await PrepareCheckRecAsync();
                // The second argument is true for an existing cheque.
                var (saved, _, errorMessage) = await _checkRecService.SaveCheckRecAsync(_checkRecs, !_isNew);
                if (!saved)
                    ShowError(errorMessage);
                success = saved;
            }
            // On failure the form stays open with what was typed.
            if (!success)
                return;
            DialogResult = DialogResult.OK;
            Close();
        }

        private async Task DeleteCheckRec()
        {
            // An unsaved cheque (Id of 0 or less) or a "no" to the question stops before the
            // service is called.
            if (_checkRecs.Id <= 0 || !DialogHelper.ShowQuestion(ProjText.AskDelete, ProjText.Delete))
                return;
            var (canDelete, reason) = await _checkRecService.ValidateCheckForDeleteAsync(_checkRecs.Id);
            // Delete runs only after the service allows it; otherwise its reason is shown as the
            // error.
            var (success, errorMessage) = canDelete ? await _checkRecService.DeleteCheckRecAsync(_checkRecs.Id) : (false, reason);
            if (!success)
            {
                ShowError(errorMessage);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private async Task QuickPrint()
        {
            // Only a saved cheque (Id above 0) prints.
            if (_checkRecs.Id > 0)
                await ReportPrinter.ShowAsync(() => _reportService.GetReportAsync(Name, _checkRecs.Id), Text);
        }

        /// <summary>The print selector (templates) for the cheque.</summary>
        private async Task PrintCheck()
        {
            if (_checkRecs.Id <= 0)
                return;
            var reportResult = await _reportService.GetReportDataAsync(Name, _checkRecs.Id);
            // The form may close while the data loads; a disposed form opens no selector.
            if (reportResult == null || IsDisposed)
                return;
            await FormDialogHelper.ShowDialogAsync(new FrmPrintSelector(_reportService, _dbContextFactory, Name, Text, reportResult, _checkRecs.Id), this);
        }

        /// <summary>The payer's earlier cheque fills the bank, branch, account and drawer of a new one.</summary>
        private async Task AutoSearch()
        {
            if (_isReadOnly || _selectedFloatAccountId == 0)
                return;
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // The payer's cheque with the highest Id is taken as the latest one.
            var last = await context.CheckRecs.AsNoTracking().Where(c => c.FloatAccountId == _selectedFloatAccountId)
                .OrderByDescending(c => c.Id).FirstOrDefaultAsync();
            if (last == null)
                return;
            TxtReceiverBankName.Text = last.BankName;
            TxtBranchName.Text = last.BranchInfo;
            TxtAccountNumber.Text = last.BankAccountNumber;
            // These four boxes are overwritten even when they already hold text.
            TxtCustomerName.Text = last.Issuer;
        }

        private void ShowError(string message) => CustomMessageBox.Show(message, ProjText.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        /// <summary>
        /// Warnings use the same ProjText.Error caption as errors and differ only in the icon.
        /// </summary>
        private void ShowWarning(string message) => CustomMessageBox.Show(message, ProjText.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        private void ShowSuccess(string message) => CustomMessageBox.Show(message, ProjText.Saved, MessageBoxButtons.OK, MessageBoxIcon.Information);

        #endregion
    }
}
