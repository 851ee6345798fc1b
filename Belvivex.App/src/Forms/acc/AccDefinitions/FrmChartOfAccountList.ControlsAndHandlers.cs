/*
 * Handles the chart-of-accounts list form's header filter, toolbar actions and teardown.
 * InitializeCmbDate fills the level filter from the database, and changing its selection runs
 * RefreshViewAsync. The print, preview and export buttons each pass their async page work, with a
 * name, to EventHandlerExtensions.RunSafe. The tree button toggles _maximize between a fully
 * collapsed and a fully expanded tree. On closing, the selection handlers are detached, and the
 * two cancellation sources _cmbCTS and _treeCTS are cancelled and released before the base close
 * runs.
 */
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
using Belvivex.Core.Utilities;

namespace Belvivex.App.Forms.Acc.AccDefinitions;

public partial class FrmChartOfAccountList : BaseForm
{
    /// <summary>
    /// Fills cmbLevelFilter with an "all" entry of Id 0 followed by every Level 1 account. On any
    /// failure the user is told and the error is logged, and the combo keeps the items it had.
    /// </summary>
    private void InitializeCmbDate()
    {
        try
        {
            // A short-lived context from the factory, disposed when the method returns.
            using var context = _dbContextFactory.CreateDbContext();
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
            cmbLevelFilter.DisplayMember = "Name";
            cmbLevelFilter.ValueMember = "Id";
            cmbLevelFilter.DataSource = dates;
            // Widens the drop-down beyond the designer's 130 once the names are loaded.
            cmbLevelFilter.DropDownWidth = 200;
        }
        catch (Exception ex)
        {
            // The user sees only the exception message. The full exception goes to the log on the
            // next line.
            CustomMessageBox.Show($"خطا در بارگذاری تاریخ‌ها: {ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            AppLogger.LogError(ex);
        }
    }

    /// <summary>
    /// Wired to cmbLevelFilter.SelectedIndexChanged in InitializeComponent. The method is
    /// synchronous despite its name: it hands RefreshViewAsync and its own name to RunSafe instead
    /// of awaiting.
    /// </summary>
    private void CmbDate_SelectedIndexChangedAsync(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(RefreshViewAsync, nameof(CmbDate_SelectedIndexChangedAsync));
    }

    /// <summary>
    /// Closing runs the OnFormClosing cleanup below.
    /// </summary>
    private void CloseBtn_Click()
    {
        this.Close();
    }

    /// <summary>
    /// Print, preview and both exports follow one pattern: the page method is wrapped in a lambda
    /// and passed to RunSafe together with a name.
    /// </summary>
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
            treeViewChartOfAccounts.CollapseAll();
            btnCopySelectedAccount.Image = Properties.Resources.Colapse24x24;
        }
        else
        {
            treeViewChartOfAccounts.ExpandAll();
            btnCopySelectedAccount.Image = Properties.Resources.Expand24x24;
        }
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        // Cleanup failures are swallowed so they never stop the form from closing.
        try
        {
            // Detach the selection handlers before cancelling, so events raised during teardown
            // start no new work.
            treeViewChartOfAccounts.AfterSelect -= TreeViewChartOfAccounts_AfterSelect;
            dataGridViewChartOfAccounts.SelectionChanged -= dgvItems_SelectionChanged;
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

        // Runs after the cleanup whether or not it threw, so the base closing logic always
        // receives the event.
        base.OnFormClosing(e);
    }

    /// <summary>
    /// Releases the designer components only. The cancellation sources are released in
    /// OnFormClosing, not here.
    /// </summary>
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
        dataGridViewChartOfAccounts = new DataGridViewTotals();
        baseToolbar = new BaseToolbar();
        panelHeader = new Panel();
        cmbLevelFilter = new CustomComboBox();
        lblPageTitle = new Label();
        tabControl1 = new CustomTabControl();
        tabPage1 = new TabPage();
        tabPage2 = new TabPage();
        tableLayoutPanelStatistical = new TableLayoutPanel();
        panelSelectedAccountHeader = new Panel();
        btnCopySelectedAccount = new Button();
        treeViewChartOfAccounts = new TreeView();
        lblSelectedAccount = new Label();
        ((System.ComponentModel.ISupportInitialize)dataGridViewChartOfAccounts).BeginInit();
        panelHeader.SuspendLayout();
        tabControl1.SuspendLayout();
        tabPage1.SuspendLayout();
        tabPage2.SuspendLayout();
        tableLayoutPanelStatistical.SuspendLayout();
        panelSelectedAccountHeader.SuspendLayout();
        SuspendLayout();
        // 
        // dataGridViewChartOfAccounts
        // 
        dataGridViewChartOfAccounts.AllowUserToAddRows = false;
        dataGridViewChartOfAccounts.AllowUserToOrderColumns = true;
        dataGridViewChartOfAccounts.BackgroundColor = Color.FromArgb(127, 179, 201);
        dataGridViewChartOfAccounts.BorderStyle = BorderStyle.None;
        dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle1.BackColor = Color.FromArgb(32, 81, 90);
        dataGridViewCellStyle1.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
        dataGridViewCellStyle1.ForeColor = Color.White;
        dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
        dataGridViewChartOfAccounts.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        dataGridViewChartOfAccounts.ColumnHeadersHeight = 32;
        dataGridViewChartOfAccounts.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
        dataGridViewCellStyle2.Font = new Font("Tahoma", 9.5F);
        dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
        dataGridViewCellStyle2.SelectionForeColor = Color.White;
        dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
        dataGridViewChartOfAccounts.DefaultCellStyle = dataGridViewCellStyle2;
        dataGridViewChartOfAccounts.Dock = DockStyle.Fill;
        dataGridViewChartOfAccounts.EnableHeadersVisualStyles = false;
        dataGridViewChartOfAccounts.Font = new Font("Tahoma", 9.5F);
        dataGridViewChartOfAccounts.Location = new Point(3, 3);
        dataGridViewChartOfAccounts.Name = "dataGridViewChartOfAccounts";
        dataGridViewChartOfAccounts.RightToLeft = RightToLeft.Yes;
        dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
        dataGridViewCellStyle3.Font = new Font("Tahoma", 9.5F);
        dataGridViewCellStyle3.ForeColor = Color.White;
        dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
        dataGridViewChartOfAccounts.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
        dataGridViewChartOfAccounts.RowHeadersWidth = 20;
        dataGridViewChartOfAccounts.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        dataGridViewChartOfAccounts.Size = new Size(878, 384);
        dataGridViewChartOfAccounts.TabIndex = 13;
        dataGridViewChartOfAccounts.TotalRowBackColor = Color.FromArgb(106, 168, 177);
        dataGridViewChartOfAccounts.TotalRowFont = new Font("Tahoma", 9.5F);
        dataGridViewChartOfAccounts.TotalRowForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewChartOfAccounts.TotalRowHeight = 25;
        // 
        // baseToolbar
        // 
        baseToolbar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        baseToolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        baseToolbar.BackColor = Color.FromArgb(232, 240, 242);
        baseToolbar.Font = new Font("Tahoma", 9.5F);
        baseToolbar.ForeColor = Color.FromArgb(26, 46, 53);
        baseToolbar.Location = new Point(266, 3);
        baseToolbar.Margin = new Padding(0);
        baseToolbar.MinimumSize = new Size(500, 24);
        baseToolbar.Name = "baseToolbar";
        baseToolbar.RightToLeft = RightToLeft.Yes;
        baseToolbar.Size = new Size(618, 24);
        baseToolbar.TabIndex = 15;
        // 
        // panelHeader
        // 
        panelHeader.BackColor = Color.FromArgb(232, 240, 242);
        panelHeader.Controls.Add(cmbLevelFilter);
        panelHeader.Controls.Add(lblPageTitle);
        panelHeader.Font = new Font("Tahoma", 9.5F);
        panelHeader.ForeColor = Color.FromArgb(26, 46, 53);
        panelHeader.Location = new Point(0, 1);
        panelHeader.Name = "panelHeader";
        panelHeader.Size = new Size(266, 30);
        panelHeader.TabIndex = 16;
        // 
        // cmbLevelFilter
        // 
        cmbLevelFilter.BackColor = Color.FromArgb(255, 255, 255);
        cmbLevelFilter.DrawMode = DrawMode.OwnerDrawFixed;
        cmbLevelFilter.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbLevelFilter.DropDownWidth = 130;
        cmbLevelFilter.FlatStyle = FlatStyle.Flat;
        cmbLevelFilter.Font = new Font("Tahoma", 9.5F);
        cmbLevelFilter.ForeColor = Color.FromArgb(26, 46, 53);
        cmbLevelFilter.FormattingEnabled = true;
        cmbLevelFilter.IntegralHeight = false;
        cmbLevelFilter.ItemHeight = 19;
        cmbLevelFilter.Items.AddRange(new object[] { "همه موارد", "منتقل شده است" });
        cmbLevelFilter.Location = new Point(3, 3);
        cmbLevelFilter.MaxDropDownItems = 15;
        cmbLevelFilter.Name = "cmbLevelFilter";
        cmbLevelFilter.Size = new Size(135, 25);
        cmbLevelFilter.TabIndex = 18;
        cmbLevelFilter.SelectedIndexChanged += CmbDate_SelectedIndexChangedAsync;
        // 
        // lblPageTitle
        // 
        lblPageTitle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblPageTitle.AutoSize = true;
        lblPageTitle.BackColor = Color.Transparent;
        lblPageTitle.Font = new Font("Tahoma", 9.5F);
        lblPageTitle.ForeColor = Color.FromArgb(26, 46, 53);
        lblPageTitle.Location = new Point(145, 6);
        lblPageTitle.Name = "lblPageTitle";
        lblPageTitle.Size = new Size(111, 16);
        lblPageTitle.TabIndex = 17;
        lblPageTitle.Text = "گروه اصلی حساب :";
        // 
        // tabControl1
        // 
        tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        tabControl1.Controls.Add(tabPage1);
        tabControl1.Controls.Add(tabPage2);
        tabControl1.DrawMode = TabDrawMode.OwnerDrawFixed;
        tabControl1.Font = new Font("Tahoma", 9.5F);
        tabControl1.ForeColor = Color.FromArgb(26, 46, 53);
        tabControl1.ItemSize = new Size(80, 32);
        tabControl1.Location = new Point(0, 37);
        tabControl1.MaxTabWidth = 160;
        tabControl1.Name = "tabControl1";
        tabControl1.Padding = new Point(0, 0);
        tabControl1.RightToLeftLayout = true;
        tabControl1.SelectedIndex = 0;
        tabControl1.Size = new Size(884, 422);
        tabControl1.SizeMode = TabSizeMode.Fixed;
        tabControl1.TabIndex = 17;
        // 
        // tabPage1
        // 
        tabPage1.BackColor = Color.FromArgb(232, 240, 242);
        tabPage1.Controls.Add(dataGridViewChartOfAccounts);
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
        tabPage2.Controls.Add(tableLayoutPanelStatistical);
        tabPage2.Font = new Font("Tahoma", 9.5F);
        tabPage2.ForeColor = Color.FromArgb(26, 46, 53);
        tabPage2.Location = new Point(0, 32);
        tabPage2.Name = "tabPage2";
        tabPage2.Padding = new Padding(3);
        tabPage2.Size = new Size(884, 390);
        tabPage2.TabIndex = 1;
        tabPage2.Text = "درختی";
        // 
        // tableLayoutPanelStatistical
        // 
        tableLayoutPanelStatistical.BackColor = Color.FromArgb(232, 240, 242);
        tableLayoutPanelStatistical.ColumnCount = 3;
        tableLayoutPanelStatistical.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40F));
        tableLayoutPanelStatistical.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
        tableLayoutPanelStatistical.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
        tableLayoutPanelStatistical.Controls.Add(panelSelectedAccountHeader, 0, 0);
        tableLayoutPanelStatistical.Controls.Add(treeViewChartOfAccounts, 1, 0);
        tableLayoutPanelStatistical.Controls.Add(lblSelectedAccount, 2, 0);
        tableLayoutPanelStatistical.Dock = DockStyle.Fill;
        tableLayoutPanelStatistical.Font = new Font("Tahoma", 9.5F);
        tableLayoutPanelStatistical.ForeColor = Color.FromArgb(26, 46, 53);
        tableLayoutPanelStatistical.Location = new Point(3, 3);
        tableLayoutPanelStatistical.Name = "tableLayoutPanelStatistical";
        tableLayoutPanelStatistical.RowCount = 1;
        tableLayoutPanelStatistical.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        tableLayoutPanelStatistical.Size = new Size(878, 384);
        tableLayoutPanelStatistical.TabIndex = 1;
        // 
        // panelSelectedAccountHeader
        // 
        panelSelectedAccountHeader.BackColor = Color.FromArgb(232, 240, 242);
        panelSelectedAccountHeader.Controls.Add(btnCopySelectedAccount);
        panelSelectedAccountHeader.Font = new Font("Tahoma", 9.5F);
        panelSelectedAccountHeader.ForeColor = Color.FromArgb(26, 46, 53);
        panelSelectedAccountHeader.Location = new Point(841, 3);
        panelSelectedAccountHeader.Name = "panelSelectedAccountHeader";
        panelSelectedAccountHeader.Size = new Size(34, 144);
        panelSelectedAccountHeader.TabIndex = 1;
        // 
        // btnCopySelectedAccount
        // 
        btnCopySelectedAccount.BackColor = Color.Transparent;
        btnCopySelectedAccount.BackgroundImageLayout = ImageLayout.None;
        btnCopySelectedAccount.FlatAppearance.BorderSize = 0;
        btnCopySelectedAccount.FlatStyle = FlatStyle.Flat;
        btnCopySelectedAccount.Font = new Font("Tahoma", 9.5F);
        btnCopySelectedAccount.ForeColor = Color.FromArgb(26, 46, 53);
        btnCopySelectedAccount.Image = Properties.Resources.RedMark24x24;
        btnCopySelectedAccount.Location = new Point(3, 3);
        btnCopySelectedAccount.Name = "btnCopySelectedAccount";
        btnCopySelectedAccount.Size = new Size(26, 26);
        btnCopySelectedAccount.TabIndex = 2;
        btnCopySelectedAccount.UseVisualStyleBackColor = false;
        btnCopySelectedAccount.Click += MaximizeBtn_Click;
        // 
        // treeViewChartOfAccounts
        // 
        treeViewChartOfAccounts.BackColor = Color.FromArgb(232, 240, 242);
        treeViewChartOfAccounts.BorderStyle = BorderStyle.None;
        treeViewChartOfAccounts.Dock = DockStyle.Fill;
        treeViewChartOfAccounts.Font = new Font("Tahoma", 9.5F);
        treeViewChartOfAccounts.ForeColor = Color.FromArgb(26, 46, 53);
        treeViewChartOfAccounts.Location = new Point(339, 3);
        treeViewChartOfAccounts.Name = "treeViewChartOfAccounts";
        treeViewChartOfAccounts.RightToLeftLayout = true;
        treeViewChartOfAccounts.Size = new Size(496, 378);
        treeViewChartOfAccounts.TabIndex = 0;
        // 
        // lblSelectedAccount
        // 
        lblSelectedAccount.AutoSize = true;
        lblSelectedAccount.BackColor = Color.Transparent;
        lblSelectedAccount.Dock = DockStyle.Fill;
        lblSelectedAccount.Font = new Font("Tahoma", 9.5F);
        lblSelectedAccount.ForeColor = Color.FromArgb(26, 46, 53);
        lblSelectedAccount.Location = new Point(3, 0);
        lblSelectedAccount.Name = "lblSelectedAccount";
        lblSelectedAccount.Padding = new Padding(0, 15, 0, 15);
        lblSelectedAccount.Size = new Size(330, 384);
        lblSelectedAccount.TabIndex = 2;
        // 
        // FrmChartOfAccountList
        // 
        AutoScaleDimensions = new SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;
        ClientSize = new Size(884, 461);
        Controls.Add(tabControl1);
        Controls.Add(panelHeader);
        Controls.Add(baseToolbar);
        MinimumFormSize = new Size(900, 500);
        MinimumSize = new Size(900, 500);
        Name = "FrmChartOfAccountList";
        Text = "گزارش لیست حساب‌ها";
        ((System.ComponentModel.ISupportInitialize)dataGridViewChartOfAccounts).EndInit();
        panelHeader.ResumeLayout(false);
        panelHeader.PerformLayout();
        tabControl1.ResumeLayout(false);
        tabPage1.ResumeLayout(false);
        tabPage2.ResumeLayout(false);
        tableLayoutPanelStatistical.ResumeLayout(false);
        tableLayoutPanelStatistical.PerformLayout();
        panelSelectedAccountHeader.ResumeLayout(false);
        ResumeLayout(false);
    }

    #endregion
}
