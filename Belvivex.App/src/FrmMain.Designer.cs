using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Net.Mail;
using System.Net.Sockets;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules;
using Belvivex.App.Forms;

using Microsoft.Win32;
using Belvivex.App.Properties;

namespace Belvivex.App
{
    public partial class FrmMain : BaseForm
    {
        #region Components
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptOperator = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptChanger = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPrinterSeting = new System.Windows.Forms.ToolStripMenuItem();
            this.openSettingToolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
            this.onChangeUserMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.onExitForm = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.startOpenProgramsToolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAccountDocuments = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuChequeReceived = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuChequeGiven = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExchangeGold = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExchangeCurrency = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCashExchange2Bank = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuBankExchange2Cash = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBankOutput = new System.Windows.Forms.ToolStripMenuItem();
            this.salesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripMenuItem();
            this.tmrOperations = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem17 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem18 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem19 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem20 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuInventories = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem21 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem22 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.StockRoomToSaleRoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem23 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem24 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem25 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem26 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem27 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem28 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem29 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem30 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem31 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem32 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem33 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem34 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem35 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem36 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem37 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem38 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem39 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem40 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem41 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem42 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem43 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem44 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem45 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem46 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem47 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem48 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem49 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem50 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem51 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem52 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPartners = new System.Windows.Forms.ToolStripMenuItem();
            this.NewPartnerFormToolStription = new System.Windows.Forms.ToolStripMenuItem();
            this.PartnersListToolStription = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem53 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem54 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuReports = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem55 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem56 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem57 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem58 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem59 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem60 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem61 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem62 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem63 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem64 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem65 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem66 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem67 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem68 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem69 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem70 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem71 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem72 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem73 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem74 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem75 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem76 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem77 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem78 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem79 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem80 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem81 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem82 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem83 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem84 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem85 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem86 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem87 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem88 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem89 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator20 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem90 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem91 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator21 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem92 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem93 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem94 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem95 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem96 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem97 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem98 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem99 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem100 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem101 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.notificationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTransferOthers = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuStockReceive = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNotifications = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCheckChange = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator22 = new System.Windows.Forms.ToolStripSeparator();
            this.ExcelOutRed = new System.Windows.Forms.ToolStripMenuItem();
            this.excelInRed = new System.Windows.Forms.ToolStripMenuItem();
            this.usernamePayaneiToolStripTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.lblCompanyName = new System.Windows.Forms.Label();
            this.lblMOdul = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.mainProgressBar = new System.Windows.Forms.ProgressBar();
            this.tabHost1 = new Belvivex.App.Controls.TabHost();
            this.bottomPanel = new System.Windows.Forms.TableLayoutPanel();
            this.centerPanel = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblProgressStatus = new System.Windows.Forms.Label();
            this.leftPanel = new System.Windows.Forms.Panel();
            this.btnPurchasingManagementForm = new System.Windows.Forms.Label();
            this.menuStrip1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.bottomPanel.SuspendLayout();
            this.centerPanel.SuspendLayout();
            this.leftPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.menuStrip1.Font = new System.Drawing.Font(Settings.Default.Font, 10.12F);
            this.menuStrip1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.menuStrip1.GripMargin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.tmrOperations,
            this.mnuInventories,
            this.toolStripMenuItem30,
            this.toolStripMenuItem35,
            this.toolStripMenuItem44,
            this.mnuPartners,
            this.mnuReports,
            this.toolStripMenuItem94,
            this.mnuWindow,
            this.notificationToolStripMenuItem,
            this.usernamePayaneiToolStripTextBox});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding(0);
            this.menuStrip1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.menuStrip1.ShowItemToolTips = true;
            this.menuStrip1.Size = new System.Drawing.Size(934, 34);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // mnuFile
            // 
            this.mnuFile.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuOptions,
            this.mnuAccountDocuments,
            this.salesToolStripMenuItem,
            this.toolStripMenuItem13});
            this.mnuFile.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Padding = new System.Windows.Forms.Padding(3);
            this.mnuFile.Size = new System.Drawing.Size(81, 34);
            this.mnuFile.Text = "عملیات کلی";
            // 
            // menuOptions
            // 
            this.menuOptions.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.menuOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuOptOperator,
            this.menuOptChanger,
            this.menuPrinterSeting,
            this.openSettingToolStripMenuItem,
            this.onChangeUserMenu,
            this.onExitForm,
            this.toolStripMenuItem3,
            this.startOpenProgramsToolStripMenuItem,
            this.toolStripMenuItem5,
            this.toolStripMenuItem6,
            this.toolStripSeparator1,
            this.toolStripMenuItem7,
            this.toolStripMenuItem8,
            this.toolStripMenuItem9,
            this.toolStripSeparator2,
            this.toolStripMenuItem10,
            this.toolStripMenuItem11,
            this.toolStripMenuItem12});
            this.menuOptions.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.menuOptions.Image = ((System.Drawing.Image)(resources.GetObject("menuOptions.Image")));
            this.menuOptions.Name = "menuOptions";
            this.menuOptions.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.menuOptions.Size = new System.Drawing.Size(195, 32);
            this.menuOptions.Text = "تنظیمات ";
            // 
            // menuOptOperator
            // 
            this.menuOptOperator.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.menuOptOperator.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.menuOptOperator.Name = "menuOptOperator";
            this.menuOptOperator.Size = new System.Drawing.Size(329, 28);
            this.menuOptOperator.Text = "تنظیمات عمومی برنامه";
            this.menuOptOperator.Click += new System.EventHandler(this.onOpenUserSetting);
            // 
            // menuOptChanger
            // 
            this.menuOptChanger.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.menuOptChanger.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.menuOptChanger.Name = "menuOptChanger";
            this.menuOptChanger.Size = new System.Drawing.Size(329, 28);
            this.menuOptChanger.Text = "تنظیمات فرم چاپگر";
            this.menuOptChanger.Click += new System.EventHandler(this.onOpenChangePrinterSetting);
            // 
            // menuPrinterSeting
            // 
            this.menuPrinterSeting.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.menuPrinterSeting.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.menuPrinterSeting.Name = "menuPrinterSeting";
            this.menuPrinterSeting.Size = new System.Drawing.Size(329, 28);
            this.menuPrinterSeting.Text = "تنظیمات چاپگر گزارش ها";
            this.menuPrinterSeting.Click += new System.EventHandler(this.onChangePrinterSetting);
            // 
            // openSettingToolStripMenuItem
            // 
            this.openSettingToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.openSettingToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.openSettingToolStripMenuItem.Name = "openSettingToolStripMenuItem";
            this.openSettingToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.openSettingToolStripMenuItem.Size = new System.Drawing.Size(326, 6);
            // 
            // onChangeUserMenu
            // 
            this.onChangeUserMenu.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.onChangeUserMenu.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.onChangeUserMenu.Name = "onChangeUserMenu";
            this.onChangeUserMenu.Size = new System.Drawing.Size(329, 28);
            this.onChangeUserMenu.Text = "تغییر کاربر";
            this.onChangeUserMenu.Click += new System.EventHandler(this.onClickChangeUser);
            // 
            // onExitForm
            // 
            this.onExitForm.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.onExitForm.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.onExitForm.Name = "onExitForm";
            this.onExitForm.Size = new System.Drawing.Size(329, 28);
            this.onExitForm.Text = "خروج از برنامه";
            this.onExitForm.Click += new System.EventHandler(this.onClickExitApplication);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem3.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(329, 28);
            this.toolStripMenuItem3.Text = "toolStripMenuItem3";
            this.toolStripMenuItem3.Click += new System.EventHandler(this.toolStripMenuItem3_Click);
            // 
            // startOpenProgramsToolStripMenuItem
            // 
            this.startOpenProgramsToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.startOpenProgramsToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.startOpenProgramsToolStripMenuItem.Name = "startOpenProgramsToolStripMenuItem";
            this.startOpenProgramsToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.startOpenProgramsToolStripMenuItem.Size = new System.Drawing.Size(326, 6);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem5.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(329, 28);
            this.toolStripMenuItem5.Text = "toolStripMenuItem5";
            this.toolStripMenuItem5.Click += new System.EventHandler(this.toolStripMenuItem5_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem6.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(329, 28);
            this.toolStripMenuItem6.Text = "toolStripMenuItem6";
            this.toolStripMenuItem6.Click += new System.EventHandler(this.toolStripMenuItem6_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripSeparator1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Padding = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.toolStripSeparator1.Size = new System.Drawing.Size(326, 6);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem7.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(329, 28);
            this.toolStripMenuItem7.Text = "toolStripMenuItem7";
            this.toolStripMenuItem7.Click += new System.EventHandler(this.toolStripMenuItem7_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem8.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(329, 28);
            this.toolStripMenuItem8.Text = "toolStripMenuItem8";
            this.toolStripMenuItem8.Click += new System.EventHandler(this.toolStripMenuItem8_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem9.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(329, 28);
            this.toolStripMenuItem9.Text = "toolStripMenuItem9";
            this.toolStripMenuItem9.Click += new System.EventHandler(this.toolStripMenuItem9_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripSeparator2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Padding = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.toolStripSeparator2.Size = new System.Drawing.Size(326, 6);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem10.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(329, 28);
            this.toolStripMenuItem10.Text = "toolStripMenuItem10";
            this.toolStripMenuItem10.Click += new System.EventHandler(this.toolStripMenuItem10_Click);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem11.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(329, 28);
            this.toolStripMenuItem11.Text = "toolStripMenuItem11";
            this.toolStripMenuItem11.Click += new System.EventHandler(this.toolStripMenuItem11_Click);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem12.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(329, 28);
            this.toolStripMenuItem12.Text = "toolStripMenuItem12";
            this.toolStripMenuItem12.Click += new System.EventHandler(this.toolStripMenuItem12_Click);
            // 
            // mnuAccountDocuments
            // 
            this.mnuAccountDocuments.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.mnuAccountDocuments.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuChequeReceived,
            this.toolStripSeparator3,
            this.mnuChequeGiven,
            this.mnuExchangeGold,
            this.mnuExchangeCurrency,
            this.mnuCashExchange2Bank,
            this.toolStripSeparator4,
            this.mnuBankExchange2Cash,
            this.mnuBankOutput});
            this.mnuAccountDocuments.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.mnuAccountDocuments.Image = ((System.Drawing.Image)(resources.GetObject("mnuAccountDocuments.Image")));
            this.mnuAccountDocuments.Name = "mnuAccountDocuments";
            this.mnuAccountDocuments.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.mnuAccountDocuments.Size = new System.Drawing.Size(195, 32);
            this.mnuAccountDocuments.Text = "عملیات مالی";
            // 
            // mnuChequeReceived
            // 
            this.mnuChequeReceived.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.mnuChequeReceived.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.mnuChequeReceived.Name = "mnuChequeReceived";
            this.mnuChequeReceived.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.mnuChequeReceived.Size = new System.Drawing.Size(229, 32);
            this.mnuChequeReceived.Text = "چک دریافتی";
            this.mnuChequeReceived.Click += new System.EventHandler(this.mnuChequeReceived_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripSeparator3.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(226, 6);
            // 
            // mnuChequeGiven
            // 
            this.mnuChequeGiven.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.mnuChequeGiven.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.mnuChequeGiven.Name = "mnuChequeGiven";
            this.mnuChequeGiven.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.mnuChequeGiven.Size = new System.Drawing.Size(229, 32);
            this.mnuChequeGiven.Text = "چک پرداختی";
            this.mnuChequeGiven.Click += new System.EventHandler(this.onOpenPaidCheque);
            // 
            // mnuExchangeGold
            // 
            this.mnuExchangeGold.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.mnuExchangeGold.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.mnuExchangeGold.Name = "mnuExchangeGold";
            this.mnuExchangeGold.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.mnuExchangeGold.Size = new System.Drawing.Size(229, 32);
            this.mnuExchangeGold.Text = "حواله اجرت";
            this.mnuExchangeGold.Click += new System.EventHandler(this.onclickManageWageRequrestFile);
            // 
            // mnuExchangeCurrency
            // 
            this.mnuExchangeCurrency.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.mnuExchangeCurrency.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.mnuExchangeCurrency.Name = "mnuExchangeCurrency";
            this.mnuExchangeCurrency.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.mnuExchangeCurrency.Size = new System.Drawing.Size(229, 32);
            this.mnuExchangeCurrency.Text = "مبادله ارزی";
            this.mnuExchangeCurrency.Click += new System.EventHandler(this.onOpenCurrencyExchange);
            // 
            // mnuCashExchange2Bank
            // 
            this.mnuCashExchange2Bank.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.mnuCashExchange2Bank.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.mnuCashExchange2Bank.Name = "mnuCashExchange2Bank";
            this.mnuCashExchange2Bank.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.mnuCashExchange2Bank.Size = new System.Drawing.Size(229, 32);
            this.mnuCashExchange2Bank.Text = "صندوق به بانک";
            this.mnuCashExchange2Bank.Click += new System.EventHandler(this.mnuCashExchange2Bank_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripSeparator4.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripSeparator4.Size = new System.Drawing.Size(226, 6);
            // 
            // mnuBankExchange2Cash
            // 
            this.mnuBankExchange2Cash.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.mnuBankExchange2Cash.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.mnuBankExchange2Cash.Name = "mnuBankExchange2Cash";
            this.mnuBankExchange2Cash.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.mnuBankExchange2Cash.Size = new System.Drawing.Size(229, 32);
            this.mnuBankExchange2Cash.Text = "بانک به صندوق";
            this.mnuBankExchange2Cash.Click += new System.EventHandler(this.mnuBankExchange2Cash_Click);
            // 
            // mnuBankOutput
            // 
            this.mnuBankOutput.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.mnuBankOutput.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.mnuBankOutput.Name = "mnuBankOutput";
            this.mnuBankOutput.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.mnuBankOutput.Size = new System.Drawing.Size(229, 32);
            this.mnuBankOutput.Text = "تحویل به بانک";
            this.mnuBankOutput.Click += new System.EventHandler(this.mnuDailyCashClose_Click);
            // 
            // salesToolStripMenuItem
            // 
            this.salesToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.salesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripMenuItem2,
            this.toolStripMenuItem4});
            this.salesToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.salesToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("salesToolStripMenuItem.Image")));
            this.salesToolStripMenuItem.Name = "salesToolStripMenuItem";
            this.salesToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.salesToolStripMenuItem.Size = new System.Drawing.Size(195, 32);
            this.salesToolStripMenuItem.Text = "فروش";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem1.Size = new System.Drawing.Size(149, 32);
            this.toolStripMenuItem1.Text = "فاکتور فروش";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.onClickSell);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem2.Size = new System.Drawing.Size(149, 32);
            this.toolStripMenuItem2.Text = "فاکتور خرید";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.onclickPurchase);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem4.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem4.Size = new System.Drawing.Size(149, 32);
            this.toolStripMenuItem4.Text = "مشاهده فاکتورها";
            this.toolStripMenuItem4.Click += new System.EventHandler(this.draftHoleInvoiceToolStripMenuItem_Click);
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem13.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem14,
            this.toolStripMenuItem15,
            this.toolStripMenuItem16});
            this.toolStripMenuItem13.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem13.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem13.Image")));
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem13.Size = new System.Drawing.Size(195, 32);
            this.toolStripMenuItem13.Text = "toolStripMenuItem13";
            // 
            // toolStripMenuItem14
            // 
            this.toolStripMenuItem14.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem14.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            this.toolStripMenuItem14.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem14.Size = new System.Drawing.Size(283, 32);
            this.toolStripMenuItem14.Text = "toolStripMenuItem14";
            this.toolStripMenuItem14.Click += new System.EventHandler(this.toolStripMenuItem14_Click);
            // 
            // toolStripMenuItem15
            // 
            this.toolStripMenuItem15.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem15.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            this.toolStripMenuItem15.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem15.Size = new System.Drawing.Size(283, 32);
            this.toolStripMenuItem15.Text = "toolStripMenuItem15";
            this.toolStripMenuItem15.Click += new System.EventHandler(this.toolStripMenuItem15_Click);
            // 
            // toolStripMenuItem16
            // 
            this.toolStripMenuItem16.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem16.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            this.toolStripMenuItem16.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem16.Size = new System.Drawing.Size(283, 32);
            this.toolStripMenuItem16.Text = "toolStripMenuItem16";
            this.toolStripMenuItem16.Click += new System.EventHandler(this.toolStripMenuItem16_Click);
            // 
            // tmrOperations
            // 
            this.tmrOperations.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.tmrOperations.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem17,
            this.toolStripMenuItem18,
            this.toolStripMenuItem19,
            this.toolStripSeparator5,
            this.toolStripMenuItem20});
            this.tmrOperations.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.tmrOperations.Name = "tmrOperations";
            this.tmrOperations.Padding = new System.Windows.Forms.Padding(3);
            this.tmrOperations.Size = new System.Drawing.Size(110, 34);
            this.tmrOperations.Text = "عملیات ها";
            // 
            // toolStripMenuItem17
            // 
            this.toolStripMenuItem17.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem17.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem17.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem17.Image")));
            this.toolStripMenuItem17.Name = "toolStripMenuItem17";
            this.toolStripMenuItem17.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem17.Size = new System.Drawing.Size(221, 32);
            this.toolStripMenuItem17.Text = "toolStripMenuItem17";
            this.toolStripMenuItem17.Click += new System.EventHandler(this.toolStripMenuItem17_Click);
            // 
            // toolStripMenuItem18
            // 
            this.toolStripMenuItem18.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem18.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem18.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem18.Image")));
            this.toolStripMenuItem18.Name = "toolStripMenuItem18";
            this.toolStripMenuItem18.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem18.Size = new System.Drawing.Size(221, 32);
            this.toolStripMenuItem18.Text = "toolStripMenuItem18";
            this.toolStripMenuItem18.Click += new System.EventHandler(this.toolStripMenuItem18_Click);
            // 
            // toolStripMenuItem19
            // 
            this.toolStripMenuItem19.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem19.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem19.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem19.Image")));
            this.toolStripMenuItem19.Name = "toolStripMenuItem19";
            this.toolStripMenuItem19.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem19.Size = new System.Drawing.Size(221, 32);
            this.toolStripMenuItem19.Text = "toolStripMenuItem19";
            this.toolStripMenuItem19.Click += new System.EventHandler(this.toolStripMenuItem19_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripSeparator5.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(218, 6);
            // 
            // toolStripMenuItem20
            // 
            this.toolStripMenuItem20.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem20.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem20.Image = global::Belvivex.App.Properties.Resources.Contact24x24;
            this.toolStripMenuItem20.Name = "toolStripMenuItem20";
            this.toolStripMenuItem20.Size = new System.Drawing.Size(221, 28);
            this.toolStripMenuItem20.Text = "toolStripMenuItem20";
            this.toolStripMenuItem20.Click += new System.EventHandler(this.toolStripMenuItem20_Click);
            // 
            // mnuInventories
            // 
            this.mnuInventories.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.mnuInventories.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem21,
            this.toolStripMenuItem22,
            this.toolStripSeparator6,
            this.StockRoomToSaleRoomToolStripMenuItem,
            this.toolStripMenuItem23,
            this.toolStripMenuItem24,
            this.toolStripSeparator7,
            this.toolStripMenuItem25,
            this.toolStripMenuItem26,
            this.toolStripSeparator8,
            this.toolStripMenuItem27,
            this.toolStripMenuItem28,
            this.toolStripMenuItem29});
            this.mnuInventories.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.mnuInventories.Name = "mnuInventories";
            this.mnuInventories.Padding = new System.Windows.Forms.Padding(3);
            this.mnuInventories.Size = new System.Drawing.Size(93, 34);
            this.mnuInventories.Text = "موجودی ها";
            // 
            // toolStripMenuItem21
            // 
            this.toolStripMenuItem21.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem21.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem21.Image = global::Belvivex.App.Properties.Resources.ShoppingCart24x24;
            this.toolStripMenuItem21.Name = "toolStripMenuItem21";
            this.toolStripMenuItem21.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem21.Size = new System.Drawing.Size(325, 32);
            this.toolStripMenuItem21.Text = "toolStripMenuItem21";
            this.toolStripMenuItem21.Click += new System.EventHandler(this.toolStripMenuItem21_Click);
            // 
            // toolStripMenuItem22
            // 
            this.toolStripMenuItem22.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem22.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem22.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem22.Image")));
            this.toolStripMenuItem22.Name = "toolStripMenuItem22";
            this.toolStripMenuItem22.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem22.Size = new System.Drawing.Size(325, 32);
            this.toolStripMenuItem22.Text = "toolStripMenuItem22";
            this.toolStripMenuItem22.Click += new System.EventHandler(this.toolStripMenuItem22_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripSeparator6.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripSeparator6.Size = new System.Drawing.Size(322, 6);
            // 
            // StockRoomToSaleRoomToolStripMenuItem
            // 
            this.StockRoomToSaleRoomToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.StockRoomToSaleRoomToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.StockRoomToSaleRoomToolStripMenuItem.Image = global::Belvivex.App.Properties.Resources.ShoppingCartWithItems24x24;
            this.StockRoomToSaleRoomToolStripMenuItem.Name = "StockRoomToSaleRoomToolStripMenuItem";
            this.StockRoomToSaleRoomToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.StockRoomToSaleRoomToolStripMenuItem.Size = new System.Drawing.Size(325, 32);
            this.StockRoomToSaleRoomToolStripMenuItem.Text = "انتقال از موجودی به فروش";
            this.StockRoomToSaleRoomToolStripMenuItem.Click += new System.EventHandler(this.StockRoomToSaleRoomToolStripMenuItem_Click);
            // 
            // toolStripMenuItem23
            // 
            this.toolStripMenuItem23.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem23.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem23.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem23.Image")));
            this.toolStripMenuItem23.Name = "toolStripMenuItem23";
            this.toolStripMenuItem23.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem23.Size = new System.Drawing.Size(325, 32);
            this.toolStripMenuItem23.Text = "toolStripMenuItem23";
            this.toolStripMenuItem23.Click += new System.EventHandler(this.toolStripMenuItem23_Click);
            // 
            // toolStripMenuItem24
            // 
            this.toolStripMenuItem24.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem24.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem24.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem24.Image")));
            this.toolStripMenuItem24.Name = "toolStripMenuItem24";
            this.toolStripMenuItem24.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem24.Size = new System.Drawing.Size(325, 32);
            this.toolStripMenuItem24.Text = "toolStripMenuItem24";
            this.toolStripMenuItem24.Click += new System.EventHandler(this.toolStripMenuItem24_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripSeparator7.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripSeparator7.Size = new System.Drawing.Size(322, 6);
            // 
            // toolStripMenuItem25
            // 
            this.toolStripMenuItem25.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem25.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem25.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem25.Image")));
            this.toolStripMenuItem25.Name = "toolStripMenuItem25";
            this.toolStripMenuItem25.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem25.Size = new System.Drawing.Size(325, 32);
            this.toolStripMenuItem25.Text = "toolStripMenuItem25";
            this.toolStripMenuItem25.Click += new System.EventHandler(this.toolStripMenuItem25_Click);
            // 
            // toolStripMenuItem26
            // 
            this.toolStripMenuItem26.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem26.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem26.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem26.Image")));
            this.toolStripMenuItem26.Name = "toolStripMenuItem26";
            this.toolStripMenuItem26.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem26.Size = new System.Drawing.Size(325, 32);
            this.toolStripMenuItem26.Text = "toolStripMenuItem26";
            this.toolStripMenuItem26.Click += new System.EventHandler(this.toolStripMenuItem26_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripSeparator8.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripSeparator8.Size = new System.Drawing.Size(322, 6);
            // 
            // toolStripMenuItem27
            // 
            this.toolStripMenuItem27.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem27.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem27.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem27.Image")));
            this.toolStripMenuItem27.Name = "toolStripMenuItem27";
            this.toolStripMenuItem27.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem27.Size = new System.Drawing.Size(325, 32);
            this.toolStripMenuItem27.Text = "toolStripMenuItem27";
            this.toolStripMenuItem27.Click += new System.EventHandler(this.toolStripMenuItem27_Click);
            // 
            // toolStripMenuItem28
            // 
            this.toolStripMenuItem28.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem28.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem28.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem28.Image")));
            this.toolStripMenuItem28.Name = "toolStripMenuItem28";
            this.toolStripMenuItem28.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem28.Size = new System.Drawing.Size(325, 32);
            this.toolStripMenuItem28.Text = "toolStripMenuItem28";
            this.toolStripMenuItem28.Click += new System.EventHandler(this.toolStripMenuItem28_Click);
            // 
            // toolStripMenuItem29
            // 
            this.toolStripMenuItem29.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem29.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem29.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem29.Image")));
            this.toolStripMenuItem29.Name = "toolStripMenuItem29";
            this.toolStripMenuItem29.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem29.Size = new System.Drawing.Size(325, 32);
            this.toolStripMenuItem29.Text = "toolStripMenuItem29";
            this.toolStripMenuItem29.Click += new System.EventHandler(this.toolStripMenuItem29_Click);
            // 
            // toolStripMenuItem30
            // 
            this.toolStripMenuItem30.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem30.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem31,
            this.toolStripMenuItem32,
            this.toolStripSeparator9,
            this.toolStripMenuItem33,
            this.toolStripMenuItem34});
            this.toolStripMenuItem30.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem30.Name = "toolStripMenuItem30";
            this.toolStripMenuItem30.Padding = new System.Windows.Forms.Padding(3);
            this.toolStripMenuItem30.Size = new System.Drawing.Size(76, 34);
            this.toolStripMenuItem30.Text = "toolStripMenuItem30";
            // 
            // toolStripMenuItem31
            // 
            this.toolStripMenuItem31.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem31.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem31.Image = global::Belvivex.App.Properties.Resources.New24x24;
            this.toolStripMenuItem31.Name = "toolStripMenuItem31";
            this.toolStripMenuItem31.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem31.Size = new System.Drawing.Size(246, 32);
            this.toolStripMenuItem31.Text = "toolStripMenuItem31";
            this.toolStripMenuItem31.Click += new System.EventHandler(this.toolStripMenuItem31_Click);
            // 
            // toolStripMenuItem32
            // 
            this.toolStripMenuItem32.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem32.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem32.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem32.Image")));
            this.toolStripMenuItem32.Name = "toolStripMenuItem32";
            this.toolStripMenuItem32.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem32.Size = new System.Drawing.Size(246, 32);
            this.toolStripMenuItem32.Text = "toolStripMenuItem32";
            this.toolStripMenuItem32.Click += new System.EventHandler(this.toolStripMenuItem32_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripSeparator9.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripSeparator9.Size = new System.Drawing.Size(243, 6);
            // 
            // toolStripMenuItem33
            // 
            this.toolStripMenuItem33.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem33.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem33.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem33.Image")));
            this.toolStripMenuItem33.Name = "toolStripMenuItem33";
            this.toolStripMenuItem33.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem33.Size = new System.Drawing.Size(246, 32);
            this.toolStripMenuItem33.Text = "toolStripMenuItem33";
            this.toolStripMenuItem33.Click += new System.EventHandler(this.toolStripMenuItem33_Click);
            // 
            // toolStripMenuItem34
            // 
            this.toolStripMenuItem34.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem34.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem34.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem34.Image")));
            this.toolStripMenuItem34.Name = "toolStripMenuItem34";
            this.toolStripMenuItem34.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem34.Size = new System.Drawing.Size(246, 32);
            this.toolStripMenuItem34.Text = "toolStripMenuItem34";
            this.toolStripMenuItem34.Click += new System.EventHandler(this.toolStripMenuItem34_Click);
            // 
            // toolStripMenuItem35
            // 
            this.toolStripMenuItem35.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem35.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem36,
            this.toolStripMenuItem37,
            this.toolStripMenuItem38,
            this.toolStripMenuItem39,
            this.toolStripSeparator10,
            this.toolStripMenuItem40,
            this.toolStripMenuItem41,
            this.toolStripSeparator11,
            this.toolStripMenuItem42,
            this.toolStripMenuItem43});
            this.toolStripMenuItem35.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem35.Name = "toolStripMenuItem35";
            this.toolStripMenuItem35.Padding = new System.Windows.Forms.Padding(3);
            this.toolStripMenuItem35.Size = new System.Drawing.Size(86, 34);
            this.toolStripMenuItem35.Text = "toolStripMenuItem35";
            // 
            // toolStripMenuItem36
            // 
            this.toolStripMenuItem36.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem36.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem36.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem36.Image")));
            this.toolStripMenuItem36.Name = "toolStripMenuItem36";
            this.toolStripMenuItem36.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem36.Size = new System.Drawing.Size(272, 32);
            this.toolStripMenuItem36.Text = "toolStripMenuItem36";
            this.toolStripMenuItem36.Click += new System.EventHandler(this.toolStripMenuItem36_Click);
            // 
            // toolStripMenuItem37
            // 
            this.toolStripMenuItem37.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem37.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem37.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem37.Image")));
            this.toolStripMenuItem37.Name = "toolStripMenuItem37";
            this.toolStripMenuItem37.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem37.Size = new System.Drawing.Size(272, 32);
            this.toolStripMenuItem37.Text = "toolStripMenuItem37";
            this.toolStripMenuItem37.Click += new System.EventHandler(this.toolStripMenuItem37_Click);
            // 
            // toolStripMenuItem38
            // 
            this.toolStripMenuItem38.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem38.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem38.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem38.Image")));
            this.toolStripMenuItem38.Name = "toolStripMenuItem38";
            this.toolStripMenuItem38.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem38.Size = new System.Drawing.Size(272, 32);
            this.toolStripMenuItem38.Text = "toolStripMenuItem38";
            this.toolStripMenuItem38.Click += new System.EventHandler(this.toolStripMenuItem38_Click);
            // 
            // toolStripMenuItem39
            // 
            this.toolStripMenuItem39.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem39.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem39.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem39.Image")));
            this.toolStripMenuItem39.Name = "toolStripMenuItem39";
            this.toolStripMenuItem39.Size = new System.Drawing.Size(272, 28);
            this.toolStripMenuItem39.Text = "toolStripMenuItem39";
            this.toolStripMenuItem39.Click += new System.EventHandler(this.toolStripMenuItem39_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripSeparator10.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripSeparator10.Size = new System.Drawing.Size(269, 6);
            // 
            // toolStripMenuItem40
            // 
            this.toolStripMenuItem40.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem40.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem40.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem40.Image")));
            this.toolStripMenuItem40.Name = "toolStripMenuItem40";
            this.toolStripMenuItem40.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem40.Size = new System.Drawing.Size(272, 32);
            this.toolStripMenuItem40.Text = "toolStripMenuItem40";
            this.toolStripMenuItem40.Click += new System.EventHandler(this.toolStripMenuItem40_Click);
            // 
            // toolStripMenuItem41
            // 
            this.toolStripMenuItem41.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem41.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem41.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem41.Image")));
            this.toolStripMenuItem41.Name = "toolStripMenuItem41";
            this.toolStripMenuItem41.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem41.Size = new System.Drawing.Size(272, 32);
            this.toolStripMenuItem41.Text = "toolStripMenuItem41";
            this.toolStripMenuItem41.Click += new System.EventHandler(this.toolStripMenuItem41_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripSeparator11.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripSeparator11.Size = new System.Drawing.Size(269, 6);
            // 
            // toolStripMenuItem42
            // 
            this.toolStripMenuItem42.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem42.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem42.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem42.Image")));
            this.toolStripMenuItem42.Name = "toolStripMenuItem42";
            this.toolStripMenuItem42.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem42.Size = new System.Drawing.Size(272, 32);
            this.toolStripMenuItem42.Text = "toolStripMenuItem42";
            this.toolStripMenuItem42.Click += new System.EventHandler(this.toolStripMenuItem42_Click);
            // 
            // toolStripMenuItem43
            // 
            this.toolStripMenuItem43.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem43.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem43.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem43.Image")));
            this.toolStripMenuItem43.Name = "toolStripMenuItem43";
            this.toolStripMenuItem43.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem43.Size = new System.Drawing.Size(272, 32);
            this.toolStripMenuItem43.Text = "toolStripMenuItem43";
            this.toolStripMenuItem43.Click += new System.EventHandler(this.toolStripMenuItem43_Click);
            // 
            // toolStripMenuItem44
            // 
            this.toolStripMenuItem44.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem44.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem45,
            this.toolStripMenuItem46,
            this.toolStripMenuItem47,
            this.toolStripSeparator12,
            this.toolStripMenuItem48,
            this.toolStripMenuItem49,
            this.toolStripSeparator13,
            this.toolStripMenuItem50,
            this.toolStripMenuItem51,
            this.toolStripSeparator14,
            this.toolStripMenuItem52});
            this.toolStripMenuItem44.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem44.Name = "toolStripMenuItem44";
            this.toolStripMenuItem44.Padding = new System.Windows.Forms.Padding(3);
            this.toolStripMenuItem44.Size = new System.Drawing.Size(89, 34);
            this.toolStripMenuItem44.Text = "toolStripMenuItem44";
            // 
            // toolStripMenuItem45
            // 
            this.toolStripMenuItem45.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem45.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem45.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem45.Image")));
            this.toolStripMenuItem45.Name = "toolStripMenuItem45";
            this.toolStripMenuItem45.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem45.Size = new System.Drawing.Size(231, 32);
            this.toolStripMenuItem45.Text = "toolStripMenuItem45";
            this.toolStripMenuItem45.Click += new System.EventHandler(this.toolStripMenuItem45_Click);
            // 
            // toolStripMenuItem46
            // 
            this.toolStripMenuItem46.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem46.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem46.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem46.Image")));
            this.toolStripMenuItem46.Name = "toolStripMenuItem46";
            this.toolStripMenuItem46.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem46.Size = new System.Drawing.Size(231, 32);
            this.toolStripMenuItem46.Text = "toolStripMenuItem46";
            this.toolStripMenuItem46.Click += new System.EventHandler(this.toolStripMenuItem46_Click);
            // 
            // toolStripMenuItem47
            // 
            this.toolStripMenuItem47.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem47.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem47.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem47.Image")));
            this.toolStripMenuItem47.Name = "toolStripMenuItem47";
            this.toolStripMenuItem47.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem47.Size = new System.Drawing.Size(231, 32);
            this.toolStripMenuItem47.Text = "toolStripMenuItem47";
            this.toolStripMenuItem47.Click += new System.EventHandler(this.toolStripMenuItem47_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripSeparator12.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripSeparator12.Size = new System.Drawing.Size(228, 6);
            // 
            // toolStripMenuItem48
            // 
            this.toolStripMenuItem48.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem48.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem48.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem48.Image")));
            this.toolStripMenuItem48.Name = "toolStripMenuItem48";
            this.toolStripMenuItem48.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem48.Size = new System.Drawing.Size(231, 32);
            this.toolStripMenuItem48.Text = "toolStripMenuItem48";
            this.toolStripMenuItem48.Click += new System.EventHandler(this.toolStripMenuItem48_Click);
            // 
            // toolStripMenuItem49
            // 
            this.toolStripMenuItem49.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem49.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem49.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem49.Image")));
            this.toolStripMenuItem49.Name = "toolStripMenuItem49";
            this.toolStripMenuItem49.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem49.Size = new System.Drawing.Size(231, 32);
            this.toolStripMenuItem49.Text = "toolStripMenuItem49";
            this.toolStripMenuItem49.Click += new System.EventHandler(this.toolStripMenuItem49_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripSeparator13.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(228, 6);
            // 
            // toolStripMenuItem50
            // 
            this.toolStripMenuItem50.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem50.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem50.Image = global::Belvivex.App.Properties.Resources.New24x24;
            this.toolStripMenuItem50.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem50.Name = "toolStripMenuItem50";
            this.toolStripMenuItem50.Size = new System.Drawing.Size(231, 28);
            this.toolStripMenuItem50.Text = "toolStripMenuItem50";
            this.toolStripMenuItem50.ToolTipText = resources.GetString("toolStripMenuItem50.ToolTipText");
            this.toolStripMenuItem50.Click += new System.EventHandler(this.toolStripMenuItem50_Click);
            // 
            // toolStripMenuItem51
            // 
            this.toolStripMenuItem51.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem51.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem51.Image = global::Belvivex.App.Properties.Resources.List24x24;
            this.toolStripMenuItem51.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem51.Name = "toolStripMenuItem51";
            this.toolStripMenuItem51.Size = new System.Drawing.Size(231, 28);
            this.toolStripMenuItem51.Text = "toolStripMenuItem51";
            this.toolStripMenuItem51.Click += new System.EventHandler(this.toolStripMenuItem51_Click);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripSeparator14.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            this.toolStripSeparator14.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripSeparator14.Size = new System.Drawing.Size(228, 6);
            // 
            // toolStripMenuItem52
            // 
            this.toolStripMenuItem52.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem52.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem52.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem52.Image")));
            this.toolStripMenuItem52.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem52.Name = "toolStripMenuItem52";
            this.toolStripMenuItem52.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem52.Size = new System.Drawing.Size(231, 32);
            this.toolStripMenuItem52.Text = "toolStripMenuItem52";
            this.toolStripMenuItem52.Click += new System.EventHandler(this.toolStripMenuItem52_Click);
            // 
            // mnuPartners
            // 
            this.mnuPartners.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.mnuPartners.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NewPartnerFormToolStription,
            this.PartnersListToolStription,
            this.toolStripMenuItem53,
            this.toolStripMenuItem54});
            this.mnuPartners.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.mnuPartners.Name = "mnuPartners";
            this.mnuPartners.Size = new System.Drawing.Size(100, 34);
            this.mnuPartners.Text = "تامین کنندگان/مصرف کنندگان";
            // 
            // NewPartnerFormToolStription
            // 
            this.NewPartnerFormToolStription.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.NewPartnerFormToolStription.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.NewPartnerFormToolStription.Image = global::Belvivex.App.Properties.Resources.Tax24x24;
            this.NewPartnerFormToolStription.Name = "NewPartnerFormToolStription";
            this.NewPartnerFormToolStription.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.NewPartnerFormToolStription.Size = new System.Drawing.Size(253, 32);
            this.NewPartnerFormToolStription.Text = "طرف حساب جدید";
            this.NewPartnerFormToolStription.Click += new System.EventHandler(this.Menu_NewPartner_Click);
            // 
            // PartnersListToolStription
            // 
            this.PartnersListToolStription.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.PartnersListToolStription.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.PartnersListToolStription.Image = global::Belvivex.App.Properties.Resources.Setting24x24;
            this.PartnersListToolStription.Name = "PartnersListToolStription";
            this.PartnersListToolStription.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.PartnersListToolStription.Size = new System.Drawing.Size(253, 32);
            this.PartnersListToolStription.Text = "لیست طرف حسابها";
            this.PartnersListToolStription.Click += new System.EventHandler(this.Menu_Partner_Click);
            // 
            // toolStripMenuItem53
            // 
            this.toolStripMenuItem53.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem53.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem53.Image = global::Belvivex.App.Properties.Resources.Info24x24;
            this.toolStripMenuItem53.Name = "toolStripMenuItem53";
            this.toolStripMenuItem53.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem53.Size = new System.Drawing.Size(253, 32);
            this.toolStripMenuItem53.Text = "toolStripMenuItem53";
            this.toolStripMenuItem53.Click += new System.EventHandler(this.toolStripMenuItem53_Click);
            // 
            // toolStripMenuItem54
            // 
            this.toolStripMenuItem54.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem54.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem54.Image = global::Belvivex.App.Properties.Resources.Person24x24;
            this.toolStripMenuItem54.Name = "toolStripMenuItem54";
            this.toolStripMenuItem54.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem54.Size = new System.Drawing.Size(253, 32);
            this.toolStripMenuItem54.Text = "toolStripMenuItem54";
            this.toolStripMenuItem54.Click += new System.EventHandler(this.toolStripMenuItem54_Click);
            // 
            // mnuReports
            // 
            this.mnuReports.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.mnuReports.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem55,
            this.toolStripMenuItem56,
            this.toolStripMenuItem61,
            this.toolStripMenuItem72,
            this.toolStripMenuItem77,
            this.toolStripMenuItem80});
            this.mnuReports.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.mnuReports.Name = "mnuReports";
            this.mnuReports.Padding = new System.Windows.Forms.Padding(3);
            this.mnuReports.Size = new System.Drawing.Size(64, 34);
            this.mnuReports.Text = "گزارش ها";
            // 
            // toolStripMenuItem55
            // 
            this.toolStripMenuItem55.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem55.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem55.Image = global::Belvivex.App.Properties.Resources.Dash24x24;
            this.toolStripMenuItem55.Name = "toolStripMenuItem55";
            this.toolStripMenuItem55.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem55.Size = new System.Drawing.Size(214, 32);
            this.toolStripMenuItem55.Text = "toolStripMenuItem55";
            this.toolStripMenuItem55.Click += new System.EventHandler(this.toolStripMenuItem55_Click);
            // 
            // toolStripMenuItem56
            // 
            this.toolStripMenuItem56.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem56.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem57,
            this.toolStripMenuItem58,
            this.toolStripMenuItem59,
            this.toolStripMenuItem60});
            this.toolStripMenuItem56.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem56.Image = global::Belvivex.App.Properties.Resources.Person24x24;
            this.toolStripMenuItem56.Name = "toolStripMenuItem56";
            this.toolStripMenuItem56.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem56.Size = new System.Drawing.Size(214, 32);
            this.toolStripMenuItem56.Text = "toolStripMenuItem56";
            // 
            // toolStripMenuItem57
            // 
            this.toolStripMenuItem57.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem57.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem57.Name = "toolStripMenuItem57";
            this.toolStripMenuItem57.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem57.Size = new System.Drawing.Size(208, 32);
            this.toolStripMenuItem57.Text = "toolStripMenuItem57";
            this.toolStripMenuItem57.Click += new System.EventHandler(this.toolStripMenuItem57_Click);
            // 
            // toolStripMenuItem58
            // 
            this.toolStripMenuItem58.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem58.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem58.Name = "toolStripMenuItem58";
            this.toolStripMenuItem58.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem58.Size = new System.Drawing.Size(208, 32);
            this.toolStripMenuItem58.Text = "toolStripMenuItem58";
            this.toolStripMenuItem58.Click += new System.EventHandler(this.toolStripMenuItem58_Click);
            // 
            // toolStripMenuItem59
            // 
            this.toolStripMenuItem59.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem59.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem59.Name = "toolStripMenuItem59";
            this.toolStripMenuItem59.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem59.Size = new System.Drawing.Size(208, 32);
            this.toolStripMenuItem59.Text = "toolStripMenuItem59";
            this.toolStripMenuItem59.Click += new System.EventHandler(this.toolStripMenuItem59_Click);
            // 
            // toolStripMenuItem60
            // 
            this.toolStripMenuItem60.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem60.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem60.Name = "toolStripMenuItem60";
            this.toolStripMenuItem60.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem60.Size = new System.Drawing.Size(208, 32);
            this.toolStripMenuItem60.Text = "toolStripMenuItem60";
            this.toolStripMenuItem60.Click += new System.EventHandler(this.toolStripMenuItem60_Click);
            // 
            // toolStripMenuItem61
            // 
            this.toolStripMenuItem61.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem61.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem62,
            this.toolStripMenuItem63,
            this.toolStripSeparator15,
            this.toolStripMenuItem64,
            this.toolStripMenuItem65,
            this.toolStripMenuItem66,
            this.toolStripSeparator16,
            this.toolStripMenuItem67,
            this.toolStripMenuItem68,
            this.toolStripMenuItem69,
            this.toolStripSeparator17,
            this.toolStripMenuItem70,
            this.toolStripMenuItem71});
            this.toolStripMenuItem61.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem61.Image = global::Belvivex.App.Properties.Resources.ShoppingCartWithItems24x24;
            this.toolStripMenuItem61.Name = "toolStripMenuItem61";
            this.toolStripMenuItem61.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem61.Size = new System.Drawing.Size(214, 32);
            this.toolStripMenuItem61.Text = "toolStripMenuItem61";
            // 
            // toolStripMenuItem62
            // 
            this.toolStripMenuItem62.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem62.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem62.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem62.Name = "toolStripMenuItem62";
            this.toolStripMenuItem62.Size = new System.Drawing.Size(275, 28);
            this.toolStripMenuItem62.Text = "toolStripMenuItem62";
            this.toolStripMenuItem62.Click += new System.EventHandler(this.toolStripMenuItem62_Click);
            // 
            // toolStripMenuItem63
            // 
            this.toolStripMenuItem63.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem63.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem63.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem63.Name = "toolStripMenuItem63";
            this.toolStripMenuItem63.Size = new System.Drawing.Size(275, 28);
            this.toolStripMenuItem63.Text = "toolStripMenuItem63";
            this.toolStripMenuItem63.ToolTipText = resources.GetString("toolStripMenuItem63.ToolTipText");
            this.toolStripMenuItem63.Click += new System.EventHandler(this.toolStripMenuItem63_Click);
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripSeparator15.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new System.Drawing.Size(272, 6);
            // 
            // toolStripMenuItem64
            // 
            this.toolStripMenuItem64.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem64.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem64.Name = "toolStripMenuItem64";
            this.toolStripMenuItem64.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem64.Size = new System.Drawing.Size(275, 32);
            this.toolStripMenuItem64.Text = "toolStripMenuItem64";
            this.toolStripMenuItem64.Click += new System.EventHandler(this.toolStripMenuItem64_Click);
            // 
            // toolStripMenuItem65
            // 
            this.toolStripMenuItem65.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem65.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem65.Name = "toolStripMenuItem65";
            this.toolStripMenuItem65.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem65.Size = new System.Drawing.Size(275, 32);
            this.toolStripMenuItem65.Text = "toolStripMenuItem65";
            this.toolStripMenuItem65.Click += new System.EventHandler(this.toolStripMenuItem65_Click);
            // 
            // toolStripMenuItem66
            // 
            this.toolStripMenuItem66.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem66.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem66.Name = "toolStripMenuItem66";
            this.toolStripMenuItem66.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem66.Size = new System.Drawing.Size(275, 32);
            this.toolStripMenuItem66.Text = "toolStripMenuItem66";
            this.toolStripMenuItem66.Click += new System.EventHandler(this.toolStripMenuItem66_Click);
            // 
            // toolStripSeparator16
            // 
            this.toolStripSeparator16.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripSeparator16.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            this.toolStripSeparator16.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripSeparator16.Size = new System.Drawing.Size(272, 6);
            // 
            // toolStripMenuItem67
            // 
            this.toolStripMenuItem67.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem67.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem67.Name = "toolStripMenuItem67";
            this.toolStripMenuItem67.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem67.Size = new System.Drawing.Size(275, 32);
            this.toolStripMenuItem67.Text = "toolStripMenuItem67";
            this.toolStripMenuItem67.Click += new System.EventHandler(this.toolStripMenuItem67_Click);
            // 
            // toolStripMenuItem68
            // 
            this.toolStripMenuItem68.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem68.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem68.Name = "toolStripMenuItem68";
            this.toolStripMenuItem68.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem68.Size = new System.Drawing.Size(275, 32);
            this.toolStripMenuItem68.Text = "toolStripMenuItem68";
            this.toolStripMenuItem68.Click += new System.EventHandler(this.toolStripMenuItem68_Click);
            // 
            // toolStripMenuItem69
            // 
            this.toolStripMenuItem69.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem69.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem69.Name = "toolStripMenuItem69";
            this.toolStripMenuItem69.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem69.Size = new System.Drawing.Size(275, 32);
            this.toolStripMenuItem69.Text = "toolStripMenuItem69";
            this.toolStripMenuItem69.Click += new System.EventHandler(this.toolStripMenuItem69_Click);
            // 
            // toolStripSeparator17
            // 
            this.toolStripSeparator17.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripSeparator17.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripSeparator17.Name = "toolStripSeparator17";
            this.toolStripSeparator17.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripSeparator17.Size = new System.Drawing.Size(272, 6);
            // 
            // toolStripMenuItem70
            // 
            this.toolStripMenuItem70.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem70.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem70.Name = "toolStripMenuItem70";
            this.toolStripMenuItem70.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem70.Size = new System.Drawing.Size(275, 32);
            this.toolStripMenuItem70.Text = "toolStripMenuItem70";
            this.toolStripMenuItem70.Click += new System.EventHandler(this.toolStripMenuItem70_Click);
            // 
            // toolStripMenuItem71
            // 
            this.toolStripMenuItem71.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem71.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem71.Name = "toolStripMenuItem71";
            this.toolStripMenuItem71.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem71.Size = new System.Drawing.Size(275, 32);
            this.toolStripMenuItem71.Text = "toolStripMenuItem71";
            this.toolStripMenuItem71.Click += new System.EventHandler(this.toolStripMenuItem71_Click);
            // 
            // toolStripMenuItem72
            // 
            this.toolStripMenuItem72.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem72.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem73,
            this.toolStripMenuItem74,
            this.toolStripMenuItem75,
            this.toolStripMenuItem76});
            this.toolStripMenuItem72.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem72.Image = global::Belvivex.App.Properties.Resources.Product24x24;
            this.toolStripMenuItem72.Name = "toolStripMenuItem72";
            this.toolStripMenuItem72.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem72.Size = new System.Drawing.Size(214, 32);
            this.toolStripMenuItem72.Text = "toolStripMenuItem72";
            // 
            // toolStripMenuItem73
            // 
            this.toolStripMenuItem73.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem73.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem73.Name = "toolStripMenuItem73";
            this.toolStripMenuItem73.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem73.Size = new System.Drawing.Size(213, 32);
            this.toolStripMenuItem73.Text = "toolStripMenuItem73";
            this.toolStripMenuItem73.Click += new System.EventHandler(this.toolStripMenuItem73_Click);
            // 
            // toolStripMenuItem74
            // 
            this.toolStripMenuItem74.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem74.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem74.Name = "toolStripMenuItem74";
            this.toolStripMenuItem74.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem74.Size = new System.Drawing.Size(213, 32);
            this.toolStripMenuItem74.Text = "toolStripMenuItem74";
            this.toolStripMenuItem74.Click += new System.EventHandler(this.toolStripMenuItem74_Click);
            // 
            // toolStripMenuItem75
            // 
            this.toolStripMenuItem75.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem75.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem75.Name = "toolStripMenuItem75";
            this.toolStripMenuItem75.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem75.Size = new System.Drawing.Size(213, 32);
            this.toolStripMenuItem75.Text = "toolStripMenuItem75";
            this.toolStripMenuItem75.Click += new System.EventHandler(this.toolStripMenuItem75_Click);
            // 
            // toolStripMenuItem76
            // 
            this.toolStripMenuItem76.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem76.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem76.Name = "toolStripMenuItem76";
            this.toolStripMenuItem76.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem76.Size = new System.Drawing.Size(213, 32);
            this.toolStripMenuItem76.Text = "toolStripMenuItem76";
            this.toolStripMenuItem76.Click += new System.EventHandler(this.toolStripMenuItem76_Click);
            // 
            // toolStripMenuItem77
            // 
            this.toolStripMenuItem77.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem77.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem78,
            this.toolStripMenuItem79});
            this.toolStripMenuItem77.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem77.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem77.Image")));
            this.toolStripMenuItem77.Name = "toolStripMenuItem77";
            this.toolStripMenuItem77.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem77.Size = new System.Drawing.Size(214, 32);
            this.toolStripMenuItem77.Text = "toolStripMenuItem77";
            // 
            // toolStripMenuItem78
            // 
            this.toolStripMenuItem78.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem78.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem78.Name = "toolStripMenuItem78";
            this.toolStripMenuItem78.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem78.Size = new System.Drawing.Size(242, 32);
            this.toolStripMenuItem78.Text = "toolStripMenuItem32";
            this.toolStripMenuItem78.Click += new System.EventHandler(this.toolStripMenuItem78_Click);
            // 
            // toolStripMenuItem79
            // 
            this.toolStripMenuItem79.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem79.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem79.Name = "toolStripMenuItem79";
            this.toolStripMenuItem79.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem79.Size = new System.Drawing.Size(242, 32);
            this.toolStripMenuItem79.Text = "toolStripMenuItem34";
            this.toolStripMenuItem79.Click += new System.EventHandler(this.toolStripMenuItem79_Click);
            // 
            // toolStripMenuItem80
            // 
            this.toolStripMenuItem80.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem80.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem81,
            this.toolStripMenuItem85,
            this.toolStripMenuItem84,
            this.toolStripMenuItem83,
            this.toolStripMenuItem82,
            this.toolStripSeparator18,
            this.toolStripMenuItem87,
            this.toolStripMenuItem86,
            this.toolStripSeparator19,
            this.toolStripMenuItem89,
            this.toolStripMenuItem88,
            this.toolStripSeparator20,
            this.toolStripMenuItem91,
            this.toolStripMenuItem90,
            this.toolStripSeparator21,
            this.toolStripMenuItem93,
            this.toolStripMenuItem92});
            this.toolStripMenuItem80.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem80.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem80.Image")));
            this.toolStripMenuItem80.Name = "toolStripMenuItem80";
            this.toolStripMenuItem80.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem80.Size = new System.Drawing.Size(214, 32);
            this.toolStripMenuItem80.Text = "toolStripMenuItem80";
            // 
            // toolStripMenuItem81
            // 
            this.toolStripMenuItem81.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem81.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem81.Name = "toolStripMenuItem81";
            this.toolStripMenuItem81.Size = new System.Drawing.Size(271, 28);
            this.toolStripMenuItem81.Text = "toolStripMenuItem81";
            this.toolStripMenuItem81.Click += new System.EventHandler(this.toolStripMenuItem81_Click);
            // 
            // toolStripMenuItem82
            // 
            this.toolStripMenuItem82.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem82.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem82.Name = "toolStripMenuItem82";
            this.toolStripMenuItem82.Size = new System.Drawing.Size(271, 28);
            this.toolStripMenuItem82.Text = "toolStripMenuItem82";
            this.toolStripMenuItem82.Click += new System.EventHandler(this.toolStripMenuItem82_Click);
            // 
            // toolStripMenuItem83
            // 
            this.toolStripMenuItem83.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem83.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem83.Name = "toolStripMenuItem83";
            this.toolStripMenuItem83.Size = new System.Drawing.Size(271, 28);
            this.toolStripMenuItem83.Text = "toolStripMenuItem83";
            this.toolStripMenuItem83.Click += new System.EventHandler(this.toolStripMenuItem83_Click);
            // 
            // toolStripMenuItem84
            // 
            this.toolStripMenuItem84.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem84.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem84.Name = "toolStripMenuItem84";
            this.toolStripMenuItem84.Size = new System.Drawing.Size(271, 28);
            this.toolStripMenuItem84.Text = "toolStripMenuItem84";
            this.toolStripMenuItem84.Click += new System.EventHandler(this.toolStripMenuItem84_Click);
            // 
            // toolStripMenuItem85
            // 
            this.toolStripMenuItem85.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem85.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem85.Name = "toolStripMenuItem85";
            this.toolStripMenuItem85.Size = new System.Drawing.Size(271, 28);
            this.toolStripMenuItem85.Text = "toolStripMenuItem85";
            this.toolStripMenuItem85.Click += new System.EventHandler(this.toolStripMenuItem85_Click);
            // 
            // toolStripSeparator18
            // 
            this.toolStripSeparator18.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripSeparator18.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripSeparator18.Name = "toolStripSeparator18";
            this.toolStripSeparator18.Padding = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.toolStripSeparator18.Size = new System.Drawing.Size(268, 6);
            // 
            // toolStripMenuItem86
            // 
            this.toolStripMenuItem86.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem86.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem86.Name = "toolStripMenuItem86";
            this.toolStripMenuItem86.Size = new System.Drawing.Size(271, 28);
            this.toolStripMenuItem86.Text = "toolStripMenuItem86";
            this.toolStripMenuItem86.Click += new System.EventHandler(this.toolStripMenuItem86_Click);
            // 
            // toolStripMenuItem87
            // 
            this.toolStripMenuItem87.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem87.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem87.Name = "toolStripMenuItem87";
            this.toolStripMenuItem87.Size = new System.Drawing.Size(271, 28);
            this.toolStripMenuItem87.Text = "toolStripMenuItem87";
            this.toolStripMenuItem87.Click += new System.EventHandler(this.toolStripMenuItem87_Click);
            // 
            // toolStripSeparator19
            // 
            this.toolStripSeparator19.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripSeparator19.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripSeparator19.Name = "toolStripSeparator19";
            this.toolStripSeparator19.Padding = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.toolStripSeparator19.Size = new System.Drawing.Size(268, 6);
            // 
            // toolStripMenuItem88
            // 
            this.toolStripMenuItem88.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem88.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem88.Name = "toolStripMenuItem88";
            this.toolStripMenuItem88.Size = new System.Drawing.Size(271, 28);
            this.toolStripMenuItem88.Text = "toolStripMenuItem88";
            this.toolStripMenuItem88.Click += new System.EventHandler(this.toolStripMenuItem88_Click);
            // 
            // toolStripMenuItem89
            // 
            this.toolStripMenuItem89.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem89.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem89.Name = "toolStripMenuItem89";
            this.toolStripMenuItem89.Size = new System.Drawing.Size(271, 28);
            this.toolStripMenuItem89.Text = "toolStripMenuItem89";
            this.toolStripMenuItem89.Click += new System.EventHandler(this.toolStripMenuItem89_Click);
            // 
            // toolStripSeparator20
            // 
            this.toolStripSeparator20.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripSeparator20.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripSeparator20.Name = "toolStripSeparator20";
            this.toolStripSeparator20.Padding = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.toolStripSeparator20.Size = new System.Drawing.Size(268, 6);
            // 
            // toolStripMenuItem90
            // 
            this.toolStripMenuItem90.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem90.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem90.Name = "toolStripMenuItem90";
            this.toolStripMenuItem90.Size = new System.Drawing.Size(271, 28);
            this.toolStripMenuItem90.Text = "toolStripMenuItem90";
            this.toolStripMenuItem90.Click += new System.EventHandler(this.toolStripMenuItem90_Click);
            // 
            // toolStripMenuItem91
            // 
            this.toolStripMenuItem91.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem91.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem91.Name = "toolStripMenuItem91";
            this.toolStripMenuItem91.Size = new System.Drawing.Size(271, 28);
            this.toolStripMenuItem91.Text = "toolStripMenuItem91";
            this.toolStripMenuItem91.Click += new System.EventHandler(this.toolStripMenuItem91_Click);
            // 
            // toolStripSeparator21
            // 
            this.toolStripSeparator21.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripSeparator21.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripSeparator21.Name = "toolStripSeparator21";
            this.toolStripSeparator21.Padding = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.toolStripSeparator21.Size = new System.Drawing.Size(268, 6);
            // 
            // toolStripMenuItem92
            // 
            this.toolStripMenuItem92.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem92.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem92.Name = "toolStripMenuItem92";
            this.toolStripMenuItem92.Size = new System.Drawing.Size(271, 28);
            this.toolStripMenuItem92.Text = "toolStripMenuItem92";
            this.toolStripMenuItem92.Click += new System.EventHandler(this.toolStripMenuItem92_Click);
            // 
            // toolStripMenuItem93
            // 
            this.toolStripMenuItem93.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem93.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem93.Name = "toolStripMenuItem93";
            this.toolStripMenuItem93.Size = new System.Drawing.Size(271, 28);
            this.toolStripMenuItem93.Text = "toolStripMenuItem93";
            this.toolStripMenuItem93.Click += new System.EventHandler(this.toolStripMenuItem93_Click);
            // 
            // toolStripMenuItem94
            // 
            this.toolStripMenuItem94.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem94.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem95,
            this.toolStripMenuItem96,
            this.toolStripMenuItem97,
            this.toolStripMenuItem98,
            this.toolStripMenuItem99});
            this.toolStripMenuItem94.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem94.Name = "toolStripMenuItem94";
            this.toolStripMenuItem94.Padding = new System.Windows.Forms.Padding(3);
            this.toolStripMenuItem94.Size = new System.Drawing.Size(61, 34);
            this.toolStripMenuItem94.Text = "toolStripMenuItem94";
            // 
            // toolStripMenuItem95
            // 
            this.toolStripMenuItem95.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem95.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem95.Image = global::Belvivex.App.Properties.Resources.Calendar24x24;
            this.toolStripMenuItem95.Name = "toolStripMenuItem95";
            this.toolStripMenuItem95.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem95.Size = new System.Drawing.Size(208, 32);
            this.toolStripMenuItem95.Text = "toolStripMenuItem95";
            this.toolStripMenuItem95.Click += new System.EventHandler(this.toolStripMenuItem95_Click);
            // 
            // toolStripMenuItem96
            // 
            this.toolStripMenuItem96.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem96.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem96.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem96.Image")));
            this.toolStripMenuItem96.Name = "toolStripMenuItem96";
            this.toolStripMenuItem96.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem96.Size = new System.Drawing.Size(208, 32);
            this.toolStripMenuItem96.Text = "toolStripMenuItem96";
            this.toolStripMenuItem96.Click += new System.EventHandler(this.toolStripMenuItem96_Click);
            // 
            // toolStripMenuItem97
            // 
            this.toolStripMenuItem97.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem97.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem97.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem97.Image")));
            this.toolStripMenuItem97.Name = "toolStripMenuItem97";
            this.toolStripMenuItem97.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem97.Size = new System.Drawing.Size(208, 32);
            this.toolStripMenuItem97.Text = "toolStripMenuItem97";
            this.toolStripMenuItem97.Click += new System.EventHandler(this.toolStripMenuItem97_Click);
            // 
            // toolStripMenuItem98
            // 
            this.toolStripMenuItem98.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem98.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem98.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem98.Image")));
            this.toolStripMenuItem98.Name = "toolStripMenuItem98";
            this.toolStripMenuItem98.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.toolStripMenuItem98.Size = new System.Drawing.Size(208, 32);
            this.toolStripMenuItem98.Text = "toolStripMenuItem98";
            this.toolStripMenuItem98.Click += new System.EventHandler(this.toolStripMenuItem98_Click);
            // 
            // toolStripMenuItem99
            // 
            this.toolStripMenuItem99.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem99.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem100,
            this.toolStripMenuItem101});
            this.toolStripMenuItem99.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem99.Image = global::Belvivex.App.Properties.Resources.Database24x24;
            this.toolStripMenuItem99.Name = "toolStripMenuItem99";
            this.toolStripMenuItem99.Size = new System.Drawing.Size(208, 28);
            this.toolStripMenuItem99.Text = "toolStripMenuItem99";
            // 
            // toolStripMenuItem100
            // 
            this.toolStripMenuItem100.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem100.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem100.Name = "toolStripMenuItem100";
            this.toolStripMenuItem100.Size = new System.Drawing.Size(250, 28);
            this.toolStripMenuItem100.Text = "toolStripMenuItem100";
            this.toolStripMenuItem100.Click += new System.EventHandler(this.toolStripMenuItem100_Click);
            // 
            // toolStripMenuItem101
            // 
            this.toolStripMenuItem101.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripMenuItem101.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripMenuItem101.Name = "toolStripMenuItem101";
            this.toolStripMenuItem101.Size = new System.Drawing.Size(250, 28);
            this.toolStripMenuItem101.Text = "toolStripMenuItem101";
            this.toolStripMenuItem101.Click += new System.EventHandler(this.toolStripMenuItem101_Click);
            // 
            // mnuWindow
            // 
            this.mnuWindow.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.mnuWindow.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.mnuWindow.Name = "mnuWindow";
            this.mnuWindow.Padding = new System.Windows.Forms.Padding(3);
            this.mnuWindow.RightToLeftAutoMirrorImage = true;
            this.mnuWindow.Size = new System.Drawing.Size(49, 34);
            this.mnuWindow.Text = "فرم ها";
            this.mnuWindow.Click += new System.EventHandler(this.onOpenFormWindow);
            // 
            // notificationToolStripMenuItem
            // 
            this.notificationToolStripMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.notificationToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.notificationToolStripMenuItem.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.notificationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuTransferOthers,
            this.mnuStockReceive,
            this.mnuNotifications,
            this.mnuCheckChange,
            this.toolStripSeparator22,
            this.ExcelOutRed,
            this.excelInRed});
            this.notificationToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.notificationToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("notificationToolStripMenuItem.Image")));
            this.notificationToolStripMenuItem.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.notificationToolStripMenuItem.Name = "notificationToolStripMenuItem";
            this.notificationToolStripMenuItem.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.notificationToolStripMenuItem.Size = new System.Drawing.Size(97, 34);
            this.notificationToolStripMenuItem.Text = "پیغام ها";
            this.notificationToolStripMenuItem.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            // 
            // mnuTransferOthers
            // 
            this.mnuTransferOthers.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.mnuTransferOthers.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.mnuTransferOthers.Name = "mnuTransferOthers";
            this.mnuTransferOthers.Size = new System.Drawing.Size(283, 28);
            this.mnuTransferOthers.Text = "انتقال فایل دیگران";
            this.mnuTransferOthers.Click += new System.EventHandler(this.onClickImportFile);
            // 
            // mnuStockReceive
            // 
            this.mnuStockReceive.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.mnuStockReceive.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.mnuStockReceive.Name = "mnuStockReceive";
            this.mnuStockReceive.Size = new System.Drawing.Size(283, 28);
            this.mnuStockReceive.Text = "حواله دریافت جنس";
            this.mnuStockReceive.Click += new System.EventHandler(this.mnuStockReceive_Click1);
            // 
            // mnuNotifications
            // 
            this.mnuNotifications.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.mnuNotifications.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.mnuNotifications.Name = "mnuNotifications";
            this.mnuNotifications.Size = new System.Drawing.Size(283, 28);
            this.mnuNotifications.Text = "mnuNotifications";
            this.mnuNotifications.Click += new System.EventHandler(this.btnNotificationToolStripMenu_Click);
            // 
            // mnuCheckChange
            // 
            this.mnuCheckChange.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.mnuCheckChange.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.mnuCheckChange.Name = "mnuCheckChange";
            this.mnuCheckChange.Size = new System.Drawing.Size(283, 28);
            this.mnuCheckChange.Text = "بروزرسانی تکی چک";
            this.mnuCheckChange.Click += new System.EventHandler(this.mnuCheckChange_Click);
            // 
            // toolStripSeparator22
            // 
            this.toolStripSeparator22.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.toolStripSeparator22.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripSeparator22.Name = "toolStripSeparator22";
            this.toolStripSeparator22.Size = new System.Drawing.Size(280, 6);
            // 
            // ExcelOutRed
            // 
            this.ExcelOutRed.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.ExcelOutRed.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.ExcelOutRed.Name = "ExcelOutRed";
            this.ExcelOutRed.Size = new System.Drawing.Size(283, 28);
            this.ExcelOutRed.Text = "رفع مغایرت فایل اکسل خروجی";
            this.ExcelOutRed.Click += new System.EventHandler(this.ExcelOutRed_Click);
            // 
            // excelInRed
            // 
            this.excelInRed.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.excelInRed.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.excelInRed.Name = "excelInRed";
            this.excelInRed.Size = new System.Drawing.Size(283, 28);
            this.excelInRed.Text = "رفع مغایرت فایل اکسل ورودی";
            this.excelInRed.Click += new System.EventHandler(this.excelInRed_Click);
            // 
            // usernamePayaneiToolStripTextBox
            // 
            this.usernamePayaneiToolStripTextBox.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.usernamePayaneiToolStripTextBox.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.usernamePayaneiToolStripTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.usernamePayaneiToolStripTextBox.Font = new System.Drawing.Font(Settings.Default.Font, 9.2F);
            this.usernamePayaneiToolStripTextBox.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.usernamePayaneiToolStripTextBox.Margin = new System.Windows.Forms.Padding(1, 1, 1, 0);
            this.usernamePayaneiToolStripTextBox.Name = "usernamePayaneiToolStripTextBox";
            this.usernamePayaneiToolStripTextBox.ReadOnly = true;
            this.usernamePayaneiToolStripTextBox.Size = new System.Drawing.Size(100, 33);
            this.usernamePayaneiToolStripTextBox.Text = "payanei";
            this.usernamePayaneiToolStripTextBox.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblCompanyName
            // 
            this.lblCompanyName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCompanyName.BackColor = System.Drawing.Color.Transparent;
            this.lblCompanyName.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblCompanyName.Font = new System.Drawing.Font(Settings.Default.Font, 9.2F);
            this.lblCompanyName.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.lblCompanyName.Location = new System.Drawing.Point(-59, 30);
            this.lblCompanyName.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.lblCompanyName.Name = "lblCompanyName";
            this.lblCompanyName.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblCompanyName.Size = new System.Drawing.Size(447, 21);
            this.lblCompanyName.TabIndex = 1;
            this.lblCompanyName.Text = "نام شرکت";
            this.lblCompanyName.Click += new System.EventHandler(this.checkClosedYear);
            // 
            // lblMOdul
            // 
            this.lblMOdul.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMOdul.BackColor = System.Drawing.Color.Transparent;
            this.lblMOdul.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblMOdul.Font = new System.Drawing.Font(Settings.Default.Font, 9.2F);
            this.lblMOdul.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.lblMOdul.Location = new System.Drawing.Point(182, 3);
            this.lblMOdul.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.lblMOdul.Name = "lblMOdul";
            this.lblMOdul.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblMOdul.Size = new System.Drawing.Size(206, 21);
            this.lblMOdul.TabIndex = 0;
            this.lblMOdul.Text = "ماژول فعال سیستم";
            this.lblMOdul.Click += new System.EventHandler(this.lblMOdul_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.flowLayoutPanel1.Controls.Add(this.lblMOdul);
            this.flowLayoutPanel1.Controls.Add(this.lblCompanyName);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Font = new System.Drawing.Font(Settings.Default.Font, 9.2F);
            this.flowLayoutPanel1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(543, 3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(388, 25);
            this.flowLayoutPanel1.TabIndex = 3;
            // 
            // mainProgressBar
            // 
            this.mainProgressBar.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.mainProgressBar.Font = new System.Drawing.Font(Settings.Default.Font, 9.2F);
            this.mainProgressBar.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.mainProgressBar.Location = new System.Drawing.Point(2, 3);
            this.mainProgressBar.Margin = new System.Windows.Forms.Padding(5);
            this.mainProgressBar.Name = "mainProgressBar";
            this.mainProgressBar.Size = new System.Drawing.Size(212, 19);
            this.mainProgressBar.TabIndex = 2;
            this.mainProgressBar.Visible = false;
            // 
            // tabHost1
            // 
            this.tabHost1.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.tabHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabHost1.Font = new System.Drawing.Font(Settings.Default.Font, 9.2F);
            this.tabHost1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.tabHost1.Location = new System.Drawing.Point(0, 34);
            this.tabHost1.Margin = new System.Windows.Forms.Padding(0);
            this.tabHost1.Name = "tabHost1";
            this.tabHost1.Size = new System.Drawing.Size(934, 446);
            this.tabHost1.TabIndex = 4;
            // 
            // bottomPanel
            // 
            this.bottomPanel.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.bottomPanel.ColumnCount = 3;
            this.bottomPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.bottomPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 480F));
            this.bottomPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.bottomPanel.Controls.Add(this.centerPanel, 1, 0);
            this.bottomPanel.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.bottomPanel.Controls.Add(this.leftPanel, 2, 0);
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanel.Font = new System.Drawing.Font(Settings.Default.Font, 9.2F);
            this.bottomPanel.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.bottomPanel.Location = new System.Drawing.Point(0, 480);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.RowCount = 1;
            this.bottomPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.bottomPanel.Size = new System.Drawing.Size(934, 31);
            this.bottomPanel.TabIndex = 5;
            // 
            // centerPanel
            // 
            this.centerPanel.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.centerPanel.Controls.Add(this.btnCancel);
            this.centerPanel.Controls.Add(this.lblProgressStatus);
            this.centerPanel.Controls.Add(this.mainProgressBar);
            this.centerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.centerPanel.Font = new System.Drawing.Font(Settings.Default.Font, 9.2F);
            this.centerPanel.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.centerPanel.Location = new System.Drawing.Point(63, 3);
            this.centerPanel.Name = "centerPanel";
            this.centerPanel.Size = new System.Drawing.Size(474, 25);
            this.centerPanel.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.BackgroundImage = global::Belvivex.App.Properties.Resources.Cancel16x16;
            this.btnCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Font = new System.Drawing.Font(Settings.Default.Font, 9.2F);
            this.btnCancel.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnCancel.Location = new System.Drawing.Point(217, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(24, 26);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.mnuCancelProgress);
            // 
            // lblProgressStatus
            // 
            this.lblProgressStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblProgressStatus.Font = new System.Drawing.Font(Settings.Default.Font, 9.2F);
            this.lblProgressStatus.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.lblProgressStatus.Location = new System.Drawing.Point(238, 3);
            this.lblProgressStatus.Name = "lblProgressStatus";
            this.lblProgressStatus.Size = new System.Drawing.Size(232, 19);
            this.lblProgressStatus.TabIndex = 3;
            this.lblProgressStatus.Text = "lblProgressStatus";
            this.lblProgressStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // leftPanel
            // 
            this.leftPanel.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.leftPanel.Controls.Add(this.btnPurchasingManagementForm);
            this.leftPanel.Font = new System.Drawing.Font(Settings.Default.Font, 9.2F);
            this.leftPanel.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.leftPanel.Location = new System.Drawing.Point(3, 3);
            this.leftPanel.Name = "leftPanel";
            this.leftPanel.Size = new System.Drawing.Size(54, 25);
            this.leftPanel.TabIndex = 4;
            // 
            // btnPurchasingManagementForm
            // 
            this.btnPurchasingManagementForm.BackColor = System.Drawing.Color.Transparent;
            this.btnPurchasingManagementForm.Font = new System.Drawing.Font(Settings.Default.Font, 9.2F);
            this.btnPurchasingManagementForm.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnPurchasingManagementForm.Location = new System.Drawing.Point(0, 3);
            this.btnPurchasingManagementForm.Margin = new System.Windows.Forms.Padding(3);
            this.btnPurchasingManagementForm.Name = "btnPurchasingManagementForm";
            this.btnPurchasingManagementForm.Size = new System.Drawing.Size(51, 21);
            this.btnPurchasingManagementForm.TabIndex = 5;
            this.btnPurchasingManagementForm.Text = "زنگ ها";
            this.btnPurchasingManagementForm.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.btnPurchasingManagementForm.Click += new System.EventHandler(this.btnNotificationToolStripMenu_Click);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(934, 511);
            this.Controls.Add(this.tabHost1);
            this.Controls.Add(this.bottomPanel);
            this.Controls.Add(this.menuStrip1);
            this.Font = new System.Drawing.Font(Settings.Default.Font, 9.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MdiChildrenMinimizedAnchorBottom = false;
            this.MinimumFormSize = new System.Drawing.Size(950, 550);
            this.MinimumSize = new System.Drawing.Size(950, 550);
            this.Name = "FrmMain";
            this.Text = "حسابداری";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.bottomPanel.ResumeLayout(false);
            this.centerPanel.ResumeLayout(false);
            this.leftPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Designer fields
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnuFile;
        private System.Windows.Forms.ToolStripMenuItem menuOptions;
        private System.Windows.Forms.ToolStripMenuItem menuOptOperator;
        private System.Windows.Forms.ToolStripMenuItem menuOptChanger;
        private System.Windows.Forms.ToolStripMenuItem menuPrinterSeting;
        private System.Windows.Forms.ToolStripSeparator openSettingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem onChangeUserMenu;
        private System.Windows.Forms.ToolStripMenuItem onExitForm;
        private System.Windows.Forms.ToolStripSeparator startOpenProgramsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuAccountDocuments;
        private System.Windows.Forms.ToolStripMenuItem mnuChequeReceived;
        private System.Windows.Forms.ToolStripMenuItem mnuChequeGiven;
        private System.Windows.Forms.ToolStripMenuItem mnuExchangeGold;
        private System.Windows.Forms.ToolStripMenuItem mnuExchangeCurrency;
        private System.Windows.Forms.ToolStripMenuItem mnuCashExchange2Bank;
        private System.Windows.Forms.ToolStripMenuItem mnuBankExchange2Cash;
        private System.Windows.Forms.ToolStripMenuItem mnuBankOutput;
        private System.Windows.Forms.ToolStripMenuItem salesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tmrOperations;
        private System.Windows.Forms.ToolStripMenuItem mnuInventories;
        private System.Windows.Forms.ToolStripMenuItem StockRoomToSaleRoomToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuPartners;
        private System.Windows.Forms.ToolStripMenuItem NewPartnerFormToolStription;
        private System.Windows.Forms.ToolStripMenuItem PartnersListToolStription;
        private System.Windows.Forms.ToolStripMenuItem mnuReports;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem63;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem64;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem65;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem66;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem67;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem68;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem69;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem70;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem71;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem72;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem73;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem74;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem75;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem76;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem77;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem78;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem79;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem80;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem81;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem82;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem83;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem84;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem85;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem86;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem87;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem88;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem89;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem90;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem91;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem92;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem93;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem94;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem95;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem96;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem97;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem98;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem99;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem100;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem101;
        private System.Windows.Forms.ToolStripMenuItem mnuWindow;
        private System.Windows.Forms.ToolStripMenuItem notificationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuTransferOthers;
        private System.Windows.Forms.ToolStripMenuItem mnuStockReceive;
        private System.Windows.Forms.ToolStripMenuItem mnuNotifications;
        private System.Windows.Forms.ToolStripMenuItem mnuCheckChange;
        private System.Windows.Forms.ToolStripMenuItem ExcelOutRed;
        private System.Windows.Forms.ToolStripMenuItem excelInRed;
        private System.Windows.Forms.ToolStripTextBox usernamePayaneiToolStripTextBox;
        private System.Windows.Forms.Label lblCompanyName;
        private System.Windows.Forms.Label lblMOdul;
        private Belvivex.App.Controls.TabHost tabHost1;
        private System.Windows.Forms.TableLayoutPanel bottomPanel;
        private System.Windows.Forms.Panel centerPanel;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Panel leftPanel;
        private System.Windows.Forms.Label btnPurchasingManagementForm;
        #endregion
    }
}
