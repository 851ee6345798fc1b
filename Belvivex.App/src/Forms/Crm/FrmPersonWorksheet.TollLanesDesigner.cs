/*
 * Builds the form's layout: toolbar, lane filters, totals row and result grid.
 */
using Belvivex.App.Forms.Common;

namespace Belvivex.App.Forms.Crm;

/// <summary>
/// فرم برگه کارسازی شخص
/// </summary>
public partial class FrmPersonWorksheet : BaseForm
{
    #region فرم اجزا
    /// <summary>
    /// Only the white-lane and all-lanes boxes start visible, and only white starts checked.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle25 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle26 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle27 = new System.Windows.Forms.DataGridViewCellStyle();
        this.dgResult = new Belvivex.App.Controls.DataGridViewTotals();
        this.dgContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.dgEdit = new System.Windows.Forms.ToolStripMenuItem();
        this.dgDetails = new System.Windows.Forms.ToolStripMenuItem();
        this.dgPrint = new System.Windows.Forms.ToolStripMenuItem();
        this.dgContextMenuSep1 = new System.Windows.Forms.ToolStripSeparator();
        this.dgSelectAll = new System.Windows.Forms.ToolStripMenuItem();
        this.dgContextMenuSep2 = new System.Windows.Forms.ToolStripSeparator();
        this.dgRefresh = new System.Windows.Forms.ToolStripMenuItem();
        this.toolbarTop = new Belvivex.App.Controls.BaseToolbar();
        this.btnSearch = new System.Windows.Forms.Button();
        this.pnlBottom = new System.Windows.Forms.FlowLayoutPanel();
        this.lbSumRes = new System.Windows.Forms.Label();
        this.lbSumVol = new System.Windows.Forms.Label();
        this.lbSumFare = new System.Windows.Forms.Label();
        this.lbReportTitle = new System.Windows.Forms.Label();
        this.lbSumTollFare = new System.Windows.Forms.Label();
        this.lbSumPenalty = new System.Windows.Forms.Label();
        this.btnPrint = new System.Windows.Forms.Button();
        this.pnlParams = new System.Windows.Forms.FlowLayoutPanel();
        this.btnEdit = new System.Windows.Forms.Button();
        this.chkLaneYellow = new System.Windows.Forms.CheckBox();
        this.chkLaneGreen = new System.Windows.Forms.CheckBox();
        this.chkLaneAmperis = new System.Windows.Forms.CheckBox();
        this.chkLaneGray = new System.Windows.Forms.CheckBox();
        this.chkLaneBlue = new System.Windows.Forms.CheckBox();
        this.chkLaneWhite = new System.Windows.Forms.CheckBox();
        this.chkLaneAll = new System.Windows.Forms.CheckBox();
        ((System.ComponentModel.ISupportInitialize)(this.dgResult)).BeginInit();
        this.dgContextMenu.SuspendLayout();
        this.pnlBottom.SuspendLayout();
        this.pnlParams.SuspendLayout();
        this.SuspendLayout();
        // 
        // dgResult
        // 
        this.dgResult.AllowUserToAddRows = false;
        this.dgResult.AllowUserToOrderColumns = true;
        this.dgResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
        this.dgResult.BackgroundColor = System.Drawing.Color.FromArgb(168, 203, 216);
        this.dgResult.BorderStyle = System.Windows.Forms.BorderStyle.None;
        dataGridViewCellStyle25.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle25.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
        dataGridViewCellStyle25.Font = new System.Drawing.Font("Tahoma", 8.28F, System.Drawing.FontStyle.Bold);
        dataGridViewCellStyle25.ForeColor = System.Drawing.Color.Black;
        dataGridViewCellStyle25.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle25.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle25.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        this.dgResult.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle25;
        this.dgResult.ColumnHeadersHeight = 32;
        this.dgResult.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        this.dgResult.ContextMenuStrip = this.dgContextMenu;
        dataGridViewCellStyle26.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle26.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
        dataGridViewCellStyle26.Font = new System.Drawing.Font("Tahoma", 9.2F);
        dataGridViewCellStyle26.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle26.SelectionBackColor = System.Drawing.Color.FromArgb(115, 206, 225);
        dataGridViewCellStyle26.SelectionForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle26.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        this.dgResult.DefaultCellStyle = dataGridViewCellStyle26;
        this.dgResult.EnableHeadersVisualStyles = false;
        this.dgResult.Font = new System.Drawing.Font("Tahoma", 9.2F);
        this.dgResult.Location = new System.Drawing.Point(0, 109);
        this.dgResult.Name = "dgResult";
        this.dgResult.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        dataGridViewCellStyle27.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle27.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
        dataGridViewCellStyle27.Font = new System.Drawing.Font("Tahoma", 9F);
        dataGridViewCellStyle27.ForeColor = System.Drawing.Color.Black;
        dataGridViewCellStyle27.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle27.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle27.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        this.dgResult.RowHeadersDefaultCellStyle = dataGridViewCellStyle27;
        this.dgResult.RowHeadersWidth = 15;
        this.dgResult.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        this.dgResult.Size = new System.Drawing.Size(1184, 386);
        this.dgResult.TabIndex = 20;
        this.dgResult.TotalRowBackColor = System.Drawing.Color.FromArgb(106, 168, 177);
        this.dgResult.TotalRowFont = new System.Drawing.Font("Tahoma", 9F);
        this.dgResult.TotalRowForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.dgResult.TotalRowHeight = 25;
        this.dgResult.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgResult_CellDoubleClick);
        // 
        // dgContextMenu
        // 
        this.dgContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dgEdit,
            this.dgDetails,
            this.dgPrint,
            this.dgContextMenuSep1,
            this.dgSelectAll,
            this.dgContextMenuSep2,
            this.dgRefresh});
        this.dgContextMenu.Name = "dgContextMenu";
        this.dgContextMenu.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.dgContextMenu.Size = new System.Drawing.Size(181, 126);
        // 
        // dgEdit
        // 
        this.dgEdit.Name = "dgEdit";
        this.dgEdit.Size = new System.Drawing.Size(180, 22);
        this.dgEdit.Text = "اصلاح تردد";
        this.dgEdit.Click += new System.EventHandler(this.dgEdit_Click);
        // 
        // dgDetails
        // 
        this.dgDetails.Name = "dgDetails";
        this.dgDetails.Size = new System.Drawing.Size(180, 22);
        this.dgDetails.Text = "جزئیات تردد ...";
        this.dgDetails.Click += new System.EventHandler(this.dgDetails_Click);
        // 
        // dgPrint
        // 
        this.dgPrint.Name = "dgPrint";
        this.dgPrint.Size = new System.Drawing.Size(180, 22);
        this.dgPrint.Text = "چاپ تردد";
        this.dgPrint.Click += new System.EventHandler(this.dgPrint_Click);
        // 
        // dgContextMenuSep1
        // 
        this.dgContextMenuSep1.Name = "dgContextMenuSep1";
        this.dgContextMenuSep1.Size = new System.Drawing.Size(177, 6);
        // 
        // dgSelectAll
        // 
        this.dgSelectAll.Name = "dgSelectAll";
        this.dgSelectAll.Size = new System.Drawing.Size(180, 22);
        this.dgSelectAll.Text = "همه تردد ها";
        this.dgSelectAll.Click += new System.EventHandler(this.dgSelectAll_Click);
        // 
        // dgContextMenuSep2
        // 
        this.dgContextMenuSep2.Name = "dgContextMenuSep2";
        this.dgContextMenuSep2.Size = new System.Drawing.Size(177, 6);
        // 
        // dgRefresh
        // 
        this.dgRefresh.Name = "dgRefresh";
        this.dgRefresh.Size = new System.Drawing.Size(180, 22);
        this.dgRefresh.Text = "بازسازی داده ها";
        this.dgRefresh.Click += new System.EventHandler(this.dgRefresh_Click);
        // 
        // toolbarTop
        // 
        this.toolbarTop.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.toolbarTop.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
        this.toolbarTop.Dock = System.Windows.Forms.DockStyle.Top;
        this.toolbarTop.Font = new System.Drawing.Font("Tahoma", 9.2F);
        this.toolbarTop.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.toolbarTop.Location = new System.Drawing.Point(0, 5);
        this.toolbarTop.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
        this.toolbarTop.MinimumSize = new System.Drawing.Size(500, 25);
        this.toolbarTop.Name = "toolbarTop";
        this.toolbarTop.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.toolbarTop.Size = new System.Drawing.Size(1184, 29);
        this.toolbarTop.TabIndex = 0;
        // 
        // btnSearch
        // 
        this.btnSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.btnSearch.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
        this.btnSearch.Cursor = System.Windows.Forms.Cursors.Hand;
        this.btnSearch.FlatAppearance.BorderSize = 0;
        this.btnSearch.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
        this.btnSearch.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
        this.btnSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnSearch.Font = new System.Drawing.Font("Tahoma", 9.2F);
        this.btnSearch.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.btnSearch.Location = new System.Drawing.Point(1058, 4);
        this.btnSearch.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.btnSearch.Name = "btnSearch";
        this.btnSearch.Size = new System.Drawing.Size(122, 26);
        this.btnSearch.TabIndex = 2;
        this.btnSearch.Text = "جستجو";
        this.btnSearch.UseVisualStyleBackColor = false;
        this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
        // 
        // pnlBottom
        // 
        this.pnlBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.pnlBottom.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
        this.pnlBottom.Controls.Add(this.lbSumRes);
        this.pnlBottom.Controls.Add(this.lbSumVol);
        this.pnlBottom.Controls.Add(this.lbSumFare);
        this.pnlBottom.Controls.Add(this.lbReportTitle);
        this.pnlBottom.Controls.Add(this.lbSumTollFare);
        this.pnlBottom.Controls.Add(this.lbSumPenalty);
        this.pnlBottom.Controls.Add(this.btnPrint);
        this.pnlBottom.Font = new System.Drawing.Font("Tahoma", 9.2F);
        this.pnlBottom.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.pnlBottom.Location = new System.Drawing.Point(0, 75);
        this.pnlBottom.Name = "pnlBottom";
        this.pnlBottom.Padding = new System.Windows.Forms.Padding(5, 3, 5, 4);
        this.pnlBottom.Size = new System.Drawing.Size(1184, 31);
        this.pnlBottom.TabIndex = 2;
        // 
        // lbSumRes
        // 
        this.lbSumRes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.lbSumRes.AutoSize = true;
        this.lbSumRes.BackColor = System.Drawing.Color.Transparent;
        this.lbSumRes.Font = new System.Drawing.Font("Tahoma", 9.2F);
        this.lbSumRes.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.lbSumRes.Location = new System.Drawing.Point(1105, 4);
        this.lbSumRes.Margin = new System.Windows.Forms.Padding(1, 1, 20, 0);
        this.lbSumRes.Name = "lbSumRes";
        this.lbSumRes.Size = new System.Drawing.Size(68, 22);
        this.lbSumRes.TabIndex = 0;
        this.lbSumRes.Text = "گزارش ها:";
        // 
        // lbSumVol
        // 
        this.lbSumVol.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.lbSumVol.AutoSize = true;
        this.lbSumVol.BackColor = System.Drawing.Color.Transparent;
        this.lbSumVol.Font = new System.Drawing.Font("Tahoma", 9.2F);
        this.lbSumVol.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.lbSumVol.Location = new System.Drawing.Point(978, 4);
        this.lbSumVol.Margin = new System.Windows.Forms.Padding(20, 1, 20, 0);
        this.lbSumVol.Name = "lbSumVol";
        this.lbSumVol.Size = new System.Drawing.Size(87, 22);
        this.lbSumVol.TabIndex = 1;
        this.lbSumVol.Text = "تعداد خودرو:";
        // 
        // lbSumFare
        // 
        this.lbSumFare.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.lbSumFare.AutoSize = true;
        this.lbSumFare.BackColor = System.Drawing.Color.Transparent;
        this.lbSumFare.Font = new System.Drawing.Font("Tahoma", 9.2F);
        this.lbSumFare.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.lbSumFare.Location = new System.Drawing.Point(860, 4);
        this.lbSumFare.Margin = new System.Windows.Forms.Padding(20, 1, 20, 0);
        this.lbSumFare.Name = "lbSumFare";
        this.lbSumFare.Size = new System.Drawing.Size(78, 22);
        this.lbSumFare.TabIndex = 2;
        this.lbSumFare.Text = "جمع تعرفه:";
        // 
        // lbReportTitle
        // 
        this.lbReportTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.lbReportTitle.AutoSize = true;
        this.lbReportTitle.BackColor = System.Drawing.Color.Transparent;
        this.lbReportTitle.Font = new System.Drawing.Font("Tahoma", 9.2F);
        this.lbReportTitle.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.lbReportTitle.Location = new System.Drawing.Point(745, 4);
        this.lbReportTitle.Margin = new System.Windows.Forms.Padding(20, 1, 20, 0);
        this.lbReportTitle.Name = "lbReportTitle";
        this.lbReportTitle.Size = new System.Drawing.Size(75, 22);
        this.lbReportTitle.TabIndex = 3;
        this.lbReportTitle.Text = "عنوان گزارش";
        // 
        // lbSumTollFare
        // 
        this.lbSumTollFare.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.lbSumTollFare.AutoSize = true;
        this.lbSumTollFare.BackColor = System.Drawing.Color.Transparent;
        this.lbSumTollFare.Font = new System.Drawing.Font("Tahoma", 9.2F);
        this.lbSumTollFare.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.lbSumTollFare.Location = new System.Drawing.Point(587, 4);
        this.lbSumTollFare.Margin = new System.Windows.Forms.Padding(20, 1, 20, 0);
        this.lbSumTollFare.Name = "lbSumTollFare";
        this.lbSumTollFare.Size = new System.Drawing.Size(118, 22);
        this.lbSumTollFare.TabIndex = 4;
        this.lbSumTollFare.Text = "جمع عوارض محاسبه شده:";
        // 
        // lbSumPenalty
        // 
        this.lbSumPenalty.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.lbSumPenalty.AutoSize = true;
        this.lbSumPenalty.BackColor = System.Drawing.Color.Transparent;
        this.lbSumPenalty.Font = new System.Drawing.Font("Tahoma", 9.2F);
        this.lbSumPenalty.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.lbSumPenalty.Location = new System.Drawing.Point(424, 4);
        this.lbSumPenalty.Margin = new System.Windows.Forms.Padding(20, 1, 20, 0);
        this.lbSumPenalty.Name = "lbSumPenalty";
        this.lbSumPenalty.Size = new System.Drawing.Size(123, 22);
        this.lbSumPenalty.TabIndex = 0;
        this.lbSumPenalty.Text = "جمع جرائم محاسبه شده:";
        // 
        // btnPrint
        // 
        this.btnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.btnPrint.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
        this.btnPrint.Cursor = System.Windows.Forms.Cursors.Hand;
        this.btnPrint.FlatAppearance.BorderSize = 0;
        this.btnPrint.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
        this.btnPrint.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
        this.btnPrint.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnPrint.Font = new System.Drawing.Font("Tahoma", 9.2F);
        this.btnPrint.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.btnPrint.Location = new System.Drawing.Point(260, 3);
        this.btnPrint.Margin = new System.Windows.Forms.Padding(4, 0, 10, 0);
        this.btnPrint.Name = "btnPrint";
        this.btnPrint.Size = new System.Drawing.Size(140, 26);
        this.btnPrint.TabIndex = 2;
        this.btnPrint.Text = "چاپ برگه کارسازی";
        this.btnPrint.UseVisualStyleBackColor = false;
        this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
        // 
        // pnlParams
        // 
        this.pnlParams.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.pnlParams.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
        this.pnlParams.Controls.Add(this.btnSearch);
        this.pnlParams.Controls.Add(this.btnEdit);
        this.pnlParams.Controls.Add(this.chkLaneYellow);
        this.pnlParams.Controls.Add(this.chkLaneGreen);
        this.pnlParams.Controls.Add(this.chkLaneAmperis);
        this.pnlParams.Controls.Add(this.chkLaneGray);
        this.pnlParams.Controls.Add(this.chkLaneBlue);
        this.pnlParams.Controls.Add(this.chkLaneWhite);
        this.pnlParams.Controls.Add(this.chkLaneAll);
        this.pnlParams.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
        this.pnlParams.Font = new System.Drawing.Font("Tahoma", 9.2F);
        this.pnlParams.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.pnlParams.Location = new System.Drawing.Point(0, 39);
        this.pnlParams.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
        this.pnlParams.Name = "pnlParams";
        this.pnlParams.Padding = new System.Windows.Forms.Padding(0, 4, 0, 4);
        this.pnlParams.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.pnlParams.Size = new System.Drawing.Size(1184, 34);
        this.pnlParams.TabIndex = 4;
        // 
        // btnEdit
        // 
        this.btnEdit.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
        this.btnEdit.Cursor = System.Windows.Forms.Cursors.Hand;
        this.btnEdit.FlatAppearance.BorderSize = 0;
        this.btnEdit.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
        this.btnEdit.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
        this.btnEdit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnEdit.Font = new System.Drawing.Font("Tahoma", 9.2F);
        this.btnEdit.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.btnEdit.Location = new System.Drawing.Point(928, 4);
        this.btnEdit.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.btnEdit.Name = "btnEdit";
        this.btnEdit.Size = new System.Drawing.Size(122, 26);
        this.btnEdit.TabIndex = 6;
        this.btnEdit.Text = "اصلاح تردد";
        this.btnEdit.UseVisualStyleBackColor = false;
        this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
        // 
        // chkLaneYellow
        // 
        this.chkLaneYellow.AutoSize = true;
        this.chkLaneYellow.BackColor = System.Drawing.Color.Transparent;
        this.chkLaneYellow.Font = new System.Drawing.Font("Tahoma", 9.2F);
        this.chkLaneYellow.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.chkLaneYellow.Location = new System.Drawing.Point(815, 4);
        this.chkLaneYellow.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        this.chkLaneYellow.Name = "chkLaneYellow";
        this.chkLaneYellow.Size = new System.Drawing.Size(107, 26);
        this.chkLaneYellow.TabIndex = 0;
        this.chkLaneYellow.Text = "خطوط زرد (همسو)";
        this.chkLaneYellow.UseVisualStyleBackColor = false;
        this.chkLaneYellow.Visible = false;
        this.chkLaneYellow.CheckedChanged += new System.EventHandler(this.chkLaneYellow_CheckedChanged);
        // 
        // chkLaneGreen
        // 
        this.chkLaneGreen.AutoSize = true;
        this.chkLaneGreen.BackColor = System.Drawing.Color.Transparent;
        this.chkLaneGreen.Font = new System.Drawing.Font("Tahoma", 9.2F);
        this.chkLaneGreen.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.chkLaneGreen.Location = new System.Drawing.Point(720, 4);
        this.chkLaneGreen.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        this.chkLaneGreen.Name = "chkLaneGreen";
        this.chkLaneGreen.Size = new System.Drawing.Size(91, 26);
        this.chkLaneGreen.TabIndex = 2;
        this.chkLaneGreen.Text = "خطوط سبز";
        this.chkLaneGreen.UseVisualStyleBackColor = false;
        this.chkLaneGreen.Visible = false;
        this.chkLaneGreen.CheckedChanged += new System.EventHandler(this.chkLane_CheckedChanged);
        // 
        // chkLaneAmperis
        // 
        this.chkLaneAmperis.AutoSize = true;
        this.chkLaneAmperis.BackColor = System.Drawing.Color.Transparent;
        this.chkLaneAmperis.Font = new System.Drawing.Font("Tahoma", 9.2F);
        this.chkLaneAmperis.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.chkLaneAmperis.Location = new System.Drawing.Point(633, 4);
        this.chkLaneAmperis.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        this.chkLaneAmperis.Name = "chkLaneAmperis";
        this.chkLaneAmperis.Size = new System.Drawing.Size(83, 26);
        this.chkLaneAmperis.TabIndex = 3;
        this.chkLaneAmperis.Text = "آمپرسنج";
        this.chkLaneAmperis.UseVisualStyleBackColor = false;
        this.chkLaneAmperis.Visible = false;
        this.chkLaneAmperis.CheckedChanged += new System.EventHandler(this.chkLane_CheckedChanged);
        // 
        // chkLaneGray
        // 
        this.chkLaneGray.AutoSize = true;
        this.chkLaneGray.BackColor = System.Drawing.Color.Transparent;
        this.chkLaneGray.Font = new System.Drawing.Font("Tahoma", 9.2F);
        this.chkLaneGray.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.chkLaneGray.Location = new System.Drawing.Point(495, 4);
        this.chkLaneGray.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        this.chkLaneGray.Name = "chkLaneGray";
        this.chkLaneGray.Size = new System.Drawing.Size(134, 26);
        this.chkLaneGray.TabIndex = 4;
        this.chkLaneGray.Text = "خطوط خاکستری";
        this.chkLaneGray.UseVisualStyleBackColor = false;
        this.chkLaneGray.Visible = false;
        this.chkLaneGray.CheckedChanged += new System.EventHandler(this.chkLane_CheckedChanged);
        // 
        // chkLaneBlue
        // 
        this.chkLaneBlue.AutoSize = true;
        this.chkLaneBlue.BackColor = System.Drawing.Color.Transparent;
        this.chkLaneBlue.Font = new System.Drawing.Font("Tahoma", 9.2F);
        this.chkLaneBlue.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.chkLaneBlue.Location = new System.Drawing.Point(422, 4);
        this.chkLaneBlue.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        this.chkLaneBlue.Name = "chkLaneBlue";
        this.chkLaneBlue.Size = new System.Drawing.Size(69, 26);
        this.chkLaneBlue.TabIndex = 7;
        this.chkLaneBlue.Text = "خطوط آبی";
        this.chkLaneBlue.UseVisualStyleBackColor = false;
        this.chkLaneBlue.Visible = false;
        this.chkLaneBlue.CheckedChanged += new System.EventHandler(this.chkLane_CheckedChanged);
        // 
        // chkLaneWhite
        // 
        this.chkLaneWhite.AutoSize = true;
        this.chkLaneWhite.BackColor = System.Drawing.Color.Transparent;
        this.chkLaneWhite.Checked = true;
        this.chkLaneWhite.CheckState = System.Windows.Forms.CheckState.Checked;
        this.chkLaneWhite.Font = new System.Drawing.Font("Tahoma", 9.2F);
        this.chkLaneWhite.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.chkLaneWhite.Location = new System.Drawing.Point(319, 4);
        this.chkLaneWhite.Margin = new System.Windows.Forms.Padding(4, 0, 10, 0);
        this.chkLaneWhite.Name = "chkLaneWhite";
        this.chkLaneWhite.Size = new System.Drawing.Size(91, 26);
        this.chkLaneWhite.TabIndex = 1;
        this.chkLaneWhite.Text = "خطوط سفید";
        this.chkLaneWhite.UseVisualStyleBackColor = false;
        this.chkLaneWhite.CheckedChanged += new System.EventHandler(this.chkLane_CheckedChanged);
        // 
        // chkLaneAll
        // 
        this.chkLaneAll.AutoSize = true;
        this.chkLaneAll.BackColor = System.Drawing.Color.Transparent;
        this.chkLaneAll.Font = new System.Drawing.Font("Tahoma", 9.2F);
        this.chkLaneAll.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.chkLaneAll.Location = new System.Drawing.Point(186, 4);
        this.chkLaneAll.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.chkLaneAll.Name = "chkLaneAll";
        this.chkLaneAll.Size = new System.Drawing.Size(125, 26);
        this.chkLaneAll.TabIndex = 5;
        this.chkLaneAll.Text = "همه خطوط عبوری";
        this.chkLaneAll.UseVisualStyleBackColor = false;
        this.chkLaneAll.CheckedChanged += new System.EventHandler(this.chkLane_CheckedChanged);
        // 
        // FrmPersonWorksheet
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.ClientSize = new System.Drawing.Size(1184, 495);
        this.Controls.Add(this.dgResult);
        this.Controls.Add(this.pnlParams);
        this.Controls.Add(this.pnlBottom);
        this.Controls.Add(this.toolbarTop);
        this.MinimumFormSize = new System.Drawing.Size(800, 450);
        this.MinimumSize = new System.Drawing.Size(800, 450);
        this.Name = "FrmPersonWorksheet";
        this.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
        this.Text = "برگه کارسازی شخص";
        ((System.ComponentModel.ISupportInitialize)(this.dgResult)).EndInit();
        this.dgContextMenu.ResumeLayout(false);
        this.pnlBottom.ResumeLayout(false);
        this.pnlBottom.PerformLayout();
        this.pnlParams.ResumeLayout(false);
        this.pnlParams.PerformLayout();
        this.ResumeLayout(false);
    }
    #endregion
}
