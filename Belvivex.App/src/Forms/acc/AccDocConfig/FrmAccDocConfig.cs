/*
 * Edits one accounting document configuration row: its document type, the chart-of-accounts entry
 * it posts to, its debit or credit side, its display order, an optional floating-account source
 * field and notes. Construction fills the side, document-type and float-field lists and then
 * attaches the handlers. The Load handler picks new, edit or read-only mode and, for an existing
 * record, loads it from the database. Choosing a document type, an account or a side reruns
 * SetRecordNumber and SetRecordName, which rebuild the suggested key and name from the current
 * selections. Saving validates the inputs, some of them against the database, then inserts or
 * updates the row inside a transaction and turns constraint violations into messages.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Acc.AccDefinitions;
using Belvivex.App.Forms.acc.AccountigSelector;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using System.Drawing;
using System.Windows.Forms;
using Belvivex.App.Utilities.Logger;
using AccountSide = Belvivex.Core.Constants.AppEnums.AccountSide;
using FloatAccountField = Belvivex.Core.Constants.AppEnums.FloatAccountField;

namespace Belvivex.App.Forms.acc.AccDocConfig
{
    /// <summary>
    /// Modal dialog: the caller passes the id and mode flags and reads DialogResult, which becomes
    /// OK only after a successful save and Cancel from the cancel button.
    /// </summary>
    public class FrmAccDocConfig : BaseForm
    {
        /// <summary>
        /// Each database operation creates and disposes its own short-lived context from this
        /// factory, so no entity stays tracked between calls.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// Row being viewed or edited, null when creating; also the row excluded from the
        /// sort-index and side uniqueness checks.
        /// </summary>
        private readonly long? _id;
        /// <summary>
        /// Fixed at construction; in both SetFormTitle and the Load handler _isReadOnly takes
        /// precedence over _isNew, and _isNew over _id.
        /// </summary>
        private readonly bool _isNew;
        private readonly bool _isReadOnly;
        /// <summary>
        /// Working state rather than the save source: in edit mode it is the loaded entity, and in
        /// new mode the document-type handler creates an empty one on demand. The handlers write
        /// type, side, key, name and float field into it, but SaveData builds the row from the
        /// controls.
        /// </summary>
        private AccDocConfigs? _editData;

        /// <summary>
        /// Set only after a document type is added through btnAddNewDocType_Click, and read only by
        /// ValidateData to accept a selected id of 0.
        /// </summary>
        private AccDocTypes? _createdDocType = null;

        /// <summary>
        /// Chart-of-accounts row the configuration posts to; 0 means none chosen, which
        /// ValidateData rejects and the key and name generators treat as not ready.
        /// </summary>
        private long _selectedChartOfAccountId = 0;

        private System.ComponentModel.IContainer? components = null;
        private TableLayoutPanel tlpMain;
        private CustomComboBox cmbDocType;
        private TextBox txbKey;
        private Label lblKey;
        private TextBox txbDescription;
        private Label lblConfigName;
        private Label lblSide;
        private CustomComboBox cmbSide;
        private Label lblSortIndex;
        private NumericUpDown nudSortIndex;
        private CheckBox chkUseFloatAccount;
        private Label lblNotes;
        private TextBox txbNotes;
        private Button btnAddNewDocType;
        private Button btnWizard;
        private Label lblDocType;
        private Panel pnlDocType;
        private TextBox txbSelectedAccount;
        private FlowLayoutPanel flpButtons;
        private Button btnSave;
        private Button btnCancel;
        private Panel pnlUseFloatAccount;
        private CustomComboBox cmbFloatAccount;
        private Label lblFloatAccount;

        /// <summary>
        /// Shared binding source reused on every reload of the document-type list, so
        /// cmbDocType.DataSource stays a BindingSource that btnAddNewDocType_Click can cast back.
        /// </summary>
        private BindingSource _bsDocType = new();

        public FrmAccDocConfig(
            IDbContextFactory<DBContext> dbContextFactory,
            long? id = null,
            bool isNew = false,
            bool isReadOnly = false)
        {
            // Controls must exist before the fields are set and the loading routine touches them.
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            _id = id;
            _isNew = isNew;
            _isReadOnly = isReadOnly;

            // InitializeAsync attaches the Load handler, so it has to finish before the form is
            // shown or the mode-specific setup never runs.
            this.RunWithHiddenLoading(InitializeAsync);
        }

        /// <summary>
        /// Lists are filled before InitializeEvents attaches the SelectedIndexChanged handlers, so
        /// binding data and resetting selections to -1 does not run the key and name generators
        /// during setup. The method completes synchronously; the await only satisfies the async
        /// signature.
        /// </summary>
        private async Task InitializeAsync()
        {
            SetFormTitle();
            LoadSideComboBox();
            LoadDocTypesComboBox();
            LoadFloatAccountFieldComboBox();
            InitializeEvents();
            await Task.CompletedTask;
        }

        /// <summary>
        /// Title follows the same precedence as the Load handler: read-only, then new, then edit by
        /// id, with a generic title when none applies.
        /// </summary>
        private void SetFormTitle()
        {
            if (_isReadOnly)
            {
                this.Text = "مشاهده تنظیمات سند";
                return;
            }
            if (_isNew)
            {
                this.Text = "تعریف تنظیمات سند جدید";
                return;
            }
            if (_id.HasValue)
            {
                this.Text = "ویرایش تنظیمات سند";
                return;
            }
            this.Text = "تنظیمات سند";
        }

        /// <summary>
        /// Does nothing unless the form was opened read-only. Otherwise it disables every input,
        /// hides Save and relabels Cancel, so closing is the only action left.
        /// </summary>
        private void SetReadOnlyMode()
        {
            if (!_isReadOnly)
            {
                return;
            }

            cmbDocType.Enabled = false;
            txbKey.ReadOnly = true;
            txbDescription.ReadOnly = true;
            txbSelectedAccount.ReadOnly = true;
            cmbSide.Enabled = false;
            nudSortIndex.Enabled = false;
            chkUseFloatAccount.Enabled = false;
            cmbFloatAccount.Enabled = false;
            txbNotes.ReadOnly = true;
            btnWizard.Enabled = false;
            btnAddNewDocType.Enabled = false;
            btnSave.Enabled = false;
            btnSave.Visible = false;
            this.BackColor = SystemColors.Control;
            btnCancel.Text = "بستن";
            btnCancel.Enabled = true;
        }

        /// <summary>
        /// Reads the record with its document type, fills every control from it and then chooses
        /// edit or read-only state. A missing record shows an error and closes the form; any
        /// exception is shown as a message and leaves the form open with whatever was filled so
        /// far.
        /// </summary>
        private void LoadData()
        {
            try
            {
                using var context = _dbContextFactory.CreateDbContext();

                var entity = context.AccDocConfigs
                    .Include(x => x.AccDocType)
                    .FirstOrDefault(x => x.Id == _id);

                if (entity == null)
                {
                    CustomMessageBox.Show("تنظیمات مورد نظر یافت نشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Close();
                    return;
                }

                _editData = entity;
                _selectedChartOfAccountId = _editData.ChartOfAccountId;

                // Only the account name is needed for display; a missing account falls back to
                // BaseTableConstants.NullValue instead of failing.
                string accountName = context.ChartOfAccounts
                    .Where(x => x.Id == _editData.ChartOfAccountId)
                    .Select(x => x.Name)
                    .FirstOrDefault() ?? BaseTableConstants.NullValue;

                // The list is rebuilt with all active types, system ones included, so a record
                // whose type is a system type can still show it.
                var listDocTypes = context.AccDocTypes
                    .Where(x => x.IsActive)
                    .OrderBy(x => x.SortIndex)
                    .ToList();

                _bsDocType.DataSource = listDocTypes;
                cmbDocType.DataSource = _bsDocType;
                cmbDocType.DisplayMember = nameof(AccDocTypes.Name);
                cmbDocType.ValueMember = nameof(AccDocTypes.Id);

                // Selecting by item matches the bound object; if the stored type is inactive and
                // therefore absent from the list, the fallback sets SelectedValue instead.
                var selectedDocType = listDocTypes.FirstOrDefault(x => x.Id == _editData.AccDocTypeId);
                if (selectedDocType != null)
                {
                    cmbDocType.SelectedItem = selectedDocType;
                }
                else
                {
                    cmbDocType.SelectedValue = _editData.AccDocTypeId;
                }

                // Key and name are assigned after the document type is selected, because that
                // selection runs cmbDocType_SelectedIndexChanged, which may regenerate them;
                // assigning them here makes the stored values win.
                txbKey.Text = _editData.ConfigKey;
                txbDescription.Text = _editData.ConfigName;
                txbSelectedAccount.Text = accountName;

                // The side is selected with its handler detached. The handler would regenerate the
                // key and name and overwrite the stored ones just shown.
                if (!string.IsNullOrEmpty(_editData.SideType))
                {
                    cmbSide.SelectedIndexChanged -= cmbSide_SelectedIndexChanged;
                    cmbSide.SelectedValue = _editData.SideType;
                    cmbSide.SelectedIndexChanged += cmbSide_SelectedIndexChanged;
                }

                nudSortIndex.Value = _editData.SortIndex;

                // Selecting the float field before the checkbox lets
                // cmbFloatAccountField_SelectedIndexChanged copy the same code into _editData, so
                // the checkbox handler can reselect it when Checked changes.
                if (!string.IsNullOrEmpty(_editData.FloatAccountSourceField))
                {
                    cmbFloatAccount.SelectedValue = _editData.FloatAccountSourceField;
                }

                chkUseFloatAccount.Checked = _editData.UseFloatAccount;
                // Enabled is set here as well because CheckedChanged does not fire when Checked
                // stays false.
                cmbFloatAccount.Enabled = chkUseFloatAccount.Checked;
                txbNotes.Text = _editData.Description;

                // System records skip EnableEditMode; the notice is shown only when the form was
                // not already opened read-only.
                if (_editData.IsSystem || _isReadOnly)
                {
                    SetReadOnlyMode();
                    if (_editData.IsSystem && !_isReadOnly)
                    {
                        CustomMessageBox.Show("این تنظیمات سیستمی است و امکان ویرایش آن وجود ندارد.", "اطلاعات", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    EnableEditMode();
                }
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show("خطا در بارگذاری اطلاعات: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Makes the inputs editable for a non-system record. Read-only mode is redirected to
        /// SetReadOnlyMode, and a loaded system record returns unchanged. It runs from the Load
        /// handler, after a document type is added and on every document-type change, so repeated
        /// calls must stay harmless.
        /// </summary>
        private void EnableEditMode()
        {
            if (_isReadOnly)
            {
                SetReadOnlyMode();
                return;
            }

            if (_editData != null && _editData.IsSystem)
            {
                return;
            }

            cmbDocType.Enabled = true;
            cmbSide.Enabled = true;
            nudSortIndex.Enabled = true;
            chkUseFloatAccount.Enabled = true;
            // The float-field list stays disabled unless the checkbox is ticked, matching
            // chkUseFloatAccount_CheckedChanged.
            cmbFloatAccount.Enabled = chkUseFloatAccount.Checked;
            txbDescription.ReadOnly = false;
            txbKey.ReadOnly = false;
            txbNotes.ReadOnly = false;
            btnSave.Enabled = true;
            btnSave.Visible = true;
            btnWizard.Enabled = true;
            btnAddNewDocType.Enabled = true;
            btnSave.Focus();
        }

        /// <summary>
        /// Chooses the mode. Read-only and edit modes need an id and close the form with an error
        /// without one; new mode only prepares empty inputs and leaves the document type
        /// unselected.
        /// </summary>
        private void FrmAccDocConfig_Load(object? sender, EventArgs e)
        {
            if (_isReadOnly)
            {
                if (_id.HasValue)
                {
                    LoadData();
                    SetReadOnlyMode();
                    return;
                }

                CustomMessageBox.Show("شناسه رکورد برای مشاهده مشخص نشده است.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
                return;
            }

            if (_isNew)
            {
                btnAddNewDocType.Visible = true;
                btnAddNewDocType.Enabled = true;
                btnSave.Visible = true;
                EnableEditMode();
                // The sort index starts at 1, which is also the control's minimum.
                nudSortIndex.Value = 1;
                chkUseFloatAccount.Checked = false;
                cmbFloatAccount.Enabled = false;
                txbKey.ReadOnly = false;
                return;
            }

            if (_id.HasValue)
            {
                LoadData();
                // LoadData leaves _editData null when the record is missing, and may leave it null
                // after an error; the guard covers both before enabling edits.
                if (_editData != null && !_editData.IsSystem)
                {
                    EnableEditMode();
                }
            }
            else
            {
                CustomMessageBox.Show("شناسه رکورد برای ویرایش مشخص نشده است.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }
        }

        /// <summary>
        /// Binds anonymous Text/Value pairs built from the AccountSide enum items. SelectedValue
        /// therefore holds the side code that is saved and compared, while SetRecordName reads the
        /// Text property by reflection because the item type has no name. No side is preselected.
        /// </summary>
        private void LoadSideComboBox()
        {
            var sideItems = AppEnumHelper.GetEnumItems<AccountSide>()
                .Select(x => new
                {
                    Text = x.Name,
                    Value = x.Code
                })
                .ToList();

            cmbSide.DisplayMember = "Text";
            cmbSide.ValueMember = "Value";
            cmbSide.DataSource = sideItems;
            cmbSide.SelectedIndex = -1;
        }
        /// <summary>
        /// New mode lists only active non-system types and clears the selection; other modes list
        /// all active types and leave the selection to LoadData. Both branches order by SortIndex.
        /// It runs again after a type is added so the new type appears.
        /// </summary>
        private void LoadDocTypesComboBox()
        {
            try
            {
                List<AccDocTypes> listDocTypes;

                if (_isNew)
                {
                    using var context = _dbContextFactory.CreateDbContext();

                    listDocTypes = context.AccDocTypes
                        .Where(x => !x.IsSystem && x.IsActive)
                        .OrderBy(x => x.SortIndex)
                        .ToList();
                }
                else
                {
                    using var context = _dbContextFactory.CreateDbContext();
                    listDocTypes = context.AccDocTypes
                        .Where(x => x.IsActive)
                        .OrderBy(x => x.SortIndex)
                        .ToList();
                }

                // DataSource is assigned before DisplayMember and ValueMember on the shared
                // binding source; reassigning it on a reload can raise SelectedIndexChanged once
                // handlers are attached.
                _bsDocType.DataSource = listDocTypes;
                cmbDocType.DataSource = _bsDocType;
                cmbDocType.DisplayMember = nameof(AccDocTypes.Name);
                cmbDocType.ValueMember = nameof(AccDocTypes.Id);

                if (_isNew)
                {
                    cmbDocType.SelectedIndex = -1;
                }
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show("خطا در بارگذاری انواع سند: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Binds EnumItem objects directly, so SaveData, ValidateData and the handlers can cast
        /// SelectedItem to EnumItem&lt;FloatAccountField&gt; and read its Code.
        /// </summary>
        private void LoadFloatAccountFieldComboBox()
        {
            var items = AppEnumHelper.GetEnumItems<FloatAccountField>();
            cmbFloatAccount.DisplayMember = nameof(EnumItem<FloatAccountField>.Name);
            cmbFloatAccount.ValueMember = nameof(EnumItem<FloatAccountField>.Code);
            cmbFloatAccount.DataSource = items;
            cmbFloatAccount.SelectedIndex = -1;
        }
        /// <summary>
        /// Load is wired here together with the control events, so the mode setup depends on this
        /// method having run.
        /// </summary>
        private void InitializeEvents()
        {
            cmbDocType.SelectedIndexChanged += cmbDocType_SelectedIndexChanged;
            cmbSide.SelectedIndexChanged += cmbSide_SelectedIndexChanged;
            cmbFloatAccount.SelectedIndexChanged += cmbFloatAccountField_SelectedIndexChanged;
            chkUseFloatAccount.CheckedChanged += chkUseFloatAccount_CheckedChanged;

            this.btnAddNewDocType.Click += btnAddNewDocType_Click;
            this.btnWizard.Click += btnWizard_Click;
            this.Load += FrmAccDocConfig_Load;
            btnSave.Click += BtnSave_Click;
            btnCancel.Click += btnCancel_Click;
        }
        private void BtnSave_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(BtnSaveClickAsync, "ذخیره تنظیمات اسناد");
        }
        /// <summary>
        /// Read-only mode is refused first, then validation with its database lookups and messages
        /// runs fully before SaveData is handed to ButtonHelper.RunFullLockAsync with btnSave.
        /// </summary>
        private async Task BtnSaveClickAsync()
        {
            if (_isReadOnly)
            {
                CustomMessageBox.Show("حالت ویرایش فعال نیست، امکان ذخیره وجود ندارد.", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (!ValidateData())
                return;

            await ButtonHelper.RunFullLockAsync(btnSave, SaveData);
        }
        /// <summary>
        /// Builds the row from the controls inside one transaction. New rows get creation fields
        /// and version 1; existing rows are reloaded by _id and get update fields with the version
        /// raised by one, so 3 becomes 4. On success it commits, reports, sets DialogResult to OK
        /// and closes; any failure rolls back and returns false with the form still open.
        /// </summary>
        private async Task<bool> SaveData()
        {
            using var context = _dbContextFactory.CreateDbContext();
            await using var transaction = await context.Database.BeginTransactionAsync();

            try
            {
                // ValidateData has already required a selection, so this conversion expects a
                // numeric id.
                long accDocTypeId = Convert.ToInt64(cmbDocType.SelectedValue);
                AccDocConfigs? entity;
                if (_isNew)
                {
                    entity = new AccDocConfigs
                    {
                        IsSystem = false,
                        IsActive = true,
                        UniqueId = Guid.NewGuid(),
                        InsertedBy = Session.Current.UserId,
                        InsertServerDateTime = DateTimeHelper.GetServerDateTime(context),
                        UpdateVersion = 1
                    };
                    context.AccDocConfigs.Add(entity);
                }
                else
                {
                    entity = await context.AccDocConfigs.FirstOrDefaultAsync(x => x.Id == _id);
                    if (entity == null)
                    {
                        CustomMessageBox.Show("رکورد مورد نظر یافت نشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        await transaction.RollbackAsync();
                        return false;
                    }
                    entity.UpdatedBy = Session.Current.UserId;
                    entity.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
                    entity.UpdateVersion += 1;
                }

                entity.AccDocTypeId = accDocTypeId;
                // The type code is read through GetDocTypeCodeById on a separate context, outside
                // this transaction; an id it cannot find is stored as UNKNOWN.
                entity.AccDocTypeCode = GetDocTypeCodeById(accDocTypeId);
                entity.ConfigKey = txbKey.Text.Trim();
                entity.ConfigName = txbDescription.Text.Trim();
                entity.ChartOfAccountId = _selectedChartOfAccountId;
                // The account key is copied beside the id; if the account row is not found, the
                // key is stored as null.
                entity.ChartOfAccountKey = (await context.ChartOfAccounts.FindAsync(_selectedChartOfAccountId))?.Key;
                entity.SideType = cmbSide.SelectedValue?.ToString();
                entity.SortIndex = (int)nudSortIndex.Value;
                // Every configuration saved here is non-optional and takes its amount from
                // StringConstants.AmountField; the form has no controls for either.
                entity.IsOptional = false;
                entity.AmountSourceField = StringConstants.AmountField;
                entity.Description = txbNotes.Text.Trim();
                // Unticking clears the stored source field, so a later edit starts with no float
                // field selected.
                if (chkUseFloatAccount.Checked)
                {
                    entity.UseFloatAccount = true;
                    entity.FloatAccountSourceField = (cmbFloatAccount.SelectedItem as EnumItem<FloatAccountField>)?.Code;
                }
                else
                {
                    entity.UseFloatAccount = false;
                    entity.FloatAccountSourceField = null;
                }
                await context.SaveChangesAsync();
                await transaction.CommitAsync();

                CustomMessageBox.Show("ذخیره تنظیمات با موفقیت انجام شد.", "موفقیت", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.DialogResult = DialogResult.OK;
                this.Close();
                return true;
            }
            catch (DbUpdateException dbEx)
            {
                await transaction.RollbackAsync();

                // Each rule ties a database constraint name to a title, a message, a control to
                // focus and an icon; the list is passed with the exception to
                // DbExceptionHelper.Handle.
                var rules = new[]
                {
                    DbConstraintRuleBuilder.For(DatabaseConstraintConstants.ConstraintId_Configs_UQ_ConfigName_DocType, "نام تنظیمات تکراری است",  "این نام برای این نوع سند قبلاً ثبت شده است. لطفاً نام دیگری انتخاب کنید.",txbKey,MessageBoxIcon.Warning),
                    DbConstraintRuleBuilder.For(DatabaseConstraintConstants.ConstraintId_Configs_FK_ChartOfAccountId, "حساب معرفی شده معتبر نیست", "لطفاً از دکمه جستجو یک حساب کل تفصیل را انتخاب کنید.",cmbDocType,MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(DatabaseConstraintConstants.ConstraintId_Configs_FK_AccDocTypeId, "نوع سند نامشخص است", "لطفاً نوع سند مورد نظر را انتخاب کنید.",btnWizard,MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(DatabaseConstraintConstants.ConstraintId_Configs_FK, "عدم موفق به کنترل رفrentMemberId نوع سند", "لطفاً نوع سند مورد نظر را انتخاب کنید.",btnWizard,MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For("UQ_AccDocType_Materials_Code", "عدم موفق به کنترل کد تکراری", "برای تشخیص تکراری بودن نام ذخیره شده امکان فراهم نشد.", null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For("UQ_AccDocType_Materials_Name", "عدم موفق به کنترل نام تکراری", "برای تشخیص تکراری بودن نام ذخیره شده امکان فراهم نشد.", null, MessageBoxIcon.Error)
                };

                // The raw input values are attached as extra context for the handled exception.
                string extraInfo = $"""

                    Code: {txbKey.Text}
                    Name: {txbDescription.Text}
                    DocTypeId: {cmbDocType.SelectedValue}
                    ChartOfAccountId: {_selectedChartOfAccountId}
                    IsNew: {_isNew}
                    EditId: {_id}
                    """;
                DbExceptionHelper.Handle(dbEx, rules, null, extraInfo);
                return false;
            }
            catch (Exception ex)
            {
                // Any other error is shown to the user and logged together with the key text.
                await transaction.RollbackAsync();
                CustomMessageBox.Show("خطا در ذخیره اطلاعات: " + ex.Message,
                    "خطا",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                AppLogger.LogError(ex, "خطا در ذخیره اطلاعات در بخش تنظیمات اسناد: " + txbKey.Text);
                return false;
            }
        }
        /// <summary>
        /// Checks in a fixed order and stops at the first failure, showing a message and focusing
        /// the field to fix. Several checks query the database on every call. The side uniqueness
        /// check is skipped when no side is chosen; the later required-side check then catches that
        /// case.
        /// </summary>
        private bool ValidateData()
        {
            if (cmbDocType.SelectedItem is null || cmbDocType.SelectedValue is null)
            {
                CustomMessageBox.Show("انتخاب نوع سند الزامی است.", "توجه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                cmbDocType.Focus();
                return false;
            }

            long selectedDocTypeId = Convert.ToInt64(cmbDocType.SelectedValue);

            // A selected value of 0 passes only after a document type has been created through
            // btnAddNewDocType_Click.
            if (selectedDocTypeId == 0 && _createdDocType == null)
            {
                CustomMessageBox.Show("لطفاً نوع سند را از فهرست انتخاب کنید یا یک سند جدید ایجاد نمایید.", "توجه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                btnAddNewDocType.Focus();
                return false;
            }

            if (nudSortIndex.Value <= 0)
            {
                CustomMessageBox.Show("ترتیب نمایش باید عدد مثبت باشد.", "توجه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                nudSortIndex.Focus();
                return false;
            }

            int currentSortIndex = (int)nudSortIndex.Value;
            // Uniqueness is per document type. Example: type 5 has configs with sort indexes 1 and
            // 2; editing the row that holds 2 and keeping 2 passes because _id is excluded, while
            // a new row choosing 2 fails.
            if (!IsSortIndexUnique(selectedDocTypeId, currentSortIndex, _id))
            {
                CustomMessageBox.Show(
                    $"علامت {currentSortIndex} قبلاً برای این نوع سند استفاده شده است. لطفاً عدد دیگری انتخاب کنید.",
                    "خطای تکراری بودن",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                nudSortIndex.Focus();
                nudSortIndex.Select(0, nudSortIndex.Text.Length);
                return false;
            }

            string? selectedSide = cmbSide.SelectedValue?.ToString();

            if (!string.IsNullOrEmpty(selectedSide) && !IsSideUnique(selectedDocTypeId, selectedSide, _id))
            {
                // Any code other than the Debit code is named as Credit in the message.
                string nameSide = selectedSide == AccountSide.Debit.GetCode() ? AccountSide.Debit.GetName() : AccountSide.Credit.GetName();
                CustomMessageBox.Show($"برای این نوع سند، یک ردیف با سمت {nameSide} قبلاً ثبت شده است. هر سند فقط می‌تواند یک ردیف بدهکار و یک ردیف بستانکار داشته باشد.", "خطای تکراری بودن", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                cmbSide.Focus();
                return false;
            }

            if (string.IsNullOrWhiteSpace(txbKey.Text))
            {
                CustomMessageBox.Show("وارد کردن کد الزامی است.", "توجه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txbKey.Focus();
                return false;
            }

            if (string.IsNullOrWhiteSpace(txbDescription.Text))
            {
                CustomMessageBox.Show("وارد کردن نام پیکربندی الزامی است.", "توجه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txbDescription.Focus();
                return false;
            }

            if (_selectedChartOfAccountId <= 0)
            {
                CustomMessageBox.Show("انتخاب حساب کل تفصیل الزامی است.", "توجه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                btnWizard.Focus();
                return false;
            }
            if (cmbSide.SelectedItem is null)
            {
                CustomMessageBox.Show("انتخاب سمت بدهکار  یا بستانکار الزامی است", "توجه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                cmbSide.Focus();
                return false;
            }
            if (chkUseFloatAccount.Checked)
            {
                if (cmbFloatAccount.SelectedItem == null)
                {
                    CustomMessageBox.Show("لطفاً منبع دریافت حساب شناور را مشخص کنید.",
                        "توجه",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    cmbFloatAccount.Focus();
                    return false;
                }


                var selectedField = cmbFloatAccount.SelectedItem as EnumItem<FloatAccountField>;
                string? fieldCode = selectedField?.Code;
                if (string.IsNullOrEmpty(fieldCode))
                {
                    CustomMessageBox.Show("خطا در شناسایی منبع حساب شناور.",
                                        "خطای سیستمی",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
                    cmbFloatAccount.Focus();
                    return false;
                }
            }

            // Only new rows are checked for a duplicate key within the chosen document type;
            // database errors in this check are swallowed and validation passes.
            if (_isNew && selectedDocTypeId > 0)
            {
                try
                {
                    using var context = _dbContextFactory.CreateDbContext();

                    var existing = context.AccDocConfigs
                        .Any(x => x.AccDocTypeId == selectedDocTypeId && x.ConfigKey == txbKey.Text.Trim());

                    if (existing)
                    {
                        CustomMessageBox.Show($"نام {txbKey.Text.Trim()} قبلاً برای این نوع سند ثبت شده است. لطفاً از نام متفاوتی استفاده کنید.",
                                            "خطای تکراری بودن",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Warning);
                        txbKey.Focus();
                        txbKey.SelectAll();
                        return false;
                    }
                }
                catch
                {
                }
            }

            return true;
        }


        /// <summary>
        /// Returns true when no other config of the same document type uses the index. The current
        /// row is excluded only for a positive editId, and new rows pass null. A query failure also
        /// returns true, so this check never blocks on its own error.
        /// </summary>
        private bool IsSortIndexUnique(long accDocTypeId, int sortIndex, long? editId = null)
        {
            try
            {
                using var context = _dbContextFactory.CreateDbContext();

                IQueryable<AccDocConfigs> query = context.AccDocConfigs
                    .Where(x => x.AccDocTypeId == accDocTypeId && x.SortIndex == sortIndex);

                if (editId.HasValue && editId.Value > 0)
                {
                    query = query.Where(x => x.Id != editId.Value);
                }

                return !query.Any();
            }
            catch
            {
                return true;
            }
        }
        /// <summary>
        /// Same pattern as IsSortIndexUnique, applied to the side code: no other config of the
        /// document type may share the side, the edited row is excluded, and a query failure
        /// returns true.
        /// </summary>
        private bool IsSideUnique(long accDocTypeId, string sideCode, long? editId = null)
        {
            try
            {
                using var context = _dbContextFactory.CreateDbContext();

                IQueryable<AccDocConfigs> query = context.AccDocConfigs
                    .Where(x => x.AccDocTypeId == accDocTypeId && x.SideType == sideCode);

                if (editId.HasValue && editId.Value > 0)
                {
                    query = query.Where(x => x.Id != editId.Value);
                }

                return !query.Any();
            }
            catch
            {
                return true;
            }
        }
        private void btnCancel_Click(object? sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Looks the type up in its own context; a missing type or any error yields the literal
        /// code UNKNOWN.
        /// </summary>
        private string GetDocTypeCodeById(long id)
        {
            try
            {
                using var context = _dbContextFactory.CreateDbContext();
                var docType = context.AccDocTypes.Find(id);
                return docType?.Code ?? "UNKNOWN";
            }
            catch
            {
                return "UNKNOWN";
            }
        }
        /// <summary>
        /// Suggests the key as type code, account key and side code joined by hyphens, so type code
        /// SAL, account key 1101 and side code D give SAL-1101-D, and writes it to txbKey and
        /// _editData. It does nothing until a document type with a positive id is selected and an
        /// account is chosen. Errors only go to the console and leave the current key as it was.
        /// </summary>
        private void SetRecordNumber()
        {
            try
            {
                AccDocTypes? docType = cmbDocType.SelectedItem as AccDocTypes;
                if (docType == null || docType.Id <= 0)
                {
                    return;
                }

                if (_editData == null)
                {
                    // In new mode _editData is created here on demand so the type can be recorded
                    // before any record exists.
                    _editData = new AccDocConfigs();
                }
                _editData.AccDocTypeId = docType.Id;
                _editData.AccDocTypeCode = docType.Code;

                string sideValue = BaseTableConstants.NullValue;
                if (cmbSide.SelectedItem != null && cmbSide.SelectedValue != null)
                {
                    sideValue = cmbSide.SelectedValue.ToString() ?? string.Empty;
                }

                if ((_editData?.AccDocTypeId > 0) &&
                    (_selectedChartOfAccountId > 0) &&
                    (!string.IsNullOrEmpty(sideValue)))
                {
                    string typeCode = _editData?.AccDocTypeCode ?? BaseTableConstants.NullValue;

                    string accountName = BaseTableConstants.NullValue;
                    using var context = _dbContextFactory.CreateDbContext();
                    // The account's Key, not its Name, becomes the middle part of the suggested
                    // code.
                    var account = context.ChartOfAccounts.Where(x => x.Id == _selectedChartOfAccountId).Select(x => x.Key).FirstOrDefault();
                    if (account != null)
                    {
                        accountName = account!;
                    }
                    if (!string.IsNullOrEmpty(typeCode) && !string.IsNullOrEmpty(accountName) && !string.IsNullOrEmpty(sideValue))
                    {
                        string generatedKey = $"{typeCode}-{accountName}-{sideValue}";
                        txbKey.Text = generatedKey;
                        if (_editData != null)
                        {
                            _editData.ConfigKey = generatedKey;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("خطا در تولید پیشنهاد کد حساب: " + ex.Message);
            }
        }
        /// <summary>
        /// Builds the suggested name as the document type name, a slash, the account name, a dash
        /// and the side's display text, so type Sales, account Cash and side text Debit give
        /// Sales/Cash - Debit. It has the same guards and console-only error handling as
        /// SetRecordNumber and writes to txbDescription and _editData.
        /// </summary>
        private void SetRecordName()
        {
            try
            {
                AccDocTypes? docType = cmbDocType.SelectedItem as AccDocTypes;
                if (docType == null || docType.Id <= 0)
                {
                    return;
                }

                if (_editData == null)
                {
                    _editData = new AccDocConfigs();
                }
                _editData.AccDocTypeId = docType.Id;
                _editData.AccDocTypeCode = docType.Code;

                string sideValue = BaseTableConstants.NullValue;
                if (cmbSide.SelectedItem != null && cmbSide.SelectedValue != null)
                {
                    object selectedSide = cmbSide.SelectedItem;
                    // Side items are anonymous objects, so their Text property can only be read by
                    // reflection.
                    var textProperty = selectedSide.GetType().GetProperty("Text");
                    if (textProperty != null)
                    {
                        sideValue = textProperty.GetValue(selectedSide)?.ToString() ?? BaseTableConstants.NullValue;
                    }
                }

                if ((_editData?.AccDocTypeId > 0) &&
                    (_selectedChartOfAccountId > 0) &&
                    (!string.IsNullOrEmpty(sideValue)))
                {
                    string documentName = docType.Name;

                    string accountName = BaseTableConstants.NullValue;
                    using var context = _dbContextFactory.CreateDbContext();
                    var account = context.ChartOfAccounts.Where(x => x.Id == _selectedChartOfAccountId)
                        .Select(x => new
                        {
                            key = x.Key,
                            name = x.Name
                        }).FirstOrDefault();
                    if (account != null)
                    {
                        accountName = account.name ?? BaseTableConstants.NullValue;
                    }

                    if (!string.IsNullOrEmpty(documentName) && !string.IsNullOrEmpty(accountName) && !string.IsNullOrEmpty(sideValue))
                    {
                        string generatedKey = $"{documentName}/{accountName} - {sideValue}";
                        txbDescription.Text = generatedKey;
                        if (_editData != null)
                        {
                            _editData.ConfigName = generatedKey;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("خطا در تولید پیشنهاد کد حساب: " + ex.Message);
            }
        }
        /// <summary>
        /// Opens the document-type form in new mode. On OK with a created type it reloads the list,
        /// selects the new type, records it and rebuilds the key and name. The dialog is disposed
        /// in every case.
        /// </summary>
        private void btnAddNewDocType_Click(object? sender, EventArgs e)
        {
            var frmDocType = new FrmAccDocType(_dbContextFactory, null, Belvivex.Core.Constants.AppEnums.FormMode.New);
            try
            {
                if (frmDocType.ShowDialog() == DialogResult.OK && frmDocType.CreatedDocType != null)
                {
                    // Reloading replaces the data source and, in new mode, clears the selection,
                    // so the new type has to be found and selected again by id.
                    LoadDocTypesComboBox();
                    var bindingSource = cmbDocType.DataSource as BindingSource;
                    var item = bindingSource?.Cast<AccDocTypes>().FirstOrDefault(x => x.Id == frmDocType.CreatedDocType.Id);
                    if (item != null)
                    {
                        cmbDocType.SelectedItem = item;
                    }
                    else
                    {
                        cmbDocType.SelectedValue = frmDocType.CreatedDocType.Id;
                    }

                    _createdDocType = frmDocType.CreatedDocType;

                    EnableEditMode();
                    SetRecordNumber();
                    SetRecordName();
                }
            }
            finally
            {
                frmDocType.Dispose();
            }
        }
        /// <summary>
        /// The button is disabled while the account selector is open and re-enabled in finally,
        /// even if opening fails. The selector gets a context that is disposed when the handler
        /// ends. On OK the chosen id is kept, the box shows code and title, and the key and name
        /// are rebuilt.
        /// </summary>
        private void btnWizard_Click(object? sender, EventArgs e)
        {
            btnWizard.Enabled = false;
            try
            {
                using var context = _dbContextFactory.CreateDbContext();
                using var selector = new FrmChartOfAccountSelector(context);
                {
                    if (selector.ShowDialog() == DialogResult.OK)
                    {
                        _selectedChartOfAccountId = selector.SelectedId;
                        txbSelectedAccount.Text = selector.SelectedCode + " - " + selector.SelectedTitle;

                        SetRecordNumber();
                        SetRecordName();
                    }
                }
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show("خطا در باز کردن فرم حساب‌ها: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                btnWizard.Enabled = true;
            }
        }
        /// <summary>
        /// Runs on every selection change, including those made in code by LoadData and
        /// btnAddNewDocType_Click. It ignores an empty selection, records the type in _editData,
        /// creating it when needed, and then rebuilds the key and name.
        /// </summary>
        private void cmbDocType_SelectedIndexChanged(object? sender, EventArgs e)
        {
            try
            {
                AccDocTypes? docType = cmbDocType.SelectedItem as AccDocTypes;
                if (docType == null || docType.Id <= 0)
                {
                    return;
                }

                if (_editData == null)
                {
                    _editData = new AccDocConfigs();
                }
                _editData.AccDocTypeId = docType.Id;
                _editData.AccDocTypeCode = docType.Code;

                EnableEditMode();
                SetRecordNumber();
                SetRecordName();
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show("خطا در باز کردن فرم حساب‌ها: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Keeps the float field in _editData in step with the list so
        /// chkUseFloatAccount_CheckedChanged can restore it; nothing is recorded before _editData
        /// exists.
        /// </summary>
        private void cmbFloatAccountField_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (cmbFloatAccount.SelectedItem != null)
            {
                var enumItem = cmbFloatAccount.SelectedItem as EnumItem<FloatAccountField>;
                string? selectedCode = enumItem?.Code;
                if (_editData != null)
                {
                    _editData.FloatAccountSourceField = selectedCode;
                }
            }
        }
        /// <summary>
        /// In new mode this does nothing until a document-type selection has created _editData, so
        /// picking the side first leaves key and name unchanged until the type is chosen.
        /// </summary>
        private void cmbSide_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (_editData != null && cmbSide.SelectedValue != null)
            {
                _editData.SideType = cmbSide.SelectedValue.ToString();
                SetRecordNumber();
                SetRecordName();
            }
        }
        /// <summary>
        /// Ticking restores the field stored in _editData if there is one, otherwise it selects the
        /// first item; unticking clears the selection and resets the float settings on _editData.
        /// SaveData still reads the checkbox and the list directly.
        /// </summary>
        private void chkUseFloatAccount_CheckedChanged(object? sender, EventArgs e)
        {
            cmbFloatAccount.Enabled = chkUseFloatAccount.Checked;

            if (chkUseFloatAccount.Checked)
            {
                if (_editData != null && !string.IsNullOrEmpty(_editData.FloatAccountSourceField))
                {
                    foreach (var item in cmbFloatAccount.Items)
                    {
                        if (item is EnumItem<FloatAccountField> floatItem &&
                            floatItem.Code == _editData.FloatAccountSourceField)
                        {
                            cmbFloatAccount.SelectedItem = item;
                            break;
                        }
                    }
                }
                else if (cmbFloatAccount.Items.Count > 0)
                {
                    cmbFloatAccount.SelectedIndex = 0;
                }
            }
            else
            {
                cmbFloatAccount.SelectedIndex = -1;
                if (_editData != null)
                {
                    _editData.FloatAccountSourceField = null;
                    _editData.UseFloatAccount = false;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a two-column layout of 30% labels and 70% inputs over eleven fixed-height rows.
        /// The key and name boxes start read-only and become editable through EnableEditMode, and
        /// the sort index has a minimum and default of 1.
        /// </summary>
        private void InitializeComponent()
        {
            tlpMain = new TableLayoutPanel();
            cmbFloatAccount = new CustomComboBox();
            lblFloatAccount = new Label();
            lblDocType = new Label();
            lblSortIndex = new Label();
            nudSortIndex = new NumericUpDown();
            pnlUseFloatAccount = new Panel();
            chkUseFloatAccount = new CheckBox();
            txbSelectedAccount = new TextBox();
            btnWizard = new Button();
            lblConfigName = new Label();
            cmbSide = new CustomComboBox();
            lblSide = new Label();
            lblKey = new Label();
            txbKey = new TextBox();
            txbDescription = new TextBox();
            pnlDocType = new Panel();
            btnAddNewDocType = new Button();
            cmbDocType = new CustomComboBox();
            flpButtons = new FlowLayoutPanel();
            btnSave = new Button();
            btnCancel = new Button();
            txbNotes = new TextBox();
            lblNotes = new Label();
            tlpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudSortIndex).BeginInit();
            pnlUseFloatAccount.SuspendLayout();
            pnlDocType.SuspendLayout();
            flpButtons.SuspendLayout();
            SuspendLayout();
            // 
            // tlpMain
            // 
            tlpMain.BackColor = Color.FromArgb(232, 240, 242);
            tlpMain.ColumnCount = 2;
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70F));
            tlpMain.Controls.Add(cmbFloatAccount, 1, 7);
            tlpMain.Controls.Add(lblFloatAccount, 0, 7);
            tlpMain.Controls.Add(lblDocType, 0, 0);
            tlpMain.Controls.Add(lblSortIndex, 0, 5);
            tlpMain.Controls.Add(nudSortIndex, 1, 5);
            tlpMain.Controls.Add(pnlUseFloatAccount, 0, 6);
            tlpMain.Controls.Add(txbSelectedAccount, 1, 1);
            tlpMain.Controls.Add(btnWizard, 0, 1);
            tlpMain.Controls.Add(lblConfigName, 0, 4);
            tlpMain.Controls.Add(cmbSide, 1, 2);
            tlpMain.Controls.Add(lblSide, 0, 2);
            tlpMain.Controls.Add(lblKey, 0, 3);
            tlpMain.Controls.Add(txbKey, 1, 3);
            tlpMain.Controls.Add(txbDescription, 1, 4);
            tlpMain.Controls.Add(pnlDocType, 1, 0);
            tlpMain.Controls.Add(flpButtons, 1, 9);
            tlpMain.Controls.Add(txbNotes, 1, 8);
            tlpMain.Controls.Add(lblNotes, 0, 8);
            tlpMain.Dock = DockStyle.Fill;
            tlpMain.Font = new Font("Tahoma", 9.2F);
            tlpMain.ForeColor = Color.FromArgb(26, 46, 53);
            tlpMain.Location = new Point(0, 0);
            tlpMain.Name = "tlpMain";
            tlpMain.Padding = new Padding(20, 19, 20, 19);
            tlpMain.RowCount = 11;
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 33F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 33F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 33F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 33F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 33F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 33F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 33F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 70F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 45F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tlpMain.Size = new Size(584, 425);
            tlpMain.TabIndex = 0;
            // 
            // cmbFloatAccount
            // 
            cmbFloatAccount.BackColor = Color.FromArgb(127, 179, 201);
            cmbFloatAccount.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbFloatAccount.FlatStyle = FlatStyle.Flat;
            cmbFloatAccount.Font = new Font("Tahoma", 9.2F);
            cmbFloatAccount.ForeColor = Color.FromArgb(26, 46, 53);
            cmbFloatAccount.Location = new Point(133, 255);
            cmbFloatAccount.Name = "cmbFloatAccount";
            cmbFloatAccount.Size = new Size(265, 22);
            cmbFloatAccount.TabIndex = 32;
            // 
            // lblFloatAccount
            // 
            lblFloatAccount.AutoSize = true;
            lblFloatAccount.BackColor = Color.Transparent;
            lblFloatAccount.Font = new Font("Tahoma", 9.2F);
            lblFloatAccount.ForeColor = Color.FromArgb(26, 46, 53);
            lblFloatAccount.Location = new Point(438, 258);
            lblFloatAccount.Margin = new Padding(3, 6, 3, 3);
            lblFloatAccount.Name = "lblFloatAccount";
            lblFloatAccount.Size = new Size(123, 16);
            lblFloatAccount.TabIndex = 31;
            lblFloatAccount.Text = "منبع حساب شناور:";
            lblFloatAccount.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblDocType
            // 
            lblDocType.AutoSize = true;
            lblDocType.BackColor = Color.Transparent;
            lblDocType.Font = new Font("Tahoma", 9.2F);
            lblDocType.ForeColor = Color.FromArgb(26, 46, 53);
            lblDocType.Location = new Point(423, 25);
            lblDocType.Margin = new Padding(3, 6, 3, 3);
            lblDocType.Name = "lblDocType";
            lblDocType.Size = new Size(138, 16);
            lblDocType.TabIndex = 27;
            lblDocType.Text = "نوع سند:";
            lblDocType.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblSortIndex
            // 
            lblSortIndex.AutoSize = true;
            lblSortIndex.BackColor = Color.Transparent;
            lblSortIndex.Font = new Font("Tahoma", 9.2F);
            lblSortIndex.ForeColor = Color.FromArgb(26, 46, 53);
            lblSortIndex.Location = new Point(475, 192);
            lblSortIndex.Margin = new Padding(3, 6, 3, 3);
            lblSortIndex.Name = "lblSortIndex";
            lblSortIndex.Size = new Size(86, 16);
            lblSortIndex.TabIndex = 0;
            lblSortIndex.Text = "ترتیب نمایش:";
            lblSortIndex.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // nudSortIndex
            // 
            nudSortIndex.BackColor = SystemColors.Window;
            nudSortIndex.BorderStyle = BorderStyle.FixedSingle;
            nudSortIndex.Font = new Font("Tahoma", 9.2F);
            nudSortIndex.ForeColor = Color.FromArgb(26, 46, 53);
            nudSortIndex.Location = new Point(320, 189);
            nudSortIndex.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            nudSortIndex.Name = "nudSortIndex";
            nudSortIndex.Size = new Size(78, 22);
            nudSortIndex.TabIndex = 6;
            nudSortIndex.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // pnlUseFloatAccount
            // 
            pnlUseFloatAccount.BackColor = Color.FromArgb(232, 240, 242);
            tlpMain.SetColumnSpan(pnlUseFloatAccount, 2);
            pnlUseFloatAccount.Controls.Add(chkUseFloatAccount);
            pnlUseFloatAccount.Font = new Font("Tahoma", 9.2F);
            pnlUseFloatAccount.ForeColor = Color.FromArgb(26, 46, 53);
            pnlUseFloatAccount.Location = new Point(20, 219);
            pnlUseFloatAccount.Margin = new Padding(0);
            pnlUseFloatAccount.Name = "pnlUseFloatAccount";
            pnlUseFloatAccount.Size = new Size(544, 33);
            pnlUseFloatAccount.TabIndex = 30;
            // 
            // chkUseFloatAccount
            // 
            chkUseFloatAccount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            chkUseFloatAccount.AutoSize = true;
            chkUseFloatAccount.BackColor = Color.Transparent;
            chkUseFloatAccount.Font = new Font("Tahoma", 9.2F);
            chkUseFloatAccount.ForeColor = Color.FromArgb(26, 46, 53);
            chkUseFloatAccount.Location = new Point(203, 7);
            chkUseFloatAccount.Margin = new Padding(3, 7, 3, 7);
            chkUseFloatAccount.Name = "chkUseFloatAccount";
            chkUseFloatAccount.RightToLeft = RightToLeft.No;
            chkUseFloatAccount.Size = new Size(338, 20);
            chkUseFloatAccount.TabIndex = 10;
            chkUseFloatAccount.Text = "استفاده از حساب شناور";
            chkUseFloatAccount.UseVisualStyleBackColor = false;
            // 
            // txbSelectedAccount
            // 
            txbSelectedAccount.BackColor = SystemColors.Control;
            txbSelectedAccount.BorderStyle = BorderStyle.None;
            txbSelectedAccount.Font = new Font("Tahoma", 9.2F);
            txbSelectedAccount.ForeColor = Color.FromArgb(26, 46, 53);
            txbSelectedAccount.Location = new Point(23, 55);
            txbSelectedAccount.Name = "txbSelectedAccount";
            txbSelectedAccount.ReadOnly = true;
            txbSelectedAccount.Size = new Size(375, 22);
            txbSelectedAccount.TabIndex = 28;
            // 
            // btnWizard
            // 
            btnWizard.BackColor = Color.Transparent;
            btnWizard.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btnWizard.BackgroundImageLayout = ImageLayout.None;
            btnWizard.FlatAppearance.BorderSize = 0;
            btnWizard.FlatStyle = FlatStyle.Flat;
            btnWizard.Font = new Font("Tahoma", 9.2F);
            btnWizard.ForeColor = Color.FromArgb(26, 46, 53);
            btnWizard.ImageAlign = ContentAlignment.TopRight;
            btnWizard.Location = new Point(404, 55);
            btnWizard.Name = "btnWizard";
            btnWizard.RightToLeft = RightToLeft.No;
            btnWizard.Size = new Size(157, 24);
            btnWizard.TabIndex = 26;
            btnWizard.Text = "انتخاب حساب";
            btnWizard.TextAlign = ContentAlignment.MiddleRight;
            btnWizard.TextImageRelation = TextImageRelation.TextBeforeImage;
            btnWizard.UseVisualStyleBackColor = false;
            // 
            // lblConfigName
            // 
            lblConfigName.AutoSize = true;
            lblConfigName.BackColor = Color.Transparent;
            lblConfigName.Font = new Font("Tahoma", 9.2F);
            lblConfigName.ForeColor = Color.FromArgb(26, 46, 53);
            lblConfigName.Location = new Point(490, 159);
            lblConfigName.Margin = new Padding(3, 6, 3, 3);
            lblConfigName.Name = "lblConfigName";
            lblConfigName.Size = new Size(71, 16);
            lblConfigName.TabIndex = 0;
            lblConfigName.Text = "نام پیکربندی:";
            lblConfigName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cmbSide
            // 
            cmbSide.BackColor = Color.FromArgb(127, 179, 201);
            cmbSide.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbSide.FlatStyle = FlatStyle.Flat;
            cmbSide.Font = new Font("Tahoma", 9.2F);
            cmbSide.ForeColor = Color.FromArgb(26, 46, 53);
            cmbSide.Location = new Point(133, 88);
            cmbSide.Name = "cmbSide";
            cmbSide.Size = new Size(265, 22);
            cmbSide.TabIndex = 5;
            // 
            // lblSide
            // 
            lblSide.AutoSize = true;
            lblSide.BackColor = Color.Transparent;
            lblSide.Font = new Font("Tahoma", 9.2F);
            lblSide.ForeColor = Color.FromArgb(26, 46, 53);
            lblSide.Location = new Point(434, 91);
            lblSide.Margin = new Padding(3, 6, 3, 3);
            lblSide.Name = "lblSide";
            lblSide.Size = new Size(127, 16);
            lblSide.TabIndex = 0;
            lblSide.Text = "سمت بدهکار/بستانکار:";
            lblSide.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblKey
            // 
            lblKey.AutoSize = true;
            lblKey.BackColor = Color.Transparent;
            lblKey.Font = new Font("Tahoma", 9.2F);
            lblKey.ForeColor = Color.FromArgb(26, 46, 53);
            lblKey.Location = new Point(493, 126);
            lblKey.Margin = new Padding(3, 6, 3, 3);
            lblKey.Name = "lblKey";
            lblKey.Size = new Size(68, 16);
            lblKey.TabIndex = 0;
            lblKey.Text = "کد:";
            lblKey.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txbKey
            // 
            txbKey.BackColor = SystemColors.Control;
            txbKey.BorderStyle = BorderStyle.None;
            txbKey.Font = new Font("Tahoma", 9.2F);
            txbKey.ForeColor = Color.FromArgb(26, 46, 53);
            txbKey.Location = new Point(23, 123);
            txbKey.Name = "txbKey";
            txbKey.ReadOnly = true;
            txbKey.Size = new Size(375, 22);
            txbKey.TabIndex = 2;
            // 
            // txbDescription
            // 
            txbDescription.BackColor = SystemColors.Control;
            txbDescription.BorderStyle = BorderStyle.None;
            txbDescription.Font = new Font("Tahoma", 9.2F);
            txbDescription.ForeColor = Color.FromArgb(26, 46, 53);
            txbDescription.Location = new Point(23, 156);
            txbDescription.Name = "txbDescription";
            txbDescription.ReadOnly = true;
            txbDescription.Size = new Size(375, 22);
            txbDescription.TabIndex = 3;
            // 
            // pnlDocType
            // 
            pnlDocType.BackColor = Color.FromArgb(232, 240, 242);
            pnlDocType.Controls.Add(btnAddNewDocType);
            pnlDocType.Controls.Add(cmbDocType);
            pnlDocType.Font = new Font("Tahoma", 9.2F);
            pnlDocType.ForeColor = Color.FromArgb(26, 46, 53);
            pnlDocType.Location = new Point(20, 19);
            pnlDocType.Margin = new Padding(0);
            pnlDocType.Name = "pnlDocType";
            pnlDocType.Size = new Size(381, 33);
            pnlDocType.TabIndex = 1;
            // 
            // btnAddNewDocType
            // 
            btnAddNewDocType.BackColor = Color.Transparent;
            btnAddNewDocType.BackgroundImage = Belvivex.App.Properties.Resources.Add24x24;
            btnAddNewDocType.BackgroundImageLayout = ImageLayout.None;
            btnAddNewDocType.FlatAppearance.BorderSize = 0;
            btnAddNewDocType.FlatStyle = FlatStyle.Flat;
            btnAddNewDocType.Font = new Font("Tahoma", 9.2F);
            btnAddNewDocType.ForeColor = Color.FromArgb(26, 46, 53);
            btnAddNewDocType.Location = new Point(353, 4);
            btnAddNewDocType.Name = "btnAddNewDocType";
            btnAddNewDocType.RightToLeft = RightToLeft.No;
            btnAddNewDocType.Size = new Size(25, 25);
            btnAddNewDocType.TabIndex = 13;
            btnAddNewDocType.TextAlign = ContentAlignment.MiddleRight;
            btnAddNewDocType.UseVisualStyleBackColor = false;
            // 
            // cmbDocType
            // 
            cmbDocType.BackColor = Color.FromArgb(127, 179, 201);
            cmbDocType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbDocType.FlatStyle = FlatStyle.Flat;
            cmbDocType.Font = new Font("Tahoma", 9.2F);
            cmbDocType.ForeColor = Color.FromArgb(26, 46, 53);
            cmbDocType.Location = new Point(112, 4);
            cmbDocType.Name = "cmbDocType";
            cmbDocType.Size = new Size(235, 22);
            cmbDocType.TabIndex = 1;
            // 
            // flpButtons
            // 
            flpButtons.BackColor = Color.FromArgb(232, 240, 242);
            flpButtons.Controls.Add(btnSave);
            flpButtons.Controls.Add(btnCancel);
            flpButtons.FlowDirection = FlowDirection.RightToLeft;
            flpButtons.Font = new Font("Tahoma", 9.2F);
            flpButtons.ForeColor = Color.FromArgb(26, 46, 53);
            flpButtons.Location = new Point(23, 358);
            flpButtons.Name = "flpButtons";
            flpButtons.Size = new Size(375, 39);
            flpButtons.TabIndex = 0;
            // 
            // btnSave
            // 
            btnSave.BackColor = Color.FromArgb(127, 179, 201);
            btnSave.FlatAppearance.BorderSize = 0;
            btnSave.FlatStyle = FlatStyle.Flat;
            btnSave.Font = new Font("Tahoma", 9.2F);
            btnSave.ForeColor = Color.FromArgb(26, 46, 53);
            btnSave.Location = new Point(3, 3);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(100, 33);
            btnSave.TabIndex = 0;
            btnSave.Text = "ذخیره";
            btnSave.UseVisualStyleBackColor = false;
            // 
            // btnCancel
            // 
            btnCancel.BackColor = Color.FromArgb(127, 179, 201);
            btnCancel.FlatAppearance.BorderSize = 0;
            btnCancel.FlatStyle = FlatStyle.Flat;
            btnCancel.Font = new Font("Tahoma", 9.2F);
            btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
            btnCancel.Location = new Point(109, 3);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(100, 33);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "انصراف";
            btnCancel.UseVisualStyleBackColor = false;
            // 
            // txbNotes
            // 
            txbNotes.BackColor = SystemColors.Window;
            txbNotes.BorderStyle = BorderStyle.None;
            txbNotes.Font = new Font("Tahoma", 9.2F);
            txbNotes.ForeColor = Color.FromArgb(26, 46, 53);
            txbNotes.Location = new Point(23, 288);
            txbNotes.Multiline = true;
            txbNotes.Name = "txbNotes";
            txbNotes.Size = new Size(375, 64);
            txbNotes.TabIndex = 12;
            // 
            // lblNotes
            // 
            lblNotes.AutoSize = true;
            lblNotes.BackColor = Color.Transparent;
            lblNotes.Font = new Font("Tahoma", 9.2F);
            lblNotes.ForeColor = Color.FromArgb(26, 46, 53);
            lblNotes.Location = new Point(500, 291);
            lblNotes.Margin = new Padding(3, 6, 3, 3);
            lblNotes.Name = "lblNotes";
            lblNotes.Size = new Size(61, 16);
            lblNotes.TabIndex = 0;
            lblNotes.Text = "توضیحات:";
            lblNotes.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // FrmAccDocConfig
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(584, 425);
            Controls.Add(tlpMain);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumFormSize = new Size(600, 464);
            this.MinimumSize = new Size(600, 464);
            Name = "FrmAccDocConfig";
            StartPosition = FormStartPosition.CenterParent;
            this.Text = "ویرایش تنظیمات سند";
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudSortIndex).EndInit();
            pnlUseFloatAccount.ResumeLayout(false);
            pnlUseFloatAccount.PerformLayout();
            pnlDocType.ResumeLayout(false);
            flpButtons.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
