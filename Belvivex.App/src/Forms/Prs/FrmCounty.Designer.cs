namespace Belvivex.App.Forms.Prs;

partial class FrmCounty
{
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
        txtUpdatedBy = new TextBox();
        txtCreatedBy = new TextBox();
        txtUpdateTime = new TextBox();
        lblUpdateTime = new Label();
        txtUpdateDate = new TextBox();
        lblUpdateDate = new Label();
        txtInsertTime = new TextBox();
        lblInsertTime = new Label();
        txtInsertDate = new TextBox();
        lblInsertDate = new Label();
        lblUpdatedBy = new Label();
        lblCreatedBy = new Label();
        chkIsActive = new CheckBox();
        txtName = new TextBox();
        lblName = new Label();
        btnCancel = new Button();
        BtnSave = new Button();
        txtDescription = new TextBox();
        lblDescription = new Label();
        txtId = new TextBox();
        lblId = new Label();
        txtProvince = new TextBox();
        btnChange = new Button();
        SuspendLayout();
        // 
        // txtUpdatedBy
        // 
        txtUpdatedBy.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtUpdatedBy.BackColor = Color.FromArgb(240, 245, 247);
        txtUpdatedBy.BorderStyle = BorderStyle.None;
        txtUpdatedBy.Font = new Font("", 9.2f);
        txtUpdatedBy.ForeColor = Color.FromArgb(74, 93, 102);
        txtUpdatedBy.Location = new Point(116, 235);
        txtUpdatedBy.Name = "txtUpdatedBy";
        txtUpdatedBy.ReadOnly = true;
        txtUpdatedBy.Size = new Size(291, 22);
        txtUpdatedBy.TabIndex = 76;
        // 
        // txtCreatedBy
        // 
        txtCreatedBy.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtCreatedBy.BackColor = Color.FromArgb(240, 245, 247);
        txtCreatedBy.BorderStyle = BorderStyle.None;
        txtCreatedBy.Font = new Font("", 9.2f);
        txtCreatedBy.ForeColor = Color.FromArgb(74, 93, 102);
        txtCreatedBy.Location = new Point(116, 205);
        txtCreatedBy.Name = "txtCreatedBy";
        txtCreatedBy.ReadOnly = true;
        txtCreatedBy.Size = new Size(291, 22);
        txtCreatedBy.TabIndex = 75;
        // 
        // txtUpdateTime
        // 
        txtUpdateTime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtUpdateTime.BackColor = Color.FromArgb(240, 245, 247);
        txtUpdateTime.BorderStyle = BorderStyle.None;
        txtUpdateTime.Font = new Font("", 9.2f);
        txtUpdateTime.ForeColor = Color.FromArgb(74, 93, 102);
        txtUpdateTime.Location = new Point(327, 296);
        txtUpdateTime.Name = "txtUpdateTime";
        txtUpdateTime.ReadOnly = true;
        txtUpdateTime.Size = new Size(80, 22);
        txtUpdateTime.TabIndex = 80;
        // 
        // lblUpdateTime
        // 
        lblUpdateTime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblUpdateTime.AutoSize = true;
        lblUpdateTime.BackColor = Color.Transparent;
        lblUpdateTime.Font = new Font("", 9.2f);
        lblUpdateTime.ForeColor = Color.FromArgb(26, 46, 53);
        lblUpdateTime.Location = new Point(232, 300);
        lblUpdateTime.Name = "lblUpdateTime";
        lblUpdateTime.Size = new Size(86, 22);
        lblUpdateTime.TabIndex = 68;
        lblUpdateTime.Text = "";
        // 
        // txtUpdateDate
        // 
        txtUpdateDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtUpdateDate.BackColor = Color.FromArgb(240, 245, 247);
        txtUpdateDate.BorderStyle = BorderStyle.None;
        txtUpdateDate.Font = new Font("", 9.2f);
        txtUpdateDate.ForeColor = Color.FromArgb(74, 93, 102);
        txtUpdateDate.Location = new Point(116, 296);
        txtUpdateDate.Name = "txtUpdateDate";
        txtUpdateDate.ReadOnly = true;
        txtUpdateDate.Size = new Size(80, 22);
        txtUpdateDate.TabIndex = 79;
        // 
        // lblUpdateDate
        // 
        lblUpdateDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblUpdateDate.AutoSize = true;
        lblUpdateDate.BackColor = Color.Transparent;
        lblUpdateDate.Font = new Font("", 9.2f);
        lblUpdateDate.ForeColor = Color.FromArgb(26, 46, 53);
        lblUpdateDate.Location = new Point(21, 300);
        lblUpdateDate.Name = "lblUpdateDate";
        lblUpdateDate.Size = new Size(89, 22);
        lblUpdateDate.TabIndex = 70;
        lblUpdateDate.Text = "";
        // 
        // txtInsertTime
        // 
        txtInsertTime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtInsertTime.BackColor = Color.FromArgb(240, 245, 247);
        txtInsertTime.BorderStyle = BorderStyle.None;
        txtInsertTime.Font = new Font("", 9.2f);
        txtInsertTime.ForeColor = Color.FromArgb(74, 93, 102);
        txtInsertTime.Location = new Point(327, 266);
        txtInsertTime.Name = "txtInsertTime";
        txtInsertTime.ReadOnly = true;
        txtInsertTime.Size = new Size(80, 22);
        txtInsertTime.TabIndex = 78;
        // 
        // lblInsertTime
        // 
        lblInsertTime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblInsertTime.AutoSize = true;
        lblInsertTime.BackColor = Color.Transparent;
        lblInsertTime.Font = new Font("", 9.2f);
        lblInsertTime.ForeColor = Color.FromArgb(26, 46, 53);
        lblInsertTime.Location = new Point(267, 270);
        lblInsertTime.Name = "lblInsertTime";
        lblInsertTime.Size = new Size(58, 22);
        lblInsertTime.TabIndex = 71;
        lblInsertTime.Text = "";
        // 
        // txtInsertDate
        // 
        txtInsertDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtInsertDate.BackColor = Color.FromArgb(240, 245, 247);
        txtInsertDate.BorderStyle = BorderStyle.None;
        txtInsertDate.Font = new Font("", 9.2f);
        txtInsertDate.ForeColor = Color.FromArgb(74, 93, 102);
        txtInsertDate.Location = new Point(116, 266);
        txtInsertDate.Name = "txtInsertDate";
        txtInsertDate.ReadOnly = true;
        txtInsertDate.Size = new Size(80, 22);
        txtInsertDate.TabIndex = 77;
        // 
        // lblInsertDate
        // 
        lblInsertDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblInsertDate.AutoSize = true;
        lblInsertDate.BackColor = Color.Transparent;
        lblInsertDate.Font = new Font("", 9.2f);
        lblInsertDate.ForeColor = Color.FromArgb(26, 46, 53);
        lblInsertDate.Location = new Point(56, 270);
        lblInsertDate.Name = "lblInsertDate";
        lblInsertDate.Size = new Size(61, 22);
        lblInsertDate.TabIndex = 72;
        lblInsertDate.Text = "";
        // 
        // lblUpdatedBy
        // 
        lblUpdatedBy.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblUpdatedBy.AutoSize = true;
        lblUpdatedBy.BackColor = Color.Transparent;
        lblUpdatedBy.Font = new Font("", 9.2f);
        lblUpdatedBy.ForeColor = Color.FromArgb(26, 46, 53);
        lblUpdatedBy.Location = new Point(15, 239);
        lblUpdatedBy.Name = "lblUpdatedBy";
        lblUpdatedBy.Size = new Size(94, 22);
        lblUpdatedBy.TabIndex = 73;
        lblUpdatedBy.Text = "";
        // 
        // lblCreatedBy
        // 
        lblCreatedBy.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblCreatedBy.AutoSize = true;
        lblCreatedBy.BackColor = Color.Transparent;
        lblCreatedBy.Font = new Font("", 9.2f);
        lblCreatedBy.ForeColor = Color.FromArgb(26, 46, 53);
        lblCreatedBy.Location = new Point(39, 209);
        lblCreatedBy.Name = "lblCreatedBy";
        lblCreatedBy.Size = new Size(79, 22);
        lblCreatedBy.TabIndex = 74;
        lblCreatedBy.Text = "";
        // 
        // chkIsActive
        // 
        chkIsActive.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        chkIsActive.AutoSize = true;
        chkIsActive.BackColor = Color.Transparent;
        chkIsActive.Font = new Font("", 9.2f);
        chkIsActive.ForeColor = Color.FromArgb(26, 46, 53);
        chkIsActive.Location = new Point(106, 181);
        chkIsActive.Name = "chkIsActive";
        chkIsActive.Size = new Size(59, 26);
        chkIsActive.TabIndex = 69;
        chkIsActive.Text = "";
        chkIsActive.UseVisualStyleBackColor = false;
        // 
        // txtName
        // 
        txtName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtName.BackColor = Color.FromArgb(255, 255, 255);
        txtName.BorderStyle = BorderStyle.None;
        txtName.Font = new Font("", 9.2f);
        txtName.ForeColor = Color.FromArgb(26, 46, 53);
        txtName.Location = new Point(116, 71);
        txtName.Name = "txtName";
        txtName.Size = new Size(291, 22);
        txtName.TabIndex = 59;
        // 
        // lblName
        // 
        lblName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblName.AutoSize = true;
        lblName.BackColor = Color.Transparent;
        lblName.Font = new Font("", 9.2f);
        lblName.ForeColor = Color.FromArgb(26, 46, 53);
        lblName.Location = new Point(28, 75);
        lblName.Name = "lblName";
        lblName.Size = new Size(79, 22);
        lblName.TabIndex = 67;
        lblName.Text = "";
        lblName.TextAlign = ContentAlignment.MiddleCenter;
        // 
        // btnCancel
        // 
        btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnCancel.BackColor = Color.FromArgb(168, 203, 216);
        btnCancel.FlatAppearance.BorderSize = 0;
        btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnCancel.FlatStyle = FlatStyle.Flat;
        btnCancel.Font = new Font("", 9.2f);
        btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
        btnCancel.Location = new Point(337, 335);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(70, 27);
        btnCancel.TabIndex = 63;
        btnCancel.Text = "";
        btnCancel.UseVisualStyleBackColor = false;
        btnCancel.Click += btnCancel_Click;
        // 
        // BtnSave
        // 
        BtnSave.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BtnSave.BackColor = Color.FromArgb(168, 203, 216);
        BtnSave.FlatAppearance.BorderSize = 0;
        BtnSave.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        BtnSave.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        BtnSave.FlatStyle = FlatStyle.Flat;
        BtnSave.Font = new Font("", 9.2f);
        BtnSave.ForeColor = Color.FromArgb(26, 46, 53);
        BtnSave.Location = new Point(231, 335);
        BtnSave.Name = "BtnSave";
        BtnSave.Size = new Size(100, 27);
        BtnSave.TabIndex = 62;
        BtnSave.Text = "";
        BtnSave.UseVisualStyleBackColor = false;
        BtnSave.Click += btnSave_Click;
        // 
        // txtDescription
        // 
        txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtDescription.BackColor = Color.FromArgb(255, 255, 255);
        txtDescription.BorderStyle = BorderStyle.None;
        txtDescription.Font = new Font("", 9.2f);
        txtDescription.ForeColor = Color.FromArgb(26, 46, 53);
        txtDescription.Location = new Point(116, 99);
        txtDescription.Multiline = true;
        txtDescription.Name = "txtDescription";
        txtDescription.Size = new Size(291, 65);
        txtDescription.TabIndex = 60;
        // 
        // lblDescription
        // 
        lblDescription.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblDescription.AutoSize = true;
        lblDescription.BackColor = Color.Transparent;
        lblDescription.Font = new Font("", 9.2f);
        lblDescription.ForeColor = Color.FromArgb(26, 46, 53);
        lblDescription.Location = new Point(56, 102);
        lblDescription.Name = "lblDescription";
        lblDescription.Size = new Size(63, 22);
        lblDescription.TabIndex = 64;
        lblDescription.Text = "";
        // 
        // txtId
        // 
        txtId.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtId.BackColor = Color.FromArgb(240, 245, 247);
        txtId.BorderStyle = BorderStyle.None;
        txtId.Font = new Font("", 9.2f);
        txtId.ForeColor = Color.FromArgb(74, 93, 102);
        txtId.Location = new Point(116, 14);
        txtId.Name = "txtId";
        txtId.ReadOnly = true;
        txtId.Size = new Size(62, 22);
        txtId.TabIndex = 65;
        // 
        // lblId
        // 
        lblId.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblId.AutoSize = true;
        lblId.BackColor = Color.Transparent;
        lblId.Font = new Font("", 9.2f);
        lblId.ForeColor = Color.FromArgb(26, 46, 53);
        lblId.Location = new Point(60, 18);
        lblId.Name = "lblId";
        lblId.Size = new Size(48, 22);
        lblId.TabIndex = 66;
        lblId.Text = "";
        // 
        // txtProvince
        // 
        txtProvince.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtProvince.BackColor = Color.FromArgb(255, 255, 255);
        txtProvince.BorderStyle = BorderStyle.None;
        txtProvince.Font = new Font("", 9.2f);
        txtProvince.ForeColor = Color.FromArgb(26, 46, 53);
        txtProvince.Location = new Point(116, 43);
        txtProvince.Name = "txtProvince";
        txtProvince.Size = new Size(291, 22);
        txtProvince.TabIndex = 81;
        // 
        // btnChange
        // 
        btnChange.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnChange.BackColor = Color.Transparent;
        btnChange.BackgroundImage = Properties.Resources.Wizard24x24;
        btnChange.BackgroundImageLayout = ImageLayout.None;
        btnChange.FlatAppearance.BorderSize = 0;
        btnChange.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnChange.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnChange.FlatStyle = FlatStyle.Flat;
        btnChange.Font = new Font("", 9.2f);
        btnChange.ForeColor = Color.FromArgb(26, 46, 53);
        btnChange.Location = new Point(5, 41);
        btnChange.Name = "btnChange";
        btnChange.RightToLeft = RightToLeft.No;
        btnChange.Size = new Size(109, 27);
        btnChange.TabIndex = 82;
        btnChange.Text = "";
        btnChange.TextAlign = ContentAlignment.MiddleRight;
        btnChange.UseVisualStyleBackColor = false;
        btnChange.Click += btnChange_Click;
        // 
        // FrmCounty
        // 
        AcceptButton = BtnSave;
        AutoScaleDimensions = new SizeF(96f, 96f);
        ClientSize = new Size(428, 386);
        Controls.Add(btnChange);
        Controls.Add(txtProvince);
        Controls.Add(txtUpdatedBy);
        Controls.Add(txtCreatedBy);
        Controls.Add(txtUpdateTime);
        Controls.Add(lblUpdateTime);
        Controls.Add(txtUpdateDate);
        Controls.Add(lblUpdateDate);
        Controls.Add(txtInsertTime);
        Controls.Add(lblInsertTime);
        Controls.Add(txtInsertDate);
        Controls.Add(lblInsertDate);
        Controls.Add(lblUpdatedBy);
        Controls.Add(lblCreatedBy);
        Controls.Add(chkIsActive);
        Controls.Add(txtName);
        Controls.Add(lblName);
        Controls.Add(btnCancel);
        Controls.Add(BtnSave);
        Controls.Add(txtDescription);
        Controls.Add(lblDescription);
        Controls.Add(txtId);
        Controls.Add(lblId);
        Font = new Font("", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "FrmCounty";
        StartPosition = FormStartPosition.CenterParent;
        Load += Form_Load;
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion

    private TextBox txtUpdatedBy;
    private TextBox txtCreatedBy;
    private TextBox txtUpdateTime;
    private Label lblUpdateTime;
    private TextBox txtUpdateDate;
    private Label lblUpdateDate;
    private TextBox txtInsertTime;
    private Label lblInsertTime;
    private TextBox txtInsertDate;
    private Label lblInsertDate;
    private Label lblUpdatedBy;
    private Label lblCreatedBy;
    private CheckBox chkIsActive;
    private TextBox txtName;
    private Label lblName;
    private Button btnCancel;
    private Button BtnSave;
    private TextBox txtDescription;
    private Label lblDescription;
    private TextBox txtId;
    private Label lblId;
    private TextBox txtProvince;
    private Button btnChange;
}
