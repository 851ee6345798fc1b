namespace Belvivex.App.Forms.sp
{
    public partial class FrmSaleOrder : Belvivex.App.Forms.Common.BaseForm
    {
        private void InitializeComponent()
        {
            components = new global::System.ComponentModel.Container();
            global::System.Windows.Forms.DataGridViewCellStyle columnHeaderStyle = new global::System.Windows.Forms.DataGridViewCellStyle();
            global::System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new global::System.Windows.Forms.DataGridViewCellStyle();
            global::System.Windows.Forms.DataGridViewCellStyle rowHeaderStyle = new global::System.Windows.Forms.DataGridViewCellStyle();
            toolbar = new Belvivex.App.Controls.BaseToolbar();
            acceptButton = new global::System.Windows.Forms.Button();
            cancelButton = new global::System.Windows.Forms.Button();
            applyButton = new global::System.Windows.Forms.Button();
            tabControl = new Belvivex.App.Controls.CustomTabControl();
            mainTabPage = new global::System.Windows.Forms.TabPage();
            moveDownButton = new global::System.Windows.Forms.Button();
            moveUpButton = new global::System.Windows.Forms.Button();
            notesLookupButton = new global::System.Windows.Forms.Button();
            filterTableLayout = new global::System.Windows.Forms.TableLayoutPanel();
            filterPanel1 = new global::System.Windows.Forms.Panel();
            filterTextBox1 = new global::System.Windows.Forms.TextBox();
            filterButton1 = new global::System.Windows.Forms.Button();
            filterPanel2 = new global::System.Windows.Forms.Panel();
            filterTextBox2 = new global::System.Windows.Forms.TextBox();
            filterButton2 = new global::System.Windows.Forms.Button();
            filterPanel3 = new global::System.Windows.Forms.Panel();
            filterTextBox3 = new global::System.Windows.Forms.TextBox();
            filterButton3 = new global::System.Windows.Forms.Button();
            infoCaptionLabel2 = new global::System.Windows.Forms.Label();
            infoValueLabel2 = new global::System.Windows.Forms.Label();
            infoCaptionLabel4 = new global::System.Windows.Forms.Label();
            infoValueLabel4 = new global::System.Windows.Forms.Label();
            optionsButton = new global::System.Windows.Forms.Button();
            itemsGrid = new Belvivex.App.Controls.DataGridViewTotals();
            gridContextMenu = new global::System.Windows.Forms.ContextMenuStrip(components);
            gridMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            dateButton = new global::System.Windows.Forms.Button();
            codeLookupButton = new global::System.Windows.Forms.Button();
            dateMaskedTextBox = new global::System.Windows.Forms.MaskedTextBox();
            codeTextBox = new global::System.Windows.Forms.TextBox();
            nameTextBox = new global::System.Windows.Forms.TextBox();
            infoCaptionLabel1 = new global::System.Windows.Forms.Label();
            infoValueLabel1 = new global::System.Windows.Forms.Label();
            infoCaptionLabel3 = new global::System.Windows.Forms.Label();
            infoValueLabel3 = new global::System.Windows.Forms.Label();
            notesTextBox = new global::System.Windows.Forms.TextBox();
            numberTextBox = new global::System.Windows.Forms.TextBox();
            numberLabel = new global::System.Windows.Forms.Label();
            detailsTabPage = new global::System.Windows.Forms.TabPage();
            detailTextBox7 = new global::System.Windows.Forms.TextBox();
            detailLabel7 = new global::System.Windows.Forms.Label();
            detailTextBox2 = new global::System.Windows.Forms.TextBox();
            detailTextBox1 = new global::System.Windows.Forms.TextBox();
            detailTextBox6 = new global::System.Windows.Forms.TextBox();
            detailLabel6 = new global::System.Windows.Forms.Label();
            detailTextBox5 = new global::System.Windows.Forms.TextBox();
            detailLabel5 = new global::System.Windows.Forms.Label();
            detailTextBox4 = new global::System.Windows.Forms.TextBox();
            detailLabel4 = new global::System.Windows.Forms.Label();
            detailTextBox3 = new global::System.Windows.Forms.TextBox();
            detailLabel3 = new global::System.Windows.Forms.Label();
            detailLabel2 = new global::System.Windows.Forms.Label();
            detailLabel1 = new global::System.Windows.Forms.Label();
            headerInfoTextBox = new global::System.Windows.Forms.TextBox();
            headerWizardButton = new global::System.Windows.Forms.Button();
            tabControl.SuspendLayout();
            mainTabPage.SuspendLayout();
            filterTableLayout.SuspendLayout();
            filterPanel1.SuspendLayout();
            filterPanel2.SuspendLayout();
            filterPanel3.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)itemsGrid).BeginInit();
            gridContextMenu.SuspendLayout();
            detailsTabPage.SuspendLayout();
            SuspendLayout();
            // 
            // toolbar
            // 
            toolbar.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            toolbar.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            toolbar.BackColor = global::System.Drawing.Color.FromArgb(235, 242, 244);
            toolbar.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            toolbar.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            toolbar.Location = new global::System.Drawing.Point(277, 0);
            toolbar.Margin = new global::System.Windows.Forms.Padding(0);
            toolbar.MinimumSize = new global::System.Drawing.Size(500, 24);
            toolbar.Name = ela.jfo.YO();
            toolbar.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            toolbar.Size = new global::System.Drawing.Size(802, 27);
            toolbar.TabIndex = 0;
            // 
            // acceptButton
            // 
            acceptButton.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right;
            acceptButton.BackColor = global::System.Drawing.Color.FromArgb(168, 203, 216);
            acceptButton.FlatAppearance.BorderSize = 0;
            acceptButton.FlatAppearance.MouseDownBackColor = global::System.Drawing.Color.FromArgb(0, 118, 146);
            acceptButton.FlatAppearance.MouseOverBackColor = global::System.Drawing.Color.FromArgb(12, 138, 166);
            acceptButton.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            acceptButton.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            acceptButton.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            acceptButton.Location = new global::System.Drawing.Point(755, 574);
            acceptButton.Margin = new global::System.Windows.Forms.Padding(4, 4, 4, 4);
            acceptButton.Name = ela.jfo.aIp();
            acceptButton.Size = new global::System.Drawing.Size(100, 27);
            acceptButton.TabIndex = 231;
            acceptButton.Text = ela.jfo.aIQ();
            acceptButton.UseVisualStyleBackColor = false;
            acceptButton.Click += new global::System.EventHandler(AcceptButton_Click);
            // 
            // cancelButton
            // 
            cancelButton.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right;
            cancelButton.BackColor = global::System.Drawing.Color.FromArgb(168, 203, 216);
            cancelButton.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
            cancelButton.FlatAppearance.BorderSize = 0;
            cancelButton.FlatAppearance.MouseDownBackColor = global::System.Drawing.Color.FromArgb(0, 118, 146);
            cancelButton.FlatAppearance.MouseOverBackColor = global::System.Drawing.Color.FromArgb(12, 138, 166);
            cancelButton.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            cancelButton.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            cancelButton.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            cancelButton.Location = new global::System.Drawing.Point(969, 574);
            cancelButton.Margin = new global::System.Windows.Forms.Padding(4, 4, 4, 4);
            cancelButton.Name = ela.jfo.lz();
            cancelButton.Size = new global::System.Drawing.Size(100, 27);
            cancelButton.TabIndex = 233;
            cancelButton.Text = ela.jfo.Rs();
            cancelButton.UseVisualStyleBackColor = false;
            cancelButton.Click += new global::System.EventHandler(CancelButton_Click);
            // 
            // applyButton
            // 
            applyButton.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right;
            applyButton.BackColor = global::System.Drawing.Color.FromArgb(168, 203, 216);
            applyButton.FlatAppearance.BorderSize = 0;
            applyButton.FlatAppearance.MouseDownBackColor = global::System.Drawing.Color.FromArgb(0, 118, 146);
            applyButton.FlatAppearance.MouseOverBackColor = global::System.Drawing.Color.FromArgb(12, 138, 166);
            applyButton.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            applyButton.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            applyButton.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            applyButton.Location = new global::System.Drawing.Point(862, 574);
            applyButton.Margin = new global::System.Windows.Forms.Padding(4, 4, 4, 4);
            applyButton.Name = ela.jfo.aIq();
            applyButton.Size = new global::System.Drawing.Size(100, 27);
            applyButton.TabIndex = 232;
            applyButton.Text = ela.jfo.aIR();
            applyButton.UseVisualStyleBackColor = false;
            applyButton.Click += new global::System.EventHandler(ApplyButton_Click);
            // 
            // tabControl
            // 
            tabControl.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            tabControl.Controls.Add(mainTabPage);
            tabControl.Controls.Add(detailsTabPage);
            tabControl.DrawMode = global::System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            tabControl.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            tabControl.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            tabControl.ItemSize = new global::System.Drawing.Size(80, 32);
            tabControl.Location = new global::System.Drawing.Point(4, 33);
            tabControl.MaxTabWidth = 160;
            tabControl.Name = ela.jfo.vY();
            tabControl.Padding = new global::System.Drawing.Point(0, 0);
            tabControl.RightToLeftLayout = true;
            tabControl.SelectedIndex = 0;
            tabControl.Size = new global::System.Drawing.Size(1076, 537);
            tabControl.SizeMode = global::System.Windows.Forms.TabSizeMode.Fixed;
            tabControl.TabIndex = 237;
            // 
            // mainTabPage
            // 
            mainTabPage.BackColor = global::System.Drawing.Color.FromArgb(235, 242, 244);
            mainTabPage.Controls.Add(moveDownButton);
            mainTabPage.Controls.Add(moveUpButton);
            mainTabPage.Controls.Add(notesLookupButton);
            mainTabPage.Controls.Add(filterTableLayout);
            mainTabPage.Controls.Add(infoCaptionLabel2);
            mainTabPage.Controls.Add(infoValueLabel2);
            mainTabPage.Controls.Add(infoCaptionLabel4);
            mainTabPage.Controls.Add(infoValueLabel4);
            mainTabPage.Controls.Add(optionsButton);
            mainTabPage.Controls.Add(itemsGrid);
            mainTabPage.Controls.Add(dateButton);
            mainTabPage.Controls.Add(codeLookupButton);
            mainTabPage.Controls.Add(dateMaskedTextBox);
            mainTabPage.Controls.Add(codeTextBox);
            mainTabPage.Controls.Add(nameTextBox);
            mainTabPage.Controls.Add(infoCaptionLabel1);
            mainTabPage.Controls.Add(infoValueLabel1);
            mainTabPage.Controls.Add(infoCaptionLabel3);
            mainTabPage.Controls.Add(infoValueLabel3);
            mainTabPage.Controls.Add(notesTextBox);
            mainTabPage.Controls.Add(numberTextBox);
            mainTabPage.Controls.Add(numberLabel);
            mainTabPage.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            mainTabPage.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            mainTabPage.Location = new global::System.Drawing.Point(0, 32);
            mainTabPage.Name = ela.jfo.aIr();
            mainTabPage.Padding = new global::System.Windows.Forms.Padding(3, 3, 3, 3);
            mainTabPage.Size = new global::System.Drawing.Size(1076, 505);
            mainTabPage.TabIndex = 0;
            mainTabPage.Text = ela.jfo.aIS();
            // 
            // moveDownButton
            // 
            moveDownButton.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            moveDownButton.BackColor = global::System.Drawing.Color.Transparent;
            moveDownButton.BackgroundImage = global::Belvivex.App.Properties.Resources.Down24x24;
            moveDownButton.BackgroundImageLayout = global::System.Windows.Forms.ImageLayout.None;
            moveDownButton.FlatAppearance.BorderSize = 0;
            moveDownButton.FlatAppearance.MouseDownBackColor = global::System.Drawing.Color.FromArgb(0, 118, 146);
            moveDownButton.FlatAppearance.MouseOverBackColor = global::System.Drawing.Color.FromArgb(12, 138, 166);
            moveDownButton.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            moveDownButton.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            moveDownButton.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            moveDownButton.Location = new global::System.Drawing.Point(1046, 103);
            moveDownButton.Margin = new global::System.Windows.Forms.Padding(0, 0, 0, 0);
            moveDownButton.Name = ela.jfo.aIs();
            moveDownButton.Size = new global::System.Drawing.Size(26, 27);
            moveDownButton.TabIndex = 307;
            moveDownButton.UseVisualStyleBackColor = false;
            moveDownButton.Click += new global::System.EventHandler(MoveDownButton_Click);
            // 
            // moveUpButton
            // 
            moveUpButton.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            moveUpButton.BackColor = global::System.Drawing.Color.Transparent;
            moveUpButton.BackgroundImage = global::Belvivex.App.Properties.Resources.Up24x24;
            moveUpButton.BackgroundImageLayout = global::System.Windows.Forms.ImageLayout.None;
            moveUpButton.FlatAppearance.BorderSize = 0;
            moveUpButton.FlatAppearance.MouseDownBackColor = global::System.Drawing.Color.FromArgb(0, 118, 146);
            moveUpButton.FlatAppearance.MouseOverBackColor = global::System.Drawing.Color.FromArgb(12, 138, 166);
            moveUpButton.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            moveUpButton.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            moveUpButton.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            moveUpButton.Location = new global::System.Drawing.Point(1014, 103);
            moveUpButton.Name = ela.jfo.aIT();
            moveUpButton.Size = new global::System.Drawing.Size(26, 27);
            moveUpButton.TabIndex = 306;
            moveUpButton.UseVisualStyleBackColor = false;
            moveUpButton.Click += new global::System.EventHandler(MoveUpButton_Click);
            // 
            // notesLookupButton
            // 
            notesLookupButton.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            notesLookupButton.BackColor = global::System.Drawing.Color.Transparent;
            notesLookupButton.BackgroundImage = global::Belvivex.App.Properties.Resources.Wizard24x24;
            notesLookupButton.BackgroundImageLayout = global::System.Windows.Forms.ImageLayout.None;
            notesLookupButton.FlatAppearance.BorderSize = 0;
            notesLookupButton.FlatAppearance.MouseDownBackColor = global::System.Drawing.Color.FromArgb(0, 118, 146);
            notesLookupButton.FlatAppearance.MouseOverBackColor = global::System.Drawing.Color.FromArgb(12, 138, 166);
            notesLookupButton.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            notesLookupButton.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            notesLookupButton.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            notesLookupButton.Location = new global::System.Drawing.Point(955, 71);
            notesLookupButton.Margin = new global::System.Windows.Forms.Padding(0, 0, 0, 0);
            notesLookupButton.Name = ela.jfo.ajb();
            notesLookupButton.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
            notesLookupButton.Size = new global::System.Drawing.Size(112, 27);
            notesLookupButton.TabIndex = 278;
            notesLookupButton.TabStop = false;
            notesLookupButton.Text = ela.jfo.aMM();
            notesLookupButton.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            notesLookupButton.TextImageRelation = global::System.Windows.Forms.TextImageRelation.TextBeforeImage;
            notesLookupButton.UseVisualStyleBackColor = false;
            notesLookupButton.Click += new global::System.EventHandler(NotesLookupButton_Click);
            // 
            // filterTableLayout
            // 
            filterTableLayout.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            filterTableLayout.BackColor = global::System.Drawing.Color.FromArgb(235, 242, 244);
            filterTableLayout.ColumnCount = 3;
            filterTableLayout.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 33.333332F));
            filterTableLayout.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 33.333336F));
            filterTableLayout.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 33.333336F));
            filterTableLayout.Controls.Add(filterPanel1, 0, 0);
            filterTableLayout.Controls.Add(filterPanel2, 1, 0);
            filterTableLayout.Controls.Add(filterPanel3, 2, 0);
            filterTableLayout.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            filterTableLayout.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            filterTableLayout.Location = new global::System.Drawing.Point(2, 100);
            filterTableLayout.Name = ela.jfo.re();
            filterTableLayout.RowCount = 1;
            filterTableLayout.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 100F));
            filterTableLayout.Size = new global::System.Drawing.Size(1007, 32);
            filterTableLayout.TabIndex = 277;
            // 
            // filterPanel1
            // 
            filterPanel1.BackColor = global::System.Drawing.Color.FromArgb(235, 242, 244);
            filterPanel1.Controls.Add(filterTextBox1);
            filterPanel1.Controls.Add(filterButton1);
            filterPanel1.Dock = global::System.Windows.Forms.DockStyle.Fill;
            filterPanel1.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            filterPanel1.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            filterPanel1.Location = new global::System.Drawing.Point(675, 3);
            filterPanel1.Name = ela.jfo.aIt();
            filterPanel1.Size = new global::System.Drawing.Size(329, 26);
            filterPanel1.TabIndex = 273;
            // 
            // filterTextBox1
            // 
            filterTextBox1.BackColor = global::System.Drawing.Color.FromArgb(255, 255, 255);
            filterTextBox1.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
            filterTextBox1.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            filterTextBox1.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            filterTextBox1.Location = new global::System.Drawing.Point(3, 2);
            filterTextBox1.Margin = new global::System.Windows.Forms.Padding(3, 0, 3, 0);
            filterTextBox1.Name = ela.jfo.aIU();
            filterTextBox1.Size = new global::System.Drawing.Size(218, 22);
            filterTextBox1.TabIndex = 270;
            // 
            // filterButton1
            // 
            filterButton1.BackColor = global::System.Drawing.Color.Transparent;
            filterButton1.BackgroundImage = global::Belvivex.App.Properties.Resources.Wizard24x24;
            filterButton1.BackgroundImageLayout = global::System.Windows.Forms.ImageLayout.None;
            filterButton1.FlatAppearance.BorderSize = 0;
            filterButton1.FlatAppearance.MouseDownBackColor = global::System.Drawing.Color.FromArgb(0, 118, 146);
            filterButton1.FlatAppearance.MouseOverBackColor = global::System.Drawing.Color.FromArgb(12, 138, 166);
            filterButton1.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            filterButton1.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            filterButton1.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            filterButton1.Location = new global::System.Drawing.Point(224, 0);
            filterButton1.Margin = new global::System.Windows.Forms.Padding(0, 0, 0, 0);
            filterButton1.Name = ela.jfo.aIu();
            filterButton1.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
            filterButton1.Size = new global::System.Drawing.Size(99, 27);
            filterButton1.TabIndex = 269;
            filterButton1.TabStop = false;
            filterButton1.Text = ela.jfo.aIV();
            filterButton1.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            filterButton1.TextImageRelation = global::System.Windows.Forms.TextImageRelation.TextBeforeImage;
            filterButton1.UseVisualStyleBackColor = false;
            filterButton1.Click += new global::System.EventHandler(FilterButton1_Click);
            // 
            // filterPanel2
            // 
            filterPanel2.BackColor = global::System.Drawing.Color.FromArgb(235, 242, 244);
            filterPanel2.Controls.Add(filterTextBox2);
            filterPanel2.Controls.Add(filterButton2);
            filterPanel2.Dock = global::System.Windows.Forms.DockStyle.Fill;
            filterPanel2.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            filterPanel2.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            filterPanel2.Location = new global::System.Drawing.Point(340, 3);
            filterPanel2.Name = ela.jfo.aIv();
            filterPanel2.Size = new global::System.Drawing.Size(329, 26);
            filterPanel2.TabIndex = 274;
            // 
            // filterTextBox2
            // 
            filterTextBox2.BackColor = global::System.Drawing.Color.FromArgb(255, 255, 255);
            filterTextBox2.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
            filterTextBox2.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            filterTextBox2.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            filterTextBox2.Location = new global::System.Drawing.Point(3, 2);
            filterTextBox2.Margin = new global::System.Windows.Forms.Padding(3, 0, 3, 0);
            filterTextBox2.Name = ela.jfo.aIW();
            filterTextBox2.Size = new global::System.Drawing.Size(218, 22);
            filterTextBox2.TabIndex = 272;
            // 
            // filterButton2
            // 
            filterButton2.BackColor = global::System.Drawing.Color.Transparent;
            filterButton2.BackgroundImage = global::Belvivex.App.Properties.Resources.Wizard24x24;
            filterButton2.BackgroundImageLayout = global::System.Windows.Forms.ImageLayout.None;
            filterButton2.FlatAppearance.BorderSize = 0;
            filterButton2.FlatAppearance.MouseDownBackColor = global::System.Drawing.Color.FromArgb(0, 118, 146);
            filterButton2.FlatAppearance.MouseOverBackColor = global::System.Drawing.Color.FromArgb(12, 138, 166);
            filterButton2.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            filterButton2.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            filterButton2.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            filterButton2.Location = new global::System.Drawing.Point(224, 0);
            filterButton2.Margin = new global::System.Windows.Forms.Padding(0, 0, 0, 0);
            filterButton2.Name = ela.jfo.aIw();
            filterButton2.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
            filterButton2.Size = new global::System.Drawing.Size(99, 27);
            filterButton2.TabIndex = 271;
            filterButton2.TabStop = false;
            filterButton2.Text = ela.jfo.aIX();
            filterButton2.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            filterButton2.TextImageRelation = global::System.Windows.Forms.TextImageRelation.TextBeforeImage;
            filterButton2.UseVisualStyleBackColor = false;
            filterButton2.Click += new global::System.EventHandler(FilterButton2_Click);
            // 
            // filterPanel3
            // 
            filterPanel3.BackColor = global::System.Drawing.Color.FromArgb(235, 242, 244);
            filterPanel3.Controls.Add(filterTextBox3);
            filterPanel3.Controls.Add(filterButton3);
            filterPanel3.Dock = global::System.Windows.Forms.DockStyle.Fill;
            filterPanel3.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            filterPanel3.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            filterPanel3.Location = new global::System.Drawing.Point(3, 3);
            filterPanel3.Name = ela.jfo.aIx();
            filterPanel3.Size = new global::System.Drawing.Size(331, 26);
            filterPanel3.TabIndex = 275;
            // 
            // filterTextBox3
            // 
            filterTextBox3.BackColor = global::System.Drawing.Color.FromArgb(255, 255, 255);
            filterTextBox3.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
            filterTextBox3.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            filterTextBox3.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            filterTextBox3.Location = new global::System.Drawing.Point(3, 2);
            filterTextBox3.Margin = new global::System.Windows.Forms.Padding(3, 0, 3, 0);
            filterTextBox3.Name = ela.jfo.aIY();
            filterTextBox3.Size = new global::System.Drawing.Size(218, 22);
            filterTextBox3.TabIndex = 272;
            // 
            // filterButton3
            // 
            filterButton3.BackColor = global::System.Drawing.Color.Transparent;
            filterButton3.BackgroundImage = global::Belvivex.App.Properties.Resources.Wizard24x24;
            filterButton3.BackgroundImageLayout = global::System.Windows.Forms.ImageLayout.None;
            filterButton3.FlatAppearance.BorderSize = 0;
            filterButton3.FlatAppearance.MouseDownBackColor = global::System.Drawing.Color.FromArgb(0, 118, 146);
            filterButton3.FlatAppearance.MouseOverBackColor = global::System.Drawing.Color.FromArgb(12, 138, 166);
            filterButton3.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            filterButton3.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            filterButton3.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            filterButton3.Location = new global::System.Drawing.Point(224, 0);
            filterButton3.Margin = new global::System.Windows.Forms.Padding(0, 0, 0, 0);
            filterButton3.Name = ela.jfo.aIy();
            filterButton3.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
            filterButton3.Size = new global::System.Drawing.Size(99, 27);
            filterButton3.TabIndex = 271;
            filterButton3.TabStop = false;
            filterButton3.Text = ela.jfo.aIZ();
            filterButton3.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            filterButton3.TextImageRelation = global::System.Windows.Forms.TextImageRelation.TextBeforeImage;
            filterButton3.UseVisualStyleBackColor = false;
            filterButton3.Click += new global::System.EventHandler(FilterButton3_Click);
            // 
            // infoCaptionLabel2
            // 
            infoCaptionLabel2.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            infoCaptionLabel2.AutoSize = true;
            infoCaptionLabel2.BackColor = global::System.Drawing.Color.Transparent;
            infoCaptionLabel2.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            infoCaptionLabel2.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            infoCaptionLabel2.Location = new global::System.Drawing.Point(392, 44);
            infoCaptionLabel2.Margin = new global::System.Windows.Forms.Padding(4, 0, 4, 0);
            infoCaptionLabel2.Name = ela.jfo.aEA();
            infoCaptionLabel2.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            infoCaptionLabel2.Size = new global::System.Drawing.Size(37, 22);
            infoCaptionLabel2.TabIndex = 264;
            infoCaptionLabel2.Text = ela.jfo.aMm();
            // 
            // infoValueLabel2
            // 
            infoValueLabel2.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            infoValueLabel2.AutoSize = true;
            infoValueLabel2.BackColor = global::System.Drawing.Color.Transparent;
            infoValueLabel2.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            infoValueLabel2.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            infoValueLabel2.Location = new global::System.Drawing.Point(283, 44);
            infoValueLabel2.Margin = new global::System.Windows.Forms.Padding(4, 0, 4, 0);
            infoValueLabel2.MinimumSize = new global::System.Drawing.Size(105, 0);
            infoValueLabel2.Name = ela.jfo.aMN();
            infoValueLabel2.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            infoValueLabel2.Size = new global::System.Drawing.Size(105, 22);
            infoValueLabel2.TabIndex = 263;
            infoValueLabel2.Text = ela.jfo.BK();
            // 
            // infoCaptionLabel4
            // 
            infoCaptionLabel4.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            infoCaptionLabel4.AutoSize = true;
            infoCaptionLabel4.BackColor = global::System.Drawing.Color.Transparent;
            infoCaptionLabel4.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            infoCaptionLabel4.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            infoCaptionLabel4.Location = new global::System.Drawing.Point(139, 14);
            infoCaptionLabel4.Margin = new global::System.Windows.Forms.Padding(4, 0, 4, 0);
            infoCaptionLabel4.Name = ela.jfo.rr();
            infoCaptionLabel4.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            infoCaptionLabel4.Size = new global::System.Drawing.Size(44, 22);
            infoCaptionLabel4.TabIndex = 262;
            infoCaptionLabel4.Text = ela.jfo.aMn();
            // 
            // infoValueLabel4
            // 
            infoValueLabel4.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            infoValueLabel4.AutoSize = true;
            infoValueLabel4.BackColor = global::System.Drawing.Color.Transparent;
            infoValueLabel4.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            infoValueLabel4.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            infoValueLabel4.Location = new global::System.Drawing.Point(27, 14);
            infoValueLabel4.Margin = new global::System.Windows.Forms.Padding(4, 0, 4, 0);
            infoValueLabel4.MinimumSize = new global::System.Drawing.Size(105, 0);
            infoValueLabel4.Name = ela.jfo.aMO();
            infoValueLabel4.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            infoValueLabel4.Size = new global::System.Drawing.Size(105, 22);
            infoValueLabel4.TabIndex = 261;
            infoValueLabel4.Text = ela.jfo.BK();
            // 
            // optionsButton
            // 
            optionsButton.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            optionsButton.BackColor = global::System.Drawing.Color.Transparent;
            optionsButton.BackgroundImage = global::Belvivex.App.Properties.Resources.Wizard24x24;
            optionsButton.BackgroundImageLayout = global::System.Windows.Forms.ImageLayout.None;
            optionsButton.FlatAppearance.BorderColor = global::System.Drawing.Color.Maroon;
            optionsButton.FlatAppearance.BorderSize = 0;
            optionsButton.FlatAppearance.MouseDownBackColor = global::System.Drawing.Color.FromArgb(0, 118, 146);
            optionsButton.FlatAppearance.MouseOverBackColor = global::System.Drawing.Color.FromArgb(12, 138, 166);
            optionsButton.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            optionsButton.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            optionsButton.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            optionsButton.Location = new global::System.Drawing.Point(667, 39);
            optionsButton.Margin = new global::System.Windows.Forms.Padding(0, 0, 0, 0);
            optionsButton.Name = ela.jfo.aIz();
            optionsButton.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
            optionsButton.Size = new global::System.Drawing.Size(170, 27);
            optionsButton.TabIndex = 260;
            optionsButton.Text = ela.jfo.aiA();
            optionsButton.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            optionsButton.TextImageRelation = global::System.Windows.Forms.TextImageRelation.TextBeforeImage;
            optionsButton.UseVisualStyleBackColor = false;
            optionsButton.Click += new global::System.EventHandler(OptionsButton_Click);
            // 
            // itemsGrid
            // 
            itemsGrid.AllowDrop = true;
            itemsGrid.AllowUserToOrderColumns = true;
            itemsGrid.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            itemsGrid.BackgroundColor = global::System.Drawing.Color.FromArgb(168, 203, 216);
            itemsGrid.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
            columnHeaderStyle.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            columnHeaderStyle.BackColor = global::System.Drawing.Color.FromArgb(143, 184, 200);
            columnHeaderStyle.Font = new global::System.Drawing.Font(ela.jfo.aq(), 8.28F, global::System.Drawing.FontStyle.Bold);
            columnHeaderStyle.ForeColor = global::System.Drawing.Color.Black;
            columnHeaderStyle.SelectionBackColor = global::System.Drawing.SystemColors.Highlight;
            columnHeaderStyle.SelectionForeColor = global::System.Drawing.SystemColors.HighlightText;
            columnHeaderStyle.WrapMode = global::System.Windows.Forms.DataGridViewTriState.True;
            itemsGrid.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
            itemsGrid.ColumnHeadersHeight = 32;
            itemsGrid.ColumnHeadersHeightSizeMode = global::System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            itemsGrid.ContextMenuStrip = gridContextMenu;
            defaultCellStyle.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = global::System.Drawing.Color.FromArgb(232, 240, 242);
            defaultCellStyle.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            defaultCellStyle.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            defaultCellStyle.SelectionBackColor = global::System.Drawing.Color.FromArgb(115, 206, 225);
            defaultCellStyle.SelectionForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            defaultCellStyle.WrapMode = global::System.Windows.Forms.DataGridViewTriState.False;
            itemsGrid.DefaultCellStyle = defaultCellStyle;
            itemsGrid.EnableHeadersVisualStyles = false;
            itemsGrid.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            itemsGrid.Location = new global::System.Drawing.Point(5, 133);
            itemsGrid.Margin = new global::System.Windows.Forms.Padding(3, 1, 3, 1);
            itemsGrid.Name = ela.jfo.aia();
            itemsGrid.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            rowHeaderStyle.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            rowHeaderStyle.BackColor = global::System.Drawing.Color.FromArgb(143, 184, 200);
            rowHeaderStyle.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            rowHeaderStyle.ForeColor = global::System.Drawing.Color.Black;
            rowHeaderStyle.SelectionBackColor = global::System.Drawing.SystemColors.Highlight;
            rowHeaderStyle.SelectionForeColor = global::System.Drawing.SystemColors.HighlightText;
            rowHeaderStyle.WrapMode = global::System.Windows.Forms.DataGridViewTriState.True;
            itemsGrid.RowHeadersDefaultCellStyle = rowHeaderStyle;
            itemsGrid.RowHeadersWidth = 15;
            itemsGrid.RowHeadersWidthSizeMode = global::System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            itemsGrid.Size = new global::System.Drawing.Size(1068, 368);
            itemsGrid.TabIndex = 255;
            itemsGrid.TotalRowBackColor = global::System.Drawing.Color.FromArgb(106, 168, 177);
            itemsGrid.TotalRowFont = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            itemsGrid.TotalRowForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            itemsGrid.TotalRowHeight = 25;
            // 
            // gridContextMenu
            // 
            gridContextMenu.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[] { gridMenuItem });
            gridContextMenu.Name = ela.jfo.aaA();
            gridContextMenu.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            gridContextMenu.Size = new global::System.Drawing.Size(129, 26);
            // 
            // gridMenuItem
            // 
            gridMenuItem.Name = ela.jfo.aiB();
            gridMenuItem.Size = new global::System.Drawing.Size(128, 22);
            gridMenuItem.Text = ela.jfo.aib();
            gridMenuItem.Click += new global::System.EventHandler(GridMenuItem_Click);
            // 
            // dateButton
            // 
            dateButton.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            dateButton.BackColor = global::System.Drawing.Color.Transparent;
            dateButton.BackgroundImage = global::Belvivex.App.Properties.Resources.Calendar24x24;
            dateButton.BackgroundImageLayout = global::System.Windows.Forms.ImageLayout.None;
            dateButton.FlatAppearance.BorderSize = 0;
            dateButton.FlatAppearance.MouseDownBackColor = global::System.Drawing.Color.FromArgb(0, 118, 146);
            dateButton.FlatAppearance.MouseOverBackColor = global::System.Drawing.Color.FromArgb(12, 138, 166);
            dateButton.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            dateButton.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            dateButton.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            dateButton.ImageAlign = global::System.Drawing.ContentAlignment.TopCenter;
            dateButton.Location = new global::System.Drawing.Point(952, 38);
            dateButton.Margin = new global::System.Windows.Forms.Padding(0, 0, 0, 0);
            dateButton.Name = ela.jfo.aiC();
            dateButton.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
            dateButton.Size = new global::System.Drawing.Size(112, 27);
            dateButton.TabIndex = 254;
            dateButton.Text = ela.jfo.aMo();
            dateButton.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            dateButton.TextImageRelation = global::System.Windows.Forms.TextImageRelation.TextBeforeImage;
            dateButton.UseVisualStyleBackColor = false;
            dateButton.Click += new global::System.EventHandler(DateButton_Click);
            // 
            // codeLookupButton
            // 
            codeLookupButton.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            codeLookupButton.BackColor = global::System.Drawing.Color.Transparent;
            codeLookupButton.BackgroundImage = global::Belvivex.App.Properties.Resources.Wizard24x24;
            codeLookupButton.BackgroundImageLayout = global::System.Windows.Forms.ImageLayout.None;
            codeLookupButton.FlatAppearance.BorderSize = 0;
            codeLookupButton.FlatAppearance.MouseDownBackColor = global::System.Drawing.Color.FromArgb(0, 118, 146);
            codeLookupButton.FlatAppearance.MouseOverBackColor = global::System.Drawing.Color.FromArgb(12, 138, 166);
            codeLookupButton.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            codeLookupButton.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            codeLookupButton.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            codeLookupButton.Location = new global::System.Drawing.Point(740, 9);
            codeLookupButton.Name = ela.jfo.ajD();
            codeLookupButton.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
            codeLookupButton.Size = new global::System.Drawing.Size(97, 27);
            codeLookupButton.TabIndex = 237;
            codeLookupButton.Text = ela.jfo.MC();
            codeLookupButton.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            codeLookupButton.TextImageRelation = global::System.Windows.Forms.TextImageRelation.TextBeforeImage;
            codeLookupButton.UseVisualStyleBackColor = false;
            codeLookupButton.Click += new global::System.EventHandler(CodeLookupButton_Click);
            // 
            // dateMaskedTextBox
            // 
            dateMaskedTextBox.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            dateMaskedTextBox.BackColor = global::System.Drawing.Color.FromArgb(255, 255, 255);
            dateMaskedTextBox.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
            dateMaskedTextBox.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            dateMaskedTextBox.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            dateMaskedTextBox.Location = new global::System.Drawing.Point(871, 41);
            dateMaskedTextBox.Mask = ela.jfo.ll();
            dateMaskedTextBox.Name = ela.jfo.aiD();
            dateMaskedTextBox.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
            dateMaskedTextBox.Size = new global::System.Drawing.Size(78, 22);
            dateMaskedTextBox.TabIndex = 253;
            dateMaskedTextBox.TextAlign = global::System.Windows.Forms.HorizontalAlignment.Center;
            dateMaskedTextBox.TextMaskFormat = global::System.Windows.Forms.MaskFormat.IncludePromptAndLiterals;
            // 
            // codeTextBox
            // 
            codeTextBox.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            codeTextBox.BackColor = global::System.Drawing.Color.FromArgb(255, 255, 255);
            codeTextBox.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
            codeTextBox.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            codeTextBox.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            codeTextBox.Location = new global::System.Drawing.Point(657, 11);
            codeTextBox.Name = ela.jfo.ajd();
            codeTextBox.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
            codeTextBox.Size = new global::System.Drawing.Size(76, 22);
            codeTextBox.TabIndex = 238;
            codeTextBox.TextAlign = global::System.Windows.Forms.HorizontalAlignment.Center;
            codeTextBox.KeyPress += new global::System.Windows.Forms.KeyPressEventHandler(CodeTextBox_KeyPress);
            codeTextBox.Leave += new global::System.EventHandler(CodeTextBox_Leave);
            // 
            // nameTextBox
            // 
            nameTextBox.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            nameTextBox.BackColor = global::System.Drawing.Color.FromArgb(240, 245, 247);
            nameTextBox.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
            nameTextBox.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            nameTextBox.ForeColor = global::System.Drawing.Color.FromArgb(74, 93, 102);
            nameTextBox.Location = new global::System.Drawing.Point(221, 11);
            nameTextBox.Name = ela.jfo.ajE();
            nameTextBox.ReadOnly = true;
            nameTextBox.Size = new global::System.Drawing.Size(433, 22);
            nameTextBox.TabIndex = 250;
            // 
            // infoCaptionLabel1
            // 
            infoCaptionLabel1.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            infoCaptionLabel1.AutoSize = true;
            infoCaptionLabel1.BackColor = global::System.Drawing.Color.Transparent;
            infoCaptionLabel1.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            infoCaptionLabel1.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            infoCaptionLabel1.Location = new global::System.Drawing.Point(590, 44);
            infoCaptionLabel1.Margin = new global::System.Windows.Forms.Padding(4, 0, 4, 0);
            infoCaptionLabel1.Name = ela.jfo.aje();
            infoCaptionLabel1.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            infoCaptionLabel1.Size = new global::System.Drawing.Size(47, 22);
            infoCaptionLabel1.TabIndex = 248;
            infoCaptionLabel1.Text = ela.jfo.aMP();
            // 
            // infoValueLabel1
            // 
            infoValueLabel1.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            infoValueLabel1.AutoSize = true;
            infoValueLabel1.BackColor = global::System.Drawing.Color.Transparent;
            infoValueLabel1.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            infoValueLabel1.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            infoValueLabel1.Location = new global::System.Drawing.Point(481, 44);
            infoValueLabel1.Margin = new global::System.Windows.Forms.Padding(4, 0, 4, 0);
            infoValueLabel1.MinimumSize = new global::System.Drawing.Size(105, 0);
            infoValueLabel1.Name = ela.jfo.ajf();
            infoValueLabel1.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            infoValueLabel1.Size = new global::System.Drawing.Size(105, 22);
            infoValueLabel1.TabIndex = 247;
            infoValueLabel1.Text = ela.jfo.BK();
            // 
            // infoCaptionLabel3
            // 
            infoCaptionLabel3.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            infoCaptionLabel3.AutoSize = true;
            infoCaptionLabel3.BackColor = global::System.Drawing.Color.Transparent;
            infoCaptionLabel3.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            infoCaptionLabel3.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            infoCaptionLabel3.Location = new global::System.Drawing.Point(139, 44);
            infoCaptionLabel3.Margin = new global::System.Windows.Forms.Padding(4, 0, 4, 0);
            infoCaptionLabel3.Name = ela.jfo.ajg();
            infoCaptionLabel3.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            infoCaptionLabel3.Size = new global::System.Drawing.Size(61, 22);
            infoCaptionLabel3.TabIndex = 246;
            infoCaptionLabel3.Text = ela.jfo.ajH();
            // 
            // infoValueLabel3
            // 
            infoValueLabel3.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            infoValueLabel3.AutoSize = true;
            infoValueLabel3.BackColor = global::System.Drawing.Color.Transparent;
            infoValueLabel3.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            infoValueLabel3.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            infoValueLabel3.Location = new global::System.Drawing.Point(27, 44);
            infoValueLabel3.Margin = new global::System.Windows.Forms.Padding(4, 0, 4, 0);
            infoValueLabel3.MinimumSize = new global::System.Drawing.Size(105, 0);
            infoValueLabel3.Name = ela.jfo.ajh();
            infoValueLabel3.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            infoValueLabel3.Size = new global::System.Drawing.Size(105, 22);
            infoValueLabel3.TabIndex = 245;
            infoValueLabel3.Text = ela.jfo.BK();
            // 
            // notesTextBox
            // 
            notesTextBox.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            notesTextBox.BackColor = global::System.Drawing.Color.FromArgb(255, 255, 255);
            notesTextBox.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
            notesTextBox.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            notesTextBox.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            notesTextBox.Location = new global::System.Drawing.Point(6, 72);
            notesTextBox.Margin = new global::System.Windows.Forms.Padding(0, 0, 0, 0);
            notesTextBox.Name = ela.jfo.aar();
            notesTextBox.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            notesTextBox.Size = new global::System.Drawing.Size(943, 22);
            notesTextBox.TabIndex = 240;
            // 
            // numberTextBox
            // 
            numberTextBox.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            numberTextBox.BackColor = global::System.Drawing.Color.FromArgb(255, 255, 255);
            numberTextBox.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
            numberTextBox.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            numberTextBox.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            numberTextBox.Location = new global::System.Drawing.Point(871, 11);
            numberTextBox.Margin = new global::System.Windows.Forms.Padding(4, 4, 4, 4);
            numberTextBox.Name = ela.jfo.aid();
            numberTextBox.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
            numberTextBox.Size = new global::System.Drawing.Size(92, 22);
            numberTextBox.TabIndex = 241;
            numberTextBox.TextAlign = global::System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // numberLabel
            // 
            numberLabel.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            numberLabel.AutoSize = true;
            numberLabel.BackColor = global::System.Drawing.Color.Transparent;
            numberLabel.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            numberLabel.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            numberLabel.Location = new global::System.Drawing.Point(964, 14);
            numberLabel.Margin = new global::System.Windows.Forms.Padding(4, 0, 4, 0);
            numberLabel.Name = ela.jfo.rq();
            numberLabel.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            numberLabel.Size = new global::System.Drawing.Size(83, 22);
            numberLabel.TabIndex = 244;
            numberLabel.Text = ela.jfo.aMp();
            // 
            // detailsTabPage
            // 
            detailsTabPage.BackColor = global::System.Drawing.Color.FromArgb(235, 242, 244);
            detailsTabPage.Controls.Add(detailTextBox7);
            detailsTabPage.Controls.Add(detailLabel7);
            detailsTabPage.Controls.Add(detailTextBox2);
            detailsTabPage.Controls.Add(detailTextBox1);
            detailsTabPage.Controls.Add(detailTextBox6);
            detailsTabPage.Controls.Add(detailLabel6);
            detailsTabPage.Controls.Add(detailTextBox5);
            detailsTabPage.Controls.Add(detailLabel5);
            detailsTabPage.Controls.Add(detailTextBox4);
            detailsTabPage.Controls.Add(detailLabel4);
            detailsTabPage.Controls.Add(detailTextBox3);
            detailsTabPage.Controls.Add(detailLabel3);
            detailsTabPage.Controls.Add(detailLabel2);
            detailsTabPage.Controls.Add(detailLabel1);
            detailsTabPage.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            detailsTabPage.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            detailsTabPage.Location = new global::System.Drawing.Point(0, 32);
            detailsTabPage.Name = ela.jfo.aiE();
            detailsTabPage.Padding = new global::System.Windows.Forms.Padding(3, 3, 3, 3);
            detailsTabPage.Size = new global::System.Drawing.Size(1076, 505);
            detailsTabPage.TabIndex = 1;
            detailsTabPage.Text = ela.jfo.aie();
            // 
            // detailTextBox7
            // 
            detailTextBox7.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            detailTextBox7.BackColor = global::System.Drawing.Color.FromArgb(240, 245, 247);
            detailTextBox7.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
            detailTextBox7.Enabled = false;
            detailTextBox7.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            detailTextBox7.ForeColor = global::System.Drawing.Color.FromArgb(74, 93, 102);
            detailTextBox7.Location = new global::System.Drawing.Point(822, 155);
            detailTextBox7.Margin = new global::System.Windows.Forms.Padding(4, 4, 4, 4);
            detailTextBox7.Name = ela.jfo.aiF();
            detailTextBox7.ReadOnly = true;
            detailTextBox7.Size = new global::System.Drawing.Size(80, 22);
            detailTextBox7.TabIndex = 295;
            detailTextBox7.TabStop = false;
            // 
            // detailLabel7
            // 
            detailLabel7.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            detailLabel7.AutoSize = true;
            detailLabel7.BackColor = global::System.Drawing.Color.Transparent;
            detailLabel7.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            detailLabel7.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            detailLabel7.Location = new global::System.Drawing.Point(910, 158);
            detailLabel7.Margin = new global::System.Windows.Forms.Padding(4, 0, 4, 0);
            detailLabel7.Name = ela.jfo.aif();
            detailLabel7.Size = new global::System.Drawing.Size(74, 22);
            detailLabel7.TabIndex = 296;
            detailLabel7.Text = ela.jfo.aiG();
            // 
            // detailTextBox2
            // 
            detailTextBox2.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            detailTextBox2.BackColor = global::System.Drawing.Color.FromArgb(240, 245, 247);
            detailTextBox2.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
            detailTextBox2.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            detailTextBox2.ForeColor = global::System.Drawing.Color.FromArgb(74, 93, 102);
            detailTextBox2.Location = new global::System.Drawing.Point(611, 62);
            detailTextBox2.Name = ela.jfo.ahR();
            detailTextBox2.ReadOnly = true;
            detailTextBox2.Size = new global::System.Drawing.Size(291, 22);
            detailTextBox2.TabIndex = 290;
            // 
            // detailTextBox1
            // 
            detailTextBox1.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            detailTextBox1.BackColor = global::System.Drawing.Color.FromArgb(240, 245, 247);
            detailTextBox1.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
            detailTextBox1.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            detailTextBox1.ForeColor = global::System.Drawing.Color.FromArgb(74, 93, 102);
            detailTextBox1.Location = new global::System.Drawing.Point(611, 32);
            detailTextBox1.Name = ela.jfo.ahq();
            detailTextBox1.ReadOnly = true;
            detailTextBox1.Size = new global::System.Drawing.Size(291, 22);
            detailTextBox1.TabIndex = 289;
            // 
            // detailTextBox6
            // 
            detailTextBox6.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            detailTextBox6.BackColor = global::System.Drawing.Color.FromArgb(240, 245, 247);
            detailTextBox6.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
            detailTextBox6.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            detailTextBox6.ForeColor = global::System.Drawing.Color.FromArgb(74, 93, 102);
            detailTextBox6.Location = new global::System.Drawing.Point(611, 125);
            detailTextBox6.Name = ela.jfo.ahk();
            detailTextBox6.ReadOnly = true;
            detailTextBox6.Size = new global::System.Drawing.Size(80, 22);
            detailTextBox6.TabIndex = 294;
            // 
            // detailLabel6
            // 
            detailLabel6.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            detailLabel6.AutoSize = true;
            detailLabel6.BackColor = global::System.Drawing.Color.Transparent;
            detailLabel6.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            detailLabel6.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            detailLabel6.Location = new global::System.Drawing.Point(697, 128);
            detailLabel6.Name = ela.jfo.ahj();
            detailLabel6.Size = new global::System.Drawing.Size(86, 22);
            detailLabel6.TabIndex = 283;
            detailLabel6.Text = ela.jfo.ahK();
            // 
            // detailTextBox5
            // 
            detailTextBox5.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            detailTextBox5.BackColor = global::System.Drawing.Color.FromArgb(240, 245, 247);
            detailTextBox5.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
            detailTextBox5.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            detailTextBox5.ForeColor = global::System.Drawing.Color.FromArgb(74, 93, 102);
            detailTextBox5.Location = new global::System.Drawing.Point(822, 125);
            detailTextBox5.Name = ela.jfo.ahJ();
            detailTextBox5.ReadOnly = true;
            detailTextBox5.Size = new global::System.Drawing.Size(80, 22);
            detailTextBox5.TabIndex = 293;
            // 
            // detailLabel5
            // 
            detailLabel5.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            detailLabel5.AutoSize = true;
            detailLabel5.BackColor = global::System.Drawing.Color.Transparent;
            detailLabel5.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            detailLabel5.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            detailLabel5.Location = new global::System.Drawing.Point(910, 128);
            detailLabel5.Name = ela.jfo.ahp();
            detailLabel5.Size = new global::System.Drawing.Size(89, 22);
            detailLabel5.TabIndex = 284;
            detailLabel5.Text = ela.jfo.ahQ();
            // 
            // detailTextBox4
            // 
            detailTextBox4.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            detailTextBox4.BackColor = global::System.Drawing.Color.FromArgb(240, 245, 247);
            detailTextBox4.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
            detailTextBox4.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            detailTextBox4.ForeColor = global::System.Drawing.Color.FromArgb(74, 93, 102);
            detailTextBox4.Location = new global::System.Drawing.Point(611, 93);
            detailTextBox4.Name = ela.jfo.ahi();
            detailTextBox4.ReadOnly = true;
            detailTextBox4.Size = new global::System.Drawing.Size(80, 22);
            detailTextBox4.TabIndex = 292;
            // 
            // detailLabel4
            // 
            detailLabel4.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            detailLabel4.AutoSize = true;
            detailLabel4.BackColor = global::System.Drawing.Color.Transparent;
            detailLabel4.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            detailLabel4.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            detailLabel4.Location = new global::System.Drawing.Point(697, 96);
            detailLabel4.Name = ela.jfo.ahh();
            detailLabel4.Size = new global::System.Drawing.Size(58, 22);
            detailLabel4.TabIndex = 285;
            detailLabel4.Text = ela.jfo.ahI();
            // 
            // detailTextBox3
            // 
            detailTextBox3.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            detailTextBox3.BackColor = global::System.Drawing.Color.FromArgb(240, 245, 247);
            detailTextBox3.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
            detailTextBox3.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            detailTextBox3.ForeColor = global::System.Drawing.Color.FromArgb(74, 93, 102);
            detailTextBox3.Location = new global::System.Drawing.Point(822, 93);
            detailTextBox3.Name = ela.jfo.ahH();
            detailTextBox3.ReadOnly = true;
            detailTextBox3.Size = new global::System.Drawing.Size(80, 22);
            detailTextBox3.TabIndex = 291;
            // 
            // detailLabel3
            // 
            detailLabel3.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            detailLabel3.AutoSize = true;
            detailLabel3.BackColor = global::System.Drawing.Color.Transparent;
            detailLabel3.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            detailLabel3.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            detailLabel3.Location = new global::System.Drawing.Point(910, 96);
            detailLabel3.Name = ela.jfo.aho();
            detailLabel3.Size = new global::System.Drawing.Size(61, 22);
            detailLabel3.TabIndex = 286;
            detailLabel3.Text = ela.jfo.ahP();
            // 
            // detailLabel2
            // 
            detailLabel2.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            detailLabel2.AutoSize = true;
            detailLabel2.BackColor = global::System.Drawing.Color.Transparent;
            detailLabel2.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            detailLabel2.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            detailLabel2.Location = new global::System.Drawing.Point(910, 65);
            detailLabel2.Name = ela.jfo.ahn();
            detailLabel2.Size = new global::System.Drawing.Size(94, 22);
            detailLabel2.TabIndex = 287;
            detailLabel2.Text = ela.jfo.ahO();
            // 
            // detailLabel1
            // 
            detailLabel1.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            detailLabel1.AutoSize = true;
            detailLabel1.BackColor = global::System.Drawing.Color.Transparent;
            detailLabel1.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            detailLabel1.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            detailLabel1.Location = new global::System.Drawing.Point(910, 35);
            detailLabel1.Name = ela.jfo.ahm();
            detailLabel1.Size = new global::System.Drawing.Size(79, 22);
            detailLabel1.TabIndex = 288;
            detailLabel1.Text = ela.jfo.aig();
            // 
            // headerInfoTextBox
            // 
            headerInfoTextBox.BackColor = global::System.Drawing.Color.FromArgb(240, 245, 247);
            headerInfoTextBox.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
            headerInfoTextBox.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            headerInfoTextBox.ForeColor = global::System.Drawing.Color.FromArgb(74, 93, 102);
            headerInfoTextBox.Location = new global::System.Drawing.Point(114, 4);
            headerInfoTextBox.Name = ela.jfo.aiH();
            headerInfoTextBox.ReadOnly = true;
            headerInfoTextBox.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
            headerInfoTextBox.Size = new global::System.Drawing.Size(160, 22);
            headerInfoTextBox.TabIndex = 258;
            headerInfoTextBox.TabStop = false;
            headerInfoTextBox.TextAlign = global::System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // headerWizardButton
            // 
            headerWizardButton.BackColor = global::System.Drawing.Color.Transparent;
            headerWizardButton.BackgroundImage = global::Belvivex.App.Properties.Resources.Wizard24x24;
            headerWizardButton.BackgroundImageLayout = global::System.Windows.Forms.ImageLayout.None;
            headerWizardButton.FlatAppearance.BorderSize = 0;
            headerWizardButton.FlatAppearance.MouseDownBackColor = global::System.Drawing.Color.FromArgb(0, 118, 146);
            headerWizardButton.FlatAppearance.MouseOverBackColor = global::System.Drawing.Color.FromArgb(12, 138, 166);
            headerWizardButton.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            headerWizardButton.Font = new global::System.Drawing.Font(ela.jfo.aq(), 9.2F);
            headerWizardButton.ForeColor = global::System.Drawing.Color.FromArgb(26, 46, 53);
            headerWizardButton.Location = new global::System.Drawing.Point(12, 5);
            headerWizardButton.Margin = new global::System.Windows.Forms.Padding(0, 0, 0, 0);
            headerWizardButton.Name = ela.jfo.aih();
            headerWizardButton.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
            headerWizardButton.Size = new global::System.Drawing.Size(97, 27);
            headerWizardButton.TabIndex = 257;
            headerWizardButton.Text = ela.jfo.aiI();
            headerWizardButton.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            headerWizardButton.TextImageRelation = global::System.Windows.Forms.TextImageRelation.TextBeforeImage;
            headerWizardButton.UseVisualStyleBackColor = false;
            headerWizardButton.Click += new global::System.EventHandler(HeaderWizardButton_Click);
            // 
            // FrmSaleOrder
            // 
            AcceptButton = acceptButton;
            AutoScaleDimensions = new global::System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Dpi;
            ClientSize = new global::System.Drawing.Size(1084, 611);
            Controls.Add(tabControl);
            Controls.Add(acceptButton);
            Controls.Add(cancelButton);
            Controls.Add(headerInfoTextBox);
            Controls.Add(applyButton);
            Controls.Add(headerWizardButton);
            Controls.Add(toolbar);
            MinimumFormSize = new global::System.Drawing.Size(1100, 650);
            MinimumSize = new global::System.Drawing.Size(1100, 650);
            Name = ela.jfo.aMQ();
            Text = ela.jfo.aMq();
            tabControl.ResumeLayout(false);
            mainTabPage.ResumeLayout(false);
            mainTabPage.PerformLayout();
            filterTableLayout.ResumeLayout(false);
            filterPanel1.ResumeLayout(false);
            filterPanel2.ResumeLayout(false);
            filterPanel3.ResumeLayout(false);
            ((global::System.ComponentModel.ISupportInitialize)itemsGrid).EndInit();
            gridContextMenu.ResumeLayout(false);
            detailsTabPage.ResumeLayout(false);
            detailsTabPage.PerformLayout();
            ResumeLayout(false);
        }

        private Belvivex.App.Controls.BaseToolbar toolbar { get => ToolBarOrder; set => ToolBarOrder = value; }
        private global::System.Windows.Forms.Button acceptButton;
        private global::System.Windows.Forms.Button cancelButton;
        private global::System.Windows.Forms.Button applyButton;
        private Belvivex.App.Controls.CustomTabControl tabControl { get => TabMain; set => TabMain = value; }
        private global::System.Windows.Forms.TabPage mainTabPage { get => TabPageProducts; set => TabPageProducts = value; }
        private global::System.Windows.Forms.Button moveDownButton;
        private global::System.Windows.Forms.Button moveUpButton;
        private global::System.Windows.Forms.Button notesLookupButton;
        private global::System.Windows.Forms.TableLayoutPanel filterTableLayout { get => TlpCustomFields; set => TlpCustomFields = value; }
        private global::System.Windows.Forms.Panel filterPanel1 { get => PnlCustomField1; set => PnlCustomField1 = value; }
        private global::System.Windows.Forms.TextBox filterTextBox1 { get => TxtCustomField1; set => TxtCustomField1 = value; }
        private global::System.Windows.Forms.Button filterButton1 { get => BtnCustomField1; set => BtnCustomField1 = value; }
        private global::System.Windows.Forms.Panel filterPanel2 { get => PnlCustomField2; set => PnlCustomField2 = value; }
        private global::System.Windows.Forms.TextBox filterTextBox2 { get => TxtCustomField2; set => TxtCustomField2 = value; }
        private global::System.Windows.Forms.Button filterButton2 { get => BtnCustomField2; set => BtnCustomField2 = value; }
        private global::System.Windows.Forms.Panel filterPanel3 { get => PnlCustomField3; set => PnlCustomField3 = value; }
        private global::System.Windows.Forms.TextBox filterTextBox3 { get => TxtCustomField3; set => TxtCustomField3 = value; }
        private global::System.Windows.Forms.Button filterButton3 { get => BtnCustomField3; set => BtnCustomField3 = value; }
        private global::System.Windows.Forms.Label infoCaptionLabel2 { get => LblDate; set => LblDate = value; }
        private global::System.Windows.Forms.Label infoValueLabel2 { get => LblDescription; set => LblDescription = value; }
        private global::System.Windows.Forms.Label infoCaptionLabel4 { get => LblStockGoods; set => LblStockGoods = value; }
        private global::System.Windows.Forms.Label infoValueLabel4 { get => LblCustomFields; set => LblCustomFields = value; }
        private global::System.Windows.Forms.Button optionsButton;
        private Belvivex.App.Controls.DataGridViewTotals itemsGrid { get => DgvProductsServices; set => DgvProductsServices = value; }
        private global::System.Windows.Forms.ContextMenuStrip gridContextMenu { get => CtxMainGridOptions; set => CtxMainGridOptions = value; }
        private global::System.Windows.Forms.ToolStripMenuItem gridMenuItem { get => MnuSelectProduct; set => MnuSelectProduct = value; }
        private global::System.Windows.Forms.Button dateButton;
        private global::System.Windows.Forms.Button codeLookupButton;
        private global::System.Windows.Forms.MaskedTextBox dateMaskedTextBox { get => TxtDate; set => TxtDate = value; }
        private global::System.Windows.Forms.TextBox codeTextBox { get => TxtProductSearch; set => TxtProductSearch = value; }
        private global::System.Windows.Forms.TextBox nameTextBox;
        private global::System.Windows.Forms.Label infoCaptionLabel1 { get => LblPerson; set => LblPerson = value; }
        private global::System.Windows.Forms.Label infoValueLabel1 { get => LblProductSearch; set => LblProductSearch = value; }
        private global::System.Windows.Forms.Label infoCaptionLabel3 { get => LblWarehouse; set => LblWarehouse = value; }
        private global::System.Windows.Forms.Label infoValueLabel3 { get => LblCategory; set => LblCategory = value; }
        private global::System.Windows.Forms.TextBox notesTextBox { get => TxtDescription; set => TxtDescription = value; }
        private global::System.Windows.Forms.TextBox numberTextBox { get => TxtDocNo; set => TxtDocNo = value; }
        private global::System.Windows.Forms.Label numberLabel { get => LblDocNo; set => LblDocNo = value; }
        private global::System.Windows.Forms.TabPage detailsTabPage { get => TabPageDetails; set => TabPageDetails = value; }
        private global::System.Windows.Forms.TextBox detailTextBox7 { get => TxtYear; set => TxtYear = value; }
        private global::System.Windows.Forms.Label detailLabel7 { get => LblYear; set => LblYear = value; }
        private global::System.Windows.Forms.TextBox detailTextBox2 { get => TxtNetAmount; set => TxtNetAmount = value; }
        private global::System.Windows.Forms.TextBox detailTextBox1 { get => TxtPriceAmount; set => TxtPriceAmount = value; }
        private global::System.Windows.Forms.TextBox detailTextBox6 { get => TxtOrderId; set => TxtOrderId = value; }
        private global::System.Windows.Forms.Label detailLabel6 { get => LblOrderId; set => LblOrderId = value; }
        private global::System.Windows.Forms.TextBox detailTextBox5 { get => TxtPercentAmount; set => TxtPercentAmount = value; }
        private global::System.Windows.Forms.Label detailLabel5 { get => LblPercentAmount; set => LblPercentAmount = value; }
        private global::System.Windows.Forms.TextBox detailTextBox4 { get => TxtTotalAmount; set => TxtTotalAmount = value; }
        private global::System.Windows.Forms.Label detailLabel4 { get => LblTotalAmount; set => LblTotalAmount = value; }
        private global::System.Windows.Forms.TextBox detailTextBox3 { get => TxtTaxAmount; set => TxtTaxAmount = value; }
        private global::System.Windows.Forms.Label detailLabel3 { get => LblTaxAmount; set => LblTaxAmount = value; }
        private global::System.Windows.Forms.Label detailLabel2 { get => LblNetAmount; set => LblNetAmount = value; }
        private global::System.Windows.Forms.Label detailLabel1 { get => LblPriceAmount; set => LblPriceAmount = value; }
        private global::System.Windows.Forms.TextBox headerInfoTextBox { get => hiddenLockId; set => hiddenLockId = value; }
        private global::System.Windows.Forms.Button headerWizardButton;
    }
}
