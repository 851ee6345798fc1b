using Belvivex;
using System.Data;
using Microsoft.EntityFrameworkCore;
using Belvivex.Core;
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using Belvivex.App.Properties;
using Belvivex.App.Services;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Helpers;
using Belvivex.Core.Services;
using Belvivex.Core.Utilities;

namespace Belvivex.App.Forms.Acc.AccDefinitions;

public partial class FrmChartOfAccountList : BaseForm
{
    private void InitializeCmbDate()
    {
        try
        {
            using var context = _contextFactory.CreateDbContext();
            // Only Level 1 accounts are listed, ordered by SortIndex and then Code. The leading
            // entry with Id 0 must use 0L so its anonymous type matches the query's long Id;
            // otherwise Insert does not compile.
            var dates = context.ChartOfAccounts
                .Where(x => x.Level == 1)
                .OrderBy(c => c.SortIndex).ThenBy(c => c.Code)
                .Select(a => new { a.Id, a.Name, a.Code })
                .ToList(); dates.Insert(0, new { Id = 0L, Name = "همه موارد", Code = "" });
            // Set display and value members before DataSource so the bound items show Name and
            // carry Id.
            cmbMainGroup.DisplayMember = "Name";
            cmbMainGroup.ValueMember = "Id";
            cmbMainGroup.DataSource = dates;
            // Widens the drop-down beyond the designer's 130 once the names are loaded.
            cmbMainGroup.DropDownWidth = 200;
        }
        catch (Exception ex)
        {
            CustomMessageBox.Show($"خطا در بارگذاری تاریخ‌ها: {ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            AppLogger.LogError(ex);
        }
    }

    private void CmbDate_SelectedIndexChangedAsync(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(RefreshViewAsync, nameof(CmbDate_SelectedIndexChangedAsync));
    }

    private void CloseBtn_Click()
    {
        this.Close();
    }

    private void Print_Click(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => Print_PageAsync(), nameof(Print_PageAsync));
    }

    private void Preview_ClickAsync(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => Preview_PageAsync(), nameof(Preview_ClickAsync));
    }

    private void ExportExcel_Click(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => ExportExcel_PageAsync(), nameof(ExportExcel_Click));
    }

    private void ExportPdf_Click(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(() => ExportPdf_PageAsync(), nameof(ExportPdf_Click));
    }

    private void MaximizeBtn_Click(object? sender, EventArgs e)
    {
        // When _maximize is true the tree is collapsed, and the button image shows the collapsed
        // icon.
        _maximize = !_maximize;
        if (_maximize)
        {
            treeItems.CollapseAll();
            maximize.Image = Resources.Colapse24x24;
        }
        else
        {
            treeItems.ExpandAll();
            maximize.Image = Resources.Expand24x24;
        }
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        // Cleanup failures are swallowed so they never stop the form from closing.
        try
        {
            // Detach the selection handlers before cancelling, so events raised during teardown
            // start no new work.
            treeItems.AfterSelect -= TreeItems_AfterSelect;
            dgvItems.SelectionChanged -= dgvItems_SelectionChanged;
            // Cancel, dispose, then null each source, so pending loads stop and no later code
            // touches a disposed source.
            _cmbCTS?.Cancel();
            _cmbCTS?.Dispose();
            _cmbCTS = null;
            _treeCTS?.Cancel();
            _treeCTS?.Dispose();
            _treeCTS = null;
        }
        catch
        {
            // ignored
        }

        base.OnFormClosing(e);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
        dgvItems = new DataGridViewTotals();
        panelBottom = new BaseToolbar();
        panel2 = new Panel();
        cmbMainGroup = new CustomComboBox();
        label1 = new Label();
        tabControl = new CustomTabControl();
        tabPage1 = new TabPage();
        tabPage2 = new TabPage();
        tableLayoutPanel1 = new TableLayoutPanel();
        panel3 = new Panel();
        maximize = new Button();
        treeItems = new TreeView();
        tabPageTitle = new Label();
        ((System.ComponentModel.ISupportInitialize)dgvItems).BeginInit();
        panel2.SuspendLayout();
        tabControl.SuspendLayout();
        tabPage1.SuspendLayout();
        tabPage2.SuspendLayout();
        tableLayoutPanel1.SuspendLayout();
        panel3.SuspendLayout();
        SuspendLayout();
        // 
        // dgvItems
        // 
        dgvItems.AllowUserToAddRows = false;
        dgvItems.AllowUserToOrderColumns = true;
        dgvItems.BackgroundColor = Color.FromArgb(127, 179, 201);
        dgvItems.BorderStyle = BorderStyle.None;
        dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
        dataGridViewCellStyle1.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
        dataGridViewCellStyle1.ForeColor = Color.White;
        dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
        dgvItems.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        dgvItems.ColumnHeadersHeight = 32;
        dgvItems.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
        dataGridViewCellStyle2.Font = new Font("Tahoma", 9.5F);
        dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
        dataGridViewCellStyle2.SelectionForeColor = Color.White;
        dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
        dgvItems.DefaultCellStyle = dataGridViewCellStyle2;
        dgvItems.Dock = DockStyle.Fill;
        dgvItems.EnableHeadersVisualStyles = false;
        dgvItems.Font = new Font("Tahoma", 9.5F);
        dgvItems.Location = new Point(3, 3);
        dgvItems.Name = "dgvItems";
        dgvItems.RightToLeft = RightToLeft.Yes;
        dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
        dataGridViewCellStyle3.Font = new Font("Tahoma", 9.5F);
        dataGridViewCellStyle3.ForeColor = Color.White;
        dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
        dgvItems.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
        dgvItems.RowHeadersWidth = 20;
        dgvItems.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        dgvItems.Size = new Size(878, 384);
        dgvItems.TabIndex = 13;
        dgvItems.TotalRowBackColor = Color.FromArgb(106, 168, 177);
        dgvItems.TotalRowFont = new Font("Tahoma", 9.5F);
        dgvItems.TotalRowForeColor = Color.FromArgb(26, 46, 53);
        dgvItems.TotalRowHeight = 25;
        // 
        // panelBottom
        // 
        panelBottom.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        panelBottom.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        panelBottom.BackColor = Color.FromArgb(232, 240, 242);
        panelBottom.Font = new Font("Tahoma", 9.5F);
        panelBottom.ForeColor = Color.FromArgb(26, 46, 53);
        panelBottom.Location = new Point(266, 3);
        panelBottom.Margin = new Padding(0);
        panelBottom.MinimumSize = new Size(500, 24);
        panelBottom.Name = "panelBottom";
        panelBottom.RightToLeft = RightToLeft.Yes;
        panelBottom.Size = new Size(618, 24);
        panelBottom.TabIndex = 15;
        // 
        // panel2
        // 
        panel2.BackColor = Color.FromArgb(232, 240, 242);
        panel2.Controls.Add(cmbMainGroup);
        panel2.Controls.Add(label1);
        panel2.Font = new Font("Tahoma", 9.5F);
        panel2.ForeColor = Color.FromArgb(26, 46, 53);
        panel2.Location = new Point(0, 1);
        panel2.Name = "panel2";
        panel2.Size = new Size(266, 30);
        panel2.TabIndex = 16;
        // 
        // cmbMainGroup
        // 
        cmbMainGroup.BackColor = Color.FromArgb(255, 255, 255);
        cmbMainGroup.DrawMode = DrawMode.OwnerDrawFixed;
        cmbMainGroup.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbMainGroup.DropDownWidth = 130;
        cmbMainGroup.FlatStyle = FlatStyle.Flat;
        cmbMainGroup.Font = new Font("Tahoma", 9.5F);
        cmbMainGroup.ForeColor = Color.FromArgb(26, 46, 53);
        cmbMainGroup.FormattingEnabled = true;
        cmbMainGroup.IntegralHeight = false;
        cmbMainGroup.ItemHeight = 19;
        cmbMainGroup.Items.AddRange(new object[] { "همه موارد", "منتقل شده است" });
        cmbMainGroup.Location = new Point(3, 3);
        cmbMainGroup.MaxDropDownItems = 15;
        cmbMainGroup.Name = "cmbMainGroup";
        cmbMainGroup.Size = new Size(135, 25);
        cmbMainGroup.TabIndex = 18;
        cmbMainGroup.SelectedIndexChanged += CmbDate_SelectedIndexChangedAsync;
        // 
        // label1
        // 
        label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label1.AutoSize = true;
        label1.BackColor = Color.Transparent;
        label1.Font = new Font("Tahoma", 9.5F);
        label1.ForeColor = Color.FromArgb(26, 46, 53);
        label1.Location = new Point(145, 6);
        label1.Name = "label1";
        label1.Size = new Size(111, 16);
        label1.TabIndex = 17;
        label1.Text = "گروه اصلی حساب :";
        // 
        // tabControl
        // 
        tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        tabControl.Controls.Add(tabPage1);
        tabControl.Controls.Add(tabPage2);
        tabControl.DrawMode = TabDrawMode.OwnerDrawFixed;
        tabControl.Font = new Font("Tahoma", 9.5F);
        tabControl.ForeColor = Color.FromArgb(26, 46, 53);
        tabControl.ItemSize = new Size(80, 32);
        tabControl.Location = new Point(0, 37);
        tabControl.MaxTabWidth = 160;
        tabControl.Name = "tabControl";
        tabControl.Padding = new Point(0, 0);
        tabControl.RightToLeftLayout = true;
        tabControl.SelectedIndex = 0;
        tabControl.Size = new Size(884, 422);
        tabControl.SizeMode = TabSizeMode.Fixed;
        tabControl.TabIndex = 17;
        // 
        // tabPage1
        // 
        tabPage1.BackColor = Color.FromArgb(232, 240, 242);
        tabPage1.Controls.Add(dgvItems);
        tabPage1.Font = new Font("Tahoma", 9.5F);
        tabPage1.ForeColor = Color.FromArgb(26, 46, 53);
        tabPage1.Location = new Point(0, 32);
        tabPage1.Name = "tabPage1";
        tabPage1.Padding = new Padding(3);
        tabPage1.Size = new Size(884, 390);
        tabPage1.TabIndex = 0;
        tabPage1.Text = "جدول";
        // 
        // tabPage2
        // 
        tabPage2.BackColor = Color.FromArgb(232, 240, 242);
        tabPage2.Controls.Add(tableLayoutPanel1);
        tabPage2.Font = new Font("Tahoma", 9.5F);
        tabPage2.ForeColor = Color.FromArgb(26, 46, 53);
        tabPage2.Location = new Point(0, 32);
        tabPage2.Name = "tabPage2";
        tabPage2.Padding = new Padding(3);
        tabPage2.Size = new Size(884, 390);
        tabPage2.TabIndex = 1;
        tabPage2.Text = "درختی";
        // 
        // tableLayoutPanel1
        // 
        tableLayoutPanel1.BackColor = Color.FromArgb(232, 240, 242);
        tableLayoutPanel1.ColumnCount = 3;
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40F));
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
        tableLayoutPanel1.Controls.Add(panel3, 0, 0);
        tableLayoutPanel1.Controls.Add(treeItems, 1, 0);
        tableLayoutPanel1.Controls.Add(tabPageTitle, 2, 0);
        tableLayoutPanel1.Dock = DockStyle.Fill;
        tableLayoutPanel1.Font = new Font("Tahoma", 9.5F);
        tableLayoutPanel1.ForeColor = Color.FromArgb(26, 46, 53);
        tableLayoutPanel1.Location = new Point(3, 3);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        tableLayoutPanel1.RowCount = 1;
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        tableLayoutPanel1.Size = new Size(878, 384);
        tableLayoutPanel1.TabIndex = 1;
        // 
        // panel3
        // 
        panel3.BackColor = Color.FromArgb(232, 240, 242);
        panel3.Controls.Add(maximize);
        panel3.Font = new Font("Tahoma", 9.5F);
        panel3.ForeColor = Color.FromArgb(26, 46, 53);
        panel3.Location = new Point(841, 3);
        panel3.Name = "panel3";
        panel3.Size = new Size(34, 144);
        panel3.TabIndex = 1;
        // 
        // maximize
        // 
        maximize.BackColor = Color.Transparent;
        maximize.BackgroundImageLayout = ImageLayout.None;
        maximize.FlatAppearance.BorderSize = 0;
        maximize.FlatStyle = FlatStyle.Flat;
        maximize.Font = new Font("Tahoma", 9.5F);
        maximize.ForeColor = Color.FromArgb(26, 46, 53);
        maximize.Image = Resources.RedMark24x24;
        maximize.Location = new Point(3, 3);
        maximize.Name = "maximize";
        maximize.Size = new Size(26, 26);
        maximize.TabIndex = 2;
        maximize.UseVisualStyleBackColor = false;
        maximize.Click += MaximizeBtn_Click;
        // 
        // treeItems
        // 
        treeItems.BackColor = Color.FromArgb(232, 240, 242);
        treeItems.BorderStyle = BorderStyle.None;
        treeItems.Dock = DockStyle.Fill;
        treeItems.Font = new Font("Tahoma", 9.5F);
        treeItems.ForeColor = Color.FromArgb(26, 46, 53);
        treeItems.Location = new Point(339, 3);
        treeItems.Name = "treeItems";
        treeItems.RightToLeftLayout = true;
        treeItems.Size = new Size(496, 378);
        treeItems.TabIndex = 0;
        // 
        // tabPageTitle
        // 
        tabPageTitle.AutoSize = true;
        tabPageTitle.BackColor = Color.Transparent;
        tabPageTitle.Dock = DockStyle.Fill;
        tabPageTitle.Font = new Font("Tahoma", 9.5F);
        tabPageTitle.ForeColor = Color.FromArgb(26, 46, 53);
        tabPageTitle.Location = new Point(3, 0);
        tabPageTitle.Name = "tabPageTitle";
        tabPageTitle.Padding = new Padding(0, 15, 0, 15);
        tabPageTitle.Size = new Size(330, 384);
        tabPageTitle.TabIndex = 2;
        // 
        // FrmChartOfAccountList
        // 
        AutoScaleDimensions = new SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;
        ClientSize = new Size(884, 461);
        Controls.Add(tabControl);
        Controls.Add(panel2);
        Controls.Add(panelBottom);
        MinimumFormSize = new Size(900, 500);
        MinimumSize = new Size(900, 500);
        Name = "FrmChartOfAccountList";
        Text = "گزارش لیست حساب‌ها";
        ((System.ComponentModel.ISupportInitialize)dgvItems).EndInit();
        panel2.ResumeLayout(false);
        panel2.PerformLayout();
        tabControl.ResumeLayout(false);
        tabPage1.ResumeLayout(false);
        tabPage2.ResumeLayout(false);
        tableLayoutPanel1.ResumeLayout(false);
        tableLayoutPanel1.PerformLayout();
        panel3.ResumeLayout(false);
        ResumeLayout(false);
    }

    #endregion
}
