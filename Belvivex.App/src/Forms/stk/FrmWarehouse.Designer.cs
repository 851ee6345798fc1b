using System.Drawing;
using System.Windows.Forms;

namespace Belvivex.App.Forms.stk
{
    partial class FrmWarehouse
    {
        private void InitializeComponent()
        {
            tbxName = new TextBox();
            lblName = new Label();
            btnClose = new Button();
            btnSave = new Button();
            chkIsActive = new CheckBox();
            tbxDescription = new TextBox();
            lblDescription = new Label();
            tbxId = new TextBox();
            lblCODE = new Label();
            tbxCode = new TextBox();
            SuspendLayout();
            // 
            // tbxName
            // 
            tbxName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            tbxName.BackColor = SystemColors.Window;
            tbxName.BorderStyle = BorderStyle.None;
            tbxName.Font = new Font("Segoe UI", 9.5F);
            tbxName.ForeColor = Color.FromArgb(26, 46, 53);
            tbxName.Location = new Point(173, 48);
            tbxName.Name = "tbxName";
            tbxName.Size = new Size(297, 22);
            tbxName.TabIndex = 34;
            // 
            // lblName
            // 
            lblName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblName.AutoSize = true;
            lblName.BackColor = Color.Transparent;
            lblName.Font = new Font("Segoe UI", 9.5F);
            lblName.ForeColor = Color.FromArgb(26, 46, 53);
            lblName.Location = new Point(36, 52);
            lblName.Name = "lblName";
            lblName.Size = new Size(53, 16);
            lblName.TabIndex = 45;
            lblName.Text = "Ad / Unvan";
            lblName.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnClose
            // 
            btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnClose.BackColor = Color.FromArgb(127, 179, 201);
            btnClose.FlatAppearance.BorderSize = 0;
            btnClose.FlatStyle = FlatStyle.Flat;
            btnClose.Font = new Font("Segoe UI", 9.5F);
            btnClose.ForeColor = Color.FromArgb(26, 46, 53);
            btnClose.Location = new Point(390, 156);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(80, 30);
            btnClose.TabIndex = 40;
            btnClose.Text = "Vazgeç";
            btnClose.UseVisualStyleBackColor = false;
            btnClose.Click += BtnClose_Click;
            // 
            // btnSave
            // 
            btnSave.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnSave.BackColor = Color.FromArgb(127, 179, 201);
            btnSave.FlatAppearance.BorderSize = 0;
            btnSave.FlatStyle = FlatStyle.Flat;
            btnSave.Font = new Font("Segoe UI", 9.5F);
            btnSave.ForeColor = Color.FromArgb(26, 46, 53);
            btnSave.Location = new Point(304, 156);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(80, 30);
            btnSave.TabIndex = 39;
            btnSave.Text = "Kaydet";
            btnSave.UseVisualStyleBackColor = false;
            btnSave.Click += BtnSave_Click;
            // 
            // chkIsActive
            // 
            chkIsActive.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            chkIsActive.AutoSize = true;
            chkIsActive.BackColor = Color.Transparent;
            chkIsActive.Font = new Font("Segoe UI", 9.5F);
            chkIsActive.ForeColor = Color.FromArgb(26, 46, 53);
            chkIsActive.Location = new Point(93, 134);
            chkIsActive.Name = "chkIsActive";
            chkIsActive.Size = new Size(55, 20);
            chkIsActive.TabIndex = 38;
            chkIsActive.Text = "Aktif";
            chkIsActive.UseVisualStyleBackColor = false;
            // 
            // tbxDescription
            // 
            tbxDescription.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            tbxDescription.BackColor = SystemColors.Window;
            tbxDescription.BorderStyle = BorderStyle.None;
            tbxDescription.Font = new Font("Segoe UI", 9.5F);
            tbxDescription.ForeColor = Color.FromArgb(26, 46, 53);
            tbxDescription.Location = new Point(93, 76);
            tbxDescription.Multiline = true;
            tbxDescription.Name = "tbxDescription";
            tbxDescription.Size = new Size(377, 52);
            tbxDescription.TabIndex = 37;
            // 
            // lblDescription
            // 
            lblDescription.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblDescription.AutoSize = true;
            lblDescription.BackColor = Color.Transparent;
            lblDescription.Font = new Font("Segoe UI", 9.5F);
            lblDescription.ForeColor = Color.FromArgb(26, 46, 53);
            lblDescription.Location = new Point(29, 79);
            lblDescription.Name = "lblDescription";
            lblDescription.Size = new Size(61, 16);
            lblDescription.TabIndex = 41;
            lblDescription.Text = "Açıklama";
            // 
            // tbxId
            // 
            tbxId.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            tbxId.BackColor = SystemColors.Control;
            tbxId.BorderStyle = BorderStyle.None;
            tbxId.Font = new Font("Segoe UI", 9.5F);
            tbxId.ForeColor = Color.FromArgb(26, 46, 53);
            tbxId.Location = new Point(93, 19);
            tbxId.Name = "tbxId";
            tbxId.ReadOnly = true;
            tbxId.Size = new Size(74, 22);
            tbxId.TabIndex = 42;
            // 
            // lblCODE
            // 
            lblCODE.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblCODE.AutoSize = true;
            lblCODE.BackColor = Color.Transparent;
            lblCODE.Font = new Font("Segoe UI", 9.5F);
            lblCODE.ForeColor = Color.FromArgb(26, 46, 53);
            lblCODE.Location = new Point(33, 23);
            lblCODE.Name = "lblCODE";
            lblCODE.Size = new Size(54, 16);
            lblCODE.TabIndex = 43;
            lblCODE.Text = "Sistem ID";
            // 
            // tbxCode
            // 
            tbxCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            tbxCode.BackColor = SystemColors.Control;
            tbxCode.BorderStyle = BorderStyle.None;
            tbxCode.Font = new Font("Segoe UI", 9.5F);
            tbxCode.ForeColor = Color.FromArgb(26, 46, 53);
            tbxCode.Location = new Point(93, 48);
            tbxCode.Name = "tbxCode";
            tbxCode.Size = new Size(74, 22);
            tbxCode.TabIndex = 46;
            // 
            // FrmDeliveryAddress
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            ClientSize = new Size(496, 205);
            Controls.Add(tbxCode);
            Controls.Add(tbxName);
            Controls.Add(lblName);
            Controls.Add(btnClose);
            Controls.Add(btnSave);
            Controls.Add(chkIsActive);
            Controls.Add(tbxDescription);
            Controls.Add(lblDescription);
            Controls.Add(tbxId);
            Controls.Add(lblCODE);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmDeliveryAddress";
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
