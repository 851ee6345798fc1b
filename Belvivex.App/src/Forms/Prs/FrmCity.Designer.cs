namespace Belvivex.App.Forms.Prs
{
    partial class FrmCity
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TextBox     txtId;
        private System.Windows.Forms.Label       lblId;
        private System.Windows.Forms.Button      btnOk;
        private System.Windows.Forms.Button      btnCancel;
        private System.Windows.Forms.CheckBox    chkIsActive;
        private System.Windows.Forms.TextBox     txtDescription;
        private System.Windows.Forms.Label       lblDescription;
        private System.Windows.Forms.TextBox     txtInsertedBy;
        private System.Windows.Forms.Label       lblInsertedBy;
        private System.Windows.Forms.TextBox     txtUpdatedBy;
        private System.Windows.Forms.Label       lblUpdatedBy;
        private System.Windows.Forms.TextBox     txtIsDeleted;
        private System.Windows.Forms.TextBox     txtIsActive;
        private System.Windows.Forms.Label       lblIsActive;
        private System.Windows.Forms.TextBox     txtUpdatedDateTime;
        private System.Windows.Forms.TextBox     txtInsertedDateTime;
        private System.Windows.Forms.Label       lblUpdatedDateTime;
        private System.Windows.Forms.Label       lblInsertedDateTime;
        private System.Windows.Forms.Label       lblIsDeleted;
        
        private System.Windows.Forms.TextBox     txtName;
        private System.Windows.Forms.Label       lblName;
        private System.Windows.Forms.TextBox     txtCode;
        private System.Windows.Forms.TextBox     txtCountyName;
        private System.Windows.Forms.Button      btnCountyId;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            txtIsDeleted        = new System.Windows.Forms.TextBox();
            txtUpdatedDateTime  = new System.Windows.Forms.TextBox();
            txtInsertedDateTime = new System.Windows.Forms.TextBox();
            lblUpdatedDateTime    = new System.Windows.Forms.Label();
            lblInsertedDateTime   = new System.Windows.Forms.Label();
            lblIsDeleted          = new System.Windows.Forms.Label();
            chkIsActive         = new System.Windows.Forms.CheckBox();
            txtId               = new System.Windows.Forms.TextBox();
            lblId               = new System.Windows.Forms.Label();
            btnOk               = new System.Windows.Forms.Button();
            btnCancel           = new System.Windows.Forms.Button();
            txtDescription      = new System.Windows.Forms.TextBox();
            lblDescription      = new System.Windows.Forms.Label();
            txtInsertedBy       = new System.Windows.Forms.TextBox();
            lblInsertedBy       = new System.Windows.Forms.Label();
            txtUpdatedBy        = new System.Windows.Forms.TextBox();
            lblUpdatedBy        = new System.Windows.Forms.Label();
            txtIsActive         = new System.Windows.Forms.TextBox();
            lblIsActive         = new System.Windows.Forms.Label();
            
            txtName             = new System.Windows.Forms.TextBox();
            lblName             = new System.Windows.Forms.Label();
            txtCode             = new System.Windows.Forms.TextBox();
            txtCountyName       = new System.Windows.Forms.TextBox();
            btnCountyId         = new System.Windows.Forms.Button();

            SuspendLayout();

            txtIsDeleted.Anchor        = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtIsDeleted.BackColor     = System.Drawing.Color.FromArgb(240, 245, 247);
            txtIsDeleted.BorderStyle   = System.Windows.Forms.BorderStyle.None;
            txtIsDeleted.Font          = new System.Drawing.Font("vazirmatn", 9.2F, System.Drawing.FontStyle.Regular,
                                                 System.Drawing.GraphicsUnit.Point);
            txtIsDeleted.ForeColor     = System.Drawing.Color.FromArgb(74, 93, 102);
            txtIsDeleted.Location      = new System.Drawing.Point(327, 266);
            txtIsDeleted.Name          = "txtIsDeleted";
            txtIsDeleted.ReadOnly      = true;
            txtIsDeleted.Size          = new System.Drawing.Size(80, 22);
            txtIsDeleted.TabIndex      = 78;

            txtUpdatedDateTime.Anchor       = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtUpdatedDateTime.BackColor    = System.Drawing.Color.FromArgb(240, 245, 247);
            txtUpdatedDateTime.BorderStyle  = System.Windows.Forms.BorderStyle.None;
            txtUpdatedDateTime.Font         = new System.Drawing.Font("vazirmatn", 9.2F, System.Drawing.FontStyle.Regular,
                                                 System.Drawing.GraphicsUnit.Point);
            txtUpdatedDateTime.ForeColor    = System.Drawing.Color.FromArgb(74, 93, 102);
            txtUpdatedDateTime.Location     = new System.Drawing.Point(116, 296);
            txtUpdatedDateTime.Name         = "txtUpdatedDateTime";
            txtUpdatedDateTime.ReadOnly     = true;
            txtUpdatedDateTime.Size         = new System.Drawing.Size(80, 22);
            txtUpdatedDateTime.TabIndex     = 79;

            txtInsertedDateTime.Anchor        = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtInsertedDateTime.BackColor     = System.Drawing.Color.FromArgb(240, 245, 247);
            txtInsertedDateTime.BorderStyle   = System.Windows.Forms.BorderStyle.None;
            txtInsertedDateTime.Font          = new System.Drawing.Font("vazirmatn", 9.2F, System.Drawing.FontStyle.Regular,
                                                 System.Drawing.GraphicsUnit.Point);
            txtInsertedDateTime.ForeColor     = System.Drawing.Color.FromArgb(74, 93, 102);
            txtInsertedDateTime.Location      = new System.Drawing.Point(327, 296);
            txtInsertedDateTime.Name          = "txtInsertedDateTime";
            txtInsertedDateTime.ReadOnly      = true;
            txtInsertedDateTime.Size          = new System.Drawing.Size(80, 22);
            txtInsertedDateTime.TabIndex      = 80;

            lblInsertedDateTime.Anchor    = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblInsertedDateTime.AutoSize  = true;
            lblInsertedDateTime.BackColor = System.Drawing.Color.Transparent;
            lblInsertedDateTime.Font      = new System.Drawing.Font("vazirmatn", 9.2F, System.Drawing.FontStyle.Regular,
                                          System.Drawing.GraphicsUnit.Point);
            lblInsertedDateTime.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblInsertedDateTime.Location  = new System.Drawing.Point(232, 300);
            lblInsertedDateTime.Name      = "lblInsertedDateTime";
            lblInsertedDateTime.Size      = new System.Drawing.Size(86, 22);
            lblInsertedDateTime.TabIndex  = 68;
            lblInsertedDateTime.Text      = "⁄ˆ“? À»  ____ : ";

            lblUpdatedDateTime.Anchor    = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblUpdatedDateTime.AutoSize  = true;
            lblUpdatedDateTime.BackColor = System.Drawing.Color.Transparent;
            lblUpdatedDateTime.Font      = new System.Drawing.Font("vazirmatn", 9.2F, System.Drawing.FontStyle.Regular,
                                            System.Drawing.GraphicsUnit.Point);
            lblUpdatedDateTime.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblUpdatedDateTime.Location  = new System.Drawing.Point(21, 300);
            lblUpdatedDateTime.Name      = "lblUpdatedDateTime";
            lblUpdatedDateTime.Size      = new System.Drawing.Size(89, 22);
            lblUpdatedDateTime.TabIndex  = 70;
            lblUpdatedDateTime.Text      = "Ìóíì‘? «“? : ";

            chkIsActive.Anchor    = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            chkIsActive.AutoSize  = true;
            chkIsActive.BackColor = System.Drawing.Color.Transparent;
            chkIsActive.Font      = new System.Drawing.Font("vazirmatn", 9.2F, System.Drawing.FontStyle.Regular,
                                       System.Drawing.GraphicsUnit.Point);
            chkIsActive.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            chkIsActive.Location  = new System.Drawing.Point(112, 174);
            chkIsActive.Name      = "chkIsActive";
            chkIsActive.Size      = new System.Drawing.Size(59, 26);
            chkIsActive.TabIndex  = 69;
            chkIsActive.Text      = "›⁄«· ";
            chkIsActive.UseVisualStyleBackColor = false;

            txtId.Anchor      = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtId.BackColor   =  System.Drawing.Color.FromArgb(240, 245, 247);
            txtId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtId.Font        = new System.Drawing.Font("vazirmatn", 9.2F, System.Drawing.FontStyle.Regular,
                                  System.Drawing.GraphicsUnit.Point);
            txtId.ForeColor   = System.Drawing.Color.FromArgb(74, 93, 102);
            txtId.Location    =  new System.Drawing.Point(116, 14);
            txtId.Name        = "txtId";
            txtId.ReadOnly    = true;
            txtId.Size        = new System.Drawing.Size(62, 22);
            txtId.TabIndex    = 65;

            lblId.Anchor    = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblId.AutoSize  = true;
            lblId.BackColor = System.Drawing.Color.Transparent;
            lblId.Font      = new System.Drawing.Font("vazirmatn", 9.2F, System.Drawing.FontStyle.Regular,
                                System.Drawing.GraphicsUnit.Point);
            lblId.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblId.Location  =  new System.Drawing.Point(60, 18);
            lblId.Name      = "lblId";
            lblId.Size      = new System.Drawing.Size(48, 22);
            lblId.TabIndex  = 66;
            lblId.Text      = "‘‰«”?;« «Ì œ? :";

            btnOk.Anchor                              = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnOk.BackColor                           = System.Drawing.Color.FromArgb(168, 203, 216);
            btnOk.FlatAppearance.BorderSize           = 0;
            btnOk.FlatAppearance.MouseDownBackColor   =  System.Drawing.Color.FromArgb(0, 118, 146);
            btnOk.FlatAppearance.MouseOverBackColor   =  System.Drawing.Color.FromArgb(12, 138, 166);
            btnOk.FlatStyle                           = System.Windows.Forms.FlatStyle.Flat;
            btnOk.Font                                = new System.Drawing.Font("vazirmatn", 9.2F,
                                                           System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            btnOk.ForeColor                           =  System.Drawing.Color.FromArgb(26, 46, 53);
            btnOk.Location                            =  new System.Drawing.Point(231, 335);
            btnOk.Name                                = "btnOk";
            btnOk.Size                                = new System.Drawing.Size(100, 27);
            btnOk.TabIndex                            = 62;
            btnOk.Text                                = "√Ì«œ";
            btnOk.UseVisualStyleBackColor             = false;
            btnOk.Click                               += BtnOk_Click;

            btnCancel.Anchor                          = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnCancel.BackColor                       =  System.Drawing.Color.FromArgb(168, 203, 216);
            btnCancel.FlatAppearance.BorderSize       = 0;
            btnCancel.FlatAppearance.MouseDownBackColor      =  System.Drawing.Color.FromArgb(0, 118, 146);
            btnCancel.FlatAppearance.MouseOverBackColor      =  System.Drawing.Color.FromArgb(12, 138, 166);
            btnCancel.FlatStyle                       = System.Windows.Forms.FlatStyle.Flat;
            btnCancel.Font                            = new System.Drawing.Font("vazirmatn", 9.2F,
                                                           System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            btnCancel.ForeColor                       =  System.Drawing.Color.FromArgb(26, 46, 53);
            btnCancel.Location                        =  new System.Drawing.Point(337, 335);
            btnCancel.Name                            = "btnCancel";
            btnCancel.Size                            = new System.Drawing.Size(70, 27);
            btnCancel.TabIndex                        = 63;
            btnCancel.Text                            = "ﬁ·« ﬂ‰ Ì";
            btnCancel.UseVisualStyleBackColor         = false;
            btnCancel.Click                           +=  BtnCancel_Click;

            txtDescription.Anchor      = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtDescription.BackColor   =  System.Drawing.Color.FromArgb(255, 255, 255);
            txtDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtDescription.Font        = new System.Drawing.Font("vazirmatn", 9.2F, System.Drawing.FontStyle.Regular,
                                           System.Drawing.GraphicsUnit.Point);
            txtDescription.ForeColor   = System.Drawing.Color.FromArgb(26, 46, 53);
            txtDescription.Location    =  new System.Drawing.Point(116, 99);
            txtDescription.Multiline   = true;
            txtDescription.Name        = "txtDescription";
            txtDescription.Size        = new System.Drawing.Size(291, 65);
            txtDescription.TabIndex    = 60;

            lblDescription.Anchor    = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblDescription.AutoSize  = true;
            lblDescription.BackColor = System.Drawing.Color.Transparent;
            lblDescription.Font      = new System.Drawing.Font("vazirmatn", 9.2F, System.Drawing.FontStyle.Regular,
                                         System.Drawing.GraphicsUnit.Point);
            lblDescription.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblDescription.Location  = new System.Drawing.Point(56, 102);
            lblDescription.Name      = "lblDescription";
            lblDescription.Size      = new System.Drawing.Size(63, 22);
            lblDescription.TabIndex  = 64;
            lblDescription.Text      = "Ê÷?Õ« : ";

            txtInsertedBy.Anchor      = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtInsertedBy.BackColor   =  System.Drawing.Color.FromArgb(240, 245, 247);
            txtInsertedBy.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtInsertedBy.Font        = new System.Drawing.Font("vazirmatn", 9.2F, System.Drawing.FontStyle.Regular,
                                          System.Drawing.GraphicsUnit.Point);
            txtInsertedBy.ForeColor   = System.Drawing.Color.FromArgb(74, 93, 102);
            txtInsertedBy.Location    =  new System.Drawing.Point(116, 205);
            txtInsertedBy.Name        = "txtInsertedBy";
            txtInsertedBy.ReadOnly    = true;
            txtInsertedBy.Size        = new System.Drawing.Size(291, 22);
            txtInsertedBy.TabIndex    = 75;

            lblInsertedBy.Anchor    = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblInsertedBy.AutoSize  = true;
            lblInsertedBy.BackColor = System.Drawing.Color.Transparent;
            lblInsertedBy.Font      = new System.Drawing.Font("vazirmatn", 9.2F, System.Drawing.FontStyle.Regular,
                                        System.Drawing.GraphicsUnit.Point);
            lblInsertedBy.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblInsertedBy.Location  = new System.Drawing.Point(39, 209);
            lblInsertedBy.Name      = "lblInsertedBy";
            lblInsertedBy.Size      = new System.Drawing.Size(79, 22);
            lblInsertedBy.TabIndex  = 74;
            lblInsertedBy.Text      = "À» ‘œÂ « : ";

            txtUpdatedBy.Anchor     = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtUpdatedBy.BackColor   =  System.Drawing.Color.FromArgb(240, 245, 247);
            txtUpdatedBy.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtUpdatedBy.Font        = new System.Drawing.Font("vazirmatn", 9.2F, System.Drawing.FontStyle.Regular,
                                           System.Drawing.GraphicsUnit.Point);
            txtUpdatedBy.ForeColor   = System.Drawing.Color.FromArgb(74, 93, 102);
            txtUpdatedBy.Location    =  new System.Drawing.Point(116, 235);
            txtUpdatedBy.Name        = "txtUpdatedBy";
            txtUpdatedBy.ReadOnly    = true;
            txtUpdatedBy.Size        = new System.Drawing.Size(291, 22);
            txtUpdatedBy.TabIndex    = 76;

            lblUpdatedBy.Anchor     = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblUpdatedBy.AutoSize   = true;
            lblUpdatedBy.BackColor  = System.Drawing.Color.Transparent;
            lblUpdatedBy.Font       = new System.Drawing.Font("vazirmatn", 9.2F, System.Drawing.FontStyle.Regular,
                                         System.Drawing.GraphicsUnit.Point);
            lblUpdatedBy.ForeColor  = System.Drawing.Color.FromArgb(26, 46, 53);
            lblUpdatedBy.Location   = new System.Drawing.Point(15, 239);
            lblUpdatedBy.Name       = "lblUpdatedBy";
            lblUpdatedBy.Size       = new System.Drawing.Size(94, 22);
            lblUpdatedBy.TabIndex   = 73;
            lblUpdatedBy.Text       = "ÊëÌ—«Ì‘  – ” ";

            txtIsActive.Anchor      = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtIsActive.BackColor   =  System.Drawing.Color.FromArgb(240, 245, 247);
            txtIsActive.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtIsActive.Font        = new System.Drawing.Font("vazirmatn", 9.2F, System.Drawing.FontStyle.Regular,
                                                 System.Drawing.GraphicsUnit.Point);
            txtIsActive.ForeColor   = System.Drawing.Color.FromArgb(74, 93, 102);
            txtIsActive.Location    =  new System.Drawing.Point(116, 266);
            txtIsActive.Name        = "txtIsActive";
            txtIsActive.ReadOnly    = true;
            txtIsActive.Size        = new System.Drawing.Size(80, 22);
            txtIsActive.TabIndex    = 77;

            lblIsActive.Anchor    = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblIsActive.AutoSize  = true;
            lblIsActive.BackColor = System.Drawing.Color.Transparent;
            lblIsActive.Font      = new System.Drawing.Font("vazirmatn", 9.2F, System.Drawing.FontStyle.Regular,
                                      System.Drawing.GraphicsUnit.Point);
            lblIsActive.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblIsActive.Location  = new System.Drawing.Point(56, 270);
            lblIsActive.Name      = "lblIsActive";
            lblIsActive.Size      = new System.Drawing.Size(61, 22);
            lblIsActive.TabIndex  = 72;
            lblIsActive.Text      = "›⁄«·";

            lblIsDeleted.Anchor    = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblIsDeleted.AutoSize  = true;
            lblIsDeleted.BackColor = System.Drawing.Color.Transparent;
            lblIsDeleted.Font      = new System.Drawing.Font("vazirmatn", 9.2F, System.Drawing.FontStyle.Regular,
                                       System.Drawing.GraphicsUnit.Point);
            lblIsDeleted.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblIsDeleted.Location = new System.Drawing.Point(267, 270);
            lblIsDeleted.Name     = "lblIsDeleted";
            lblIsDeleted.Size     = new System.Drawing.Size(58, 22);
            lblIsDeleted.TabIndex = 71;
            lblIsDeleted.Text     = "Õ–› ‘œÂ";
            
            txtName.Anchor      = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtName.BackColor   = System.Drawing.Color.FromArgb(255, 255, 255);
            txtName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtName.Font        = new System.Drawing.Font("vazirmatn", 9.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            txtName.ForeColor   = System.Drawing.Color.FromArgb(26, 46, 53);
            txtName.Location    = new System.Drawing.Point(184, 71);
            txtName.Name        = "txtName";
            txtName.Size        = new System.Drawing.Size(223, 22);
            txtName.TabIndex    = 59;

            lblName.Anchor    = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblName.AutoSize  = true;
            lblName.BackColor = System.Drawing.Color.Transparent;
            lblName.Font      = new System.Drawing.Font("vazirmatn", 9.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            lblName.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblName.Location  = new System.Drawing.Point(28, 75);
            lblName.Name      = "lblName";
            lblName.Size      = new System.Drawing.Size(79, 22);
            lblName.TabIndex  = 67;
            lblName.Text      = "‰«„ :";
            lblName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            
            txtCode.Anchor    = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtCode.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtCode.Font      = new System.Drawing.Font("vazirmatn", 9.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            txtCode.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtCode.Location  = new System.Drawing.Point(116, 71);
            txtCode.Name      = "txtCode";
            txtCode.Size      = new System.Drawing.Size(62, 22);
            txtCode.TabIndex  = 83;

            txtCountyName.Anchor    = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtCountyName.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtCountyName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtCountyName.Font      = new System.Drawing.Font("vazirmatn", 9.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            txtCountyName.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtCountyName.Location  = new System.Drawing.Point(116, 43);
            txtCountyName.Name      = "txtCountyName"; 
            txtCountyName.Size      = new System.Drawing.Size(291, 22);
            txtCountyName.TabIndex  = 81;

            btnCountyId.Anchor    = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            btnCountyId.BackColor = System.Drawing.Color.Transparent;
            btnCountyId.BackgroundImage = Properties.Resources.Wizard24x24;
            btnCountyId.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnCountyId.FlatAppearance.BorderSize = 0;
            btnCountyId.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnCountyId.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnCountyId.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnCountyId.Font      = new System.Drawing.Font("vazirmatn", 9.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            btnCountyId.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnCountyId.Location  = new System.Drawing.Point(15, 40);
            btnCountyId.Name      = "btnCountyId";
            btnCountyId.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnCountyId.Size      = new System.Drawing.Size(99, 27);
            btnCountyId.TabIndex  = 82;
            btnCountyId.Text      = "«‰ Œ«» ‘Â—” «‰";
            btnCountyId.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnCountyId.UseVisualStyleBackColor = false;
            btnCountyId.Click     += new System.EventHandler(this.BtnCountyId_Click);

            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            ClientSize          = new System.Drawing.Size(428, 386);
            Controls.Add(txtCode);
            Controls.Add(btnCountyId);
            Controls.Add(txtCountyName);
            Controls.Add(txtUpdatedBy);
            Controls.Add(txtInsertedBy);
            Controls.Add(txtInsertedDateTime);
            Controls.Add(lblInsertedDateTime);
            Controls.Add(txtUpdatedDateTime);
            Controls.Add(lblUpdatedDateTime);
            Controls.Add(txtIsDeleted);
            Controls.Add(lblIsDeleted);
            Controls.Add(txtIsActive);
            Controls.Add(lblIsActive);
            Controls.Add(lblUpdatedBy);
            Controls.Add(lblInsertedBy);
            Controls.Add(chkIsActive);
            Controls.Add(txtName);
            Controls.Add(lblName);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Controls.Add(txtDescription);
            Controls.Add(lblDescription);
            Controls.Add(txtId);
            Controls.Add(lblId);
            Name = "FrmCity";
            Font = new System.Drawing.Font("vazirmatn", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0); 
            MaximizeBox   = false;
            MinimizeBox   = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
