/*
 * Opens a dialog that creates, edits or shows one cash desk record together with the float account
 * it links to. The constructor sets the title and starts LoadViewData, which first locks controls
 * for the mode and permission and then has LoadFloatAccountAsync fill the boxes from the passed-in
 * desk and its float account row. The account-type picker sets _floatAccountTypeId and a generated
 * float-account code, and both are later read by validation and saving. Save runs ValidateForm and
 * then InsertOrUpdate, which gets or creates the float account by code and adds or updates the
 * desk in one transaction. DialogResult becomes OK only after a commit.
 */
namespace Belvivex.App.Forms.Acc.AccDefinitions
{
    #region Using Directives

    using Belvivex.App.Dtos;
    using Belvivex.App.Forms.Common;
    using Belvivex.App.Services.acc;
    using Belvivex.App.Utilities.Helpers;
    using Belvivex.App.Utilities.Logger;
    using Belvivex.Core.Data;
    using Belvivex.Core.Data.Models;
    using Microsoft.EntityFrameworkCore;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    #endregion

    /// <summary>
    /// Dialog over one CashDesks instance that the caller owns. The dialog fills its fields on save
    /// and adds it if _isNew, otherwise updates it.
    /// </summary>
    public class FrmCashDesk : BaseForm
    {
        #region Private - Readonly-Collections

        /// <summary>
        /// Each load and each save creates its own short-lived context from this factory, and the
        /// picker's service is handed the same factory, so no context is kept on the form between
        /// operations.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _DBF;
        /// <summary>
        /// On an edit, its FloatAccountId decides the save path: a value above 0 is reused as is,
        /// while 0 makes the save resolve an account from the float-account code box.
        /// </summary>
        private readonly CashDesks _cashDesks;
        /// <summary>
        /// Keyed by float account type id, it stores the code box text that was showing just before
        /// the picker opens.
        /// </summary>
        private readonly Dictionary<long, string> _autoCodeCache = new();
        /// <summary>
        /// Both flags are fixed in the constructor. _isNew chooses the permission that is checked,
        /// Add versus Update, and insert versus update stamps. _isReadOnly locks the inputs and
        /// hides Save.
        /// </summary>
        private readonly bool _isNew;
        private readonly bool _isReadOnly;

        #endregion

        #region Private - Variables

        /// <summary>
        /// 0 means no float account type is known yet. It is set from the loaded account or from
        /// the type picker, and validation rejects 0.
        /// </summary>
        private long _floatAccountTypeId;

        #endregion

        #region Private - Controls

        private IContainer components;
        private TextBox txtDescription;
        private CheckBox chkIsActive;
        private TextBox txtInsertDate;
        private Label lblInsertTime;
        private TextBox txtInsertTime;
        private TextBox txtUpdateDate;
        private Label lblUpdateTime;
        private TextBox txtUpdateTime;
        private Button BtnSave;
        private Button BtnCancel;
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
        private Label lblCodeName;
        private Label lblFloatAccount;
        private TextBox txtFloatAccountName;
        private TextBox txtFloatAccountCode;
        private TextBox txtFloatAccountType;
        private Button BtnSelectFloatAccountType;
        private TextBox txtCode;
        private Label lblCodeWarning;
        private Panel pnlCodeWarning;

        #endregion

        #region Constructor & Methods

        /// <summary>
        /// With the defaults, the dialog opens an existing desk for editing.
        /// </summary>
        public FrmCashDesk(CashDesks cashDesks, IDbContextFactory<DBContext> dbContextFactory, bool isNew = false, bool isReadOnly = false)
        {
            InitializeComponent();
            _cashDesks = cashDesks;
            _DBF = dbContextFactory;
            _isReadOnly = isReadOnly;
            _isNew = isNew;
            // _isNew takes precedence over _isReadOnly. Otherwise the title is the Show or Edit
            // prefix followed by the desk name.
            this.Text = _isNew ? FormStrings.New : _isReadOnly ? FormStrings.Show + cashDesks.Name : FormStrings.Edit + cashDesks.Name;

            // Loading starts only after InitializeComponent, because it writes to the controls.
            // Load errors are caught inside LoadViewData.
            this.RunWithHiddenLoading(async () => await LoadViewData(), Shared.General.ThaiFont);
        }

        /// <summary>
        /// Control states are set before the first await, so the locks stay in place even when the
        /// database read below throws.
        /// </summary>
        private async Task LoadViewData()
        {
            try
            {
                // محدودسازی نمایش دکمه ذخیره با توجه به سطح دسترسی
                BtnSave.Visible = Session.PermissionService.Check(_isNew ? Menus.CashDesk_Add : Menus.CashDesk_Edit);

                //Form Initialize
                txtInsertDate.ReadOnly = true;
                // The designer already marks these audit boxes read-only. Setting it again here
                // keeps them locked in every mode.
                txtInsertTime.ReadOnly = true;
                txtUpdateDate.ReadOnly = true;
                txtUpdateTime.ReadOnly = true;
                txtInsertedBy.ReadOnly = true;
                txtUpdatedBy.ReadOnly = true;

                if (_isReadOnly)
                {
                    txtId.ReadOnly = true;
                    txtCode.ReadOnly = true;
                    txtName.ReadOnly = true;
                    txtFloatAccountName.ReadOnly = true;
                    txtDescription.ReadOnly = true;
                    // A CheckBox has no ReadOnly property, so it is disabled instead.
                    chkIsActive.Enabled = false;
                    BtnSave.Visible = false; // در حالت فقط خواندنی همیشه ذخیره مخفی است
                }

                // An existing desk keeps its linked float account, because InsertOrUpdate reuses
                // the stored FloatAccountId when it is above 0. So the code, name and type boxes
                // and the type picker are locked here.
                if (!_isNew)
                {
                    txtFloatAccountCode.ReadOnly = true;
                    txtFloatAccountName.ReadOnly = true;
                    txtFloatAccountType.ReadOnly = true;
                    BtnSelectFloatAccountType.Enabled = false;
                    // Only existing desks replace the designer's "*" marker with this text and the
                    // theme's read-only color. New desks keep the marker.
                    lblCodeWarning.Text = FormStrings.GeneratedByTheSystem;
                    lblCodeWarning.ForeColor = Session.CurrentTheme.ReadOnlyForeColor;
                }

                // This is awaited inside the try, so a database error during the read ends in the
                // catch below and not in the caller.
                await LoadFloatAccountAsync();
            }
            catch (Exception ex)
            {
                // Logging comes first, so the error is recorded even when no message box can be
                // shown.
                AppLogger.LogError(ex, RecipeStrings.ErrorCreateAndInitializeForm);
                // The form can be closed or lack a handle while the load is awaited. In that case
                // the error is only logged.
                if (!IsDisposed && IsHandleCreated)
                    CustomMessageBox.Show(FormStrings.ErrorLoadingData + ex.Message, CaptionStrings.Caution,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// If no float account matches FloatAccountId, for example 0 on a new desk, the code and
        /// type boxes stay empty and the type id stays 0. The user must then pick a type before
        /// saving.
        /// </summary>
        private async Task LoadFloatAccountAsync()
        {
            // The context is disposed when the method ends. The rows read here are used only to
            // fill text boxes and are not kept.
            await using var dbContext = _DBF.CreateDbContext();

            var floatAccount = await dbContext.FloatAccounts.FirstOrDefaultAsync(c => c.Id == _cashDesks.FloatAccountId);

            if (floatAccount != null)
            {
                txtFloatAccountCode.Text = floatAccount.Code;
                txtFloatAccountName.Text = floatAccount.Name;

                // Kept so an existing desk passes the type check in ValidateForm without picking
                // the type again.
                _floatAccountTypeId = floatAccount.FloatAccountTypeId;

                // Only the Name column of the type is queried. If no type row matches, the result
                // is null and the type box is left without a name.
                var floatAccountType = await dbContext.FloatAccountTypes.Where(fat => fat.Id == floatAccount.FloatAccountTypeId)
                    .Select(fat => fat.Name).FirstOrDefaultAsync();

                txtFloatAccountType.Text = floatAccountType;
            }

            // The desk fields are filled whether or not a float account was found, so a new desk
            // shows the values of the instance the caller passed in.
            txtId.Text = _cashDesks.Id.ToString();
            txtCode.Text = _cashDesks.Code.ToString();
            txtName.Text = _cashDesks.Name;
            txtDescription.Text = _cashDesks.Description;
            chkIsActive.Checked = _cashDesks.IsActive;
            // Each stamp is split across two boxes. The date goes through DateTimeHelper, and the
            // time is formatted with CommonStrings.CustomDateTimeShow.
            txtInsertDate.Text = DateTimeHelper.ToPersianDate(_cashDesks.InsertServerDateTime);
            txtInsertTime.Text = Convert.ToDateTime(_cashDesks.InsertServerDateTime).ToString(CommonStrings.CustomDateTimeShow);
            txtUpdateDate.Text = DateTimeHelper.ToPersianDate(_cashDesks.UpdateServerDateTime);
            txtUpdateTime.Text = Convert.ToDateTime(_cashDesks.UpdateServerDateTime).ToString(CommonStrings.CustomDateTimeShow);
            // A new record has no stored inserter, so the current user is shown. A missing
            // navigation shows the unknown-user text.
            txtInsertedBy.Text = _isNew ? Session.Current.UserName : _cashDesks.InsertedByNavigation?.Name ?? FormStrings.UnknwonUser;
            // Unlike the inserter, the updater has no new-record case. A new desk shows the
            // unknown-user text unless its navigation is set.
            txtUpdatedBy.Text = _cashDesks.UpdatedByNavigation?.Name ?? FormStrings.UnknwonUser;
        }

        /// <summary>
        /// The handler does not await. It gives RunSafe the save delegate together with the failure
        /// message to use.
        /// </summary>
        private void BtnSave_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(async () => await SaveAsync(), FormStrings.ErrorSaveData);
        }

        /// <summary>
        /// Saves the float account and the cash desk inside one transaction. If the desk save
        /// fails, the rollback also drops a float account created or changed earlier in the same
        /// call. Returns true only after the commit, and false after a rollback.
        /// </summary>
        private async Task<bool> InsertOrUpdate()
        {
            // One context serves both SaveChangesAsync calls, so the float-account write and the
            // desk write share the single transaction opened next.
            using var dbContext = _DBF.CreateDbContext();
            await using var transaction = await dbContext.Database.BeginTransactionAsync();

            try
            {
                // Every branch below assigns this, and a value of 0 sends the flow to the
                // rollback.
                long floatAccountId;

                // A new desk, or an existing one with no linked account (id 0), goes through
                // get-or-create by code. Otherwise the float-account boxes are not read at all.
                if (!_isNew && _cashDesks.FloatAccountId > 0)
                {
                    floatAccountId = _cashDesks.FloatAccountId;
                }
                else
                {
                    // When the save comes through SaveAsync, ValidateForm has already rejected a
                    // blank code. If this is reached anyway, 0 triggers the rollback and error
                    // message below.
                    if (string.IsNullOrWhiteSpace(txtFloatAccountCode.Text))
                    {
                        floatAccountId = 0;
                    }
                    else
                    {
                        //Get Or Create 
                        var floatAccounts = await dbContext.FloatAccounts.FirstOrDefaultAsync(c =>
                            c.CompanyId == Session.Current.CompanyId &&
                            c.BranchId == Session.Current.BranchId &&
                            c.Code == txtFloatAccountCode.Text);

                        // The lookup matches on company, branch and code together. A match is
                        // reused and overwritten with this dialog's type, name, description and
                        // active flag, and its UpdateVersion goes up by one, so no second account
                        // is added for the same code.
                        if (floatAccounts != null)
                        {
                            floatAccounts.FloatAccountTypeId = _floatAccountTypeId;
                            floatAccounts.Code = txtFloatAccountCode.Text;
                            // A blank float-account name falls back to the cash desk name.
                            floatAccounts.Name = string.IsNullOrWhiteSpace(txtFloatAccountName.Text) ? txtName.Text : txtFloatAccountName.Text;
                            floatAccounts.Description = txtDescription.Text;
                            floatAccounts.IsActive = chkIsActive.Checked;
                            floatAccounts.UpdatedBy = Session.Current.UserId;
                            // Float-account stamps use DateTime.Now, the same local clock as the
                            // desk stamps further down.
                            floatAccounts.UpdateServerDateTime = DateTime.Now;
                            floatAccounts.UpdateVersion = floatAccounts.UpdateVersion + 1;
                        }
                        else
                        {
                            // A new account gets insert stamps and version 1 but no update stamp,
                            // which mirrors the insert branch for the desk.
                            floatAccounts = new()
                            {
                                CompanyId = Session.Current.CompanyId,
                                BranchId = Session.Current.BranchId,
                                FloatAccountTypeId = _floatAccountTypeId,
                                Code = txtFloatAccountCode.Text,
                                Name = string.IsNullOrWhiteSpace(txtFloatAccountName.Text) ? txtName.Text : txtFloatAccountName.Text,
                                Description = txtDescription.Text,
                                IsActive = chkIsActive.Checked,
                                InsertedBy = Session.Current.UserId,
                                InsertServerDateTime = DateTime.Now,
                                UpdateVersion = 1
                            };

                            dbContext.FloatAccounts.Add(floatAccounts);
                        }

                        // Saved before reading Id so a newly added account has its key, which the
                        // desk needs as FloatAccountId. This save is still inside the open
                        // transaction.
                        await dbContext.SaveChangesAsync();
                        // The key is read only after the save above, so for a new account it holds
                        // the value the database assigned.
                        floatAccountId = floatAccounts.Id;
                    }
                }

                // 0 means no account could be resolved. The desk is not saved, and nothing written
                // in this transaction is kept.
                if (floatAccountId == 0)
                {
                    // The rollback happens before the modal message box, so the transaction is not
                    // held open while the user reads the error.
                    await transaction.RollbackAsync();
                    CustomMessageBox.Show(FormStrings.ErrorFloatAccountIsInvalid, CaptionStrings.Caution,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // These values go onto the instance the caller passed in, before the save. The
                // instance keeps them whether or not the save succeeds.
                _cashDesks.Code = txtCode.Text;
                _cashDesks.Name = txtName.Text;
                _cashDesks.Description = txtDescription.Text;
                _cashDesks.IsActive = chkIsActive.Checked;
                _cashDesks.FloatAccountId = floatAccountId;

                // Both fields in the branch chosen below take this one clock reading.
                var currentDateTime = DateTime.Now;

                // A new desk gets the insert stamp and version 1. An edit sets only the update
                // stamp and increments the version, for example 3 becomes 4, and leaves the insert
                // fields as loaded.
                if (_isNew)
                {
                    _cashDesks.InsertedBy = Session.Current.UserId;
                    _cashDesks.InsertServerDateTime = currentDateTime;
                    _cashDesks.UpdateVersion = 1;
                }
                else
                {
                    _cashDesks.UpdatedBy = Session.Current.UserId;
                    _cashDesks.UpdateServerDateTime = currentDateTime;
                    _cashDesks.UpdateVersion = _cashDesks.UpdateVersion + 1;
                }

                // The instance was not loaded by this context. Update attaches it and marks it
                // modified so that all its columns are written.
                if (_isNew) dbContext.CashDesks.Add(_cashDesks);
                else dbContext.CashDesks.Update(_cashDesks);

                // If this second save throws, the catch blocks roll back, and that also undoes the
                // float-account save made earlier in this call.
                await dbContext.SaveChangesAsync();
                await transaction.CommitAsync();

                // The form may have been closed during the awaits. The data is already committed,
                // so report success without touching the UI.
                if (IsDisposed)
                    return true;

                // The success message is modal and appears before the dialog closes.
                CustomMessageBox.Show(FormStrings.DataSaved, CaptionStrings.Successful,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);

                // The caller sees OK only after a committed save. Cancel and failures never set
                // it.
                DialogResult = DialogResult.OK;
                if (!IsDisposed) Close();
                return true;
            }
            catch (DbUpdateException dbUpdateException)
            {
                // Duplicate code or name is reported through these rules. Each rule pairs two
                // constraint-name strings with a message and the text box it concerns. Other
                // database errors are left to the central handler.
                await transaction.RollbackAsync();
                // The final argument is a log context built from the entered code, the new flag
                // and the desk id. The null stands in place of a handler for errors that match
                // neither rule.
                DbExceptionHelper.Handle(
                    dbUpdateException,
                    [
                        DbConstraintRuleBuilder.For(
                            FormConstraintStrings.UniqueIndexCashDeskCode,
                            FormConstraintStrings.UniqueIndexCashDesksCode,
                            FormStrings.DuplicateRecordExistsWithCode,
                            txtCode,
                            MessageBoxIcon.Warning),
                        DbConstraintRuleBuilder.For(
                            FormConstraintStrings.UniqueIndexCashDeskName,
                            FormConstraintStrings.UniqueIndexCashDesksName,
                            FormStrings.DuplicateRecordExistsWithName,
                            txtName,
                            MessageBoxIcon.Warning)
                    ],
                    null, // Unknown errors centralized
                    $"{FormConstraintStrings.ErrorSavingFloatAccount}{txtCode.Text}{RecipeStrings.New}{_isNew} : {_cashDesks?.Id}"
                );
                // Returning false leaves the dialog open with the typed values, so the user can
                // correct the box the matching rule points at.
                return false;
            }
            catch (Exception ex)
            {
                // The rollback comes before logging and the message, so the transaction is closed
                // even if showing the message fails.
                await transaction.RollbackAsync();
                AppLogger.LogError(ex, FormConstraintStrings.ErrorSavingFloatAccount + txtCode.Text);

                if (!IsDisposed)
                    CustomMessageBox.Show(
                        FormConstraintStrings.ErrorOccurred + ex.Message,
                        CaptionStrings.Caution,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error
                    );
                return false;
            }
        }

        /// <summary>
        /// The bool that InsertOrUpdate returns goes to RunFullLockAsync and is not used here.
        /// Closing and DialogResult are handled inside InsertOrUpdate.
        /// </summary>
        private async Task SaveAsync()
        {
            if (!ValidateForm())
                return;

            // Validation runs first, so no context or transaction is opened for input that would
            // be rejected.
            await ButtonHelper.RunFullLockAsync(BtnSave, InsertOrUpdate);
        }

        /// <summary>
        /// Checks in order and stops at the first failure with a single message. Name is required
        /// and at most 50 characters. Code, float-account code and a nonzero type are required.
        /// Description is at most 200 characters.
        /// </summary>
        private bool ValidateForm()
        {
            // Whitespace-only input counts as empty, for example "   " fails here.
            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                CustomMessageBox.Show(FormStrings.WarningEmptyTitle, CaptionStrings.Caution, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return false;
            }

            // Length counts the untrimmed text, so "  a" passes the empty check, and 48 characters
            // plus two leading spaces still fit the 50 limit.
            if (txtName.Text.Length > 50)
            {
                CustomMessageBox.Show(FormStrings.WarningIs50Character, CaptionStrings.Caution,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (string.IsNullOrWhiteSpace(txtCode.Text))
            {
                CustomMessageBox.Show(FormStrings.WarningCodeIsEmpty, CaptionStrings.Caution, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return false;
            }

            if (string.IsNullOrWhiteSpace(txtFloatAccountCode.Text))
            {
                CustomMessageBox.Show(FormStrings.WarningFloatAccountCodeIsEmpty, CaptionStrings.Caution,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // A new desk fails here until the picker returns a type. An existing desk passes
            // because LoadFloatAccountAsync set the id from its account.
            if (_floatAccountTypeId == 0)
            {
                CustomMessageBox.Show(FormStrings.WarnMissingAccountType, CaptionStrings.Caution,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // With ?., a null Text makes the comparison false, so a null description passes.
            if (txtDescription.Text?.Length > 200)
            {
                CustomMessageBox.Show(FormStrings.WarningTheDescriptionIs200, CaptionStrings.Caution,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        private void BtnCancel_Click(object? sender, EventArgs e)
        {
            // A click that arrives after disposal is ignored, so Close is never called on a
            // disposed form.
            if (IsDisposed) return;

            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void BtnSelectFloatAccountType_Click(object? sender, EventArgs e)
        {
            // RunSafe receives the async picker call and the failure message to use. The handler
            // itself does not await.
            EventHandlerExtensions.RunSafe(async () => await SelectFloatAccountTypeAsync(), FormStrings.FailRecipeTypeSaveData);
        }

        private async Task SelectFloatAccountTypeAsync()
        {
            try
            {
                // Disabled while the picker is open so a second click cannot start another one.
                // The finally block re-enables it only if the form still exists.
                BtnSelectFloatAccountType.Enabled = false;

                // A fresh service is built for each pick on the same factory.
                // SelectAndGenerateCodeAsync receives the current code box text and returns the
                // chosen type, which is null on cancel, together with a generated code.
                var floatAccountService = new FloatAccountService(_DBF);

                // Cache the float-account that was just viewed before potentially overwriting it.
                if (_floatAccountTypeId > 0 && !string.IsNullOrEmpty(txtFloatAccountCode.Text))
                    _autoCodeCache[_floatAccountTypeId] = txtFloatAccountCode.Text;

                // BL impl
                var (floatAccountTypes, generatedCode) = await floatAccountService.SelectAndGenerateCodeAsync(
                    CommonStrings.SelectFloatAccountType, CashDeskStrings.SelectFAT, txtFloatAccountCode.Text);

                // Set float-account
                if (floatAccountTypes != null)
                {
                    // A null type means the pick was cancelled, and the earlier code, type and
                    // name are then left as they were. On a pick the generated code replaces the
                    // old one, and a blank account name takes the desk name.
                    txtFloatAccountCode.Text = generatedCode;
                    txtFloatAccountType.Text = floatAccountTypes.Name;
                    // ValidateForm checks this id, and InsertOrUpdate writes it as
                    // FloatAccountTypeId when it creates or overwrites an account.
                    _floatAccountTypeId = floatAccountTypes.Id;
                    // If both the account name and the desk name are blank, the account name stays
                    // blank, and saving then falls back to txtName again.
                    txtFloatAccountName.Text = string.IsNullOrWhiteSpace(txtFloatAccountName.Text) ? txtName.Text : txtFloatAccountName.Text;
                }
            }
            finally
            {
                // The finally block also runs when the picker throws, so the button is enabled
                // again before the exception leaves this method.
                if (!IsDisposed)
                {
                    BtnSelectFloatAccountType.Enabled = true;
                }
            }
        }

        /// <summary>
        /// The designer container is disposed only when disposing from code. base.Dispose runs in
        /// both cases and releases the form's child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// This builds and places every control. Only Save, Cancel and the type picker get click
        /// handlers. The float-account code box starts read-only, so its text comes only from the
        /// load or the picker. The tab order runs code 0, name 1, float-account name 3, description
        /// 4, active 5.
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
            BtnSave = new Button();
            BtnCancel = new Button();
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
            lblCodeName = new Label();
            lblFloatAccount = new Label();
            txtFloatAccountName = new TextBox();
            txtFloatAccountCode = new TextBox();
            txtFloatAccountType = new TextBox();
            BtnSelectFloatAccountType = new Button();
            txtCode = new TextBox();
            lblCodeWarning = new Label();
            pnlCodeWarning = new Panel();
            pnlCodeWarning.SuspendLayout();
            SuspendLayout();
            // 
            // txtDescription
            // 
            txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtDescription.BackColor = SystemColors.Window;
            txtDescription.BorderStyle = BorderStyle.None;
            txtDescription.Font = new Font("Tahoma", 9.2f);
            txtDescription.ForeColor = Color.FromArgb(26, 46, 53);
            txtDescription.Location = new Point(127, 146);
            txtDescription.Multiline = true;
            txtDescription.Name = "txtDescription";
            txtDescription.Size = new Size(378, 81);
            txtDescription.TabIndex = 4;
            // 
            // chkIsActive
            // 
            chkIsActive.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            chkIsActive.AutoSize = true;
            chkIsActive.BackColor = Color.Transparent;
            chkIsActive.Font = new Font("Tahoma", 9.2f);
            chkIsActive.ForeColor = Color.FromArgb(26, 46, 53);
            chkIsActive.Location = new Point(132, 233);
            chkIsActive.Name = "chkIsActive";
            chkIsActive.Size = new Size(55, 20);
            chkIsActive.TabIndex = 5;
            chkIsActive.Text = "Active";
            chkIsActive.UseVisualStyleBackColor = false;
            // 
            // txtInsertDate
            // 
            txtInsertDate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            txtInsertDate.BackColor = SystemColors.Control;
            txtInsertDate.BorderStyle = BorderStyle.None;
            txtInsertDate.Font = new Font("Tahoma", 9.2f);
            txtInsertDate.ForeColor = Color.FromArgb(26, 46, 53);
            txtInsertDate.Location = new Point(127, 319);
            txtInsertDate.Margin = new Padding(3, 0, 3, 0);
            txtInsertDate.Name = "txtInsertDate";
            txtInsertDate.ReadOnly = true;
            txtInsertDate.Size = new Size(109, 22);
            txtInsertDate.TabIndex = 24;
            // 
            // lblInsertTime
            // 
            lblInsertTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            lblInsertTime.AutoSize = true;
            lblInsertTime.BackColor = Color.Transparent;
            lblInsertTime.Font = new Font("Tahoma", 9.2f);
            lblInsertTime.ForeColor = Color.FromArgb(26, 46, 53);
            lblInsertTime.Location = new Point(329, 321);
            lblInsertTime.Name = "lblInsertTime";
            lblInsertTime.Size = new Size(60, 16);
            lblInsertTime.TabIndex = 7;
            lblInsertTime.Text = "Insert time";
            // 
            // txtInsertTime
            // 
            txtInsertTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            txtInsertTime.BackColor = SystemColors.Control;
            txtInsertTime.BorderStyle = BorderStyle.None;
            txtInsertTime.Font = new Font("Tahoma", 9.2f);
            txtInsertTime.ForeColor = Color.FromArgb(26, 46, 53);
            txtInsertTime.Location = new Point(395, 319);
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
            txtUpdateDate.Font = new Font("Tahoma", 9.2f);
            txtUpdateDate.ForeColor = Color.FromArgb(26, 46, 53);
            txtUpdateDate.Location = new Point(127, 349);
            txtUpdateDate.Margin = new Padding(3, 0, 3, 0);
            txtUpdateDate.Name = "txtUpdateDate";
            txtUpdateDate.ReadOnly = true;
            txtUpdateDate.Size = new Size(109, 22);
            txtUpdateDate.TabIndex = 26;
            // 
            // lblUpdateTime
            // 
            lblUpdateTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            lblUpdateTime.AutoSize = true;
            lblUpdateTime.BackColor = Color.Transparent;
            lblUpdateTime.Font = new Font("Tahoma", 9.2f);
            lblUpdateTime.ForeColor = Color.FromArgb(26, 46, 53);
            lblUpdateTime.Location = new Point(319, 346);
            lblUpdateTime.Name = "lblUpdateTime";
            lblUpdateTime.Size = new Size(70, 16);
            lblUpdateTime.TabIndex = 3;
            lblUpdateTime.Text = "Last edit";
            // 
            // txtUpdateTime
            // 
            txtUpdateTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            txtUpdateTime.BackColor = SystemColors.Control;
            txtUpdateTime.BorderStyle = BorderStyle.None;
            txtUpdateTime.Font = new Font("Tahoma", 9.2f);
            txtUpdateTime.ForeColor = Color.FromArgb(26, 46, 53);
            txtUpdateTime.Location = new Point(395, 346);
            txtUpdateTime.Margin = new Padding(3, 0, 3, 0);
            txtUpdateTime.Name = "txtUpdateTime";
            txtUpdateTime.ReadOnly = true;
            txtUpdateTime.Size = new Size(109, 22);
            txtUpdateTime.TabIndex = 27;
            // 
            // BtnSave
            // 
            BtnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            BtnSave.BackColor = Color.FromArgb(127, 179, 201);
            BtnSave.FlatAppearance.BorderSize = 0;
            BtnSave.FlatStyle = FlatStyle.Flat;
            BtnSave.Font = new Font("Tahoma", 9.2f);
            BtnSave.ForeColor = Color.FromArgb(26, 46, 53);
            BtnSave.Location = new Point(343, 388);
            BtnSave.Name = "BtnSave";
            BtnSave.Size = new Size(80, 30);
            BtnSave.TabIndex = 7;
            BtnSave.Text = "Save";
            BtnSave.UseVisualStyleBackColor = false;
            BtnSave.Click += BtnSave_Click;
            // 
            // BtnCancel
            // 
            BtnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            BtnCancel.BackColor = Color.FromArgb(127, 179, 201);
            BtnCancel.FlatAppearance.BorderSize = 0;
            BtnCancel.FlatStyle = FlatStyle.Flat;
            BtnCancel.Font = new Font("Tahoma", 9.2f);
            BtnCancel.ForeColor = Color.FromArgb(26, 46, 53);
            BtnCancel.Location = new Point(429, 388);
            BtnCancel.Name = "BtnCancel";
            BtnCancel.Size = new Size(80, 30);
            BtnCancel.TabIndex = 8;
            BtnCancel.Text = "Cancel";
            BtnCancel.UseVisualStyleBackColor = false;
            BtnCancel.Click += BtnCancel_Click;
            // 
            // lblDescription
            // 
            lblDescription.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblDescription.AutoSize = true;
            lblDescription.BackColor = Color.Transparent;
            lblDescription.Font = new Font("Tahoma", 9.2f);
            lblDescription.ForeColor = Color.FromArgb(26, 46, 53);
            lblDescription.Location = new Point(56, 148);
            lblDescription.Name = "lblDescription";
            lblDescription.Size = new Size(61, 16);
            lblDescription.TabIndex = 17;
            lblDescription.Text = "Description";
            lblDescription.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblInsertedBy
            // 
            lblInsertedBy.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblInsertedBy.AutoSize = true;
            lblInsertedBy.BackColor = Color.Transparent;
            lblInsertedBy.Font = new Font("Tahoma", 9.2f);
            lblInsertedBy.ForeColor = Color.FromArgb(26, 46, 53);
            lblInsertedBy.Location = new Point(38, 263);
            lblInsertedBy.Name = "lblInsertedBy";
            lblInsertedBy.Size = new Size(79, 16);
            lblInsertedBy.TabIndex = 13;
            lblInsertedBy.Text = "Inserted by";
            lblInsertedBy.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblUpdatedBy
            // 
            lblUpdatedBy.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblUpdatedBy.AutoSize = true;
            lblUpdatedBy.BackColor = Color.Transparent;
            lblUpdatedBy.Font = new Font("Tahoma", 9.2f);
            lblUpdatedBy.ForeColor = Color.FromArgb(26, 46, 53);
            lblUpdatedBy.Location = new Point(47, 293);
            lblUpdatedBy.Name = "lblUpdatedBy";
            lblUpdatedBy.Size = new Size(70, 16);
            lblUpdatedBy.TabIndex = 11;
            lblUpdatedBy.Text = "Last edit";
            lblUpdatedBy.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblInsertDate
            // 
            lblInsertDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblInsertDate.AutoSize = true;
            lblInsertDate.BackColor = Color.Transparent;
            lblInsertDate.Font = new Font("Tahoma", 9.2f);
            lblInsertDate.ForeColor = Color.FromArgb(26, 46, 53);
            lblInsertDate.Location = new Point(56, 324);
            lblInsertDate.Name = "lblInsertDate";
            lblInsertDate.Size = new Size(61, 16);
            lblInsertDate.TabIndex = 9;
            lblInsertDate.Text = "Insert date";
            lblInsertDate.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblUpdateDate
            // 
            lblUpdateDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblUpdateDate.AutoSize = true;
            lblUpdateDate.BackColor = Color.Transparent;
            lblUpdateDate.Font = new Font("Tahoma", 9.2f);
            lblUpdateDate.ForeColor = Color.FromArgb(26, 46, 53);
            lblUpdateDate.Location = new Point(47, 350);
            lblUpdateDate.Name = "lblUpdateDate";
            lblUpdateDate.Size = new Size(70, 16);
            lblUpdateDate.TabIndex = 5;
            lblUpdateDate.Text = "Last edit";
            lblUpdateDate.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtInsertedBy
            // 
            txtInsertedBy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtInsertedBy.BackColor = SystemColors.Control;
            txtInsertedBy.BorderStyle = BorderStyle.None;
            txtInsertedBy.Font = new Font("Tahoma", 9.2f);
            txtInsertedBy.ForeColor = Color.FromArgb(26, 46, 53);
            txtInsertedBy.Location = new Point(127, 259);
            txtInsertedBy.Margin = new Padding(3, 0, 3, 0);
            txtInsertedBy.Name = "txtInsertedBy";
            txtInsertedBy.ReadOnly = true;
            txtInsertedBy.Size = new Size(377, 22);
            txtInsertedBy.TabIndex = 22;
            // 
            // txtUpdatedBy
            // 
            txtUpdatedBy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtUpdatedBy.BackColor = SystemColors.Control;
            txtUpdatedBy.BorderStyle = BorderStyle.None;
            txtUpdatedBy.Font = new Font("Tahoma", 9.2f);
            txtUpdatedBy.ForeColor = Color.FromArgb(26, 46, 53);
            txtUpdatedBy.Location = new Point(127, 289);
            txtUpdatedBy.Margin = new Padding(3, 0, 3, 0);
            txtUpdatedBy.Name = "txtUpdatedBy";
            txtUpdatedBy.ReadOnly = true;
            txtUpdatedBy.Size = new Size(377, 22);
            txtUpdatedBy.TabIndex = 23;
            // 
            // txtId
            // 
            txtId.BackColor = SystemColors.Control;
            txtId.BorderStyle = BorderStyle.None;
            txtId.Font = new Font("Tahoma", 9.2f);
            txtId.ForeColor = Color.FromArgb(26, 46, 53);
            txtId.Location = new Point(127, 17);
            txtId.Margin = new Padding(3, 0, 3, 0);
            txtId.Name = "txtId";
            txtId.ReadOnly = true;
            txtId.Size = new Size(77, 22);
            txtId.TabIndex = 20;
            // 
            // lblId
            // 
            lblId.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblId.AutoSize = true;
            lblId.BackColor = Color.Transparent;
            lblId.Font = new Font("Tahoma", 9.2f);
            lblId.ForeColor = Color.FromArgb(26, 46, 53);
            lblId.Location = new Point(63, 21);
            lblId.Name = "lblId";
            lblId.Size = new Size(54, 16);
            lblId.TabIndex = 21;
            lblId.Text = "ID";
            lblId.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtName.BackColor = SystemColors.Window;
            txtName.BorderStyle = BorderStyle.None;
            txtName.Font = new Font("Tahoma", 9.2f, FontStyle.Regular, GraphicsUnit.Point, 178);
            txtName.ForeColor = Color.FromArgb(26, 46, 53);
            txtName.Location = new Point(210, 49);
            txtName.Margin = new Padding(3, 0, 3, 0);
            txtName.Name = "txtName";
            txtName.Size = new Size(295, 22);
            txtName.TabIndex = 1;
            // 
            // lblCodeName
            // 
            lblCodeName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblCodeName.AutoSize = true;
            lblCodeName.BackColor = Color.Transparent;
            lblCodeName.Font = new Font("Tahoma", 9.2f);
            lblCodeName.ForeColor = Color.FromArgb(26, 46, 53);
            lblCodeName.Location = new Point(47, 52);
            lblCodeName.Name = "lblCodeName";
            lblCodeName.Size = new Size(70, 16);
            lblCodeName.TabIndex = 29;
            lblCodeName.Text = "Code / Name";
            lblCodeName.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblFloatAccount
            // 
            lblFloatAccount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblFloatAccount.AutoSize = true;
            lblFloatAccount.BackColor = Color.Transparent;
            lblFloatAccount.Font = new Font("Tahoma", 9.2f);
            lblFloatAccount.ForeColor = Color.FromArgb(26, 46, 53);
            lblFloatAccount.Location = new Point(31, 115);
            lblFloatAccount.Name = "lblFloatAccount";
            lblFloatAccount.Size = new Size(86, 16);
            lblFloatAccount.TabIndex = 36;
            lblFloatAccount.Text = "Float account";
            lblFloatAccount.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtFloatAccountName
            // 
            txtFloatAccountName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtFloatAccountName.BackColor = SystemColors.Window;
            txtFloatAccountName.BorderStyle = BorderStyle.None;
            txtFloatAccountName.Font = new Font("Tahoma", 9.2f);
            txtFloatAccountName.ForeColor = Color.FromArgb(26, 46, 53);
            txtFloatAccountName.Location = new Point(210, 113);
            txtFloatAccountName.Margin = new Padding(3, 0, 3, 0);
            txtFloatAccountName.Name = "txtFloatAccountName";
            txtFloatAccountName.Size = new Size(295, 22);
            txtFloatAccountName.TabIndex = 3;
            // 
            // txtFloatAccountCode
            // 
            txtFloatAccountCode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtFloatAccountCode.BackColor = SystemColors.Control;
            txtFloatAccountCode.BorderStyle = BorderStyle.None;
            txtFloatAccountCode.Font = new Font("Tahoma", 9.2f);
            txtFloatAccountCode.ForeColor = Color.FromArgb(26, 46, 53);
            txtFloatAccountCode.Location = new Point(127, 113);
            txtFloatAccountCode.Margin = new Padding(3, 0, 3, 0);
            txtFloatAccountCode.Name = "txtFloatAccountCode";
            txtFloatAccountCode.ReadOnly = true;
            txtFloatAccountCode.Size = new Size(77, 22);
            txtFloatAccountCode.TabIndex = 37;
            // 
            // txtFloatAccountType
            // 
            txtFloatAccountType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtFloatAccountType.BackColor = SystemColors.Window;
            txtFloatAccountType.BorderStyle = BorderStyle.None;
            txtFloatAccountType.Font = new Font("Tahoma", 9.2f);
            txtFloatAccountType.ForeColor = Color.FromArgb(26, 46, 53);
            txtFloatAccountType.Location = new Point(169, 81);
            txtFloatAccountType.Margin = new Padding(3, 0, 3, 0);
            txtFloatAccountType.Name = "txtFloatAccountType";
            txtFloatAccountType.Size = new Size(336, 22);
            txtFloatAccountType.TabIndex = 39;
            // 
            // BtnSelectFloatAccountType
            // 
            BtnSelectFloatAccountType.BackColor = Color.Transparent;
            BtnSelectFloatAccountType.BackgroundImage = Properties.Resources.Wizard24x24;
            BtnSelectFloatAccountType.BackgroundImageLayout = ImageLayout.None;
            BtnSelectFloatAccountType.FlatAppearance.BorderSize = 0;
            BtnSelectFloatAccountType.FlatStyle = FlatStyle.Flat;
            BtnSelectFloatAccountType.Font = new Font("Tahoma", 9.2f);
            BtnSelectFloatAccountType.ForeColor = Color.FromArgb(26, 46, 53);
            BtnSelectFloatAccountType.Location = new Point(17, 81);
            BtnSelectFloatAccountType.Name = "BtnSelectFloatAccountType";
            BtnSelectFloatAccountType.RightToLeft = RightToLeft.No;
            BtnSelectFloatAccountType.Size = new Size(146, 25);
            BtnSelectFloatAccountType.TabIndex = 38;
            BtnSelectFloatAccountType.Text = "Account type";
            BtnSelectFloatAccountType.TextAlign = ContentAlignment.MiddleRight;
            BtnSelectFloatAccountType.UseVisualStyleBackColor = false;
            BtnSelectFloatAccountType.Click += BtnSelectFloatAccountType_Click;
            // 
            // txtCode
            // 
            txtCode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtCode.BackColor = SystemColors.Window;
            txtCode.BorderStyle = BorderStyle.None;
            txtCode.Font = new Font("Tahoma", 9.2f);
            txtCode.ForeColor = Color.FromArgb(26, 46, 53);
            txtCode.Location = new Point(127, 49);
            txtCode.Margin = new Padding(3, 0, 3, 0);
            txtCode.Name = "txtCode";
            txtCode.Size = new Size(77, 22);
            txtCode.TabIndex = 0;
            // 
            // lblCodeWarning
            // 
            lblCodeWarning.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblCodeWarning.AutoSize = true;
            lblCodeWarning.BackColor = Color.Transparent;
            lblCodeWarning.Font = new Font("Tahoma", 9.2f);
            lblCodeWarning.ForeColor = Color.FromArgb(26, 46, 53);
            lblCodeWarning.Location = new Point(267, 3);
            lblCodeWarning.Name = "lblCodeWarning";
            lblCodeWarning.Size = new Size(15, 16);
            lblCodeWarning.TabIndex = 40;
            lblCodeWarning.Text = "*";
            // 
            // pnlCodeWarning
            // 
            pnlCodeWarning.BackColor = Color.FromArgb(232, 240, 242);
            pnlCodeWarning.Controls.Add(lblCodeWarning);
            pnlCodeWarning.Font = new Font("Tahoma", 9.2f);
            pnlCodeWarning.ForeColor = Color.FromArgb(26, 46, 53);
            pnlCodeWarning.Location = new Point(17, 392);
            pnlCodeWarning.Name = "pnlCodeWarning";
            pnlCodeWarning.Size = new Size(285, 23);
            pnlCodeWarning.TabIndex = 41;
            // 
            // FrmCashDesk
            // 
            AutoScaleDimensions = new SizeF(96f, 96f);
            ClientSize = new Size(517, 427);
            Controls.Add(pnlCodeWarning);
            Controls.Add(txtFloatAccountType);
            Controls.Add(BtnSelectFloatAccountType);
            Controls.Add(txtFloatAccountCode);
            Controls.Add(lblFloatAccount);
            Controls.Add(txtFloatAccountName);
            Controls.Add(txtCode);
            Controls.Add(lblCodeName);
            Controls.Add(txtUpdatedBy);
            Controls.Add(txtInsertedBy);
            Controls.Add(BtnCancel);
            Controls.Add(BtnSave);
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
            Font = new Font("Tahoma", 9.2f, FontStyle.Regular, GraphicsUnit.Point, 178);
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumFormSize = new Size(533, 466);
            MinimumSize = new Size(533, 466);
            Name = "FrmCashDesk";
            pnlCodeWarning.ResumeLayout(false);
            pnlCodeWarning.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
