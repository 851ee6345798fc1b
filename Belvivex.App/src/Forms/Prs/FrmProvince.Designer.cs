namespace Belvivex.App.Forms.Prs
{
    partial class FrmProvince
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chkIsActive;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.TextBox txtId;
        private System.Windows.Forms.Label lblId;
        private TextBox txtUpdatedServerDateTime;
        private TextBox txtInsertedServerDateTime;
        private TextBox txtUpdatedBy;
        private Label label1;
        private TextBox txtInsertedBy;
        private Label label2;
        private TextBox txtInsertedDate;
        private Label label3;
        private TextBox txtUpdatedDate;
        private Label label4;
        private Label label5;
        private Label label6;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            txtUpdatedServerDateTime = new TextBox();
            txtInsertedServerDateTime = new TextBox();
            txtUpdatedBy = new TextBox();
            label1 = new Label();
            txtInsertedBy = new TextBox();
            label2 = new Label();
            txtInsertedDate = new TextBox();
            label3 = new Label();
            txtUpdatedDate = new TextBox();
            label4 = new Label();
            label5 = new Label();
            label6 = new Label();
            chkIsActive = new CheckBox();
            txtName = new TextBox();
            lblName = new Label();
            btnOk = new Button();
            btnCancel = new Button();
            txtDescription = new TextBox();
            lblDescription = new Label();
            txtId = new TextBox();
            lblId = new Label();
            SuspendLayout();
            // 
            // txtUpdatedServerDateTime
            // 
            txtUpdatedServerDateTime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtUpdatedServerDateTime.BackColor = Color.FromArgb(240, 245, 247);
            txtUpdatedServerDateTime.BorderStyle = BorderStyle.None;
            txtUpdatedServerDateTime.Font = new Font("Segoe UI", 9.2F);
            txtUpdatedServerDateTime.ForeColor = Color.FromArgb(74, 93, 102);
            txtUpdatedServerDateTime.Location = new Point(111, 205);
            txtUpdatedServerDateTime.Name = "txtUpdatedServerDateTime";
            txtUpdatedServerDateTime.ReadOnly = true;
            txtUpdatedServerDateTime.Size = new Size(296, 22);
            txtUpdatedServerDateTime.TabIndex = 76;
            // 
            // txtInsertedServerDateTime
            // 
            txtInsertedServerDateTime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtInsertedServerDateTime.BackColor = Color.FromArgb(240, 245, 247);
            txtInsertedServerDateTime.BorderStyle = BorderStyle.None;
            txtInsertedServerDateTime.Font = new Font("Segoe UI", 9.2F);
            txtInsertedServerDateTime.ForeColor = Color.FromArgb(74, 93, 102);
            txtInsertedServerDateTime.Location = new Point(111, 175);
            txtInsertedServerDateTime.Name = "txtInsertedServerDateTime";
            txtInsertedServerDateTime.ReadOnly = true;
            txtInsertedServerDateTime.Size = new Size(296, 22);
            txtInsertedServerDateTime.TabIndex = 75;
            // 
            // txtUpdatedBy
            // 
            txtUpdatedBy.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtUpdatedBy.BackColor = Color.FromArgb(240, 245, 247);
            txtUpdatedBy.BorderStyle = BorderStyle.None;
            txtUpdatedBy.Font = new Font("Segoe UI", 9.2F);
            txtUpdatedBy.ForeColor = Color.FromArgb(74, 93, 102);
            txtUpdatedBy.Location = new Point(327, 266);
            txtUpdatedBy.Name = "txtUpdatedBy";
            txtUpdatedBy.ReadOnly = true;
            txtUpdatedBy.Size = new Size(80, 22);
            txtUpdatedBy.TabIndex = 80;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label1.AutoSize = true;
            label1.BackColor = Color.Transparent;
            label1.Font = new Font("Segoe UI", 9.2F);
            label1.ForeColor = Color.FromArgb(26, 46, 53);
            label1.Location = new Point(232, 270);
            label1.Name = "label1";
            label1.Size = new Size(86, 22);
            label1.TabIndex = 68;
            label1.Text = "შეცვლელია";
            // 
            // txtInsertedBy
            // 
            txtInsertedBy.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtInsertedBy.BackColor = Color.FromArgb(240, 245, 247);
            txtInsertedBy.BorderStyle = BorderStyle.None;
            txtInsertedBy.Font = new Font("Segoe UI", 9.2F);
            txtInsertedBy.ForeColor = Color.FromArgb(74, 93, 102);
            txtInsertedBy.Location = new Point(111, 266);
            txtInsertedBy.Name = "txtInsertedBy";
            txtInsertedBy.ReadOnly = true;
            txtInsertedBy.Size = new Size(80, 22);
            txtInsertedBy.TabIndex = 79;
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label2.AutoSize = true;
            label2.BackColor = Color.Transparent;
            label2.Font = new Font("Segoe UI", 9.2F);
            label2.ForeColor = Color.FromArgb(26, 46, 53);
            label2.Location = new Point(16, 270);
            label2.Name = "label2";
            label2.Size = new Size(89, 22);
            label2.TabIndex = 70;
            label2.Text = "შემტანი მომ.";
            // 
            // txtInsertedDate
            // 
            txtInsertedDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtInsertedDate.BackColor = Color.FromArgb(240, 245, 247);
            txtInsertedDate.BorderStyle = BorderStyle.None;
            txtInsertedDate.Font = new Font("Segoe UI", 9.2F);
            txtInsertedDate.ForeColor = Color.FromArgb(74, 93, 102);
            txtInsertedDate.Location = new Point(327, 236);
            txtInsertedDate.Name = "txtInsertedDate";
            txtInsertedDate.ReadOnly = true;
            txtInsertedDate.Size = new Size(80, 22);
            txtInsertedDate.TabIndex = 78;
            // 
            // label3
            // 
            label3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label3.AutoSize = true;
            label3.BackColor = Color.Transparent;
            label3.Font = new Font("Segoe UI", 9.2F);
            label3.ForeColor = Color.FromArgb(26, 46, 53);
            label3.Location = new Point(267, 240);
            label3.Name = "label3";
            label3.Size = new Size(58, 22);
            label3.TabIndex = 71;
            label3.Text = "შექმნა თ.";
            // 
            // txtUpdatedDate
            // 
            txtUpdatedDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtUpdatedDate.BackColor = Color.FromArgb(240, 245, 247);
            txtUpdatedDate.BorderStyle = BorderStyle.None;
            txtUpdatedDate.Font = new Font("Segoe UI", 9.2F);
            txtUpdatedDate.ForeColor = Color.FromArgb(74, 93, 102);
            txtUpdatedDate.Location = new Point(111, 236);
            txtUpdatedDate.Name = "txtUpdatedDate";
            txtUpdatedDate.ReadOnly = true;
            txtUpdatedDate.Size = new Size(80, 22);
            txtUpdatedDate.TabIndex = 77;
            // 
            // label4
            // 
            label4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label4.AutoSize = true;
            label4.BackColor = Color.Transparent;
            label4.Font = new Font("Segoe UI", 9.2F);
            label4.ForeColor = Color.FromArgb(26, 46, 53);
            label4.Location = new Point(51, 240);
            label4.Name = "label4";
            label4.Size = new Size(61, 22);
            label4.TabIndex = 72;
            label4.Text = "ორიგ. მომ.";
            // 
            // label5
            // 
            label5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label5.AutoSize = true;
            label5.BackColor = Color.Transparent;
            label5.Font = new Font("Segoe UI", 9.2F);
            label5.ForeColor = Color.FromArgb(26, 46, 53);
            label5.Location = new Point(10, 209);
            label5.Name = "label5";
            label5.Size = new Size(94, 22);
            label5.TabIndex = 73;
            label5.Text = "განახლება თ.";
            // 
            // label6
            // 
            label6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label6.AutoSize = true;
            label6.BackColor = Color.Transparent;
            label6.Font = new Font("Segoe UI", 9.2F);
            label6.ForeColor = Color.FromArgb(26, 46, 53);
            label6.Location = new Point(34, 179);
            label6.Name = "label6";
            label6.Size = new Size(79, 22);
            label6.TabIndex = 74;
            label6.Text = "შექმნის თ.";
            // 
            // chkIsActive
            // 
            chkIsActive.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            chkIsActive.AutoSize = true;
            chkIsActive.BackColor = Color.Transparent;
            chkIsActive.Font = new Font("Segoe UI", 9.2F);
            chkIsActive.ForeColor = Color.FromArgb(26, 46, 53);
            chkIsActive.Location = new Point(101, 151);
            chkIsActive.Name = "chkIsActive";
            chkIsActive.Size = new Size(59, 26);
            chkIsActive.TabIndex = 69;
            chkIsActive.Text = "აქტ.";
            chkIsActive.UseVisualStyleBackColor = false;
            // 
            // txtName
            // 
            txtName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtName.BackColor = Color.FromArgb(255, 255, 255);
            txtName.BorderStyle = BorderStyle.None;
            txtName.Font = new Font("Segoe UI", 9.2F);
            txtName.ForeColor = Color.FromArgb(26, 46, 53);
            txtName.Location = new Point(111, 42);
            txtName.Name = "txtName";
            txtName.Size = new Size(296, 22);
            txtName.TabIndex = 59;
            // 
            // lblName
            // 
            lblName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblName.AutoSize = true;
            lblName.BackColor = Color.Transparent;
            lblName.Font = new Font("Segoe UI", 9.2F);
            lblName.ForeColor = Color.FromArgb(26, 46, 53);
            lblName.Location = new Point(23, 46);
            lblName.Name = "lblName";
            lblName.Size = new Size(85, 22);
            lblName.TabIndex = 67;
            lblName.Text = "სახელი *";
            lblName.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnOk
            // 
            btnOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnOk.BackColor = Color.FromArgb(168, 203, 216);
            btnOk.FlatAppearance.BorderSize = 0;
            btnOk.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnOk.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnOk.FlatStyle = FlatStyle.Flat;
            btnOk.Font = new Font("Segoe UI", 9.2F);
            btnOk.ForeColor = Color.FromArgb(26, 46, 53);
            btnOk.Location = new Point(337, 305);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(70, 27);
            btnOk.TabIndex = 63;
            btnOk.Text = "დახურვა";
            btnOk.UseVisualStyleBackColor = false;
            btnOk.Click += btnCancel_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCancel.BackColor = Color.FromArgb(168, 203, 216);
            btnCancel.FlatAppearance.BorderSize = 0;
            btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnCancel.FlatStyle = FlatStyle.Flat;
            btnCancel.Font = new Font("Segoe UI", 9.2F);
            btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
            btnCancel.Location = new Point(231, 305);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(100, 27);
            btnCancel.TabIndex = 62;
            btnCancel.Text = "შენახვა";
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += btnOk_Click;
            // 
            // txtDescription
            // 
            txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtDescription.BackColor = Color.FromArgb(255, 255, 255);
            txtDescription.BorderStyle = BorderStyle.None;
            txtDescription.Font = new Font("Segoe UI", 9.2F);
            txtDescription.ForeColor = Color.FromArgb(26, 46, 53);
            txtDescription.Location = new Point(111, 70);
            txtDescription.Multiline = true;
            txtDescription.Name = "txtDescription";
            txtDescription.Size = new Size(296, 65);
            txtDescription.TabIndex = 60;
            // 
            // lblDescription
            // 
            lblDescription.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblDescription.AutoSize = true;
            lblDescription.BackColor = Color.Transparent;
            lblDescription.Font = new Font("Segoe UI", 9.2F);
            lblDescription.ForeColor = Color.FromArgb(26, 46, 53);
            lblDescription.Location = new Point(51, 73);
            lblDescription.Name = "lblDescription";
            lblDescription.Size = new Size(63, 22);
            lblDescription.TabIndex = 64;
            lblDescription.Text = "აღწერა";
            // 
            // txtId
            // 
            txtId.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtId.BackColor = Color.FromArgb(240, 245, 247);
            txtId.BorderStyle = BorderStyle.None;
            txtId.Font = new Font("Segoe UI", 9.2F);
            txtId.ForeColor = Color.FromArgb(74, 93, 102);
            txtId.Location = new Point(111, 14);
            txtId.Name = "txtId";
            txtId.ReadOnly = true;
            txtId.Size = new Size(67, 22);
            txtId.TabIndex = 65;
            // 
            // lblId
            // 
            lblId.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblId.AutoSize = true;
            lblId.BackColor = Color.Transparent;
            lblId.Font = new Font("Segoe UI", 9.2F);
            lblId.ForeColor = Color.FromArgb(26, 46, 53);
            lblId.Location = new Point(55, 18);
            lblId.Name = "lblId";
            lblId.Size = new Size(48, 22);
            lblId.TabIndex = 66;
            lblId.Text = "კოდი";
            // 
            // FrmProvince
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            ClientSize = new Size(428, 356);
            Controls.Add(txtUpdatedServerDateTime);
            Controls.Add(txtInsertedServerDateTime);
            Controls.Add(txtUpdatedBy);
            Controls.Add(label1);
            Controls.Add(txtInsertedBy);
            Controls.Add(label2);
            Controls.Add(txtInsertedDate);
            Controls.Add(label3);
            Controls.Add(txtUpdatedDate);
            Controls.Add(label4);
            Controls.Add(label5);
            Controls.Add(label6);
            Controls.Add(chkIsActive);
            Controls.Add(txtName);
            Controls.Add(lblName);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            Controls.Add(txtDescription);
            Controls.Add(lblDescription);
            Controls.Add(txtId);
            Controls.Add(lblId);
            Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmProvince";
            StartPosition = FormStartPosition.CenterParent;
            Load += FrmProvinceForm_Load;
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion
    }
}
