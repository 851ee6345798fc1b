namespace Belvivex.App.Forms.chk.CheckRec
{
    partial class FrmCheckRec : Belvivex.App.Forms.Common.BaseForm
    {
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCheckRec));
            this.btnSave = new System.Windows.Forms.Button();
            this.txtDate = new System.Windows.Forms.MaskedTextBox();
            this.txtDueDate = new System.Windows.Forms.MaskedTextBox();
            this.txtPhone = new System.Windows.Forms.TextBox();
            this.txtSerial = new System.Windows.Forms.TextBox();
            this.txtTrackingCode = new System.Windows.Forms.TextBox();
            this.txtDrawer = new System.Windows.Forms.TextBox();
            this.txtNationalId = new System.Windows.Forms.TextBox();
            this.lblPhone = new System.Windows.Forms.Label();
            this.txtPersonName = new System.Windows.Forms.TextBox();
            this.txtPersonCode = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSaveNew = new System.Windows.Forms.Button();
            this.txtAccountNumber = new System.Windows.Forms.TextBox();
            this.btnDate = new System.Windows.Forms.Button();
            this.btnDueDate = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.toolbar = new Belvivex.App.Controls.BaseToolbar();
            this.txtEndorser = new System.Windows.Forms.TextBox();
            this.txtBank = new System.Windows.Forms.TextBox();
            this.txtBranch = new System.Windows.Forms.TextBox();
            this.btnBranch = new System.Windows.Forms.Button();
            this.tabControl = new Belvivex.App.Controls.CustomTabControl();
            this.tabCheck = new System.Windows.Forms.TabPage();
            this.chkPostVoucher = new System.Windows.Forms.CheckBox();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.btnDescription = new System.Windows.Forms.Button();
            this.btnAmount = new System.Windows.Forms.Button();
            this.txtAmount = new System.Windows.Forms.TextBox();
            this.grpCheckInfo = new System.Windows.Forms.GroupBox();
            this.txtCity = new System.Windows.Forms.TextBox();
            this.btnCity = new System.Windows.Forms.Button();
            this.btnBank = new System.Windows.Forms.Button();
            this.lblTrackingCode = new System.Windows.Forms.Label();
            this.btnAccountNumber = new System.Windows.Forms.Button();
            this.btnDrawer = new System.Windows.Forms.Button();
            this.btnEndorser = new System.Windows.Forms.Button();
            this.lblSerial = new System.Windows.Forms.Label();
            this.btnNationalId = new System.Windows.Forms.Button();
            this.btnCategory = new System.Windows.Forms.Button();
            this.btnPerson = new System.Windows.Forms.Button();
            this.txtCategory = new System.Windows.Forms.TextBox();
            this.tlpReferences = new System.Windows.Forms.TableLayoutPanel();
            this.pnlCostCenter = new System.Windows.Forms.Panel();
            this.txtCostCenter = new System.Windows.Forms.TextBox();
            this.btnCostCenter = new System.Windows.Forms.Button();
            this.pnlProject = new System.Windows.Forms.Panel();
            this.txtProject = new System.Windows.Forms.TextBox();
            this.btnProject = new System.Windows.Forms.Button();
            this.btnCashDesk = new System.Windows.Forms.Button();
            this.txtCashDesk = new System.Windows.Forms.TextBox();
            this.txtDocNumber = new System.Windows.Forms.TextBox();
            this.lblDocNumber = new System.Windows.Forms.Label();
            this.tabInfo = new System.Windows.Forms.TabPage();
            this.txtRecordId = new System.Windows.Forms.TextBox();
            this.lblRecordId = new System.Windows.Forms.Label();
            this.txtModifiedBy = new System.Windows.Forms.TextBox();
            this.txtCreatedBy = new System.Windows.Forms.TextBox();
            this.txtModifyTime = new System.Windows.Forms.TextBox();
            this.lblModifyTime = new System.Windows.Forms.Label();
            this.txtModifyDate = new System.Windows.Forms.TextBox();
            this.lblModifyDate = new System.Windows.Forms.Label();
            this.txtCreateTime = new System.Windows.Forms.TextBox();
            this.lblCreateTime = new System.Windows.Forms.Label();
            this.txtCreateDate = new System.Windows.Forms.TextBox();
            this.lblCreateDate = new System.Windows.Forms.Label();
            this.lblModifiedBy = new System.Windows.Forms.Label();
            this.lblCreatedBy = new System.Windows.Forms.Label();
            this.pnlDocument = new System.Windows.Forms.Panel();
            this.txtDocument = new System.Windows.Forms.TextBox();
            this.btnDocument = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.tabCheck.SuspendLayout();
            this.grpCheckInfo.SuspendLayout();
            this.tlpReferences.SuspendLayout();
            this.pnlCostCenter.SuspendLayout();
            this.pnlProject.SuspendLayout();
            this.tabInfo.SuspendLayout();
            this.pnlDocument.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.btnSave.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnSave.Location = new System.Drawing.Point(466, 518);
            this.btnSave.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSave.Name = ela.jfo.Bkf();
            this.btnSave.Size = new System.Drawing.Size(96, 26);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = ela.jfo.BkG();
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // txtDate
            // 
            this.txtDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDate.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.txtDate.Location = new System.Drawing.Point(565, 7);
            this.txtDate.Mask = ela.jfo.ll();
            this.txtDate.Name = ela.jfo.Bkg();
            this.txtDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtDate.Size = new System.Drawing.Size(82, 22);
            this.txtDate.TabIndex = 1;
            this.txtDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtDueDate
            // 
            this.txtDueDate.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtDueDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDueDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtDueDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.txtDueDate.Location = new System.Drawing.Point(14, 7);
            this.txtDueDate.Mask = ela.jfo.ll();
            this.txtDueDate.Name = ela.jfo.BkH();
            this.txtDueDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtDueDate.Size = new System.Drawing.Size(84, 22);
            this.txtDueDate.TabIndex = 3;
            this.txtDueDate.TabStop = false;
            this.txtDueDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtPhone
            // 
            this.txtPhone.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtPhone.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtPhone.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtPhone.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.txtPhone.Location = new System.Drawing.Point(8, 170);
            this.txtPhone.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.txtPhone.MaxLength = 255;
            this.txtPhone.Name = ela.jfo.Bkh();
            this.txtPhone.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtPhone.Size = new System.Drawing.Size(251, 22);
            this.txtPhone.TabIndex = 13;
            this.txtPhone.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtSerial
            // 
            this.txtSerial.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSerial.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtSerial.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSerial.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtSerial.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.txtSerial.Location = new System.Drawing.Point(378, 140);
            this.txtSerial.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.txtSerial.MaxLength = 255;
            this.txtSerial.Name = ela.jfo.aqe();
            this.txtSerial.Size = new System.Drawing.Size(263, 22);
            this.txtSerial.TabIndex = 9;
            // 
            // txtTrackingCode
            // 
            this.txtTrackingCode.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtTrackingCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtTrackingCode.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtTrackingCode.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.txtTrackingCode.Location = new System.Drawing.Point(8, 140);
            this.txtTrackingCode.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.txtTrackingCode.MaxLength = 255;
            this.txtTrackingCode.Name = ela.jfo.BKq();
            this.txtTrackingCode.Size = new System.Drawing.Size(251, 22);
            this.txtTrackingCode.TabIndex = 10;
            // 
            // txtDrawer
            // 
            this.txtDrawer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDrawer.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtDrawer.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDrawer.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtDrawer.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.txtDrawer.Location = new System.Drawing.Point(9, 80);
            this.txtDrawer.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.txtDrawer.MaxLength = 255;
            this.txtDrawer.Name = ela.jfo.BkI();
            this.txtDrawer.Size = new System.Drawing.Size(632, 22);
            this.txtDrawer.TabIndex = 6;
            // 
            // txtNationalId
            // 
            this.txtNationalId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNationalId.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtNationalId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtNationalId.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtNationalId.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.txtNationalId.Location = new System.Drawing.Point(378, 170);
            this.txtNationalId.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.txtNationalId.MaxLength = 255;
            this.txtNationalId.Name = ela.jfo.Bki();
            this.txtNationalId.Size = new System.Drawing.Size(263, 22);
            this.txtNationalId.TabIndex = 12;
            // 
            // lblPhone
            // 
            this.lblPhone.AutoSize = true;
            this.lblPhone.BackColor = System.Drawing.Color.Transparent;
            this.lblPhone.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.lblPhone.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.lblPhone.Location = new System.Drawing.Point(262, 170);
            this.lblPhone.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPhone.Name = ela.jfo.BkJ();
            this.lblPhone.Size = new System.Drawing.Size(81, 22);
            this.lblPhone.TabIndex = 280;
            this.lblPhone.Text = ela.jfo.aWR();
            // 
            // txtPersonName
            // 
            this.txtPersonName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPersonName.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.txtPersonName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtPersonName.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtPersonName.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.txtPersonName.Location = new System.Drawing.Point(14, 66);
            this.txtPersonName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.txtPersonName.MaxLength = 255;
            this.txtPersonName.Name = ela.jfo.ajE();
            this.txtPersonName.ReadOnly = true;
            this.txtPersonName.Size = new System.Drawing.Size(555, 22);
            this.txtPersonName.TabIndex = 276;
            this.txtPersonName.TabStop = false;
            // 
            // txtPersonCode
            // 
            this.txtPersonCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPersonCode.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtPersonCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtPersonCode.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtPersonCode.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.txtPersonCode.Location = new System.Drawing.Point(575, 66);
            this.txtPersonCode.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.txtPersonCode.MaxLength = 255;
            this.txtPersonCode.Name = ela.jfo.ajd();
            this.txtPersonCode.Size = new System.Drawing.Size(72, 22);
            this.txtPersonCode.TabIndex = 3;
            this.txtPersonCode.TabStop = false;
            this.txtPersonCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtPersonCode.Leave += new System.EventHandler(this.txtPersonCode_Leave);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.btnClose.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnClose.Location = new System.Drawing.Point(674, 518);
            this.btnClose.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnClose.Name = ela.jfo.lz();
            this.btnClose.Size = new System.Drawing.Size(96, 26);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = ela.jfo.aag();
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSaveNew
            // 
            this.btnSaveNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveNew.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.btnSaveNew.FlatAppearance.BorderSize = 0;
            this.btnSaveNew.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnSaveNew.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnSaveNew.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveNew.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.btnSaveNew.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnSaveNew.Location = new System.Drawing.Point(570, 518);
            this.btnSaveNew.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSaveNew.Name = ela.jfo.lU();
            this.btnSaveNew.Size = new System.Drawing.Size(96, 26);
            this.btnSaveNew.TabIndex = 4;
            this.btnSaveNew.Text = ela.jfo.aaP();
            this.btnSaveNew.UseVisualStyleBackColor = false;
            this.btnSaveNew.Click += new System.EventHandler(this.btnSaveNew_Click);
            // 
            // txtAccountNumber
            // 
            this.txtAccountNumber.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAccountNumber.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtAccountNumber.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtAccountNumber.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtAccountNumber.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.txtAccountNumber.Location = new System.Drawing.Point(378, 50);
            this.txtAccountNumber.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.txtAccountNumber.MaxLength = 255;
            this.txtAccountNumber.Name = ela.jfo.Bkj();
            this.txtAccountNumber.Size = new System.Drawing.Size(263, 22);
            this.txtAccountNumber.TabIndex = 4;
            // 
            // btnDate
            // 
            this.btnDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDate.BackColor = System.Drawing.Color.Transparent;
            this.btnDate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.BkK())));
            this.btnDate.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnDate.FlatAppearance.BorderSize = 0;
            this.btnDate.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnDate.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnDate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.btnDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnDate.Location = new System.Drawing.Point(653, 3);
            this.btnDate.Margin = new System.Windows.Forms.Padding(0);
            this.btnDate.Name = ela.jfo.Bkk();
            this.btnDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnDate.Size = new System.Drawing.Size(89, 26);
            this.btnDate.TabIndex = 0;
            this.btnDate.Text = ela.jfo.aug();
            this.btnDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDate.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnDate.UseVisualStyleBackColor = false;
            this.btnDate.Click += new System.EventHandler(this.btnDate_Click);
            // 
            // btnDueDate
            // 
            this.btnDueDate.BackColor = System.Drawing.Color.Transparent;
            this.btnDueDate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.BkL())));
            this.btnDueDate.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnDueDate.FlatAppearance.BorderSize = 0;
            this.btnDueDate.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnDueDate.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnDueDate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDueDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.btnDueDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnDueDate.Location = new System.Drawing.Point(104, 6);
            this.btnDueDate.Margin = new System.Windows.Forms.Padding(0);
            this.btnDueDate.Name = ela.jfo.Bkl();
            this.btnDueDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnDueDate.Size = new System.Drawing.Size(106, 26);
            this.btnDueDate.TabIndex = 2;
            this.btnDueDate.TabStop = false;
            this.btnDueDate.Text = ela.jfo.BkM();
            this.btnDueDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDueDate.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnDueDate.UseVisualStyleBackColor = false;
            this.btnDueDate.Click += new System.EventHandler(this.btnDueDate_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblStatus.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.lblStatus.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.lblStatus.Location = new System.Drawing.Point(281, 3);
            this.lblStatus.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblStatus.Name = ela.jfo.Bkm();
            this.lblStatus.Size = new System.Drawing.Size(214, 23);
            this.lblStatus.TabIndex = 292;
            this.lblStatus.Text = ela.jfo.BkN();
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // toolbar
            // 
            this.toolbar.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.toolbar.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolbar.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolbar.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.toolbar.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolbar.Location = new System.Drawing.Point(0, 0);
            this.toolbar.Margin = new System.Windows.Forms.Padding(0);
            this.toolbar.MinimumSize = new System.Drawing.Size(500, 24);
            this.toolbar.Name = ela.jfo.YO();
            this.toolbar.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.toolbar.Size = new System.Drawing.Size(784, 26);
            this.toolbar.TabIndex = 6;
            // 
            // txtEndorser
            // 
            this.txtEndorser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtEndorser.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtEndorser.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtEndorser.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtEndorser.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.txtEndorser.Location = new System.Drawing.Point(9, 110);
            this.txtEndorser.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.txtEndorser.MaxLength = 255;
            this.txtEndorser.Name = ela.jfo.Bkn();
            this.txtEndorser.Size = new System.Drawing.Size(632, 22);
            this.txtEndorser.TabIndex = 8;
            // 
            // txtBank
            // 
            this.txtBank.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBank.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.txtBank.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtBank.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtBank.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.txtBank.Location = new System.Drawing.Point(378, 20);
            this.txtBank.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.txtBank.MaxLength = 255;
            this.txtBank.Name = ela.jfo.BkO();
            this.txtBank.ReadOnly = true;
            this.txtBank.Size = new System.Drawing.Size(263, 22);
            this.txtBank.TabIndex = 296;
            this.txtBank.TabStop = false;
            // 
            // txtBranch
            // 
            this.txtBranch.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.txtBranch.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtBranch.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtBranch.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.txtBranch.Location = new System.Drawing.Point(8, 20);
            this.txtBranch.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.txtBranch.MaxLength = 255;
            this.txtBranch.Name = ela.jfo.Bko();
            this.txtBranch.ReadOnly = true;
            this.txtBranch.Size = new System.Drawing.Size(251, 22);
            this.txtBranch.TabIndex = 298;
            this.txtBranch.TabStop = false;
            // 
            // btnBranch
            // 
            this.btnBranch.BackColor = System.Drawing.Color.Transparent;
            this.btnBranch.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.BkP())));
            this.btnBranch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnBranch.FlatAppearance.BorderSize = 0;
            this.btnBranch.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnBranch.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnBranch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBranch.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.btnBranch.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnBranch.Location = new System.Drawing.Point(262, 18);
            this.btnBranch.Margin = new System.Windows.Forms.Padding(0);
            this.btnBranch.Name = ela.jfo.Bkp();
            this.btnBranch.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnBranch.Size = new System.Drawing.Size(97, 26);
            this.btnBranch.TabIndex = 1;
            this.btnBranch.TabStop = false;
            this.btnBranch.Text = ela.jfo.BkQ();
            this.btnBranch.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnBranch.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnBranch.UseVisualStyleBackColor = false;
            this.btnBranch.Click += new System.EventHandler(this.btnBranch_Click);
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tabCheck);
            this.tabControl.Controls.Add(this.tabInfo);
            this.tabControl.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabControl.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.tabControl.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.tabControl.ItemSize = new System.Drawing.Size(106, 32);
            this.tabControl.Location = new System.Drawing.Point(0, 33);
            this.tabControl.MaxTabWidth = 160;
            this.tabControl.Name = ela.jfo.vY();
            this.tabControl.Padding = new System.Drawing.Point(0, 0);
            this.tabControl.RightToLeftLayout = true;
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(784, 479);
            this.tabControl.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabControl.TabIndex = 1;
            // 
            // tabCheck
            // 
            this.tabCheck.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.tabCheck.Controls.Add(this.chkPostVoucher);
            this.tabCheck.Controls.Add(this.txtDescription);
            this.tabCheck.Controls.Add(this.btnDescription);
            this.tabCheck.Controls.Add(this.btnAmount);
            this.tabCheck.Controls.Add(this.txtAmount);
            this.tabCheck.Controls.Add(this.grpCheckInfo);
            this.tabCheck.Controls.Add(this.txtPersonName);
            this.tabCheck.Controls.Add(this.txtPersonCode);
            this.tabCheck.Controls.Add(this.btnCategory);
            this.tabCheck.Controls.Add(this.btnPerson);
            this.tabCheck.Controls.Add(this.txtCategory);
            this.tabCheck.Controls.Add(this.tlpReferences);
            this.tabCheck.Controls.Add(this.btnCashDesk);
            this.tabCheck.Controls.Add(this.txtCashDesk);
            this.tabCheck.Controls.Add(this.txtDocNumber);
            this.tabCheck.Controls.Add(this.lblDocNumber);
            this.tabCheck.Controls.Add(this.lblStatus);
            this.tabCheck.Controls.Add(this.txtDate);
            this.tabCheck.Controls.Add(this.btnDate);
            this.tabCheck.Controls.Add(this.txtDueDate);
            this.tabCheck.Controls.Add(this.btnDueDate);
            this.tabCheck.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.tabCheck.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.tabCheck.Location = new System.Drawing.Point(0, 32);
            this.tabCheck.Name = ela.jfo.aIr();
            this.tabCheck.Padding = new System.Windows.Forms.Padding(3);
            this.tabCheck.Size = new System.Drawing.Size(784, 447);
            this.tabCheck.TabIndex = 0;
            this.tabCheck.Text = ela.jfo.Bkq();
            // 
            // chkPostVoucher
            // 
            this.chkPostVoucher.AutoSize = true;
            this.chkPostVoucher.BackColor = System.Drawing.Color.Transparent;
            this.chkPostVoucher.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.chkPostVoucher.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.chkPostVoucher.Location = new System.Drawing.Point(18, 304);
            this.chkPostVoucher.Name = ela.jfo.BkR();
            this.chkPostVoucher.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkPostVoucher.Size = new System.Drawing.Size(179, 26);
            this.chkPostVoucher.TabIndex = 304;
            this.chkPostVoucher.Text = ela.jfo.Bkr();
            this.chkPostVoucher.UseVisualStyleBackColor = false;
            // 
            // txtDescription
            // 
            this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDescription.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDescription.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtDescription.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.txtDescription.Location = new System.Drawing.Point(14, 364);
            this.txtDescription.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDescription.MaxLength = 255;
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = ela.jfo.aar();
            this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.Size = new System.Drawing.Size(633, 42);
            this.txtDescription.TabIndex = 11;
            // 
            // btnDescription
            // 
            this.btnDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDescription.BackColor = System.Drawing.Color.Transparent;
            this.btnDescription.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.BkS())));
            this.btnDescription.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnDescription.FlatAppearance.BorderSize = 0;
            this.btnDescription.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnDescription.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnDescription.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDescription.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.btnDescription.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnDescription.Location = new System.Drawing.Point(653, 364);
            this.btnDescription.Margin = new System.Windows.Forms.Padding(0);
            this.btnDescription.Name = ela.jfo.ajb();
            this.btnDescription.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnDescription.Size = new System.Drawing.Size(115, 26);
            this.btnDescription.TabIndex = 10;
            this.btnDescription.TabStop = false;
            this.btnDescription.Text = ela.jfo.vk();
            this.btnDescription.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnDescription.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnDescription.UseVisualStyleBackColor = false;
            this.btnDescription.Click += new System.EventHandler(this.btnDescription_Click);
            // 
            // btnAmount
            // 
            this.btnAmount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAmount.BackColor = System.Drawing.Color.Transparent;
            this.btnAmount.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.Bks())));
            this.btnAmount.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnAmount.FlatAppearance.BorderSize = 0;
            this.btnAmount.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnAmount.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnAmount.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAmount.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.btnAmount.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnAmount.Location = new System.Drawing.Point(653, 331);
            this.btnAmount.Margin = new System.Windows.Forms.Padding(0);
            this.btnAmount.Name = ela.jfo.BkT();
            this.btnAmount.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnAmount.Size = new System.Drawing.Size(72, 26);
            this.btnAmount.TabIndex = 8;
            this.btnAmount.TabStop = false;
            this.btnAmount.Text = ela.jfo.aPw();
            this.btnAmount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAmount.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnAmount.UseVisualStyleBackColor = false;
            this.btnAmount.Click += new System.EventHandler(this.btnAmount_Click);
            // 
            // txtAmount
            // 
            this.txtAmount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAmount.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtAmount.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtAmount.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtAmount.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.txtAmount.Location = new System.Drawing.Point(14, 333);
            this.txtAmount.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.txtAmount.MaxLength = 255;
            this.txtAmount.Name = ela.jfo.aPv();
            this.txtAmount.Size = new System.Drawing.Size(633, 22);
            this.txtAmount.TabIndex = 9;
            // 
            // grpCheckInfo
            // 
            this.grpCheckInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpCheckInfo.BackColor = System.Drawing.Color.Transparent;
            this.grpCheckInfo.Controls.Add(this.txtCity);
            this.grpCheckInfo.Controls.Add(this.btnCity);
            this.grpCheckInfo.Controls.Add(this.txtBank);
            this.grpCheckInfo.Controls.Add(this.btnBank);
            this.grpCheckInfo.Controls.Add(this.txtBranch);
            this.grpCheckInfo.Controls.Add(this.btnBranch);
            this.grpCheckInfo.Controls.Add(this.lblTrackingCode);
            this.grpCheckInfo.Controls.Add(this.txtAccountNumber);
            this.grpCheckInfo.Controls.Add(this.btnAccountNumber);
            this.grpCheckInfo.Controls.Add(this.txtDrawer);
            this.grpCheckInfo.Controls.Add(this.btnDrawer);
            this.grpCheckInfo.Controls.Add(this.txtEndorser);
            this.grpCheckInfo.Controls.Add(this.btnEndorser);
            this.grpCheckInfo.Controls.Add(this.txtPhone);
            this.grpCheckInfo.Controls.Add(this.txtSerial);
            this.grpCheckInfo.Controls.Add(this.txtTrackingCode);
            this.grpCheckInfo.Controls.Add(this.txtNationalId);
            this.grpCheckInfo.Controls.Add(this.lblPhone);
            this.grpCheckInfo.Controls.Add(this.lblSerial);
            this.grpCheckInfo.Controls.Add(this.btnNationalId);
            this.grpCheckInfo.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.grpCheckInfo.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.grpCheckInfo.Location = new System.Drawing.Point(6, 93);
            this.grpCheckInfo.Name = ela.jfo.Bkt();
            this.grpCheckInfo.Size = new System.Drawing.Size(770, 204);
            this.grpCheckInfo.TabIndex = 5;
            this.grpCheckInfo.TabStop = false;
            this.grpCheckInfo.Text = ela.jfo.BkU();
            // 
            // txtCity
            // 
            this.txtCity.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.txtCity.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCity.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtCity.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.txtCity.Location = new System.Drawing.Point(8, 50);
            this.txtCity.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.txtCity.MaxLength = 255;
            this.txtCity.Name = ela.jfo.Bku();
            this.txtCity.ReadOnly = true;
            this.txtCity.Size = new System.Drawing.Size(251, 22);
            this.txtCity.TabIndex = 305;
            this.txtCity.TabStop = false;
            // 
            // btnCity
            // 
            this.btnCity.BackColor = System.Drawing.Color.Transparent;
            this.btnCity.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.BkV())));
            this.btnCity.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnCity.FlatAppearance.BorderSize = 0;
            this.btnCity.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnCity.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnCity.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCity.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.btnCity.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnCity.Location = new System.Drawing.Point(262, 48);
            this.btnCity.Margin = new System.Windows.Forms.Padding(0);
            this.btnCity.Name = ela.jfo.Bkv();
            this.btnCity.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnCity.Size = new System.Drawing.Size(97, 26);
            this.btnCity.TabIndex = 304;
            this.btnCity.TabStop = false;
            this.btnCity.Text = ela.jfo.BkW();
            this.btnCity.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCity.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnCity.UseVisualStyleBackColor = false;
            this.btnCity.Click += new System.EventHandler(this.btnCity_Click);
            // 
            // btnBank
            // 
            this.btnBank.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBank.BackColor = System.Drawing.Color.Transparent;
            this.btnBank.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.Bkw())));
            this.btnBank.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnBank.FlatAppearance.BorderSize = 0;
            this.btnBank.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnBank.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnBank.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBank.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.btnBank.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnBank.Location = new System.Drawing.Point(647, 18);
            this.btnBank.Margin = new System.Windows.Forms.Padding(0);
            this.btnBank.Name = ela.jfo.BkX();
            this.btnBank.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnBank.Size = new System.Drawing.Size(87, 26);
            this.btnBank.TabIndex = 0;
            this.btnBank.TabStop = false;
            this.btnBank.Text = ela.jfo.aWs();
            this.btnBank.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnBank.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnBank.UseVisualStyleBackColor = false;
            this.btnBank.Click += new System.EventHandler(this.btnBank_Click);
            // 
            // lblTrackingCode
            // 
            this.lblTrackingCode.AutoSize = true;
            this.lblTrackingCode.BackColor = System.Drawing.Color.Transparent;
            this.lblTrackingCode.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.lblTrackingCode.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.lblTrackingCode.Location = new System.Drawing.Point(262, 140);
            this.lblTrackingCode.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTrackingCode.Name = ela.jfo.Bkx();
            this.lblTrackingCode.Size = new System.Drawing.Size(64, 22);
            this.lblTrackingCode.TabIndex = 302;
            this.lblTrackingCode.Text = ela.jfo.BKQ();
            // 
            // btnAccountNumber
            // 
            this.btnAccountNumber.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAccountNumber.BackColor = System.Drawing.Color.Transparent;
            this.btnAccountNumber.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.BkY())));
            this.btnAccountNumber.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnAccountNumber.FlatAppearance.BorderSize = 0;
            this.btnAccountNumber.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnAccountNumber.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnAccountNumber.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAccountNumber.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.btnAccountNumber.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnAccountNumber.Location = new System.Drawing.Point(647, 48);
            this.btnAccountNumber.Margin = new System.Windows.Forms.Padding(0);
            this.btnAccountNumber.Name = ela.jfo.Bky();
            this.btnAccountNumber.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnAccountNumber.Size = new System.Drawing.Size(85, 26);
            this.btnAccountNumber.TabIndex = 3;
            this.btnAccountNumber.TabStop = false;
            this.btnAccountNumber.Text = ela.jfo.aWQ();
            this.btnAccountNumber.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAccountNumber.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnAccountNumber.UseVisualStyleBackColor = false;
            this.btnAccountNumber.Click += new System.EventHandler(this.btnAccountNumber_Click);
            // 
            // btnDrawer
            // 
            this.btnDrawer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDrawer.BackColor = System.Drawing.Color.Transparent;
            this.btnDrawer.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.BkZ())));
            this.btnDrawer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnDrawer.FlatAppearance.BorderSize = 0;
            this.btnDrawer.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnDrawer.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnDrawer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDrawer.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.btnDrawer.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnDrawer.Location = new System.Drawing.Point(647, 78);
            this.btnDrawer.Margin = new System.Windows.Forms.Padding(0);
            this.btnDrawer.Name = ela.jfo.Bkz();
            this.btnDrawer.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnDrawer.Size = new System.Drawing.Size(96, 26);
            this.btnDrawer.TabIndex = 5;
            this.btnDrawer.TabStop = false;
            this.btnDrawer.Text = ela.jfo.auI();
            this.btnDrawer.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDrawer.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnDrawer.UseVisualStyleBackColor = false;
            this.btnDrawer.Click += new System.EventHandler(this.btnDrawer_Click);
            // 
            // btnEndorser
            // 
            this.btnEndorser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEndorser.BackColor = System.Drawing.Color.Transparent;
            this.btnEndorser.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.BLA())));
            this.btnEndorser.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnEndorser.FlatAppearance.BorderSize = 0;
            this.btnEndorser.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnEndorser.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnEndorser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEndorser.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.btnEndorser.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnEndorser.Location = new System.Drawing.Point(647, 108);
            this.btnEndorser.Margin = new System.Windows.Forms.Padding(0);
            this.btnEndorser.Name = ela.jfo.BLa();
            this.btnEndorser.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnEndorser.Size = new System.Drawing.Size(92, 26);
            this.btnEndorser.TabIndex = 7;
            this.btnEndorser.TabStop = false;
            this.btnEndorser.Text = ela.jfo.Q();
            this.btnEndorser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnEndorser.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnEndorser.UseVisualStyleBackColor = false;
            this.btnEndorser.Click += new System.EventHandler(this.btnEndorser_Click);
            // 
            // lblSerial
            // 
            this.lblSerial.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSerial.AutoSize = true;
            this.lblSerial.BackColor = System.Drawing.Color.Transparent;
            this.lblSerial.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.lblSerial.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.lblSerial.Location = new System.Drawing.Point(647, 140);
            this.lblSerial.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblSerial.Name = ela.jfo.BLB();
            this.lblSerial.Size = new System.Drawing.Size(58, 22);
            this.lblSerial.TabIndex = 303;
            this.lblSerial.Text = ela.jfo.awb();
            // 
            // btnNationalId
            // 
            this.btnNationalId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNationalId.BackColor = System.Drawing.Color.Transparent;
            this.btnNationalId.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.BLb())));
            this.btnNationalId.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnNationalId.FlatAppearance.BorderSize = 0;
            this.btnNationalId.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnNationalId.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnNationalId.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNationalId.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.btnNationalId.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnNationalId.Location = new System.Drawing.Point(647, 168);
            this.btnNationalId.Margin = new System.Windows.Forms.Padding(0);
            this.btnNationalId.Name = ela.jfo.BLC();
            this.btnNationalId.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnNationalId.Size = new System.Drawing.Size(113, 26);
            this.btnNationalId.TabIndex = 11;
            this.btnNationalId.TabStop = false;
            this.btnNationalId.Text = ela.jfo.auJ();
            this.btnNationalId.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnNationalId.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnNationalId.UseVisualStyleBackColor = false;
            this.btnNationalId.Click += new System.EventHandler(this.btnNationalId_Click);
            // 
            // btnCategory
            // 
            this.btnCategory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCategory.BackColor = System.Drawing.Color.Transparent;
            this.btnCategory.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.BLc())));
            this.btnCategory.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnCategory.FlatAppearance.BorderSize = 0;
            this.btnCategory.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnCategory.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnCategory.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCategory.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.btnCategory.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnCategory.Location = new System.Drawing.Point(653, 301);
            this.btnCategory.Margin = new System.Windows.Forms.Padding(0);
            this.btnCategory.Name = ela.jfo.BLD();
            this.btnCategory.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnCategory.Size = new System.Drawing.Size(97, 26);
            this.btnCategory.TabIndex = 6;
            this.btnCategory.Text = ela.jfo.T();
            this.btnCategory.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCategory.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnCategory.UseVisualStyleBackColor = false;
            this.btnCategory.Click += new System.EventHandler(this.btnCategory_Click);
            // 
            // btnPerson
            // 
            this.btnPerson.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPerson.BackColor = System.Drawing.Color.Transparent;
            this.btnPerson.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.BLd())));
            this.btnPerson.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnPerson.FlatAppearance.BorderSize = 0;
            this.btnPerson.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnPerson.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnPerson.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPerson.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.btnPerson.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnPerson.Location = new System.Drawing.Point(653, 64);
            this.btnPerson.Margin = new System.Windows.Forms.Padding(0);
            this.btnPerson.Name = ela.jfo.BLE();
            this.btnPerson.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnPerson.Size = new System.Drawing.Size(113, 26);
            this.btnPerson.TabIndex = 2;
            this.btnPerson.TabStop = false;
            this.btnPerson.Text = ela.jfo.BLe();
            this.btnPerson.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPerson.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnPerson.UseVisualStyleBackColor = false;
            this.btnPerson.Click += new System.EventHandler(this.btnPerson_Click);
            // 
            // txtCategory
            // 
            this.txtCategory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCategory.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.txtCategory.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCategory.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtCategory.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.txtCategory.Location = new System.Drawing.Point(230, 304);
            this.txtCategory.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.txtCategory.MaxLength = 255;
            this.txtCategory.Name = ela.jfo.BLF();
            this.txtCategory.ReadOnly = true;
            this.txtCategory.Size = new System.Drawing.Size(417, 22);
            this.txtCategory.TabIndex = 7;
            // 
            // tlpReferences
            // 
            this.tlpReferences.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tlpReferences.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.tlpReferences.ColumnCount = 2;
            this.tlpReferences.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpReferences.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50.000008F));
            this.tlpReferences.Controls.Add(this.pnlCostCenter, 0, 0);
            this.tlpReferences.Controls.Add(this.pnlProject, 1, 0);
            this.tlpReferences.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.tlpReferences.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.tlpReferences.Location = new System.Drawing.Point(5, 410);
            this.tlpReferences.Name = ela.jfo.re();
            this.tlpReferences.RowCount = 1;
            this.tlpReferences.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpReferences.Size = new System.Drawing.Size(767, 34);
            this.tlpReferences.TabIndex = 12;
            this.tlpReferences.TabStop = true;
            // 
            // pnlCostCenter
            // 
            this.pnlCostCenter.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.pnlCostCenter.Controls.Add(this.txtCostCenter);
            this.pnlCostCenter.Controls.Add(this.btnCostCenter);
            this.pnlCostCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlCostCenter.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.pnlCostCenter.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.pnlCostCenter.Location = new System.Drawing.Point(387, 3);
            this.pnlCostCenter.Name = ela.jfo.aIt();
            this.pnlCostCenter.Size = new System.Drawing.Size(377, 28);
            this.pnlCostCenter.TabIndex = 0;
            // 
            // txtCostCenter
            // 
            this.txtCostCenter.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtCostCenter.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCostCenter.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtCostCenter.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.txtCostCenter.Location = new System.Drawing.Point(3, 1);
            this.txtCostCenter.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.txtCostCenter.Name = ela.jfo.aIU();
            this.txtCostCenter.Size = new System.Drawing.Size(252, 22);
            this.txtCostCenter.TabIndex = 1;
            // 
            // btnCostCenter
            // 
            this.btnCostCenter.BackColor = System.Drawing.Color.Transparent;
            this.btnCostCenter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.azZ())));
            this.btnCostCenter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnCostCenter.FlatAppearance.BorderSize = 0;
            this.btnCostCenter.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnCostCenter.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnCostCenter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCostCenter.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.btnCostCenter.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnCostCenter.Location = new System.Drawing.Point(264, 1);
            this.btnCostCenter.Margin = new System.Windows.Forms.Padding(0);
            this.btnCostCenter.Name = ela.jfo.aIu();
            this.btnCostCenter.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnCostCenter.Size = new System.Drawing.Size(110, 26);
            this.btnCostCenter.TabIndex = 0;
            this.btnCostCenter.TabStop = false;
            this.btnCostCenter.Text = ela.jfo.aIV();
            this.btnCostCenter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCostCenter.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnCostCenter.UseVisualStyleBackColor = false;
            this.btnCostCenter.Click += new System.EventHandler(this.btnCostCenter_Click);
            // 
            // pnlProject
            // 
            this.pnlProject.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.pnlProject.Controls.Add(this.txtProject);
            this.pnlProject.Controls.Add(this.btnProject);
            this.pnlProject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlProject.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.pnlProject.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.pnlProject.Location = new System.Drawing.Point(3, 3);
            this.pnlProject.Name = ela.jfo.aIv();
            this.pnlProject.Size = new System.Drawing.Size(378, 28);
            this.pnlProject.TabIndex = 1;
            // 
            // txtProject
            // 
            this.txtProject.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtProject.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtProject.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtProject.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.txtProject.Location = new System.Drawing.Point(7, 2);
            this.txtProject.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.txtProject.Name = ela.jfo.aIW();
            this.txtProject.Size = new System.Drawing.Size(250, 22);
            this.txtProject.TabIndex = 1;
            // 
            // btnProject
            // 
            this.btnProject.BackColor = System.Drawing.Color.Transparent;
            this.btnProject.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.azy())));
            this.btnProject.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnProject.FlatAppearance.BorderSize = 0;
            this.btnProject.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnProject.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnProject.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnProject.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.btnProject.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnProject.Location = new System.Drawing.Point(269, 1);
            this.btnProject.Margin = new System.Windows.Forms.Padding(0);
            this.btnProject.Name = ela.jfo.aIw();
            this.btnProject.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnProject.Size = new System.Drawing.Size(106, 26);
            this.btnProject.TabIndex = 0;
            this.btnProject.TabStop = false;
            this.btnProject.Text = ela.jfo.aIX();
            this.btnProject.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnProject.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnProject.UseVisualStyleBackColor = false;
            this.btnProject.Click += new System.EventHandler(this.btnProject_Click);
            // 
            // btnCashDesk
            // 
            this.btnCashDesk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCashDesk.BackColor = System.Drawing.Color.Transparent;
            this.btnCashDesk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.BLf())));
            this.btnCashDesk.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnCashDesk.FlatAppearance.BorderSize = 0;
            this.btnCashDesk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnCashDesk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnCashDesk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCashDesk.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.btnCashDesk.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnCashDesk.Location = new System.Drawing.Point(653, 31);
            this.btnCashDesk.Margin = new System.Windows.Forms.Padding(0);
            this.btnCashDesk.Name = ela.jfo.BLG();
            this.btnCashDesk.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnCashDesk.Size = new System.Drawing.Size(87, 26);
            this.btnCashDesk.TabIndex = 4;
            this.btnCashDesk.TabStop = false;
            this.btnCashDesk.Text = ela.jfo.n();
            this.btnCashDesk.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCashDesk.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnCashDesk.UseVisualStyleBackColor = false;
            this.btnCashDesk.Click += new System.EventHandler(this.btnCashDesk_Click);
            // 
            // txtCashDesk
            // 
            this.txtCashDesk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCashDesk.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.txtCashDesk.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCashDesk.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtCashDesk.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.txtCashDesk.Location = new System.Drawing.Point(387, 36);
            this.txtCashDesk.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.txtCashDesk.MaxLength = 255;
            this.txtCashDesk.Name = ela.jfo.BLg();
            this.txtCashDesk.ReadOnly = true;
            this.txtCashDesk.Size = new System.Drawing.Size(260, 22);
            this.txtCashDesk.TabIndex = 305;
            // 
            // txtDocNumber
            // 
            this.txtDocNumber.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtDocNumber.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDocNumber.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtDocNumber.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.txtDocNumber.Location = new System.Drawing.Point(14, 36);
            this.txtDocNumber.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.txtDocNumber.Name = ela.jfo.aid();
            this.txtDocNumber.Size = new System.Drawing.Size(84, 22);
            this.txtDocNumber.TabIndex = 4;
            this.txtDocNumber.TabStop = false;
            this.txtDocNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblDocNumber
            // 
            this.lblDocNumber.AutoSize = true;
            this.lblDocNumber.BackColor = System.Drawing.Color.Transparent;
            this.lblDocNumber.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.lblDocNumber.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.lblDocNumber.Location = new System.Drawing.Point(104, 36);
            this.lblDocNumber.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDocNumber.Name = ela.jfo.rq();
            this.lblDocNumber.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblDocNumber.Size = new System.Drawing.Size(63, 22);
            this.lblDocNumber.TabIndex = 4;
            this.lblDocNumber.Text = ela.jfo.BLH();
            // 
            // tabInfo
            // 
            this.tabInfo.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.tabInfo.Controls.Add(this.txtRecordId);
            this.tabInfo.Controls.Add(this.lblRecordId);
            this.tabInfo.Controls.Add(this.txtModifiedBy);
            this.tabInfo.Controls.Add(this.txtCreatedBy);
            this.tabInfo.Controls.Add(this.txtModifyTime);
            this.tabInfo.Controls.Add(this.lblModifyTime);
            this.tabInfo.Controls.Add(this.txtModifyDate);
            this.tabInfo.Controls.Add(this.lblModifyDate);
            this.tabInfo.Controls.Add(this.txtCreateTime);
            this.tabInfo.Controls.Add(this.lblCreateTime);
            this.tabInfo.Controls.Add(this.txtCreateDate);
            this.tabInfo.Controls.Add(this.lblCreateDate);
            this.tabInfo.Controls.Add(this.lblModifiedBy);
            this.tabInfo.Controls.Add(this.lblCreatedBy);
            this.tabInfo.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.tabInfo.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.tabInfo.Location = new System.Drawing.Point(0, 32);
            this.tabInfo.Name = ela.jfo.aiE();
            this.tabInfo.Padding = new System.Windows.Forms.Padding(3);
            this.tabInfo.Size = new System.Drawing.Size(784, 447);
            this.tabInfo.TabIndex = 1;
            this.tabInfo.Text = ela.jfo.aie();
            // 
            // txtRecordId
            // 
            this.txtRecordId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRecordId.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.txtRecordId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtRecordId.Enabled = false;
            this.txtRecordId.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtRecordId.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.txtRecordId.Location = new System.Drawing.Point(503, 147);
            this.txtRecordId.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.txtRecordId.Name = ela.jfo.aiF();
            this.txtRecordId.ReadOnly = true;
            this.txtRecordId.Size = new System.Drawing.Size(80, 22);
            this.txtRecordId.TabIndex = 309;
            this.txtRecordId.TabStop = false;
            // 
            // lblRecordId
            // 
            this.lblRecordId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRecordId.AutoSize = true;
            this.lblRecordId.BackColor = System.Drawing.Color.Transparent;
            this.lblRecordId.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.lblRecordId.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.lblRecordId.Location = new System.Drawing.Point(591, 150);
            this.lblRecordId.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblRecordId.Name = ela.jfo.aif();
            this.lblRecordId.Size = new System.Drawing.Size(74, 22);
            this.lblRecordId.TabIndex = 310;
            this.lblRecordId.Text = ela.jfo.aiG();
            // 
            // txtModifiedBy
            // 
            this.txtModifiedBy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtModifiedBy.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.txtModifiedBy.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtModifiedBy.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtModifiedBy.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.txtModifiedBy.Location = new System.Drawing.Point(292, 54);
            this.txtModifiedBy.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.txtModifiedBy.Name = ela.jfo.ahR();
            this.txtModifiedBy.ReadOnly = true;
            this.txtModifiedBy.Size = new System.Drawing.Size(291, 22);
            this.txtModifiedBy.TabIndex = 304;
            // 
            // txtCreatedBy
            // 
            this.txtCreatedBy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCreatedBy.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.txtCreatedBy.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCreatedBy.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtCreatedBy.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.txtCreatedBy.Location = new System.Drawing.Point(292, 24);
            this.txtCreatedBy.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.txtCreatedBy.Name = ela.jfo.ahq();
            this.txtCreatedBy.ReadOnly = true;
            this.txtCreatedBy.Size = new System.Drawing.Size(291, 22);
            this.txtCreatedBy.TabIndex = 303;
            // 
            // txtModifyTime
            // 
            this.txtModifyTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtModifyTime.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.txtModifyTime.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtModifyTime.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtModifyTime.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.txtModifyTime.Location = new System.Drawing.Point(292, 117);
            this.txtModifyTime.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.txtModifyTime.Name = ela.jfo.ahk();
            this.txtModifyTime.ReadOnly = true;
            this.txtModifyTime.Size = new System.Drawing.Size(80, 22);
            this.txtModifyTime.TabIndex = 308;
            // 
            // lblModifyTime
            // 
            this.lblModifyTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblModifyTime.AutoSize = true;
            this.lblModifyTime.BackColor = System.Drawing.Color.Transparent;
            this.lblModifyTime.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.lblModifyTime.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.lblModifyTime.Location = new System.Drawing.Point(378, 120);
            this.lblModifyTime.Name = ela.jfo.ahj();
            this.lblModifyTime.Size = new System.Drawing.Size(86, 22);
            this.lblModifyTime.TabIndex = 297;
            this.lblModifyTime.Text = ela.jfo.ahK();
            // 
            // txtModifyDate
            // 
            this.txtModifyDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtModifyDate.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.txtModifyDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtModifyDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtModifyDate.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.txtModifyDate.Location = new System.Drawing.Point(503, 117);
            this.txtModifyDate.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.txtModifyDate.Name = ela.jfo.ahJ();
            this.txtModifyDate.ReadOnly = true;
            this.txtModifyDate.Size = new System.Drawing.Size(80, 22);
            this.txtModifyDate.TabIndex = 307;
            // 
            // lblModifyDate
            // 
            this.lblModifyDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblModifyDate.AutoSize = true;
            this.lblModifyDate.BackColor = System.Drawing.Color.Transparent;
            this.lblModifyDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.lblModifyDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.lblModifyDate.Location = new System.Drawing.Point(591, 120);
            this.lblModifyDate.Name = ela.jfo.ahp();
            this.lblModifyDate.Size = new System.Drawing.Size(89, 22);
            this.lblModifyDate.TabIndex = 298;
            this.lblModifyDate.Text = ela.jfo.ahQ();
            // 
            // txtCreateTime
            // 
            this.txtCreateTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCreateTime.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.txtCreateTime.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCreateTime.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtCreateTime.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.txtCreateTime.Location = new System.Drawing.Point(292, 85);
            this.txtCreateTime.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.txtCreateTime.Name = ela.jfo.ahi();
            this.txtCreateTime.ReadOnly = true;
            this.txtCreateTime.Size = new System.Drawing.Size(80, 22);
            this.txtCreateTime.TabIndex = 306;
            // 
            // lblCreateTime
            // 
            this.lblCreateTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCreateTime.AutoSize = true;
            this.lblCreateTime.BackColor = System.Drawing.Color.Transparent;
            this.lblCreateTime.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.lblCreateTime.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.lblCreateTime.Location = new System.Drawing.Point(378, 88);
            this.lblCreateTime.Name = ela.jfo.ahh();
            this.lblCreateTime.Size = new System.Drawing.Size(58, 22);
            this.lblCreateTime.TabIndex = 299;
            this.lblCreateTime.Text = ela.jfo.ahI();
            // 
            // txtCreateDate
            // 
            this.txtCreateDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCreateDate.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.txtCreateDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCreateDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtCreateDate.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.txtCreateDate.Location = new System.Drawing.Point(503, 85);
            this.txtCreateDate.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.txtCreateDate.Name = ela.jfo.ahH();
            this.txtCreateDate.ReadOnly = true;
            this.txtCreateDate.Size = new System.Drawing.Size(80, 22);
            this.txtCreateDate.TabIndex = 305;
            // 
            // lblCreateDate
            // 
            this.lblCreateDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCreateDate.AutoSize = true;
            this.lblCreateDate.BackColor = System.Drawing.Color.Transparent;
            this.lblCreateDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.lblCreateDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.lblCreateDate.Location = new System.Drawing.Point(591, 88);
            this.lblCreateDate.Name = ela.jfo.aho();
            this.lblCreateDate.Size = new System.Drawing.Size(61, 22);
            this.lblCreateDate.TabIndex = 300;
            this.lblCreateDate.Text = ela.jfo.ahP();
            // 
            // lblModifiedBy
            // 
            this.lblModifiedBy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblModifiedBy.AutoSize = true;
            this.lblModifiedBy.BackColor = System.Drawing.Color.Transparent;
            this.lblModifiedBy.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.lblModifiedBy.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.lblModifiedBy.Location = new System.Drawing.Point(591, 57);
            this.lblModifiedBy.Name = ela.jfo.ahn();
            this.lblModifiedBy.Size = new System.Drawing.Size(94, 22);
            this.lblModifiedBy.TabIndex = 301;
            this.lblModifiedBy.Text = ela.jfo.ahO();
            // 
            // lblCreatedBy
            // 
            this.lblCreatedBy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCreatedBy.AutoSize = true;
            this.lblCreatedBy.BackColor = System.Drawing.Color.Transparent;
            this.lblCreatedBy.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.lblCreatedBy.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.lblCreatedBy.Location = new System.Drawing.Point(591, 27);
            this.lblCreatedBy.Name = ela.jfo.ahm();
            this.lblCreatedBy.Size = new System.Drawing.Size(79, 22);
            this.lblCreatedBy.TabIndex = 302;
            this.lblCreatedBy.Text = ela.jfo.aig();
            // 
            // pnlDocument
            // 
            this.pnlDocument.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlDocument.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.pnlDocument.Controls.Add(this.txtDocument);
            this.pnlDocument.Controls.Add(this.btnDocument);
            this.pnlDocument.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.pnlDocument.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.pnlDocument.Location = new System.Drawing.Point(8, 515);
            this.pnlDocument.Name = ela.jfo.aIx();
            this.pnlDocument.Size = new System.Drawing.Size(385, 34);
            this.pnlDocument.TabIndex = 2;
            // 
            // txtDocument
            // 
            this.txtDocument.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtDocument.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDocument.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.txtDocument.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.txtDocument.Location = new System.Drawing.Point(8, 2);
            this.txtDocument.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.txtDocument.Name = ela.jfo.aIY();
            this.txtDocument.Size = new System.Drawing.Size(248, 22);
            this.txtDocument.TabIndex = 1;
            // 
            // btnDocument
            // 
            this.btnDocument.BackColor = System.Drawing.Color.Transparent;
            this.btnDocument.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.azY())));
            this.btnDocument.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnDocument.FlatAppearance.BorderSize = 0;
            this.btnDocument.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnDocument.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnDocument.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDocument.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.btnDocument.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnDocument.Location = new System.Drawing.Point(268, 3);
            this.btnDocument.Margin = new System.Windows.Forms.Padding(0);
            this.btnDocument.Name = ela.jfo.aIy();
            this.btnDocument.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnDocument.Size = new System.Drawing.Size(113, 26);
            this.btnDocument.TabIndex = 0;
            this.btnDocument.TabStop = false;
            this.btnDocument.Text = ela.jfo.aIZ();
            this.btnDocument.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDocument.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnDocument.UseVisualStyleBackColor = false;
            this.btnDocument.Click += new System.EventHandler(this.btnDocument_Click);
            // 
            // FrmCheckRec
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(784, 558);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.toolbar);
            this.Controls.Add(this.pnlDocument);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSaveNew);
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MinimumFormSize = new System.Drawing.Size(800, 597);
            this.MinimumSize = new System.Drawing.Size(800, 597);
            this.Name = ela.jfo.BLh();
            this.Text = ela.jfo.BLI();
            this.tabControl.ResumeLayout(false);
            this.tabCheck.ResumeLayout(false);
            this.tabCheck.PerformLayout();
            this.grpCheckInfo.ResumeLayout(false);
            this.grpCheckInfo.PerformLayout();
            this.tlpReferences.ResumeLayout(false);
            this.pnlCostCenter.ResumeLayout(false);
            this.pnlProject.ResumeLayout(false);
            this.tabInfo.ResumeLayout(false);
            this.tabInfo.PerformLayout();
            this.pnlDocument.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
