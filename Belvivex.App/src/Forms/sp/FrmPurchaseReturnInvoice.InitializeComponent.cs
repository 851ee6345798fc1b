/*
 * Lays out the purchase return invoice form. It has a two-tab control: the main tab holds the item
 * grid, three filter boxes, the supplier, the date and the description; the details tab holds
 * read-only fields. Below sit the save, save-new and cancel buttons, and a toolbar and status box
 * sit at the top. The handlers are wired to methods of the partial class. Texts, names, the font
 * family and the date mask all come from calls on jfo. Enter triggers save through AcceptButton.
 */
using ela;
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using Belvivex.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ClosedXML.Excel;
using Belvivex.App.Services;

namespace Belvivex.App.Forms.sp
{
    public partial class FrmPurchaseReturnInvoice : BaseForm
    {
        /// <summary>
        /// Layout is suspended and the grid held in BeginInit until every property is set, so
        /// controls lay out once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            DataGridViewCellStyle headerCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeaderCellStyle = new DataGridViewCellStyle();
            this.toolbar = new BaseToolbar();
            this.btnSave = new Button();
            this.btnCancel = new Button();
            this.btnSaveNew = new Button();
            this.tabControl = new CustomTabControl();
            this.tabPageMain = new TabPage();
            this.btnMoveDown = new Button();
            this.btnMoveUp = new Button();
            this.btnPickItems = new Button();
            this.tlpFilters = new TableLayoutPanel();
            this.pnlFilter1 = new Panel();
            this.txtFilter1 = new TextBox();
            this.btnFilter1 = new Button();
            this.pnlFilter2 = new Panel();
            this.txtFilter2 = new TextBox();
            this.btnFilter2 = new Button();
            this.pnlFilter3 = new Panel();
            this.txtFilter3 = new TextBox();
            this.btnFilter3 = new Button();
            this.btnSelectSource = new Button();
            this.dgvItems = new DataGridViewTotals();
            this.cmsItems = new ContextMenuStrip(this.components);
            this.mnuGridAction = new ToolStripMenuItem();
            this.btnCalendar = new Button();
            this.btnSelectSupplier = new Button();
            this.mtbDate = new MaskedTextBox();
            this.txtSupplierCode = new TextBox();
            this.txtSupplierName = new TextBox();
            this.lblInfo1Caption = new Label();
            this.lblInfo1Value = new Label();
            this.lblInfo2Caption = new Label();
            this.lblInfo2Value = new Label();
            this.txtDescription = new TextBox();
            this.txtInvoiceNumber = new TextBox();
            this.lblInvoiceNumber = new Label();
            this.tabPageDetails = new TabPage();
            this.txtDetail7 = new TextBox();
            this.lblDetail7 = new Label();
            this.txtDetail2 = new TextBox();
            this.txtDetail1 = new TextBox();
            this.txtDetail6 = new TextBox();
            this.lblDetail6 = new Label();
            this.txtDetail5 = new TextBox();
            this.lblDetail5 = new Label();
            this.txtDetail4 = new TextBox();
            this.lblDetail4 = new Label();
            this.txtDetail3 = new TextBox();
            this.lblDetail3 = new Label();
            this.lblDetail2 = new Label();
            this.lblDetail1 = new Label();
            this.txtStatus = new TextBox();
            this.btnSelectDocument = new Button();
            this.tabControl.SuspendLayout();
            this.tabPageMain.SuspendLayout();
            this.tlpFilters.SuspendLayout();
            this.pnlFilter1.SuspendLayout();
            this.pnlFilter2.SuspendLayout();
            this.pnlFilter3.SuspendLayout();
            ((ISupportInitialize)this.dgvItems).BeginInit();
            this.cmsItems.SuspendLayout();
            this.tabPageDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolbar
            // 
            this.toolbar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.toolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.toolbar.BackColor = Color.FromArgb(235, 242, 244);
            this.toolbar.Font = new Font(jfo.aq(), 9.2F);
            this.toolbar.ForeColor = Color.FromArgb(26, 46, 53);
            this.toolbar.Location = new Point(313, 0);
            this.toolbar.Margin = new Padding(0);
            this.toolbar.MinimumSize = new Size(500, 24);
            this.toolbar.Name = jfo.YO();
            this.toolbar.RightToLeft = RightToLeft.Yes;
            this.toolbar.Size = new Size(767, 24);
            this.toolbar.TabIndex = 0;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnSave.BackColor = Color.FromArgb(168, 203, 216);
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            this.btnSave.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            this.btnSave.FlatStyle = FlatStyle.Flat;
            this.btnSave.Font = new Font(jfo.aq(), 9.2F);
            this.btnSave.ForeColor = Color.FromArgb(26, 46, 53);
            this.btnSave.Location = new Point(755, 574);
            this.btnSave.Margin = new Padding(4);
            this.btnSave.Name = jfo.aIp();
            this.btnSave.Size = new Size(100, 27);
            this.btnSave.TabIndex = 231;
            this.btnSave.Text = jfo.aIQ();
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new EventHandler(this.BtnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.BackColor = Color.FromArgb(168, 203, 216);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            this.btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Font = new Font(jfo.aq(), 9.2F);
            this.btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
            this.btnCancel.Location = new Point(969, 574);
            this.btnCancel.Margin = new Padding(4);
            this.btnCancel.Name = jfo.lz();
            this.btnCancel.Size = new Size(100, 27);
            this.btnCancel.TabIndex = 233;
            this.btnCancel.Text = jfo.Rs();
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new EventHandler(this.BtnCancel_Click);
            // 
            // btnSaveNew
            // 
            this.btnSaveNew.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnSaveNew.BackColor = Color.FromArgb(168, 203, 216);
            this.btnSaveNew.FlatAppearance.BorderSize = 0;
            this.btnSaveNew.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            this.btnSaveNew.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            this.btnSaveNew.FlatStyle = FlatStyle.Flat;
            this.btnSaveNew.Font = new Font(jfo.aq(), 9.2F);
            this.btnSaveNew.ForeColor = Color.FromArgb(26, 46, 53);
            this.btnSaveNew.Location = new Point(862, 574);
            this.btnSaveNew.Margin = new Padding(4);
            this.btnSaveNew.Name = jfo.aIq();
            this.btnSaveNew.Size = new Size(100, 27);
            this.btnSaveNew.TabIndex = 232;
            this.btnSaveNew.Text = jfo.aIR();
            this.btnSaveNew.UseVisualStyleBackColor = false;
            this.btnSaveNew.Click += new EventHandler(this.BtnSaveNew_Click);
            // 
            // tabControl
            // 
            this.tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabControl.Controls.Add(this.tabPageMain);
            this.tabControl.Controls.Add(this.tabPageDetails);
            this.tabControl.DrawMode = TabDrawMode.OwnerDrawFixed;
            this.tabControl.Font = new Font(jfo.aq(), 9.2F);
            this.tabControl.ForeColor = Color.FromArgb(26, 46, 53);
            this.tabControl.ItemSize = new Size(80, 32);
            this.tabControl.Location = new Point(4, 33);
            this.tabControl.MaxTabWidth = 160;
            this.tabControl.Name = jfo.vY();
            this.tabControl.Padding = new Point(0, 0);
            this.tabControl.RightToLeftLayout = true;
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(1076, 537);
            this.tabControl.SizeMode = TabSizeMode.Fixed;
            this.tabControl.TabIndex = 237;
            // 
            // tabPageMain
            // 
            this.tabPageMain.BackColor = Color.FromArgb(235, 242, 244);
            this.tabPageMain.Controls.Add(this.btnMoveDown);
            this.tabPageMain.Controls.Add(this.btnMoveUp);
            this.tabPageMain.Controls.Add(this.btnPickItems);
            this.tabPageMain.Controls.Add(this.tlpFilters);
            this.tabPageMain.Controls.Add(this.btnSelectSource);
            this.tabPageMain.Controls.Add(this.dgvItems);
            this.tabPageMain.Controls.Add(this.btnCalendar);
            this.tabPageMain.Controls.Add(this.btnSelectSupplier);
            this.tabPageMain.Controls.Add(this.mtbDate);
            this.tabPageMain.Controls.Add(this.txtSupplierCode);
            this.tabPageMain.Controls.Add(this.txtSupplierName);
            this.tabPageMain.Controls.Add(this.lblInfo1Caption);
            this.tabPageMain.Controls.Add(this.lblInfo1Value);
            this.tabPageMain.Controls.Add(this.lblInfo2Caption);
            this.tabPageMain.Controls.Add(this.lblInfo2Value);
            this.tabPageMain.Controls.Add(this.txtDescription);
            this.tabPageMain.Controls.Add(this.txtInvoiceNumber);
            this.tabPageMain.Controls.Add(this.lblInvoiceNumber);
            this.tabPageMain.Font = new Font(jfo.aq(), 9.2F);
            this.tabPageMain.ForeColor = Color.FromArgb(26, 46, 53);
            this.tabPageMain.Location = new Point(0, 32);
            this.tabPageMain.Name = jfo.aIr();
            this.tabPageMain.Padding = new Padding(3);
            this.tabPageMain.Size = new Size(1076, 505);
            this.tabPageMain.TabIndex = 0;
            this.tabPageMain.Text = jfo.aIS();
            // 
            // btnMoveDown
            // 
            this.btnMoveDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnMoveDown.BackColor = Color.Transparent;
            this.btnMoveDown.BackgroundImage = Properties.Resources.Down24x24;
            this.btnMoveDown.BackgroundImageLayout = ImageLayout.None;
            this.btnMoveDown.FlatAppearance.BorderSize = 0;
            this.btnMoveDown.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            this.btnMoveDown.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            this.btnMoveDown.FlatStyle = FlatStyle.Flat;
            this.btnMoveDown.Font = new Font(jfo.aq(), 9.2F);
            this.btnMoveDown.ForeColor = Color.FromArgb(26, 46, 53);
            this.btnMoveDown.Location = new Point(1043, 102);
            this.btnMoveDown.Margin = new Padding(0);
            this.btnMoveDown.Name = jfo.aIs();
            this.btnMoveDown.Size = new Size(26, 27);
            this.btnMoveDown.TabIndex = 311;
            this.btnMoveDown.UseVisualStyleBackColor = false;
            this.btnMoveDown.Click += new EventHandler(this.BtnMoveDown_Click);
            // 
            // btnMoveUp
            // 
            this.btnMoveUp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnMoveUp.BackColor = Color.Transparent;
            this.btnMoveUp.BackgroundImage = Properties.Resources.Up24x24;
            this.btnMoveUp.BackgroundImageLayout = ImageLayout.None;
            this.btnMoveUp.FlatAppearance.BorderSize = 0;
            this.btnMoveUp.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            this.btnMoveUp.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            this.btnMoveUp.FlatStyle = FlatStyle.Flat;
            this.btnMoveUp.Font = new Font(jfo.aq(), 9.2F);
            this.btnMoveUp.ForeColor = Color.FromArgb(26, 46, 53);
            this.btnMoveUp.Location = new Point(1011, 102);
            this.btnMoveUp.Name = jfo.aIT();
            this.btnMoveUp.Size = new Size(26, 27);
            this.btnMoveUp.TabIndex = 310;
            this.btnMoveUp.UseVisualStyleBackColor = false;
            this.btnMoveUp.Click += new EventHandler(this.BtnMoveUp_Click);
            // 
            // btnPickItems
            // 
            this.btnPickItems.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnPickItems.BackColor = Color.Transparent;
            this.btnPickItems.BackgroundImage = Properties.Resources.Wizard24x24;
            this.btnPickItems.BackgroundImageLayout = ImageLayout.None;
            this.btnPickItems.FlatAppearance.BorderSize = 0;
            this.btnPickItems.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            this.btnPickItems.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            this.btnPickItems.FlatStyle = FlatStyle.Flat;
            this.btnPickItems.Font = new Font(jfo.aq(), 9.2F);
            this.btnPickItems.ForeColor = Color.FromArgb(26, 46, 53);
            this.btnPickItems.Location = new Point(953, 67);
            this.btnPickItems.Margin = new Padding(0);
            this.btnPickItems.Name = jfo.ajb();
            this.btnPickItems.RightToLeft = RightToLeft.No;
            this.btnPickItems.Size = new Size(106, 27);
            this.btnPickItems.TabIndex = 279;
            this.btnPickItems.TabStop = false;
            this.btnPickItems.Text = jfo.aLP();
            this.btnPickItems.TextAlign = ContentAlignment.MiddleRight;
            this.btnPickItems.TextImageRelation = TextImageRelation.TextBeforeImage;
            this.btnPickItems.UseVisualStyleBackColor = false;
            this.btnPickItems.Click += new EventHandler(this.BtnPickItems_Click);
            // 
            // tlpFilters
            // 
            this.tlpFilters.BackColor = Color.FromArgb(235, 242, 244);
            this.tlpFilters.ColumnCount = 3;
            this.tlpFilters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.333332F));
            this.tlpFilters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.333332F));
            this.tlpFilters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.333332F));
            this.tlpFilters.Controls.Add(this.pnlFilter1, 0, 0);
            this.tlpFilters.Controls.Add(this.pnlFilter2, 1, 0);
            this.tlpFilters.Controls.Add(this.pnlFilter3, 2, 0);
            this.tlpFilters.Font = new Font(jfo.aq(), 9.2F);
            this.tlpFilters.ForeColor = Color.FromArgb(26, 46, 53);
            this.tlpFilters.Location = new Point(1, 99);
            this.tlpFilters.Name = jfo.re();
            this.tlpFilters.RowCount = 1;
            this.tlpFilters.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tlpFilters.Size = new Size(1007, 32);
            this.tlpFilters.TabIndex = 278;
            // 
            // pnlFilter1
            // 
            this.pnlFilter1.BackColor = Color.FromArgb(235, 242, 244);
            this.pnlFilter1.Controls.Add(this.txtFilter1);
            this.pnlFilter1.Controls.Add(this.btnFilter1);
            this.pnlFilter1.Dock = DockStyle.Fill;
            this.pnlFilter1.Font = new Font(jfo.aq(), 9.2F);
            this.pnlFilter1.ForeColor = Color.FromArgb(26, 46, 53);
            this.pnlFilter1.Location = new Point(675, 3);
            this.pnlFilter1.Name = jfo.aIt();
            this.pnlFilter1.Size = new Size(329, 26);
            this.pnlFilter1.TabIndex = 273;
            // 
            // txtFilter1
            // 
            this.txtFilter1.BackColor = Color.FromArgb(255, 255, 255);
            this.txtFilter1.BorderStyle = BorderStyle.None;
            this.txtFilter1.Font = new Font(jfo.aq(), 9.2F);
            this.txtFilter1.ForeColor = Color.FromArgb(26, 46, 53);
            this.txtFilter1.Location = new Point(4, 2);
            this.txtFilter1.Margin = new Padding(3, 0, 3, 0);
            this.txtFilter1.Name = jfo.aIU();
            this.txtFilter1.Size = new Size(218, 22);
            this.txtFilter1.TabIndex = 270;
            // 
            // btnFilter1
            // 
            this.btnFilter1.BackColor = Color.Transparent;
            this.btnFilter1.BackgroundImage = Properties.Resources.Wizard24x24;
            this.btnFilter1.BackgroundImageLayout = ImageLayout.None;
            this.btnFilter1.FlatAppearance.BorderSize = 0;
            this.btnFilter1.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            this.btnFilter1.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            this.btnFilter1.FlatStyle = FlatStyle.Flat;
            this.btnFilter1.Font = new Font(jfo.aq(), 9.2F);
            this.btnFilter1.ForeColor = Color.FromArgb(26, 46, 53);
            this.btnFilter1.Location = new Point(225, 1);
            this.btnFilter1.Margin = new Padding(0);
            this.btnFilter1.Name = jfo.aIu();
            this.btnFilter1.RightToLeft = RightToLeft.No;
            this.btnFilter1.Size = new Size(103, 27);
            this.btnFilter1.TabIndex = 269;
            this.btnFilter1.TabStop = false;
            this.btnFilter1.Text = jfo.aIV();
            this.btnFilter1.TextAlign = ContentAlignment.MiddleRight;
            this.btnFilter1.TextImageRelation = TextImageRelation.TextBeforeImage;
            this.btnFilter1.UseVisualStyleBackColor = false;
            this.btnFilter1.Click += new EventHandler(this.BtnFilter1_Click);
            // 
            // pnlFilter2
            // 
            this.pnlFilter2.BackColor = Color.FromArgb(235, 242, 244);
            this.pnlFilter2.Controls.Add(this.txtFilter2);
            this.pnlFilter2.Controls.Add(this.btnFilter2);
            this.pnlFilter2.Dock = DockStyle.Fill;
            this.pnlFilter2.Font = new Font(jfo.aq(), 9.2F);
            this.pnlFilter2.ForeColor = Color.FromArgb(26, 46, 53);
            this.pnlFilter2.Location = new Point(340, 3);
            this.pnlFilter2.Name = jfo.aIv();
            this.pnlFilter2.Size = new Size(329, 26);
            this.pnlFilter2.TabIndex = 274;
            // 
            // txtFilter2
            // 
            this.txtFilter2.BackColor = Color.FromArgb(255, 255, 255);
            this.txtFilter2.BorderStyle = BorderStyle.None;
            this.txtFilter2.Font = new Font(jfo.aq(), 9.2F);
            this.txtFilter2.ForeColor = Color.FromArgb(26, 46, 53);
            this.txtFilter2.Location = new Point(4, 2);
            this.txtFilter2.Margin = new Padding(3, 0, 3, 0);
            this.txtFilter2.Name = jfo.aIW();
            this.txtFilter2.Size = new Size(218, 22);
            this.txtFilter2.TabIndex = 272;
            // 
            // btnFilter2
            // 
            this.btnFilter2.BackColor = Color.Transparent;
            this.btnFilter2.BackgroundImage = Properties.Resources.Wizard24x24;
            this.btnFilter2.BackgroundImageLayout = ImageLayout.None;
            this.btnFilter2.FlatAppearance.BorderSize = 0;
            this.btnFilter2.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            this.btnFilter2.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            this.btnFilter2.FlatStyle = FlatStyle.Flat;
            this.btnFilter2.Font = new Font(jfo.aq(), 9.2F);
            this.btnFilter2.ForeColor = Color.FromArgb(26, 46, 53);
            this.btnFilter2.Location = new Point(225, 1);
            this.btnFilter2.Margin = new Padding(0);
            this.btnFilter2.Name = jfo.aIw();
            this.btnFilter2.RightToLeft = RightToLeft.No;
            this.btnFilter2.Size = new Size(103, 27);
            this.btnFilter2.TabIndex = 271;
            this.btnFilter2.TabStop = false;
            this.btnFilter2.Text = jfo.aIX();
            this.btnFilter2.TextAlign = ContentAlignment.MiddleRight;
            this.btnFilter2.TextImageRelation = TextImageRelation.TextBeforeImage;
            this.btnFilter2.UseVisualStyleBackColor = false;
            this.btnFilter2.Click += new EventHandler(this.BtnFilter2_Click);
            // 
            // pnlFilter3
            // 
            this.pnlFilter3.BackColor = Color.FromArgb(235, 242, 244);
            this.pnlFilter3.Controls.Add(this.txtFilter3);
            this.pnlFilter3.Controls.Add(this.btnFilter3);
            this.pnlFilter3.Dock = DockStyle.Fill;
            this.pnlFilter3.Font = new Font(jfo.aq(), 9.2F);
            this.pnlFilter3.ForeColor = Color.FromArgb(26, 46, 53);
            this.pnlFilter3.Location = new Point(3, 3);
            this.pnlFilter3.Name = jfo.aIx();
            this.pnlFilter3.Size = new Size(331, 26);
            this.pnlFilter3.TabIndex = 275;
            // 
            // txtFilter3
            // 
            this.txtFilter3.BackColor = Color.FromArgb(255, 255, 255);
            this.txtFilter3.BorderStyle = BorderStyle.None;
            this.txtFilter3.Font = new Font(jfo.aq(), 9.2F);
            this.txtFilter3.ForeColor = Color.FromArgb(26, 46, 53);
            this.txtFilter3.Location = new Point(4, 2);
            this.txtFilter3.Margin = new Padding(3, 0, 3, 0);
            this.txtFilter3.Name = jfo.aIY();
            this.txtFilter3.Size = new Size(218, 22);
            this.txtFilter3.TabIndex = 272;
            // 
            // btnFilter3
            // 
            this.btnFilter3.BackColor = Color.Transparent;
            this.btnFilter3.BackgroundImage = Properties.Resources.Wizard24x24;
            this.btnFilter3.BackgroundImageLayout = ImageLayout.None;
            this.btnFilter3.FlatAppearance.BorderSize = 0;
            this.btnFilter3.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            this.btnFilter3.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            this.btnFilter3.FlatStyle = FlatStyle.Flat;
            this.btnFilter3.Font = new Font(jfo.aq(), 9.2F);
            this.btnFilter3.ForeColor = Color.FromArgb(26, 46, 53);
            this.btnFilter3.Location = new Point(225, 1);
            this.btnFilter3.Margin = new Padding(0);
            this.btnFilter3.Name = jfo.aIy();
            this.btnFilter3.RightToLeft = RightToLeft.No;
            this.btnFilter3.Size = new Size(103, 27);
            this.btnFilter3.TabIndex = 271;
            this.btnFilter3.TabStop = false;
            this.btnFilter3.Text = jfo.aIZ();
            this.btnFilter3.TextAlign = ContentAlignment.MiddleRight;
            this.btnFilter3.TextImageRelation = TextImageRelation.TextBeforeImage;
            this.btnFilter3.UseVisualStyleBackColor = false;
            this.btnFilter3.Click += new EventHandler(this.BtnFilter3_Click);
            // 
            // btnSelectSource
            // 
            this.btnSelectSource.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnSelectSource.BackColor = Color.Transparent;
            this.btnSelectSource.BackgroundImage = Properties.Resources.Wizard24x24;
            this.btnSelectSource.BackgroundImageLayout = ImageLayout.None;
            this.btnSelectSource.FlatAppearance.BorderSize = 0;
            this.btnSelectSource.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            this.btnSelectSource.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            this.btnSelectSource.FlatStyle = FlatStyle.Flat;
            this.btnSelectSource.Font = new Font(jfo.aq(), 9.2F);
            this.btnSelectSource.ForeColor = Color.FromArgb(26, 46, 53);
            this.btnSelectSource.Location = new Point(608, 39);
            this.btnSelectSource.Margin = new Padding(0);
            this.btnSelectSource.Name = jfo.aIz();
            this.btnSelectSource.RightToLeft = RightToLeft.No;
            this.btnSelectSource.Size = new Size(170, 27);
            this.btnSelectSource.TabIndex = 260;
            this.btnSelectSource.Text = jfo.aiA();
            this.btnSelectSource.TextAlign = ContentAlignment.MiddleRight;
            this.btnSelectSource.TextImageRelation = TextImageRelation.TextBeforeImage;
            this.btnSelectSource.UseVisualStyleBackColor = false;
            this.btnSelectSource.Click += new EventHandler(this.BtnSelectSource_Click);
            // 
            // dgvItems
            // 
            this.dgvItems.AllowDrop = true;
            this.dgvItems.AllowUserToAddRows = false;
            this.dgvItems.AllowUserToOrderColumns = true;
            this.dgvItems.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvItems.BackgroundColor = Color.FromArgb(168, 203, 216);
            this.dgvItems.BorderStyle = BorderStyle.None;
            headerCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            headerCellStyle.BackColor = Color.FromArgb(143, 184, 200);
            headerCellStyle.Font = new Font(jfo.aq(), 8.28F, FontStyle.Bold);
            headerCellStyle.ForeColor = Color.Black;
            headerCellStyle.SelectionBackColor = SystemColors.Highlight;
            headerCellStyle.SelectionForeColor = SystemColors.HighlightText;
            headerCellStyle.WrapMode = DataGridViewTriState.True;
            this.dgvItems.ColumnHeadersDefaultCellStyle = headerCellStyle;
            this.dgvItems.ColumnHeadersHeight = 32;
            this.dgvItems.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvItems.ContextMenuStrip = this.cmsItems;
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = Color.FromArgb(232, 240, 242);
            cellStyle.Font = new Font(jfo.aq(), 9.2F);
            cellStyle.ForeColor = Color.FromArgb(26, 46, 53);
            cellStyle.SelectionBackColor = Color.FromArgb(115, 206, 225);
            cellStyle.SelectionForeColor = Color.FromArgb(26, 46, 53);
            cellStyle.WrapMode = DataGridViewTriState.False;
            this.dgvItems.DefaultCellStyle = cellStyle;
            this.dgvItems.EnableHeadersVisualStyles = false;
            this.dgvItems.Font = new Font(jfo.aq(), 9.2F);
            this.dgvItems.Location = new Point(4, 134);
            this.dgvItems.Margin = new Padding(3, 1, 3, 1);
            this.dgvItems.Name = jfo.aia();
            this.dgvItems.RightToLeft = RightToLeft.Yes;
            rowHeaderCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeaderCellStyle.BackColor = Color.FromArgb(143, 184, 200);
            rowHeaderCellStyle.Font = new Font(jfo.aq(), 9.5F);
            rowHeaderCellStyle.ForeColor = Color.Black;
            rowHeaderCellStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeaderCellStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeaderCellStyle.WrapMode = DataGridViewTriState.True;
            this.dgvItems.RowHeadersDefaultCellStyle = rowHeaderCellStyle;
            this.dgvItems.RowHeadersWidth = 15;
            this.dgvItems.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvItems.Size = new Size(1068, 368);
            this.dgvItems.TabIndex = 255;
            this.dgvItems.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            this.dgvItems.TotalRowFont = new Font(jfo.aq(), 9.5F);
            this.dgvItems.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            this.dgvItems.TotalRowHeight = 25;
            // 
            // cmsItems
            // 
            this.cmsItems.Items.AddRange(new ToolStripItem[] { this.mnuGridAction });
            this.cmsItems.Name = jfo.aaA();
            this.cmsItems.RightToLeft = RightToLeft.Yes;
            this.cmsItems.Size = new Size(129, 26);
            // 
            // mnuGridAction
            // 
            this.mnuGridAction.Name = jfo.aiB();
            this.mnuGridAction.Size = new Size(128, 22);
            this.mnuGridAction.Text = jfo.aib();
            this.mnuGridAction.Click += new EventHandler(this.MnuGridAction_Click);
            // 
            // btnCalendar
            // 
            this.btnCalendar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCalendar.BackColor = Color.Transparent;
            this.btnCalendar.BackgroundImage = Properties.Resources.Calendar24x24;
            this.btnCalendar.BackgroundImageLayout = ImageLayout.None;
            this.btnCalendar.FlatAppearance.BorderSize = 0;
            this.btnCalendar.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            this.btnCalendar.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            this.btnCalendar.FlatStyle = FlatStyle.Flat;
            this.btnCalendar.Font = new Font(jfo.aq(), 9.2F);
            this.btnCalendar.ForeColor = Color.FromArgb(26, 46, 53);
            this.btnCalendar.ImageAlign = ContentAlignment.TopCenter;
            this.btnCalendar.Location = new Point(953, 38);
            this.btnCalendar.Margin = new Padding(0);
            this.btnCalendar.Name = jfo.aiC();
            this.btnCalendar.RightToLeft = RightToLeft.No;
            this.btnCalendar.Size = new Size(102, 27);
            this.btnCalendar.TabIndex = 254;
            this.btnCalendar.Text = jfo.aLp();
            this.btnCalendar.TextAlign = ContentAlignment.MiddleRight;
            this.btnCalendar.TextImageRelation = TextImageRelation.TextBeforeImage;
            this.btnCalendar.UseVisualStyleBackColor = false;
            this.btnCalendar.Click += new EventHandler(this.BtnCalendar_Click);
            // 
            // btnSelectSupplier
            // 
            this.btnSelectSupplier.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnSelectSupplier.BackColor = Color.Transparent;
            this.btnSelectSupplier.BackgroundImage = Properties.Resources.Wizard24x24;
            this.btnSelectSupplier.BackgroundImageLayout = ImageLayout.None;
            this.btnSelectSupplier.FlatAppearance.BorderSize = 0;
            this.btnSelectSupplier.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            this.btnSelectSupplier.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            this.btnSelectSupplier.FlatStyle = FlatStyle.Flat;
            this.btnSelectSupplier.Font = new Font(jfo.aq(), 9.2F);
            this.btnSelectSupplier.ForeColor = Color.FromArgb(26, 46, 53);
            this.btnSelectSupplier.Location = new Point(681, 9);
            this.btnSelectSupplier.Name = jfo.ajD();
            this.btnSelectSupplier.RightToLeft = RightToLeft.No;
            this.btnSelectSupplier.Size = new Size(97, 27);
            this.btnSelectSupplier.TabIndex = 237;
            this.btnSelectSupplier.Text = jfo.MC();
            this.btnSelectSupplier.TextAlign = ContentAlignment.MiddleRight;
            this.btnSelectSupplier.TextImageRelation = TextImageRelation.TextBeforeImage;
            this.btnSelectSupplier.UseVisualStyleBackColor = false;
            this.btnSelectSupplier.Click += new EventHandler(this.BtnSelectSupplier_Click);
            // 
            // mtbDate
            // 
            this.mtbDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.mtbDate.BackColor = Color.FromArgb(255, 255, 255);
            this.mtbDate.BorderStyle = BorderStyle.None;
            this.mtbDate.Font = new Font(jfo.aq(), 9.2F);
            this.mtbDate.ForeColor = Color.FromArgb(26, 46, 53);
            this.mtbDate.Location = new Point(871, 40);
            this.mtbDate.Mask = jfo.ll();
            this.mtbDate.Name = jfo.aiD();
            this.mtbDate.RightToLeft = RightToLeft.No;
            this.mtbDate.Size = new Size(78, 22);
            this.mtbDate.TabIndex = 253;
            this.mtbDate.TextAlign = HorizontalAlignment.Center;
            this.mtbDate.TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
            // 
            // txtSupplierCode
            // 
            this.txtSupplierCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtSupplierCode.BackColor = Color.FromArgb(255, 255, 255);
            this.txtSupplierCode.BorderStyle = BorderStyle.None;
            this.txtSupplierCode.Font = new Font(jfo.aq(), 9.2F);
            this.txtSupplierCode.ForeColor = Color.FromArgb(26, 46, 53);
            this.txtSupplierCode.Location = new Point(607, 9);
            this.txtSupplierCode.Margin = new Padding(2, 0, 2, 0);
            this.txtSupplierCode.Name = jfo.ajd();
            this.txtSupplierCode.RightToLeft = RightToLeft.No;
            this.txtSupplierCode.Size = new Size(68, 22);
            this.txtSupplierCode.TabIndex = 238;
            this.txtSupplierCode.TextAlign = HorizontalAlignment.Center;
            this.txtSupplierCode.KeyPress += new KeyPressEventHandler(this.TxtSupplierCode_KeyPress);
            this.txtSupplierCode.Leave += new EventHandler(this.TxtSupplierCode_Leave);
            // 
            // txtSupplierName
            // 
            this.txtSupplierName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtSupplierName.BackColor = Color.FromArgb(240, 245, 247);
            this.txtSupplierName.BorderStyle = BorderStyle.None;
            this.txtSupplierName.Font = new Font(jfo.aq(), 9.2F);
            this.txtSupplierName.ForeColor = Color.FromArgb(74, 93, 102);
            this.txtSupplierName.Location = new Point(176, 9);
            this.txtSupplierName.Margin = new Padding(2, 0, 2, 0);
            this.txtSupplierName.Name = jfo.ajE();
            this.txtSupplierName.ReadOnly = true;
            this.txtSupplierName.Size = new Size(428, 22);
            this.txtSupplierName.TabIndex = 250;
            // 
            // lblInfo1Caption
            // 
            this.lblInfo1Caption.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblInfo1Caption.AutoSize = true;
            this.lblInfo1Caption.BackColor = Color.Transparent;
            this.lblInfo1Caption.Font = new Font(jfo.aq(), 9.2F);
            this.lblInfo1Caption.ForeColor = Color.FromArgb(26, 46, 53);
            this.lblInfo1Caption.Location = new Point(404, 43);
            this.lblInfo1Caption.Margin = new Padding(4, 0, 4, 0);
            this.lblInfo1Caption.Name = jfo.aje();
            this.lblInfo1Caption.RightToLeft = RightToLeft.Yes;
            this.lblInfo1Caption.Size = new Size(75, 22);
            this.lblInfo1Caption.TabIndex = 248;
            this.lblInfo1Caption.Text = jfo.ajF();
            // 
            // lblInfo1Value
            // 
            this.lblInfo1Value.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblInfo1Value.AutoSize = true;
            this.lblInfo1Value.BackColor = Color.Transparent;
            this.lblInfo1Value.Font = new Font(jfo.aq(), 9.2F);
            this.lblInfo1Value.ForeColor = Color.FromArgb(26, 46, 53);
            this.lblInfo1Value.Location = new Point(295, 43);
            this.lblInfo1Value.Margin = new Padding(4, 0, 4, 0);
            this.lblInfo1Value.MinimumSize = new Size(105, 0);
            this.lblInfo1Value.Name = jfo.ajf();
            this.lblInfo1Value.RightToLeft = RightToLeft.Yes;
            this.lblInfo1Value.Size = new Size(105, 22);
            this.lblInfo1Value.TabIndex = 247;
            this.lblInfo1Value.Text = jfo.ajG();
            // 
            // lblInfo2Caption
            // 
            this.lblInfo2Caption.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblInfo2Caption.AutoSize = true;
            this.lblInfo2Caption.BackColor = Color.Transparent;
            this.lblInfo2Caption.Font = new Font(jfo.aq(), 9.2F);
            this.lblInfo2Caption.ForeColor = Color.FromArgb(26, 46, 53);
            this.lblInfo2Caption.Location = new Point(125, 43);
            this.lblInfo2Caption.Margin = new Padding(4, 0, 4, 0);
            this.lblInfo2Caption.Name = jfo.ajg();
            this.lblInfo2Caption.RightToLeft = RightToLeft.Yes;
            this.lblInfo2Caption.Size = new Size(61, 22);
            this.lblInfo2Caption.TabIndex = 246;
            this.lblInfo2Caption.Text = jfo.ajH();
            // 
            // lblInfo2Value
            // 
            this.lblInfo2Value.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblInfo2Value.AutoSize = true;
            this.lblInfo2Value.BackColor = Color.Transparent;
            this.lblInfo2Value.Font = new Font(jfo.aq(), 9.2F);
            this.lblInfo2Value.ForeColor = Color.FromArgb(26, 46, 53);
            this.lblInfo2Value.Location = new Point(16, 43);
            this.lblInfo2Value.Margin = new Padding(4, 0, 4, 0);
            this.lblInfo2Value.MinimumSize = new Size(105, 0);
            this.lblInfo2Value.Name = jfo.ajh();
            this.lblInfo2Value.RightToLeft = RightToLeft.Yes;
            this.lblInfo2Value.Size = new Size(105, 22);
            this.lblInfo2Value.TabIndex = 245;
            this.lblInfo2Value.Text = jfo.ajI();
            // 
            // txtDescription
            // 
            this.txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtDescription.BackColor = Color.FromArgb(255, 255, 255);
            this.txtDescription.BorderStyle = BorderStyle.None;
            this.txtDescription.Font = new Font(jfo.aq(), 9.2F);
            this.txtDescription.ForeColor = Color.FromArgb(26, 46, 53);
            this.txtDescription.Location = new Point(5, 70);
            this.txtDescription.Margin = new Padding(2, 0, 2, 0);
            this.txtDescription.Name = jfo.aar();
            this.txtDescription.RightToLeft = RightToLeft.Yes;
            this.txtDescription.Size = new Size(944, 22);
            this.txtDescription.TabIndex = 240;
            // 
            // txtInvoiceNumber
            // 
            this.txtInvoiceNumber.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtInvoiceNumber.BackColor = Color.FromArgb(255, 255, 255);
            this.txtInvoiceNumber.BorderStyle = BorderStyle.None;
            this.txtInvoiceNumber.Font = new Font(jfo.aq(), 9.2F);
            this.txtInvoiceNumber.ForeColor = Color.FromArgb(26, 46, 53);
            this.txtInvoiceNumber.Location = new Point(871, 9);
            this.txtInvoiceNumber.Margin = new Padding(2, 0, 2, 0);
            this.txtInvoiceNumber.Name = jfo.aid();
            this.txtInvoiceNumber.RightToLeft = RightToLeft.No;
            this.txtInvoiceNumber.Size = new Size(105, 22);
            this.txtInvoiceNumber.TabIndex = 241;
            this.txtInvoiceNumber.TextAlign = HorizontalAlignment.Center;
            // 
            // lblInvoiceNumber
            // 
            this.lblInvoiceNumber.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblInvoiceNumber.AutoSize = true;
            this.lblInvoiceNumber.BackColor = Color.Transparent;
            this.lblInvoiceNumber.Font = new Font(jfo.aq(), 9.2F);
            this.lblInvoiceNumber.ForeColor = Color.FromArgb(26, 46, 53);
            this.lblInvoiceNumber.Location = new Point(984, 13);
            this.lblInvoiceNumber.Margin = new Padding(4, 0, 4, 0);
            this.lblInvoiceNumber.Name = jfo.rq();
            this.lblInvoiceNumber.RightToLeft = RightToLeft.Yes;
            this.lblInvoiceNumber.Size = new Size(72, 22);
            this.lblInvoiceNumber.TabIndex = 244;
            this.lblInvoiceNumber.Text = jfo.yS();
            // 
            // tabPageDetails
            // 
            this.tabPageDetails.BackColor = Color.FromArgb(235, 242, 244);
            this.tabPageDetails.Controls.Add(this.txtDetail7);
            this.tabPageDetails.Controls.Add(this.lblDetail7);
            this.tabPageDetails.Controls.Add(this.txtDetail2);
            this.tabPageDetails.Controls.Add(this.txtDetail1);
            this.tabPageDetails.Controls.Add(this.txtDetail6);
            this.tabPageDetails.Controls.Add(this.lblDetail6);
            this.tabPageDetails.Controls.Add(this.txtDetail5);
            this.tabPageDetails.Controls.Add(this.lblDetail5);
            this.tabPageDetails.Controls.Add(this.txtDetail4);
            this.tabPageDetails.Controls.Add(this.lblDetail4);
            this.tabPageDetails.Controls.Add(this.txtDetail3);
            this.tabPageDetails.Controls.Add(this.lblDetail3);
            this.tabPageDetails.Controls.Add(this.lblDetail2);
            this.tabPageDetails.Controls.Add(this.lblDetail1);
            this.tabPageDetails.Font = new Font(jfo.aq(), 9.2F);
            this.tabPageDetails.ForeColor = Color.FromArgb(26, 46, 53);
            this.tabPageDetails.Location = new Point(0, 32);
            this.tabPageDetails.Name = jfo.aiE();
            this.tabPageDetails.Padding = new Padding(3);
            this.tabPageDetails.Size = new Size(1076, 505);
            this.tabPageDetails.TabIndex = 1;
            this.tabPageDetails.Text = jfo.aie();
            // 
            // txtDetail7
            // 
            this.txtDetail7.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtDetail7.BackColor = Color.FromArgb(240, 245, 247);
            this.txtDetail7.BorderStyle = BorderStyle.None;
            this.txtDetail7.Enabled = false;
            this.txtDetail7.Font = new Font(jfo.aq(), 9.2F);
            this.txtDetail7.ForeColor = Color.FromArgb(74, 93, 102);
            this.txtDetail7.Location = new Point(822, 155);
            this.txtDetail7.Margin = new Padding(2, 0, 2, 0);
            this.txtDetail7.Name = jfo.aiF();
            this.txtDetail7.ReadOnly = true;
            this.txtDetail7.Size = new Size(80, 22);
            this.txtDetail7.TabIndex = 295;
            this.txtDetail7.TabStop = false;
            // 
            // lblDetail7
            // 
            this.lblDetail7.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblDetail7.AutoSize = true;
            this.lblDetail7.BackColor = Color.Transparent;
            this.lblDetail7.Font = new Font(jfo.aq(), 9.2F);
            this.lblDetail7.ForeColor = Color.FromArgb(26, 46, 53);
            this.lblDetail7.Location = new Point(910, 158);
            this.lblDetail7.Margin = new Padding(4, 0, 4, 0);
            this.lblDetail7.Name = jfo.aif();
            this.lblDetail7.Size = new Size(74, 22);
            this.lblDetail7.TabIndex = 296;
            this.lblDetail7.Text = jfo.aiG();
            // 
            // txtDetail2
            // 
            this.txtDetail2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtDetail2.BackColor = Color.FromArgb(240, 245, 247);
            this.txtDetail2.BorderStyle = BorderStyle.None;
            this.txtDetail2.Font = new Font(jfo.aq(), 9.2F);
            this.txtDetail2.ForeColor = Color.FromArgb(74, 93, 102);
            this.txtDetail2.Location = new Point(611, 62);
            this.txtDetail2.Margin = new Padding(2, 0, 2, 0);
            this.txtDetail2.Name = jfo.ahR();
            this.txtDetail2.ReadOnly = true;
            this.txtDetail2.Size = new Size(291, 22);
            this.txtDetail2.TabIndex = 290;
            // 
            // txtDetail1
            // 
            this.txtDetail1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtDetail1.BackColor = Color.FromArgb(240, 245, 247);
            this.txtDetail1.BorderStyle = BorderStyle.None;
            this.txtDetail1.Font = new Font(jfo.aq(), 9.2F);
            this.txtDetail1.ForeColor = Color.FromArgb(74, 93, 102);
            this.txtDetail1.Location = new Point(611, 32);
            this.txtDetail1.Margin = new Padding(2, 0, 2, 0);
            this.txtDetail1.Name = jfo.ahq();
            this.txtDetail1.ReadOnly = true;
            this.txtDetail1.Size = new Size(291, 22);
            this.txtDetail1.TabIndex = 289;
            // 
            // txtDetail6
            // 
            this.txtDetail6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtDetail6.BackColor = Color.FromArgb(240, 245, 247);
            this.txtDetail6.BorderStyle = BorderStyle.None;
            this.txtDetail6.Font = new Font(jfo.aq(), 9.2F);
            this.txtDetail6.ForeColor = Color.FromArgb(74, 93, 102);
            this.txtDetail6.Location = new Point(611, 125);
            this.txtDetail6.Margin = new Padding(2, 0, 2, 0);
            this.txtDetail6.Name = jfo.ahk();
            this.txtDetail6.ReadOnly = true;
            this.txtDetail6.Size = new Size(80, 22);
            this.txtDetail6.TabIndex = 294;
            // 
            // lblDetail6
            // 
            this.lblDetail6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblDetail6.AutoSize = true;
            this.lblDetail6.BackColor = Color.Transparent;
            this.lblDetail6.Font = new Font(jfo.aq(), 9.2F);
            this.lblDetail6.ForeColor = Color.FromArgb(26, 46, 53);
            this.lblDetail6.Location = new Point(697, 128);
            this.lblDetail6.Name = jfo.ahj();
            this.lblDetail6.Size = new Size(86, 22);
            this.lblDetail6.TabIndex = 283;
            this.lblDetail6.Text = jfo.ahK();
            // 
            // txtDetail5
            // 
            this.txtDetail5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtDetail5.BackColor = Color.FromArgb(240, 245, 247);
            this.txtDetail5.BorderStyle = BorderStyle.None;
            this.txtDetail5.Font = new Font(jfo.aq(), 9.2F);
            this.txtDetail5.ForeColor = Color.FromArgb(74, 93, 102);
            this.txtDetail5.Location = new Point(822, 125);
            this.txtDetail5.Margin = new Padding(2, 0, 2, 0);
            this.txtDetail5.Name = jfo.ahJ();
            this.txtDetail5.ReadOnly = true;
            this.txtDetail5.Size = new Size(80, 22);
            this.txtDetail5.TabIndex = 293;
            // 
            // lblDetail5
            // 
            this.lblDetail5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblDetail5.AutoSize = true;
            this.lblDetail5.BackColor = Color.Transparent;
            this.lblDetail5.Font = new Font(jfo.aq(), 9.2F);
            this.lblDetail5.ForeColor = Color.FromArgb(26, 46, 53);
            this.lblDetail5.Location = new Point(910, 128);
            this.lblDetail5.Name = jfo.ahp();
            this.lblDetail5.Size = new Size(89, 22);
            this.lblDetail5.TabIndex = 284;
            this.lblDetail5.Text = jfo.ahQ();
            // 
            // txtDetail4
            // 
            this.txtDetail4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtDetail4.BackColor = Color.FromArgb(240, 245, 247);
            this.txtDetail4.BorderStyle = BorderStyle.None;
            this.txtDetail4.Font = new Font(jfo.aq(), 9.2F);
            this.txtDetail4.ForeColor = Color.FromArgb(74, 93, 102);
            this.txtDetail4.Location = new Point(611, 93);
            this.txtDetail4.Margin = new Padding(2, 0, 2, 0);
            this.txtDetail4.Name = jfo.ahi();
            this.txtDetail4.ReadOnly = true;
            this.txtDetail4.Size = new Size(80, 22);
            this.txtDetail4.TabIndex = 292;
            // 
            // lblDetail4
            // 
            this.lblDetail4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblDetail4.AutoSize = true;
            this.lblDetail4.BackColor = Color.Transparent;
            this.lblDetail4.Font = new Font(jfo.aq(), 9.2F);
            this.lblDetail4.ForeColor = Color.FromArgb(26, 46, 53);
            this.lblDetail4.Location = new Point(697, 96);
            this.lblDetail4.Name = jfo.ahh();
            this.lblDetail4.Size = new Size(58, 22);
            this.lblDetail4.TabIndex = 285;
            this.lblDetail4.Text = jfo.ahI();
            // 
            // txtDetail3
            // 
            this.txtDetail3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtDetail3.BackColor = Color.FromArgb(240, 245, 247);
            this.txtDetail3.BorderStyle = BorderStyle.None;
            this.txtDetail3.Font = new Font(jfo.aq(), 9.2F);
            this.txtDetail3.ForeColor = Color.FromArgb(74, 93, 102);
            this.txtDetail3.Location = new Point(822, 93);
            this.txtDetail3.Margin = new Padding(2, 0, 2, 0);
            this.txtDetail3.Name = jfo.ahH();
            this.txtDetail3.ReadOnly = true;
            this.txtDetail3.Size = new Size(80, 22);
            this.txtDetail3.TabIndex = 291;
            // 
            // lblDetail3
            // 
            this.lblDetail3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblDetail3.AutoSize = true;
            this.lblDetail3.BackColor = Color.Transparent;
            this.lblDetail3.Font = new Font(jfo.aq(), 9.2F);
            this.lblDetail3.ForeColor = Color.FromArgb(26, 46, 53);
            this.lblDetail3.Location = new Point(910, 96);
            this.lblDetail3.Name = jfo.aho();
            this.lblDetail3.Size = new Size(61, 22);
            this.lblDetail3.TabIndex = 286;
            this.lblDetail3.Text = jfo.ahP();
            // 
            // lblDetail2
            // 
            this.lblDetail2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblDetail2.AutoSize = true;
            this.lblDetail2.BackColor = Color.Transparent;
            this.lblDetail2.Font = new Font(jfo.aq(), 9.2F);
            this.lblDetail2.ForeColor = Color.FromArgb(26, 46, 53);
            this.lblDetail2.Location = new Point(910, 65);
            this.lblDetail2.Name = jfo.ahn();
            this.lblDetail2.Size = new Size(94, 22);
            this.lblDetail2.TabIndex = 287;
            this.lblDetail2.Text = jfo.ahO();
            // 
            // lblDetail1
            // 
            this.lblDetail1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblDetail1.AutoSize = true;
            this.lblDetail1.BackColor = Color.Transparent;
            this.lblDetail1.Font = new Font(jfo.aq(), 9.2F);
            this.lblDetail1.ForeColor = Color.FromArgb(26, 46, 53);
            this.lblDetail1.Location = new Point(910, 35);
            this.lblDetail1.Name = jfo.ahm();
            this.lblDetail1.Size = new Size(79, 22);
            this.lblDetail1.TabIndex = 288;
            this.lblDetail1.Text = jfo.aig();
            // 
            // txtStatus
            // 
            this.txtStatus.BackColor = Color.FromArgb(240, 245, 247);
            this.txtStatus.BorderStyle = BorderStyle.None;
            this.txtStatus.Font = new Font(jfo.aq(), 9.2F);
            this.txtStatus.ForeColor = Color.FromArgb(74, 93, 102);
            this.txtStatus.Location = new Point(104, 2);
            this.txtStatus.Margin = new Padding(2, 0, 2, 0);
            this.txtStatus.Name = jfo.aiH();
            this.txtStatus.ReadOnly = true;
            this.txtStatus.RightToLeft = RightToLeft.Yes;
            this.txtStatus.Size = new Size(206, 22);
            this.txtStatus.TabIndex = 258;
            this.txtStatus.TabStop = false;
            this.txtStatus.TextAlign = HorizontalAlignment.Center;
            // 
            // btnSelectDocument
            // 
            this.btnSelectDocument.BackColor = Color.Transparent;
            this.btnSelectDocument.BackgroundImage = Properties.Resources.Wizard24x24;
            this.btnSelectDocument.BackgroundImageLayout = ImageLayout.None;
            this.btnSelectDocument.FlatAppearance.BorderSize = 0;
            this.btnSelectDocument.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            this.btnSelectDocument.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            this.btnSelectDocument.FlatStyle = FlatStyle.Flat;
            this.btnSelectDocument.Font = new Font(jfo.aq(), 9.2F);
            this.btnSelectDocument.ForeColor = Color.FromArgb(26, 46, 53);
            this.btnSelectDocument.Location = new Point(4, 0);
            this.btnSelectDocument.Margin = new Padding(0);
            this.btnSelectDocument.Name = jfo.aih();
            this.btnSelectDocument.RightToLeft = RightToLeft.No;
            this.btnSelectDocument.Size = new Size(97, 27);
            this.btnSelectDocument.TabIndex = 257;
            this.btnSelectDocument.Text = jfo.aiI();
            this.btnSelectDocument.TextAlign = ContentAlignment.MiddleRight;
            this.btnSelectDocument.TextImageRelation = TextImageRelation.TextBeforeImage;
            this.btnSelectDocument.UseVisualStyleBackColor = false;
            this.btnSelectDocument.Click += new EventHandler(this.BtnSelectDocument_Click);
            // 
            // FrmPurchaseReturnInvoice
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(1084, 611);
            this.Controls.Add(this.txtStatus);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.btnSelectDocument);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSaveNew);
            this.Controls.Add(this.toolbar);
            this.MinimumFormSize = new Size(1100, 650);
            this.MinimumSize = new Size(1100, 650);
            this.Name = jfo.alb();
            this.Text = jfo.alC();
            this.tabControl.ResumeLayout(false);
            this.tabPageMain.ResumeLayout(false);
            this.tabPageMain.PerformLayout();
            this.tlpFilters.ResumeLayout(false);
            this.pnlFilter1.ResumeLayout(false);
            this.pnlFilter2.ResumeLayout(false);
            this.pnlFilter3.ResumeLayout(false);
            ((ISupportInitialize)this.dgvItems).EndInit();
            this.cmsItems.ResumeLayout(false);
            this.tabPageDetails.ResumeLayout(false);
            this.tabPageDetails.PerformLayout();
            this.ResumeLayout(false);
        }

        private BaseToolbar toolbar;
        private Button btnCancel;
        private Button btnSaveNew;
        private CustomTabControl tabControl;
        private TabPage tabPageMain;
        private Button btnMoveDown;
        private Button btnMoveUp;
        private Button btnPickItems;
        private TableLayoutPanel tlpFilters;
        /// <summary>
        /// The three filter panels each fill one equal third of tlpFilters.
        /// </summary>
        private Panel pnlFilter1;
        private TextBox txtFilter1;
        private Button btnFilter1;
        private Panel pnlFilter2;
        private TextBox txtFilter2;
        private Button btnFilter2;
        private Panel pnlFilter3;
        private TextBox txtFilter3;
        private Button btnFilter3;
        private Button btnSelectSource;
        /// <summary>
        /// The grid shows a total row styled by the TotalRow properties and opens cmsItems on
        /// right-click.
        /// </summary>
        private DataGridViewTotals dgvItems;
        private ContextMenuStrip cmsItems;
        private ToolStripMenuItem mnuGridAction;
        private Button btnCalendar;
        private Button btnSelectSupplier;
        /// <summary>
        /// Because its TextMaskFormat includes prompt and literal characters, Text keeps them even
        /// when the date is only partly typed.
        /// </summary>
        private MaskedTextBox mtbDate;
        /// <summary>
        /// Both KeyPress and Leave are wired to handlers for this box.
        /// </summary>
        private TextBox txtSupplierCode;
        private TextBox txtSupplierName;
        private Label lblInfo1Caption;
        private Label lblInfo1Value;
        private Label lblInfo2Caption;
        private Label lblInfo2Value;
        private TextBox txtDescription;
        private TextBox txtInvoiceNumber;
        private Label lblInvoiceNumber;
        private TabPage tabPageDetails;
        /// <summary>
        /// Disabled as well as read-only, so it can neither be focused nor edited.
        /// </summary>
        private TextBox txtDetail7;
        private Label lblDetail7;
        private TextBox txtDetail2;
        private TextBox txtDetail1;
        private TextBox txtDetail6;
        private Label lblDetail6;
        private TextBox txtDetail5;
        private Label lblDetail5;
        private TextBox txtDetail4;
        private Label lblDetail4;
        private TextBox txtDetail3;
        private Label lblDetail3;
        private Label lblDetail2;
        private Label lblDetail1;
        private TextBox txtStatus;
        private Button btnSelectDocument;
    }
}
