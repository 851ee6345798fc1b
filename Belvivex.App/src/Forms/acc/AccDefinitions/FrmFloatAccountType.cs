/*
 * Edits one floating account type record in a WinForms dialog that can create, edit or only show
 * it. The constructor stores the entity and flags and starts LoadFormAsync, which sets button
 * visibility and locks, then copies the entity into the controls. A pick in SelectParentAsync
 * stores the parent in _parentFloatAccountTypes and writes a generated child code to the entity
 * and the code box. SaveAsync validates, copies the controls back through SetAccTypeValues, and
 * adds or updates the entity inside a transaction on a fresh context. Database errors are turned
 * into messages through a rule list.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Logger = Belvivex.App.Utilities.Logger;

namespace Belvivex.App.Forms.Acc.AccDefinitions
{
    /// <summary>
    /// Dialog to create, edit or view one floating account type. The passed entity is edited in
    /// place and written back on save.
    /// </summary>
    public class FrmFloatAccountType : BaseForm
    {
        /// <summary>
        /// Each database step creates its own short-lived context from this factory: parent
        /// selection, code generation, sort index lookup and save.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// The caller's entity. SetAccTypeValues and SelectParentAsync write into it directly, so
        /// the changes stay on it even when the save later rolls back.
        /// </summary>
        private readonly FloatAccountTypes _floatAccountTypes;
        /// <summary>
        /// Stays null until a row is picked in SelectParentAsync. SaveAsync requires it for new
        /// records, and SetAccTypeValues derives ParentId, Level and FullPath from it.
        /// </summary>
        private FloatAccountTypes? _parentFloatAccountTypes;
        /// <summary>
        /// Decides between Add and Update, the permission key, which audit fields are stamped, and
        /// the shown inserter.
        /// </summary>
        private readonly bool _isNew;
        /// <summary>
        /// When true, ApplyReadOnlyState locks every input and the parent picker and hides save.
        /// </summary>
        private readonly bool _isReadOnly = false;

        private System.ComponentModel.IContainer? components = null;
        private TextBox txtDescription;
        private CheckBox chkIsActive;
        private TextBox txtInsertDate;
        private Label lblInsertTime;
        private TextBox txtInsertTime;
        private TextBox txtUpdateDate;
        private Label lblUpdateTime;
        private TextBox txtUpdateTime;
        private Button btnSave;
        private Button btnCancel;
        private Label lblDescription;
        private Label lblInsertedBy;
        private Label lblUpdatedBy;
        private Label lblInsertDate;
        private Label lblUpdateDate;
        private TextBox txtInsertedBy;
        private TextBox txtUpdatedBy;
        private TextBox txtId;
        private Label lblId;
        private TextBox txtName;
        private Label lblName;
        private TextBox txtCode;
        private Label lblNameEnglish;
        private TextBox txtNameEnglish;
        private TextBox txtParentName;
        private Button btnSelectParent;
        private TextBox txtParentCode;

        /// <summary>
        /// Only the entity and factory are required. Both flags default to false, which means an
        /// editable existing record.
        /// </summary>
        public FrmFloatAccountType(FloatAccountTypes floatAccountTypes, IDbContextFactory<DBContext> dbContextFactory, bool isNew = false, bool isReadOnly = false)
        {
            // This must run first, because the title and the load routine touch controls that are
            // created here.
            InitializeComponent();
            _floatAccountTypes = floatAccountTypes;
            _dbContextFactory = dbContextFactory;
            _isReadOnly = isReadOnly;
            _isNew = isNew;
            // A new record gets fixed text. Otherwise the entity's Name is appended to a view or
            // edit prefix, chosen by the read-only flag.
            this.Text = _isNew ? "تعریف نوع حساب شناور جدید"
                       : _isReadOnly ? "مشاهده: " + floatAccountTypes.Name
                       : "ویرایش: " + floatAccountTypes.Name;
            // This is started last, so the fields assigned above are set before the load reads
            // them.
            this.RunWithHiddenLoading(LoadFormAsync, "در حال بارگذاری ...");
        }
        private async Task LoadFormAsync()
        {
            // Permissions run before ApplyReadOnlyState, so read-only mode hides the save button
            // even when the permission check showed it.
            CheckPermissions();
            ApplyReadOnlyState();
            await FillControlsAsync();
        }

        private void CheckPermissions()
        {
            // Uses the add permission for new records and the edit permission otherwise. The
            // result decides only whether save is visible.
            btnSave.Visible = Dtos.Session.PermissionService.Check(_isNew ? Constants.Form_BtnAdd : Constants.Form_BtnEdit);
        }

        private void ApplyReadOnlyState()
        {
            // Audit fields are read-only in every mode. They are filled from the record, never
            // typed.
            txtInsertDate.ReadOnly = true;
            txtInsertTime.ReadOnly = true;
            txtUpdateDate.ReadOnly = true;
            txtUpdateTime.ReadOnly = true;
            txtInsertedBy.ReadOnly = true;
            txtUpdatedBy.ReadOnly = true;
            // In view mode every editable box, the active check and the parent picker are locked,
            // and the save button is hidden regardless of permission.
            if (_isReadOnly)
            {
                txtId.ReadOnly = true;
                txtParentName.ReadOnly = true;
                txtCode.ReadOnly = true;
                txtName.ReadOnly = true;
                txtNameEnglish.ReadOnly = true;
                txtDescription.ReadOnly = true;
                chkIsActive.Enabled = false;
                btnSelectParent.Enabled = false;
                btnSave.Visible = false;
            }
        }

        private async Task FillControlsAsync()
        {
            // Null text fields become empty strings. The parent name and code boxes are not filled
            // here; they get text only from SelectParentAsync.
            txtId.Text = _floatAccountTypes.Id.ToString();
            txtCode.Text = _floatAccountTypes.Code?.ToString() ?? "";
            txtName.Text = _floatAccountTypes.Name ?? "";
            txtNameEnglish.Text = _floatAccountTypes.NameEnglish ?? "";
            txtDescription.Text = _floatAccountTypes.Description ?? "";
            chkIsActive.Checked = _floatAccountTypes.IsActive;
            // A missing timestamp leaves both its date and time boxes empty. A present one shows
            // as a Persian date plus a 24-hour time such as 14:05:09.
            if (_floatAccountTypes.InsertServerDateTime.HasValue)
            {
                txtInsertDate.Text = DateTimeHelper.ToPersianDate(_floatAccountTypes.InsertServerDateTime.Value);
                txtInsertTime.Text = _floatAccountTypes.InsertServerDateTime.Value.ToString("HH:mm:ss");
            }
            if (_floatAccountTypes.UpdateServerDateTime.HasValue)
            {
                txtUpdateDate.Text = DateTimeHelper.ToPersianDate(_floatAccountTypes.UpdateServerDateTime.Value);
                txtUpdateTime.Text = _floatAccountTypes.UpdateServerDateTime.Value.ToString("HH:mm:ss");
            }
            // A new record has no stored inserter yet, so the current session user is shown
            // instead.
            txtInsertedBy.Text = _isNew ? Dtos.Session.Current.UserName : _floatAccountTypes.InsertedByNavigation?.Name ?? "نامشخص";
            // A new record usually has no updater, so the fixed fallback text appears here.
            txtUpdatedBy.Text = _floatAccountTypes.UpdatedByNavigation?.Name ?? "نامشخص";
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Save is run through RunSafe with a caption naming the operation.
            EventHandlerExtensions.RunSafe(SaveAsync, "ذخیره نوع حساب شناور");
        }

        private async Task SaveAsync()
        {
            // Validation runs before the parent check, so a field error is reported first.
            if (!BigInputValidator()) return;
            // New records must have a parent picked. Top-level groups cannot be created from this
            // dialog.
            if (_isNew && _parentFloatAccountTypes == null)
            {
                CustomMessageBox.Show("تعریف نوع حساب شناور اصلی امکان پذیر نمی باشد !", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The lambda returns true only after the commit. Both catch paths roll back and return
            // false.
            await ButtonHelper.RunFullLockAsync(btnSave, async () =>
            {
                // A fresh context per save. The entity is untracked here, so edits go through
                // Update, which attaches it and marks it modified.
                using var dbContext = _dbContextFactory.CreateDbContext();
                await using var transaction = await dbContext.Database.BeginTransactionAsync();
                try
                {
                    // Values are copied inside the try, so a failure in GetNextSortIndex also
                    // rolls back and is reported.
                    SetAccTypeValues();
                    if (_isNew)
                        dbContext.FloatAccountTypes.Add(_floatAccountTypes);
                    else
                        dbContext.FloatAccountTypes.Update(_floatAccountTypes);
                    // Changes are saved and then committed. The dialog closes with OK only after
                    // both succeed.
                    await dbContext.SaveChangesAsync();
                    await transaction.CommitAsync();
                    CustomMessageBox.Show("ذخیره با موفقیت انجام شد.", "موفقیت", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    DialogResult = DialogResult.OK;
                    Close();
                    return true;
                }
                catch (DbUpdateException dbex)
                {
                    // The rollback runs before any message, so the transaction is closed while the
                    // dialog waits for the user.
                    await transaction.RollbackAsync();
                    // Rules are keyed by SQL Server error numbers: 2601 and 2627 for unique index
                    // and unique constraint violations, and 547 for foreign key or check
                    // conflicts.
                    var rules = new[]
                   {
                        DbConstraintRuleBuilder.For(
                              constraintName: "2601",
                              message: "این کد حسابداری قبلاً ثبت شده است.",
                              title: "ثبت نوع حسابداری",
                              focus: txtCode,
                              icon: MessageBoxIcon.Warning),
                        DbConstraintRuleBuilder.For(
                              constraintName: "2627",
                              message: "این نوع حسابداری قبلاً ثبت شده است.",
                              title: "ثبت نوع حسابداری",
                              focus: txtName,
                              icon: MessageBoxIcon.Warning),
                        DbConstraintRuleBuilder.For(
                              constraintName: "547",
                              message: "خطا در ثبت: رکورد مرتبطی وجود دارد.",
                              title: "ثبت نوع حسابداری",
                              focus: null,
                              icon: MessageBoxIcon.Error),
                        DbConstraintRuleBuilder.For(
                              constraintName: "547",
                              message: "خطا در بروزرسانی: این نوع حسابداری در سایر بخش‌های سیستم استفاده شده است.",
                              title: "بروزرسانی نوع حسابداری",
                              focus: null,
                              icon: MessageBoxIcon.Error)
                    };

                    // Context text handed to DbExceptionHelper together with the rules.
                    string fallbackMessage = $"Error [{txtCode.Text}] : [{txtName.Text}] CompanyId : [{Dtos.Session.Current.CompanyId}] ParentId : [{_parentFloatAccountTypes?.Id}] New : [{_isNew}] ID : [{_floatAccountTypes.Id}";
                    // The whole rule list goes to DbExceptionHelper. Two rules share 547, one
                    // worded for insert and one for update, and choosing between them is left to
                    // the helper.
                    DbExceptionHelper.Handle(dbex, rules, null, fallbackMessage);
                    return false;
                }
                catch (Exception ex)
                {
                    // Any other failure is rolled back, shown with its exception message, and
                    // logged with the current code text.
                    await transaction.RollbackAsync();
                    CustomMessageBox.Show($"خطای غیرمنتظره در ذخیره‌سازی: {ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Logger.AppLogger.LogError(ex, "Unexpected error in FrmAccountType while saving account type: " + txtCode.Text);
                    return false;
                }
            });
        }

        /// <summary>
        /// Copies the controls into the entity and derives the hierarchy, sort and audit fields. It
        /// is called only from SaveAsync, inside the transaction's try block.
        /// </summary>
        private void SetAccTypeValues()
        {
            // Code is taken as is. Its box is read-only and filled from the loaded record or from
            // the parent pick.
            _floatAccountTypes.Code = txtCode.Text;
            // Name and English name are trimmed before they are stored. Description is trimmed
            // only when it is not null.
            _floatAccountTypes.Name = txtName.Text.Trim();
            _floatAccountTypes.NameEnglish = txtNameEnglish.Text.Trim();
            _floatAccountTypes.Description = txtDescription.Text?.Trim();
            _floatAccountTypes.IsActive = chkIsActive.Checked;
            // CompanyId is overwritten with the session company on every save, for edits as well
            // as inserts.
            _floatAccountTypes.CompanyId = Dtos.Session.Current.CompanyId;
            // Parent fields change only when a parent was picked in this dialog. An edit without a
            // pick keeps the loaded ParentId, Level and FullPath.
            if (_parentFloatAccountTypes != null && _parentFloatAccountTypes.Id > 0)
            {
                _floatAccountTypes.ParentId = _parentFloatAccountTypes.Id;
                // The selector offers only Level 1 rows, so a picked parent gives Level 2.
                _floatAccountTypes.Level = _parentFloatAccountTypes.Level + 1;
                // FullPath joins the parent path and this name with "-". For example, parent
                // "Assets" and name "Cash" give "Assets-Cash". An empty parent path gives just
                // "Cash".
                _floatAccountTypes.FullPath = String.IsNullOrEmpty(_parentFloatAccountTypes.FullPath)
                               ? _floatAccountTypes.Name
                               : _parentFloatAccountTypes.FullPath + "-" + _floatAccountTypes.Name;
            }
            else if (_isNew)
            {
                // Reached only for a new record whose picked parent has an Id of zero or less,
                // because SaveAsync stops a new record that has no parent before this point.
                _floatAccountTypes.ParentId = null;
                _floatAccountTypes.Level = 1;
                _floatAccountTypes.FullPath = _floatAccountTypes.Name;
            }
            // Only a zero SortIndex is replaced, so edits keep their position. This must run after
            // ParentId is set, because the next index is counted among siblings under that
            // ParentId.
            if (_floatAccountTypes.SortIndex == 0)
            {
                _floatAccountTypes.SortIndex = GetNextSortIndex();
            }
            // One timestamp is used for all audit fields of this save.
            var now = DateTime.Now;
            // New rows stamp the inserter and insert time. Edits stamp the updater and update time
            // and raise the version, for example from 3 to 4.
            if (_isNew)
            {
                _floatAccountTypes.InsertedBy = Dtos.Session.Current.UserId;
                _floatAccountTypes.InsertServerDateTime = now;
                // New rows start at version 1 with a new UniqueId. Edits increment the version
                // instead.
                _floatAccountTypes.UpdateVersion = 1;
                _floatAccountTypes.UniqueId = Guid.NewGuid();
            }
            else
            {
                _floatAccountTypes.UpdatedBy = Dtos.Session.Current.UserId;
                _floatAccountTypes.UpdateServerDateTime = now;
                _floatAccountTypes.UpdateVersion++;
            }
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, which shows one warning: name
        /// empty, name too long, code empty, description too long. The code box is read-only, so on
        /// a new record without a loaded code it is filled only by a parent pick. Such a record
        /// fails the code check before SaveAsync reaches its parent check.
        /// </summary>
        private bool BigInputValidator()
        {
            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                CustomMessageBox.Show("لطفاً نام فارسی نوع حساب را وارد نمایید.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // The limit is checked on untrimmed text, so leading and trailing spaces count toward
            // the 50 characters.
            if (txtName.Text.Length > 50)
            {
                CustomMessageBox.Show("نام نوع حساب حداکثر باید تا 50 کاراکتر باشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (string.IsNullOrWhiteSpace(txtCode.Text))
            {
                CustomMessageBox.Show("لطفاً کد حسابداری نوع حساب را وارد نمایید.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // A null description passes, because the comparison with a null length is false.
            if (txtDescription.Text?.Length > 200)
            {
                CustomMessageBox.Show("توضیحات حداکثر باید تا 200 کاراکتر باشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Suggests the next child code: the parent code followed by the largest numeric suffix
        /// among its children plus one. For parent "3" with children "31", "32" and "310", the
        /// suffixes are 1, 2 and 10, so the result is "311". With no children the result is "31".
        /// Throws when the parent is missing or has no code.
        /// </summary>
        public async Task<string> GenerateFloatAccountRootCodeAsync(long parentId)
        {
            using var db = _dbContextFactory.CreateDbContext();
            var parent = await db.FloatAccountTypes.AsNoTracking()
                .FirstOrDefaultAsync(x => x.Id == parentId);

            // The parent is required to have a code, because every child code is built on it as a
            // prefix.
            if (parent == null || string.IsNullOrEmpty(parent.Code))
                throw new InvalidOperationException("والد برای تولید سرگروه یافت نشد.");

            string rootCode = parent.Code;

            // Only direct children with a non-null code are read. Deeper descendants do not affect
            // the suffix.
            var subCategories = await db.FloatAccountTypes.AsNoTracking()
                .Where(x => x.ParentId == parentId && x.Code != null)
                .Select(x => x.Code!)
                .ToListAsync();

            int maxSuffix = 0;
            foreach (var code in subCategories)
            {
                // Codes that do not start with the parent code are skipped. For parent "3", a
                // child "41" is ignored.
                if (!string.IsNullOrEmpty(code) && code.StartsWith(rootCode))
                {
                    // A child code equal to the parent code leaves an empty suffix, which fails to
                    // parse and is ignored.
                    string suffixPart = code.Substring(rootCode.Length);
                    // Suffixes that are not numeric, or too large for int, fail to parse and are
                    // ignored.
                    if (int.TryParse(suffixPart, out int currentNum))
                    {
                        if (currentNum > maxSuffix)
                            maxSuffix = currentNum;
                    }
                }
            }

            // maxSuffix starts at 0, so negative suffixes never win. When no child qualifies, the
            // suffix is 1.
            int nextSuffix = maxSuffix + 1;
            return $"{rootCode}{nextSuffix}";
        }

        /// <summary>
        /// Returns the largest SortIndex among rows sharing this ParentId, plus one. Siblings at 1,
        /// 2 and 5 give 6. With no siblings, Max returns null, so the result is 1. Reads through
        /// its own context, outside the save transaction.
        /// </summary>
        private long GetNextSortIndex()
        {
            // The query runs synchronously, on a separate context from the save.
            using var db = _dbContextFactory.CreateDbContext();
            var maxSortIndex = db.FloatAccountTypes
                .Where(x => x.ParentId == _floatAccountTypes.ParentId)
                .Max(x => (long?)x.SortIndex);
            return maxSortIndex.GetValueOrDefault() + 1;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes with Cancel and writes nothing. Any code already set by a parent pick stays
            // on the entity.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnSelectParent_Click(object sender, EventArgs e)
        {
            // The parent pick runs through RunSafe, so an exception from it is handled there after
            // the finally below runs.
            EventHandlerExtensions.RunSafe(SelectParentAsync, "در حال پیشنهاد کد حسابداری گروه");
        }

        private async Task SelectParentAsync()
        {
            // Disabled while the selector and the code lookup run, so a second click cannot start
            // another pick. The finally re-enables it even when the lookup throws.
            btnSelectParent.Enabled = false;
            try
            {
                // The context stays open until the end of the try block. The query below runs only
                // when the selector enumerates it.
                await using var db = await _dbContextFactory.CreateDbContextAsync();
                // Only Level 1 rows ordered by Code are offered, with their own parent loaded.
                var query = db.FloatAccountTypes.AsNoTracking().Include(b => b.Parent)
                .Where(b => b.Level == 1)
                .OrderBy(b => b.Code);
                // Rows are shown by Name and Code. A null result leaves the parent, the code and
                // both boxes unchanged.
                FloatAccountTypes? selectedFloatTep = await SelectorService.ShowSelectorAsync(query, "انتخاب گروه مالی", x => x.Name, x => x.Code, null, false, null, new Size(200, 400));
                if (selectedFloatTep != null)
                {
                    _parentFloatAccountTypes = selectedFloatTep;
                    txtParentName.Text = selectedFloatTep.Name ?? "";
                    txtParentCode.Text = selectedFloatTep.Code?.ToString() ?? "";
                    // The parent is stored before the code is generated. The generated code
                    // replaces any code already on the entity.
                    string newCode = await GenerateFloatAccountRootCodeAsync(selectedFloatTep.Id);
                    // The code goes to both the entity and the box, because SetAccTypeValues later
                    // copies the box text back into Code.
                    _floatAccountTypes.Code = newCode;
                    txtCode.Text = newCode;
                }
            }
            finally
            {
                // Re-enabled unconditionally, even when the dialog is in view mode, where
                // ApplyReadOnlyState had disabled it.
                btnSelectParent.Enabled = true;
            }
        }

        /// <summary>
        /// Disposes the components container only when disposing and it exists, then defers to the
        /// base form.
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
        /// Builds and places all controls. It wires the Click handlers of the save, cancel and
        /// parent buttons, which are the only links from the buttons to their methods. The audit
        /// and code boxes are already read-only here. The parent name box is left typeable, but
        /// save reads the parent only from a selector pick.
        /// </summary>
        private void InitializeComponent()
        {
            txtDescription = new TextBox();
            chkIsActive = new CheckBox();
            txtInsertDate = new TextBox();
            lblInsertTime = new Label();
            txtInsertTime = new TextBox();
            txtUpdateDate = new TextBox();
            lblUpdateTime = new Label();
            txtUpdateTime = new TextBox();
            btnSave = new Button();
            btnCancel = new Button();
            lblDescription = new Label();
            lblInsertedBy = new Label();
            lblUpdatedBy = new Label();
            lblInsertDate = new Label();
            lblUpdateDate = new Label();
            txtInsertedBy = new TextBox();
            txtUpdatedBy = new TextBox();
            txtId = new TextBox();
            lblId = new Label();
            txtName = new TextBox();
            lblName = new Label();
            txtCode = new TextBox();
            lblNameEnglish = new Label();
            txtNameEnglish = new TextBox();
            txtParentName = new TextBox();
            btnSelectParent = new Button();
            txtParentCode = new TextBox();
            SuspendLayout();
            // 
            // txtDescription
            // 
            txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            txtDescription.BackColor = SystemColors.Window;
            txtDescription.BorderStyle = BorderStyle.None;
            txtDescription.Font = new Font("Tahoma", 9.5F);
            txtDescription.ForeColor = Color.FromArgb(26, 46, 53);
            txtDescription.Location = new Point(123, 139);
            txtDescription.Multiline = true;
            txtDescription.Name = "txtDescription";
            txtDescription.Size = new Size(397, 62);
            txtDescription.TabIndex = 5;
            // 
            // chkIsActive
            // 
            chkIsActive.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            chkIsActive.AutoSize = true;
            chkIsActive.BackColor = Color.Transparent;
            chkIsActive.Font = new Font("Tahoma", 9.5F);
            chkIsActive.ForeColor = Color.FromArgb(26, 46, 53);
            chkIsActive.Location = new Point(124, 209);
            chkIsActive.Name = "chkIsActive";
            chkIsActive.Size = new Size(55, 20);
            chkIsActive.TabIndex = 6;
            chkIsActive.Text = "فعال";
            chkIsActive.UseVisualStyleBackColor = false;
            // 
            // txtInsertDate
            // 
            txtInsertDate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            txtInsertDate.BackColor = SystemColors.Control;
            txtInsertDate.BorderStyle = BorderStyle.None;
            txtInsertDate.Font = new Font("Tahoma", 9.5F);
            txtInsertDate.ForeColor = Color.FromArgb(26, 46, 53);
            txtInsertDate.Location = new Point(124, 298);
            txtInsertDate.Margin = new Padding(3, 0, 3, 0);
            txtInsertDate.Name = "txtInsertDate";
            txtInsertDate.ReadOnly = true;
            txtInsertDate.Size = new Size(109, 22);
            txtInsertDate.TabIndex = 24;
            // 
            // lblInsertTime
            // 
            lblInsertTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblInsertTime.AutoSize = true;
            lblInsertTime.BackColor = Color.Transparent;
            lblInsertTime.Font = new Font("Tahoma", 9.5F);
            lblInsertTime.ForeColor = Color.FromArgb(26, 46, 53);
            lblInsertTime.Location = new Point(346, 301);
            lblInsertTime.Name = "lblInsertTime";
            lblInsertTime.RightToLeft = RightToLeft.No;
            lblInsertTime.Size = new Size(55, 16);
            lblInsertTime.TabIndex = 7;
            lblInsertTime.Text = "ساعت ثبت";
            // 
            // txtInsertTime
            // 
            txtInsertTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            txtInsertTime.BackColor = SystemColors.Control;
            txtInsertTime.BorderStyle = BorderStyle.None;
            txtInsertTime.Font = new Font("Tahoma", 9.5F);
            txtInsertTime.ForeColor = Color.FromArgb(26, 46, 53);
            txtInsertTime.Location = new Point(411, 298);
            txtInsertTime.Margin = new Padding(3, 0, 3, 0);
            txtInsertTime.Name = "txtInsertTime";
            txtInsertTime.ReadOnly = true;
            txtInsertTime.Size = new Size(109, 22);
            txtInsertTime.TabIndex = 25;
            // 
            // txtUpdateDate
            // 
            txtUpdateDate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            txtUpdateDate.BackColor = SystemColors.Control;
            txtUpdateDate.BorderStyle = BorderStyle.None;
            txtUpdateDate.Font = new Font("Tahoma", 9.5F);
            txtUpdateDate.ForeColor = Color.FromArgb(26, 46, 53);
            txtUpdateDate.Location = new Point(124, 327);
            txtUpdateDate.Margin = new Padding(3, 0, 3, 0);
            txtUpdateDate.Name = "txtUpdateDate";
            txtUpdateDate.ReadOnly = true;
            txtUpdateDate.Size = new Size(109, 22);
            txtUpdateDate.TabIndex = 26;
            // 
            // lblUpdateTime
            // 
            lblUpdateTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblUpdateTime.AutoSize = true;
            lblUpdateTime.BackColor = Color.Transparent;
            lblUpdateTime.Font = new Font("Tahoma", 9.5F);
            lblUpdateTime.ForeColor = Color.FromArgb(26, 46, 53);
            lblUpdateTime.Location = new Point(307, 330);
            lblUpdateTime.Name = "lblUpdateTime";
            lblUpdateTime.RightToLeft = RightToLeft.No;
            lblUpdateTime.Size = new Size(94, 16);
            lblUpdateTime.TabIndex = 3;
            lblUpdateTime.Text = "ساعت ویرایش";
            // 
            // txtUpdateTime
            // 
            txtUpdateTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            txtUpdateTime.BackColor = SystemColors.Control;
            txtUpdateTime.BorderStyle = BorderStyle.None;
            txtUpdateTime.Font = new Font("Tahoma", 9.5F);
            txtUpdateTime.ForeColor = Color.FromArgb(26, 46, 53);
            txtUpdateTime.Location = new Point(411, 327);
            txtUpdateTime.Margin = new Padding(3, 0, 3, 0);
            txtUpdateTime.Name = "txtUpdateTime";
            txtUpdateTime.ReadOnly = true;
            txtUpdateTime.Size = new Size(109, 22);
            txtUpdateTime.TabIndex = 27;
            // 
            // btnSave
            // 
            btnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnSave.BackColor = Color.FromArgb(127, 179, 201);
            btnSave.FlatAppearance.BorderSize = 0;
            btnSave.FlatStyle = FlatStyle.Flat;
            btnSave.Font = new Font("Tahoma", 9.5F);
            btnSave.ForeColor = Color.FromArgb(26, 46, 53);
            btnSave.Location = new Point(354, 367);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(80, 30);
            btnSave.TabIndex = 7;
            btnSave.Text = "ذخیره";
            btnSave.UseVisualStyleBackColor = false;
            btnSave.Click += btnSave_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnCancel.BackColor = Color.FromArgb(127, 179, 201);
            btnCancel.FlatAppearance.BorderSize = 0;
            btnCancel.FlatStyle = FlatStyle.Flat;
            btnCancel.Font = new Font("Tahoma", 9.5F);
            btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
            btnCancel.Location = new Point(440, 367);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(80, 30);
            btnCancel.TabIndex = 8;
            btnCancel.Text = "انصراف";
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += btnCancel_Click;
            // 
            // lblDescription
            // 
            lblDescription.AutoSize = true;
            lblDescription.BackColor = Color.Transparent;
            lblDescription.Font = new Font("Tahoma", 9.5F);
            lblDescription.ForeColor = Color.FromArgb(26, 46, 53);
            lblDescription.Location = new Point(37, 139);
            lblDescription.Name = "lblDescription";
            lblDescription.RightToLeft = RightToLeft.No;
            lblDescription.Size = new Size(56, 16);
            lblDescription.TabIndex = 17;
            lblDescription.Text = "توضیحات";
            lblDescription.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblInsertedBy
            // 
            lblInsertedBy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblInsertedBy.AutoSize = true;
            lblInsertedBy.BackColor = Color.Transparent;
            lblInsertedBy.Font = new Font("Tahoma", 9.5F);
            lblInsertedBy.ForeColor = Color.FromArgb(26, 46, 53);
            lblInsertedBy.Location = new Point(37, 240);
            lblInsertedBy.Name = "lblInsertedBy";
            lblInsertedBy.RightToLeft = RightToLeft.No;
            lblInsertedBy.Size = new Size(74, 16);
            lblInsertedBy.TabIndex = 13;
            lblInsertedBy.Text = "ثبت کننده";
            lblInsertedBy.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblUpdatedBy
            // 
            lblUpdatedBy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblUpdatedBy.AutoSize = true;
            lblUpdatedBy.BackColor = Color.Transparent;
            lblUpdatedBy.Font = new Font("Tahoma", 9.5F);
            lblUpdatedBy.ForeColor = Color.FromArgb(26, 46, 53);
            lblUpdatedBy.Location = new Point(37, 270);
            lblUpdatedBy.Name = "lblUpdatedBy";
            lblUpdatedBy.RightToLeft = RightToLeft.No;
            lblUpdatedBy.Size = new Size(65, 16);
            lblUpdatedBy.TabIndex = 11;
            lblUpdatedBy.Text = "آخرین ویرایش";
            lblUpdatedBy.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblInsertDate
            // 
            lblInsertDate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblInsertDate.AutoSize = true;
            lblInsertDate.BackColor = Color.Transparent;
            lblInsertDate.Font = new Font("Tahoma", 9.5F);
            lblInsertDate.ForeColor = Color.FromArgb(26, 46, 53);
            lblInsertDate.Location = new Point(37, 301);
            lblInsertDate.Name = "lblInsertDate";
            lblInsertDate.RightToLeft = RightToLeft.No;
            lblInsertDate.Size = new Size(56, 16);
            lblInsertDate.TabIndex = 9;
            lblInsertDate.Text = "تاریخ ثبت";
            lblInsertDate.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblUpdateDate
            // 
            lblUpdateDate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblUpdateDate.AutoSize = true;
            lblUpdateDate.BackColor = Color.Transparent;
            lblUpdateDate.Font = new Font("Tahoma", 9.5F);
            lblUpdateDate.ForeColor = Color.FromArgb(26, 46, 53);
            lblUpdateDate.Location = new Point(37, 330);
            lblUpdateDate.Name = "lblUpdateDate";
            lblUpdateDate.RightToLeft = RightToLeft.No;
            lblUpdateDate.Size = new Size(65, 16);
            lblUpdateDate.TabIndex = 5;
            lblUpdateDate.Text = "آخرین ویرایش";
            lblUpdateDate.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtInsertedBy
            // 
            txtInsertedBy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            txtInsertedBy.BackColor = SystemColors.Control;
            txtInsertedBy.BorderStyle = BorderStyle.None;
            txtInsertedBy.Font = new Font("Tahoma", 9.5F);
            txtInsertedBy.ForeColor = Color.FromArgb(26, 46, 53);
            txtInsertedBy.Location = new Point(124, 237);
            txtInsertedBy.Margin = new Padding(3, 0, 3, 0);
            txtInsertedBy.Name = "txtInsertedBy";
            txtInsertedBy.ReadOnly = true;
            txtInsertedBy.Size = new Size(396, 22);
            txtInsertedBy.TabIndex = 22;
            // 
            // txtUpdatedBy
            // 
            txtUpdatedBy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            txtUpdatedBy.BackColor = SystemColors.Control;
            txtUpdatedBy.BorderStyle = BorderStyle.None;
            txtUpdatedBy.Font = new Font("Tahoma", 9.5F);
            txtUpdatedBy.ForeColor = Color.FromArgb(26, 46, 53);
            txtUpdatedBy.Location = new Point(124, 267);
            txtUpdatedBy.Margin = new Padding(3, 0, 3, 0);
            txtUpdatedBy.Name = "txtUpdatedBy";
            txtUpdatedBy.ReadOnly = true;
            txtUpdatedBy.Size = new Size(396, 22);
            txtUpdatedBy.TabIndex = 23;
            // 
            // txtId
            // 
            txtId.BackColor = SystemColors.Control;
            txtId.BorderStyle = BorderStyle.None;
            txtId.Font = new Font("Tahoma", 9.5F);
            txtId.ForeColor = Color.FromArgb(26, 46, 53);
            txtId.Location = new Point(124, 19);
            txtId.Margin = new Padding(3, 0, 3, 0);
            txtId.Name = "txtId";
            txtId.ReadOnly = true;
            txtId.Size = new Size(79, 22);
            txtId.TabIndex = 20;
            // 
            // lblId
            // 
            lblId.AutoSize = true;
            lblId.BackColor = Color.Transparent;
            lblId.Font = new Font("Tahoma", 9.5F);
            lblId.ForeColor = Color.FromArgb(26, 46, 53);
            lblId.Location = new Point(37, 22);
            lblId.Name = "lblId";
            lblId.RightToLeft = RightToLeft.No;
            lblId.Size = new Size(49, 16);
            lblId.TabIndex = 21;
            lblId.Text = "شناسه";
            lblId.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            txtName.BackColor = SystemColors.Window;
            txtName.BorderStyle = BorderStyle.None;
            txtName.Font = new Font("Tahoma", 9.5F);
            txtName.ForeColor = Color.FromArgb(26, 46, 53);
            txtName.Location = new Point(206, 79);
            txtName.Margin = new Padding(3, 0, 3, 0);
            txtName.Name = "txtName";
            txtName.Size = new Size(314, 22);
            txtName.TabIndex = 2;
            // 
            // lblName
            // 
            lblName.AutoSize = true;
            lblName.BackColor = Color.Transparent;
            lblName.Font = new Font("Tahoma", 9.5F);
            lblName.ForeColor = Color.FromArgb(26, 46, 53);
            lblName.Location = new Point(37, 82);
            lblName.Name = "lblName";
            lblName.RightToLeft = RightToLeft.No;
            lblName.Size = new Size(65, 16);
            lblName.TabIndex = 29;
            lblName.Text = "نام نوع حساب";
            lblName.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtCode
            // 
            txtCode.BackColor = SystemColors.Control;
            txtCode.BorderStyle = BorderStyle.None;
            txtCode.Font = new Font("Tahoma", 9.5F);
            txtCode.ForeColor = Color.FromArgb(26, 46, 53);
            txtCode.Location = new Point(124, 79);
            txtCode.Margin = new Padding(3, 0, 3, 0);
            txtCode.Name = "txtCode";
            txtCode.ReadOnly = true;
            txtCode.Size = new Size(79, 22);
            txtCode.TabIndex = 0;
            // 
            // lblNameEnglish
            // 
            lblNameEnglish.AutoSize = true;
            lblNameEnglish.BackColor = Color.Transparent;
            lblNameEnglish.Font = new Font("Tahoma", 9.5F);
            lblNameEnglish.ForeColor = Color.FromArgb(26, 46, 53);
            lblNameEnglish.Location = new Point(37, 112);
            lblNameEnglish.Name = "lblNameEnglish";
            lblNameEnglish.RightToLeft = RightToLeft.No;
            lblNameEnglish.Size = new Size(78, 16);
            lblNameEnglish.TabIndex = 36;
            lblNameEnglish.Text = "نام انگلیسی";
            lblNameEnglish.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtNameEnglish
            // 
            txtNameEnglish.BackColor = SystemColors.Window;
            txtNameEnglish.BorderStyle = BorderStyle.None;
            txtNameEnglish.Font = new Font("Tahoma", 9.5F);
            txtNameEnglish.ForeColor = Color.FromArgb(26, 46, 53);
            txtNameEnglish.Location = new Point(124, 109);
            txtNameEnglish.Margin = new Padding(3, 0, 3, 0);
            txtNameEnglish.Name = "txtNameEnglish";
            txtNameEnglish.RightToLeft = RightToLeft.No;
            txtNameEnglish.Size = new Size(396, 22);
            txtNameEnglish.TabIndex = 4;
            // 
            // txtParentName
            // 
            txtParentName.BackColor = SystemColors.Window;
            txtParentName.BorderStyle = BorderStyle.None;
            txtParentName.Font = new Font("Tahoma", 9.5F);
            txtParentName.ForeColor = Color.FromArgb(26, 46, 53);
            txtParentName.Location = new Point(206, 49);
            txtParentName.Margin = new Padding(3, 0, 3, 0);
            txtParentName.Name = "txtParentName";
            txtParentName.Size = new Size(314, 22);
            txtParentName.TabIndex = 1;
            // 
            // btnSelectParent
            // 
            btnSelectParent.BackColor = Color.Transparent;
            btnSelectParent.BackgroundImage = Properties.Resources.Wizard24x24;
            btnSelectParent.BackgroundImageLayout = ImageLayout.None;
            btnSelectParent.FlatAppearance.BorderSize = 0;
            btnSelectParent.FlatStyle = FlatStyle.Flat;
            btnSelectParent.Font = new Font("Tahoma", 9.5F);
            btnSelectParent.ForeColor = Color.FromArgb(26, 46, 53);
            btnSelectParent.Location = new Point(4, 48);
            btnSelectParent.Name = "btnSelectParent";
            btnSelectParent.RightToLeft = RightToLeft.No;
            btnSelectParent.Size = new Size(112, 25);
            btnSelectParent.TabIndex = 0;
            btnSelectParent.Text = "گروه والد";
            btnSelectParent.TextAlign = ContentAlignment.MiddleRight;
            btnSelectParent.UseVisualStyleBackColor = false;
            btnSelectParent.Click += btnSelectParent_Click;
            // 
            // txtParentCode
            // 
            txtParentCode.BackColor = SystemColors.Control;
            txtParentCode.BorderStyle = BorderStyle.None;
            txtParentCode.Font = new Font("Tahoma", 9.5F);
            txtParentCode.ForeColor = Color.FromArgb(26, 46, 53);
            txtParentCode.Location = new Point(124, 49);
            txtParentCode.Margin = new Padding(3, 0, 3, 0);
            txtParentCode.Name = "txtParentCode";
            txtParentCode.ReadOnly = true;
            txtParentCode.Size = new Size(79, 22);
            txtParentCode.TabIndex = 40;
            // 
            // FrmFloatAccountType
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            ClientSize = new Size(539, 409);
            Controls.Add(txtParentCode);
            Controls.Add(txtParentName);
            Controls.Add(btnSelectParent);
            Controls.Add(lblNameEnglish);
            Controls.Add(txtNameEnglish);
            Controls.Add(txtCode);
            Controls.Add(lblName);
            Controls.Add(txtUpdatedBy);
            Controls.Add(txtInsertedBy);
            Controls.Add(btnCancel);
            Controls.Add(btnSave);
            Controls.Add(txtUpdateTime);
            Controls.Add(lblUpdateTime);
            Controls.Add(txtUpdateDate);
            Controls.Add(lblUpdateDate);
            Controls.Add(txtInsertTime);
            Controls.Add(lblInsertTime);
            Controls.Add(txtInsertDate);
            Controls.Add(lblInsertDate);
            Controls.Add(lblUpdatedBy);
            Controls.Add(lblInsertedBy);
            Controls.Add(chkIsActive);
            Controls.Add(txtDescription);
            Controls.Add(lblDescription);
            Controls.Add(txtId);
            Controls.Add(lblId);
            Controls.Add(txtName);
            Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmFloatAccountType";
            Text = "نوع حساب شناور";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
