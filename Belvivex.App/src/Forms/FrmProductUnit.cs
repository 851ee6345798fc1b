/*
 * A WinForms dialog that shows one Units record for adding, editing or viewing, and writes it back
 * through Entity Framework. The constructor builds the controls and sets the title, then
 * InitializeForm applies the save permission and the read-only mode, and fills the fields from the
 * passed entity plus audit data reloaded from the database. Saving validates the input, copies the
 * control values and audit stamps onto that same entity in a fresh context, then adds or updates
 * it and saves. Database failures are turned into messages by SQL error number, and the dialog
 * result is OK only after a successful save.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Data.SqlClient;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms
{
    public class FrmProductUnit : BaseForm
    {
        /// <summary>
        /// The caller's entity, which DbSet requires to be a class, so the values that saving
        /// copies onto it stay visible to the caller after the dialog closes.
        /// </summary>
        private readonly Units _units;
        private readonly bool _isNew;
        private readonly bool _isReadOnly;
        /// <summary>
        /// Loading and saving each create and dispose their own context, so the entity is never
        /// tracked between the two.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private System.ComponentModel.IContainer? components = null;

        private TextBox txtName;
        private TextBox txtDescription;
        private CheckBox chkIsActive;
        private CheckBox chkIsDefault;
        private TextBox txtInsertDate;
        private Label lblInsertDate;
        private TextBox txtInsertTime;
        private TextBox txtUpdateDate;
        private Label lblUpdateDate;
        private TextBox txtUpdateTime;
        private Button btnSave;
        private Button btnCancel;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private TextBox txtInsertedBy;
        private TextBox txtUpdatedBy;
        private TextBox txtId;
        private Label lblId;
        private TextBox txtCodeInTaxSystem;
        private Label lblCodeInTaxSystem;
        private TextBox txtNameInTaxSystem;
        private Label lblNameInTaxSystem;
        private TextBox txtCode;
        private Label label7;

        public FrmProductUnit(Units units, IDbContextFactory<DBContext> dbContextFactory, bool isNew = false, bool isReadOnly = false)
        {
            InitializeComponent();

            _units = units;
            _dbContextFactory = dbContextFactory;
            _isNew = isNew;
            _isReadOnly = isReadOnly;

            // New records get a fixed title; existing ones append the unit's current name.
            this.Text = _isNew ? Exhibition.UnitAdd : Exhibition.UnitEditTitle + units.Name;
            InitializeForm();
        }

        /// <summary>
        /// Order matters: SetFormMode sets btnSave.Visible from read-only alone, and LoadLookupData
        /// ends by calling SetupPermissions again, so the permission check has the final say.
        /// </summary>
        private void InitializeForm()
        {
            SetupPermissions();
            SetFormMode(_isReadOnly);
            LoadLookupData();
        }

        private void SetupPermissions()
        {
            // Save is shown only when the form is editable and the session grants the unit-save
            // permission.
            btnSave.Visible = !_isReadOnly && Dtos.Session.PermissionService.Check(Exhibition.UnitSave);
        }

        private void SetFormMode(bool readOnly)
        {
            // Audit fields stay read-only in every mode; only the data fields below follow the
            // readOnly flag.
            txtUpdateDate.ReadOnly = true;
            txtUpdateTime.ReadOnly = true;
            txtInsertDate.ReadOnly = true;
            txtInsertTime.ReadOnly = true;
            txtInsertedBy.ReadOnly = true;
            txtUpdatedBy.ReadOnly = true;

            txtCode.ReadOnly = readOnly;
            txtName.ReadOnly = readOnly;
            txtDescription.ReadOnly = readOnly;
            txtCodeInTaxSystem.ReadOnly = readOnly;
            txtNameInTaxSystem.ReadOnly = readOnly;
            chkIsDefault.Enabled = !readOnly;
            chkIsActive.Enabled = !readOnly;
            btnSave.Visible = !readOnly;
        }

        private void LoadLookupData()
        {
            // If no row matches _units.Id, as for an entity not yet stored, the audit block is
            // skipped and only the entity's own values are shown.
            using var context = _dbContextFactory.CreateDbContext();

            var data = context.Units
                .Include(x => x.InsertedByNavigation)
                .Include(x => x.UpdatedByNavigation)
                .FirstOrDefault(x => x.Id == _units.Id);

            if (data != null)
            {
                // A new unit shows the current user as creator, even when a stored row was found.
                txtInsertedBy.Text = _isNew ? Dtos.Session.Current.UserName : (data.InsertedByNavigation?.Name ?? Exhibition.NotAssigned);
                txtUpdatedBy.Text = data.UpdatedByNavigation?.Name ?? Exhibition.NotAssigned;

                if (data.InsertServerDateTime.HasValue)
                {
                    txtInsertDate.Text = DateTimeHelper.ToPersianDate(data.InsertServerDateTime);
                    txtInsertTime.Text = data.InsertServerDateTime.Value.ToString(Exhibition.DateShortFormat);
                }

                if (data.UpdateServerDateTime.HasValue)
                {
                    txtUpdateDate.Text = DateTimeHelper.ToPersianDate(data.UpdateServerDateTime);
                    txtUpdateTime.Text = data.UpdateServerDateTime.Value.ToString(Exhibition.DateShortFormat);
                }
            }

            txtId.Text = _units.Id.ToString();
            txtCode.Text = _units.Code;
            txtName.Text = _units.Name;
            txtDescription.Text = _units.Description;
            txtCodeInTaxSystem.Text = _units.CodeInTaxSystem;
            txtNameInTaxSystem.Text = _units.NameInTaxSystem;
            chkIsActive.Checked = _units.IsActive;

            // The default checkbox is always disabled here, overriding SetFormMode, and its value
            // is neither loaded nor saved.
            chkIsDefault.Enabled = false;
            
            SetupPermissions();
        }

        /// <summary>
        /// The context is needed only to read the server clock, so stamps come from the database
        /// rather than the client. Code is copied untrimmed while the other texts are trimmed. A
        /// new record sets only insert fields and UpdateVersion to 1; an edit sets the update
        /// fields and bumps the version, e.g. null gives 1 and 3 gives 4.
        /// </summary>
        private void SetBaseModelPropertise(DBContext context)
        {
            _units.Code = txtCode.Text;
            _units.Name = txtName.Text.Trim();
            _units.Description = txtDescription.Text?.Trim();
            _units.IsActive = chkIsActive.Checked;
            _units.CodeInTaxSystem = txtCodeInTaxSystem.Text?.Trim();
            _units.NameInTaxSystem = txtNameInTaxSystem.Text?.Trim();
            var serverDate = DateTimeHelper.GetServerDateTime(context);

            if (_isNew)
            {
                _units.InsertedBy = Dtos.Session.Current.UserId;
                _units.InsertServerDateTime = serverDate;
                _units.UpdateVersion = 1;
            }
            else
            {
                _units.UpdatedBy = Dtos.Session.Current.UserId;
                _units.UpdateServerDateTime = serverDate;
                _units.UpdateVersion = (_units.UpdateVersion ?? 0) + 1;
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure with a warning; only the two empty
        /// checks move focus. Lengths are measured before trimming, so a 48-character name with
        /// three trailing spaces (51) is rejected. Code has no length check here.
        /// </summary>
        private bool Validate()
        {
            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                CustomMessageBox.Show(Exhibition.ValidateEnterUnitName, Exhibition.InputError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtName.Focus();
                return false;
            }

            if (string.IsNullOrWhiteSpace(txtCode.Text))
            {
                CustomMessageBox.Show(Exhibition.ValidateEnterUnitCode, Exhibition.InputError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtCode.Focus();
                return false;
            }

            if (txtName.Text.Length > 50)
            {
                CustomMessageBox.Show(Exhibition.ValidateUnitNameLength, Exhibition.InputError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (txtDescription.Text?.Length > 200)
            {
                CustomMessageBox.Show(Exhibition.ValidateUnitDescriptionLength, Exhibition.InputError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (txtCodeInTaxSystem.Text?.Length > 100)
            {
                CustomMessageBox.Show(Exhibition.ValidateUnitCodeInTaxLength, Exhibition.InputError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (txtNameInTaxSystem.Text?.Length > 100)
            {
                CustomMessageBox.Show(Exhibition.ValidateUnitNameInTaxLength, Exhibition.InputError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validation runs before any context is created. Each attempt calls SetBaseModelPropertise
        /// again, so after a failed save the entity keeps the copied values and a retry raises
        /// UpdateVersion once more.
        /// </summary>
        private void BtnSave_Click(object? sender, EventArgs e)
        {
            if (!Validate())
                return;

            try
            {
                using var context = _dbContextFactory.CreateDbContext();
                SetBaseModelPropertise(context);

                if (_isNew)
                {
                    context.Units.Add(_units);
                }
                else
                {
                    // Update attaches the untracked entity and marks all its columns modified, so
                    // every mapped column is written, not just the edited ones.
                    context.Units.Update(_units);
                }

                context.SaveChanges();

                CustomMessageBox.Show(Exhibition.SaveSuccess, Exhibition.Success, MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.DialogResult = DialogResult.OK;
                // The form closes only on success; on any error below it stays open for
                // correction.
                this.Close();
            }
            catch (DbUpdateException dbEx)
            {
                if (dbEx.InnerException is SqlException sqlEx)
                {
                    // 2601 and 2627 are SQL Server's duplicate-key errors for unique indexes and
                    // unique constraints; the message is searched for a known index name to tell a
                    // duplicate code from a duplicate name.
                    if (sqlEx.Number == 2601 || sqlEx.Number == 2627)
                    {
                        // Unique constraint violation
                        if (sqlEx.Message.Contains(Exhibition.UnitCodeIndexName))
                        {
                             CustomMessageBox.Show(Exhibition.DuplicateMessageCode, Exhibition.InputError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else if (sqlEx.Message.Contains(Exhibition.UnitNameIndexName))
                        {
                             CustomMessageBox.Show(Exhibition.DuplicateMessageName, Exhibition.InputError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else
                        {
                             CustomMessageBox.Show(Exhibition.DuplicateMessageGeneric, Exhibition.InputError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    else if (sqlEx.Number == 547)
                    {
                        // Foreign key constraint violation
                        CustomMessageBox.Show(Exhibition.UnitConstraintError, Exhibition.InputError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        // Any other SQL error shows the server's raw message after the generic
                        // prefix.
                        CustomMessageBox.Show(Exhibition.DBError + sqlEx.Message, Exhibition.InputError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    // A DbUpdateException that does not wrap a SqlException shows its own message.
                    CustomMessageBox.Show(Exhibition.DBError + dbEx.Message, Exhibition.InputError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                // Catches everything else, including failures while creating the context or
                // reading the server time.
                CustomMessageBox.Show(Exhibition.GeneralError + ex.Message, Exhibition.InputError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Closes without touching the database; changes typed into the controls are not copied to
        /// the entity.
        /// </summary>
        private void BtnCancel_Click(object? sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out every control. The tab order starts at code, then name, tax code,
        /// tax name and description. Save and Cancel are wired to their handlers here, and Save is
        /// the form's AcceptButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtName = new TextBox();
            this.txtDescription = new TextBox();
            this.chkIsActive = new CheckBox();
            this.chkIsDefault = new CheckBox();
            this.txtInsertDate = new TextBox();
            this.lblInsertDate = new Label();
            this.txtInsertTime = new TextBox();
            this.txtUpdateDate = new TextBox();
            this.lblUpdateDate = new Label();
            this.txtUpdateTime = new TextBox();
            this.btnSave = new Button();
            this.btnCancel = new Button();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.txtInsertedBy = new TextBox();
            this.txtUpdatedBy = new TextBox();
            this.txtId = new TextBox();
            this.lblId = new Label();
            this.txtCodeInTaxSystem = new TextBox();
            this.lblCodeInTaxSystem = new Label();
            this.txtNameInTaxSystem = new TextBox();
            this.lblNameInTaxSystem = new Label();
            this.txtCode = new TextBox();
            this.label7 = new Label();
            this.SuspendLayout();
            // 
            // txtName
            // 
            this.txtName.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            this.txtName.BackColor = Color.FromArgb(255, 255, 255);
            this.txtName.BorderStyle = BorderStyle.None;
            this.txtName.Font = new Font(Exhibition.Font, 9.2F);
            this.txtName.ForeColor = Color.FromArgb(26, 46, 53);
            this.txtName.Location = new Point(136, 66);
            this.txtName.Name = $"txtName";
            this.txtName.Size = new Size(347, 22);
            this.txtName.TabIndex = 1;
            // 
            // txtDescription
            // 
            this.txtDescription.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right)));
            this.txtDescription.BackColor = Color.FromArgb(255, 255, 255);
            this.txtDescription.BorderStyle = BorderStyle.None;
            this.txtDescription.Font = new Font(Exhibition.Font, 9.2F);
            this.txtDescription.ForeColor = Color.FromArgb(26, 46, 53);
            this.txtDescription.Location = new Point(136, 154);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = $"txtDescription";
            this.txtDescription.Size = new Size(346, 69);
            this.txtDescription.TabIndex = 4;
            // 
            // chkIsActive
            // 
            this.chkIsActive.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.chkIsActive.AutoSize = true;
            this.chkIsActive.BackColor = Color.Transparent;
            this.chkIsActive.Font = new Font(Exhibition.Font, 9.2F);
            this.chkIsActive.ForeColor = Color.FromArgb(26, 46, 53);
            this.chkIsActive.Location = new Point(133, 223);
            this.chkIsActive.Name = $"chkIsActive";
            this.chkIsActive.Size = new Size(59, 26);
            this.chkIsActive.TabIndex = 5;
            this.chkIsActive.Text = Exhibition.IsActive;
            this.chkIsActive.UseVisualStyleBackColor = false;
            // 
            // chkIsDefault
            // 
            this.chkIsDefault.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.chkIsDefault.AutoSize = true;
            this.chkIsDefault.BackColor = Color.Transparent;
            this.chkIsDefault.Font = new Font(Exhibition.Font, 9.2F);
            this.chkIsDefault.ForeColor = Color.FromArgb(26, 46, 53);
            this.chkIsDefault.Location = new Point(384, 223);
            this.chkIsDefault.Name = $"chkIsDefault";
            this.chkIsDefault.Size = new Size(76, 26);
            this.chkIsDefault.TabIndex = 6;
            this.chkIsDefault.Text = Exhibition.IsDefault;
            this.chkIsDefault.UseVisualStyleBackColor = false;
            // 
            // txtInsertDate
            // 
            this.txtInsertDate.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.txtInsertDate.BackColor = Color.FromArgb(240, 245, 247);
            this.txtInsertDate.BorderStyle = BorderStyle.None;
            this.txtInsertDate.Font = new Font(Exhibition.Font, 9.2F);
            this.txtInsertDate.ForeColor = Color.FromArgb(74, 93, 102);
            this.txtInsertDate.Location = new Point(137, 315);
            this.txtInsertDate.Name = $"txtInsertDate";
            this.txtInsertDate.ReadOnly = true;
            this.txtInsertDate.Size = new Size(80, 22);
            this.txtInsertDate.TabIndex = 24;
            // 
            // lblInsertDate
            // 
            this.lblInsertDate.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.lblInsertDate.AutoSize = true;
            this.lblInsertDate.BackColor = Color.Transparent;
            this.lblInsertDate.Font = new Font(Exhibition.Font, 9.2F);
            this.lblInsertDate.ForeColor = Color.FromArgb(26, 46, 53);
            this.lblInsertDate.Location = new Point(345, 321);
            this.lblInsertDate.Name = $"lblInsertDate";
            this.lblInsertDate.Size = new Size(58, 22);
            this.lblInsertDate.TabIndex = 7;
            this.lblInsertDate.Text = Exhibition.Date;
            // 
            // txtInsertTime
            // 
            this.txtInsertTime.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.txtInsertTime.BackColor = Color.FromArgb(240, 245, 247);
            this.txtInsertTime.BorderStyle = BorderStyle.None;
            this.txtInsertTime.Font = new Font(Exhibition.Font, 9.2F);
            this.txtInsertTime.ForeColor = Color.FromArgb(74, 93, 102);
            this.txtInsertTime.Location = new Point(402, 317);
            this.txtInsertTime.Name = $"txtInsertTime";
            this.txtInsertTime.ReadOnly = true;
            this.txtInsertTime.Size = new Size(80, 22);
            this.txtInsertTime.TabIndex = 25;
            // 
            // txtUpdateDate
            // 
            this.txtUpdateDate.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.txtUpdateDate.BackColor = Color.FromArgb(240, 245, 247);
            this.txtUpdateDate.BorderStyle = BorderStyle.None;
            this.txtUpdateDate.Font = new Font(Exhibition.Font, 9.2F);
            this.txtUpdateDate.ForeColor = Color.FromArgb(74, 93, 102);
            this.txtUpdateDate.Location = new Point(137, 345);
            this.txtUpdateDate.Name = $"txtUpdateDate";
            this.txtUpdateDate.ReadOnly = true;
            this.txtUpdateDate.Size = new Size(80, 22);
            this.txtUpdateDate.TabIndex = 26;
            // 
            // lblUpdateDate
            // 
            this.lblUpdateDate.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.lblUpdateDate.AutoSize = true;
            this.lblUpdateDate.BackColor = Color.Transparent;
            this.lblUpdateDate.Font = new Font(Exhibition.Font, 9.2F);
            this.lblUpdateDate.ForeColor = Color.FromArgb(26, 46, 53);
            this.lblUpdateDate.Location = new Point(310, 349);
            this.lblUpdateDate.Name = $"lblUpdateDate";
            this.lblUpdateDate.Size = new Size(86, 22);
            this.lblUpdateDate.TabIndex = 3;
            this.lblUpdateDate.Text = Exhibition.UpdateDate;
            // 
            // txtUpdateTime
            // 
            this.txtUpdateTime.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.txtUpdateTime.BackColor = Color.FromArgb(240, 245, 247);
            this.txtUpdateTime.BorderStyle = BorderStyle.None;
            this.txtUpdateTime.Font = new Font(Exhibition.Font, 9.2F);
            this.txtUpdateTime.ForeColor = Color.FromArgb(74, 93, 102);
            this.txtUpdateTime.Location = new Point(402, 345);
            this.txtUpdateTime.Name = $"txtUpdateTime";
            this.txtUpdateTime.ReadOnly = true;
            this.txtUpdateTime.Size = new Size(80, 22);
            this.txtUpdateTime.TabIndex = 27;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnSave.BackColor = Color.FromArgb(168, 203, 216);
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            this.btnSave.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            this.btnSave.FlatStyle = FlatStyle.Flat;
            this.btnSave.Font = new Font(Exhibition.Font, 9.2F);
            this.btnSave.ForeColor = Color.FromArgb(26, 46, 53);
            this.btnSave.Location = new Point(306, 379);
            this.btnSave.Name = $"btnSave";
            this.btnSave.Size = new Size(100, 27);
            this.btnSave.TabIndex = 7;
            this.btnSave.Text = Exhibition.Save;
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new EventHandler(this.BtnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnCancel.BackColor = Color.FromArgb(168, 203, 216);
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            this.btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Font = new Font(Exhibition.Font, 9.2F);
            this.btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
            this.btnCancel.Location = new Point(412, 379);
            this.btnCancel.Name = $"btnCancel";
            this.btnCancel.Size = new Size(70, 27);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = Exhibition.Cancel;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new EventHandler(this.BtnCancel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font(Exhibition.Font, 9.2F);
            this.label1.ForeColor = Color.FromArgb(26, 46, 53);
            this.label1.Location = new Point(29, 41);
            this.label1.Name = $"label1";
            this.label1.Size = new Size(96, 22);
            this.label1.TabIndex = 19;
            this.label1.Text = Exhibition.UnitCode;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.Transparent;
            this.label2.Font = new Font(Exhibition.Font, 9.2F);
            this.label2.ForeColor = Color.FromArgb(26, 46, 53);
            this.label2.Location = new Point(71, 157);
            this.label2.Name = $"label2";
            this.label2.Size = new Size(63, 22);
            this.label2.TabIndex = 17;
            this.label2.Text = Exhibition.DescriptionText;
            // 
            // label3
            // 
            this.label3.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.label3.AutoSize = true;
            this.label3.BackColor = Color.Transparent;
            this.label3.Font = new Font(Exhibition.Font, 9.2F);
            this.label3.ForeColor = Color.FromArgb(26, 46, 53);
            this.label3.Location = new Point(23, 258);
            this.label3.Name = $"label3";
            this.label3.Size = new Size(105, 22);
            this.label3.TabIndex = 13;
            this.label3.Text = Exhibition.InsertedBy;
            // 
            // label4
            // 
            this.label4.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.label4.AutoSize = true;
            this.label4.BackColor = Color.Transparent;
            this.label4.Font = new Font(Exhibition.Font, 9.2F);
            this.label4.ForeColor = Color.FromArgb(26, 46, 53);
            this.label4.Location = new Point(26, 285);
            this.label4.Name = $"label4";
            this.label4.Size = new Size(94, 22);
            this.label4.TabIndex = 11;
            this.label4.Text = Exhibition.UpdatedBy;
            // 
            // label5
            // 
            this.label5.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.label5.AutoSize = true;
            this.label5.BackColor = Color.Transparent;
            this.label5.Font = new Font(Exhibition.Font, 9.2F);
            this.label5.ForeColor = Color.FromArgb(26, 46, 53);
            this.label5.Location = new Point(71, 318);
            this.label5.Name = $"label5";
            this.label5.Size = new Size(61, 22);
            this.label5.TabIndex = 9;
            this.label5.Text = Exhibition.InsertTime;
            // 
            // label6
            // 
            this.label6.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.label6.AutoSize = true;
            this.label6.BackColor = Color.Transparent;
            this.label6.Font = new Font(Exhibition.Font, 9.2F);
            this.label6.ForeColor = Color.FromArgb(26, 46, 53);
            this.label6.Location = new Point(32, 348);
            this.label6.Name = $"label6";
            this.label6.Size = new Size(89, 22);
            this.label6.TabIndex = 5;
            this.label6.Text = Exhibition.UpdateTime;
            // 
            // txtInsertedBy
            // 
            this.txtInsertedBy.Anchor = ((AnchorStyles)(((AnchorStyles.Left | AnchorStyles.Right)
                        | AnchorStyles.Bottom)));
            this.txtInsertedBy.BackColor = Color.FromArgb(240, 245, 247);
            this.txtInsertedBy.BorderStyle = BorderStyle.None;
            this.txtInsertedBy.Font = new Font(Exhibition.Font, 9.2F);
            this.txtInsertedBy.ForeColor = Color.FromArgb(74, 93, 102);
            this.txtInsertedBy.Location = new Point(137, 255);
            this.txtInsertedBy.Name = $"txtInsertedBy";
            this.txtInsertedBy.ReadOnly = true;
            this.txtInsertedBy.Size = new Size(346, 22);
            this.txtInsertedBy.TabIndex = 22;
            // 
            // txtUpdatedBy
            // 
            this.txtUpdatedBy.Anchor = ((AnchorStyles)(((AnchorStyles.Left | AnchorStyles.Right)
                        | AnchorStyles.Bottom)));
            this.txtUpdatedBy.BackColor = Color.FromArgb(240, 245, 247);
            this.txtUpdatedBy.BorderStyle = BorderStyle.None;
            this.txtUpdatedBy.Font = new Font(Exhibition.Font, 9.2F);
            this.txtUpdatedBy.ForeColor = Color.FromArgb(74, 93, 102);
            this.txtUpdatedBy.Location = new Point(137, 285);
            this.txtUpdatedBy.Name = $"txtUpdatedBy";
            this.txtUpdatedBy.ReadOnly = true;
            this.txtUpdatedBy.Size = new Size(346, 22);
            this.txtUpdatedBy.TabIndex = 23;
            // 
            // txtId
            // 
            this.txtId.BackColor = Color.FromArgb(240, 245, 247);
            this.txtId.BorderStyle = BorderStyle.None;
            this.txtId.Font = new Font(Exhibition.Font, 9.2F);
            this.txtId.ForeColor = Color.FromArgb(74, 93, 102);
            this.txtId.Location = new Point(137, 10);
            this.txtId.Name = $"txtId";
            this.txtId.ReadOnly = true;
            this.txtId.Size = new Size(84, 22);
            this.txtId.TabIndex = 20;
            // 
            // lblId
            // 
            this.lblId.AutoSize = true;
            this.lblId.BackColor = Color.Transparent;
            this.lblId.Font = new Font(Exhibition.Font, 9.2F);
            this.lblId.ForeColor = Color.FromArgb(26, 46, 53);
            this.lblId.Location = new Point(78, 13);
            this.lblId.Name = $"lblId";
            this.lblId.Size = new Size(48, 22);
            this.lblId.TabIndex = 21;
            this.lblId.Text = Exhibition.Id;
            // 
            // txtCodeInTaxSystem
            // 
            this.txtCodeInTaxSystem.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            this.txtCodeInTaxSystem.BackColor = Color.FromArgb(255, 255, 255);
            this.txtCodeInTaxSystem.BorderStyle = BorderStyle.None;
            this.txtCodeInTaxSystem.Font = new Font(Exhibition.Font, 9.2F);
            this.txtCodeInTaxSystem.ForeColor = Color.FromArgb(26, 46, 53);
            this.txtCodeInTaxSystem.Location = new Point(136, 94);
            this.txtCodeInTaxSystem.Name = $"txtCodeInTaxSystem";
            this.txtCodeInTaxSystem.Size = new Size(346, 22);
            this.txtCodeInTaxSystem.TabIndex = 2;
            // 
            // lblCodeInTaxSystem
            // 
            this.lblCodeInTaxSystem.AutoSize = true;
            this.lblCodeInTaxSystem.BackColor = Color.Transparent;
            this.lblCodeInTaxSystem.Font = new Font(Exhibition.Font, 9.2F);
            this.lblCodeInTaxSystem.ForeColor = Color.FromArgb(26, 46, 53);
            this.lblCodeInTaxSystem.Location = new Point(9, 97);
            this.lblCodeInTaxSystem.Name = $"LblCodeInTaxSystem";
            this.lblCodeInTaxSystem.Size = new Size(115, 22);
            this.lblCodeInTaxSystem.TabIndex = 25;
            this.lblCodeInTaxSystem.Text = Exhibition.CodeInTax;
            // 
            // txtNameInTaxSystem
            // 
            this.txtNameInTaxSystem.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            this.txtNameInTaxSystem.BackColor = Color.FromArgb(255, 255, 255);
            this.txtNameInTaxSystem.BorderStyle = BorderStyle.None;
            this.txtNameInTaxSystem.Font = new Font(Exhibition.Font, 9.2F);
            this.txtNameInTaxSystem.ForeColor = Color.FromArgb(26, 46, 53);
            this.txtNameInTaxSystem.Location = new Point(136, 124);
            this.txtNameInTaxSystem.Name = $"txtNameInTaxSystem";
            this.txtNameInTaxSystem.Size = new Size(346, 22);
            this.txtNameInTaxSystem.TabIndex = 3;
            // 
            // lblNameInTaxSystem
            // 
            this.lblNameInTaxSystem.AutoSize = true;
            this.lblNameInTaxSystem.BackColor = Color.Transparent;
            this.lblNameInTaxSystem.Font = new Font(Exhibition.Font, 9.2F);
            this.lblNameInTaxSystem.ForeColor = Color.FromArgb(26, 46, 53);
            this.lblNameInTaxSystem.Location = new Point(6, 127);
            this.lblNameInTaxSystem.Name = $"LblNameInTaxSystem";
            this.lblNameInTaxSystem.Size = new Size(117, 22);
            this.lblNameInTaxSystem.TabIndex = 27;
            this.lblNameInTaxSystem.Text = Exhibition.NameInTax;
            // 
            // txtCode
            // 
            this.txtCode.BackColor = Color.FromArgb(255, 255, 255);
            this.txtCode.BorderStyle = BorderStyle.None;
            this.txtCode.Font = new Font(Exhibition.Font, 9.2F);
            this.txtCode.ForeColor = Color.FromArgb(26, 46, 53);
            this.txtCode.Location = new Point(137, 38);
            this.txtCode.Name = $"txtCode";
            this.txtCode.Size = new Size(168, 22);
            this.txtCode.TabIndex = 0;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = Color.Transparent;
            this.label7.Font = new Font(Exhibition.Font, 9.2F);
            this.label7.ForeColor = Color.FromArgb(26, 46, 53);
            this.label7.Location = new Point(26, 66);
            this.label7.Name = $"label7";
            this.label7.Size = new Size(98, 22);
            this.label7.TabIndex = 29;
            this.label7.Text = Exhibition.ProductName;
            // 
            // FrmProductUnit
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.ClientSize = new Size(507, 418);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.txtCode);
            this.Controls.Add(this.txtNameInTaxSystem);
            this.Controls.Add(this.lblNameInTaxSystem);
            this.Controls.Add(this.txtCodeInTaxSystem);
            this.Controls.Add(this.lblCodeInTaxSystem);
            this.Controls.Add(this.txtUpdatedBy);
            this.Controls.Add(this.txtInsertedBy);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.txtUpdateTime);
            this.Controls.Add(this.lblUpdateDate);
            this.Controls.Add(this.txtUpdateDate);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtInsertTime);
            this.Controls.Add(this.lblInsertDate);
            this.Controls.Add(this.txtInsertDate);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.chkIsDefault);
            this.Controls.Add(this.chkIsActive);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtId);
            this.Controls.Add(this.lblId);
            this.Font = new Font(Exhibition.Font, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = $"FrmProductType";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = Exhibition.ProductUnit;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
