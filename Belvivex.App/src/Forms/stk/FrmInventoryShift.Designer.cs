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
            Toolbar = new Belvivex.App.Controls.BaseToolbar();
            btn_save = new System.Windows.Forms.Button();
            btn_cancel = new System.Windows.Forms.Button();
            btn_Apply = new System.Windows.Forms.Button();
            tbc_ShiftInfo = new Belvivex.App.Controls.CustomTabControl();
            tbp_Basic = new System.Windows.Forms.TabPage();
            btn_showAddPersonForm = new System.Windows.Forms.Button();
            btn_settings = new System.Windows.Forms.Button();
            custmFldsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            panel_cf1 = new System.Windows.Forms.Panel();
            txtcf1 = new System.Windows.Forms.TextBox();
            btn_editCfTitle1 = new System.Windows.Forms.Button();
            panel_cf2 = new System.Windows.Forms.Panel();
            txtcf2 = new System.Windows.Forms.TextBox();
            btn_editCfTitle2 = new System.Windows.Forms.Button();
            panel_cf3 = new System.Windows.Forms.Panel();
            txtcf3 = new System.Windows.Forms.TextBox();
            btn_editCfTitle3 = new System.Windows.Forms.Button();
            txt_destinationwarehouse = new System.Windows.Forms.TextBox();
            btn_destinationwarehouse = new System.Windows.Forms.Button();
            button1 = new System.Windows.Forms.Button();
            dgv_Details = new Belvivex.App.Controls.DataGridViewTotals();
            cms_delDetails = new System.Windows.Forms.ContextMenuStrip(components);
            DelDetails = new System.Windows.Forms.ToolStripMenuItem();
            btn_editShiftDate = new System.Windows.Forms.Button();
            txt_sourcewarehouse = new System.Windows.Forms.TextBox();
            mtb_shiftDate = new System.Windows.Forms.MaskedTextBox();
            btn_sourcewarehouse = new System.Windows.Forms.Button();
            label3 = new System.Windows.Forms.Label();
            textBox1 = new System.Windows.Forms.TextBox();
            txt_shiftnum = new System.Windows.Forms.TextBox();
            lbl_shiftnumber = new System.Windows.Forms.Label();
            tbp_customFields = new System.Windows.Forms.TabPage();
            txt_orderinvoiceId = new System.Windows.Forms.TextBox();
            lbl_shifttype = new System.Windows.Forms.Label();
            textBox2 = new System.Windows.Forms.TextBox();
            textBox4 = new System.Windows.Forms.TextBox();
            textBox3 = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            textBox6 = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            txt_perName = new System.Windows.Forms.TextBox();
            label4 = new System.Windows.Forms.Label();
            textBox5 = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
            tbc_ShiftInfo.SuspendLayout();
            tbp_Basic.SuspendLayout();
            custmFldsTableLayoutPanel.SuspendLayout();
            panel_cf1.SuspendLayout();
            panel_cf2.SuspendLayout();
            panel_cf3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgv_Details).BeginInit();
            cms_delDetails.SuspendLayout();
            tbp_customFields.SuspendLayout();
            SuspendLayout();
            // 
            // Toolbar
            // 
            Toolbar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            Toolbar.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            Toolbar.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            Toolbar.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            Toolbar.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            Toolbar.Location = new System.Drawing.Point(4, 0);
            Toolbar.Margin = new System.Windows.Forms.Padding(0);
            Toolbar.MinimumSize = new System.Drawing.Size(500, 24);
            Toolbar.Name = ela.jfo.YO();
            Toolbar.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            Toolbar.Size = new System.Drawing.Size(1079, 24);
            Toolbar.TabIndex = 0;
            // 
            // btn_save
            // 
            btn_save.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btn_save.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            btn_save.FlatAppearance.BorderSize = 0;
            btn_save.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btn_save.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btn_save.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btn_save.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btn_save.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btn_save.Location = new System.Drawing.Point(755, 574);
            btn_save.Margin = new System.Windows.Forms.Padding(4);
            btn_save.Name = ela.jfo.aIp();
            btn_save.Size = new System.Drawing.Size(100, 27);
            btn_save.TabIndex = 231;
            btn_save.Text = ela.jfo.aIQ();
            btn_save.UseVisualStyleBackColor = false;
            btn_save.Click += new System.EventHandler(btn_save_Click);
            // 
            // btn_cancel
            // 
            btn_cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btn_cancel.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btn_cancel.FlatAppearance.BorderSize = 0;
            btn_cancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btn_cancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btn_cancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btn_cancel.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btn_cancel.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btn_cancel.Location = new System.Drawing.Point(969, 574);
            btn_cancel.Margin = new System.Windows.Forms.Padding(4);
            btn_cancel.Name = ela.jfo.lz();
            btn_cancel.Size = new System.Drawing.Size(100, 27);
            btn_cancel.TabIndex = 233;
            btn_cancel.Text = ela.jfo.Rs();
            btn_cancel.UseVisualStyleBackColor = false;
            btn_cancel.Click += new System.EventHandler(btn_cancel_Click);
            // 
            // btn_Apply
            // 
            btn_Apply.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btn_Apply.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            btn_Apply.FlatAppearance.BorderSize = 0;
            btn_Apply.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btn_Apply.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btn_Apply.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btn_Apply.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btn_Apply.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btn_Apply.Location = new System.Drawing.Point(862, 574);
            btn_Apply.Margin = new System.Windows.Forms.Padding(4);
            btn_Apply.Name = ela.jfo.aIq();
            btn_Apply.Size = new System.Drawing.Size(100, 27);
            btn_Apply.TabIndex = 232;
            btn_Apply.Text = ela.jfo.aIR();
            btn_Apply.UseVisualStyleBackColor = false;
            btn_Apply.Click += new System.EventHandler(btn_Apply_Click);
            // 
            // tbc_ShiftInfo
            // 
            tbc_ShiftInfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tbc_ShiftInfo.Controls.Add(tbp_Basic);
            tbc_ShiftInfo.Controls.Add(tbp_customFields);
            tbc_ShiftInfo.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            tbc_ShiftInfo.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            tbc_ShiftInfo.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            tbc_ShiftInfo.ItemSize = new System.Drawing.Size(80, 32);
            tbc_ShiftInfo.Location = new System.Drawing.Point(4, 33);
            tbc_ShiftInfo.MaxTabWidth = 160;
            tbc_ShiftInfo.Name = ela.jfo.vY();
            tbc_ShiftInfo.Padding = new System.Drawing.Point(0, 0);
            tbc_ShiftInfo.RightToLeftLayout = true;
            tbc_ShiftInfo.SelectedIndex = 0;
            tbc_ShiftInfo.Size = new System.Drawing.Size(1076, 537);
            tbc_ShiftInfo.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            tbc_ShiftInfo.TabIndex = 237;
            // 
            // tbp_Basic
            // 
            tbp_Basic.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            tbp_Basic.Controls.Add(btn_showAddPersonForm);
            tbp_Basic.Controls.Add(btn_settings);
            tbp_Basic.Controls.Add(custmFldsTableLayoutPanel);
            tbp_Basic.Controls.Add(txt_destinationwarehouse);
            tbp_Basic.Controls.Add(btn_destinationwarehouse);
            tbp_Basic.Controls.Add(button1);
            tbp_Basic.Controls.Add(dgv_Details);
            tbp_Basic.Controls.Add(btn_editShiftDate);
            tbp_Basic.Controls.Add(txt_sourcewarehouse);
            tbp_Basic.Controls.Add(mtb_shiftDate);
            tbp_Basic.Controls.Add(btn_sourcewarehouse);
            tbp_Basic.Controls.Add(label3);
            tbp_Basic.Controls.Add(textBox1);
            tbp_Basic.Controls.Add(txt_shiftnum);
            tbp_Basic.Controls.Add(lbl_shiftnumber);
            tbp_Basic.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            tbp_Basic.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            tbp_Basic.Location = new System.Drawing.Point(0, 32);
            tbp_Basic.Name = ela.jfo.aIr();
            tbp_Basic.Padding = new System.Windows.Forms.Padding(3);
            tbp_Basic.Size = new System.Drawing.Size(1076, 505);
            tbp_Basic.TabIndex = 0;
            tbp_Basic.Text = ela.jfo.aIS();
            // 
            // btn_showAddPersonForm
            // 
            btn_showAddPersonForm.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btn_showAddPersonForm.BackColor = System.Drawing.Color.Transparent;
            btn_showAddPersonForm.BackgroundImage = Belvivex.App.Properties.Resources.Down24x24;
            btn_showAddPersonForm.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btn_showAddPersonForm.FlatAppearance.BorderSize = 0;
            btn_showAddPersonForm.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btn_showAddPersonForm.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btn_showAddPersonForm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btn_showAddPersonForm.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btn_showAddPersonForm.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btn_showAddPersonForm.Location = new System.Drawing.Point(1045, 97);
            btn_showAddPersonForm.Margin = new System.Windows.Forms.Padding(0);
            btn_showAddPersonForm.Name = ela.jfo.aIs();
            btn_showAddPersonForm.Size = new System.Drawing.Size(26, 27);
            btn_showAddPersonForm.TabIndex = 309;
            btn_showAddPersonForm.UseVisualStyleBackColor = false;
            btn_showAddPersonForm.Click += new System.EventHandler(btnUp_Click);
            // 
            // btn_settings
            // 
            btn_settings.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btn_settings.BackColor = System.Drawing.Color.Transparent;
            btn_settings.BackgroundImage = Belvivex.App.Properties.Resources.Up24x24;
            btn_settings.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btn_settings.FlatAppearance.BorderSize = 0;
            btn_settings.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btn_settings.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btn_settings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btn_settings.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btn_settings.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btn_settings.Location = new System.Drawing.Point(1013, 97);
            btn_settings.Name = ela.jfo.aIT();
            btn_settings.Size = new System.Drawing.Size(26, 27);
            btn_settings.TabIndex = 308;
            btn_settings.UseVisualStyleBackColor = false;
            btn_settings.Click += new System.EventHandler(btnDown_Click);
            // 
            // custmFldsTableLayoutPanel
            // 
            custmFldsTableLayoutPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            custmFldsTableLayoutPanel.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            custmFldsTableLayoutPanel.ColumnCount = 3;
            custmFldsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.3333321F));
            custmFldsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.3333321F));
            custmFldsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.3333321F));
            custmFldsTableLayoutPanel.Controls.Add(panel_cf1, 0, 0);
            custmFldsTableLayoutPanel.Controls.Add(panel_cf2, 1, 0);
            custmFldsTableLayoutPanel.Controls.Add(panel_cf3, 2, 0);
            custmFldsTableLayoutPanel.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            custmFldsTableLayoutPanel.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            custmFldsTableLayoutPanel.Location = new System.Drawing.Point(3, 94);
            custmFldsTableLayoutPanel.Name = ela.jfo.re();
            custmFldsTableLayoutPanel.RowCount = 1;
            custmFldsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            custmFldsTableLayoutPanel.Size = new System.Drawing.Size(1007, 32);
            custmFldsTableLayoutPanel.TabIndex = 278;
            // 
            // panel_cf1
            // 
            panel_cf1.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            panel_cf1.Controls.Add(txtcf1);
            panel_cf1.Controls.Add(btn_editCfTitle1);
            panel_cf1.Dock = System.Windows.Forms.DockStyle.Fill;
            panel_cf1.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            panel_cf1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            panel_cf1.Location = new System.Drawing.Point(675, 3);
            panel_cf1.Name = ela.jfo.aIt();
            panel_cf1.Size = new System.Drawing.Size(329, 26);
            panel_cf1.TabIndex = 273;
            // 
            // txtcf1
            // 
            txtcf1.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtcf1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtcf1.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtcf1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtcf1.Location = new System.Drawing.Point(3, 2);
            txtcf1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            txtcf1.Name = ela.jfo.aIU();
            txtcf1.Size = new System.Drawing.Size(218, 22);
            txtcf1.TabIndex = 270;
            // 
            // btn_editCfTitle1
            // 
            btn_editCfTitle1.BackColor = System.Drawing.Color.Transparent;
            btn_editCfTitle1.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btn_editCfTitle1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btn_editCfTitle1.FlatAppearance.BorderSize = 0;
            btn_editCfTitle1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btn_editCfTitle1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btn_editCfTitle1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btn_editCfTitle1.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btn_editCfTitle1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btn_editCfTitle1.Location = new System.Drawing.Point(225, 1);
            btn_editCfTitle1.Margin = new System.Windows.Forms.Padding(0);
            btn_editCfTitle1.Name = ela.jfo.aIu();
            btn_editCfTitle1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btn_editCfTitle1.Size = new System.Drawing.Size(99, 27);
            btn_editCfTitle1.TabIndex = 269;
            btn_editCfTitle1.TabStop = false;
            btn_editCfTitle1.Text = ela.jfo.aIV();
            btn_editCfTitle1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btn_editCfTitle1.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btn_editCfTitle1.UseVisualStyleBackColor = false;
            btn_editCfTitle1.Click += new System.EventHandler(btnLocation3_Click);
            // 
            // panel_cf2
            // 
            panel_cf2.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            panel_cf2.Controls.Add(txtcf2);
            panel_cf2.Controls.Add(btn_editCfTitle2);
            panel_cf2.Dock = System.Windows.Forms.DockStyle.Fill;
            panel_cf2.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            panel_cf2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            panel_cf2.Location = new System.Drawing.Point(340, 3);
            panel_cf2.Name = ela.jfo.aIv();
            panel_cf2.Size = new System.Drawing.Size(329, 26);
            panel_cf2.TabIndex = 274;
            // 
            // txtcf2
            // 
            txtcf2.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtcf2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtcf2.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtcf2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtcf2.Location = new System.Drawing.Point(3, 2);
            txtcf2.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            txtcf2.Name = ela.jfo.aIW();
            txtcf2.Size = new System.Drawing.Size(218, 22);
            txtcf2.TabIndex = 272;
            // 
            // btn_editCfTitle2
            // 
            btn_editCfTitle2.BackColor = System.Drawing.Color.Transparent;
            btn_editCfTitle2.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btn_editCfTitle2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btn_editCfTitle2.FlatAppearance.BorderSize = 0;
            btn_editCfTitle2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btn_editCfTitle2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btn_editCfTitle2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btn_editCfTitle2.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btn_editCfTitle2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btn_editCfTitle2.Location = new System.Drawing.Point(225, 1);
            btn_editCfTitle2.Margin = new System.Windows.Forms.Padding(0);
            btn_editCfTitle2.Name = ela.jfo.aIw();
            btn_editCfTitle2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btn_editCfTitle2.Size = new System.Drawing.Size(99, 27);
            btn_editCfTitle2.TabIndex = 271;
            btn_editCfTitle2.TabStop = false;
            btn_editCfTitle2.Text = ela.jfo.aIX();
            btn_editCfTitle2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btn_editCfTitle2.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btn_editCfTitle2.UseVisualStyleBackColor = false;
            btn_editCfTitle2.Click += new System.EventHandler(btnLocation2_Click);
            // 
            // panel_cf3
            // 
            panel_cf3.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            panel_cf3.Controls.Add(txtcf3);
            panel_cf3.Controls.Add(btn_editCfTitle3);
            panel_cf3.Dock = System.Windows.Forms.DockStyle.Fill;
            panel_cf3.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            panel_cf3.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            panel_cf3.Location = new System.Drawing.Point(3, 3);
            panel_cf3.Name = ela.jfo.aIx();
            panel_cf3.Size = new System.Drawing.Size(331, 26);
            panel_cf3.TabIndex = 275;
            // 
            // txtcf3
            // 
            txtcf3.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtcf3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtcf3.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtcf3.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtcf3.Location = new System.Drawing.Point(3, 2);
            txtcf3.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            txtcf3.Name = ela.jfo.aIY();
            txtcf3.Size = new System.Drawing.Size(218, 22);
            txtcf3.TabIndex = 272;
            // 
            // btn_editCfTitle3
            // 
            btn_editCfTitle3.BackColor = System.Drawing.Color.Transparent;
            btn_editCfTitle3.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btn_editCfTitle3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btn_editCfTitle3.FlatAppearance.BorderSize = 0;
            btn_editCfTitle3.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btn_editCfTitle3.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btn_editCfTitle3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btn_editCfTitle3.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btn_editCfTitle3.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btn_editCfTitle3.Location = new System.Drawing.Point(224, 1);
            btn_editCfTitle3.Margin = new System.Windows.Forms.Padding(0);
            btn_editCfTitle3.Name = ela.jfo.aIy();
            btn_editCfTitle3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btn_editCfTitle3.Size = new System.Drawing.Size(99, 27);
            btn_editCfTitle3.TabIndex = 271;
            btn_editCfTitle3.TabStop = false;
            btn_editCfTitle3.Text = ela.jfo.aIZ();
            btn_editCfTitle3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btn_editCfTitle3.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btn_editCfTitle3.UseVisualStyleBackColor = false;
            btn_editCfTitle3.Click += new System.EventHandler(btnLocation1_Click);
            // 
            // txt_destinationwarehouse
            // 
            txt_destinationwarehouse.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            txt_destinationwarehouse.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txt_destinationwarehouse.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txt_destinationwarehouse.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            txt_destinationwarehouse.Location = new System.Drawing.Point(7, 6);
            txt_destinationwarehouse.Name = ela.jfo.aJF();
            txt_destinationwarehouse.ReadOnly = true;
            txt_destinationwarehouse.RightToLeft = System.Windows.Forms.RightToLeft.No;
            txt_destinationwarehouse.Size = new System.Drawing.Size(228, 22);
            txt_destinationwarehouse.TabIndex = 262;
            txt_destinationwarehouse.TabStop = false;
            txt_destinationwarehouse.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btn_destinationwarehouse
            // 
            btn_destinationwarehouse.BackColor = System.Drawing.Color.Transparent;
            btn_destinationwarehouse.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btn_destinationwarehouse.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btn_destinationwarehouse.FlatAppearance.BorderSize = 0;
            btn_destinationwarehouse.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btn_destinationwarehouse.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btn_destinationwarehouse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btn_destinationwarehouse.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btn_destinationwarehouse.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btn_destinationwarehouse.Location = new System.Drawing.Point(238, 5);
            btn_destinationwarehouse.Margin = new System.Windows.Forms.Padding(0);
            btn_destinationwarehouse.Name = ela.jfo.aJf();
            btn_destinationwarehouse.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btn_destinationwarehouse.Size = new System.Drawing.Size(132, 27);
            btn_destinationwarehouse.TabIndex = 261;
            btn_destinationwarehouse.Text = ela.jfo.aJG();
            btn_destinationwarehouse.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btn_destinationwarehouse.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btn_destinationwarehouse.UseVisualStyleBackColor = false;
            btn_destinationwarehouse.Click += new System.EventHandler(btn_destinationwarehouse_Click);
            // 
            // button1
            // 
            button1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            button1.BackColor = System.Drawing.Color.Transparent;
            button1.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            button1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            button1.FlatAppearance.BorderColor = System.Drawing.Color.Maroon;
            button1.FlatAppearance.BorderSize = 0;
            button1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            button1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            button1.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            button1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            button1.Location = new System.Drawing.Point(638, 35);
            button1.Margin = new System.Windows.Forms.Padding(0);
            button1.Name = ela.jfo.aIz();
            button1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            button1.Size = new System.Drawing.Size(170, 27);
            button1.TabIndex = 260;
            button1.Text = ela.jfo.aiA();
            button1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            button1.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            button1.UseVisualStyleBackColor = false;
            button1.Click += new System.EventHandler(btnAddOwner_Click);
            // 
            // dgv_Details
            // 
            dgv_Details.AllowDrop = true;
            dgv_Details.AllowUserToAddRows = false;
            dgv_Details.AllowUserToOrderColumns = true;
            dgv_Details.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dgv_Details.BackgroundColor = System.Drawing.Color.FromArgb(168, 203, 216);
            dgv_Details.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle1.Font = new System.Drawing.Font(ela.jfo.aq(), 8.28F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dgv_Details.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dgv_Details.ColumnHeadersHeight = 32;
            dgv_Details.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dgv_Details.ContextMenuStrip = cms_delDetails;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(115, 206, 225);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            dgv_Details.DefaultCellStyle = dataGridViewCellStyle2;
            dgv_Details.EnableHeadersVisualStyles = false;
            dgv_Details.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            dgv_Details.Location = new System.Drawing.Point(5, 127);
            dgv_Details.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            dgv_Details.Name = ela.jfo.aia();
            dgv_Details.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle3.Font = new System.Drawing.Font(ela.jfo.aq(), 9.5F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dgv_Details.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dgv_Details.RowHeadersWidth = 15;
            dgv_Details.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgv_Details.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            dgv_Details.Size = new System.Drawing.Size(1068, 375);
            dgv_Details.TabIndex = 255;
            dgv_Details.TotalRowBackColor = System.Drawing.Color.FromArgb(106, 168, 177);
            dgv_Details.TotalRowFont = new System.Drawing.Font(ela.jfo.aq(), 9.5F);
            dgv_Details.TotalRowForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dgv_Details.TotalRowHeight = 25;
            dgv_Details.MouseDown += new System.Windows.Forms.MouseEventHandler(Dgv_Details_MouseDown);
            // 
            // cms_delDetails
            // 
            cms_delDetails.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { DelDetails });
            cms_delDetails.Name = ela.jfo.aaA();
            cms_delDetails.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            cms_delDetails.Size = new System.Drawing.Size(129, 26);
            // 
            // DelDetails
            // 
            DelDetails.Name = ela.jfo.aiB();
            DelDetails.Size = new System.Drawing.Size(128, 22);
            DelDetails.Text = ela.jfo.aib();
            DelDetails.Click += new System.EventHandler(DelDetails_Click);
            // 
            // btn_editShiftDate
            // 
            btn_editShiftDate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btn_editShiftDate.BackColor = System.Drawing.Color.Transparent;
            btn_editShiftDate.BackgroundImage = Belvivex.App.Properties.Resources.Calendar24x24;
            btn_editShiftDate.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btn_editShiftDate.FlatAppearance.BorderSize = 0;
            btn_editShiftDate.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btn_editShiftDate.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btn_editShiftDate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btn_editShiftDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btn_editShiftDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btn_editShiftDate.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            btn_editShiftDate.Location = new System.Drawing.Point(937, 37);
            btn_editShiftDate.Margin = new System.Windows.Forms.Padding(0);
            btn_editShiftDate.Name = ela.jfo.aiC();
            btn_editShiftDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btn_editShiftDate.Size = new System.Drawing.Size(126, 27);
            btn_editShiftDate.TabIndex = 254;
            btn_editShiftDate.Text = ela.jfo.aic();
            btn_editShiftDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btn_editShiftDate.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btn_editShiftDate.UseVisualStyleBackColor = false;
            btn_editShiftDate.Click += new System.EventHandler(btnDate2_Click);
            // 
            // txt_sourcewarehouse
            // 
            txt_sourcewarehouse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txt_sourcewarehouse.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            txt_sourcewarehouse.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txt_sourcewarehouse.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txt_sourcewarehouse.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            txt_sourcewarehouse.Location = new System.Drawing.Point(448, 6);
            txt_sourcewarehouse.Name = ela.jfo.aJg();
            txt_sourcewarehouse.ReadOnly = true;
            txt_sourcewarehouse.RightToLeft = System.Windows.Forms.RightToLeft.No;
            txt_sourcewarehouse.Size = new System.Drawing.Size(228, 22);
            txt_sourcewarehouse.TabIndex = 258;
            txt_sourcewarehouse.TabStop = false;
            txt_sourcewarehouse.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // mtb_shiftDate
            // 
            mtb_shiftDate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            mtb_shiftDate.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            mtb_shiftDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            mtb_shiftDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            mtb_shiftDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            mtb_shiftDate.Location = new System.Drawing.Point(855, 37);
            mtb_shiftDate.Mask = ela.jfo.ll();
            mtb_shiftDate.Name = ela.jfo.aiD();
            mtb_shiftDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            mtb_shiftDate.Size = new System.Drawing.Size(78, 22);
            mtb_shiftDate.TabIndex = 253;
            mtb_shiftDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            mtb_shiftDate.TextMaskFormat = System.Windows.Forms.MaskFormat.IncludePromptAndLiterals;
            // 
            // btn_sourcewarehouse
            // 
            btn_sourcewarehouse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btn_sourcewarehouse.BackColor = System.Drawing.Color.Transparent;
            btn_sourcewarehouse.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btn_sourcewarehouse.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btn_sourcewarehouse.FlatAppearance.BorderSize = 0;
            btn_sourcewarehouse.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btn_sourcewarehouse.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btn_sourcewarehouse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btn_sourcewarehouse.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btn_sourcewarehouse.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btn_sourcewarehouse.Location = new System.Drawing.Point(679, 5);
            btn_sourcewarehouse.Margin = new System.Windows.Forms.Padding(0);
            btn_sourcewarehouse.Name = ela.jfo.aJH();
            btn_sourcewarehouse.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btn_sourcewarehouse.Size = new System.Drawing.Size(129, 27);
            btn_sourcewarehouse.TabIndex = 257;
            btn_sourcewarehouse.Text = ela.jfo.aJh();
            btn_sourcewarehouse.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btn_sourcewarehouse.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btn_sourcewarehouse.UseVisualStyleBackColor = false;
            btn_sourcewarehouse.Click += new System.EventHandler(btn_sourcewarehouse_Click);
            // 
            // label3
            // 
            label3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label3.AutoSize = true;
            label3.BackColor = System.Drawing.Color.Transparent;
            label3.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            label3.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label3.Location = new System.Drawing.Point(972, 72);
            label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label3.Name = ela.jfo.adZ();
            label3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            label3.Size = new System.Drawing.Size(59, 22);
            label3.TabIndex = 242;
            label3.Text = ela.jfo.vk();
            // 
            // textBox1
            // 
            textBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            textBox1.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox1.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            textBox1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            textBox1.Location = new System.Drawing.Point(6, 69);
            textBox1.Margin = new System.Windows.Forms.Padding(0);
            textBox1.Name = ela.jfo.aar();
            textBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            textBox1.Size = new System.Drawing.Size(956, 22);
            textBox1.TabIndex = 240;
            // 
            // txt_shiftnum
            // 
            txt_shiftnum.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txt_shiftnum.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txt_shiftnum.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txt_shiftnum.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txt_shiftnum.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txt_shiftnum.Location = new System.Drawing.Point(855, 6);
            txt_shiftnum.Margin = new System.Windows.Forms.Padding(4);
            txt_shiftnum.Name = ela.jfo.aid();
            txt_shiftnum.Size = new System.Drawing.Size(107, 22);
            txt_shiftnum.TabIndex = 241;
            txt_shiftnum.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lbl_shiftnumber
            // 
            lbl_shiftnumber.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lbl_shiftnumber.AutoSize = true;
            lbl_shiftnumber.BackColor = System.Drawing.Color.Transparent;
            lbl_shiftnumber.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lbl_shiftnumber.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lbl_shiftnumber.Location = new System.Drawing.Point(972, 9);
            lbl_shiftnumber.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lbl_shiftnumber.Name = ela.jfo.rq();
            lbl_shiftnumber.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            lbl_shiftnumber.Size = new System.Drawing.Size(72, 22);
            lbl_shiftnumber.TabIndex = 244;
            lbl_shiftnumber.Text = ela.jfo.yS();
            // 
            // tbp_customFields
            // 
            tbp_customFields.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            tbp_customFields.Controls.Add(txt_orderinvoiceId);
            tbp_customFields.Controls.Add(lbl_shifttype);
            tbp_customFields.Controls.Add(textBox2);
            tbp_customFields.Controls.Add(textBox4);
            tbp_customFields.Controls.Add(textBox3);
            tbp_customFields.Controls.Add(label1);
            tbp_customFields.Controls.Add(textBox6);
            tbp_customFields.Controls.Add(label2);
            tbp_customFields.Controls.Add(txt_perName);
            tbp_customFields.Controls.Add(label4);
            tbp_customFields.Controls.Add(textBox5);
            tbp_customFields.Controls.Add(label5);
            tbp_customFields.Controls.Add(label6);
            tbp_customFields.Controls.Add(label7);
            tbp_customFields.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            tbp_customFields.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            tbp_customFields.Location = new System.Drawing.Point(0, 32);
            tbp_customFields.Name = ela.jfo.aiE();
            tbp_customFields.Padding = new System.Windows.Forms.Padding(3);
            tbp_customFields.Size = new System.Drawing.Size(1076, 505);
            tbp_customFields.TabIndex = 1;
            tbp_customFields.Text = ela.jfo.aie();
            // 
            // txt_orderinvoiceId
            // 
            txt_orderinvoiceId.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txt_orderinvoiceId.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            txt_orderinvoiceId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txt_orderinvoiceId.Enabled = false;
            txt_orderinvoiceId.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txt_orderinvoiceId.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            txt_orderinvoiceId.Location = new System.Drawing.Point(822, 155);
            txt_orderinvoiceId.Margin = new System.Windows.Forms.Padding(4);
            txt_orderinvoiceId.Name = ela.jfo.aiF();
            txt_orderinvoiceId.ReadOnly = true;
            txt_orderinvoiceId.Size = new System.Drawing.Size(80, 22);
            txt_orderinvoiceId.TabIndex = 295;
            txt_orderinvoiceId.TabStop = false;
            // 
            // lbl_shifttype
            // 
            lbl_shifttype.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lbl_shifttype.AutoSize = true;
            lbl_shifttype.BackColor = System.Drawing.Color.Transparent;
            lbl_shifttype.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lbl_shifttype.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lbl_shifttype.Location = new System.Drawing.Point(910, 158);
            lbl_shifttype.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lbl_shifttype.Name = ela.jfo.aif();
            lbl_shifttype.Size = new System.Drawing.Size(74, 22);
            lbl_shifttype.TabIndex = 296;
            lbl_shifttype.Text = ela.jfo.aiG();
            // 
            // textBox2
            // 
            textBox2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            textBox2.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            textBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox2.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            textBox2.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            textBox2.Location = new System.Drawing.Point(611, 62);
            textBox2.Name = ela.jfo.ahR();
            textBox2.ReadOnly = true;
            textBox2.Size = new System.Drawing.Size(291, 22);
            textBox2.TabIndex = 290;
            // 
            // textBox4
            // 
            textBox4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            textBox4.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            textBox4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox4.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            textBox4.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            textBox4.Location = new System.Drawing.Point(611, 32);
            textBox4.Name = ela.jfo.ahq();
            textBox4.ReadOnly = true;
            textBox4.Size = new System.Drawing.Size(291, 22);
            textBox4.TabIndex = 289;
            // 
            // textBox3
            // 
            textBox3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            textBox3.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            textBox3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox3.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            textBox3.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            textBox3.Location = new System.Drawing.Point(611, 125);
            textBox3.Name = ela.jfo.ahk();
            textBox3.ReadOnly = true;
            textBox3.Size = new System.Drawing.Size(80, 22);
            textBox3.TabIndex = 294;
            // 
            // label1
            // 
            label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label1.AutoSize = true;
            label1.BackColor = System.Drawing.Color.Transparent;
            label1.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            label1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label1.Location = new System.Drawing.Point(697, 128);
            label1.Name = ela.jfo.ahj();
            label1.Size = new System.Drawing.Size(86, 22);
            label1.TabIndex = 283;
            label1.Text = ela.jfo.ahK();
            // 
            // textBox6
            // 
            textBox6.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            textBox6.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            textBox6.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox6.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            textBox6.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            textBox6.Location = new System.Drawing.Point(822, 125);
            textBox6.Name = ela.jfo.ahJ();
            textBox6.ReadOnly = true;
            textBox6.Size = new System.Drawing.Size(80, 22);
            textBox6.TabIndex = 293;
            // 
            // label2
            // 
            label2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label2.AutoSize = true;
            label2.BackColor = System.Drawing.Color.Transparent;
            label2.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            label2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label2.Location = new System.Drawing.Point(910, 128);
            label2.Name = ela.jfo.ahp();
            label2.Size = new System.Drawing.Size(89, 22);
            label2.TabIndex = 284;
            label2.Text = ela.jfo.ahQ();
            // 
            // txt_perName
            // 
            txt_perName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txt_perName.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            txt_perName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txt_perName.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txt_perName.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            txt_perName.Location = new System.Drawing.Point(611, 93);
            txt_perName.Name = ela.jfo.ahi();
            txt_perName.ReadOnly = true;
            txt_perName.Size = new System.Drawing.Size(80, 22);
            txt_perName.TabIndex = 292;
            // 
            // label4
            // 
            label4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label4.AutoSize = true;
            label4.BackColor = System.Drawing.Color.Transparent;
            label4.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            label4.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label4.Location = new System.Drawing.Point(697, 96);
            label4.Name = ela.jfo.ahh();
            label4.Size = new System.Drawing.Size(58, 22);
            label4.TabIndex = 285;
            label4.Text = ela.jfo.ahI();
            // 
            // textBox5
            // 
            textBox5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            textBox5.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            textBox5.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox5.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            textBox5.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            textBox5.Location = new System.Drawing.Point(822, 93);
            textBox5.Name = ela.jfo.ahH();
            textBox5.ReadOnly = true;
            textBox5.Size = new System.Drawing.Size(80, 22);
            textBox5.TabIndex = 291;
            // 
            // label5
            // 
            label5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label5.AutoSize = true;
            label5.BackColor = System.Drawing.Color.Transparent;
            label5.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            label5.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label5.Location = new System.Drawing.Point(910, 96);
            label5.Name = ela.jfo.aho();
            label5.Size = new System.Drawing.Size(61, 22);
            label5.TabIndex = 286;
            label5.Text = ela.jfo.ahP();
            // 
            // label6
            // 
            label6.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label6.AutoSize = true;
            label6.BackColor = System.Drawing.Color.Transparent;
            label6.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            label6.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label6.Location = new System.Drawing.Point(910, 65);
            label6.Name = ela.jfo.ahn();
            label6.Size = new System.Drawing.Size(94, 22);
            label6.TabIndex = 287;
            label6.Text = ela.jfo.ahO();
            // 
            // label7
            // 
            label7.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label7.AutoSize = true;
            label7.BackColor = System.Drawing.Color.Transparent;
            label7.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            label7.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            label7.Location = new System.Drawing.Point(910, 35);
            label7.Name = ela.jfo.ahm();
            label7.Size = new System.Drawing.Size(79, 22);
            label7.TabIndex = 288;
            label7.Text = ela.jfo.aig();
            // 
            // FrmInventoryShift
            // 
            AcceptButton = btn_save;
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(1084, 611);
            Controls.Add(tbc_ShiftInfo);
            Controls.Add(btn_save);
            Controls.Add(btn_cancel);
            Controls.Add(btn_Apply);
            Controls.Add(Toolbar);
            MinimumFormSize = new System.Drawing.Size(1100, 650);
            MinimumSize = new System.Drawing.Size(1100, 650);
            Name = ela.jfo.aJI();
            Text = ela.jfo.aJi();
            tbc_ShiftInfo.ResumeLayout(false);
            tbp_Basic.ResumeLayout(false);
            tbp_Basic.PerformLayout();
            custmFldsTableLayoutPanel.ResumeLayout(false);
            panel_cf1.ResumeLayout(false);
            panel_cf2.ResumeLayout(false);
            panel_cf3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgv_Details).EndInit();
            cms_delDetails.ResumeLayout(false);
            tbp_customFields.ResumeLayout(false);
            tbp_customFields.PerformLayout();
            ResumeLayout(false);
        }
    }
}
