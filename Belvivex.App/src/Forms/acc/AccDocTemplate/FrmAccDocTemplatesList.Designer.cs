using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;

namespace Belvivex.App.Forms.Acc.AccDocTemplate;

partial class FrmAccDocTemplatesList
{
    private System.ComponentModel.IContainer components = null;
    private Belvivex.App.Controls.BaseToolbar BaseToolbar;
    private Belvivex.App.Controls.DataGridViewTotals BaseGridView;

    private void InitializeComponent()
    {
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
        BaseToolbar = new Belvivex.App.Controls.BaseToolbar();
        BaseGridView = new Belvivex.App.Controls.DataGridViewTotals();
        ((System.ComponentModel.ISupportInitialize)BaseGridView).BeginInit();
        SuspendLayout();
        // 
        // BaseToolbar
        // 
        BaseToolbar.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        BaseToolbar.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
        BaseToolbar.Dock = System.Windows.Forms.DockStyle.Top;
        BaseToolbar.Font = new System.Drawing.Font("Vazirmatn FD NL", 9.2F);
        BaseToolbar.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        BaseToolbar.Location = new System.Drawing.Point(0, 0);
        BaseToolbar.Margin = new System.Windows.Forms.Padding(0);
        BaseToolbar.MinimumSize = new System.Drawing.Size(310, 24);
        BaseToolbar.Name = "BaseToolbar";
        BaseToolbar.Size = new System.Drawing.Size(884, 24);
        BaseToolbar.TabIndex = 0;
        // 
        // BaseGridView
        // 
        BaseGridView.AllowUserToAddRows = false;
        BaseGridView.AllowUserToDeleteRows = false;
        BaseGridView.AllowUserToOrderColumns = true;
        BaseGridView.AllowUserToResizeRows = false;
        BaseGridView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        BaseGridView.BackgroundColor = System.Drawing.Color.FromArgb(168, 203, 216);
        BaseGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
        dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
        dataGridViewCellStyle1.Font = new System.Drawing.Font("Vazirmatn FD NL", 8.28F, System.Drawing.FontStyle.Bold);
        dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
        dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        BaseGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        BaseGridView.ColumnHeadersHeight = 32;
        BaseGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
        dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
        dataGridViewCellStyle2.Font = new System.Drawing.Font("Vazirmatn FD NL", 9.2F);
        dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(115, 206, 225);
        dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        BaseGridView.DefaultCellStyle = dataGridViewCellStyle2;
        BaseGridView.EnableHeadersVisualStyles = false;
        BaseGridView.Font = new System.Drawing.Font("Vazirmatn FD NL", 9.2F);
        BaseGridView.Location = new System.Drawing.Point(10, 34);
        BaseGridView.MultiSelect = false;
        BaseGridView.Name = "BaseGridView";
        BaseGridView.ReadOnly = true;
        BaseGridView.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
        dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
        dataGridViewCellStyle3.Font = new System.Drawing.Font("Vazirmatn FD NL", 9.2F);
        dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
        dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        BaseGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
        BaseGridView.RowHeadersWidth = 15;
        BaseGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        BaseGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        BaseGridView.Size = new System.Drawing.Size(864, 500);
        BaseGridView.TabIndex = 1;
        BaseGridView.TotalRowBackColor = System.Drawing.Color.FromArgb(106, 168, 177);
        BaseGridView.TotalRowFont = new System.Drawing.Font("Vazirmatn FD NL", 9.2F);
        BaseGridView.TotalRowForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        BaseGridView.TotalRowHeight = 25;
        // 
        // FrmAccDocTemplatesList
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        ClientSize = new System.Drawing.Size(884, 545);
        Controls.Add(BaseGridView);
        Controls.Add(BaseToolbar);
        Font = new System.Drawing.Font("Vazirmatn FD NL", 9.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        MinimumFormSize = new System.Drawing.Size(800, 500);
        MinimumSize = new System.Drawing.Size(800, 500);
        Name = "FrmAccDocTemplatesList";
        Text = ResKeys.Form_Title_AccDocTempList;
        ((System.ComponentModel.ISupportInitialize)BaseGridView).EndInit();
        ResumeLayout(false);
    }
}
