namespace Belvivex.App.Forms.sec
{
    partial class FrmUser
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
            txtComment = new System.Windows.Forms.TextBox();
            chkIsActive = new System.Windows.Forms.CheckBox();
            btnReg = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            lblComment = new System.Windows.Forms.Label();
            txtId = new System.Windows.Forms.TextBox();
            lblId = new System.Windows.Forms.Label();
            txtUsername = new System.Windows.Forms.TextBox();
            lblUsername = new System.Windows.Forms.Label();
            lblName = new System.Windows.Forms.Label();
            txtName = new System.Windows.Forms.TextBox();
            chkIsAdmin = new System.Windows.Forms.CheckBox();
            lblPassword = new System.Windows.Forms.Label();
            txtPassword = new System.Windows.Forms.TextBox();
            chkListBoxRoles = new System.Windows.Forms.CheckedListBox();
            lblRoles = new System.Windows.Forms.Label();
            lblPasswordConfirm = new System.Windows.Forms.Label();
            txtPasswordConfirm = new System.Windows.Forms.TextBox();
            lblPasswordConfirmRemained = new System.Windows.Forms.Label();
            lblPasswordRemained = new System.Windows.Forms.Label();
            btnShowPassword = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // txtComment
            // 
            txtComment.BackColor = System.Drawing.SystemColors.Window;
            txtComment.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtComment.Font = new System.Drawing.Font("Tahoma", 9.2F);
            txtComment.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtComment.Location = new System.Drawing.Point(100, 165);
            txtComment.Multiline = true;
            txtComment.Name = "txtComment";
            txtComment.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            txtComment.Size = new System.Drawing.Size(427, 73);
            txtComment.TabIndex = 4;
            // 
            // chkIsActive
            // 
            chkIsActive.AutoSize = true;
            chkIsActive.BackColor = System.Drawing.Color.Transparent;
            chkIsActive.Font = new System.Drawing.Font("Tahoma", 9.2F);
            chkIsActive.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            chkIsActive.Location = new System.Drawing.Point(102, 346);
            chkIsActive.Name = "chkIsActive";
            chkIsActive.Size = new System.Drawing.Size(55, 20);
            chkIsActive.TabIndex = 6;
            chkIsActive.Text = "فعال";
            chkIsActive.UseVisualStyleBackColor = false;
            // 
            // btnReg
            // 
            btnReg.BackColor = System.Drawing.Color.FromArgb(127, 179, 201);
            btnReg.FlatAppearance.BorderSize = 0;
            btnReg.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnReg.Font = new System.Drawing.Font("Tahoma", 9.2F);
            btnReg.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnReg.Location = new System.Drawing.Point(350, 376);
            btnReg.Name = "btnReg";
            btnReg.Size = new System.Drawing.Size(80, 30);
            btnReg.TabIndex = 8;
            btnReg.Text = "ثبت";
            btnReg.UseVisualStyleBackColor = false;
            btnReg.Click += BtnSave_Click;
            // 
            // btnCancel
            // 
            btnCancel.BackColor = System.Drawing.Color.FromArgb(127, 179, 201);
            btnCancel.FlatAppearance.BorderSize = 0;
            btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnCancel.Font = new System.Drawing.Font("Tahoma", 9.2F);
            btnCancel.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnCancel.Location = new System.Drawing.Point(447, 376);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(80, 30);
            btnCancel.TabIndex = 9;
            btnCancel.Text = "انصراف";
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += BtnCancel_Click;
            // 
            // lblComment
            // 
            lblComment.AutoSize = true;
            lblComment.BackColor = System.Drawing.Color.Transparent;
            lblComment.Font = new System.Drawing.Font("Tahoma", 9.2F);
            lblComment.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblComment.Location = new System.Drawing.Point(31, 167);
            lblComment.Name = "lblComment";
            lblComment.Size = new System.Drawing.Size(61, 16);
            lblComment.TabIndex = 17;
            lblComment.Text = "توضیحات:";
            // 
            // txtId
            // 
            txtId.BackColor = System.Drawing.SystemColors.Control;
            txtId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtId.Font = new System.Drawing.Font("Tahoma", 9.2F);
            txtId.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtId.Location = new System.Drawing.Point(100, 15);
            txtId.Name = "txtId";
            txtId.ReadOnly = true;
            txtId.Size = new System.Drawing.Size(67, 22);
            txtId.TabIndex = 20;
            // 
            // lblId
            // 
            lblId.AutoSize = true;
            lblId.BackColor = System.Drawing.Color.Transparent;
            lblId.Font = new System.Drawing.Font("Tahoma", 9.2F);
            lblId.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblId.Location = new System.Drawing.Point(38, 19);
            lblId.Name = "lblId";
            lblId.Size = new System.Drawing.Size(54, 16);
            lblId.TabIndex = 21;
            lblId.Text = "شناسه:";
            // 
            // txtUsername
            // 
            txtUsername.BackColor = System.Drawing.SystemColors.Window;
            txtUsername.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtUsername.Font = new System.Drawing.Font("Tahoma", 9.2F);
            txtUsername.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtUsername.Location = new System.Drawing.Point(100, 72);
            txtUsername.Name = "txtUsername";
            txtUsername.RightToLeft = System.Windows.Forms.RightToLeft.No;
            txtUsername.Size = new System.Drawing.Size(132, 22);
            txtUsername.TabIndex = 1;
            // 
            // lblUsername
            // 
            lblUsername.AutoSize = true;
            lblUsername.BackColor = System.Drawing.Color.Transparent;
            lblUsername.Font = new System.Drawing.Font("Tahoma", 9.2F);
            lblUsername.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblUsername.Location = new System.Drawing.Point(25, 76);
            lblUsername.Name = "lblUsername";
            lblUsername.Size = new System.Drawing.Size(67, 16);
            lblUsername.TabIndex = 29;
            lblUsername.Text = "نام کاربری:";
            // 
            // lblName
            // 
            lblName.AutoSize = true;
            lblName.BackColor = System.Drawing.Color.Transparent;
            lblName.Font = new System.Drawing.Font("Tahoma", 9.2F);
            lblName.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblName.Location = new System.Drawing.Point(23, 48);
            lblName.Name = "lblName";
            lblName.Size = new System.Drawing.Size(69, 16);
            lblName.TabIndex = 31;
            lblName.Text = "نام کامل:";
            lblName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtName
            // 
            txtName.BackColor = System.Drawing.SystemColors.Window;
            txtName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtName.Font = new System.Drawing.Font("Tahoma", 9.2F);
            txtName.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtName.Location = new System.Drawing.Point(100, 44);
            txtName.Name = "txtName";
            txtName.Size = new System.Drawing.Size(427, 22);
            txtName.TabIndex = 0;
            // 
            // chkIsAdmin
            // 
            chkIsAdmin.AutoSize = true;
            chkIsAdmin.BackColor = System.Drawing.Color.Transparent;
            chkIsAdmin.Font = new System.Drawing.Font("Tahoma", 9.2F);
            chkIsAdmin.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            chkIsAdmin.Location = new System.Drawing.Point(178, 346);
            chkIsAdmin.Name = "chkIsAdmin";
            chkIsAdmin.Size = new System.Drawing.Size(99, 20);
            chkIsAdmin.TabIndex = 7;
            chkIsAdmin.Text = "مدیر سیستم";
            chkIsAdmin.UseVisualStyleBackColor = false;
            // 
            // lblPassword
            // 
            lblPassword.AutoSize = true;
            lblPassword.BackColor = System.Drawing.Color.Transparent;
            lblPassword.Font = new System.Drawing.Font("Tahoma", 9.2F);
            lblPassword.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblPassword.Location = new System.Drawing.Point(38, 107);
            lblPassword.Name = "lblPassword";
            lblPassword.Size = new System.Drawing.Size(57, 16);
            lblPassword.TabIndex = 33;
            lblPassword.Text = "گذرواژه:";
            // 
            // txtPassword
            // 
            txtPassword.BackColor = System.Drawing.SystemColors.Window;
            txtPassword.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtPassword.Font = new System.Drawing.Font("Tahoma", 9.2F);
            txtPassword.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtPassword.Location = new System.Drawing.Point(100, 103);
            txtPassword.Name = "txtPassword";
            txtPassword.PasswordChar = '*';
            txtPassword.RightToLeft = System.Windows.Forms.RightToLeft.No;
            txtPassword.Size = new System.Drawing.Size(132, 22);
            txtPassword.TabIndex = 2;
            // 
            // chkListBoxRoles
            // 
            chkListBoxRoles.BackColor = System.Drawing.SystemColors.Window;
            chkListBoxRoles.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            chkListBoxRoles.CheckOnClick = true;
            chkListBoxRoles.Font = new System.Drawing.Font("Tahoma", 9.2F);
            chkListBoxRoles.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            chkListBoxRoles.FormattingEnabled = true;
            chkListBoxRoles.Location = new System.Drawing.Point(100, 244);
            chkListBoxRoles.Name = "chkListBoxRoles";
            chkListBoxRoles.Size = new System.Drawing.Size(427, 92);
            chkListBoxRoles.TabIndex = 5;
            // 
            // lblRoles
            // 
            lblRoles.AutoSize = true;
            lblRoles.BackColor = System.Drawing.Color.Transparent;
            lblRoles.Font = new System.Drawing.Font("Tahoma", 9.2F);
            lblRoles.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblRoles.Location = new System.Drawing.Point(12, 244);
            lblRoles.Name = "lblRoles";
            lblRoles.Size = new System.Drawing.Size(80, 16);
            lblRoles.TabIndex = 35;
            lblRoles.Text = "نقش‌ها:";
            // 
            // lblPasswordConfirm
            // 
            lblPasswordConfirm.AutoSize = true;
            lblPasswordConfirm.BackColor = System.Drawing.Color.Transparent;
            lblPasswordConfirm.Font = new System.Drawing.Font("Tahoma", 9.2F);
            lblPasswordConfirm.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblPasswordConfirm.Location = new System.Drawing.Point(10, 136);
            lblPasswordConfirm.Name = "lblPasswordConfirm";
            lblPasswordConfirm.Size = new System.Drawing.Size(85, 16);
            lblPasswordConfirm.TabIndex = 37;
            lblPasswordConfirm.Text = "تکرار گذرواژه:";
            lblPasswordConfirm.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtPasswordConfirm
            // 
            txtPasswordConfirm.BackColor = System.Drawing.SystemColors.Window;
            txtPasswordConfirm.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtPasswordConfirm.Font = new System.Drawing.Font("Tahoma", 9.2F);
            txtPasswordConfirm.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtPasswordConfirm.Location = new System.Drawing.Point(100, 134);
            txtPasswordConfirm.Name = "txtPasswordConfirm";
            txtPasswordConfirm.PasswordChar = '*';
            txtPasswordConfirm.RightToLeft = System.Windows.Forms.RightToLeft.No;
            txtPasswordConfirm.Size = new System.Drawing.Size(132, 22);
            txtPasswordConfirm.TabIndex = 3;
            // 
            // lblPasswordConfirmRemained
            // 
            lblPasswordConfirmRemained.AutoSize = true;
            lblPasswordConfirmRemained.BackColor = System.Drawing.Color.Transparent;
            lblPasswordConfirmRemained.Font = new System.Drawing.Font("Tahoma", 9.2F);
            lblPasswordConfirmRemained.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblPasswordConfirmRemained.Location = new System.Drawing.Point(258, 136);
            lblPasswordConfirmRemained.Name = "lblPasswordConfirmRemained";
            lblPasswordConfirmRemained.Size = new System.Drawing.Size(131, 16);
            lblPasswordConfirmRemained.TabIndex = 38;
            lblPasswordConfirmRemained.Text = "وضعیت تکرار گذرواژه";
            // 
            // lblPasswordRemained
            // 
            lblPasswordRemained.AutoSize = true;
            lblPasswordRemained.BackColor = System.Drawing.Color.Transparent;
            lblPasswordRemained.Font = new System.Drawing.Font("Tahoma", 9.2F);
            lblPasswordRemained.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblPasswordRemained.Location = new System.Drawing.Point(258, 107);
            lblPasswordRemained.Name = "lblPasswordRemained";
            lblPasswordRemained.Size = new System.Drawing.Size(153, 16);
            lblPasswordRemained.TabIndex = 39;
            lblPasswordRemained.Text = "وضعیت گذرواژه";
            // 
            // btnShowPassword
            // 
            btnShowPassword.BackColor = System.Drawing.Color.Transparent;
            btnShowPassword.BackgroundImage = App.Properties.Resources.Lock24x24;
            btnShowPassword.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnShowPassword.FlatAppearance.BorderSize = 0;
            btnShowPassword.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnShowPassword.Font = new System.Drawing.Font("Tahoma", 9.2F);
            btnShowPassword.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnShowPassword.Location = new System.Drawing.Point(235, 103);
            btnShowPassword.Margin = new System.Windows.Forms.Padding(0);
            btnShowPassword.Name = "btnShowPassword";
            btnShowPassword.Size = new System.Drawing.Size(22, 24);
            btnShowPassword.TabIndex = 40;
            btnShowPassword.UseVisualStyleBackColor = false;
            // 
            // FrmUser
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            ClientSize = new System.Drawing.Size(539, 418);
            Controls.Add(btnShowPassword);
            Controls.Add(lblPasswordRemained);
            Controls.Add(lblPasswordConfirmRemained);
            Controls.Add(lblPasswordConfirm);
            Controls.Add(txtPasswordConfirm);
            Controls.Add(lblRoles);
            Controls.Add(chkListBoxRoles);
            Controls.Add(lblPassword);
            Controls.Add(chkIsAdmin);
            Controls.Add(txtName);
            Controls.Add(lblName);
            Controls.Add(lblUsername);
            Controls.Add(btnCancel);
            Controls.Add(btnReg);
            Controls.Add(chkIsActive);
            Controls.Add(txtComment);
            Controls.Add(lblComment);
            Controls.Add(txtId);
            Controls.Add(lblId);
            Controls.Add(txtUsername);
            Controls.Add(txtPassword);
            Font = new System.Drawing.Font("Tahoma", 9.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumFormSize = new System.Drawing.Size(555, 457);
            MinimumSize = new System.Drawing.Size(555, 457);
            Name = "FrmUser";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "کاربر";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox txtComment;
        private System.Windows.Forms.CheckBox chkIsActive;
        private System.Windows.Forms.Button btnReg;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblComment;
        private System.Windows.Forms.TextBox txtId;
        private System.Windows.Forms.Label lblId;
        private System.Windows.Forms.TextBox txtUsername;
        private System.Windows.Forms.Label lblUsername;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.CheckBox chkIsAdmin;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.CheckedListBox chkListBoxRoles;
        private System.Windows.Forms.Label lblRoles;
        private System.Windows.Forms.Label lblPasswordConfirm;
        private System.Windows.Forms.TextBox txtPasswordConfirm;
        private System.Windows.Forms.Label lblPasswordConfirmRemained;
        private System.Windows.Forms.Label lblPasswordRemained;
        private System.Windows.Forms.Button btnShowPassword;
    }
}
