/*
 * Records the cashing of one received cheque. On load it reads the cheque without tracking and
 * fills read-only boxes, and it defaults the date to today in the Persian calendar. The cash desk
 * button picks an active desk of the session's company and keeps that desk's float account id and
 * name in fields. Saving reads those fields and the date box. Inside one transaction it validates,
 * adds the detail row, changes the cheque's status and saves, then creates the voucher on the same
 * context, saves again and commits. Only that full path sets DialogResult to OK.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Services.acc;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.chk.CheckRec
{
    /// <summary>
    /// Records that a received cheque was cashed (collected by hand) into a cash desk. It adds a
    /// ManualCollected detail row, updates the cheque and creates the accounting voucher, all in
    /// one transaction.
    /// </summary>
    public class FrmCashingCheck : Common.BaseForm
    {
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IAccountingDocumentService _accountingDocumentService;
        /// <summary>
        /// The cheque to cash; fixed at construction and used by both the load and the save.
        /// </summary>
        private readonly long _checkRecId;
        /// <summary>
        /// Stays 0 until a desk is picked, and Validate rejects values of 0 or less, so saving
        /// needs a pick first. It holds the desk's float account id, not the desk's own id.
        /// </summary>
        private long _cashDeskFloatAccountId;
        /// <summary>
        /// Passed to the voucher service together with the float account id.
        /// </summary>
        private string _cashDeskName = string.Empty;

        private System.ComponentModel.IContainer? components = null;
        private Label lblSerialNumber;
        private TextBox txtSerialNumber;
        private Label lblAmount;
        private TextBox txtAmount;
        private Label lblDrCr;
        private TextBox txtDrCrName;
        private Label lblCheckRecStatusType;
        private TextBox txtCheckRecStatusType;
        private Label lblCashDesk;
        private TextBox txtCashDesk;
        private Button btnCashDesk;
        private Label lblDocDate;
        private MaskedTextBox txtDocDate;
        private Button btnPersianCalendar;
        private Label lblDescription;
        private TextBox txtDescription;
        private Button btnSaveDocument;
        private Button btnCancel;

        public FrmCashingCheck(
            long checkRecId,
            IDbContextFactory<DBContext> dbContextFactory,
            IAccountingDocumentService accountingDocumentService)
        {
            InitializeComponent();
            _checkRecId = checkRecId;
            _dbContextFactory = dbContextFactory ?? throw new ArgumentNullException(nameof(dbContextFactory));
            _accountingDocumentService = accountingDocumentService;
        }

        private void FrmCashingCheck_Load(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => LoadCheckAsync());
        }

        private async Task LoadCheckAsync()
        {
            // Set before the query so the date box already shows today when the cheque's fields
            // appear.
            txtDocDate.Text = DateTimeHelper.GetCurrentPersianDate();

            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // Read without tracking because the load only displays the row. FloatAccount is
            // included so its name can fill the party box.
            var check = await context.CheckRecs
                .AsNoTracking()
                .Include(x => x.FloatAccount)
                .FirstOrDefaultAsync(x => x.Id == _checkRecId);

            // A missing cheque shows an error and closes the form, so the save cannot run for it.
            if (check == null)
            {
                CustomMessageBox.Show("سند چک یافت نشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
                return;
            }

            txtSerialNumber.Text = check.SerialNumber;
            // "N0" adds group separators and drops decimals; with comma grouping, 1234567 shows as
            // "1,234,567".
            txtAmount.Text = check.Amount.ToString("N0");
            txtDrCrName.Text = check.FloatAccount?.Name ?? string.Empty;
            txtCheckRecStatusType.Text = AppEnumHelper.GetName<CheckRecStatusEnum>(check.CheckRecStatusTypeId);
        }

        private void btnCashDesk_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(async () =>
            {
                await using var context = await _dbContextFactory.CreateDbContextAsync();
                // Lists only active desks of the session's company, ordered by code.
                var cashDesks = await context.CashDesks
                    .AsNoTracking()
                    .Where(x => x.IsActive && x.CompanyId == Session.Current.CompanyId)
                    .OrderBy(x => x.Code)
                    .ToListAsync();

                var selected = await SelectorService.ShowSelectorAsync(cashDesks, "انتخاب صندوق", x => x.Name, x => x.Code, owner: this);
                // Cancelling the selector keeps the earlier desk, if any.
                if (selected == null) return;

                _cashDeskFloatAccountId = selected.FloatAccountId;
                _cashDeskName = selected.Name;
                txtCashDesk.Text = selected.Name;
            });
        }

        private void btnSaveDocument_Click(object? sender, EventArgs e)
        {
            // The save runs inside RunFullLockAsync with the save button, all wrapped by RunSafe.
            EventHandlerExtensions.RunSafe(() => ButtonHelper.RunFullLockAsync(btnSaveDocument, () => SaveDocumentAsync()));
        }

        /// <summary>
        /// Returns true only after the commit succeeds. It then sets DialogResult to OK and closes
        /// the form.
        /// </summary>
        private async Task<bool> SaveDocumentAsync()
        {
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // The transaction spans both SaveChangesAsync calls and the voucher service. A failed
            // voucher therefore undoes the detail row and the status change as well.
            await using var transaction = await context.Database.BeginTransactionAsync();

            try
            {
                // FindAsync returns a tracked entity, so the status and update fields set below
                // are written by SaveChangesAsync.
                var checkRec = await context.CheckRecs.FindAsync(_checkRecId);
                // Validation runs on the row just read inside the transaction, so the Received
                // check sees the stored status, not the one shown at load.
                var (isValid, message) = Validate(checkRec);
                if (!isValid)
                {
                    CustomMessageBox.Show(message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Nothing has been written yet at this point, so no rollback is needed before
                    // returning.
                    return false;
                }

                // Validate has already confirmed that this text parses and falls inside the fiscal
                // year.
                var documentDate = DateTimeHelper.ToGregorianDate(txtDocDate.Text);

                // The null-forgiving checkRec! holds because Validate returns false for a null
                // cheque. The detail row copies the cheque's company, branch and fiscal year and
                // points to the picked desk's float account.
                await context.CheckRecDetails.AddAsync(new CheckRecDetails
                {
                    CompanyId = checkRec!.CompanyId,
                    BranchId = checkRec.BranchId,
                    FiscalYearId = checkRec.FiscalYearId,
                    DocDate = documentDate,
                    CheckRecId = _checkRecId,
                    Description = txtDescription.Text,
                    CheckRecStatusTypeId = (long)CheckRecStatusEnum.ManualCollected,
                    FloatAccountId = _cashDeskFloatAccountId,
                    InsertedBy = Session.Current.UserId,
                    InsertServerDateTime = DateTimeHelper.GetServerDateTime(context)
                });

                // The cheque gets the same ManualCollected status as the new detail row, so a
                // second cashing fails Validate's Received check.
                checkRec.CheckRecStatusTypeId = (long)CheckRecStatusEnum.ManualCollected;
                checkRec.UpdatedBy = Session.Current.UserId;
                checkRec.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
                // The version goes up on every cashing.
                checkRec.UpdateVersion += 1;
                // The first save writes the detail and the status inside the transaction before
                // the voucher is made.
                await context.SaveChangesAsync();

                // The service gets this context, so what it adds joins the same transaction and is
                // saved by the second SaveChangesAsync.
                var docResult = await _accountingDocumentService
                    .CreateCheckRecManualCollectedDocumentAsync(context, checkRec, _cashDeskName, _cashDeskFloatAccountId, documentDate);
                if (!docResult.Success)
                {
                    // The rollback undoes the first SaveChangesAsync as well.
                    await transaction.RollbackAsync();
                    CustomMessageBox.Show("خطا در ثبت سند حسابداری: " + docResult.ErrorMessage, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                await context.SaveChangesAsync();
                // The commit comes only after both saves succeed; the success path returns true
                // only after it.
                await transaction.CommitAsync();

                CustomMessageBox.Show("وصول چک با موفقیت ثبت شد.", "ذخیره", MessageBoxButtons.OK, MessageBoxIcon.Information, 2000);
                DialogResult = DialogResult.OK;
                Close();
                return true;
            }
            catch (Exception ex)
            {
                // Any exception rolls back everything written so far. The message shows the outer
                // exception text and, if present, the inner one.
                await transaction.RollbackAsync();
                var message = "خطا در ثبت وصول چک:\n" + ex.Message;
                if (ex.InnerException != null)
                    message += "\n--- جزئیات خطا ---\n" + ex.InnerException.Message;
                CustomMessageBox.Show(message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Only a cheque still in Received status can be cashed; a cash desk and a document date
        /// inside the fiscal year are required.
        /// </summary>
        private (bool isValid, string message) Validate(CheckRecs? checkRec)
        {
            if (checkRec == null)
                return (false, "سند چک یافت نشد.");
            // Only a cheque in Received status passes; every other status is refused with one
            // message.
            if (checkRec.CheckRecStatusTypeId != (long)CheckRecStatusEnum.Received)
                return (false, "فقط چک‌های دریافت شده (بدون اقدام) را می‌توان وصول کرد.");
            // 0 here means no desk was picked in this dialog.
            if (_cashDeskFloatAccountId <= 0)
                return (false, "صندوق انتخاب نشده است.");
            // The same text is parsed again in SaveDocumentAsync; the check here makes that second
            // parse safe to call.
            if (!DateTimeHelper.TryParsePersianDateToGregorian(txtDocDate.Text, out var docDate))
                return (false, "تاریخ وارد شده معتبر نیست.");
            // The range is inclusive: a date equal to the fiscal year's first or last day passes.
            if (docDate < Session.Current.FiscalYearStartDate || docDate > Session.Current.FiscalYearEndDate)
                return (false, $"تاریخ انتخاب شده خارج از سال مالی جاری است.{Environment.NewLine}بازه مجاز: " +
                               $"{DateTimeHelper.ToPersianDate(Session.Current.FiscalYearStartDate)} تا {DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate)}");
            return (true, string.Empty);
        }

        private void btnPersianCalendar_Click(object? sender, EventArgs e)
        {
            // The picker writes the chosen date back into txtDocDate through the callback.
            FrmPersianDatePicker.ShowDatePicker(
                txtDocDate,
                date => txtDocDate.Text = date,
                this,
                true,
                10,
                txtDocDate.Text,
                FrmPersianDatePicker.DatePickerMode.Default);
        }

        private void btnCancel_Click(object? sender, EventArgs e) => Close();

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout in code. Row places each label at x=340 and its box at x=20, 310 wide,
        /// and makes the box read-only unless it is the description, date or cash desk box. The
        /// cash desk box is then made read-only anyway, so it can only be filled through the desk
        /// picker. It and the date box are narrowed to 275 and moved to x=55, so 55+275=330 ends at
        /// the same edge as 20+310 while a 30-wide "..." button sits at x=20.
        /// </summary>
        private void InitializeComponent()
        {
            lblSerialNumber = new Label();
            txtSerialNumber = new TextBox();
            lblAmount = new Label();
            txtAmount = new TextBox();
            lblDrCr = new Label();
            txtDrCrName = new TextBox();
            lblCheckRecStatusType = new Label();
            txtCheckRecStatusType = new TextBox();
            lblCashDesk = new Label();
            txtCashDesk = new TextBox();
            btnCashDesk = new Button();
            lblDocDate = new Label();
            txtDocDate = new MaskedTextBox();
            btnPersianCalendar = new Button();
            lblDescription = new Label();
            txtDescription = new TextBox();
            btnSaveDocument = new Button();
            btnCancel = new Button();
            SuspendLayout();

            void Row(Label label, string caption, Control box, int top)
            {
                label.Text = caption;
                label.AutoSize = true;
                label.Location = new Point(340, top + 3);
                box.Location = new Point(20, top);
                box.Size = new Size(310, 23);
                if (box is TextBoxBase tb && box != txtDescription && box != txtDocDate && box != txtCashDesk)
                    tb.ReadOnly = true;
                Controls.Add(label);
                Controls.Add(box);
            }

            Row(lblSerialNumber, "شماره چک", txtSerialNumber, 15);
            Row(lblAmount, "مبلغ", txtAmount, 45);
            Row(lblDrCr, "طرف حساب", txtDrCrName, 75);
            Row(lblCheckRecStatusType, "وضعیت", txtCheckRecStatusType, 105);
            Row(lblCashDesk, "صندوق", txtCashDesk, 135);
            txtCashDesk.ReadOnly = true;
            txtCashDesk.Size = new Size(275, 23);
            txtCashDesk.Location = new Point(55, 135);
            btnCashDesk.Text = "...";
            btnCashDesk.Location = new Point(20, 134);
            btnCashDesk.Size = new Size(30, 25);
            btnCashDesk.Name = "btnCashDesk";
            btnCashDesk.Click += btnCashDesk_Click;
            Controls.Add(btnCashDesk);
            Row(lblDocDate, "تاریخ وصول", txtDocDate, 165);
            txtDocDate.Mask = "0000/00/00";
            txtDocDate.Size = new Size(275, 23);
            txtDocDate.Location = new Point(55, 165);
            btnPersianCalendar.Text = "...";
            btnPersianCalendar.Location = new Point(20, 164);
            btnPersianCalendar.Size = new Size(30, 25);
            btnPersianCalendar.Click += btnPersianCalendar_Click;
            Controls.Add(btnPersianCalendar);
            Row(lblDescription, "شرح", txtDescription, 195);

            btnSaveDocument.Name = "btnSaveDocument";
            btnSaveDocument.Text = "ثبت وصول";
            btnSaveDocument.Location = new Point(230, 235);
            btnSaveDocument.Size = new Size(100, 30);
            btnSaveDocument.Click += btnSaveDocument_Click;
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "انصراف";
            btnCancel.Location = new Point(120, 235);
            btnCancel.Size = new Size(100, 30);
            btnCancel.Click += btnCancel_Click;
            Controls.Add(btnSaveDocument);
            Controls.Add(btnCancel);

            ClientSize = new Size(440, 280);
            Font = new Font("Tahoma", 8.25F);
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmCashingCheck";
            Text = "وصول چک دریافتی";
            Load += FrmCashingCheck_Load;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
