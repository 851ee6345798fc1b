using Belvivex.App.Controls;

namespace Belvivex.App.Forms.Reports.SP;

partial class FrmSpReportDetail
{
    private System.ComponentModel.IContainer components = null;

    private void InitializeComponent()
    {
        DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
        dgvReport = new DataGridViewTotals();
        neoToolbar = new BaseToolbar();
        cboPeriodType = new CustomComboBox();
        lblPeriodType = new Label();
        tlpFilters = new TableLayoutPanel();
        flpSelectYears = new FlowLayoutPanel();
        btnUpdateComboBoxesForPeriod = new Button();
        flpProduct = new FlowLayoutPanel();
        lblProductName = new Label();
        cboProductName = new CustomComboBox();
        flpPeriodType = new FlowLayoutPanel();
        flpPeriod = new FlowLayoutPanel();
        lblPeriod = new Label();
        cboPeriod = new CustomComboBox();
        flpWarehouse = new FlowLayoutPanel();
        lblWarehouse = new Label();
        cboWarehouse = new CustomComboBox();
        flpOperationType = new FlowLayoutPanel();
        lblOperationType = new Label();
        cboOperationType = new CustomComboBox();
        ((System.ComponentModel.ISupportInitialize)dgvReport).BeginInit();
        tlpFilters.SuspendLayout();
        flpSelectYears.SuspendLayout();
        flpProduct.SuspendLayout();
        flpPeriodType.SuspendLayout();
        flpPeriod.SuspendLayout();
        flpWarehouse.SuspendLayout();
        flpOperationType.SuspendLayout();
        SuspendLayout();
        // 
        // dgvReport
        // 
        dgvReport.AllowUserToAddRows = false;
        dgvReport.AllowUserToOrderColumns = true;
        dgvReport.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        dgvReport.BackgroundColor = Color.FromArgb(127, 179, 201);
        dgvReport.BorderStyle = BorderStyle.None;
        dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
        dataGridViewCellStyle1.Font = new Font("Tahoma", 10F, FontStyle.Bold);
        dataGridViewCellStyle1.ForeColor = Color.White;
        dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
        dgvReport.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        dgvReport.ColumnHeadersHeight = 32;
        dgvReport.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
        dataGridViewCellStyle2.Font = new Font("Vazirmatn", 9.5F);
        dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
        dataGridViewCellStyle2.SelectionForeColor = Color.White;
        dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
        dgvReport.DefaultCellStyle = dataGridViewCellStyle2;
        dgvReport.EnableHeadersVisualStyles = false;
        dgvReport.Font = new Font("Vazirmatn", 9.5F);
        dgvReport.Location = new Point(0, 73);
        dgvReport.Name = "dgvReport";
        dgvReport.RightToLeft = RightToLeft.Yes;
        dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
        dataGridViewCellStyle3.Font = new Font("Vazirmatn", 9.5F);
        dataGridViewCellStyle3.ForeColor = Color.White;
        dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
        dgvReport.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
        dgvReport.RowHeadersWidth = 20;
        dgvReport.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        dgvReport.Size = new Size(1184, 379);
        dgvReport.TabIndex = 13;
        dgvReport.TotalRowBackColor = Color.FromArgb(106, 168, 177);
        dgvReport.TotalRowFont = new Font("Vazirmatn", 9.5F);
        dgvReport.TotalRowForeColor = Color.FromArgb(26, 46, 53);
        dgvReport.TotalRowHeight = 25;
        // 
        // neoToolbar
        // 
        neoToolbar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        neoToolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        neoToolbar.BackColor = Color.FromArgb(232, 240, 242);
        neoToolbar.Font = new Font("Vazirmatn", 9.5F);
        neoToolbar.ForeColor = Color.FromArgb(26, 46, 53);
        neoToolbar.Location = new Point(247, 2);
        neoToolbar.Margin = new Padding(0);
        neoToolbar.MinimumSize = new Size(500, 25);
        neoToolbar.Name = "neoToolbar";
        neoToolbar.RightToLeft = RightToLeft.Yes;
        neoToolbar.Size = new Size(937, 27);
        neoToolbar.TabIndex = 15;
        // 
        // cboPeriodType
        // 
        cboPeriodType.BackColor = Color.FromArgb(127, 179, 201);
        cboPeriodType.DropDownStyle = ComboBoxStyle.DropDownList;
        cboPeriodType.FlatStyle = FlatStyle.Flat;
        cboPeriodType.Font = new Font("Vazirmatn", 9.5F);
        cboPeriodType.ForeColor = Color.FromArgb(26, 46, 53);
        cboPeriodType.FormattingEnabled = true;
        cboPeriodType.Location = new Point(14, 3);
        cboPeriodType.Margin = new Padding(0);
        cboPeriodType.Name = "cboPeriodType";
        cboPeriodType.Size = new Size(110, 24);
        cboPeriodType.TabIndex = 30;
        cboPeriodType.SelectedIndexChanged += PeriodTypeChanged;
        // 
        // lblPeriodType
        // 
        lblPeriodType.AutoSize = true;
        lblPeriodType.BackColor = Color.Transparent;
        lblPeriodType.Font = new Font("Vazirmatn", 9.5F);
        lblPeriodType.ForeColor = Color.FromArgb(26, 46, 53);
        lblPeriodType.Location = new Point(127, 6);
        lblPeriodType.Margin = new Padding(3);
        lblPeriodType.Name = "lblPeriodType";
        lblPeriodType.Size = new Size(88, 16);
        lblPeriodType.TabIndex = 29;
        lblPeriodType.Text = "نوع دوره:";
        // 
        // tlpFilters
        // 
        tlpFilters.BackColor = Color.FromArgb(232, 240, 242);
        tlpFilters.ColumnCount = 5;
        tlpFilters.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 125F));
        tlpFilters.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 230F));
        tlpFilters.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 250F));
        tlpFilters.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 210F));
        tlpFilters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        tlpFilters.Controls.Add(flpSelectYears, 0, 0);
        tlpFilters.Controls.Add(flpProduct, 4, 0);
        tlpFilters.Controls.Add(flpPeriodType, 1, 0);
        tlpFilters.Controls.Add(flpPeriod, 2, 0);
        tlpFilters.Controls.Add(flpWarehouse, 3, 0);
        tlpFilters.Font = new Font("Vazirmatn", 9.5F);
        tlpFilters.ForeColor = Color.FromArgb(26, 46, 53);
        tlpFilters.Location = new Point(0, 35);
        tlpFilters.Name = "tlpFilters";
        tlpFilters.RowCount = 1;
        tlpFilters.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        tlpFilters.Size = new Size(1184, 35);
        tlpFilters.TabIndex = 31;
        // 
        // flpSelectYears
        // 
        flpSelectYears.BackColor = Color.FromArgb(232, 240, 242);
        flpSelectYears.Controls.Add(btnUpdateComboBoxesForPeriod);
        flpSelectYears.Dock = DockStyle.Fill;
        flpSelectYears.Font = new Font("Vazirmatn", 9.5F);
        flpSelectYears.ForeColor = Color.FromArgb(26, 46, 53);
        flpSelectYears.Location = new Point(1062, 3);
        flpSelectYears.Name = "flpSelectYears";
        flpSelectYears.Padding = new Padding(3, 1, 3, 1);
        flpSelectYears.Size = new Size(119, 29);
        flpSelectYears.TabIndex = 5;
        // 
        // btnUpdateComboBoxesForPeriod
        // 
        btnUpdateComboBoxesForPeriod.BackColor = Color.Transparent;
        btnUpdateComboBoxesForPeriod.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
        btnUpdateComboBoxesForPeriod.BackgroundImageLayout = ImageLayout.None;
        btnUpdateComboBoxesForPeriod.FlatAppearance.BorderSize = 0;
        btnUpdateComboBoxesForPeriod.FlatStyle = FlatStyle.Flat;
        btnUpdateComboBoxesForPeriod.Font = new Font("Vazirmatn", 9.5F);
        btnUpdateComboBoxesForPeriod.ForeColor = Color.FromArgb(26, 46, 53);
        btnUpdateComboBoxesForPeriod.Location = new Point(10, 1);
        btnUpdateComboBoxesForPeriod.Margin = new Padding(3, 0, 3, 0);
        btnUpdateComboBoxesForPeriod.Name = "btnUpdateComboBoxesForPeriod";
        btnUpdateComboBoxesForPeriod.RightToLeft = RightToLeft.No;
        btnUpdateComboBoxesForPeriod.Size = new Size(100, 27);
        btnUpdateComboBoxesForPeriod.TabIndex = 28;
        btnUpdateComboBoxesForPeriod.Text = "انتخاب دوره‌های (سال)";
        btnUpdateComboBoxesForPeriod.TextAlign = ContentAlignment.MiddleRight;
        btnUpdateComboBoxesForPeriod.UseVisualStyleBackColor = false;
        btnUpdateComboBoxesForPeriod.Click += btnUpdateComboBoxesForPeriod_Click;
        // 
        // flpProduct
        // 
        flpProduct.BackColor = Color.FromArgb(232, 240, 242);
        flpProduct.Controls.Add(lblProductName);
        flpProduct.Controls.Add(cboProductName);
        flpProduct.Dock = DockStyle.Fill;
        flpProduct.Font = new Font("Vazirmatn", 9.5F);
        flpProduct.ForeColor = Color.FromArgb(26, 46, 53);
        flpProduct.Location = new Point(3, 3);
        flpProduct.Name = "flpProduct";
        flpProduct.Padding = new Padding(3);
        flpProduct.Size = new Size(363, 29);
        flpProduct.TabIndex = 3;
        // 
        // lblProductName
        // 
        lblProductName.AutoSize = true;
        lblProductName.BackColor = Color.Transparent;
        lblProductName.Font = new Font("Vazirmatn", 9.5F);
        lblProductName.ForeColor = Color.FromArgb(26, 46, 53);
        lblProductName.Location = new Point(289, 6);
        lblProductName.Margin = new Padding(3);
        lblProductName.Name = "lblProductName";
        lblProductName.Size = new Size(65, 16);
        lblProductName.TabIndex = 23;
        lblProductName.Text = "نام کالا:";
        // 
        // cboProductName
        // 
        cboProductName.BackColor = Color.FromArgb(127, 179, 201);
        cboProductName.DropDownStyle = ComboBoxStyle.DropDownList;
        cboProductName.FlatStyle = FlatStyle.Flat;
        cboProductName.Font = new Font("Vazirmatn", 9.5F);
        cboProductName.ForeColor = Color.FromArgb(26, 46, 53);
        cboProductName.FormattingEnabled = true;
        cboProductName.Location = new Point(120, 3);
        cboProductName.Margin = new Padding(0);
        cboProductName.Name = "cboProductName";
        cboProductName.Size = new Size(166, 24);
        cboProductName.TabIndex = 24;
        cboProductName.SelectedIndexChanged += ProductChanged;
        // 
        // flpPeriodType
        // 
        flpPeriodType.BackColor = Color.FromArgb(232, 240, 242);
        flpPeriodType.Controls.Add(lblPeriodType);
        flpPeriodType.Controls.Add(cboPeriodType);
        flpPeriodType.Dock = DockStyle.Fill;
        flpPeriodType.Font = new Font("Vazirmatn", 9.5F);
        flpPeriodType.ForeColor = Color.FromArgb(26, 46, 53);
        flpPeriodType.Location = new Point(832, 3);
        flpPeriodType.Name = "flpPeriodType";
        flpPeriodType.Padding = new Padding(3);
        flpPeriodType.Size = new Size(224, 29);
        flpPeriodType.TabIndex = 0;
        // 
        // flpPeriod
        // 
        flpPeriod.BackColor = Color.FromArgb(232, 240, 242);
        flpPeriod.Controls.Add(lblPeriod);
        flpPeriod.Controls.Add(cboPeriod);
        flpPeriod.Dock = DockStyle.Fill;
        flpPeriod.Font = new Font("Vazirmatn", 9.5F);
        flpPeriod.ForeColor = Color.FromArgb(26, 46, 53);
        flpPeriod.Location = new Point(582, 3);
        flpPeriod.Name = "flpPeriod";
        flpPeriod.Padding = new Padding(3);
        flpPeriod.Size = new Size(244, 29);
        flpPeriod.TabIndex = 6;
        // 
        // lblPeriod
        // 
        lblPeriod.AutoSize = true;
        lblPeriod.BackColor = Color.Transparent;
        lblPeriod.Font = new Font("Vazirmatn", 9.5F);
        lblPeriod.ForeColor = Color.FromArgb(26, 46, 53);
        lblPeriod.Location = new Point(129, 6);
        lblPeriod.Margin = new Padding(3);
        lblPeriod.Name = "lblPeriod";
        lblPeriod.Size = new Size(106, 16);
        lblPeriod.TabIndex = 27;
        lblPeriod.Text = "دوره:";
        // 
        // cboPeriod
        // 
        cboPeriod.BackColor = Color.FromArgb(127, 179, 201);
        cboPeriod.DropDownStyle = ComboBoxStyle.DropDownList;
        cboPeriod.FlatStyle = FlatStyle.Flat;
        cboPeriod.Font = new Font("Vazirmatn", 9.5F);
        cboPeriod.ForeColor = Color.FromArgb(26, 46, 53);
        cboPeriod.FormattingEnabled = true;
        cboPeriod.Location = new Point(12, 3);
        cboPeriod.Margin = new Padding(0);
        cboPeriod.Name = "cboPeriod";
        cboPeriod.Size = new Size(114, 24);
        cboPeriod.TabIndex = 28;
        cboPeriod.SelectedIndexChanged += PeriodChanged;
        // 
        // flpWarehouse
        // 
        flpWarehouse.BackColor = Color.FromArgb(232, 240, 242);
        flpWarehouse.Controls.Add(lblWarehouse);
        flpWarehouse.Controls.Add(cboWarehouse);
        flpWarehouse.Dock = DockStyle.Fill;
        flpWarehouse.Font = new Font("Vazirmatn", 9.5F);
        flpWarehouse.ForeColor = Color.FromArgb(26, 46, 53);
        flpWarehouse.Location = new Point(372, 3);
        flpWarehouse.Name = "flpWarehouse";
        flpWarehouse.Padding = new Padding(3);
        flpWarehouse.Size = new Size(204, 29);
        flpWarehouse.TabIndex = 5;
        // 
        // lblWarehouse
        // 
        lblWarehouse.AutoSize = true;
        lblWarehouse.BackColor = Color.Transparent;
        lblWarehouse.Font = new Font("Vazirmatn", 9.5F);
        lblWarehouse.ForeColor = Color.FromArgb(26, 46, 53);
        lblWarehouse.Location = new Point(127, 6);
        lblWarehouse.Margin = new Padding(3);
        lblWarehouse.Name = "lblWarehouse";
        lblWarehouse.Size = new Size(68, 16);
        lblWarehouse.TabIndex = 27;
        lblWarehouse.Text = "انبار:";
        // 
        // cboWarehouse
        // 
        cboWarehouse.BackColor = Color.FromArgb(127, 179, 201);
        cboWarehouse.DropDownStyle = ComboBoxStyle.DropDownList;
        cboWarehouse.FlatStyle = FlatStyle.Flat;
        cboWarehouse.Font = new Font("Vazirmatn", 9.5F);
        cboWarehouse.ForeColor = Color.FromArgb(26, 46, 53);
        cboWarehouse.FormattingEnabled = true;
        cboWarehouse.Location = new Point(9, 3);
        cboWarehouse.Margin = new Padding(0);
        cboWarehouse.Name = "cboWarehouse";
        cboWarehouse.Size = new Size(115, 24);
        cboWarehouse.TabIndex = 28;
        cboWarehouse.SelectedIndexChanged += WarehouseChanged;
        // 
        // flpOperationType
        // 
        flpOperationType.BackColor = Color.FromArgb(232, 240, 242);
        flpOperationType.Controls.Add(lblOperationType);
        flpOperationType.Controls.Add(cboOperationType);
        flpOperationType.Font = new Font("Vazirmatn", 9.5F);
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
        lblOperationType.Font = new Font("Vazirmatn", 9.5F);
        lblOperationType.ForeColor = Color.FromArgb(26, 46, 53);
        lblOperationType.Location = new Point(163, 6);
        lblOperationType.Margin = new Padding(3);
        lblOperationType.Name = "lblOperationType";
        lblOperationType.Size = new Size(70, 16);
        lblOperationType.TabIndex = 27;
        lblOperationType.Text = "نوع عملیات:";
        // 
        // cboOperationType
        // 
        cboOperationType.BackColor = Color.FromArgb(127, 179, 201);
        cboOperationType.DropDownStyle = ComboBoxStyle.DropDownList;
        cboOperationType.FlatStyle = FlatStyle.Flat;
        cboOperationType.Font = new Font("Vazirmatn", 9.5F);
        cboOperationType.ForeColor = Color.FromArgb(26, 46, 53);
        cboOperationType.FormattingEnabled = true;
        cboOperationType.Location = new Point(14, 3);
        cboOperationType.Margin = new Padding(0);
        cboOperationType.Name = "cboOperationType";
        cboOperationType.Size = new Size(146, 24);
        cboOperationType.TabIndex = 28;
        cboOperationType.SelectedIndexChanged += OperationTypeChanged;
        // 
        // FrmSpReportDetail
        // 
        AutoScaleDimensions = new SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;
        ClientSize = new Size(1184, 451);
        Controls.Add(flpOperationType);
        Controls.Add(tlpFilters);
        Controls.Add(neoToolbar);
        Controls.Add(dgvReport);
        MinimumFormSize = new Size(816, 489);
        MinimumSize = new Size(816, 489);
        Name = "FrmSpReportDetail";
        Text = "گزارش ریز خرید و فروش";
        ((System.ComponentModel.ISupportInitialize)dgvReport).EndInit();
        tlpFilters.ResumeLayout(false);
        flpSelectYears.ResumeLayout(false);
        flpProduct.ResumeLayout(false);
        flpProduct.PerformLayout();
        flpPeriodType.ResumeLayout(false);
        flpPeriodType.PerformLayout();
        flpPeriod.ResumeLayout(false);
        flpPeriod.PerformLayout();
        flpWarehouse.ResumeLayout(false);
        flpWarehouse.PerformLayout();
        flpOperationType.ResumeLayout(false);
        flpOperationType.PerformLayout();
        ResumeLayout(false);
    }

    private DataGridViewTotals dgvReport;
    private BaseToolbar neoToolbar;
    private ComboBox cboPeriodType;
    private Label lblPeriodType;
    private TableLayoutPanel tlpFilters;
    private FlowLayoutPanel flpPeriodType;
    private FlowLayoutPanel flpProduct;
    private Label lblProductName;
    private ComboBox cboProductName;
    private FlowLayoutPanel flpSelectYears;
    private FlowLayoutPanel flpPeriod;
    private Label lblPeriod;
    private ComboBox cboPeriod;
    private FlowLayoutPanel flpOperationType;
    private Label lblOperationType;
    private ComboBox cboOperationType;
    private FlowLayoutPanel flpWarehouse;
    private Label lblWarehouse;
    private ComboBox cboWarehouse;
    private Button btnUpdateComboBoxesForPeriod;
}
