using System;
using System.Windows.Forms;
using Belvivex.App.Forms.Common;

namespace Belvivex.App.Modules.TaxModule.Forms
{
    partial class FrmTaxInvoiceList
    {
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolbar = new Controls.BaseToolbar();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.btnSendToTax = new System.Windows.Forms.ToolStripButton();
            this.btnEditDraft = new System.Windows.Forms.ToolStripButton();
            this.btnApproveUseNew = new System.Windows.Forms.ToolStripButton();
            this.btnRevokeByTaxId = new System.Windows.Forms.ToolStripButton();
            this.btnRowOperations = new System.Windows.Forms.ToolStripButton();
            this.btnToggleMaster = new System.Windows.Forms.ToolStripButton();
            this.btnNewInvoice = new System.Windows.Forms.ToolStripButton();
            this.btnRefreshTaxStatus = new System.Windows.Forms.ToolStripButton();
            this.btnServiceInfo = new System.Windows.Forms.ToolStripButton();
            this.btnApproveDirectCopy = new System.Windows.Forms.ToolStripButton();
            this.btnRevokeWithNew = new System.Windows.Forms.ToolStripButton();
            this.lblStatus = new System.Windows.Forms.ToolStripLabel();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.dgvInvoices = new Controls.DataGridViewTotals();
            this.dgvItems = new Controls.DataGridViewTotals();
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvInvoices)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvItems)).BeginInit();
            this.SuspendLayout();

            this.toolbar.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.toolbar.BackColor = System.Drawing.ColorTranslator.FromHtml("#ebf2f4");
            this.toolbar.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolbar.Font = new System.Drawing.Font("Tajawal", 9.2f);
            this.toolbar.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.toolbar.Location = new System.Drawing.Point(4, 4);
            this.toolbar.Margin = new System.Windows.Forms.Padding(0);
            this.toolbar.MinimumSize = new System.Drawing.Size(310, 24);
            this.toolbar.Name = "_basetoolbar1";
            this.toolbar.Size = new System.Drawing.Size(1060, 29);
            this.toolbar.TabIndex = 0;

            this.toolStrip.BackColor = System.Drawing.SystemColors.Menu;
            this.toolStrip.Font = new System.Drawing.Font("Tajawal", 9.2f);
            this.toolStrip.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnToggleMaster,
            this.btnNewInvoice,
            this.btnEditDraft,
            this.btnSendToTax,
            this.btnRefreshTaxStatus,
            this.btnServiceInfo,
            this.btnApproveDirectCopy,
            this.btnRowOperations,
            this.btnApproveUseNew,
            this.btnRevokeWithNew,
            this.btnRevokeByTaxId,
            this.lblStatus});
            this.toolStrip.Location = new System.Drawing.Point(4, 33);
            this.toolStrip.Name = "tlsActions";
            this.toolStrip.Padding = new System.Windows.Forms.Padding(5, 2, 5, 2);

            this.toolStrip.Size = new System.Drawing.Size(1060, 33);
            this.toolStrip.TabIndex = 1;

            this.btnToggleMaster.BackColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.btnToggleMaster.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.btnToggleMaster.Image = global::Belvivex.App.Properties.Resources.App24x24;
            this.btnToggleMaster.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnToggleMaster.Margin = new System.Windows.Forms.Padding(8, 1, 2, 2);
            this.btnToggleMaster.Name = "btnback";
            this.btnToggleMaster.Size = new System.Drawing.Size(116, 26);
            this.btnToggleMaster.Text = "الرجوع";
            this.btnToggleMaster.ToolTipText = "تحديث";
            this.btnToggleMaster.Click += new System.EventHandler(this.btnToggleMaster_Click);

            this.btnNewInvoice.BackColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.btnNewInvoice.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.btnNewInvoice.Image = global::Belvivex.App.Properties.Resources.Down24x24;
            this.btnNewInvoice.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnNewInvoice.Margin = new System.Windows.Forms.Padding(8, 1, 2, 2);
            this.btnNewInvoice.Name = "btnclose";
            this.btnNewInvoice.Size = new System.Drawing.Size(69, 26);
            this.btnNewInvoice.Text = "اغلاق";
            this.btnNewInvoice.ToolTipText = "تحديث";
            this.btnNewInvoice.Click += new System.EventHandler(this.btnNewInvoice_Click);


            this.btnEditDraft.BackColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.btnEditDraft.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.btnEditDraft.Image = global::Belvivex.App.Properties.Resources.Script24x24;
            this.btnEditDraft.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnEditDraft.Margin = new System.Windows.Forms.Padding(8, 1, 2, 2);
            this.btnEditDraft.Name = "btnRefresh";
            this.btnEditDraft.Size = new System.Drawing.Size(85, 26);
            this.btnEditDraft.Text = "تحديث";
            this.btnEditDraft.ToolTipText = "تحديث";
            this.btnEditDraft.Click += new System.EventHandler(this.btnEditDraft_Click);

            this.btnSendToTax.BackColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.btnSendToTax.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.btnSendToTax.Image = global::Belvivex.App.Properties.Resources.Up24x24;
            this.btnSendToTax.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSendToTax.Margin = new System.Windows.Forms.Padding(8, 1, 2, 2);
            this.btnSendToTax.Name = "btnCalculator";
            this.btnSendToTax.Size = new System.Drawing.Size(61, 26);
            this.btnSendToTax.Text = "طباعة";
            this.btnSendToTax.ToolTipText = "تحديث";
            this.btnSendToTax.Click += new System.EventHandler(this.btnSendToTax_Click);

            this.btnRefreshTaxStatus.BackColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.btnRefreshTaxStatus.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.btnRefreshTaxStatus.Image = global::Belvivex.App.Properties.Resources.Question24x24;
            this.btnRefreshTaxStatus.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRefreshTaxStatus.Margin = new System.Windows.Forms.Padding(8, 1, 2, 2);
            this.btnRefreshTaxStatus.Name = "btnTelephone";
            this.btnRefreshTaxStatus.Size = new System.Drawing.Size(105, 26);
            this.btnRefreshTaxStatus.Text = "مساعده";
            this.btnRefreshTaxStatus.ToolTipText = "تحديث";
            this.btnRefreshTaxStatus.Click += new System.EventHandler(this.btnRefreshTaxStatus_Click);

            this.btnServiceInfo.BackColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.btnServiceInfo.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.btnServiceInfo.Image = global::Belvivex.App.Properties.Resources.How_to24x24;
            this.btnServiceInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnServiceInfo.Margin = new System.Windows.Forms.Padding(8, 1, 2, 2);
            this.btnServiceInfo.Name = "btnHelp";
            this.btnServiceInfo.Size = new System.Drawing.Size(101, 26);
            this.btnServiceInfo.Text = "تصدير";
            this.btnServiceInfo.Click += new System.EventHandler(this.btnServiceInfo_Click);

            this.btnApproveDirectCopy.BackColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.btnApproveDirectCopy.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.btnApproveDirectCopy.Image = global::Belvivex.App.Properties.Resources.Edit24x24;
            this.btnApproveDirectCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnApproveDirectCopy.Margin = new System.Windows.Forms.Padding(8, 1, 2, 2);
            this.btnApproveDirectCopy.Name = "btnAdd";
            this.btnApproveDirectCopy.Size = new System.Drawing.Size(65, 26);
            this.btnApproveDirectCopy.Text = "اضافه";
            this.btnApproveDirectCopy.Click += new System.EventHandler(this.btnApproveDirectCopy_Click);

            this.btnRowOperations.BackColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.btnRowOperations.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.btnRowOperations.Image = global::Belvivex.App.Properties.Resources.Cancel24x24;
            this.btnRowOperations.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRowOperations.Margin = new System.Windows.Forms.Padding(8, 1, 2, 2);
            this.btnRowOperations.Name = "btnReset";
            this.btnRowOperations.Size = new System.Drawing.Size(61, 26);
            this.btnRowOperations.Text = "اعاده";
            this.btnRowOperations.ToolTipText = "تحديث";
            this.btnRowOperations.Click += new System.EventHandler(this.btnRowOperations_Click);

            this.btnApproveUseNew.BackColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.btnApproveUseNew.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.btnApproveUseNew.Image = global::Belvivex.App.Properties.Resources.Trackback24x24;
            this.btnApproveUseNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnApproveUseNew.Margin = new System.Windows.Forms.Padding(8, 1, 2, 2);
            this.btnApproveUseNew.Name = "btnCancel";
            this.btnApproveUseNew.Size = new System.Drawing.Size(75, 26);
            this.btnApproveUseNew.Text = "الغاء";
            this.btnApproveUseNew.ToolTipText = "تحديث";
            this.btnApproveUseNew.Click += new System.EventHandler(this.btnApproveUseNew_Click);

            this.btnRevokeWithNew.BackColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.btnRevokeWithNew.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.btnRevokeWithNew.Image = global::Belvivex.App.Properties.Resources.Wizard24x24;
            this.btnRevokeWithNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRevokeWithNew.Margin = new System.Windows.Forms.Padding(8, 1, 2, 2);
            this.btnRevokeWithNew.Name = "btnDelete";
            this.btnRevokeWithNew.Size = new System.Drawing.Size(139, 26);
            this.btnRevokeWithNew.Text = "عرض المهام";
            this.btnRevokeWithNew.ToolTipText = "تحديث";
            this.btnRevokeWithNew.Click += new System.EventHandler(this.btnRevokeWithNew_Click);

            this.btnRevokeByTaxId.BackColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.btnRevokeByTaxId.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.btnRevokeByTaxId.Image = global::Belvivex.App.Properties.Resources.Del24x24;
            this.btnRevokeByTaxId.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRevokeByTaxId.Margin = new System.Windows.Forms.Padding(8, 1, 2, 2);
            this.btnRevokeByTaxId.Name = "btnArchives";
            this.btnRevokeByTaxId.Size = new System.Drawing.Size(61, 26);
            this.btnRevokeByTaxId.Text = "الارشيف";
            this.btnRevokeByTaxId.ToolTipText = "تحديث";
            this.btnRevokeByTaxId.Click += new System.EventHandler(this.btnRevokeByTaxId_Click);

            this.lblStatus.BackColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.lblStatus.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(13, 22);
            this.lblStatus.Text = " ";

            this.splitContainer.BackColor = System.Drawing.ColorTranslator.FromHtml("#ebf2f4");
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Font = new System.Drawing.Font("Tajawal", 9.2f);
            this.splitContainer.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.splitContainer.Location = new System.Drawing.Point(4, 66);
            this.splitContainer.Name = "splitContainer1";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;


            this.splitContainer.Panel1.BackColor = System.Drawing.ColorTranslator.FromHtml("#ebf2f4");
            this.splitContainer.Panel1.Controls.Add(this.dgvInvoices);
            this.splitContainer.Panel1.Font = new System.Drawing.Font("Tajawal", 9.2f);
            this.splitContainer.Panel1.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.splitContainer.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;

            this.splitContainer.Panel2.BackColor = System.Drawing.ColorTranslator.FromHtml("#ebf2f4");
            this.splitContainer.Panel2.Controls.Add(this.dgvItems);
            this.splitContainer.Panel2.Font = new System.Drawing.Font("Tajawal", 9.2f);
            this.splitContainer.Panel2.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.splitContainer.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;

            this.splitContainer.Size = new System.Drawing.Size(1060, 491);
            this.splitContainer.SplitterDistance = 312;
            this.splitContainer.SplitterWidth = 15;
            this.splitContainer.TabIndex = 3;

            this.dgvInvoices.AllowUserToAddRows = false;
            this.dgvInvoices.AllowUserToDeleteRows = false;
            this.dgvInvoices.AllowUserToOrderColumns = true;
            this.dgvInvoices.BackgroundColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.dgvInvoices.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle10.BackColor = System.Drawing.ColorTranslator.FromHtml("#8fb8c8");
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Tajawal", 8.28f, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle10.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.ColorTranslator.FromHtml("#80a9b9");
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvInvoices.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle10;
            this.dgvInvoices.ColumnHeadersHeight = 32;
            this.dgvInvoices.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle11.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle11.Font = new System.Drawing.Font("Tajawal", 9.2f);
            dataGridViewCellStyle11.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.ColorTranslator.FromHtml("#73cee1");
            dataGridViewCellStyle11.SelectionForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            dataGridViewCellStyle11.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvInvoices.DefaultCellStyle = dataGridViewCellStyle11;
            this.dgvInvoices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvInvoices.EnableHeadersVisualStyles = false;
            this.dgvInvoices.Font = new System.Drawing.Font("Tajawal", 9.2f);
            this.dgvInvoices.Location = new System.Drawing.Point(0, 0);
            this.dgvInvoices.Name = "grdMain";
            this.dgvInvoices.ReadOnly = true;
            this.dgvInvoices.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle12.BackColor = System.Drawing.ColorTranslator.FromHtml("#8fb8c8");
            dataGridViewCellStyle12.Font = new System.Drawing.Font("Tajawal", 9.75f);
            dataGridViewCellStyle12.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle12.SelectionBackColor = System.Drawing.ColorTranslator.FromHtml("#80a9b9");
            dataGridViewCellStyle12.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle12.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvInvoices.RowHeadersDefaultCellStyle = dataGridViewCellStyle12;
            this.dgvInvoices.RowHeadersWidth = 15;
            this.dgvInvoices.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvInvoices.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvInvoices.ShowTotals = true;
            this.dgvInvoices.Size = new System.Drawing.Size(1060, 312);
            this.dgvInvoices.TabIndex = 0;
            this.dgvInvoices.TotalRowBackColor = System.Drawing.Color.Empty;
            this.dgvInvoices.TotalRowFont = new System.Drawing.Font("Tajawal", 9.75f);
            this.dgvInvoices.TotalRowForeColor = System.Drawing.Color.Empty;
            this.dgvInvoices.TotalRowHeight = 25;

            this.dgvItems.AllowUserToAddRows = false;
            this.dgvItems.AllowUserToDeleteRows = false;
            this.dgvItems.AllowUserToOrderColumns = true;
            this.dgvItems.BackgroundColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.dgvItems.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle13.BackColor = System.Drawing.ColorTranslator.FromHtml("#8fb8c8");
            dataGridViewCellStyle13.Font = new System.Drawing.Font("Tajawal", 8.28f, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle13.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle13.SelectionBackColor = System.Drawing.ColorTranslator.FromHtml("#80a9b9");
            dataGridViewCellStyle13.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle13.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvItems.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle13;
            this.dgvItems.ColumnHeadersHeight = 32;
            this.dgvItems.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle14.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle14.Font = new System.Drawing.Font("Tajawal", 9.2f);
            dataGridViewCellStyle14.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            dataGridViewCellStyle14.SelectionBackColor = System.Drawing.ColorTranslator.FromHtml("#73cee1");
            dataGridViewCellStyle14.SelectionForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            dataGridViewCellStyle14.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvItems.DefaultCellStyle = dataGridViewCellStyle14;
            this.dgvItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvItems.EnableHeadersVisualStyles = false;
            this.dgvItems.Font = new System.Drawing.Font("Tajawal", 9.2f);
            this.dgvItems.Location = new System.Drawing.Point(0, 0);
            this.dgvItems.Name = "grdMain2";
            this.dgvItems.ReadOnly = true;
            this.dgvItems.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle15.BackColor = System.Drawing.ColorTranslator.FromHtml("#8fb8c8");
            dataGridViewCellStyle15.Font = new System.Drawing.Font("Tajawal", 9.75f);
            dataGridViewCellStyle15.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle15.SelectionBackColor = System.Drawing.ColorTranslator.FromHtml("#80a9b9");
            dataGridViewCellStyle15.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle15.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvItems.RowHeadersDefaultCellStyle = dataGridViewCellStyle15;
            this.dgvItems.RowHeadersWidth = 15;
            this.dgvItems.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvItems.RowTemplate.Height = 23;
            this.dgvItems.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvItems.Size = new System.Drawing.Size(1060, 164);
            this.dgvItems.TabIndex = 0;
            this.dgvItems.TotalRowBackColor = System.Drawing.Color.Empty;
            this.dgvItems.TotalRowFont = new System.Drawing.Font("Tajawal", 9.75f);
            this.dgvItems.TotalRowForeColor = System.Drawing.Color.Empty;
            this.dgvItems.TotalRowHeight = 25;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96, 96);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1068, 561);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.toolbar);
            this.Font = new System.Drawing.Font("Tajawal", 9.75f);
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MinimumFormSize = new System.Drawing.Size(1000, 600);
            this.MinimumSize = new System.Drawing.Size(1000, 600);
            this.Name = "FrmTaxInvoiceList";
            this.Padding = new System.Windows.Forms.Padding(4);
            this.Text = "فواتير الضريبية";
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvInvoices)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvItems)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        private System.Threading.Tasks.Task GetToday() => ReloadListAsync();
        private System.Threading.Tasks.Task GetArchives() => ReloadListAsync(true);
        private void btnClose_Click(object? sender, EventArgs e)
        {

            CustomMessageBox.Show("تم اغلاق البرنامج ،  برجاء استكمال العمل ", "الخروج من التقرير ", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            Close();
        }
        private void btnAdd_Click(object? sender, EventArgs e)
        {
            NewInvoice();
        }

        private void btnEdit_Click(object? sender, EventArgs e)
        {
            EditDraft();
        }

        private void btnDelete_Click(object? sender, EventArgs e)
        {
            DeleteSelectedInvoices();
        }

        private void btnRefresh_Click(object? sender, EventArgs e)
        {
            RefreshList();
        }

        private void btnPrint_Click(object? sender, EventArgs e)
        {
            ReloadForPrint();
        }
        private void btnCancel_Click(object? sender, EventArgs e)
        {
            CloseForm();
        }
        private void btnReset_Click(object? sender, EventArgs e)
        {
            ResetSearch();
        }
        private void btnSearch_Click(object? sender, EventArgs e)
        {
            RunSearch();
        }

        private void Btn1_Click(object? sender, EventArgs e)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(Btn1Action, "Fast Bill Person Account");
        }
        private System.Threading.Tasks.Task Btn1Action() => SendCurrentInvoiceAsync();

        private void Btn2_Click(object? sender, EventArgs e)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(Btn2Action, "Fast Bill Person Account");
        }
        private System.Threading.Tasks.Task Btn2Action() => SendSelectedAsync();

        private void btnToday_Click(object? sender, EventArgs e)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(TodayAction, "Fast Bill Person Account");
        }
        private System.Threading.Tasks.Task TodayAction() => ReloadListAsync();

        private void btnArchives_Click(object? sender, EventArgs e)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(GetDetails, "Fast Bill Person Account");
        }
        private System.Threading.Tasks.Task GetDetails() => InquirySelectedAsync();
    }
}
