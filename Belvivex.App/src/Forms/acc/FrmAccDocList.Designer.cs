namespace Belvivex.App.Forms.acc
{
    partial class FrmAccDocList
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            dataGridViewRecData = new Belvivex.App.Controls.DataGridViewTotals();
            baseToolbar = new Belvivex.App.Controls.BaseToolbar();
            panelToolbar = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)dataGridViewRecData).BeginInit();
            panelToolbar.SuspendLayout();
            SuspendLayout();
            // 
            // dataGridViewRecData
            // 
            dataGridViewRecData.AllowUserToAddRows = false;
            dataGridViewRecData.AllowUserToDeleteRows = false;
            dataGridViewRecData.AllowUserToOrderColumns = true;
            dataGridViewRecData.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dataGridViewRecData.BackgroundColor = System.Drawing.Color.FromArgb(127, 179, 201);
            dataGridViewRecData.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle6.Font = new System.Drawing.Font("B Yekan", 10F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle6.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dataGridViewRecData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle6;
            dataGridViewRecData.ColumnHeadersHeight = 32;
            dataGridViewRecData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle7.Font = new System.Drawing.Font("B Yekan", 9.2F);
            dataGridViewCellStyle7.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.Color.SteelBlue;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            dataGridViewRecData.DefaultCellStyle = dataGridViewCellStyle7;
            dataGridViewRecData.EnableHeadersVisualStyles = false;
            dataGridViewRecData.Font = new System.Drawing.Font("B Yekan", 9.2F);
            dataGridViewRecData.Location = new System.Drawing.Point(0, 29);
            dataGridViewRecData.Name = "dataGridViewRecData";
            dataGridViewRecData.ReadOnly = true;
            dataGridViewRecData.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = System.Drawing.Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle8.Font = new System.Drawing.Font("B Yekan", 9.2F);
            dataGridViewCellStyle8.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dataGridViewRecData.RowHeadersDefaultCellStyle = dataGridViewCellStyle8;
            dataGridViewRecData.RowHeadersWidth = 20;
            dataGridViewRecData.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewRecData.Size = new System.Drawing.Size(900, 469);
            dataGridViewRecData.TabIndex = 0;
            dataGridViewRecData.TotalRowBackColor = System.Drawing.Color.FromArgb(106, 168, 177);
            dataGridViewRecData.TotalRowFont = new System.Drawing.Font("B Yekan", 9.2F);
            dataGridViewRecData.TotalRowForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewRecData.TotalRowHeight = 25;
            dataGridViewRecData.CellDoubleClick += DataGridViewRecData_CellDoubleClick;
            // 
            // baseToolbar
            // 
            baseToolbar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Left;
            baseToolbar.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            baseToolbar.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            baseToolbar.Font = new System.Drawing.Font("B Yekan", 9.2F);
            baseToolbar.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            baseToolbar.Location = new System.Drawing.Point(2, 2);
            baseToolbar.Margin = new System.Windows.Forms.Padding(0);
            baseToolbar.MinimumSize = new System.Drawing.Size(310, 24);
            baseToolbar.Name = "baseToolbar";
            baseToolbar.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            baseToolbar.Size = new System.Drawing.Size(898, 24);
            baseToolbar.TabIndex = 12;
            // 
            // panelToolbar
            // 
            panelToolbar.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            panelToolbar.Controls.Add(baseToolbar);
            panelToolbar.Dock = System.Windows.Forms.DockStyle.Top;
            panelToolbar.Font = new System.Drawing.Font("B Yekan", 9.2F);
            panelToolbar.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            panelToolbar.Location = new System.Drawing.Point(0, 0);
            panelToolbar.Name = "panelToolbar";
            panelToolbar.Size = new System.Drawing.Size(900, 31);
            panelToolbar.TabIndex = 13;
            // 
            // FrmAccDocList
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(900, 500);
            Controls.Add(panelToolbar);
            Controls.Add(dataGridViewRecData);
            MinimumFormSize = new System.Drawing.Size(900, 500);
            MinimumSize = new System.Drawing.Size(900, 500);
            Name = "FrmAccDocList";
            Text = "3320";
            ((System.ComponentModel.ISupportInitialize)dataGridViewRecData).EndInit();
            panelToolbar.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
        private Belvivex.App.Controls.DataGridViewTotals dataGridViewRecData;
        private Belvivex.App.Controls.BaseToolbar baseToolbar;
        private System.Windows.Forms.Panel panelToolbar;
    }
}
