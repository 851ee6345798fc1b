/*
 * Shows one warehouse record for adding, editing or viewing. The constructor stores the entity,
 * the context factory and two mode flags, sets the title and loads the fields through a loading
 * helper. The flags fixed here decide which controls can be changed and whether saving is offered.
 * The save part reads the fields back through Validate and ApplyFormToEntity.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.stk
{
    public partial class FrmWarehouse : BaseForm
    {
        /// <summary>
        /// Each save opens its own context from this factory and disposes it, so no context
        /// outlives a save.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// This is the object passed in by the caller, so ApplyFormToEntity changes it in place.
        /// </summary>
        private readonly Warehouses _warehouse;
        private readonly bool _isNew;
        private readonly bool _isReadOnly;
        private System.ComponentModel.IContainer components;
        private TextBox tbxName;
        private Label lblName;
        private Button btnClose;
        private Button btnSave;
        private CheckBox chkIsActive;
        private TextBox tbxDescription;
        private Label lblDescription;
        private TextBox tbxId;
        private Label lblCODE;
        private TextBox tbxCode;
        public FrmWarehouse(Warehouses warehouses, IDbContextFactory<DBContext> dbContextFactory, bool isNew = false, bool isReadOnly = false)
        {
            InitializeComponent();
            _warehouse = warehouses;
            _dbContextFactory = dbContextFactory;
            _isNew = isNew;
            // The title tests isNew before isReadOnly, so a record passed with both flags gets the
            // add title but still opens read-only.
            _isReadOnly = isReadOnly;
            // Dinamik başlık
            Text = _isNew
                ? Language.BRANCH_ADD_TITLE
                : _isReadOnly
                    ? Language.Locale_View + _warehouse.Name
                    : Language.BRANCH_EDIT_TITLE + _warehouse.Name;
            // Loading must follow InitializeComponent because it fills and configures the
            // designer's controls.
            this.RunWithHiddenLoading(LoadFormData);
        }
        private Task LoadFormData()
        {
            try
            {
                // Any error in these three steps is logged and shown, and the form stays open with
                // whatever fields were filled.
                ConfigureButtons();
                SetupReadOnlyState();
                PopulateFormFields();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, Language.Locale_Form_Open_Error);
                // Loading starts from the constructor, when the window handle may not exist yet,
                // so the message is shown only once it does.
                if (!IsDisposed && IsHandleCreated)
                {
                    CustomMessageBox.Show(
                        Language.Locale_Form_Open_Error + ex.Message,
                        Language.ERROR_TITLE,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error
                    );
                }
            }
            return Task.CompletedTask;
        }
        private void ConfigureButtons()
        {
            // Okuma modu veya yetki yoksa kaydet gizlenir
            if (_isReadOnly)
            {
                btnSave.Visible = false;
                return;
            }
            // Outside view mode, save is shown only when the warehouse-save permission check
            // passes.
            btnSave.Visible = PermissionService.Check(Permissions.STK_WAREHOUSE_SAVE);
        }
        private void SetupReadOnlyState()
        {
            if (!_isReadOnly)
            {
                return;
            }
            tbxId.ReadOnly = true;
            tbxName.ReadOnly = true;
            tbxCode.ReadOnly = true;
            tbxDescription.ReadOnly = true;
            chkIsActive.Enabled = false;
            btnSave.Visible = false;
            // In view mode there is no edit to cancel, so the button is relabelled.
            btnClose.Text = Language.Locale_Close;
        }
        private void PopulateFormFields()
        {
            tbxId.Text = _warehouse.Id.ToString();
            tbxCode.Text = _warehouse.Code;
            tbxName.Text = _warehouse.Name;
            tbxDescription.Text = _warehouse.Description;
            chkIsActive.Checked = _warehouse.IsActive;
        }
        private bool Validate()
        {
            // The name is required and must not be whitespace only. The length check uses the
            // untrimmed text: "A" followed by 50 spaces is 51 characters and fails, although
            // trimmed it would be 1.
            if (string.IsNullOrWhiteSpace(tbxName.Text))
            {
                CustomMessageBox.Show(
                    Language.BRANCH_NAME_REQUIRED,
                    Language.VALIDATION_TITLE,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning
                );
                tbxName.Focus();
                return false;
            }
            if (tbxName.Text.Length > 50)
            {
                CustomMessageBox.Show(
                    Language.BRANCH_NAME_MAX_LENGTH,
                    Language.VALIDATION_TITLE,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning
                );
                tbxName.Focus();
                return false;
            }
            // With ?. a null Text compares as false and passes. The code field gets no check here.
            if (tbxDescription.Text?.Length > 200)
            {
                CustomMessageBox.Show(
                    Language.BRANCH_ADDRESS_MAX_LENGTH,
                    Language.VALIDATION_TITLE,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning
                );
                tbxDescription.Focus();
                return false;
            }
            return true;
        }
        private void ApplyFormToEntity()
        {
            // Values are trimmed when stored, so "  Main  " is saved as "Main".
            _warehouse.Name = tbxName.Text.Trim();
            _warehouse.Code = tbxCode.Text.Trim();
            _warehouse.Description = tbxDescription.Text?.Trim();
            _warehouse.IsActive = chkIsActive.Checked;
        }
        private void BtnClose_Click(object sender, EventArgs e)
        {
            if (IsDisposed) return;
            // Cancel tells the opener that nothing was saved.
            DialogResult = DialogResult.Cancel;
            Close();
        }
        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container, if one was created, before the base
            // form disposes.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
