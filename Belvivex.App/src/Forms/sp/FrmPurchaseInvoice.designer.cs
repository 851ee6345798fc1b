using Belvivex.App.Controls;

namespace Belvivex.App.Forms.sp
{
    partial class FrmPurchaseInvoice
    {
        private void InitializeComponent()
        {
            // ReSharper disable All

            components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new();
            _baseToolbar = new BaseToolbar();
            _btnCancel = new System.Windows.Forms.Button();
            btnSave = new System.Windows.Forms.Button();
            btnPrint = new System.Windows.Forms.Button();
            tabControl1 = new CustomTabControl();
            tabPage1 = new System.Windows.Forms.TabPage();
            btnMoveDown = new System.Windows.Forms.Button();
            btnMoveUp = new System.Windows.Forms.Button();
            _dataGridView = new DataGridViewTotals();
            contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
            toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            btnSalesPlans = new System.Windows.Forms.Button();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            panel3 = new System.Windows.Forms.Panel();
            txtProject = new System.Windows.Forms.TextBox();
            btnProject = new System.Windows.Forms.Button();
            panel2 = new System.Windows.Forms.Panel();
            txtWarehouseReceipt = new System.Windows.Forms.TextBox();
            btnWarehouseReceipt = new System.Windows.Forms.Button();
            panel1 = new System.Windows.Forms.Panel();
            txtPurchaseInvoice = new System.Windows.Forms.TextBox();
            btnPurchaseInvoice = new System.Windows.Forms.Button();
            btnCustomer = new System.Windows.Forms.Button();
            btnLockDate = new System.Windows.Forms.Button();
            btnCustomerCreateGroup = new System.Windows.Forms.Button();
            mtxtDate = new System.Windows.Forms.MaskedTextBox();
            txtCustomerID = new System.Windows.Forms.TextBox();
            txtCustomerName = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            txtDescription = new System.Windows.Forms.TextBox();
            txtCustomerMobile = new System.Windows.Forms.TextBox();
            label6 = new System.Windows.Forms.Label();
            tabPage2 = new System.Windows.Forms.TabPage();
            txtCustomerAddress = new System.Windows.Forms.TextBox();
            label7 = new System.Windows.Forms.Label();
            txtCustomerPhone = new System.Windows.Forms.TextBox();
            txtCustomerEmail = new System.Windows.Forms.TextBox();
            txtCustomerEconomicCode = new System.Windows.Forms.TextBox();
            label8 = new System.Windows.Forms.Label();
            txtCustomerPostalCode = new System.Windows.Forms.TextBox();
            label9 = new System.Windows.Forms.Label();
            txtCustomerNationalCode = new System.Windows.Forms.TextBox();
            label10 = new System.Windows.Forms.Label();
            txtCustomerCompanyName = new System.Windows.Forms.TextBox();
            label11 = new System.Windows.Forms.Label();
            label12 = new System.Windows.Forms.Label();
            label13 = new System.Windows.Forms.Label();
            cmbInvoiceType = new System.Windows.Forms.TextBox();
            btnSearch = new System.Windows.Forms.Button();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_dataGridView).BeginInit();
            contextMenuStrip1.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            panel3.SuspendLayout();
            panel2.SuspendLayout();
            panel1.SuspendLayout();
            tabPage2.SuspendLayout();
            SuspendLayout();
            // 
            // _baseToolbar
            // 
            _baseToolbar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _baseToolbar.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _baseToolbar.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            _baseToolbar.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            _baseToolbar.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            _baseToolbar.Location = new System.Drawing.Point(313, 0);
            _baseToolbar.Margin = new System.Windows.Forms.Padding(0);
            _baseToolbar.MinimumSize = new System.Drawing.Size(500, 24);
            _baseToolbar.Name = "_baseToolbar";
            _baseToolbar.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            _baseToolbar.Size = new System.Drawing.Size(767, 24);
            _baseToolbar.TabIndex = 0;
            // 
            // _btnCancel
            // 
            _btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            _btnCancel.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            _btnCancel.FlatAppearance.BorderSize = 0;
            _btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            _btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            _btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            _btnCancel.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            _btnCancel.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            _btnCancel.Location = new System.Drawing.Point(755, 574);
            _btnCancel.Margin = new System.Windows.Forms.Padding(4);
            _btnCancel.Name = "_btnCancel";
            _btnCancel.Size = new System.Drawing.Size(100, 27);
            _btnCancel.TabIndex = 231;
            _btnCancel.Text = "انصراف";
            _btnCancel.UseVisualStyleBackColor = false;
            _btnCancel.Click += btnCancel_Click;
            // 
            // btnSave
            // 
            btnSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnSave.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            btnSave.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnSave.FlatAppearance.BorderSize = 0;
            btnSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnSave.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            btnSave.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnSave.Location = new System.Drawing.Point(969, 574);
            btnSave.Margin = new System.Windows.Forms.Padding(4);
            btnSave.Name = "btnSave";
            btnSave.Size = new System.Drawing.Size(100, 27);
            btnSave.TabIndex = 233;
            btnSave.Text = "ذخیره";
            btnSave.UseVisualStyleBackColor = false;
            btnSave.Click += btnSave_Click;
            // 
            // btnPrint
            // 
            btnPrint.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnPrint.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            btnPrint.FlatAppearance.BorderSize = 0;
            btnPrint.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnPrint.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnPrint.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnPrint.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            btnPrint.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnPrint.Location = new System.Drawing.Point(862, 574);
            btnPrint.Margin = new System.Windows.Forms.Padding(4);
            btnPrint.Name = "btnPrint";
            btnPrint.Size = new System.Drawing.Size(100, 27);
            btnPrint.TabIndex = 232;
            btnPrint.Text = "چاپ";
            btnPrint.UseVisualStyleBackColor = false;
            btnPrint.Click += btnPrint_Click;
            // 
            // tabControl1
            // 
            tabControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage2);
            tabControl1.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            tabControl1.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            tabControl1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            tabControl1.ItemSize = new System.Drawing.Size(80, 32);
            tabControl1.Location = new System.Drawing.Point(4, 33);
            tabControl1.MaxTabWidth = 160;
            tabControl1.Name = "tabControl1";
            tabControl1.Padding = new System.Drawing.Point(0, 0);
            tabControl1.RightToLeftLayout = true;
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new System.Drawing.Size(1076, 537);
            tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            tabControl1.TabIndex = 237;
            // 
            // tabPage1
            // 
            tabPage1.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            tabPage1.Controls.Add(btnMoveDown);
            tabPage1.Controls.Add(btnMoveUp);
            tabPage1.Controls.Add(_dataGridView);
            tabPage1.Controls.Add(btnSalesPlans);
            tabPage1.Controls.Add(tableLayoutPanel1);
            tabPage1.Controls.Add(btnCustomer);
            tabPage1.Controls.Add(btnLockDate);
            tabPage1.Controls.Add(btnCustomerCreateGroup);
            tabPage1.Controls.Add(mtxtDate);
            tabPage1.Controls.Add(txtCustomerID);
            tabPage1.Controls.Add(txtCustomerName);
            tabPage1.Controls.Add(label2);
            tabPage1.Controls.Add(label3);
            tabPage1.Controls.Add(label4);
            tabPage1.Controls.Add(label5);
            tabPage1.Controls.Add(txtDescription);
            tabPage1.Controls.Add(txtCustomerMobile);
            tabPage1.Controls.Add(label6);
            tabPage1.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            tabPage1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            tabPage1.Location = new System.Drawing.Point(0, 32);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new System.Windows.Forms.Padding(3);
            tabPage1.Size = new System.Drawing.Size(1076, 505);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "مشخصات فاکتور";
            // 
            // btnMoveDown
            // 
            btnMoveDown.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnMoveDown.BackColor = System.Drawing.Color.Transparent;
            btnMoveDown.BackgroundImage = Properties.Resources.Down24x24;
            btnMoveDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnMoveDown.FlatAppearance.BorderSize = 0;
            btnMoveDown.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnMoveDown.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnMoveDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnMoveDown.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            btnMoveDown.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnMoveDown.Location = new System.Drawing.Point(1047, 103);
            btnMoveDown.Margin = new System.Windows.Forms.Padding(0);
            btnMoveDown.Name = "btnMoveDown";
            btnMoveDown.Size = new System.Drawing.Size(26, 27);
            btnMoveDown.TabIndex = 309;
            btnMoveDown.UseVisualStyleBackColor = false;
            btnMoveDown.Click += btnMoveDown_Click;
            // 
            // btnMoveUp
            // 
            btnMoveUp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnMoveUp.BackColor = System.Drawing.Color.Transparent;
            btnMoveUp.BackgroundImage = Properties.Resources.Up24x24;
            btnMoveUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnMoveUp.FlatAppearance.BorderSize = 0;
            btnMoveUp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnMoveUp.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnMoveUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnMoveUp.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            btnMoveUp.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnMoveUp.Location = new System.Drawing.Point(1015, 103);
            btnMoveUp.Name = "btnMoveUp";
            btnMoveUp.Size = new System.Drawing.Size(26, 27);
            btnMoveUp.TabIndex = 308;
            btnMoveUp.UseVisualStyleBackColor = false;
            btnMoveUp.Click += btnMoveUp_Click;
            // 
            // _dataGridView
            // 
            _dataGridView.AllowDrop = true;
            _dataGridView.AllowUserToAddRows = false;
            _dataGridView.AllowUserToOrderColumns = true;
            _dataGridView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _dataGridView.BackgroundColor = System.Drawing.Color.FromArgb(168, 203, 216);
            _dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Vazirmatn FD", 8.28F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            _dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            _dataGridView.ColumnHeadersHeight = 32;
            _dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            _dataGridView.ContextMenuStrip = contextMenuStrip1;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(115, 206, 225);
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            _dataGridView.DefaultCellStyle = dataGridViewCellStyle3;
            _dataGridView.EnableHeadersVisualStyles = false;
            _dataGridView.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            _dataGridView.Location = new System.Drawing.Point(5, 134);
            _dataGridView.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            _dataGridView.Name = "_dataGridView";
            _dataGridView.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Vazirmatn FD", 9.5F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            _dataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            _dataGridView.RowHeadersWidth = 15;
            _dataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            _dataGridView.Size = new System.Drawing.Size(1067, 370);
            _dataGridView.TabIndex = 255;
            _dataGridView.TotalRowBackColor = System.Drawing.Color.FromArgb(106, 168, 177);
            _dataGridView.TotalRowFont = new System.Drawing.Font("Vazirmatn FD", 9.5F);
            _dataGridView.TotalRowForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            _dataGridView.TotalRowHeight = 25;
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripMenuItem1 });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            contextMenuStrip1.Size = new System.Drawing.Size(129, 26);
            // 
            // toolStripMenuItem1
            // 
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            toolStripMenuItem1.Size = new System.Drawing.Size(128, 22);
            toolStripMenuItem1.Text = "نمایش تفصیلی";
            toolStripMenuItem1.Click += DetailedItem_Click;
            // 
            // btnSalesPlans
            // 
            btnSalesPlans.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnSalesPlans.BackColor = System.Drawing.Color.Transparent;
            btnSalesPlans.BackgroundImage = Properties.Resources.Wizard24x24;
            btnSalesPlans.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnSalesPlans.FlatAppearance.BorderSize = 0;
            btnSalesPlans.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnSalesPlans.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnSalesPlans.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnSalesPlans.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            btnSalesPlans.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnSalesPlans.Location = new System.Drawing.Point(954, 73);
            btnSalesPlans.Margin = new System.Windows.Forms.Padding(0);
            btnSalesPlans.Name = "btnSalesPlans";
            btnSalesPlans.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnSalesPlans.Size = new System.Drawing.Size(106, 27);
            btnSalesPlans.TabIndex = 280;
            btnSalesPlans.TabStop = false;
            btnSalesPlans.Text = "انتخاب از برنامه";
            btnSalesPlans.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnSalesPlans.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnSalesPlans.UseVisualStyleBackColor = false;
            btnSalesPlans.Click += btnSPlan_Click;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.333332F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.333332F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.333332F));
            tableLayoutPanel1.Controls.Add(panel3, 0, 0);
            tableLayoutPanel1.Controls.Add(panel2, 1, 0);
            tableLayoutPanel1.Controls.Add(panel1, 2, 0);
            tableLayoutPanel1.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            tableLayoutPanel1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            tableLayoutPanel1.Location = new System.Drawing.Point(4, 101);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new System.Drawing.Size(1007, 32);
            tableLayoutPanel1.TabIndex = 277;
            // 
            // panel3
            // 
            panel3.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            panel3.Controls.Add(txtProject);
            panel3.Controls.Add(btnProject);
            panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            panel3.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            panel3.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            panel3.Location = new System.Drawing.Point(675, 3);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(329, 26);
            panel3.TabIndex = 273;
            // 
            // txtProject
            // 
            txtProject.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtProject.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtProject.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            txtProject.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtProject.Location = new System.Drawing.Point(4, 2);
            txtProject.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            txtProject.Name = "txtProject";
            txtProject.Size = new System.Drawing.Size(218, 22);
            txtProject.TabIndex = 270;
            // 
            // btnProject
            // 
            btnProject.BackColor = System.Drawing.Color.Transparent;
            btnProject.BackgroundImage = Properties.Resources.Wizard24x24;
            btnProject.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnProject.FlatAppearance.BorderSize = 0;
            btnProject.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnProject.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnProject.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnProject.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            btnProject.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnProject.Location = new System.Drawing.Point(224, 1);
            btnProject.Margin = new System.Windows.Forms.Padding(0);
            btnProject.Name = "btnProject";
            btnProject.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnProject.Size = new System.Drawing.Size(103, 27);
            btnProject.TabIndex = 269;
            btnProject.TabStop = false;
            btnProject.Text = "انتخاب پروژه";
            btnProject.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnProject.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnProject.UseVisualStyleBackColor = false;
            btnProject.Click += btnProject_Click;
            // 
            // panel2
            // 
            panel2.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            panel2.Controls.Add(txtWarehouseReceipt);
            panel2.Controls.Add(btnWarehouseReceipt);
            panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            panel2.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            panel2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            panel2.Location = new System.Drawing.Point(340, 3);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(329, 26);
            panel2.TabIndex = 274;
            // 
            // txtWarehouseReceipt
            // 
            txtWarehouseReceipt.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtWarehouseReceipt.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtWarehouseReceipt.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            txtWarehouseReceipt.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtWarehouseReceipt.Location = new System.Drawing.Point(4, 2);
            txtWarehouseReceipt.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            txtWarehouseReceipt.Name = "txtWarehouseReceipt";
            txtWarehouseReceipt.Size = new System.Drawing.Size(218, 22);
            txtWarehouseReceipt.TabIndex = 272;
            // 
            // btnWarehouseReceipt
            // 
            btnWarehouseReceipt.BackColor = System.Drawing.Color.Transparent;
            btnWarehouseReceipt.BackgroundImage = Properties.Resources.Wizard24x24;
            btnWarehouseReceipt.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnWarehouseReceipt.FlatAppearance.BorderSize = 0;
            btnWarehouseReceipt.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnWarehouseReceipt.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnWarehouseReceipt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnWarehouseReceipt.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            btnWarehouseReceipt.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnWarehouseReceipt.Location = new System.Drawing.Point(225, 1);
            btnWarehouseReceipt.Margin = new System.Windows.Forms.Padding(0);
            btnWarehouseReceipt.Name = "btnWarehouseReceipt";
            btnWarehouseReceipt.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnWarehouseReceipt.Size = new System.Drawing.Size(103, 27);
            btnWarehouseReceipt.TabIndex = 271;
            btnWarehouseReceipt.TabStop = false;
            btnWarehouseReceipt.Text = "انتخاب رسید انبار";
            btnWarehouseReceipt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnWarehouseReceipt.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnWarehouseReceipt.UseVisualStyleBackColor = false;
            btnWarehouseReceipt.Click += btnWarehouseReceipt_Click;
            // 
            // panel1
            // 
            panel1.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            panel1.Controls.Add(txtPurchaseInvoice);
            panel1.Controls.Add(btnPurchaseInvoice);
            panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            panel1.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            panel1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            panel1.Location = new System.Drawing.Point(3, 3);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(331, 26);
            panel1.TabIndex = 275;
            // 
            // txtPurchaseInvoice
            // 
            txtPurchaseInvoice.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtPurchaseInvoice.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtPurchaseInvoice.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            txtPurchaseInvoice.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtPurchaseInvoice.Location = new System.Drawing.Point(4, 2);
            txtPurchaseInvoice.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            txtPurchaseInvoice.Name = "txtPurchaseInvoice";
            txtPurchaseInvoice.Size = new System.Drawing.Size(218, 22);
            txtPurchaseInvoice.TabIndex = 272;
            // 
            // btnPurchaseInvoice
            // 
            btnPurchaseInvoice.BackColor = System.Drawing.Color.Transparent;
            btnPurchaseInvoice.BackgroundImage = Properties.Resources.Wizard24x24;
            btnPurchaseInvoice.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnPurchaseInvoice.FlatAppearance.BorderSize = 0;
            btnPurchaseInvoice.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnPurchaseInvoice.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnPurchaseInvoice.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnPurchaseInvoice.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            btnPurchaseInvoice.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnPurchaseInvoice.Location = new System.Drawing.Point(225, 1);
            btnPurchaseInvoice.Margin = new System.Windows.Forms.Padding(0);
            btnPurchaseInvoice.Name = "btnPurchaseInvoice";
            btnPurchaseInvoice.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnPurchaseInvoice.Size = new System.Drawing.Size(103, 27);
            btnPurchaseInvoice.TabIndex = 271;
            btnPurchaseInvoice.TabStop = false;
            btnPurchaseInvoice.Text = "انتخاب فاکتور";
            btnPurchaseInvoice.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnPurchaseInvoice.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnPurchaseInvoice.UseVisualStyleBackColor = false;
            btnPurchaseInvoice.Click += btnPurchaseInvoice_Click;
            // 
            // btnCustomer
            // 
            btnCustomer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnCustomer.BackColor = System.Drawing.Color.Transparent;
            btnCustomer.BackgroundImage = Properties.Resources.Wizard24x24;
            btnCustomer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnCustomer.FlatAppearance.BorderSize = 0;
            btnCustomer.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnCustomer.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnCustomer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnCustomer.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            btnCustomer.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnCustomer.Location = new System.Drawing.Point(608, 41);
            btnCustomer.Margin = new System.Windows.Forms.Padding(0);
            btnCustomer.Name = "btnCustomer";
            btnCustomer.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnCustomer.Size = new System.Drawing.Size(170, 27);
            btnCustomer.TabIndex = 260;
            btnCustomer.Text = "لیست حسابهای تفصیلی";
            btnCustomer.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnCustomer.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnCustomer.UseVisualStyleBackColor = false;
            btnCustomer.Click += this.btnCustomer_Click;
            // 
            // btnLockDate
            // 
            btnLockDate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnLockDate.BackColor = System.Drawing.Color.Transparent;
            btnLockDate.BackgroundImage = Properties.Resources.Calendar24x24;
            btnLockDate.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnLockDate.FlatAppearance.BorderSize = 0;
            btnLockDate.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnLockDate.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnLockDate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnLockDate.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            btnLockDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnLockDate.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            btnLockDate.Location = new System.Drawing.Point(954, 40);
            btnLockDate.Margin = new System.Windows.Forms.Padding(0);
            btnLockDate.Name = "btnLockDate";
            btnLockDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnLockDate.Size = new System.Drawing.Size(102, 27);
            btnLockDate.TabIndex = 254;
            btnLockDate.Text = "قفل تاریخ";
            btnLockDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnLockDate.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnLockDate.UseVisualStyleBackColor = false;
            btnLockDate.Click += btnLockDate_Click;
            // 
            // btnCustomerCreateGroup
            // 
            btnCustomerCreateGroup.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnCustomerCreateGroup.BackColor = System.Drawing.Color.Transparent;
            btnCustomerCreateGroup.BackgroundImage = Properties.Resources.Wizard24x24;
            btnCustomerCreateGroup.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnCustomerCreateGroup.FlatAppearance.BorderSize = 0;
            btnCustomerCreateGroup.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnCustomerCreateGroup.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnCustomerCreateGroup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnCustomerCreateGroup.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            btnCustomerCreateGroup.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnCustomerCreateGroup.Location = new System.Drawing.Point(681, 9);
            btnCustomerCreateGroup.Name = "btnCustomerCreateGroup";
            btnCustomerCreateGroup.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnCustomerCreateGroup.Size = new System.Drawing.Size(97, 27);
            btnCustomerCreateGroup.TabIndex = 237;
            btnCustomerCreateGroup.Text = "ایجاد گروه";
            btnCustomerCreateGroup.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnCustomerCreateGroup.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnCustomerCreateGroup.UseVisualStyleBackColor = false;
            btnCustomerCreateGroup.Click += this.btnCustomerCreateGroup_Click;
            // 
            // mtxtDate
            // 
            mtxtDate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            mtxtDate.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            mtxtDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            mtxtDate.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            mtxtDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            mtxtDate.Location = new System.Drawing.Point(874, 42);
            mtxtDate.Mask = "0000/00/00";
            mtxtDate.Name = "mtxtDate";
            mtxtDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            mtxtDate.Size = new System.Drawing.Size(78, 22);
            mtxtDate.TabIndex = 253;
            mtxtDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            mtxtDate.TextMaskFormat = System.Windows.Forms.MaskFormat.IncludePromptAndLiterals;
            // 
            // txtCustomerID
            // 
            txtCustomerID.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtCustomerID.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtCustomerID.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtCustomerID.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            txtCustomerID.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtCustomerID.Location = new System.Drawing.Point(607, 10);
            txtCustomerID.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            txtCustomerID.Name = "txtCustomerID";
            txtCustomerID.RightToLeft = System.Windows.Forms.RightToLeft.No;
            txtCustomerID.Size = new System.Drawing.Size(68, 22);
            txtCustomerID.TabIndex = 238;
            txtCustomerID.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            txtCustomerID.KeyPress += this.txtCustomerID_KeyPress;
            txtCustomerID.Leave += txtCustomerID_Leave;
            // 
            // txtCustomerName
            // 
            txtCustomerName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtCustomerName.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            txtCustomerName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtCustomerName.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            txtCustomerName.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            txtCustomerName.Location = new System.Drawing.Point(176, 10);
            txtCustomerName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            txtCustomerName.Name = "txtCustomerName";
            txtCustomerName.ReadOnly = true;
            txtCustomerName.Size = new System.Drawing.Size(428, 22);
            txtCustomerName.TabIndex = 250;
            // 
            // label2
            // 
            label2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label2.AutoSize = true;
            label2.BackColor = System.Drawing.Color.Transparent;
            label2.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            label2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label2.Location = new System.Drawing.Point(404, 45);
            label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            label2.Size = new System.Drawing.Size(75, 22);
            label2.TabIndex = 248;
            label2.Text = "تاریخ فاکتور :";
            // 
            // label3
            // 
            label3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label3.AutoSize = true;
            label3.BackColor = System.Drawing.Color.Transparent;
            label3.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            label3.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label3.Location = new System.Drawing.Point(295, 45);
            label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label3.MinimumSize = new System.Drawing.Size(105, 0);
            label3.Name = "label3";
            label3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            label3.Size = new System.Drawing.Size(105, 22);
            label3.TabIndex = 247;
            label3.Text = "شماره فاکتور :";
            // 
            // label4
            // 
            label4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label4.AutoSize = true;
            label4.BackColor = System.Drawing.Color.Transparent;
            label4.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            label4.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label4.Location = new System.Drawing.Point(125, 45);
            label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label4.Name = "label4";
            label4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            label4.Size = new System.Drawing.Size(61, 22);
            label4.TabIndex = 246;
            label4.Text = "مشتری :";
            // 
            // label5
            // 
            label5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label5.AutoSize = true;
            label5.BackColor = System.Drawing.Color.Transparent;
            label5.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            label5.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label5.Location = new System.Drawing.Point(16, 45);
            label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label5.MinimumSize = new System.Drawing.Size(105, 0);
            label5.Name = "label5";
            label5.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            label5.Size = new System.Drawing.Size(105, 22);
            label5.TabIndex = 245;
            label5.Text = "توضیحات :";
            // 
            // txtDescription
            // 
            txtDescription.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtDescription.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtDescription.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            txtDescription.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtDescription.Location = new System.Drawing.Point(5, 74);
            txtDescription.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            txtDescription.Name = "txtDescription";
            txtDescription.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            txtDescription.Size = new System.Drawing.Size(947, 22);
            txtDescription.TabIndex = 240;
            // 
            // txtCustomerMobile
            // 
            txtCustomerMobile.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtCustomerMobile.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtCustomerMobile.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtCustomerMobile.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            txtCustomerMobile.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtCustomerMobile.Location = new System.Drawing.Point(874, 10);
            txtCustomerMobile.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            txtCustomerMobile.Name = "txtCustomerMobile";
            txtCustomerMobile.RightToLeft = System.Windows.Forms.RightToLeft.No;
            txtCustomerMobile.Size = new System.Drawing.Size(105, 22);
            txtCustomerMobile.TabIndex = 241;
            txtCustomerMobile.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label6
            // 
            label6.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label6.AutoSize = true;
            label6.BackColor = System.Drawing.Color.Transparent;
            label6.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            label6.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label6.Location = new System.Drawing.Point(985, 13);
            label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label6.Name = "label6";
            label6.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            label6.Size = new System.Drawing.Size(72, 22);
            label6.TabIndex = 244;
            label6.Text = "تلفن همراه :";
            // 
            // tabPage2
            // 
            tabPage2.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            tabPage2.Controls.Add(txtCustomerAddress);
            tabPage2.Controls.Add(label7);
            tabPage2.Controls.Add(txtCustomerPhone);
            tabPage2.Controls.Add(txtCustomerEmail);
            tabPage2.Controls.Add(txtCustomerEconomicCode);
            tabPage2.Controls.Add(label8);
            tabPage2.Controls.Add(txtCustomerPostalCode);
            tabPage2.Controls.Add(label9);
            tabPage2.Controls.Add(txtCustomerNationalCode);
            tabPage2.Controls.Add(label10);
            tabPage2.Controls.Add(txtCustomerCompanyName);
            tabPage2.Controls.Add(label11);
            tabPage2.Controls.Add(label12);
            tabPage2.Controls.Add(label13);
            tabPage2.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            tabPage2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            tabPage2.Location = new System.Drawing.Point(0, 32);
            tabPage2.Name = "tabPage2";
            tabPage2.Padding = new System.Windows.Forms.Padding(3);
            tabPage2.Size = new System.Drawing.Size(1076, 505);
            tabPage2.TabIndex = 1;
            tabPage2.Text = "مشخصات اعتباری";
            // 
            // txtCustomerAddress
            // 
            txtCustomerAddress.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtCustomerAddress.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            txtCustomerAddress.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtCustomerAddress.Enabled = false;
            txtCustomerAddress.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            txtCustomerAddress.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            txtCustomerAddress.Location = new System.Drawing.Point(822, 155);
            txtCustomerAddress.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            txtCustomerAddress.Name = "txtCustomerAddress";
            txtCustomerAddress.ReadOnly = true;
            txtCustomerAddress.Size = new System.Drawing.Size(80, 22);
            txtCustomerAddress.TabIndex = 295;
            txtCustomerAddress.TabStop = false;
            // 
            // label7
            // 
            label7.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label7.AutoSize = true;
            label7.BackColor = System.Drawing.Color.Transparent;
            label7.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            label7.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label7.Location = new System.Drawing.Point(910, 158);
            label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(74, 22);
            label7.TabIndex = 296;
            label7.Text = "شهر / استان";
            // 
            // txtCustomerPhone
            // 
            txtCustomerPhone.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtCustomerPhone.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            txtCustomerPhone.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtCustomerPhone.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            txtCustomerPhone.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            txtCustomerPhone.Location = new System.Drawing.Point(611, 62);
            txtCustomerPhone.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            txtCustomerPhone.Name = "txtCustomerPhone";
            txtCustomerPhone.ReadOnly = true;
            txtCustomerPhone.Size = new System.Drawing.Size(291, 22);
            txtCustomerPhone.TabIndex = 290;
            // 
            // txtCustomerEmail
            // 
            txtCustomerEmail.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtCustomerEmail.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            txtCustomerEmail.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtCustomerEmail.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            txtCustomerEmail.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            txtCustomerEmail.Location = new System.Drawing.Point(611, 32);
            txtCustomerEmail.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            txtCustomerEmail.Name = "txtCustomerEmail";
            txtCustomerEmail.ReadOnly = true;
            txtCustomerEmail.Size = new System.Drawing.Size(291, 22);
            txtCustomerEmail.TabIndex = 289;
            // 
            // txtCustomerEconomicCode
            // 
            txtCustomerEconomicCode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtCustomerEconomicCode.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            txtCustomerEconomicCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtCustomerEconomicCode.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            txtCustomerEconomicCode.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            txtCustomerEconomicCode.Location = new System.Drawing.Point(611, 125);
            txtCustomerEconomicCode.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            txtCustomerEconomicCode.Name = "txtCustomerEconomicCode";
            txtCustomerEconomicCode.ReadOnly = true;
            txtCustomerEconomicCode.Size = new System.Drawing.Size(80, 22);
            txtCustomerEconomicCode.TabIndex = 294;
            // 
            // label8
            // 
            label8.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label8.AutoSize = true;
            label8.BackColor = System.Drawing.Color.Transparent;
            label8.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            label8.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label8.Location = new System.Drawing.Point(697, 128);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(86, 22);
            label8.TabIndex = 283;
            label8.Text = "کد اقتصادی :";
            // 
            // txtCustomerPostalCode
            // 
            txtCustomerPostalCode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtCustomerPostalCode.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            txtCustomerPostalCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtCustomerPostalCode.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            txtCustomerPostalCode.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            txtCustomerPostalCode.Location = new System.Drawing.Point(822, 125);
            txtCustomerPostalCode.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            txtCustomerPostalCode.Name = "txtCustomerPostalCode";
            txtCustomerPostalCode.ReadOnly = true;
            txtCustomerPostalCode.Size = new System.Drawing.Size(80, 22);
            txtCustomerPostalCode.TabIndex = 293;
            // 
            // label9
            // 
            label9.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label9.AutoSize = true;
            label9.BackColor = System.Drawing.Color.Transparent;
            label9.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            label9.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label9.Location = new System.Drawing.Point(910, 128);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(89, 22);
            label9.TabIndex = 284;
            label9.Text = "کد پستی :";
            // 
            // txtCustomerNationalCode
            // 
            txtCustomerNationalCode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtCustomerNationalCode.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            txtCustomerNationalCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtCustomerNationalCode.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            txtCustomerNationalCode.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            txtCustomerNationalCode.Location = new System.Drawing.Point(611, 93);
            txtCustomerNationalCode.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            txtCustomerNationalCode.Name = "txtCustomerNationalCode";
            txtCustomerNationalCode.ReadOnly = true;
            txtCustomerNationalCode.Size = new System.Drawing.Size(80, 22);
            txtCustomerNationalCode.TabIndex = 292;
            // 
            // label10
            // 
            label10.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label10.AutoSize = true;
            label10.BackColor = System.Drawing.Color.Transparent;
            label10.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            label10.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label10.Location = new System.Drawing.Point(697, 96);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(58, 22);
            label10.TabIndex = 285;
            label10.Text = "کد ملی :";
            // 
            // txtCustomerCompanyName
            // 
            txtCustomerCompanyName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtCustomerCompanyName.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            txtCustomerCompanyName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtCustomerCompanyName.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            txtCustomerCompanyName.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            txtCustomerCompanyName.Location = new System.Drawing.Point(822, 93);
            txtCustomerCompanyName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            txtCustomerCompanyName.Name = "txtCustomerCompanyName";
            txtCustomerCompanyName.ReadOnly = true;
            txtCustomerCompanyName.Size = new System.Drawing.Size(80, 22);
            txtCustomerCompanyName.TabIndex = 291;
            // 
            // label11
            // 
            label11.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label11.AutoSize = true;
            label11.BackColor = System.Drawing.Color.Transparent;
            label11.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            label11.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label11.Location = new System.Drawing.Point(910, 96);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(61, 22);
            label11.TabIndex = 286;
            label11.Text = "شماره ثبت :";
            // 
            // label12
            // 
            label12.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label12.AutoSize = true;
            label12.BackColor = System.Drawing.Color.Transparent;
            label12.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            label12.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label12.Location = new System.Drawing.Point(910, 65);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(94, 22);
            label12.TabIndex = 287;
            label12.Text = "نوع فاکتور :";
            // 
            // label13
            // 
            label13.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label13.AutoSize = true;
            label13.BackColor = System.Drawing.Color.Transparent;
            label13.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            label13.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label13.Location = new System.Drawing.Point(910, 35);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(79, 22);
            label13.TabIndex = 288;
            label13.Text = "";
            // 
            // cmbInvoiceType
            // 
            cmbInvoiceType.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            cmbInvoiceType.BorderStyle = System.Windows.Forms.BorderStyle.None;
            cmbInvoiceType.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            cmbInvoiceType.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            cmbInvoiceType.Location = new System.Drawing.Point(104, 2);
            cmbInvoiceType.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            cmbInvoiceType.Name = "cmbInvoiceType";
            cmbInvoiceType.ReadOnly = true;
            cmbInvoiceType.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            cmbInvoiceType.Size = new System.Drawing.Size(206, 22);
            cmbInvoiceType.TabIndex = 258;
            cmbInvoiceType.TabStop = false;
            cmbInvoiceType.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btnSearch
            // 
            btnSearch.BackColor = System.Drawing.Color.Transparent;
            btnSearch.BackgroundImage = Properties.Resources.Wizard24x24;
            btnSearch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnSearch.FlatAppearance.BorderSize = 0;
            btnSearch.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnSearch.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnSearch.Font = new System.Drawing.Font("Vazirmatn FD", 9.2F);
            btnSearch.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnSearch.Location = new System.Drawing.Point(4, 0);
            btnSearch.Margin = new System.Windows.Forms.Padding(0);
            btnSearch.Name = "btnSearch";
            btnSearch.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnSearch.Size = new System.Drawing.Size(97, 27);
            btnSearch.TabIndex = 257;
            btnSearch.Text = "پاکسازی";
            btnSearch.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnSearch.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnSearch.UseVisualStyleBackColor = false;
            btnSearch.Click += this.btnSearch_Click;
            // 
            // PurchaseInvoiceForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(1080, 620);
            Controls.Add(cmbInvoiceType);
            Controls.Add(tabControl1);
            Controls.Add(btnSearch);
            Controls.Add(_btnCancel);
            Controls.Add(btnSave);
            Controls.Add(btnPrint);
            Controls.Add(_baseToolbar);
            MinimumFormSize = new System.Drawing.Size(900, 500);
            MinimumSize = new System.Drawing.Size(900, 500);
            Name = "PurchaseInvoiceForm";
            Text = "فاکتور خرید";
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_dataGridView).EndInit();
            contextMenuStrip1.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            panel3.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel1.ResumeLayout(false);
            tabPage2.ResumeLayout(false);
            tabPage2.PerformLayout();
            ResumeLayout(false);
        }

        private BaseToolbar _baseToolbar;
        private System.Windows.Forms.Button _btnCancel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnPrint;
        private CustomTabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Button btnMoveDown;
        private System.Windows.Forms.Button btnMoveUp;
        private DataGridViewTotals _dataGridView;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.Button btnSalesPlans;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TextBox txtProject;
        private System.Windows.Forms.Button btnProject;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox txtWarehouseReceipt;
        private System.Windows.Forms.Button btnWarehouseReceipt;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox txtPurchaseInvoice;
        private System.Windows.Forms.Button btnPurchaseInvoice;
        private System.Windows.Forms.Button btnCustomer;
        private System.Windows.Forms.Button btnLockDate;
        private System.Windows.Forms.Button btnCustomerCreateGroup;
        private System.Windows.Forms.MaskedTextBox mtxtDate;
        private System.Windows.Forms.TextBox txtCustomerID;
        private System.Windows.Forms.TextBox txtCustomerName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.TextBox txtCustomerMobile;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TextBox txtCustomerAddress;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtCustomerPhone;
        private System.Windows.Forms.TextBox txtCustomerEmail;
        private System.Windows.Forms.TextBox txtCustomerEconomicCode;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtCustomerPostalCode;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtCustomerNationalCode;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtCustomerCompanyName;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox cmbInvoiceType;
        private System.Windows.Forms.Button btnSearch;
    }
}
