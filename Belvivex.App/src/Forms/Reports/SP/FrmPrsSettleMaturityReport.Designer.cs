namespace Belvivex.App.Forms.Reports.SP
{
    partial class FrmPrsSettleMaturityReport
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            grdInvoicesSummary = new Belvivex.App.Controls.DataGridViewTotals();
            _toolbar = new Belvivex.App.Controls.BaseToolbar();
            cmbPeriodType = new Belvivex.App.Controls.CustomComboBox();
            lblPeriodType = new Label();
            tlpFilters = new TableLayoutPanel();
            flpFiscalYears = new FlowLayoutPanel();
            btnFiscalYears = new Button();
            flpEmpty = new FlowLayoutPanel();
            flpPeriodType = new FlowLayoutPanel();
            flpPeriodTypes = new FlowLayoutPanel();
            lblPeriodTypes = new Label();
            cmbPeriodTypes = new Belvivex.App.Controls.CustomComboBox();
            flpIndex = new FlowLayoutPanel();
            lblIndex = new Label();
            flpOperationType = new FlowLayoutPanel();
            lblOperationType = new Label();
            cmbOperationType = new Belvivex.App.Controls.CustomComboBox();
            ((System.ComponentModel.ISupportInitialize)grdInvoicesSummary).BeginInit();
            tlpFilters.SuspendLayout();
            flpFiscalYears.SuspendLayout();
            flpPeriodType.SuspendLayout();
            flpPeriodTypes.SuspendLayout();
            flpIndex.SuspendLayout();
            flpOperationType.SuspendLayout();
            SuspendLayout();
            // 
            // grdInvoicesSummary
            // 
            grdInvoicesSummary.AllowUserToAddRows = false;
            grdInvoicesSummary.AllowUserToOrderColumns = true;
            grdInvoicesSummary.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grdInvoicesSummary.BackgroundColor = Color.FromArgb(127, 179, 201);
            grdInvoicesSummary.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle1.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = Color.White;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            grdInvoicesSummary.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            grdInvoicesSummary.ColumnHeadersHeight = 32;
            grdInvoicesSummary.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new Font("Tahoma", 9.5F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = Color.White;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            grdInvoicesSummary.DefaultCellStyle = dataGridViewCellStyle2;
            grdInvoicesSummary.EnableHeadersVisualStyles = false;
            grdInvoicesSummary.Font = new Font("Tahoma", 9.5F);
            grdInvoicesSummary.Location = new Point(0, 73);
            grdInvoicesSummary.Name = "grdInvoicesSummary";
            grdInvoicesSummary.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new Font("Tahoma", 9.5F);
            dataGridViewCellStyle3.ForeColor = Color.White;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            grdInvoicesSummary.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            grdInvoicesSummary.RowHeadersWidth = 20;
            grdInvoicesSummary.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            grdInvoicesSummary.Size = new Size(1184, 377);
            grdInvoicesSummary.TabIndex = 13;
            grdInvoicesSummary.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            grdInvoicesSummary.TotalRowFont = new Font("Tahoma", 9.5F);
            grdInvoicesSummary.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            grdInvoicesSummary.TotalRowHeight = 25;
            // 
            // _toolbar
            // 
            _toolbar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _toolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _toolbar.BackColor = Color.FromArgb(232, 240, 242);
            _toolbar.Font = new Font("Tahoma", 9.5F);
            _toolbar.ForeColor = Color.FromArgb(26, 46, 53);
            _toolbar.Location = new Point(247, 2);
            _toolbar.Margin = new Padding(0);
            _toolbar.MinimumSize = new Size(500, 25);
            _toolbar.Name = "_toolbar";
            _toolbar.RightToLeft = RightToLeft.Yes;
            _toolbar.Size = new Size(937, 26);
            _toolbar.TabIndex = 15;
            // 
            // cmbPeriodType
            // 
            cmbPeriodType.BackColor = Color.FromArgb(127, 179, 201);
            cmbPeriodType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbPeriodType.FlatStyle = FlatStyle.Flat;
            cmbPeriodType.Font = new Font("Tahoma", 9.5F);
            cmbPeriodType.ForeColor = Color.FromArgb(26, 46, 53);
            cmbPeriodType.FormattingEnabled = true;
            cmbPeriodType.Location = new Point(14, 3);
            cmbPeriodType.Margin = new Padding(0);
            cmbPeriodType.Name = "cmbPeriodType";
            cmbPeriodType.Size = new Size(110, 24);
            cmbPeriodType.TabIndex = 30;
            cmbPeriodType.SelectedIndexChanged += CmbPeriodType_SelectedIndexChanged;
            // 
            // lblPeriodType
            // 
            lblPeriodType.AutoSize = true;
            lblPeriodType.BackColor = Color.Transparent;
            lblPeriodType.Font = new Font("Tahoma", 9.5F);
            lblPeriodType.ForeColor = Color.FromArgb(26, 46, 53);
            lblPeriodType.Location = new Point(127, 6);
            lblPeriodType.Margin = new Padding(3);
            lblPeriodType.Name = "lblPeriodType";
            lblPeriodType.Size = new Size(88, 16);
            lblPeriodType.TabIndex = 29;
            lblPeriodType.Text = "چرخه زمانی:";
            // 
            // tlpFilters
            // 
            tlpFilters.BackColor = Color.FromArgb(232, 240, 242);
            tlpFilters.ColumnCount = 5;
            tlpFilters.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 125F));
            tlpFilters.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 230F));
            tlpFilters.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 250F));
            tlpFilters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 80F));
            tlpFilters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            tlpFilters.Controls.Add(flpFiscalYears, 0, 0);
            tlpFilters.Controls.Add(flpEmpty, 4, 0);
            tlpFilters.Controls.Add(flpPeriodType, 1, 0);
            tlpFilters.Controls.Add(flpPeriodTypes, 2, 0);
            tlpFilters.Controls.Add(flpIndex, 3, 0);
            tlpFilters.Font = new Font("Tahoma", 9.5F);
            tlpFilters.ForeColor = Color.FromArgb(26, 46, 53);
            tlpFilters.Location = new Point(0, 35);
            tlpFilters.Name = "tlpFilters";
            tlpFilters.RowCount = 1;
            tlpFilters.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpFilters.Size = new Size(1184, 35);
            tlpFilters.TabIndex = 31;
            // 
            // flpFiscalYears
            // 
            flpFiscalYears.BackColor = Color.FromArgb(232, 240, 242);
            flpFiscalYears.Controls.Add(btnFiscalYears);
            flpFiscalYears.Dock = DockStyle.Fill;
            flpFiscalYears.Font = new Font("Tahoma", 9.5F);
            flpFiscalYears.ForeColor = Color.FromArgb(26, 46, 53);
            flpFiscalYears.Location = new Point(1062, 3);
            flpFiscalYears.Name = "flpFiscalYears";
            flpFiscalYears.Padding = new Padding(3, 1, 3, 1);
            flpFiscalYears.Size = new Size(119, 29);
            flpFiscalYears.TabIndex = 5;
            // 
            // btnFiscalYears
            // 
            btnFiscalYears.BackColor = Color.Transparent;
            btnFiscalYears.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btnFiscalYears.BackgroundImageLayout = ImageLayout.None;
            btnFiscalYears.FlatAppearance.BorderSize = 0;
            btnFiscalYears.FlatStyle = FlatStyle.Flat;
            btnFiscalYears.Font = new Font("Tahoma", 9.5F);
            btnFiscalYears.ForeColor = Color.FromArgb(26, 46, 53);
            btnFiscalYears.Location = new Point(8, 1);
            btnFiscalYears.Margin = new Padding(3, 0, 3, 0);
            btnFiscalYears.Name = "btnFiscalYears";
            btnFiscalYears.RightToLeft = RightToLeft.No;
            btnFiscalYears.Size = new Size(102, 27);
            btnFiscalYears.TabIndex = 28;
            btnFiscalYears.Text = "سال های مالی";
            btnFiscalYears.TextAlign = ContentAlignment.MiddleRight;
            btnFiscalYears.UseVisualStyleBackColor = false;
            btnFiscalYears.Click += schedulePanels_Click;
            // 
            // flpEmpty
            // 
            flpEmpty.BackColor = Color.FromArgb(232, 240, 242);
            flpEmpty.Dock = DockStyle.Fill;
            flpEmpty.Font = new Font("Tahoma", 9.5F);
            flpEmpty.ForeColor = Color.FromArgb(26, 46, 53);
            flpEmpty.Location = new Point(3, 3);
            flpEmpty.Name = "flpEmpty";
            flpEmpty.Padding = new Padding(3);
            flpEmpty.Size = new Size(110, 29);
            flpEmpty.TabIndex = 3;
            // 
            // flpPeriodType
            // 
            flpPeriodType.BackColor = Color.FromArgb(232, 240, 242);
            flpPeriodType.Controls.Add(lblPeriodType);
            flpPeriodType.Controls.Add(cmbPeriodType);
            flpPeriodType.Dock = DockStyle.Fill;
            flpPeriodType.Font = new Font("Tahoma", 9.5F);
            flpPeriodType.ForeColor = Color.FromArgb(26, 46, 53);
            flpPeriodType.Location = new Point(832, 3);
            flpPeriodType.Name = "flpPeriodType";
            flpPeriodType.Padding = new Padding(3);
            flpPeriodType.Size = new Size(224, 29);
            flpPeriodType.TabIndex = 0;
            // 
            // flpPeriodTypes
            // 
            flpPeriodTypes.BackColor = Color.FromArgb(232, 240, 242);
            flpPeriodTypes.Controls.Add(lblPeriodTypes);
            flpPeriodTypes.Controls.Add(cmbPeriodTypes);
            flpPeriodTypes.Dock = DockStyle.Fill;
            flpPeriodTypes.Font = new Font("Tahoma", 9.5F);
            flpPeriodTypes.ForeColor = Color.FromArgb(26, 46, 53);
            flpPeriodTypes.Location = new Point(582, 3);
            flpPeriodTypes.Name = "flpPeriodTypes";
            flpPeriodTypes.Padding = new Padding(3);
            flpPeriodTypes.Size = new Size(244, 29);
            flpPeriodTypes.TabIndex = 6;
            // 
            // lblPeriodTypes
            // 
            lblPeriodTypes.AutoSize = true;
            lblPeriodTypes.BackColor = Color.Transparent;
            lblPeriodTypes.Font = new Font("Tahoma", 9.5F);
            lblPeriodTypes.ForeColor = Color.FromArgb(26, 46, 53);
            lblPeriodTypes.Location = new Point(129, 6);
            lblPeriodTypes.Margin = new Padding(3);
            lblPeriodTypes.Name = "lblPeriodTypes";
            lblPeriodTypes.Size = new Size(106, 16);
            lblPeriodTypes.TabIndex = 27;
            lblPeriodTypes.Text = "بازه گزارش:";
            // 
            // cmbPeriodTypes
            // 
            cmbPeriodTypes.BackColor = Color.FromArgb(127, 179, 201);
            cmbPeriodTypes.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbPeriodTypes.FlatStyle = FlatStyle.Flat;
            cmbPeriodTypes.Font = new Font("Tahoma", 9.5F);
            cmbPeriodTypes.ForeColor = Color.FromArgb(26, 46, 53);
            cmbPeriodTypes.FormattingEnabled = true;
            cmbPeriodTypes.Location = new Point(16, 3);
            cmbPeriodTypes.Margin = new Padding(0);
            cmbPeriodTypes.Name = "cmbPeriodTypes";
            cmbPeriodTypes.Size = new Size(110, 24);
            cmbPeriodTypes.TabIndex = 28;
            cmbPeriodTypes.SelectedIndexChanged += CmbPeriodTypes_SelectedIndexChanged;
            // 
            // flpIndex
            // 
            flpIndex.BackColor = Color.FromArgb(232, 240, 242);
            flpIndex.Controls.Add(lblIndex);
            flpIndex.Dock = DockStyle.Fill;
            flpIndex.Font = new Font("Tahoma", 9.5F);
            flpIndex.ForeColor = Color.FromArgb(26, 46, 53);
            flpIndex.Location = new Point(119, 3);
            flpIndex.Name = "flpIndex";
            flpIndex.Padding = new Padding(3);
            flpIndex.Size = new Size(457, 29);
            flpIndex.TabIndex = 5;
            // 
            // lblIndex
            // 
            lblIndex.AutoSize = true;
            lblIndex.BackColor = Color.Transparent;
            lblIndex.Font = new Font("Tahoma", 9.5F);
            lblIndex.ForeColor = Color.FromArgb(26, 46, 53);
            lblIndex.Location = new Point(307, 6);
            lblIndex.Margin = new Padding(3);
            lblIndex.Name = "lblIndex";
            lblIndex.Size = new Size(141, 16);
            lblIndex.TabIndex = 28;
            lblIndex.Text = "شاخص های مالی";
            // 
            // flpOperationType
            // 
            flpOperationType.BackColor = Color.FromArgb(232, 240, 242);
            flpOperationType.Controls.Add(lblOperationType);
            flpOperationType.Controls.Add(cmbOperationType);
            flpOperationType.Font = new Font("Tahoma", 9.5F);
            flpOperationType.ForeColor = Color.FromArgb(26, 46, 53);
            flpOperationType.Location = new Point(5, 2);
            flpOperationType.Margin = new Padding(0);
            flpOperationType.Name = "flpOperationType";
            flpOperationType.Padding = new Padding(3);
            flpOperationType.Size = new Size(242, 29);
            flpOperationType.TabIndex = 6;
            // 
            // lblOperationType
            // 
            lblOperationType.AutoSize = true;
            lblOperationType.BackColor = Color.Transparent;
            lblOperationType.Font = new Font("Tahoma", 9.5F);
            lblOperationType.ForeColor = Color.FromArgb(26, 46, 53);
            lblOperationType.Location = new Point(163, 6);
            lblOperationType.Margin = new Padding(3);
            lblOperationType.Name = "lblOperationType";
            lblOperationType.Size = new Size(70, 16);
            lblOperationType.TabIndex = 27;
            lblOperationType.Text = "نوع عملیات:";
            // 
            // cmbOperationType
            // 
            cmbOperationType.BackColor = Color.FromArgb(127, 179, 201);
            cmbOperationType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbOperationType.FlatStyle = FlatStyle.Flat;
            cmbOperationType.Font = new Font("Tahoma", 9.5F);
            cmbOperationType.ForeColor = Color.FromArgb(26, 46, 53);
            cmbOperationType.FormattingEnabled = true;
            cmbOperationType.Location = new Point(14, 3);
            cmbOperationType.Margin = new Padding(0);
            cmbOperationType.Name = "cmbOperationType";
            cmbOperationType.Size = new Size(146, 24);
            cmbOperationType.TabIndex = 28;
            cmbOperationType.SelectedIndexChanged += CmbOperationType_SelectedIndexChanged;
            // 
            // FrmPrsSettleMaturityReport
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(1184, 451);
            Controls.Add(flpOperationType);
            Controls.Add(tlpFilters);
            Controls.Add(_toolbar);
            Controls.Add(grdInvoicesSummary);
            MinimumFormSize = new Size(816, 489);
            MinimumSize = new Size(816, 489);
            Name = "FrmPrsSettleMaturityReport";
            Text = "گزارش موعد تسویه";
            ((System.ComponentModel.ISupportInitialize)grdInvoicesSummary).EndInit();
            tlpFilters.ResumeLayout(false);
            flpFiscalYears.ResumeLayout(false);
            flpPeriodType.ResumeLayout(false);
            flpPeriodType.PerformLayout();
            flpPeriodTypes.ResumeLayout(false);
            flpPeriodTypes.PerformLayout();
            flpIndex.ResumeLayout(false);
            flpIndex.PerformLayout();
            flpOperationType.ResumeLayout(false);
            flpOperationType.PerformLayout();
            ResumeLayout(false);
        }

        private Belvivex.App.Controls.DataGridViewTotals grdInvoicesSummary;
        private Belvivex.App.Controls.BaseToolbar _toolbar;
        private ComboBox cmbPeriodType;
        private Label lblPeriodType;
        private TableLayoutPanel tlpFilters;
        private FlowLayoutPanel flpPeriodType;
        private FlowLayoutPanel flpEmpty;
        private FlowLayoutPanel flpFiscalYears;
        private FlowLayoutPanel flpPeriodTypes;
        private Label lblPeriodTypes;
        private ComboBox cmbPeriodTypes;
        private FlowLayoutPanel flpOperationType;
        private Label lblOperationType;
        private ComboBox cmbOperationType;
        private FlowLayoutPanel flpIndex;
        private Button btnFiscalYears;
        private Label lblIndex;
    }
}
