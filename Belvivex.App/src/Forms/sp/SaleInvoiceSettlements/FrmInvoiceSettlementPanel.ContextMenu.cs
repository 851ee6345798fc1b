/*
 * Builds the settlement panel's layout: a menu strip whose items call handlers of this class, a
 * header of read-only text boxes with labels, and a totals grid filling the area below. The strip,
 * the grid and the form are suspended while properties are set and resumed last, so layout runs
 * once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Belvivex;
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements
{
    partial class FrmInvoiceSettlementPanel
    {

        #region Component Designer generated code

    /// <summary>   
    /// Required method for Designer support - do not modify   
    /// the contents of this method with the code editor.  
    /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            menu_ToolTip = new System.Windows.Forms.ToolTip(components);
            menu_Print = new System.Windows.Forms.ToolStripMenuItem();
            menuStrip1 = new System.Windows.Forms.MenuStrip();
            menu_FixPos = new System.Windows.Forms.ToolStripMenuItem();
            tsbAdd = new System.Windows.Forms.ToolStripMenuItem();
            tsbEdit = new System.Windows.Forms.ToolStripMenuItem();
            tsbDelete = new System.Windows.Forms.ToolStripMenuItem();
            toolSettlement = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator_1 = new System.Windows.Forms.ToolStripMenuItem();
            tsbMenu_EditPersonCard = new System.Windows.Forms.ToolStripMenuItem();
            menu_Sms_Fa_Settings = new System.Windows.Forms.ToolStripMenuItem();
            menu_DiagnosticErrorDetailStackTrace = new System.Windows.Forms.ToolStripMenuItem();
            tsbAttachment_AddressMap = new System.Windows.Forms.ToolStripMenuItem();
            tsbSms = new System.Windows.Forms.ToolStripMenuItem();
            tsbExit = new System.Windows.Forms.ToolStripMenuItem();
            txtName = new System.Windows.Forms.TextBox();
            txtMerchantName = new System.Windows.Forms.TextBox();
            lblName = new System.Windows.Forms.Label();
            lblPersianDate = new System.Windows.Forms.Label();
            lblDate = new System.Windows.Forms.Label();
            txtCreatorPersonName = new System.Windows.Forms.TextBox();
            lblPersianDueDate = new System.Windows.Forms.Label();
            txtTransactionNo = new System.Windows.Forms.TextBox();
            lblPersianTime = new System.Windows.Forms.Label();
            txtPersianTime = new System.Windows.Forms.Label();
            txtPersianCreationDate = new System.Windows.Forms.TextBox();
            lblPersianCreationTime = new System.Windows.Forms.Label();
            txtPersianCreationTime = new System.Windows.Forms.TextBox();
            lblTransactionNo = new System.Windows.Forms.Label();
            txtRegisterationDate = new System.Windows.Forms.TextBox();
            txtReference = new System.Windows.Forms.TextBox();
            lblReference = new System.Windows.Forms.Label();
            lblCreationDate = new System.Windows.Forms.Label();
            lblFinancialProjectName = new System.Windows.Forms.Label();
            txtFinancialProjectName = new System.Windows.Forms.TextBox();
            dgvCommonTransaction = new Belvivex.App.Controls.DataGridViewTotals();
            txtAmount = new System.Windows.Forms.TextBox();
            lblAmount = new System.Windows.Forms.Label();
            menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dgvCommonTransaction)).BeginInit();
            base.SuspendLayout();
            // 
            // menu_Print
            // 
            menu_Print.Name = ela.jfo.apS();
            menu_Print.Size = new System.Drawing.Size(236, 22);
            menu_Print.Text = ela.jfo.aOt();
            // 
            // menuStrip1
            // 
            menuStrip1.BackColor = System.Drawing.Color.FromArgb(127, 179, 201);
            menuStrip1.Font = new System.Drawing.Font(ela.jfo.aq(), 10.5F);
            menuStrip1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            menuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { menu_FixPos, tsbAdd, tsbEdit, tsbDelete, toolSettlement, toolStripSeparator_1, tsbMenu_EditPersonCard, tsbAttachment_AddressMap, tsbSms, tsbExit });
            menuStrip1.Location = new System.Drawing.Point(0, 0);
            menuStrip1.Name = ela.jfo.kM();
            menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            menuStrip1.Size = new System.Drawing.Size(1034, 32);
            menuStrip1.TabIndex = 69;
            menuStrip1.Text = ela.jfo.kM();
            // 
            // menu_FixPos
            // 
            menu_FixPos.Image = Belvivex.App.Properties.Resources.Wizard24x24;
            menu_FixPos.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            menu_FixPos.Name = ela.jfo.aps();
            menu_FixPos.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            menu_FixPos.RightToLeft = System.Windows.Forms.RightToLeft.No;
            menu_FixPos.Size = new System.Drawing.Size(152, 28);
            menu_FixPos.Text = ela.jfo.apT();
            menu_FixPos.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            menu_FixPos.Click += new System.EventHandler(frmClose);
            // 
            // tsbAdd
            // 
            tsbAdd.Image = Belvivex.App.Properties.Resources.New24x24;
            tsbAdd.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            tsbAdd.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            tsbAdd.Name = ela.jfo.apt();
            tsbAdd.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            tsbAdd.RightToLeft = System.Windows.Forms.RightToLeft.No;
            tsbAdd.Size = new System.Drawing.Size(106, 28);
            tsbAdd.Text = ela.jfo.apU();
            tsbAdd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            tsbAdd.Click += new System.EventHandler(OnNew);
            // 
            // tsbEdit
            // 
            tsbEdit.Image = Belvivex.App.Properties.Resources.New24x24;
            tsbEdit.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            tsbEdit.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            tsbEdit.Name = ela.jfo.apu();
            tsbEdit.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            tsbEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            tsbEdit.Size = new System.Drawing.Size(101, 28);
            tsbEdit.Text = ela.jfo.apV();
            tsbEdit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            tsbEdit.Click += new System.EventHandler(OnEdit);
            // 
            // tsbDelete
            // 
            tsbDelete.Image = Belvivex.App.Properties.Resources.New24x24;
            tsbDelete.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            tsbDelete.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            tsbDelete.Name = ela.jfo.apv();
            tsbDelete.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            tsbDelete.RightToLeft = System.Windows.Forms.RightToLeft.No;
            tsbDelete.Size = new System.Drawing.Size(129, 28);
            tsbDelete.Text = ela.jfo.apW();
            tsbDelete.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            tsbDelete.Click += new System.EventHandler(OnDelete);
            // 
            // toolSettlement
            // 
            toolSettlement.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            toolSettlement.Image = Belvivex.App.Properties.Resources.BallYellow24x24;
            toolSettlement.Name = ela.jfo.apw();
            toolSettlement.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            toolSettlement.RightToLeft = System.Windows.Forms.RightToLeft.No;
            toolSettlement.Size = new System.Drawing.Size(121, 28);
            toolSettlement.Text = ela.jfo.apX();
            toolSettlement.Click += new System.EventHandler(OnCreateMissingSettlements);
            // 
            // toolStripSeparator_1
            // 
            toolStripSeparator_1.Image = Belvivex.App.Properties.Resources.BallGreen24x24;
            toolStripSeparator_1.Name = ela.jfo.apx();
            toolStripSeparator_1.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            toolStripSeparator_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            toolStripSeparator_1.Size = new System.Drawing.Size(142, 28);
            toolStripSeparator_1.Text = ela.jfo.apY();
            toolStripSeparator_1.Click += new System.EventHandler(OnDeleteMissings);
            // 
            // tsbMenu_EditPersonCard
            // 
            tsbMenu_EditPersonCard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            tsbMenu_EditPersonCard.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menu_Sms_Fa_Settings, menu_DiagnosticErrorDetailStackTrace });
            tsbMenu_EditPersonCard.Image = Belvivex.App.Properties.Resources.Calculator24x24;
            tsbMenu_EditPersonCard.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            tsbMenu_EditPersonCard.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            tsbMenu_EditPersonCard.Name = ela.jfo.apy();
            tsbMenu_EditPersonCard.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            tsbMenu_EditPersonCard.RightToLeft = System.Windows.Forms.RightToLeft.No;
            tsbMenu_EditPersonCard.Size = new System.Drawing.Size(32, 28);
            tsbMenu_EditPersonCard.Text = ela.jfo.apZ();
            tsbMenu_EditPersonCard.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            tsbMenu_EditPersonCard.ToolTipText = ela.jfo.apZ();
            // 
            // menu_Sms_Fa_Settings
            // 
            menu_Sms_Fa_Settings.Name = ela.jfo.apz();
            menu_Sms_Fa_Settings.Size = new System.Drawing.Size(267, 22);
            menu_Sms_Fa_Settings.Text = ela.jfo.aQA();
            menu_Sms_Fa_Settings.Click += new System.EventHandler(menu_Sms_Fa_Settings_Click);
            // 
            // menu_DiagnosticErrorDetailStackTrace
            // 
            menu_DiagnosticErrorDetailStackTrace.Name = ela.jfo.aQa();
            menu_DiagnosticErrorDetailStackTrace.Size = new System.Drawing.Size(267, 22);
            menu_DiagnosticErrorDetailStackTrace.Text = ela.jfo.aQB();
            menu_DiagnosticErrorDetailStackTrace.Click += new System.EventHandler(MenuDiagnosticErrorDetailStackTrace_Click);
            // 
            // tsbAttachment_AddressMap
            // 
            tsbAttachment_AddressMap.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            tsbAttachment_AddressMap.Image = Belvivex.App.Properties.Resources.Notepad24x24;
            tsbAttachment_AddressMap.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            tsbAttachment_AddressMap.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            tsbAttachment_AddressMap.Name = ela.jfo.aQb();
            tsbAttachment_AddressMap.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            tsbAttachment_AddressMap.RightToLeft = System.Windows.Forms.RightToLeft.No;
            tsbAttachment_AddressMap.Size = new System.Drawing.Size(32, 28);
            tsbAttachment_AddressMap.Text = ela.jfo.Nt();
            tsbAttachment_AddressMap.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            tsbAttachment_AddressMap.ToolTipText = ela.jfo.Nt();
            tsbAttachment_AddressMap.Click += new System.EventHandler(AttachmentEdit);
            // 
            // tsbSms
            // 
            tsbSms.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            tsbSms.Image = Belvivex.App.Properties.Resources.Refresh24x24;
            tsbSms.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            tsbSms.Name = ela.jfo.aQC();
            tsbSms.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            tsbSms.RightToLeft = System.Windows.Forms.RightToLeft.No;
            tsbSms.Size = new System.Drawing.Size(32, 28);
            tsbSms.Text = ela.jfo.aQc();
            tsbSms.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            tsbSms.ToolTipText = ela.jfo.aQc();
            tsbSms.Click += new System.EventHandler(Refreshtoolbutton);
            // 
            // tsbExit
            // 
            tsbExit.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            tsbExit.Image = Belvivex.App.Properties.Resources.Exit24x24;
            tsbExit.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            tsbExit.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            tsbExit.Name = ela.jfo.aQD();
            tsbExit.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            tsbExit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            tsbExit.Size = new System.Drawing.Size(32, 28);
            tsbExit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            tsbExit.Click += new System.EventHandler(CloseForm);
            // 
            // txtName
            // 
            txtName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            txtName.BackColor = System.Drawing.SystemColors.Control;
            txtName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtName.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtName.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtName.Location = new System.Drawing.Point(616, 39);
            txtName.Name = ela.jfo.aQd();
            txtName.ReadOnly = true;
            txtName.Size = new System.Drawing.Size(104, 22);
            txtName.TabIndex = 83;
            // 
            // txtMerchantName
            // 
            txtMerchantName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            txtMerchantName.BackColor = System.Drawing.SystemColors.Control;
            txtMerchantName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtMerchantName.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtMerchantName.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtMerchantName.Location = new System.Drawing.Point(616, 91);
            txtMerchantName.Name = ela.jfo.aQE();
            txtMerchantName.ReadOnly = true;
            txtMerchantName.Size = new System.Drawing.Size(104, 22);
            txtMerchantName.TabIndex = 79;
            // 
            // lblName
            // 
            lblName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            lblName.AutoSize = true;
            lblName.BackColor = System.Drawing.Color.Transparent;
            lblName.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lblName.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblName.Location = new System.Drawing.Point(511, 91);
            lblName.Name = ela.jfo.rr();
            lblName.Size = new System.Drawing.Size(104, 16);
            lblName.TabIndex = 78;
            lblName.Text = ela.jfo.aQe();
            // 
            // lblPersianDate
            // 
            lblPersianDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            lblPersianDate.AutoSize = true;
            lblPersianDate.BackColor = System.Drawing.Color.Transparent;
            lblPersianDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lblPersianDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblPersianDate.Location = new System.Drawing.Point(536, 39);
            lblPersianDate.Name = ela.jfo.adZ();
            lblPersianDate.Size = new System.Drawing.Size(75, 16);
            lblPersianDate.TabIndex = 82;
            lblPersianDate.Text = ela.jfo.aQF();
            // 
            // lblDate
            // 
            lblDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            lblDate.AutoSize = true;
            lblDate.BackColor = System.Drawing.Color.Transparent;
            lblDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lblDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblDate.Location = new System.Drawing.Point(499, 65);
            lblDate.Name = ela.jfo.wp();
            lblDate.Size = new System.Drawing.Size(115, 16);
            lblDate.TabIndex = 80;
            lblDate.Text = ela.jfo.aQf();
            // 
            // txtCreatorPersonName
            // 
            txtCreatorPersonName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            txtCreatorPersonName.BackColor = System.Drawing.SystemColors.Control;
            txtCreatorPersonName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtCreatorPersonName.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtCreatorPersonName.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtCreatorPersonName.Location = new System.Drawing.Point(616, 65);
            txtCreatorPersonName.Name = ela.jfo.aQG();
            txtCreatorPersonName.ReadOnly = true;
            txtCreatorPersonName.Size = new System.Drawing.Size(104, 22);
            txtCreatorPersonName.TabIndex = 81;
            // 
            // lblPersianDueDate
            // 
            lblPersianDueDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            lblPersianDueDate.AutoSize = true;
            lblPersianDueDate.BackColor = System.Drawing.Color.Transparent;
            lblPersianDueDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lblPersianDueDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblPersianDueDate.Location = new System.Drawing.Point(953, 91);
            lblPersianDueDate.Name = ela.jfo.aQg();
            lblPersianDueDate.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            lblPersianDueDate.Size = new System.Drawing.Size(57, 16);
            lblPersianDueDate.TabIndex = 77;
            lblPersianDueDate.Text = ela.jfo.aQH();
            lblPersianDueDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtTransactionNo
            // 
            txtTransactionNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            txtTransactionNo.BackColor = System.Drawing.SystemColors.Control;
            txtTransactionNo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtTransactionNo.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtTransactionNo.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtTransactionNo.Location = new System.Drawing.Point(848, 39);
            txtTransactionNo.Name = ela.jfo.aQh();
            txtTransactionNo.ReadOnly = true;
            txtTransactionNo.Size = new System.Drawing.Size(104, 22);
            txtTransactionNo.TabIndex = 71;
            // 
            // lblPersianTime
            // 
            lblPersianTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            lblPersianTime.AutoSize = true;
            lblPersianTime.BackColor = System.Drawing.Color.Transparent;
            lblPersianTime.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lblPersianTime.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblPersianTime.Location = new System.Drawing.Point(953, 65);
            lblPersianTime.Name = ela.jfo.aQI();
            lblPersianTime.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            lblPersianTime.Size = new System.Drawing.Size(57, 16);
            lblPersianTime.TabIndex = 76;
            lblPersianTime.Text = ela.jfo.aQH();
            lblPersianTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtPersianTime
            // 
            txtPersianTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            txtPersianTime.AutoSize = true;
            txtPersianTime.BackColor = System.Drawing.Color.Transparent;
            txtPersianTime.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtPersianTime.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtPersianTime.Location = new System.Drawing.Point(732, 91);
            txtPersianTime.Name = ela.jfo.aEa();
            txtPersianTime.Size = new System.Drawing.Size(113, 16);
            txtPersianTime.TabIndex = 74;
            txtPersianTime.Text = ela.jfo.aQi();
            // 
            // txtPersianCreationDate
            // 
            txtPersianCreationDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            txtPersianCreationDate.BackColor = System.Drawing.SystemColors.Control;
            txtPersianCreationDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtPersianCreationDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtPersianCreationDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtPersianCreationDate.Location = new System.Drawing.Point(848, 91);
            txtPersianCreationDate.Name = ela.jfo.anZ();
            txtPersianCreationDate.ReadOnly = true;
            txtPersianCreationDate.Size = new System.Drawing.Size(104, 22);
            txtPersianCreationDate.TabIndex = 75;
            // 
            // lblPersianCreationTime
            // 
            lblPersianCreationTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            lblPersianCreationTime.AutoSize = true;
            lblPersianCreationTime.BackColor = System.Drawing.Color.Transparent;
            lblPersianCreationTime.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lblPersianCreationTime.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblPersianCreationTime.Location = new System.Drawing.Point(730, 65);
            lblPersianCreationTime.Name = ela.jfo.aEA();
            lblPersianCreationTime.Size = new System.Drawing.Size(118, 16);
            lblPersianCreationTime.TabIndex = 72;
            lblPersianCreationTime.Text = ela.jfo.anL();
            // 
            // txtPersianCreationTime
            // 
            txtPersianCreationTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            txtPersianCreationTime.BackColor = System.Drawing.SystemColors.Control;
            txtPersianCreationTime.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtPersianCreationTime.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtPersianCreationTime.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtPersianCreationTime.Location = new System.Drawing.Point(848, 65);
            txtPersianCreationTime.Name = ela.jfo.aQJ();
            txtPersianCreationTime.ReadOnly = true;
            txtPersianCreationTime.Size = new System.Drawing.Size(104, 22);
            txtPersianCreationTime.TabIndex = 73;
            // 
            // lblTransactionNo
            // 
            lblTransactionNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            lblTransactionNo.AutoSize = true;
            lblTransactionNo.BackColor = System.Drawing.Color.Transparent;
            lblTransactionNo.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lblTransactionNo.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblTransactionNo.Location = new System.Drawing.Point(747, 39);
            lblTransactionNo.Name = ela.jfo.rq();
            lblTransactionNo.Size = new System.Drawing.Size(100, 16);
            lblTransactionNo.TabIndex = 70;
            lblTransactionNo.Text = ela.jfo.aQj();
            // 
            // txtRegisterationDate
            // 
            txtRegisterationDate.BackColor = System.Drawing.SystemColors.Control;
            txtRegisterationDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtRegisterationDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtRegisterationDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtRegisterationDate.Location = new System.Drawing.Point(101, 39);
            txtRegisterationDate.Name = ela.jfo.aid();
            txtRegisterationDate.ReadOnly = true;
            txtRegisterationDate.Size = new System.Drawing.Size(104, 22);
            txtRegisterationDate.TabIndex = 90;
            // 
            // txtReference
            // 
            txtReference.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            txtReference.BackColor = System.Drawing.SystemColors.Control;
            txtReference.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtReference.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtReference.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtReference.Location = new System.Drawing.Point(91, 91);
            txtReference.Name = ela.jfo.ajE();
            txtReference.ReadOnly = true;
            txtReference.Size = new System.Drawing.Size(402, 22);
            txtReference.TabIndex = 86;
            // 
            // lblCreationDate
            // 
            lblCreationDate.AutoSize = true;
            lblCreationDate.BackColor = System.Drawing.Color.Transparent;
            lblCreationDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lblCreationDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblCreationDate.Location = new System.Drawing.Point(16, 39);
            lblCreationDate.Name = ela.jfo.anM();
            lblCreationDate.Size = new System.Drawing.Size(78, 16);
            lblCreationDate.TabIndex = 89;
            lblCreationDate.Text = ela.jfo.yS();
            // 
            // lblReference
            // 
            lblReference.AutoSize = true;
            lblReference.BackColor = System.Drawing.Color.Transparent;
            lblReference.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lblReference.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblReference.Location = new System.Drawing.Point(18, 91);
            lblReference.Name = ela.jfo.ank();
            lblReference.Size = new System.Drawing.Size(69, 16);
            lblReference.TabIndex = 85;
            lblReference.Text = ela.jfo.vh();
            // 
            // txtFinancialProjectName
            // 
            txtFinancialProjectName.BackColor = System.Drawing.SystemColors.Control;
            txtFinancialProjectName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtFinancialProjectName.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtFinancialProjectName.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtFinancialProjectName.Location = new System.Drawing.Point(303, 39);
            txtFinancialProjectName.Name = ela.jfo.aiD();
            txtFinancialProjectName.ReadOnly = true;
            txtFinancialProjectName.Size = new System.Drawing.Size(104, 22);
            txtFinancialProjectName.TabIndex = 88;
            // 
            // lblFinancialProjectName
            // 
            lblFinancialProjectName.AutoSize = true;
            lblFinancialProjectName.BackColor = System.Drawing.Color.Transparent;
            lblFinancialProjectName.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lblFinancialProjectName.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblFinancialProjectName.Location = new System.Drawing.Point(232, 39);
            lblFinancialProjectName.Name = ela.jfo.ajg();
            lblFinancialProjectName.Size = new System.Drawing.Size(68, 16);
            lblFinancialProjectName.TabIndex = 87;
            lblFinancialProjectName.Text = ela.jfo.aLp();
            // 
            // dgvCommonTransaction
            // 
            dgvCommonTransaction.AllowUserToOrderColumns = true;
            dgvCommonTransaction.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            dgvCommonTransaction.BackgroundColor = System.Drawing.Color.FromArgb(127, 179, 201);
            dgvCommonTransaction.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle7.BackColor = System.Drawing.Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle7.Font = new System.Drawing.Font(ela.jfo.cX(), 10F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle7.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dgvCommonTransaction.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
            dgvCommonTransaction.ColumnHeadersHeight = 32;
            dgvCommonTransaction.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle8.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            dataGridViewCellStyle8.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.Color.SteelBlue;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            dgvCommonTransaction.DefaultCellStyle = dataGridViewCellStyle8;
            dgvCommonTransaction.EnableHeadersVisualStyles = false;
            dgvCommonTransaction.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            dgvCommonTransaction.Location = new System.Drawing.Point(4, 119);
            dgvCommonTransaction.Name = ela.jfo.aia();
            dgvCommonTransaction.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = System.Drawing.Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle9.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            dataGridViewCellStyle9.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dgvCommonTransaction.RowHeadersDefaultCellStyle = dataGridViewCellStyle9;
            dgvCommonTransaction.RowHeadersWidth = 20;
            dgvCommonTransaction.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgvCommonTransaction.RowTemplate.Height = 30;
            dgvCommonTransaction.Size = new System.Drawing.Size(1027, 439);
            dgvCommonTransaction.TabIndex = 91;
            dgvCommonTransaction.TotalRowBackColor = System.Drawing.Color.FromArgb(106, 168, 177);
            dgvCommonTransaction.TotalRowFont = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            dgvCommonTransaction.TotalRowForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dgvCommonTransaction.TotalRowHeight = 25;
            // 
            // txtAmount
            // 
            txtAmount.BackColor = System.Drawing.SystemColors.Control;
            txtAmount.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtAmount.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtAmount.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtAmount.Location = new System.Drawing.Point(192, 65);
            txtAmount.Name = ela.jfo.aQK();
            txtAmount.ReadOnly = true;
            txtAmount.Size = new System.Drawing.Size(215, 22);
            txtAmount.TabIndex = 93;
            // 
            // lblAmount
            // 
            lblAmount.AutoSize = true;
            lblAmount.BackColor = System.Drawing.Color.Transparent;
            lblAmount.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lblAmount.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblAmount.Location = new System.Drawing.Point(16, 65);
            lblAmount.Name = ela.jfo.ann();
            lblAmount.Size = new System.Drawing.Size(170, 16);
            lblAmount.TabIndex = 92;
            lblAmount.Text = ela.jfo.aQk();
            // 
            // FrmInvoiceSettlementPanel
            // 
            base.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            base.ClientSize = new System.Drawing.Size(1034, 561);
            base.Controls.Add(txtAmount);
            base.Controls.Add(lblAmount);
            base.Controls.Add(dgvCommonTransaction);
            base.Controls.Add(txtPersianCreationDate);
            base.Controls.Add(txtPersianCreationTime);
            base.Controls.Add(txtTransactionNo);
            base.Controls.Add(txtMerchantName);
            base.Controls.Add(txtCreatorPersonName);
            base.Controls.Add(txtName);
            base.Controls.Add(txtReference);
            base.Controls.Add(txtFinancialProjectName);
            base.Controls.Add(txtRegisterationDate);
            base.Controls.Add(lblReference);
            base.Controls.Add(lblCreationDate);
            base.Controls.Add(lblFinancialProjectName);
            base.Controls.Add(lblName);
            base.Controls.Add(lblPersianDate);
            base.Controls.Add(lblDate);
            base.Controls.Add(lblPersianDueDate);
            base.Controls.Add(lblPersianTime);
            base.Controls.Add(txtPersianTime);
            base.Controls.Add(lblPersianCreationTime);
            base.Controls.Add(lblTransactionNo);
            base.Controls.Add(menuStrip1);
            this.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            MinimumFormSize = new System.Drawing.Size(1050, 600);
            base.MinimumSize = new System.Drawing.Size(1050, 600);
            base.Name = ela.jfo.aQL();
            Text = ela.jfo.aQl();
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(dgvCommonTransaction)).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
        #endregion
        /// <summary>
        /// Created with the components container, so it is disposed along with it;
        /// InitializeComponent assigns no tooltip text through it.
        /// </summary>
        private System.Windows.Forms.ToolTip menu_ToolTip;
        private ToolStripMenuItem menu_Print;
        private MenuStrip menuStrip1;
        /// <summary>
        /// Its Click is wired to frmClose.
        /// </summary>
        private ToolStripMenuItem menu_FixPos;
        /// <summary>
        /// Its Click runs OnNew. tsbEdit and tsbDelete run OnEdit and OnDelete and reuse the same
        /// New24x24 image, so only their text tells the three apart.
        /// </summary>
        private ToolStripMenuItem tsbAdd;
        private ToolStripMenuItem tsbEdit;
        private ToolStripMenuItem tsbDelete;
        /// <summary>
        /// Its Click runs OnCreateMissingSettlements. Unlike its neighbours it sets no Margin, so
        /// it keeps the default spacing.
        /// </summary>
        private ToolStripMenuItem toolSettlement;
        /// <summary>
        /// A clickable menu item rather than a separator; its Click runs OnDeleteMissings.
        /// </summary>
        private ToolStripMenuItem toolStripSeparator_1;
        /// <summary>
        /// Has no Click handler of its own and only opens the drop-down holding
        /// menu_Sms_Fa_Settings and menu_DiagnosticErrorDetailStackTrace.
        /// </summary>
        private ToolStripMenuItem tsbMenu_EditPersonCard;
        /// <summary>
        /// Reached only through tsbMenu_EditPersonCard's drop-down; its Click runs
        /// menu_Sms_Fa_Settings_Click.
        /// </summary>
        private ToolStripMenuItem menu_Sms_Fa_Settings;
        private ToolStripMenuItem menu_DiagnosticErrorDetailStackTrace;
        /// <summary>
        /// Shows only its image, with the same text as its tooltip; its Click runs AttachmentEdit.
        /// </summary>
        private ToolStripMenuItem tsbAttachment_AddressMap;
        /// <summary>
        /// Its Click runs Refreshtoolbutton, and it shows the refresh image.
        /// </summary>
        private ToolStripMenuItem tsbSms;
        /// <summary>
        /// Aligned to the right end of the strip with no Text, so only the exit image shows; its
        /// Click runs CloseForm.
        /// </summary>
        private ToolStripMenuItem tsbExit;
        /// <summary>
        /// The header text boxes are ReadOnly and borderless on the Control colour, so they look
        /// like labels but still allow selecting text.
        /// </summary>
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.TextBox txtMerchantName;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblPersianDate;
        private System.Windows.Forms.Label lblDate;
        private System.Windows.Forms.TextBox txtCreatorPersonName;
        private System.Windows.Forms.Label lblPersianDueDate; 
        private System.Windows.Forms.TextBox txtTransactionNo;
        private System.Windows.Forms.Label lblPersianTime;
        /// <summary>
        /// A Label despite the txt prefix, so it shows fixed designer text rather than a read-only
        /// field value.
        /// </summary>
        private System.Windows.Forms.Label txtPersianTime;
        private System.Windows.Forms.TextBox txtPersianCreationDate;
        private System.Windows.Forms.Label lblPersianCreationTime;
        private System.Windows.Forms.TextBox txtPersianCreationTime;
        /// <summary>
        /// Unlike the right-anchored header fields, this box, txtFinancialProjectName and txtAmount
        /// keep the default top-left anchoring.
        /// </summary>
        private System.Windows.Forms.TextBox txtRegisterationDate;
        /// <summary>
        /// Anchored left and right, so it widens with the form.
        /// </summary>
        private System.Windows.Forms.TextBox txtReference;
        private System.Windows.Forms.Label lblTransactionNo;
        private System.Windows.Forms.Label lblCreationDate;
        private System.Windows.Forms.Label lblReference;
        private System.Windows.Forms.TextBox txtFinancialProjectName;
        private System.Windows.Forms.Label lblFinancialProjectName;
        /// <summary>
        /// Carries a totals row styled by the TotalRow properties set in InitializeComponent.
        /// </summary>
        private DataGridViewTotals dgvCommonTransaction;
        private System.Windows.Forms.TextBox txtAmount;
        private System.Windows.Forms.Label lblAmount;

    }
}
