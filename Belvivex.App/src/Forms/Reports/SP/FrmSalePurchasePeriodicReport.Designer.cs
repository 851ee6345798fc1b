namespace Belvivex.App.Forms.Reports.SP
{
    partial class FrmSalePurchasePeriodicReport
    {
        private System.ComponentModel.IContainer components = null;

        private Belvivex.App.Controls.DataGridViewTotals dgvReport;
        private Belvivex.App.Controls.BaseToolbar baseToolbar;
        private System.Windows.Forms.ComboBox cmbPeriodType;
        private System.Windows.Forms.Label lblPeriodType;
        private System.Windows.Forms.TableLayoutPanel tblFilters;
        private System.Windows.Forms.FlowLayoutPanel pnlPeriodType;
        private System.Windows.Forms.FlowLayoutPanel pnlIsSale;
        private System.Windows.Forms.Label lblIsSale;
        private System.Windows.Forms.ComboBox cmbIsSale;
        private System.Windows.Forms.FlowLayoutPanel pnlYears;
        private System.Windows.Forms.FlowLayoutPanel pnlFilterCheckboxes;
        private System.Windows.Forms.Label lblInterval;
        private System.Windows.Forms.ComboBox cmbInterval;
        private System.Windows.Forms.FlowLayoutPanel pnlProduct;
        private System.Windows.Forms.Label lblProduct;
        private System.Windows.Forms.ComboBox cmbProduct;
        private System.Windows.Forms.FlowLayoutPanel pnlWarehouse;
        private System.Windows.Forms.Label lblWarehouse;
        private System.Windows.Forms.ComboBox cmbWarehouse;
        private System.Windows.Forms.Button btnSelectYears;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            dgvReport = new Belvivex.App.Controls.DataGridViewTotals();
            baseToolbar = new Belvivex.App.Controls.BaseToolbar();
            cmbPeriodType = new Belvivex.App.Controls.CustomComboBox();
            lblPeriodType = new System.Windows.Forms.Label();
            tblFilters = new System.Windows.Forms.TableLayoutPanel();
            pnlFilterCheckboxes = new System.Windows.Forms.FlowLayoutPanel();
            btnSelectYears = new System.Windows.Forms.Button();
            pnlProduct = new System.Windows.Forms.FlowLayoutPanel();
            lblProduct = new System.Windows.Forms.Label();
            cmbProduct = new Belvivex.App.Controls.CustomComboBox();
            pnlPeriodType = new System.Windows.Forms.FlowLayoutPanel();
            pnlYears = new System.Windows.Forms.FlowLayoutPanel();
            lblInterval = new System.Windows.Forms.Label();
            cmbInterval = new Belvivex.App.Controls.CustomComboBox();
            pnlWarehouse = new System.Windows.Forms.FlowLayoutPanel();
            lblWarehouse = new System.Windows.Forms.Label();
            cmbWarehouse = new Belvivex.App.Controls.CustomComboBox();
            pnlIsSale = new System.Windows.Forms.FlowLayoutPanel();
            lblIsSale = new System.Windows.Forms.Label();
            cmbIsSale = new Belvivex.App.Controls.CustomComboBox();
            ((System.ComponentModel.ISupportInitialize)dgvReport).BeginInit();
            tblFilters.SuspendLayout();
            pnlFilterCheckboxes.SuspendLayout();
            pnlProduct.SuspendLayout();
            pnlPeriodType.SuspendLayout();
            pnlYears.SuspendLayout();
            pnlWarehouse.SuspendLayout();
            pnlIsSale.SuspendLayout();
            SuspendLayout();
            // 
            // dgvReport
            // 
            dgvReport.AllowUserToAddRows = false;
            dgvReport.AllowUserToOrderColumns = true;
            dgvReport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dgvReport.BackgroundColor = System.Drawing.Color.FromArgb(127, 179, 201);
            dgvReport.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("", 10F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dgvReport.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dgvReport.ColumnHeadersHeight = 32;
            dgvReport.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("", 9.5F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            dgvReport.DefaultCellStyle = dataGridViewCellStyle2;
            dgvReport.EnableHeadersVisualStyles = false;
            dgvReport.Font = new System.Drawing.Font("", 9.5F);
            dgvReport.Location = new System.Drawing.Point(0, 73);
            dgvReport.Name = "dgvReport";
            dgvReport.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("", 9.5F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dgvReport.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dgvReport.RowHeadersWidth = 20;
            dgvReport.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgvReport.Size = new System.Drawing.Size(1184, 376);
            dgvReport.TabIndex = 13;
            dgvReport.TotalRowBackColor = System.Drawing.Color.FromArgb(106, 168, 177);
            dgvReport.TotalRowFont = new System.Drawing.Font("", 9.5F);
            dgvReport.TotalRowForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dgvReport.TotalRowHeight = 25;
            // 
            // baseToolbar
            // 
            baseToolbar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            baseToolbar.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            baseToolbar.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            baseToolbar.Font = new System.Drawing.Font("", 9.5F);
            baseToolbar.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            baseToolbar.Location = new System.Drawing.Point(247, 3);
            baseToolbar.Margin = new System.Windows.Forms.Padding(0);
            baseToolbar.MinimumSize = new System.Drawing.Size(500, 25);
            baseToolbar.Name = "baseToolbar";
            baseToolbar.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            baseToolbar.Size = new System.Drawing.Size(937, 25);
            baseToolbar.TabIndex = 15;
            // 
            // cmbPeriodType
            // 
            cmbPeriodType.BackColor = System.Drawing.Color.FromArgb(127, 179, 201);
            cmbPeriodType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbPeriodType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cmbPeriodType.Font = new System.Drawing.Font("", 9.5F);
            cmbPeriodType.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            cmbPeriodType.FormattingEnabled = true;
            cmbPeriodType.Location = new System.Drawing.Point(14, 3);
            cmbPeriodType.Margin = new System.Windows.Forms.Padding(0);
            cmbPeriodType.Name = "cmbPeriodType";
            cmbPeriodType.Size = new System.Drawing.Size(110, 24);
            cmbPeriodType.TabIndex = 30;
            cmbPeriodType.SelectedIndexChanged += CmbPeriodType_SelectedIndexChanged;
            // 
            // lblPeriodType
            // 
            lblPeriodType.AutoSize = true;
            lblPeriodType.BackColor = System.Drawing.Color.Transparent;
            lblPeriodType.Font = new System.Drawing.Font("", 9.5F);
            lblPeriodType.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblPeriodType.Location = new System.Drawing.Point(127, 6);
            lblPeriodType.Margin = new System.Windows.Forms.Padding(3);
            lblPeriodType.Name = "lblPeriodType";
            lblPeriodType.Size = new System.Drawing.Size(88, 16);
            lblPeriodType.TabIndex = 29;
            lblPeriodType.Text = "";
            // 
            // tblFilters
            // 
            tblFilters.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            tblFilters.ColumnCount = 5;
            tblFilters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 125F));
            tblFilters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 230F));
            tblFilters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 250F));
            tblFilters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 210F));
            tblFilters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tblFilters.Controls.Add(pnlFilterCheckboxes, 0, 0);
            tblFilters.Controls.Add(pnlProduct, 4, 0);
            tblFilters.Controls.Add(pnlPeriodType, 1, 0);
            tblFilters.Controls.Add(pnlYears, 2, 0);
            tblFilters.Controls.Add(pnlWarehouse, 3, 0);
            tblFilters.Font = new System.Drawing.Font("", 9.5F);
            tblFilters.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            tblFilters.Location = new System.Drawing.Point(0, 35);
            tblFilters.Name = "tblFilters";
            tblFilters.RowCount = 1;
            tblFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tblFilters.Size = new System.Drawing.Size(1184, 35);
            tblFilters.TabIndex = 31;
            // 
            // pnlFilterCheckboxes
            // 
            pnlFilterCheckboxes.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            pnlFilterCheckboxes.Controls.Add(btnSelectYears);
            pnlFilterCheckboxes.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlFilterCheckboxes.Font = new System.Drawing.Font("", 9.5F);
            pnlFilterCheckboxes.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            pnlFilterCheckboxes.Location = new System.Drawing.Point(1062, 3);
            pnlFilterCheckboxes.Name = "pnlFilterCheckboxes";
            pnlFilterCheckboxes.Padding = new System.Windows.Forms.Padding(3, 1, 3, 1);
            pnlFilterCheckboxes.Size = new System.Drawing.Size(119, 29);
            pnlFilterCheckboxes.TabIndex = 5;
            // 
            // btnSelectYears
            // 
            btnSelectYears.BackColor = System.Drawing.Color.Transparent;
            btnSelectYears.BackgroundImage = Properties.Resources.Wizard24x24;
            btnSelectYears.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnSelectYears.FlatAppearance.BorderSize = 0;
            btnSelectYears.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnSelectYears.Font = new System.Drawing.Font("", 9.5F);
            btnSelectYears.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnSelectYears.Location = new System.Drawing.Point(9, 1);
            btnSelectYears.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            btnSelectYears.Name = "btnSelectYears";
            btnSelectYears.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnSelectYears.Size = new System.Drawing.Size(101, 27);
            btnSelectYears.TabIndex = 28;
            btnSelectYears.Text = Belvivex.App.Localization.LocalizationHelper.SelectYears;
            btnSelectYears.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnSelectYears.UseVisualStyleBackColor = false;
            btnSelectYears.Click += BtnSelectYears_Click;
            // 
            // pnlProduct
            // 
            pnlProduct.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            pnlProduct.Controls.Add(lblProduct);
            pnlProduct.Controls.Add(cmbProduct);
            pnlProduct.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlProduct.Font = new System.Drawing.Font("", 9.5F);
            pnlProduct.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            pnlProduct.Location = new System.Drawing.Point(3, 3);
            pnlProduct.Name = "pnlProduct";
            pnlProduct.Padding = new System.Windows.Forms.Padding(3);
            pnlProduct.Size = new System.Drawing.Size(363, 29);
            pnlProduct.TabIndex = 3;
            // 
            // lblProduct
            // 
            lblProduct.AutoSize = true;
            lblProduct.BackColor = System.Drawing.Color.Transparent;
            lblProduct.Font = new System.Drawing.Font("", 9.5F);
            lblProduct.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblProduct.Location = new System.Drawing.Point(289, 6);
            lblProduct.Margin = new System.Windows.Forms.Padding(3);
            lblProduct.Name = "lblProduct";
            lblProduct.Size = new System.Drawing.Size(65, 16);
            lblProduct.TabIndex = 23;
            lblProduct.Text = "";
            // 
            // cmbProduct
            // 
            cmbProduct.BackColor = System.Drawing.Color.FromArgb(127, 179, 201);
            cmbProduct.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbProduct.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cmbProduct.Font = new System.Drawing.Font("", 9.5F);
            cmbProduct.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            cmbProduct.FormattingEnabled = true;
            cmbProduct.Location = new System.Drawing.Point(126, 3);
            cmbProduct.Margin = new System.Windows.Forms.Padding(0);
            cmbProduct.Name = "cmbProduct";
            cmbProduct.Size = new System.Drawing.Size(160, 24);
            cmbProduct.TabIndex = 24;
            cmbProduct.SelectedIndexChanged += CmbProduct_SelectedIndexChanged;
            // 
            // pnlPeriodType
            // 
            pnlPeriodType.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            pnlPeriodType.Controls.Add(lblPeriodType);
            pnlPeriodType.Controls.Add(cmbPeriodType);
            pnlPeriodType.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlPeriodType.Font = new System.Drawing.Font("", 9.5F);
            pnlPeriodType.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            pnlPeriodType.Location = new System.Drawing.Point(832, 3);
            pnlPeriodType.Name = "pnlPeriodType";
            pnlPeriodType.Padding = new System.Windows.Forms.Padding(3);
            pnlPeriodType.Size = new System.Drawing.Size(224, 29);
            pnlPeriodType.TabIndex = 0;
            // 
            // pnlYears
            // 
            pnlYears.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            pnlYears.Controls.Add(lblInterval);
            pnlYears.Controls.Add(cmbInterval);
            pnlYears.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlYears.Font = new System.Drawing.Font("", 9.5F);
            pnlYears.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            pnlYears.Location = new System.Drawing.Point(582, 3);
            pnlYears.Name = "pnlYears";
            pnlYears.Padding = new System.Windows.Forms.Padding(3);
            pnlYears.Size = new System.Drawing.Size(244, 29);
            pnlYears.TabIndex = 6;
            // 
            // lblInterval
            // 
            lblInterval.AutoSize = true;
            lblInterval.BackColor = System.Drawing.Color.Transparent;
            lblInterval.Font = new System.Drawing.Font("", 9.5F);
            lblInterval.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblInterval.Location = new System.Drawing.Point(129, 6);
            lblInterval.Margin = new System.Windows.Forms.Padding(3);
            lblInterval.Name = "lblInterval";
            lblInterval.Size = new System.Drawing.Size(106, 16);
            lblInterval.TabIndex = 27;
            lblInterval.Text = "";
            // 
            // cmbInterval
            // 
            cmbInterval.BackColor = System.Drawing.Color.FromArgb(127, 179, 201);
            cmbInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbInterval.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cmbInterval.Font = new System.Drawing.Font("", 9.5F);
            cmbInterval.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            cmbInterval.FormattingEnabled = true;
            cmbInterval.Location = new System.Drawing.Point(14, 3);
            cmbInterval.Margin = new System.Windows.Forms.Padding(0);
            cmbInterval.Name = "cmbInterval";
            cmbInterval.Size = new System.Drawing.Size(112, 24);
            cmbInterval.TabIndex = 28;
            cmbInterval.SelectedIndexChanged += CmbInterval_SelectedIndexChanged;
            // 
            // pnlWarehouse
            // 
            pnlWarehouse.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            pnlWarehouse.Controls.Add(lblWarehouse);
            pnlWarehouse.Controls.Add(cmbWarehouse);
            pnlWarehouse.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlWarehouse.Font = new System.Drawing.Font("", 9.5F);
            pnlWarehouse.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            pnlWarehouse.Location = new System.Drawing.Point(372, 3);
            pnlWarehouse.Name = "pnlWarehouse";
            pnlWarehouse.Padding = new System.Windows.Forms.Padding(3);
            pnlWarehouse.Size = new System.Drawing.Size(204, 29);
            pnlWarehouse.TabIndex = 5;
            // 
            // lblWarehouse
            // 
            lblWarehouse.AutoSize = true;
            lblWarehouse.BackColor = System.Drawing.Color.Transparent;
            lblWarehouse.Font = new System.Drawing.Font("", 9.5F);
            lblWarehouse.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblWarehouse.Location = new System.Drawing.Point(127, 6);
            lblWarehouse.Margin = new System.Windows.Forms.Padding(3);
            lblWarehouse.Name = "lblWarehouse";
            lblWarehouse.Size = new System.Drawing.Size(68, 16);
            lblWarehouse.TabIndex = 27;
            lblWarehouse.Text = "";
            // 
            // cmbWarehouse
            // 
            cmbWarehouse.BackColor = System.Drawing.Color.FromArgb(127, 179, 201);
            cmbWarehouse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbWarehouse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cmbWarehouse.Font = new System.Drawing.Font("", 9.5F);
            cmbWarehouse.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            cmbWarehouse.FormattingEnabled = true;
            cmbWarehouse.Location = new System.Drawing.Point(14, 3);
            cmbWarehouse.Margin = new System.Windows.Forms.Padding(0);
            cmbWarehouse.Name = "cmbWarehouse";
            cmbWarehouse.Size = new System.Drawing.Size(110, 24);
            cmbWarehouse.TabIndex = 28;
            cmbWarehouse.SelectedIndexChanged += CmbWarehouse_SelectedIndexChanged;
            // 
            // pnlIsSale
            // 
            pnlIsSale.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            pnlIsSale.Controls.Add(lblIsSale);
            pnlIsSale.Controls.Add(cmbIsSale);
            pnlIsSale.Font = new System.Drawing.Font("", 9.5F);
            pnlIsSale.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            pnlIsSale.Location = new System.Drawing.Point(5, 2);
            pnlIsSale.Margin = new System.Windows.Forms.Padding(0);
            pnlIsSale.Name = "pnlIsSale";
            pnlIsSale.Padding = new System.Windows.Forms.Padding(3);
            pnlIsSale.Size = new System.Drawing.Size(242, 29);
            pnlIsSale.TabIndex = 6;
            // 
            // lblIsSale
            // 
            lblIsSale.AutoSize = true;
            lblIsSale.BackColor = System.Drawing.Color.Transparent;
            lblIsSale.Font = new System.Drawing.Font("", 9.5F);
            lblIsSale.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblIsSale.Location = new System.Drawing.Point(163, 6);
            lblIsSale.Margin = new System.Windows.Forms.Padding(3);
            lblIsSale.Name = "lblIsSale";
            lblIsSale.Size = new System.Drawing.Size(70, 16);
            lblIsSale.TabIndex = 27;
            lblIsSale.Text = "";
            // 
            // cmbIsSale
            // 
            cmbIsSale.BackColor = System.Drawing.Color.FromArgb(127, 179, 201);
            cmbIsSale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbIsSale.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cmbIsSale.Font = new System.Drawing.Font("", 9.5F);
            cmbIsSale.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            cmbIsSale.FormattingEnabled = true;
            cmbIsSale.Location = new System.Drawing.Point(14, 3);
            cmbIsSale.Margin = new System.Windows.Forms.Padding(0);
            cmbIsSale.Name = "cmbIsSale";
            cmbIsSale.Size = new System.Drawing.Size(146, 24);
            cmbIsSale.TabIndex = 28;
            cmbIsSale.SelectedIndexChanged += CmbIsSale_SelectedIndexChanged;
            // 
            // FrmSalePurchasePeriodicReport
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(1184, 451);
            Controls.Add(pnlIsSale);
            Controls.Add(tblFilters);
            Controls.Add(baseToolbar);
            Controls.Add(dgvReport);
            MinimumFormSize = new System.Drawing.Size(816, 489);
            MinimumSize = new System.Drawing.Size(816, 489);
            Name = "FrmSalePurchasePeriodicReport";
            Text = "";
            ((System.ComponentModel.ISupportInitialize)dgvReport).EndInit();
            tblFilters.ResumeLayout(false);
            pnlFilterCheckboxes.ResumeLayout(false);
            pnlProduct.ResumeLayout(false);
            pnlProduct.PerformLayout();
            pnlPeriodType.ResumeLayout(false);
            pnlPeriodType.PerformLayout();
            pnlYears.ResumeLayout(false);
            pnlYears.PerformLayout();
            pnlWarehouse.ResumeLayout(false);
            pnlWarehouse.PerformLayout();
            pnlIsSale.ResumeLayout(false);
            pnlIsSale.PerformLayout();
            ResumeLayout(false);
        }
    }
}
