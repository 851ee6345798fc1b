namespace Belvivex.App.Forms.chk.CheckRec;

partial class FrmDepositingCheckInBank
{
    private System.ComponentModel.IContainer? components = null;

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
        components = new System.ComponentModel.Container();
        System.Windows.Forms.DataGridViewCellStyle columnHeadersCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle rowHeadersCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
        txtDescription = new System.Windows.Forms.TextBox();
        btnSave = new System.Windows.Forms.Button();
        btnExit = new System.Windows.Forms.Button();
        lblDescription = new System.Windows.Forms.Label();
        cmbBank = new Belvivex.App.Controls.CustomComboBox();
        lblBank = new System.Windows.Forms.Label();
        txtDate = new System.Windows.Forms.MaskedTextBox();
        btnDate = new System.Windows.Forms.Button();
        dgvChecks = new Belvivex.App.Controls.DataGridViewTotals();
        contextMenuGrid = new System.Windows.Forms.ContextMenuStrip(components);
        mnuDeleteRow = new System.Windows.Forms.ToolStripMenuItem();
        lblTitle = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)dgvChecks).BeginInit();
        contextMenuGrid.SuspendLayout();
        SuspendLayout();
        // 
        // txtDescription
        // 
        txtDescription.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        txtDescription.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
        txtDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
        txtDescription.Font = new System.Drawing.Font("Tahoma", 9.2F);
        txtDescription.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        txtDescription.Location = new System.Drawing.Point(98, 364);
        txtDescription.Multiline = true;
        txtDescription.Name = "txtDescription";
        txtDescription.Size = new System.Drawing.Size(654, 42);
        txtDescription.TabIndex = 1;
        // 
        // btnSave
        // 
        btnSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        btnSave.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
        btnSave.FlatAppearance.BorderSize = 0;
        btnSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
        btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
        btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        btnSave.Font = new System.Drawing.Font("Tahoma", 9.2F);
        btnSave.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        btnSave.Location = new System.Drawing.Point(564, 416);
        btnSave.Name = "btnSave";
        btnSave.Size = new System.Drawing.Size(91, 27);
        btnSave.TabIndex = 2;
        btnSave.Text = "واگذاری";
        btnSave.UseVisualStyleBackColor = false;
        btnSave.Click += OnBtnSaveClick;
        // 
        // btnExit
        // 
        btnExit.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        btnExit.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
        btnExit.FlatAppearance.BorderSize = 0;
        btnExit.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
        btnExit.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
        btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        btnExit.Font = new System.Drawing.Font("Tahoma", 9.2F);
        btnExit.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        btnExit.Location = new System.Drawing.Point(661, 416);
        btnExit.Name = "btnExit";
        btnExit.Size = new System.Drawing.Size(91, 27);
        btnExit.TabIndex = 3;
        btnExit.Text = "خروج";
        btnExit.UseVisualStyleBackColor = false;
        btnExit.Click += OnBtnExitClick;
        // 
        // lblDescription
        // 
        lblDescription.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        lblDescription.AutoSize = true;
        lblDescription.BackColor = System.Drawing.Color.Transparent;
        lblDescription.Font = new System.Drawing.Font("Tahoma", 9.2F);
        lblDescription.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        lblDescription.Location = new System.Drawing.Point(25, 367);
        lblDescription.Name = "lblDescription";
        lblDescription.Size = new System.Drawing.Size(62, 22);
        lblDescription.TabIndex = 270;
        lblDescription.Text = "توضیحات:";
        // 
        // cmbBank
        // 
        cmbBank.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        cmbBank.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
        cmbBank.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        cmbBank.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        cmbBank.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        cmbBank.Font = new System.Drawing.Font("Tahoma", 9.2F);
        cmbBank.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        cmbBank.FormattingEnabled = true;
        cmbBank.ImeMode = System.Windows.Forms.ImeMode.On;
        cmbBank.IntegralHeight = false;
        cmbBank.ItemHeight = 19;
        cmbBank.Location = new System.Drawing.Point(98, 329);
        cmbBank.MaxDropDownItems = 15;
        cmbBank.Name = "cmbBank";
        cmbBank.Size = new System.Drawing.Size(251, 25);
        cmbBank.TabIndex = 0;
        // 
        // lblBank
        // 
        lblBank.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        lblBank.AutoSize = true;
        lblBank.BackColor = System.Drawing.Color.Transparent;
        lblBank.Font = new System.Drawing.Font("Tahoma", 9.2F);
        lblBank.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        lblBank.Location = new System.Drawing.Point(17, 333);
        lblBank.Name = "lblBank";
        lblBank.Size = new System.Drawing.Size(71, 22);
        lblBank.TabIndex = 7;
        lblBank.Text = "بانک مقصد:";
        // 
        // txtDate
        // 
        txtDate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        txtDate.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
        txtDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
        txtDate.Font = new System.Drawing.Font("Tahoma", 9.2F);
        txtDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        txtDate.Location = new System.Drawing.Point(670, 14);
        txtDate.Mask = "0000/00/00";
        txtDate.Name = "txtDate";
        txtDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
        txtDate.Size = new System.Drawing.Size(82, 22);
        txtDate.TabIndex = 202;
        txtDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        txtDate.TextMaskFormat = System.Windows.Forms.MaskFormat.IncludePromptAndLiterals;
        // 
        // btnDate
        // 
        btnDate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        btnDate.BackColor = System.Drawing.Color.Transparent;
        btnDate.BackgroundImage = Properties.Resources.Calendar24x24;
        btnDate.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        btnDate.FlatAppearance.BorderSize = 0;
        btnDate.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
        btnDate.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
        btnDate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        btnDate.Font = new System.Drawing.Font("Tahoma", 9.2F);
        btnDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        btnDate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        btnDate.Location = new System.Drawing.Point(602, 13);
        btnDate.Margin = new System.Windows.Forms.Padding(4);
        btnDate.Name = "btnDate";
        btnDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
        btnDate.Size = new System.Drawing.Size(66, 27);
        btnDate.TabIndex = 272;
        btnDate.Text = "تاریخ";
        btnDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        btnDate.UseVisualStyleBackColor = false;
        btnDate.Click += OnDateClick;
        // 
        // dgvChecks
        // 
        dgvChecks.AllowUserToOrderColumns = true;
        dgvChecks.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        dgvChecks.BackgroundColor = System.Drawing.Color.FromArgb(168, 203, 216);
        dgvChecks.BorderStyle = System.Windows.Forms.BorderStyle.None;
        columnHeadersCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
        columnHeadersCellStyle.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
        columnHeadersCellStyle.Font = new System.Drawing.Font("Tahoma", 8.28F, System.Drawing.FontStyle.Bold);
        columnHeadersCellStyle.ForeColor = System.Drawing.Color.Black;
        columnHeadersCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        columnHeadersCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        columnHeadersCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        dgvChecks.ColumnHeadersDefaultCellStyle = columnHeadersCellStyle;
        dgvChecks.ColumnHeadersHeight = 32;
        dgvChecks.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dgvChecks.ContextMenuStrip = contextMenuGrid;
        defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        defaultCellStyle.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
        defaultCellStyle.Font = new System.Drawing.Font("Tahoma", 9.2F);
        defaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        defaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(115, 206, 225);
        defaultCellStyle.SelectionForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        dgvChecks.DefaultCellStyle = defaultCellStyle;
        dgvChecks.EnableHeadersVisualStyles = false;
        dgvChecks.Font = new System.Drawing.Font("Tahoma", 9.2F);
        dgvChecks.Location = new System.Drawing.Point(12, 47);
        dgvChecks.Name = "dgvChecks";
        dgvChecks.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        rowHeadersCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        rowHeadersCellStyle.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
        rowHeadersCellStyle.Font = new System.Drawing.Font("Tahoma", 9.2F);
        rowHeadersCellStyle.ForeColor = System.Drawing.Color.Black;
        rowHeadersCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        rowHeadersCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        rowHeadersCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        dgvChecks.RowHeadersDefaultCellStyle = rowHeadersCellStyle;
        dgvChecks.RowHeadersWidth = 15;
        dgvChecks.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        dgvChecks.Size = new System.Drawing.Size(740, 270);
        dgvChecks.TabIndex = 282;
        dgvChecks.TotalRowBackColor = System.Drawing.Color.FromArgb(106, 168, 177);
        dgvChecks.TotalRowFont = new System.Drawing.Font("Tahoma", 9.2F);
        dgvChecks.TotalRowForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        dgvChecks.TotalRowHeight = 25;
        // 
        // contextMenuGrid
        // 
        contextMenuGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { mnuDeleteRow });
        contextMenuGrid.Name = "contextMenuGrid";
        contextMenuGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        contextMenuGrid.Size = new System.Drawing.Size(129, 26);
        // 
        // mnuDeleteRow
        // 
        mnuDeleteRow.Name = "mnuDeleteRow";
        mnuDeleteRow.Size = new System.Drawing.Size(128, 22);
        mnuDeleteRow.Text = "حذف ردیف";
        mnuDeleteRow.Click += OnBtnDeleteRowClick;
        // 
        // lblTitle
        // 
        lblTitle.AutoSize = true;
        lblTitle.BackColor = System.Drawing.Color.Transparent;
        lblTitle.Font = new System.Drawing.Font("Tahoma", 9.2F);
        lblTitle.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        lblTitle.Location = new System.Drawing.Point(12, 14);
        lblTitle.Name = "lblTitle";
        lblTitle.Size = new System.Drawing.Size(279, 22);
        lblTitle.TabIndex = 277;
        lblTitle.Text = "لیست چک های انتخاب شده جهت واگذاری";
        // 
        // FrmDepositingCheckInBank
        // 
        AcceptButton = btnSave;
        AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        ClientSize = new System.Drawing.Size(764, 461);
        Controls.Add(dgvChecks);
        Controls.Add(lblTitle);
        Controls.Add(cmbBank);
        Controls.Add(txtDescription);
        Controls.Add(btnDate);
        Controls.Add(txtDate);
        Controls.Add(btnExit);
        Controls.Add(btnSave);
        Controls.Add(lblBank);
        Controls.Add(lblDescription);
        Font = new System.Drawing.Font("Tahoma", 9.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        MinimumFormSize = new System.Drawing.Size(600, 280);
        MinimumSize = new System.Drawing.Size(600, 280);
        Name = "FrmDepositingCheckInBank";
        StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        Text = "واگذاری چک به بانک";
        Load += OnFormLoad;
        ((System.ComponentModel.ISupportInitialize)dgvChecks).EndInit();
        contextMenuGrid.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }

    private System.Windows.Forms.TextBox txtDescription;
    private System.Windows.Forms.Button btnSave;
    private System.Windows.Forms.Button btnExit;
    private System.Windows.Forms.Label lblDescription;
    private System.Windows.Forms.Label lblBank;
    private System.Windows.Forms.MaskedTextBox txtDate;
    private System.Windows.Forms.Button btnDate;
    private Belvivex.App.Controls.DataGridViewTotals dgvChecks;
    private System.Windows.Forms.Label lblTitle;
    private System.Windows.Forms.ContextMenuStrip contextMenuGrid;
    private System.Windows.Forms.ToolStripMenuItem mnuDeleteRow;
    private Belvivex.App.Controls.CustomComboBox cmbBank;
}
