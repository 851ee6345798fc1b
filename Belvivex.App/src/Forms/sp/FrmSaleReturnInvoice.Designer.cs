using Belvivex.App.Controls;

namespace Belvivex.App.Forms.sp
{
    partial class FrmSaleReturnInvoice
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            toolbar = new BaseToolbar();
            btnConfirm = new Button();
            btnCancel = new Button();
            btnSave = new Button();
            customTabControl1 = new CustomTabControl();
            tpGeneral = new System.Windows.Forms.TabPage();
            btnMoveDown = new System.Windows.Forms.Button();
            btnMoveUp = new System.Windows.Forms.Button();
            btnRequestAprove = new System.Windows.Forms.Button();
            tableLayoutPanel6 = new TableLayoutPanel();
            panel11 = new System.Windows.Forms.Panel();
            txtReciverSearch = new System.Windows.Forms.TextBox();
            btnReciverSearch = new System.Windows.Forms.Button();
            panel13 = new System.Windows.Forms.Panel();
            txtReceipetSearch = new System.Windows.Forms.TextBox();
            btnRecepientSearch = new System.Windows.Forms.Button();
            panel14 = new System.Windows.Forms.Panel();
            txtDeliverSearch = new System.Windows.Forms.TextBox();
            btnDeliverSearch = new System.Windows.Forms.Button();
            btnBond = new System.Windows.Forms.Button();
            grid = new DataGridViewTotals();
            contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(components);
            cmipoDelete = new System.Windows.Forms.ToolStripMenuItem();
            btnDate = new System.Windows.Forms.Button();
            btnReplyJari = new System.Windows.Forms.Button();
            dtpFaktorDate = new System.Windows.Forms.MaskedTextBox();
            txtFaktorNumber = new System.Windows.Forms.TextBox();
            txtOperatorGeneral = new System.Windows.Forms.TextBox();
            txtCreateDatetime = new System.Windows.Forms.Label();
            lblCreateDatetime = new System.Windows.Forms.Label();
            lblLastEditDatetime = new System.Windows.Forms.Label();
            lblOperatorGeneral = new System.Windows.Forms.Label();
            txtMainInvoice = new System.Windows.Forms.TextBox();
            txtOperatorLastModifyGeneral = new System.Windows.Forms.TextBox();
            lblCustomerTitle = new System.Windows.Forms.Label();
            tpOLAP = new System.Windows.Forms.TabPage();
            textBox16 = new System.Windows.Forms.TextBox();
            label30 = new System.Windows.Forms.Label();
            textBox20 = new System.Windows.Forms.TextBox();
            textBox21 = new System.Windows.Forms.TextBox();
            textBox22 = new System.Windows.Forms.TextBox();
            label31 = new System.Windows.Forms.Label();
            textBox23 = new System.Windows.Forms.TextBox();
            label32 = new System.Windows.Forms.Label();
            textBox24 = new System.Windows.Forms.TextBox();
            label33 = new System.Windows.Forms.Label();
            textBox25 = new System.Windows.Forms.TextBox();
            label34 = new System.Windows.Forms.Label();
            label35 = new System.Windows.Forms.Label();
            label36 = new System.Windows.Forms.Label();
            txtOLAPFinalPrice = new System.Windows.Forms.TextBox();
            btnCallOriginFaktorNumber = new System.Windows.Forms.Button();
            customTabControl1.SuspendLayout();
            tpGeneral.SuspendLayout();
            tableLayoutPanel6.SuspendLayout();
            panel11.SuspendLayout();
            panel13.SuspendLayout();
            panel14.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)grid).BeginInit();
            contextMenuStrip2.SuspendLayout();
            tpOLAP.SuspendLayout();
            SuspendLayout();
            // 
            // toolbar
            // 
            toolbar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            toolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            toolbar.BackColor = Color.FromArgb(235, 242, 244);
            toolbar.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            toolbar.ForeColor = Color.FromArgb(26, 46, 53);
            toolbar.Location = new System.Drawing.Point(313, 0);
            toolbar.Margin = new Padding(0);
            toolbar.MinimumSize = new System.Drawing.Size(500, 24);
            toolbar.Name = "toolbar";
            toolbar.RightToLeft = RightToLeft.Yes;
            toolbar.Size = new System.Drawing.Size(767, 24);
            toolbar.TabIndex = 0;
            // 
            // btnConfirm
            // 
            btnConfirm.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnConfirm.BackColor = Color.FromArgb(168, 203, 216);
            btnConfirm.FlatAppearance.BorderSize = 0;
            btnConfirm.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnConfirm.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnConfirm.FlatStyle = FlatStyle.Flat;
            btnConfirm.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            btnConfirm.ForeColor = Color.FromArgb(26, 46, 53);
            btnConfirm.Location = new System.Drawing.Point(755, 574);
            btnConfirm.Margin = new Padding(4);
            btnConfirm.Name = "btnConfirm";
            btnConfirm.Size = new System.Drawing.Size(100, 27);
            btnConfirm.TabIndex = 231;
            btnConfirm.Text = "تائید";
            btnConfirm.UseVisualStyleBackColor = false;
            btnConfirm.Click += btnConfirm_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.BackColor = Color.FromArgb(168, 203, 216);
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.FlatAppearance.BorderSize = 0;
            btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnCancel.FlatStyle = FlatStyle.Flat;
            btnCancel.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
            btnCancel.Location = new System.Drawing.Point(969, 574);
            btnCancel.Margin = new Padding(4);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(100, 27);
            btnCancel.TabIndex = 233;
            btnCancel.Text = "انصراف";
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += btnCancel_Click;
            // 
            // btnSave
            // 
            btnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnSave.BackColor = Color.FromArgb(168, 203, 216);
            btnSave.FlatAppearance.BorderSize = 0;
            btnSave.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnSave.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnSave.FlatStyle = FlatStyle.Flat;
            btnSave.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            btnSave.ForeColor = Color.FromArgb(26, 46, 53);
            btnSave.Location = new System.Drawing.Point(862, 574);
            btnSave.Margin = new Padding(4);
            btnSave.Name = "btnSave";
            btnSave.Size = new System.Drawing.Size(100, 27);
            btnSave.TabIndex = 232;
            btnSave.Text = "ذخیره";
            btnSave.UseVisualStyleBackColor = false;
            btnSave.Click += btnSave_Click;
            // 
            // customTabControl1
            // 
            customTabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            customTabControl1.Controls.Add(tpGeneral);
            customTabControl1.Controls.Add(tpOLAP);
            customTabControl1.DrawMode = TabDrawMode.OwnerDrawFixed;
            customTabControl1.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            customTabControl1.ForeColor = Color.FromArgb(26, 46, 53);
            customTabControl1.ItemSize = new System.Drawing.Size(80, 32);
            customTabControl1.Location = new System.Drawing.Point(4, 33);
            customTabControl1.MaxTabWidth = 160;
            customTabControl1.Name = "customTabControl1";
            customTabControl1.Padding = new System.Drawing.Point(0, 0);
            customTabControl1.RightToLeftLayout = true;
            customTabControl1.SelectedIndex = 0;
            customTabControl1.Size = new System.Drawing.Size(1076, 537);
            customTabControl1.SizeMode = TabSizeMode.Fixed;
            customTabControl1.TabIndex = 237;
            // 
            // tpGeneral
            // 
            tpGeneral.BackColor = Color.FromArgb(235, 242, 244);
            tpGeneral.Controls.Add(btnMoveDown);
            tpGeneral.Controls.Add(btnMoveUp);
            tpGeneral.Controls.Add(btnRequestAprove);
            tpGeneral.Controls.Add(tableLayoutPanel6);
            tpGeneral.Controls.Add(btnBond);
            tpGeneral.Controls.Add(grid);
            tpGeneral.Controls.Add(btnDate);
            tpGeneral.Controls.Add(btnReplyJari);
            tpGeneral.Controls.Add(dtpFaktorDate);
            tpGeneral.Controls.Add(txtFaktorNumber);
            tpGeneral.Controls.Add(txtOperatorGeneral);
            tpGeneral.Controls.Add(txtCreateDatetime);
            tpGeneral.Controls.Add(lblCreateDatetime);
            tpGeneral.Controls.Add(lblLastEditDatetime);
            tpGeneral.Controls.Add(lblOperatorGeneral);
            tpGeneral.Controls.Add(txtMainInvoice);
            tpGeneral.Controls.Add(txtOperatorLastModifyGeneral);
            tpGeneral.Controls.Add(lblCustomerTitle);
            tpGeneral.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            tpGeneral.ForeColor = Color.FromArgb(26, 46, 53);
            tpGeneral.Location = new System.Drawing.Point(0, 32);
            tpGeneral.Name = "tpGeneral";
            tpGeneral.Padding = new System.Windows.Forms.Padding(3);
            tpGeneral.Size = new System.Drawing.Size(1076, 505);
            tpGeneral.TabIndex = 0;
            tpGeneral.Text = "عمومی";
            // 
            // btnMoveDown
            // 
            btnMoveDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnMoveDown.BackColor = Color.Transparent;
            btnMoveDown.BackgroundImage = Properties.Resources.Down24x24;
            btnMoveDown.BackgroundImageLayout = ImageLayout.None;
            btnMoveDown.FlatAppearance.BorderSize = 0;
            btnMoveDown.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnMoveDown.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnMoveDown.FlatStyle = FlatStyle.Flat;
            btnMoveDown.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            btnMoveDown.ForeColor = Color.FromArgb(26, 46, 53);
            btnMoveDown.Location = new System.Drawing.Point(1043, 101);
            btnMoveDown.Margin = new Padding(0);
            btnMoveDown.Name = "btnMoveDown";
            btnMoveDown.Size = new System.Drawing.Size(26, 27);
            btnMoveDown.TabIndex = 313;
            btnMoveDown.UseVisualStyleBackColor = false;
            btnMoveDown.Click += btnMoveDown_Click;
            // 
            // btnMoveUp
            // 
            btnMoveUp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnMoveUp.BackColor = Color.Transparent;
            btnMoveUp.BackgroundImage = Properties.Resources.Up24x24;
            btnMoveUp.BackgroundImageLayout = ImageLayout.None;
            btnMoveUp.FlatAppearance.BorderSize = 0;
            btnMoveUp.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnMoveUp.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnMoveUp.FlatStyle = FlatStyle.Flat;
            btnMoveUp.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            btnMoveUp.ForeColor = Color.FromArgb(26, 46, 53);
            btnMoveUp.Location = new System.Drawing.Point(1011, 101);
            btnMoveUp.Name = "btnMoveUp";
            btnMoveUp.Size = new System.Drawing.Size(26, 27);
            btnMoveUp.TabIndex = 312;
            btnMoveUp.UseVisualStyleBackColor = false;
            btnMoveUp.Click += btnMoveUp_Click;
            // 
            // btnRequestAprove
            // 
            btnRequestAprove.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnRequestAprove.BackColor = Color.Transparent;
            btnRequestAprove.BackgroundImage = Properties.Resources.Wizard24x24;
            btnRequestAprove.BackgroundImageLayout = ImageLayout.None;
            btnRequestAprove.FlatAppearance.BorderSize = 0;
            btnRequestAprove.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnRequestAprove.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnRequestAprove.FlatStyle = FlatStyle.Flat;
            btnRequestAprove.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            btnRequestAprove.ForeColor = Color.FromArgb(26, 46, 53);
            btnRequestAprove.Location = new System.Drawing.Point(953, 70);
            btnRequestAprove.Margin = new Padding(0);
            btnRequestAprove.Name = "btnRequestAprove";
            btnRequestAprove.RightToLeft = RightToLeft.No;
            btnRequestAprove.Size = new System.Drawing.Size(106, 27);
            btnRequestAprove.TabIndex = 279;
            btnRequestAprove.TabStop = false;
            btnRequestAprove.Text = "ارسال تقاضا";
            btnRequestAprove.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnRequestAprove.TextImageRelation = TextImageRelation.TextBeforeImage;
            btnRequestAprove.UseVisualStyleBackColor = false;
            btnRequestAprove.Click += btnRequestAprove_Click;
            // 
            // tableLayoutPanel6
            // 
            tableLayoutPanel6.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tableLayoutPanel6.BackColor = Color.FromArgb(235, 242, 244);
            tableLayoutPanel6.ColumnCount = 3;
            tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.333332F));
            tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.333332F));
            tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.333332F));
            tableLayoutPanel6.Controls.Add(panel11, 0, 0);
            tableLayoutPanel6.Controls.Add(panel13, 1, 0);
            tableLayoutPanel6.Controls.Add(panel14, 2, 0);
            tableLayoutPanel6.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            tableLayoutPanel6.ForeColor = Color.FromArgb(26, 46, 53);
            tableLayoutPanel6.Location = new System.Drawing.Point(1, 99);
            tableLayoutPanel6.Name = "tableLayoutPanel6";
            tableLayoutPanel6.RowCount = 1;
            tableLayoutPanel6.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel6.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel6.Size = new System.Drawing.Size(1007, 32);
            tableLayoutPanel6.TabIndex = 278;
            // 
            // panel11
            // 
            panel11.BackColor = Color.FromArgb(235, 242, 244);
            panel11.Controls.Add(txtReciverSearch);
            panel11.Controls.Add(btnReciverSearch);
            panel11.Dock = DockStyle.Fill;
            panel11.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            panel11.ForeColor = Color.FromArgb(26, 46, 53);
            panel11.Location = new System.Drawing.Point(675, 3);
            panel11.Name = "panel11";
            panel11.Size = new System.Drawing.Size(329, 26);
            panel11.TabIndex = 273;
            // 
            // txtReciverSearch
            // 
            txtReciverSearch.BackColor = Color.FromArgb(255, 255, 255);
            txtReciverSearch.BorderStyle = BorderStyle.None;
            txtReciverSearch.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            txtReciverSearch.ForeColor = Color.FromArgb(26, 46, 53);
            txtReciverSearch.Location = new System.Drawing.Point(3, 2);
            txtReciverSearch.Margin = new Padding(3, 0, 3, 0);
            txtReciverSearch.Name = "txtReciverSearch";
            txtReciverSearch.Size = new System.Drawing.Size(218, 22);
            txtReciverSearch.TabIndex = 270;
            // 
            // btnReciverSearch
            // 
            btnReciverSearch.BackColor = Color.Transparent;
            btnReciverSearch.BackgroundImage = Properties.Resources.Wizard24x24;
            btnReciverSearch.BackgroundImageLayout = ImageLayout.None;
            btnReciverSearch.FlatAppearance.BorderSize = 0;
            btnReciverSearch.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnReciverSearch.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnReciverSearch.FlatStyle = FlatStyle.Flat;
            btnReciverSearch.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            btnReciverSearch.ForeColor = Color.FromArgb(26, 46, 53);
            btnReciverSearch.Location = new System.Drawing.Point(224, 1);
            btnReciverSearch.Margin = new Padding(0);
            btnReciverSearch.Name = "btnReciverSearch";
            btnReciverSearch.RightToLeft = RightToLeft.No;
            btnReciverSearch.Size = new System.Drawing.Size(103, 27);
            btnReciverSearch.TabIndex = 269;
            btnReciverSearch.TabStop = false;
            btnReciverSearch.Text = "جستجوی تحویل گیرنده";
            btnReciverSearch.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnReciverSearch.TextImageRelation = TextImageRelation.TextBeforeImage;
            btnReciverSearch.UseVisualStyleBackColor = false;
            btnReciverSearch.Click += btnFatcherSearch_Click;
            // 
            // panel13
            // 
            panel13.BackColor = Color.FromArgb(235, 242, 244);
            panel13.Controls.Add(txtReceipetSearch);
            panel13.Controls.Add(btnRecepientSearch);
            panel13.Dock = DockStyle.Fill;
            panel13.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            panel13.ForeColor = Color.FromArgb(26, 46, 53);
            panel13.Location = new System.Drawing.Point(340, 3);
            panel13.Name = "panel13";
            panel13.Size = new System.Drawing.Size(329, 26);
            panel13.TabIndex = 274;
            // 
            // txtReceipetSearch
            // 
            txtReceipetSearch.BackColor = Color.FromArgb(255, 255, 255);
            txtReceipetSearch.BorderStyle = BorderStyle.None;
            txtReceipetSearch.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            txtReceipetSearch.ForeColor = Color.FromArgb(26, 46, 53);
            txtReceipetSearch.Location = new System.Drawing.Point(3, 2);
            txtReceipetSearch.Margin = new Padding(3, 0, 3, 0);
            txtReceipetSearch.Name = "txtReceipetSearch";
            txtReceipetSearch.Size = new System.Drawing.Size(218, 22);
            txtReceipetSearch.TabIndex = 272;
            // 
            // btnRecepientSearch
            // 
            btnRecepientSearch.BackColor = Color.Transparent;
            btnRecepientSearch.BackgroundImage = Properties.Resources.Wizard24x24;
            btnRecepientSearch.BackgroundImageLayout = ImageLayout.None;
            btnRecepientSearch.FlatAppearance.BorderSize = 0;
            btnRecepientSearch.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnRecepientSearch.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnRecepientSearch.FlatStyle = FlatStyle.Flat;
            btnRecepientSearch.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            btnRecepientSearch.ForeColor = Color.FromArgb(26, 46, 53);
            btnRecepientSearch.Location = new System.Drawing.Point(224, 1);
            btnRecepientSearch.Margin = new Padding(0);
            btnRecepientSearch.Name = "btnRecepientSearch";
            btnRecepientSearch.RightToLeft = RightToLeft.No;
            btnRecepientSearch.Size = new System.Drawing.Size(103, 27);
            btnRecepientSearch.TabIndex = 271;
            btnRecepientSearch.TabStop = false;
            btnRecepientSearch.Text = "جستجوی تحویل دهنده";
            btnRecepientSearch.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnRecepientSearch.TextImageRelation = TextImageRelation.TextBeforeImage;
            btnRecepientSearch.UseVisualStyleBackColor = false;
            btnRecepientSearch.Click += btnRecipientSearch_Click;
            // 
            // panel14
            // 
            panel14.BackColor = Color.FromArgb(235, 242, 244);
            panel14.Controls.Add(txtDeliverSearch);
            panel14.Controls.Add(btnDeliverSearch);
            panel14.Dock = DockStyle.Fill;
            panel14.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            panel14.ForeColor = Color.FromArgb(26, 46, 53);
            panel14.Location = new System.Drawing.Point(3, 3);
            panel14.Name = "panel14";
            panel14.Size = new System.Drawing.Size(331, 26);
            panel14.TabIndex = 275;
            // 
            // txtDeliverSearch
            // 
            txtDeliverSearch.BackColor = Color.FromArgb(255, 255, 255);
            txtDeliverSearch.BorderStyle = BorderStyle.None;
            txtDeliverSearch.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            txtDeliverSearch.ForeColor = Color.FromArgb(26, 46, 53);
            txtDeliverSearch.Location = new System.Drawing.Point(3, 2);
            txtDeliverSearch.Margin = new Padding(3, 0, 3, 0);
            txtDeliverSearch.Name = "txtDeliverSearch";
            txtDeliverSearch.Size = new System.Drawing.Size(218, 22);
            txtDeliverSearch.TabIndex = 272;
            // 
            // btnDeliverSearch
            // 
            btnDeliverSearch.BackColor = Color.Transparent;
            btnDeliverSearch.BackgroundImage = Properties.Resources.Wizard24x24;
            btnDeliverSearch.BackgroundImageLayout = ImageLayout.None;
            btnDeliverSearch.FlatAppearance.BorderSize = 0;
            btnDeliverSearch.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnDeliverSearch.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnDeliverSearch.FlatStyle = FlatStyle.Flat;
            btnDeliverSearch.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            btnDeliverSearch.ForeColor = Color.FromArgb(26, 46, 53);
            btnDeliverSearch.Location = new System.Drawing.Point(224, 1);
            btnDeliverSearch.Margin = new Padding(0);
            btnDeliverSearch.Name = "btnDeliverSearch";
            btnDeliverSearch.RightToLeft = RightToLeft.No;
            btnDeliverSearch.Size = new System.Drawing.Size(103, 27);
            btnDeliverSearch.TabIndex = 271;
            btnDeliverSearch.TabStop = false;
            btnDeliverSearch.Text = "جستجوی تحویل گیرنده";
            btnDeliverSearch.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnDeliverSearch.TextImageRelation = TextImageRelation.TextBeforeImage;
            btnDeliverSearch.UseVisualStyleBackColor = false;
            btnDeliverSearch.Click += btnDeliverSearch_Click;
            // 
            // btnBond
            // 
            btnBond.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnBond.BackColor = Color.Transparent;
            btnBond.BackgroundImage = Properties.Resources.Wizard24x24;
            btnBond.BackgroundImageLayout = ImageLayout.None;
            btnBond.FlatAppearance.BorderSize = 0;
            btnBond.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnBond.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnBond.FlatStyle = FlatStyle.Flat;
            btnBond.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            btnBond.ForeColor = Color.FromArgb(26, 46, 53);
            btnBond.Location = new System.Drawing.Point(608, 39);
            btnBond.Margin = new Padding(0);
            btnBond.Name = "btnBond";
            btnBond.RightToLeft = RightToLeft.No;
            btnBond.Size = new System.Drawing.Size(170, 27);
            btnBond.TabIndex = 260;
            btnBond.Text = "مشخصات با ضمانت سازمانها";
            btnBond.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnBond.TextImageRelation = TextImageRelation.TextBeforeImage;
            btnBond.UseVisualStyleBackColor = false;
            btnBond.Click += btnBond_Click;
            // 
            // grid
            // 
            grid.AllowDrop = true;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToOrderColumns = true;
            grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grid.BackgroundColor = Color.FromArgb(168, 203, 216);
            grid.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("IRANSansX-Light", 8.28F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            grid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            grid.ColumnHeadersHeight = 32;
            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            grid.ContextMenuStrip = contextMenuStrip2;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = Color.FromArgb(115, 206, 225);
            dataGridViewCellStyle2.SelectionForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            grid.DefaultCellStyle = dataGridViewCellStyle2;
            grid.EnableHeadersVisualStyles = false;
            grid.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            grid.Location = new System.Drawing.Point(4, 132);
            grid.Margin = new Padding(3, 1, 3, 1);
            grid.Name = "grid";
            grid.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("IRANSansX-Light", 9.5F);
            dataGridViewCellStyle3.ForeColor = Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            grid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            grid.RowHeadersWidth = 15;
            grid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            grid.Size = new System.Drawing.Size(1068, 370);
            grid.TabIndex = 255;
            grid.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            grid.TotalRowFont = new System.Drawing.Font("IRANSansX-Light", 9.5F);
            grid.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            grid.TotalRowHeight = 25;
            // 
            // contextMenuStrip2
            // 
            contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { cmipoDelete });
            contextMenuStrip2.Name = "contextMenuStrip1";
            contextMenuStrip2.RightToLeft = RightToLeft.Yes;
            contextMenuStrip2.Size = new System.Drawing.Size(129, 26);
            // 
            // cmipoDelete
            // 
            cmipoDelete.Name = "cmipoDelete";
            cmipoDelete.Size = new System.Drawing.Size(128, 22);
            cmipoDelete.Text = "حذف";
            cmipoDelete.Click += delete_Click;
            // 
            // btnDate
            // 
            btnDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnDate.BackColor = Color.Transparent;
            btnDate.BackgroundImage = Properties.Resources.Calendar24x24;
            btnDate.BackgroundImageLayout = ImageLayout.None;
            btnDate.FlatAppearance.BorderSize = 0;
            btnDate.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnDate.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnDate.FlatStyle = FlatStyle.Flat;
            btnDate.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            btnDate.ForeColor = Color.FromArgb(26, 46, 53);
            btnDate.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            btnDate.Location = new System.Drawing.Point(953, 38);
            btnDate.Margin = new Padding(0);
            btnDate.Name = "btnDate";
            btnDate.RightToLeft = RightToLeft.No;
            btnDate.Size = new System.Drawing.Size(102, 27);
            btnDate.TabIndex = 254;
            btnDate.Text = "انتخاب تاریخ";
            btnDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnDate.TextImageRelation = TextImageRelation.TextBeforeImage;
            btnDate.UseVisualStyleBackColor = false;
            btnDate.Click += btnDate_Click;
            // 
            // btnReplyJari
            // 
            btnReplyJari.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnReplyJari.BackColor = Color.Transparent;
            btnReplyJari.BackgroundImage = Properties.Resources.Wizard24x24;
            btnReplyJari.BackgroundImageLayout = ImageLayout.None;
            btnReplyJari.FlatAppearance.BorderSize = 0;
            btnReplyJari.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnReplyJari.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnReplyJari.FlatStyle = FlatStyle.Flat;
            btnReplyJari.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            btnReplyJari.ForeColor = Color.FromArgb(26, 46, 53);
            btnReplyJari.Location = new System.Drawing.Point(681, 9);
            btnReplyJari.Name = "btnReplyJari";
            btnReplyJari.RightToLeft = RightToLeft.No;
            btnReplyJari.Size = new System.Drawing.Size(97, 27);
            btnReplyJari.TabIndex = 237;
            btnReplyJari.Text = "پاسخ جاری";
            btnReplyJari.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnReplyJari.TextImageRelation = TextImageRelation.TextBeforeImage;
            btnReplyJari.UseVisualStyleBackColor = false;
            btnReplyJari.Click += btnReplyJari_Click;
            // 
            // dtpFaktorDate
            // 
            dtpFaktorDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            dtpFaktorDate.BackColor = Color.FromArgb(255, 255, 255);
            dtpFaktorDate.BorderStyle = BorderStyle.None;
            dtpFaktorDate.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            dtpFaktorDate.ForeColor = Color.FromArgb(26, 46, 53);
            dtpFaktorDate.Location = new System.Drawing.Point(871, 40);
            dtpFaktorDate.Mask = "0000/00/00";
            dtpFaktorDate.Name = "dtpFaktorDate";
            dtpFaktorDate.RightToLeft = RightToLeft.No;
            dtpFaktorDate.Size = new System.Drawing.Size(78, 22);
            dtpFaktorDate.TabIndex = 253;
            dtpFaktorDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            dtpFaktorDate.TextMaskFormat = System.Windows.Forms.MaskFormat.IncludePromptAndLiterals;
            // 
            // txtFaktorNumber
            // 
            txtFaktorNumber.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtFaktorNumber.BackColor = Color.FromArgb(255, 255, 255);
            txtFaktorNumber.BorderStyle = BorderStyle.None;
            txtFaktorNumber.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            txtFaktorNumber.ForeColor = Color.FromArgb(26, 46, 53);
            txtFaktorNumber.Location = new System.Drawing.Point(607, 9);
            txtFaktorNumber.Margin = new Padding(2, 0, 2, 0);
            txtFaktorNumber.Name = "txtFaktorNumber";
            txtFaktorNumber.RightToLeft = RightToLeft.No;
            txtFaktorNumber.Size = new System.Drawing.Size(68, 22);
            txtFaktorNumber.TabIndex = 238;
            txtFaktorNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            txtFaktorNumber.KeyPress += txtFaktorNumber_KeyPress;
            txtFaktorNumber.Leave += txtFaktorNumber_Leave;
            // 
            // txtOperatorGeneral
            // 
            txtOperatorGeneral.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtOperatorGeneral.BackColor = Color.FromArgb(240, 245, 247);
            txtOperatorGeneral.BorderStyle = BorderStyle.None;
            txtOperatorGeneral.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            txtOperatorGeneral.ForeColor = Color.FromArgb(74, 93, 102);
            txtOperatorGeneral.Location = new System.Drawing.Point(176, 9);
            txtOperatorGeneral.Margin = new Padding(2, 0, 2, 0);
            txtOperatorGeneral.Name = "txtOperatorGeneral";
            txtOperatorGeneral.ReadOnly = true;
            txtOperatorGeneral.Size = new System.Drawing.Size(428, 22);
            txtOperatorGeneral.TabIndex = 250;
            // 
            // txtCreateDatetime
            // 
            txtCreateDatetime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtCreateDatetime.AutoSize = true;
            txtCreateDatetime.BackColor = Color.Transparent;
            txtCreateDatetime.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            txtCreateDatetime.ForeColor = Color.FromArgb(26, 46, 53);
            txtCreateDatetime.Location = new System.Drawing.Point(404, 43);
            txtCreateDatetime.Margin = new Padding(4, 0, 4, 0);
            txtCreateDatetime.Name = "txtCreateDatetime";
            txtCreateDatetime.RightToLeft = RightToLeft.Yes;
            txtCreateDatetime.Size = new System.Drawing.Size(75, 22);
            txtCreateDatetime.TabIndex = 248;
            txtCreateDatetime.Text = "توسط - تاریخ";
            // 
            // lblCreateDatetime
            // 
            lblCreateDatetime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblCreateDatetime.AutoSize = true;
            lblCreateDatetime.BackColor = Color.Transparent;
            lblCreateDatetime.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            lblCreateDatetime.ForeColor = Color.FromArgb(26, 46, 53);
            lblCreateDatetime.Location = new System.Drawing.Point(295, 43);
            lblCreateDatetime.Margin = new Padding(4, 0, 4, 0);
            lblCreateDatetime.MinimumSize = new System.Drawing.Size(105, 0);
            lblCreateDatetime.Name = "lblCreateDatetime";
            lblCreateDatetime.RightToLeft = RightToLeft.Yes;
            lblCreateDatetime.Size = new System.Drawing.Size(105, 22);
            lblCreateDatetime.TabIndex = 247;
            lblCreateDatetime.Text = "زمان ایجاد سطح";
            // 
            // lblLastEditDatetime
            // 
            lblLastEditDatetime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblLastEditDatetime.AutoSize = true;
            lblLastEditDatetime.BackColor = Color.Transparent;
            lblLastEditDatetime.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            lblLastEditDatetime.ForeColor = Color.FromArgb(26, 46, 53);
            lblLastEditDatetime.Location = new System.Drawing.Point(125, 43);
            lblLastEditDatetime.Margin = new Padding(4, 0, 4, 0);
            lblLastEditDatetime.Name = "lblLastEditDatetime";
            lblLastEditDatetime.RightToLeft = RightToLeft.Yes;
            lblLastEditDatetime.Size = new System.Drawing.Size(61, 22);
            lblLastEditDatetime.TabIndex = 246;
            lblLastEditDatetime.Text = "اصلاح زمان";
            // 
            // lblOperatorGeneral
            // 
            lblOperatorGeneral.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblOperatorGeneral.AutoSize = true;
            lblOperatorGeneral.BackColor = Color.Transparent;
            lblOperatorGeneral.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            lblOperatorGeneral.ForeColor = Color.FromArgb(26, 46, 53);
            lblOperatorGeneral.Location = new System.Drawing.Point(16, 43);
            lblOperatorGeneral.Margin = new Padding(4, 0, 4, 0);
            lblOperatorGeneral.MinimumSize = new System.Drawing.Size(105, 0);
            lblOperatorGeneral.Name = "lblOperatorGeneral";
            lblOperatorGeneral.RightToLeft = RightToLeft.Yes;
            lblOperatorGeneral.Size = new System.Drawing.Size(105, 22);
            lblOperatorGeneral.TabIndex = 245;
            lblOperatorGeneral.Text = "توسط - تاریخ ویرایش";
            // 
            // txtMainInvoice
            // 
            txtMainInvoice.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtMainInvoice.BackColor = Color.FromArgb(255, 255, 255);
            txtMainInvoice.BorderStyle = BorderStyle.None;
            txtMainInvoice.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            txtMainInvoice.ForeColor = Color.FromArgb(26, 46, 53);
            txtMainInvoice.Location = new System.Drawing.Point(5, 71);
            txtMainInvoice.Margin = new Padding(2, 0, 2, 0);
            txtMainInvoice.Name = "txtMainInvoice";
            txtMainInvoice.RightToLeft = RightToLeft.Yes;
            txtMainInvoice.Size = new System.Drawing.Size(944, 22);
            txtMainInvoice.TabIndex = 240;
            // 
            // txtOperatorLastModifyGeneral
            // 
            txtOperatorLastModifyGeneral.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtOperatorLastModifyGeneral.BackColor = Color.FromArgb(255, 255, 255);
            txtOperatorLastModifyGeneral.BorderStyle = BorderStyle.None;
            txtOperatorLastModifyGeneral.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            txtOperatorLastModifyGeneral.ForeColor = Color.FromArgb(26, 46, 53);
            txtOperatorLastModifyGeneral.Location = new System.Drawing.Point(871, 9);
            txtOperatorLastModifyGeneral.Margin = new Padding(2, 0, 2, 0);
            txtOperatorLastModifyGeneral.Name = "txtOperatorLastModifyGeneral";
            txtOperatorLastModifyGeneral.RightToLeft = RightToLeft.No;
            txtOperatorLastModifyGeneral.Size = new System.Drawing.Size(105, 22);
            txtOperatorLastModifyGeneral.TabIndex = 241;
            txtOperatorLastModifyGeneral.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblCustomerTitle
            // 
            lblCustomerTitle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblCustomerTitle.AutoSize = true;
            lblCustomerTitle.BackColor = Color.Transparent;
            lblCustomerTitle.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            lblCustomerTitle.ForeColor = Color.FromArgb(26, 46, 53);
            lblCustomerTitle.Location = new System.Drawing.Point(984, 13);
            lblCustomerTitle.Margin = new Padding(4, 0, 4, 0);
            lblCustomerTitle.Name = "lblCustomerTitle";
            lblCustomerTitle.RightToLeft = RightToLeft.Yes;
            lblCustomerTitle.Size = new System.Drawing.Size(72, 22);
            lblCustomerTitle.TabIndex = 244;
            lblCustomerTitle.Text = "مشتری";
            // 
            // tpOLAP
            // 
            tpOLAP.BackColor = Color.FromArgb(235, 242, 244);
            tpOLAP.Controls.Add(textBox16);
            tpOLAP.Controls.Add(label30);
            tpOLAP.Controls.Add(textBox20);
            tpOLAP.Controls.Add(textBox21);
            tpOLAP.Controls.Add(textBox22);
            tpOLAP.Controls.Add(label31);
            tpOLAP.Controls.Add(textBox23);
            tpOLAP.Controls.Add(label32);
            tpOLAP.Controls.Add(textBox24);
            tpOLAP.Controls.Add(label33);
            tpOLAP.Controls.Add(textBox25);
            tpOLAP.Controls.Add(label34);
            tpOLAP.Controls.Add(label35);
            tpOLAP.Controls.Add(label36);
            tpOLAP.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            tpOLAP.ForeColor = Color.FromArgb(26, 46, 53);
            tpOLAP.Location = new System.Drawing.Point(0, 32);
            tpOLAP.Name = "tpOLAP";
            tpOLAP.Padding = new System.Windows.Forms.Padding(3);
            tpOLAP.Size = new System.Drawing.Size(1076, 505);
            tpOLAP.TabIndex = 1;
            tpOLAP.Text = "مشخصات فروش اولیه";
            // 
            // textBox16
            // 
            textBox16.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            textBox16.BackColor = Color.FromArgb(240, 245, 247);
            textBox16.BorderStyle = BorderStyle.None;
            textBox16.Enabled = false;
            textBox16.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            textBox16.ForeColor = Color.FromArgb(74, 93, 102);
            textBox16.Location = new System.Drawing.Point(822, 155);
            textBox16.Margin = new Padding(2, 0, 2, 0);
            textBox16.Name = "textBox16";
            textBox16.ReadOnly = true;
            textBox16.Size = new System.Drawing.Size(80, 22);
            textBox16.TabIndex = 295;
            textBox16.TabStop = false;
            // 
            // label30
            // 
            label30.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label30.AutoSize = true;
            label30.BackColor = Color.Transparent;
            label30.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            label30.ForeColor = Color.FromArgb(26, 46, 53);
            label30.Location = new System.Drawing.Point(910, 158);
            label30.Margin = new Padding(4, 0, 4, 0);
            label30.Name = "label30";
            label30.Size = new System.Drawing.Size(74, 22);
            label30.TabIndex = 296;
            label30.Text = "مبلغ بیعانه";
            // 
            // textBox20
            // 
            textBox20.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            textBox20.BackColor = Color.FromArgb(240, 245, 247);
            textBox20.BorderStyle = BorderStyle.None;
            textBox20.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            textBox20.ForeColor = Color.FromArgb(74, 93, 102);
            textBox20.Location = new System.Drawing.Point(611, 62);
            textBox20.Margin = new Padding(2, 0, 2, 0);
            textBox20.Name = "textBox20";
            textBox20.ReadOnly = true;
            textBox20.Size = new System.Drawing.Size(291, 22);
            textBox20.TabIndex = 290;
            // 
            // textBox21
            // 
            textBox21.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            textBox21.BackColor = Color.FromArgb(240, 245, 247);
            textBox21.BorderStyle = BorderStyle.None;
            textBox21.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            textBox21.ForeColor = Color.FromArgb(74, 93, 102);
            textBox21.Location = new System.Drawing.Point(611, 32);
            textBox21.Margin = new Padding(2, 0, 2, 0);
            textBox21.Name = "textBox21";
            textBox21.ReadOnly = true;
            textBox21.Size = new System.Drawing.Size(291, 22);
            textBox21.TabIndex = 289;
            // 
            // textBox22
            // 
            textBox22.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            textBox22.BackColor = Color.FromArgb(240, 245, 247);
            textBox22.BorderStyle = BorderStyle.None;
            textBox22.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            textBox22.ForeColor = Color.FromArgb(74, 93, 102);
            textBox22.Location = new System.Drawing.Point(611, 125);
            textBox22.Margin = new Padding(2, 0, 2, 0);
            textBox22.Name = "textBox22";
            textBox22.ReadOnly = true;
            textBox22.Size = new System.Drawing.Size(80, 22);
            textBox22.TabIndex = 294;
            // 
            // label31
            // 
            label31.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label31.AutoSize = true;
            label31.BackColor = Color.Transparent;
            label31.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            label31.ForeColor = Color.FromArgb(26, 46, 53);
            label31.Location = new System.Drawing.Point(697, 128);
            label31.Name = "label31";
            label31.Size = new System.Drawing.Size(86, 22);
            label31.TabIndex = 283;
            label31.Text = "درصد مالیات :";
            // 
            // textBox23
            // 
            textBox23.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            textBox23.BackColor = Color.FromArgb(240, 245, 247);
            textBox23.BorderStyle = BorderStyle.None;
            textBox23.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            textBox23.ForeColor = Color.FromArgb(74, 93, 102);
            textBox23.Location = new System.Drawing.Point(822, 125);
            textBox23.Margin = new Padding(2, 0, 2, 0);
            textBox23.Name = "textBox23";
            textBox23.ReadOnly = true;
            textBox23.Size = new System.Drawing.Size(80, 22);
            textBox23.TabIndex = 293;
            // 
            // label32
            // 
            label32.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label32.AutoSize = true;
            label32.BackColor = Color.Transparent;
            label32.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            label32.ForeColor = Color.FromArgb(26, 46, 53);
            label32.Location = new System.Drawing.Point(910, 128);
            label32.Name = "label32";
            label32.Size = new System.Drawing.Size(89, 22);
            label32.TabIndex = 284;
            label32.Text = "درصد عوارض :";
            // 
            // textBox24
            // 
            textBox24.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            textBox24.BackColor = Color.FromArgb(240, 245, 247);
            textBox24.BorderStyle = BorderStyle.None;
            textBox24.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            textBox24.ForeColor = Color.FromArgb(74, 93, 102);
            textBox24.Location = new System.Drawing.Point(611, 93);
            textBox24.Margin = new Padding(2, 0, 2, 0);
            textBox24.Name = "textBox24";
            textBox24.ReadOnly = true;
            textBox24.Size = new System.Drawing.Size(80, 22);
            textBox24.TabIndex = 292;
            // 
            // label33
            // 
            label33.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label33.AutoSize = true;
            label33.BackColor = Color.Transparent;
            label33.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            label33.ForeColor = Color.FromArgb(26, 46, 53);
            label33.Location = new System.Drawing.Point(697, 96);
            label33.Name = "label33";
            label33.Size = new System.Drawing.Size(58, 22);
            label33.TabIndex = 285;
            label33.Text = "محصول :";
            // 
            // textBox25
            // 
            textBox25.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            textBox25.BackColor = Color.FromArgb(240, 245, 247);
            textBox25.BorderStyle = BorderStyle.None;
            textBox25.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            textBox25.ForeColor = Color.FromArgb(74, 93, 102);
            textBox25.Location = new System.Drawing.Point(822, 93);
            textBox25.Margin = new Padding(2, 0, 2, 0);
            textBox25.Name = "textBox25";
            textBox25.ReadOnly = true;
            textBox25.Size = new System.Drawing.Size(80, 22);
            textBox25.TabIndex = 291;
            // 
            // label34
            // 
            label34.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label34.AutoSize = true;
            label34.BackColor = Color.Transparent;
            label34.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            label34.ForeColor = Color.FromArgb(26, 46, 53);
            label34.Location = new System.Drawing.Point(910, 96);
            label34.Name = "label34";
            label34.Size = new System.Drawing.Size(61, 22);
            label34.TabIndex = 286;
            label34.Text = "70% نقدی";
            // 
            // label35
            // 
            label35.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label35.AutoSize = true;
            label35.BackColor = Color.Transparent;
            label35.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            label35.ForeColor = Color.FromArgb(26, 46, 53);
            label35.Location = new System.Drawing.Point(910, 65);
            label35.Name = "label35";
            label35.Size = new System.Drawing.Size(94, 22);
            label35.TabIndex = 287;
            label35.Text = "با تضمین شرکت :";
            // 
            // label36
            // 
            label36.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label36.AutoSize = true;
            label36.BackColor = Color.Transparent;
            label36.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            label36.ForeColor = Color.FromArgb(26, 46, 53);
            label36.Location = new System.Drawing.Point(910, 35);
            label36.Name = "label36";
            label36.Size = new System.Drawing.Size(79, 22);
            label36.TabIndex = 288;
            label36.Text = "با تضمین بانک";
            // 
            // txtOLAPFinalPrice
            // 
            txtOLAPFinalPrice.BackColor = Color.FromArgb(240, 245, 247);
            txtOLAPFinalPrice.BorderStyle = BorderStyle.None;
            txtOLAPFinalPrice.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            txtOLAPFinalPrice.ForeColor = Color.FromArgb(74, 93, 102);
            txtOLAPFinalPrice.Location = new System.Drawing.Point(104, 2);
            txtOLAPFinalPrice.Margin = new Padding(2, 0, 2, 0);
            txtOLAPFinalPrice.Name = "txtOLAPFinalPrice";
            txtOLAPFinalPrice.ReadOnly = true;
            txtOLAPFinalPrice.RightToLeft = RightToLeft.Yes;
            txtOLAPFinalPrice.Size = new System.Drawing.Size(206, 22);
            txtOLAPFinalPrice.TabIndex = 258;
            txtOLAPFinalPrice.TabStop = false;
            txtOLAPFinalPrice.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btnCallOriginFaktorNumber
            // 
            btnCallOriginFaktorNumber.BackColor = Color.Transparent;
            btnCallOriginFaktorNumber.BackgroundImage = Properties.Resources.Wizard24x24;
            btnCallOriginFaktorNumber.BackgroundImageLayout = ImageLayout.None;
            btnCallOriginFaktorNumber.FlatAppearance.BorderSize = 0;
            btnCallOriginFaktorNumber.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnCallOriginFaktorNumber.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnCallOriginFaktorNumber.FlatStyle = FlatStyle.Flat;
            btnCallOriginFaktorNumber.Font = new System.Drawing.Font("IRANSansX-Light", 9.2F);
            btnCallOriginFaktorNumber.ForeColor = Color.FromArgb(26, 46, 53);
            btnCallOriginFaktorNumber.Location = new System.Drawing.Point(4, 0);
            btnCallOriginFaktorNumber.Margin = new Padding(0);
            btnCallOriginFaktorNumber.Name = "btnCallOriginFaktorNumber";
            btnCallOriginFaktorNumber.RightToLeft = RightToLeft.No;
            btnCallOriginFaktorNumber.Size = new System.Drawing.Size(97, 27);
            btnCallOriginFaktorNumber.TabIndex = 257;
            btnCallOriginFaktorNumber.Text = "فاکتور اصلی";
            btnCallOriginFaktorNumber.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnCallOriginFaktorNumber.TextImageRelation = TextImageRelation.TextBeforeImage;
            btnCallOriginFaktorNumber.UseVisualStyleBackColor = false;
            btnCallOriginFaktorNumber.Click += btnCallOriginFaktorNumber_Click;
            // 
            // FrmSaleReturnInvoice
            // 
            AcceptButton = btnConfirm;
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(1084, 611);
            Controls.Add(txtOLAPFinalPrice);
            Controls.Add(customTabControl1);
            Controls.Add(btnCallOriginFaktorNumber);
            Controls.Add(btnConfirm);
            Controls.Add(btnCancel);
            Controls.Add(btnSave);
            Controls.Add(toolbar);
            MinimumFormSize = new System.Drawing.Size(1100, 650);
            MinimumSize = new System.Drawing.Size(1100, 650);
            Name = "FrmSaleReturnInvoice";
            Text = "فاکتور برگشت از فروش";
            customTabControl1.ResumeLayout(false);
            tpGeneral.ResumeLayout(false);
            tpGeneral.PerformLayout();
            tableLayoutPanel6.ResumeLayout(false);
            panel11.ResumeLayout(false);
            panel13.ResumeLayout(false);
            panel14.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)grid).EndInit();
            contextMenuStrip2.ResumeLayout(false);
            tpOLAP.ResumeLayout(false);
            tpOLAP.PerformLayout();
            ResumeLayout(false);
        }



        #endregion
        private BaseToolbar toolbar;
        private Button btnConfirm;
        private Button btnCancel;
        private Button btnSave;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.ToolStripMenuItem cmipoDelete;
        private System.Windows.Forms.Button btnReciverSearch;
        private System.Windows.Forms.Button btnDeliverSearch;
        private System.Windows.Forms.Button btnDate;
        private System.Windows.Forms.MaskedTextBox dtpFaktorDate;
        private System.Windows.Forms.TextBox txtFaktorNumber;
        private System.Windows.Forms.TextBox txtOperatorGeneral;
        private System.Windows.Forms.Label txtCreateDatetime;
        private System.Windows.Forms.Label lblCreateDatetime;
        private System.Windows.Forms.Label lblLastEditDatetime;
        private System.Windows.Forms.Label lblOperatorGeneral;
        private System.Windows.Forms.TextBox txtMainInvoice;
        private System.Windows.Forms.TextBox txtOperatorLastModifyGeneral;
        private System.Windows.Forms.Label lblCustomerTitle;
        private System.Windows.Forms.Button btnReplyJari;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.TextBox txtReciverSearch;
        private System.Windows.Forms.Panel panel13;
        private System.Windows.Forms.TextBox txtReceipetSearch;
        private System.Windows.Forms.Button btnRecepientSearch;
        private System.Windows.Forms.Panel panel14;
        private System.Windows.Forms.TextBox txtDeliverSearch;
        private DataGridViewTotals grid;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.Button btnMoveDown;
        private System.Windows.Forms.Button btnMoveUp;
        private System.Windows.Forms.Button btnRequestAprove;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private Button btnBond;
        private Button btnCallOriginFaktorNumber;
        private TabPage tpOLAP;
        private TextBox textBox16;
        private Label label30;
        private TextBox textBox20;
        private TextBox textBox21;
        private TextBox textBox22;
        private Label label31;
        private TextBox textBox23;
        private Label label32;
        private TextBox textBox24;
        private Label label33;
        private TextBox textBox25;
        private Label label34;
        private Label label35;
        private Label label36;
        private TextBox txtOLAPFinalPrice;
        private CustomTabControl customTabControl1;
    }
}
