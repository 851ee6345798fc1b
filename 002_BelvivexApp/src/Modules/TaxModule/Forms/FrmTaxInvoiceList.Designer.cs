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
            this.sA = new Controls.BaseToolbar();
            this.sa = new System.Windows.Forms.ToolStrip();
            this.sC = new System.Windows.Forms.ToolStripButton();
            this.sb = new System.Windows.Forms.ToolStripButton();
            this.sH = new System.Windows.Forms.ToolStripButton();
            this.sE = new System.Windows.Forms.ToolStripButton();
            this.sd = new System.Windows.Forms.ToolStripButton();
            this.sI = new System.Windows.Forms.ToolStripButton();
            this.sB = new System.Windows.Forms.ToolStripButton();
            this.sc = new System.Windows.Forms.ToolStripButton();
            this.sG = new System.Windows.Forms.ToolStripButton();
            this.sg = new System.Windows.Forms.ToolStripButton();
            this.sD = new System.Windows.Forms.ToolStripButton();
            this.sh = new System.Windows.Forms.ToolStripLabel();
            this.se = new System.Windows.Forms.SplitContainer();
            this.sF = new Controls.DataGridViewTotals();
            this.sf = new Controls.DataGridViewTotals();
            this.sa.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.se)).BeginInit();
            this.se.Panel1.SuspendLayout();
            this.se.Panel2.SuspendLayout();
            this.se.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sf)).BeginInit();
            this.SuspendLayout();

            this.sA.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.sA.BackColor = System.Drawing.ColorTranslator.FromHtml("#ebf2f4");
            this.sA.Dock = System.Windows.Forms.DockStyle.Top;
            this.sA.Font = new System.Drawing.Font("Tajawal", 9.2f);
            this.sA.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.sA.Location = new System.Drawing.Point(4, 4);
            this.sA.Margin = new System.Windows.Forms.Padding(0);
            this.sA.MinimumSize = new System.Drawing.Size(310, 24);
            this.sA.Name = "_basetoolbar1";
            this.sA.Size = new System.Drawing.Size(1060, 29);
            this.sA.TabIndex = 0;

            this.sa.BackColor = System.Drawing.SystemColors.Menu;
            this.sa.Font = new System.Drawing.Font("Tajawal", 9.2f);
            this.sa.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.sa.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.sa.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.sa.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sI,
            this.sB,
            this.sb,
            this.sC,
            this.sc,
            this.sG,
            this.sg,
            this.sd,
            this.sH,
            this.sD,
            this.sE,
            this.sh});
            this.sa.Location = new System.Drawing.Point(4, 33);
            this.sa.Name = "tlsActions";
            this.sa.Padding = new System.Windows.Forms.Padding(5, 2, 5, 2);

            this.sa.Size = new System.Drawing.Size(1060, 33);
            this.sa.TabIndex = 1;

            this.sI.BackColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.sI.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.sI.Image = global::Belvivex.App.Properties.Resources.App24x24;
            this.sI.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sI.Margin = new System.Windows.Forms.Padding(8, 1, 2, 2);
            this.sI.Name = "btnback";
            this.sI.Size = new System.Drawing.Size(116, 26);
            this.sI.Text = "الرجوع";
            this.sI.ToolTipText = "تحديث";
            this.sI.Click += new System.EventHandler(this.B);

            this.sB.BackColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.sB.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.sB.Image = global::Belvivex.App.Properties.Resources.Down24x24;
            this.sB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sB.Margin = new System.Windows.Forms.Padding(8, 1, 2, 2);
            this.sB.Name = "btnclose";
            this.sB.Size = new System.Drawing.Size(69, 26);
            this.sB.Text = "اغلاق";
            this.sB.ToolTipText = "تحديث";
            this.sB.Click += new System.EventHandler(this.b);


            this.sb.BackColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.sb.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.sb.Image = global::Belvivex.App.Properties.Resources.Script24x24;
            this.sb.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sb.Margin = new System.Windows.Forms.Padding(8, 1, 2, 2);
            this.sb.Name = "btnRefresh";
            this.sb.Size = new System.Drawing.Size(85, 26);
            this.sb.Text = "تحديث";
            this.sb.ToolTipText = "تحديث";
            this.sb.Click += new System.EventHandler(this.C);

            this.sC.BackColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.sC.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.sC.Image = global::Belvivex.App.Properties.Resources.Up24x24;
            this.sC.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sC.Margin = new System.Windows.Forms.Padding(8, 1, 2, 2);
            this.sC.Name = "btnCalculator";
            this.sC.Size = new System.Drawing.Size(61, 26);
            this.sC.Text = "طباعة";
            this.sC.ToolTipText = "تحديث";
            this.sC.Click += new System.EventHandler(this.c);

            this.sc.BackColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.sc.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.sc.Image = global::Belvivex.App.Properties.Resources.Question24x24;
            this.sc.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sc.Margin = new System.Windows.Forms.Padding(8, 1, 2, 2);
            this.sc.Name = "btnTelephone";
            this.sc.Size = new System.Drawing.Size(105, 26);
            this.sc.Text = "مساعده";
            this.sc.ToolTipText = "تحديث";
            this.sc.Click += new System.EventHandler(this.D);

            this.sG.BackColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.sG.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.sG.Image = global::Belvivex.App.Properties.Resources.How_to24x24;
            this.sG.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sG.Margin = new System.Windows.Forms.Padding(8, 1, 2, 2);
            this.sG.Name = "btnHelp";
            this.sG.Size = new System.Drawing.Size(101, 26);
            this.sG.Text = "تصدير";
            this.sG.Click += new System.EventHandler(this.d);

            this.sg.BackColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.sg.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.sg.Image = global::Belvivex.App.Properties.Resources.Edit24x24;
            this.sg.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sg.Margin = new System.Windows.Forms.Padding(8, 1, 2, 2);
            this.sg.Name = "btnAdd";
            this.sg.Size = new System.Drawing.Size(65, 26);
            this.sg.Text = "اضافه";
            this.sg.Click += new System.EventHandler(this.E);

            this.sd.BackColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.sd.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.sd.Image = global::Belvivex.App.Properties.Resources.Cancel24x24;
            this.sd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sd.Margin = new System.Windows.Forms.Padding(8, 1, 2, 2);
            this.sd.Name = "btnReset";
            this.sd.Size = new System.Drawing.Size(61, 26);
            this.sd.Text = "اعاده";
            this.sd.ToolTipText = "تحديث";
            this.sd.Click += new System.EventHandler(this.F);

            this.sH.BackColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.sH.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.sH.Image = global::Belvivex.App.Properties.Resources.Trackback24x24;
            this.sH.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sH.Margin = new System.Windows.Forms.Padding(8, 1, 2, 2);
            this.sH.Name = "btnCancel";
            this.sH.Size = new System.Drawing.Size(75, 26);
            this.sH.Text = "الغاء";
            this.sH.ToolTipText = "تحديث";
            this.sH.Click += new System.EventHandler(this.e);

            this.sD.BackColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.sD.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.sD.Image = global::Belvivex.App.Properties.Resources.Wizard24x24;
            this.sD.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sD.Margin = new System.Windows.Forms.Padding(8, 1, 2, 2);
            this.sD.Name = "btnDelete";
            this.sD.Size = new System.Drawing.Size(139, 26);
            this.sD.Text = "عرض المهام";
            this.sD.ToolTipText = "تحديث";
            this.sD.Click += new System.EventHandler(this.f);

            this.sE.BackColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.sE.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.sE.Image = global::Belvivex.App.Properties.Resources.Del24x24;
            this.sE.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sE.Margin = new System.Windows.Forms.Padding(8, 1, 2, 2);
            this.sE.Name = "btnArchives";
            this.sE.Size = new System.Drawing.Size(61, 26);
            this.sE.Text = "الارشيف";
            this.sE.ToolTipText = "تحديث";
            this.sE.Click += new System.EventHandler(this.G);

            this.sh.BackColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.sh.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.sh.Name = "lblStatus";
            this.sh.Size = new System.Drawing.Size(13, 22);
            this.sh.Text = " ";

            this.se.BackColor = System.Drawing.ColorTranslator.FromHtml("#ebf2f4");
            this.se.Dock = System.Windows.Forms.DockStyle.Fill;
            this.se.Font = new System.Drawing.Font("Tajawal", 9.2f);
            this.se.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.se.Location = new System.Drawing.Point(4, 66);
            this.se.Name = "splitContainer1";
            this.se.Orientation = System.Windows.Forms.Orientation.Horizontal;


            this.se.Panel1.BackColor = System.Drawing.ColorTranslator.FromHtml("#ebf2f4");
            this.se.Panel1.Controls.Add(this.sF);
            this.se.Panel1.Font = new System.Drawing.Font("Tajawal", 9.2f);
            this.se.Panel1.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.se.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;

            this.se.Panel2.BackColor = System.Drawing.ColorTranslator.FromHtml("#ebf2f4");
            this.se.Panel2.Controls.Add(this.sf);
            this.se.Panel2.Font = new System.Drawing.Font("Tajawal", 9.2f);
            this.se.Panel2.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            this.se.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;

            this.se.Size = new System.Drawing.Size(1060, 491);
            this.se.SplitterDistance = 312;
            this.se.SplitterWidth = 15;
            this.se.TabIndex = 3;

            this.sF.AllowUserToAddRows = false;
            this.sF.AllowUserToDeleteRows = false;
            this.sF.AllowUserToOrderColumns = true;
            this.sF.BackgroundColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.sF.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle10.BackColor = System.Drawing.ColorTranslator.FromHtml("#8fb8c8");
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Tajawal", 8.28f, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle10.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.ColorTranslator.FromHtml("#80a9b9");
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.sF.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle10;
            this.sF.ColumnHeadersHeight = 32;
            this.sF.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle11.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle11.Font = new System.Drawing.Font("Tajawal", 9.2f);
            dataGridViewCellStyle11.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.ColorTranslator.FromHtml("#73cee1");
            dataGridViewCellStyle11.SelectionForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            dataGridViewCellStyle11.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.sF.DefaultCellStyle = dataGridViewCellStyle11;
            this.sF.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sF.EnableHeadersVisualStyles = false;
            this.sF.Font = new System.Drawing.Font("Tajawal", 9.2f);
            this.sF.Location = new System.Drawing.Point(0, 0);
            this.sF.Name = "grdMain";
            this.sF.ReadOnly = true;
            this.sF.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle12.BackColor = System.Drawing.ColorTranslator.FromHtml("#8fb8c8");
            dataGridViewCellStyle12.Font = new System.Drawing.Font("Tajawal", 9.75f);
            dataGridViewCellStyle12.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle12.SelectionBackColor = System.Drawing.ColorTranslator.FromHtml("#80a9b9");
            dataGridViewCellStyle12.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle12.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.sF.RowHeadersDefaultCellStyle = dataGridViewCellStyle12;
            this.sF.RowHeadersWidth = 15;
            this.sF.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.sF.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.sF.ShowTotals = true;
            this.sF.Size = new System.Drawing.Size(1060, 312);
            this.sF.TabIndex = 0;
            this.sF.TotalRowBackColor = System.Drawing.Color.Empty;
            this.sF.TotalRowFont = new System.Drawing.Font("Tajawal", 9.75f);
            this.sF.TotalRowForeColor = System.Drawing.Color.Empty;
            this.sF.TotalRowHeight = 25;

            this.sf.AllowUserToAddRows = false;
            this.sf.AllowUserToDeleteRows = false;
            this.sf.AllowUserToOrderColumns = true;
            this.sf.BackgroundColor = System.Drawing.ColorTranslator.FromHtml("#a8cbd8");
            this.sf.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle13.BackColor = System.Drawing.ColorTranslator.FromHtml("#8fb8c8");
            dataGridViewCellStyle13.Font = new System.Drawing.Font("Tajawal", 8.28f, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle13.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle13.SelectionBackColor = System.Drawing.ColorTranslator.FromHtml("#80a9b9");
            dataGridViewCellStyle13.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle13.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.sf.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle13;
            this.sf.ColumnHeadersHeight = 32;
            this.sf.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle14.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle14.Font = new System.Drawing.Font("Tajawal", 9.2f);
            dataGridViewCellStyle14.ForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            dataGridViewCellStyle14.SelectionBackColor = System.Drawing.ColorTranslator.FromHtml("#73cee1");
            dataGridViewCellStyle14.SelectionForeColor = System.Drawing.ColorTranslator.FromHtml("#1a2e35");
            dataGridViewCellStyle14.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.sf.DefaultCellStyle = dataGridViewCellStyle14;
            this.sf.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sf.EnableHeadersVisualStyles = false;
            this.sf.Font = new System.Drawing.Font("Tajawal", 9.2f);
            this.sf.Location = new System.Drawing.Point(0, 0);
            this.sf.Name = "grdMain2";
            this.sf.ReadOnly = true;
            this.sf.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle15.BackColor = System.Drawing.ColorTranslator.FromHtml("#8fb8c8");
            dataGridViewCellStyle15.Font = new System.Drawing.Font("Tajawal", 9.75f);
            dataGridViewCellStyle15.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle15.SelectionBackColor = System.Drawing.ColorTranslator.FromHtml("#80a9b9");
            dataGridViewCellStyle15.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle15.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.sf.RowHeadersDefaultCellStyle = dataGridViewCellStyle15;
            this.sf.RowHeadersWidth = 15;
            this.sf.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.sf.RowTemplate.Height = 23;
            this.sf.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.sf.Size = new System.Drawing.Size(1060, 164);
            this.sf.TabIndex = 0;
            this.sf.TotalRowBackColor = System.Drawing.Color.Empty;
            this.sf.TotalRowFont = new System.Drawing.Font("Tajawal", 9.75f);
            this.sf.TotalRowForeColor = System.Drawing.Color.Empty;
            this.sf.TotalRowHeight = 25;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96, 96);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1068, 561);
            this.Controls.Add(this.se);
            this.Controls.Add(this.sa);
            this.Controls.Add(this.sA);
            this.Font = new System.Drawing.Font("Tajawal", 9.75f);
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MinimumFormSize = new System.Drawing.Size(1000, 600);
            this.MinimumSize = new System.Drawing.Size(1000, 600);
            this.Name = "FrmTaxInvoiceList";
            this.Padding = new System.Windows.Forms.Padding(4);
            this.Text = "فواتير الضريبية";
            this.sa.ResumeLayout(false);
            this.sa.PerformLayout();
            this.se.Panel1.ResumeLayout(false);
            this.se.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.se)).EndInit();
            this.se.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sf)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        private System.Threading.Tasks.Task GetToday() => A();
        private System.Threading.Tasks.Task GetArchives() => A(true);
        private void btnClose_Click(object? sender, EventArgs e)
        {

            CustomMessageBox.Show("تم اغلاق البرنامج ،  برجاء استكمال العمل ", "الخروج من التقرير ", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            Close();
        }
        private void btnAdd_Click(object? sender, EventArgs e)
        {
            I();
        }

        private void btnEdit_Click(object? sender, EventArgs e)
        {
            i();
        }

        private void btnDelete_Click(object? sender, EventArgs e)
        {
            F();
        }

        private void btnRefresh_Click(object? sender, EventArgs e)
        {
            f();
        }

        private void btnPrint_Click(object? sender, EventArgs e)
        {
            G();
        }
        private void btnCancel_Click(object? sender, EventArgs e)
        {
            g();
        }
        private void btnReset_Click(object? sender, EventArgs e)
        {
            H();
        }
        private void btnSearch_Click(object? sender, EventArgs e)
        {
            h();
        }

        private void Btn1_Click(object? sender, EventArgs e)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(Btn1Action, "Fast Bill Person Account");
        }
        private System.Threading.Tasks.Task Btn1Action() => o();

        private void Btn2_Click(object? sender, EventArgs e)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(Btn2Action, "Fast Bill Person Account");
        }
        private System.Threading.Tasks.Task Btn2Action() => p();

        private void btnToday_Click(object? sender, EventArgs e)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(TodayAction, "Fast Bill Person Account");
        }
        private System.Threading.Tasks.Task TodayAction() => A(true);

        private void btnArchives_Click(object? sender, EventArgs e)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(GetDetails, "Fast Bill Person Account");
        }
        private System.Threading.Tasks.Task GetDetails() => D();
    }
}
