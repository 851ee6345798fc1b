/*
 * This form records that a received check has been collected by the bank. On load it reads the
 * check by id and shows its serial number, status, counterparty account and amount. It finds the
 * bank from the newest detail row whose status is BankDeposited and keeps that bank's float
 * account id in _selectedBankFloatAccountId. On save it validates the check and asks the user to
 * confirm. Then, in one transaction, it adds a BankCollected detail row, moves the check to
 * BankCollected and has the accounting service build the voucher on the same context. The load
 * must have set the bank id before a save can pass validation.
 */
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services.acc;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using static Belvivex.Core.Constants.AppEnums;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Belvivex.App.Properties;
using Microsoft.EntityFrameworkCore;
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.chk.CheckRec
{
    /// <summary>
    /// Records that a received check was cleared at its bank. It adds a ClearBank detail row,
    /// updates the check and creates the accounting voucher, all in one transaction.
    /// </summary>
    public class FrmClearCheckInBank : Common.BaseForm
    {
        /// <summary>
        /// Each load and save creates its own short-lived context from this factory, so no entity
        /// tracked during load is carried into the save.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IAccountingDocumentService _accountingDocumentService;
        /// <summary>
        /// The id of the check this form works on. ValidateCheckRec refuses values of 0 or less at
        /// save time.
        /// </summary>
        private readonly long _checkRecId;
        /// <summary>
        /// Set only in LoadCheckAsync. Both the new detail row's FloatAccountId and the voucher
        /// call read it, so the detail row and the voucher name the same bank.
        /// </summary>
        private long _selectedBankFloatAccountId;

        private System.ComponentModel.IContainer? components = null;
        private TextBox txtDescription;
        private Button btnSaveDocument;
        private Button btnCancel;
        private Label lblDescription;
        private MaskedTextBox txtDocDate;
        private Button btnPersianCalendar;
        private Label lblBank;
        private TextBox txtFloatName;
        private TextBox txtAmount;
        private Label lblAmount;
        private Label lblCheckRecStatusType;
        private TextBox txtCheckRecStatusType;
        private Label lblDrCr;
        private TextBox txtDrCrName;
        private TextBox txtDrCrCode;
        private Label lblSerialNumber;
        private TextBox txtSerialNumber;
        private TextBox txtBankAccountCode;

        /// <summary>
        /// InitializeComponent runs first because the permission step below needs btnSaveDocument
        /// to exist. Of the two services, only the context factory is null-checked.
        /// </summary>
        public FrmClearCheckInBank(
            long checkRecId,
            IDbContextFactory<DBContext> dbContextFactory,
            IAccountingDocumentService accountingDocumentService)
        {
            InitializeComponent();
            _checkRecId = checkRecId;
            _dbContextFactory = dbContextFactory ?? throw new ArgumentNullException(nameof(dbContextFactory));
            // The permission step runs through RunWithHiddenLoading while the form is still being
            // constructed, before its Load event fires.
            this.RunWithHiddenLoading(() => ApplyPermissionsAsync());
            _accountingDocumentService = accountingDocumentService;
        }

        private async Task ApplyPermissionsAsync()
        {
            ApplyPermissions();
        }

        private void ApplyPermissions()
        {
            // Users without the "ChkRec_ClearInBank" permission never see the save button.
            btnSaveDocument.Visible = PermissionService.Check("ChkRec_ClearInBank");
        }

        /// <summary>
        /// The async load goes through RunSafe, so this handler can stay a plain void event
        /// handler.
        /// </summary>
        private void FrmClearCheckInBank_Load(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => LoadCheckAsync());
        }

        private async Task LoadCheckAsync()
        {
            // Grouping is switched on before the amount is written, and the box is read-only, so
            // the user sees the amount but cannot edit it.
            ThreeDigitFormatter.EnableThreeDigitGrouping(txtAmount);

            // The document date defaults to today as a Persian date. The user can change it with
            // the date picker.
            txtDocDate.Text = DateTimeHelper.GetCurrentPersianDate();

            // Both queries below use AsNoTracking. The entities read here only fill the display
            // and are never saved.
            await using var context = await _dbContextFactory.CreateDbContextAsync();

            // FloatAccount is included because its Code and Name fill the counterparty boxes. A
            // check without one shows blank boxes instead of failing.
            var check = await context.CheckRecs
                .AsNoTracking()
                .Include(x => x.FloatAccount)
                .FirstOrDefaultAsync(x => x.Id == _checkRecId);

            // A missing check shows an error and closes the form before any field is filled.
            if (check == null)
            {
                CustomMessageBox.Show("سند چک یافت نشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
                return;
            }

            txtSerialNumber.Text = check.SerialNumber;
            // The stored status id is shown as its CheckRecStatusEnum name.
            txtCheckRecStatusType.Text = AppEnumHelper.GetName<CheckRecStatusEnum>(check.CheckRecStatusTypeId);
            txtDrCrCode.Text = check.FloatAccount?.Code ?? string.Empty;
            txtDrCrName.Text = check.FloatAccount?.Name ?? string.Empty;
            // "N0" gives whole-number grouping in the current culture, e.g. 1234567 shows as
            // "1,234,567".
            txtAmount.Text = check.Amount.ToString("N0");

            // The bank is taken from the newest Active detail row, the one with the highest Id.
            // Without such a row, or if it has no FloatAccountId, the form closes and
            // _selectedBankFloatAccountId stays 0.
            var checkRecDetail = await context.CheckRecDetails
                .AsNoTracking()
                .Where(x => x.CheckRecId == _checkRecId && x.CheckRecStatusTypeId == (long)CheckRecStatusEnum.BankDeposited)
                .Include(x => x.FloatAccount)
                    .ThenInclude(x => x.BankAccounts)
                .OrderByDescending(x => x.Id)
                .FirstOrDefaultAsync();

            // The lookup matches on BankDeposited status, so the bank comes from the most recent
            // deposit of this check into a bank.
            if (checkRecDetail != null && checkRecDetail.FloatAccountId.HasValue)
            {
                // This id is the bank float account that SaveDocumentAsync later uses for both the
                // detail row and the voucher.
                _selectedBankFloatAccountId = checkRecDetail.FloatAccountId.Value;
                txtFloatName.Text = checkRecDetail.FloatAccount?.Name ?? string.Empty;
                // Shows the code of the float account linked to the first bank account. It stays
                // blank when there is no bank account.
                txtBankAccountCode.Text = checkRecDetail.FloatAccount?.BankAccounts?.FirstOrDefault()?.FloatAccount.Code ?? string.Empty;
            }
            else
            {
                // After Close the method simply ends, because nothing follows the else branch.
                CustomMessageBox.Show("بانک این چک قابل تعیین نیست.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
            }
        }

        private void btnSaveDocument_Click(object? sender, EventArgs e)
        {
            // The save is wrapped in RunSafe, just like the load.
            EventHandlerExtensions.RunSafe(() => SaveWithLockAsync());
        }

        private async Task SaveWithLockAsync()
        {
            // SaveDocumentAsync runs through RunFullLockAsync, which is handed the save button.
            await ButtonHelper.RunFullLockAsync(btnSaveDocument, () => SaveDocumentAsync());
        }

        /// <summary>
        /// Returns true only after the commit succeeds. It then sets DialogResult to OK and closes
        /// the form.
        /// </summary>
        private async Task<bool> SaveDocumentAsync()
        {
            // The context and the transaction are both disposed when the method returns, on every
            // path.
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            await using var transaction = await context.Database.BeginTransactionAsync();

            try
            {
                // FindAsync returns a tracked entity, so the status and audit changes made to it
                // below are written by SaveChangesAsync.
                var checkRec = await context.CheckRecs.FindAsync(_checkRecId);

                // Early returns leave the transaction uncommitted. Disposing it at the end of the
                // using scope rolls it back.
                if (checkRec == null)
                {
                    CustomMessageBox.Show("سند چک یافت نشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // Validation includes a Yes/No dialog. The transaction opened above stays open
                // while that dialog waits for the user.
                var validateResult = await ValidateCheckRec(checkRec);
                if (!validateResult.isValid)
                {
                    CustomMessageBox.Show(validateResult.message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // Company, branch and fiscal year are copied from the check. The date is parsed
                // from the same text that ValidateCheckRec has just accepted.
                var item = new CheckRecDetails
                {
                    CompanyId = checkRec.CompanyId,
                    BranchId = checkRec.BranchId,
                    FiscalYearId = checkRec.FiscalYearId,
                    DocDate = DateTimeHelper.ToGregorianDate(txtDocDate.Text),
                    CheckRecId = _checkRecId,
                    Description = txtDescription.Text,
                    CheckRecStatusTypeId = (long)CheckRecStatusEnum.BankCollected,
                    FloatAccountId = _selectedBankFloatAccountId,
                    InsertedBy = Session.Current.UserId,
                    InsertServerDateTime = DateTimeHelper.GetServerDateTime(context)
                };

                // The row is only staged here. The first SaveChangesAsync below inserts it.
                await context.CheckRecDetails.AddAsync(item);

                // This status change is what blocks a second clearing: ValidateCheckRec accepts
                // only Active checks, so saving the same check again fails there.
                checkRec.CheckRecStatusTypeId = (long)CheckRecStatusEnum.BankCollected;
                // The user id comes from the current session, and the time comes from the server
                // through this same context.
                checkRec.UpdatedBy = Session.Current.UserId;
                checkRec.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
                // The check's version number goes up by one on each status change.
                checkRec.UpdateVersion += 1;

                // Writes the detail row and the new status inside the open transaction before the
                // voucher is built. If the voucher step throws, the catch rolls back both.
                await context.SaveChangesAsync();

                // Parsed from the same text as the detail's DocDate, so the voucher and the detail
                // row carry the same date.
                var documentDate = DateTimeHelper.ToGregorianDate(txtDocDate.Text);

                // The service gets the same context. Its changes are written by the next
                // SaveChangesAsync and committed together with the status change.
                var docResult = await _accountingDocumentService
                    .CreateCheckRecBankCollectedDocumentAsync(context, checkRec, _selectedBankFloatAccountId, documentDate);
                // A reported failure rolls back explicitly and returns, so the detail row and
                // status change already saved in the transaction are undone.
                if (!docResult.Success)
                {
                    await transaction.RollbackAsync();
                    CustomMessageBox.Show("خطا در ثبت سند حسابداری: " + docResult.ErrorMessage, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // This second save writes whatever the accounting service added to the context,
                // still inside the transaction.
                await context.SaveChangesAsync();

                // Nothing becomes permanent until this commit. Every return before it leaves the
                // database unchanged.
                await transaction.CommitAsync();

                CustomMessageBox.Show("سند با موفقیت ثبت شد.", "ذخیره", MessageBoxButtons.OK, MessageBoxIcon.Information, 2000);

                // Set only after the commit, so OK always means the clearing was saved.
                DialogResult = DialogResult.OK;
                // A caller that shows the form as a dialog can refresh its list when it gets the
                // OK result.
                Close();

                return true;
            }
            catch (Exception ex)
            {
                // Any failure after the transaction began undoes both the status change and the
                // voucher.
                await transaction.RollbackAsync();

                // Adds up to two levels of inner exception messages and the stack trace, so
                // database errors wrapped by EF Core stay visible.
                var message = "خطا در ثبت واگذاری چک در بانک:\n" + ex.Message;

                // Each deeper level is appended only when it exists, so a plain exception shows
                // just its own message and the stack trace.
                if (ex.InnerException != null)
                {
                    message += "\n--- جزئیات خطا ---\n" + ex.InnerException.Message;

                    if (ex.InnerException.InnerException != null)
                    {
                        message += "\n--- دلیل اصلی ---\n" + ex.InnerException.InnerException.Message;
                    }
                }

                message += "\n--- Stack Trace ---\n" + ex.StackTrace;

                CustomMessageBox.Show(message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);

                // Returning false leaves the form open, so the user can correct the date or
                // description and save again.
                return false;
            }
        }

        /// <summary>
        /// The checks run in order and stop at the first failure with its message. The confirmation
        /// dialog comes last, so the user is asked only when every other check has passed.
        /// </summary>
        private async Task<(bool isValid, string message)> ValidateCheckRec(CheckRecs? checkRec)
        {
            if (checkRec == null)
            {
                return (false, "سند چک یافت نشد.");
            }

            // This rejects ids of 0 or less, e.g. when the form was opened without a real check
            // id.
            if (_checkRecId <= 0)
            {
                return (false, "شناسه چک معتبر نیست.");
            }

            // Only a check still in Active status can be cleared. Any other status is refused
            // before anything is written.
            if (checkRec.CheckRecStatusTypeId != (long)CheckRecStatusEnum.BankDeposited)
            {
                return (false, "فقط چک‌های فعال را می‌توان در بانک مقصد واگذار کرد.");
            }

            // Catches a bank id that was never set at load, for example 0 when no Active detail
            // row was found.
            if (_selectedBankFloatAccountId <= 0)
            {
                return (false, "بانک چک یافت نشد.");
            }

            // An empty or whitespace date is caught here, before any attempt to parse it.
            if (string.IsNullOrWhiteSpace(txtDocDate.Text))
            {
                return (false, "تاریخ سند وارد نشده است.");
            }

            // The try-parse and the conversion in the try block both have to succeed. Either
            // failure gives the same invalid-date message.
            if (!DateTimeHelper.TryParsePersianDateToGregorian(txtDocDate.Text, out _))
            {
                return (false, "تاریخ وارد شده معتبر نیست.");
            }

            // A second parse in try/catch yields the actual DateTime that the fiscal-year check
            // compares against.
            DateTime docDate;
            try
            {
                docDate = DateTimeHelper.ToGregorianDate(txtDocDate.Text);
            }
            catch
            {
                return (false, "تاریخ وارد شده معتبر نیست.");
            }

            // The bounds are inclusive, so the fiscal year's first and last days are both allowed.
            if (docDate < Session.Current.FiscalYearStartDate || docDate > Session.Current.FiscalYearEndDate)
            {
                // The message shows the allowed range as Persian dates taken from the session's
                // fiscal year bounds, matching the format of the date box.
                var fyMessage =
                    $"تاریخ انتخاب شده خارج از سال مالی جاری است.{Environment.NewLine}" +
                    $"بازه مجاز: " +
                    $"{DateTimeHelper.ToPersianDate(Session.Current.FiscalYearStartDate)} تا " +
                    $"{DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate)}";

                return (false, fyMessage);
            }

            // The summary uses the check's stored amount, with the same N0 grouping as the form,
            // plus the configured currency name, serial number, bank name and branch.
            var confirmMessage =
                $"واگذاری چک در بانک ثبت شود؟{Environment.NewLine}{Environment.NewLine}" +
                $"مبلغ: {checkRec.Amount.ToString("N0")} {AppSettingsHolder.GetCurrencyName()}{Environment.NewLine}" +
                $"شماره چک: {checkRec.SerialNumber}{Environment.NewLine}" +
                $"بانک: {checkRec.BankName}{Environment.NewLine}" +
                $"شعبه: {checkRec.BranchInfo}";

            var confirm = CustomMessageBox.Show(
                confirmMessage,
                "تایید ثبت واگذاری در بانک",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);

            // Declining returns a failure. The caller shows the cancellation text and saves
            // nothing.
            if (confirm != DialogResult.Yes)
            {
                return (false, "عملیات لغو شد.");
            }

            // An empty message goes with success, and the caller only shows the message on
            // failure.
            return (true, string.Empty);
        }

        /// <summary>
        /// The date picker calls back with the chosen date, and it replaces the box text as is.
        /// </summary>
        private void Dialogue_SelectedDate(string date)
        {
            txtDocDate.Text = date;
        }

        private void btnPersianCalendar_Click(object? sender, EventArgs e)
        {
            // The picker receives the current text, so it can start from the date already shown in
            // the box.
            string? currentPersianDate = txtDocDate.Text;

            FrmPersianDatePicker.ShowDatePicker(
                txtDocDate,
                this.Dialogue_SelectedDate,
                this,
                true,
                10,
                currentPersianDate,
                FrmPersianDatePicker.DatePickerMode.Default);
        }

        private void btnCancel_Click(object? sender, EventArgs e)
        {
            // Closing here never sets DialogResult to OK. Only a committed save in
            // SaveDocumentAsync sets it.
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so the null check keeps this call from
            // failing.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The date box mask is 0000/00/00, and IncludePromptAndLiterals keeps the slashes in Text,
        /// which is the string the date helpers parse. Check data boxes are read-only, and only the
        /// date and description can be edited. btnSaveDocument is the AcceptButton, so Enter
        /// triggers a save, and the Load handler is attached at the end.
        /// </summary>
        private void InitializeComponent()
        {
            txtDescription = new TextBox();
            btnSaveDocument = new Button();
            btnCancel = new Button();
            lblDescription = new Label();
            txtDocDate = new MaskedTextBox();
            btnPersianCalendar = new Button();
            lblBank = new Label();
            txtFloatName = new TextBox();
            txtAmount = new TextBox();
            lblAmount = new Label();
            lblCheckRecStatusType = new Label();
            txtCheckRecStatusType = new TextBox();
            lblDrCr = new Label();
            txtDrCrName = new TextBox();
            txtDrCrCode = new TextBox();
            lblSerialNumber = new Label();
            txtSerialNumber = new TextBox();
            txtBankAccountCode = new TextBox();
            SuspendLayout();
            // 
            // txtDescription
            // 
            txtDescription.BackColor = Color.FromArgb(255, 255, 255);
            txtDescription.BorderStyle = BorderStyle.None;
            txtDescription.Font = new Font("Tahoma", 9.2F);
            txtDescription.ForeColor = Color.FromArgb(26, 46, 53);
            txtDescription.Location = new Point(94, 160);
            txtDescription.Name = "txtDescription";
            txtDescription.Size = new Size(466, 22);
            txtDescription.TabIndex = 1;
            // 
            // btnSaveDocument
            // 
            btnSaveDocument.BackColor = Color.FromArgb(168, 203, 216);
            btnSaveDocument.FlatAppearance.BorderSize = 0;
            btnSaveDocument.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnSaveDocument.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnSaveDocument.FlatStyle = FlatStyle.Flat;
            btnSaveDocument.Font = new Font("Tahoma", 9.2F);
            btnSaveDocument.ForeColor = Color.FromArgb(26, 46, 53);
            btnSaveDocument.Location = new Point(372, 196);
            btnSaveDocument.Name = "btnSaveDocument";
            btnSaveDocument.Size = new Size(91, 27);
            btnSaveDocument.TabIndex = 2;
            btnSaveDocument.Text = "ذخیره";
            btnSaveDocument.UseVisualStyleBackColor = false;
            btnSaveDocument.Click += btnSaveDocument_Click;
            // 
            // btnCancel
            // 
            btnCancel.BackColor = Color.FromArgb(168, 203, 216);
            btnCancel.FlatAppearance.BorderSize = 0;
            btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnCancel.FlatStyle = FlatStyle.Flat;
            btnCancel.Font = new Font("Tahoma", 9.2F);
            btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
            btnCancel.Location = new Point(469, 196);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(91, 27);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "انصراف";
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += btnCancel_Click;
            // 
            // lblDescription
            // 
            lblDescription.AutoSize = true;
            lblDescription.BackColor = Color.Transparent;
            lblDescription.Font = new Font("Tahoma", 9.2F);
            lblDescription.ForeColor = Color.FromArgb(26, 46, 53);
            lblDescription.Location = new Point(22, 163);
            lblDescription.Name = "lblDescription";
            lblDescription.Size = new Size(62, 22);
            lblDescription.TabIndex = 270;
            lblDescription.Text = "شرح:";
            // 
            // txtDocDate
            // 
            txtDocDate.BackColor = Color.FromArgb(255, 255, 255);
            txtDocDate.BorderStyle = BorderStyle.None;
            txtDocDate.Font = new Font("Tahoma", 9.2F);
            txtDocDate.ForeColor = Color.FromArgb(26, 46, 53);
            txtDocDate.Location = new Point(478, 16);
            txtDocDate.Mask = "0000/00/00";
            txtDocDate.Name = "txtDocDate";
            txtDocDate.RightToLeft = RightToLeft.No;
            txtDocDate.Size = new Size(82, 22);
            txtDocDate.TabIndex = 202;
            txtDocDate.TextAlign = HorizontalAlignment.Center;
            txtDocDate.TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
            // 
            // btnPersianCalendar
            // 
            btnPersianCalendar.BackColor = Color.Transparent;
            btnPersianCalendar.BackgroundImage = Properties.Resources.Calendar24x24;
            btnPersianCalendar.BackgroundImageLayout = ImageLayout.None;
            btnPersianCalendar.FlatAppearance.BorderSize = 0;
            btnPersianCalendar.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnPersianCalendar.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnPersianCalendar.FlatStyle = FlatStyle.Flat;
            btnPersianCalendar.Font = new Font("Tahoma", 9.2F);
            btnPersianCalendar.ForeColor = Color.FromArgb(26, 46, 53);
            btnPersianCalendar.ImeMode = ImeMode.NoControl;
            btnPersianCalendar.Location = new Point(409, 15);
            btnPersianCalendar.Margin = new Padding(4);
            btnPersianCalendar.Name = "btnPersianCalendar";
            btnPersianCalendar.RightToLeft = RightToLeft.No;
            btnPersianCalendar.Size = new Size(66, 27);
            btnPersianCalendar.TabIndex = 271;
            btnPersianCalendar.Text = "تاریخ";
            btnPersianCalendar.TextAlign = ContentAlignment.MiddleRight;
            btnPersianCalendar.UseVisualStyleBackColor = false;
            btnPersianCalendar.Click += btnPersianCalendar_Click;
            // 
            // lblBank
            // 
            lblBank.AutoSize = true;
            lblBank.BackColor = Color.Transparent;
            lblBank.Font = new Font("Tahoma", 9.2F);
            lblBank.ForeColor = Color.FromArgb(26, 46, 53);
            lblBank.Location = new Point(34, 134);
            lblBank.Name = "lblBank";
            lblBank.Size = new Size(51, 22);
            lblBank.TabIndex = 7;
            lblBank.Text = "بانک:";
            // 
            // txtFloatName
            // 
            txtFloatName.BackColor = Color.FromArgb(240, 245, 247);
            txtFloatName.BorderStyle = BorderStyle.None;
            txtFloatName.Font = new Font("Tahoma", 9.2F);
            txtFloatName.ForeColor = Color.FromArgb(74, 93, 102);
            txtFloatName.Location = new Point(176, 131);
            txtFloatName.Name = "txtFloatName";
            txtFloatName.ReadOnly = true;
            txtFloatName.RightToLeft = RightToLeft.No;
            txtFloatName.Size = new Size(384, 22);
            txtFloatName.TabIndex = 0;
            txtFloatName.TextAlign = HorizontalAlignment.Right;
            // 
            // txtAmount
            // 
            txtAmount.BackColor = Color.FromArgb(240, 245, 247);
            txtAmount.BorderStyle = BorderStyle.None;
            txtAmount.Font = new Font("Tahoma", 9.2F);
            txtAmount.ForeColor = Color.FromArgb(74, 93, 102);
            txtAmount.Location = new Point(94, 73);
            txtAmount.Name = "txtAmount";
            txtAmount.ReadOnly = true;
            txtAmount.Size = new Size(170, 22);
            txtAmount.TabIndex = 279;
            txtAmount.TextAlign = HorizontalAlignment.Center;
            // 
            // lblAmount
            // 
            lblAmount.AutoSize = true;
            lblAmount.BackColor = Color.Transparent;
            lblAmount.Font = new Font("Tahoma", 9.2F);
            lblAmount.ForeColor = Color.FromArgb(26, 46, 53);
            lblAmount.Location = new Point(29, 77);
            lblAmount.Name = "lblAmount";
            lblAmount.Size = new Size(58, 22);
            lblAmount.TabIndex = 278;
            lblAmount.Text = "مبلغ:";
            // 
            // lblCheckRecStatusType
            // 
            lblCheckRecStatusType.AutoSize = true;
            lblCheckRecStatusType.BackColor = Color.Transparent;
            lblCheckRecStatusType.Font = new Font("Tahoma", 9.2F);
            lblCheckRecStatusType.ForeColor = Color.FromArgb(26, 46, 53);
            lblCheckRecStatusType.Location = new Point(15, 20);
            lblCheckRecStatusType.Name = "lblCheckRecStatusType";
            lblCheckRecStatusType.Size = new Size(75, 22);
            lblCheckRecStatusType.TabIndex = 277;
            lblCheckRecStatusType.Text = "وضعیت چک:";
            // 
            // txtCheckRecStatusType
            // 
            txtCheckRecStatusType.BackColor = Color.FromArgb(240, 245, 247);
            txtCheckRecStatusType.BorderStyle = BorderStyle.None;
            txtCheckRecStatusType.Font = new Font("Tahoma", 9.2F);
            txtCheckRecStatusType.ForeColor = Color.FromArgb(74, 93, 102);
            txtCheckRecStatusType.Location = new Point(94, 16);
            txtCheckRecStatusType.Name = "txtCheckRecStatusType";
            txtCheckRecStatusType.ReadOnly = true;
            txtCheckRecStatusType.RightToLeft = RightToLeft.No;
            txtCheckRecStatusType.Size = new Size(251, 22);
            txtCheckRecStatusType.TabIndex = 276;
            txtCheckRecStatusType.TextAlign = HorizontalAlignment.Right;
            // 
            // lblDrCr
            // 
            lblDrCr.AutoSize = true;
            lblDrCr.BackColor = Color.Transparent;
            lblDrCr.Font = new Font("Tahoma", 9.2F);
            lblDrCr.ForeColor = Color.FromArgb(26, 46, 53);
            lblDrCr.Location = new Point(12, 106);
            lblDrCr.Name = "lblDrCr";
            lblDrCr.Size = new Size(70, 22);
            lblDrCr.TabIndex = 280;
            lblDrCr.Text = "طرف حساب:";
            // 
            // txtDrCrName
            // 
            txtDrCrName.BackColor = Color.FromArgb(240, 245, 247);
            txtDrCrName.BorderStyle = BorderStyle.None;
            txtDrCrName.Font = new Font("Tahoma", 9.2F);
            txtDrCrName.ForeColor = Color.FromArgb(74, 93, 102);
            txtDrCrName.Location = new Point(176, 102);
            txtDrCrName.Name = "txtDrCrName";
            txtDrCrName.ReadOnly = true;
            txtDrCrName.RightToLeft = RightToLeft.No;
            txtDrCrName.Size = new Size(384, 22);
            txtDrCrName.TabIndex = 275;
            txtDrCrName.TextAlign = HorizontalAlignment.Right;
            // 
            // txtDrCrCode
            // 
            txtDrCrCode.BackColor = Color.FromArgb(240, 245, 247);
            txtDrCrCode.BorderStyle = BorderStyle.None;
            txtDrCrCode.Font = new Font("Tahoma", 9.2F);
            txtDrCrCode.ForeColor = Color.FromArgb(74, 93, 102);
            txtDrCrCode.Location = new Point(94, 102);
            txtDrCrCode.Name = "txtDrCrCode";
            txtDrCrCode.ReadOnly = true;
            txtDrCrCode.RightToLeft = RightToLeft.No;
            txtDrCrCode.Size = new Size(76, 22);
            txtDrCrCode.TabIndex = 281;
            txtDrCrCode.TextAlign = HorizontalAlignment.Center;
            // 
            // lblSerialNumber
            // 
            lblSerialNumber.AutoSize = true;
            lblSerialNumber.BackColor = Color.Transparent;
            lblSerialNumber.Font = new Font("Tahoma", 9.2F);
            lblSerialNumber.ForeColor = Color.FromArgb(26, 46, 53);
            lblSerialNumber.Location = new Point(18, 48);
            lblSerialNumber.Name = "lblSerialNumber";
            lblSerialNumber.Size = new Size(64, 22);
            lblSerialNumber.TabIndex = 274;
            lblSerialNumber.Text = "شماره چک:";
            // 
            // txtSerialNumber
            // 
            txtSerialNumber.BackColor = Color.FromArgb(240, 245, 247);
            txtSerialNumber.BorderStyle = BorderStyle.None;
            txtSerialNumber.Font = new Font("Tahoma", 9.2F);
            txtSerialNumber.ForeColor = Color.FromArgb(74, 93, 102);
            txtSerialNumber.Location = new Point(94, 44);
            txtSerialNumber.Name = "txtSerialNumber";
            txtSerialNumber.ReadOnly = true;
            txtSerialNumber.RightToLeft = RightToLeft.No;
            txtSerialNumber.Size = new Size(170, 22);
            txtSerialNumber.TabIndex = 273;
            txtSerialNumber.TextAlign = HorizontalAlignment.Center;
            // 
            // txtBankAccountCode
            // 
            txtBankAccountCode.BackColor = Color.FromArgb(240, 245, 247);
            txtBankAccountCode.BorderStyle = BorderStyle.None;
            txtBankAccountCode.Font = new Font("Tahoma", 9.2F);
            txtBankAccountCode.ForeColor = Color.FromArgb(74, 93, 102);
            txtBankAccountCode.Location = new Point(94, 131);
            txtBankAccountCode.Name = "txtBankAccountCode";
            txtBankAccountCode.ReadOnly = true;
            txtBankAccountCode.RightToLeft = RightToLeft.No;
            txtBankAccountCode.Size = new Size(76, 22);
            txtBankAccountCode.TabIndex = 282;
            txtBankAccountCode.TextAlign = HorizontalAlignment.Center;
            // 
            // FrmClearCheckInBank
            // 
            AcceptButton = btnSaveDocument;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(584, 241);
            Controls.Add(txtBankAccountCode);
            Controls.Add(txtAmount);
            Controls.Add(lblAmount);
            Controls.Add(lblCheckRecStatusType);
            Controls.Add(txtCheckRecStatusType);
            Controls.Add(lblDrCr);
            Controls.Add(txtDrCrName);
            Controls.Add(txtDrCrCode);
            Controls.Add(lblSerialNumber);
            Controls.Add(txtSerialNumber);
            Controls.Add(btnPersianCalendar);
            Controls.Add(txtFloatName);
            Controls.Add(txtDocDate);
            Controls.Add(lblBank);
            Controls.Add(lblDescription);
            Controls.Add(btnCancel);
            Controls.Add(btnSaveDocument);
            Controls.Add(txtDescription);
            Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 178);
            MinimumFormSize = new Size(600, 280);
            MinimumSize = new Size(600, 280);
            Name = "FrmClearCheckInBank";
            StartPosition = FormStartPosition.CenterParent;
            Text = "وصول چک در بانک";
            Load += FrmClearCheckInBank_Load;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
