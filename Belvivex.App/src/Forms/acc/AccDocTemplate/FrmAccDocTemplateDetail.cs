/*
 * Edits one row of an accounting voucher template in a Windows Forms dialog. The constructor binds
 * to the caller's row or to a new blank one, then starts LoadAsync. LoadAsync copies the row's ids
 * into private fields, sets whether the save button is visible, and fills the read-only text boxes
 * from the database. Each of the four selector buttons opens a picker and updates one id field and
 * its text box. Picking a ledger account also looks up its level 1 and level 2 ancestors for
 * display. Only BtnSave_Click copies the fields back into TemplateDetail, after checking that a
 * ledger account is set, and then closes with OK for the caller to store.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.acc.AccountigSelector;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Properties;
using Belvivex.App.Services;
using Belvivex.App.Services.acc;
using Belvivex.App.Services.sec;
using Belvivex.App.Services.stk;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using FloatAccountRootType = Belvivex.Core.Constants.AppEnums.FloatAccountRootType;

namespace Belvivex.App.Forms.Acc.AccDocTemplate
{
    /// <summary>
    /// Dialog for one voucher-template row. On OK the chosen ids and description are written into
    /// TemplateDetail and the caller persists it; nothing is saved to the database here.
    /// </summary>
    public class FrmAccDocTemplateDetail : BaseForm
    {
        /// <summary>
        /// Supplies a new DBContext for each lookup or selector, so the form holds no context
        /// between calls.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// Null when the dialog adds a new row; whether it is set also chooses the edit title and
        /// the edit permission.
        /// </summary>
        private readonly AccDocTemplateDetails _existingDetail;
        /// <summary>
        /// Used only when a new row is created; when editing, these mirror the row's own values.
        /// </summary>
        private readonly long _templateId;
        private readonly long _sortIndex;

        /// <summary>
        /// Working copies of the chosen ids, changed by the selectors and written into
        /// TemplateDetail only on save. The ledger id uses 0 for none, and the other three use
        /// null.
        /// </summary>
        private long _chartOfAccountId;
        private long? _floatAccountId;
        private long? _departmentAccountId;
        private long? _projectAccountId;

        /// <summary>
        /// The caller reads this after the dialog closes with OK. On cancel it is either the
        /// caller's untouched row or an unsaved blank one.
        /// </summary>
        public AccDocTemplateDetails TemplateDetail { get; private set; }

        /// <summary>
        /// InitializeComponent never fills this container, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Button btnCancel;
        private Button btnSave;
        private Label lblDescription;
        private TextBox txtDescription;
        private TextBox txtChartOfAccount;
        private Button btnSelectChartOfAccount;
        private TextBox txtTotalAccount;
        private TextBox txtGroupAccount;
        private Button btnSelectFloatAccount;
        private TextBox txtFloatAccount;
        private Button btnSelectDepartment;
        private TextBox txtDepartment;
        private Button btnSelectProject;
        private TextBox txtProject;
        private GroupBox grpChartOfAccount;
        //=========== Constructor ===========//
        public FrmAccDocTemplateDetail(
            IDbContextFactory<DBContext> dbContextFactory,
            AccDocTemplateDetails? existingDetail = null,
            long templateId = 0,
            long sortIndex = 0)

        {
            // The controls must exist before the field setup and the load below touch them.
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            _existingDetail = existingDetail;
            // When editing, TemplateDetail is the caller's own instance, so a confirmed save
            // changes that object in place; cancelling leaves it untouched.
            TemplateDetail = existingDetail ?? new AccDocTemplateDetails();
            // An existing row's TemplateId and SortIndex take precedence over the constructor
            // arguments, which only matter for a new row.
            _templateId = existingDetail?.TemplateId ?? templateId;
            _sortIndex = existingDetail?.SortIndex ?? sortIndex;
            // The load starts last, after every field it reads has been set.
            this.RunWithHiddenLoading(() => LoadAsync());
        }

        //===========  Async Methods  ===========//

        // Async Load 
        private async Task LoadAsync()
        {
            if (_existingDetail == null)
            {
                // Id 0 marks the row as new for whoever persists it.
                TemplateDetail.Id = 0;
                // For a new row, TemplateId and SortIndex come from the constructor arguments,
                // which place the row in the caller's template.
                TemplateDetail.TemplateId = _templateId;
                TemplateDetail.SortIndex = _sortIndex;
                Text = "معرفی ردیف سند حسابداری";
            }
            else
            {
                Text = "ویرایش ردیف سند حسابداری";
                // The working ids start from the stored row, so pressing OK without changes writes
                // the same ids back.
                _chartOfAccountId = _existingDetail.ChartOfAccountId;
                _departmentAccountId = _existingDetail.DepartmentAccountId;
                _projectAccountId = _existingDetail.ProjectAccountId;
                _floatAccountId = _existingDetail.FloatAccountId;
                // A null description is shown as empty, so saving an unchanged row stores ""
                // rather than null.
                txtDescription.Text = _existingDetail.Description ?? "";
            }
            // Permissions are applied before the lookups, so the save button's state does not
            // depend on the database calls succeeding.
            ApplyPermissions();
            // Runs after the ids above are set. For a new row every id is unset, so no lookup
            // query runs.
            await LoadSelectedAccountsAsync();          
        }

        // Async Load 
        private async Task LoadSelectedAccountsAsync()
        {
            try
            {
                // One context serves all four lookups in this method and is disposed when the
                // method ends.
                await using var context = await _dbContextFactory.CreateDbContextAsync();

                // The level 2 ancestor is shown as the group and the level 1 ancestor as the total.
                // Fields with no such ancestor keep their designer text.
                if (_chartOfAccountId > 0)
                {
                    var account = await context.ChartOfAccounts
                        .Include(fa => fa.Parent)
                            .ThenInclude(fa => fa.Parent)
                        .FirstOrDefaultAsync(fa => fa.Id == _chartOfAccountId);
                    // A ledger id with no matching row leaves all three account boxes showing
                    // their designer text.
                    if (account != null)
                    {
                        txtChartOfAccount.Text = $"{account.Code} - {account.Name}";
                        // Example: for a level 4 account, the walk goes from level 4 to level 3 to
                        // level 2 and returns the level 2 row; for a level 2 account, the account
                        // itself is returned.
                        var groupAccount = await GetParentAtLevelAsync(account, 2);
                        if (groupAccount != null)
                        {
                            txtGroupAccount.Text = $"{groupAccount.Code} - {groupAccount.Name}";
                        }
                        // This lookup starts again from the account and walks the same chain as
                        // the level 2 lookup, one step further.
                        var totalAccount = await GetParentAtLevelAsync(account, 1);
                        if (totalAccount != null)
                        {
                            txtTotalAccount.Text = $"{totalAccount.Code} - {totalAccount.Name}";
                        }
                    }
                }
                // Comparing a null id with 0 gives false, so an unset optional account is skipped
                // without a query.
                if (_floatAccountId > 0)
                {
                    // The floating account type is loaded with the row, but only the code and name
                    // are displayed.
                    var floatAccount = await context.FloatAccounts
                        .Include(fa => fa.FloatAccountType)
                        .FirstOrDefaultAsync(fa => fa.Id == _floatAccountId);

                    if (floatAccount != null)
                    {
                        txtFloatAccount.Text = $"{floatAccount.Code} - {floatAccount.Name}";
                    }
                }
                if (_departmentAccountId > 0)
                {
                    // These lookups ignore IsActive, so a stored department or project that is no
                    // longer active is still displayed.
                    var department = await context.DepartmentAccounts
                        .FirstOrDefaultAsync(a => a.Id == _departmentAccountId);
                    if (department != null)
                    {
                        txtDepartment.Text = $"{department.Code} - {department.Name}";
                    }
                }
                if (_projectAccountId > 0)
                {
                    var project = await context.ProjectAccounts
                        .FirstOrDefaultAsync(p => p.Id == _projectAccountId);
                    if (project != null)
                    {
                        txtProject.Text = $"{project.Code} - {project.Name}";
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure in the lookups above shows one error box with the exception message
                // appended. Boxes filled before the failure keep their values.
                CustomMessageBox.Show("خطا در تخصیص مشخصات به قالب های فرم" +  e.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Async Select Chart Of Account
        private async Task<ChartOfAccounts?> GetParentAtLevelAsync(ChartOfAccounts? account, long level)
        {
            // Returns the account itself, or its ancestor, whose Level equals the target, or null.
            // Levels count down from 1 at the top, so an account already above the target level
            // has no ancestor there.
            if (account is null)
                return null;

            // اگر سطح موردنظر همین سطح است
            if (account.Level == level)
                return account;

            // اگر سطح فعلی کوچکتر است مهم نیست
            if (account.Level < level)
                return null;

            // The parent walk uses its own context, separate from any context the caller holds.
            using var context = _dbContextFactory.CreateDbContext();

            var current = account;

            // The walk stops at a root or at the first ancestor not above the target level. If
            // levels skip past the target, the final check returns null rather than a wrong
            // ancestor.
            while (current?.ParentId != null && current.Level > level)
            {
                // Each step runs one query by ParentId. If no row matches, current becomes null,
                // the loop ends and the result is null.
                current = await context.ChartOfAccounts
                    .AsNoTracking()
                    .FirstOrDefaultAsync(x => x.Id == current.ParentId);
            }

            // بررسی دقیقاً برابر با سطح موردنظر
            return current?.Level == level ? current : null;
        }

        //=========== Private Methods ===========//

        private void ApplyPermissions()
        {
            // The save button is shown only when the check returns true. A missing
            // PermissionService hides it.
            btnSave.Visible = _existingDetail != null
                ? Session.PermissionService?.Check(EnumForms.IDC_ACC_DOC_TEMPLATE_DETAIL_EDIT) == true
                : Session.PermissionService?.Check(EnumForms.IDC_ACC_DOC_TEMPLATE_DETAIL_INSERT) == true;
        }

        /// <summary>
        /// Called only from BtnSave_Click. It shows its own error message, so the caller only
        /// checks the result.
        /// </summary>
        private bool ValidateInputs()
        {
            // Only the ledger account is required, and 0 means none has been picked. The floating
            // account, cost center and project may stay null.
            if (_chartOfAccountId == 0)
            {
                CustomMessageBox.Show("ثبت حساب الزامی می باشد", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        private async Task<bool> SelectChartOfAccountAsync()
        {
            // The context is handed to the selector and is disposed when this method returns,
            // after the dialog has closed.
            using var context = _dbContextFactory.CreateDbContext();

            // The selector offers only accounts at levels 3 to 6. Levels 1 and 2 are looked up
            // afterwards as the total and group parents.
            using var dialog = new FrmChartOfAccountSelector(context, new List<int> { 3, 4, 5, 6 });

            // Cancelling returns false and leaves the previous ledger account, its text and its
            // parent texts unchanged.
            if (await dialog.ShowDialogAsync(this) != DialogResult.OK)
                return false;

            _chartOfAccountId = dialog.SelectedId;
            var account = dialog.SelectedData as ChartOfAccounts;
            if (account is null) return false;
            txtChartOfAccount.Text = account.Code + " - " + account.Name;

            // کل
            var totalAccount = await GetParentAtLevelAsync(account, 1);
            // Clears the text when no ancestor sits at exactly that level, so a value from an
            // earlier pick does not remain.
            txtTotalAccount.Text = totalAccount is not null
                ? $"{totalAccount.Code} - {totalAccount.Name}"
                : "";

            // گروه
            var subAccount = await GetParentAtLevelAsync(account, 2);
            txtGroupAccount.Text = subAccount is not null
                ? $"{subAccount.Code} - {subAccount.Name}"
                : "";

            // The floating account, department and project ids stay as they were when the ledger
            // account changes.
            return true;
        }

        private async Task<bool> SelectFloatAccountAsync()
        {
            // A floating account is only offered after a ledger account has been chosen.
            if (_chartOfAccountId == 0)
            {
                CustomMessageBox.Show("ثبت حساب الزامی می باشد", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // Confirms the chosen ledger account still exists before the selector opens. The
            // loaded row is not used beyond this check.
            var account = await context.ChartOfAccounts
                .AsNoTracking()
                .FirstOrDefaultAsync(x => x.Id == _chartOfAccountId);
            if (account is null)
            {
                CustomMessageBox.Show("حساب انتخاب شده یافت نشد", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // All root types are passed, so the selector is not narrowed by the chosen ledger
            // account.
            var floatRootTypes = Enum.GetValues(typeof(FloatAccountRootType))
                                        .Cast<FloatAccountRootType>()
                                        .ToList();
            // Unlike the ledger account selector, this selector receives the factory rather than
            // an open context.
            using var dialog = new FrmFloatAccountSelector(_dbContextFactory, floatRootTypes);
            // Cancelling keeps the previous floating account and still returns true.
            if (await dialog.ShowDialogAsync(this) == DialogResult.OK)
            {
                _floatAccountId = dialog.SelectedId;
                // The text comes from the selector's code and title properties, not from a query
                // in this form.
                txtFloatAccount.Text = dialog.SelectedCode + " - " + dialog.SelectedTitle;
            }

            return true;
        }

        /// <summary>
        /// Unlike the floating account, a department can be chosen before any ledger account is
        /// set.
        /// </summary>
        private async Task<bool> SelectDepartmentAsync()
        {
            using var context = _dbContextFactory.CreateDbContext();

            // Lists only active department rows, ordered by code, with an extra Description column
            // where a null description shows as empty. The title is passed empty.
            var selected = await SelectorService.ShowSelectorAsync<DepartmentAccounts>(
            context: context,
            title: "",
            customDisplay: a => a.Code + " - " + a.Name,
            customCode: x => x.Code,
            orderBy: x => x.Code,
            additionalProperties: new()
            {
            new ExtraProperty<DepartmentAccounts>
            {
                ColumnName="Description",
                Expression = x => x.Description ?? string.Empty
            }
            },
            filter: x => x.IsActive
            );
            // A null result keeps the previous id and text; the method returns true either way.
            if (selected != null)
            {
                _departmentAccountId = selected.Id;
                txtDepartment.Text = $"{selected.Code} - {selected.Name}";
            }
            return true;
        }

        /// <summary>
        /// Works like SelectDepartmentAsync for project rows: only active rows, ordered by code,
        /// and a null result keeps the previous choice.
        /// </summary>
        private async Task<bool> SelectProjectAsync()
        {
            using var context = _dbContextFactory.CreateDbContext();

            var selected = await SelectorService.ShowSelectorAsync<ProjectAccounts>(
            context: context,
            title: "",
            customDisplay: a => a.Code + " - " + a.Name,
            customCode: x => x.Code,
            orderBy: x => x.Code,
            additionalProperties: new()
            {
            new ExtraProperty<ProjectAccounts>
            {
                ColumnName="Description",
                Expression = x => x.Description ?? string.Empty
            }
            },
            filter: x => x.IsActive
            );
            if (selected != null)
            {
                _projectAccountId = selected.Id;
                txtProject.Text = $"{selected.Code} - {selected.Name}";
            }
            return true;
        }

        //======== Control Events ========//
        private void BtnSave_Click(object? sender, EventArgs e)
        {
            // Disabling the button for the whole handler blocks a second click from running it
            // twice.
            btnSave.Enabled = false;
            if (ValidateInputs())
            {
                // Fields are copied only after validation passes, so a rejected save leaves
                // TemplateDetail as it was.
                TemplateDetail.ChartOfAccountId = _chartOfAccountId;
                TemplateDetail.FloatAccountId = _floatAccountId;
                TemplateDetail.DepartmentAccountId = _departmentAccountId;
                TemplateDetail.ProjectAccountId = _projectAccountId;
                TemplateDetail.Description = txtDescription.Text;
                // An OK result tells the caller to read TemplateDetail and persist it.
                DialogResult = DialogResult.OK;
                Close();
            }
            // The button is re-enabled on both paths, so after a failed validation the user can
            // correct the input and press it again.
            btnSave.Enabled = true;
        }

        private void BtnCancel_Click(object? sender, EventArgs e)
        {
            // TemplateDetail is not written on this path, so any ids picked so far are discarded.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// All four selector buttons follow the same chain. The click handler passes a Locked
        /// method to RunSafe, the Locked method passes its own button and a Run method to
        /// RunSingleLockAsync, and the Run method calls the matching Select method.
        /// </summary>
        private void BtnSelectChartOfAccount_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(SelectChartOfAccountLockedAsync, "");
        }
        private async Task<bool> SelectChartOfAccountLockedAsync()
        {
            // The button is handed to the helper along with the work, so each selector runs under
            // its own button's lock.
            return await ButtonHelper.RunSingleLockAsync(btnSelectChartOfAccount, RunSelectChartOfAccountAsync);
        }
        /// <summary>
        /// Returns SelectChartOfAccountAsync's result unchanged; false means no new account was
        /// taken.
        /// </summary>
        private async Task<bool> RunSelectChartOfAccountAsync()
        {
            return await SelectChartOfAccountAsync();
        }

        private void BtnSelectFloatAccount_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(SelectFloatAccountLockedAsync, "");
        }
        private async Task<bool> SelectFloatAccountLockedAsync()
        {
            return await ButtonHelper.RunSingleLockAsync(btnSelectFloatAccount, RunSelectFloatAccountAsync);
        }
        private async Task<bool> RunSelectFloatAccountAsync()
        {
            return await SelectFloatAccountAsync();
        }

        private void BtnSelectDepartment_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(SelectDepartmentLockedAsync, "");
        }
        private async Task<bool> SelectDepartmentLockedAsync()
        {
            return await ButtonHelper.RunSingleLockAsync(btnSelectDepartment, RunSelectDepartmentAsync);
        }
        private async Task<bool> RunSelectDepartmentAsync()
        {
            return await SelectDepartmentAsync();
        }

        private void BtnSelectProject_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(SelectProjectLockedAsync, "");
        }
        private async Task<bool> SelectProjectLockedAsync()
        {
            return await ButtonHelper.RunSingleLockAsync(btnSelectProject, RunSelectProjectAsync);
        }
        private async Task<bool> RunSelectProjectAsync()
        {
            return await SelectProjectAsync();
        }

        /// <summary>
        /// The container is disposed only when set. The child controls are disposed through the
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
        /// The ledger account box and its total and group boxes sit inside grpChartOfAccount, and
        /// their designer text stays until a lookup replaces it. btnSave starts visible, and
        /// ApplyPermissions sets its final visibility during the load.
        /// </summary>
        private void InitializeComponent()
        {
            btnCancel = new Button();
            btnSave = new Button();
            lblDescription = new Label();
            txtDescription = new TextBox();
            txtChartOfAccount = new TextBox();
            btnSelectChartOfAccount = new Button();
            txtTotalAccount = new TextBox();
            txtGroupAccount = new TextBox();
            btnSelectFloatAccount = new Button();
            txtFloatAccount = new TextBox();
            btnSelectDepartment = new Button();
            txtDepartment = new TextBox();
            btnSelectProject = new Button();
            txtProject = new TextBox();
            grpChartOfAccount = new GroupBox();
            grpChartOfAccount.SuspendLayout();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.BackColor = Color.FromArgb(127, 179, 201);
            btnCancel.FlatAppearance.BorderSize = 0;
            btnCancel.FlatStyle = FlatStyle.Flat;
            btnCancel.Font = new Font("Tahoma", 9.2F);
            btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
            btnCancel.Location = new Point(521, 278);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(98, 25);
            btnCancel.TabIndex = 6;
            btnCancel.Text = "انصراف";
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += BtnCancel_Click;
            // 
            // btnSave
            // 
            btnSave.BackColor = Color.FromArgb(127, 179, 201);
            btnSave.FlatAppearance.BorderSize = 0;
            btnSave.FlatStyle = FlatStyle.Flat;
            btnSave.Font = new Font("Tahoma", 9.2F);
            btnSave.ForeColor = Color.FromArgb(26, 46, 53);
            btnSave.Location = new Point(408, 278);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(98, 25);
            btnSave.TabIndex = 5;
            btnSave.Text = "تایید";
            btnSave.UseVisualStyleBackColor = false;
            btnSave.Click += BtnSave_Click;
            // 
            // lblDescription
            // 
            lblDescription.AutoSize = true;
            lblDescription.BackColor = Color.Transparent;
            lblDescription.Font = new Font("Tahoma", 9.2F);
            lblDescription.ForeColor = Color.FromArgb(26, 46, 53);
            lblDescription.Location = new Point(63, 207);
            lblDescription.Name = "lblDescription";
            lblDescription.Size = new Size(62, 16);
            lblDescription.TabIndex = 12;
            lblDescription.Text = "شرح";
            // 
            // txtDescription
            // 
            txtDescription.BackColor = SystemColors.Window;
            txtDescription.BorderStyle = BorderStyle.None;
            txtDescription.Font = new Font("Tahoma", 9.2F);
            txtDescription.ForeColor = Color.FromArgb(26, 46, 53);
            txtDescription.Location = new Point(131, 207);
            txtDescription.Multiline = true;
            txtDescription.Name = "txtDescription";
            txtDescription.Size = new Size(486, 57);
            txtDescription.TabIndex = 4;
            // 
            // txtChartOfAccount
            // 
            txtChartOfAccount.BackColor = SystemColors.Control;
            txtChartOfAccount.BorderStyle = BorderStyle.None;
            txtChartOfAccount.Font = new Font("Tahoma", 9.2F);
            txtChartOfAccount.ForeColor = Color.FromArgb(26, 46, 53);
            txtChartOfAccount.Location = new Point(6, 58);
            txtChartOfAccount.Name = "txtChartOfAccount";
            txtChartOfAccount.ReadOnly = true;
            txtChartOfAccount.Size = new Size(474, 22);
            txtChartOfAccount.TabIndex = 2;
            txtChartOfAccount.Text = "معین";
            // 
            // btnSelectChartOfAccount
            // 
            btnSelectChartOfAccount.BackColor = Color.Transparent;
            btnSelectChartOfAccount.BackgroundImage = Properties.Resources.Wizard24x24;
            btnSelectChartOfAccount.BackgroundImageLayout = ImageLayout.None;
            btnSelectChartOfAccount.FlatAppearance.BorderSize = 0;
            btnSelectChartOfAccount.FlatStyle = FlatStyle.Flat;
            btnSelectChartOfAccount.Font = new Font("Tahoma", 9.2F);
            btnSelectChartOfAccount.ForeColor = Color.FromArgb(26, 46, 53);
            btnSelectChartOfAccount.ImageAlign = ContentAlignment.TopRight;
            btnSelectChartOfAccount.Location = new Point(486, 30);
            btnSelectChartOfAccount.Name = "btnSelectChartOfAccount";
            btnSelectChartOfAccount.RightToLeft = RightToLeft.No;
            btnSelectChartOfAccount.Size = new Size(112, 50);
            btnSelectChartOfAccount.TabIndex = 25;
            btnSelectChartOfAccount.Text = "انتخاب حساب";
            btnSelectChartOfAccount.TextAlign = ContentAlignment.MiddleRight;
            btnSelectChartOfAccount.TextImageRelation = TextImageRelation.TextBeforeImage;
            btnSelectChartOfAccount.UseVisualStyleBackColor = false;
            btnSelectChartOfAccount.Click += BtnSelectChartOfAccount_Click;
            // 
            // txtTotalAccount
            // 
            txtTotalAccount.BackColor = SystemColors.Control;
            txtTotalAccount.BorderStyle = BorderStyle.None;
            txtTotalAccount.Font = new Font("Tahoma", 9.2F);
            txtTotalAccount.ForeColor = Color.FromArgb(26, 46, 53);
            txtTotalAccount.Location = new Point(265, 30);
            txtTotalAccount.Name = "txtTotalAccount";
            txtTotalAccount.ReadOnly = true;
            txtTotalAccount.Size = new Size(215, 22);
            txtTotalAccount.TabIndex = 0;
            txtTotalAccount.Text = "کل";
            // 
            // txtGroupAccount
            // 
            txtGroupAccount.BackColor = SystemColors.Control;
            txtGroupAccount.BorderStyle = BorderStyle.None;
            txtGroupAccount.Font = new Font("Tahoma", 9.2F);
            txtGroupAccount.ForeColor = Color.FromArgb(26, 46, 53);
            txtGroupAccount.Location = new Point(6, 30);
            txtGroupAccount.Name = "txtGroupAccount";
            txtGroupAccount.ReadOnly = true;
            txtGroupAccount.Size = new Size(253, 22);
            txtGroupAccount.TabIndex = 1;
            txtGroupAccount.Text = "گروه";
            // 
            // btnSelectFloatAccount
            // 
            btnSelectFloatAccount.BackColor = Color.Transparent;
            btnSelectFloatAccount.BackgroundImage = Properties.Resources.Wizard24x24;
            btnSelectFloatAccount.BackgroundImageLayout = ImageLayout.None;
            btnSelectFloatAccount.FlatAppearance.BorderSize = 0;
            btnSelectFloatAccount.FlatStyle = FlatStyle.Flat;
            btnSelectFloatAccount.Font = new Font("Tahoma", 9.2F);
            btnSelectFloatAccount.ForeColor = Color.FromArgb(26, 46, 53);
            btnSelectFloatAccount.ImageAlign = ContentAlignment.TopRight;
            btnSelectFloatAccount.Location = new Point(10, 109);
            btnSelectFloatAccount.Name = "btnSelectFloatAccount";
            btnSelectFloatAccount.RightToLeft = RightToLeft.No;
            btnSelectFloatAccount.Size = new Size(115, 24);
            btnSelectFloatAccount.TabIndex = 27;
            btnSelectFloatAccount.Text = "حساب تفصیلی";
            btnSelectFloatAccount.TextAlign = ContentAlignment.MiddleRight;
            btnSelectFloatAccount.TextImageRelation = TextImageRelation.TextBeforeImage;
            btnSelectFloatAccount.UseVisualStyleBackColor = false;
            btnSelectFloatAccount.Click += BtnSelectFloatAccount_Click;
            // 
            // txtFloatAccount
            // 
            txtFloatAccount.BackColor = SystemColors.Control;
            txtFloatAccount.BorderStyle = BorderStyle.None;
            txtFloatAccount.Font = new Font("Tahoma", 9.2F);
            txtFloatAccount.ForeColor = Color.FromArgb(26, 46, 53);
            txtFloatAccount.Location = new Point(131, 110);
            txtFloatAccount.Name = "txtFloatAccount";
            txtFloatAccount.ReadOnly = true;
            txtFloatAccount.Size = new Size(486, 22);
            txtFloatAccount.TabIndex = 26;
            // 
            // btnSelectDepartment
            // 
            btnSelectDepartment.BackColor = Color.Transparent;
            btnSelectDepartment.BackgroundImage = Properties.Resources.Wizard24x24;
            btnSelectDepartment.BackgroundImageLayout = ImageLayout.None;
            btnSelectDepartment.FlatAppearance.BorderSize = 0;
            btnSelectDepartment.FlatStyle = FlatStyle.Flat;
            btnSelectDepartment.Font = new Font("Tahoma", 9.2F);
            btnSelectDepartment.ForeColor = Color.FromArgb(26, 46, 53);
            btnSelectDepartment.ImageAlign = ContentAlignment.TopRight;
            btnSelectDepartment.Location = new Point(10, 141);
            btnSelectDepartment.Name = "btnSelectDepartment";
            btnSelectDepartment.RightToLeft = RightToLeft.No;
            btnSelectDepartment.Size = new Size(115, 24);
            btnSelectDepartment.TabIndex = 29;
            btnSelectDepartment.Text = "مرکز هزینه";
            btnSelectDepartment.TextAlign = ContentAlignment.MiddleRight;
            btnSelectDepartment.TextImageRelation = TextImageRelation.TextBeforeImage;
            btnSelectDepartment.UseVisualStyleBackColor = false;
            btnSelectDepartment.Click += BtnSelectDepartment_Click;
            // 
            // txtDepartment
            // 
            txtDepartment.BackColor = SystemColors.Control;
            txtDepartment.BorderStyle = BorderStyle.None;
            txtDepartment.Font = new Font("Tahoma", 9.2F);
            txtDepartment.ForeColor = Color.FromArgb(26, 46, 53);
            txtDepartment.Location = new Point(131, 142);
            txtDepartment.Name = "txtDepartment";
            txtDepartment.ReadOnly = true;
            txtDepartment.Size = new Size(486, 22);
            txtDepartment.TabIndex = 28;
            // 
            // btnSelectProject
            // 
            btnSelectProject.BackColor = Color.Transparent;
            btnSelectProject.BackgroundImage = Properties.Resources.Wizard24x24;
            btnSelectProject.BackgroundImageLayout = ImageLayout.None;
            btnSelectProject.FlatAppearance.BorderSize = 0;
            btnSelectProject.FlatStyle = FlatStyle.Flat;
            btnSelectProject.Font = new Font("Tahoma", 9.2F);
            btnSelectProject.ForeColor = Color.FromArgb(26, 46, 53);
            btnSelectProject.ImageAlign = ContentAlignment.TopRight;
            btnSelectProject.Location = new Point(10, 174);
            btnSelectProject.Name = "btnSelectProject";
            btnSelectProject.RightToLeft = RightToLeft.No;
            btnSelectProject.Size = new Size(115, 24);
            btnSelectProject.TabIndex = 31;
            btnSelectProject.Text = "پروژه";
            btnSelectProject.TextAlign = ContentAlignment.MiddleRight;
            btnSelectProject.TextImageRelation = TextImageRelation.TextBeforeImage;
            btnSelectProject.UseVisualStyleBackColor = false;
            btnSelectProject.Click += BtnSelectProject_Click;
            // 
            // txtProject
            // 
            txtProject.BackColor = SystemColors.Control;
            txtProject.BorderStyle = BorderStyle.None;
            txtProject.Font = new Font("Tahoma", 9.2F);
            txtProject.ForeColor = Color.FromArgb(26, 46, 53);
            txtProject.Location = new Point(131, 175);
            txtProject.Name = "txtProject";
            txtProject.ReadOnly = true;
            txtProject.Size = new Size(486, 22);
            txtProject.TabIndex = 30;
            // 
            // grpChartOfAccount
            // 
            grpChartOfAccount.BackColor = Color.Transparent;
            grpChartOfAccount.Controls.Add(btnSelectChartOfAccount);
            grpChartOfAccount.Controls.Add(txtChartOfAccount);
            grpChartOfAccount.Controls.Add(txtTotalAccount);
            grpChartOfAccount.Controls.Add(txtGroupAccount);
            grpChartOfAccount.Font = new Font("Tahoma", 9.2F);
            grpChartOfAccount.ForeColor = Color.FromArgb(26, 46, 53);
            grpChartOfAccount.Location = new Point(16, 12);
            grpChartOfAccount.Name = "grpChartOfAccount";
            grpChartOfAccount.Size = new Size(607, 92);
            grpChartOfAccount.TabIndex = 32;
            grpChartOfAccount.TabStop = false;
            grpChartOfAccount.Text = "حساب";
            // 
            // FrmAccDocTemplateDetail
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackgroundImageLayout = ImageLayout.None;
            ClientSize = new Size(634, 332);
            Controls.Add(grpChartOfAccount);
            Controls.Add(btnSelectProject);
            Controls.Add(txtProject);
            Controls.Add(btnSelectDepartment);
            Controls.Add(txtDepartment);
            Controls.Add(btnSelectFloatAccount);
            Controls.Add(txtFloatAccount);
            Controls.Add(lblDescription);
            Controls.Add(txtDescription);
            Controls.Add(btnCancel);
            Controls.Add(btnSave);
            Font = new Font("Tahoma", 9.2F, FontStyle.Regular, GraphicsUnit.Point, 178);
            MinimumFormSize = new Size(650, 340);
            MinimumSize = new Size(650, 340);
            Name = "FrmAccDocTemplateDetail";
            StartPosition = FormStartPosition.CenterParent;
            Text = "ردیف سند حسابداری";
            grpChartOfAccount.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
