/*
 * Shows one department account record for adding, editing or viewing, and writes it back to the
 * database. The constructor stores the entity, the context factory and two mode flags, then hands
 * loading to RunWithHiddenLoading, which applies the Save permission, then the read-only rules,
 * then copies the entity into the controls. Saving runs from BtnSave_Click to ValidateForm, which
 * includes a company-scoped code uniqueness query, and then to SaveToDb. SaveToDb calls
 * PrepareEntity to copy the controls back and stamp audit fields, then adds or updates the entity
 * in a fresh context inside a transaction. The entity passed in is the shared state: PrepareEntity
 * writes into that same caller-owned object.
 */
namespace Belvivex.App.Forms.Acc.AccDefinitions
{
    using Belvivex.App.Forms.Common;
    using Belvivex.App.Utilities.Helpers;
    using Belvivex.App.Utilities.Logger;
    using Belvivex.Core.Data;
    using Belvivex.Core.Data.Models;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Storage;
    using Session = Belvivex.App.Dtos.Session;

    /// <summary>
    /// فرم مدیریت حساب‌های بخش (Add/Edit/View)
    /// </summary>
    public class FrmDepartmentAccount : BaseForm
    {
        /// <summary>
        /// Each use creates a short-lived context: one for the uniqueness check in ValidateForm and
        /// one per SaveToDb call.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// The caller's record, read by FillForm and overwritten in place by PrepareEntity before
        /// it is added or attached.
        /// </summary>
        private readonly DepartmentAccounts _departmentAccounts;
        /// <summary>
        /// Chooses the title, the creator text, which audit fields are stamped, and whether the
        /// entity is added or updated.
        /// </summary>
        private readonly bool _isNew;
        private readonly bool _isReadOnly;
        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer? components = null;
        private TextBox TxtDescription;
        private CheckBox ChkIsActive;
        private TextBox TxtInsertServerDateTime;
        private Label lblInsertDate;
        private TextBox TxtInsertServerMiladi;
        private TextBox TxtUpdateServerDateTime;
        private Label lblBottomDate;
        private TextBox TxtUpdateServerMiladi;
        private Button BtnSave;
        private Button BtnCancel;
        private Label lblId;
        private Label lblDescription;
        private Label lblIsActive;
        private Label lblInsertShamsi;
        private Label lblInsertMiladi;
        private Label lblUpdateShamsi;
        private TextBox TxtCreatedBy;
        private TextBox TxtUpdatedBy;
        private TextBox TxtId;
        private Label lblName;
        private TextBox TxtName;
        private Label lblCode;
        private TextBox TxtCode;
        private TextBox TxtNameEnglish;

        public FrmDepartmentAccount(
            DepartmentAccounts departmentAccounts,
            IDbContextFactory<DBContext> dbContextFactory,
            bool isNew = false,
            bool isReadOnly = false)
        {
            // This must run first, because every later step writes to controls that it creates.
            InitializeComponent();

            _departmentAccounts = departmentAccounts;
            _dbContextFactory = dbContextFactory;
            _isReadOnly = isReadOnly;
            _isNew = isNew;
            // isNew takes precedence over isReadOnly. For example, an existing record opened
            // read-only with Name "A" gets the view title followed by "A".
            Text = isNew
                ? "افزودن حساب بخش"
                : isReadOnly
                    ? "مشاهده حساب بخش " + departmentAccounts.Name
                    : "ویرایش حساب بخش " + departmentAccounts.Name;

            // A constructor cannot await, so loading is handed to RunWithHiddenLoading.
            this.RunWithHiddenLoading(async () => await LoadFormDataAsync(), "لطفاً صبر کنید...");
        }

        /// <summary>
        /// This is async only to fit RunWithHiddenLoading. Every step inside is synchronous.
        /// </summary>
        private async Task LoadFormDataAsync()
        {
            // ApplyReadOnly runs after ApplyAccessControl, so read-only mode hides Save even when
            // the permission allows it.
            ApplyAccessControl();
            ApplyReadOnly();
            FillForm();
            await Task.CompletedTask;
        }

        private void ApplyAccessControl()
        {
            // Without the permission the button is hidden, not disabled.
            BtnSave.Visible = Session.PermissionService.Check("AccDepartmentAccount_Save");
        }

        private void ApplyReadOnly()
        {
            // Audit fields are read-only in every mode. Only PrepareEntity sets them.
            TxtInsertServerDateTime.ReadOnly = true;
            TxtInsertServerMiladi.ReadOnly = true;
            TxtUpdateServerDateTime.ReadOnly = true;
            TxtUpdateServerMiladi.ReadOnly = true;
            TxtCreatedBy.ReadOnly = true;
            TxtUpdatedBy.ReadOnly = true;

            if (_isReadOnly)
            {
                TxtId.ReadOnly = true;
                TxtCode.ReadOnly = true;
                TxtName.ReadOnly = true;
                TxtNameEnglish.ReadOnly = true;
                TxtDescription.ReadOnly = true;
                // A CheckBox has no ReadOnly property, so it is disabled instead.
                ChkIsActive.Enabled = false;
                BtnSave.Visible = false;
            }
        }

        private void FillForm()
        {
            // Shows whatever Id the entity holds, including for a record that is not yet saved.
            TxtId.Text = _departmentAccounts.Id.ToString();
            TxtCode.Text = _departmentAccounts.Code ?? string.Empty;
            TxtName.Text = _departmentAccounts.Name ?? string.Empty;
            TxtNameEnglish.Text = _departmentAccounts.NameEnglish ?? string.Empty;
            TxtDescription.Text = _departmentAccounts.Description ?? string.Empty;
            ChkIsActive.Checked = _departmentAccounts.IsActive;

            // A date is written only when it is set, so a record that has never been updated
            // leaves both update boxes empty.
            if (_departmentAccounts.InsertServerDateTime.HasValue)
            {
                TxtInsertServerDateTime.Text =
                    DateTimeHelper.ToPersianDate(_departmentAccounts.InsertServerDateTime.Value);
                // The Gregorian copy uses a four-digit year, a 24-hour clock and seconds, next to
                // the Persian date from DateTimeHelper.
                TxtInsertServerMiladi.Text =
                    _departmentAccounts.InsertServerDateTime.Value.ToString("yyyy/MM/dd HH:mm:ss");
            }

            if (_departmentAccounts.UpdateServerDateTime.HasValue)
            {
                TxtUpdateServerDateTime.Text =
                    DateTimeHelper.ToPersianDate(_departmentAccounts.UpdateServerDateTime.Value);
                TxtUpdateServerMiladi.Text =
                    _departmentAccounts.UpdateServerDateTime.Value.ToString("yyyy/MM/dd HH:mm:ss");
            }

            // A new record has no InsertedBy until it is saved, so the session user is shown as
            // its creator.
            TxtCreatedBy.Text = _isNew
                ? Session.Current.UserName
                : _departmentAccounts.InsertedByNavigation?.Name ?? "نامشخص";
            // This uses the navigation in every mode, so a new record shows the fallback text
            // unless the navigation is already loaded.
            TxtUpdatedBy.Text = _departmentAccounts.UpdatedByNavigation?.Name ?? "نامشخص";
        }

        private void PrepareEntity()
        {
            // The stored values are trimmed in the same way as in ValidateForm, so the length
            // limits checked there apply to what is saved.
            _departmentAccounts.Code = TxtCode.Text?.Trim();
            _departmentAccounts.Name = TxtName.Text.Trim();
            _departmentAccounts.NameEnglish = TxtNameEnglish.Text.Trim();
            _departmentAccounts.Description = TxtDescription.Text?.Trim();
            _departmentAccounts.IsActive = ChkIsActive.Checked;
            // The company is taken from the session on every save, edits included, so an edited
            // record moves to the current session's company.
            _departmentAccounts.CompanyId = Session.Current.CompanyId;

            // One timestamp is shared, so the insert or update time is identical wherever it is
            // written in this save.
            DateTime now = DateTime.Now;

            if (_isNew)
            {
                _departmentAccounts.InsertedBy = Session.Current.UserId;
                _departmentAccounts.InsertServerDateTime = now;
                // New records start at version 1, and each edit adds one.
                _departmentAccounts.UpdateVersion = 1;
                _departmentAccounts.UniqueId = Guid.NewGuid();
            }
            else
            {
                // An edit stamps only the update fields. InsertedBy and InsertServerDateTime keep
                // their loaded values.
                _departmentAccounts.UpdatedBy = Session.Current.UserId;
                _departmentAccounts.UpdateServerDateTime = now;
                // This increments from the loaded value: a record loaded at version 3 is saved as
                // 4.
                _departmentAccounts.UpdateVersion++;
            }
        }

        private bool ValidateForm()
        {
            // The null-coalesce turns a null Text into an empty string, so the checks below see
            // either an empty or a trimmed code.
            string code = TxtCode.Text?.Trim() ?? string.Empty;

            if (string.IsNullOrWhiteSpace(code))
            {
                CustomMessageBox.Show("کد نمی‌تواند خالی باشد", "اخطار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                TxtCode.Focus();
                return false;
            }
            // Length is measured after trimming, so "  AB  " counts as 2 characters against the
            // limit of 20.
            if (code.Length > 20)
            {
                CustomMessageBox.Show("کد نمی‌تواند بیشتر از 20 کاراکتر باشد", "اخطار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                TxtCode.Focus();
                return false;
            }

            // The uniqueness query runs only for a new record or a changed code. It compares
            // against the loaded Code, so ValidateForm must run before PrepareEntity overwrites
            // that property.
            if (_isNew || _departmentAccounts.Code != code)
            {
                using DBContext checkContext = _dbContextFactory.CreateDbContext();
                // The current record is excluded by Id. Only codes of the current company count
                // as taken, as in the unique index.
                bool exists = checkContext.DepartmentAccounts
                    .Any(d => d.CompanyId == Session.Current.CompanyId && d.Code == code && d.Id != _departmentAccounts.Id);
                if (exists)
                {
                    CustomMessageBox.Show("کد تکراری است. لطفاً کد دیگری وارد کنید", "اخطار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    TxtCode.Focus();
                    return false;
                }
            }

            // Name is required and limited to 100 trimmed characters. Each failed check shows one
            // warning, focuses its control and stops at the first error.
            string name = TxtName.Text?.Trim() ?? string.Empty;
            if (string.IsNullOrWhiteSpace(name))
            {
                CustomMessageBox.Show("نام نمی‌تواند خالی باشد", "اخطار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                TxtName.Focus();
                return false;
            }
            if (name.Length > 100)
            {
                CustomMessageBox.Show("نام نمی‌تواند بیشتر از 100 کاراکتر باشد", "اخطار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                TxtName.Focus();
                return false;
            }

            string nameEn = TxtNameEnglish.Text?.Trim() ?? string.Empty;
            // The English name is optional. Only its trimmed length is limited, to 100.
            if (!string.IsNullOrWhiteSpace(nameEn) && nameEn.Length > 100)
            {
                CustomMessageBox.Show("نام انگلیسی نمی‌تواند بیشتر از 100 کاراکتر باشد", "اخطار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                TxtNameEnglish.Focus();
                return false;
            }

            // The description is optional, and its trimmed length may be at most 200.
            if ((TxtDescription.Text?.Trim() ?? string.Empty).Length > 200)
            {
                CustomMessageBox.Show("توضیحات نمی‌تواند بیشتر از 200 کاراکتر باشد", "اخطار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                TxtDescription.Focus();
                return false;
            }

            return true;
        }

        private void BtnSave_Click(object sender, EventArgs e)
        {
            // RunSafe receives the whole validate-then-save sequence as an async lambda, together
            // with a waiting message.
            EventHandlerExtensions.RunSafe(async () =>
            {
                // Validation runs before the button lock and includes a database query for the
                // code.
                if (!ValidateForm())
                    return;

                // SaveToDb is passed as a delegate together with BtnSave. It runs only if
                // ValidateForm returned true.
                await ButtonHelper.RunFullLockAsync(BtnSave, SaveToDb);
            }, "لطفاً کمی صبر کنید...");
        }

        /// <summary>
        /// Returns true only after the commit. Each failure path rolls back, reports the error and
        /// returns false, which leaves the form open for correction.
        /// </summary>
        private async Task<bool> SaveToDb()
        {
            using DBContext context = _dbContextFactory.CreateDbContext();
            // The explicit transaction is committed only after SaveChangesAsync succeeds. Each
            // catch rolls it back before reporting the error.
            IDbContextTransaction transaction = await context.Database.BeginTransactionAsync();

            try
            {
                // This runs inside the try, so an exception here is also rolled back and reported
                // by the catches below.
                PrepareEntity();

                // The entity was loaded elsewhere. Update attaches it to this fresh context and
                // marks all of its properties modified.
                if (_isNew)
                    context.DepartmentAccounts.Add(_departmentAccounts);
                else
                    context.DepartmentAccounts.Update(_departmentAccounts);

                // Constraint violations surface here as DbUpdateException and are caught by the
                // first catch. The commit is skipped.
                await context.SaveChangesAsync();
                await transaction.CommitAsync();

                // The success message comes only after the commit, so it is never shown for data
                // that was rolled back.
                CustomMessageBox.Show("اطلاعات با موفقیت ذخیره شد", "موفقیت", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Setting the result to OK lets the caller tell a saved close from a cancel.
                DialogResult = DialogResult.OK;
                Close();
                return true;
            }
            catch (DbUpdateException dbEx)
            {
                // The rollback comes before the message is shown, so the transaction is closed
                // while the user reads it.
                await transaction.RollbackAsync();

                // Another save can take the code between ValidateForm and this commit. The
                // database constraint then fails here, and the first rule maps that case back to
                // TxtCode. The other rules map foreign key names to messages with no control to
                // focus.
                DbExceptionHelper.Handle(dbEx,
                    [
                        DbConstraintRuleBuilder.For("UQ_DepartmentAccounts_Code", "کد تکراری است", "دپارتمان مالی", TxtCode, MessageBoxIcon.Warning),
                        DbConstraintRuleBuilder.For("FK_DepartmentAccounts_Companies", "شرکت انتخاب شده معتبر نیست", "دپارتمان مالی", null, MessageBoxIcon.Error),
                        DbConstraintRuleBuilder.For("FK_DepartmentAccounts_InsertedBy", "کاربر ایجاد کننده معتبر نیست", "دپارتمان مالی", null, MessageBoxIcon.Error),
                        DbConstraintRuleBuilder.For("FK_DepartmentAccounts_UpdatedBy", "کاربر ویرایش کننده معتبر نیست", "دپارتمان مالی", null, MessageBoxIcon.Error),
                    ],
                    null,
                    $"خطا در ذخیره‌سازی حساب بخش:\nکد: {TxtCode.Text}\nنام: {TxtName.Text}\n" +
                    $"شرکت: {Session.Current.CompanyId}\nجدید: {_isNew}\nID: {_departmentAccounts.Id}");
                // The context and transaction are released by the using and the finally block even
                // on this path.
                return false;
            }
            catch (Exception ex)
            {
                await transaction.RollbackAsync();
                // The message shows the exception text, and the log entry records the full
                // exception along with the code that was entered.
                CustomMessageBox.Show($"خطا در ذخیره‌سازی حساب بخش:\n{ex.Message}", "اخطار", MessageBoxButtons.OK, MessageBoxIcon.Error);
                AppLogger.LogError(ex, $"خطا در ذخیره DepartmentAccount با کد: {TxtCode.Text}");
                return false;
            }
            finally
            {
                // The transaction is disposed on every path, after commit or rollback.
                await transaction.DisposeAsync();
            }
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            // Cancel is reported to the caller through DialogResult, with nothing written to the
            // database.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. The controls are released through the
            // base class.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every control, sets its layout and appearance, wires the Save and Cancel Click
        /// handlers, and adds the controls to the form. The ReadOnly flags set here are defaults
        /// that ApplyReadOnly may add to.
        /// </summary>
        private void InitializeComponent()
        {
            TxtDescription = new TextBox();
            ChkIsActive = new CheckBox();
            TxtInsertServerDateTime = new TextBox();
            lblInsertDate = new Label();
            TxtInsertServerMiladi = new TextBox();
            TxtUpdateServerDateTime = new TextBox();
            lblBottomDate = new Label();
            TxtUpdateServerMiladi = new TextBox();
            BtnSave = new Button();
            BtnCancel = new Button();
            lblDescription = new Label();
            lblIsActive = new Label();
            lblInsertShamsi = new Label();
            lblInsertMiladi = new Label();
            lblUpdateShamsi = new Label();
            TxtCreatedBy = new TextBox();
            TxtUpdatedBy = new TextBox();
            TxtId = new TextBox();
            lblId = new Label();
            lblName = new Label();
            TxtName = new TextBox();
            TxtCode = new TextBox();
            lblCode = new Label();
            TxtNameEnglish = new TextBox();
            SuspendLayout();
            // 
            // TxtDescription
            // 
            TxtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            TxtDescription.BackColor = SystemColors.Window;
            TxtDescription.BorderStyle = BorderStyle.None;
            TxtDescription.Font = new Font("Segoe UI", 9.5F);
            TxtDescription.ForeColor = Color.FromArgb(26, 46, 53);
            TxtDescription.Location = new Point(123, 109);
            TxtDescription.Multiline = true;
            TxtDescription.Name = "TxtDescription";
            TxtDescription.Size = new Size(399, 73);
            TxtDescription.TabIndex = 5;
            // 
            // ChkIsActive
            // 
            ChkIsActive.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            ChkIsActive.AutoSize = true;
            ChkIsActive.BackColor = Color.Transparent;
            ChkIsActive.Font = new Font("Segoe UI", 9.5F);
            ChkIsActive.ForeColor = Color.FromArgb(26, 46, 53);
            ChkIsActive.Location = new Point(124, 188);
            ChkIsActive.Name = "ChkIsActive";
            ChkIsActive.Size = new Size(55, 20);
            ChkIsActive.TabIndex = 6;
            ChkIsActive.Text = " فعال";
            ChkIsActive.UseVisualStyleBackColor = false;
            // 
            // TxtInsertServerDateTime
            // 
            TxtInsertServerDateTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            TxtInsertServerDateTime.BackColor = SystemColors.Control;
            TxtInsertServerDateTime.BorderStyle = BorderStyle.None;
            TxtInsertServerDateTime.Font = new Font("Segoe UI", 9.5F);
            TxtInsertServerDateTime.ForeColor = Color.FromArgb(26, 46, 53);
            TxtInsertServerDateTime.Location = new Point(124, 276);
            TxtInsertServerDateTime.Margin = new Padding(3, 0, 3, 0);
            TxtInsertServerDateTime.Name = "TxtInsertServerDateTime";
            TxtInsertServerDateTime.ReadOnly = true;
            TxtInsertServerDateTime.Size = new Size(109, 22);
            TxtInsertServerDateTime.TabIndex = 24;
            // 
            // lblInsertDate
            // 
            lblInsertDate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblInsertDate.AutoSize = true;
            lblInsertDate.BackColor = Color.Transparent;
            lblInsertDate.Font = new Font("Segoe UI", 9.5F);
            lblInsertDate.ForeColor = Color.FromArgb(26, 46, 53);
            lblInsertDate.Location = new Point(346, 287);
            lblInsertDate.Name = "lblInsertDate";
            lblInsertDate.RightToLeft = RightToLeft.No;
            lblInsertDate.Size = new Size(55, 16);
            lblInsertDate.TabIndex = 7;
            lblInsertDate.Text = "تاریخ ثبت";
            // 
            // TxtInsertServerMiladi
            // 
            TxtInsertServerMiladi.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            TxtInsertServerMiladi.BackColor = SystemColors.Control;
            TxtInsertServerMiladi.BorderStyle = BorderStyle.None;
            TxtInsertServerMiladi.Font = new Font("Segoe UI", 9.5F);
            TxtInsertServerMiladi.ForeColor = Color.FromArgb(26, 46, 53);
            TxtInsertServerMiladi.Location = new Point(411, 284);
            TxtInsertServerMiladi.Margin = new Padding(3, 0, 3, 0);
            TxtInsertServerMiladi.Name = "TxtInsertServerMiladi";
            TxtInsertServerMiladi.ReadOnly = true;
            TxtInsertServerMiladi.Size = new Size(109, 22);
            TxtInsertServerMiladi.TabIndex = 25;
            // 
            // TxtUpdateServerDateTime
            // 
            TxtUpdateServerDateTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            TxtUpdateServerDateTime.BackColor = SystemColors.Control;
            TxtUpdateServerDateTime.BorderStyle = BorderStyle.None;
            TxtUpdateServerDateTime.Font = new Font("Segoe UI", 9.5F);
            TxtUpdateServerDateTime.ForeColor = Color.FromArgb(26, 46, 53);
            TxtUpdateServerDateTime.Location = new Point(124, 306);
            TxtUpdateServerDateTime.Margin = new Padding(3, 0, 3, 0);
            TxtUpdateServerDateTime.Name = "TxtUpdateServerDateTime";
            TxtUpdateServerDateTime.ReadOnly = true;
            TxtUpdateServerDateTime.Size = new Size(109, 22);
            TxtUpdateServerDateTime.TabIndex = 26;
            // 
            // lblBottomDate
            // 
            lblBottomDate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblBottomDate.AutoSize = true;
            lblBottomDate.BackColor = Color.Transparent;
            lblBottomDate.Font = new Font("Segoe UI", 9.5F);
            lblBottomDate.ForeColor = Color.FromArgb(26, 46, 53);
            lblBottomDate.Location = new Point(307, 316);
            lblBottomDate.Name = "lblBottomDate";
            lblBottomDate.RightToLeft = RightToLeft.No;
            lblBottomDate.Size = new Size(94, 16);
            lblBottomDate.TabIndex = 3;
            lblBottomDate.Text = "تاریخ به‌روزرسانی";
            // 
            // TxtUpdateServerMiladi
            // 
            TxtUpdateServerMiladi.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            TxtUpdateServerMiladi.BackColor = SystemColors.Control;
            TxtUpdateServerMiladi.BorderStyle = BorderStyle.None;
            TxtUpdateServerMiladi.Font = new Font("Segoe UI", 9.5F);
            TxtUpdateServerMiladi.ForeColor = Color.FromArgb(26, 46, 53);
            TxtUpdateServerMiladi.Location = new Point(411, 313);
            TxtUpdateServerMiladi.Margin = new Padding(3, 0, 3, 0);
            TxtUpdateServerMiladi.Name = "TxtUpdateServerMiladi";
            TxtUpdateServerMiladi.ReadOnly = true;
            TxtUpdateServerMiladi.Size = new Size(109, 22);
            TxtUpdateServerMiladi.TabIndex = 27;
            // 
            // BtnSave
            // 
            BtnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BtnSave.BackColor = Color.FromArgb(127, 179, 201);
            BtnSave.FlatAppearance.BorderSize = 0;
            BtnSave.FlatStyle = FlatStyle.Flat;
            BtnSave.Font = new Font("Segoe UI", 9.5F);
            BtnSave.ForeColor = Color.FromArgb(26, 46, 53);
            BtnSave.Location = new Point(353, 346);
            BtnSave.Name = "BtnSave";
            BtnSave.Size = new Size(80, 30);
            BtnSave.TabIndex = 7;
            BtnSave.Text = "ذخیره";
            BtnSave.UseVisualStyleBackColor = false;
            BtnSave.Click += BtnSave_Click;
            // 
            // BtnCancel
            // 
            BtnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BtnCancel.BackColor = Color.FromArgb(127, 179, 201);
            BtnCancel.FlatAppearance.BorderSize = 0;
            BtnCancel.FlatStyle = FlatStyle.Flat;
            BtnCancel.Font = new Font("Segoe UI", 9.5F);
            BtnCancel.ForeColor = Color.FromArgb(26, 46, 53);
            BtnCancel.Location = new Point(439, 346);
            BtnCancel.Name = "BtnCancel";
            BtnCancel.Size = new Size(80, 30);
            BtnCancel.TabIndex = 8;
            BtnCancel.Text = "انصراف";
            BtnCancel.UseVisualStyleBackColor = false;
            BtnCancel.Click += BtnCancel_Click;
            // 
            // lblDescription
            // 
            lblDescription.AutoSize = true;
            lblDescription.BackColor = Color.Transparent;
            lblDescription.Font = new Font("Segoe UI", 9.5F);
            lblDescription.ForeColor = Color.FromArgb(26, 46, 53);
            lblDescription.Location = new Point(37, 113);
            lblDescription.Name = "lblDescription";
            lblDescription.RightToLeft = RightToLeft.No;
            lblDescription.Size = new Size(56, 16);
            lblDescription.TabIndex = 17;
            lblDescription.Text = "توضیحات";
            lblDescription.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblIsActive
            // 
            lblIsActive.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblIsActive.AutoSize = true;
            lblIsActive.BackColor = Color.Transparent;
            lblIsActive.Font = new Font("Segoe UI", 9.5F);
            lblIsActive.ForeColor = Color.FromArgb(26, 46, 53);
            lblIsActive.Location = new Point(37, 220);
            lblIsActive.Name = "lblIsActive";
            lblIsActive.RightToLeft = RightToLeft.No;
            lblIsActive.Size = new Size(74, 16);
            lblIsActive.TabIndex = 13;
            lblIsActive.Text = "وضعیت فعال";
            lblIsActive.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblInsertShamsi
            // 
            lblInsertShamsi.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblInsertShamsi.AutoSize = true;
            lblInsertShamsi.BackColor = Color.Transparent;
            lblInsertShamsi.Font = new Font("Segoe UI", 9.5F);
            lblInsertShamsi.ForeColor = Color.FromArgb(26, 46, 53);
            lblInsertShamsi.Location = new Point(37, 250);
            lblInsertShamsi.Name = "lblInsertShamsi";
            lblInsertShamsi.RightToLeft = RightToLeft.No;
            lblInsertShamsi.Size = new Size(65, 16);
            lblInsertShamsi.TabIndex = 11;
            lblInsertShamsi.Text = "تاریخ شمسی";
            lblInsertShamsi.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblInsertMiladi
            // 
            lblInsertMiladi.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblInsertMiladi.AutoSize = true;
            lblInsertMiladi.BackColor = Color.Transparent;
            lblInsertMiladi.Font = new Font("Segoe UI", 9.5F);
            lblInsertMiladi.ForeColor = Color.FromArgb(26, 46, 53);
            lblInsertMiladi.Location = new Point(37, 281);
            lblInsertMiladi.Name = "lblInsertMiladi";
            lblInsertMiladi.RightToLeft = RightToLeft.No;
            lblInsertMiladi.Size = new Size(56, 16);
            lblInsertMiladi.TabIndex = 9;
            lblInsertMiladi.Text = "تاریخ ثبت";
            lblInsertMiladi.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblUpdateShamsi
            // 
            lblUpdateShamsi.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblUpdateShamsi.AutoSize = true;
            lblUpdateShamsi.BackColor = Color.Transparent;
            lblUpdateShamsi.Font = new Font("Segoe UI", 9.5F);
            lblUpdateShamsi.ForeColor = Color.FromArgb(26, 46, 53);
            lblUpdateShamsi.Location = new Point(37, 310);
            lblUpdateShamsi.Name = "lblUpdateShamsi";
            lblUpdateShamsi.RightToLeft = RightToLeft.No;
            lblUpdateShamsi.Size = new Size(65, 16);
            lblUpdateShamsi.TabIndex = 5;
            lblUpdateShamsi.Text = "تاریخ شمسی";
            lblUpdateShamsi.TextAlign = ContentAlignment.MiddleRight;
            // 
            // TxtCreatedBy
            // 
            TxtCreatedBy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            TxtCreatedBy.BackColor = SystemColors.Control;
            TxtCreatedBy.BorderStyle = BorderStyle.None;
            TxtCreatedBy.Font = new Font("Segoe UI", 9.5F);
            TxtCreatedBy.ForeColor = Color.FromArgb(26, 46, 53);
            TxtCreatedBy.Location = new Point(124, 216);
            TxtCreatedBy.Margin = new Padding(3, 0, 3, 0);
            TxtCreatedBy.Name = "TxtCreatedBy";
            TxtCreatedBy.ReadOnly = true;
            TxtCreatedBy.Size = new Size(396, 22);
            TxtCreatedBy.TabIndex = 22;
            // 
            // TxtUpdatedBy
            // 
            TxtUpdatedBy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            TxtUpdatedBy.BackColor = SystemColors.Control;
            TxtUpdatedBy.BorderStyle = BorderStyle.None;
            TxtUpdatedBy.Font = new Font("Segoe UI", 9.5F);
            TxtUpdatedBy.ForeColor = Color.FromArgb(26, 46, 53);
            TxtUpdatedBy.Location = new Point(124, 246);
            TxtUpdatedBy.Margin = new Padding(3, 0, 3, 0);
            TxtUpdatedBy.Name = "TxtUpdatedBy";
            TxtUpdatedBy.ReadOnly = true;
            TxtUpdatedBy.Size = new Size(396, 22);
            TxtUpdatedBy.TabIndex = 23;
            // 
            // TxtId
            // 
            TxtId.BackColor = SystemColors.Control;
            TxtId.BorderStyle = BorderStyle.None;
            TxtId.Font = new Font("Segoe UI", 9.5F);
            TxtId.ForeColor = Color.FromArgb(26, 46, 53);
            TxtId.Location = new Point(124, 19);
            TxtId.Margin = new Padding(3, 0, 3, 0);
            TxtId.Name = "TxtId";
            TxtId.ReadOnly = true;
            TxtId.Size = new Size(79, 22);
            TxtId.TabIndex = 20;
            // 
            // lblId
            // 
            lblId.AutoSize = true;
            lblId.BackColor = Color.Transparent;
            lblId.Font = new Font("Segoe UI", 9.5F);
            lblId.ForeColor = Color.FromArgb(26, 46, 53);
            lblId.Location = new Point(37, 22);
            lblId.Name = "lblId";
            lblId.RightToLeft = RightToLeft.No;
            lblId.Size = new Size(49, 16);
            lblId.TabIndex = 21;
            lblId.Text = "شماره ID";
            lblId.TextAlign = ContentAlignment.MiddleRight;
            // 
            // TxtName
            // 
            TxtName.BackColor = SystemColors.Window;
            TxtName.BorderStyle = BorderStyle.None;
            TxtName.Font = new Font("Segoe UI", 9.5F);
            TxtName.ForeColor = Color.FromArgb(26, 46, 53);
            TxtName.Location = new Point(208, 47);
            TxtName.Margin = new Padding(3, 0, 3, 0);
            TxtName.Name = "TxtName";
            TxtName.Size = new Size(314, 22);
            TxtName.TabIndex = 2;
            // 
            // lblName
            // 
            lblName.AutoSize = true;
            lblName.BackColor = Color.Transparent;
            lblName.Font = new Font("Segoe UI", 9.5F);
            lblName.ForeColor = Color.FromArgb(26, 46, 53);
            lblName.Location = new Point(37, 53);
            lblName.Name = "lblName";
            lblName.RightToLeft = RightToLeft.No;
            lblName.Size = new Size(65, 16);
            lblName.TabIndex = 29;
            lblName.Text = "نام فارسی";
            lblName.TextAlign = ContentAlignment.MiddleRight;
            // 
            // TxtCode
            // 
            TxtCode.BackColor = SystemColors.Control;
            TxtCode.BorderStyle = BorderStyle.None;
            TxtCode.Font = new Font("Segoe UI", 9.5F);
            TxtCode.ForeColor = Color.FromArgb(26, 46, 53);
            TxtCode.Location = new Point(123, 49);
            TxtCode.Margin = new Padding(3, 0, 3, 0);
            TxtCode.Name = "TxtCode";
            TxtCode.ReadOnly = true;
            TxtCode.Size = new Size(79, 22);
            TxtCode.TabIndex = 0;
            // 
            // lblCode
            // 
            lblCode.AutoSize = true;
            lblCode.BackColor = Color.Transparent;
            lblCode.Font = new Font("Segoe UI", 9.5F);
            lblCode.ForeColor = Color.FromArgb(26, 46, 53);
            lblCode.Location = new Point(37, 84);
            lblCode.Name = "lblCode";
            lblCode.RightToLeft = RightToLeft.No;
            lblCode.Size = new Size(78, 16);
            lblCode.TabIndex = 36;
            lblCode.Text = "نام لاتین";
            lblCode.TextAlign = ContentAlignment.MiddleRight;
            // 
            // TxtNameEnglish
            // 
            TxtNameEnglish.BackColor = SystemColors.Window;
            TxtNameEnglish.BorderStyle = BorderStyle.None;
            TxtNameEnglish.Font = new Font("Segoe UI", 9.5F);
            TxtNameEnglish.ForeColor = Color.FromArgb(26, 46, 53);
            TxtNameEnglish.Location = new Point(123, 79);
            TxtNameEnglish.Margin = new Padding(3, 0, 3, 0);
            TxtNameEnglish.Name = "TxtNameEnglish";
            TxtNameEnglish.RightToLeft = RightToLeft.No;
            TxtNameEnglish.Size = new Size(399, 22);
            TxtNameEnglish.TabIndex = 4;
            // 
            // FrmDepartmentAccount
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            ClientSize = new Size(539, 388);
            Controls.Add(lblCode);
            Controls.Add(TxtNameEnglish);
            Controls.Add(TxtCode);
            Controls.Add(lblName);
            Controls.Add(TxtUpdatedBy);
            Controls.Add(TxtCreatedBy);
            Controls.Add(BtnCancel);
            Controls.Add(BtnSave);
            Controls.Add(TxtUpdateServerMiladi);
            Controls.Add(lblBottomDate);
            Controls.Add(TxtUpdateServerDateTime);
            Controls.Add(lblUpdateShamsi);
            Controls.Add(TxtInsertServerMiladi);
            Controls.Add(lblInsertDate);
            Controls.Add(TxtInsertServerDateTime);
            Controls.Add(lblInsertMiladi);
            Controls.Add(lblInsertShamsi);
            Controls.Add(lblIsActive);
            Controls.Add(ChkIsActive);
            Controls.Add(TxtDescription);
            Controls.Add(lblDescription);
            Controls.Add(TxtId);
            Controls.Add(lblId);
            Controls.Add(TxtName);
            Font = new Font("Segoe UI", 9F);
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmDepartmentAccount";
            Text = "‌فرم";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
