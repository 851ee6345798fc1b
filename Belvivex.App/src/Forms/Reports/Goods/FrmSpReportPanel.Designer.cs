using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Belvivex.App.Controls;

namespace Belvivex.App.Forms.Reports.Goods
{
    partial class FrmSpReportPanel
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            _tabHost = new TabHost();
            _splitContainer = new SplitContainer();
            _panelTree = new Panel();
            toolStrip0 = new ToolStrip();
            tsbtnNewTab = new ToolStripButton();
            tsbtnDeleteAllTabs = new ToolStripButton();
            tsbtnRefresh = new ToolStripButton();
            tsbtnUserPermission = new ToolStripButton();
            tsbtnUser = new ToolStripButton();
            tsbtnWarehouseType = new ToolStripButton();
            tsbtnCategory = new ToolStripButton();
            tsbtnWarehouse = new ToolStripButton();
            tsbtnPersonOpenStatus = new ToolStripButton();
            _panelMenu = new Panel();
            _btnTreeHeader = new Button();
            ((ISupportInitialize)_splitContainer).BeginInit();
            _splitContainer.Panel1.SuspendLayout();
            _splitContainer.Panel2.SuspendLayout();
            _splitContainer.SuspendLayout();
            _panelTree.SuspendLayout();
            toolStrip0.SuspendLayout();
            _panelMenu.SuspendLayout();
            SuspendLayout();
            // 
            // _tabHost
            // 
            _tabHost.BackColor = Color.FromArgb(232, 240, 242);
            _tabHost.Dock = DockStyle.Fill;
            _tabHost.Font = new Font("B Yekan", 9.2F);
            _tabHost.ForeColor = Color.FromArgb(26, 46, 53);
            _tabHost.Location = new Point(0, 0);
            _tabHost.Name = "_tabHost";
            _tabHost.Size = new Size(871, 457);
            _tabHost.TabIndex = 1;
            // 
            // _splitContainer
            // 
            _splitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _splitContainer.BackColor = Color.FromArgb(232, 240, 242);
            // 
            // _splitContainer.Panel1
            // 
            _splitContainer.Font = new Font("B Yekan", 9.2F);
            _splitContainer.ForeColor = Color.FromArgb(26, 46, 53);
            _splitContainer.Location = new Point(4, 2);
            _splitContainer.Name = "_splitContainer";
            _splitContainer.Panel1.BackColor = Color.FromArgb(232, 240, 242);
            _splitContainer.Panel1.Controls.Add(_panelTree);
            _splitContainer.Panel1.Font = new Font("B Yekan", 9.2F);
            _splitContainer.Panel1.ForeColor = Color.FromArgb(26, 46, 53);
            _splitContainer.Panel1.RightToLeft = RightToLeft.Yes;
            _splitContainer.Panel1MinSize = 180;
            // 
            // _splitContainer.Panel2
            // 
            _splitContainer.Panel2.BackColor = Color.FromArgb(232, 240, 242);
            _splitContainer.Panel2.Controls.Add(_tabHost);
            _splitContainer.Panel2.Controls.Add(_panelMenu);
            _splitContainer.Panel2.Font = new Font("B Yekan", 9.2F);
            _splitContainer.Panel2.ForeColor = Color.FromArgb(26, 46, 53);
            _splitContainer.Panel2.RightToLeft = RightToLeft.Yes;
            _splitContainer.Size = new Size(1076, 457);
            _splitContainer.SplitterDistance = 180;
            _splitContainer.SplitterWidth = 1;
            _splitContainer.TabIndex = 2;
            // 
            // _panelTree
            // 
            _panelTree.BackColor = Color.FromArgb(232, 240, 242);
            _panelTree.Controls.Add(toolStrip0);
            _panelTree.Dock = DockStyle.Fill;
            _panelTree.Font = new Font("B Yekan", 9.2F);
            _panelTree.ForeColor = Color.FromArgb(26, 46, 53);
            _panelTree.Location = new Point(0, 0);
            _panelTree.Name = "_panelTree";
            _panelTree.Size = new Size(180, 457);
            _panelTree.TabIndex = 0;
            // 
            // toolStrip0
            // 
            toolStrip0.BackColor = Color.FromArgb(127, 179, 201);
            toolStrip0.Dock = DockStyle.Fill;
            toolStrip0.Font = new Font("B Yekan", 10.5F);
            toolStrip0.ForeColor = Color.FromArgb(26, 46, 53);
            toolStrip0.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip0.Items.AddRange(new ToolStripItem[] { tsbtnNewTab, tsbtnDeleteAllTabs, tsbtnRefresh, tsbtnUserPermission, tsbtnUser, tsbtnWarehouseType, tsbtnCategory, tsbtnWarehouse, tsbtnPersonOpenStatus });
            toolStrip0.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
            toolStrip0.Location = new Point(0, 0);
            toolStrip0.Name = "toolStrip0";
            toolStrip0.Padding = new Padding(6, 25, 0, 19);
            toolStrip0.RenderMode = ToolStripRenderMode.Professional;
            toolStrip0.Size = new Size(180, 457);
            toolStrip0.TabIndex = 0;
            toolStrip0.Text = "toolStrip1";
            // 
            // tsbtnNewTab
            // 
            tsbtnNewTab.Name = "tsbtnNewTab";
            tsbtnNewTab.Padding = new Padding(0, 3, 0, 3);
            tsbtnNewTab.Size = new Size(173, 34);
            tsbtnNewTab.Text = My[lang: "fa", code: "001" , mode:Belvivex.App.My.ContextLanguageMode.PerCallSite];
            tsbtnNewTab.Click += tsbtnNewTab_Click;
            // 
            // tsbtnDeleteAllTabs
            // 
            tsbtnDeleteAllTabs.Name = "tsbtnDeleteAllTabs";
            tsbtnDeleteAllTabs.Padding = new Padding(0, 3, 0, 3);
            tsbtnDeleteAllTabs.Size = new Size(173, 34);
            tsbtnDeleteAllTabs.Text = My[lang: "fa", code: "001" , mode:Belvivex.App.My.ContextLanguageMode.PerCallSite];
            tsbtnDeleteAllTabs.Click += tsbtnDeleteAllTabs_Click;
            // 
            // tsbtnRefresh
            // 
            tsbtnRefresh.Name = "tsbtnRefresh";
            tsbtnRefresh.Padding = new Padding(0, 3, 0, 3);
            tsbtnRefresh.Size = new Size(173, 34);
            tsbtnRefresh.Text = My[lang: "fa", code: "001" , mode:Belvivex.App.My.ContextLanguageMode.PerCallSite];
            tsbtnRefresh.Click += tsbtnRefresh_Click;
            // 
            // tsbtnUserPermission
            // 
            tsbtnUserPermission.Name = "tsbtnUserPermission";
            tsbtnUserPermission.Padding = new Padding(0, 3, 0, 3);
            tsbtnUserPermission.Size = new Size(173, 34);
            tsbtnUserPermission.Text = My[lang: "fa", code: "001" , mode:Belvivex.App.My.ContextLanguageMode.PerCallSite];
            tsbtnUserPermission.Click += tsbtnUserPermission_Click;
            // 
            // tsbtnUser
            // 
            tsbtnUser.Name = "tsbtnUser";
            tsbtnUser.Padding = new Padding(0, 3, 0, 3);
            tsbtnUser.Size = new Size(173, 34);
            tsbtnUser.Text = My[lang: "fa", code: "001" , mode:Belvivex.App.My.ContextLanguageMode.PerCallSite];
            tsbtnUser.Click += tsbtnUser_Click;
            // 
            // tsbtnWarehouseType
            // 
            tsbtnWarehouseType.Name = "tsbtnWarehouseType";
            tsbtnWarehouseType.Padding = new Padding(0, 3, 0, 3);
            tsbtnWarehouseType.Size = new Size(173, 34);
            tsbtnWarehouseType.Text = My[lang: "fa", code: "001" , mode:Belvivex.App.My.ContextLanguageMode.PerCallSite];
            tsbtnWarehouseType.Click += tsbtnWarehouseType_Click;
            // 
            // tsbtnCategory
            // 
            tsbtnCategory.Name = "tsbtnCategory";
            tsbtnCategory.Padding = new Padding(0, 3, 0, 3);
            tsbtnCategory.Size = new Size(173, 34);
            tsbtnCategory.Text = My[lang: "fa", code: "001" , mode:Belvivex.App.My.ContextLanguageMode.PerCallSite];
            tsbtnCategory.Click += tsbtnCategory_Click;
            // 
            // tsbtnWarehouse
            // 
            tsbtnWarehouse.Name = "tsbtnWarehouse";
            tsbtnWarehouse.Padding = new Padding(0, 3, 0, 3);
            tsbtnWarehouse.Size = new Size(173, 34);
            tsbtnWarehouse.Text = My[lang: "fa", code: "001" , mode:Belvivex.App.My.ContextLanguageMode.PerCallSite];
            tsbtnWarehouse.Click += tsbtnWarehouse_Click;
            // 
            // tsbtnPersonOpenStatus
            // 
            tsbtnPersonOpenStatus.Name = "tsbtnPersonOpenStatus";
            tsbtnPersonOpenStatus.Padding = new Padding(0, 3, 0, 3);
            tsbtnPersonOpenStatus.Size = new Size(173, 34);
            tsbtnPersonOpenStatus.Text = My[lang: "fa", code: "001" , mode:Belvivex.App.My.ContextLanguageMode.PerCallSite];
            tsbtnPersonOpenStatus.Click += tsbtnPersonOpenStatus_Click;
            // 
            // _panelMenu
            // 
            _panelMenu.BackColor = Color.FromArgb(232, 240, 242);
            _panelMenu.Controls.Add(_btnTreeHeader);
            _panelMenu.Dock = DockStyle.Right;
            _panelMenu.Font = new Font("B Yekan", 9.2F);
            _panelMenu.ForeColor = Color.FromArgb(26, 46, 53);
            _panelMenu.Location = new Point(871, 0);
            _panelMenu.Name = "_panelMenu";
            _panelMenu.Size = new Size(24, 457);
            _panelMenu.TabIndex = 2;
            // 
            // _btnTreeHeader
            // 
            _btnTreeHeader.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _btnTreeHeader.BackColor = Color.Transparent;
            _btnTreeHeader.FlatAppearance.BorderSize = 0;
            _btnTreeHeader.FlatStyle = FlatStyle.Flat;
            _btnTreeHeader.Font = new Font("B Yekan", 9.2F);
            _btnTreeHeader.ForeColor = Color.FromArgb(26, 46, 53);
            _btnTreeHeader.Image = Belvivex.App.Properties.Resources.List16x16;
            _btnTreeHeader.ImageAlign = ContentAlignment.TopCenter;
            _btnTreeHeader.Location = new Point(1, 3);
            _btnTreeHeader.Name = "_btnTreeHeader";
            _btnTreeHeader.Size = new Size(20, 30);
            _btnTreeHeader.TabIndex = 0;
            _btnTreeHeader.TextAlign = ContentAlignment.TopCenter;
            _btnTreeHeader.UseVisualStyleBackColor = false;
            _btnTreeHeader.Click += ExpandCollapse_Click;
            // 
            // FrmTreeviewReportPanel
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(1084, 461);
            Controls.Add(_splitContainer);
            Font = new Font("B Yekan", 9F, FontStyle.Regular, GraphicsUnit.Point, 178);
            Name = "FrmTreeviewReportPanel";
            Padding = new Padding(4, 2, 4, 2);
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            Text = My[lang: "fa", code: "001" , mode:Belvivex.App.My.ContextLanguageMode.PerCallSite];
            WindowState = FormWindowState.Maximized;
            _splitContainer.Panel1.ResumeLayout(false);
            _splitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)_splitContainer).EndInit();
            _splitContainer.ResumeLayout(false);
            _panelTree.ResumeLayout(false);
            _panelTree.PerformLayout();
            toolStrip0.ResumeLayout(false);
            toolStrip0.PerformLayout();
            _panelMenu.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
