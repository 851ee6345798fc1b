namespace Belvivex.App.Forms.stk
{
    public partial class FrmInventoryShift : Belvivex.App.Forms.Common.BaseForm
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            toolbar = new Belvivex.App.Controls.BaseToolbar();
            btnDisplay3 = new System.Windows.Forms.Button();
            btnClose = new System.Windows.Forms.Button();
            btnDisplay2 = new System.Windows.Forms.Button();
            tabControl1 = new Belvivex.App.Controls.CustomTabControl();
            tabPage1 = new System.Windows.Forms.TabPage();
            btnUp = new System.Windows.Forms.Button();
            btnDown = new System.Windows.Forms.Button();
            tableLayout = new System.Windows.Forms.TableLayoutPanel();
            panel9 = new System.Windows.Forms.Panel();
            tbxLocation3 = new System.Windows.Forms.TextBox();
            btnLocation3 = new System.Windows.Forms.Button();
            panel8 = new System.Windows.Forms.Panel();
            tbxLocation2 = new System.Windows.Forms.TextBox();
            btnLocation2 = new System.Windows.Forms.Button();
            panel7 = new System.Windows.Forms.Panel();
            tbxLocation1 = new System.Windows.Forms.TextBox();
            btnLocation1 = new System.Windows.Forms.Button();
            tbxName = new System.Windows.Forms.TextBox();
            btnOwner = new System.Windows.Forms.Button();
            btnAddOwner = new System.Windows.Forms.Button();
            grid = new Belvivex.App.Controls.DataGridViewTotals();
            cmnuPrintList = new System.Windows.Forms.ContextMenuStrip(components);
            printListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            btnDate2 = new System.Windows.Forms.Button();
            tbxBarCode = new System.Windows.Forms.TextBox();
            mtbxId = new System.Windows.Forms.MaskedTextBox();
            btnBarCode = new System.Windows.Forms.Button();
            label4 = new System.Windows.Forms.Label();
            tbxNotes = new System.Windows.Forms.TextBox();
            tbxDate2 = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            tabPage2 = new System.Windows.Forms.TabPage();
            tbxShiftUserSa = new System.Windows.Forms.TextBox();
            label13 = new System.Windows.Forms.Label();
            tbxCashTotalAmount = new System.Windows.Forms.TextBox();
            tbxCashTotalCount = new System.Windows.Forms.TextBox();
            tbxShiftTotalUserSa = new System.Windows.Forms.TextBox();
            label9 = new System.Windows.Forms.Label();
            tbxShiftAdjustAmount = new System.Windows.Forms.TextBox();
            label10 = new System.Windows.Forms.Label();
            tbxShiftImportBatchNumber = new System.Windows.Forms.TextBox();
            label11 = new System.Windows.Forms.Label();
            tbxShiftImportDocNumber = new System.Windows.Forms.TextBox();
            label12 = new System.Windows.Forms.Label();
            label14 = new System.Windows.Forms.Label();
            label15 = new System.Windows.Forms.Label();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            tableLayout.SuspendLayout();
            panel9.SuspendLayout();
            panel8.SuspendLayout();
            panel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)grid).BeginInit();
            cmnuPrintList.SuspendLayout();
            tabPage2.SuspendLayout();
            SuspendLayout();
            // 
            // toolbar
            // 
            toolbar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            toolbar.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            toolbar.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            toolbar.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            toolbar.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            toolbar.Location = new System.Drawing.Point(4, 0);
            toolbar.Margin = new System.Windows.Forms.Padding(0);
            toolbar.MinimumSize = new System.Drawing.Size(500, 24);
            toolbar.Name = ela.jfo.YO();
            toolbar.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            toolbar.Size = new System.Drawing.Size(1079, 24);
            toolbar.TabIndex = 0;
            // 
            // btnDisplay3
            // 
            btnDisplay3.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnDisplay3.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            btnDisplay3.FlatAppearance.BorderSize = 0;
            btnDisplay3.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnDisplay3.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnDisplay3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnDisplay3.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnDisplay3.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnDisplay3.Location = new System.Drawing.Point(755, 574);
            btnDisplay3.Margin = new System.Windows.Forms.Padding(4);
            btnDisplay3.Name = ela.jfo.aIp();
            btnDisplay3.Size = new System.Drawing.Size(100, 27);
            btnDisplay3.TabIndex = 231;
            btnDisplay3.Text = ela.jfo.aIQ();
            btnDisplay3.UseVisualStyleBackColor = false;
            btnDisplay3.Click += new System.EventHandler(btnDisplay3_Click);
            // 
            // btnClose
            // 
            btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnClose.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnClose.FlatAppearance.BorderSize = 0;
            btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnClose.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnClose.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnClose.Location = new System.Drawing.Point(969, 574);
            btnClose.Margin = new System.Windows.Forms.Padding(4);
            btnClose.Name = ela.jfo.lz();
            btnClose.Size = new System.Drawing.Size(100, 27);
            btnClose.TabIndex = 233;
            btnClose.Text = ela.jfo.Rs();
            btnClose.UseVisualStyleBackColor = false;
            btnClose.Click += new System.EventHandler(btnClose_Click);
            // 
            // btnDisplay2
            // 
            btnDisplay2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnDisplay2.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            btnDisplay2.FlatAppearance.BorderSize = 0;
            btnDisplay2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnDisplay2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnDisplay2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnDisplay2.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnDisplay2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnDisplay2.Location = new System.Drawing.Point(862, 574);
            btnDisplay2.Margin = new System.Windows.Forms.Padding(4);
            btnDisplay2.Name = ela.jfo.aIq();
            btnDisplay2.Size = new System.Drawing.Size(100, 27);
            btnDisplay2.TabIndex = 232;
            btnDisplay2.Text = ela.jfo.aIR();
            btnDisplay2.UseVisualStyleBackColor = false;
            btnDisplay2.Click += new System.EventHandler(btnDisplay2_Click);
            // 
            // tabControl1
            // 
            tabControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage2);
            tabControl1.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            tabControl1.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            tabControl1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            tabControl1.ItemSize = new System.Drawing.Size(80, 32);
            tabControl1.Location = new System.Drawing.Point(4, 33);
            tabControl1.MaxTabWidth = 160;
            tabControl1.Name = ela.jfo.vY();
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
            tabPage1.Controls.Add(btnUp);
            tabPage1.Controls.Add(btnDown);
            tabPage1.Controls.Add(tableLayout);
            tabPage1.Controls.Add(tbxName);
            tabPage1.Controls.Add(btnOwner);
            tabPage1.Controls.Add(btnAddOwner);
            tabPage1.Controls.Add(grid);
            tabPage1.Controls.Add(btnDate2);
            tabPage1.Controls.Add(tbxBarCode);
            tabPage1.Controls.Add(mtbxId);
            tabPage1.Controls.Add(btnBarCode);
            tabPage1.Controls.Add(label4);
            tabPage1.Controls.Add(tbxNotes);
            tabPage1.Controls.Add(tbxDate2);
            tabPage1.Controls.Add(label1);
            tabPage1.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            tabPage1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            tabPage1.Location = new System.Drawing.Point(0, 32);
            tabPage1.Name = ela.jfo.aIr();
            tabPage1.Padding = new System.Windows.Forms.Padding(3);
            tabPage1.Size = new System.Drawing.Size(1076, 505);
            tabPage1.TabIndex = 0;
            tabPage1.Text = ela.jfo.aIS();
            // 
            // btnUp
            // 
            btnUp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnUp.BackColor = System.Drawing.Color.Transparent;
            btnUp.BackgroundImage = Belvivex.App.Properties.Resources.Down24x24;
            btnUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnUp.FlatAppearance.BorderSize = 0;
            btnUp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnUp.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnUp.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnUp.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnUp.Location = new System.Drawing.Point(1045, 97);
            btnUp.Margin = new System.Windows.Forms.Padding(0);
            btnUp.Name = ela.jfo.aIs();
            btnUp.Size = new System.Drawing.Size(26, 27);
            btnUp.TabIndex = 309;
            btnUp.UseVisualStyleBackColor = false;
            btnUp.Click += new System.EventHandler(btnUp_Click);
            // 
            // btnDown
            // 
            btnDown.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnDown.BackColor = System.Drawing.Color.Transparent;
            btnDown.BackgroundImage = Belvivex.App.Properties.Resources.Up24x24;
            btnDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnDown.FlatAppearance.BorderSize = 0;
            btnDown.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnDown.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnDown.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnDown.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnDown.Location = new System.Drawing.Point(1013, 97);
            btnDown.Name = ela.jfo.aIT();
            btnDown.Size = new System.Drawing.Size(26, 27);
            btnDown.TabIndex = 308;
            btnDown.UseVisualStyleBackColor = false;
            btnDown.Click += new System.EventHandler(btnDown_Click);
            // 
            // tableLayout
            // 
            tableLayout.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tableLayout.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            tableLayout.ColumnCount = 3;
            tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.3333321F));
            tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.3333321F));
            tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.3333321F));
            tableLayout.Controls.Add(panel9, 0, 0);
            tableLayout.Controls.Add(panel8, 1, 0);
            tableLayout.Controls.Add(panel7, 2, 0);
            tableLayout.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            tableLayout.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            tableLayout.Location = new System.Drawing.Point(3, 94);
            tableLayout.Name = ela.jfo.re();
            tableLayout.RowCount = 1;
            tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayout.Size = new System.Drawing.Size(1007, 32);
            tableLayout.TabIndex = 278;
            // 
            // panel9
            // 
            panel9.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            panel9.Controls.Add(tbxLocation3);
            panel9.Controls.Add(btnLocation3);
            panel9.Dock = System.Windows.Forms.DockStyle.Fill;
            panel9.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            panel9.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            panel9.Location = new System.Drawing.Point(675, 3);
            panel9.Name = ela.jfo.aIt();
            panel9.Size = new System.Drawing.Size(329, 26);
            panel9.TabIndex = 273;
            // 
            // tbxLocation3
            // 
            tbxLocation3.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            tbxLocation3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxLocation3.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            tbxLocation3.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            tbxLocation3.Location = new System.Drawing.Point(3, 2);
            tbxLocation3.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            tbxLocation3.Name = ela.jfo.aIU();
            tbxLocation3.Size = new System.Drawing.Size(218, 22);
            tbxLocation3.TabIndex = 270;
            // 
            // btnLocation3
            // 
            btnLocation3.BackColor = System.Drawing.Color.Transparent;
            btnLocation3.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btnLocation3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnLocation3.FlatAppearance.BorderSize = 0;
            btnLocation3.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnLocation3.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnLocation3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnLocation3.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnLocation3.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnLocation3.Location = new System.Drawing.Point(225, 1);
            btnLocation3.Margin = new System.Windows.Forms.Padding(0);
            btnLocation3.Name = ela.jfo.aIu();
            btnLocation3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnLocation3.Size = new System.Drawing.Size(99, 27);
            btnLocation3.TabIndex = 269;
            btnLocation3.TabStop = false;
            btnLocation3.Text = ela.jfo.aIV();
            btnLocation3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnLocation3.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnLocation3.UseVisualStyleBackColor = false;
            btnLocation3.Click += new System.EventHandler(btnLocation3_Click);
            // 
            // panel8
            // 
            panel8.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            panel8.Controls.Add(tbxLocation2);
            panel8.Controls.Add(btnLocation2);
            panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            panel8.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            panel8.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            panel8.Location = new System.Drawing.Point(340, 3);
            panel8.Name = ela.jfo.aIv();
            panel8.Size = new System.Drawing.Size(329, 26);
            panel8.TabIndex = 274;
            // 
            // tbxLocation2
            // 
            tbxLocation2.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            tbxLocation2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxLocation2.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            tbxLocation2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            tbxLocation2.Location = new System.Drawing.Point(3, 2);
            tbxLocation2.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            tbxLocation2.Name = ela.jfo.aIW();
            tbxLocation2.Size = new System.Drawing.Size(218, 22);
            tbxLocation2.TabIndex = 272;
            // 
            // btnLocation2
            // 
            btnLocation2.BackColor = System.Drawing.Color.Transparent;
            btnLocation2.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btnLocation2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnLocation2.FlatAppearance.BorderSize = 0;
            btnLocation2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnLocation2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnLocation2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnLocation2.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnLocation2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnLocation2.Location = new System.Drawing.Point(225, 1);
            btnLocation2.Margin = new System.Windows.Forms.Padding(0);
            btnLocation2.Name = ela.jfo.aIw();
            btnLocation2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnLocation2.Size = new System.Drawing.Size(99, 27);
            btnLocation2.TabIndex = 271;
            btnLocation2.TabStop = false;
            btnLocation2.Text = ela.jfo.aIX();
            btnLocation2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnLocation2.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnLocation2.UseVisualStyleBackColor = false;
            btnLocation2.Click += new System.EventHandler(btnLocation2_Click);
            // 
            // panel7
            // 
            panel7.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            panel7.Controls.Add(tbxLocation1);
            panel7.Controls.Add(btnLocation1);
            panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            panel7.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            panel7.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            panel7.Location = new System.Drawing.Point(3, 3);
            panel7.Name = ela.jfo.aIx();
            panel7.Size = new System.Drawing.Size(331, 26);
            panel7.TabIndex = 275;
            // 
            // tbxLocation1
            // 
            tbxLocation1.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            tbxLocation1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxLocation1.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            tbxLocation1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            tbxLocation1.Location = new System.Drawing.Point(3, 2);
            tbxLocation1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            tbxLocation1.Name = ela.jfo.aIY();
            tbxLocation1.Size = new System.Drawing.Size(218, 22);
            tbxLocation1.TabIndex = 272;
            // 
            // btnLocation1
            // 
            btnLocation1.BackColor = System.Drawing.Color.Transparent;
            btnLocation1.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btnLocation1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnLocation1.FlatAppearance.BorderSize = 0;
            btnLocation1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnLocation1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnLocation1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnLocation1.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnLocation1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnLocation1.Location = new System.Drawing.Point(224, 1);
            btnLocation1.Margin = new System.Windows.Forms.Padding(0);
            btnLocation1.Name = ela.jfo.aIy();
            btnLocation1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnLocation1.Size = new System.Drawing.Size(99, 27);
            btnLocation1.TabIndex = 271;
            btnLocation1.TabStop = false;
            btnLocation1.Text = ela.jfo.aIZ();
            btnLocation1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnLocation1.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnLocation1.UseVisualStyleBackColor = false;
            btnLocation1.Click += new System.EventHandler(btnLocation1_Click);
            // 
            // tbxName
            // 
            tbxName.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            tbxName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxName.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            tbxName.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            tbxName.Location = new System.Drawing.Point(7, 6);
            tbxName.Name = ela.jfo.aJF();
            tbxName.ReadOnly = true;
            tbxName.RightToLeft = System.Windows.Forms.RightToLeft.No;
            tbxName.Size = new System.Drawing.Size(228, 22);
            tbxName.TabIndex = 262;
            tbxName.TabStop = false;
            tbxName.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnOwner
            // 
            btnOwner.BackColor = System.Drawing.Color.Transparent;
            btnOwner.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btnOwner.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnOwner.FlatAppearance.BorderSize = 0;
            btnOwner.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnOwner.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnOwner.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnOwner.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnOwner.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnOwner.Location = new System.Drawing.Point(238, 5);
            btnOwner.Margin = new System.Windows.Forms.Padding(0);
            btnOwner.Name = ela.jfo.aJf();
            btnOwner.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnOwner.Size = new System.Drawing.Size(132, 27);
            btnOwner.TabIndex = 261;
            btnOwner.Text = ela.jfo.aJG();
            btnOwner.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnOwner.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnOwner.UseVisualStyleBackColor = false;
            btnOwner.Click += new System.EventHandler(btnOwner_Click);
            // 
            // btnAddOwner
            // 
            btnAddOwner.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnAddOwner.BackColor = System.Drawing.Color.Transparent;
            btnAddOwner.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btnAddOwner.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnAddOwner.FlatAppearance.BorderColor = System.Drawing.Color.Maroon;
            btnAddOwner.FlatAppearance.BorderSize = 0;
            btnAddOwner.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnAddOwner.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnAddOwner.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnAddOwner.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnAddOwner.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnAddOwner.Location = new System.Drawing.Point(638, 35);
            btnAddOwner.Margin = new System.Windows.Forms.Padding(0);
            btnAddOwner.Name = ela.jfo.aIz();
            btnAddOwner.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnAddOwner.Size = new System.Drawing.Size(170, 27);
            btnAddOwner.TabIndex = 260;
            btnAddOwner.Text = ela.jfo.aiA();
            btnAddOwner.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnAddOwner.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnAddOwner.UseVisualStyleBackColor = false;
            btnAddOwner.Click += new System.EventHandler(btnAddOwner_Click);
            // 
            // grid
            // 
            grid.AllowDrop = true;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToOrderColumns = true;
            grid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            grid.BackgroundColor = System.Drawing.Color.FromArgb(168, 203, 216);
            grid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle1.Font = new System.Drawing.Font(ela.jfo.aq(), 8.28F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            grid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            grid.ColumnHeadersHeight = 32;
            grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            grid.ContextMenuStrip = cmnuPrintList;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(115, 206, 225);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            grid.DefaultCellStyle = dataGridViewCellStyle2;
            grid.EnableHeadersVisualStyles = false;
            grid.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            grid.Location = new System.Drawing.Point(5, 127);
            grid.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            grid.Name = ela.jfo.aia();
            grid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle3.Font = new System.Drawing.Font(ela.jfo.aq(), 9.5F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            grid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            grid.RowHeadersWidth = 15;
            grid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            grid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            grid.Size = new System.Drawing.Size(1068, 375);
            grid.TabIndex = 255;
            grid.TotalRowBackColor = System.Drawing.Color.FromArgb(106, 168, 177);
            grid.TotalRowFont = new System.Drawing.Font(ela.jfo.aq(), 9.5F);
            grid.TotalRowForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            grid.TotalRowHeight = 25;
            grid.MouseDown += new System.Windows.Forms.MouseEventHandler(grid_MouseDown);
            // 
            // cmnuPrintList
            // 
            cmnuPrintList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { printListToolStripMenuItem });
            cmnuPrintList.Name = ela.jfo.aaA();
            cmnuPrintList.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            cmnuPrintList.Size = new System.Drawing.Size(129, 26);
            // 
            // printListToolStripMenuItem
            // 
            printListToolStripMenuItem.Name = ela.jfo.aiB();
            printListToolStripMenuItem.Size = new System.Drawing.Size(128, 22);
            printListToolStripMenuItem.Text = ela.jfo.aib();
            printListToolStripMenuItem.Click += new System.EventHandler(printListToolStripMenuItem_Click);
            // 
            // btnDate2
            // 
            btnDate2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnDate2.BackColor = System.Drawing.Color.Transparent;
            btnDate2.BackgroundImage = Belvivex.App.Properties.Resources.Calendar24x24;
            btnDate2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnDate2.FlatAppearance.BorderSize = 0;
            btnDate2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnDate2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnDate2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnDate2.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnDate2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnDate2.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            btnDate2.Location = new System.Drawing.Point(937, 37);
            btnDate2.Margin = new System.Windows.Forms.Padding(0);
            btnDate2.Name = ela.jfo.aiC();
            btnDate2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnDate2.Size = new System.Drawing.Size(126, 27);
            btnDate2.TabIndex = 254;
            btnDate2.Text = ela.jfo.aic();
            btnDate2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnDate2.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnDate2.UseVisualStyleBackColor = false;
            btnDate2.Click += new System.EventHandler(btnDate2_Click);
            // 
            // tbxBarCode
            // 
            tbxBarCode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            tbxBarCode.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            tbxBarCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxBarCode.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            tbxBarCode.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            tbxBarCode.Location = new System.Drawing.Point(448, 6);
            tbxBarCode.Name = ela.jfo.aJg();
            tbxBarCode.ReadOnly = true;
            tbxBarCode.RightToLeft = System.Windows.Forms.RightToLeft.No;
            tbxBarCode.Size = new System.Drawing.Size(228, 22);
            tbxBarCode.TabIndex = 258;
            tbxBarCode.TabStop = false;
            tbxBarCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // mtbxId
            // 
            mtbxId.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            mtbxId.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            mtbxId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            mtbxId.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            mtbxId.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            mtbxId.Location = new System.Drawing.Point(855, 37);
            mtbxId.Mask = ela.jfo.ll();
            mtbxId.Name = ela.jfo.aiD();
            mtbxId.RightToLeft = System.Windows.Forms.RightToLeft.No;
            mtbxId.Size = new System.Drawing.Size(78, 22);
            mtbxId.TabIndex = 253;
            mtbxId.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            mtbxId.TextMaskFormat = System.Windows.Forms.MaskFormat.IncludePromptAndLiterals;
            // 
            // btnBarCode
            // 
            btnBarCode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnBarCode.BackColor = System.Drawing.Color.Transparent;
            btnBarCode.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btnBarCode.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnBarCode.FlatAppearance.BorderSize = 0;
            btnBarCode.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnBarCode.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnBarCode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnBarCode.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnBarCode.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnBarCode.Location = new System.Drawing.Point(679, 5);
            btnBarCode.Margin = new System.Windows.Forms.Padding(0);
            btnBarCode.Name = ela.jfo.aJH();
            btnBarCode.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnBarCode.Size = new System.Drawing.Size(129, 27);
            btnBarCode.TabIndex = 257;
            btnBarCode.Text = ela.jfo.aJh();
            btnBarCode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnBarCode.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnBarCode.UseVisualStyleBackColor = false;
            btnBarCode.Click += new System.EventHandler(btnBarCode_Click);
            // 
            // label4
            // 
            label4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label4.AutoSize = true;
            label4.BackColor = System.Drawing.Color.Transparent;
            label4.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            label4.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label4.Location = new System.Drawing.Point(972, 72);
            label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label4.Name = ela.jfo.adZ();
            label4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            label4.Size = new System.Drawing.Size(59, 22);
            label4.TabIndex = 242;
            label4.Text = ela.jfo.vk();
            // 
            // tbxNotes
            // 
            tbxNotes.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tbxNotes.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            tbxNotes.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxNotes.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            tbxNotes.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            tbxNotes.Location = new System.Drawing.Point(6, 69);
            tbxNotes.Margin = new System.Windows.Forms.Padding(0);
            tbxNotes.Name = ela.jfo.aar();
            tbxNotes.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            tbxNotes.Size = new System.Drawing.Size(956, 22);
            tbxNotes.TabIndex = 240;
            // 
            // tbxDate2
            // 
            tbxDate2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            tbxDate2.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            tbxDate2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxDate2.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            tbxDate2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            tbxDate2.Location = new System.Drawing.Point(855, 6);
            tbxDate2.Margin = new System.Windows.Forms.Padding(4);
            tbxDate2.Name = ela.jfo.aid();
            tbxDate2.Size = new System.Drawing.Size(107, 22);
            tbxDate2.TabIndex = 241;
            tbxDate2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label1
            // 
            label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label1.AutoSize = true;
            label1.BackColor = System.Drawing.Color.Transparent;
            label1.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            label1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label1.Location = new System.Drawing.Point(972, 9);
            label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label1.Name = ela.jfo.rq();
            label1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            label1.Size = new System.Drawing.Size(72, 22);
            label1.TabIndex = 244;
            label1.Text = ela.jfo.yS();
            // 
            // tabPage2
            // 
            tabPage2.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            tabPage2.Controls.Add(tbxShiftUserSa);
            tabPage2.Controls.Add(label13);
            tabPage2.Controls.Add(tbxCashTotalAmount);
            tabPage2.Controls.Add(tbxCashTotalCount);
            tabPage2.Controls.Add(tbxShiftTotalUserSa);
            tabPage2.Controls.Add(label9);
            tabPage2.Controls.Add(tbxShiftAdjustAmount);
            tabPage2.Controls.Add(label10);
            tabPage2.Controls.Add(tbxShiftImportBatchNumber);
            tabPage2.Controls.Add(label11);
            tabPage2.Controls.Add(tbxShiftImportDocNumber);
            tabPage2.Controls.Add(label12);
            tabPage2.Controls.Add(label14);
            tabPage2.Controls.Add(label15);
            tabPage2.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            tabPage2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            tabPage2.Location = new System.Drawing.Point(0, 32);
            tabPage2.Name = ela.jfo.aiE();
            tabPage2.Padding = new System.Windows.Forms.Padding(3);
            tabPage2.Size = new System.Drawing.Size(1076, 505);
            tabPage2.TabIndex = 1;
            tabPage2.Text = ela.jfo.aie();
            // 
            // tbxShiftUserSa
            // 
            tbxShiftUserSa.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            tbxShiftUserSa.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            tbxShiftUserSa.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxShiftUserSa.Enabled = false;
            tbxShiftUserSa.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            tbxShiftUserSa.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            tbxShiftUserSa.Location = new System.Drawing.Point(822, 155);
            tbxShiftUserSa.Margin = new System.Windows.Forms.Padding(4);
            tbxShiftUserSa.Name = ela.jfo.aiF();
            tbxShiftUserSa.ReadOnly = true;
            tbxShiftUserSa.Size = new System.Drawing.Size(80, 22);
            tbxShiftUserSa.TabIndex = 295;
            tbxShiftUserSa.TabStop = false;
            // 
            // label13
            // 
            label13.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label13.AutoSize = true;
            label13.BackColor = System.Drawing.Color.Transparent;
            label13.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            label13.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label13.Location = new System.Drawing.Point(910, 158);
            label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label13.Name = ela.jfo.aif();
            label13.Size = new System.Drawing.Size(74, 22);
            label13.TabIndex = 296;
            label13.Text = ela.jfo.aiG();
            // 
            // tbxCashTotalAmount
            // 
            tbxCashTotalAmount.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            tbxCashTotalAmount.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            tbxCashTotalAmount.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxCashTotalAmount.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            tbxCashTotalAmount.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            tbxCashTotalAmount.Location = new System.Drawing.Point(611, 62);
            tbxCashTotalAmount.Name = ela.jfo.ahR();
            tbxCashTotalAmount.ReadOnly = true;
            tbxCashTotalAmount.Size = new System.Drawing.Size(291, 22);
            tbxCashTotalAmount.TabIndex = 290;
            // 
            // tbxCashTotalCount
            // 
            tbxCashTotalCount.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            tbxCashTotalCount.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            tbxCashTotalCount.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxCashTotalCount.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            tbxCashTotalCount.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            tbxCashTotalCount.Location = new System.Drawing.Point(611, 32);
            tbxCashTotalCount.Name = ela.jfo.ahq();
            tbxCashTotalCount.ReadOnly = true;
            tbxCashTotalCount.Size = new System.Drawing.Size(291, 22);
            tbxCashTotalCount.TabIndex = 289;
            // 
            // tbxShiftTotalUserSa
            // 
            tbxShiftTotalUserSa.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            tbxShiftTotalUserSa.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            tbxShiftTotalUserSa.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxShiftTotalUserSa.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            tbxShiftTotalUserSa.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            tbxShiftTotalUserSa.Location = new System.Drawing.Point(611, 125);
            tbxShiftTotalUserSa.Name = ela.jfo.ahk();
            tbxShiftTotalUserSa.ReadOnly = true;
            tbxShiftTotalUserSa.Size = new System.Drawing.Size(80, 22);
            tbxShiftTotalUserSa.TabIndex = 294;
            // 
            // label9
            // 
            label9.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label9.AutoSize = true;
            label9.BackColor = System.Drawing.Color.Transparent;
            label9.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            label9.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label9.Location = new System.Drawing.Point(697, 128);
            label9.Name = ela.jfo.ahj();
            label9.Size = new System.Drawing.Size(86, 22);
            label9.TabIndex = 283;
            label9.Text = ela.jfo.ahK();
            // 
            // tbxShiftAdjustAmount
            // 
            tbxShiftAdjustAmount.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            tbxShiftAdjustAmount.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            tbxShiftAdjustAmount.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxShiftAdjustAmount.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            tbxShiftAdjustAmount.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            tbxShiftAdjustAmount.Location = new System.Drawing.Point(822, 125);
            tbxShiftAdjustAmount.Name = ela.jfo.ahJ();
            tbxShiftAdjustAmount.ReadOnly = true;
            tbxShiftAdjustAmount.Size = new System.Drawing.Size(80, 22);
            tbxShiftAdjustAmount.TabIndex = 293;
            // 
            // label10
            // 
            label10.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label10.AutoSize = true;
            label10.BackColor = System.Drawing.Color.Transparent;
            label10.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            label10.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label10.Location = new System.Drawing.Point(910, 128);
            label10.Name = ela.jfo.ahp();
            label10.Size = new System.Drawing.Size(89, 22);
            label10.TabIndex = 284;
            label10.Text = ela.jfo.ahQ();
            // 
            // tbxShiftImportBatchNumber
            // 
            tbxShiftImportBatchNumber.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            tbxShiftImportBatchNumber.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            tbxShiftImportBatchNumber.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxShiftImportBatchNumber.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            tbxShiftImportBatchNumber.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            tbxShiftImportBatchNumber.Location = new System.Drawing.Point(611, 93);
            tbxShiftImportBatchNumber.Name = ela.jfo.ahi();
            tbxShiftImportBatchNumber.ReadOnly = true;
            tbxShiftImportBatchNumber.Size = new System.Drawing.Size(80, 22);
            tbxShiftImportBatchNumber.TabIndex = 292;
            // 
            // label11
            // 
            label11.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label11.AutoSize = true;
            label11.BackColor = System.Drawing.Color.Transparent;
            label11.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            label11.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label11.Location = new System.Drawing.Point(697, 96);
            label11.Name = ela.jfo.ahh();
            label11.Size = new System.Drawing.Size(58, 22);
            label11.TabIndex = 285;
            label11.Text = ela.jfo.ahI();
            // 
            // tbxShiftImportDocNumber
            // 
            tbxShiftImportDocNumber.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            tbxShiftImportDocNumber.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            tbxShiftImportDocNumber.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxShiftImportDocNumber.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            tbxShiftImportDocNumber.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            tbxShiftImportDocNumber.Location = new System.Drawing.Point(822, 93);
            tbxShiftImportDocNumber.Name = ela.jfo.ahH();
            tbxShiftImportDocNumber.ReadOnly = true;
            tbxShiftImportDocNumber.Size = new System.Drawing.Size(80, 22);
            tbxShiftImportDocNumber.TabIndex = 291;
            // 
            // label12
            // 
            label12.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label12.AutoSize = true;
            label12.BackColor = System.Drawing.Color.Transparent;
            label12.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            label12.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label12.Location = new System.Drawing.Point(910, 96);
            label12.Name = ela.jfo.aho();
            label12.Size = new System.Drawing.Size(61, 22);
            label12.TabIndex = 286;
            label12.Text = ela.jfo.ahP();
            // 
            // label14
            // 
            label14.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label14.AutoSize = true;
            label14.BackColor = System.Drawing.Color.Transparent;
            label14.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            label14.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label14.Location = new System.Drawing.Point(910, 65);
            label14.Name = ela.jfo.ahn();
            label14.Size = new System.Drawing.Size(94, 22);
            label14.TabIndex = 287;
            label14.Text = ela.jfo.ahO();
            // 
            // label15
            // 
            label15.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label15.AutoSize = true;
            label15.BackColor = System.Drawing.Color.Transparent;
            label15.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            label15.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label15.Location = new System.Drawing.Point(910, 35);
            label15.Name = ela.jfo.ahm();
            label15.Size = new System.Drawing.Size(79, 22);
            label15.TabIndex = 288;
            label15.Text = ela.jfo.aig();
            // 
            // FrmInventoryShift
            // 
            AcceptButton = btnDisplay3;
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(1084, 611);
            Controls.Add(tabControl1);
            Controls.Add(btnDisplay3);
            Controls.Add(btnClose);
            Controls.Add(btnDisplay2);
            Controls.Add(toolbar);
            MinimumFormSize = new System.Drawing.Size(1100, 650);
            MinimumSize = new System.Drawing.Size(1100, 650);
            Name = ela.jfo.aJI();
            Text = ela.jfo.aJi();
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tabPage1.PerformLayout();
            tableLayout.ResumeLayout(false);
            panel9.ResumeLayout(false);
            panel8.ResumeLayout(false);
            panel7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)grid).EndInit();
            cmnuPrintList.ResumeLayout(false);
            tabPage2.ResumeLayout(false);
            tabPage2.PerformLayout();
            ResumeLayout(false);
        }
    }
}
