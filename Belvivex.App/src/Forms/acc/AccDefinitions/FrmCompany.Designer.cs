using Belvivex.App.Controls;

namespace Belvivex.App.Forms.Acc.AccDefinitions;

partial class FrmCompany
{
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
        baseToolbar = new BaseToolbar();
        dgvCompanies = new DataGridViewTotals();
        pnlDetails = new Panel();
        txtUpdateDate = new TextBox();
        lblUpdateDate = new Label();
        txtInsertDate = new TextBox();
        lblInsertDate = new Label();
        txtUpdateVersion = new TextBox();
        lblUpdateVersion = new Label();
        txtUpdatedBy = new TextBox();
        lblUpdatedBy = new Label();
        txtInsertedBy = new TextBox();
        lblInsertedBy = new Label();
        txtMobile = new TextBox();
        lblMobile = new Label();
        txtPhone = new TextBox();
        lblPhone = new Label();
        txtAddress = new TextBox();
        lblAddress = new Label();
        txtPostalCode = new TextBox();
        lblPostalCode = new Label();
        txtEconomicCode = new TextBox();
        lblEconomicCode = new Label();
        txtNationalId = new TextBox();
        lblNationalId = new Label();
        txtDescription = new TextBox();
        lblDescription = new Label();
        chkIsDefault = new CheckBox();
        chkIsActive = new CheckBox();
        txtName = new TextBox();
        lblName = new Label();
        txtCode = new TextBox();
        lblCode = new Label();
        pnlButtons = new Panel();
        btnSave = new Button();
        btnRevert = new Button();
        btnClose = new Button();
        ((System.ComponentModel.ISupportInitialize)dgvCompanies).BeginInit();
        pnlDetails.SuspendLayout();
        pnlButtons.SuspendLayout();
        SuspendLayout();
        // 
        // baseToolbar
        // 
        baseToolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        baseToolbar.BackColor = Color.FromArgb(232, 240, 242);
        baseToolbar.Dock = DockStyle.Top;
        baseToolbar.Font = new Font("Tahoma", 9.2F);
        baseToolbar.ForeColor = Color.FromArgb(26, 46, 53);
        baseToolbar.Location = new Point(0, 0);
        baseToolbar.Margin = new Padding(0);
        baseToolbar.MinimumSize = new Size(500, 25);
        baseToolbar.Name = "baseToolbar";
        baseToolbar.RightToLeft = RightToLeft.Yes;
        baseToolbar.Size = new Size(900, 27);
        baseToolbar.TabIndex = 1;
        // 
        // dgvCompanies
        // 
        dgvCompanies.AllowUserToAddRows = false;
        dgvCompanies.AllowUserToOrderColumns = true;
        dgvCompanies.BackgroundColor = Color.FromArgb(127, 179, 201);
        dgvCompanies.BorderStyle = BorderStyle.None;
        dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
        dataGridViewCellStyle1.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
        dataGridViewCellStyle1.ForeColor = Color.White;
        dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
        dgvCompanies.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        dgvCompanies.ColumnHeadersHeight = 32;
        dgvCompanies.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
        dataGridViewCellStyle2.Font = new Font("Tahoma", 9.2F);
        dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
        dataGridViewCellStyle2.SelectionForeColor = Color.White;
        dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
        dgvCompanies.DefaultCellStyle = dataGridViewCellStyle2;
        dgvCompanies.Dock = DockStyle.Fill;
        dgvCompanies.EnableHeadersVisualStyles = false;
        dgvCompanies.Font = new Font("Tahoma", 9.2F);
        dgvCompanies.Location = new Point(0, 27);
        dgvCompanies.Name = "dgvCompanies";
        dgvCompanies.RightToLeft = RightToLeft.Yes;
        dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
        dataGridViewCellStyle3.Font = new Font("Tahoma", 9.2F);
        dataGridViewCellStyle3.ForeColor = Color.White;
        dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
        dgvCompanies.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
        dgvCompanies.RowHeadersWidth = 20;
        dgvCompanies.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        dgvCompanies.Size = new Size(900, 218);
        dgvCompanies.TabIndex = 2;
        dgvCompanies.TotalRowBackColor = Color.FromArgb(106, 168, 177);
        dgvCompanies.TotalRowFont = new Font("Tahoma", 9.2F);
        dgvCompanies.TotalRowForeColor = Color.FromArgb(26, 46, 53);
        dgvCompanies.TotalRowHeight = 25;
        // 
        // pnlDetails
        // 
        pnlDetails.BackColor = Color.FromArgb(232, 240, 242);
        pnlDetails.Controls.Add(txtUpdateDate);
        pnlDetails.Controls.Add(lblUpdateDate);
        pnlDetails.Controls.Add(txtInsertDate);
        pnlDetails.Controls.Add(lblInsertDate);
        pnlDetails.Controls.Add(txtUpdateVersion);
        pnlDetails.Controls.Add(lblUpdateVersion);
        pnlDetails.Controls.Add(txtUpdatedBy);
        pnlDetails.Controls.Add(lblUpdatedBy);
        pnlDetails.Controls.Add(txtInsertedBy);
        pnlDetails.Controls.Add(lblInsertedBy);
        pnlDetails.Controls.Add(txtMobile);
        pnlDetails.Controls.Add(lblMobile);
        pnlDetails.Controls.Add(txtPhone);
        pnlDetails.Controls.Add(lblPhone);
        pnlDetails.Controls.Add(txtAddress);
        pnlDetails.Controls.Add(lblAddress);
        pnlDetails.Controls.Add(txtPostalCode);
        pnlDetails.Controls.Add(lblPostalCode);
        pnlDetails.Controls.Add(txtEconomicCode);
        pnlDetails.Controls.Add(lblEconomicCode);
        pnlDetails.Controls.Add(txtNationalId);
        pnlDetails.Controls.Add(lblNationalId);
        pnlDetails.Controls.Add(txtDescription);
        pnlDetails.Controls.Add(lblDescription);
        pnlDetails.Controls.Add(chkIsDefault);
        pnlDetails.Controls.Add(chkIsActive);
        pnlDetails.Controls.Add(txtName);
        pnlDetails.Controls.Add(lblName);
        pnlDetails.Controls.Add(txtCode);
        pnlDetails.Controls.Add(lblCode);
        pnlDetails.Dock = DockStyle.Bottom;
        pnlDetails.Font = new Font("Tahoma", 9.2F);
        pnlDetails.ForeColor = Color.FromArgb(26, 46, 53);
        pnlDetails.Location = new Point(0, 245);
        pnlDetails.Name = "pnlDetails";
        pnlDetails.Padding = new Padding(20, 15, 20, 10);
        pnlDetails.Size = new Size(900, 196);
        pnlDetails.TabIndex = 3;
        pnlDetails.Visible = false;
        // 
        // txtUpdateDate
        // 
        txtUpdateDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtUpdateDate.BackColor = SystemColors.Control;
        txtUpdateDate.BorderStyle = BorderStyle.None;
        txtUpdateDate.Font = new Font("Tahoma", 9.2F);
        txtUpdateDate.ForeColor = Color.FromArgb(26, 46, 53);
        txtUpdateDate.Location = new Point(20, 161);
        txtUpdateDate.Name = "txtUpdateDate";
        txtUpdateDate.ReadOnly = true;
        txtUpdateDate.Size = new Size(110, 20);
        txtUpdateDate.TabIndex = 27;
        // 
        // lblUpdateDate
        // 
        lblUpdateDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblUpdateDate.AutoSize = true;
        lblUpdateDate.BackColor = Color.Transparent;
        lblUpdateDate.Font = new Font("Tahoma", 9.2F);
        lblUpdateDate.ForeColor = Color.FromArgb(26, 46, 53);
        lblUpdateDate.Location = new Point(136, 161);
        lblUpdateDate.Name = "lblUpdateDate";
        lblUpdateDate.Size = new Size(96, 21);
        lblUpdateDate.TabIndex = 26;
        lblUpdateDate.Text = "Updated On:";
        lblUpdateDate.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtInsertDate
        // 
        txtInsertDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtInsertDate.BackColor = SystemColors.Control;
        txtInsertDate.BorderStyle = BorderStyle.None;
        txtInsertDate.Font = new Font("Tahoma", 9.2F);
        txtInsertDate.ForeColor = Color.FromArgb(26, 46, 53);
        txtInsertDate.Location = new Point(250, 161);
        txtInsertDate.Name = "txtInsertDate";
        txtInsertDate.ReadOnly = true;
        txtInsertDate.Size = new Size(110, 20);
        txtInsertDate.TabIndex = 25;
        // 
        // lblInsertDate
        // 
        lblInsertDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblInsertDate.AutoSize = true;
        lblInsertDate.BackColor = Color.Transparent;
        lblInsertDate.Font = new Font("Tahoma", 9.2F);
        lblInsertDate.ForeColor = Color.FromArgb(26, 46, 53);
        lblInsertDate.Location = new Point(367, 161);
        lblInsertDate.Name = "lblInsertDate";
        lblInsertDate.Size = new Size(73, 21);
        lblInsertDate.TabIndex = 24;
        lblInsertDate.Text = "Created On:";
        lblInsertDate.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtUpdateVersion
        // 
        txtUpdateVersion.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtUpdateVersion.BackColor = SystemColors.Control;
        txtUpdateVersion.BorderStyle = BorderStyle.None;
        txtUpdateVersion.Font = new Font("Tahoma", 9.2F);
        txtUpdateVersion.ForeColor = Color.FromArgb(26, 46, 53);
        txtUpdateVersion.Location = new Point(459, 130);
        txtUpdateVersion.Name = "txtUpdateVersion";
        txtUpdateVersion.ReadOnly = true;
        txtUpdateVersion.Size = new Size(110, 20);
        txtUpdateVersion.TabIndex = 23;
        // 
        // lblUpdateVersion
        // 
        lblUpdateVersion.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblUpdateVersion.AutoSize = true;
        lblUpdateVersion.BackColor = Color.Transparent;
        lblUpdateVersion.Font = new Font("Tahoma", 9.2F);
        lblUpdateVersion.ForeColor = Color.FromArgb(26, 46, 53);
        lblUpdateVersion.Location = new Point(575, 130);
        lblUpdateVersion.Name = "lblUpdateVersion";
        lblUpdateVersion.Size = new Size(42, 21);
        lblUpdateVersion.TabIndex = 22;
        lblUpdateVersion.Text = "Version:";
        lblUpdateVersion.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtUpdatedBy
        // 
        txtUpdatedBy.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtUpdatedBy.BackColor = SystemColors.Control;
        txtUpdatedBy.BorderStyle = BorderStyle.None;
        txtUpdatedBy.Font = new Font("Tahoma", 9.2F);
        txtUpdatedBy.ForeColor = Color.FromArgb(26, 46, 53);
        txtUpdatedBy.Location = new Point(20, 130);
        txtUpdatedBy.Name = "txtUpdatedBy";
        txtUpdatedBy.ReadOnly = true;
        txtUpdatedBy.Size = new Size(110, 20);
        txtUpdatedBy.TabIndex = 21;
        // 
        // lblUpdatedBy
        // 
        lblUpdatedBy.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblUpdatedBy.AutoSize = true;
        lblUpdatedBy.BackColor = Color.Transparent;
        lblUpdatedBy.Font = new Font("Tahoma", 9.2F);
        lblUpdatedBy.ForeColor = Color.FromArgb(26, 46, 53);
        lblUpdatedBy.Location = new Point(136, 130);
        lblUpdatedBy.Name = "lblUpdatedBy";
        lblUpdatedBy.Size = new Size(63, 21);
        lblUpdatedBy.TabIndex = 20;
        lblUpdatedBy.Text = "Updated By:";
        lblUpdatedBy.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtInsertedBy
        // 
        txtInsertedBy.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtInsertedBy.BackColor = SystemColors.Control;
        txtInsertedBy.BorderStyle = BorderStyle.None;
        txtInsertedBy.Font = new Font("Tahoma", 9.2F);
        txtInsertedBy.ForeColor = Color.FromArgb(26, 46, 53);
        txtInsertedBy.Location = new Point(250, 130);
        txtInsertedBy.Name = "txtInsertedBy";
        txtInsertedBy.ReadOnly = true;
        txtInsertedBy.Size = new Size(110, 20);
        txtInsertedBy.TabIndex = 19;
        // 
        // lblInsertedBy
        // 
        lblInsertedBy.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblInsertedBy.AutoSize = true;
        lblInsertedBy.BackColor = Color.Transparent;
        lblInsertedBy.Font = new Font("Tahoma", 9.2F);
        lblInsertedBy.ForeColor = Color.FromArgb(26, 46, 53);
        lblInsertedBy.Location = new Point(367, 130);
        lblInsertedBy.Name = "lblInsertedBy";
        lblInsertedBy.Size = new Size(40, 21);
        lblInsertedBy.TabIndex = 18;
        lblInsertedBy.Text = "Created By:";
        lblInsertedBy.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtMobile
        // 
        txtMobile.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtMobile.BackColor = SystemColors.Window;
        txtMobile.BorderStyle = BorderStyle.None;
        txtMobile.Font = new Font("Tahoma", 9.2F);
        txtMobile.ForeColor = Color.FromArgb(26, 46, 53);
        txtMobile.Location = new Point(20, 13);
        txtMobile.Name = "txtMobile";
        txtMobile.RightToLeft = RightToLeft.Yes;
        txtMobile.Size = new Size(142, 20);
        txtMobile.TabIndex = 2;
        // 
        // lblMobile
        // 
        lblMobile.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblMobile.AutoSize = true;
        lblMobile.BackColor = Color.Transparent;
        lblMobile.Font = new Font("Tahoma", 9.2F);
        lblMobile.ForeColor = Color.FromArgb(26, 46, 53);
        lblMobile.Location = new Point(165, 13);
        lblMobile.Name = "lblMobile";
        lblMobile.Size = new Size(48, 21);
        lblMobile.TabIndex = 16;
        lblMobile.Text = "Mobile:";
        lblMobile.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtPhone
        // 
        txtPhone.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtPhone.BackColor = SystemColors.Window;
        txtPhone.BorderStyle = BorderStyle.None;
        txtPhone.Font = new Font("Tahoma", 9.2F);
        txtPhone.ForeColor = Color.FromArgb(26, 46, 53);
        txtPhone.Location = new Point(20, 42);
        txtPhone.Name = "txtPhone";
        txtPhone.RightToLeft = RightToLeft.Yes;
        txtPhone.Size = new Size(142, 20);
        txtPhone.TabIndex = 6;
        // 
        // lblPhone
        // 
        lblPhone.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblPhone.AutoSize = true;
        lblPhone.BackColor = Color.Transparent;
        lblPhone.Font = new Font("Tahoma", 9.2F);
        lblPhone.ForeColor = Color.FromArgb(26, 46, 53);
        lblPhone.Location = new Point(165, 42);
        lblPhone.Name = "lblPhone";
        lblPhone.Size = new Size(38, 21);
        lblPhone.TabIndex = 14;
        lblPhone.Text = "Phone:";
        lblPhone.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtAddress
        // 
        txtAddress.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtAddress.BackColor = SystemColors.Window;
        txtAddress.BorderStyle = BorderStyle.None;
        txtAddress.Font = new Font("Tahoma", 9.2F);
        txtAddress.ForeColor = Color.FromArgb(26, 46, 53);
        txtAddress.Location = new Point(20, 72);
        txtAddress.Multiline = true;
        txtAddress.Name = "txtAddress";
        txtAddress.RightToLeft = RightToLeft.Yes;
        txtAddress.Size = new Size(812, 21);
        txtAddress.TabIndex = 7;
        // 
        // lblAddress
        // 
        lblAddress.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblAddress.AutoSize = true;
        lblAddress.BackColor = Color.Transparent;
        lblAddress.Font = new Font("Tahoma", 9.2F);
        lblAddress.ForeColor = Color.FromArgb(26, 46, 53);
        lblAddress.Location = new Point(836, 72);
        lblAddress.Name = "lblAddress";
        lblAddress.Size = new Size(42, 21);
        lblAddress.TabIndex = 12;
        lblAddress.Text = "Address:";
        lblAddress.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtPostalCode
        // 
        txtPostalCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtPostalCode.BackColor = SystemColors.Window;
        txtPostalCode.BorderStyle = BorderStyle.None;
        txtPostalCode.Font = new Font("Tahoma", 9.2F);
        txtPostalCode.ForeColor = Color.FromArgb(26, 46, 53);
        txtPostalCode.Location = new Point(690, 42);
        txtPostalCode.Name = "txtPostalCode";
        txtPostalCode.RightToLeft = RightToLeft.Yes;
        txtPostalCode.Size = new Size(142, 20);
        txtPostalCode.TabIndex = 3;
        // 
        // lblPostalCode
        // 
        lblPostalCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblPostalCode.AutoSize = true;
        lblPostalCode.BackColor = Color.Transparent;
        lblPostalCode.Font = new Font("Tahoma", 9.2F);
        lblPostalCode.ForeColor = Color.FromArgb(26, 46, 53);
        lblPostalCode.Location = new Point(836, 42);
        lblPostalCode.Name = "lblPostalCode";
        lblPostalCode.Size = new Size(56, 21);
        lblPostalCode.TabIndex = 10;
        lblPostalCode.Text = "Postal Code:";
        lblPostalCode.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtEconomicCode
        // 
        txtEconomicCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtEconomicCode.BackColor = SystemColors.Window;
        txtEconomicCode.BorderStyle = BorderStyle.None;
        txtEconomicCode.Font = new Font("Tahoma", 9.2F);
        txtEconomicCode.ForeColor = Color.FromArgb(26, 46, 53);
        txtEconomicCode.Location = new Point(223, 42);
        txtEconomicCode.Name = "txtEconomicCode";
        txtEconomicCode.RightToLeft = RightToLeft.Yes;
        txtEconomicCode.Size = new Size(142, 20);
        txtEconomicCode.TabIndex = 5;
        // 
        // lblEconomicCode
        // 
        lblEconomicCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblEconomicCode.AutoSize = true;
        lblEconomicCode.BackColor = Color.Transparent;
        lblEconomicCode.Font = new Font("Tahoma", 9.2F);
        lblEconomicCode.ForeColor = Color.FromArgb(26, 46, 53);
        lblEconomicCode.Location = new Point(368, 42);
        lblEconomicCode.Name = "lblEconomicCode";
        lblEconomicCode.Size = new Size(74, 21);
        lblEconomicCode.TabIndex = 8;
        lblEconomicCode.Text = "Economic Code:";
        lblEconomicCode.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtNationalId
        // 
        txtNationalId.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtNationalId.BackColor = SystemColors.Window;
        txtNationalId.BorderStyle = BorderStyle.None;
        txtNationalId.Font = new Font("Tahoma", 9.2F);
        txtNationalId.ForeColor = Color.FromArgb(26, 46, 53);
        txtNationalId.Location = new Point(459, 42);
        txtNationalId.Name = "txtNationalId";
        txtNationalId.RightToLeft = RightToLeft.Yes;
        txtNationalId.Size = new Size(142, 20);
        txtNationalId.TabIndex = 4;
        // 
        // lblNationalId
        // 
        lblNationalId.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblNationalId.AutoSize = true;
        lblNationalId.BackColor = Color.Transparent;
        lblNationalId.Font = new Font("Tahoma", 9.2F);
        lblNationalId.ForeColor = Color.FromArgb(26, 46, 53);
        lblNationalId.Location = new Point(603, 42);
        lblNationalId.Name = "lblNationalId";
        lblNationalId.Size = new Size(70, 21);
        lblNationalId.TabIndex = 6;
        lblNationalId.Text = "National ID:";
        lblNationalId.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtDescription
        // 
        txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtDescription.BackColor = SystemColors.Window;
        txtDescription.BorderStyle = BorderStyle.None;
        txtDescription.Font = new Font("Tahoma", 9.2F);
        txtDescription.ForeColor = Color.FromArgb(26, 46, 53);
        txtDescription.Location = new Point(20, 101);
        txtDescription.Multiline = true;
        txtDescription.Name = "txtDescription";
        txtDescription.RightToLeft = RightToLeft.Yes;
        txtDescription.Size = new Size(812, 21);
        txtDescription.TabIndex = 8;
        // 
        // lblDescription
        // 
        lblDescription.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblDescription.AutoSize = true;
        lblDescription.BackColor = Color.Transparent;
        lblDescription.Font = new Font("Tahoma", 9.2F);
        lblDescription.ForeColor = Color.FromArgb(26, 46, 53);
        lblDescription.Location = new Point(836, 101);
        lblDescription.Name = "lblDescription";
        lblDescription.Size = new Size(37, 21);
        lblDescription.TabIndex = 4;
        lblDescription.Text = "Description:";
        lblDescription.TextAlign = ContentAlignment.MiddleRight;
        // 
        // chkIsDefault
        // 
        chkIsDefault.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        chkIsDefault.AutoSize = true;
        chkIsDefault.BackColor = Color.Transparent;
        chkIsDefault.Font = new Font("Tahoma", 9.2F);
        chkIsDefault.ForeColor = Color.FromArgb(26, 46, 53);
        chkIsDefault.Location = new Point(715, 161);
        chkIsDefault.Name = "chkIsDefault";
        chkIsDefault.RightToLeft = RightToLeft.No;
        chkIsDefault.Size = new Size(117, 25);
        chkIsDefault.TabIndex = 10;
        chkIsDefault.Text = "Default Company";
        chkIsDefault.UseVisualStyleBackColor = false;
        // 
        // chkIsActive
        // 
        chkIsActive.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        chkIsActive.AutoSize = true;
        chkIsActive.BackColor = Color.Transparent;
        chkIsActive.Font = new Font("Tahoma", 9.2F);
        chkIsActive.ForeColor = Color.FromArgb(26, 46, 53);
        chkIsActive.Location = new Point(774, 130);
        chkIsActive.Name = "chkIsActive";
        chkIsActive.RightToLeft = RightToLeft.No;
        chkIsActive.Size = new Size(58, 25);
        chkIsActive.TabIndex = 9;
        chkIsActive.Text = "Is_Active";
        chkIsActive.UseVisualStyleBackColor = false;
        // 
        // txtName
        // 
        txtName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtName.BackColor = SystemColors.Window;
        txtName.BorderStyle = BorderStyle.None;
        txtName.Font = new Font("Tahoma", 9.2F);
        txtName.ForeColor = Color.FromArgb(26, 46, 53);
        txtName.Location = new Point(223, 13);
        txtName.Name = "txtName";
        txtName.RightToLeft = RightToLeft.Yes;
        txtName.Size = new Size(378, 20);
        txtName.TabIndex = 1;
        // 
        // lblName
        // 
        lblName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblName.AutoSize = true;
        lblName.BackColor = Color.Transparent;
        lblName.Font = new Font("Tahoma", 9.2F);
        lblName.ForeColor = Color.FromArgb(26, 46, 53);
        lblName.Location = new Point(603, 13);
        lblName.Name = "lblName";
        lblName.Size = new Size(64, 21);
        lblName.TabIndex = 0;
        lblName.Text = "Company Name:";
        lblName.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtCode
        // 
        txtCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtCode.BackColor = SystemColors.Window;
        txtCode.BorderStyle = BorderStyle.None;
        txtCode.Font = new Font("Tahoma", 9.2F);
        txtCode.ForeColor = Color.FromArgb(26, 46, 53);
        txtCode.Location = new Point(756, 13);
        txtCode.Name = "txtCode";
        txtCode.RightToLeft = RightToLeft.Yes;
        txtCode.Size = new Size(76, 20);
        txtCode.TabIndex = 0;
        // 
        // lblCode
        // 
        lblCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblCode.AutoSize = true;
        lblCode.BackColor = Color.Transparent;
        lblCode.Font = new Font("Tahoma", 9.2F);
        lblCode.ForeColor = Color.FromArgb(26, 46, 53);
        lblCode.Location = new Point(836, 13);
        lblCode.Name = "lblCode";
        lblCode.Size = new Size(26, 21);
        lblCode.TabIndex = 0;
        lblCode.Text = "Code:";
        lblCode.TextAlign = ContentAlignment.MiddleRight;
        // 
        // pnlButtons
        // 
        pnlButtons.BackColor = Color.FromArgb(232, 240, 242);
        pnlButtons.Controls.Add(btnSave);
        pnlButtons.Controls.Add(btnRevert);
        pnlButtons.Controls.Add(btnClose);
        pnlButtons.Dock = DockStyle.Bottom;
        pnlButtons.Font = new Font("Tahoma", 9.2F);
        pnlButtons.ForeColor = Color.FromArgb(26, 46, 53);
        pnlButtons.Location = new Point(0, 441);
        pnlButtons.Name = "pnlButtons";
        pnlButtons.Padding = new Padding(20, 10, 20, 10);
        pnlButtons.Size = new Size(900, 50);
        pnlButtons.TabIndex = 4;
        pnlButtons.Visible = false;
        // 
        // btnSave
        // 
        btnSave.BackColor = Color.FromArgb(127, 179, 201);
        btnSave.FlatAppearance.BorderSize = 0;
        btnSave.FlatStyle = FlatStyle.Flat;
        btnSave.Font = new Font("Tahoma", 9.2F);
        btnSave.ForeColor = Color.FromArgb(26, 46, 53);
        btnSave.Location = new Point(232, 8);
        btnSave.Name = "btnSave";
        btnSave.Size = new Size(100, 35);
        btnSave.TabIndex = 2;
        btnSave.Text = "Save";
        btnSave.UseVisualStyleBackColor = false;
        btnSave.Click += BtnSave_Click;
        // 
        // btnRevert
        // 
        btnRevert.BackColor = Color.FromArgb(127, 179, 201);
        btnRevert.FlatAppearance.BorderSize = 0;
        btnRevert.FlatStyle = FlatStyle.Flat;
        btnRevert.Font = new Font("Tahoma", 9.2F);
        btnRevert.ForeColor = Color.FromArgb(26, 46, 53);
        btnRevert.Location = new Point(126, 8);
        btnRevert.Name = "btnRevert";
        btnRevert.Size = new Size(100, 35);
        btnRevert.TabIndex = 1;
        btnRevert.Text = "Revert";
        btnRevert.UseVisualStyleBackColor = false;
        btnRevert.Click += BtnRevert_Click;
        // 
        // btnClose
        // 
        btnClose.BackColor = Color.FromArgb(127, 179, 201);
        btnClose.FlatAppearance.BorderSize = 0;
        btnClose.FlatStyle = FlatStyle.Flat;
        btnClose.Font = new Font("Tahoma", 9.2F);
        btnClose.ForeColor = Color.FromArgb(26, 46, 53);
        btnClose.Location = new Point(20, 8);
        btnClose.Name = "btnClose";
        btnClose.Size = new Size(100, 35);
        btnClose.TabIndex = 0;
        btnClose.Text = "Cancel";
        btnClose.UseVisualStyleBackColor = false;
        btnClose.Click += BtnClose_Click;
        // 
        // FrmCompany
        // 
        AutoScaleDimensions = new SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;
        ClientSize = new Size(900, 491);
        Controls.Add(dgvCompanies);
        Controls.Add(pnlDetails);
        Controls.Add(pnlButtons);
        Controls.Add(baseToolbar);
        Font = new Font("Tahoma", 9.2F);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        MinimumFormSize = new Size(916, 530);
        MinimumSize = new Size(916, 530);
        Name = "FrmCompany";
        StartPosition = FormStartPosition.CenterParent;
        Text = "CompanyList";
        ((System.ComponentModel.ISupportInitialize)dgvCompanies).EndInit();
        pnlDetails.ResumeLayout(false);
        pnlDetails.PerformLayout();
        pnlButtons.ResumeLayout(false);
        ResumeLayout(false);
    }

    private BaseToolbar baseToolbar;
    private DataGridViewTotals dgvCompanies;
    private Panel pnlDetails;
    private Panel pnlButtons;
    private Button btnSave;
    private Button btnRevert;
    private Button btnClose;
    private TextBox txtCode;
    private Label lblCode;
    private TextBox txtName;
    private Label lblName;
    private CheckBox chkIsActive;
    private CheckBox chkIsDefault;
    private TextBox txtDescription;
    private Label lblDescription;
    private TextBox txtNationalId;
    private Label lblNationalId;
    private TextBox txtEconomicCode;
    private Label lblEconomicCode;
    private TextBox txtPostalCode;
    private Label lblPostalCode;
    private TextBox txtAddress;
    private Label lblAddress;
    private TextBox txtPhone;
    private Label lblPhone;
    private TextBox txtMobile;
    private Label lblMobile;
    private TextBox txtInsertedBy;
    private Label lblInsertedBy;
    private TextBox txtUpdatedBy;
    private Label lblUpdatedBy;
    private TextBox txtUpdateVersion;
    private Label lblUpdateVersion;
    private TextBox txtInsertDate;
    private Label lblInsertDate;
    private TextBox txtUpdateDate;
    private Label lblUpdateDate;
}
