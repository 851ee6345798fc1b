/*
 * Marks one received cheque as returned and posts the matching accounting document. On load, the
 * form reads the cheque, its history rows and its float account into read-only fields, and puts
 * today's Persian date into the date box. On Save, SaveAsync opens one transaction, reloads the
 * cheque and runs ValidateAsync for the date checks and a Yes/No prompt. It then adds a history
 * row built by CreateCheckRecDetail, copies that row's status onto the cheque and asks the
 * accounting document service for the bounce document. It commits only when the service succeeds;
 * a failed document or any exception rolls the whole transaction back and shows an error.
 */
#pragma warning disable CS8618
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services.acc;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using static Belvivex.Core.Constants.AppConsts;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.chk.CheckRec
{
    /// <summary>
    /// Dialog that moves one received cheque to a bounced status and posts the matching accounting
    /// document. The status row and the document are saved in a single transaction.
    /// </summary>
    public class FrmBounceCheck : BaseForm
    {
        private readonly IDbContextFactory<DBContext> dbContextFactory;
        private readonly IAccountingDocumentService accountingDocumentService;
        /// <summary>
        /// Id of the cheque this dialog acts on, fixed at construction. LoadDataAsync and SaveAsync
        /// both look the cheque up by it, and CreateCheckRecDetail copies it into the new history
        /// row.
        /// </summary>
        private readonly long checkRecId;
        /// <summary>
        /// Status read on load, used there only to decide whether to search the history for a float
        /// account. The parameter of the same name in CreateCheckRecDetail hides this field.
        /// </summary>
        private long selectedStatusTypeId;
        /// <summary>
        /// Float account id from the cheque's newest Spent history row, as read on load.
        /// </summary>
        private long? bouncedFloatAccountId;

        private System.ComponentModel.IContainer components;
        private TextBox txtDescription;
        private Button btnSave;
        private Button btnCancel;
        private Label lblDescription;
        private MaskedTextBox txtDate;
        private Label lblSerial;
        private TextBox txtSerial;
        private TextBox txtFloatAccountNameL3;
        private TextBox txtFloatAccountCode;
        private Label lblFloatAccount;
        private Label lblStatus;
        private TextBox txtStatus;
        private Label lblAmount;
        private TextBox txtAmount;
        private Button btnCalendar;

        /// <summary>
        /// The context factory gives the load and each save their own short-lived DBContext, so
        /// nothing tracked during the load carries into a save.
        /// </summary>
        public FrmBounceCheck(long checkRecId, IDbContextFactory<DBContext> dbContextFactory, IAccountingDocumentService accountingDocumentService)
        {
            InitializeComponent();
            this.checkRecId = checkRecId;
            this.dbContextFactory = dbContextFactory;
            this.accountingDocumentService = accountingDocumentService;
            // The Save button is shown only when the user has the "chk.CheckRec.Bounce"
            // permission.
            this.RunWithHiddenLoading(() => ApplyPermissionsAsync());
        }

        private async Task ApplyPermissionsAsync()
        {
            ApplyPermissions();
        }

        private void ApplyPermissions()
        {
            btnSave.Visible = PermissionService.Check("chk.CheckRec.Bounce");
        }

        private void FrmBounceCheck_Load(object sender, EventArgs e)
        {
            // Load handlers must return void, so the async load is handed to RunSafe instead of
            // being awaited here.
            EventHandlerExtensions.RunSafe(() => LoadDataAsync());
        }

        private async Task LoadDataAsync()
        {
            ThreeDigitFormatter.EnableThreeDigitGrouping(txtAmount);
            txtDate.Text = DateTimeHelper.GetCurrentPersianDate();

            using var db = await dbContextFactory.CreateDbContextAsync();

            // AsNoTracking suits this read-only context, which is disposed when the method ends.
            // The two Include calls bring in the history rows and the float account for the fields
            // and the Spent lookup below.
            var checkRec = await db.CheckRecs
                .AsNoTracking()
                .Include(c => c.CheckRecDetails)
                .Include(c => c.FloatAccount)
                .FirstOrDefaultAsync(c => c.Id == checkRecId);

            // If the cheque no longer exists, the fields stay empty. SaveAsync checks again and
            // reports the missing cheque.
            if (checkRec == null)
                return;

            txtSerial.Text = checkRec.SerialNumber;
            // The display name goes to the text box, while the raw id is kept in
            // selectedStatusTypeId for the check below.
            txtStatus.Text = AppEnumHelper.GetName<CheckRecStatusEnum>(checkRec.CheckRecStatusTypeId);
            txtFloatAccountCode.Text = checkRec.FloatAccount?.Code ?? string.Empty;
            txtFloatAccountNameL3.Text = checkRec.FloatAccount?.Name ?? string.Empty;
            txtAmount.Text = checkRec.Amount.ToString();
            selectedStatusTypeId = checkRec.CheckRecStatusTypeId;

            // Takes the float account from the newest Pending history row, the one with the
            // highest Id. For any other status it stays null.
            if (selectedStatusTypeId == (long)CheckRecStatusEnum.Spent)
            {
                // Filters the history rows already loaded by Include, in memory. For example,
                // Spent rows with Ids 5 and 9 give row 9's FloatAccountId, and no Spent row gives
                // null.
                var bouncedDetail = checkRec.CheckRecDetails
                    .Where(d => d.CheckRecStatusTypeId == (long)CheckRecStatusEnum.Spent)
                    .OrderByDescending(d => d.Id)
                    .FirstOrDefault();

                bouncedFloatAccountId = bouncedDetail?.FloatAccountId;
            }
        }

        private void BtnSave_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => SaveClickAsync());
        }

        private async Task SaveClickAsync()
        {
            // SaveAsync is passed as a delegate together with btnSave, and its bool result goes
            // back to RunFullLockAsync.
            await ButtonHelper.RunFullLockAsync(btnSave, SaveAsync);
        }

        private async Task<bool> SaveAsync()
        {
            using var db = await dbContextFactory.CreateDbContextAsync();

            // Everything from here to CommitAsync shares this transaction, so the history row, the
            // status change and the accounting document are either all saved or all dropped.
            await using var transaction = await db.Database.BeginTransactionAsync();
            try
            {
                // FindAsync returns a tracked entity, so the property changes made below are
                // detected and written by SaveChangesAsync.
                var checkRec = await db.CheckRecs.FindAsync(checkRecId);
                if (checkRec == null)
                {
                    CustomMessageBox.Show(AccountingMessages.CheckReceiptNotFound, AppMessages.Error, icon: MessageBoxIcon.Warning);
                    return false;
                }

                // Captured before the status is overwritten. Both the new history row and the
                // accounting document depend on the status the cheque had before bouncing.
                var oldStatusTypeId = checkRec.CheckRecStatusTypeId;

                // The Yes/No confirmation runs inside ValidateAsync. The transaction opened above
                // stays open until the user answers.
                var (canSave, validationErrorMessage) = await ValidateAsync(checkRec);
                if (!canSave)
                {
                    CustomMessageBox.Show(validationErrorMessage, AppMessages.Error, icon: MessageBoxIcon.Warning);
                    return false;
                }

                // Any status other than Pending, Cash or InBank makes CreateCheckRecDetail throw.
                // The catch block then rolls back.
                var checkRecDetail = CreateCheckRecDetail(checkRec, db, oldStatusTypeId);
                await db.CheckRecDetails.AddAsync(checkRecDetail);

                // The cheque takes the status chosen for the history row, so the two always match.
                checkRec.CheckRecStatusTypeId = checkRecDetail.CheckRecStatusTypeId;
                checkRec.UpdatedBy = Session.Current.UserId;
                checkRec.UpdateServerDateTime = Belvivex.App.Utilities.Helpers.DateTimeHelper.GetServerDateTime(db);
                // Raised by one on each bounce through this form; for example, 3 becomes 4.
                checkRec.UpdateVersion++;

                // This first save runs inside the transaction. A failure later in this method
                // still rolls it back.
                await db.SaveChangesAsync();

                // Stays null unless the cheque was Spent before this save, and the service
                // receives that null for every other status.
                long? floatAccountIdForBounce = null;
                if (oldStatusTypeId == (long)CheckRecStatusEnum.Spent)
                {
                    // The row just added has a bounced status, so this query still returns the
                    // newest Pending row from earlier.
                    var pendingDetail = await db.CheckRecDetails
                        .Where(d => d.CheckRecId == checkRec.Id && d.CheckRecStatusTypeId == (long)CheckRecStatusEnum.Spent)
                        .OrderByDescending(d => d.Id)
                        .FirstOrDefaultAsync();

                    floatAccountIdForBounce = pendingDetail?.FloatAccountId;
                }

                // The service gets this same context, so the document it builds is written by the
                // SaveChangesAsync call below inside the same transaction. It receives the old
                // status, and the date is parsed again from the text box.
                var (isOk, sampleAccDoc, errorMessage) = await accountingDocumentService.CreateCheckRecBounceDocumentAsync(db, checkRec, oldStatusTypeId, this.txtDate.Text.ToGregorianDate(), floatAccountIdForBounce);
                if (!isOk)
                {
                    // Undoes the history row and the status change saved above.
                    await transaction.RollbackAsync();
                    CustomMessageBox.Show(AccountingMessages.ErrorCreatingEntryDocument + errorMessage, AppMessages.Error, icon: MessageBoxIcon.Error);
                    return false;
                }

                // Writes the document the service added; CommitAsync then makes both saves
                // permanent.
                await db.SaveChangesAsync();
                await transaction.CommitAsync();
                // DocNo is null when the service returns no document, and the message then shows
                // an empty number.
                var docNo = sampleAccDoc?.DocNo;
                // The account name and date come from the form fields, not from the database.
                var successMessage = $"The cheque was recorded as bounced.\nSerial number: {checkRec.SerialNumber}\nAmount: {checkRec.Amount.ToString("N0")} {AppSettingsHolder.GetCurrencyName()}\nAccount: {this.txtFloatAccountNameL3.Text}\nDate: {this.txtDate.Text}\nNew status: {AppEnumHelper.GetDescription<CheckRecStatusEnum>(checkRecDetail.CheckRecStatusTypeId)}\n\nAccounting document number: {docNo}";
                CustomMessageBox.Show(successMessage, AccountingMessages.ConfirmEntry, icon: MessageBoxIcon.Information);

                // An OK result tells the caller the cheque has changed.
                this.DialogResult = DialogResult.OK;
                this.Close();

                return true;
            }
            catch (Exception ex)
            {
                // Also reached when CreateCheckRecDetail throws for a status it does not map, or
                // when either SaveChangesAsync call fails.
                await transaction.RollbackAsync();

                // The message includes up to two levels of inner exceptions, then the stack trace.
                var message = AccountingMessages.SaveErrorPrefix + ex.Message;
                if (ex.InnerException is not null)
                {
                    message += AccountingMessages.InnerException + ex.InnerException.Message;
                    if (ex.InnerException.InnerException is not null)
                    {
                        message += AccountingMessages.EndInnerInner + ex.InnerException.InnerException.Message;
                    }
                }
                message += AccountingMessages.StackTrace + ex.StackTrace;

                CustomMessageBox.Show(message, AppMessages.Error, icon: MessageBoxIcon.Error);
                return false;
            }
        }

        private async Task<(bool IsValid, string ErrorMessage)> ValidateAsync(CheckRecs checkRec)
        {
            if (checkRec is null)
                return (false, AccountingMessages.CheckReceiptNotFound);

            // Stops a form that was built with a zero or negative cheque id.
            if (checkRecId <= 0)
                return (false, AccountingMessages.CheckRecIdMissing);

            if (string.IsNullOrWhiteSpace(txtDate.Text))
                return (false, AccountingMessages.DocumentDateEmpty);

            // This first parse only catches a badly formed date. The value is parsed again below
            // for the range check.
            try
            {
                _ = txtDate.Text.ToGregorianDate();
            }
            catch
            {
                return (false, AccountingMessages.DocumentDateInvalid);
            }

            var newDate = txtDate.Text.ToGregorianDate();
            // Both ends are inclusive, so a date on the first or last day of the fiscal year is
            // accepted.
            if (newDate < Session.Current.FiscalYearStartDate || newDate > Session.Current.FiscalYearEndDate)
            {
                // The message shows both fiscal year bounds as Persian dates.
                var errorMessage = AccountingMessages.DocumentDateMustBeWithinFiscalYearPeriod + DateTimeHelper.ToPersianDate(Session.Current.FiscalYearStartDate) + AccountingMessages.To + DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate) + AccountingMessages.End;
                return (false, errorMessage);
            }

            // Any answer other than Yes cancels the save. Nothing has been written at this point.
            if (CustomMessageBox.Show(AccountingMessages.BouncedChequeConfirmationMessage + checkRec.Amount.ToString(FormatConsts.ThreeDigit) + AccountingMessages.Of + this.txtFloatAccountNameL3.Text + AccountingMessages.With + checkRec.SerialNumber + AccountingMessages.Delete, AccountingMessages.Caution, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return (false, AccountingMessages.OperationCanceledByUser);

            // The error text is empty on success; SaveAsync reads it only when canSave is false.
            return (true, string.Empty);
        }

        /// <summary>
        /// selectedStatusTypeId here is the parameter, which shadows the field. SaveAsync passes
        /// the status from before the update. For example, Cash maps to ConvertedFromCash and
        /// InBank maps to BouncedFromBank.
        /// </summary>
        private CheckRecDetails CreateCheckRecDetail(CheckRecs checkRec, DBContext db, long selectedStatusTypeId)
        {
            // CheckRecId uses the form's id. It equals checkRec.Id because SaveAsync finds the
            // cheque by that id.
            return new()
            {
                CompanyId = checkRec.CompanyId,
                BranchId = checkRec.BranchId,
                FiscalYearId = checkRec.FiscalYearId,
                DocDate = this.txtDate.Text.ToGregorianDate(),
                CheckRecId = this.checkRecId,
                Description = this.txtDescription.Text,
                CheckRecStatusTypeId = (selectedStatusTypeId) switch
                {
                    (long)CheckRecStatusEnum.Spent => (long)CheckRecStatusEnum.SpentReturned,
                    (long)CheckRecStatusEnum.Received => (long)CheckRecStatusEnum.ManualReturned,
                    (long)CheckRecStatusEnum.BankDeposited => (long)CheckRecStatusEnum.BankReturned,
                    _ => throw new Exception(AccountingMessages.InvalidStatusForBouncing)
                },
                InsertedBy = Session.Current.UserId,
                InsertServerDateTime = DateTimeHelper.GetServerDateTime(db)
            };
        }

        /// <summary>
        /// Wired to btnCalendar.Click. The current text is captured before the picker opens and
        /// passed to it.
        /// </summary>
        private void txtDate_LinkClicked(object? sender, EventArgs e)
        {
            var initialText = this.txtDate.Text;
            // The picker writes the chosen date back into the masked "0000/00/00" field through
            // the callback.
            FrmPersianDatePicker.ShowDatePicker(this.txtDate, v => this.txtDate.Text = v, this, true, 10, initialText);
        }

        /// <summary>
        /// Closes without saving anything; for a modal dialog, WinForms reports this as
        /// DialogResult.Cancel.
        /// </summary>
        private void BtnCancel_Click(object? sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Disposes the component container when there is one. The controls belong to the form and
        /// are disposed by the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls in code and wires the Save, Cancel, calendar and Load handlers.
        /// txtDate gets a 0000/00/00 mask that keeps prompts and literals in its text, and btnSave
        /// is set as the AcceptButton so Enter clicks it.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtDescription = new TextBox();
            this.btnSave = new Button();
            this.btnCancel = new Button();
            this.lblDescription = new Label();
            this.txtDate = new MaskedTextBox();
            this.lblSerial = new Label();
            this.txtSerial = new TextBox();
            this.txtFloatAccountNameL3 = new TextBox();
            this.txtFloatAccountCode = new TextBox();
            this.lblFloatAccount = new Label();
            this.lblStatus = new Label();
            this.txtStatus = new TextBox();
            this.lblAmount = new Label();
            this.txtAmount = new TextBox();
            this.btnCalendar = new Button();
            this.SuspendLayout();
            // 
            // txtDescription
            // 
            this.txtDescription.BackColor = Color.FromArgb(255, 255, 255);
            this.txtDescription.BorderStyle = BorderStyle.None;
            this.txtDescription.Font = new Font("Segoe UI", 9.2f);
            this.txtDescription.ForeColor = Color.FromArgb(26, 46, 53);
            this.txtDescription.Location = new Point(98, 131);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new Size(466, 22);
            this.txtDescription.TabIndex = 0;
            // 
            // btnSave
            // 
            this.btnSave.BackColor = Color.FromArgb(168, 203, 216);
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            this.btnSave.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            this.btnSave.FlatStyle = FlatStyle.Flat;
            this.btnSave.Font = new Font("Segoe UI", 9.2f);
            this.btnSave.ForeColor = Color.FromArgb(26, 46, 53);
            this.btnSave.Location = new Point(376, 166);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(91, 27);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new EventHandler(this.BtnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = Color.FromArgb(168, 203, 216);
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            this.btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Font = new Font("Segoe UI", 9.2f);
            this.btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
            this.btnCancel.Location = new Point(473, 166);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(91, 27);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new EventHandler(this.BtnCancel_Click);
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.BackColor = Color.Transparent;
            this.lblDescription.Font = new Font("Segoe UI", 9.2f);
            this.lblDescription.ForeColor = Color.FromArgb(26, 46, 53);
            this.lblDescription.Location = new Point(28, 135);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new Size(62, 22);
            this.lblDescription.TabIndex = 273;
            this.lblDescription.Text = "Description:";
            // 
            // txtDate
            // 
            this.txtDate.BackColor = Color.FromArgb(255, 255, 255);
            this.txtDate.BorderStyle = BorderStyle.None;
            this.txtDate.Font = new Font("Segoe UI", 9.2f);
            this.txtDate.ForeColor = Color.FromArgb(26, 46, 53);
            this.txtDate.Location = new Point(482, 16);
            this.txtDate.Mask = "0000/00/00";
            this.txtDate.Name = "txtDate";
            this.txtDate.RightToLeft = RightToLeft.No;
            this.txtDate.Size = new Size(82, 22);
            this.txtDate.TabIndex = 202;
            this.txtDate.TextAlign = HorizontalAlignment.Center;
            this.txtDate.TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
            // 
            // lblSerial
            // 
            this.lblSerial.AutoSize = true;
            this.lblSerial.BackColor = Color.Transparent;
            this.lblSerial.Font = new Font("Segoe UI", 9.2f);
            this.lblSerial.ForeColor = Color.FromArgb(26, 46, 53);
            this.lblSerial.Location = new Point(24, 48);
            this.lblSerial.Name = "lblSerial";
            this.lblSerial.Size = new Size(64, 22);
            this.lblSerial.TabIndex = 205;
            this.lblSerial.Text = "Serial No.:";
            // 
            // txtSerial
            // 
            this.txtSerial.BackColor = Color.FromArgb(240, 245, 247);
            this.txtSerial.BorderStyle = BorderStyle.None;
            this.txtSerial.Font = new Font("Segoe UI", 9.2f);
            this.txtSerial.ForeColor = Color.FromArgb(74, 93, 102);
            this.txtSerial.Location = new Point(98, 44);
            this.txtSerial.Name = "txtSerial";
            this.txtSerial.ReadOnly = true;
            this.txtSerial.RightToLeft = RightToLeft.No;
            this.txtSerial.Size = new Size(158, 22);
            this.txtSerial.TabIndex = 204;
            this.txtSerial.TextAlign = HorizontalAlignment.Right;
            // 
            // txtFloatAccountNameL3
            // 
            this.txtFloatAccountNameL3.BackColor = Color.FromArgb(240, 245, 247);
            this.txtFloatAccountNameL3.BorderStyle = BorderStyle.None;
            this.txtFloatAccountNameL3.Font = new Font("Segoe UI", 9.2f);
            this.txtFloatAccountNameL3.ForeColor = Color.FromArgb(74, 93, 102);
            this.txtFloatAccountNameL3.Location = new Point(180, 102);
            this.txtFloatAccountNameL3.Name = "txtFloatAccountNameL3";
            this.txtFloatAccountNameL3.ReadOnly = true;
            this.txtFloatAccountNameL3.RightToLeft = RightToLeft.No;
            this.txtFloatAccountNameL3.Size = new Size(384, 22);
            this.txtFloatAccountNameL3.TabIndex = 210;
            this.txtFloatAccountNameL3.TextAlign = HorizontalAlignment.Right;
            // 
            // txtFloatAccountCode
            // 
            this.txtFloatAccountCode.BackColor = Color.FromArgb(240, 245, 247);
            this.txtFloatAccountCode.BorderStyle = BorderStyle.None;
            this.txtFloatAccountCode.Font = new Font("Segoe UI", 9.2f);
            this.txtFloatAccountCode.ForeColor = Color.FromArgb(74, 93, 102);
            this.txtFloatAccountCode.Location = new Point(98, 102);
            this.txtFloatAccountCode.Name = "txtFloatAccountCode";
            this.txtFloatAccountCode.ReadOnly = true;
            this.txtFloatAccountCode.RightToLeft = RightToLeft.No;
            this.txtFloatAccountCode.Size = new Size(76, 22);
            this.txtFloatAccountCode.TabIndex = 272;
            this.txtFloatAccountCode.TextAlign = HorizontalAlignment.Center;
            // 
            // lblFloatAccount
            // 
            this.lblFloatAccount.AutoSize = true;
            this.lblFloatAccount.BackColor = Color.Transparent;
            this.lblFloatAccount.Font = new Font("Segoe UI", 9.2f);
            this.lblFloatAccount.ForeColor = Color.FromArgb(26, 46, 53);
            this.lblFloatAccount.Location = new Point(18, 106);
            this.lblFloatAccount.Name = "lblFloatAccount";
            this.lblFloatAccount.Size = new Size(70, 22);
            this.lblFloatAccount.TabIndex = 271;
            this.lblFloatAccount.Text = "Account:";
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.BackColor = Color.Transparent;
            this.lblStatus.Font = new Font("Segoe UI", 9.2f);
            this.lblStatus.ForeColor = Color.FromArgb(26, 46, 53);
            this.lblStatus.Location = new Point(21, 20);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(75, 22);
            this.lblStatus.TabIndex = 213;
            this.lblStatus.Text = "Status:";
            // 
            // txtStatus
            // 
            this.txtStatus.BackColor = Color.FromArgb(240, 245, 247);
            this.txtStatus.BorderStyle = BorderStyle.None;
            this.txtStatus.Font = new Font("Segoe UI", 9.2f);
            this.txtStatus.ForeColor = Color.FromArgb(74, 93, 102);
            this.txtStatus.Location = new Point(98, 16);
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.ReadOnly = true;
            this.txtStatus.RightToLeft = RightToLeft.No;
            this.txtStatus.Size = new Size(251, 22);
            this.txtStatus.TabIndex = 212;
            this.txtStatus.TextAlign = HorizontalAlignment.Right;
            // 
            // lblAmount
            // 
            this.lblAmount.AutoSize = true;
            this.lblAmount.BackColor = Color.Transparent;
            this.lblAmount.Font = new Font("Segoe UI", 9.2f);
            this.lblAmount.ForeColor = Color.FromArgb(26, 46, 53);
            this.lblAmount.Location = new Point(35, 77);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new Size(58, 22);
            this.lblAmount.TabIndex = 214;
            this.lblAmount.Text = "Amount:";
            // 
            // txtAmount
            // 
            this.txtAmount.BackColor = Color.FromArgb(240, 245, 247);
            this.txtAmount.BorderStyle = BorderStyle.None;
            this.txtAmount.Font = new Font("Segoe UI", 9.2f);
            this.txtAmount.ForeColor = Color.FromArgb(74, 93, 102);
            this.txtAmount.Location = new Point(98, 73);
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.ReadOnly = true;
            this.txtAmount.Size = new Size(158, 22);
            this.txtAmount.TabIndex = 215;
            // 
            // btnCalendar
            // 
            this.btnCalendar.BackColor = Color.Transparent;
            this.btnCalendar.BackgroundImage = Properties.Resources.Calendar24x24;
            this.btnCalendar.BackgroundImageLayout = ImageLayout.None;
            this.btnCalendar.FlatAppearance.BorderSize = 0;
            this.btnCalendar.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            this.btnCalendar.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            this.btnCalendar.FlatStyle = FlatStyle.Flat;
            this.btnCalendar.Font = new Font("Segoe UI", 9.2f);
            this.btnCalendar.ForeColor = Color.FromArgb(26, 46, 53);
            this.btnCalendar.ImeMode = ImeMode.NoControl;
            this.btnCalendar.Location = new Point(417, 14);
            this.btnCalendar.Margin = new Padding(4);
            this.btnCalendar.Name = "btnCalendar";
            this.btnCalendar.RightToLeft = RightToLeft.No;
            this.btnCalendar.Size = new Size(66, 27);
            this.btnCalendar.TabIndex = 274;
            this.btnCalendar.Text = "";
            this.btnCalendar.TextAlign = ContentAlignment.MiddleRight;
            this.btnCalendar.UseVisualStyleBackColor = false;
            this.btnCalendar.Click += new EventHandler(this.txtDate_LinkClicked);
            // 
            // FrmBounceCheck
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(584, 211);
            this.Controls.Add(this.btnCalendar);
            this.Controls.Add(this.txtAmount);
            this.Controls.Add(this.lblAmount);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.txtStatus);
            this.Controls.Add(this.lblFloatAccount);
            this.Controls.Add(this.txtFloatAccountNameL3);
            this.Controls.Add(this.txtFloatAccountCode);
            this.Controls.Add(this.lblSerial);
            this.Controls.Add(this.txtSerial);
            this.Controls.Add(this.txtDate);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.txtDescription);
            this.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.Name = "FrmBounceCheck";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Bounce Cheque";
            this.Load += new EventHandler(this.FrmBounceCheck_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
