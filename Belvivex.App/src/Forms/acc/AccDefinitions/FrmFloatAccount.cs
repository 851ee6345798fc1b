/*
 * Edits one FloatAccounts entity in a dialog. The constructor sets the title, applies permissions,
 * then read-only mode, then loads the entity and its group into the controls. Picking a group in
 * the selector sets _floatAccountType and asks FloatAccountService for a new code, which is
 * written to both the entity and the code box. Saving runs the field checks and the group check in
 * the click handler, copies the controls back into the same entity, stamps audit fields and the
 * version, and inserts or updates it inside a transaction. Load, selection and save each open
 * their own short-lived context from the factory, so no tracked state carries between them, and a
 * failed save rolls back and leaves the form open.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using static Belvivex.App.Dtos.Session;
using Session = Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Services.acc;
using Belvivex.App.Utilities.Logger;

namespace Belvivex.App.Forms.Acc.AccDefinitions
{
    /// <summary>
    /// Create, view or edit form for one FloatAccounts record. isNew and isReadOnly are fixed at
    /// construction and decide the title, which fields can be edited, and whether saving inserts or
    /// updates.
    /// </summary>
    public class FrmFloatAccount : BaseForm
    {
        /// <summary>
        /// Source of a new DBContext for the load, the selector query and the save; each context is
        /// disposed at the end of the method that created it.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// The caller's own instance: BuildFromControls and the selector write into it directly, so
        /// edits reach the object that was passed in, including those made before a failed save.
        /// </summary>
        private readonly FloatAccounts _floatAccounts;
        /// <summary>
        /// The chosen group, or null when none is known. Its Id, not the text in the title box, is
        /// what BuildFromControls saves.
        /// </summary>
        private FloatAccountTypes? _floatAccountType;
        /// <summary>
        /// True makes the save insert and set the insert stamps; false makes it update and set the
        /// update stamps.
        /// </summary>
        private readonly bool _isNew;
        private readonly bool _isReadOnly;

        private System.ComponentModel.IContainer components = null;
        private TextBox Tbx_Dsc;
        private CheckBox Chb_IsActive;
        private TextBox Tbx_IC;
        private Label Lbl_IT;
        private TextBox Tbx_IT;
        private TextBox Tbx_UIC;
        private Label Lbl_UIP;
        private TextBox Tbx_UIP;
        private Button Btn_Save;
        private Button Btn_Close;
        private Label Lbl_Dsc;
        private Label Lbl_UC;
        private Label Lbl_URP;
        private Label Lbl_IC;
        private Label Lbl_UIC;
        private TextBox Tbx_UC;
        private TextBox Tbx_URP;
        private TextBox Tbx_Id;
        private Label Lbl_Id;
        private TextBox Tbx_Name;
        private Label Lbl_Name;
        private TextBox Tbx_InsCode;
        private Label Lbl_NameE;
        private TextBox Tbx_NameE;
        private TextBox Tbx_AccTBTitel;
        private Button Btn_Search;
        private TextBox Tbx_AccTBCode;

        public FrmFloatAccount(FloatAccounts floatAccounts, IDbContextFactory<DBContext> dbContextFactory, bool isNew = false, bool isReadOnly = false)
        {
            InitializeComponent();
            _floatAccounts = floatAccounts;
            _dbContextFactory = dbContextFactory;
            _isReadOnly = isReadOnly;
            _isNew = isNew;

            // When editing, this starts as the attached navigation. LoadDataIntoControls replaces
            // it with a fresh copy from the database whenever FloatAccountTypeId is above zero.
            if (!isNew && floatAccounts.FloatAccountType is not null)
                _floatAccountType = floatAccounts.FloatAccountType;

            // isNew is tested first, so a new record gets the create title even if isReadOnly is
            // also true; the other two titles append the record's Name.
            Text = _isNew ? "تعریف حساب تفصیل جدید" :
                   _isReadOnly ? "جزئیات حساب تفصیل: " + floatAccounts.Name :
                   "ویرایش حساب تفصیل: " + floatAccounts.Name;

            this.RunWithHiddenLoading(async () =>
            {
                // Permissions must run before read-only mode. In read-only mode Save is hidden
                // even if the permission check showed it. Reversing the order would let the
                // permission check show Save again.
                ApplyPermissions();
                ApplyReadOnlyMode();
                await LoadDataIntoControls();
            }, "در حال آماده‌سازی فرم...");
        }

        private void ApplyPermissions()
        {
            // Save shows only when the check for this key passes; without it the fields can still
            // be edited but the form offers no way to save them.
            Btn_Save.Visible = PermissionService.Check("Btn.FloatAccount.Save");
        }

        private void ApplyReadOnlyMode()
        {
            // Audit fields are never editable, whatever the mode.
            Tbx_IC.ReadOnly = true;
            Tbx_IT.ReadOnly = true;
            Tbx_UIC.ReadOnly = true;
            Tbx_UIP.ReadOnly = true;
            Tbx_UC.ReadOnly = true;
            Tbx_URP.ReadOnly = true;

            if (_isReadOnly)
            {
                Tbx_Id.ReadOnly = true;
                Tbx_AccTBTitel.ReadOnly = true;
                Tbx_InsCode.ReadOnly = true;
                Tbx_NameE.ReadOnly = true;
                Tbx_Name.ReadOnly = true;
                Tbx_Dsc.ReadOnly = true;

                Chb_IsActive.Enabled = false;
                // Disabling the search also blocks group changes and new code generation in this
                // mode.
                Btn_Search.Enabled = false;
                Btn_Save.Visible = false;
            }
        }

        /// <summary>
        /// Fills every control from the entity and the group lookup; it reads _floatAccounts but
        /// never changes it.
        /// </summary>
        private async Task LoadDataIntoControls()
        {
            // A context of its own, used only for the group lookup and disposed when the method
            // returns, so the group object it loads is no longer tracked by it.
            using var dbContext = _dbContextFactory.CreateDbContext();
            // A FloatAccountTypeId of zero or less means no group is set yet, so the group boxes
            // stay empty.
            if (_floatAccounts.FloatAccountTypeId > 0)
            {
                // Reloads the group by id instead of relying on the navigation passed in. If no
                // row matches, both group boxes stay empty and _floatAccountType keeps what the
                // constructor set.
                var fullCombo = await dbContext.FloatAccountTypes
                    .FirstOrDefaultAsync(c => c.Id == _floatAccounts.FloatAccountTypeId);

                if (fullCombo is not null)
                {
                    Tbx_AccTBCode.Text = fullCombo.Code ?? "";
                    Tbx_AccTBTitel.Text = fullCombo.Name ?? "";
                    _floatAccountType = fullCombo;
                }
            }

            Tbx_Id.Text = _floatAccounts.Id.ToString();
            Tbx_InsCode.Text = _floatAccounts.Code?.ToString() ?? "";
            Tbx_Name.Text = _floatAccounts.Name ?? "";
            Tbx_NameE.Text = _floatAccounts.NameEnglish ?? "";
            Tbx_Dsc.Text = _floatAccounts.Description ?? "";
            Chb_IsActive.Checked = _floatAccounts.IsActive;

            if (_floatAccounts.InsertServerDateTime.HasValue)
            {
                Tbx_IC.Text = DateTimeHelper.ToPersianDate(_floatAccounts.InsertServerDateTime.Value);
                // The time uses a 24-hour clock, e.g. 14:05, while the date goes through
                // DateTimeHelper.ToPersianDate. Both boxes stay empty when there is no insert
                // time.
                Tbx_IT.Text = _floatAccounts.InsertServerDateTime.Value.ToString("HH:mm");
            }

            if (_floatAccounts.UpdateServerDateTime.HasValue)
            {
                Tbx_UIC.Text = DateTimeHelper.ToPersianDate(_floatAccounts.UpdateServerDateTime.Value);
                // Same date and time split for the last edit; with no update time these boxes stay
                // empty.
                Tbx_UIP.Text = _floatAccounts.UpdateServerDateTime.Value.ToString("HH:mm");
            }

            // A new record has no InsertedByNavigation yet, so the session user is shown as the
            // creator.
            Tbx_UC.Text = _isNew ? Session.Current.UserName : (_floatAccounts.InsertedByNavigation?.Name ?? "نامشخص");
            // Shows a fixed placeholder whenever the updater navigation is null.
            Tbx_URP.Text = _floatAccounts.UpdatedByNavigation?.Name ?? "نامشخص";
        }

        /// <summary>
        /// Lets the user pick a level-2 group and, on a pick, updates _floatAccountType, both group
        /// boxes and the code.
        /// </summary>
        private async Task ShowSelectorFromBtnSearch()
        {
            // Disabled to stop a second selector opening while one is pending. The finally block
            // re-enables it even if the selector or code generation throws.
            Btn_Search.Enabled = false;
            try
            {
                // Separate from the context the service builds from the same factory. AsNoTracking
                // makes the picked group a detached copy, with its Parent included.
                await using var dbContext = await _dbContextFactory.CreateDbContextAsync();
                var service = new FloatAccountService(_dbContextFactory);
                // Only level 2 types can be picked, listed by code.
                var query = dbContext.FloatAccountTypes
                    .AsNoTracking().Include(x => x.Parent)
                    .Where(x => x.Level == 2)
                    .OrderBy(c => c.Code);

                var Loan = await SelectorService.ShowSelectorAsync(
                    query,
                    "جستجو حساب تفصیل",
                    x => x.Name,
                    x => x.Code!,
                    null,
                    false,
                    null,
                    new Size(200, 400),
                    null);

                // A null result leaves the group, the code and all boxes unchanged.
                if (Loan is not null)
                {
                    _floatAccountType = Loan;
                    Tbx_AccTBTitel.Text = Loan.Name;
                    Tbx_AccTBCode.Text = Loan.Code;

                    // The code comes from the chosen group. BuildFromControls later reads it back
                    // from Tbx_InsCode, so the textbox and the entity must stay in step.
                    var code = await service.GenerateFloatAccountCodeAsync(Loan.Id);
                    // Picking another group later generates a fresh code, which replaces the
                    // earlier one in both places.
                    _floatAccounts.Code = code;
                    Tbx_InsCode.Text = code;

                }
            }
            finally
            {
                Btn_Search.Enabled = true;
            }
        }

        /// <summary>
        /// Returns true only after the commit succeeds. On success the form closes with
        /// DialogResult.OK.
        /// </summary>
        private async Task<bool> ValidateAndSave()
        {
            // A fresh context for the save. For an edit, the entity is not tracked here until it
            // is attached below.
            using var dbContext = _dbContextFactory.CreateDbContext();
            await using var transaction = await dbContext.Database.BeginTransactionAsync();
            try
            {
                // Inside the try so that a missing group for a new record is caught below. That
                // path rolls back and shows the exception message.
                BuildFromControls();

                // Add inserts the entity. For an edit, setting the state to Modified attaches it
                // and marks every property modified, so the UPDATE sends all columns, not only
                // those changed in the form.
                if (_isNew)
                    dbContext.FloatAccounts.Add(_floatAccounts);
                else
                    dbContext.Entry(_floatAccounts).State = EntityState.Modified;

                // SaveChanges runs inside the explicit transaction, so nothing is kept unless
                // CommitAsync succeeds.
                await dbContext.SaveChangesAsync();
                await transaction.CommitAsync();

                CustomMessageBox.Show("اطلاعات حساب تفصیل با موفقیت ذخیره شد.", "عملیات موفق", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // OK tells the opener that the record was saved; Btn_Close sets Cancel instead.
                this.DialogResult = DialogResult.OK;
                this.Close();

                return true;
            }
            catch (DbUpdateException ex)
            {
                await transaction.RollbackAsync();


                // Rules are keyed by constraint name. The last argument records code, name,
                // company, group id, mode and id for the failed save.
                DbExceptionHelper.Handle(ex,
                    [
                    DbConstraintRuleBuilder.For(
                    "IX_FloatAccounts_Code",
                    "کد حساب تفصیل تکراری است.",
                    "برای گروه انتخاب شده یک حساب تفصیل با این کد قبلاً ثبت شده است.",
                    Tbx_InsCode,
                    icon: MessageBoxIcon.Warning
                    ),

                    DbConstraintRuleBuilder.For(
                    "IX_FloatAccounts_Name",
                    "نام حساب تفصیل تکراری است.",
                    "برای گروه انتخاب شده یک حساب تفصیل با این نام قبلاً ثبت شده است.",
                    icon: MessageBoxIcon.Error
                    ),

                    DbConstraintRuleBuilder.For(
                    "FK_",
                    "خطا در ساختار داده‌ها",
                    "بین حساب تفصیل و اطلاعات وابسته به آن خطا وجود دارد.",
                    icon: MessageBoxIcon.Error
                    ),

                    DbConstraintRuleBuilder.For(
                    "UQ_FloatAccounts_Code_Company_FatherCode",
                    "تداخل در کد",
                    "برای این حساب پدر و شرکت، کد تکراری است.",
                    icon: MessageBoxIcon.Error
                    ),

                    DbConstraintRuleBuilder.For(
                    "FK_FloatAccounts_FloatAccountTypes",
                    "معیار شناور نامعتبر است",
                    "معیار انتخاب شده قبلاً حذف شده یا وجود ندارد.",
                    icon: MessageBoxIcon.Error
                    )
                    ],
                    null,
                    $"کد: {Tbx_InsCode.Text}, عنوان: {Tbx_Name.Text}, شرکت: {Session.Current.CompanyId}, معیار: {_floatAccountType?.Id}, جدید: {_isNew}, شناسه: {_floatAccounts.Id}"
                );

                // False keeps the form open with the user's input so it can be corrected.
                return false;
            }
            catch (Exception ex)
            {
                // Catches everything else, including the InvalidOperationException from
                // BuildFromControls, whose message then appears after the fixed prefix.
                await transaction.RollbackAsync();

                CustomMessageBox.Show(
                    "خطای بحرانی در ذخیره‌سازی اطلاعات:\n" + ex.Message,
                    "اعتبارسنجی",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                // The code box text goes into the log entry so the failing record can be found.
                AppLogger.LogError(ex, "خطای غیرمنتظره در ذخیره‌سازی حساب تفصیل: " + Tbx_InsCode.Text);


                return false;
            }

        }

        /// <summary>
        /// Copies the controls into _floatAccounts and sets the group, audit user, time and
        /// version. For a new record without a valid group it throws before any stamp is set.
        /// </summary>
        private void BuildFromControls()
        {
            // Code is copied untrimmed, unlike the name fields; it is filled only by the selector
            // or the load, since its box is read-only.
            _floatAccounts.Code = Tbx_InsCode.Text;
            _floatAccounts.Name = Tbx_Name.Text.Trim();
            _floatAccounts.NameEnglish = Tbx_NameE.Text.Trim();
            // The null-conditional stores null for a null description instead of throwing.
            _floatAccounts.Description = Tbx_Dsc.Text?.Trim();
            _floatAccounts.IsActive = Chb_IsActive.Checked;

            // An existing record with no selected group keeps its stored FloatAccountTypeId. Only
            // a new record is rejected.
            if (_floatAccountType is not null && _floatAccountType.Id > 0)
                _floatAccounts.FloatAccountTypeId = _floatAccountType.Id;
            else if (_isNew)
                throw new InvalidOperationException("لطفاً گروه حساب را انتخاب کنید.");

            // Local machine time, not database time. The same value serves both insert and update
            // stamps.
            var now = DateTime.Now;
            // A new record gets only insert stamps, so UpdatedBy and UpdateServerDateTime keep
            // whatever the entity already held.
            if (_isNew)
            {
                _floatAccounts.InsertedBy = Session.Current.UserId;
                _floatAccounts.InsertServerDateTime = now;
                // Versions start at 1 and go up by one on every saved edit, e.g. 3 becomes 4.
                _floatAccounts.UpdateVersion = 1;
            }
            else
            {
                _floatAccounts.UpdatedBy = Session.Current.UserId;
                _floatAccounts.UpdateServerDateTime = now;
                _floatAccounts.UpdateVersion = _floatAccounts.UpdateVersion + 1;
            }
        }

        /// <summary>
        /// Lengths are checked on the untrimmed text, so surrounding spaces count toward the 50 and
        /// 200 limits. A name of only spaces is rejected.
        /// </summary>
        private bool BeforeSaveValidation()
        {
            // Checks run in a fixed order and stop at the first failure, so each click shows at
            // most one message.
            if (string.IsNullOrWhiteSpace(Tbx_Name.Text))
            {
                CustomMessageBox.Show("لطفاً نام حساب تفصیل را وارد نمایید.", "اعتبارسنجی", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // Example: 48 letters plus 3 trailing spaces is 51 characters and fails here, even
            // though BuildFromControls would have stored 48.
            if (Tbx_Name.Text.Length > 50)
            {
                CustomMessageBox.Show("نام حساب تفصیل نباید بیشتر از 50 کاراکتر باشد.", "اعتبارسنجی", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // For a new record the code is empty until a group is chosen. In that case this
            // message appears before the group check in Btn_Save_Click.
            if (string.IsNullOrWhiteSpace(Tbx_InsCode.Text))
            {
                CustomMessageBox.Show("لطفاً کد حساب تفصیل را وارد نمایید.", "اعتبارسنجی", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // If Text is null the comparison is false, so the check passes.
            if (Tbx_Dsc.Text?.Length > 200)
            {
                CustomMessageBox.Show("توضیحات حساب تفصیل نباید بیشتر از 200 کاراکتر باشد.", "اعتبارسنجی", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        #region ButtonHandlers

        /// <summary>
        /// Field validation runs before the group check, and both run before any database work, so
        /// a rejected click opens no context.
        /// </summary>
        private void Btn_Save_Click(object sender, EventArgs e) => EventHandlerExtensions.RunSafe(async () =>
            {
                if (!BeforeSaveValidation()) return;
                // A chosen group whose Id is zero passes this check but is still rejected inside
                // BuildFromControls during the save.
                if (_isNew && _floatAccountType is null)
                {
                    CustomMessageBox.Show("لطفاً گروه حساب را انتخاب کنید.", "اعتبارسنجی", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                await ButtonHelper.RunFullLockAsync(Btn_Save, ValidateAndSave);
            }, "ذخیره‌سازی حساب تفصیل");

        private void Btn_Close_Click(object sender, EventArgs e)
        {
            // Cancel lets the opener tell a closed form apart from a saved one.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// The selector runs through the same RunSafe wrapper as Save, under its own label.
        /// </summary>
        private void Btn_Search_Click(object sender, EventArgs e) => EventHandlerExtensions.RunSafe(ShowSelectorFromBtnSearch, "جستجوی حساب تفصیل");

        #endregion

        /// <summary>
        /// Disposes the components container when present, then lets the base form dispose itself
        /// and its controls.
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
        /// Builds and places the controls. Tbx_Id, Tbx_InsCode, Tbx_AccTBCode and the audit boxes
        /// start read-only here. Tbx_AccTBTitel does not, but text typed there is never saved
        /// because only _floatAccountType sets the group. Only Save, Close and Search have click
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            Tbx_Dsc = new TextBox();
            Chb_IsActive = new CheckBox();
            Tbx_IC = new TextBox();
            Lbl_IT = new Label();
            Tbx_IT = new TextBox();
            Tbx_UIC = new TextBox();
            Lbl_UIP = new Label();
            Tbx_UIP = new TextBox();
            Btn_Save = new Button();
            Btn_Close = new Button();
            Lbl_Dsc = new Label();
            Lbl_UC = new Label();
            Lbl_URP = new Label();
            Lbl_IC = new Label();
            Lbl_UIC = new Label();
            Tbx_UC = new TextBox();
            Tbx_URP = new TextBox();
            Tbx_Id = new TextBox();
            Lbl_Id = new Label();
            Tbx_Name = new TextBox();
            Lbl_Name = new Label();
            Tbx_InsCode = new TextBox();
            Lbl_NameE = new Label();
            Tbx_NameE = new TextBox();
            Tbx_AccTBTitel = new TextBox();
            Btn_Search = new Button();
            Tbx_AccTBCode = new TextBox();
            SuspendLayout();
            // 
            // Tbx_Dsc
            // 
            Tbx_Dsc.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            Tbx_Dsc.BackColor = SystemColors.Window;
            Tbx_Dsc.BorderStyle = BorderStyle.None;
            Tbx_Dsc.Font = new Font("Tahoma", 9.5F);
            Tbx_Dsc.ForeColor = Color.FromArgb(26, 46, 53);
            Tbx_Dsc.Location = new Point(123, 139);
            Tbx_Dsc.Multiline = true;
            Tbx_Dsc.Name = "Tbx_Dsc";
            Tbx_Dsc.Size = new Size(397, 62);
            Tbx_Dsc.TabIndex = 5;
            // 
            // Chb_IsActive
            // 
            Chb_IsActive.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            Chb_IsActive.AutoSize = true;
            Chb_IsActive.BackColor = Color.Transparent;
            Chb_IsActive.Font = new Font("Tahoma", 9.5F);
            Chb_IsActive.ForeColor = Color.FromArgb(26, 46, 53);
            Chb_IsActive.Location = new Point(124, 209);
            Chb_IsActive.Name = "Chb_IsActive";
            Chb_IsActive.Size = new Size(55, 20);
            Chb_IsActive.TabIndex = 6;
            Chb_IsActive.Text = "فعال";
            Chb_IsActive.UseVisualStyleBackColor = false;
            // 
            // Tbx_IC
            // 
            Tbx_IC.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            Tbx_IC.BackColor = SystemColors.Control;
            Tbx_IC.BorderStyle = BorderStyle.None;
            Tbx_IC.Font = new Font("Tahoma", 9.5F);
            Tbx_IC.ForeColor = Color.FromArgb(26, 46, 53);
            Tbx_IC.Location = new Point(124, 298);
            Tbx_IC.Margin = new Padding(3, 0, 3, 0);
            Tbx_IC.Name = "Tbx_IC";
            Tbx_IC.ReadOnly = true;
            Tbx_IC.Size = new Size(109, 22);
            Tbx_IC.TabIndex = 24;
            // 
            // Lbl_IT
            // 
            Lbl_IT.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            Lbl_IT.AutoSize = true;
            Lbl_IT.BackColor = Color.Transparent;
            Lbl_IT.Font = new Font("Tahoma", 9.5F);
            Lbl_IT.ForeColor = Color.FromArgb(26, 46, 53);
            Lbl_IT.Location = new Point(346, 301);
            Lbl_IT.Name = "Lbl_IT";
            Lbl_IT.RightToLeft = RightToLeft.No;
            Lbl_IT.Size = new Size(55, 16);
            Lbl_IT.TabIndex = 7;
            Lbl_IT.Text = "ساعت:";
            // 
            // Tbx_IT
            // 
            Tbx_IT.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            Tbx_IT.BackColor = SystemColors.Control;
            Tbx_IT.BorderStyle = BorderStyle.None;
            Tbx_IT.Font = new Font("Tahoma", 9.5F);
            Tbx_IT.ForeColor = Color.FromArgb(26, 46, 53);
            Tbx_IT.Location = new Point(411, 298);
            Tbx_IT.Margin = new Padding(3, 0, 3, 0);
            Tbx_IT.Name = "Tbx_IT";
            Tbx_IT.ReadOnly = true;
            Tbx_IT.Size = new Size(109, 22);
            Tbx_IT.TabIndex = 25;
            // 
            // Tbx_UIC
            // 
            Tbx_UIC.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            Tbx_UIC.BackColor = SystemColors.Control;
            Tbx_UIC.BorderStyle = BorderStyle.None;
            Tbx_UIC.Font = new Font("Tahoma", 9.5F);
            Tbx_UIC.ForeColor = Color.FromArgb(26, 46, 53);
            Tbx_UIC.Location = new Point(124, 327);
            Tbx_UIC.Margin = new Padding(3, 0, 3, 0);
            Tbx_UIC.Name = "Tbx_UIC";
            Tbx_UIC.ReadOnly = true;
            Tbx_UIC.Size = new Size(109, 22);
            Tbx_UIC.TabIndex = 26;
            // 
            // Lbl_UIP
            // 
            Lbl_UIP.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            Lbl_UIP.AutoSize = true;
            Lbl_UIP.BackColor = Color.Transparent;
            Lbl_UIP.Font = new Font("Tahoma", 9.5F);
            Lbl_UIP.ForeColor = Color.FromArgb(26, 46, 53);
            Lbl_UIP.Location = new Point(307, 330);
            Lbl_UIP.Name = "Lbl_UIP";
            Lbl_UIP.RightToLeft = RightToLeft.No;
            Lbl_UIP.Size = new Size(94, 16);
            Lbl_UIP.TabIndex = 3;
            Lbl_UIP.Text = "ساعت ویرایش:";
            // 
            // Tbx_UIP
            // 
            Tbx_UIP.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            Tbx_UIP.BackColor = SystemColors.Control;
            Tbx_UIP.BorderStyle = BorderStyle.None;
            Tbx_UIP.Font = new Font("Tahoma", 9.5F);
            Tbx_UIP.ForeColor = Color.FromArgb(26, 46, 53);
            Tbx_UIP.Location = new Point(411, 327);
            Tbx_UIP.Margin = new Padding(3, 0, 3, 0);
            Tbx_UIP.Name = "Tbx_UIP";
            Tbx_UIP.ReadOnly = true;
            Tbx_UIP.Size = new Size(109, 22);
            Tbx_UIP.TabIndex = 27;
            // 
            // Btn_Save
            // 
            Btn_Save.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            Btn_Save.BackColor = Color.FromArgb(127, 179, 201);
            Btn_Save.FlatAppearance.BorderSize = 0;
            Btn_Save.FlatStyle = FlatStyle.Flat;
            Btn_Save.Font = new Font("Tahoma", 9.5F);
            Btn_Save.ForeColor = Color.FromArgb(26, 46, 53);
            Btn_Save.Location = new Point(354, 367);
            Btn_Save.Name = "Btn_Save";
            Btn_Save.Size = new Size(80, 30);
            Btn_Save.TabIndex = 7;
            Btn_Save.Text = "ذخیره";
            Btn_Save.UseVisualStyleBackColor = false;
            Btn_Save.Click += Btn_Save_Click;
            // 
            // Btn_Close
            // 
            Btn_Close.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            Btn_Close.BackColor = Color.FromArgb(127, 179, 201);
            Btn_Close.FlatAppearance.BorderSize = 0;
            Btn_Close.FlatStyle = FlatStyle.Flat;
            Btn_Close.Font = new Font("Tahoma", 9.5F);
            Btn_Close.ForeColor = Color.FromArgb(26, 46, 53);
            Btn_Close.Location = new Point(440, 367);
            Btn_Close.Name = "Btn_Close";
            Btn_Close.Size = new Size(80, 30);
            Btn_Close.TabIndex = 8;
            Btn_Close.Text = "بستن";
            Btn_Close.UseVisualStyleBackColor = false;
            Btn_Close.Click += Btn_Close_Click;
            // 
            // Lbl_Dsc
            // 
            Lbl_Dsc.AutoSize = true;
            Lbl_Dsc.BackColor = Color.Transparent;
            Lbl_Dsc.Font = new Font("Tahoma", 9.5F);
            Lbl_Dsc.ForeColor = Color.FromArgb(26, 46, 53);
            Lbl_Dsc.Location = new Point(37, 139);
            Lbl_Dsc.Name = "Lbl_Dsc";
            Lbl_Dsc.RightToLeft = RightToLeft.No;
            Lbl_Dsc.Size = new Size(56, 16);
            Lbl_Dsc.TabIndex = 17;
            Lbl_Dsc.Text = "توضیحات:";
            Lbl_Dsc.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Lbl_UC
            // 
            Lbl_UC.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            Lbl_UC.AutoSize = true;
            Lbl_UC.BackColor = Color.Transparent;
            Lbl_UC.Font = new Font("Tahoma", 9.5F);
            Lbl_UC.ForeColor = Color.FromArgb(26, 46, 53);
            Lbl_UC.Location = new Point(37, 240);
            Lbl_UC.Name = "Lbl_UC";
            Lbl_UC.RightToLeft = RightToLeft.No;
            Lbl_UC.Size = new Size(74, 16);
            Lbl_UC.TabIndex = 13;
            Lbl_UC.Text = "ایجاد کننده:";
            Lbl_UC.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Lbl_URP
            // 
            Lbl_URP.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            Lbl_URP.AutoSize = true;
            Lbl_URP.BackColor = Color.Transparent;
            Lbl_URP.Font = new Font("Tahoma", 9.5F);
            Lbl_URP.ForeColor = Color.FromArgb(26, 46, 53);
            Lbl_URP.Location = new Point(37, 270);
            Lbl_URP.Name = "Lbl_URP";
            Lbl_URP.RightToLeft = RightToLeft.No;
            Lbl_URP.Size = new Size(65, 16);
            Lbl_URP.TabIndex = 11;
            Lbl_URP.Text = "آخرین ویرایش:";
            Lbl_URP.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Lbl_IC
            // 
            Lbl_IC.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            Lbl_IC.AutoSize = true;
            Lbl_IC.BackColor = Color.Transparent;
            Lbl_IC.Font = new Font("Tahoma", 9.5F);
            Lbl_IC.ForeColor = Color.FromArgb(26, 46, 53);
            Lbl_IC.Location = new Point(37, 301);
            Lbl_IC.Name = "Lbl_IC";
            Lbl_IC.RightToLeft = RightToLeft.No;
            Lbl_IC.Size = new Size(56, 16);
            Lbl_IC.TabIndex = 9;
            Lbl_IC.Text = "تاریخ ایجاد:";
            Lbl_IC.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Lbl_UIC
            // 
            Lbl_UIC.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            Lbl_UIC.AutoSize = true;
            Lbl_UIC.BackColor = Color.Transparent;
            Lbl_UIC.Font = new Font("Tahoma", 9.5F);
            Lbl_UIC.ForeColor = Color.FromArgb(26, 46, 53);
            Lbl_UIC.Location = new Point(37, 330);
            Lbl_UIC.Name = "Lbl_UIC";
            Lbl_UIC.RightToLeft = RightToLeft.No;
            Lbl_UIC.Size = new Size(65, 16);
            Lbl_UIC.TabIndex = 5;
            Lbl_UIC.Text = "آخرین ویرایش:";
            Lbl_UIC.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Tbx_UC
            // 
            Tbx_UC.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            Tbx_UC.BackColor = SystemColors.Control;
            Tbx_UC.BorderStyle = BorderStyle.None;
            Tbx_UC.Font = new Font("Tahoma", 9.5F);
            Tbx_UC.ForeColor = Color.FromArgb(26, 46, 53);
            Tbx_UC.Location = new Point(124, 237);
            Tbx_UC.Margin = new Padding(3, 0, 3, 0);
            Tbx_UC.Name = "Tbx_UC";
            Tbx_UC.ReadOnly = true;
            Tbx_UC.Size = new Size(396, 22);
            Tbx_UC.TabIndex = 22;
            // 
            // Tbx_URP
            // 
            Tbx_URP.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            Tbx_URP.BackColor = SystemColors.Control;
            Tbx_URP.BorderStyle = BorderStyle.None;
            Tbx_URP.Font = new Font("Tahoma", 9.5F);
            Tbx_URP.ForeColor = Color.FromArgb(26, 46, 53);
            Tbx_URP.Location = new Point(124, 267);
            Tbx_URP.Margin = new Padding(3, 0, 3, 0);
            Tbx_URP.Name = "Tbx_URP";
            Tbx_URP.ReadOnly = true;
            Tbx_URP.Size = new Size(396, 22);
            Tbx_URP.TabIndex = 23;
            // 
            // Tbx_Id
            // 
            Tbx_Id.BackColor = SystemColors.Control;
            Tbx_Id.BorderStyle = BorderStyle.None;
            Tbx_Id.Font = new Font("Tahoma", 9.5F);
            Tbx_Id.ForeColor = Color.FromArgb(26, 46, 53);
            Tbx_Id.Location = new Point(124, 19);
            Tbx_Id.Margin = new Padding(3, 0, 3, 0);
            Tbx_Id.Name = "Tbx_Id";
            Tbx_Id.ReadOnly = true;
            Tbx_Id.Size = new Size(79, 22);
            Tbx_Id.TabIndex = 20;
            // 
            // Lbl_Id
            // 
            Lbl_Id.AutoSize = true;
            Lbl_Id.BackColor = Color.Transparent;
            Lbl_Id.Font = new Font("Tahoma", 9.5F);
            Lbl_Id.ForeColor = Color.FromArgb(26, 46, 53);
            Lbl_Id.Location = new Point(37, 22);
            Lbl_Id.Name = "Lbl_Id";
            Lbl_Id.RightToLeft = RightToLeft.No;
            Lbl_Id.Size = new Size(49, 16);
            Lbl_Id.TabIndex = 21;
            Lbl_Id.Text = "شناسه:";
            Lbl_Id.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Tbx_Name
            // 
            Tbx_Name.BackColor = SystemColors.Window;
            Tbx_Name.BorderStyle = BorderStyle.None;
            Tbx_Name.Font = new Font("Tahoma", 9.5F);
            Tbx_Name.ForeColor = Color.FromArgb(26, 46, 53);
            Tbx_Name.Location = new Point(206, 79);
            Tbx_Name.Margin = new Padding(3, 0, 3, 0);
            Tbx_Name.Name = "Tbx_Name";
            Tbx_Name.Size = new Size(314, 22);
            Tbx_Name.TabIndex = 2;
            // 
            // Lbl_Name
            // 
            Lbl_Name.AutoSize = true;
            Lbl_Name.BackColor = Color.Transparent;
            Lbl_Name.Font = new Font("Tahoma", 9.5F);
            Lbl_Name.ForeColor = Color.FromArgb(26, 46, 53);
            Lbl_Name.Location = new Point(37, 82);
            Lbl_Name.Name = "Lbl_Name";
            Lbl_Name.RightToLeft = RightToLeft.No;
            Lbl_Name.Size = new Size(65, 16);
            Lbl_Name.TabIndex = 29;
            Lbl_Name.Text = "نام حساب:";
            Lbl_Name.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Tbx_InsCode
            // 
            Tbx_InsCode.BackColor = SystemColors.Control;
            Tbx_InsCode.BorderStyle = BorderStyle.None;
            Tbx_InsCode.Font = new Font("Tahoma", 9.5F);
            Tbx_InsCode.ForeColor = Color.FromArgb(26, 46, 53);
            Tbx_InsCode.Location = new Point(124, 79);
            Tbx_InsCode.Margin = new Padding(3, 0, 3, 0);
            Tbx_InsCode.Name = "Tbx_InsCode";
            Tbx_InsCode.ReadOnly = true;
            Tbx_InsCode.Size = new Size(79, 22);
            Tbx_InsCode.TabIndex = 0;
            // 
            // Lbl_NameE
            // 
            Lbl_NameE.AutoSize = true;
            Lbl_NameE.BackColor = Color.Transparent;
            Lbl_NameE.Font = new Font("Tahoma", 9.5F);
            Lbl_NameE.ForeColor = Color.FromArgb(26, 46, 53);
            Lbl_NameE.Location = new Point(37, 112);
            Lbl_NameE.Name = "Lbl_NameE";
            Lbl_NameE.RightToLeft = RightToLeft.No;
            Lbl_NameE.Size = new Size(78, 16);
            Lbl_NameE.TabIndex = 36;
            Lbl_NameE.Text = "نام انگلیسی:";
            Lbl_NameE.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Tbx_NameE
            // 
            Tbx_NameE.BackColor = SystemColors.Window;
            Tbx_NameE.BorderStyle = BorderStyle.None;
            Tbx_NameE.Font = new Font("Tahoma", 9.5F);
            Tbx_NameE.ForeColor = Color.FromArgb(26, 46, 53);
            Tbx_NameE.Location = new Point(124, 109);
            Tbx_NameE.Margin = new Padding(3, 0, 3, 0);
            Tbx_NameE.Name = "Tbx_NameE";
            Tbx_NameE.RightToLeft = RightToLeft.No;
            Tbx_NameE.Size = new Size(396, 22);
            Tbx_NameE.TabIndex = 4;
            // 
            // Tbx_AccTBTitel
            // 
            Tbx_AccTBTitel.BackColor = SystemColors.Window;
            Tbx_AccTBTitel.BorderStyle = BorderStyle.None;
            Tbx_AccTBTitel.Font = new Font("Tahoma", 9.5F);
            Tbx_AccTBTitel.ForeColor = Color.FromArgb(26, 46, 53);
            Tbx_AccTBTitel.Location = new Point(206, 49);
            Tbx_AccTBTitel.Margin = new Padding(3, 0, 3, 0);
            Tbx_AccTBTitel.Name = "Tbx_AccTBTitel";
            Tbx_AccTBTitel.Size = new Size(314, 22);
            Tbx_AccTBTitel.TabIndex = 1;
            // 
            // Btn_Search
            // 
            Btn_Search.BackColor = Color.Transparent;
            Btn_Search.BackgroundImage = Properties.Resources.Wizard24x24;
            Btn_Search.BackgroundImageLayout = ImageLayout.None;
            Btn_Search.FlatAppearance.BorderSize = 0;
            Btn_Search.FlatStyle = FlatStyle.Flat;
            Btn_Search.Font = new Font("Tahoma", 9.5F);
            Btn_Search.ForeColor = Color.FromArgb(26, 46, 53);
            Btn_Search.Location = new Point(4, 48);
            Btn_Search.Name = "Btn_Search";
            Btn_Search.RightToLeft = RightToLeft.No;
            Btn_Search.Size = new Size(112, 25);
            Btn_Search.TabIndex = 0;
            Btn_Search.Text = "گروه حساب:";
            Btn_Search.TextAlign = ContentAlignment.MiddleRight;
            Btn_Search.UseVisualStyleBackColor = false;
            Btn_Search.Click += Btn_Search_Click;
            // 
            // Tbx_AccTBCode
            // 
            Tbx_AccTBCode.BackColor = SystemColors.Control;
            Tbx_AccTBCode.BorderStyle = BorderStyle.None;
            Tbx_AccTBCode.Font = new Font("Tahoma", 9.5F);
            Tbx_AccTBCode.ForeColor = Color.FromArgb(26, 46, 53);
            Tbx_AccTBCode.Location = new Point(124, 49);
            Tbx_AccTBCode.Margin = new Padding(3, 0, 3, 0);
            Tbx_AccTBCode.Name = "Tbx_AccTBCode";
            Tbx_AccTBCode.ReadOnly = true;
            Tbx_AccTBCode.Size = new Size(79, 22);
            Tbx_AccTBCode.TabIndex = 40;
            // 
            // FrmFloatAccount
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            ClientSize = new Size(539, 409);
            Controls.Add(Tbx_AccTBCode);
            Controls.Add(Tbx_AccTBTitel);
            Controls.Add(Btn_Search);
            Controls.Add(Lbl_NameE);
            Controls.Add(Tbx_NameE);
            Controls.Add(Tbx_InsCode);
            Controls.Add(Lbl_Name);
            Controls.Add(Tbx_URP);
            Controls.Add(Tbx_UC);
            Controls.Add(Btn_Close);
            Controls.Add(Btn_Save);
            Controls.Add(Tbx_UIP);
            Controls.Add(Lbl_UIP);
            Controls.Add(Tbx_UIC);
            Controls.Add(Lbl_UIC);
            Controls.Add(Tbx_IT);
            Controls.Add(Lbl_IT);
            Controls.Add(Tbx_IC);
            Controls.Add(Lbl_IC);
            Controls.Add(Lbl_URP);
            Controls.Add(Lbl_UC);
            Controls.Add(Chb_IsActive);
            Controls.Add(Tbx_Dsc);
            Controls.Add(Lbl_Dsc);
            Controls.Add(Tbx_Id);
            Controls.Add(Lbl_Id);
            Controls.Add(Tbx_Name);
            Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmFloatAccount";
            Text = "حساب تفصیل";
            ResumeLayout(false);
            PerformLayout();
        }

    }

}
